using System.Windows;
namespace ScanMaster.Scan3D.View.Dialogs
{
    using ScanMasterDesigner.Framework.Wpf;
    using System.ComponentModel;
    using System.Windows.Controls;
    using Ixtador.Forms.Wpf.Controls;

    /// <summary>
    /// Mirror Shape Dialog
    /// </summary>
    public sealed partial class Mirror : INotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// The dialog is its own binding source. The coordinate setters raise no change event of
        /// their own. Only the two error messages, IsValid, the OK-button flag and the grid
        /// visibilities are announced.
        /// </summary>
        private bool isEnableOKButton;
        private bool isStandardAxisSelected;
        private bool isVector;
        private Visibility statusOfGridTwoPointsSub;
        private Visibility statusOfGridPointAndVectorSub;
        private double i;
        private double j;
        private double k;
        private double x;
        private double y;
        private double z;
        private double x2;
        private double y2;
        private double z2;
        private ThreeDCore.Unit unit;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the Mirror class
        /// </summary>
        /// <param name="unit">Unit of ThreeD canvas.</param>
        public Mirror(ThreeDCore.Unit unit)
        {
            this.InitializeComponent();
            // The isVector field still starts false here, so these setters validate in two-point
            // mode. ValidateAxis recomputes their messages once IsVector turns true below.
            this.X = 0;
            this.Y = 0;
            this.Z = 0;
            // The direction (1, 1, 1) is not zero, so point-and-vector mode opens without an
            // error.
            this.I = 1;
            this.J = 1;
            this.K = 1;
            // The second point defaults to (1, 1, 1) in inches and (10, 10, 10) otherwise. Either
            // differs from the first point (0, 0, 0), so two-point mode also opens without an
            // error.
            this.X2 = unit == ThreeDCore.Unit.Inch ? 1 : 10;
            this.Y2 = unit == ThreeDCore.Unit.Inch ? 1 : 10;
            this.Z2 = unit == ThreeDCore.Unit.Inch ? 1 : 10;
            // This must follow the coordinates. The field starts false, so only this change passes
            // the equality guard, sets both grid visibilities for the first time and revalidates
            // in vector mode.
            this.IsVector = true;
            this.KeepOriginal = false;
            this.IsStandardAxisSelected = true;
            // IsValid reads this container, so it must exist before DataContext below lets the
            // bindings evaluate IsValid.
            this.ErrorContainer = new ErrorContainer();
            this.ErrorContainer.PropertyChanged += this.ErrorContainer_PropertyChanged;

            this.DataContext = this;
            this.unit = unit;
        }

        #endregion

        #region property for binding.

        /// <summary>
        /// Gets or sets current Axis
        /// </summary>
        public ThreeDCore.Axis Axis { get; set; }

        /// <summary>
        /// Gets or sets the error container.
        /// </summary>
        /// <value>The error container.</value>
        public ErrorContainer ErrorContainer { get; set; }

        /// <summary>
        /// Gets or sets Location X for Axis
        /// </summary>
        public double X
        {
            get
            {
                return this.x;
            }

            set
            {
                this.x = value;
                // Every coordinate edit revalidates. With per-keystroke binding, the error text
                // and the OK button follow typing.
                this.ValidateAxis();
            }
        }

        /// <summary>
        /// Gets or sets Location Y for Axis
        /// </summary>
        public double Y
        {
            get
            {
                return this.y;
            }

            set
            {
                this.y = value;
                this.ValidateAxis();
            }
        }

        /// <summary>
        /// Gets or sets Location Z for Axis
        /// </summary>
        public double Z
        {
            get
            {
                return this.z;
            }

            set
            {
                this.z = value;
                this.ValidateAxis();
            }
        }

        /// <summary>
        /// Gets or sets vector I for Axis
        /// </summary>
        public double I
        {
            get
            {
                return this.i;
            }

            set
            {
                this.i = value;
                this.ValidateAxis();
            }
        }

        /// <summary>
        /// Gets or sets vector J for Axis
        /// </summary>
        public double J
        {
            get
            {
                return this.j;
            }

            set
            {
                this.j = value;
                this.ValidateAxis();
            }
        }

        /// <summary>
        /// Gets or sets vector K for Axis
        /// </summary>
        public double K
        {
            get
            {
                return this.k;
            }

            set
            {
                this.k = value;
                this.ValidateAxis();
            }
        }

        /// <summary>
        /// Gets or sets location X2 for Axis
        /// </summary>
        public double X2
        {
            get
            {
                return this.x2;
            }

            set
            {
                this.x2 = value;
                this.ValidateAxis();
            }
        }

        /// <summary>
        /// Gets or sets location Y2 for Axis
        /// </summary>
        public double Y2
        {
            get
            {
                return this.y2;
            }

            set
            {
                this.y2 = value;
                this.ValidateAxis();
            }
        }

        /// <summary>
        /// Gets or sets location Z2 for Axis
        /// </summary>
        public double Z2
        {
            get
            {
                return this.z2;
            }

            set
            {
                this.z2 = value;
                this.ValidateAxis();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is vector axis
        /// </summary>
        public bool IsVector
        {
            get
            {
                return this.isVector;
            }

            set
            {
                // The guard means only a real switch updates the visible grid and revalidates.
                if (this.IsVector != value)
                {
                    this.isVector = value;
                    this.ChangeVisibleGrid();
                    this.ValidateAxis();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to keep original data or not.
        /// </summary>
        public bool KeepOriginal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to enable or disable ok button on mirror dialog.
        /// </summary>
        public bool IsEnableOkButton
        {
            get
            {
                return this.isEnableOKButton;
            }

            set
            {
                this.isEnableOKButton = value;
                this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.IsEnableOkButton));
            }
        }

        /// <summary>
        /// Gets or sets a value which indicates the status of  axis using two points.
        /// </summary>
        public Visibility StatusOfGridTwoPointsSub
        {
            get
            {
                return this.statusOfGridTwoPointsSub;
            }

            set
            {
                this.statusOfGridTwoPointsSub = value;
                this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.StatusOfGridTwoPointsSub));
            }
        }

        /// <summary>
        /// Gets or sets a value which indicate the status of axis using location and vector.
        /// </summary>
        public Visibility StatusOfGridPointAndVectorSub
        {
            get
            {
                return this.statusOfGridPointAndVectorSub;
            }

            set
            {
                this.statusOfGridPointAndVectorSub = value;
                this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.StatusOfGridPointAndVectorSub));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether standard axis selected or not.
        /// </summary>
        public bool IsStandardAxisSelected
        {
            get
            {
                return this.isStandardAxisSelected;
            }

            set
            {
                this.isStandardAxisSelected = value;
                this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.IsStandardAxisSelected));
                // IsValid depends on the selected tab, so a tab switch must refresh it as well.
                this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.IsValid));
            }
        }


        /// <summary>
        /// Gets or sets Vector validity error message.
        /// 
        /// Error message will raise When vector equal (0, 0, 0)
        /// </summary>
        public string VectorValidityError { get; set; }

        /// <summary>
        /// Gets or sets Point validity error message.
        /// 
        /// Error message will raise when location x2, y2, z2 equal x,y,z
        /// </summary>
        public string PointValidityError { get; set; }

        /// <summary>
        /// Gets MaxLocationLimit value.
        /// </summary>
        public float MaxLocationLimit
        {
            get
            {
                // Any unit other than Inch gets the millimeter limit.
                if (this.unit == ThreeDCore.Unit.Inch)
                {
                    return ThreeDCore.Shape3D.MaxLocationLimitInchMode;
                }
                else
                {
                    return ThreeDCore.Shape3D.MaxLocationLimitMillimeterMode;
                }
            }
        }

        /// <summary>
        /// Gets MinLocationLimit value.
        /// </summary>
        public float MinLocationLimit
        {
            get
            {
                // The range is symmetric: the lower limit is the negated upper limit for the same
                // unit.
                return -(this.unit == ThreeDCore.Unit.Inch ? ThreeDCore.Shape3D.MaxLocationLimitInchMode : ThreeDCore.Shape3D.MaxLocationLimitMillimeterMode);
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsValid or not.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // On the standard-axis tab, custom-axis errors are ignored, so leftover custom
                // input cannot disable OK.
                if (this.IsStandardAxisSelected)
                {
                    return true;
                }
                else
                {
                    // All three checks must pass: the container's errors and both axis messages. A
                    // null or whitespace message counts as no error.
                    return !this.ErrorContainer.HasError && string.IsNullOrWhiteSpace(this.VectorValidityError) && string.IsNullOrWhiteSpace(this.PointValidityError);
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged impelement

        /// <summary>
        /// Occur when property value changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region private method
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so it cannot become null between the check and the
            // call.
            PropertyChangedEventHandler propertyChangedEvent = this.PropertyChanged;
            if (propertyChangedEvent != null)
            {
                propertyChangedEvent(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #endregion

        #region private method

        private void ErrorContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Any change in the container may flip HasError, so IsValid is announced again.
            this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.IsValid));
        }

        private void ChangeVisibleGrid()
        {
            // Hidden rather than Collapsed: both grids share one cell, so the hidden one keeps its
            // space. The auto-sized window therefore does not change size when the mode switches.
            this.StatusOfGridPointAndVectorSub = this.IsVector ? Visibility.Visible : Visibility.Hidden;

            this.StatusOfGridTwoPointsSub = (!this.IsVector) ? Visibility.Visible : Visibility.Hidden;

        }

        private void ValidateAxis()
        {
            if (this.IsVector)
            {
                // The comparison is exact. Only a vector whose three components are all exactly
                // zero is rejected; a tiny non-zero vector passes.
                this.VectorValidityError = this.I == 0 && this.J == 0 && this.K == 0 ? LocalizingResources.ErrorMsg_ValidateAxis_NullVector : null;
                // The inactive mode's message is cleared so it cannot hold IsValid false.
                this.PointValidityError = null;
            }
            else
            {
                // Two coinciding points give a zero direction, hence the same null-vector message.
                // Example: (0, 0, 0) and (10, 10, 10) pass; (5, 5, 5) twice fails.
                this.PointValidityError = (this.X - this.X2) == 0 && (this.Y - this.Y2) == 0 && (this.Z - this.Z2) == 0 ? LocalizingResources.ErrorMsg_ValidateAxis_NullVector : null;
                this.VectorValidityError = null;
            }

            // The message properties have no change events of their own, so all three are raised
            // here after both are set.
            this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.VectorValidityError));
            this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.PointValidityError));
            this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.IsValid));

        }

        #endregion

        /// <summary>
        /// OK closes the dialog as confirmed; the callers act only on a true DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
