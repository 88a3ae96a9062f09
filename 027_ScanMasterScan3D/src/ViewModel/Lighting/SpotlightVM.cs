using ScanMaster.Data.Image3D.Lighting;
using System.Linq.Expressions;
using ThreeDCore;

namespace ScanMaster.Scan3D.ViewModel.Lighting
{
    /// <summary>
    /// View model for a spotlight, which has separate position and target coordinates. Unlike the
    /// directional light, it has no zero-vector rule, so HasError comes only from the error
    /// container.
    /// </summary>
    public sealed class SpotlightVM : LightBaseVM
    {
        Spotlight spotlight;

        /// <summary>
        /// Gets or sets the direction of the target from the x axis.
        /// </summary>
        public double TargetX
        {
            get
            {
                return this.spotlight.TargetX;
            }
            set
            {
                // Each setter writes through to the model immediately. Nothing is buffered until
                // Ok.
                this.spotlight.TargetX = value;
                RaisePropertyChanged(() => this.TargetX);
            }
        }

        /// <summary>
        /// Gets or sets the direction of the target from the y axis.
        /// </summary>
        public double TargetY
        {
            get
            {
                return this.spotlight.TargetY;
            }
            set
            {
                this.spotlight.TargetY = value;
                RaisePropertyChanged(() => this.TargetY);
            }
        }

        /// <summary>
        /// Gets or sets the direction of the target from the z axis.
        /// </summary>
        public double TargetZ
        {
            get
            {
                return this.spotlight.TargetZ;
            }
            set
            {
                this.spotlight.TargetZ = value;
                RaisePropertyChanged(() => this.TargetZ);
            }
        }

        /// <summary>
        /// Gets or sets the location of the Point on the x axis.
        /// </summary>
        public double PositionX
        {
            get
            {
                return this.spotlight.PositionX;
            }
            set
            {
                this.spotlight.PositionX = value;
                RaisePropertyChanged(() => this.PositionX);
            }
        }

        /// <summary>
        /// Gets or sets the location of the Point on the y axis.
        /// </summary>        
        public double PositionY
        {
            get
            {
                return this.spotlight.PositionY;
            }
            set
            {
                this.spotlight.PositionY = value;
                RaisePropertyChanged(() => this.PositionY);
            }
        }

        /// <summary>
        /// Gets or sets the location of the Point on the z axis.
        /// </summary>
        public double PositionZ
        {
            get
            {
                return this.spotlight.PositionZ;
            }
            set
            {
                this.spotlight.PositionZ = value;
                RaisePropertyChanged(() => this.PositionZ);
            }
        }

        public SpotlightVM(Spotlight spotlight, Unit unit)
        {
            this.spotlight = spotlight;
            this.CurrentUnit = unit;
            // Light and the spotlight field point to the same object, so Name and Color in the
            // base class edit this spotlight.
            this.Light = spotlight;
            this.ErrorContainer = new Ixtador.Forms.Wpf.Controls.ErrorContainer();
            this.ErrorContainer.PropertyChanged += this.ErrorContainer_PropertyChanged;
        }
    }
}
