/*
 * A control point whose X, Y and Z coordinates and weight are held as separate floats rather than
 * as an IxtadorPoint.
 */
namespace Ixtador.Conversion.Files.Readers.Dxf
{
    internal sealed class DxfControlPoint : LorderiaDxfShape
    {
        private float x;
        private float y;
        private float z;
        private float weight;

        /// <summary>
        /// The weight starts at 1 while X, Y and Z start at 0, so a point whose weight is never set
        /// reports W as 1.
        /// </summary>
        public DxfControlPoint()
        {
            weight = 1;
        }

        public float X
        {
            get { return x; }
            set { x = value; }
        }
        public float Y
        {
            get { return y; }
            set { y = value; }
        }
        public float W
        {
            get { return weight; }
            set { weight = value; }
        }

        public float Z
        {
            get { return z; }
            set { z = value; }
        }
    }
}
