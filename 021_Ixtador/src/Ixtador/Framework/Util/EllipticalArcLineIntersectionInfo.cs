/*
 * Holds two doubles, T and Theta, behind plain get/set properties with no checks.
 */
namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Being a struct, each assignment copies both values, and a default instance has both set to
    /// zero.
    /// </summary>
    public struct EllipticalArcLineIntersectionInfo
    {
        private double _t;
        private double _theta;
        public double T
        {
            get
            {
                return _t;
            }
            set
            {
                _t = value;
            }
        }
        public double Theta
        {
            get
            {
                return _theta;
            }
            set
            {
                _theta = value;
            }
        }
    }
}
