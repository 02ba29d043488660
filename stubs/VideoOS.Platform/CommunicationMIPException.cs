// Stand-in for the host SDK (VideoOS.Platform): the connection to a server was lost.
using System;

namespace VideoOS.Platform
{
    public class CommunicationMIPException : Exception
    {
        public CommunicationMIPException(string message) : base(message)
        {
        }
    }
}
