/*
 * Passes a string through as a tooltip only when it has visible text, so blank strings give null
 * instead of empty text; writing back throws.
 */
using System;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class StringToTooltipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Declared before the try so the catch can log it.
            string toolTip = null;

                try
                {
                    // The cast needs a string or null; other types throw and are logged. Example:
                    // "  " or "" gives null, "Save" gives "Save".
                    toolTip = (string)value;
                    if (!string.IsNullOrWhiteSpace(toolTip)) return toolTip;
                    return null;
                }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture, toolTip);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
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
    }
}
