// Stand-in for the host SDK (VideoOS.Platform): the kinds of items of the site.
using System;

namespace VideoOS.Platform
{
    public static class Kind
    {
        public static readonly Guid Server = new Guid("aa5d9a2b-9f3c-4ad0-8e0b-0c0f3b4c1a01");
        public static readonly Guid Hardware = new Guid("aa5d9a2b-9f3c-4ad0-8e0b-0c0f3b4c1a02");
        public static readonly Guid Camera = new Guid("aa5d9a2b-9f3c-4ad0-8e0b-0c0f3b4c1a03");
        public static readonly Guid Metadata = new Guid("aa5d9a2b-9f3c-4ad0-8e0b-0c0f3b4c1a04");
    }
}
