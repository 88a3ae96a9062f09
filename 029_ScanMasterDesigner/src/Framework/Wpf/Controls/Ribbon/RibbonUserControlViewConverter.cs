namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using ScanMasterDesigner.Framework.Wpf.Converters;

    /// <summary>
    /// Makes the view of a user control hosted in the ribbon: a new instance of its ViewType, bound
    /// to its ViewModel. An item without a view type shows nothing.
    /// </summary>
    public class RibbonUserControlViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            RibbonUserControlData data = value as RibbonUserControlData;
            FrameworkElement view = null;
            try
            {
                if (data != null && data.ViewType != null)
                {
                    view = (FrameworkElement)Activator.CreateInstance(data.ViewType);
                    view.DataContext = data.ViewModel;
                }
                return view;
            }
            catch (Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture, view);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
