/*
 * Edits the geometry of selected elliptical arcs from a property page, exposing center, major and
 * minor length, ratio, axis angle, start angle, sweep and direction as nullable values. Each
 * property hands a per-shape lambda to base helpers (GetFloatPropertyValue, SetFloatPropertyValue,
 * SetBoolPropertyValue), and a successful write is recorded with SetToStore before dependent
 * properties are raised. The page shows angles in degrees as directions of points on the ellipse,
 * while the arc's StartAngle and SweepAngle are handled as radian parameters;
 * GetEllipticalParameter maps a parameter to a direction and GetXChangeForGivenY maps back. Size,
 * start and direction edits convert to directions before the change and back after it, with
 * ComputeAngularDifference wrapping the span into one turn, so the shown start and sweep are kept.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    [DataTemplateView(typeof(EllipticalArcPropertyPage))]
    class EllipticalArcPropertyPageVM : TwoDShapePropertyPageVM
    {
        #region Constructor
        /// <summary>
        /// Passes the selection and the page service straight to the base class; no fields are
        /// declared here, so every value below is read from or written to the selected shapes.
        /// </summary>
        public EllipticalArcPropertyPageVM(
            ObservableCollection<Shape2DViewModel> selectedShapes,
            IShape2DPropertyPageService shape2DPropertyPageService)
            :
        base(
            selectedShapes,
            shape2DPropertyPageService)
        {
        }
        #endregion
        
        #region Public Methods

        #region Position
        /// <summary>
        /// Center coordinates go to and from CenterPoint with no unit change; a null value is
        /// ignored and leaves the shapes untouched.
        /// </summary>
        public float? CenterX
        {
            get
            {
                return GetFloatPropertyValue(g => GetCenterX(g));
            }

            set
            {
                // A value rejected by ValidateLocationProperty, or a write for which
                // SetFloatPropertyValue returns false, is neither stored nor passed on to
                // UpdateReferencePositionUI.
                if (value != null && ValidateLocationProperty((float)value))
                {
                    if (SetFloatPropertyValue(
                        (g, d) => SetCenterX(g, d),
                        (float)value,
                        retainProfile: true))
                    { 
                        // SetToStore runs only after the shapes took the value, and
                        // UpdateReferencePositionUI follows because the center has moved.
                        SetToStore(() => CenterX, value);
                        UpdateReferencePositionUI();
                    }
                }
            }
        }

        public float? CenterY
        {
            get
            {
                return GetFloatPropertyValue(g => GetCenterY(g));
            }

            set
            {
                if (value != null)
                {
                    if (ValidateLocationProperty((float)value))
                    {
                        if (SetFloatPropertyValue(
                            (g, d) => SetCenterY(g, d),
                            (float)value,
                            retainProfile: true))
                        {
                            SetToStore(() => CenterY, value);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        public float? CenterZ
        {
            get
            {
                return GetFloatPropertyValue(g => GetCenterZ(g));
            }

            set
            {
                if (value != null)
                {
                    if (ValidateLocationProperty((float)value))
                    {
                        if (SetFloatPropertyValue(
                            (g, d) => SetCenterZ(g, d),
                            (float)value,
                            retainProfile: true))
                        {
                            SetToStore(() => CenterZ, value);
                        }
                    }
                }
            }
        }
        #endregion

        #region Size
        /// <summary>
        /// SetMajorLength keeps the minor length fixed by rescaling RatioMinorMajor, and keeps the
        /// shown start and sweep as well.
        /// </summary>
        public float? MajorLength
        {
            get
            {
                return GetFloatPropertyValue(g => GetMajorLength(g));
            }

            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        if (SetFloatPropertyValue(
                            (g, d) => SetMajorLength(g, d),
                            (float)value,
                            retainProfile: true))
                        {
                            SetToStore(() => MajorLength, value);
                            // MinorLength is raised again; its getter multiplies the rewritten
                            // ratio by the new major length, which equals the old minor length up
                            // to float rounding.
                            RaisePropertyChanged(() => MinorLength);
                            UpdateReferencePositionUI();
                        }
                    }
                }      
            }
        }

        /// <summary>
        /// Takes an absolute minor length; SetMinorLength turns it into a ratio against the current
        /// major length, e.g. 4 on a major length of 10 stores 0.4.
        /// </summary>
        public float? MinorLength
        {
            get
            {
                return GetFloatPropertyValue(g => GetMinorLength(g));
            }

            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        if (SetFloatPropertyValue(
                            (g, d) => SetMinorLength(g, d),
                            (float)value,
                            retainProfile: true))
                        {
                            // The entered minor length is stored under the MinorLength key.
                            SetToStore(() => MinorLength, value);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The getter returns the raw ratio, while the setter goes through SetMinorLength: 0.3 on a
        /// major length of 10 becomes a minor length of 3, which divides back to a ratio of 0.3.
        /// </summary>
        public float? RatioMinorMajor
        {
            get
            {
                return GetFloatPropertyValue(g => GetRatioMinorMajor(g));
            }

            set
            {
                if (value != null)
                {
                    // The ratio path reuses SetMinorLength, so the entered ratio is first scaled by
                    // the major length, and no range validation is applied.
                    if (SetFloatPropertyValue(
                        (g, d) => SetMinorLength(g, d * GetMajorLength(g)),
                        (float)value,
                        retainProfile: true))
                    {
                        // The ratio is stored under its own key even though the arc was changed
                        // through the minor-length path.
                        SetToStore(() => RatioMinorMajor, value);
                        UpdateReferencePositionUI();
                    }
                }
            }
        }
        #endregion

        #region Orientation

        /// <summary>
        /// Entered in degrees and stored in radians by SetAxisAngle; only the axis rotates, so no
        /// start or sweep conversion is involved.
        /// </summary>
        public float? AxisAngle
        {
            get
            {
                return GetFloatPropertyValue(g => GetAxisAngle(g));
            }

            set
            {
                if (value != null)
                {
                    if (ValidateAngleProperty((float)value))
                    {
                        if (SetFloatPropertyValue(
                            (g, d) => SetAxisAngle(g, d),
                            (float)value,
                            retainProfile: true))
                        {
                            SetToStore(() => AxisAngle, value);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The shown value is the direction of the start point, not the stored StartAngle;
        /// GetStartAngle and SetStartAngle convert through the two ellipse mappings, and
        /// SetStartAngle keeps the shown sweep.
        /// </summary>
        public float? StartAngle
        {
            get
            {
                return GetFloatPropertyValue(g => GetStartAngle(g));
            }

            set
            {
                if (value != null)
                {
                    if (ValidateAngleProperty((float)value))
                    {
                        if (SetFloatPropertyValue(
                            (g, d) => SetStartAngle(g, d),
                            (float)value,
                            retainProfile: true))
                        {
                            SetToStore(() => StartAngle, value);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Limits in degrees for the entered sweep; AreValidAbsoluteSweepAngle accepts the range
        /// (0, 360], and SetSweepAngle turns the maximum into a full ellipse.
        /// </summary>
        public static float AbsoluteSweepAngleMaximumValue
        {
            get
            {
                return 360;
            }
        }
        public static float AbsoluteSweepAngleMinimumValue
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// The shown sweep is never negative, because GetAbsoluteSweepAngle takes its absolute
        /// value; the direction is edited separately through IsClockwise.
        /// </summary>
        public float? AbsoluteSweepAngle
        {
            get
            {
                return GetFloatPropertyValue(g => GetAbsoluteSweepAngle(g));
            }

            set
            {
                if (value != null)
                {
                    if (AreValidAbsoluteSweepAngle((float)value))
                    {
                        if (SetFloatPropertyValue(
                            (g, d) => SetSweepAngle(g, d),
                            (float)value,
                            retainProfile: true))
                        {
                            SetToStore(() => AbsoluteSweepAngle, value);
                            // IsClockwise is raised because it is read back from the arc whose
                            // SweepAngle SetSweepAngle has just rewritten.
                            RaisePropertyChanged(() => IsClockwise);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The setter writes only when the new value differs from what the getter returns, so
        /// choosing the current direction again does no geometry work and adds nothing to the
        /// store.
        /// </summary>
        public Nullable<bool> IsClockwise
        {
            get
            {
                return GetBoolPropertyValue(g => GetIsClockwise(g));
            }

            set
            {
                var currValue = IsClockwise;
                var setValue = value;
                // If the getter returns null, any non-null value differs from it and is applied.
                if (currValue != setValue)
                {
                    if (SetBoolPropertyValue(
                            (g, d) => SetIsClockwise(g, d),
                            value,
                            retainProfile: true))
                    { 
                        SetToStore(() => IsClockwise, value);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Private Utilities

        #region Check Validity of Inputs
        /// <summary>
        /// Accepts only 0 &lt; angle &lt;= 360 degrees: 0 and negative values fail the first test,
        /// 360 passes and 360.5 fails.
        /// </summary>
        private static bool AreValidAbsoluteSweepAngle(float angle)
        {
            if (angle > AbsoluteSweepAngleMinimumValue)
            {
                return (angle <= AbsoluteSweepAngleMaximumValue) == true;
            }

            return false;
        }
        #endregion

        #region Ellipse Parameter Calculator
        // https://math.stackexchange.com/questions/91132/how-to-get-the-limits-of-rotated-ellipse/768420#768420

        private float GetEllipticalParameter(float ratioMinorMajor, float startAngle)
        {
            // Maps t to atan2(D·sin t, cos t), the direction from the center of the point (cos t,
            // D·sin t) on an ellipse with minor-to-major ratio D; both square-root denominators
            // reduce to cos²t + D²·sin²t, so dividing by them leaves the angle unchanged. Example:
            // D = 0.5, t = π/4 gives both denominators 0.625 and a result of atan(0.5) ≈ 0.4636,
            // within (-π, π]. If a denominator is not positive, such as D = 0 at t = π/2, the
            // input is returned unchanged.
            var t = startAngle;
            double D = ratioMinorMajor;
            double theta = startAngle;
            double sinTheta = Math.Sin(theta);
            double cosTheta = Math.Cos(theta);
            double deno1 = 1 + (D * D - 1) * sinTheta * sinTheta;
            double deno2 = D * D + (1 - D * D) * cosTheta * cosTheta;
            if (deno1 > 0 && deno2 > 0)
            {
                var ep1 = D * sinTheta / Math.Sqrt(deno1);
                var ep2 = cosTheta / Math.Sqrt(deno2);
                t = (float)Math.Atan2(ep1, ep2);
            }         
            return t;
        }

        /// <summary>
        /// Reverses GetEllipticalParameter: a direction φ becomes atan2(sin φ, D·cos φ), the t
        /// whose point (cos t, D·sin t) lies in that direction; both denominators equal sin²φ +
        /// D²·cos²φ. Example: D = 0.5, φ ≈ 0.4636 gives both denominators 0.4, ep1 = ep2 ≈ 0.7071
        /// and t = π/4. A non-positive denominator, such as D = 0 at φ = 0, returns φ unchanged.
        /// </summary>
        private float GetXChangeForGivenY(float ratioMinorMajor, float startAngle)
        {
            var t = startAngle;
            double D = ratioMinorMajor;
            double theta = startAngle;
            double sinTheta = Math.Sin(theta);
            double cosTheta = Math.Cos(theta);
            double deno1 = D * D - (D * D - 1) * sinTheta * sinTheta;
            double deno2 = 1 - (1 - D * D) * cosTheta * cosTheta;
            if (deno1 > 0)
            {
                if (deno2 > 0)
                {
                    var ep1 = sinTheta / Math.Sqrt(deno1);
                    var ep2 = D * cosTheta / Math.Sqrt(deno2);
                    t = (float)Math.Atan2(ep1, ep2);
                }
            }
            return t;
        }
        #endregion

        #region Angular Difference
        /// <summary>
        /// Returns input minus target after shifting input by whole turns; the target is first
        /// passed through MathUtil.GetAngleInZeroTo2PI. Anticlockwise results lie in [0, 2π),
        /// clockwise ones in (-2π, 0]: input 1 and target 3 give 1 + 2π - 3 ≈ 4.283 anticlockwise
        /// and -2 clockwise, and equal angles give 0 either way.
        /// </summary>
        private static float ComputeAngularDifference(float input, float target, bool isTargetClockwise)
        {
            var angleTarget = MathUtil.GetAngleInZeroTo2PI(target);
            double angleInput = input;

            // The first loop brings input to or below the target and the second lifts it to the
            // first value at or above it; swapping the two loops would yield the clockwise range
            // instead.
            if (isTargetClockwise == false) // anticlockwise
            {
                while (angleInput > angleTarget)
                {
                    angleInput = angleInput - 2 * Math.PI;
                }

                while (angleInput < angleTarget)
                {
                    angleInput = angleInput + 2 * Math.PI;
                }
            }
            else
            {
                while (angleInput < angleTarget)
                {
                    angleInput = angleInput + 2 * Math.PI;
                }
                while (angleInput > angleTarget)
                {
                    angleInput = angleInput - 2 * Math.PI;
                }
            }

            return (float)(angleInput - angleTarget);
        }
        #endregion

        #region Change Inidividual Fundamental Parameters without worrying about other properties 
        /// <summary>
        /// Recomputes SweepAngle for a requested direction without touching StartAngle, ratio or
        /// lengths: the span is the plain difference of the end and start directions, negated when
        /// isClockwise differs from the arc's current direction, added to the start direction and
        /// mapped back to a parameter.
        /// </summary>
        private void SetSweepAngleWithoutChangeInOtherProperties(IxtadorEllipticalArc arc, bool isClockwise)
        {
            //Calculate Absolute End Angle of the shape
            var absEndAngle = arc.SweepAngle + arc.StartAngle;
            var absEndEllipticalParameter = GetEllipticalParameter(arc.RatioMinorMajor, (float)absEndAngle);
            var absStartAngle = arc.StartAngle;
            var absStartEllipticalParameter = GetEllipticalParameter(arc.RatioMinorMajor, (float)absStartAngle);

            // Change in parameters of ellipse from End Angle to Start Angle locus 
            var deltaParamEllipse = absEndEllipticalParameter - absStartEllipticalParameter;

            // We are calculating the ellipse parameter at <newEnd> angle.
            // If discrepancy exists if current flag isClockwise is inconsistent with flag isTargetClockwise
            var isParamEllipseEndAngleClockwise = IsEllipticalArcClockwise(arc);
            float newParamEllipseEndAngle;
            if (isClockwise == isParamEllipseEndAngleClockwise)
            {
                newParamEllipseEndAngle = deltaParamEllipse;
            }
            else
            {
                newParamEllipseEndAngle = -deltaParamEllipse;
            }

            var cursorRelative = GetXChangeForGivenY(arc.RatioMinorMajor, newParamEllipseEndAngle + absStartEllipticalParameter);
            // The final wrap uses the requested direction, so SweepAngle comes out in (-2π, 0] for
            // clockwise and [0, 2π) otherwise.
            arc.SweepAngle = ComputeAngularDifference(cursorRelative, arc.StartAngle, isClockwise);
        }

        /// <summary>
        /// Measures the span an arc would show if it began at newStart with the current SweepAngle,
        /// lays that span from the direction of the current StartAngle, and rewrites only
        /// SweepAngle; StartAngle is not assigned here.
        /// </summary>
        private void SetStartAngleWithoutChangeInOtherProperties(IxtadorEllipticalArc arc, float newStart)
        {
            //Calculate Absolute End Angle of the shape
            var absEndAngle = arc.SweepAngle + newStart;
            var absEndEllipticalParameter = GetEllipticalParameter(arc.RatioMinorMajor, (float)absEndAngle);
            var absStartEllipticalParameter =GetEllipticalParameter(arc.RatioMinorMajor,(float)newStart);

            // Change in parameters of ellipse from End Angle to Start Angle locus 
            var deltaParamEllipse = ComputeAngularDifference(absEndEllipticalParameter, absStartEllipticalParameter, IsEllipticalArcClockwise(arc));

            // The span is laid from the stored start, not from newStart, so the end is placed
            // relative to where the arc currently begins.
            var absStartAngleEllipticalParameter = GetEllipticalParameter(arc.RatioMinorMajor, (float)arc.StartAngle);

            var absCursorEllipticalParameter = deltaParamEllipse + absStartAngleEllipticalParameter;
        
            var cursorRelative = GetXChangeForGivenY(arc.RatioMinorMajor, absCursorEllipticalParameter);

            arc.SweepAngle = ComputeAngularDifference(
                cursorRelative,
                arc.StartAngle,
                IsEllipticalArcClockwise(arc));
        }

        #endregion

        #region Change In Whole Set of Individual Fundamental Parameters 
        /// <summary>
        /// Used by SetMajorLength, SetMinorLength, SetStartAngle and SetIsClockwise to carry the
        /// shown sweep across a change: the old ratio, start and sweep give the span between the
        /// old start and end directions, wrapped in the arc's current direction, and that span is
        /// laid from the start direction computed with the new ratio and start. Callers must pass
        /// old values captured before they changed the arc, because by then the arc's fields
        /// already hold the new ones.
        /// </summary>
        private void SetSweepAngleWithoutChangeInOtherProperty(
            IxtadorEllipticalArc arc,
            float oldMajorLength, float oldRatioMinorMajor, float oldStartAngle, float oldSweepAngle,
            float newMajorLength, float newRatioMinorMajor, float newStartAngle, float newSweepAngle,
            bool isTargetClockwise)
        {
            var isCurrentClockwise = IsEllipticalArcClockwise(arc);
            var absEndAngle = oldSweepAngle + oldStartAngle;
            var absEndEllipticalParameter = GetEllipticalParameter(oldRatioMinorMajor, absEndAngle);
            var absStartEllipticalParameter = GetEllipticalParameter(oldRatioMinorMajor, oldStartAngle);

            // Change in parameters of ellipse from End Angle to Start Angle locus 
            var deltaParamEllipse = ComputeAngularDifference(absEndEllipticalParameter, absStartEllipticalParameter, isCurrentClockwise);
            var newStartEllipticalParameter = GetEllipticalParameter(newRatioMinorMajor, newStartAngle);

            // We are calculating the ellipse parameter at <newEnd> angle.
            // If discrepancy exists if current flag isClockwise is inconsistent with flag isTargetClockwise
            float newParamEllipseEndAngle;
            // A different target direction negates the span, mirroring the end about the start: a
            // 90° anticlockwise span becomes a 90° clockwise one.
            if (isTargetClockwise == isCurrentClockwise)
            {
                newParamEllipseEndAngle = deltaParamEllipse;
            }
            else
            {
                newParamEllipseEndAngle = -deltaParamEllipse;
            }

            var absCursorEllipticalParameter = newParamEllipseEndAngle + newStartEllipticalParameter;
            var cursorRelative = GetXChangeForGivenY(newRatioMinorMajor, absCursorEllipticalParameter);
            // Wrapping with the target direction measures SweepAngle from the new start parameter,
            // giving [0, 2π) anticlockwise or (-2π, 0] clockwise.
            arc.SweepAngle = ComputeAngularDifference(cursorRelative, newStartAngle, isTargetClockwise);
        }
        
        #endregion

        #region Property Specific Operations
        /// <summary>
        /// Every accessor here casts with as, so each shape reaching it must be an
        /// IxtadorEllipticalArc; any other shape gives null and a NullReferenceException on the
        /// member access.
        /// </summary>
        private void SetCenterX(IxtadorShape g, float d)
        {
            (g as IxtadorEllipticalArc).CenterPoint.X = d;
        }

        private float GetCenterX(IxtadorShape g)
        {
            return (g as IxtadorEllipticalArc).CenterPoint.X;
        }

        private void SetCenterY(IxtadorShape g, float d)
        {
            (g as IxtadorEllipticalArc).CenterPoint.Y = d;
        }

        private float GetCenterY(IxtadorShape g)
        {
            return (g as IxtadorEllipticalArc).CenterPoint.Y;
        }

        private void SetCenterZ(IxtadorShape g, float d)
        {
            (g as IxtadorEllipticalArc).CenterPoint.Z = d;
        }

        private float GetCenterZ(IxtadorShape g)
        {
            return (g as IxtadorEllipticalArc).CenterPoint.Z;
        }

        private void SetMajorLength(IxtadorShape g, float d)
        {
            var arc = (g as IxtadorEllipticalArc);
            // Captured before any field changes: major length, ratio, start parameter, minor
            // length (ratio times major) and the shown start direction.
            var oldVals = (arc.MajorLength, arc.RatioMinorMajor, arc.StartAngle, arc.RatioMinorMajor * arc.MajorLength, GetEllipticalParameter(arc.RatioMinorMajor, arc.StartAngle));

            arc.MajorLength = d;

            // Keeps the minor length fixed: major 10 with ratio 0.5 has a minor length of 5, and a
            // new major of 20 gives a ratio of 5 / 20 = 0.25.
            arc.RatioMinorMajor = oldVals.Item4 / arc.MajorLength;
            // The start parameter is recomputed from the saved start direction under the new
            // ratio, so the start point keeps its direction from the center.
            arc.StartAngle = GetXChangeForGivenY(arc.RatioMinorMajor, oldVals.Item5);
            var isClockwise = IsEllipticalArcClockwise(arc);
            // arc.SweepAngle is still unchanged here, so it serves as the old sweep whose span is
            // carried over, and the arc's own direction is kept.
            SetSweepAngleWithoutChangeInOtherProperty(
                arc, oldVals.Item1, oldVals.Item2, oldVals.Item3, arc.SweepAngle,
                arc.MajorLength, arc.RatioMinorMajor, arc.StartAngle, arc.SweepAngle,
                isClockwise);

            RaisePropertyChanged(() => MinorLength);
            RaisePropertyChanged(() => StartAngle);
            RaisePropertyChanged(() => AbsoluteSweepAngle);
        }

        private float GetMajorLength(IxtadorShape g)
        {
            return (g as IxtadorEllipticalArc).MajorLength;
        }

        private void SetMinorLength(IxtadorShape g, float d)
        {
            var arc = (g as IxtadorEllipticalArc);
            // Saves the ratio, the start parameter and the shown start direction before the ratio
            // is replaced.
            var oldVals = (arc.RatioMinorMajor, arc.StartAngle, GetEllipticalParameter(arc.RatioMinorMajor, arc.StartAngle));

            arc.RatioMinorMajor = d / arc.MajorLength;
            arc.StartAngle = GetXChangeForGivenY(arc.RatioMinorMajor, oldVals.Item3);

            var isClockwise = IsEllipticalArcClockwise(arc);

            // The major length passes as both old and new because it does not change; only the
            // ratio and the start parameter differ.
            SetSweepAngleWithoutChangeInOtherProperty(
                arc, arc.MajorLength, oldVals.Item1, oldVals.Item2, arc.SweepAngle,
                arc.MajorLength, arc.RatioMinorMajor, arc.StartAngle, arc.SweepAngle,
                isClockwise);

            RaisePropertyChanged(() => StartAngle);
            RaisePropertyChanged(() => AbsoluteSweepAngle);
        }

        private float GetMinorLength(IxtadorShape g)
        {
            var arc = (g as IxtadorEllipticalArc);
            // The minor length is not stored on the arc; it is derived as ratio times major
            // length.
            return arc.RatioMinorMajor * arc.MajorLength;
        }

        /// <summary>
        /// Degrees to radians, e.g. 90 becomes π/2 ≈ 1.5708.
        /// </summary>
        private void SetAxisAngle(IxtadorShape g, float d)
        {
            (g as IxtadorEllipticalArc).AxisAngle = (float)(d * Math.PI / 180);
        }
        private float GetRatioMinorMajor(IxtadorShape g)
        {
            return (g as IxtadorEllipticalArc).RatioMinorMajor;
        }

        private float GetAxisAngle (IxtadorShape g)
        {
            // Radians back to degrees, then % 360, which keeps the sign of the dividend: 7 rad ≈
            // 401.07° shows as 41.07°, while -30° stays -30°.
            return (float)(((g as IxtadorEllipticalArc).AxisAngle * 180) / Math.PI) % 360;
        }

        private float GetStartAngle (IxtadorShape g)
        {
            var arc = (g as IxtadorEllipticalArc);
            var oldAngle = arc.StartAngle;
            // The stored parameter is turned into a direction, passed through
            // MathUtil.GetAngleInZeroTo2PI and converted to degrees; with ratio 0.5 a stored start
            // of π/4 shows as about 26.57°.
            return (float)(MathUtil.GetAngleInZeroTo2PI(GetEllipticalParameter( arc.RatioMinorMajor, oldAngle )) * 180 / Math.PI);
        }

        private void SetStartAngle(IxtadorShape g, float d)
        {
            var arc = (g as IxtadorEllipticalArc);
            // The old start parameter is kept so the sweep can be carried over from the span the
            // arc had before.
            var oldAngle = arc.StartAngle;
            var newAngle = (float)(d * Math.PI / 180);
            // The entered direction becomes the parameter stored in StartAngle, the reverse of
            // GetStartAngle: 26.57° with ratio 0.5 stores about π/4.
            arc.StartAngle = GetXChangeForGivenY(arc.RatioMinorMajor, newAngle);
            var isClockwise = IsEllipticalArcClockwise(arc);
            // Only the start changes, so ratio and major length pass as both old and new values
            // and the arc's own direction is kept.
            SetSweepAngleWithoutChangeInOtherProperty(
                arc, arc.MajorLength, arc.RatioMinorMajor, oldAngle, arc.SweepAngle,
                arc.MajorLength, arc.RatioMinorMajor, arc.StartAngle, arc.SweepAngle,
                isClockwise);

            RaisePropertyChanged(() => AbsoluteSweepAngle);
        }

        /// <summary>
        /// Shown sweep in degrees: the end parameter (start plus sweep) and the start parameter are
        /// turned into directions, their difference is wrapped in the arc's direction, and the
        /// absolute value is taken.
        /// </summary>
        private float GetAbsoluteSweepAngle(IxtadorShape g)
        {
            var arc = (g as IxtadorEllipticalArc);

            var absEndAngle = arc.SweepAngle + arc.StartAngle;
            var absEndEllipticalParameter = GetEllipticalParameter(arc.RatioMinorMajor, (float)absEndAngle);
            var absStartAngle = arc.StartAngle;
            var absStartEllipticalParameter = GetEllipticalParameter(arc.RatioMinorMajor, (float)absStartAngle);
            var isClockwise = IsEllipticalArcClockwise(arc);

            return Math.Abs((float)(ComputeAngularDifference(absEndEllipticalParameter, absStartEllipticalParameter, isClockwise) * 180 / Math.PI));
        }

        private void SetSweepAngle(IxtadorShape g, float d)
        {
            var arc = (g as IxtadorEllipticalArc);
            
            // The sign of d is dropped; the direction comes only from the arc, adding the span to
            // the start direction anticlockwise and subtracting it clockwise.
            var newSweepAngle = (float)Math.Abs(d * Math.PI / 180);

            var isClockwise = IsEllipticalArcClockwise(arc);

            float newAngle;
            if (!isClockwise)
            {
                newAngle = newSweepAngle;
            }
            else
            {
                newAngle = -newSweepAngle;
            }

            var arcEllipParameterAtStartAngle = GetEllipticalParameter(
                arc.RatioMinorMajor, arc.StartAngle);

            var absEndEllipParameter = newAngle + arcEllipParameterAtStartAngle;

            // The end direction is mapped back to a parameter, and SweepAngle becomes its wrapped
            // distance from the stored start parameter.
            var cursorRelative = GetXChangeForGivenY(arc.RatioMinorMajor, absEndEllipParameter);
            arc.SweepAngle = ComputeAngularDifference(cursorRelative, arc.StartAngle, isClockwise);
            // An entered 360° puts the end direction a full turn past the start, which wraps to a
            // sweep near 0 or near a full turn depending on rounding, so it is replaced by an
            // explicit ±2π full ellipse signed by the current direction.
            if (Math.Abs(d) >= AbsoluteSweepAngleMaximumValue)
            {
                arc.SweepAngle = (float)(isClockwise ? -2 * Math.PI : 2 * Math.PI);
            }
        }

        /// <summary>
        /// Old and new geometry are passed identically, so only the direction can change: the same
        /// direction rebuilds the current sweep, and the opposite one mirrors the end about the
        /// start.
        /// </summary>
        private void SetIsClockwise(IxtadorShape g, bool d)
        {
            var arc = (g as IxtadorEllipticalArc);
            SetSweepAngleWithoutChangeInOtherProperty(
                arc,
                arc.MajorLength, arc.RatioMinorMajor, arc.StartAngle, arc.SweepAngle,
                arc.MajorLength, arc.RatioMinorMajor, arc.StartAngle, arc.SweepAngle,
                d);

            // AbsoluteSweepAngle is raised because SweepAngle has been rewritten.
            RaisePropertyChanged(() => AbsoluteSweepAngle);
        }

        private bool GetIsClockwise(IxtadorShape g)
        {
            var arc = (g as IxtadorEllipticalArc);
            return IsEllipticalArcClockwise(arc);
        }
        #endregion

        #endregion

        #region Overrides
        /// <summary>
        /// Raises only CenterX, CenterY and CenterZ, so bound center fields call their getters
        /// again; sizes and angles are not refreshed by this override.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            RaisePropertyChanged(() => CenterX);
            RaisePropertyChanged(() => CenterY);
            RaisePropertyChanged(() => CenterZ);
        }

        #endregion
    }
}
