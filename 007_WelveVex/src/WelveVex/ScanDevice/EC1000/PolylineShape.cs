using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WelveVex.ScanDevice.EC1000
{
}
