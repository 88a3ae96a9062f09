/*
 * Which corner cell comes first: lower or upper, left or right, with display text in Description
 * attributes.
 */
using System.ComponentModel;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public enum StartingCell
    {
        [Description("Lower Left")]
        LowerLeft,
        [Description("Upper Left")]
        UpperLeft,
        [Description("Lower Right")]
        LowerRight,
        [Description("Upper Right")]
        UpperRight
    }
}
