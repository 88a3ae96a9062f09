/*
 * Cell scan orders: four horizontal and four vertical, each set including two serpentine starts.
 */
namespace ScanMaster.Automation.TrayMarking
{
    enum CellScanningDirection
    {
        LeftToRight, 
        RightToLeft,
        SerpentineStartFromLeft,
        SerpentineStartFromRight,
        TopToBottom,
        BottomToTop,
        SerpentineStartFromBottom,
        SerpentineStartFromTop
    }
}
