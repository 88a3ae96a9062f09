namespace WelveVex.ScanDevice.ScanInterface.Svi
{
    /// <summary>
    /// SVI marking command codes.
    /// </summary>
    internal sealed class SviCommand
    {
        #region Marking Control

        /// <summary>
        /// Sets the marking speed.
        /// </summary>
        public const int MarkingSpeed = 0x801;

        /// <summary>
        /// Sets marking jump speed.
        /// </summary>
        public const int JumpSpeed = 0x802;

        /// <summary>
        /// Sets the jump delay after jump.
        /// </summary>
        public const int JumpDelay = 0x803;

        /// <summary>
        /// Sets the delay at the end of each marking operation.
        /// </summary>
        public const int MarkDelay = 0x804;

        /// <summary>
        /// Sets vector delay.
        /// </summary>
        public const int PolyDelay = 0x805;

        /// <summary>
        /// Sets pipeline delay.
        /// </summary>
        public const int PipelineDelay = 0x806;

        /// <summary>
        /// Sets the laser turn-off delay.
        /// </summary>
        public const int LaserOffDelay = 0x807;

        /// <summary>
        /// Sets the laser turn-on delay.
        /// </summary>
        public const int LaserOnDelay = 0x808;

        #endregion

        #region Laser Control

        /// <summary>
        /// Sets modulation frequency.
        /// </summary>
        public const int ModulationFrequency = 0x809;

        /// <summary>
        /// Sets the duty cycle for Laser Channel 1.
        /// </summary>
        public const int DutyCycleOne = 0x80A;

        /// <summary>
        /// Sets the number of times the document will be marked.
        /// </summary>
        public const int RepeatCount = 0x80B;

        /// <summary>
        /// Sets the marking power percentage.
        /// </summary>
        public const int Power = 0x80C;

        /// <summary>
        /// Sets the pulse waveform .
        /// </summary>
        public const int PulseWaveform = 0x80D;

        /// <summary>
        /// Sets the wobble thickness.
        /// </summary>
        public const int WobbleThickness = 0x80E;

        /// <summary>
        /// Sets wobble overlap pattern.
        /// </summary>
        public const int WobbleOverlapPercentage = 0x80F;

        /// <summary>
        /// Sets the duty cycle for Laser Channel 2.
        /// </summary>
        public const int DutyCycleTwo = 0x810;

        /// <summary>
        /// laser on with power level defined at cmdValue.
        /// </summary>
        public const int LaserVariable = 0x811;

        #endregion

        #region Velocity Compensation Control

        /// <summary>
        /// Controls the velocity compensation.
        /// </summary>
        public const int VelocityCompensation = 0x812;

        /// <summary>
        /// Controls the maximum radial error.
        /// </summary>
        public const int MaxRadialError = 0x813;

        /// <summary>
        /// Controls the angle at which the laser will shut off and begin to step inside a detected corner.
        /// </summary>
        public const int BreakAngle = 0x814;
        #endregion

        #region Drawing

        /// <summary>
        /// Mark a dot.
        /// </summary>
        public const int Dot = 0x1001;

        /// <summary>
        /// Draw a line.
        /// </summary>
        public const int Line = 0x1C01;

        /// <summary>
        /// Draw an elliptical arc segment.
        /// </summary>
        public const int EllipticalArc = 0x2010;

        /// <summary>
        /// Draw an arc segment.
        /// </summary>
        public const int Arc = 0x1C02;

        /// <summary>
        /// Draw a polyline.
        /// </summary>
        public const int Polyline = 0xFF01;

        /// <summary>
        /// Draw a Bezier path segment.
        /// </summary>
        public const int BezierPath = 0xFF02;

        /// <summary>
        /// A license key following this command must match the configured license key.
        /// </summary>
        public const int RequiredLicenseKey = 0xD00C;

        /// <summary>
        /// Moves to an absolute x,y position with the lasers off.
        /// </summary>
        public const int JumpAbs = 0x1C03;

        #endregion

        /// <summary>
        /// Prevents a default instance of the <see cref="SviCommand"/> class from being created.
        /// </summary>
        private SviCommand()
        {
        }
    }
}
