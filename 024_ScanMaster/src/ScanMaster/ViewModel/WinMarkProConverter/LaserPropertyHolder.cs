/*
 * Holds one set of laser marking parameters as plain mutable values. Each property reads and
 * writes its own backing field with no checks, conversion or change notification, so callers get
 * back exactly what they stored.
 */
namespace ScanMaster.ViewModel.WinMarkProConverter
{
    public class LaserPropertyHolder
    {
        /// <summary>
        /// Every field starts at zero because the constructor assigns nothing. MarkPasses is the
        /// only integer; every other value is a float, including the wobble on and style settings.
        /// </summary>
        private float _LaserPower;
        private float _LaserVelocity;
        private float _LaserWaveform;
        private float _LaserPlineStartDelay;
        private float _LaserPlineEndDelay;
        private float _LaserInterSegDelay;
        private float _LaserOffVectorDelay;
        private float _LaserInterSegBreakAngle;
        private float _LaserOffVectorVelocity;
        private int _LaserMarkPasses;
        private float _LaserMarkPassDelay;
        private float _LaserWobbleOn;
        private float _LaserWobbleThickness;
        private float _LaserWobbleStepSize;
        private float _LaserWobbleStyle;

        /// <summary>
        /// A new holder reports zero for every property until a caller sets it.
        /// </summary>
        public LaserPropertyHolder()
        {
        }

        public float Power { get { return _LaserPower; } set { _LaserPower = value; } }
        public float Velocity { get { return _LaserVelocity; } set { _LaserVelocity = value; } }
        /// <summary>
        /// PWMFrequency is stored in _LaserWaveform, so code that uses the field directly sees the
        /// same value under that name.
        /// </summary>
        public float PWMFrequency { get { return _LaserWaveform; } set { _LaserWaveform = value; } }
        public float PlineStartDelay { get { return _LaserPlineStartDelay; } set { _LaserPlineStartDelay = value; } }
        public float PlineEndDelay { get { return _LaserPlineEndDelay; } set { _LaserPlineEndDelay = value; } }
        public float IntersegDelay { get { return _LaserInterSegDelay; } set { _LaserInterSegDelay = value; } }
        public float OffVectorDelay { get { return _LaserOffVectorDelay; } set { _LaserOffVectorDelay = value; } }
        public float IntersegBreakAngle { get { return _LaserInterSegBreakAngle; } set { _LaserInterSegBreakAngle = value; } }
        public float OffVectorVelocity { get { return _LaserOffVectorVelocity; } set { _LaserOffVectorVelocity = value; } }
        /// <summary>
        /// There is no range check, so zero or negative pass counts are stored as given.
        /// </summary>
        public int MarkPasses { get { return _LaserMarkPasses; } set { _LaserMarkPasses = value; } }
        public float MarkPassDelay { get { return _LaserMarkPassDelay; } set { _LaserMarkPassDelay = value; } }
        public float WobbleOn { get { return _LaserWobbleOn; } set { _LaserWobbleOn = value; } }
        public float WobbleThickness { get { return _LaserWobbleThickness; } set { _LaserWobbleThickness = value; } }
        public float WobbleStepSize { get { return _LaserWobbleStepSize; } set { _LaserWobbleStepSize = value; } }
        public float WobbleStyle { get { return _LaserWobbleStyle; } set { _LaserWobbleStyle = value; } }
    }
}
