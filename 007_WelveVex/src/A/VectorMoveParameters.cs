/*
 * Carries the settings for one vector move as plain values: a mode, velocity, angle and
 * acceleration settings, a radial error limit, link and settle settings, an acknowledge setting
 * and event, and laser on and off adjustments. No method acts on them and no rule between fields
 * is enforced; whatever reads the object interprets them.
 */
namespace A
{
    /// <summary>
    /// Shaped like SpiralMoveParameters and sharing its LinkRate, LinkSettleTC,
    /// MaxAccelerationRatio, Acknowledge and AckEvent properties. The two types are unrelated, so a
    /// change to one is not carried into the other.
    /// </summary>
    internal class VectorMoveParameters
    {
        private IHJ _mode;
        private double _endVelocityRatio;
        private double _midVelocity;
        private double _breakAngle;
        private double _acceleration;
        private double _maxRadialError;
        private double _linkRate;
        private double _vertexSettleTC;
        private double _linkSettleTC;
        private double _maxAccelerationRatio;
        private FHJ _acknowledge;
        private GHJ _ackEvent;
        private double _laserOnAdjust;
        private double _laserOffAdjust;
        /// <summary>
        /// Assigns nothing, so all double fields read 0 and the IHJ, FHJ and GHJ fields hold their
        /// type defaults until set.
        /// </summary>
        public VectorMoveParameters()
        {
        }
        public IHJ Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }
        /// <summary>
        /// This and MaxAccelerationRatio are stored without range checks, so any double, including
        /// a negative one, passes through unchanged.
        /// </summary>
        public double EndVelocityRatio
        {
            get
            {
                return _endVelocityRatio;
            }
            set
            {
                _endVelocityRatio = value;
            }
        }
        public double MidVelocity
        {
            get
            {
                return _midVelocity;
            }
            set
            {
                _midVelocity = value;
            }
        }
        public double BreakAngle
        {
            get
            {
                return _breakAngle;
            }
            set
            {
                _breakAngle = value;
            }
        }
        public double Acceleration
        {
            get
            {
                return _acceleration;
            }
            set
            {
                _acceleration = value;
            }
        }
        public double MaxRadialError
        {
            get
            {
                return _maxRadialError;
            }
            set
            {
                _maxRadialError = value;
            }
        }
        public double LinkRate
        {
            get
            {
                return _linkRate;
            }
            set
            {
                _linkRate = value;
            }
        }
        /// <summary>
        /// Kept apart from LinkSettleTC, so the two settle values can be set independently.
        /// </summary>
        public double VertexSettleTC
        {
            get
            {
                return _vertexSettleTC;
            }
            set
            {
                _vertexSettleTC = value;
            }
        }
        public double LinkSettleTC
        {
            get
            {
                return _linkSettleTC;
            }
            set
            {
                _linkSettleTC = value;
            }
        }
        public double MaxAccelerationRatio
        {
            get
            {
                return _maxAccelerationRatio;
            }
            set
            {
                _maxAccelerationRatio = value;
            }
        }
        public FHJ Acknowledge
        {
            get
            {
                return _acknowledge;
            }
            set
            {
                _acknowledge = value;
            }
        }
        public GHJ AckEvent
        {
            get
            {
                return _ackEvent;
            }
            set
            {
                _ackEvent = value;
            }
        }
        /// <summary>
        /// LaserOnAdjust and LaserOffAdjust are separate doubles with no sign restriction, so
        /// either may be negative or zero.
        /// </summary>
        public double LaserOnAdjust
        {
            get
            {
                return _laserOnAdjust;
            }
            set
            {
                _laserOnAdjust = value;
            }
        }
        public double LaserOffAdjust
        {
            get
            {
                return _laserOffAdjust;
            }
            set
            {
                _laserOffAdjust = value;
            }
        }
    }
}
