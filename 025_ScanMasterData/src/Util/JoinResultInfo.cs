using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// The outcome of JoiningAlgorithm.JoinShapes: the shapes it made, the original shapes that
    /// went into them, and the shapes it left as they were.
    /// </summary>
    public class JoinResultInfo
    {
        public JoinResultInfo()
        {
            ResultShapeDataList = new List<JoinResultShapeData>();
            JoinedShapes = new List<IxtadorShape>();
            NonJoinedShapes = new List<IxtadorShape>();
        }

        public List<JoinResultShapeData> ResultShapeDataList { get; private set; }

        public List<IxtadorShape> JoinedShapes { get; private set; }

        public List<IxtadorShape> NonJoinedShapes { get; private set; }
    }

    /// <summary>
    /// One shape a join made, and whether elevations or laser settings conflicted in it.
    /// </summary>
    public class JoinResultShapeData
    {
        public JoinResultShapeData(IxtadorShape resultShape)
        {
            ResultShape = resultShape;
        }

        public IxtadorShape ResultShape { get; private set; }

        public bool IsElevationConflicted { get; set; }

        public bool IsLaserPropertyConflicted { get; set; }
    }
}
