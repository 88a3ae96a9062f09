using System.Windows;
using System.Linq.Expressions;
namespace ScanMaster.Scan3D.View.Dialogs
{
    using ScanMasterDesigner.Framework.Wpf;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Controls;
    using Ixtador.Forms.Wpf.Controls;

    /// <summary>
    /// Interaction logic for Scale.xaml
    /// </summary>
    public sealed partial class Scale : INotifyPropertyChanged
    {
        #region private variables
        /// <summary>
        /// The dialog is its own binding source. X pairs with length, Y with width and Z with
        /// height. Each axis keeps new size = old size × factor.
        /// </summary>
        private ThreeDCore.BasePoint scaleBasePoint;
        private double scaleX;
        private double scaleY;
        private double scaleZ;
        private double newWidth;
        private double newHeight;
        private double newLength;
        private bool isSameFactor;
        #endregion
        /// <summary>
        /// Occur when property value changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Scale"/> class.
        /// </summary>
        /// <param name="width">Shape width.</param>
        /// <param name="height">Shape height.</param>
        /// <param name="length">Shape length.</param>
        public Scale(double width, double height, double length)
        {
            this.InitializeComponent();
            // These run before the old sizes exist, so each new size computes to 0 here. With
            // positive sizes, the new-size setters below then reset every factor to 1.
            this.ScaleX = 2;
            this.ScaleY = 2;
            this.ScaleZ = 2;
            // The old sizes must be assigned before the new sizes, because those setters divide by
            // them.
            this.OldWidth = width;
            this.OldLength = length;
            this.OldHeight = height;
            // A size of zero or less is ignored by its setter. A zero old size makes the factor
            // divisions give NaN or infinity.
            this.NewWidth = width;
            this.NewLength = length;
            this.NewHeight = height;
            // This is set last: it copies X's factor to Y and Z and recomputes the sizes. Example:
            // width 4, height 5 and length 10 give factors 1 and new sizes 4, 5 and 10.
            this.IsSameFactor = true;
            this.ScaleBasePoint = ThreeDCore.BasePoint.CenterOfBoundingVolume;
            this.ErrorContainer = new ErrorContainer();
            this.DataContext = this;
        }
        #endregion
        #region property for binding
        /// <summary>
        /// Gets the error container.
        /// </summary>
        /// <value>The error container.</value>
        public ErrorContainer ErrorContainer { get; private set; }
        /// <summary>
        /// Gets or sets value for scale on X axis.
        /// </summary>
        public double ScaleX
        {
            get
            {
                return this.scaleX;
            }

            set
            {
                this.scaleX = value;
                if (this.IsSameFactor)
                {
                    // These go through the setters, so width and height follow too. Example: old
                    // length 10, old width 4 and factor 1.5 give new length 15 and new width 6.
                    this.ScaleY = this.scaleX;
                    this.ScaleZ = this.scaleX;
                    this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.ScaleY));
                    this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.ScaleZ));
                }

                // The field is written rather than NewLength, so that setter does not derive the
                // factor back.
                this.newLength = this.OldLength * this.ScaleX;
                this.RaiseAllPropertyChange();
            }
        }

        /// <summary>
        /// Gets or sets value for scale on Y axis.
        /// </summary>
        public double ScaleY
        {
            get
            {
                return this.scaleY;
            }

            set
            {
                this.scaleY = value;
                // There is no range check here: zero or negative factors pass straight into the
                // new size.
                this.newWidth = this.OldWidth * this.ScaleY;
                this.RaiseAllPropertyChange();
            }
        }

        /// <summary>
        /// Gets or sets value for scale on Z axis.
        /// </summary>
        public double ScaleZ
        {
            get
            {
                return this.scaleZ;
            }

            set
            {
                this.scaleZ = value;
                this.newHeight = this.OldHeight * this.ScaleZ;
                this.RaiseAllPropertyChange();
            }
        }

        /// <summary>
        /// Gets or sets old width value.
        /// </summary>
        public double OldWidth { get; set; }

        /// <summary>
        /// Gets or sets old height value.
        /// </summary>
        public double OldHeight { get; set; }

        /// <summary>
        /// Gets or sets old length value.
        /// </summary>
        public double OldLength { get; set; }

        /// <summary>
        /// Gets or sets new width value.
        /// </summary>
        public double NewWidth
        {
            get
            {
                return this.newWidth;
            }

            set
            {
                // Only positive sizes are accepted. Anything else is dropped without a change
                // event, and the previous value stays in force.
                if (value > 0)
                {
                    this.newWidth = value;
                    // Example: old width 4 and new width 8 give factor 2. With one shared factor,
                    // length 10 becomes 20 and height 5 becomes 10.
                    this.scaleY = this.newWidth / this.OldWidth;
                    if (this.IsSameFactor)
                    {
                        this.newLength = this.OldLength * this.scaleY;
                        this.newHeight = this.OldHeight * this.scaleY;
                    }


                    // This recomputes all three factors from the sizes, so with a shared factor
                    // they all become this ratio.
                    this.ScaleAllFactors();
                }
            }
        }

        /// <summary>
        /// Gets or sets new height value.
        /// </summary>
        public double NewHeight
        {
            get
            {
                return this.newHeight;
            }

            set
            {
                if (value > 0)
                {
                    this.newHeight = value;
                    this.scaleZ = this.newHeight / this.OldHeight;
                    if (this.IsSameFactor)
                    {
                        this.newLength = this.OldLength * this.scaleZ;
                        this.newWidth = this.OldWidth * this.scaleZ;
                   }

                    this.ScaleAllFactors();
                }
            }
        }

        /// <summary>
        /// Gets or sets new length value.
        /// </summary>
        public double NewLength
        {
            get
            {
                return this.newLength;
            }

            set
            {
                if (value > 0)
                {
                    this.newLength = value;
                    this.scaleX = this.NewLength / this.OldLength;
                    if (this.IsSameFactor)
                    {
                        this.newWidth = this.OldWidth * this.scaleX;
                        this.newHeight = this.OldHeight * this.scaleX;
                    }

                    this.ScaleAllFactors();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether all factors are the same.
        /// </summary>
        public bool IsSameFactor
        {
            get
            {
                return this.isSameFactor;
            }

            set
            {
                this.isSameFactor = value;
                // IsYAndZEnabled is derived from this flag, so it is announced here.
                this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.IsYAndZEnabled));
                // Turning the shared factor on lets X win: Y and Z take X's factor. Turning it off
                // keeps the current factors.
                if (this.isSameFactor)
                {
                    this.scaleY = this.scaleX;
                    this.scaleZ = this.scaleX;
                    this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.ScaleY));
                    this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.ScaleZ));
                }

                // Here the sizes follow the factors, not the other way round.
                this.ScaleAll();
             }
        }

        /// <summary>
        /// Gets a value indicating whether some controls are enabled.
        /// </summary>
        public bool IsYAndZEnabled
        {
            get
            {
                return !this.isSameFactor;
            }
        }

        /// <summary>
        /// Recalculates all scale factors from the new sizes.
        /// </summary>
        private void ScaleAllFactors()
        {
            // This is the inverse of ScaleAll. Fields are written directly so no setter runs and
            // derives the sizes again.
            this.scaleZ = this.newHeight / this.OldHeight;
            this.scaleY = this.newWidth / this.OldWidth;
            this.scaleX = this.newLength / this.OldLength;
            this.RaiseAllPropertyChange();
        }

        /// <summary>
        /// Recalculates all new sizes from the scale factors.
        /// </summary>
        private void ScaleAll()
        {
            // This is the inverse of ScaleAllFactors, again writing fields only so no setter
            // recurses.
            newLength = this.scaleX * this.OldLength;
            newWidth = this.scaleY * this.OldWidth;
            newHeight = this.scaleZ * this.OldHeight;
            this.RaiseAllPropertyChange();
        }

        /// <summary>
        /// Gets or sets a value indicating the new scale base point.
        /// </summary>
        public ThreeDCore.BasePoint ScaleBasePoint
        {
            get
            {
                return this.scaleBasePoint;
            }

            set
            {
                this.scaleBasePoint = value;
                // A value without a case leaves ImagePath as it was.
                switch (this.scaleBasePoint)
                {
                    case ThreeDCore.BasePoint.CenterOfBack:
                        this.ImagePath = "/ScanMaster.Scan3D;component/Images/CenterOfBack32.png";
                        break;
                    case ThreeDCore.BasePoint.CenterOfBottom:
                        this.ImagePath = "/ScanMaster.Scan3D;component/Images/CenterOfBottom32.png";
                        break;
                    case ThreeDCore.BasePoint.CenterOfBoundingVolume:
                        this.ImagePath = "/ScanMaster.Scan3D;component/Images/CenterOfBoundingBox32.png";
                        break;
                    case ThreeDCore.BasePoint.CenterOfFront:
                        this.ImagePath = "/ScanMaster.Scan3D;component/Images/CenterOfFront32.png";
                        break;
                    case ThreeDCore.BasePoint.CenterOfLeft:
                        this.ImagePath = "/ScanMaster.Scan3D;component/Images/CenterOfLeft32.png";
                        break;
                    case ThreeDCore.BasePoint.CenterOfRight:
                        this.ImagePath = "/ScanMaster.Scan3D;component/Images/CenterOfRight32.png";
                        break;
                    case ThreeDCore.BasePoint.CenterOfTop:
                        this.ImagePath = "/ScanMaster.Scan3D;component/Images/CenterOfTop32.png";
                        break;
                    default:
                        break;
                }

                // ImagePath has no change event of its own, so it is announced here by name.
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ImagePath"));
                }
            }
        }

        /// <summary>
        /// Gets or sets current image path for scale base point image.
        /// </summary>
        public string ImagePath
        {
            get;
            set;
        }

        #endregion
        #region private method
        /// <summary>
        /// Raise event for a changed property.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChangedEvent = this.PropertyChanged;
            if (propertyChangedEvent != null)
            {
                propertyChangedEvent(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raise event for all property changed.
        /// </summary>
        private void RaiseAllPropertyChange()
        {
            // One edit can change any factor or size, so every bound value is refreshed together.
            this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.ScaleX));
            this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.ScaleY));
            this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.ScaleZ));
            this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.NewHeight));
            this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.NewLength));
            this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.NewWidth));
            this.OnPropertyChanged(ViewModelBase.GetPropertyName(() => this.IsSameFactor));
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
