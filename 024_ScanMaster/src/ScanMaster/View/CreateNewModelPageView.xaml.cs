using System.Windows.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// The view of the 3D model wizard's first page, A.CreateNewModelPageVM.
    /// </summary>
    internal partial class CreateNewModelPageView : UserControl
    {
        public CreateNewModelPageView()
        {
            this.InitializeComponent();
        }
    }
}
