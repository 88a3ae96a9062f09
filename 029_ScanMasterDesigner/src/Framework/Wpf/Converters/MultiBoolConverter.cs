/*
 * Multi-value converter whose reverse conversion always throws NotImplementedException, which the
 * catch rethrows, so bindings using it can only run one-way.
 */
using System;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public partial class MultiBoolConverter : IMultiValueConverter
    {
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                throw new NotImplementedException();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
