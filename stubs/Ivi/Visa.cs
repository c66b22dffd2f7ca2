// Stand-in for the IVI Foundation assembly Ivi.Visa: message-based VISA sessions. Only TCP/IP socket
// resources (TCPIP[n]::host::port::SOCKET) can be opened; they connect a real TCP socket. Serial, USB
// and GPIB resources name devices that are not present, so opening one throws.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace Ivi.Visa
{
    /// <summary>
    /// The VISA.NET interface also declares members such as ResourceName and the lock and unlock
    /// methods. This stub has only the timeout and Clear.
    /// </summary>
    public interface IVisaSession : IDisposable
    {
        int TimeoutMilliseconds { get; set; }
        void Clear();
    }

    public interface IMessageBasedSession : IVisaSession
    {
        IMessageBasedFormattedIO FormattedIO { get; }
        IMessageBasedRawIO RawIO { get; }
        byte TerminationCharacter { get; set; }
        bool TerminationCharacterEnabled { get; set; }
    }

    public interface ITcpipSocketSession : IMessageBasedSession
    {
        bool NoDelay { get; set; }
    }

    /// <summary>
    /// The VISA.NET raw I/O interface also offers count-limited and asynchronous reads, which this
    /// stub leaves out.
    /// </summary>
    public interface IMessageBasedRawIO
    {
        byte[] Read();
        string ReadString();
        void Write(byte[] buffer);
        void Write(string buffer);
    }

    /// <summary>
    /// The VISA.NET formatted I/O interface declares many more members, such as Printf without a
    /// flush and FlushWrite. This stub keeps only the calls listed here and a few Scanf arities.
    /// </summary>
    public interface IMessageBasedFormattedIO
    {
        void PrintfAndFlush(string format, params object[] args);
        void WriteLine(string data);
        string ReadLine();
        long ReadLineInt64();
        void DiscardBuffers();
        void Scanf<T1>(string format, out T1 output1);
        void Scanf<T1, T2, T3>(string format, out T1 output1, out T2 output2, out T3 output3);
        void Scanf<T1, T2, T3, T4, T5, T6>(string format, out T1 output1, out T2 output2, out T3 output3, out T4 output4, out T5 output5, out T6 output6);
        void Scanf<T1, T2, T3, T4, T5, T6, T7>(string format, out T1 output1, out T2 output2, out T3 output3, out T4 output4, out T5 output5, out T6 output6, out T7 output7);
    }

    public class VisaException : Exception
    {
        public VisaException(string message) : base(message) { }
        public VisaException(string message, Exception inner) : base(message, inner) { }
    }

    public class IOTimeoutException : VisaException
    {
        public IOTimeoutException(string message, Exception inner) : base(message, inner) { }
    }

    public static class GlobalResourceManager
    {
        private static readonly Regex SocketResource =
            new Regex(@"^TCPIP\d*::([^:]+)::(\d+)::SOCKET$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Opens a session to the resource. Only TCPIP socket resources are reachable.
        /// </summary>
        public static IVisaSession Open(string resourceName, int timeoutMilliseconds)
        {
            if (resourceName == null)
                throw new ArgumentNullException("resourceName");
            Match match = SocketResource.Match(resourceName.Trim());
            if (!match.Success)
                throw new VisaException(string.Format("The resource '{0}' is not available; only TCPIP::host::port::SOCKET resources can be opened.", resourceName));
            return new TcpipSocketSession(resourceName, match.Groups[1].Value, int.Parse(match.Groups[2].Value), timeoutMilliseconds);
        }
    }

    /// <summary>
    /// A VISA socket session over a connected TCP client.
    /// </summary>
    public sealed class TcpipSocketSession : ITcpipSocketSession, IMessageBasedRawIO
    {
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly MessageBasedFormattedIO _formattedIO;
        private int _timeout;

        internal TcpipSocketSession(string resourceName, string host, int port, int timeoutMilliseconds)
        {
            ResourceName = resourceName;
            // VISA socket sessions start with Nagle's algorithm off (TCPIP_NODELAY on).
            _client = new TcpClient { NoDelay = true };
            try
            {
                IAsyncResult connect = _client.BeginConnect(host, port, null, null);
                if (!connect.AsyncWaitHandle.WaitOne(timeoutMilliseconds))
                {
                    _client.Close();
                    throw new IOTimeoutException(string.Format("Timeout connecting to {0}.", resourceName), null);
                }
                _client.EndConnect(connect);
            }
            catch (SocketException e)
            {
                _client.Close();
                throw new VisaException(string.Format("Could not connect to {0}: {1}", resourceName, e.Message), e);
            }
            _stream = _client.GetStream();
            TimeoutMilliseconds = timeoutMilliseconds;
            TerminationCharacter = 0x0a;
            _formattedIO = new MessageBasedFormattedIO(this);
        }

        public string ResourceName { get; }
        public byte TerminationCharacter { get; set; }
        public bool TerminationCharacterEnabled { get; set; }
        public IMessageBasedFormattedIO FormattedIO { get { return _formattedIO; } }
        public IMessageBasedRawIO RawIO { get { return this; } }

        public int TimeoutMilliseconds
        {
            get { return _timeout; }
            set
            {
                _timeout = value;
                _client.ReceiveTimeout = value;
                _client.SendTimeout = value;
            }
        }

        public bool NoDelay
        {
            get { return _client.NoDelay; }
            set { _client.NoDelay = value; }
        }

        /// <summary>
        /// Drops whatever the device has sent and not been read yet.
        /// </summary>
        public void Clear()
        {
            _formattedIO.DiscardBuffers();
            byte[] scratch = new byte[4096];
            while (_client.Available > 0)
                _stream.Read(scratch, 0, Math.Min(scratch.Length, _client.Available));
        }

        /// <summary>
        /// Reads one message: up to and including the termination character when it is enabled,
        /// otherwise what has arrived with the first read.
        /// </summary>
        public byte[] Read()
        {
            var message = new List<byte>();
            try
            {
                if (!TerminationCharacterEnabled)
                {
                    byte[] chunk = new byte[4096];
                    int count = _stream.Read(chunk, 0, chunk.Length);
                    if (count == 0)
                        throw new VisaException(string.Format("{0} closed the connection.", ResourceName));
                    message.AddRange(new ArraySegment<byte>(chunk, 0, count));
                    return message.ToArray();
                }
                while (true)
                {
                    int next = _stream.ReadByte();
                    if (next < 0)
                        throw new VisaException(string.Format("{0} closed the connection.", ResourceName));
                    message.Add((byte)next);
                    if (next == TerminationCharacter)
                        return message.ToArray();
                }
            }
            catch (IOException e)
            {
                var socketError = e.InnerException as SocketException;
                if (socketError != null && (socketError.SocketErrorCode == SocketError.TimedOut || socketError.SocketErrorCode == SocketError.WouldBlock))
                    throw new IOTimeoutException(string.Format("Timeout reading from {0}.", ResourceName), e);
                throw new VisaException(string.Format("Reading from {0} failed: {1}", ResourceName, e.Message), e);
            }
        }

        public string ReadString()
        {
            return Encoding.ASCII.GetString(Read());
        }

        public void Write(byte[] buffer)
        {
            _stream.Write(buffer, 0, buffer.Length);
            _stream.Flush();
        }

        public void Write(string buffer)
        {
            Write(Encoding.ASCII.GetBytes(buffer));
        }

        public void Dispose()
        {
            _stream.Dispose();
            _client.Close();
        }
    }

    /// <summary>
    /// Formatted I/O over a message-based session: printf-style writes and scanf-style reads of the
    /// reply, one message at a time. What a read leaves of a reply stays buffered until it is read or
    /// discarded.
    /// </summary>
    public sealed class MessageBasedFormattedIO : IMessageBasedFormattedIO
    {
        private readonly IMessageBasedSession _session;
        private string _pending = string.Empty;
        private int _position;

        public MessageBasedFormattedIO(IMessageBasedSession session)
        {
            _session = session;
        }

        public void PrintfAndFlush(string format, params object[] args)
        {
            _session.RawIO.Write(Formatter.Printf(format, args));
        }

        public void WriteLine(string data)
        {
            _session.RawIO.Write(data + "\n");
        }

        /// <summary>
        /// Returns the rest of the current reply (or the next reply) without its terminator.
        /// </summary>
        public string ReadLine()
        {
            string rest = Remaining();
            _pending = string.Empty;
            _position = 0;
            return rest.TrimEnd('\n', '\r');
        }

        public long ReadLineInt64()
        {
            string line = ReadLine().Trim();
            long value;
            if (!long.TryParse(line, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value))
                throw new VisaException(string.Format("The reply '{0}' is not an integer.", line));
            return value;
        }

        public void DiscardBuffers()
        {
            _pending = string.Empty;
            _position = 0;
        }

        public void Scanf<T1>(string format, out T1 output1)
        {
            object[] v = Scan(format, typeof(T1));
            output1 = (T1)v[0];
        }

        public void Scanf<T1, T2, T3>(string format, out T1 output1, out T2 output2, out T3 output3)
        {
            object[] v = Scan(format, typeof(T1), typeof(T2), typeof(T3));
            output1 = (T1)v[0]; output2 = (T2)v[1]; output3 = (T3)v[2];
        }

        public void Scanf<T1, T2, T3, T4, T5, T6>(string format, out T1 output1, out T2 output2, out T3 output3, out T4 output4, out T5 output5, out T6 output6)
        {
            object[] v = Scan(format, typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6));
            output1 = (T1)v[0]; output2 = (T2)v[1]; output3 = (T3)v[2]; output4 = (T4)v[3]; output5 = (T5)v[4]; output6 = (T6)v[5];
        }

        public void Scanf<T1, T2, T3, T4, T5, T6, T7>(string format, out T1 output1, out T2 output2, out T3 output3, out T4 output4, out T5 output5, out T6 output6, out T7 output7)
        {
            object[] v = Scan(format, typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6), typeof(T7));
            output1 = (T1)v[0]; output2 = (T2)v[1]; output3 = (T3)v[2]; output4 = (T4)v[3]; output5 = (T5)v[4]; output6 = (T6)v[5]; output7 = (T7)v[6];
        }

        private string Remaining()
        {
            if (_position >= _pending.Length)
            {
                _pending = _session.RawIO.ReadString();
                _position = 0;
            }
            return _pending.Substring(_position);
        }

        private object[] Scan(string format, params Type[] types)
        {
            string input = Remaining();
            int consumed;
            object[] values = Formatter.Scanf(format, input, types, out consumed);
            _position += consumed;
            return values;
        }
    }
}
