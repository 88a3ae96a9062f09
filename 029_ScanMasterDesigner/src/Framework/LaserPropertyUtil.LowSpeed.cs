namespace ScanMasterDesigner.Framework
{
    public static partial class LaserPropertyUtil
    {
        /// <summary>
        /// The extended property that holds the segmentation error a shape is marked at low speed
        /// with.
        /// </summary>
        public const string LowSpeedLevelPropertyName = "LowSpeedLevel";
    }
}
