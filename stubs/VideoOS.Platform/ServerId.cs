// Stand-in for the host SDK (VideoOS.Platform): the server an item lives on, and the login on it.
using System;

namespace VideoOS.Platform
{
    public class ServerId
    {
        public ServerId(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }

        /// <summary>The logged-in user's context; null when nobody is logged in.</summary>
        public object UserContext { get; set; }
    }
}
