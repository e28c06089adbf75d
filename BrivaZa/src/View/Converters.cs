using System;
using System.Globalization;
using System.Resources;
using System.Windows.Data;

namespace BrivaZa.View
{
    /// <summary>
    /// Shows an enum value as its resource string, named by the enum's type and the value's name
    /// (for example "CalibrationStatus_MCS_GOOD"); a value with no string shows its name.
    /// </summary>
    public abstract class EnumToStringConverter : IValueConverter
    {
        private static readonly ResourceManager Strings = new ResourceManager("BrivaZa.Resources.Strings", typeof(EnumToStringConverter).Assembly);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Strings.GetString(value.GetType().Name + "_" + value, culture) ?? value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class PCA3_MeasureTypesToStringConverter : EnumToStringConverter
    {
    }

    public class CalibrationStateToStringConverter : EnumToStringConverter
    {
    }

    public class CalibrationSourceToStringConverter : EnumToStringConverter
    {
    }
}
