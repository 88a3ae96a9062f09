/*
 * Pairs an IxtadorShape with a settable list of integers, initially empty, for dependent shapes.
 */
using Ixtador.Framework.Shapes;
using System.Collections.Generic;

namespace ScanMaster.Graphics.Models
{
    internal class ShapeHierarchyContainer
    {
        public IxtadorShape AssociatedShape { get; set; }

        public IList<int> DependentShapeList { get; set; } = new List<int>();
    }
}
