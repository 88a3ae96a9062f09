/*
 * Collects an X, Y and Z offset, each starting at zero, in a window bound to its own public
 * properties. The unit given at construction selects the inch or millimeter location limits that
 * are exposed as bounds.
 */
using Ixtador.Forms.Wpf.Controls;
using ThreeDCore;

using System.Windows;

namespace ScanMaster.Scan3D.View.Dialogs
{
    public sealed partial class Move : Window
    {
        Unit unit;
        public ErrorContainer ErrorContainer { get; set; }
        public double DeltaX { get; set; }
        public double DeltaY { get; set; }
        public double DeltaZ { get; set; }
        public float MaxLocationLimit
        {
            get { return unit == Unit.Inch ? Shape3D.MaxLocationLimitInchMode : Shape3D.MaxLocationLimitMillimeterMode; }
        }
        public float MinLocationLimit
        {
            // Returns the negated upper location limit, so each offset ranges symmetrically from
            // -limit to limit.
            get { double i = unit == Unit.Inch ? ((Shape3D.MaxLocationLimitInchMode)) : ((Shape3D.MaxLocationLimitMillimeterMode)); return -(float)i; }
        }
        public Move(Unit unit)
        {
            InitializeComponent();
            this.DeltaX = 0;
            this.DeltaY = 0;
            this.DeltaZ = 0;
            this.DataContext = this;
            this.unit = unit;
            ErrorContainer = new ErrorContainer();
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the callers act only on a true DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
