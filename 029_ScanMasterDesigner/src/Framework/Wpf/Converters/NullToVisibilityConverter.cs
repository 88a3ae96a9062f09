/*
 * Shows or collapses an element depending on whether its bound value is null, with Invert
 * reversing the mapping; it is a MarkupExtension returning itself so XAML can use it inline, and
 * writing back throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class NullToVisibilityConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// False by default: null collapses the element and any object shows it.
        /// </summary>
        private bool _Invert;

        public NullToVisibilityConverter()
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
                // Null XOR Invert chooses Collapsed. Example: null with Invert false is true, so
                // Collapsed; an empty string with Invert false is non-null, so Visible; with
                // Invert true these swap. Hidden is never produced.
                return ((value == null) ^ Invert) ? Visibility.Collapsed : Visibility.Visible;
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
                throw new System.NotSupportedException();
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
