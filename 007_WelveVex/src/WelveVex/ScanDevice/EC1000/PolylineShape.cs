using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ixtador.CorralFramework.Util.Drawing.RubberBandObject;

namespace WelveVex.ScanDevice.EC1000
{
}
