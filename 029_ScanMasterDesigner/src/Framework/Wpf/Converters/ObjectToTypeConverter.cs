/*
 * Turns a bound object into its runtime System.Type; the reverse conversion always returns null.
 */
using System;
using System.Windows.Data;

using global::ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    /// <summary>
    /// Null input returns null.
    /// </summary>
    public class ObjectToTypeConverter : IValueConverter
    {
        #region Implementation of IValueConverter
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // GetType reports the actual runtime type, so an instance of a derived class bound
                // through a base-typed property yields the derived type, and a boxed int yields
                // System.Int32.
                return value == null ? null : value.GetType();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                return null;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion
    }
}
