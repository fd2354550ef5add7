/*
 * Exercises the pac8017HW wrapper against one slot given on the command line, printing each
 * returned status beside the values the call filled in. Init must succeed first; if it fails, the
 * run ends with exit code 1. The jumper value from SingleEndJumper stays in the shared value
 * variable and sets whether the channel loop covers 16 or 8 channels. The loop also builds the LED
 * mask passed to SetLED at the end.
 */
using System;
using pac8017HWNet;

namespace pac8017HWExample
{
    // Prints each call's status and values. Arguments: slot, gain, selection (defaults 1 0 1).
    public class Program
    {
        public static int Main(string[] args)
        {
            // int.Parse and short.Parse throw on an argument that is not a number, so a bad
            // argument ends the program with an exception rather than a status.
            int slot = args.Length > 0 ? int.Parse(args[0]) : 1;
            int gain = args.Length > 1 ? int.Parse(args[1]) : 0;
            short selection = args.Length > 2 ? short.Parse(args[2]) : (short)1;
            short value = 0;
            ushort gainValue = 0;
            short offsetValue = 0;

            Console.WriteLine("LibVersion: {0}", pac8017HW.LibVersion());
            // Trailing NUL characters are removed so the date prints without padding.
            Console.WriteLine("LibDate: {0}", pac8017HW.LibDate().TrimEnd('\0'));
            short status = pac8017HW.Init(slot);
            Console.WriteLine("Init({0}): status {1}", slot, status);
            // Only Init's status is checked; the later statuses are printed but never stop the
            // run.
            if (status != 0)
            {
                Console.WriteLine("Slot {0} could not be initialised.", slot);
                return 1;
            }
            // Arguments are evaluated left to right, so the call fills value before value itself
            // is read for printing; the same holds for gainValue and offsetValue below.
            Console.WriteLine("FirmwareVersion: status {0}, {1}", pac8017HW.FirmwareVersion(slot, ref value), value);
            Console.WriteLine("D_Sub_Status: status {0}, {1}", pac8017HW.D_Sub_Status(slot, ref value), value);
            Console.WriteLine("Select_SingleEnd_Differential({0}): status {1}", selection,
                pac8017HW.Select_SingleEnd_Differential(slot, selection));
            Console.WriteLine("SingleEndJumper: status {0}, {1}", pac8017HW.SingleEndJumper(slot, ref value), value);
            Console.WriteLine("GainOffset_Info({0}): status {1}, gain {2}, offset {3}", gain,
                pac8017HW.GainOffset_Info(slot, gain, ref gainValue, ref offsetValue), gainValue, offsetValue);

            // value still holds SingleEndJumper's result here, because GainOffset_Info is not
            // given value; 1 gives 16 channels, anything else 8.
            int channels = value == 1 ? 16 : 8;
            uint led = 0;
            for (int ch = 0; ch < channels; ch++)
            {
                float fValue = 0;
                Console.WriteLine("ch {0} ReadAI: status {1}, {2}", ch, pac8017HW.ReadAI(slot, ch, gain, ref fValue), fValue);
                Console.WriteLine("ch {0} ReadAIHex: status {1}, {2}", ch, pac8017HW.ReadAIHex(slot, ch, gain, ref value), value);
                Console.WriteLine("ch {0} ReadAI_AVG: status {1}, {2}", ch,
                    pac8017HW.ReadAI_AVG(slot, ch, gain, 10, ref fValue), fValue);
                Console.WriteLine("ch {0} ReadAIHex_AVG: status {1}, {2}", ch,
                    pac8017HW.ReadAIHex_AVG(slot, ch, gain, 10, ref value), value);
                Console.WriteLine("ch {0} Ch_mAGainOffset: status {1}, gain {2}, offset {3}", ch,
                    pac8017HW.Ch_mAGainOffset(slot, ch, ref gainValue, ref offsetValue), gainValue, offsetValue);
                // One bit per channel read: 16 channels give 0xFFFF and 8 give 0x00FF, printed as
                // four hex digits.
                led |= 1u << ch;
            }
            Console.WriteLine("SetLED({0:X4}): status {1}", led, pac8017HW.SetLED(slot, led));
            return 0;
        }
    }
}
