// Stand-in for the programmable DC source/sink the driver talks to: SCPI text lines over a TCP
// connection on 127.0.0.1. Each line ends in "\n" (a "\r" before it is dropped) and may hold
// several commands joined by ';'. The answers to the queries of one line go back as one line,
// joined by ';'. A line that starts with a zero byte is a Modbus RTU frame (8 bytes, CRC-16/Modbus)
// instead: the only one the instrument knows is the write of coil 0x01B0 to ON, which resets the
// device to its defaults. It is not answered. Every connection works on the same device.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Instrument
{
    public partial class Server : IDisposable
    {
        /// <summary>The port listened on (the one given, or the one picked when 0 was given).</summary>
        public int Port { get; private set; }

        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private volatile bool stopped;

        private Server(int port, string identity)
        {
            Identity = identity;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            ResetToDefaults();
            Thread t = new Thread(AcceptLoop);
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>Starts an instrument listening on 127.0.0.1:port (0 picks a free port, see Port).</summary>
        public static Server Start(int port)
        {
            return new Server(port, DefaultIdentity);
        }

        /// <summary>Starts an instrument that answers *IDN? with the given identity.</summary>
        public static Server Start(int port, string identity)
        {
            return new Server(port, identity);
        }

        public void Dispose()
        {
            stopped = true;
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
                client.NoDelay = true;
                lock (clients) clients.Add(client);
                Thread t = new Thread(() => Serve(client));
                t.IsBackground = true;
                t.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            Socket s = client.Client;
            List<byte> line = new List<byte>();
            byte[] chunk = new byte[4096];
            try
            {
                while (!stopped)
                {
                    int n = s.Receive(chunk);
                    if (n <= 0) break;
                    for (int i = 0; i < n; i++)
                    {
                        line.Add(chunk[i]);
                        if (line[0] == 0)
                        {
                            if (line.Count == 8)
                            {
                                lock (this) RawFrame(line.ToArray());
                                line.Clear();
                            }
                        }
                        else if (chunk[i] == '\n')
                        {
                            string text = Encoding.ASCII.GetString(line.ToArray()).TrimEnd('\n', '\r');
                            line.Clear();
                            string reply;
                            lock (this) reply = Execute(text);
                            if (reply != null) s.Send(Encoding.ASCII.GetBytes(reply + "\n"));
                        }
                    }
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

        // Function 05 (write single coil): coil 0x01B0 set to ON (0xFF00) resets the device to
        // its defaults. A frame with a bad CRC or another request goes into the error queue.
        private void RawFrame(byte[] frame)
        {
            ushort crc = Crc16(frame, 6);
            if (frame[6] != (byte)crc || frame[7] != (byte)(crc >> 8)) { AddError(-102, "Syntax error"); return; }
            int coil = (frame[2] << 8) | frame[3], value = (frame[4] << 8) | frame[5];
            if (frame[1] == 5 && coil == 0x01B0 && value == 0xFF00) ResetToDefaults();
            else AddError(-113, "Undefined header");
        }
    }
}
