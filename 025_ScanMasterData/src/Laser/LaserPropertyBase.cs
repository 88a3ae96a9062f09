using System;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.Data.Laser
{
    /// <summary>
    /// The laser settings shared by a shape's laser properties and a laser variable's properties.
    /// Each value is virtual so that LaserProperties can read it from a linked variable instead.
    /// </summary>
    [Serializable]
    public abstract class LaserPropertyBase
    {
        private WobblePattern wobblePattern;

        public virtual float Power { get; set; }
        public virtual float MarkingSpeed { get; set; }
        public virtual float JumpSpeed { get; set; }
        public virtual int JumpDelay { get; set; }
        public virtual int LaserOnDelay { get; set; }
        public virtual int LaserOffDelay { get; set; }
        public virtual int MarkDelay { get; set; }
        public virtual int PolyDelay { get; set; }
        public virtual float PipelineDelay { get; set; }
        public virtual float WobbleOverlapPercentage { get; set; }
        public virtual float WobbleThickness { get; set; }
        public virtual float ModulationFrequency { get; set; }
        public virtual float DutyCycleOne { get; set; }
        public virtual float DutyCycleTwo { get; set; }
        public virtual int PulseWaveform { get; set; }
        public virtual int RepeatCount { get; set; }
        public virtual VelocityCompensationMode VelocityCompensationMode { get; set; }
        public virtual float VelocityCompensationLimit { get; set; }
        public virtual float VelocityCompensationAggressiveness { get; set; }
        public virtual float MaxRadialError { get; set; }
        public virtual float BreakAngle { get; set; }
        public virtual bool EnableWobble { get; set; }
        public virtual string SelectedWobbleRecipeName { get; set; }
        public virtual WobblePatternType WobblePatternType { get; set; }

        public virtual WobblePattern WobblePattern
        {
            get { return wobblePattern; }
            set { wobblePattern = value; }
        }

        /// <summary>
        /// Copies every shared setting; the wobble pattern is cloned so the two never share it.
        /// </summary>
        public void CopyBaseProperties(LaserPropertyBase source)
        {
            Power = source.Power;
            MarkingSpeed = source.MarkingSpeed;
            JumpSpeed = source.JumpSpeed;
            JumpDelay = source.JumpDelay;
            LaserOnDelay = source.LaserOnDelay;
            LaserOffDelay = source.LaserOffDelay;
            MarkDelay = source.MarkDelay;
            PolyDelay = source.PolyDelay;
            PipelineDelay = source.PipelineDelay;
            WobbleOverlapPercentage = source.WobbleOverlapPercentage;
            WobbleThickness = source.WobbleThickness;
            ModulationFrequency = source.ModulationFrequency;
            DutyCycleOne = source.DutyCycleOne;
            DutyCycleTwo = source.DutyCycleTwo;
            PulseWaveform = source.PulseWaveform;
            RepeatCount = source.RepeatCount;
            VelocityCompensationMode = source.VelocityCompensationMode;
            VelocityCompensationLimit = source.VelocityCompensationLimit;
            VelocityCompensationAggressiveness = source.VelocityCompensationAggressiveness;
            MaxRadialError = source.MaxRadialError;
            BreakAngle = source.BreakAngle;
            EnableWobble = source.EnableWobble;
            WobblePatternType = source.WobblePatternType;
            WobblePattern = source.WobblePattern == null ? null : (WobblePattern)source.WobblePattern.Clone();
        }

        /// <summary>
        /// True when every shared setting is the same; the wobble patterns are compared by type.
        /// </summary>
        public bool AreEqualLaserProperties(LaserPropertyBase other)
        {
            return other != null
                && Power == other.Power
                && MarkingSpeed == other.MarkingSpeed
                && JumpSpeed == other.JumpSpeed
                && JumpDelay == other.JumpDelay
                && LaserOnDelay == other.LaserOnDelay
                && LaserOffDelay == other.LaserOffDelay
                && MarkDelay == other.MarkDelay
                && PolyDelay == other.PolyDelay
                && PipelineDelay == other.PipelineDelay
                && WobbleOverlapPercentage == other.WobbleOverlapPercentage
                && WobbleThickness == other.WobbleThickness
                && ModulationFrequency == other.ModulationFrequency
                && DutyCycleOne == other.DutyCycleOne
                && DutyCycleTwo == other.DutyCycleTwo
                && PulseWaveform == other.PulseWaveform
                && RepeatCount == other.RepeatCount
                && VelocityCompensationMode == other.VelocityCompensationMode
                && VelocityCompensationLimit == other.VelocityCompensationLimit
                && VelocityCompensationAggressiveness == other.VelocityCompensationAggressiveness
                && MaxRadialError == other.MaxRadialError
                && BreakAngle == other.BreakAngle
                && EnableWobble == other.EnableWobble
                && (WobblePattern == null) == (other.WobblePattern == null)
                && (WobblePattern == null || WobblePattern.WobblePatternType == other.WobblePattern.WobblePatternType);
        }
    }
}
