/*
 * Holds laser link and circle values as plain auto-properties, with no logic, validation or change
 * notification. Any range or unit rule must be kept by the code that sets or reads them.
 */
namespace WelveVex.ScanDevice.EC1000
{
    internal class LaserVM3_3
    {
        #region Public Properties
        public double CircleLinkRate { get; set; }
        public double CircleSettleTC { get; set; }
        public double LinkRate { get; set; }
        public double MaxRadius { get; set; }
        public double MinRadius { get; set; }
        public double DeltaRadius { get; set; }
        public double MaxVelocity { get; set; }
        public LinkMode Mode { get; set; }
        public double MaxAccelerationRatio { get; set; }
        public double MaxFreqRatio { get; set; }
        /// <summary>
        /// RevsPerCircle is an int and FRevPerCircle is a double, and nothing here keeps the two in
        /// step.
        /// </summary>
        public int RevsPerCircle { get; set; }
        public double LinkError { get; set; }
        public double LinkSettleTC { get; set; }
        public Acknowledge Acknowledge { get; set; }
        public AckEvent AckEvent { get; set; }
        public double DeltaZ { get; set; }
        public double StartAngle { get; set; }
        public double FRevPerCircle { get; set; }
        #endregion
    }
}
