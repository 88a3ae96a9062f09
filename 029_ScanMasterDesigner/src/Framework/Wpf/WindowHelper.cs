using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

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

        /// <summary>
        /// Writes the text box that has the keyboard focus back to its binding source, so a value
        /// still being typed is applied before a command acts on the data.
        /// </summary>
        public static void CommitFocusedElement()
        {
            if (Keyboard.FocusedElement is TextBox textBox)
            {
                textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
        }
    }
}
