/*
 * Wraps a WPF Media.Color in a new SolidColorBrush for binding to brush properties. The reverse
 * path casts the incoming value to Media.Color and returns a System.Drawing.Color built from its
 * ARGB bytes.
 */
using System;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class MediaColorToBrushConverter : IValueConverter
    {

        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            try
            {

                // A fresh, unfrozen brush is created on every conversion; a null or non-Color
                // value throws and is rethrown.
                return new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)value);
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
