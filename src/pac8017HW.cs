/*
 * Wraps the native pac_i8017HW.dll library so managed code can reach an analog input module by
 * slot number. Each public method passes its arguments straight to one native function and returns
 * that function's short status code. Values other than the status come back through ref
 * parameters. The library date is the exception: it is written into a 32-byte buffer and then
 * turned into a string.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;



namespace pac8017HWNet
{
    public class pac8017HW
    {

        /// <summary>
        /// No EntryPoint or CharSet is given, so each extern binds to the export of the same name
        /// and is resolved on its first call. Every ref argument is passed as a pointer that the
        /// native side writes through.
        /// </summary>
        private class NativeMethods
        {
            private const string lib = "pac_i8017HW.dll";

            [DllImport(lib)]
            public static extern short pac_i8017HW_GetLibVersion();
            [DllImport(lib)]
            public static extern void pac_i8017HW_GetLibDate(byte[] libDate);
            [DllImport(lib)]
            public static extern short pac_i8017HW_GetFirmwareVersion(int slot, ref short firmware);
            [DllImport(lib)]
            public static extern short pac_i8017HW_Select_SingleEnd(int slot, short selection);
            [DllImport(lib)]
            public static extern short pac_i8017HW_GetSingleEndJumper(int slot, ref short Jumper);
            [DllImport(lib)]
            public static extern short pac_i8017HW_ReadGainOffset_Info(int slot, int gain, ref ushort gainValue, ref short offsetValue);
            [DllImport(lib)]
            public static extern short pac_i8017HW_Read_mA_GainOffset(int slot, short ch,
                ref ushort GainValue, ref short offsetValue);
            [DllImport(lib)]
            public static extern short pac_i8017HW_Init(int slot);
            [DllImport(lib)]
            public static extern short pac_i8017HW_SetLED(int slot, uint led);
            [DllImport(lib)]
            public static extern short pac_i8017HW_ReadAI(int slot, int ch, int gain, ref float fValue);
            [DllImport(lib)]
            public static extern short pac_i8017HW_ReadAIHex(int slot, int ch, int gain, ref short iValue);
            [DllImport(lib)]
            public static extern short pac_i8017HW_ReadAI_AVG(int slot, int ch, int gain, ushort averageCnt, ref float fValue);
            [DllImport(lib)]
            public static extern short pac_i8017HW_ReadAIHex_AVG(int slot, int ch, int gain, ushort averageCnt, ref short iValue);
            [DllImport(lib)]
            public static extern short pac_i8017HW_Get_D_Sub_Status(int iSlot, ref short D_Sub_Status);

        }

        /// <summary>
        /// Each array holds eight ints, all zero at start. Any index outside 0 to 7 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static int[] slotCurrentChIndex = new int[8];
        private static int[] slotCurrentGain = new int[8];

        public static short LibVersion()
        {
            return NativeMethods.pac_i8017HW_GetLibVersion();
        }

        public static short FirmwareVersion(int slot, ref short firmware)
        {
            return NativeMethods.pac_i8017HW_GetFirmwareVersion(slot, ref firmware);
        }

        public static string LibDate()
        {
            // All 32 bytes are converted, so the returned string always has 32 characters. Any
            // unused trailing zero bytes become '\0' characters, and nothing trims them.
            byte[] libDate = new byte[32];
            NativeMethods.pac_i8017HW_GetLibDate(libDate);
            return AscArr2Str(libDate);
        }


        public static short Init(int slot)
        {
            return NativeMethods.pac_i8017HW_Init(slot);
        }

        public static short ReadAI(int slot, int ch, int gain, ref float fValue)
        {
            return NativeMethods.pac_i8017HW_ReadAI(slot, ch, gain, ref fValue);
        }

        public static short ReadAIHex(int slot, int ch, int gain, ref short hex16Bit)
        {
            return NativeMethods.pac_i8017HW_ReadAIHex(slot, ch, gain, ref hex16Bit);
        }

        /// <summary>
        /// averageCnt is a ushort, so it can range from 0 to 65535, and it is forwarded without any
        /// check.
        /// </summary>
        public static short ReadAI_AVG(int slot, int ch, int gain, ushort averageCnt, ref float fValue)
        {
            return NativeMethods.pac_i8017HW_ReadAI_AVG(slot, ch, gain, averageCnt, ref fValue);
        }

        public static short ReadAIHex_AVG(int slot, int ch, int gain, ushort averageCnt, ref short hex16Bit)
        {
            return NativeMethods.pac_i8017HW_ReadAIHex_AVG(slot, ch, gain, averageCnt, ref hex16Bit);
        }

        public static short SingleEndJumper(int slot, ref short selJumper)
        {
            return NativeMethods.pac_i8017HW_GetSingleEndJumper(slot, ref selJumper);
        }

        public static short Select_SingleEnd_Differential(int slot, short selection)
        {
            return NativeMethods.pac_i8017HW_Select_SingleEnd(slot, selection);
        }

        public static short GainOffset_Info(int slot, int gain, ref ushort gainValue, ref short offsetValue)
        {
            return NativeMethods.pac_i8017HW_ReadGainOffset_Info(slot, gain,
                ref gainValue, ref offsetValue);
        }

        /// <summary>
        /// The cast to short runs unchecked by default, so a channel outside the short range wraps.
        /// For example, 65536 becomes 0 and 32768 becomes -32768.
        /// </summary>
        public static short Ch_mAGainOffset(int slot, int ch, ref ushort gainValue, ref short offsetValue)
        {
            return NativeMethods.pac_i8017HW_Read_mA_GainOffset(
                slot, (short)ch, ref gainValue, ref offsetValue);
        }
   
        public static short SetLED(int slot, uint led)
        {
            return NativeMethods.pac_i8017HW_SetLED(slot, led);
        }
   
        public static short D_Sub_Status(int slot, ref short status)
        {
            return NativeMethods.pac_i8017HW_Get_D_Sub_Status(slot, ref status);
        }

        //byte array to string using Encoding.Convert
        private static string AscArr2Str(byte[] b)
        {
            // Decoding as ASCII maps each byte to one character, and any byte above 0x7F becomes
            // '?'. The UTF-16 round trip therefore keeps the length the same: 32 bytes in gives 32
            // characters out.
            byte[] converted = Encoding.Convert(Encoding.ASCII, Encoding.Unicode, b);
            return Encoding.Unicode.GetString(converted, 0, converted.Length);
        }

        //byte array to string using Unicode
        public static string Arr2Str(byte[] buffer)
        {
            // This reads the buffer as UTF-16 little-endian, two bytes per character, so a 32-byte
            // buffer gives 16 characters. An odd trailing byte decodes to the replacement
            // character U+FFFD.
            return new UnicodeEncoding().GetString(buffer, 0, buffer.Length);
        }

    }
}
