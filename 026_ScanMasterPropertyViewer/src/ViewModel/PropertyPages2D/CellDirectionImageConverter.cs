/*
 * Converts a starting cell value (the binding source) and a scan direction (the converter
 * parameter) into an absolute pack URI for a bitmap whose file name is built from both values.
 * ConvertBack is not supported. In both directions, an exception is logged together with every
 * input and then rethrown to the binding.
 */
using System;
using System.Windows.Data;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Extensions;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D {
    public class CellDirectionImageConverter:IValueConverter {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Both locals start at their defaults so the catch block can log them even when a cast
            // fails before they are assigned.
            StartingCell startingCell = default(StartingCell);
            CellScanDirection scanDirection = default(CellScanDirection);
            try {
                startingCell = (StartingCell)value;
                scanDirection = (CellScanDirection)parameter;
                // The two values are formatted with the invariant culture into the file name, so
                // the image lookup does not depend on the UI culture.
                return new System.Uri("pack://application:,,,/ScanMaster.PropertyViewer/Image/LaserScanScheme_{0}_{1}.bmp".FormatInvariant(startingCell, scanDirection), System.UriKind.Absolute);
            } catch(Exception exception) {
                ExceptionLogger.Log(exception, this, value, targetType, parameter, culture, startingCell, scanDirection);
                // A bare rethrow keeps the original stack trace after logging.
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            try {
                // Thrown inside the try so that this failure is logged the same way as conversion
                // errors.
                throw new NotSupportedException();
            } catch(Exception exception) {
                ExceptionLogger.Log(exception, this, value, targetType, parameter, culture);
                throw;
            }
        }

        #endregion
    }
}
