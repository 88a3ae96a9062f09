/*
 * Limits and context a hatch pattern editor checks against: minimum and maximum location and line
 * gap, and a minimum beam overlap percentage with no maximum. It also holds beam width, the
 * settable active pattern and error container, an editable flag, and a rectangle boundary
 * polyline.
 */
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Framework.Shapes;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public interface IHatchPatternHelper
    {
        float HatchPatternLocationMinimumValue { get; }
        float HatchPatternLocationMaximumValue { get; }
        float HatchPatternLineGapMinimumValue { get; }
        float HatchPatternLineGapMaximumValue { get; }
        float HatchPatternBeamOverlapPercentageMinimumValue { get; }
        float BeamWidth { get; }
        HatchPatternVM ActiveHatchPatternVM { get; set; }
        ErrorContainer ErrorContainer { get; set; }
        bool IsHatchPatternPropertyEditable { get; }
        IxtadorPolyline RectangleHatchPatternBoundaryShape { get; }
    }
}
