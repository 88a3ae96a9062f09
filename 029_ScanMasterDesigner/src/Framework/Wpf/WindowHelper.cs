using System.Windows;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Shows the designer's WPF dialogs.
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// Shows the window modally, owned by the application's main window when there is one
        /// other than the dialog itself, and returns its dialog result.
        /// </summary>
        public static bool? ShowDialog(Window window)
        {
            Window mainWindow = Application.Current != null ? Application.Current.MainWindow : null;
            if (mainWindow != null && mainWindow != window && mainWindow.IsVisible)
            {
                window.Owner = mainWindow;
            }

            return window.ShowDialog();
        }
    }
}
