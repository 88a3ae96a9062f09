/*
 * A WPF value converter that passes bool values through unchanged in both directions. Any other
 * value, null included, gives Binding.DoNothing, so the binding transfers nothing and the target
 * keeps its current value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    internal class BooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                bool bFlag = (bool)value;
                return bFlag;
            }
            else
                return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Mirrors Convert, so a bool written back from the target reaches the source as is.
            if (value is bool)
            {
                bool bFlag = (bool)value;
                return bFlag;
            }
            else
                return Binding.DoNothing;
        }

    }
}
