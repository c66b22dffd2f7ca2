/*
 * Starts the program from a single host:port argument. It registers one DeviceDetailInfo created
 * with 0 in GlobalVar.mDeviceInfo and connects it. It then runs the FunctionGen window opened with
 * the same 0 and disconnects the device once that window closes. Exit code 2 means a bad argument,
 * 1 means no connection and 0 means a normal end; both failures go through report.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Easy_Power
{
    static class Program
    {
        /// <summary>
        /// EasyPower.exe host:port - connects to the device at that address and opens its
        /// function generator window.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            string host;
            int port;
            if (args.Length != 1 || !parse_address(args[0], out host, out port))
            {
                report("Usage: EasyPower.exe host:port");
                return 2;
            }

            GlobalVar.mDeviceInfo = new DeviceInfo();
            DeviceDetailInfo device = new DeviceDetailInfo(0);
            GlobalVar.mDeviceInfo.add_device(device);
            if (!device.device_connect(host, port))
            {
                report(string.Format("No device answers at {0}:{1}.", host, port));
                return 1;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FunctionGen(0));
            device.device_disconnect();
            return 0;
        }

        private static bool parse_address(string address, out string host, out int port)
        {
            host = null;
            port = 0;
            // The last colon splits host from port, so "dev:5025" gives host "dev" and port 5025.
            // A missing colon or one at position 0 fails, and so does a port that is not a number
            // from 1 to 65535.
            int colon = address.LastIndexOf(':');
            if (colon <= 0) return false;
            host = address.Substring(0, colon);
            return int.TryParse(address.Substring(colon + 1), out port) && (port > 0) && (port <= 65535);
        }

        private static void report(string message)
        {
            Console.Error.WriteLine(message);
            // The message is written to stderr first, so it still appears when no message box can
            // be shown.
            try
            {
                MessageBox.Show(message, "EasyPower", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                Debug.WriteLine("### Program ### no display for the message box");
            }
        }
    }
}
