/*
 * Order for scanning cells: horizontal or vertical, each plain or serpentine, with display text in
 * Description attributes.
 */
using System.ComponentModel;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public enum CellScanDirection
    {
        [Description("Horizontal")]
        Horizontal,
        [Description("Horizontal Serpentine")]
        HorizontalSerpentine,
        [Description("Vertical")]
        Vertical,
        [Description("Vertical Serpentine")]
        VerticalSerpentine
    }
}
