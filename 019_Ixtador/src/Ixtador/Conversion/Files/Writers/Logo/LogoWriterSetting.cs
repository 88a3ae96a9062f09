using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework;

namespace Ixtador.Conversion.Files.Writers.Logo
{
	/// <summary>
	/// The settings of the logo writers.
	/// </summary>
	public sealed class LogoWriterSetting :
		WriterSetting
	{
        #region Constructors

        /// <summary>
        /// The default limit of short.MaxValue (32767) keeps every step within a 16-bit signed
        /// range until a smaller value is set.
        /// </summary>
        public LogoWriterSetting()
        {
            this.largestWritingStepXDirection = short.MaxValue;
            this.largestWritingStepYDirection = short.MaxValue;
        }

        #endregion
        #region Properties
        #region Public Properties

        /// <summary>
        /// Gets or sets a flag indicating whether the first move
        /// command (absolute move) shall be suppressed.
        /// </summary>
        public bool SuppressFirstMove
        {
            // When set, the opening absolute move is left out, so the output starts at the current
            // position.
            get { return this.suppressFirstMove; }
            set { this.suppressFirstMove = value; }
        }

        /// <summary>
        /// Gets or sets the largest writing step in x direction. This only
        /// affects writers writing the point and move commands in integers.
        /// </summary>
        /// <value>The largest writing step x direction.</value>
        public float LargestWritingStepXDirection
        {
            // Only integer writers use this. Float output ignores it.
            get { return this.largestWritingStepXDirection; }
            set { this.largestWritingStepXDirection = value; }
        }

        /// <summary>
        /// Gets or sets the largest writing step in y direction. This only
        /// affects writers writing the point and move commands in integers.
        /// </summary>
        /// <value>The largest writing step y direction.</value>
        public float LargestWritingStepYDirection
        {
            get { return this.largestWritingStepYDirection; }
            set { this.largestWritingStepYDirection = value; }
        }

        /// <summary>
        /// Switches whether the largest-step limits are applied at all.
        /// </summary>
        public bool EnableWritingLimit
        {
            get { return this.enableWritingLimit; }
            set { this.enableWritingLimit = value; }
        }
        #endregion
        #endregion
        #region Fields

        private bool suppressFirstMove;

        // The largest step in x and y direction of the writing
        // unit.
        private float largestWritingStepXDirection;
        private float largestWritingStepYDirection;
        private bool enableWritingLimit;

        #endregion
    }
}
