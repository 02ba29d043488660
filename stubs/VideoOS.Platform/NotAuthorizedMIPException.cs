// Stand-in for the host SDK (VideoOS.Platform): the user lacks the right for what was asked.

namespace VideoOS.Platform
{
    public class NotAuthorizedMIPException : MIPException
    {
        public NotAuthorizedMIPException(string message) : base(message)
        {
        }
    }
}
