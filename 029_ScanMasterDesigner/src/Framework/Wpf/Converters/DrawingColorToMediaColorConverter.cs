/*
 * Converts between System.Drawing.Color and WPF's System.Windows.Media.Color in both directions by
 * copying the alpha, red, green and blue bytes one-to-one.
 */
using System;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class DrawingColorToMediaColorConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            System.Drawing.Color source = default(System.Drawing.Color);
            try
            {

                // This is an unboxing cast: a null value throws NullReferenceException and any
                // other type throws InvalidCastException, and both are rethrown to the binding.
                source = (System.Drawing.Color)value;

                // A named Drawing color loses its name here; only the four channel bytes carry
                // over.
                return System.Windows.Media.Color.FromArgb(source.A, source.R, source.G, source.B);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            System.Windows.Media.Color source = default(System.Windows.Media.Color);
            try
            {

                source = (System.Windows.Media.Color)value;

                return System.Drawing.Color.FromArgb(source.A, source.R, source.G, source.B);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        #endregion
    }
}
