/*
 * P/Invoke bindings into the native FreeImage.dll: Load returns an int image handle for a file,
 * Save writes such a handle to a file in a given format, and Unload releases it.
 */
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace WinMarkProConverter.FreeImage
{
    public class FreeImage
    {
        #region Import Functions
        [DllImport("FreeImage.dll")]
        public static extern int FreeImage_Load(FIF format, string filename, int flags);

        [DllImport("FreeImage.dll")]
        public static extern void FreeImage_Unload(int handle);

        [DllImport("FreeImage.dll")]
        public static extern bool FreeImage_Save(FIF format,int handle,string filename,int flags);

        #endregion
    }
}
