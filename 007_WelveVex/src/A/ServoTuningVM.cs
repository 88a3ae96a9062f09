using System.Xml;

namespace A
{
    using WelveVex.ScanDevice.EC1000;
    using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;

    /// <summary>
    /// View model for the servo tuning of the X, Y and optional Z axes. It mirrors a
    /// ServoConfiguration as flat per-axis properties.
    /// </summary>
    internal class ServoTuningVM : DeviceConfigurationVM
    {
        /// <summary>
        /// The servo configuration.
        /// </summary>
        private readonly ServoConfiguration servoConfiguration;

        /// <summary>
        /// Backing field for the AxisIDX property. 
        /// </summary>
        private string axisIdX;

        /// <summary>
        /// Backing field for the CommandGainX property. 
        /// </summary>
        private float commandGainX;

        /// <summary>
        /// Backing field for the AccelFFX property. 
        /// </summary>
        private float accelFFX;

        /// <summary>
        /// Backing field for the BandwidthHzX property. 
        /// </summary>
        private float bandwidthHzX;

        /// <summary>
        /// Backing field for the DampingX property. 
        /// </summary>
        private float dampingX;

        /// <summary>
        /// Backing field for the FilterTimeSecX property. 
        /// </summary>
        private float filterTimeSecX;

        /// <summary>
        /// Backing field for the IntegratorBandWidthHzX property. 
        /// </summary>
        private float integratorBandWidthHzX;

        /// <summary>
        /// Backing field for the MaxAccelX property. 
        /// </summary>
        private float maxAccelX;

        /// <summary>
        /// Backing field for the MaxVelocityX property. 
        /// </summary>
        private float maxVelocityX;

        /// <summary>
        /// Backing field for the PositionFFX property. 
        /// </summary>
        private float positionFFX;

        /// <summary>
        /// Backing field for the VelocityFFX property. 
        /// </summary>
        private float velocityFFX;

        /// <summary>
        /// Backing field for the DAC_FullScaleVoltsX property. 
        /// </summary>
        private float dacFullScaleVoltsX;

        /// <summary>
        /// Backing field for the CommandFilterTypeX property. 
        /// </summary>
        private int commandFilterTypeX;

        /// <summary>
        /// Backing field for the CommandFilterFrequencyX property. 
        /// </summary>
        private float commandFilterFrequencyX;

        /// <summary>
        /// Backing field for the CommandFilterDecayX property. 
        /// </summary>
        private double commandFilterDecayX;

        /// <summary>
        /// Backing field for the CurrentLoopPole1X property. 
        /// </summary>
        private double currentLoopPole1X;

        /// <summary>
        /// Backing field for the CurrentLoopPole2X property. 
        /// </summary>
        private double currentLoopPole2X;

        /// <summary>
        /// Backing field for the ResPoleX property. 
        /// </summary>
        private float resPoleX;

        /// <summary>
        /// Backing field for the PID_DelayX property. 
        /// </summary>
        private double pidDelayX;

        /// <summary>
        /// Backing field for the ResistanceX property. 
        /// </summary>
        private double resistanceX;

        /// <summary>
        /// Backing field for the InductanceX property. 
        /// </summary>
        private double inductanceX;

        /// <summary>
        /// Backing field for the TorqueConnstX property. 
        /// </summary>
        private double torqueConnstX;

        /// <summary>
        /// Backing field for the InertiaX property. 
        /// </summary>
        private double inertiaX;

        /// <summary>
        /// Backing field for the LimiterTypeX property. 
        /// </summary>
        private LimiterType limiterTypeX;

        /// <summary>
        /// Backing field for the ModelDelayX property. 
        /// </summary>
        private double modelDelayX;

        /// <summary>
        /// Backing field for the AxisIDY property. 
        /// </summary>
        private string axisIdY;

        /// <summary>
        /// Backing field for the CommandGainY property. 
        /// </summary>
        private float commandGainY;

        /// <summary>
        /// Backing field for the AccelFFY property. 
        /// </summary>
        private float accelFFY;

        /// <summary>
        /// Backing field for the BandwidthHzY property. 
        /// </summary>
        private float bandwidthHzY;

        /// <summary>
        /// Backing field for the DampingY property. 
        /// </summary>
        private float dampingY;

        /// <summary>
        /// Backing field for the FilterTimeSecY property. 
        /// </summary>
        private float filterTimeSecY;

        /// <summary>
        /// Backing field for the IntegratorBandWidthHzY property. 
        /// </summary>
        private float integratorBandWidthHzY;

        /// <summary>
        /// Backing field for the MaxAccelY property. 
        /// </summary>
        private float maxAccelY;

        /// <summary>
        /// Backing field for the MaxVelocityY property. 
        /// </summary>
        private float maxVelocityY;

        /// <summary>
        /// Backing field for the PositionFFY property. 
        /// </summary>
        private float positionFFY;

        /// <summary>
        /// Backing field for the VelocityFFY property. 
        /// </summary>
        private float velocityFFY;

        /// <summary>
        /// Backing field for the DAC_FullScaleVoltsY property. 
        /// </summary>
        private float dacFullScaleVoltsY;

        /// <summary>
        /// Backing field for the CommandFilterTypeY property. 
        /// </summary>
        private int commandFilterTypeY;

        /// <summary>
        /// Backing field for the CommandFilterFrequencyY property. 
        /// </summary>
        private float commandFilterFrequencyY;

        /// <summary>
        /// Backing field for the CommandFilterDecayY property. 
        /// </summary>
        private double commandFilterDecayY;

        /// <summary>
        /// Backing field for the CurrentLoopPole1Y property. 
        /// </summary>
        private double currentLoopPole1Y;

        /// <summary>
        /// Backing field for the CurrentLoopPole2Y property. 
        /// </summary>
        private double currentLoopPole2Y;

        /// <summary>
        /// Backing field for the ResPoleY property. 
        /// </summary>
        private float resPoleY;

        /// <summary>
        /// Backing field for the PID_DelayY property. 
        /// </summary>
        private double pidDelayY;

        /// <summary>
        /// Backing field for the ResistanceY property. 
        /// </summary>
        private double resistanceY;

        /// <summary>
        /// Backing field for the InductanceY property. 
        /// </summary>
        private double inductanceY;

        /// <summary>
        /// Backing field for the TorqueConnstY property. 
        /// </summary>
        private double torqueConnstY;

        /// <summary>
        /// Backing field for the InertiaY property. 
        /// </summary>
        private double inertiaY;

        /// <summary>
        /// Backing field for the LimiterTypeY property. 
        /// </summary>
        private LimiterType limiterTypeY;

        /// <summary>
        /// Backing field for the ModelDelayY property. 
        /// </summary>
        private double modelDelayY;

        /// <summary>
        /// Backing field for the AxisIDZ property. 
        /// </summary>
        private string axisIdZ;

        /// <summary>
        /// Backing field for the CommandGainZ property. 
        /// </summary>
        private float commandGainZ;

        /// <summary>
        /// Backing field for the AccelFFZ property. 
        /// </summary>
        private float accelFFZ;

        /// <summary>
        /// Backing field for the BandwidthHzZ property. 
        /// </summary>
        private float bandwidthHzZ;

        /// <summary>
        /// Backing field for the DampingZ property. 
        /// </summary>
        private float dampingZ;

        /// <summary>
        /// Backing field for the FilterTimeSecZ property. 
        /// </summary>
        private float filterTimeSecZ;

        /// <summary>
        /// Backing field for the IntegratorBandWidthHzZ property. 
        /// </summary>
        private float integratorBandWidthHzZ;

        /// <summary>
        /// Backing field for the MaxAccelZ property. 
        /// </summary>
        private float maxAccelZ;

        /// <summary>
        /// Backing field for the MaxVelocityZ property. 
        /// </summary>
        private float maxVelocityZ;

        /// <summary>
        /// Backing field for the PositionFFZ property. 
        /// </summary>
        private float positionFFZ;

        /// <summary>
        /// Backing field for the VelocityFFZ property. 
        /// </summary>
        private float velocityFFZ;

        /// <summary>
        /// Backing field for the DAC_FullScaleVoltsZ property. 
        /// </summary>
        private float dacFullScaleVoltsZ;

        /// <summary>
        /// Backing field for the CommandFilterTypeZ property. 
        /// </summary>
        private int commandFilterTypeZ;

        /// <summary>
        /// Backing field for the CommandFilterFrequencyZ property. 
        /// </summary>
        private float commandFilterFrequencyZ;

        /// <summary>
        /// Backing field for the CommandFilterDecayZ property. 
        /// </summary>
        private double commandFilterDecayZ;

        /// <summary>
        /// Backing field for the CurrentLoopPole1Z property. 
        /// </summary>
        private double currentLoopPole1Z;

        /// <summary>
        /// Backing field for the CurrentLoopPole2Z property. 
        /// </summary>
        private double currentLoopPole2Z;

        /// <summary>
        /// Backing field for the ResPoleZ property. 
        /// </summary>
        private float resPoleZ;

        /// <summary>
        /// Backing field for the PID_DelayZ property. 
        /// </summary>
        private double pidDelayZ;

        /// <summary>
        /// Backing field for the ResistanceZ property. 
        /// </summary>
        private double resistanceZ;

        /// <summary>
        /// Backing field for the InductanceZ property. 
        /// </summary>
        private double inductanceZ;

        /// <summary>
        /// Backing field for the TorqueConnstZ property. 
        /// </summary>
        private double torqueConnstZ;

        /// <summary>
        /// Backing field for the InertiaZ property. 
        /// </summary>
        private double inertiaZ;

        /// <summary>
        /// Backing field for the LimiterTypeZ property. 
        /// </summary>
        private LimiterType limiterTypeZ;

        /// <summary>
        /// Backing field for the ModelDelayZ property. 
        /// </summary>
        private double modelDelayZ;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServoTuningVM"/> class.
        /// </summary>
        /// <param name="servoConfiguration">
        /// The servo configuration.
        /// </param>
        public ServoTuningVM(ServoConfiguration servoConfiguration)
        {
            // The configuration is stored by reference and not copied. Every later read, write and
            // save goes through this shared instance.
            this.servoConfiguration = servoConfiguration;
        }

        /// <summary>
        /// Gets or sets the X-axis identifier.
        /// </summary>
        public string AxisIDX
        {
            get
            {
                return this.axisIdX;
            }

            set
            {
                this.axisIdX = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the X-axis command gain.
        /// </summary>
        public float CommandGainX
        {
            get
            {
                return this.commandGainX;
            }

            set
            {
                this.commandGainX = value;
            }
        }

        /// <summary>
        /// Gets or sets the X-acceleration feedforward gain.
        /// </summary>
        public float AccelFFX
        {
            get
            {
                return this.accelFFX;
            }

            set
            {
                this.accelFFX = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the X-axis settling servo bandwidth.
        /// </summary>
        public float BandwidthHzX
        {
            get
            {
                return this.bandwidthHzX;
            }

            set
            {
                this.bandwidthHzX = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the damping.
        /// </summary>
        public float DampingX
        {
            get
            {
                return this.dampingX;
            }

            set
            {
                this.dampingX = value;
            }
        }

        /// <summary>
        /// Gets or sets the filter time in seconds.
        /// </summary>
        public float FilterTimeSecX
        {
            get
            {
                return this.filterTimeSecX;
            }

            set
            {
                this.filterTimeSecX = value;
            }
        }

        /// <summary>
        /// Gets or sets the X-axis integrator band width.
        /// </summary>
        public float IntegratorBandWidthHzX
        {
            get
            {
                return this.integratorBandWidthHzX;
            }

            set
            {
                this.integratorBandWidthHzX = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum acceleration.
        /// </summary>
        public float MaxAccelX
        {
            get
            {
                return this.maxAccelX;
            }

            set
            {
                this.maxAccelX = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum velocity.
        /// </summary>
        public float MaxVelocityX
        {
            get
            {
                return this.maxVelocityX;
            }

            set
            {
                this.maxVelocityX = value;
            }
        }

        /// <summary>
        /// Gets or sets the position feed forward.
        /// </summary>
        public float PositionFFX
        {
            get
            {
                return this.positionFFX;
            }

            set
            {
                this.positionFFX = value;
            }
        }

        /// <summary>
        /// Gets or sets the velocity feed forward.
        /// </summary>
        public float VelocityFFX
        {
            get
            {
                return this.velocityFFX;
            }

            set
            {
                this.velocityFFX = value;
            }
        }

        /// <summary>
        /// Gets or sets the DAC full scale voltage.
        /// </summary>
        public float DAC_FullScaleVoltsX
        {
            get
            {
                return this.dacFullScaleVoltsX;
            }

            set
            {
                this.dacFullScaleVoltsX = value;
            }
        }

        /// <summary>
        /// Gets or sets the command filter type.
        /// </summary>
        public int CommandFilterTypeX
        {
            get
            {
                return this.commandFilterTypeX;
            }

            set
            {
                this.commandFilterTypeX = value;
            }
        }

        /// <summary>
        /// Gets or sets the command filter frequency(Hz).
        /// </summary>
        public float CommandFilterFrequencyX
        {
            get
            {
                return this.commandFilterFrequencyX;
            }

            set
            {
                this.commandFilterFrequencyX = value;
            }
        }

        /// <summary>
        /// Gets or sets the command filter decay time (s).
        /// </summary>
        public double CommandFilterDecayX
        {
            get
            {
                return this.commandFilterDecayX;
            }

            set
            {
                this.commandFilterDecayX = value;
            }
        }

        /// <summary>
        /// Gets or sets the X-axis current loop pole.
        /// </summary>
        public double CurrentLoopPole1X
        {
            get
            {
                return this.currentLoopPole1X;
            }

            set
            {
                this.currentLoopPole1X = value;
            }
        }

        /// <summary>
        /// Gets or sets the X-axis current loop pole.
        /// </summary>
        public double CurrentLoopPole2X
        {
            get
            {
                return this.currentLoopPole2X;
            }

            set
            {
                this.currentLoopPole2X = value;
            }
        }

        /// <summary>
        /// Gets or sets the resistance pole (Hz).
        /// </summary>
        public float ResPoleX
        {
            get
            {
                return this.resPoleX;
            }

            set
            {
                this.resPoleX = value;
            }
        }

        /// <summary>
        /// Gets or sets the pid delay.
        /// </summary>
        public double PID_DelayX
        {
            get
            {
                return this.pidDelayX;
            }

            set
            {
                this.pidDelayX = value;
            }
        }

        /// <summary>
        /// Gets or sets the resistance .
        /// </summary>
        public double ResistanceX
        {
            get
            {
                return this.resistanceX;
            }

            set
            {
                this.resistanceX = value;
            }
        }

        /// <summary>
        /// Gets or sets the inductance (h).
        /// </summary>
        public double InductanceX
        {
            get
            {
                return this.inductanceX;
            }

            set
            {
                this.inductanceX = value;
            }
        }

        /// <summary>
        /// Gets or sets the torque constant(Nm/a).
        /// </summary>
        public double TorqueConnstX
        {
            get
            {
                return this.torqueConnstX;
            }

            set
            {
                this.torqueConnstX = value;
            }
        }

        /// <summary>
        /// Gets or sets the inertia (kgm^2).
        /// </summary>
        public double InertiaX
        {
            get
            {
                return this.inertiaX;
            }

            set
            {
                this.inertiaX = value;
            }
        }

        /// <summary>
        /// Gets or sets the limiter type.
        /// </summary>
        public LimiterType LimiterTypeX
        {
            get
            {
                return this.limiterTypeX;
            }

            set
            {
                this.limiterTypeX = value;
            }
        }

        /// <summary>
        /// Gets or sets the model delay.
        /// </summary>
        public double ModelDelayX
        {
            get
            {
                return this.modelDelayX;
            }

            set
            {
                this.modelDelayX = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y-axis identifier.
        /// </summary>
        public string AxisIDY
        {
            get
            {
                return this.axisIdY;
            }

            set
            {
                this.axisIdY = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y-axis command gain.
        /// </summary>
        public float CommandGainY
        {
            get
            {
                return this.commandGainY;
            }

            set
            {
                this.commandGainY = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y-acceleration feedforward gain.
        /// </summary>
        public float AccelFFY
        {
            get
            {
                return this.accelFFY;
            }

            set
            {
                this.accelFFY = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y-axis settling servo bandwidth.
        /// </summary>
        public float BandwidthHzY
        {
            get
            {
                return this.bandwidthHzY;
            }

            set
            {
                this.bandwidthHzY = value;
            }
        }

        /// <summary>
        /// Gets or sets the damping.
        /// </summary>
        public float DampingY
        {
            get
            {
                return this.dampingY;
            }

            set
            {
                this.dampingY = value;
            }
        }

        /// <summary>
        /// Gets or sets the filter time in seconds.
        /// </summary>
        public float FilterTimeSecY
        {
            get
            {
                return this.filterTimeSecY;
            }

            set
            {
                this.filterTimeSecY = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y-axis integrator band width.
        /// </summary>
        public float IntegratorBandWidthHzY
        {
            get
            {
                return this.integratorBandWidthHzY;
            }

            set
            {
                this.integratorBandWidthHzY = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum acceleration Y-axis.
        /// </summary>
        public float MaxAccelY
        {
            get
            {
                return this.maxAccelY;
            }

            set
            {
                this.maxAccelY = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum velocity Y-axis.
        /// </summary>
        public float MaxVelocityY
        {
            get
            {
                return this.maxVelocityY;
            }

            set
            {
                this.maxVelocityY = value;
            }
        }

        /// <summary>
        /// Gets or sets the position feed forward.
        /// </summary>
        public float PositionFFY
        {
            get
            {
                return this.positionFFY;
            }

            set
            {
                this.positionFFY = value;
            }
        }

        /// <summary>
        /// Gets or sets the velocity feed forwarod Y-axis.
        /// </summary>
        public float VelocityFFY
        {
            get
            {
                return this.velocityFFY;
            }

            set
            {
                this.velocityFFY = value;
            }
        }

        /// <summary>
        /// Gets or sets the DAC full scale voltage.
        /// </summary>
        public float DAC_FullScaleVoltsY
        {
            get
            {
                return this.dacFullScaleVoltsY;
            }

            set
            {
                this.dacFullScaleVoltsY = value;
            }
        }

        /// <summary>
        /// Gets or sets the command filter type.
        /// </summary>
        public int CommandFilterTypeY
        {
            get
            {
                return this.commandFilterTypeY;
            }

            set
            {
                this.commandFilterTypeY = value;
            }
        }

        /// <summary>
        /// Gets or sets the command filter frequency.
        /// </summary>
        public float CommandFilterFrequencyY
        {
            get
            {
                return this.commandFilterFrequencyY;
            }

            set
            {
                this.commandFilterFrequencyY = value;
            }
        }

        /// <summary>
        /// Gets or sets the command filter decay time (s).
        /// </summary>
        public double CommandFilterDecayY
        {
            get
            {
                return this.commandFilterDecayY;
            }

            set
            {
                this.commandFilterDecayY = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y-axis current loop pole.
        /// </summary>
        public double CurrentLoopPole1Y
        {
            get
            {
                return this.currentLoopPole1Y;
            }

            set
            {
                this.currentLoopPole1Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y-axis current loop pole.
        /// </summary>
        public double CurrentLoopPole2Y
        {
            get
            {
                return this.currentLoopPole2Y;
            }

            set
            {
                this.currentLoopPole2Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the resistance pole (Hz).
        /// </summary>
        public float ResPoleY
        {
            get
            {
                return this.resPoleY;
            }

            set
            {
                this.resPoleY = value;
            }
        }

        /// <summary>
        /// Gets or sets the pid delay.
        /// </summary>
        public double PID_DelayY
        {
            get
            {
                return this.pidDelayY;
            }

            set
            {
                this.pidDelayY = value;
            }
        }

        /// <summary>
        /// Gets or sets the resistance .
        /// </summary>
        public double ResistanceY
        {
            get
            {
                return this.resistanceY;
            }

            set
            {
                this.resistanceY = value;
            }
        }

        /// <summary>
        /// Gets or sets the inductance OF A MOTOR(H).
        /// </summary>
        public double InductanceY
        {
            get
            {
                return this.inductanceY;
            }

            set
            {
                this.inductanceY = value;
            }
        }

        /// <summary>
        /// Gets or sets the torque constant (Nm/a).
        /// </summary>
        public double TorqueConnstY
        {
            get
            {
                return this.torqueConnstY;
            }

            set
            {
                this.torqueConnstY = value;
            }
        }

        /// <summary>
        /// Gets or sets the inertia (kgm^2).
        /// </summary>
        public double InertiaY
        {
            get
            {
                return this.inertiaY;
            }

            set
            {
                this.inertiaY = value;
            }
        }

        /// <summary>
        /// Gets or sets the limiter type.
        /// </summary>
        public LimiterType LimiterTypeY
        {
            get
            {
                return this.limiterTypeY;
            }

            set
            {
                this.limiterTypeY = value;
            }
        }

        /// <summary>
        /// Gets or sets the model delay.
        /// </summary>
        public double ModelDelayY
        {
            get
            {
                return this.modelDelayY;
            }

            set
            {
                this.modelDelayY = value;
            }
        }

        /// <summary>
        /// Gets or sets the Z-axis identifier.
        /// </summary>
        public string AxisIDZ
        {
            get
            {
                return this.axisIdZ;
            }

            set
            {
                this.axisIdZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the Z-axis command gain.
        /// </summary>
        public float CommandGainZ
        {
            get
            {
                return this.commandGainZ;
            }

            set
            {
                this.commandGainZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the Z-acceleration feedforward gain.
        /// </summary>
        public float AccelFFZ
        {
            get
            {
                return this.accelFFZ;
            }

            set
            {
                this.accelFFZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the Z-axis settling servo bandwidth.
        /// </summary>
        public float BandwidthHzZ
        {
            get
            {
                return this.bandwidthHzZ;
            }

            set
            {
                this.bandwidthHzZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the damping.
        /// </summary>
        public float DampingZ
        {
            get
            {
                return this.dampingZ;
            }

            set
            {
                this.dampingZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the filter time in seconds.
        /// </summary>
        public float FilterTimeSecZ
        {
            get
            {
                return this.filterTimeSecZ;
            }

            set
            {
                this.filterTimeSecZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the Z-axis integrator band width.
        /// </summary>
        public float IntegratorBandWidthHzZ
        {
            get
            {
                return this.integratorBandWidthHzZ;
            }

            set
            {
                this.integratorBandWidthHzZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum acceleration Z-axis.
        /// </summary>
        public float MaxAccelZ
        {
            get
            {
                return this.maxAccelZ;
            }

            set
            {
                this.maxAccelZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum velocity.
        /// </summary>
        public float MaxVelocityZ
        {
            get
            {
                return this.maxVelocityZ;
            }

            set
            {
                this.maxVelocityZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the position feed forward.
        /// </summary>
        public float PositionFFZ
        {
            get
            {
                return this.positionFFZ;
            }

            set
            {
                this.positionFFZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the velocity feed forward.
        /// </summary>
        public float VelocityFFZ
        {
            get
            {
                return this.velocityFFZ;
            }

            set
            {
                this.velocityFFZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the DAC full scale voltage.
        /// </summary>
        public float DAC_FullScaleVoltsZ
        {
            get
            {
                return this.dacFullScaleVoltsZ;
            }

            set
            {
                this.dacFullScaleVoltsZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the command filter type.
        /// </summary>
        public int CommandFilterTypeZ
        {
            get
            {
                return this.commandFilterTypeZ;
            }

            set
            {
                this.commandFilterTypeZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the command filter frequency.
        /// </summary>
        public float CommandFilterFrequencyZ
        {
            get
            {
                return this.commandFilterFrequencyZ;
            }

            set
            {
                this.commandFilterFrequencyZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the command filter decay time (s).
        /// </summary>
        public double CommandFilterDecayZ
        {
            get
            {
                return this.commandFilterDecayZ;
            }

            set
            {
                this.commandFilterDecayZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the current loop pole for Z-axis.
        /// </summary>
        public double CurrentLoopPole1Z
        {
            get
            {
                return this.currentLoopPole1Z;
            }

            set
            {
                this.currentLoopPole1Z = value;
            }
        }

        /// <summary>
        /// Gets or sets the current loop pole for Z-axis.
        /// </summary>
        public double CurrentLoopPole2Z
        {
            get
            {
                return this.currentLoopPole2Z;
            }

            set
            {
                this.currentLoopPole2Z = value;
            }
        }

        /// <summary>
        /// Gets or sets the Z-axis resistance pole (Hz).
        /// </summary>
        public float ResPoleZ
        {
            get
            {
                return this.resPoleZ;
            }

            set
            {
                this.resPoleZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the pid delay.
        /// </summary>
        public double PID_DelayZ
        {
            get
            {
                return this.pidDelayZ;
            }

            set
            {
                this.pidDelayZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the resistance .
        /// </summary>
        public double ResistanceZ
        {
            get
            {
                return this.resistanceZ;
            }

            set
            {
                this.resistanceZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the inductance OF A MOTOR(H).
        /// </summary>
        public double InductanceZ
        {
            get
            {
                return this.inductanceZ;
            }

            set
            {
                this.inductanceZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the torque constant (Nm/a).
        /// </summary>
        public double TorqueConnstZ
        {
            get
            {
                return this.torqueConnstZ;
            }

            set
            {
                this.torqueConnstZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the inertia (kgm^2).
        /// </summary>
        public double InertiaZ
        {
            get
            {
                return this.inertiaZ;
            }

            set
            {
                this.inertiaZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the limiter type.
        /// </summary>
        public LimiterType LimiterTypeZ
        {
            get
            {
                return this.limiterTypeZ;
            }

            set
            {
                this.limiterTypeZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the model delay.
        /// </summary>
        public double ModelDelayZ
        {
            get
            {
                return this.modelDelayZ;
            }

            set
            {
                this.modelDelayZ = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is z axis data exist.
        /// </summary>
        public bool IsZAxisDataExist
        {
            get
            {
                // A missing configuration counts as having no Z axis here. The other members still
                // dereference the configuration directly.
                if (this.servoConfiguration != null)
                {
                    // The Z axis is treated as present exactly when its parameter object is
                    // non-null. No individual field is checked.
                    return this.servoConfiguration.ServoParametersZ != null;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the configuration category.
        /// </summary>
        public override ConfigurationCategory ConfigurationCategory
        {
            get
            {
                // This fixed category is the only one this view model reports.
                return ConfigurationCategory.ServoConfiguration;
            }
        }

        /// <summary>
        /// Gets the xml data.
        /// </summary>
        public override string XmlData
        {
            get
            {
                // The XML is produced fresh from the configuration on every read, so it reflects
                // UpdateData only after that has been called.
                return this.servoConfiguration.Serialize();
            }
        }

        /// <summary>
        /// The initialize VM.
        /// </summary>
        public override void InitializeVM()
        {
            // X and Y are read without a null check, so this needs a configuration whose X and Y
            // parameters and their CommandFilter objects are all present.
            this.AxisIDX = this.servoConfiguration.ServoParametersX.AxisId;
            this.CommandGainX = this.servoConfiguration.ServoParametersX.ServoRadiansPerVolt;
            this.AccelFFX = this.servoConfiguration.ServoParametersX.AccelerationFF;
            this.BandwidthHzX = this.servoConfiguration.ServoParametersX.BandwidthHZ;
            this.DampingX = this.servoConfiguration.ServoParametersX.Damping;
            this.FilterTimeSecX = this.servoConfiguration.ServoParametersX.FilterTimeSec;
            this.IntegratorBandWidthHzX = this.servoConfiguration.ServoParametersX.IntegratorBandwidthHZ;
            this.MaxAccelX = this.servoConfiguration.ServoParametersX.MaxAcceleration;
            this.MaxVelocityX = this.servoConfiguration.ServoParametersX.MaxVelocity;
            this.PositionFFX = this.servoConfiguration.ServoParametersX.PositionFF;
            this.VelocityFFX = this.servoConfiguration.ServoParametersX.VelocityFF;
            this.DAC_FullScaleVoltsX = this.servoConfiguration.ServoParametersX.DACFullScaleVolts;
            this.CurrentLoopPole1X = this.servoConfiguration.ServoParametersX.CurrentLoopPole1;
            this.CurrentLoopPole2X = this.servoConfiguration.ServoParametersX.CurrentLoopPole2;
            this.ResPoleX = this.servoConfiguration.ServoParametersX.ResPole;
            this.PID_DelayX = this.servoConfiguration.ServoParametersX.PidDelay;
            this.ResistanceX = this.servoConfiguration.ServoParametersX.Resistance;
            this.InductanceX = this.servoConfiguration.ServoParametersX.Inductance;
            this.TorqueConnstX = this.servoConfiguration.ServoParametersX.TorqueConnst;
            this.InertiaX = this.servoConfiguration.ServoParametersX.Inertia;
            this.LimiterTypeX = this.servoConfiguration.ServoParametersX.LimiterType;
            this.CommandFilterTypeX = this.servoConfiguration.ServoParametersX.CommandFilter.Type;
            this.CommandFilterFrequencyX = this.servoConfiguration.ServoParametersX.CommandFilter.Frequency;
            this.CommandFilterDecayX = this.servoConfiguration.ServoParametersX.CommandFilter.Decay;
            this.ModelDelayX = this.servoConfiguration.ServoParametersX.ModelDelay;
            this.AxisIDY = this.servoConfiguration.ServoParametersY.AxisId;
            this.CommandGainY = this.servoConfiguration.ServoParametersY.ServoRadiansPerVolt;
            this.AccelFFY = this.servoConfiguration.ServoParametersY.AccelerationFF;
            this.BandwidthHzY = this.servoConfiguration.ServoParametersY.BandwidthHZ;
            this.DampingY = this.servoConfiguration.ServoParametersY.Damping;
            this.FilterTimeSecY = this.servoConfiguration.ServoParametersY.FilterTimeSec;
            this.IntegratorBandWidthHzY = this.servoConfiguration.ServoParametersY.IntegratorBandwidthHZ;
            this.MaxAccelY = this.servoConfiguration.ServoParametersY.MaxAcceleration;
            this.MaxVelocityY = this.servoConfiguration.ServoParametersY.MaxVelocity;
            this.PositionFFY = this.servoConfiguration.ServoParametersY.PositionFF;
            this.VelocityFFY = this.servoConfiguration.ServoParametersY.VelocityFF;
            this.DAC_FullScaleVoltsY = this.servoConfiguration.ServoParametersY.DACFullScaleVolts;
            this.CurrentLoopPole1Y = this.servoConfiguration.ServoParametersY.CurrentLoopPole1;
            this.CurrentLoopPole2Y = this.servoConfiguration.ServoParametersY.CurrentLoopPole2;
            this.ResPoleY = this.servoConfiguration.ServoParametersY.ResPole;
            this.PID_DelayY = this.servoConfiguration.ServoParametersY.PidDelay;
            this.ResistanceY = this.servoConfiguration.ServoParametersY.Resistance;
            this.InductanceY = this.servoConfiguration.ServoParametersY.Inductance;
            this.TorqueConnstY = this.servoConfiguration.ServoParametersY.TorqueConnst;
            this.InertiaY = this.servoConfiguration.ServoParametersY.Inertia;
            this.LimiterTypeY = this.servoConfiguration.ServoParametersY.LimiterType;
            this.CommandFilterTypeY = this.servoConfiguration.ServoParametersY.CommandFilter.Type;
            this.CommandFilterFrequencyY = this.servoConfiguration.ServoParametersY.CommandFilter.Frequency;
            this.CommandFilterDecayY = this.servoConfiguration.ServoParametersY.CommandFilter.Decay;
            this.ModelDelayY = this.servoConfiguration.ServoParametersY.ModelDelay;
            // The Z fields are filled only when the configuration has Z parameters. Otherwise they
            // keep their earlier values, which are the type defaults on a new instance.
            if (this.IsZAxisDataExist)
            {
                this.AxisIDZ = this.servoConfiguration.ServoParametersZ.AxisId;
                this.CommandGainZ = this.servoConfiguration.ServoParametersZ.ServoRadiansPerVolt;
                this.AccelFFZ = this.servoConfiguration.ServoParametersZ.AccelerationFF;
                this.BandwidthHzZ = this.servoConfiguration.ServoParametersZ.BandwidthHZ;
                this.DampingZ = this.servoConfiguration.ServoParametersZ.Damping;
                this.FilterTimeSecZ = this.servoConfiguration.ServoParametersZ.FilterTimeSec;
                this.IntegratorBandWidthHzZ = this.servoConfiguration.ServoParametersZ.IntegratorBandwidthHZ;
                this.MaxAccelZ = this.servoConfiguration.ServoParametersZ.MaxAcceleration;
                this.MaxVelocityZ = this.servoConfiguration.ServoParametersZ.MaxVelocity;
                this.PositionFFZ = this.servoConfiguration.ServoParametersZ.PositionFF;
                this.VelocityFFZ = this.servoConfiguration.ServoParametersZ.VelocityFF;
                this.DAC_FullScaleVoltsZ = this.servoConfiguration.ServoParametersZ.DACFullScaleVolts;
                this.CurrentLoopPole1Z = this.servoConfiguration.ServoParametersZ.CurrentLoopPole1;
                this.CurrentLoopPole2Z = this.servoConfiguration.ServoParametersZ.CurrentLoopPole2;
                this.ResPoleZ = this.servoConfiguration.ServoParametersZ.ResPole;
                this.PID_DelayZ = this.servoConfiguration.ServoParametersZ.PidDelay;
                this.ResistanceZ = this.servoConfiguration.ServoParametersZ.Resistance;
                this.InductanceZ = this.servoConfiguration.ServoParametersZ.Inductance;
                this.TorqueConnstZ = this.servoConfiguration.ServoParametersZ.TorqueConnst;
                this.InertiaZ = this.servoConfiguration.ServoParametersZ.Inertia;
                this.LimiterTypeZ = this.servoConfiguration.ServoParametersZ.LimiterType;
                this.CommandFilterTypeZ = this.servoConfiguration.ServoParametersZ.CommandFilter.Type;
                this.CommandFilterFrequencyZ = this.servoConfiguration.ServoParametersZ.CommandFilter.Frequency;
                this.CommandFilterDecayZ = this.servoConfiguration.ServoParametersZ.CommandFilter.Decay;
                this.ModelDelayZ = this.servoConfiguration.ServoParametersZ.ModelDelay;
            }
        }

        /// <summary>
        /// Update data to be ready for save
        /// </summary>
        public override void UpdateData()
        {
            // This pushes the edited values back into the configuration given to the constructor,
            // which XmlData then serializes.
            this.UpdateServoConfiguration(this.servoConfiguration);
        }

        /// <summary>
        /// The save to xml file.
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        internal override void SaveCopyToDisk(string filePath)
        {
            // This writes the current view-model values into a new configuration object, so saving
            // here leaves the live device configuration untouched.
            ServoConfiguration servoConfiguration = new ServoConfiguration();

            // Here the target is the new object, but the Z check inside still looks at this
            // instance's configuration. So Z data is written to the file whenever the live
            // configuration has a Z axis.
            this.UpdateServoConfiguration(servoConfiguration);

            SaveToXmlFile(filePath, servoConfiguration);
        }

        /// <summary>
        /// Save to XML file
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        internal override void SaveToDisk(string filePath)
        {
            // This saves the live configuration exactly as it stands. Edits that have not yet been
            // pushed through UpdateData are not in the file.
            SaveToXmlFile(filePath, this.servoConfiguration);
        }

        /// <summary>
        /// The clone.
        /// </summary>
        /// <returns>
        /// Clone ServoConfiguration for the Xml data to lay on.
        /// </returns>
        internal override DeviceConfigurationVM Clone()
        {
            // The copy is built on the same ServoConfiguration instance as this one, not a
            // separate copy. Calling UpdateData on either object therefore writes into the same
            // underlying configuration.
            var item = new ServoTuningVM(this.servoConfiguration)
                            {
                                AxisIDX = this.AxisIDX,
                                CommandGainX = this.CommandGainX,
                                AccelFFX = this.AccelFFX,
                                BandwidthHzX = this.BandwidthHzX,
                                DampingX = this.DampingX,
                                FilterTimeSecX = this.FilterTimeSecX,
                                IntegratorBandWidthHzX = this.IntegratorBandWidthHzX,
                                MaxAccelX = this.MaxAccelX,
                                MaxVelocityX = this.MaxVelocityX,
                                PositionFFX = this.PositionFFX,
                                VelocityFFX = this.VelocityFFX,
                                DAC_FullScaleVoltsX = this.DAC_FullScaleVoltsX,
                                CommandFilterTypeX = this.CommandFilterTypeX,
                                CommandFilterFrequencyX = this.CommandFilterFrequencyX,
                                CommandFilterDecayX = this.CommandFilterDecayX,
                                CurrentLoopPole1X = this.CurrentLoopPole1X,
                                CurrentLoopPole2X = this.CurrentLoopPole2X,
                                ResPoleX = this.ResPoleX,
                                PID_DelayX = this.PID_DelayX,
                                ResistanceX = this.ResistanceX,
                                InductanceX = this.InductanceX,
                                TorqueConnstX = this.TorqueConnstX,
                                InertiaX = this.InertiaX,
                                LimiterTypeX = this.LimiterTypeX,
                                ModelDelayX = this.ModelDelayX,
                                AxisIDY = this.AxisIDY,
                                CommandGainY = this.CommandGainY,
                                AccelFFY = this.AccelFFY,
                                BandwidthHzY = this.BandwidthHzY,
                                DampingY = this.DampingY,
                                FilterTimeSecY = this.FilterTimeSecY,
                                IntegratorBandWidthHzY = this.IntegratorBandWidthHzY,
                                MaxAccelY = this.MaxAccelY,
                                MaxVelocityY = this.MaxVelocityY,
                                PositionFFY = this.PositionFFY,
                                VelocityFFY = this.VelocityFFY,
                                DAC_FullScaleVoltsY = this.DAC_FullScaleVoltsY,
                                CommandFilterTypeY = this.CommandFilterTypeY,
                                CommandFilterFrequencyY = this.CommandFilterFrequencyY,
                                CommandFilterDecayY = this.CommandFilterDecayY,
                                CurrentLoopPole1Y = this.CurrentLoopPole1Y,
                                CurrentLoopPole2Y = this.CurrentLoopPole2Y,
                                ResPoleY = this.ResPoleY,
                                PID_DelayY = this.PID_DelayY,
                                ResistanceY = this.ResistanceY,
                                InductanceY = this.InductanceY,
                                TorqueConnstY = this.TorqueConnstY,
                                InertiaY = this.InertiaY,
                                LimiterTypeY = this.LimiterTypeY,
                                ModelDelayY = this.ModelDelayY
                            };
            // Z values are copied only when this instance's configuration holds Z parameters.
            // Otherwise the copy keeps the defaults its fields started with.
            if (this.IsZAxisDataExist)
            {
                item.AxisIDZ = this.AxisIDZ;
                item.CommandGainZ = this.CommandGainZ;
                item.AccelFFZ = this.AccelFFZ;
                item.BandwidthHzZ = this.BandwidthHzZ;
                item.DampingZ = this.DampingZ;
                item.FilterTimeSecZ = this.FilterTimeSecZ;
                item.IntegratorBandWidthHzZ = this.IntegratorBandWidthHzZ;
                item.MaxAccelZ = this.MaxAccelZ;
                item.MaxVelocityZ = this.MaxVelocityZ;
                item.PositionFFZ = this.PositionFFZ;
                item.VelocityFFZ = this.VelocityFFZ;
                item.DAC_FullScaleVoltsZ = this.DAC_FullScaleVoltsZ;
                item.CommandFilterTypeZ = this.CommandFilterTypeZ;
                item.CommandFilterFrequencyZ = this.CommandFilterFrequencyZ;
                item.CommandFilterDecayZ = this.CommandFilterDecayZ;
                item.CurrentLoopPole1Z = this.CurrentLoopPole1Z;
                item.CurrentLoopPole2Z = this.CurrentLoopPole2Z;
                item.ResPoleZ = this.ResPoleZ;
                item.PID_DelayZ = this.PID_DelayZ;
                item.ResistanceZ = this.ResistanceZ;
                item.InductanceZ = this.InductanceZ;
                item.TorqueConnstZ = this.TorqueConnstZ;
                item.InertiaZ = this.InertiaZ;
                item.LimiterTypeZ = this.LimiterTypeZ;
                item.ModelDelayZ = this.ModelDelayZ;
            }

            return item;
        }


        /// <summary>
        /// The update servo configuration.
        /// </summary>
        /// <param name="servoConfiguration">
        /// The servo configuration.
        /// </param>
        private void UpdateServoConfiguration(ServoConfiguration servoConfiguration)
        {
            // X and Y are written unconditionally, so the target must already have non-null X and
            // Y parameter objects and CommandFilter objects.
            servoConfiguration.ServoParametersX.AxisId = this.AxisIDX;
            servoConfiguration.ServoParametersX.ServoRadiansPerVolt = this.CommandGainX;
            servoConfiguration.ServoParametersX.AccelerationFF = this.AccelFFX;
            servoConfiguration.ServoParametersX.BandwidthHZ = this.BandwidthHzX;
            servoConfiguration.ServoParametersX.Damping = this.DampingX;
            servoConfiguration.ServoParametersX.FilterTimeSec = this.FilterTimeSecX;
            servoConfiguration.ServoParametersX.IntegratorBandwidthHZ = this.IntegratorBandWidthHzX;
            servoConfiguration.ServoParametersX.MaxAcceleration = this.MaxAccelX;
            servoConfiguration.ServoParametersX.MaxVelocity = this.MaxVelocityX;
            servoConfiguration.ServoParametersX.PositionFF = this.PositionFFX;
            servoConfiguration.ServoParametersX.VelocityFF = this.VelocityFFX;
            servoConfiguration.ServoParametersX.DACFullScaleVolts = this.DAC_FullScaleVoltsX;
            servoConfiguration.ServoParametersX.CurrentLoopPole1 = this.CurrentLoopPole1X;
            servoConfiguration.ServoParametersX.CurrentLoopPole2 = this.CurrentLoopPole2X;
            servoConfiguration.ServoParametersX.ResPole = this.ResPoleX;
            // Resistance and Inductance are written before PidDelay here, while InitializeVM reads
            // PidDelay first. The order does not matter, because each assignment sets one
            // independent property.
            servoConfiguration.ServoParametersX.Resistance = this.ResistanceX;
            servoConfiguration.ServoParametersX.Inductance = this.InductanceX;
            servoConfiguration.ServoParametersX.PidDelay = this.PID_DelayX;
            servoConfiguration.ServoParametersX.TorqueConnst = this.TorqueConnstX;
            servoConfiguration.ServoParametersX.Inertia = this.InertiaX;
            servoConfiguration.ServoParametersX.LimiterType = this.LimiterTypeX;
            // The command filter values go into a nested object that is not recreated, so that
            // object must already exist on the target.
            servoConfiguration.ServoParametersX.CommandFilter.Type = this.CommandFilterTypeX;
            servoConfiguration.ServoParametersX.CommandFilter.Frequency = this.CommandFilterFrequencyX;
            servoConfiguration.ServoParametersX.CommandFilter.Decay = this.CommandFilterDecayX;
            servoConfiguration.ServoParametersX.ModelDelay = this.ModelDelayX;

            servoConfiguration.ServoParametersY.AxisId = this.AxisIDY;
            servoConfiguration.ServoParametersY.ServoRadiansPerVolt = this.CommandGainY;
            servoConfiguration.ServoParametersY.AccelerationFF = this.AccelFFY;
            servoConfiguration.ServoParametersY.BandwidthHZ = this.BandwidthHzY;
            servoConfiguration.ServoParametersY.Damping = this.DampingY;
            servoConfiguration.ServoParametersY.FilterTimeSec = this.FilterTimeSecY;
            servoConfiguration.ServoParametersY.IntegratorBandwidthHZ = this.IntegratorBandWidthHzY;
            servoConfiguration.ServoParametersY.MaxAcceleration = this.MaxAccelY;
            servoConfiguration.ServoParametersY.MaxVelocity = this.MaxVelocityY;
            servoConfiguration.ServoParametersY.PositionFF = this.PositionFFY;
            servoConfiguration.ServoParametersY.VelocityFF = this.VelocityFFY;
            servoConfiguration.ServoParametersY.DACFullScaleVolts = this.DAC_FullScaleVoltsY;
            servoConfiguration.ServoParametersY.CurrentLoopPole1 = this.CurrentLoopPole1Y;
            servoConfiguration.ServoParametersY.CurrentLoopPole2 = this.CurrentLoopPole2Y;
            servoConfiguration.ServoParametersY.ResPole = this.ResPoleY;
            servoConfiguration.ServoParametersY.Resistance = this.ResistanceY;
            servoConfiguration.ServoParametersY.Inductance = this.InductanceY;
            servoConfiguration.ServoParametersY.PidDelay = this.PID_DelayY;
            servoConfiguration.ServoParametersY.TorqueConnst = this.TorqueConnstY;
            servoConfiguration.ServoParametersY.Inertia = this.InertiaY;
            servoConfiguration.ServoParametersY.LimiterType = this.LimiterTypeY;
            servoConfiguration.ServoParametersY.CommandFilter.Type = this.CommandFilterTypeY;
            servoConfiguration.ServoParametersY.CommandFilter.Frequency = this.CommandFilterFrequencyY;
            servoConfiguration.ServoParametersY.CommandFilter.Decay = this.CommandFilterDecayY;
            servoConfiguration.ServoParametersY.ModelDelay = this.ModelDelayY;

            // Whether Z is written depends on this instance's own configuration, not on the one
            // passed in. When this instance has Z data, the target always gets a Z block, even if
            // it had none before.
            if (this.IsZAxisDataExist)
            {
                // A fresh Z parameter object replaces whatever the target held, so Z values
                // written here never merge with earlier Z settings on that target. The axis
                // identifier given in the initializer is overwritten on the next line by AxisIDZ.
                servoConfiguration.ServoParametersZ = new ServoParameters { AxisId = BJJ.A(172895) };
                servoConfiguration.ServoParametersZ.AxisId = this.AxisIDZ;
                servoConfiguration.ServoParametersZ.ServoRadiansPerVolt = this.CommandGainZ;
                servoConfiguration.ServoParametersZ.AccelerationFF = this.AccelFFZ;
                servoConfiguration.ServoParametersZ.BandwidthHZ = this.BandwidthHzZ;
                servoConfiguration.ServoParametersZ.Damping = this.DampingZ;
                servoConfiguration.ServoParametersZ.FilterTimeSec = this.FilterTimeSecZ;
                servoConfiguration.ServoParametersZ.IntegratorBandwidthHZ = this.IntegratorBandWidthHzZ;
                servoConfiguration.ServoParametersZ.MaxAcceleration = this.MaxAccelZ;
                servoConfiguration.ServoParametersZ.MaxVelocity = this.MaxVelocityZ;
                servoConfiguration.ServoParametersZ.PositionFF = this.PositionFFZ;
                servoConfiguration.ServoParametersZ.VelocityFF = this.VelocityFFZ;
                servoConfiguration.ServoParametersZ.DACFullScaleVolts = this.DAC_FullScaleVoltsZ;
                servoConfiguration.ServoParametersZ.CurrentLoopPole1 = this.CurrentLoopPole1Z;
                servoConfiguration.ServoParametersZ.CurrentLoopPole2 = this.CurrentLoopPole2Z;
                servoConfiguration.ServoParametersZ.ResPole = this.ResPoleZ;
                servoConfiguration.ServoParametersZ.Resistance = this.ResistanceZ;
                servoConfiguration.ServoParametersZ.Inductance = this.InductanceZ;
                servoConfiguration.ServoParametersZ.PidDelay = this.PID_DelayZ;
                servoConfiguration.ServoParametersZ.TorqueConnst = this.TorqueConnstZ;
                servoConfiguration.ServoParametersZ.Inertia = this.InertiaZ;
                servoConfiguration.ServoParametersZ.LimiterType = this.LimiterTypeZ;
                servoConfiguration.ServoParametersZ.CommandFilter.Type = this.CommandFilterTypeZ;
                servoConfiguration.ServoParametersZ.CommandFilter.Frequency = this.CommandFilterFrequencyZ;
                servoConfiguration.ServoParametersZ.CommandFilter.Decay = this.CommandFilterDecayZ;
                servoConfiguration.ServoParametersZ.ModelDelay = this.ModelDelayZ;
            }
        }

        /// <summary>
        /// Serializes the given configuration and writes it to the path as an XML document.
        /// </summary>
        private static void SaveToXmlFile(string filePath, ServoConfiguration servoConfiguration)
        {
            var xmlDocument = new XmlDocument();
            // Assigning InnerXml parses the serialized text, so a serializer output that is not
            // well-formed XML throws here, before anything is written to the file.
            xmlDocument.InnerXml = servoConfiguration.Serialize();

            // The document is handed on whole, and the file path is passed through unchanged.
            KEJ.A(filePath, xmlDocument);
        }
    }
}
