// Stand-in for the programmable DC source/sink the driver talks to: console entry point.
// Usage: mono Instrument.exe PORT ["MANUFACTURER,MODEL,SERIAL,FIRMWARE"]
// Listens on 127.0.0.1:PORT until the process is ended; the optional second argument replaces the
// identity the instrument reports to *IDN?.
using System;
using System.Threading;

namespace Instrument
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: Instrument.exe PORT [IDENTITY]");
                return 2;
            }
            using (Server server = Server.Start(port, args.Length > 1 ? args[1] : Server.DefaultIdentity))
            {
                Console.WriteLine("instrument {0} listening on 127.0.0.1:{1}", server.Identity, server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
