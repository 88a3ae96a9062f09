/*
 * Shows an element only when its bound value's run-time type is exactly DataType, with Invert
 * reversing that. It is a MarkupExtension returning itself for inline XAML use, and writing back
 * throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class TypeToVisibilityConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Compared by identity with the value's exact type; subclasses and interfaces do not
        /// match.
        /// </summary>
        private Type _DataType;
        /// <summary>
        /// When true, the element shows for every type except DataType.
        /// </summary>
        private bool _Invert;

        public Type DataType
        {
            get
            {
                try
                {
                    return _DataType;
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
                    _DataType = value;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this, value);
                    throw;
                }
            }
        }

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
                    BaseLogger.HandleException(ex, this, value);
                    throw;
                }
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A null value has no type and is treated as type null, which matches only when
                // DataType is also unset.
                Type dataType = (value != null) ? value.GetType() : null;
                // ^ binds tighter than ?:, so the XOR picks the branch. Example: DataType string,
                // value "abc": true XOR false, so Visible; value 5 gives Collapsed; a Button
                // against DataType Control gives Collapsed since the types differ.
                return (dataType == DataType) ^ Invert ? Visibility.Visible : Visibility.Collapsed;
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
            {
                // Returns the same instance, so properties set in the markup expression apply to
                // it.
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
