using WelveVex.ScanDevice.Base;

namespace WinMarkProConverter.Variables
{
    /// <summary>
    /// Default laser settings for an entity. Each entity owns its own instance, and
    /// ReadPropertyList fills it from the job file.
    /// </summary>
    public class LaserProperties : ICommonProperties
    {
        
        #region:- Global Variables
        VelocityCompensationProperties velocityCompensation;
        WobbleProperties wobble;
        float DistanceUnit = 25.4f;
        #endregion
        #region:- Constructors
        public LaserProperties()
        {
            velocityCompensation = new VelocityCompensationProperties();
            wobble = new WobbleProperties();

            // The speeds are divided by 25.4, so 1000 becomes about 39.37 and 2000 about 78.74 per
            // time unit.
            this.Marking_Speed = 1000/DistanceUnit;
            this.Jump_Speed = 2000/DistanceUnit;
            this.Power_Percentage = 50;
            this.Pulse_Waveform = 27;
            this.Duty_Cycle_CH1 = 50;
            this.Duty_Cycle_CH2 = 50;
            this.Modulation_Frequency = 80;
            this.wobble.Overlap_Percentage = 80;
            this.wobble.Thickness = 0;
            this.Repeat_Count = 1;
            this.Mark_Delay = 100;
            this.Jump_Delay = 100;
            this.Poly_Delay = 50;
            this.Laser_On_Delay = 50;
            this.Laser_Off_Delay = 75;
            this.Pipeline_Delay = 0;
            this.velocityCompensation.Mode = "Disabled"; //Found in converted SCA file. Manual is not providing this key word.
            this.velocityCompensation.Limit = 50;
            this.velocityCompensation.Aggressiveness = 1200;//SLO
            this.Max_Radial_Error = 0.1f;
            // 0.7853982 rad is π/4, which is 45 degrees.
            this.Break_Angle = 0.7853982f;//SLO

        }
        #endregion

        #region:- Properties Declaration
        /// <summary>
        /// Gets and sets the Power_Percentage seen in SLO Process Properties Panel.
        /// </summary>
        public float Power_Percentage { get; set; }
        /// <summary>
        /// Gets and sets the Marking_Speed seen in SLO Process Properties Panel.
        /// </summary>
        public float Marking_Speed { get; set; }
        /// <summary>
        /// Gets and sets the Frequency seen in SLO Process Properties Panel.
        /// </summary>
        public float Modulation_Frequency { get; set; }
        /// <summary>
        /// Gets and sets the Pulse_Waveform seen in SLO Process Properties Panel.
        /// </summary>
        public float Pulse_Waveform { get; set; }
        /// <summary>
        /// Gets and sets the Duty_Cycle_CH1 seen in SLO Process Properties Panel.
        /// </summary>
        public float Duty_Cycle_CH1 { get; set; }
        /// <summary>
        /// Gets and sets the Duty_Cycle_CH2 seen in SLO Process Properties Panel.
        /// </summary>
        public float Duty_Cycle_CH2 { get; set; }
        /// <summary>
        /// Gets and sets the Laser_On_Delay seen in SLO Standard Advanced Process All Properties Panel.
        /// </summary>
        public float Laser_On_Delay { get; set; }
        /// <summary>
        /// Gets and sets the Laser_Off_Delay seen in SLO Standard Advanced Process All Properties Panel.
        /// </summary>
        public float Laser_Off_Delay { get; set; }
        /// <summary>
        /// Gets and sets the Mark_Delay seen in SLO Standard Advanced Process All Properties Panel.
        /// </summary>
        public float Mark_Delay { get; set; }
        /// <summary>
        /// Gets and sets the Poly_Delay seen in SLO Standard Advanced Process All Properties Panel.
        /// </summary>
        public float Poly_Delay { get; set; }
        /// <summary>
        /// Gets and sets the Jump_Delay seen in SLO Standard Advanced Process All Properties Panel.
        /// </summary>
        public float Jump_Delay { get; set; }
        /// <summary>
        /// Gets and sets the Jump_Speed seen in SLO Standard Advanced Process All Properties Panel.
        /// </summary>
        public float Jump_Speed { get; set; }
        /// <summary>
        /// Gets and sets the Repeat_Count seen in SLO Standard Advanced Process All Properties Panel.
        /// </summary>
        public float Repeat_Count { get; set; }
        
        /// <summary>
        /// Gets and sets the Pipeline_Delay seen in SLO Standard Advanced Process All Properties Panel.
        /// </summary>
        public float Pipeline_Delay { get; set; }
        
        /// <summary>
        /// Gets and sets the wobble properties.
        /// </summary>
        public WobbleProperties Wobble
        {
            get
            {
                return this.wobble;
            }
            set
            {
                this.wobble = value;
            }
        }

        /// <summary>
        /// Gets and sets the Mode, Aggressiveness, Limit as seen in SLO Standard Velocity Compensation Properties Panel.
        /// </summary>
        public VelocityCompensationProperties Velocity_Compensation
        {
            get
            {
                return this.velocityCompensation;
            }
            set
            {
                this.velocityCompensation = value;
            }
        }

        /// <summary>
        /// Gets and sets the Max_Radial_Error, Break_Angle as seen in SLO Standard Corner Properties Panel.
        /// </summary>
        public float Max_Radial_Error { get; set; }
        /// <summary>
        /// Gets and sets the Max_Radial_Error, Break_Angle as seen in SLO Standard Corner Properties Panel.
        /// </summary>
        public float Break_Angle { get; set; }
        #endregion
    }

}
