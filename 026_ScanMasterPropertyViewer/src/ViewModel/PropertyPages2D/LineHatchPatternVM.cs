using Ixtador.Framework.Hatch;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// The property page view model for line hatch patterns; the rectangle's line hatch page
    /// builds on it.
    /// </summary>
    public class LineHatchPatternVM : HatchPatternVM
    {
        public LineHatchPatternVM() : base()
        {
        }

        public override string HatchPatternName
        {
            get { return global::A.VPK.HatchPattern_LineHatch; }
        }

        /// <summary>
        /// The Y of the line the hatch lines are counted from.
        /// </summary>
        public float BaseY
        {
            get { return ((HatchPatternLine)Pattern).BaseY; }
            set { ((HatchPatternLine)Pattern).BaseY = value; }
        }
    }
}
