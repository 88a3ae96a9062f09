/*
 * Shows an element only when a bound count exceeds one; it is a MarkupExtension returning itself
 * so XAML can use it inline.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class ItemsCountToVisibilityConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Convert.ToInt32 turns null into 0 and rounds a double to the nearest even on
                // ties, so 1.5 becomes 2 and shows the element, while 0, 1 or null collapse it;
                // unconvertible values throw.
                return System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture) > 1 ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) //Writing back to the value is not supported.
        {
            try
            {
                // Returns null rather than throwing NotSupportedException.
                return null;
            }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {   //Just return an instance of this converter. //We don't need to use the serviceProvider.
                return this;
            }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, serviceProvider);
                throw;
            }
        }
    }
}
