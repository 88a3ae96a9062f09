/*
 * Turns a binding value into a bool telling whether it is present, with Invert reversing the
 * answer; it is a MarkupExtension returning itself for inline XAML use, and writing back throws.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class NullToBoolConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// False by default, so null gives false and any object gives true.
        /// </summary>
        private bool _Invert;

        public NullToBoolConverter()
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
                // With Invert false, null yields false; an empty string or zero is not null and
                // goes on to the next line.
                if (value == null) return Invert;
                // Only non-null values reach here, so the conditional takes Invert == true, and
                // comparing that to false negates it: the result is !Invert. Example: Invert false
                // and any object give true; Invert true and an object give false.
                return (value == null ? Invert : Invert == true) == false;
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
