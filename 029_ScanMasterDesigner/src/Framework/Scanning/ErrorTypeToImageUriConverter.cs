/*
 * Maps an ErrorType value to the relative URI of an icon for WPF bindings. Report and Error each
 * get their own .ico from the ScanMasterDesigner.Framework assembly resources, while None and any
 * other value yield null, so no image is shown. Conversion only runs one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Scanning
{
    public class ErrorTypeToImageUriConverter : IValueConverter
    {
        #region

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Declared before the try so the catch can record it in ex.Data; a failed cast leaves
            // it at default(ErrorType).
            ErrorType typeOfError = default;
            try
            {
                // Unboxing to ErrorType throws for null or for a boxed value of another type,
                // which sends the call through the catch.
                typeOfError = (ErrorType)value;

                switch (typeOfError)
                {
                    case ErrorType.None:
                        return null;

                    case ErrorType.Report:
                        return new Uri("/ScanMasterDesigner.Framework;component/Resources/ScanMsg.ico", UriKind.Relative);

                    case ErrorType.Error:
                        return new Uri("/ScanMasterDesigner.Framework;component/Resources/ScanError.ico", UriKind.Relative);

                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                ex.Data["value"] = value;
                ex.Data["targetType"] = targetType;
                ex.Data["param"] = parameter;
                ex.Data["culture"] = culture;
                ex.Data["typeOfError"] = typeOfError;

                Logger.LogAndRethrow(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Returns null for every input, so a binding cannot write an image back into an
                // ErrorType.
                return null;
            }
            catch (Exception ex)
            {
                ex.Data["value"] = value;
                ex.Data["targetType"] = targetType;
                ex.Data["param"] = parameter;
                ex.Data["culture"] = culture;

                Logger.LogAndRethrow(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }

        #endregion
    }
}
