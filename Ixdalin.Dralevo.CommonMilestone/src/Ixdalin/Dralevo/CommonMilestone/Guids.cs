using System;

namespace Ixdalin.Dralevo.CommonMilestone
{
    /// <summary>
    /// Ids that the plug-ins share.
    /// </summary>
    public static class Guids
    {
        /// <summary>
        /// The node of the host's tree under which every Ixdalin plug-in places its items.
        /// </summary>
        public static readonly Guid IxdalinSharedNodeId = new Guid("5d0c3c38-7a1e-4f0b-9a43-1c2b6e8f4d71");
    }
}
