/*
 * Scales a bound double by Factor and divides it back on write-back, so a displayed value can be a
 * fixed multiple of the source.
 */
using System;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class MultiplyConverter : IValueConverter
    {
        /// <summary>
        /// Defaults to 0, so an unset Factor makes Convert return 0.0 and ConvertBack divide by
        /// zero.
        /// </summary>
        private double _Factor;

        public double Factor
        {
            get
            {
                try
                {
                    return _Factor;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _Factor = value;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this, value);
                    throw;
                }
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A direct type test, so an int or a float is not scaled and yields the boxed
                // integer 0, and so does null.
                if (value is double) return (double)value * Factor;
                return 0;
            }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Double division by a zero Factor does not throw; it gives infinity, or NaN for
                // 0.0. Example: Factor 2.5 maps 4.0 to 10.0 in Convert and 10.0 back to 4.0 here.
                // Non-double values give null.
                if (value is double) return (double)value / Factor;
                return null;
            }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }
    }
}
