/*
 * Connects to a device over a serial port through the FlashMagic library, erases the whole device,
 * then programs and verifies the hex file named by the first argument and prints the device CRC.
 * Device name, COM port and baud rate are optional and default to LPC2148, COM1 and 115200. It
 * returns 2 when the file argument is missing, 1 on any exception and 0 on success. Disconnect is
 * called on both the success and the failure path.
 */
using System;
using FlashMagicExtFlashNET;

namespace FlashMagicExample
{
    /// <summary>
    /// Programs an Intel Hex file into a device and prints the device CRC.
    /// Usage: Example.exe file.hex [device] [port] [baudrate]
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: Example.exe file.hex [device] [port] [baudrate]");
                return 2;
            }
            string Path = args[0];
            string DeviceName = args.Length > 1 ? args[1] : "LPC2148";

            FlashMagic FM = new FlashMagic();
            // The callback prints only when Value equals Value2, so a line appears once a stage
            // reaches its end rather than on every step; it returns 1 every time.
            FlashMagic.PROGRESSFUNC Progress = (Status, Value, Value2, Param) =>
            {
                if (Value == Value2)
                {
                    Console.WriteLine("{0} {1}/{2}", Status, Value, Value2);
                }
                return 1;
            };

            try
            {
                Console.WriteLine("Library version " + FM.Version());
                // A baud rate argument that is not a number makes int.Parse throw here, inside the
                // try, so the run ends in the catch with exit code 1.
                COMOptions Options = new COMOptions()
                {
                    ComPort = args.Length > 2 ? args[2] : "COM1",
                    Baudrate = args.Length > 3 ? int.Parse(args[3]) : 115200
                };
                FM.Connect(Options);
                Devices Device = FM.GetDeviceFromName(DeviceName);
                FM.SelectDevice(Device, 0);
                Console.WriteLine("Connected to " + Device + ", signature " + FM.ReadSignature());

                FM.Erase(EraseTypes.DEVICE, null, 0, Progress, null, "");
                FM.Program(Path, 0, 0, 0xFF, 0, "", "", 0, ProgrammingFinishingOptions.NONE, ProgrammingOptions.NONE, Progress, null);
                FM.Verify(Path, 0, Progress, null);
                Console.WriteLine("Verified " + Path);
                Console.WriteLine("CRC 0x{0:X8}", FM.ReadCRC());
                FM.Disconnect();
                return 0;
            }
            catch (Exception ex)
            {
                // An FMException shows its error code; an unknown device name is a plain Exception.
                Console.WriteLine("Failed: " + (ex is FMException ? ex.ToString() : ex.Message));
                FM.Disconnect();
                return 1;
            }
        }
    }
}
