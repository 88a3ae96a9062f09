/*
 * Carries the data of a DXF 3D face entity: four corner points and an integer edge visibility
 * flag, tagged with the ThreeDFace shape type when it is constructed.
 */
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    internal sealed class Dxf3DFace : LorderiaDxfShape
    {
        private IxtadorPoint firstCorner;
        private IxtadorPoint secondCorner;
        private IxtadorPoint thirdCorner;
        private IxtadorPoint fourthCorner;
        /// <summary>
        /// Stored as read; nothing in this class interprets its bits.
        /// </summary>
        private int invisibleEdgeFlag;

        /// <summary>
        /// All four corners start as new points, so the getters return usable objects before any
        /// setter has run.
        /// </summary>
        public Dxf3DFace()
        {
            SetShapeType(DxfShapeType.ThreeDFace);
            firstCorner = new IxtadorPoint();
            secondCorner = new IxtadorPoint();
            thirdCorner = new IxtadorPoint();
            fourthCorner = new IxtadorPoint();
        }

        public IxtadorPoint FirstCorner
        {
            get { return firstCorner; }
            set { firstCorner = value; }
        }
        public IxtadorPoint SecondCorner
        {
            get { return secondCorner; }
            set { secondCorner = value; }
        }
        public IxtadorPoint ThirdCorner
        {
            get { return thirdCorner; }
            set { thirdCorner = value; }
        }
        public IxtadorPoint FourthCorner
        {
            get { return fourthCorner; }
            set { fourthCorner = value; }
        }
        public int InvisibleEdgeFlag
        {
            get { return invisibleEdgeFlag; }
            set { invisibleEdgeFlag = value; }
        }
    }
}
