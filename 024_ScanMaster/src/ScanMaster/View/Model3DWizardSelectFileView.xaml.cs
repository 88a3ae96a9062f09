using System.Windows.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// The view of the 3D model wizard's file page, Model3DWizardPage_SelectFile.
    /// </summary>
    internal partial class Model3DWizardSelectFileView : UserControl
    {
        public Model3DWizardSelectFileView()
        {
            this.InitializeComponent();
        }
    }
}
