/*
 * Bridges System.Drawing colors and WPF brushes: Convert wraps the color's ARGB channels in a new
 * SolidColorBrush, and ConvertBack turns a WPF Media Color, not a brush, back into a
 * System.Drawing.Color.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class ColorToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        { 
            // Declared before the try so the catch can log it; it stays the default empty color if
            // the cast fails.
            System.Drawing.Color color = new System.Drawing.Color();
                try
                { 
                    // Unboxing needs a boxed System.Drawing.Color; null or another type throws and
                    // is logged and rethrown.
                    color = (System.Drawing.Color)value; 
                    return new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B)); 
                }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture, color);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.Media.Color color = new System.Windows.Media.Color();
                try
                { 
                    color = (System.Windows.Media.Color)value; 
                    return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B); 
                }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture, color);
                throw;
            }
        }
    }
}
