using System;
using System.ComponentModel;
using System.Windows;

namespace A
{
    /// <summary>
    /// The hatch configurator's window (MDK is its DataContext). Shown as a dialog, it closes
    /// accepted when MDK's values are entered and refused when MDK is terminated; closing it runs
    /// MDK's closing command.
    /// </summary>
    internal partial class HatchConfiguratorWindow : Window
    {
        private readonly MDK configurator;

        public HatchConfiguratorWindow(MDK configurator)
        {
            InitializeComponent();
            this.configurator = configurator;
            DataContext = configurator;
            configurator.ValuesEntered += OnValuesEntered;
            configurator.Terminated += OnTerminated;
        }

        private void OnValuesEntered(object sender, EventArgs e)
        {
            if (configurator.IsModalWindow)
            {
                DialogResult = true;
            }
        }

        private void OnTerminated(object sender, EventArgs e)
        {
            if (configurator.IsModalWindow)
            {
                DialogResult = false;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            configurator.ClosingCommand.Execute(null);
        }

        protected override void OnClosed(EventArgs e)
        {
            configurator.ValuesEntered -= OnValuesEntered;
            configurator.Terminated -= OnTerminated;
            base.OnClosed(e);
        }
    }
}
