using System;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// A 2D control point of a NURBS curve, as EllipseUtil.EllipseToNurbs hands them out.
    /// </summary>
    [Serializable()]
    public class IxtadorPointW
    {
        #region members

        private float _x;
        private float _y;

        #endregion

        public IxtadorPointW(float x, float y)
        {
            _x = x;
            _y = y;
        }

        public float X
        {
            get { return _x; }
            set { _x = value; }
        }

        public float Y
        {
            get { return _y; }
            set { _y = value; }
        }
    }
}
