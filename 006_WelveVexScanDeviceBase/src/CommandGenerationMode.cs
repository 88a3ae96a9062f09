namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Defines the command generation mode.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum CommandGenerationMode
    {
        /// <summary>
        /// Use scan pack to generate command. 
        /// </summary>
        [SmapiCppIncluded] 
        ScanPack,
        /// <summary>
        /// Use traditional way to generate command. 
        /// </summary>
        [SmapiCppIncluded] 
        Traditional,
    }
}
