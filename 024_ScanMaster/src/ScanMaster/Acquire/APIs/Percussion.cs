namespace ScanMaster.Acquire.APIs
{
    /// <summary>
    /// Settings of percussion drilling: the resolution a percussion run starts with.
    /// </summary>
    public static class Percussion
    {
        /// <summary>
        /// The resolution that the percussion optimizer starts with; at 50 its images have 100 DPI.
        /// </summary>
        public const float DefaultResolution = 50.0f;
    }
}
