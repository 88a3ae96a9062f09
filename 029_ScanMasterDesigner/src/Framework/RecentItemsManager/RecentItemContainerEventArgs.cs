/*
 * Carries a RecentItem to handlers of the recent-items events. The constructor stores whatever the
 * item's Clone method returns rather than the reference it was given, while the Item setter stores
 * any value as is.
 */
using System;

namespace ScanMasterDesigner.Framework.RecentItemsManager
{
    public class RecentItemContainerEventArgs : EventArgs
    {
        private RecentItem _chartItem;

        public RecentItemContainerEventArgs(RecentItem item)
            : base()
        {
            // A null item throws here, at the Clone call, after the base constructor has already
            // run.
            _chartItem = item.Clone();
        }

        public RecentItem Item
        {
            get
            {
                try
                {
                    return _chartItem;
                }
                catch (Exception e1)
                {
                    Telemetry.InternalTrace(e1, this);
                    throw;
                }
            }
            // The setter does not call Clone, so a handler that assigns Item replaces the stored
            // object with exactly the reference it passes.
            set
            {
                try
                {
                    _chartItem = value;
                }
                catch (Exception e1)
                {
                    Telemetry.InternalTrace(e1, this, value);
                    throw;
                }
            }
        }
    }
}
