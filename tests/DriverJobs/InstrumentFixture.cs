using System;
using DradaVio.OBSANIA;

namespace Tests.DriverJobs
{
    // The instrument stand-in, started once per test class on a free loopback port.
    public sealed class InstrumentFixture : IDisposable
    {
        public readonly Instrument.Server Server = Instrument.Server.Start(0);

        public string Resource
        {
            get { return "TCPIP::127.0.0.1::" + Server.Port + "::SOCKET"; }
        }

        // A session with id query and reset, so that every test starts from the defaults.
        public OBSANIA Open(string options = "")
        {
            return new OBSANIA(Resource, true, true, options);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
