/*
 * Exception that pairs a message with an Errors code, which stays ERROR_GENERIC unless a
 * constructor sets it.
 */
using System;

namespace FlashMagicExtFlashNET
{
    public class FMException : Exception
    {
        public FMException()
        { }

        public FMException(Errors Error, String Message)
            : base(Message)
        {
            this.Error = Error;
        }

        /// <summary>
        /// Without a message, the text falls back to "Unknown error".
        /// </summary>
        public FMException(Errors Error)
            : base("Unknown error")
        {
            this.Error = Error;
        }

        public Errors Error = Errors.ERROR_GENERIC;

        public override String ToString()
        {
            // Gives the message followed by the error code in parentheses.
            return String.Format("{0} ({1})", Message, Error);
        }
    }
}
