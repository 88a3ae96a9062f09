/*
 * Records one pending change to a shape, either a move by Dx and Dy or a scale by ScaleX and
 * ScaleY about ReferencePoint; DetailType says which constructor built it and so which fields hold
 * data.
 */
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
    public class ShapeArrangeDetails
    {
        /// <summary>
        /// Private, so other code must pick the move or the scale constructor.
        /// </summary>
        private ShapeArrangeDetails()
        {
        }

        /// <summary>
        /// Translation constructor. Scale fields stay 0 and ReferencePoint keeps its default, so
        /// read them only when DetailType is ScaleDetail.
        /// </summary>
        public ShapeArrangeDetails(IxtadorShape shape, float dx, float dy)
        {
            this.DetailType = ShapeDetailType.MoveDetail;
            this.Shape = shape;
            this.Dx = dx;
            this.Dy = dy;
        }

        /// <summary>
        /// Scale constructor; Dx and Dy stay 0 here, so read them only when DetailType is
        /// MoveDetail.
        /// </summary>
        public ShapeArrangeDetails(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint referencePoint)
        {
            this.DetailType = ShapeDetailType.ScaleDetail;
            this.Shape = shape;
            this.ScaleX = scaleX;
            this.ScaleY = scaleY;
            this.ReferencePoint = referencePoint;
        }

        public IxtadorShape Shape { get; set; }
        public float Dx { get; set; }
        public float Dy { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public IxtadorPoint ReferencePoint { get; set; }
        public ShapeDetailType DetailType { get; set; }
    }
}
