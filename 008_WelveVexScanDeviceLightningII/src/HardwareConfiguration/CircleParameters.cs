using WelveVex.ScanDevice.EC1000.DevicePropertyPages;

namespace WelveVex.ScanDevice.LightningII.HardwareConfiguration
{
    /// <summary>
    /// Circle Parameters
    /// </summary>
    internal partial class CircleParameters
    {
        /// <summary>
        /// Update rate in Hz used while running circles.
        /// </summary>
        private double circleLinkRate;
        private double circleSettleTc;
        /// <summary>
        /// Update rate in Hz for internal link moves, kept apart from CircleLinkRate.
        /// </summary>
        private double linkRate;
        /// <summary>
        /// MinRadius, MaxRadius and DeltaRadius bound a series of circles and the step between
        /// them.
        /// </summary>
        private double maxRadius;
        private double minRadius;
        private double deltaRadius;
        private double maxVelocity;
        private CircleMode mode;
        /// <summary>
        /// The two ratios feed the trajectory constraints: MaxAccelRatio for the analog trajectory
        /// and MaxFreqRatio for the time-series one.
        /// </summary>
        private double maxAccelRatio;
        private double maxFreqRatio;
        /// <summary>
        /// RevsPerCircle is a whole count; FRevPerCircle keeps a fractional count.
        /// </summary>
        private int revsPerCircle;
        private double linkError;
        private double linkSettleTc;
        /// <summary>
        /// Acknowledge type and the event awaited before execution begins.
        /// </summary>
        private AcknowledgeType acknowledge;
        private AcknowledgeEvent ackEvent;
        /// <summary>
        /// Z change applied with the circles.
        /// </summary>
        private double deltaZ;
        private double startAngle;
        private double fRevPerCircle;

        /// <summary>
        /// Gets or sets the speed of updates in Hz.
        /// </summary>
        public double CircleLinkRate
        {
            get
            {
                return circleLinkRate;
            }

            set
            {
                circleLinkRate = value;
            }
        }

        /// <summary>
        /// Gets or sets the Time in seconds spent in delay.
        /// </summary>
        public double CircleSettleTc
        {
            get
            {
                return circleSettleTc;
            }

            set
            {
                circleSettleTc = value;
            }
        }

        /// <summary>
        /// Gets or sets the speed of internal link updates in Hz.
        /// </summary>
        public double LinkRate
        {
            get
            {
                return linkRate;
            }

            set
            {
                linkRate = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum radius.
        /// </summary>
        public double MaxRadius
        {
            get
            {
                return maxRadius;
            }

            set
            {
                maxRadius = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum radius.
        /// </summary>
        public double MinRadius
        {
            get
            {
                return minRadius;
            }

            set
            {
                minRadius = value;
            }
        }

        /// <summary>
        /// Gets or sets the delta radius.
        /// </summary>
        public double DeltaRadius
        {
            get
            {
                return deltaRadius;
            }

            set
            {
                deltaRadius = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum velocity used for spin out.
        /// </summary>
        public double MaxVelocity
        {
            get
            {
                return maxVelocity;
            }

            set
            {
                maxVelocity = value;
            }
        }

        /// <summary>
        /// Gets or sets specifies unidirection, clockwise, or counterclockwise circles.
        /// </summary>
        public CircleMode Mode
        {
            get
            {
                return mode;
            }

            set
            {
                mode = value;
            }
        }

        /// <summary>
        /// Gets or sets a ratio that is used internally to calculate ANALOG trajectory dynamic constraints.
        /// </summary>
        public double MaxAccelRatio
        {
            get
            {
                return maxAccelRatio;
            }

            set
            {
                maxAccelRatio = value;
            }
        }

        /// <summary>
        /// Gets or sets a ratio that is used internally to calculate TIMESERIES trajectory dynamic constraints.
        /// </summary>
        public double MaxFreqRatio
        {
            get
            {
                return maxFreqRatio;
            }

            set
            {
                maxFreqRatio = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of circles to execute..
        /// </summary>
        public int RevsPerCircle
        {
            get
            {
                return revsPerCircle;
            }

            set
            {
                revsPerCircle = value;
            }
        }

        /// <summary>
        /// Gets or sets the link error.
        /// </summary>
        public double LinkError
        {
            get
            {
                return linkError;
            }

            set
            {
                linkError = value;
            }
        }

        /// <summary>
        /// Gets or sets Time in seconds spent in delay.
        /// </summary>
        public double LinkSettleTc
        {
            get
            {
                return linkSettleTc;
            }

            set
            {
                linkSettleTc = value;
            }
        }

        /// <summary>
        /// Gets or sets the acknowledge type.
        /// </summary>
        /// <value>The type of the acknowledge.</value>
        public AcknowledgeType Acknowledge
        {
            get
            {
                return acknowledge;
            }

            set
            {
                acknowledge = value;
            }
        }

        /// <summary>
        /// Gets or sets the sets the event to wait for before execution beginning.
        /// </summary>
        public AcknowledgeEvent AckEvent
        {
            get
            {
                return ackEvent;
            }

            set
            {
                ackEvent = value;
            }
        }

        /// <summary>
        /// Gets or sets the Z delta.
        /// </summary>
        public double DeltaZ
        {
            get
            {
                return deltaZ;
            }

            set
            {
                deltaZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the start angle.
        /// </summary>
        public double StartAngle
        {
            get
            {
                return startAngle;
            }

            set
            {
                startAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the F REV-PER-CIRCLE.
        /// </summary>
        public double FRevPerCircle
        {
            get
            {
                return fRevPerCircle;
            }

            set
            {
                fRevPerCircle = value;
            }
        }
    }
}
