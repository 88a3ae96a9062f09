/*
 * Wraps a shape list that the constructor creates, so Shapes is never null and callers add shapes
 * through the returned list.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;

namespace ScanMaster.Automation.Tiling
{
    public class SectionedCellContent
    {
        List<IxtadorShape> shapes = null;
        public List<IxtadorShape> Shapes { get { return shapes; } }
        public SectionedCellContent()
        {
            shapes = new List<IxtadorShape>();
        }
    }
}
