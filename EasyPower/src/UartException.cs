/*
 * Declares a serializable exception type whose constructors forward their arguments unchanged to
 * System.Exception, adding no state.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;

namespace Easy_Power
{
    [Serializable()]
    public class UartException : System.Exception
    {
        public UartException() : base() { }
        public UartException(string message) : base(message) { }
        /// <summary>
        /// Preserves an underlying failure as InnerException.
        /// </summary>
        public UartException(string message, System.Exception inner) : base(message, inner) { }
    }
}
