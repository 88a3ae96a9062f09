/*
 * View model for a jump-and-drill drill pattern that exposes the pattern's pulse-burst flag
 * through the base class's bool property helpers. It raises DrillPatternUpdated after the flag is
 * changed.
 */
using ScanMaster.Data.Drill;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    internal class JumpAndDrillPatternVM:DrillPatternVM
    {
        public event EventHandler<EventArgs> DrillPatternUpdated;
        public JumpAndDrillPatternVM():base()
        {
        }
        public bool? UsePulseBurstMode
        {
            get
            {
                // Reads the flag with the one-argument PulseBurstMode overload; the result is
                // nullable.
                return base.GetBoolPropertyValue(pattern => PulseBurstMode(pattern));
            }
            set
            {
                // The store is written and DrillPatternUpdated is raised only when
                // SetBoolPropertyValue returns true.
                if (this.SetBoolPropertyValue((pattern, item) => PulseBurstMode(pattern, item), value))
                {
                    SetToStore(() => UsePulseBurstMode, value);
                    if (DrillPatternUpdated != null)
                    {
                        DrillPatternUpdated(this, new EventArgs());
                    }
                }
            }
        }

        public override bool IsPatternType
        {
            get
            {
                return true;
            }
        }

        public override string DrillPatternName
        {
            get
            {
                return "JSK";
            }
        }

        public override void UpdatePatternVM()
        {
            base.UpdatePatternVM();
            // Lets the base refresh its pattern state first, then tells the view that
            // UsePulseBurstMode may have changed.
            RaisePropertyChanged(() => UsePulseBurstMode);
        }


        private bool PulseBurstMode(DrillPattern pattern)
        {
            return (pattern as JumpAndDrillPattern).UsePulseBurstMode;
        }

        private void PulseBurstMode(DrillPattern pattern, bool value)
        {
            (pattern as JumpAndDrillPattern).UsePulseBurstMode = value;
        }

    }
}
