using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages
{
}
