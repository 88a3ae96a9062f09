namespace ScanMaster.Scan3D.View.Dialogs
{
    using System.Windows;

    using Ixtador.Forms.Wpf.Controls;
    using ScanMaster.Scan3D.Util;
    using ThreeDCore;

    /// <summary>
    /// Interaction logic for Fillet.xaml
    /// </summary>
    public sealed partial class Fillet
    {
        /// <summary>
        /// Limits are held in millimetres and converted to the user's unit on every read, so a unit
        /// change needs no second set of constants.
        /// </summary>
        private const float MaxRadiusInMM = 254; // 10 inch .
        private const float MinRadiusInMM = .000254f; // 0.01 mil, .00001 inch
        private Unit unit;

        /// <summary>
        /// Initializes a new instance of the <see cref="Fillet"/> class.
        /// </summary>
        /// <param name="unit">
        /// The unit.
        /// </param>
        public Fillet(Unit unit)
        {
            this.InitializeComponent();
            this.unit = unit;
            // The default radius is in the user's unit: mil gets .04, any other unit gets 1.
            this.Radius = unit == Unit.Mil ? .04 : 1;
            // The error container is created before DataContext is set, so bindings never see it
            // null.
            this.ErrorContainer = new ErrorContainer();
            this.DataContext = this;
        }

        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        /// <value>
        /// The radius.
        /// </value>
        public double Radius
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the min radius limit.
        /// </summary>
        /// <value>
        /// The min radius limit.
        /// </value>
        public float MinRadiusLimit
        {
            get
            {
                // Converts the millimetre floor into the dialog's unit each time it is read.
                return UnitHelper3D.Convert(Unit.Millimeter, this.unit, MinRadiusInMM);
            }
        }

        /// <summary>
        /// Gets the max radius limit.
        /// </summary>
        /// <value>
        /// The max radius limit.
        /// </value>
        public float MaxRadiusLimit
        {
            get
            {
                // Converts the 254 mm ceiling into the dialog's unit the same way.
                return UnitHelper3D.Convert(Unit.Millimeter, this.unit, MaxRadiusInMM);
            }
        }

        /// <summary>
        /// Gets or sets the error container.
        /// </summary>
        /// <value>
        /// The error container.
        /// </value>
        public ErrorContainer ErrorContainer { get; set; }

        /// <summary>
        /// OK closes the dialog as confirmed; the callers act only on a true DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
