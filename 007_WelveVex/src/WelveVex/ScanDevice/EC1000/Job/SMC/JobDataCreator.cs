/*
 * Holds the running state for building one job's data: two counters for sequential IDs, laser and
 * loop settings, preview info, the distance unit with its matching minimum segment length, the
 * last point position, sky-jump state and a string map of dynamic shapes. Both constructors set
 * the same starting values, and the second also takes a loop count. The static helpers turn unit
 * enums into script enum text.
 */
using WelveVex.ScanDevice.Base;
using System.Collections.Generic;

namespace WelveVex.ScanDevice.EC1000.Job.SMC
{
    partial class JobDataCreator
    {
        private int id;
        /// <summary>
        /// Post-increment hands out the current value and then advances it, so the first call
        /// returns 0, the next 1.
        /// </summary>
        private int GetId() { return id++; }

        private int streamedImageID;
        /// <summary>
        /// Counts separately from GetId, starting at 0.
        /// </summary>
        private int GetStreamedImageID() { return streamedImageID++; }

        private LaserParameters jobLaserParameters;
        private bool jobVariablePolyDelayEnabled;
        /// <summary>
        /// Stays 1 unless the loop-count constructor sets it.
        /// </summary>
        private int loopCount = 1;

        private PreviewInfo previewInfo;
        private DistanceUnit distanceUnitType;
        private float minimumSegmentSize;

        /// <summary>
        /// Last position starts at the origin.
        /// </summary>
        private float lastPointX;
        private float lastPointY;

        public const string ScriptModuleName = "ScriptModuleD09BDCE545FDCB62DF7";

        private LastSkyJumpState lastSkyJumpState;

        private Dictionary<string, string> dynamicShapes;

        public JobDataCreator(DistanceUnit distanceUnitType, PreviewInfo previewInfo)
        {
            this.distanceUnitType = distanceUnitType;
            this.previewInfo = previewInfo;
            
            this.minimumSegmentSize = 0.001f;

            if (distanceUnitType == DistanceUnit.Millimeters)
            {
                // The base 0.001 becomes 0.0254 in millimeters (0.001 × 25.4), while Inches and
                // any other unit keep 0.001.
                this.minimumSegmentSize *= 25.4f;
            }

            lastPointX = 0;
            lastPointY = 0;

            this.lastSkyJumpState = null;

            this.dynamicShapes = new Dictionary<string, string>();
        }
        public JobDataCreator(DistanceUnit distanceUnitType, PreviewInfo previewInfo, int loopCount)
        {
            this.distanceUnitType = distanceUnitType;
            this.previewInfo = previewInfo;

            this.minimumSegmentSize = 0.001f;

            if (distanceUnitType == DistanceUnit.Millimeters)
            {
                this.minimumSegmentSize *= 25.4f;
            }

            lastPointX = 0;
            lastPointY = 0;
            this.loopCount = loopCount;
            this.lastSkyJumpState = null;
            this.dynamicShapes = new Dictionary<string, string>();
        }
        /// <summary>
        /// Recomputes only the minimum segment size from the given unit and leaves the
        /// distanceUnitType field as it was.
        /// </summary>
        private void ModifyMinimumDistanceUnitAccordingToImageUnit(DistanceUnit distanceUnitType)
        {
            this.minimumSegmentSize = 0.001f;

            if (distanceUnitType == DistanceUnit.Millimeters)
            {
                this.minimumSegmentSize *= 25.4f;
            }
        }

        /// <summary>
        /// Any unit other than Inches or Millimeters falls through to "Units.Bits".
        /// </summary>
        private static string GetDistanceUnitTypeEnumString(DistanceUnit distanceUnit)
        {
            if (distanceUnit == DistanceUnit.Inches)
                return "Units.Inches";
            else if (distanceUnit == DistanceUnit.Millimeters)
                return "Units.Millimeters";
            else
                return "Units.Bits";
        }

        /// <summary>
        /// Any value other than Radians maps to degrees.
        /// </summary>
        private static string GetAngleUnitTypeEnumString(AngleUnit angleUnit)
        {
            if (angleUnit == AngleUnit.Radians)
                return "AngleUnits.Radians";
            else
                return "AngleUnits.Degrees";
        }

        /// <summary>
        /// Any value other than Seconds maps to microseconds.
        /// </summary>
        private static string GetTimeUnitTypeEnumString(TimeUnit timeUnit)
        {
            if (timeUnit == TimeUnit.Seconds)
                return "TimeUnits.Seconds";
            else
                return "TimeUnits.Microseconds";
        }
    }
}
