using ScanMasterDesigner.Framework.Wpf;
using System.Windows;
using WelveVex.ScanDevice.Base;
namespace ScanMasterDesigner.Framework.Laser
{
    public partial class LaserRecipeMappingEditor : Window
    {
        /// <summary>
        /// The editor window binds directly to the passed view model as its data context.
        /// </summary>
        public LaserRecipeMappingEditor(LaserRecipeMappingEditorVM drillRecipeMappingEditorVM)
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
