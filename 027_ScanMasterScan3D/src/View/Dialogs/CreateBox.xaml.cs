/*
 * Asks for a box's origin (X, Y, Z) and its height, width and length in a window that binds to its
 * own properties and exposes them publicly. The unit passed to the constructor picks which Shape3D
 * size and location limits the bounds properties return.
 */
using Ixtador.Forms.Wpf.Controls;
using ThreeDCore;

using System.Windows;

namespace ScanMaster.Scan3D.View.Dialogs
{
    public sealed partial class CreateBox : Window
    {
        Unit unit;
        public ErrorContainer ErrorContainer { get; private set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double BoxHeight { get; set; }
        public double BoxWidth { get; set; }
        public double BoxLength { get; set; }
        public float MaxDimensions
        {
            get { return unit == Unit.Inch ? Shape3D.MaximumDimensionsInchMode : Shape3D.MaximumDimensionsMillimeterMode; }
        }
        public float MaxLocationLimit
        {
            get { return unit == Unit.Inch ? Shape3D.MaxLocationLimitInchMode : Shape3D.MaxLocationLimitMillimeterMode; }
        }
        public float MinLocationLimit
        {
            // The lower bound mirrors the upper one: with a location limit of L in the chosen
            // unit, the allowed range runs from -L to L.
            get { double i = unit == Unit.Inch ? ((Shape3D.MaxLocationLimitInchMode)) : ((Shape3D.MaxLocationLimitMillimeterMode)); return -(float)i; }
        }
        public CreateBox(Unit unit)
        {
            InitializeComponent();
            X = 0.00;
            Y = 0.00;
            Z = 0.00;
            this.unit = unit;
            // Default edge is 1 in inch mode or 25 in millimeter mode, so a new box starts at
            // about the same physical size in either unit.
            BoxHeight = unit == Unit.Inch ? 1 : 25;
            BoxWidth = unit == Unit.Inch ? 1 : 25;
            BoxLength = unit == Unit.Inch ? 1 : 25;
            ErrorContainer = new ErrorContainer();
            this.DataContext = this;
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
