using System;
using System.ComponentModel;
using System.Windows;

namespace A
{
    /// <summary>
    /// The hatch configurator's window (HatchConfigurator is its DataContext). Shown as a dialog, it closes
    /// accepted when HatchConfigurator's values are entered and refused when HatchConfigurator is terminated; closing it runs
    /// HatchConfigurator's closing command.
    /// </summary>
    internal partial class HatchConfiguratorWindow : Window
    {
        private readonly HatchConfigurator configurator;

        public HatchConfiguratorWindow(HatchConfigurator configurator)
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
