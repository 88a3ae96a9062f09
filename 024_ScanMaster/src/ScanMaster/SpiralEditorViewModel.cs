/*
 * Edits a spiral shape in a canvas dialog by exposing its geometry as bindable properties that
 * read from and write through to the spiral, while also mirroring each accepted value into the
 * property store. Pitch, inner radius and outer radius are checked against each other twice: input
 * controls call the custom validation actions, which only flag the arguments, and the setters
 * re-run the same checks and show an error message box when a value is rejected. One of the
 * Initialize overloads must run before any geometry property is read, because the getters
 * dereference the spiral and the receiver.
 */
using System;
using A;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Forms.Wpf.Controls;
 
namespace ScanMaster
{
    class SpiralEditorViewModel : PropertyStoreViewModelBase, ICanvasDialog
    {
        /// <summary>
        /// Null until Initialize or the Spiral setter assigns it; every geometry getter and
        /// validation check reads through this field.
        /// </summary>
        IxtadorSpiral spiral;
 
        private IActionReceiver receiver;
        /// <summary>
        /// When true, the OuterRadius setter accepts exactly zero without validation or a store
        /// write, and the outer radius input validation accepts any value.
        /// </summary>
        private bool allowZeroOuterRadius;
        private IScanProjectContext mainViewModel;
 
        public SpiralEditorViewModel(IScanProjectContext mainViewModel)
        {
            this.mainViewModel = mainViewModel;
        }
 
        public IxtadorSpiral Spiral
        {
            get { return spiral; }
            set { spiral = value; }
        }
 
        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.SpiralEditing; }
        }
 
        public float? Pitch
        {
            get { return spiral.Pitch; }
            set
            {
                // ValidatePitch writes this only on failure; the text is then prefixed to the MJJ
                // reset message shown to the user.
                string failureString = string.Empty;
                // A null pitch is ignored, so neither the spiral nor the store changes.
                if (value != null)
                {
                    failureString = string.Empty;
                    if (ValidatePitch((float)value.Value, ref failureString))
                    {
                        spiral.Pitch = (float)value.Value;
                        SetToStore(() => Pitch, (float?)value);
                    }
                    else
                    {
                        MessageBoxUtil.ShowError(failureString + MJJ.SpiralEditor_ResetPitchToPreviousValue);
                    }
                }
            }
        }
 
        public float? InnerRadius
        {
            get { return spiral.InnerRadius; }
            set
            {
                string failureString = string.Empty;
                // The candidate inner radius is checked only against the spiral's current outer
                // radius.
                if (ValidateInnerRadius((float)(value.Value), ref failureString))
                {
                    spiral.InnerRadius = (float)value.Value;
                    base.SetToStore(() => InnerRadius, (Nullable<float>)value);
                }
                else
                {
                    MessageBoxUtil.ShowError(failureString + MJJ.SpiralEditor_ResetInnerRadiusToPreviousValue);
                }
            }
        }
 
        public float? OuterRadius
        {
            get
            {
                return spiral.OuterRadius;
            }
            set
            {
                // A null value compares unequal to zero here. With the flag off, zero falls
                // through to validation and is rejected: with pitch 2, 0 / 2 = 0 is not greater
                // than 1, so the increase-pitch message is shown.
                if (value == 0)
                {
                    if (allowZeroOuterRadius)
                    {
                        spiral.OuterRadius = (float)value.Value;
                        // Returning here leaves the property store holding the previous outer
                        // radius.
                        return;
                    }
                }
                string failureString = string.Empty;
                if (ValidateOuterRadius((float)value.Value, ref failureString))
                {
                    spiral.OuterRadius = (float)value.Value;
                    SetToStore(() => OuterRadius, (float?)value);
                }
                else
                {
                    MessageBoxUtil.ShowError(failureString + MJJ.SpiralEditor_ResetOuterRadiusToPreviousValue);
                }
            }
        }
 
        public bool AllowZeroOuterRadiusValue
        {
            set { allowZeroOuterRadius = value; }
            get { return allowZeroOuterRadius; }
        }
 
        public float Angle
        {
            // The spiral keeps radians; the getter runs the angle through
            // MathUtil.GetAngleInMinusPIToPlusPI and then scales it by 360 / 2π, so π/2 reads back
            // as 90.
            get { return (float)(MathUtil.GetAngleInMinusPIToPlusPI(spiral.Angle) * 360f / 2 / Math.PI); }
            set
            {
                // Degrees back to radians before storing on the spiral, so 90 becomes about
                // 1.5708.
                spiral.Angle = (float)(value * 2 * Math.PI / 360);
                base.SetToStore(() => Angle, value);
            }
        }
 
        public float InnerRotations
        {
            get { return spiral.InnerRotations; }
            set
            {
                spiral.InnerRotations = value;
                base.SetToStore(() => InnerRotations, value);
            }
        }
 
        public float OuterRotations
        {
            get { return spiral.OuterRotations; }
            set
            {
                spiral.OuterRotations = value;
                base.SetToStore(() => OuterRotations, value);
            }
        }
 
        public bool Clockwise
        {
            get { return spiral.Clockwise; }
            set
            {
                spiral.Clockwise = value;
                base.SetToStore(() => Clockwise, value);
            }
        }
 
        public bool Outwards
        {
            get { return spiral.Outwards; }
            set
            {
                spiral.Outwards = value;
                base.SetToStore(() => Outwards, value);
            }
        }
 
        public bool ReturnToStart
        {
            get { return spiral.ReturnToStart; }
            set
            {
                spiral.ReturnToStart = value;
                base.SetToStore(() => ReturnToStart, value);
            }
        }
 
        public float MaxRadius
        {
            get { return receiver.Environment.OnscreenValueBoxesMaxValue; }
        }
 
        public float MinPitch
        {
            get
            {
                // Starts in inches and converts to the document's units; with XFactor 1 this is
                // 255 / 1 / 2550 * 0.01 = 0.001 inches.
                float tempPitch = 255f / mainViewModel.ScanProject.ProjectSettings.XFactor / 2550.0f * 0.01f;
                return Unit.ConvertToUnits(Unit.Inches, receiver.Document.Units, tempPitch);
            }
        }
 
        public float MaxPitch
        {
            // Dividing by 0.01 makes the upper pitch bound 100 times the on-screen maximum, so 10
            // gives 1000.
            get { return (float)(receiver.Environment.OnscreenValueBoxesMaxValue / 0.01f); }
        }
 
        /// <summary>
        /// Held only in the property store; nothing on the spiral reflects it.
        /// </summary>
        public bool IsEditing
        {
            get { return base.GetFromStore(() => IsEditing); }
            set { base.SetToStore(() => IsEditing, value); }
        }
 
        /// <summary>
        /// These actions only ever set IsValid to false along with an Error, and never set it back
        /// to true, so a passing value keeps whatever state the arguments already had.
        /// </summary>
        public Action<InputValidationArgs<float>> CustomPitchValidationCommand
        {
            get
            {
                return HandlePitchChanged;
            }
        }
        public Action<InputValidationArgs<float>> CustomOuterRadiusValidationCommand
        {
            get
            {
                return HandleOuterRadiusChanged;
            }
        }
        public Action<InputValidationArgs<float>> CustomInnerRadiusValidationCommand
        {
            get
            {
                return HandleInnerRadiusChanged;
            }
        }
        private void HandlePitchChanged(InputValidationArgs<float> value)
        {
            var pitchValue = value.Value;
            if (pitchValue != null)
            {
                pitchValue = value.Value;
                float actualPitch = (float)pitchValue.Value;
                string failureString = string.Empty;
                bool ret = ValidatePitch(actualPitch, ref failureString);
                if (!ret)
                {
                    value.IsValid = ret;
                    value.Error = failureString;
                }
            }
        }
        private void HandleOuterRadiusChanged(InputValidationArgs<float> value)
        {
            var OuterRadiusValue = value.Value;
            if (OuterRadiusValue != null)
            {
                OuterRadiusValue = value.Value;
                float actualOuterRadius = (float)OuterRadiusValue.Value;
                string failureString = string.Empty;
 
                // With zero allowed, no outer radius is rejected at input time, although the
                // setter still validates nonzero values.
                if (!allowZeroOuterRadius)
                {
                    bool ret = ValidateOuterRadius(actualOuterRadius, ref failureString);
                    if (!ret)
                    {
                        value.IsValid = ret;
                        value.Error = failureString;
                    }
                }
            }
        }
        private void HandleInnerRadiusChanged(InputValidationArgs<float> value)
        {
            var InnerRadiusValue = value.Value;
            if (InnerRadiusValue != null)
            {
                InnerRadiusValue = value.Value;
                float actualInnerRadius = (float)InnerRadiusValue.Value;
                string failureString = string.Empty;
                bool ret = ValidateInnerRadius(actualInnerRadius, ref failureString);
 
                if (!ret)
                {
                    value.IsValid = ret;
                    value.Error = failureString;
                }
            }
        }
        /// <summary>
        /// The pitch check runs first and the inner radius check runs only if it passes, so at most
        /// one failure message comes back.
        /// </summary>
        private bool ValidateOuterRadius(float radius, ref string failureString)
        {
            // radius validation
            bool ret = true;
 
            // The outer radius must be strictly greater than the spiral's current pitch; radius 5
            // with pitch 5 gives a ratio of 1 and fails.
            if (!IsPitchLessThanRadius(radius, spiral.Pitch))
            {
                ret = false;
                failureString = MJJ.SpiralEditor_IncreasePitchValueFirst;
            }
 
            if (ret)
            {
                if (!IsInnerRadiusLessThanOuterRadius(radius, spiral.InnerRadius))
                {
                    (ret) = false;
                    failureString = MJJ.SpiralEditor_OuterRadiusGreaterThanInnerRadius;
                }
            }
 
            return ret;
        }
        private bool ValidateInnerRadius(float radius, ref string failureString)
        {
            bool ret = true;
 
            // Argument order is outer radius first, then the candidate inner radius.
            if (!IsInnerRadiusLessThanOuterRadius(spiral.OuterRadius, radius))
            {
                (ret) = false;
                failureString = MJJ.SpiralEditor_InnerRadiusLessThanOuterRadius;
            }
 
            return ret;
        }
        private bool ValidatePitch(float pitchValue, ref string failureString)
        {
            bool ret = true;
 
            // Pitch is compared only with the current outer radius; the inner radius plays no part
            // in this check.
            if (!IsPitchLessThanRadius(spiral.OuterRadius, pitchValue))
            {
                (ret) = false;
                failureString = MJJ.SpiralEditor_ReduceOuterRadiusFirst;
            }
            return ret;
        }
        /// <summary>
        /// Returns true only when radius / pitch exceeds 1. Float rules give these edge cases: a
        /// zero pitch with a positive radius yields +∞ and passes, 0 / 0 yields NaN and fails, and
        /// a negative pitch with a positive radius yields a negative ratio and fails.
        /// </summary>
        private static bool IsPitchLessThanRadius(float radius, float pitchValue)
        {
            bool ret = false;
            float PITCH_OR_RADIUS_RATIO = 1.0f;
 
            if (radius / pitchValue > PITCH_OR_RADIUS_RATIO) // don't allow equals
            {
                ret = true;
            }
            
            return ret;
        }
        private static bool IsInnerRadiusLessThanOuterRadius(float outerRadius, float innerRadius)
        {
            bool ret = true;
            
            // Equal radii are rejected, so inner 3 with outer 3 fails.
            if (outerRadius <= innerRadius) // don't allow equals
            {
                ret = false;
            }
 
            return ret;
        }
        /// <summary>
        /// When Editing is false, the passed spiral's radii and pitch are taken as inches and
        /// converted in place to the document's units before anything else reads them.
        /// </summary>
        public void Initialize(IxtadorSpiral Spiral, IActionReceiver Receiver, bool Editing)
        {
            this.spiral = Spiral;
            receiver = Receiver;
            IsEditing = Editing;
            if (!Editing)
            {
                Spiral.InnerRadius = (Unit.ConvertToUnits(Unit.Inches, receiver.Document.Units, Spiral.InnerRadius));
                Spiral.OuterRadius = (Unit.ConvertToUnits(Unit.Inches, receiver.Document.Units, Spiral.OuterRadius));
                Spiral.Pitch = (Unit.ConvertToUnits(Unit.Inches, receiver.Document.Units, Spiral.Pitch));
            }
            // Each assignment runs through its setter, so validation and the store write happen
            // here too, and a failing value shows its message box during initialization. Each
            // check reads the spiral's own current values, which are already set.
            Pitch = Spiral.Pitch;
            OuterRadius = Spiral.OuterRadius;
            InnerRadius = Spiral.InnerRadius;
            // Angle, InnerRotations and OuterRotations are not copied into the store here; their
            // getters read the spiral directly.
            ReturnToStart = Spiral.ReturnToStart;
            Clockwise = Spiral.Clockwise;
            Outwards = Spiral.Outwards;
            // Raised after all assignments so bound views pick up values the setters skipped, such
            // as a null pitch or an allowed zero outer radius.
            RaisePropertyChanged(() => Pitch);
            RaisePropertyChanged(() => OuterRadius);
            RaisePropertyChanged(() => InnerRadius);
            RaisePropertyChanged(() => ReturnToStart);
            RaisePropertyChanged(() => Clockwise);
            RaisePropertyChanged(() => Outwards);
        }
        /// <summary>
        /// Converts from inches like the non-editing path of the other overload, yet marks the
        /// dialog as editing; the conversion runs on every call, so calling it twice on the same
        /// spiral converts twice.
        /// </summary>
        public void Initialize(IxtadorSpiral Spiral, IActionReceiver Receiver)
        {
            this.spiral = Spiral;
            receiver = Receiver;
            IsEditing = true;
            Spiral.InnerRadius = (Unit.ConvertToUnits(Unit.Inches, receiver.Document.Units, Spiral.InnerRadius));
            Spiral.OuterRadius = (Unit.ConvertToUnits(Unit.Inches, receiver.Document.Units, Spiral.OuterRadius));
            Spiral.Pitch = (Unit.ConvertToUnits(Unit.Inches, receiver.Document.Units, Spiral.Pitch));
            Pitch = Spiral.Pitch;
            OuterRadius = Spiral.OuterRadius;
            InnerRadius = Spiral.InnerRadius;
            ReturnToStart = Spiral.ReturnToStart;
            Clockwise = Spiral.Clockwise;
            Outwards = Spiral.Outwards;
            RaisePropertyChanged(() => Pitch);
            RaisePropertyChanged(() => OuterRadius);
            RaisePropertyChanged(() => InnerRadius);
            RaisePropertyChanged(() => ReturnToStart);
            RaisePropertyChanged(() => Clockwise);
            RaisePropertyChanged(() => Outwards);
        }
    }
}
