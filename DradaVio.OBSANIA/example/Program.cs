/*
 * Runs a fixed sequence against one instrument through the OBSANIA driver, reports any IVI error
 * and closes the session on every path.
 */
using System;
using DradaVio.OBSANIA;
using Ivi.Driver;

namespace OBSANIAExample
{
    /// <summary>
    /// Opens the instrument, sets 12 V / 1 A, switches the output on and prints the measured voltage.
    /// Usage: Example.exe TCPIP::host::port::SOCKET
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: Example.exe TCPIP::host::port::SOCKET");
                // Exit codes are 2 for bad usage, 1 for an IVI error and 0 for success.
                return 2;
            }

            // Starts as null so the finally block closes only a session that was actually opened.
            OBSANIA Driver = null;
            try
            {
                Driver = new OBSANIA(args[0], true, true);
                Console.WriteLine("Instrument: {0} {1}, firmware {2}", Driver.Identity.InstrumentManufacturer,
                    Driver.Identity.InstrumentModel, Driver.Identity.InstrumentFirmwareRevision);

                Driver.Output.Voltage.Level = 12.0;
                Driver.Output.Current.Level = 1.0;
                Driver.Output.Enabled = true;
                Console.WriteLine("Set {0} V, {1} A, output on", Driver.Output.Voltage.Level, Driver.Output.Current.Level);
                Console.WriteLine("Measured voltage: {0} V", Driver.Output.Voltage.Measure());

                // The output is switched off before the session closes on the normal path; after
                // an exception it stays as last set.
                Driver.Output.Enabled = false;
            }
            catch (IviException ex)
            {
                // Only IviException is caught; any other exception propagates after the finally
                // block has closed the driver.
                Console.WriteLine("Failed: " + ex.Message);
                return 1;
            }
            finally
            {
                if (Driver != null) Driver.Close();
            }
            return 0;
        }
    }
}
