/*
 * Reports whether a bound string is null or empty as a bool, with Invert flipping the answer so it
 * can also mean "has text". It is a MarkupExtension whose ProvideValue returns the instance
 * itself, letting XAML use it inline; writing back throws.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class EmptyStringToBoolConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// False by default, so empty text gives true; when true, empty text gives false.
        /// </summary>
        private bool _Invert;

        public EmptyStringToBoolConverter()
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
                    // The cast requires a string or null, so any other type throws
                    // InvalidCastException. Whitespace is not empty: " " with Invert false gives
                    // false, and with Invert true gives true. Example: null with Invert false
                    // gives true; "abc" with Invert true gives true.
                    return string.IsNullOrEmpty((string)value) ^ Invert;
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
