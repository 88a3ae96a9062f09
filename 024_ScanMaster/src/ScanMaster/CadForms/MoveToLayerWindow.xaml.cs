/*
 * Shows the move-to-layer dialog bound to its view model. When that model says cancelling is not
 * allowed, it grays the Close command in the window's system menu once the window has loaded,
 * which disables the title-bar close box.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// Interaction logic for MoveToLayerWindow.xaml
    /// </summary>
    public partial class MoveToLayerWindow : Window
    {
        private const uint MF_GRAYED = 0x00000001;
        private const uint MF_ENABLED = 0x00000000;
        private const uint SC_CLOSE = 0x0000F060;
        public MoveToLayerWindow()
        {
            InitializeComponent();
        }

        public MoveToLayerWindow(MoveToLayerVM moveToLayerVM)
        {
            this.InitializeComponent();
            this.DataContext = moveToLayerVM;
            // The Loaded hook is attached only in this case, so the Close command is otherwise
            // left enabled.
            if (!moveToLayerVM.CanEnableCancelButton)
                this.Loaded += new RoutedEventHandler(Window_Loaded);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded because the native handle from WindowInteropHelper is needed first.
            // 61536 and 1 equal SC_CLOSE and MF_GRAYED declared above.
            bool flag = MoveToLayerWindow.EnableMenuItem(MoveToLayerWindow.GetSystemMenu(new WindowInteropHelper((Window)this).Handle, false), 61536U, 1U);
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);
    }
}
