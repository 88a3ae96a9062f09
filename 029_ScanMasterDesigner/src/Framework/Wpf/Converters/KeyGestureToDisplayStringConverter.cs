/*
 * Turns a CustomKeyGesture into display text, leaving the formatting to ShortcutKey.KeysToString;
 * other values and write-backs give null.
 */
using System;
using System.Windows;
using System.Windows.Data;
namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class KeyGestureToDisplayStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Declared before the try so the catch can log it.
            CustomKeyGesture keyGesture = null;

                try
                {
                    // The as cast makes null or any non-CustomKeyGesture value yield null instead
                    // of throwing.
                    keyGesture = value as CustomKeyGesture;
                    if (keyGesture != null)
                    {
                        return ShortcutKey.KeysToString(keyGesture);
                    }

                    return null;
                }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture, keyGesture);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
                try
                {
                  // Returns null rather than throwing, so this converter does not reject
                  // write-backs.
                  return null;
                }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }
    }
}
