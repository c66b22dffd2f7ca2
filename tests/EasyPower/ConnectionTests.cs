/*
 * Tests a Modbus client against a simulated power supply that each test instance starts on a free
 * local port. The client object is added to the global device list, which the constructor replaces
 * every time, and Frame builds requests through that list. Because that list is static, the class
 * sits in an xUnit collection so tests sharing it do not run in parallel. Registers and coils are
 * preloaded before connecting, because connecting reads ratings, limits, protection and network
 * settings. Dispose disconnects before the server stops. One test puts a relay between client and
 * server that corrupts every reply.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Easy_Power;
using Xunit;

namespace Tests.EasyPower
{
    [Collection("EasyPower")]
    public class ConnectionTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so every test gets a fresh server with its
        /// own registers and a newly chosen port.
        /// </summary>
        private readonly PowerSupply.Server server = PowerSupply.Server.Start(0);
        private readonly DeviceDetailInfo device = new DeviceDetailInfo(0);

        public ConnectionTests()
        {
            GlobalVar.mDeviceInfo = new DeviceInfo();
            GlobalVar.mDeviceInfo.add_device(device);
        }

        public void Dispose()
        {
            device.device_disconnect();
            server.Dispose();
        }

        /// <summary>
        /// Converts a physical value into the raw register value the server holds: value over
        /// nominal scaled by 52428 and rounded, so a value equal to nominal becomes 52428.
        /// </summary>
        private static ushort Percent(double value, double nominal)
        {
            return (ushort)Math.Round(value / nominal * 52428);
        }

        /// <summary>
        /// Builds an 8-byte request for unit 0: unit, function, 16-bit address, 16-bit data and
        /// CRC. createMOBUSCommand fills the buffer passed in.
        /// </summary>
        private static byte[] Frame(byte function_code, ushort modbus_addr, ushort data16)
        {
            byte[] frame = new byte[8];
            GlobalVar.mDeviceInfo.createMOBUSCommand(0, function_code, modbus_addr, data16, frame);
            return frame;
        }

        [Fact]
        public void ConnectReadsRatingsLimitsProtectionAndNetwork()
        {
            server.Registers[0x2328] = Percent(70, 80);       // U_MAX
            server.Registers[0x232A] = Percent(100, 120);     // I_MAX
            server.Registers[0x232C] = Percent(6000, 5000);   // P_MAX, above the 102 % cap
            server.Registers[0x226] = Percent(85, 80);        // OVP
            server.Registers[0x229] = Percent(110, 120);      // OCP
            server.Registers[0x22C] = Percent(4000, 5000);    // OPP
            server.Coils[0x2718] = true;                      // DHCP

            Assert.True(device.device_connect("127.0.0.1", server.Port));

            // The test sets none of the nominal values, model name or network names, so these come
            // from the server's own defaults.
            Assert.Equal(80f, device._NominalVoltage);
            Assert.Equal(120f, device._NominalCurrent);
            Assert.Equal(5000f, device._NominalPower);
            Assert.Equal("PS 80-120", device._ModelName);
            Assert.True(device.device_support_struct.resistance);
            Assert.Equal(70f, device._Umax);
            Assert.Equal(100f, device._Imax);
            // The 6000 W written for P_MAX comes back as 5100 W, which is 1.02 × 5000 W nominal.
            Assert.Equal(5100f, device._Pmax);
            Assert.Equal(85f, device._OVP);
            Assert.Equal(110f, device._OCP);
            Assert.Equal(4000f, device._OPP);
            Assert.Equal("127.0.0.1", device._IPAddr);
            Assert.Equal(server.Port, device._Port);
            Assert.Equal("powersupply", device._HostName);
            Assert.Equal("localdomain", device._DomainName);
            Assert.True(device._DHCP);
        }

        [Fact]
        public void ExceptionRepliesAndBrokenFramesAreReported()
        {
            // FreePort returns a port that was just released and has no listener, so connecting
            // fails and returns false instead of throwing.
            Assert.False(device.device_connect("127.0.0.1", FreePort()));

            Assert.True(device.device_connect("127.0.0.1", server.Port));
            // Reading zero registers with function 3 makes the server reply with an exception: the
            // function code with its high bit set (0x83), exception code 3 and a 2-byte CRC, 5
            // bytes in all.
            byte[] reply = device.sendMOBUSCommand(Frame(3, 0x0079, 0));    // zero registers
            Assert.Equal(new byte[] { 0x00, 0x83, 0x03 }, new[] { reply[0], reply[1], reply[2] });
            Assert.Equal(5, reply.Length);
        }

        [Fact]
        public void ReplyWithBadCrcIsRejected()
        {
            // a line that flips the last bit of every reply of the device
            TcpListener line = new TcpListener(IPAddress.Loopback, 0);
            line.Start();
            // For each request chunk the relay does one read of the device's reply and flips the
            // lowest bit of its last byte, part of the CRC, so every reply fails the CRC check.
            Thread relay = new Thread(() =>
            {
                try
                {
                    using (TcpClient program = line.AcceptTcpClient())
                    using (TcpClient dev = new TcpClient("127.0.0.1", server.Port))
                    {
                        NetworkStream program_stream = program.GetStream(), device_stream = dev.GetStream();
                        byte[] buffer = new byte[1024];
                        int n;
                        while ((n = program_stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            device_stream.Write(buffer, 0, n);
                            n = device_stream.Read(buffer, 0, buffer.Length);
                            buffer[n - 1] ^= 1;
                            program_stream.Write(buffer, 0, n);
                        }
                    }
                }
                catch (Exception) { }
            });
            // A background thread cannot keep the test process alive if the relay is still blocked
            // in a read.
            relay.IsBackground = true;
            relay.Start();
            try
            {
                // Connecting through the relay must fail, because every reply it passes on has a
                // bad CRC.
                Assert.False(device.device_connect("127.0.0.1", ((IPEndPoint)line.LocalEndpoint).Port));
            }
            finally
            {
                // Stopping the listener in finally frees the port even when the assertion fails.
                line.Stop();
            }
        }

        [Theory]
        [InlineData(GlobalVar.Output_Type.Voltage, 80f, 12.3456f, "12.35")]
        [InlineData(GlobalVar.Output_Type.Power_Raw, 5000f, 1234.56f, "1234.6")]
        [InlineData(GlobalVar.Output_Type.Energy, 0f, 12.3456f, "12.35")]
        [InlineData(GlobalVar.Output_Type.Energy_Raw, 0f, 0.123456f, "0.1235")]
        [InlineData(GlobalVar.Output_Type.Temperature, 0f, 25.46f, "25.5")]
        public void ValuesShowTheDecimalsOfTheirTypeAndNominal(GlobalVar.Output_Type type, float nominal, float value, string expected)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture makes the decimal separator a dot whatever the machine's
            // settings. The previous culture is restored in finally because it stays on the thread
            // for later tests.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal(expected, GlobalVar.get_string_with_right_digit_point(type, nominal, value));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Binds to port 0 so the operating system assigns a free port, records it, then stops
        /// listening so nothing answers on it.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
