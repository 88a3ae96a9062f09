using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;



namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// AutoDual exposes a dual COM interface built from the public members of this class.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class JumpAndDrillShapePattern : DrillPattern
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        [SmapiCppIncluded]
        public JumpAndDrillShapePattern()
        {
            // The list must exist before pulses are added; an instance built without it would
            // throw in AddDrillPulse.
            DrillPulseList = new List<DrillPulse>();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        [SmapiCppIgnored]
        ~JumpAndDrillShapePattern()
        {
            // Runs on the finalizer thread; the list is a separate managed object, so nothing here
            // frees unmanaged resources.
            DrillPulseList = null;
        }

        /// <summary>
        /// This constructor generates a class with the parameters provided.
        /// </summary>
        /// <param name="pulseWidth1">The width of the first laser pulse</param>
        /// <param name="pulseWidth2">The width of the second laser pulse</param>
        /// <param name="laserModulationDelay">The time delay between the start of the firing list and the activation of the laser</param>
        /// <param name="laserPulseSkew">The amount of time that the laser is activated that the shutter remains off to adjust the effective pulse width</param>
        /// <param name="laserOffLag">The amount of time after the last laser pulse goes off and the shutter turns off.</param>
        /// <param name="usePulseBurstMode">Indicates whether the laser should fire by pulse burst mode or not.</param>
        [SmapiCppIncluded]
        public JumpAndDrillShapePattern(float pulseWidth1, float pulseWidth2, float laserModulationDelay, float laserPulseSkew, float laserOffLag, bool usePulseBurstMode)
        {
            // Times are stored as given with no range checks, so negative or zero values pass
            // through.
            PulseWidth1 = pulseWidth1;
            PulseWidth2 = pulseWidth2;
            LaserModulationDelay = laserModulationDelay;
            LaserPulseSkew = laserPulseSkew;
            LaserOffLag = laserOffLag;
            UsePulseBurstMode = usePulseBurstMode;
            DrillPulseList = new List<DrillPulse>();
        }
        /// <summary>
        /// Indicates the type of drill pattern this object defines.
        /// </summary>
        [SmapiCppIgnored]
        public override DrillPatternType PatternType { get { return DrillPatternType.JumpAndDrill; } }

        /// <summary>
        /// Gets the pulse list for the laser to hit.
        /// </summary>
        [SmapiCppIncluded]
        public DrillPulse[] GetDrillPulseList
        {
            get
            {
                // Returns a copy, so changes to the array do not affect the pattern, although the
                // pulses in it are the same objects.
                return DrillPulseList.ToArray();

            }
        }
        /// <summary>
        /// Adds a new point in the firing list.
        /// </summary>
        /// <param name="pulse">The DrillPulse to add to the firing list.</param>
        [SmapiCppIncluded]
        public void AddDrillPulse(DrillPulse pulse)
        {
            // Null and duplicate pulses are accepted; the list keeps them in the order they were
            // added.
            DrillPulseList.Add(pulse);
        }

        /// <summary>
        /// Removes a DrillPulse from the pulse list.
        /// </summary>
        /// <param name="pulse">The DrillPulse to remove</param>
        [SmapiCppIncluded]
        public void DeleteDrillPulse(DrillPulse pulse)
        {
            // Removes only the first match under the pulse's equality; if there is no match,
            // nothing changes.
            DrillPulseList.Remove(pulse);
        }

        /// <summary>
        /// The amount of time delay to enable the laser.
        /// </summary>
        [SmapiCppIncluded]
        public float LaserModulationDelay { get; set; }

        /// <summary>
        /// The amount of time to skew the pulse.
        /// Set the PulseSkew to a negative value to shift the laser pulses back in time. Set the PulseSkew to a positive value to shift the laser pulses forward in time.
        /// </summary>
        [SmapiCppIncluded]
        public float LaserPulseSkew { get; set; }

        /// <summary>
        /// The time to wait after the last pulse goes off to disable the laser.
        /// </summary>
        [SmapiCppIncluded]
        public float LaserOffLag { get; set; }

        /// <summary>
        /// The amount of time for the first pulse.
        /// </summary>
        [SmapiCppIncluded]
        public float PulseWidth1 { get; set; }

        /// <summary>
        /// The amount of time for the second pulse.
        /// </summary>
        [SmapiCppIncluded]
        public float PulseWidth2 { get; set; }

        /// <summary>
        /// if 'true', the laser will use 'pulse burst mode'.
        /// if 'false', the laser will use 'single pulse mode'.
        /// </summary>
        [SmapiCppIncluded]
        public bool UsePulseBurstMode { get; set; }

        /// <summary>
        /// The list of points to jump and fire
        /// </summary>
        [ComVisible(false)]
        [SmapiCppIncluded]
        public IList<DrillPulse> DrillPulseList { get; set; }

        /// <summary>
        /// Clones the drill pattern
        /// </summary>
        /// <returns>The cloned drill pattern</returns>
        [SmapiCppIgnored]
        public override DrillPattern Clone()
        {
            // The parameterless constructor gives a fresh list, so the clone never shares its list
            // with the original.
            var pattern = new JumpAndDrillShapePattern();
            foreach (var pulse in DrillPulseList)
            {
                // Each pulse is cloned too, so editing a pulse in the copy leaves the original
                // unchanged.
                pattern.AddDrillPulse(pulse.Clone());
            }
            pattern.LaserModulationDelay = LaserModulationDelay;
            pattern.LaserPulseSkew = LaserPulseSkew;
            pattern.LaserOffLag = LaserOffLag;
            pattern.PulseWidth1 = PulseWidth1;
            pattern.PulseWidth2 = PulseWidth2;
            pattern.UsePulseBurstMode = UsePulseBurstMode;

            return pattern;

        }
    }

    /// <summary>
    /// For compatibility only.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Obsolete("This class is obsolete. Use JumpAndDrillShapePattern class instead.", false)]
    [SmapiCppIgnored]
    public class JumpAndFireDrillShapePattern : DrillPattern
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public JumpAndFireDrillShapePattern()
        {
            // The list must exist before pulses are added.
            DrillPulseList = new List<DrillPulse>();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~JumpAndFireDrillShapePattern()
        {
            DrillPulseList = null;
        }

        /// <summary>
        /// This constructor generates a class with the parameters provided.
        /// </summary>
        /// <param name="pulseWidth1">The width of the first laser pulse</param>
        /// <param name="pulseWidth2">The width of the second laser pulse</param>
        /// <param name="laserModulationDelay">The time delay between the start of the firing list and the activation of the laser</param>
        /// <param name="laserPulseSkew">The amount of time that the laser is activated that the shutter remains off to adjust the effective pulse width</param>
        /// <param name="laserOffLag">The amount of time after the last laser pulse goes off and the shutter turns off.</param>
        /// <param name="usePulseBurstMode">Indicates whether the laser should fire by pulse burst mode or not.</param>
        public JumpAndFireDrillShapePattern(float pulseWidth1, float pulseWidth2, float laserModulationDelay, float laserPulseSkew, float laserOffLag, bool usePulseBurstMode)
        {
            PulseWidth1 = pulseWidth1;
            PulseWidth2 = pulseWidth2;
            LaserModulationDelay = laserModulationDelay;
            LaserPulseSkew = laserPulseSkew;
            LaserOffLag = laserOffLag;
            UsePulseBurstMode = usePulseBurstMode;
            DrillPulseList = new List<DrillPulse>();
        }

        /// <summary>
        /// Indicates the type of drill pattern this object defines.
        /// </summary>
        public override DrillPatternType PatternType { get { return DrillPatternType.JumpAndFire; } }

        /// <summary>
        /// Gets the pulse list for the laser to hit.
        /// </summary>
        public DrillPulse[] GetDrillPulseList
        {
            get
            {
                // Returns a copy of the list; the pulse objects themselves are shared.
                return DrillPulseList.ToArray();

            }
        }

        /// <summary>
        /// Adds a new point in the firing list.
        /// </summary>
        /// <param name="pulse">The DrillPulse to add to the firing list.</param>
        public void AddDrillPulse(DrillPulse pulse)
        {
            DrillPulseList.Add(pulse);
        }

        /// <summary>
        /// Removes a DrillPulse from the pulse list.
        /// </summary>
        /// <param name="pulse">The DrillPulse to remove</param>
        public void DeleteDrillPulse(DrillPulse pulse)
        {
            DrillPulseList.Remove(pulse);
        }

        /// <summary>
        /// The amount of time delay to enable the laser.
        /// </summary>
        public float LaserModulationDelay { get; set; }

        /// <summary>
        /// The amount of time to skew the pulse.
        /// Set the PulseSkew to a negative value to shift the laser pulses back in time. Set the PulseSkew to a positive value to shift the laser pulses forward in time.
        /// </summary>
        public float LaserPulseSkew { get; set; }

        /// <summary>
        /// The time to wait after the last pulse goes off to disable the laser.
        /// </summary>
        public float LaserOffLag { get; set; }

        /// <summary>
        /// The amount of time for the first pulse.
        /// </summary>
        public float PulseWidth1 { get; set; }

        /// <summary>
        /// The amount of time for the second pulse.
        /// </summary>
        public float PulseWidth2 { get; set; }

        /// <summary>
        /// if 'true', the laser will use 'pulse burst mode'.
        /// if 'false', the laser will use 'single pulse mode'.
        /// </summary>
        public bool UsePulseBurstMode { get; set; }

        /// <summary>
        /// The list of points to jump and fire
        /// </summary>
        [ComVisible(false)]
        public IList<DrillPulse> DrillPulseList { get; set; }

        /// <summary>
        /// Clones the drill pattern
        /// </summary>
        /// <returns>The cloned drill pattern</returns>
        public override DrillPattern Clone()
        {
            // Creates an object of this same obsolete type, so the clone keeps the JumpAndFire
            // pattern type.
            var pattern = new JumpAndFireDrillShapePattern();
            foreach (var pulse in DrillPulseList)
            {
                // Pulses are cloned one by one, so the clone shares none of them with the
                // original.
                pattern.AddDrillPulse(pulse.Clone());
            }
            pattern.LaserModulationDelay = LaserModulationDelay;
            pattern.LaserPulseSkew = LaserPulseSkew;
            pattern.LaserOffLag = LaserOffLag;
            pattern.PulseWidth1 = PulseWidth1;
            pattern.PulseWidth2 = PulseWidth2;
            pattern.UsePulseBurstMode = UsePulseBurstMode;

            return pattern;

        }
    }
}
