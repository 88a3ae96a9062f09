using ThreeDCore;

using System.Windows;

namespace ScanMaster.Scan3D.View.Dialogs
{
    public sealed partial class CreateCylinder : Window
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Radius { get; set; }
        public double CylinderHeight { get; set; }
        public CreateCylinder(Unit unit)
        {
            InitializeComponent();
            X = 0.00;
            Y = 0.00;
            Z = 0.00;
            Radius = unit == Unit.Inch ? 0.4 : 10;
            CylinderHeight = unit == Unit.Inch ? 1 : 25;
            this.DataContext = this;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
