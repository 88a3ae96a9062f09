/*
 * View model for a spiral drill pattern's property page, exposing the pattern's radii, pitch,
 * angle, rotation counts and direction flags as nullable properties for binding. Each getter reads
 * through a typed accessor passed to a base-class helper, and each setter validates, writes
 * through the matching accessor, then calls SetToStore only when the base helper reports success.
 * Radius and pitch checks are cross-dependent: each new value is compared against the other values
 * currently on the pattern, so these rules hold between fields as well as per field. The same
 * checks back both the setters and the custom input-validation delegates.
 */
using System;
using System.Globalization;
using Ixtador.Framework.Util;
using Ixtador.Forms.Wpf.Controls;
using ScanMaster.Data.Drill;
using ScanMasterDesigner.Framework.Extensions;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Every accessor casts Pattern or the passed pattern with "as SpiralDrillPattern", so it needs
    /// a SpiralDrillPattern; any other type yields null and the member access throws.
    /// </summary>
    class SpiralPatternVM : DrillPatternVM
    {
        #region Ctor

        public SpiralPatternVM() : base()
        { }

        #endregion Ctor

        #region Properties

        /// <summary>
        /// A null assignment is ignored. A non-null value must pass ValidateLengthProperty and then
        /// ValidateInnerRadius against the current outer radius before it is written; if the radius
        /// check fails, an error box is shown with the composed message and the pattern is left
        /// unchanged.
        /// </summary>
        public float? InnerRadius
        {
            get
            {
                return GetFloatPropertyValue(p => GetInnerRadius(p));
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        string msg = string.Empty;

                        if (ValidateInnerRadius((float)value, ref msg))
                        {
                            if (SetFloatPropertyValue(SetInnerRadius, (float)value))
                            {
                                SetToStore(() => InnerRadius, value);
                            }
                        }
                        else
                        {
                            var error = MessageBoxUtil.ShowError(msg + global::A.VPK.DrillShapePropertyPage_ResetInnerRadius);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as InnerRadius, but ValidateOuterRadius checks the new value against both the
        /// current pitch and the current inner radius, so one failed check blocks the write.
        /// </summary>
        public float? OuterRadius
        {
            get
            {
                return GetFloatPropertyValue(p => GetOuterRadius(p));
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        string msg = string.Empty;

                        if (ValidateOuterRadius((float)value, ref msg))
                        {
                            if (SetFloatPropertyValue(SetOuterRadius, (float)value))
                            {
                                SetToStore(() => OuterRadius, value);
                            }
                        }
                        else
                        {
                            var error = MessageBoxUtil.ShowError(msg + global::A.VPK.DrillShapePropertyPage_ResetOuterRadius);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the radii, pitch skips ValidateLengthProperty and goes straight to the density
        /// check against the current outer radius.
        /// </summary>
        public float? Pitch
        {
            get
            {
                return GetFloatPropertyValue(p => GetPitch(p));
            }
            set
            {
                if (value != null)
                {
                    string msg = string.Empty;

                    if (ValidatePitch((float)value, ref msg))
                    {
                        if (SetFloatPropertyValue(SetPitch, (float)value))
                        {
                            SetToStore(() => Pitch, value);
                        }
                    }
                    else
                    {
                        var error = MessageBoxUtil.ShowError(msg + global::A.VPK.DrillShapePropertyPage_ResetPitchValue);
                    }
                }
            }
        }

        /// <summary>
        /// Validated only by ValidateAngleProperty; a rejected angle is dropped without any
        /// message. The degree/radian style conversion happens in SetAngle and GetAngle.
        /// </summary>
        public float? Angle
        {
            get
            {
                return GetFloatPropertyValue(p => GetAngle(p));
            }
            set
            {
                if (value != null)
                {
                    if (ValidateAngleProperty((float)value))
                    {
                        if (SetFloatPropertyValue(SetAngle, (float)value))
                        {
                            SetToStore(() => Angle, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// No range check is done here; any non-null value goes straight to SetFloatPropertyValue.
        /// </summary>
        public float? InnerRotations
        {
            get
            {
                return GetFloatPropertyValue(p => GetInnerRotations(p));
            }
            set
            {
                if (value != null)
                {
                    if (SetFloatPropertyValue(SetInnerRotations, (float)value))
                    {
                        SetToStore(() => InnerRotations, value);
                    }
                }
            }
        }

        public float? OuterRotations
        {
            get
            {
                return GetFloatPropertyValue(p => GetOuterRotations(p));
            }
            set
            {
                if (value != null)
                {
                    if (SetFloatPropertyValue(SetOuterRotations, (float)value))
                    {
                        SetToStore(() => OuterRotations, value);
                    }
                }
            }
        }

        /// <summary>
        /// The flag setters have no null check, so a null value is passed on to
        /// SetBoolPropertyValue as is.
        /// </summary>
        public bool? IsReturnToStart
        {
            get
            {
                return GetBoolPropertyValue(p => GetIsReturnToStart(p));
            }
            set
            {
                if (SetBoolPropertyValue(SetIsReturnToStart, value))
                {
                    SetToStore(() => IsReturnToStart, value);
                }
            }
        }

        public bool? IsMarkingOutwards
        {
            get
            {
                return GetBoolPropertyValue(p => GetIsMarkingOutwards(p));
            }
            set
            {
                if (SetBoolPropertyValue(SetIsMarkingOutwards, value))
                {
                    SetToStore(() => IsMarkingOutwards, value);
                }
            }
        }

        public bool? IsClockwise
        {
            get
            {
                return GetBoolPropertyValue(p => GetIsClockwise(p));
            }
            set
            {
                if (SetBoolPropertyValue(SetIsClockwise, value))
                {
                    SetToStore(() => IsClockwise, value);
                }
            }
        }

        /// <summary>
        /// Static, so the same limit applies to every instance; it comes directly from
        /// PropertyLimitParameters.
        /// </summary>
        public static float RotationsMaximum
        {
            get { return PropertyLimitParameters.MaximumRotations; }
        }

        public static float RotationsMinimum
        {
            get { return PropertyLimitParameters.MinimumRotations; }
        }

        /// <summary>
        /// Derived from the length limit: LengthMaximumValue divided by MinimumPitchMultiplyFactor,
        /// so raising the length limit raises the pitch limit in proportion.
        /// </summary>
        public float PitchMaximum
        {
            get { return LengthMaximumValue / PropertyLimitParameters.MinimumPitchMultiplyFactor; }
        }

        /// <summary>
        /// Depends on the canvas document unit and the device scale factor, so the result can
        /// change when either one changes.
        /// </summary>
        public float PitchMinimum
        {
            get { return BarcodePropertyUtil.GetMinimumLineGapValue(Shape2DPropertyPageService.CanvasDocumentUnit, Shape2DPropertyPageService.DeviceScaleFactor); }
        }

        #region Custom Validaiton Commands

        /// <summary>
        /// Each command returns a handler bound to this instance; the handler marks the args
        /// invalid on failure but never sets IsValid back to true.
        /// </summary>
        public Action<InputValidationArgs<float>> CustomPitchValidationCommand
        {
            get
            {
                return ValidateVeryDensePitch;
            }
        }

        public Action<InputValidationArgs<float>> CustomOuterRadiusValidationCommand
        {
            get
            {
                return ValidateVeryDenseOuterRadius;
            }
        }

        public Action<InputValidationArgs<float>> CustomInnerRadiusValidationCommand
        {
            get
            {
                return ValidateVeryDenseInnerRadius;
            }
        }

        #endregion Custom Validaiton Commands

        #endregion Properties

        #region Base Class Members

        public override bool IsPatternType
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Takes the second item of the tuple returned for DrillPatternType.Spiral.
        /// </summary>
        public override string DrillPatternName
        {
            get
            {
                return DrillPatternVMInfo(DrillPatternType.Spiral).Item2;
            }
        }

        /// <summary>
        /// Base state is refreshed first, then a change notice is raised for each of the nine
        /// spiral properties so bound controls re-read them from the current pattern.
        /// </summary>
        public override void UpdatePatternVM()
        {
            base.UpdatePatternVM();
            RaisePropertyChanged(() => InnerRadius);
            RaisePropertyChanged(() => OuterRadius);
            RaisePropertyChanged(() => Pitch);
            RaisePropertyChanged(() => Angle);
            RaisePropertyChanged(() => InnerRotations);
            RaisePropertyChanged(() => OuterRotations);
            RaisePropertyChanged(() => IsReturnToStart);
            RaisePropertyChanged(() => IsMarkingOutwards);
            RaisePropertyChanged(() => IsClockwise);
        }

        #endregion Base Class Members

        #region Custom Validation Handlers

        /// <summary>
        /// Runs the same check as the Pitch setter, but reports the failure through the args
        /// instead of a message box, so input can be flagged before it is committed. A null value
        /// leaves the args untouched.
        /// </summary>
        private void ValidateVeryDensePitch(InputValidationArgs<float> inputValiationArgs)
        {
            float? pitch = inputValiationArgs.Value;

            if (pitch != null)
            {
                pitch = inputValiationArgs.Value;
                float tempPitch = (float)pitch;
                string error = string.Empty;

                if (!ValidatePitch(tempPitch, ref error))
                {
                    inputValiationArgs.IsValid = false;
                    inputValiationArgs.Error = error;
                }
            }
        }

        /// <summary>
        /// Reports ValidateOuterRadius failures through the args; the message is whichever of its
        /// two checks failed first.
        /// </summary>
        private void ValidateVeryDenseOuterRadius(InputValidationArgs<float> inputValiationArgs)
        {
            float? outerRadius = inputValiationArgs.Value;

            if (outerRadius != null)
            {
                outerRadius = inputValiationArgs.Value;
                float tempOuterRadius = (float)outerRadius;
                string error = string.Empty;

                if (!ValidateOuterRadius(tempOuterRadius, ref error))
                {
                    inputValiationArgs.IsValid = false;
                    inputValiationArgs.Error = error;
                }
            }
        }

        /// <summary>
        /// Reports ValidateInnerRadius failures through the args, whose message includes the
        /// current outer radius.
        /// </summary>
        private void ValidateVeryDenseInnerRadius(InputValidationArgs<float> inputValiationArgs)
        {
            float? innerRadius = inputValiationArgs.Value;

            if (innerRadius != null)
            {
                innerRadius = inputValiationArgs.Value;
                float tempInnerRadius = (float)innerRadius;
                string error = string.Empty;

                if (!ValidateInnerRadius(tempInnerRadius, ref error))
                {
                    inputValiationArgs.IsValid = false;
                    inputValiationArgs.Error = error;
                }
            }
        }

        #endregion Custom Validation Handlers

        #region Validation Handlers

        /// <summary>
        /// Compares the proposed inner radius with the outer radius stored on the pattern, not with
        /// a pending edit. Example: outer 10, inner 10 fails because equal radii are rejected, and
        /// the message is formatted with 10.
        /// </summary>
        public bool ValidateInnerRadius(float innerRadius, ref string errorMessage)
        {
            float currentOuterRadius = (Pattern as SpiralDrillPattern).OuterRadius;
            bool result = ValidateVeryDenseInnerRadius(innerRadius, currentOuterRadius);

            if (!result)
                errorMessage = string.Format(CultureInfo.CurrentCulture, global::A.VPK.DrillShapePropertyPage_InnerRadiusLessThanOuterRadius, currentOuterRadius);

            return result;
        }

        /// <summary>
        /// The density check runs first against the current pitch; only if it passes is the
        /// proposed outer radius checked against the current inner radius. errorMessage is set only
        /// on failure and holds the text of the check that failed.
        /// </summary>
        public bool ValidateOuterRadius(float outerRadius, ref string errorMessage)
        {
            bool result = ValidateVeryDenseOuterRadius(outerRadius, (Pattern as SpiralDrillPattern).Pitch);

            if (!result)
                errorMessage = global::A.VPK.DrillShapePropertyPage_VeryDenseWithOuterRadius;

            if (result)
            {
                float currentInnerRadius = (Pattern as SpiralDrillPattern).InnerRadius;
                result = ValidateVeryDenseInnerRadius(currentInnerRadius, outerRadius);

                if (!result)
                    errorMessage = string.Format(CultureInfo.CurrentCulture, global::A.VPK.DrillShapePropertyPage_OuterRadiusGreaterThanInnerRadius, currentInnerRadius);
            }

            return result;
        }

        /// <summary>
        /// Mirrors the first check in ValidateOuterRadius from the other side: the stored outer
        /// radius is held fixed and the proposed pitch varies.
        /// </summary>
        public bool ValidatePitch(float pitch, ref string errorMessage)
        {
            bool result = ValidateVeryDenseOuterRadius((Pattern as SpiralDrillPattern).OuterRadius, pitch);

            if (!result)
                errorMessage = global::A.VPK.DrillShapePropertyPage_VeryDenseWithPitchValue;

            return result;
        }

        #endregion Validation Handlers

        #region Static Methods

        /// <summary>
        /// Rejects a spiral whose outer radius divided by pitch exceeds
        /// MaximumScanableRadiusMultiplyFactor. Example: radius 10 and pitch 0.5 give a ratio of
        /// 20, which is rejected only if 20 is greater than the factor. With pitch 0 and a positive
        /// radius, float division gives infinity, which is always rejected.
        /// </summary>
        private static bool ValidateVeryDenseOuterRadius(float outerRadius, float pitch)
        {
            bool result = true;

            float maxScanableRadius = PropertyLimitParameters.MaximumScanableRadiusMultiplyFactor;

            if ((outerRadius / pitch) > maxScanableRadius)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// A strict check: the inner radius must be smaller than the outer radius, so inner 5 with
        /// outer 5 returns false.
        /// </summary>
        private static bool ValidateVeryDenseInnerRadius(float innerRadius, float outerRadius)
        {
            bool result = true;

            if (innerRadius >= outerRadius)
            {
                result = false;
            }

            return result;
        }

        #endregion Static Methods

        #region Expression Methods

        #region Set Methods

        /// <summary>
        /// The Set/Get pairs below are the delegates handed to the base property helpers; each one
        /// reads or writes one field of the spiral pattern.
        /// </summary>
        private void SetInnerRadius(DrillPattern pattern, float value)
        {
            (pattern as SpiralDrillPattern).InnerRadius = value;
        }

        private float GetInnerRadius(DrillPattern pattern)
        {
            return (pattern as SpiralDrillPattern).InnerRadius;
        }

        private void SetOuterRadius(DrillPattern pattern, float value)
        {
            (pattern as SpiralDrillPattern).OuterRadius = value;
        }

        private float GetOuterRadius(DrillPattern pattern)
        {
            return (pattern as SpiralDrillPattern).OuterRadius;
        }

        private void SetPitch(DrillPattern pattern, float value)
        {
            (pattern as SpiralDrillPattern).Pitch = value;
        }

        private float GetPitch(DrillPattern pattern)
        {
            return (pattern as SpiralDrillPattern).Pitch;
        }

        /// <summary>
        /// Scales the input by DegreeToRadianMultiplyFactor / RadianToDegreeMultiplyFactor before
        /// storing it; GetAngle applies the inverse ratio.
        /// </summary>
        private void SetAngle(DrillPattern pattern, float value)
        {
            (pattern as SpiralDrillPattern).Angle = (float)(value * PropertyLimitParameters.DegreeToRadianMultiplyFactor / PropertyLimitParameters.RadianToDegreeMultiplyFactor);
        }

        /// <summary>
        /// The stored angle is first wrapped by GetAngleInMinusPIToPlusPI and then scaled back, so
        /// a set value that lies outside that range reads back as its wrapped equivalent.
        /// </summary>
        private float GetAngle(DrillPattern pattern)
        {
            return (float)(MathUtil.GetAngleInMinusPIToPlusPI((pattern as SpiralDrillPattern).Angle) * PropertyLimitParameters.RadianToDegreeMultiplyFactor / PropertyLimitParameters.DegreeToRadianMultiplyFactor);
        }

        private void SetInnerRotations(DrillPattern pattern, float value)
        {
            (pattern as SpiralDrillPattern).InnerRotations = value;
        }

        private float GetInnerRotations(DrillPattern pattern)
        {
            return (pattern as SpiralDrillPattern).InnerRotations;
        }

        private void SetOuterRotations(DrillPattern pattern, float value)
        {
            (pattern as SpiralDrillPattern).OuterRotations = value;
        }

        private float GetOuterRotations(DrillPattern pattern)
        {
            return (pattern as SpiralDrillPattern).OuterRotations;
        }

        /// <summary>
        /// The view model names ReturnToStart, Outwards and Clockwise differently from the pattern
        /// fields they map to, so bindings use the view model names.
        /// </summary>
        private void SetIsReturnToStart(DrillPattern pattern, bool value)
        {
            (pattern as SpiralDrillPattern).ReturnToStart = value;
        }

        private bool GetIsReturnToStart(DrillPattern pattern)
        {
            return (pattern as SpiralDrillPattern).ReturnToStart;
        }

        private void SetIsMarkingOutwards(DrillPattern pattern, bool value)
        {
            (pattern as SpiralDrillPattern).Outwards = value;
        }

        private bool GetIsMarkingOutwards(DrillPattern pattern)
        {
            return (pattern as SpiralDrillPattern).Outwards;
        }

        private void SetIsClockwise(DrillPattern pattern, bool value)
        {
            (pattern as SpiralDrillPattern).Clockwise = value;
        }

        private bool GetIsClockwise(DrillPattern pattern)
        {
            return (pattern as SpiralDrillPattern).Clockwise;
        }

        #endregion Set Methods

        #endregion Expression Methods
    }
}
