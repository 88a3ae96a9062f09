/*
 * Shows an angle stored in radians as degrees wrapped into the 0 to 360 range, and converts
 * degrees back to radians without wrapping. Boxed double and float inputs are handled; null passes
 * through as null.
 */
using System;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public sealed class RadianToDegreeConverter : IValueConverter
    {
        /// <summary>
        /// Adds or subtracts whole turns until the angle lies in [0, 360]; 360 itself is kept,
        /// since only values above it are reduced. NaN skips both loops and is returned as is.
        /// </summary>
        private static double CorrectTo360(double input)
        {
            try
            {
                while (input > 360) input -= 360.0;
                while (input < 0) input += 360.0;
                return input;
            }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, input);
                throw;
            }
        }

        /// <summary>
        /// Same wrapping for float values.
        /// </summary>
        private static float CorrectTo3600(float input)
        {
            try
            {
                while (input > 360) input -= 360f;
                while (input < 0) input += 360f;
                return input;
            }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, input);
                throw;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
                try
                {
                    if (value == null) return null;
                    // The wrap is applied to the degree result after scaling, and only boxed
                    // doubles and floats count; any other type yields 0.0.
                    if (value.GetType() == typeof(double)) return CorrectTo360((double)value * 180.0 / Math.PI);
                    // The float is widened by dividing by the double Math.PI, so the result is a
                    // double. Example: 7 radians gives about 401.07 degrees, wrapped to about
                    // 41.07; -π/2 gives -90, wrapped to 270.
                    if (value.GetType() == typeof(float)) return CorrectTo360((float)value * 180f / Math.PI);
                    return default(double);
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
            { //Write back implementation.
                if (value == null) return null;
                if (value.GetType() == typeof(double)) return (double)value / 180.0 * Math.PI;
                // The float branch computes in float and returns a float, while doubles return
                // doubles; 90 degrees gives about 1.5708 radians. Other types give null.
                if (value.GetType() == typeof(float)) return (float)((float)value / 180f * (float)Math.PI);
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
