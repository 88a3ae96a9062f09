namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Defines some script wobble constants.
    /// </summary>
    public static class WobbleConstants
    {
        /// <summary>
        /// Circular thickness limits and default, all in millimeters; callers converting to inches
        /// must scale them.
        /// </summary>
        private static float circularThicknessMininMM = 0.01f;
        private static float circularThicknessMaxinMM = 10.0f;
        private static float circularDefaultThicknessInMM = 0.5f;

        /// <summary>
        /// Circular Wobble Thickness default in millimeters.
        /// </summary>
        public static float CircularDefaultThicknessInMM
        {
            get { return circularDefaultThicknessInMM; }
        }

        /// <summary>
        /// Circular Wobble Thickness maximum in millimeters.
        /// </summary>
        public static float CircularThicknessMaxinMM
        {
            get { return circularThicknessMaxinMM; }
        }

        /// <summary>
        /// Circular Wobble Thickness minimum in millimeters.
        /// </summary>
        public static float CircularThicknessMininMM
        {
            get { return circularThicknessMininMM; }
        }

		/// <summary>
		/// Circular period limits and default; no unit is attached to these values.
		/// </summary>
		private static float circularPeriodMin = 0.02f;
		private static float circularPeriodMax = 10.9f;
		private static float circularPeriodDefault = 3.0f;

		/// <summary>
		/// Minimum value for circular wobble period.
		/// </summary>
		public static float CircularPeriodMin
        {
            get { return circularPeriodMin; }
        }

		/// <summary>
		/// Maximum value for circular wobble period.
		/// </summary>
		public static float CircularPeriodMax
        {
            get { return circularPeriodMax; }
        }

		/// <summary>
		/// Default value for circular wobble period.
		/// </summary>
		public static float CircularPeriodDefault
        {
            get { return circularPeriodDefault; }
        }

		/// <summary>
		/// Overlap is a percentage, kept below 100 by the maximum of 99.
		/// </summary>
		private static float circularOverlapPctMin = 0.02f;
		private static float circularOverlapPctMax = 99.0f;
		private static float circularOverlapPctDefualt = 50.0f;

		/// <summary>
		/// Minimum value for circular wobble overlap percentage.
		/// </summary>
		public static float CircularOverlapPctMin
        {
            get { return circularOverlapPctMin; }
        }

		/// <summary>
		/// Maximum value for circular wobble overlap percentage.
		/// </summary>
		public static float CircularOverlapPctMax
        {
            get { return circularOverlapPctMax; }
        }

		/// <summary>
		/// Default value for circular wobble overlap percentage.
		/// </summary>
		public static float CircularOverlapPctDefualt
        {
            get { return circularOverlapPctDefualt; }
        }

		/// <summary>
		/// Lissajous X width limits in millimeters and X frequency limits with no unit; the default
		/// width of 2 mm lies inside the 0.01 to 10 range.
		/// </summary>
		private static float lissajousDefaultXWidthInMM = 2.0f;
		private static float lissajousXWidthMinInMM = 0.01f;
		private static float lissajousXWidthMaxInMM = 10f;
		private static float lissajousXFreqMax = 10f;
		private static float lissajousXFreqMin = 0.01f;
		private static float lissajousDefaultXFrequency = 1.0f;

		public static float LissajousDefaultXWidthInMM
        {
            get { return lissajousDefaultXWidthInMM; }
        }

		public static float LissajousXWidthMinInMM
        {
            get { return lissajousXWidthMinInMM; }
        }

		public static float LissajousXWidthMaxInMM
        {
            get { return lissajousXWidthMaxInMM; }
        }

		/// <summary>
		/// Gets Lissajous Frequency X Maximum
		/// </summary>
		public static float LissajousXFreqMax
        {
            get { return lissajousXFreqMax; }
        }

		/// <summary>
		/// Gets Lissajous Frequency X Minimum
		/// </summary>
		public static float LissajousXFreqMin
        {
            get { return lissajousXFreqMin; }
        }

		/// <summary>
		/// Gets Lissajous Default X Frequency
		/// </summary>
		public static float LissajousDefaultXFrequency
        {
            get { return lissajousDefaultXFrequency; }
        }

		/// <summary>
		/// Time-plot speed limits and default, in millimeters; the default of 1000 lies inside the
		/// 1 to 20000 range.
		/// </summary>
		private static float lissajousTimePlotSpeedMaxInMM = 20000f;
		private static float lissajousTimePlotSpeedMinInMM = 1f;
		private static float lissajousTimePlotDefaultSpeedInMM = 1000.00f;

		/// <summary>
		/// Gets LissajousTimePlotSpeedMax in millimeters.
		/// </summary>
		public static float LissajousTimePlotSpeedMaxInMM
        {
            get { return lissajousTimePlotSpeedMaxInMM; }
        }

		/// <summary>
		/// Gets LissajousTimePlotSpeedMin in millimeters.
		/// </summary>
		public static float LissajousTimePlotSpeedMinInMM
        {
            get { return lissajousTimePlotSpeedMinInMM; }
        }

		/// <summary>
		/// Gets Lissajous Default Time Plot Speed
		/// </summary>
		public static float LissajousTimePlotDefaultSpeedInMM
        {
            get { return lissajousTimePlotDefaultSpeedInMM; }
        }

		/// <summary>
		/// The custom time-plot speed range matches the Lissajous one; there is no custom default.
		/// </summary>
		private static float customTimePlotSpeedMaxInMM = 20000f;
		private static float customTimePlotSpeedMinInMM = 1f;

		/// <summary>
		/// Gets CustomTimePlotSpeedMax in millimeters.
		/// </summary>
		public static float CustomTimePlotSpeedMaxInMM
        {
            get { return customTimePlotSpeedMaxInMM; }
        }

		/// <summary>
		/// Gets CustomTimePlotSpeedMin in millimeters.
		/// </summary>
		public static float CustomTimePlotSpeedMinInMM
        {
            get { return customTimePlotSpeedMinInMM; }
        }

		/// <summary>
		/// Table (custom) wobble default frequencies in Hz, the ones a new CustomWobblePattern
		/// starts with.
		/// </summary>
		private static float tableWobbleXDefaultFreqInHz = 1.0f;
		private static float tableWobbleYDefaultFreqInHz = 1.0f;

		public static float TableWobbleXDefaultFreqInHz
        {
            get { return tableWobbleXDefaultFreqInHz; }
        }

		public static float TableWobbleYDefaultFreqInHz
        {
            get { return tableWobbleYDefaultFreqInHz; }
        }

		/// <summary>
		/// A new table wobble starts with five control points, and its sample arrays have the
		/// length a CustomWobblePattern's X and Y must have (1024).
		/// </summary>
		private static int cPointsInitCount = 5;
		private static int cPointsValuesCount = 1024;

		public static int CPointsInitCount
        {
            get { return cPointsInitCount; }
        }

		public static int CPointsValuesCount
        {
            get { return cPointsValuesCount; }
        }

		/// <summary>
		/// The wobble editor's time plots: the frequency each plot starts with (its sample rate is
		/// the frequency times 1000, stepped through the pattern in units of 500), the circular
		/// plot's speed (the Lissajous default, which a unit change sets it back to) and the period
		/// a constant period circular wobble starts with.
		/// </summary>
		private static float lissajousTimePlotDefaultFreqInHz = 1.0f;
		private static float circularTimePlotDefaultSpeedInMM = 1000.00f;
		private static float circularTimePlotDefaultFreqInHz = 1.0f;

		public static float LissajousTimePlotDefaultFreqInHz
        {
            get { return lissajousTimePlotDefaultFreqInHz; }
        }

		public static float CircularTimePlotDefaultSpeedInMM
        {
            get { return circularTimePlotDefaultSpeedInMM; }
        }

		public static float CircularTimePlotDefaultFreqInHz
        {
            get { return circularTimePlotDefaultFreqInHz; }
        }

		public static float CircularPeriodChangeValue
        {
            get { return circularPeriodDefault; }
        }

		/// <summary>
		/// A new Lissajous wobble's X phase in degrees: with equal widths and frequencies, 90
		/// degrees traces a circle.
		/// </summary>
		private static float lissajousDefaultPhase = 90.0f;

		public static float LissajousDefaultPhase
        {
            get { return lissajousDefaultPhase; }
        }

		/// <summary>
		/// The five control points a new table wobble starts with, in the -1 to 1 range of the
		/// table's samples: one closed loop through the four sides of the square.
		/// </summary>
		public static double CPointsInitialX1Value { get { return 0.0; } }
		public static double CPointsInitialY1Value { get { return 0.5; } }
		public static double CPointsInitialX2Value { get { return 0.5; } }
		public static double CPointsInitialY2Value { get { return 0.0; } }
		public static double CPointsInitialX3Value { get { return 0.0; } }
		public static double CPointsInitialY3Value { get { return -0.5; } }
		public static double CPointsInitialX4Value { get { return -0.5; } }
		public static double CPointsInitialY4Value { get { return 0.0; } }
		public static double CPointsInitialX5Value { get { return 0.0; } }
		public static double CPointsInitialY5Value { get { return 0.5; } }

		/// <summary>
		/// Wobble recipes are files of the profile folder's recipe folder: the folder, the prefix a
		/// recipe's name takes to be a path below the profile folder, and the name the editor
		/// gives the pattern a shape or layer applies.
		/// </summary>
		private static string wobbleRecipeFolderName = "WobbleRecipes";
		private static string appliedWobbleName = "Applied Wobble";

		public static string WobbleRecipeFolderName
        {
            get { return wobbleRecipeFolderName; }
        }

		public static string WobbleRecipeName
        {
            get { return wobbleRecipeFolderName + System.IO.Path.DirectorySeparatorChar; }
        }

		public static string AppliedWobbleName
        {
            get { return appliedWobbleName; }
        }

		/// <summary>
		/// The extension of a wobble recipe file, the one WobbleUtil.LoadWobbleRecepies lists.
		/// </summary>
		private static string wobbleRecipeExtension = ".wpf";

		public static string WobbleRecipeExtension
        {
            get { return wobbleRecipeExtension; }
        }
    }
}
