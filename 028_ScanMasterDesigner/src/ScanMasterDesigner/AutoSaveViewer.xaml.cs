/*
 * Code-behind for the auto-save viewer control; the constructor loads its XAML, and the close
 * command handler does nothing.
 */
namespace ScanMasterDesigner
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class AutoSaveViewer : UserControl
    {
        public AutoSaveViewer()
        {
            this.InitializeComponent();
        }

        private void CloseCommand_Executed(Object sender, ExecutedRoutedEventArgs e)
        {
        }
    }
}
