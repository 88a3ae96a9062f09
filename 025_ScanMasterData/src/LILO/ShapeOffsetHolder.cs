/*
 * Pairs one IxtadorShape with a list of shapes offset from it, and both start as null.
 * SetShapeOffsetList stores the list by reference and OffsetList returns it, so later changes to
 * the passed list are visible through the holder.
 */
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.LILO
{
    /// <summary>
    /// This class groups a shape and a list of shapes offsetted from it.
    /// </summary>
    public class ShapeOffsetHolder
    {
        public ShapeOffsetHolder()
        {
            shape = null;
            offsetList = null;
        }

        public ShapeOffsetHolder(IxtadorShape shape)
        {
            this.shape = shape;
            this.offsetList = null;
        }

        /// <summary>
        /// Replaces the stored list reference, and null clears it.
        /// </summary>
        public void SetShapeOffsetList(IList<IxtadorShape> offsetList)
        {
            this.offsetList = offsetList;
        }

        public IxtadorShape Shape
        {
            get
            {
                return shape;
            }
            set
            {
                shape = value;
            }
        }

        public IList<IxtadorShape> OffsetList
        {
            get
            {
                return offsetList;
            }
        }

        #region Private Data

        IxtadorShape shape;
        IList<IxtadorShape> offsetList;
        #endregion
    }
}
