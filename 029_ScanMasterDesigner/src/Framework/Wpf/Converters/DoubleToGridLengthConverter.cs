/*
 * Converts a double into a pixel GridLength for binding row or column sizes, and back into its
 * numeric size.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class DoubleToGridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
                try
                {
                  // The unboxing cast needs a boxed double, so an int value throws
                  // InvalidCastException; the single-argument constructor yields a Pixel unit.
                  return new GridLength((double)value);
                }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            GridLength? gridLength = null;

                try
                {
                    gridLength = (GridLength)value;
                    // Only the number is returned, so the unit is dropped: a 2* star length comes
                    // back as 2.0.
                    return gridLength.Value.Value;
                }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture, gridLength);
                throw;
            }
        }
    }
}
