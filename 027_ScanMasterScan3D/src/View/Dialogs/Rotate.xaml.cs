using Ixtador.Forms.Wpf.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using ThreeDCore;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.Scan3D.View.Dialogs
{
	/// <summary>
	/// Interaction logic for Rotate.xaml
	/// </summary>
	public sealed partial class Rotate : Window, INotifyPropertyChanged
	{
		#region Events
		/// <summary>
		/// Raised when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion Events

		#region Methods

		/// <summary>
		/// Triggers the property changed event.
		/// </summary>
		/// <param name="propertyName">The name of the property that the event should trigger for.</param>
		private void OnPropertyChanged(string propertyName)
		{
			// The handler is copied first so an unsubscribe between the null check and the call
			// cannot cause a null call.
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion Methods

		#region Properties
		/// <summary>
		/// Container for all validation rules and error messages for the dialog user interface.
		/// </summary>
		public ErrorContainer ErrorContainer { get; set; }

		/// <summary>
		/// Axis for the rotation.
		/// </summary>
		public Axis Axis { get; set; }

		/// <summary>
		/// X value of the point.
		/// </summary>
		public double X
		{
			get => x;
			set
			{
				x = value;
				ValidateAxis();
			}
		}

		/// <summary>
		/// Y value of the point.
		/// </summary>
		public double Y
		{
			get => y;
			set
			{
				y = value;
				ValidateAxis();
			}
		}

		/// <summary>
		/// Z value of the point.
		/// </summary>
		public double Z
		{
			get => z;
			set
			{
				z = value;
				ValidateAxis();
			}
		}

		/// <summary>
		/// I value of the vector.
		/// </summary>
		public double I
		{
			get => i;
			set
			{
				i = value;
				ValidateAxis();
			}
		}

		/// <summary>
		/// J value of the vector.
		/// </summary>
		public double J
		{
			get => j;
			set
			{
				j = value;
				ValidateAxis();
			}
		}

		/// <summary>
		/// K value of the vector.
		/// </summary>
		public double K
		{
			get => k;
			set
			{
				k = value;
				ValidateAxis();
			}
		}

		/// <summary>
		/// X value of the second point.
		/// </summary>
		public double X2
		{
			get => x2;
			set
			{
				x2 = value;
				ValidateAxis();
			}
		}

		/// <summary>
		/// Y value of the second point.
		/// </summary>
		public double Y2
		{
			get => y2;
			set
			{
				y2 = value;
				ValidateAxis();
			}
		}

		/// <summary>
		/// Z value of the second point.
		/// </summary>
		public double Z2
		{
			get => z2;
			set
			{
				z2 = value;
				ValidateAxis();
			}
		}

		/// <summary>
		/// If true the axis is a vector, otherwise it is by points.
		/// </summary>
		public bool IsVector
		{
			get => isVector;
			set
			{
				// Re-selecting the same mode skips the grid swap and revalidation.
				if (IsVector != value)
				{
					isVector = value;
					ChangeVisibleGrid();
					ValidateAxis();
				}
			}
		}

		/// <summary>
		/// The angle of rotation in degrees.
		/// </summary>
		public double Angle { get; set; }

		/// <summary>
		/// If true a standard axis is selected for the rotation instead of a custom axis.
		/// </summary>
		private bool isStandardAxisSelected;
		public bool IsStandardAxisSelected
		{
			get => isStandardAxisSelected;
			set
			{
				isStandardAxisSelected = value;
				// The tab selection changes which errors count, so IsValid is re-announced.
				OnPropertyChanged(ViewModelBase.GetPropertyName(() => IsStandardAxisSelected));
				// The validity depends on the selected axis mode
				OnPropertyChanged(ViewModelBase.GetPropertyName(() => IsValid));
			}
		}

		/// <summary>View is valid to close and perform desired action.</summary>
		public bool IsValid
		{
			get
			{
				// With a standard axis selected, the custom axis errors do not block OK.
				if(IsStandardAxisSelected)
				{
					return !ErrorContainer.HasError;
				}
				return !ErrorContainer.HasError &&
				       String.IsNullOrWhiteSpace(VectorValidityError) &&
				       String.IsNullOrWhiteSpace(PointValidityError);
			}
		}

		/// <summary>
		/// Visibility for two points radio button subgrids.
		/// </summary>
		private Visibility statusOfGridTwoPointsSub;
		public Visibility StatusOfGridTwoPointsSub
		{
			get => statusOfGridTwoPointsSub;
			set
			{
				statusOfGridTwoPointsSub = value;
				OnPropertyChanged(ViewModelBase.GetPropertyName(() => StatusOfGridTwoPointsSub));
			}
		}

		/// <summary>
		/// Visibility for point and vector radio button subgrids.
		/// </summary>
		private Visibility statusOfGridPointAndVectorSub;
		public Visibility StatusOfGridPointAndVectorSub
		{
			get => statusOfGridPointAndVectorSub;
			set
			{
				statusOfGridPointAndVectorSub = value;
				OnPropertyChanged(ViewModelBase.GetPropertyName(() => StatusOfGridPointAndVectorSub));
			}
		}

		/// <summary>Error description for the validity of the vector axis.</summary>
		public string VectorValidityError { get; set; }

		/// <summary>Error description for the validity of the two points axis.</summary>
		public string PointValidityError { get; set; }

		/// <summary>The maximum location limit.</summary>
		public float MaxLocationLimit => unit == Unit.Inch
			? Shape3D.MaxLocationLimitInchMode
			: Shape3D.MaxLocationLimitMillimeterMode;

		/// <summary>The minimum location limit.</summary>
		public float MinLocationLimit => -(unit == Unit.Inch ? Shape3D.MaxLocationLimitInchMode : Shape3D.MaxLocationLimitMillimeterMode);

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Constructor. Also initializes the user interface.
		/// </summary>
		/// <param name="unit">The current units.</param>
		public Rotate(Unit unit)
		{
			this.InitializeComponent();
			isStandardAxisSelected = true;
			X = 0;
			Y = 0;
			Z = 0;
			// The default direction (1,1,1) is non-zero, so the vector mode starts without an
			// error.
			I = 1;
			J = 1;
			K = 1;
			// The second point starts away from the origin, 1 inch or 10 mm per axis. This way the
			// two-points axis is valid as soon as the user switches to it.
			X2 = unit == Unit.Inch ? 1 : 10;
			Y2 = unit == Unit.Inch ? 1 : 10;
			Z2 = unit == Unit.Inch ? 1 : 10;
			Angle = 45;
			// isVector starts false, so assigning true takes the change branch and runs
			// ChangeVisibleGrid. Without it, both subgrids would keep the default Visible and
			// overlap.
			IsVector = true;
			ErrorContainer = new ErrorContainer();
			ErrorContainer.PropertyChanged += ErrorContainer_PropertyChanged;
			// DataContext is set only after ErrorContainer exists. Until then no binding listens,
			// so the IsValid notifications raised by the setters above never read the still-null
			// ErrorContainer.
			DataContext = this;
			this.unit = unit;
		}

		private void ErrorContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// IsValid depends on ErrorContainer.HasError, so any change there is forwarded to the
			// OK button binding.
			OnPropertyChanged(ViewModelBase.GetPropertyName(() => IsValid));
		}

		#endregion Constructors

		private void ChangeVisibleGrid()
		{
			// Hidden rather than Collapsed keeps the space of both overlaid grids, so the dialog
			// does not resize when switching modes.
			StatusOfGridPointAndVectorSub = IsVector ? Visibility.Visible : Visibility.Hidden;
			StatusOfGridTwoPointsSub = !IsVector ? Visibility.Visible : Visibility.Hidden;
		}

		/// <summary>
		/// Validates the axis for the point/vector or two points mode and updates the error descriptions.
		/// </summary>
		private void ValidateAxis()
		{
			if (IsVector)
			{
				// Only the exact vector (0,0,0) is rejected; any tiny non-zero component is
				// accepted.
				VectorValidityError = I == 0 && J == 0 && K == 0 ? LocalizingResources.ErrorMsg_ValidateAxis_NullVector : null;
				// The inactive mode's error is cleared, so IsValid only reflects the mode that is
				// shown.
				PointValidityError = null;
			}
			else
			{
				// A zero difference on every axis means the two points coincide and give a
				// zero-length axis. For example, (0,0,0) and (10,10,10) pass, but (5,5,5) twice
				// fails.
				PointValidityError = X - X2 == 0 && Y - Y2 == 0 && Z - Z2 == 0 ? LocalizingResources.ErrorMsg_ValidateAxis_NullVector : null;
				VectorValidityError = null;
			}

			// The error strings are plain auto-properties, so their change must be announced here
			// for the red text to update.
			OnPropertyChanged(ViewModelBase.GetPropertyName(() => VectorValidityError));
			OnPropertyChanged(ViewModelBase.GetPropertyName(() => PointValidityError));
			OnPropertyChanged(ViewModelBase.GetPropertyName(() => IsValid));
		}

		/// <summary>
		/// Cached value of current units.
		/// </summary>
		private Unit unit;
		private bool isVector;
		private double i;
		private double j;
		private double k;
		private double x;
		private double y;
		private double z;
		private double x2;
		private double y2;
		private double z2;

		/// <summary>
		/// OK closes the dialog as confirmed; the callers act only on a true DialogResult.
		/// </summary>
		private void OnOk(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}
	}
}
