using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ixtador.Framework.Native;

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
        /// Shows the window modelessly, owned by the application's main window on the same terms
        /// as ShowDialog.
        /// </summary>
        public static void Show(Window window)
        {
            Window mainWindow = Application.Current != null ? Application.Current.MainWindow : null;
            if (mainWindow != null && mainWindow != window && mainWindow.IsVisible)
            {
                window.Owner = mainWindow;
            }

            window.Show();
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

        /// <summary>
        /// The handles of the parent's child windows; with IntPtr.Zero, of all top-level windows.
        /// </summary>
        public static IEnumerable<IntPtr> GetChildWindows(IntPtr parent)
        {
            List<IntPtr> handles = new List<IntPtr>();
            User32NativeMethods.EnumChildWindows(parent, (hWnd, lParam) =>
            {
                handles.Add(hWnd);
                return true;
            }, IntPtr.Zero);
            return handles;
        }
    }
}
