/*
 * Chooses Visibility from a string. With a converter parameter it matches the string's file
 * extension against that parameter; with no parameter it checks whether the string is empty.
 * Invert flips each outcome, and the reverse conversion returns null.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class StringToVisibilityConverter : IValueConverter
    {
        private bool invert;

        public bool Invert
        {
            get { return invert; }
            set { invert = value; }
        }

        #region Implementation of IValueConverter 
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string valueString = default(string);
            string extension = default(string);
            try
            {

                // Non-string values become null here and are treated like an empty string.
                valueString = value as string;
                // GetExtension returns null for null input, which then never matches a parameter
                // below.
                extension = Path.GetExtension(valueString);

                // The extension keeps its dot and is compared with object.Equals, so only a string
                // parameter with the same case matches. For example, "scan.xml" with ".xml" gives
                // Collapsed, or Visible with Invert, while ".XML" does not match.
                if (parameter != null)
                {
                    if (Invert)
                    {
                        return Equals(extension, parameter) ? Visibility.Visible : Visibility.Collapsed;
                    }
                    else
                    {
                        return Equals(extension, parameter) ? Visibility.Collapsed : Visibility.Visible;
                    }
                }

                // Without a parameter, a null or empty string gives Visible, or Collapsed with
                // Invert.
                if (Invert)
                {
                    return string.IsNullOrEmpty(valueString) ? Visibility.Collapsed : Visibility.Visible;
                }
                else
                {
                    return string.IsNullOrEmpty(valueString) ? Visibility.Visible : Visibility.Collapsed;
                }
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
