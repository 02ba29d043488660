// Stand-in for the host SDK (VideoOS.Platform): the user lacks the right for what was asked.
using System;

namespace VideoOS.Platform
{
    public class NotAuthorizedMIPException : Exception
    {
        public NotAuthorizedMIPException(string message) : base(message)
        {
        }
    }
}
