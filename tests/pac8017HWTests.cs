/*
 * Checks that pac8017HW calls return the expected statuses and fill their ref arguments with fixed
 * expected values. xUnit creates a new instance for each test, so the constructor's Init(1) runs
 * before every test. Tests that use slots 0 or 2 initialise those slots themselves. The last test
 * checks that distinct error codes come back unchanged from the calls.
 */
using Xunit;

namespace pac8017HWNet.Tests
{
    // One class, as the driver stand-in's state is shared. Each test starts with slot 1 initialised.
    public class pac8017HWTests
    {
        /// <summary>
        /// Shared ref targets; each assertion reads one right after the call it was passed to.
        /// </summary>
        private float fValue;
        private short value;
        private ushort gainValue;
        private short offsetValue;

        public pac8017HWTests()
        {
            pac8017HW.Init(1);
        }

        [Fact]
        public void LibVersion_And_LibDate()
        {
            Assert.Equal(0x0100, pac8017HW.LibVersion());
            // Month abbreviation, a space, the day padded with a space to two characters, a space
            // and a four-digit year make 11 characters, followed by exactly 21 NULs, 32 in all.
            Assert.Matches(@"^[A-Z][a-z]{2} [ \d]\d \d{4}\0{21}$", pac8017HW.LibDate());
        }

        [Fact]
        public void Init_And_FirmwareVersion()
        {
            // Slot 0 is initialised here because the constructor only sets up slot 1.
            Assert.Equal(0, pac8017HW.Init(0));
            Assert.Equal(0, pac8017HW.FirmwareVersion(0, ref value));
            Assert.Equal(0x0203, value);
        }

        [Fact]
        public void ReadAI_And_ReadAIHex_Within_And_Beyond_Range()
        {
            Assert.Equal(0, pac8017HW.ReadAI(1, 6, 0, ref fValue));
            Assert.Equal(1.5f, fValue);
            Assert.Equal(0, pac8017HW.ReadAIHex(1, 6, 0, ref value));
            Assert.Equal(4915, value);
            // This is the case the test name calls beyond range: the hex reading comes back as
            // 32767, which is short.MaxValue.
            Assert.Equal(0, pac8017HW.ReadAI(1, 10, 3, ref fValue));
            Assert.Equal(1.25f, fValue);
            Assert.Equal(0, pac8017HW.ReadAIHex(1, 10, 3, ref value));
            Assert.Equal(32767, value);
        }

        [Fact]
        public void ReadAI_AVG_And_ReadAIHex_AVG()
        {
            Assert.Equal(0, pac8017HW.ReadAI_AVG(1, 2, 1, 10, ref fValue));
            Assert.Equal(-1.5f, fValue);
            // Same channel, gain and count as the float average above, and both results are
            // negative.
            Assert.Equal(0, pac8017HW.ReadAIHex_AVG(1, 2, 1, 10, ref value));
            Assert.Equal(-9830, value);
        }

        [Fact]
        public void Jumper_Follows_Selection_And_Differential_Has_Eight_Channels()
        {
            // Slot 2 needs its own Init. Selection 0 sets the jumper to 0, and channel 8 is then
            // rejected with status 5. Selection 1 sets it to 1, and the same read succeeds,
            // matching the example's rule that 1 means 16 channels.
            pac8017HW.Init(2);
            Assert.Equal(0, pac8017HW.Select_SingleEnd_Differential(2, 0));
            Assert.Equal(0, pac8017HW.SingleEndJumper(2, ref value));
            Assert.Equal(0, value);
            Assert.Equal(5, pac8017HW.ReadAI(2, 8, 0, ref fValue));
            Assert.Equal(0, pac8017HW.Select_SingleEnd_Differential(2, 1));
            Assert.Equal(0, pac8017HW.SingleEndJumper(2, ref value));
            Assert.Equal(1, value);
            Assert.Equal(0, pac8017HW.ReadAI(2, 8, 0, ref fValue));
        }

        [Fact]
        public void GainOffset_Info_Per_Gain_And_Ch_mAGainOffset_Per_Channel()
        {
            Assert.Equal(0, pac8017HW.GainOffset_Info(1, 0, ref gainValue, ref offsetValue));
            // Tuples let gain and offset be checked in one assertion.
            Assert.Equal((32800, -6), (gainValue, (int)offsetValue));
            Assert.Equal(0, pac8017HW.GainOffset_Info(1, 4, ref gainValue, ref offsetValue));
            Assert.Equal((32864, 6), (gainValue, (int)offsetValue));
            Assert.Equal(0, pac8017HW.Ch_mAGainOffset(1, 3, ref gainValue, ref offsetValue));
            Assert.Equal((33024, -13), (gainValue, (int)offsetValue));
            // A channel number as large as 65536 still returns status 0 with its own pair.
            Assert.Equal(0, pac8017HW.Ch_mAGainOffset(1, 65536, ref gainValue, ref offsetValue));
            Assert.Equal((33000, -10), (gainValue, (int)offsetValue));
        }

        [Fact]
        public void SetLED()
        {
            // All 16 low bits set are accepted, while 0x10000 sets bit 16 and returns 7 below.
            Assert.Equal(0, pac8017HW.SetLED(1, 0xFFFF));
        }

        [Fact]
        public void D_Sub_Status()
        {
            Assert.Equal(0, pac8017HW.D_Sub_Status(1, ref value));
            Assert.Equal(1, value);
        }

        [Fact]
        public void Arr2Str_Reads_UTF16()
        {
            // Little-endian UTF-16: the byte pairs 0x41 0x00 and 0xE9 0x00 become U+0041 and
            // U+00E9.
            Assert.Equal("A\u00e9", pac8017HW.Arr2Str(new byte[] { 0x41, 0x00, 0xE9, 0x00 }));
        }

        [Fact]
        public void Driver_Error_Codes_Pass_Through()
        {
            // Slot 8 at Init gives 1, and slot 7, which no test initialises, gives 2. Gain 5 gives
            // 4, an averaging count of 0 gives 6, and an LED mask with bit 16 gives 7.
            Assert.Equal(1, pac8017HW.Init(8));
            Assert.Equal(2, pac8017HW.ReadAI(7, 0, 0, ref fValue));
            Assert.Equal(4, pac8017HW.ReadAI(1, 0, 5, ref fValue));
            Assert.Equal(6, pac8017HW.ReadAI_AVG(1, 0, 0, 0, ref fValue));
            Assert.Equal(7, pac8017HW.SetLED(1, 0x10000));
        }
    }
}
