/*
 * WPF window code-behind that loads its XAML layout, optionally bound to a supplied view model.
 */
namespace ScanMaster.CadForms
{
    using System.Windows;

    public partial class SymmetricPolygonView : Window
    {
        public SymmetricPolygonView()
        {
            this.InitializeComponent();
        }

        public SymmetricPolygonView(SymmetricPolygonVM symPolygonVM)
        {
            this.InitializeComponent();
            // Elements created by InitializeComponent inherit this view model as their data
            // context.
            this.DataContext = symPolygonVM;
        }
    }
}
