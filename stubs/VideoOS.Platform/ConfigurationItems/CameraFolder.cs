// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the cameras of a hardware.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class CameraFolder
    {
        internal CameraFolder(Guid hardwareId)
        {
            Cameras = Configuration.Instance.Items.Where(i => i.FQID.Kind == Kind.Camera && i.FQID.ParentId == hardwareId)
                .Select(i => new Camera(i.FQID)).ToList();
        }

        public List<Camera> Cameras { get; }
    }
}
