namespace ScanMasterDesigner
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// The busy notifier that DispatcherActivityMonitor shows from its own thread while the UI thread does not respond:
    /// a small window at the bottom right of the work area with the busy message and a button bound
    /// to the data context's SaveAllAndExitCommand.
    /// </summary>
    public class TaskbarNotifier : Window
    {
        public TaskbarNotifier()
        {
            this.Title = LocalizingResources.TaskbarNotifier_ScanMasterBusyTitle;
            this.Width = 320;
            this.SizeToContent = SizeToContent.Height;
            this.WindowStyle = WindowStyle.ToolWindow;
            this.ResizeMode = ResizeMode.NoResize;
            this.ShowInTaskbar = false;
            this.Topmost = true;
            StackPanel panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(new TextBlock { Text = LocalizingResources.TaskbarNotifier_ScanMasterBusyMessage, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(new TextBlock { Text = LocalizingResources.TaskbarNotifier_SaveAndExitMessage, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 8) });
            Button button = new Button { Content = LocalizingResources.TaskbarNotifier_SaveAndExiButtonContent };
            button.SetBinding(Button.CommandProperty, new Binding("SaveAllAndExitCommand"));
            panel.Children.Add(button);
            this.Content = panel;
        }

        /// <summary>
        /// Brings the notifier up at the bottom right of the work area.
        /// </summary>
        public void Notify()
        {
            Rect area = SystemParameters.WorkArea;
            this.Show();
            this.Left = area.Right - this.ActualWidth;
            this.Top = area.Bottom - this.ActualHeight;
            this.Activate();
        }

        /// <summary>
        /// Hides the notifier at once.
        /// </summary>
        public void ForceHidden()
        {
            this.Hide();
        }
    }
}
