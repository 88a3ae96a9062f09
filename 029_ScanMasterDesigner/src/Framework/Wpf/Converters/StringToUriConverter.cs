/*
 * Builds a Uri from a bound string, optionally prefixing BasePath so bindings can hold short
 * relative paths; null, empty or non-string values give null, and writing back throws.
 */
using System;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class StringToUriConverter : IValueConverter
    {
        /// <summary>
        /// Optional prefix; it is joined by plain concatenation, so it must already end with any
        /// needed separator.
        /// </summary>
        private string _basePath;

        public StringToUriConverter()
        { }

        public string BasePath
        {
            get
            {
                try
                {
                    return _basePath;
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
                    _basePath = value;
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
            string uriString = null;
                try
                {
                    // The as cast turns a non-string value into null, which then returns null
                    // instead of throwing.
                    uriString = value as string;
                    if (!string.IsNullOrEmpty(uriString))
                    {
                        if (!string.IsNullOrEmpty(BasePath))
                        {  // E.g. "Palette/Boolean.png" --> "pack://application:,,,/WpfApplicationSamples;component/Palette/Boolean.png".
                            // Example: BasePath "Images/" and "a.png" give "Images/a.png"; without
                            // the trailing slash the result would be "Imagesa.png".
                            uriString = BasePath + uriString;
                        }

                        // RelativeOrAbsolute makes an absolute Uri when the text parses as one and
                        // a relative Uri otherwise; malformed text throws UriFormatException,
                        // which is logged and rethrown.
                        return new Uri(uriString, UriKind.RelativeOrAbsolute);
                    }

                    return null;
                }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture, uriString);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
                try
                {   // We are not supporting converting back the URI to a string.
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
