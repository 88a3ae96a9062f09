using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using DevComponents.AdvTree;
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;
using WelveVex.ScanDevice.ScanInterface.LaserMarker;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages
{
}
