/*
 * Exposes the laser on time and pulse burst mode of point-and-shoot drill patterns as nullable
 * properties, reading and writing them through the base-class float and bool helpers and recording
 * accepted values in the store. Only a burst-mode change raises DrillPatternUpdated, and
 * UpdatePatternVM re-raises LaserOnTime after the base refresh.
 */
using ScanMaster.Data.Drill;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    internal class PointAndShootDrillPatternVM : DrillPatternVM
    {
        public event EventHandler<EventArgs> DrillPatternUpdated;

        public float? LaserOnTime
        {
            get
            {
                return GetFloatPropertyValue((DrillPattern pattern) => (pattern as PointAndShootDrillPattern).LaserOnTime);
            }
            set
            {
                // A null value is ignored, so LaserOnTime is only written and stored when a
                // concrete number is supplied.
                if (value != null)
                {
                    if (SetFloatPropertyValue((pattern, v) => (pattern as PointAndShootDrillPattern).LaserOnTime = v, (float)value))
                        SetToStore(() => LaserOnTime, value);
                }
            }
        }

        public bool? UsePulseBurstMode
        {
            get
            {
                return GetBoolPropertyValue((pattern) => (pattern as PointAndShootDrillPattern).UsePulseBurstMode);
            }
            set
            {
                if (SetBoolPropertyValue((pattern, b) => (pattern as PointAndShootDrillPattern).UsePulseBurstMode = b, value))
                {
                    SetToStore(() => UsePulseBurstMode, value);
                    // The event fires after the store update, so handlers see the new burst-mode
                    // value.
                    if (this.DrillPatternUpdated != null)
                        DrillPatternUpdated(this, new EventArgs());
                }
            }
        }

        public override bool IsPatternType => DrillPatternName == "PointAndShoot";

        public override string DrillPatternName => DrillPatternVMInfo(DrillPatternType.PointAndShoot).Item2;

        public override void UpdatePatternVM()
        {
            // The base refresh runs first, then the LaserOnTime binding is notified.
            base.UpdatePatternVM();
            RaisePropertyChanged(() => LaserOnTime);
        }
    }
}
