/*
 * Declares an empty class with only a parameterless constructor.
 */
using WelveVex.ScanDevice;

namespace ScanMaster.ViewModel.WinMarkProConverter.NDLLib
{
    class ISShapes
    {
        public ISShapes() { }
    }
}
