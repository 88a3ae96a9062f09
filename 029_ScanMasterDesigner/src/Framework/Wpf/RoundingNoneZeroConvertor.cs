using System;
using System.Globalization;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Support converting between a double value and another double value:
    /// - 0 is associated with 0, (or any other number that round to zero)
    /// - Any other number is rounded to three decimals.
    /// </summary>
    public sealed class RoundingNoneZeroConvertor : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {

                double val = (double)value;

                // The zero test uses two decimals while the result uses three. For example, 0.004
                // becomes 0.0, but 0.006 stays 0.006.
                if (Math.Round(val, 2) != 0)
                    return Math.Round(val, 3);
                else
                    return 0.0;
            }
            // A null value yields the boxed int 0, unlike the double 0.0 above.
            return 0;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                if (Double.TryParse(value.ToString(), out var val))
                {
                    // Applies the same two-decimal zero test to parsed text. Unparsable text falls
                    // through to 0.
                    if (Math.Round(val, 2) != 0)
                        return Math.Round(val, 3);
                    else
                        return 0.0;
                }
            }
            return 0;
        }
    }
}
