/*
 * Exposes a line hatch pattern's settings for data binding, passing each read and write through to
 * the pattern in the base class's HatchPattern. Most members cast it to HatchPatternLine, while
 * IncrementalAngle needs the HatchPatternLineWithIncrementalAngle that both constructors supply.
 * Each setter updates the pattern, raises HatchDataChanged and then announces its own change, and
 * the lengths BaseX, BaseY, BorderGap and Spacing are kept in the view model's Unit. Bound
 * properties give each field's allowed range, and OnUnitChange converts the four lengths before
 * switching Unit and refreshing the length bounds.
 */
using Ixtador.Framework.Hatch;
using ScanMaster.Scan3D.Util;
using System;
using System.Linq.Expressions;
using ThreeDCore;

namespace ScanMaster.Scan3D.ViewModel.Engraving
{
    public class HatchPatternLineVM : HatchPatternVM
    {
        #region Property

        public float Angle
        {
            get
            {
                // With a HatchPattern that is not a HatchPatternLine, the as cast gives null and
                // this access throws NullReferenceException.
                return (HatchPattern as HatchPatternLine).Angle;
            }
            set
            {
                (HatchPattern as HatchPatternLine).Angle = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => Angle);
            }
        }

        public float IncrementalAngle
        {
            get
            {
                // Unlike the other properties, this one needs HatchPattern to be a
                // HatchPatternLineWithIncrementalAngle; any other type gives null from the as cast
                // and the access throws.
                return (HatchPattern as HatchPatternLineWithIncrementalAngle).IncrementalAngle;
            }
            set
            {
                (HatchPattern as HatchPatternLineWithIncrementalAngle).IncrementalAngle = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => Angle); // not IncrementalAngle because need update the uncontrollable textbox bind to Angle (because I implement Angle in this ViewModel, meanwhile I not yet implement IncrementalAngle).
            }
        }

        public float BaseX
        {
            get
            {
                return (HatchPattern as HatchPatternLine).BaseX;
            }
            set
            {
                (HatchPattern as HatchPatternLine).BaseX = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => BaseX);
            }
        }

        public float BaseY
        {
            get
            {
                return (HatchPattern as HatchPatternLine).BaseY;
            }
            set
            {
                (HatchPattern as HatchPatternLine).BaseY = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => BaseY);
            }
        }

        public float BorderGap
        {
            get
            {
                return (HatchPattern as HatchPatternLine).BorderGap;
            }
            set
            {
                (HatchPattern as HatchPatternLine).BorderGap = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => BorderGap);
                // IsOffset is computed from BorderGap and has no setter of its own, so its change
                // has to be announced here for bindings to refresh.
                RaisePropertyChanged(() => IsOffset);
            }
        }

        public bool IsOffset
        {
            get
            {
                // The comparison is exact, so any nonzero gap counts as offset, even 0.0001 or a
                // negative value.
                return BorderGap != 0;
            }
        }

        public HatchLineBorderGapDirection BorderGapDirection
        {
            get
            {
                return (HatchPattern as HatchPatternLine).BorderGapDirection;
            }
            set
            {
                (HatchPattern as HatchPatternLine).BorderGapDirection = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => BorderGapDirection);
            }
        }

        public HatchCornerStyle CornerStyle
        {
            get
            {
                return (HatchPattern as HatchPatternLine).CornerStyle;
            }
            set
            {
                (HatchPattern as HatchPatternLine).CornerStyle = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => CornerStyle);
            }
        }

        public HatchLineStyle LineStyle
        {
            get
            {
                return (HatchPattern as HatchPatternLine).LineStyle;
            }
            set
            {
                (HatchPattern as HatchPatternLine).LineStyle = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => LineStyle);
            }
        }

        public HatchOffsetAlgorithm OffsetAlgorithm
        {
            get
            {
                return (HatchPattern as HatchPatternLine).OffsetAlgorithm;
            }
            set
            {
                (HatchPattern as HatchPatternLine).OffsetAlgorithm = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => OffsetAlgorithm);
            }
        }

        public float Spacing
        {
            get
            {
                return (HatchPattern as HatchPatternLine).Spacing;
            }
            set
            {
                (HatchPattern as HatchPatternLine).Spacing = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => Spacing);
            }
        }

        public bool WithOffset
        {
            get
            {
                // A flag stored on the pattern, separate from IsOffset, which only reflects
                // BorderGap.
                return (HatchPattern as HatchPatternLine).WithOffset;
            }
            set
            {
                (HatchPattern as HatchPatternLine).WithOffset = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => WithOffset);
            }
        }

        public float MinimumAngle
        {
            get
            {
                // Angle bounds are constants and, unlike the length bounds, are neither converted
                // nor refreshed by OnUnitChange.
                return -360f;
            }
        }

        public float MaximumAngle
        {
            get
            {
                return 360f;
            }
        }

        public float MinimumBaseXY
        {
            get
            {
                // Length bounds are fixed in millimetres and converted into the current Unit on
                // each read; BaseX and BaseY share one range that runs equally far below and above
                // zero.
                return UnitHelper3D.Convert(Unit.Millimeter, Unit, -1024.001f);
            }
        }

        public float MaximumBaseXY
        {
            get
            {
                return UnitHelper3D.Convert(Unit.Millimeter, Unit, 1024.001f);
            }
        }

        public float MinimumBorderGap
        {
            get
            {
                // Zero is the same in every unit, so this bound skips conversion.
                return 0f;
            }
        }

        public float MaximumBorderGap
        {
            get
            {
                return UnitHelper3D.Convert(Unit.Millimeter, Unit, 1024.001f);
            }
        }

        public float MinimumSpacing
        {
            get
            {
                return UnitHelper3D.Convert(Unit.Millimeter, Unit, 0.00012192f);
            }
        }

        public float MaximumSpacing
        {
            get
            {
                return UnitHelper3D.Convert(Unit.Millimeter, Unit, 1024.001f);
            }
        }

        #endregion

        #region Special Members

        public HatchPatternLineVM(Unit newUnit) : base()
        {
            Style = Ixtador.Framework.Hatch.HatchingStyle.Line;
            HatchPattern = new HatchPatternLineWithIncrementalAngle();
            Unit = newUnit;
            // HatchPattern and Unit must be set first: the Spacing setter casts HatchPattern and
            // the default is picked by Unit, 0.01 in or 0.254 mm, which are the same length.
            Spacing = Unit == Unit.Inch ? 0.01f : 0.254f;
        }

        public HatchPatternLineVM(HatchPatternLineWithIncrementalAngle hatchPatternLineWithIncrementalAngle, Unit newUnit) : base()
        {
            Style = Ixtador.Framework.Hatch.HatchingStyle.Line;
            HatchPattern = hatchPatternLineWithIncrementalAngle;
            // Values in the passed pattern are used as they are, with no conversion into newUnit.
            Unit = newUnit;
        }

        #endregion

        #region Function

        public override void OnUnitChange(Unit newUnit)
        {
            if (Unit != newUnit)
            {
                // Each length is converted while Unit still holds the old unit; each assignment
                // also raises HatchDataChanged, so one unit change raises it four times.
                BaseX = UnitHelper3D.Convert(Unit, newUnit, BaseX);
                BaseY = UnitHelper3D.Convert(Unit, newUnit, BaseY);
                BorderGap = UnitHelper3D.Convert(Unit, newUnit, BorderGap);
                Spacing = UnitHelper3D.Convert(Unit, newUnit, Spacing);
                // Unit is switched only after all four conversions, and Angle needs none; the
                // bound notifications come after so their getters already read the new Unit.
                Unit = newUnit;
                RaisePropertyChanged(() => MinimumBorderGap);
                RaisePropertyChanged(() => MaximumBorderGap);
                RaisePropertyChanged(() => MinimumBaseXY);
                RaisePropertyChanged(() => MaximumBaseXY);
                RaisePropertyChanged(() => MinimumSpacing);
                RaisePropertyChanged(() => MaximumSpacing);
            }
        }

        #endregion
    }
}
