using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Result of gap close operation.
    /// contains shapes with self assigned elevation which also has been connected
    /// IOW - there are no gaps left
    /// </summary>
    public class GapCloseResult
    {
        private List<IxtadorShape> m_ResultShapes;

        /// <summary>
        /// All lists start empty, so none of them is null after construction.
        /// </summary>
        public GapCloseResult()
        {
            m_ResultShapes = new List<IxtadorShape>();
            JoinedShapes = m_ResultShapes;
            NonJoinedShapes = new List<IxtadorShape>();
            RemovedShapes = new List<IxtadorShape>();
        }

        /// <summary>
        /// Read-only reference, but callers can still add to the returned list.
        /// </summary>
        public IList<IxtadorShape> ResultShapes
        {
            get
            {
                return m_ResultShapes;
            }
        }

        public IList<IxtadorShape> JoinedShapes { get; private set; }

        /// <summary>
        /// 3d Shapes that were not joined due to complexities such as lying between two elevation
        /// </summary>
        public IList<IxtadorShape> NonJoinedShapes{ get; private set; }

        /// <summary>
        /// The input shapes that joining replaced.
        /// </summary>
        public IList<IxtadorShape> RemovedShapes { get; private set; }

        internal IList<IxtadorShape> NonClosableShapes { get { return NonJoinedShapes; } }
    }
}
