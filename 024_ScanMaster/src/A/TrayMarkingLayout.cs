using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using ScanMaster.Automation.TrayMarking;

namespace A
{
    /// <summary>
    /// A tray laid out for marking (TrayExtensions builds it): its cells, in the row-major order of the
    /// tray's cell list, and the tray's outline.
    /// </summary>
    internal class TrayMarkingLayout
    {
        private readonly List<SentinelArguments> cells = new List<SentinelArguments>();

        private readonly List<IxtadorShape> outline = new List<IxtadorShape>();

        public IList<SentinelArguments> Cells
        {
            get { return cells; }
        }

        public IList<IxtadorShape> Outline
        {
            get { return outline; }
        }

        internal void SetCells(List<SentinelArguments> cellItems)
        {
            cells.Clear();
            cells.AddRange(cellItems);
        }

        internal void SetOutline(List<IxtadorShape> outlineShapes)
        {
            outline.Clear();
            outline.AddRange(outlineShapes);
        }
    }
}
