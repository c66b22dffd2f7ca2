/*
 * Declares a serializable exception type that adds no fields or behavior beyond System.Exception.
 */
using System;

namespace Easy_Power
{
    [Serializable()]
    public class HexFileParseException : System.Exception
    {
        public HexFileParseException() : base() { }
        public HexFileParseException(string message) : base(message) { }
        /// <summary>
        /// Keeps the causing exception reachable through InnerException.
        /// </summary>
        public HexFileParseException(string message, System.Exception inner) : base(message, inner) { }
    }
}
