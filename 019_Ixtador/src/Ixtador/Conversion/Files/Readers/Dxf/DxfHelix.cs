/*
 * Carries the parameters of a DXF helix entity: axis base point, start point, axis direction,
 * radius, number of turns, turn height, handedness and a constraint type. The Helix shape type is
 * set when an instance is constructed. The class only stores these values; nothing here computes
 * points on the helix.
 */
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    internal sealed class DxfHelix : LorderiaDxfShape
    {
        private IxtadorPoint axisBasePoint;
        private IxtadorPoint startPoint;
        /// <summary>
        /// The axis direction is held as three separate floats rather than as a point.
        /// </summary>
        private float axisVectorX;
        private float axizVectorY;
        private float axizVectorZ;
        private float radius;
        private float numberOfTurns;
        private float turnHeight;
        /// <summary>
        /// Handedness and the constraint type are kept as raw integers and are not interpreted in
        /// this class.
        /// </summary>
        private int handedness;
        private int constrainType;

        /// <summary>
        /// Both points are created here. AxisBasePoint has no setter, so its coordinates are filled
        /// in place, while StartPoint can be replaced.
        /// </summary>
        public DxfHelix()
        {
            SetShapeType(DxfShapeType.Helix);
            axisBasePoint = new IxtadorPoint();
            startPoint = new IxtadorPoint();
        }

        public IxtadorPoint AxisBasePoint
        {
            get { return axisBasePoint; }
        }
        public IxtadorPoint StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }
        public float AxisVectorX
        {
            get { return axisVectorX; }
            set { axisVectorX = value; }
        }
        public float AxizVectorY
        {
            get { return axizVectorY; }
            set { axizVectorY = value; }
        }
        public float AxizVectorZ
        {
            get { return axizVectorZ; }
            set { axizVectorZ = value; }
        }
        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }
        public float NumberOfTurns
        {
            get { return numberOfTurns; }
            set { numberOfTurns = value; }
        }
        public float TurnHeight
        {
            get { return turnHeight; }
            set { turnHeight = value; }
        }
        public int Handedness
        {
            get { return handedness; }
            set { handedness = value; }
        }
        public int ConstrainType
        {
            get { return constrainType; }
            set { constrainType = value; }
        }
    }
}
