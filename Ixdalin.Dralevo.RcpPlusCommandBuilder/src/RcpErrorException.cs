/*
 * Exception carrying an RcpErrors value alongside its message, so callers can inspect which error
 * occurred instead of parsing text.
 */
using System;

namespace Ixdalin.Dralevo.RcpPlusCommandBuilder
{
    public class RcpErrorException: Exception
    {
        /// <summary>
        /// Set only by the message-and-error constructor; the other constructors leave it at the
        /// default value of RcpErrors.
        /// </summary>
        public RcpErrors Error { get; }

        public RcpErrorException(string message, RcpErrors error)
            : base(message)
        {
            Error = error;
        }

        public RcpErrorException()
        {
        }

        public RcpErrorException(string message)
            : base(message)
        {
        }

        public RcpErrorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
