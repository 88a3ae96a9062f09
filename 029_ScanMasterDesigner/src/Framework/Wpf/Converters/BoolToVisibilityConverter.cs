/*
 * Maps a boolean-like binding value to Visibility, with Invert swapping the sense and FalseState
 * choosing whether the hidden case is Collapsed or Hidden. ConvertBack maps Visibility back to a
 * bool using the same inversion, so two-way bindings round-trip. Deriving from MarkupExtension and
 * returning itself from ProvideValue lets XAML create the converter inline without declaring a
 * resource.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class BoolToVisibilityConverter : MarkupExtension, IValueConverter
    {
        private bool _Invert;
        private Visibility _FalseState;

        public BoolToVisibilityConverter()
        { 
            // Collapsed is the default hidden state; set FalseState to Hidden to keep the
            // element's layout space.
            FalseState = Visibility.Collapsed; 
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
                    BaseLogger.HandleException(ex, this, (object)value);
                    throw;
                }
            }
        }

        public Visibility FalseState
        {
            get
            {
                try
                {
                    return _FalseState;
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
                    _FalseState = value;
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
                // Convert.ToBoolean accepts a bool, a zero or nonzero number or the strings "True"
                // and "False", and a null value gives false; the XOR then flips the result when
                // Invert is set. Example: false with Invert true gives true, so Visible; true with
                // Invert true gives FalseState.
                return (System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture) ^ Invert) == false ? FalseState : Visibility.Visible;
            }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Because == binds tighter than ^, this equals (value is Visible) XOR Invert;
                // Hidden and Collapsed both count as not visible, so Collapsed with Invert true
                // returns true.
                return ((Visibility)value == Visibility.Visible) ^ (Invert == true) == true;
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
