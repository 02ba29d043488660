using System;
using System.Globalization;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Helpers;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Models;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Translation;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The interval in milliseconds.
        /// </summary>
        public static double ToMs(this UpdateInterval updateInterval) => (int)updateInterval * 1000.0;

        /// <summary>
        /// The text of a value is the string "{type}_{value}" of <see cref="Strings"/>; an
        /// <see cref="UpdateInterval"/> shows its number of seconds.
        /// </summary>
        public static EnumDescriptor ToDescriptor(this Enum value)
        {
            string description = value is UpdateInterval seconds
                ? string.Format(CultureInfo.CurrentCulture, seconds == UpdateInterval.OneSecond ? Strings.UpdateInterval_Second : Strings.UpdateInterval_Seconds, (int)seconds)
                : Strings.ResourceManager.GetString($"{value.GetType().Name}_{value}", Strings.Culture);
            return new EnumDescriptor(value, description);
        }

        public static Enum ToEnum(this EnumDescriptor descriptor) => descriptor.Value;
    }
}
