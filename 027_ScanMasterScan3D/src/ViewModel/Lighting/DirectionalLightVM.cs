/*
 * Lets a directional light's target vector be edited component by component, writing each value
 * straight into the wrapped light model. Every component write re-checks that the vector is not
 * all zeros and stores a localized error message when it is. That error and the error container
 * together form HasError, and both raise HasError changes, which the lighting dialog uses to
 * enable its OK button.
 */
using ScanMaster.Data.Image3D.Lighting;
using System.Linq.Expressions;
using ThreeDCore;

namespace ScanMaster.Scan3D.ViewModel.Lighting
{
    public sealed class DirectionalLightVM : LightBaseVM
    {
        ScanMaster.Data.Image3D.Lighting.DirectionalLight directionalLight = null;
        public double XDirection
        {
            get { return this.directionalLight.TargetX; }
            set
            {
                this.directionalLight.TargetX = value;
                // Validation runs after the write, because it reads the components back through
                // the getters and must see the new value.
                ValidateDirectionalVector();
                RaisePropertyChanged(() => this.XDirection);
            }
        }
        public double YDirection
        {
            get { return this.directionalLight.TargetY; }
            set
            {
                this.directionalLight.TargetY = value;
                ValidateDirectionalVector();
                RaisePropertyChanged(() => this.YDirection);
            }
        }

        public double ZDirection
        {
            get { return this.directionalLight.TargetZ; }
            set
            {
                this.directionalLight.TargetZ = value;
                ValidateDirectionalVector();
                RaisePropertyChanged(() => this.ZDirection);
            }
        }

        public string NullVectorError
        {
            get { return this.GetFromStore(() => this.NullVectorError); }
            set
            {
                this.SetToStore(() => this.NullVectorError, value);
                // Raising HasError here lets the dialog re-check IsOkAndLightListEnabled as soon
                // as the vector becomes zero or stops being zero.
                RaisePropertyChanged(() => this.HasError);
            }
        }

        /// <summary>
        /// If there is an error in error container
        /// or if there is a error with the directional vector this will be true
        /// </summary>
        public override bool HasError
        {
            get
            {
                return ErrorContainer.HasError || NullVectorError != null;
            }
        }
        public DirectionalLightVM(ScanMaster.Data.Image3D.Lighting.DirectionalLight directionalLight, Unit unit)
        {
            this.directionalLight = directionalLight;
            // The base Light and this field point to the same object, so Name and Color edits land
            // on the light whose target is edited here.
            this.Light = directionalLight;
            this.CurrentUnit = unit;
            this.ErrorContainer = new Ixtador.Forms.Wpf.Controls.ErrorContainer();
            this.ErrorContainer.PropertyChanged += ErrorContainer_PropertyChanged;
        }

        #region Private Methods

        private void ValidateDirectionalVector()
        {
            // For example, with a target of (0, 0, 1), setting ZDirection to 0 stores the message
            // and HasError becomes true; any non-zero component clears it to null.
            NullVectorError = XDirection == 0 && YDirection == 0 && ZDirection == 0 ? LocalizingResources.ErrorMsg_ValidateAxis_NullVector : null;
        }
        #endregion
    }
}
