// Stand-in for the host SDK (VideoOS.Platform.Client): which view items, workspaces and states a
// toolbar plug-in is placed on.
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Client
{
    public class ViewItemToolbarPlaceDefinition
    {
        public List<Guid> ViewItemIds { get; set; } = new List<Guid>();
        public List<Guid> WorkSpaceIds { get; set; } = new List<Guid>();
        public List<WorkSpaceState> WorkSpaceStates { get; set; } = new List<WorkSpaceState>();
    }
}
