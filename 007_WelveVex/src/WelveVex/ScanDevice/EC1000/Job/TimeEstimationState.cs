/*
 * Static, process-wide state for estimating job time: the last X/Y/Z position, the accumulated
 * estimate and a first-line flag. InitializeState zeroes these and records whether estimation
 * runs.
 */
namespace WelveVex.ScanDevice.EC1000.Job {
    public static class TimeEstimationState {
        public static float LastX;

        public static float LastY;

        public static float LastZ;

        public static bool CalculateTimeEstimation;

        public static float EstimatedTime;

        public static bool FirstLine;

        public static void InitializeState(bool enableTimeEstimation) {
            FirstLine = true;
            EstimatedTime = 0f;
            LastX = 0f;
            LastY = 0f;
            LastZ = 0f;
            CalculateTimeEstimation = enableTimeEstimation;
        }
    }
}
