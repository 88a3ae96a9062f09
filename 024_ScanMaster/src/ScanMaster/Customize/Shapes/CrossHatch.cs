using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ScanMaster.Data.Project;
using Ixtador.Forms.Cad;
using WelveVex.ScanDevice;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.CadForms;

namespace ScanMaster.Customize.Shapes
{
}
