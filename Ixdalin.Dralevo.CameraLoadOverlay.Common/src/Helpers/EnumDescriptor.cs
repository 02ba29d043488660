using System;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Helpers
{
    /// <summary>
    /// An enum value with the text a view shows for it.
    /// </summary>
    public record EnumDescriptor(Enum Value, string Description)
    {
        public override string ToString() => this.Description;
    }
}
