/*
 * Holds the per-builder state for generating scripts: a length scale chosen from the distance
 * unit, X/Y offsets, a repeat count, two independent ID counters and a VRI module reference. The
 * helpers turn distance, angle and time units into the text fragments inserted into the generated
 * script.
 */
namespace WelveVex.ScanDevice.EC1000
{
	internal partial class ScriptBuilder
	{
		/// <summary>
		/// Starts at 0 and is read only through NextFirstId, which hands out 0, then 1, then 2, and
		/// so on; secondCounter works the same way through NextSecondId.
		/// </summary>
		private int firstCounter;

		private int secondCounter;

		private WelveVex.ScanDevice.Base.LaserParameters laserParameters = null;

		private bool stateFlag;

		private WelveVex.ScanDevice.Base.PreviewInfo previewInfo;

		private WelveVex.ScanDevice.Base.DistanceUnit distanceUnit;

		private float unitScale = 0.001f;

		private float offsetX;

		private float offsetY;

		/// <summary>
		/// Stays 1 unless the three-argument constructor supplies a count.
		/// </summary>
		private int repeatCount = 1;

		public const string ScriptModuleName = "ScriptModuleD09BDCE545FDCB62DF7";

		private VRI module;

		public ScriptBuilder(WelveVex.ScanDevice.Base.DistanceUnit unit, WelveVex.ScanDevice.Base.PreviewInfo preview)
		{
			this.distanceUnit = unit;
			this.previewInfo = preview;
			this.unitScale = 0.001f;
			if (unit == WelveVex.ScanDevice.Base.DistanceUnit.Inches)
			{
				// Inches gives 0.001 × 25.4 = 0.0254 and cm gives 0.01; every other unit keeps 0.001.
				this.unitScale = this.unitScale * 25.4f;
			}
			else if (unit == WelveVex.ScanDevice.Base.DistanceUnit.cm)
			{
				this.unitScale = this.unitScale * 10f;
			}
			this.offsetX = 0f;
			this.offsetY = 0f;
			this.module = null;
		}

		/// <summary>
		/// Same as the two-argument constructor, except that count is stored as given, with no
		/// range check.
		/// </summary>
		public ScriptBuilder(WelveVex.ScanDevice.Base.DistanceUnit unit, WelveVex.ScanDevice.Base.PreviewInfo preview, int count)
		{
			this.distanceUnit = unit;
			this.previewInfo = preview;
			this.unitScale = 0.001f;
			if (unit == WelveVex.ScanDevice.Base.DistanceUnit.Inches)
			{
				this.unitScale = this.unitScale * 25.4f;
			}
			else if (unit == WelveVex.ScanDevice.Base.DistanceUnit.cm)
			{
				this.unitScale = this.unitScale * 10f;
			}
			this.offsetX = 0f;
			this.offsetY = 0f;
			this.repeatCount = count;
			this.module = null;
		}

		private int NextFirstId()
		{
			// Post-increment returns the value before it is bumped, so the first ID is 0.
			return this.firstCounter++;
		}

		private int NextSecondId()
		{
			return this.secondCounter++;
		}

		private void SetUnitScale(WelveVex.ScanDevice.Base.DistanceUnit unit)
		{
			// Resetting to 0.001 before scaling means repeated calls never compound; inches always
			// gives 0.0254, not 0.0254 × 25.4.
			this.unitScale = 0.001f;
			if (unit == WelveVex.ScanDevice.Base.DistanceUnit.Inches)
			{
				this.unitScale = this.unitScale * 25.4f;
			}
			else if (unit == WelveVex.ScanDevice.Base.DistanceUnit.cm)
			{
				this.unitScale = this.unitScale * 10f;
			}
		}

		private static string GetDistanceUnitSuffix(WelveVex.ScanDevice.Base.DistanceUnit unit)
		{
			if (unit == WelveVex.ScanDevice.Base.DistanceUnit.cm)
			{
				return "cm";
			}
			if (unit == WelveVex.ScanDevice.Base.DistanceUnit.Inches)
			{
				return "in";
			}
			// Any unit that is neither cm nor Inches falls through to "mm".
			return "mm";
		}

		private static string GetAngleFactor(WelveVex.ScanDevice.Base.AngleUnit unit)
		{
			if (unit == WelveVex.ScanDevice.Base.AngleUnit.Radians)
			{
				// Radians returns expression text for the script instead of a number; every other
				// unit returns "1.0".
				return "r0.Math.PI/180.0";
			}
			return "1.0";
		}

		private static string GetTimeUnitSuffix(WelveVex.ScanDevice.Base.TimeUnit unit)
		{
			if (unit == WelveVex.ScanDevice.Base.TimeUnit.Microseconds)
			{
				return "us";
			}
			// Only Microseconds maps to "us"; every other time unit maps to "ms".
			return "ms";
		}
	}
}
