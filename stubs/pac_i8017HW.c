/*
 * Stand-in for the analog-input module's driver pac_i8017HW.dll that simulates one module in each
 * slot 0 to 7. Channel ch carries the signal (ch - 4) * 0.75 in the range's unit (V, or mA).
 */
#include <string.h>

#define OK 0
#define ERR_SLOT 1
#define ERR_NOT_INITIALISED 2
#define ERR_SELECTION 3
#define ERR_GAIN 4
#define ERR_CHANNEL 5
#define ERR_AVERAGE_COUNT 6
#define ERR_LED 7

static const float range[5] = { 10.0f, 5.0f, 2.5f, 1.25f, 20.0f };
static int initialised[8];
static short singleEnd[8];
static unsigned int leds[8];

static short checkSlot(int slot)
{
    if (slot < 0 || slot > 7)
        return ERR_SLOT;
    return initialised[slot] ? OK : ERR_NOT_INITIALISED;
}

static short checkChannel(int slot, int ch)
{
    short status = checkSlot(slot);
    if (status == OK && (ch < 0 || ch >= (singleEnd[slot] ? 16 : 8)))
        status = ERR_CHANNEL;
    return status;
}

static short toHex(float value, int gain)
{
    float scaled = value / range[gain] * 32767.0f;
    return (short)(scaled < 0 ? scaled - 0.5f : scaled + 0.5f);
}

short pac_i8017HW_GetLibVersion(void)
{
    return 0x0100;
}

void pac_i8017HW_GetLibDate(unsigned char *libDate)
{
    strncpy((char *)libDate, __DATE__, 32);
}

short pac_i8017HW_GetFirmwareVersion(int slot, short *firmware)
{
    short status = checkSlot(slot);
    if (status == OK)
        *firmware = 0x0203;
    return status;
}

short pac_i8017HW_Init(int slot)
{
    if (slot < 0 || slot > 7)
        return ERR_SLOT;
    initialised[slot] = 1;
    singleEnd[slot] = 1;
    return OK;
}

short pac_i8017HW_Select_SingleEnd(int slot, short selection)
{
    short status = checkSlot(slot);
    if (status == OK && selection != 0 && selection != 1)
        status = ERR_SELECTION;
    if (status == OK)
        singleEnd[slot] = selection;
    return status;
}

short pac_i8017HW_GetSingleEndJumper(int slot, short *Jumper)
{
    short status = checkSlot(slot);
    if (status == OK)
        *Jumper = singleEnd[slot];
    return status;
}

short pac_i8017HW_ReadGainOffset_Info(int slot, int gain, unsigned short *gainValue, short *offsetValue)
{
    short status = checkSlot(slot);
    if (status == OK && (gain < 0 || gain > 4))
        status = ERR_GAIN;
    if (status == OK)
    {
        *gainValue = 32800 + gain * 16;
        *offsetValue = gain * 3 - 6;
    }
    return status;
}

short pac_i8017HW_Read_mA_GainOffset(int slot, short ch, unsigned short *GainValue, short *offsetValue)
{
    short status = checkChannel(slot, ch);
    if (status == OK)
    {
        *GainValue = 33000 + ch * 8;
        *offsetValue = -10 - ch;
    }
    return status;
}

short pac_i8017HW_SetLED(int slot, unsigned int led)
{
    short status = checkSlot(slot);
    if (status == OK && led > 0xFFFF)
        status = ERR_LED;
    if (status == OK)
        leds[slot] = led;
    return status;
}

short pac_i8017HW_ReadAI(int slot, int ch, int gain, float *fValue)
{
    short status = checkChannel(slot, ch);
    if (status == OK && (gain < 0 || gain > 4))
        status = ERR_GAIN;
    if (status == OK)
    {
        float signal = (ch - 4) * 0.75f;
        *fValue = signal > range[gain] ? range[gain] : signal < -range[gain] ? -range[gain] : signal;
    }
    return status;
}

short pac_i8017HW_ReadAIHex(int slot, int ch, int gain, short *iValue)
{
    float value;
    short status = pac_i8017HW_ReadAI(slot, ch, gain, &value);
    if (status == OK)
        *iValue = toHex(value, gain);
    return status;
}

short pac_i8017HW_ReadAI_AVG(int slot, int ch, int gain, unsigned short averageCnt, float *fValue)
{
    float value;
    double sum = 0;
    short status = averageCnt == 0 ? ERR_AVERAGE_COUNT : OK;
    for (int i = 0; status == OK && i < averageCnt; i++)
        if ((status = pac_i8017HW_ReadAI(slot, ch, gain, &value)) == OK)
            sum += value;
    if (status == OK)
        *fValue = (float)(sum / averageCnt);
    return status;
}

short pac_i8017HW_ReadAIHex_AVG(int slot, int ch, int gain, unsigned short averageCnt, short *iValue)
{
    float value;
    short status = pac_i8017HW_ReadAI_AVG(slot, ch, gain, averageCnt, &value);
    if (status == OK)
        *iValue = toHex(value, gain);
    return status;
}

short pac_i8017HW_Get_D_Sub_Status(int iSlot, short *D_Sub_Status)
{
    short status = checkSlot(iSlot);
    if (status == OK)
        *D_Sub_Status = 1;
    return status;
}
