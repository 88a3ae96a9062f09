/*
 * Combines several bound values into one Visibility. The result is Visible only when every value
 * is a boxed true; otherwise it is Hidden, which keeps the element's layout space.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class MultiBoolVisibilityConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Non-bool entries such as DependencyProperty.UnsetValue count as false. For
                // example, [true, true] gives Visible, while [true, "x"] and an empty array give
                // Hidden.
                if (values.Length > 0 && values.All(item => item is bool ? (bool)item : false))
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                throw new NotImplementedException();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

    }
}
