/*
 * Holds constant string keys for overlay shown, not shown and group overlay visual status;
 * constants are inlined into callers at compile time.
 */
using ScanMasterDesigner.Framework;
#pragma warning disable 66
#pragma warning disable 169

namespace A
{
    static class OverlayStatusNames
    {
        public const string Shown = "OverlayShown", NotShown = "OverlayNotShown", GroupVisualStatus = "GroupOverlayVisualStatus";
    }
}
