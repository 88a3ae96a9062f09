using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{


    /// <summary>
    /// Defines a spiral drill shape pattern. Represents the COM visible class for spiral drill shape pattern.
    /// </summary>
    [ComVisible(true)]
	[ClassInterface (ClassInterfaceType.AutoDual)]
    public class SpiralDrillShapePattern : ControlledDrillPattern
    {
        /// <summary>
        /// This property is used to get or set the pitch of the spiral. It is equal to both the spacing between a spiral turn and its next revolution plus the absolute value of the difference between the start and end diameters divided by the number of revolutions or turns.
        /// </summary>
        [SmapiCppIncluded]
		public float Pitch { get; set; }

        /// <summary>
        /// This property is used to get or set the diameter of the inner circle of the spiral.
        /// </summary>
        [SmapiCppIncluded]
		public float InnerRadius { get; set; }

        /// <summary>
        /// This property is used to get or set the diameter of the outer circle of the spiral.
        /// </summary>
        [SmapiCppIncluded]
		public float OuterRadius { get; set; }

        /// <summary>
        /// This property is used to get or set the angle of each turn - this angle is measured with the outermost circle as the base.
        /// </summary>
        [SmapiCppIncluded]
		public float Angle { get; set; }

        /// <summary>
        /// This property is used to get or set the number of revolutions of the inner circle - can be a fraction.
        /// </summary>
        [SmapiCppIncluded]
		public float InnerRotations { get; set; }

        /// <summary>
        /// This property is used to get or set the number of revolutions of the outermost circle - can be a fraction.
        /// </summary>
        [SmapiCppIncluded]
		public float OuterRotations { get; set; }

        /// <summary>
        /// A bool property specifies the travel direction of the spiral. True - Clockwise, False - Counter - Clockwise.
        /// </summary>
        [SmapiCppIncluded]
		public bool Clockwise { get; set; }

        /// <summary>
        /// A bool property specifies the way the spiral is drawn. True - From the inner-most circle outwards, False - From the outer-most circle inwards.
        /// </summary>
        [SmapiCppIncluded]
		public bool Outwards { get; set; }

        /// <summary>
        /// A bool property which specifies whether the laser comes back to the starting point or not after the spiral is completely drawn.
        /// </summary>
        [SmapiCppIncluded]
		public bool ReturnToStart {get; set;}

        /// <summary>
        /// This property gets the pattern type instance.
        /// </summary>
        [SmapiCppIgnored]
        public override DrillPatternType PatternType
        {
            get
            {
                // This fixed type is what identifies the spiral among the drill patterns.
                return (DrillPatternType.SpiralShape);
            }
        }

        /// <summary>
        /// Initializes the new instance of the SpiralDrillShapePattern class.
        /// </summary>
        [SmapiCppIncluded]
        public SpiralDrillShapePattern()
        {
        }

        /// <summary>
        /// Instance of the object created.
        /// </summary>
        /// <param name="innerRadius">
        /// This property is used to get or set the diameter of the inner circle of the spiral.
        /// </param>
        /// <param name="outerRadius">
        /// This property is used to get or set the diameter of the outer circle of the spiral.
        /// </param>
        /// <param name="pitch">
        /// This property is used to get or set the pitch of the spiral. It is equal to both the spacing between a spiral turn and its next revolution plus the absolute value of the difference between the start and end diameters divided by the number of revolutions or turns.
        /// </param>
        /// <param name="innerRotations">
        /// This property is used to get or set the number of revolutions of the inner circle - can be a fraction.
        /// </param>
        /// <param name="outerRotations">
        /// This property is used to get or set the number of revolutions of the outermost circle - can be a fraction.
        /// </param>
        /// <param name="clockwise">
        /// A bool property specifies the travel direction of the spiral. True - Clockwise, False - Counter - Clockwise.
        /// </param>
        /// <param name="outwards">
        /// A bool property specifies the way the spiral is drawn. True - From the inner-most circle outwards, False - From the outer-most circle inwards.
        /// </param>
        /// <param name="returnToStart">
        /// A bool property which specifies whether the laser comes back to the starting point or not after the spiral is completely drawn.
        /// </param>
        /// <param name="angle">
        /// This property is used to get or set the angle of each turn - this angle is measured with the outermost circle as the base.
        /// </param>
        /// <param name="laserParameters">
        /// An instance of LaserParameters structure containing the parameters that determines the way the drill pattern is marked on the target.
        /// </param>
        [SmapiCppIncluded]
        public SpiralDrillShapePattern(float innerRadius, float outerRadius, float pitch, float innerRotations, float outerRotations, bool clockwise, bool outwards, bool returnToStart, float angle, LaserParameters laserParameters)
        {
            // No checks are made here, for example that the inner radius is not larger than the
            // outer one.
            this.Pitch = pitch;
            this.InnerRadius = innerRadius;
            this.OuterRadius = outerRadius;
            this.InnerRotations = innerRotations;
            this.OuterRotations = outerRotations;
            this.Clockwise = clockwise;
            this.Outwards = outwards;
            this.ReturnToStart = returnToStart;
            this.Angle = angle;
            this.LaserParameters = laserParameters;
        }

        /// <summary>
        /// The Clone method lets you clone the current instance.
        /// </summary>
        /// <returns>The cloned object to be returned by the clone function.</returns>
        [SmapiCppIgnored]
        public override DrillPattern Clone()
        {
            // The laser parameters are cloned so that the copy does not share them with the
            // original; every other field is a value type.
            return new SpiralDrillShapePattern()
            {
                Pitch = this.Pitch,
                InnerRadius = this.InnerRadius,
                OuterRadius = this.OuterRadius,
                InnerRotations = this.InnerRotations,
                OuterRotations = this.OuterRotations,
                Clockwise = this.Clockwise,
                Outwards = this.Outwards,
                ReturnToStart = this.ReturnToStart,
                Angle = this.Angle,
                LaserParameters = this.LaserParameters.Clone()
            };
        }
    }
}
