/*
 * Holds the settings of a spiral motion as plain get/set properties. Each property is backed by a
 * private field, with no validation, range check or change notification. The class neither reads
 * nor writes a device model: whoever creates it fills the properties and reads them back, so any
 * range rules for these numbers must be enforced by the caller.
 */
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    class SpiralParametersVM
    {
        #region VMProperties
        /// <summary>
        /// Returns the value last set; on a fresh instance this, Direction, Acknowledge and
        /// AckEvent report their enum's zero value.
        /// </summary>
        public SpiralMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public double MaxRadius
        {
            get { return maxRadius; }
            set { maxRadius = value; }
        }

        public double MinRadius
        {
            get { return minRadius; }
            set { minRadius = value; }
        }

        public double DeltaRadius
        {
            get { return deltaRadius; }
            set { deltaRadius = value; }
        }

        public double MaxVelocity
        {
            get { return maxVelocity; }
            set { maxVelocity = value; }
        }

        public double MaxAccelerationRatio
        {
            get { return maxAccelRatio; }
            set { maxAccelRatio = value; }
        }

        public double LinkRate
        {
            get { return linkRate; }
            set { linkRate = value; }
        }

        public double LinkSettleTC
        {
            get { return linkSettleTc; }
            set { linkSettleTc = value; }
        }

        /// <summary>
        /// The only integer setting here; zero or negative values are stored exactly as given.
        /// </summary>
        public int NumStarts
        {
            get { return numStarts; }
            set { numStarts = value; }
        }

        public double LinkError
        {
            get { return linkError; }
            set { linkError = value; }
        }

        public double StartAngle
        {
            get { return startAngle; }
            set { startAngle = value; }
        }

        public double MaxFreqRatio
        {
            get { return maxFreqRatio; }
            set { maxFreqRatio = value; }
        }

        public SpiralDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public AcknowledgeType Acknowledge
        {
            get { return acknowledge; }
            set { acknowledge = value; }
        }

        public AcknowledgeEvent AckEvent
        {
            get { return ackEvent; }
            set { ackEvent = value; }
        }

        #endregion

        #region PrivateFields

        /// <summary>
        /// No field initializers, so every double starts at 0.0 and numStarts at 0 until a caller
        /// assigns them.
        /// </summary>
        private double maxRadius;
        private double minRadius;
        private double deltaRadius;
        private double maxVelocity;
        private double maxAccelRatio;
        private double linkRate;
        private double linkSettleTc;
        private int numStarts;
        private SpiralMode mode;
        private double startAngle;
        private SpiralDirection direction;
        private double maxFreqRatio;
        private double linkError;
        private AcknowledgeType acknowledge;
        private AcknowledgeEvent ackEvent;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets nothing, so a new instance carries only the default values until its properties are
        /// assigned.
        /// </summary>
        public SpiralParametersVM()
        {

        }

        #endregion
    }
}
