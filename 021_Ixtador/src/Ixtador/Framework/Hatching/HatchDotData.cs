/*
 * Holds one dot of a hatch result as a plain X/Y pair with no further logic.
 */
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Hatching
{
    /// <summary>
    /// 填充结果中的点
    /// </summary>
    public class HatchDotData : HatchResultShape
    {
        private double m_X;
        private double m_Y;
        /// <summary>
        /// 构造函数
        /// </summary>
        public HatchDotData()
        { }
        /// <summary>
        /// X
        /// </summary>
        public double X
        {
            get { return m_X; }
            set { m_X = value; }
        }
        /// <summary>
        /// Y
        /// </summary>
        public double Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        /// <summary>
        /// Reporting HatchDot is what lets HatchingCbnHelper cast a shape back to HatchDotData
        /// after checking ShapeType.
        /// </summary>
        public override IxtadorShapeType ShapeType => IxtadorShapeType.HatchDot;
    }
}
