using ScanMaster.Data.Laser;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// The laser settings at the start and at the end of one shape of a join.
    /// </summary>
    public class ResultShapeInfo
    {
        public ResultShapeInfo()
        {
            StartEndInfo = new ShapeEndInfo();
            EndEndInfo = new ShapeEndInfo();
        }

        public bool IsShapeInfoExist { get; set; }

        public ShapeEndInfo StartEndInfo { get; set; }

        public ShapeEndInfo EndEndInfo { get; set; }

        /// <summary>
        /// Copies both ends; IsShapeInfoExist stays as it is.
        /// </summary>
        public void Copy(ResultShapeInfo source)
        {
            StartEndInfo.Copy(source.StartEndInfo);
            EndEndInfo.Copy(source.EndEndInfo);
        }
    }

    /// <summary>
    /// The laser settings at one end of a shape.
    /// </summary>
    public class ShapeEndInfo
    {
        public LaserProperties ShapeLaserProperties { get; set; }

        public void Copy(ShapeEndInfo source)
        {
            ShapeLaserProperties = source.ShapeLaserProperties == null ? null : source.ShapeLaserProperties.Clone();
        }
    }

    /// <summary>
    /// The two shapes of the join in progress.
    /// </summary>
    public class JoiningInfo
    {
        public JoiningInfo()
        {
            FirstShapeInfo = new ResultShapeInfo();
            SecondShapeInfo = new ResultShapeInfo();
        }

        public ResultShapeInfo FirstShapeInfo { get; set; }

        public ResultShapeInfo SecondShapeInfo { get; set; }
    }
}
