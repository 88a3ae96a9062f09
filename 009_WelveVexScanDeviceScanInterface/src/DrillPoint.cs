namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// A point that a drill shape fires at; Radius is used by the circle pattern only.
    /// </summary>
    public class DrillPoint
    {
        public float X { get; set; }

        public float Y { get; set; }

        public float Z { get; set; }

        public float Radius { get; set; }
    }
}
