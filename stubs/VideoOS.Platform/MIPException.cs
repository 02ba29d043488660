// Stand-in for the host SDK (VideoOS.Platform): an error the host's configuration reports.
using System;

namespace VideoOS.Platform
{
    public class MIPException : Exception
    {
        public MIPException(string message) : base(message)
        {
        }
    }
}
