using System;
using System.Globalization;
using System.Windows.Data;

namespace Calvirel.BrabeLor.PresentationHelper
{
    /// <summary>
    /// Converts a window height to the scale of the window against the height it was laid out
    /// for, times the parameter.
    /// </summary>
    public class WindowScaleConverter : IValueConverter
    {
        /// <summary>
        /// The window height, in device-independent pixels, that the program was laid out for.
        /// </summary>
        public const double DesignHeight = 768;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) / DesignHeight * System.Convert.ToDouble(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) / System.Convert.ToDouble(parameter) * DesignHeight;
        }
    }
}
