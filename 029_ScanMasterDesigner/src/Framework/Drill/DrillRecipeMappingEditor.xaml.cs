namespace ScanMasterDesigner.Framework.Drill
{
    using System.Windows;

    public partial class DrillRecipeMappingEditor : Window
    {
        /// <summary>
        /// The view model is used as the data context for the bindings that InitializeComponent
        /// creates.
        /// </summary>
        public DrillRecipeMappingEditor(DrillRecipeMappingEditorVM drillRecipeMappingEditorVM)
        {
            InitializeComponent();
            this.DataContext = drillRecipeMappingEditorVM;
        }

        /// <summary>
        /// OK closes the editor once its command has saved the changed mapping files.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
