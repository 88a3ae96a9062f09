/*
 * Exposes an offset hatch pattern's settings for data binding, reading and writing them through to
 * the HatchPatternOffset held in the base class's HatchPattern. Each setter updates the pattern,
 * raises HatchDataChanged and then announces its own change. OffsetGap and its bounds are in the
 * view model's Unit, and OnUnitChange converts the gap before switching Unit and refreshing the
 * bounds.
 */
using Ixtador.Framework.Hatch;
using ScanMaster.Scan3D.Util;
using System;
using System.Linq.Expressions;
using ThreeDCore;

namespace ScanMaster.Scan3D.ViewModel.Engraving
{
    public class HatchPatternOffsetVM : HatchPatternVM
    {
        #region Property

        public HatchCornerStyle CornerStyle
        {
            get
            {
                // HatchPattern must be a HatchPatternOffset; otherwise the as cast gives null and
                // this access throws NullReferenceException.
                return (HatchPattern as HatchPatternOffset).CornerStyle;
            }
            set
            {
                (HatchPattern as HatchPatternOffset).CornerStyle = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => CornerStyle);
            }
        }

        public HatchOffsetAlgorithm OffsetAlgorithm
        {
            get
            {
                return (HatchPattern as HatchPatternOffset).OffsetAlgorithm;
            }
            set
            {
                (HatchPattern as HatchPatternOffset).OffsetAlgorithm = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => OffsetAlgorithm);
            }
        }

        public float OffsetGap
        {
            get
            {
                return (HatchPattern as HatchPatternOffset).OffsetGap;
            }
            set
            {
                (HatchPattern as HatchPatternOffset).OffsetGap = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => OffsetGap);
            }
        }

        public HatchOffsetStyle OffsetStyle
        {
            get
            {
                return (HatchPattern as HatchPatternOffset).OffsetStyle;
            }
            set
            {
                (HatchPattern as HatchPatternOffset).OffsetStyle = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => OffsetStyle);
            }
        }

        public float MinimumOffsetGap
        {
            get
            {
                // The bound is fixed in millimetres and converted into the current Unit on every
                // read, so it needs no storage, only the notifications OnUnitChange raises.
                return UnitHelper3D.Convert(Unit.Millimeter, Unit, 0.00012192f);
            }
        }

        public float MaximumOffsetGap
        {
            get
            {
                return UnitHelper3D.Convert(Unit.Millimeter, Unit, 1024.001f);
            }
        }

        #endregion

        #region Special Members

        public HatchPatternOffsetVM(Unit newUnit) : base()
        {
            Style = HatchingStyle.Offset;
            HatchPattern = new HatchPatternOffset();
            Unit = newUnit;
            // Set after HatchPattern, which the setter casts, and after Unit, which picks the
            // default: 0.01 in or 0.254 mm, the same length.
            OffsetGap = Unit == Unit.Inch ? 0.01f : 0.254f;
        }

        public HatchPatternOffsetVM(HatchPatternOffset hatchPatternOffset, Unit newUnit) : base()
        {
            Style = HatchingStyle.Offset;
            HatchPattern = hatchPatternOffset;
            Unit = newUnit;
        }

        #endregion

        #region Function

        public override void OnUnitChange(Unit newUnit)
        {
            if (Unit != newUnit)
            {
                // Converting before Unit changes is required; in the other order the conversion
                // would run from newUnit to newUnit and leave the number as it was.
                OffsetGap = UnitHelper3D.Convert(Unit, newUnit, OffsetGap);
                Unit = newUnit;
                RaisePropertyChanged(() => MinimumOffsetGap);
                RaisePropertyChanged(() => MaximumOffsetGap);
            }
        }

        #endregion
    }
}
