using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// What a join found in conflict (elevations, laser settings, the edges and intersection points
    /// where they met) and the per-end information of the shapes being joined.
    /// </summary>
    public class JoinConflictDataInfo
    {
        public JoinConflictDataInfo()
        {
            ElevationInfo = new JoinCloserElevationInfo();
            LaserInfo = new JoinCloserLaserInfo();
            ConflictedShapeEdgeList = new List<IxtadorShape>();
            ConflictedIntersectionPointList = new List<IxtadorPoint>();
            CurrentJoiningInfo = new JoiningInfo();
            ResultJoiningInfo = new ResultShapeInfo();
        }

        public JoinCloserElevationInfo ElevationInfo { get; set; }

        public JoinCloserLaserInfo LaserInfo { get; set; }

        public List<IxtadorShape> ConflictedShapeEdgeList { get; set; }

        public List<IxtadorPoint> ConflictedIntersectionPointList { get; set; }

        /// <summary>
        /// The two shapes of the join in progress.
        /// </summary>
        public JoiningInfo CurrentJoiningInfo { get; set; }

        /// <summary>
        /// The ends of the shape the last join produced.
        /// </summary>
        public ResultShapeInfo ResultJoiningInfo { get; set; }
    }

    /// <summary>
    /// The elevation to give joined shapes, and the elevations found in conflict.
    /// </summary>
    public class JoinCloserElevationInfo
    {
        public JoinCloserElevationInfo()
        {
            CurrentElevationList = new List<float>();
        }

        public float Elevation { get; set; }

        public bool OverrideElevation { get; set; }

        public List<float> CurrentElevationList { get; set; }
    }
}
