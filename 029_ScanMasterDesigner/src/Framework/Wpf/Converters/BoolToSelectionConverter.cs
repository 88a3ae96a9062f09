/*
 * Picks one of two caller-supplied objects from a boolean binding value, so a bound flag can
 * select, for example, a brush, a string or a template set in XAML through TrueValue and
 * FalseValue. Both choices start as null, so an unset side yields null. Only one-way conversion
 * exists; writing back throws and is logged.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class BoolToSelectionConverter : IValueConverter
    {
        /// <summary>
        /// Returned when the bound value is true; any object type is accepted and returned
        /// unchanged.
        /// </summary>
        private object _TrueValue;
        /// <summary>
        /// Returned for false and also for a null value.
        /// </summary>
        private object _FalseValue;

        public BoolToSelectionConverter()
        { }

        public object TrueValue
        {
            get
            {
                try
                {
                    return _TrueValue;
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
                    _TrueValue = value;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this, value);
                    throw;
                }
            }
        }

        public object FalseValue
        {
            get
            {
                try
                {
                    return _FalseValue;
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
                    _FalseValue = value;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this, value);
                    throw;
                }
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Null is treated like false rather than failing the unboxing cast below.
                if (value == null) return FalseValue;
                // The unboxing cast requires a boxed bool; a bool? with a value arrives boxed as
                // bool and works, while a string such as "True" throws InvalidCastException, which
                // is logged and rethrown.
                return ((bool)value == false) ? FalseValue : TrueValue;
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
