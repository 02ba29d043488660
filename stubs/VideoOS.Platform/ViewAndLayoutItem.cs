// Stand-in for the host SDK (VideoOS.Platform): ids of the host's built-in view items.
using System;

namespace VideoOS.Platform
{
    public static class ViewAndLayoutItem
    {
        public static readonly Guid CameraBuiltinId = new Guid("bb6e0a3c-1f2d-4e5a-9b7c-2d3e4f5a6b01");
    }
}
