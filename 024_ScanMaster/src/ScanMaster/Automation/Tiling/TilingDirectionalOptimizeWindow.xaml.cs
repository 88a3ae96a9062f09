namespace ScanMaster.Automation.Tiling
{
    using System;
    using System.Windows;
    using Ixtador.Framework.Algorithms;

    /// <summary>
    /// The dialog of the tiling's directional optimisation (DirectionalOptimizationAction): whether
    /// complex shapes are exploded, the sort direction and the tolerance in percent of its
    /// TilingDirectionalOptimizeVM, which the action sets as the DataContext.
    /// </summary>
    public partial class TilingDirectionalOptimizeWindow : Window
    {
        public TilingDirectionalOptimizeWindow()
        {
            InitializeComponent();
            SortDirectionComboBox.ItemsSource = Enum.GetValues(typeof(SortDirection));
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the action optimises only on a true DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
