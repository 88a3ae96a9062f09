/*
 * Multi-value WPF converter holding an IsEnumInvert flag. Its reverse conversion returns null
 * instead of source values, and its catch block rethrows errors unchanged to the binding engine.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public partial class BoolAndEnumToBoolConverter : IMultiValueConverter
    {
        private bool isEnumInvert;

        /// <summary>
        /// Plain CLR property with no change notification.
        /// </summary>
        public bool IsEnumInvert
        {
            get => isEnumInvert;
            set => isEnumInvert = value;
        }

        #region Implementation of IMultiValueConverter
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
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
