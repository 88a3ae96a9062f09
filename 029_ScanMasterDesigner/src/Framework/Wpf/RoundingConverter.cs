using System;
using System.Globalization;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Support converting between a double value and another double value
    /// rounded to three decimals. A missing value is converted to 0.
    /// </summary>
    public sealed class RoundingConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double. For example, 1.23456 becomes 1.235.
            if (value != null)
                return Math.Round((double)value, 3);
            // A null value yields the boxed int 0, not a double.
            return 0;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The text is parsed with the thread's current culture, not the culture argument.
                // Text that does not parse becomes 0.
                if (Double.TryParse(value.ToString(), out var val))
                {
                    return Math.Round(val, 3);
                }
            }
            return 0;
        }
    }
}
