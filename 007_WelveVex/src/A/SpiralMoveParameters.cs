/*
 * Carries the settings for one spiral move as a plain bag of values: radius limits and step,
 * velocity and acceleration limits, link settings, a start count and angle, a mode and direction,
 * and an acknowledge setting and event. Nothing here acts on the values. A caller fills the
 * properties and whatever reads the object interprets them, so no rule between fields is enforced
 * at this point.
 */
namespace A
{
    /// <summary>
    /// Every property is a direct field wrapper with no validation. MinRadius may exceed MaxRadius,
    /// and DeltaRadius or NumStarts may be zero or negative, without any error being raised here.
    /// </summary>
    internal class SpiralMoveParameters
    {
        private double _maxRadius;
        private double _minRadius;
        private double _deltaRadius;
        private double _maxVelocity;
        private double _maxAccelerationRatio;
        private double _linkRate;
        private double _linkSettleTC;
        /// <summary>
        /// The only int setting; every other numeric setting in this type is a double.
        /// </summary>
        private int _numStarts;
        private KHJ _mode;
        private double _startAngle;
        private LHJ _direction;
        private double _maxFreqRatio;
        private double _linkError;
        private FHJ _acknowledge;
        private GHJ _ackEvent;
        /// <summary>
        /// Assigns nothing, so until a caller sets them all numeric fields read 0 and the KHJ, LHJ,
        /// FHJ and GHJ fields hold their type defaults.
        /// </summary>
        public SpiralMoveParameters()
        {
        }
        public KHJ Mode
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
        public double MaxRadius
        {
            get
            {
                return _maxRadius;
            }
            set
            {
                _maxRadius = value;
            }
        }
        public double MinRadius
        {
            get
            {
                return _minRadius;
            }
            set
            {
                _minRadius = value;
            }
        }
        public double DeltaRadius
        {
            get
            {
                return _deltaRadius;
            }
            set
            {
                _deltaRadius = value;
            }
        }
        public double MaxVelocity
        {
            get
            {
                return _maxVelocity;
            }
            set
            {
                _maxVelocity = value;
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
        public int NumStarts
        {
            get
            {
                return _numStarts;
            }
            set
            {
                _numStarts = value;
            }
        }
        public double LinkError
        {
            get
            {
                return _linkError;
            }
            set
            {
                _linkError = value;
            }
        }
        public double StartAngle
        {
            get
            {
                return _startAngle;
            }
            set
            {
                _startAngle = value;
            }
        }
        public double MaxFreqRatio
        {
            get
            {
                return _maxFreqRatio;
            }
            set
            {
                _maxFreqRatio = value;
            }
        }
        public LHJ Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                _direction = value;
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
        /// <summary>
        /// Stored as given, alongside Acknowledge; VectorMoveParameters carries the same FHJ and
        /// GHJ pair, but the two types share no code.
        /// </summary>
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
    }
}
