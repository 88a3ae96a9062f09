/*
 * Holds the working state of the converter: two counters handed out by post-increment getters, the
 * current X/Y position starting at zero, a unit scale, a frequency mode, a current entry and a
 * name-to-value variable table. Both constructors build the same starting state, and the second
 * also sets the frequency mode. Static helpers map unit enum values to text.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice.EC1000
{
    partial class ToScriptConverter
    {
        private int nextIndex;
        private int nextSubIndex;
        private LaserParameters laserParameters;
        private bool abortRequested;
        private PreviewInfo previewInfo;
        private DistanceUnit distanceUnit;
        /// <summary>
        /// Stays 1 unless the three-argument constructor passes another value.
        /// </summary>
        private int frequencyMode = 1;
        private float unitScale;
        private float currentX;
        private float currentY;
        public const string ScriptModuleName = "ScriptModuleD09BDCE545FDCB62DF7";
        private ToScriptConverter.HEJ currentEntry;
        private Dictionary<string, string> variables;

        public ToScriptConverter(DistanceUnit unit, PreviewInfo previewInt)
        {
            distanceUnit = unit;
            previewInfo = previewInt;
            // Base scale is 0.001; millimeter multiplies it by 25.4, giving 0.0254, and any other
            // unit keeps 0.001.
            unitScale = 0.001f;
            if (unit == DistanceUnit.MILLIMETER) unitScale *= 25.4f;
            currentX = 0.0f;
            currentY = 0.0f;
            currentEntry = null;
            variables = new Dictionary<string, string>();
        }

        public ToScriptConverter(DistanceUnit unit, PreviewInfo previewInt, int freqMode)
        {
            distanceUnit = unit;
            previewInfo = previewInt;
            unitScale = 0.001f;
            if (unit == DistanceUnit.MILLIMETER) unitScale *= 25.4f;
            currentX = 0.0f;
            currentY = 0.0f;
            frequencyMode = freqMode;
            currentEntry = null;
            variables = new Dictionary<string, string>();
        }

        /// <summary>
        /// Returns the current value and then increments it, so the first call yields 0 and the
        /// next yields 1.
        /// </summary>
        private int GetNextIndex()
        {
            return nextIndex++;
        }

        private int GetNextSubIndex()
        {
            return nextSubIndex++;
        }

        /// <summary>
        /// Applies the same scale rule as the constructors but does not change distanceUnit itself.
        /// </summary>
        private void UpdateUnitScale(DistanceUnit unit)
        {
            unitScale = 0.001f;
            if (unit == DistanceUnit.MILLIMETER) unitScale *= 25.4f;
        }

        /// <summary>
        /// Only METER and MILLIMETER get their own text; every other unit falls through to the last
        /// return.
        /// </summary>
        private static string GetDistanceUnitText(DistanceUnit unit)
        {
            if (unit == DistanceUnit.METER) return CHJ.A(143618);
            if (unit == DistanceUnit.MILLIMETER) return CHJ.A(143643);
            return CHJ.A(143678);
        }

        private static string GetAngleUnitText(AngleUnit unit)
        {
            if (unit == AngleUnit.SCAN_SYSTEM_DEGREE) return CHJ.A(151219);
            return CHJ.A(151256);
        }

        private static string GetTimeUnitText(TimeUnit unit)
        {
            if (unit == TimeUnit.MICROSECOND) return CHJ.A(151293);
            return CHJ.A(151328);
        }
    }
}
