/*
 * Two refresh hooks for automation editors, one for the user interface and one for the canvas.
 */
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Automation;
using ScanMaster.Customize;
using ScanMaster.Data.Project;
using ScanMaster.Misc;
using System.Windows.Forms;
using WelveVex.ScanDevice;

using System.Drawing.Drawing2D;
using ScanMaster.NewStructure;
using Ixtador.Forms.Cad;

namespace ScanMaster
{
    public interface IAutomationEditor
    {
        void UpdateUI();
        void UpdateCanvas();
    }

}
