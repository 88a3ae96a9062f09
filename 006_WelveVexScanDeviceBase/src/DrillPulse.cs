using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// One pulse of a burst: the laser is on for PulseOnTime and off for PulseOffTime, repeated
    /// PulseIterations times.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class DrillPulse
    {
        [SmapiCppIncluded]
        public DrillPulse()
        {
        }

        [SmapiCppIncluded]
        public DrillPulse(float pulseOnTime, float pulseOffTime, int pulseIterations)
        {
            PulseOnTime = pulseOnTime;
            PulseOffTime = pulseOffTime;
            PulseIterations = pulseIterations;
        }

        [SmapiCppIncluded]
        public float PulseOnTime { get; set; }

        [SmapiCppIncluded]
        public float PulseOffTime { get; set; }

        [SmapiCppIncluded]
        public int PulseIterations { get; set; }

        /// <summary>
        /// Creates a copy of this pulse.
        /// </summary>
        [SmapiCppIgnored]
        public DrillPulse Clone()
        {
            return new DrillPulse(PulseOnTime, PulseOffTime, PulseIterations);
        }
    }
}
