using Ixtador.Framework.Shapes;

namespace ScanMaster.Automation.TrayMarking
{
    /// <summary>
    /// The rectangle of a rectangular tray cell inside which a marking algorithm places its image:
    /// its size, its angle (radians) and the corner it is anchored at (Center, as the cell's
    /// builder sets it).
    /// </summary>
    internal class RectangularMarkingAlgorithmShape
    {
        public float Width { get; set; }

        public float Height { get; set; }

        public float Angle { get; set; }

        public IxtadorPoint Center { get; set; }
    }
}
