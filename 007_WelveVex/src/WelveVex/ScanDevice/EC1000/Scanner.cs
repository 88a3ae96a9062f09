using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using DevComponents.DotNetBar;
using ImageMagick;
using System.IO.Compression;
using System.Windows.Forms;

namespace WelveVex.ScanDevice.EC1000
{
}
