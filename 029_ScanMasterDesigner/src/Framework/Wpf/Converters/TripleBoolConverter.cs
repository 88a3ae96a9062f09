/*
 * Internal multi-value converter that yields true only when its first two values are both boxed
 * true. A non-bool in either slot gives false, extra values are ignored, and the reverse
 * conversion returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    class TripleBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isEnabled = default(bool);

            try
            {
                // Fewer than two values throw IndexOutOfRangeException before the type checks, and
                // the catch rethrows it.
                if ((values[0] is bool) && (values[1] is bool))
                {
                    var isEnumConversionEnabled = (bool)values[0];
                    isEnabled = (bool)values[1];

                    return ((!isEnumConversionEnabled || (isEnabled == false))) ? false : true;
                }

                return false;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
