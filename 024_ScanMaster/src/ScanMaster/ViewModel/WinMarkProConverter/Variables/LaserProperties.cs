/*
 * Holds one pen's laser and motion settings. The constructor fills every property, including those
 * of the nested wobble and velocity-compensation objects, from stored defaults.
 */
using A;
using ScanMaster.Internal;

namespace ScanMaster.ViewModel.WinMarkProConverter.Variables
{
    public class LaserProperties : ICommonProperties
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this divisor is already set when
        /// the speeds are computed. A zero divisor would not throw, because float division gives
        /// infinity or NaN.
        /// </summary>
        private float speedScale = EncryptedNumbers.GetFloat(37963);

        public LaserProperties()
        {
            // Both nested objects are created first because the constructor writes into their
            // members below; moving these lines later would raise NullReferenceException.
            this.Velocity_Compensation = new VelocityCompensationProperties();
            this.Wobble = new WobbleProperties();
            // Only the two speeds are divided by speedScale. For example, a stored value of 500
            // with a scale of 1000 would become 0.5. Every other default is taken unscaled.
            this.Marking_Speed = EncryptedNumbers.GetFloat(37967) / this.speedScale;
            this.Jump_Speed = EncryptedNumbers.GetFloat(37971) / this.speedScale;
            this.Power_Percentage = EncryptedNumbers.GetFloat(37975);
            this.Pulse_Waveform = EncryptedNumbers.GetFloat(37979);
            this.Duty_Cycle_CH1 = EncryptedNumbers.GetFloat(37983);
            this.Duty_Cycle_CH2 = EncryptedNumbers.GetFloat(37987);
            this.Modulation_Frequency = EncryptedNumbers.GetFloat(37991);
            this.Wobble.Overlap_Percentage = EncryptedNumbers.GetFloat(37995);
            this.Wobble.Thickness = EncryptedNumbers.GetFloat(37999);
            this.Repeat_Count = EncryptedNumbers.GetFloat(38003);
            this.Mark_Delay = EncryptedNumbers.GetFloat(38007);
            this.Jump_Delay = EncryptedNumbers.GetFloat(38011);
            this.Poly_Delay = EncryptedNumbers.GetFloat(38015);
            this.Laser_On_Delay = EncryptedNumbers.GetFloat(38019);
            this.Laser_Off_Delay = EncryptedNumbers.GetFloat(38023);
            this.Pipeline_Delay = EncryptedNumbers.GetFloat(38027);
            this.Velocity_Compensation.Mode = EncryptedStrings.Get(184238);
            this.Velocity_Compensation.Limit = EncryptedNumbers.GetFloat(38031);
            this.Velocity_Compensation.Aggressiveness = EncryptedNumbers.GetInt(38035);
            this.Max_Radial_Error = EncryptedNumbers.GetFloat(38039);
            this.Break_Angle = EncryptedNumbers.GetFloat(38043);
        }

        public float Power_Percentage { get; set; }

        public float Marking_Speed { get; set; }

        public float Modulation_Frequency { get; set; }

        public float Pulse_Waveform { get; set; }

        public float Duty_Cycle_CH1 { get; set; }

        public float Duty_Cycle_CH2 { get; set; }

        public float Laser_On_Delay { get; set; }

        public float Laser_Off_Delay { get; set; }

        public float Mark_Delay { get; set; }

        public float Poly_Delay { get; set; }

        public float Jump_Delay { get; set; }

        public float Jump_Speed { get; set; }

        /// <summary>
        /// Kept as a float; SaveProperties fills it with float.Parse, so text such as "2.5" is
        /// stored as is.
        /// </summary>
        public float Repeat_Count { get; set; }

        public float Pipeline_Delay { get; set; }

        public WobbleProperties Wobble { get; set; }

        public VelocityCompensationProperties Velocity_Compensation { get; set; }

        public float Max_Radial_Error { get; set; }

        /// <summary>
        /// SaveProperties writes a scaled value here, not the raw parsed number.
        /// </summary>
        public float Break_Angle { get; set; }
    }
}
