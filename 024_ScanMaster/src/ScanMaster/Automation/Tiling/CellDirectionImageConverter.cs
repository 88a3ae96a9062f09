/*
 * Turns a StartingCell value, together with a CellScanDirection passed as the binding parameter,
 * into an absolute pack URI for a bitmap icon. It works one way only.
 */
namespace ScanMaster.Automation.Tiling
{
    using System;

    using ScanMaster.Data.Automation.Tiling;

    using System.Windows.Data;
    using ScanMasterDesigner.Framework.Extensions;

    public class CellDirectionImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            StartingCell startingCell = (StartingCell)value;
            CellScanDirection cellScanDirection = (CellScanDirection)parameter;

            // Both values are formatted into the file name joined by an underscore, so each
            // pairing of starting cell and scan direction needs its own .bmp under Images/Icons.
            return new Uri("pack://application:,,,/Images/Icons/{0}_{1}.bmp".FormatInvariant(startingCell, cellScanDirection), UriKind.Absolute);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting an image back to a cell setting is not supported, so bindings using this
            // converter must be one-way.
            throw new NotSupportedException();
        }
    }
}
