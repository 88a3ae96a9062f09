/*
 * Keeps a hatch together with a copy of its boundary shape list as it was when the snapshot was
 * created. The list and the hatch can both be replaced later through the setters.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;

namespace Ixtador.Forms.Cad.Operation
{
    internal class HatchBoundarySnapshot
    {
        List<IxtadorShape> beforeBoundaryList;
        IxtadorHatch hatch;

        /// <summary>
        /// The boundary list is copied into a new list, so later additions to or removals from the
        /// hatch's own list do not change this one.
        /// </summary>
        public HatchBoundarySnapshot(IxtadorHatch hatch)
        {
            BeforeBoundaryList = new List<IxtadorShape>(hatch.BoundaryShapeList);
            Hatch = hatch;
        }

        public List<IxtadorShape> BeforeBoundaryList
        {
            get
            {
                return beforeBoundaryList;
            }
            set
            {
                beforeBoundaryList = value;
            }
        }

        public IxtadorHatch Hatch
        {
            get
            {
                return hatch;
            }
            set
            {
                hatch = value;
            }
        }
    }
}
