/*
 * Hides an element while its bound string is null or empty and shows it otherwise, with Invert
 * reversing which case is shown; only Collapsed and Visible are produced, and writing back throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class EmptyStringToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// When true, an empty string makes the element visible and any text collapses it.
        /// </summary>
        private bool _Invert;

        public EmptyStringToVisibilityConverter()
        { }

        public bool Invert
        {
            get
            {
                try
                {
                    return _Invert;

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
                    _Invert = value;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this, (object)value);
                    throw;
                }
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
                try
                {
                    // The string cast throws InvalidCastException for non-string values, and
                    // whitespace-only text counts as present. Example: "" with Invert false is
                    // true XOR false, so Collapsed; "x" with Invert true is false XOR true, so
                    // also Collapsed.
                    return ((string.IsNullOrEmpty((string)value) ^ Invert) == true) ? Visibility.Collapsed : Visibility.Visible;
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
                    throw new NotSupportedException();
                }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }
    }
}
