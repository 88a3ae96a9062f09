/*
 * Whether a shape filter selects its matches or the inverse of them.
 */
using WelveVex.ScanDevice;
using ScanMaster.Customize.Shapes;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

namespace ScanMaster.Customize.ShapeSelection
{
    public enum FilterApplyAs
    {
        Select,
        InverseSelect
    }
}
