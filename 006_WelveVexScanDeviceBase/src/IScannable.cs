namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Represents an object which can be exported to a scan image file. 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IScannable
    {
        /// <summary>
        /// Draws this object into an image.
        /// </summary>
        /// <param name="scanImageRenderer">The renderer to draw.</param>
        void Render(IScanImageRenderer scanImageRenderer);
    }
}
