/*
 * A one-way WPF binding converter that shows a class name without its namespace by passing the
 * bound value's text to DllHelper.GetClassNameWithoutNamespace. ConvertBack throws, so a binding
 * that uses it cannot write back.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;

using ScanMasterDesigner.Framework.Wpf;

using ScanMaster.Data.Automation.DllAutomation;


using DLLReader;

using System.Windows.Data;

namespace ScanMaster.Controls.ThreeDTab.Automation.ViewModel
{
    /// <summary>
    /// A NameClassViewModel
    /// </summary>
    class NameClassViewModel : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DllHelper.GetClassNameWithoutNamespace(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
