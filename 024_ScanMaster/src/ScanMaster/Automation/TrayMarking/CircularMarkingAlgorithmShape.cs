using Ixtador.Framework.Shapes;

namespace ScanMaster.Automation.TrayMarking
{
    /// <summary>
    /// The circle of a circular tray cell inside which a marking algorithm places its image.
    /// </summary>
    internal class CircularMarkingAlgorithmShape
    {
        public float Radius { get; set; }

        public IxtadorPoint Center { get; set; }
    }
}
