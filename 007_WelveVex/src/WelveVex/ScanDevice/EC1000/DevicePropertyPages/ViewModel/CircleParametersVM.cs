namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    /// <summary>
    /// A plain holder for circle-motion parameters. No setter validates its value, and nothing
    /// enforces relations between fields. For example, MinRadius may be larger than MaxRadius, and
    /// DeltaRadius may be zero or negative. Any such checks have to be done by whoever fills or
    /// reads the object.
    /// </summary>
    class CircleParametersVM
    {
        private double circleLinkRate;
        private double circleSettleTc;
        private double linkRate;
        private double maxRadius;
        private double minRadius;
        private double deltaRadius;
        private double maxVelocity;
        private CircleMode mode;
        private double maxAccelRatio;
        private double maxFreqRatio;
        /// <summary>
        /// This whole-number count is stored separately from frevPerCircle. Setting either one
        /// never updates the other, so the two can disagree (for example, 3 here and 2.5 there).
        /// </summary>
        private int revsPerCircle;
        private double linkError;
        private double linkSettleTc;
        private AcknowledgeType acknowledge;
        private AcknowledgeEvent ackEvent;
        private double deltaZ;
        private double startAngle;
        /// <summary>
        /// This is the fractional counterpart of revsPerCircle. It is kept as an independent
        /// double, not derived from that field.
        /// </summary>
        private double frevPerCircle;

        /// <summary>
        /// Gets or sets the circle parameters link rate.
        /// </summary>
        public double CircleLinkRate
        {
            get { return this.circleLinkRate; }
            set { this.circleLinkRate = value; }
        }

        /// <summary>
        /// Gets or sets the circle settle time.
        /// </summary>
        public double CircleSettleTC
        {
            get { return this.circleSettleTc; }
            set { this.circleSettleTc = value; }
        }

        /// <summary>
        /// Gets or sets the link rate.
        /// </summary>
        public double LinkRate
        {
            get { return this.linkRate; }
            set { this.linkRate = value; }
        }

        /// <summary>
        /// Gets or sets the maximum radius.
        /// </summary>
        public double MaxRadius
        {
            get { return this.maxRadius; }
            set { this.maxRadius = value; }
        }

        /// <summary>
        /// Gets or sets the minimum radius.
        /// </summary>
        public double MinRadius
        {
            get { return this.minRadius; }
            set { this.minRadius = value; }
        }

        /// <summary>
        /// Gets or sets the delta radius.
        /// </summary>
        public double DeltaRadius
        {
            get { return this.deltaRadius; }
            set { this.deltaRadius = value; }
        }

        /// <summary>
        /// Gets or sets the maximum velocity.
        /// </summary>
        public double MaxVelocity
        {
            get { return this.maxVelocity; }
            set { this.maxVelocity = value; }
        }

        /// <summary>
        /// Gets or sets the circle mode.
        /// </summary>
        public CircleMode Mode
        {
            // Mode is only stored here. Nothing in this class changes which of the other fields
            // apply for a given mode.
            get { return this.mode; }
            set { this.mode = value; }
        }

        /// <summary>
        /// Gets or sets the maximum acceleration ratio.
        /// </summary>
        public double MaxAccelerationRatio
        {
            get { return this.maxAccelRatio; }
            set { this.maxAccelRatio = value; }
        }

        /// <summary>
        /// Gets or sets the maximum freqency ratio.
        /// </summary>
        public double MaxFreqRatio
        {
            get { return this.maxFreqRatio; }
            set { this.maxFreqRatio = value; }
        }

        /// <summary>
        /// Gets or sets the revs-per-circle.
        /// </summary>
        public int RevsPerCircle
        {
            get { return this.revsPerCircle; }
            set { this.revsPerCircle = value; }
        }

        /// <summary>
        /// Gets or sets the link error.
        /// </summary>
        public double LinkError
        {
            get { return this.linkError; }
            set { this.linkError = value; }
        }

        /// <summary>
        /// Gets or sets the link settling time.
        /// </summary>
        public double LinkSettleTC
        {
            get { return this.linkSettleTc; }
            set { this.linkSettleTc = value; }
        }

        /// <summary>
        /// Gets or sets the acknowledgment flag.
        /// </summary>
        public AcknowledgeType Acknowledge
        {
            // Acknowledge and AckEvent are stored independently. Setting one does not constrain or
            // reset the other.
            get { return this.acknowledge; }
            set { this.acknowledge = value; }
        }

        /// <summary>
        /// Gets or sets the acknowledgment event.
        /// </summary>
        public AcknowledgeEvent AckEvent
        {
            get { return this.ackEvent; }
            set { this.ackEvent = value; }
        }

        /// <summary>
        /// Gets or sets the delta z.
        /// </summary>
        public double DeltaZ
        {
            get { return this.deltaZ; }
            set { this.deltaZ = value; }
        }

        /// <summary>
        /// Gets or sets the start angle.
        /// </summary>
        public double StartAngle
        {
            get { return this.startAngle; }
            set { this.startAngle = value; }
        }

        /// <summary>
        /// Gets or sets the revs per circle as a floating point value.
        /// </summary>
        public double FRevPerCircle
        {
            get { return this.frevPerCircle; }
            set { this.frevPerCircle = value; }
        }
    }
}
