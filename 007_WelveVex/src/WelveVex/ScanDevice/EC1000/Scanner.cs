using Renbetix.Broadcast;
using Renbetix.FTPClient;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.Progress;
using Renbetix.Session;
using DevComponents.DotNetBar;
using Ixtador.CorralFramework;
using ImageMagick;
using System.IO.Compression;
using System.Windows.Forms;

namespace WelveVex.ScanDevice.EC1000
{
}
