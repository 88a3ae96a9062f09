/*
 * Exposes a helix hatch pattern's settings for data binding, reading and writing them through to
 * the HatchPatternHelix held in the base class's HatchPattern. Each setter updates the pattern,
 * raises HatchDataChanged and then announces its own change. The gap and its bounds are in the
 * view model's Unit, and OnUnitChange converts the gap before it switches units.
 */
using Ixtador.Framework.Hatch;
using ScanMaster.Scan3D.Util;
using System;
using System.Linq.Expressions;
using ThreeDCore;

namespace ScanMaster.Scan3D.ViewModel.Engraving
{
    public class HatchPatternHelixVM : HatchPatternVM
    {
        #region Property

        public HatchCornerStyle CornerStyle
        {
            get
            {
                // HatchPattern must hold a HatchPatternHelix; with any other pattern the as cast
                // gives null and this access throws NullReferenceException.
                return (HatchPattern as HatchPatternHelix).CornerStyle;
            }
            set
            {
                (HatchPattern as HatchPatternHelix).CornerStyle = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => CornerStyle);
            }
        }

        public HatchOffsetAlgorithm OffsetAlgorithm
        {
            get
            {
                return (HatchPattern as HatchPatternHelix).OffsetAlgorithm;
            }
            set
            {
                (HatchPattern as HatchPatternHelix).OffsetAlgorithm = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => OffsetAlgorithm);
            }
        }

        public float HelixGap
        {
            get
            {
                return (HatchPattern as HatchPatternHelix).HelixGap;
            }
            set
            {
                (HatchPattern as HatchPatternHelix).HelixGap = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => HelixGap);
            }
        }

        public HelixStyle HelixStyle
        {
            get
            {
                return (HatchPattern as HatchPatternHelix).HelixStyle;
            }
            set
            {
                (HatchPattern as HatchPatternHelix).HelixStyle = value;
                OnHatchDataChange(this);
                RaisePropertyChanged(() => HelixStyle);
            }
        }

        public float MinimumHelixGap
        {
            get
            {
                // The bound is fixed in millimetres and converted into the current Unit on every
                // read, so it follows unit changes without being stored.
                return UnitHelper3D.Convert(Unit.Millimeter, Unit, 0.00012192f);
            }
        }

        public float MaximumHelixGap
        {
            get
            {
                return UnitHelper3D.Convert(Unit.Millimeter, Unit, 1024.001f);
            }
        }

        #endregion

        #region Special Members

        public HatchPatternHelixVM(Unit newUnit) : base()
        {
            Style = HatchingStyle.Helix;
            this.HatchPattern = new HatchPatternHelix();
            Unit = newUnit;
            // HatchPattern and Unit are set first because this setter casts HatchPattern and the
            // default is picked by Unit; 0.01 in and 0.254 mm are the same length.
            HelixGap = Unit == Unit.Inch ? 0.01f : 0.254f;
        }

        public HatchPatternHelixVM(HatchPatternHelix hatchPatternHelix, Unit newUnit) : base()
        {
            Style = HatchingStyle.Helix;
            this.HatchPattern = hatchPatternHelix;
            Unit = newUnit;
        }

        #endregion

        #region Function

        public override void OnUnitChange(Unit newUnit)
        {
            if (Unit != newUnit)
            {
                // The gap is converted while Unit still holds the old unit; in the other order it
                // would convert from newUnit to newUnit, so 0.254 mm would read as 0.254 in.
                HelixGap = UnitHelper3D.Convert(Unit, newUnit, HelixGap);
                Unit = newUnit;
                RaisePropertyChanged(() => MinimumHelixGap);
                RaisePropertyChanged(() => MaximumHelixGap);
            }
        }

        #endregion
    }
}
