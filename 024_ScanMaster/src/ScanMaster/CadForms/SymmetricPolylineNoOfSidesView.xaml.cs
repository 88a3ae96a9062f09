/*
 * WPF window code-behind that only loads its XAML layout; no data context is set here.
 */
namespace ScanMaster.CadForms
{
    using System.Windows;

    public partial class SymmetricPolylineNoOfSidesView : Window
    {
        public SymmetricPolylineNoOfSidesView()
        {
            this.InitializeComponent();
        }
    }
}
