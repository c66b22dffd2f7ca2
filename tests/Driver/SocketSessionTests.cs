using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DradaVio.OBSANIA;
using Xunit;

namespace Tests.Driver
{
    public class SocketSessionTests
    {
        // Answers SCPI lines on a loopback port: *IDN? with a supported model, a query with the
        // value last set under the same header (or 0), and keeps every line it receives.
        private sealed class ScpiEcho : IDisposable
        {
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly Thread _thread;
            private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
            internal readonly List<string> Received = new List<string>();

            internal ScpiEcho()
            {
                _listener.Start();
                _thread = new Thread(Serve) { IsBackground = true };
                _thread.Start();
            }

            internal int Port
            {
                get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
            }

            private void Serve()
            {
                try
                {
                    using (TcpClient client = _listener.AcceptTcpClient())
                    using (var reader = new StreamReader(client.GetStream()))
                    using (var writer = new StreamWriter(client.GetStream()) { NewLine = "\n", AutoFlush = true })
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            lock (Received) Received.Add(line);
                            if (line == "*IDN?")
                                writer.WriteLine("Maker,PSB 10080-1000,0001,1.0");
                            else if (line.EndsWith("?"))
                                writer.WriteLine(_values.TryGetValue(line.TrimEnd('?'), out string value) ? value : "0");
                            else if (line.IndexOf(' ') > 0)
                                _values[line.Substring(0, line.IndexOf(' '))] = line.Substring(line.IndexOf(' ') + 1);
                        }
                    }
                }
                catch (SocketException) { }
                catch (IOException) { }
            }

            public void Dispose()
            {
                _listener.Stop();
                _thread.Join(2000);
            }
        }

        [Fact]
        public void InstrumentSessionStartsUpOverTcpAndTalksScpi()
        {
            using (var echo = new ScpiEcho())
            {
                var driver = new OBSANIA("TCPIP0::127.0.0.1::" + echo.Port + "::SOCKET", true, true, "DriverSetup=TcpipNoDelay=true");
                Assert.Equal("PSB 10080-1000", driver.Identity.InstrumentModel);
                Assert.Equal("Maker", driver.Identity.InstrumentManufacturer);
                Assert.False(driver.DriverOperation.Simulate);

                driver.Input.Power.Level = 12.5;
                Assert.Equal(12.5, driver.Input.Power.Level);
                driver.System.OperationMode = OperationMode.UIR;
                Assert.Equal(OperationMode.UIR, driver.System.OperationMode);
                driver.Close();
                Assert.True(echo.Received.IndexOf("SYST:LOCK 1") < echo.Received.IndexOf("*IDN?"));
                Assert.True(echo.Received.IndexOf("*IDN?") < echo.Received.IndexOf("*RST"));
                Assert.Contains("SINK:POW 12.5", echo.Received);
            }
            Assert.Throws<Ivi.Driver.IOException>(() => new OBSANIA("GPIB0::5::INSTR", false, false));
        }
    }
}
