/*
 * Declares P/Invoke entry points into the native FreeImage library for loading, unloading and
 * saving images by integer handle. It also defines an empty FreeImageHelper class.
 */
using System.Runtime.InteropServices;

#nullable disable

namespace ScanMaster.ViewModel.WinMarkProConverter.FreeImage
{
    public class FreeImage
    {
        /// <summary>
        /// The int that FreeImage_Load returns is the handle that FreeImage_Unload and
        /// FreeImage_Save take as input.
        /// </summary>
        [DllImport("FreeImage.dll", EntryPoint = "FreeImage_Load")]
        public static extern int FreeImage_Load(FIF format, string filename, int flags);

        [DllImport("FreeImage.dll", EntryPoint = "FreeImage_Unload")]
        public static extern void FreeImage_Unload(int handle);

        [DllImport("FreeImage.dll", EntryPoint = "FreeImage_Save")]
        public static extern bool FreeImage_Save(FIF format, int handle, string filename, int flags);

        public FreeImage()
        {
        }
    }
}

namespace A
{
    internal class FreeImageHelper
    {

        public FreeImageHelper()
        {

        }
    }
}
