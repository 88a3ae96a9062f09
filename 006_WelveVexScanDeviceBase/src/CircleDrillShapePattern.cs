/*
 * Describes a circle-shaped drill pattern by its radii, revolutions per circle, direction and a
 * concentric-circles switch, on top of the laser parameters inherited from ControlledDrillPattern.
 * Its pattern type is fixed to CircleShape. Each constructor fills more of the properties.
 * Anything not passed keeps zero or false, and LaserParameters stays null unless it is given.
 */
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CircleDrillShapePattern : ControlledDrillPattern
    {
        [SmapiCppIncluded]
        public float MinRadius { get; set; }
        [SmapiCppIncluded]
        public float DeltaRadius { get; set; }

        [SmapiCppIncluded]
        public bool UsePointRadiusAsMaxRadius { get; set; }
        [SmapiCppIncluded]
        public float MaxRadius { get; set; }
        [SmapiCppIncluded]
        public float RevsPerCircle { get; set; }
        [SmapiCppIncluded]
        public bool IsClockwise { get; set; }

        [SmapiCppIncluded]
        public bool IsConcentricCirclesEnabled { get; set; }

        [SmapiCppIgnored]
        public override DrillPatternType PatternType
        {
            get { return DrillPatternType.CircleShape; }
        }

        [SmapiCppIncluded]
        public CircleDrillShapePattern()
        {
        }

        /// <summary>
        /// Sets only the two radii. LaserParameters remains null, which Clone cannot handle.
        /// </summary>
        [SmapiCppIncluded]
        public CircleDrillShapePattern(float minRadius, float deltaRadius)
        {
            MinRadius = minRadius;
            DeltaRadius = deltaRadius;
        }

        [SmapiCppIncluded]
        public CircleDrillShapePattern(float minRadius, float deltaRadius, LaserParameters laserParameters)
        {
            MinRadius = minRadius;
            DeltaRadius = deltaRadius;
            LaserParameters = laserParameters;
        }

        [SmapiCppIncluded]
        public CircleDrillShapePattern(float minRadius,
                                       float deltaRadius,
                                       LaserParameters laserParameters,
                                       bool usePointRadiusAsMaxRadius,
                                       float maxRadius,
                                       float revsPerCircle,
                                       bool isClockwise,
                                       bool isConcentricCirclesEnabled)
        {
            MinRadius = minRadius;
            DeltaRadius = deltaRadius;
            LaserParameters = laserParameters;
            MaxRadius = maxRadius;
            UsePointRadiusAsMaxRadius = usePointRadiusAsMaxRadius;
            RevsPerCircle = revsPerCircle;
            IsClockwise = isClockwise;
            IsConcentricCirclesEnabled = isConcentricCirclesEnabled;
        }

        /// <summary>
        /// Copies every property and deep-copies LaserParameters through its own Clone, so the
        /// copy's laser settings are independent. LaserParameters must be set first, because a null
        /// value makes that Clone call fail.
        /// </summary>
        [SmapiCppIgnored]
        public override DrillPattern Clone()
        {
            return new CircleDrillShapePattern()
            {
                MinRadius = MinRadius,
                DeltaRadius = DeltaRadius,
                LaserParameters = LaserParameters.Clone(),
                MaxRadius = MaxRadius,
                UsePointRadiusAsMaxRadius = UsePointRadiusAsMaxRadius,
                RevsPerCircle = RevsPerCircle,
                IsClockwise = IsClockwise,
                IsConcentricCirclesEnabled = IsConcentricCirclesEnabled
            };
        }
    };
}
