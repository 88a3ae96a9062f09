using System;
using System.Linq;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public partial class MultiBoolConverter : IMultiValueConverter
    {
        /// <summary>
        /// True only when every value is a true bool; an empty array or any non-bool gives false.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return values.Length > 0 && values.All(item => item is bool && (bool)item);
        }
    }
}
