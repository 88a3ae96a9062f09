/*
 * Backs a WPF dialog that gathers the input for a revolve: an angle and either a standard axis or
 * a custom axis. A custom axis is given either as a point plus a direction vector (I, J, K) or as
 * two points. Every coordinate setter calls ValidateAxis, which checks only the mode chosen by
 * IsVector and clears the other mode's error, then raises notices for both error texts and for
 * IsValid. IsVector also switches which input grid is visible. IsValid counts ErrorContainer
 * errors in every case and adds the custom-axis errors only when IsStandardAxisSelected is false.
 */
using System.Windows;
using System.Windows.Controls;
using Ixtador.Forms.Wpf.Controls;
using ScanMasterDesigner.Framework.Wpf;
using System.ComponentModel;

namespace ScanMaster.Scan3D.View.Dialogs
{
    /// <summary>
    /// Interaction logic for Revolve.xaml
    /// </summary>
    public sealed partial class Revolve : Window, INotifyPropertyChanged
    {
        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion // Events

        #region Constructors
        public Revolve(ThreeDCore.Unit unit)
        {
            this.InitializeComponent();

            // Default values
            this.X = 0;
            this.Y = 0;
            this.Z = 0;
            this.I = 1;
            this.J = 1;
            this.K = 1;
            // Until IsVector is set below, isVector is still false, so each setter here validates
            // in two-point mode. Once X2 differs from X, the points no longer coincide and the
            // error clears.
            this.X2 = unit == ThreeDCore.Unit.Millimeter ? 10 : 1;
            this.Y2 = unit == ThreeDCore.Unit.Millimeter ? 10 : 1;
            this.Z2 = unit == ThreeDCore.Unit.Millimeter ? 10 : 1;
            this.Angle = 45;
            // isVector starts false, so this assignment counts as a change. It shows the
            // point-and-vector grid, hides the two-point grid and validates the vector (1, 1, 1),
            // which is non-zero.
            this.IsVector = true;
            this.Axis = ThreeDCore.Axis.XAxis;

            this.ErrorContainer = new ErrorContainer();
            this.ErrorContainer.PropertyChanged += ErrorContainer_PropertyChanged;

            // Assigned through the field, so no change notice is raised during construction; the
            // dialog opens with the standard axis chosen.
            this.isStandardAxisSelected = true;

            this.DataContext = this;
            this.unit = unit;
        }

        #endregion

        #region Public Properties        

        public ErrorContainer ErrorContainer { get;  set; }
        public ThreeDCore.Axis Axis { get; set; }

        /// <summary>
        /// Each coordinate setter stores the value and revalidates the axis, so the errors track
        /// every edit. These setters raise no notice for the coordinate itself.
        /// </summary>
        public double X
        {
            get => x;
            set
            {
                x = value;
                this.ValidateAxis();
            }
        }

        public double Y
        {
            get => y;
            set
            {
                y = value;
                this.ValidateAxis();
            }
        }

        public double Z
        {
            get => z;
            set
            {
                z = value;
                this.ValidateAxis();
            }
        }

        public double I
        {
            get => i;
            set
            {
                i = value;
                this.ValidateAxis();
            }
        }

        public double J
        {
            get => j;
            set
            {
                j = value;
                this.ValidateAxis();
            }
        }

        public double K
        {
            get => k;
            set
            {
                k = value;
                this.ValidateAxis();
            }
        }

        public double X2
        {
            get => x2;
            set
            {
                x2 = value;
                this.ValidateAxis();
            }
        }

        public double Y2
        {
            get => y2;
            set
            {
                y2 = value;
                this.ValidateAxis();
            }
        }

        public double Z2
        {
            get => z2;
            set
            {
                z2 = value;
                this.ValidateAxis();
            }
        }

        public double Angle { get; set; }
        bool isStandardAxisSelected;
        bool isVector;
        /// <summary>
        /// Acts only on a real change. It swaps the visible grid first, then revalidates in the new
        /// mode, which clears the old mode's error.
        /// </summary>
        public bool IsVector
        {
            get => isVector;
            set
            {
                if (IsVector != value)
                {
                    isVector = value;
                    this.ChangeVisibleGrid();
                    this.ValidateAxis();
                }
            }
        }

        /// <summary>
        /// Also re-announces IsValid, because switching between a standard and a custom axis
        /// changes which errors count.
        /// </summary>
        public bool IsStandardAxisSelected
        {
            get => isStandardAxisSelected;
            set
            {
                isStandardAxisSelected = value;
                OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.IsStandardAxisSelected));
                OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.IsValid));
            }
        }

        /// <summary>
        /// After ValidateAxis the inactive mode's error is always null, so for a custom axis only
        /// the active mode's check, plus field errors, decides the result.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if(IsStandardAxisSelected)
                {
                    return !this.ErrorContainer.HasError;
                }
                else
                {
                    return !this.ErrorContainer.HasError && string.IsNullOrWhiteSpace(this.VectorValidityError) && string.IsNullOrWhiteSpace(this.PointValidityError);
                }
            }
        }

        public Visibility StatusOfGridTwoPointsSub
        {
            get => statusOfGridTwoPointsSub;
            set { statusOfGridTwoPointsSub = value; OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.StatusOfGridTwoPointsSub)); }
        }

        public Visibility StatusOfGridPointAndVectorSub
        {
            get => statusOfGridPointAndVectorSub;
            set { statusOfGridPointAndVectorSub = value; OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.StatusOfGridPointAndVectorSub)); }
        }
        private Visibility statusOfGridTwoPointsSub, statusOfGridPointAndVectorSub;

        public string VectorValidityError { get; set; }


        public string PointValidityError { get; set; }
        private double i, j, k, x, y, z, x2, y2, z2;
        private ThreeDCore.Unit unit;

        /// <summary>
        /// Location limits for coordinate inputs, symmetric around zero for the current unit.
        /// </summary>
        public float MaxLocationLimit => this.unit == ThreeDCore.Unit.Millimeter ? ThreeDCore.Shape3D.MaxLocationLimitMillimeterMode : ThreeDCore.Shape3D.MaxLocationLimitInchMode;
        public float MinLocationLimit => this.unit == ThreeDCore.Unit.Millimeter ? -ThreeDCore.Shape3D.MaxLocationLimitMillimeterMode : -ThreeDCore.Shape3D.MaxLocationLimitInchMode;

        #endregion

        #region Private Methods

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
       
        /// <summary>
        /// Any change in the field-error container may flip IsValid, so IsValid is re-announced.
        /// </summary>
        private void ErrorContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.IsValid));
        }

        /// <summary>
        /// In WPF, Hidden, unlike Collapsed, keeps the hidden grid's layout space.
        /// </summary>
        void ChangeVisibleGrid()
        {
            this.StatusOfGridPointAndVectorSub = this.IsVector? Visibility.Visible : Visibility.Hidden;
            this.StatusOfGridTwoPointsSub = !this.IsVector ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Vector mode rejects I = J = K = 0. Two-point mode rejects coincident points by
        /// subtracting each pair: (2,3,4) to (2,3,4) fails, while (2,3,4) to (2,3,5) passes because
        /// Z differs. Both modes use the same null-vector message, and the three notices go out
        /// only after both error texts are set.
        /// </summary>
        private void ValidateAxis()
        {
            if (this.IsVector)
            {
                this.VectorValidityError = this.I == 0 && this.J == 0 && this.K == 0 ? LocalizingResources.ErrorMsg_ValidateAxis_NullVector : null;
                this.PointValidityError = null;
            }
            else
            {
                this.PointValidityError = this.X - this.X2 == 0 && this.Y - this.Y2 == 0 && this.Z - this.Z2 == 0 ? LocalizingResources.ErrorMsg_ValidateAxis_NullVector : null;
                this.VectorValidityError = null;
            }          

            OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.VectorValidityError));
            OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.PointValidityError));
            OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.IsValid));

        }
        #endregion // Private Methods

        /// <summary>
        /// OK closes the dialog as confirmed; the callers act only on a true DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
