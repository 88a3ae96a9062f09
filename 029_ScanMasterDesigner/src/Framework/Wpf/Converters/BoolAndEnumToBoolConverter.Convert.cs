using System;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public partial class BoolAndEnumToBoolConverter : IMultiValueConverter
    {
        /// <summary>
        /// True when the first value is a true bool and the second, an enum value, is the one the
        /// parameter names (or, with IsEnumInvert, is not).
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length < 2 || !(values[0] is bool) || !(bool)values[0] || values[1] == null || parameter == null)
            {
                return false;
            }
            bool isEnumMatch = string.Equals(values[1].ToString(), parameter.ToString(), StringComparison.Ordinal);
            return this.IsEnumInvert ? !isEnumMatch : isEnumMatch;
        }
    }
}
