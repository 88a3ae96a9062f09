/*
 * Names which polar array quantity is held fixed: total angle, number of items or angle between
 * items. LockNone, the only member without a Description, fixes none.
 */
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using System.ComponentModel;

namespace ScanMaster.PropertyViewer
{
    public enum PolarArrayItemState
    {
        [Description("Total Angle")]
        TotalAngle,
        [Description("Number of Items")]
        NumberOfItems,
        [Description("Angle between Items")]
        AngleBetweenItems,
        // Nothing locked, as the polar array page starts.
        LockNone
    }
}
