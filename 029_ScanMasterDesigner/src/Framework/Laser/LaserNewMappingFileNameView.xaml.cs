using ScanMasterDesigner.Framework.Wpf;
using System.Windows;
using WelveVex.ScanDevice.Base;
namespace ScanMasterDesigner.Framework.Laser
{
    public partial class LaserNewMappingFileNameView : Window
    {
        /// <summary>
        /// The dialog binds directly to the passed view model, which supplies the title, proposed
        /// name and OK command.
        /// </summary>
        public LaserNewMappingFileNameView(LaserNewMappingFileNameVM drillNewMappingFileNameVM)
        {
            InitializeComponent();
            this.DataContext = drillNewMappingFileNameVM;
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the caller reads the view model only then.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
