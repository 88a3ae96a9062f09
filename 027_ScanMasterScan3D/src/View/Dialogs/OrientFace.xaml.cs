namespace ScanMaster.Scan3D.View.Dialogs
{
    using System.Windows;
    using System.Windows.Controls;

    using ThreeDCore;

    /// <summary>
    /// Interaction logic for OrientFace.xaml.
    /// </summary>
    public sealed partial class OrientFace
    {
        /// <summary>
        /// Constructor method
        /// </summary>
        public OrientFace()
        {
            // InitializeComponent runs first so the named lines and buttons exist; the default
            // axis is Z, and DataContext is set last so bindings read that default.
            this.InitializeComponent();
            this.Axis = Axis.ZAxis;
            this.DataContext = this;
        }

        /// <summary>
        /// Gets or sets the Axis.
        /// </summary>
        /// <value>The Axis.</value>
        public Axis Axis
        {
            get;
            set;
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
