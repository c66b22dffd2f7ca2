// Stand-in for the power supply EasyPower talks to: console entry point.
// Usage: mono PowerSupply.exe PORT   (listens on 127.0.0.1:PORT until the process is ended)
using System;
using System.Threading;

namespace PowerSupply
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 1 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: PowerSupply.exe PORT");
                return 2;
            }
            using (Server server = Server.Start(port))
            {
                Console.WriteLine("power supply listening on 127.0.0.1:{0}", server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
