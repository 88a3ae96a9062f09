/*
 * Backs a property page for one or more selected spiral shapes, exposing centre, radii, pitch,
 * angle, rotations and direction flags as nullable properties for the page's view. Each property
 * hands a pair of private per-shape get/set delegates to base helpers, which read or write the
 * IxtadorSpiral wrapped by each view model in ShapeList. Float setters drop null and run a
 * single-value range check. Some then run cross-shape checks that compare the new value against
 * every selected spiral's other dimensions. Only then is the value applied, recorded with
 * SetToStore and followed by a reference-position UI refresh. The same cross-shape checks are also
 * offered as InputValidationArgs callbacks, so input controls can flag an error before a value is
 * committed.
 */
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Forms;
using A;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    [DataTemplateView(typeof(SpiralPropertyPage))]
    class SpiralPropertyPageVM : TwoDShapePropertyPageVM
    {
        #region Constructor
        /// <summary>
        /// Hands the selected shape view models and the page service to the base. The validation
        /// loops below walk the selection through ShapeList, and the service supplies the unit and
        /// scale factor used by PitchMinimum.
        /// </summary>
        public SpiralPropertyPageVM(ObservableCollection<Shape2DViewModel> spiralShapeList, IShape2DPropertyPageService shape2DPropertyPageService)
            : base(spiralShapeList, shape2DPropertyPageService)
        {
        }
        #endregion Constructor

        #region Public Properties
        /// <summary>
        /// gets or sets the center X position
        /// </summary>
        public float? CenterX
        {
            get
            {
                // Passes the per-shape getter to the base, which produces the nullable value shown
                // on the page.
                return base.GetFloatPropertyValue(this.GetCenterXProperty);
            }
            set
            {
                // Null input is ignored, so a cleared field leaves every shape unchanged.
                if (value.HasValue == false)
                    return;

                // A failed location check returns before anything is written to any shape.
                if (this.ValidateLocationProperty((float)value) == false)
                {
                    return;
                }

                // SetToStore and the reference-position refresh run only when
                // SetFloatPropertyValue returns true; a false result skips both.
                if (this.SetFloatPropertyValue(this.SetCenterXProperty, (float)value, true))
                {
                    bool result = base.SetToStore(() => CenterX, (float)value);

                    //When the center position is changed, the update to reference position should raise the events to refresh the UI.
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// gets or sets the center Y position
        /// </summary>
        public float? CenterY
        {
            get
            {
                return base.GetFloatPropertyValue(this.GetCenterYProperty);
            }

            set
            {
                if (value.HasValue == false)
                    return;

                if (this.ValidateLocationProperty((float)value) == false)
                {
                    return;
                }

                if (this.SetFloatPropertyValue(this.SetCenterYProperty, (float)value, true))
                {
                    bool result = base.SetToStore(() => CenterY, (float)value);

                    //When the center position is changed, the update to reference position should raise the events to refresh the UI.
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// gets or sets the center Z position
        /// </summary>
        public float? CenterZ
        {
            get
            {
                return base.GetFloatPropertyValue(this.GetCenterZProperty);
            }

            set
            {
                if (value.HasValue == false)
                    return;

                if (this.ValidateLocationProperty((float)value) == false)
                {
                    return;
                }

                // Unlike CenterX and CenterY, a Z change calls no UpdateReferencePositionUI. The
                // override at the end of the class also raises change notifications for X and Y
                // only.
                if (this.SetFloatPropertyValue(this.SetCenterZProperty, (float)value, true))
                {
                    bool result = base.SetToStore(() => CenterZ, (float)value);
                }
            }
        }

        /// <summary>
        /// gets or sets the inner spiral radius
        /// </summary>
        public float? InnerRadius
        {
            get
            {
                return base.GetFloatPropertyValue(this.GetInnerRadiusProperty);
            }

            set
            {
                if (value.HasValue == false)
                    return;
                // Order matters: the single-value length check runs first, then
                // ValidateInnerRadiusValue compares the new radius against every selected spiral's
                // outer radius. Only a value that passes both reaches the shapes.
                if (this.ValidateLengthProperty((float)value) == false)
                {
                    return;
                }

                // Receives the cross-shape error text by ref; it stays empty when validation
                // passes.
                string zPositionValidationMessage = string.Empty;

                if (this.ValidateInnerRadiusValue((float)value, ref zPositionValidationMessage))
                {
                    if (this.SetFloatPropertyValue(this.SetInnerRadiusProperty, (float)value, true))
                    {
                        bool result = base.SetToStore(() => InnerRadius, (float)value);

                        this.UpdateReferencePositionUI();
                    }
                }
                else
                {
                    // On a cross-shape failure the value is not applied and the shapes keep their
                    // previous inner radius. The error text is joined with the VPK reset suffix
                    // and shown in an error box.
                    DialogResult dr = MessageBoxUtil.ShowError(zPositionValidationMessage + VPK.SpiralPropertyPage_ResetInnerRadius);
                }
            }
        }

        /// <summary>
        /// gets or sets the outer spiral radius
        /// </summary>
        public float? OuterRadius
        {
            get
            {
                return base.GetFloatPropertyValue(this.GetOuterRadiusProperty);
            }

            set
            {
                if (value.HasValue == false)
                    return;
                if (this.ValidateLengthProperty((float)value) == false)
                {
                    return;
                }

                string zPositionValidationMessage = string.Empty;

                // Checked first against the density rule for each spiral's current pitch, then
                // against each spiral's inner radius; see ValidateOuterRadiusValue.
                if (this.ValidateOuterRadiusValue((float)value, ref zPositionValidationMessage))
                {
                    if (this.SetFloatPropertyValue(this.SetOuterRadiusProperty, (float)value, true))
                    {
                        bool result = base.SetToStore(() => OuterRadius, (float)value);
                        this.UpdateReferencePositionUI();
                    }
                }
                else
                {
                    // As with the inner radius, a rejected value is not written, and the message
                    // plus the reset suffix is shown instead.
                    DialogResult dr = MessageBoxUtil.ShowError(zPositionValidationMessage + VPK.SpiralPropertyPage_ResetOuterRadius);
                }
            }
        }

        /// <summary>
        /// gets or sets the Pitch of spiral
        /// </summary>
        public float? Pitch
        {
            get
            {
                return base.GetFloatPropertyValue(this.GetDenseSpiralProperty);
            }

            set
            {
                // Pitch gets no ValidateLengthProperty call; its only check is the density ratio
                // against each selected spiral's outer radius.
                if (value.HasValue == false)
                    return;

                string zPositionValidationMessage = string.Empty;

                if (this.ValidatePitchValue((float)value, ref zPositionValidationMessage))
                {
                    if (this.SetFloatPropertyValue(this.SetDenseSpiralProperty, (float)value, true))
                    {
                        bool result = base.SetToStore(() => Pitch, (float)value);
                        this.UpdateReferencePositionUI();
                    }
                }
                else
                {
                    DialogResult dr = MessageBoxUtil.ShowError(zPositionValidationMessage + VPK.SpiralPropertyPage_ResetPitchValue);
                }
            }
        }

        /// <summary>
        /// gets or sets the angle in degree
        /// </summary>
        public float? Angle
        {
            get
            {
                return base.GetFloatPropertyValue(this.GetSpiralAngleProperty);
            }

            set
            {
                if (value.HasValue == false)
                    return;
                if (this.ValidateAngleProperty((float)value) == false)
                {
                    return;
                }
                // This methods saves angle in Circular axis in radian.
                // We are using this methods in order to validate the angle. 
                if (this.SetFloatPropertyValue(this.SetSpiralAngleProperty, (float)value, true))
                {
                    bool result = base.SetToStore(() => Angle, (float)value);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// gets or sets the rotations of spiral inner circle
        /// </summary>
        public float? InnerRotations
        {
            get
            {
                return base.GetFloatPropertyValue(this.GetInnerRotationsProperty);
            }

            set
            {
                if (value.HasValue == false)
                    return;

                // No range check is made here; RotationsMinimum and RotationsMaximum below are the
                // only rotation bounds this class exposes.
                if (this.SetFloatPropertyValue(this.SetInnerRotationsProperty, (float)value, true))
                {
                    bool result = base.SetToStore(() => InnerRotations, (float)value);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// gets or sets the rotations of spiral outer circle
        /// </summary>
        public float? OuterRotations
        {
            get
            {
                return base.GetFloatPropertyValue(this.GetOuterRotationsProperty);
            }

            set
            {
                if (value.HasValue == false)
                    return;

                // Same path as InnerRotations: null is dropped, and the value goes straight to the
                // per-shape setter with no range or cross-shape check.
                if (this.SetFloatPropertyValue(this.SetOuterRotationsProperty, (float)value, true))
                {
                    bool result = base.SetToStore(() => OuterRotations, (float)value);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// gets or sets the spiral circular as continuous loop option value
        /// </summary>
        public bool? IsReturnToStart
        {
            get
            {
                return base.GetBoolPropertyValue(this.GetReturnToStartProperty);
            }

            set
            {
                // Bool setters pass the nullable value straight to SetBoolPropertyValue without a
                // null check, unlike the float setters.
                if (SetBoolPropertyValue(this.SetReturnToStartProperty, value, true))
                {
                    bool result = base.SetToStore(() => IsReturnToStart, value);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// gets or sets the spiral direction-inwards/outwards option value                                   
        /// </summary>
        public bool? IsMarkingOutwards
        {
            get
            {
                return base.GetBoolPropertyValue(this.GetOutwardsProperty);
            }

            set
            {
                if (SetBoolPropertyValue(this.SetOutwardsProperty, value, true))
                {
                    bool result = base.SetToStore(() => IsMarkingOutwards, value);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// gets or sets the spiral direction-Clockwise/Counter-Clockwise option value
        /// </summary>
        public bool? IsClockwise
        {
            get
            {
                return base.GetBoolPropertyValue(this.GetClockwiseProperty);
            }

            set
            {
                if (SetBoolPropertyValue(this.SetClockwiseProperty, value, true))
                {
                    bool result = base.SetToStore(() => IsClockwise, value);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// gets maximum value for rotations
        /// </summary>
        public static int RotationsMaximum
        {
            get
            {
                // Fixed bounds of 0 to 100, static so every instance shares them.
                return 100;
            }
        }

        /// <summary>
        /// gets minimum value for rotations
        /// </summary>
        public static int RotationsMinimum
        {
            get
            {
                return 0;
            }
        }

        public float PitchMaximum
        {
            // Tied to the density rule below, where a pitch of at least a quarter of the outer
            // radius passes. With LengthMaximumValue 200 this gives 50, the smallest pitch a
            // spiral of that maximum outer radius can take (200 / 50 = 4 passes, 200 / 49 fails).
            get => base.LengthMaximumValue / 4;
        }

        public float PitchMinimum
        {
            // Derived through BarcodePropertyUtil.GetMinimumLineGapValue from the page service's
            // canvas document unit and device scale factor.
            get => BarcodePropertyUtil.GetMinimumLineGapValue(base.Shape2DPropertyPageService.CanvasDocumentUnit, base.Shape2DPropertyPageService.DeviceScaleFactor);
        }

        /// <summary>
        /// gets the validation command for Pitch
        /// </summary>
        public Action<InputValidationArgs<float>> CustomPitchValidationCommand
        {
            get
            {
                // Returned as a method group, so each read yields a new delegate bound to this
                // instance.
                return EnsureProperPitchValue;
            }
        }

        /// <summary>
        /// gets the validation command for outer radius
        /// </summary>
        public Action<InputValidationArgs<float>> CustomOuterRadiusValidationCommand
        {
            get
            {
                return EnsureProperOuterRadiusValue;
            }
        }

        /// <summary>
        /// gets the validation command for inner radius
        /// </summary>
        public Action<InputValidationArgs<float>> CustomInnerRadiusValidationCommand
        {
            get
            {
                return EnsureProperInnerRadiusValue;
            }
        }
        #endregion Public Properties

        #region property Set functions
        private void SetCenterXProperty(IxtadorShape shape, float value)
        {
            // Each accessor pair below is handed to the base helpers as a delegate. Each casts the
            // shape to IxtadorSpiral and touches exactly one member.
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            inSpiral.CenterPoint.X = value;
        }
        private float GetCenterXProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            return outSpiral.CenterPoint.X;
        }

        private void SetCenterYProperty(IxtadorShape shape, float value)
        {
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            inSpiral.CenterPoint.Y = value;
        }
        private float GetCenterYProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            return outSpiral.CenterPoint.Y;
        }
        private void SetCenterZProperty(IxtadorShape shape, float value)
        {
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            inSpiral.CenterPoint.Z = value;
        }
        private float GetCenterZProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            return outSpiral.CenterPoint.Z;
        }
        private void SetInnerRadiusProperty(IxtadorShape shape, float value)
        {
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            inSpiral.InnerRadius = value;
        }
        private float GetInnerRadiusProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            return outSpiral.InnerRadius;
        }
        private void SetOuterRadiusProperty(IxtadorShape shape, float value)
        {
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            inSpiral.OuterRadius = value;
        }
        private float GetOuterRadiusProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            return outSpiral.OuterRadius;
        }
        private void SetDenseSpiralProperty(IxtadorShape shape, float value)
        {
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            inSpiral.Pitch = value;
        }
        private float GetDenseSpiralProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            return outSpiral.Pitch;
        }
        private void SetSpiralAngleProperty(IxtadorShape shape, float value)
        {
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            // Degrees to radians: 90 becomes 90 × π / 180 ≈ 1.5708, and -180 becomes -π.
            inSpiral.Angle = (float)(value * Math.PI / 180);
        }
        private float GetSpiralAngleProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            // Reverse conversion: the stored radians pass through
            // MathUtil.GetAngleInMinusPIToPlusPI and are then scaled by 180 / π. A stored π / 2
            // reads back as 90 if the helper leaves it unchanged.
            return (float)(MathUtil.GetAngleInMinusPIToPlusPI(outSpiral.Angle) * 180.0 / Math.PI);
        }
        private void SetInnerRotationsProperty(IxtadorShape shape, float value)
        {
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            inSpiral.InnerRotations = value;
        }
        private float GetInnerRotationsProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            return outSpiral.InnerRotations;
        }
        private void SetOuterRotationsProperty(IxtadorShape shape, float value)
        {
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            inSpiral.OuterRotations = value;
        }
        private float GetOuterRotationsProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            return outSpiral.OuterRotations;
        }
        private void SetReturnToStartProperty(IxtadorShape shape, bool value)
        {
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            inSpiral.ReturnToStart = value;
        }
        private bool GetReturnToStartProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            return outSpiral.ReturnToStart;
        }
        private void SetOutwardsProperty(IxtadorShape shape, bool value)
        {
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            inSpiral.Outwards = value;
        }
        private bool GetOutwardsProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            return outSpiral.Outwards;
        }
        private void SetClockwiseProperty(IxtadorShape shape, bool value)
        {
            IxtadorSpiral inSpiral = shape as IxtadorSpiral;
            inSpiral.Clockwise = value;
        }
        private bool GetClockwiseProperty(IxtadorShape shape)
        {
            IxtadorSpiral outSpiral = shape as IxtadorSpiral;
            return outSpiral.Clockwise;
        }
        #endregion
               
        #region SpiralProperty Validation for Pitch, Innerradius

        private void EnsureProperOuterRadiusValue(InputValidationArgs<float> args)
        {
            // A null value leaves args untouched, so an empty input is not flagged by this
            // callback.
            float? Distance = args.Value;
            if (Distance.HasValue == true)
            {
                float distance = (float)args.Value;
                string validationMessage = string.Empty;
                bool isValid = this.ValidateOuterRadiusValue(distance, ref validationMessage);
                // Only failures write to args; on success IsValid and Error keep whatever they
                // held before.
                if (isValid == false)
                {
                    args.IsValid = isValid;
                    args.Error = validationMessage;
                }
            }
        }

        private void EnsureProperInnerRadiusValue(InputValidationArgs<float> args)
        {
            float? Distance = args.Value;
            if (Distance.HasValue == true)
            {
                float distance = (float)args.Value;
                string validationMessage = string.Empty;
                // Same rule as the InnerRadius setter, so the control can report the conflicting
                // outer radius before the value is committed.
                bool isValid = this.ValidateInnerRadiusValue(distance, ref validationMessage);
                if (isValid == false)
                {
                    args.IsValid = isValid;
                    args.Error = validationMessage;
                }
            }
        }

        private void EnsureProperPitchValue(InputValidationArgs<float> args)
        {
            float? Distance = args.Value;
            if (Distance.HasValue == true)
            {
                float distance = (float)args.Value;
                string validationMessage = string.Empty;
                // Applies the same density check as the Pitch setter; only a failure marks args
                // invalid.
                bool isValid = this.ValidatePitchValue(distance, ref validationMessage);
                if (isValid == false)
                {
                    args.IsValid = isValid;
                    args.Error = validationMessage;
                }
            }
        }

        /// <summary>
        /// This method validates the Distance of a spiral
        /// </summary>
        public bool ValidatePitchValue(float Distance, ref string errorMessage)
        {
            bool isValid = true;
            // Stops at the first spiral whose outer radius makes the new pitch too dense, so the
            // message names the rule but not the shape. An empty ShapeList passes.
            foreach (Shape2DViewModel shape in this.ShapeList)
            {
                // Every entry in ShapeList must hold a IxtadorSpiral. Any other shape makes the cast
                // yield null and the next line throw. The same holds for all getters and setters
                // below.
                IxtadorSpiral outSpiral = shape.Shape as IxtadorSpiral;
                // Example: with outer radius 20, pitch 5 gives a ratio of 4 and passes, while
                // pitch 4 gives 5 and fails.
                if (SetDenseSpiralValue(outSpiral.OuterRadius, Distance) == false)
                {
                    //To disable the OK button of the dialog window 
                    isValid = false;
                    errorMessage = VPK.SpiralPropertyPage_VeryDenseWithPitchValue;
                    break;
                }
            }               
            return isValid;
        }

        /// <summary>
        /// This method verify is the Distance of a spiral is valid or not
        /// </summary>
        public bool ValidateOuterRadiusValue(float Distance, ref string errorMessage)
        {
            bool isValid = true;
            foreach (Shape2DViewModel shape in this.ShapeList)
            {
                IxtadorSpiral outSpiral = shape.Shape as IxtadorSpiral;

                // Here the new value is the outer radius and each spiral keeps its existing pitch,
                // the mirror of ValidatePitchValue.
                if (SetDenseSpiralValue(Distance, outSpiral.Pitch) == false)
                {
                    //To disable the OK button of the dialog window 
                    isValid = false;
                    errorMessage = VPK.SpiralPropertyPage_VeryDenseWithOuterRadius;
                    // Breaking here also skips the inner-radius check below, so only the density
                    // message is returned.
                    break;                    
                }                    
            }

            //apply the verify inner radius only if outer radius valid
            if (isValid)
            {
                // Starts at float.MinValue so the first failing spiral always replaces it. The
                // loop does not stop at the first failure, so the message reports the largest
                // conflicting inner radius.
                float maxInnerRadiusValue = float.MinValue;
                // When changing the outer radius verify if the inner radius is smaller than the outer radius
                foreach (Shape2DViewModel shape in this.ShapeList)
                {
                    IxtadorSpiral outSpiral = shape.Shape as IxtadorSpiral;

                    // Example: a new outer radius of 10 against inner radii 5, 12 and 15 fails on
                    // 12 and 15 and reports 15. An inner radius of exactly 10 also fails, because
                    // equal radii are rejected.
                    if (SetStructureValue(Distance, outSpiral.InnerRadius) == false)
                    {
                        isValid = false;

                        if (outSpiral.InnerRadius > maxInnerRadiusValue)
                        {
                            maxInnerRadiusValue = outSpiral.InnerRadius;                                
                        }
                    }
                }
                // The error text is set only when some spiral fails, so on success errorMessage
                // keeps the caller's empty string.
                if (isValid == false)
                {
                    // Formatted with the current culture, so the reported radius uses the user's
                    // local number format.
                    errorMessage = string.Format(CultureInfo.CurrentCulture,                             
                         VPK.SpiralPropertyPage_OuterRadiusGreaterThanInnerRadius, maxInnerRadiusValue);
                }
            }
            return isValid;
        }

        /// <summary>
        /// This method verifies the Distance of a spiral with all other shape are valid or not
        /// </summary>
        public bool ValidateInnerRadiusValue(float Distance, ref string errorMessage)
        {
            bool isValid = true;            
            // Starts at int.MaxValue, converted to float, so any failing outer radius replaces it.
            float minOuterRadiusValue = int.MaxValue;
            foreach (Shape2DViewModel shape in this.ShapeList)
            {
                IxtadorSpiral outSpiral = shape.Shape as IxtadorSpiral;
                // Example: a new inner radius of 30 against outer radii 50, 25 and 20 fails on 25
                // and 20 and reports 20, the tightest bound the inner radius must stay under.
                if (SetStructureValue(outSpiral.OuterRadius, Distance) == false)
                {
                    isValid = false;
                    if (outSpiral.OuterRadius < minOuterRadiusValue)
                    {
                        minOuterRadiusValue = outSpiral.OuterRadius;                            
                    }
                }
            }
            if (isValid == false)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture,
                         VPK.SpiralPropertyPage_InnerRadiusLessThanOuterRadius, minOuterRadiusValue);
            }
            return isValid;
        }

        /// <summary>
        /// Fails when the outer radius divided by the pitch exceeds 4. With float division, a pitch
        /// of 0 and a positive outer radius give infinity and fail. A 0 / 0 gives NaN, whose
        /// comparison is false, so that case passes.
        /// </summary>
        private static bool SetDenseSpiralValue(float outerRadius, float pitch)
        {
            bool isValid = true;
            float minLineGap = 4;
            if ((outerRadius / pitch) > minLineGap)
            {
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Requires the outer radius to be strictly larger than the inner one; equal radii fail, as
        /// do an inner radius larger than the outer.
        /// </summary>
        private static bool SetStructureValue(float outerRadius, float innerRadius)
        {
            bool isValid = true;                
            if (outerRadius <= innerRadius)
            {
                isValid = false;
            }
            return isValid;
        }
        #endregion

        /// <summary>
        /// Raises change notifications for CenterX and CenterY only, so the bound fields re-read
        /// their getters after a reference position change.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            this.RaisePropertyChanged(() => this.CenterX);
            this.RaisePropertyChanged(() => this.CenterY);
        }
    }
}
