using ScanMaster.Data.Image3D.Lighting;
using System.Linq.Expressions;
using ThreeDCore;

namespace ScanMaster.Scan3D.ViewModel.Lighting
{
    /// <summary>
    /// View model for a point light. Positions are written to the model without a range check here,
    /// and HasError reflects only the error container.
    /// </summary>
    public sealed class PointLightVM : LightBaseVM
    {
        PointLight pointLight = null;
        /// <summary>
        /// Gets or sets the location on the x axis.
        /// </summary>
        public double PositionX
        {
            get
            {
                return this.pointLight.PointX;
            }
            set
            {
                this.pointLight.PointX = value;
                RaisePropertyChanged(() => this.PositionX);
            }
        }

        /// <summary>
        /// Gets or sets the location on the y axis.
        /// </summary>
        public double PositionY
        {
            get
            {
                return this.pointLight.PointY;
            }
            set
            {
                this.pointLight.PointY = value;
                RaisePropertyChanged(() => this.PositionY);
            }
        }

        /// <summary>
        /// Gets or sets the location on the z axis.
        /// </summary>
        public double PositionZ
        {
            get
            {
                return this.pointLight.PointZ;
            }
            set
            {
                this.pointLight.PointZ = value;
                RaisePropertyChanged(() => this.PositionZ);
            }
        }
        public PointLightVM(PointLight pointLight, Unit unit)
        {
            this.pointLight = pointLight;
            this.CurrentUnit = unit;
            this.Light = pointLight;
            // The container must exist before subscribing, and before any read of HasError, which
            // dereferences it.
            this.ErrorContainer = new Ixtador.Forms.Wpf.Controls.ErrorContainer();
            this.ErrorContainer.PropertyChanged += this.ErrorContainer_PropertyChanged;
        }
    }
}
