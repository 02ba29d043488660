/*
 * Converts between an enum value and its EnumDescriptor for WPF bindings, passing each direction
 * to the ToDescriptor and ToEnum extensions; targetType, parameter and culture are ignored.
 */
using System;
using System.Windows.Data;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Extensions;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Helpers;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Ui.Converters
{
    [ValueConversion(typeof(Enum), typeof(EnumDescriptor))]
    public class EnumToEnumDescriptorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not an Enum makes this cast throw InvalidCastException.
            return ((Enum)value).ToDescriptor();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((EnumDescriptor)value).ToEnum();
        }
    }
}
