// Stand-in for the power supply EasyPower talks to: Modbus RTU frames (CRC-16/Modbus, low byte
// first) carried over a TCP connection on 127.0.0.1. Function codes 01, 03, 05, 06 and 16 work on
// 65536 coils and 65536 holding registers; any other function code gets exception 01. A frame
// with a bad CRC is dropped without a reply. The reply carries the slave address of the request.
// A read of one single coil answers 0xFF for on and 0x00 for off, which is what the program's
// single-coil reads test for; longer coil reads are packed one bit per coil.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PowerSupply
{
    public partial class Server : IDisposable
    {
        /// <summary>Holding registers, as stored and as read back (measured values filled in on every request).</summary>
        public ushort[] Registers = new ushort[65536];
        /// <summary>Coils, as stored and read back.</summary>
        public bool[] Coils = new bool[65536];
        /// <summary>The port listened on (the one given, or the one picked when 0 was given).</summary>
        public int Port { get; private set; }

        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private readonly Timer tick;
        private volatile bool stopped;

        private Server(int port)
        {
            SetDefaults();
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            SetNetworkPort(Port);
            tick = new Timer(delegate { lock (this) Tick(); }, null, TickMs, TickMs);
            Thread t = new Thread(AcceptLoop);
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>Starts a device listening on 127.0.0.1:port (0 picks a free port, see Port).</summary>
        public static Server Start(int port)
        {
            return new Server(port);
        }

        public void Dispose()
        {
            stopped = true;
            tick.Dispose();
            listener.Stop();
            lock (clients)
            {
                foreach (TcpClient c in clients) c.Close();
                clients.Clear();
            }
        }

        private void AcceptLoop()
        {
            while (!stopped)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                lock (clients) clients.Add(client);
                Thread t = new Thread(() => Serve(client));
                t.IsBackground = true;
                t.Start();
            }
        }

        // RTU framing on a stream: the length follows from the function code (01/03/05/06: 8 bytes,
        // 16: 9 + byte count). A frame with another function code ends where the line goes quiet.
        private void Serve(TcpClient client)
        {
            Socket s = client.Client;
            List<byte> buf = new List<byte>();
            byte[] chunk = new byte[1024];
            try
            {
                while (!stopped)
                {
                    int need = FrameLength(buf);
                    if (need > 0 && buf.Count >= need)
                    {
                        Handle(s, buf.GetRange(0, need).ToArray());
                        buf.RemoveRange(0, need);
                        continue;
                    }
                    if (buf.Count > 0 && !s.Poll(50000, SelectMode.SelectRead))
                    {
                        // Silence: a frame of an unknown function ends here, a short frame is dropped.
                        if (need < 0) Handle(s, buf.ToArray());
                        buf.Clear();
                        continue;
                    }
                    int n = s.Receive(chunk);
                    if (n <= 0) break;
                    for (int i = 0; i < n; i++) buf.Add(chunk[i]);
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                lock (clients) clients.Remove(client);
                client.Close();
            }
        }

        private static int FrameLength(List<byte> buf)
        {
            if (buf.Count < 2) return 0;
            switch (buf[1])
            {
                case 1: case 3: case 5: case 6: return 8;
                case 16: return buf.Count < 7 ? 0 : 9 + buf[6];
                default: return -1;
            }
        }

        private void Handle(Socket s, byte[] frame)
        {
            if (frame.Length < 4) return;
            ushort crc = Crc16(frame, frame.Length - 2);
            if (frame[frame.Length - 2] != (byte)crc || frame[frame.Length - 1] != (byte)(crc >> 8)) return;
            byte[] reply;
            lock (this) reply = Answer(frame);
            byte[] full = new byte[reply.Length + 2];
            Array.Copy(reply, full, reply.Length);
            crc = Crc16(reply, reply.Length);
            full[reply.Length] = (byte)crc;
            full[reply.Length + 1] = (byte)(crc >> 8);
            s.Send(full);
        }

        /// <summary>CRC-16/Modbus (polynomial 0xA001 reflected, start 0xFFFF) over the first count bytes.</summary>
        public static ushort Crc16(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        // Builds the reply without its CRC.
        private byte[] Answer(byte[] request)
        {
            byte slave = request[0], fc = request[1];
            if (fc != 1 && fc != 3 && fc != 5 && fc != 6 && fc != 16) return ExceptionReply(slave, fc, 1);
            int addr = (request[2] << 8) | request[3];
            int value = (request[4] << 8) | request[5];
            switch (fc)
            {
                case 1:
                case 3:
                    {
                        int max = fc == 1 ? 2000 : 125;
                        if (value < 1 || value > max) return ExceptionReply(slave, fc, 3);
                        if (addr + value > 65536) return ExceptionReply(slave, fc, 2);
                        Refresh();
                        byte[] r;
                        if (fc == 3)
                        {
                            r = new byte[3 + 2 * value];
                            for (int i = 0; i < value; i++)
                            {
                                r[3 + 2 * i] = (byte)(Registers[addr + i] >> 8);
                                r[4 + 2 * i] = (byte)Registers[addr + i];
                            }
                        }
                        else if (value == 1)
                        {
                            r = new byte[4];
                            r[3] = Coils[addr] ? (byte)0xFF : (byte)0x00;
                        }
                        else
                        {
                            r = new byte[3 + (value + 7) / 8];
                            for (int i = 0; i < value; i++)
                                if (Coils[addr + i]) r[3 + i / 8] |= (byte)(1 << (i % 8));
                        }
                        r[0] = slave; r[1] = fc; r[2] = (byte)(r.Length - 3);
                        return r;
                    }
                case 5:
                    if (value != 0xFF00 && value != 0x0000) return ExceptionReply(slave, fc, 3);
                    WriteCoil(addr, value == 0xFF00);
                    Refresh();
                    return Echo(request, 6);
                case 6:
                    Registers[addr] = (ushort)value;
                    Refresh();
                    return Echo(request, 6);
                default:
                    {
                        if (value < 1 || value > 123 || request[6] != 2 * value) return ExceptionReply(slave, fc, 3);
                        if (addr + value > 65536) return ExceptionReply(slave, fc, 2);
                        for (int i = 0; i < value; i++)
                            Registers[addr + i] = (ushort)((request[7 + 2 * i] << 8) | request[8 + 2 * i]);
                        Refresh();
                        return Echo(request, 6);
                    }
            }
        }

        private static byte[] Echo(byte[] request, int count)
        {
            byte[] r = new byte[count];
            Array.Copy(request, r, count);
            return r;
        }

        private static byte[] ExceptionReply(byte slave, byte fc, byte code)
        {
            return new byte[] { slave, (byte)(fc | 0x80), code };
        }
    }
}
