using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Snap
{
	/// <summary>
	/// A point a shape offers to object snapping: where it is, on which shape, and of which kind
	/// (end point, mid point, centre...). Actions hand such points to the snapper as extra
	/// candidates or tracked points.
	/// </summary>
	public class ObjectSnapPoint
	{
		private IxtadorPoint point;
		private IxtadorShape shape;
		private ObjectSnappingTypes snappingType;

		public ObjectSnapPoint(IxtadorPoint point, IxtadorShape shape, ObjectSnappingTypes snappingType)
		{
			this.point = point;
			this.shape = shape;
			this.snappingType = snappingType;
		}

		/// <summary>
		/// A point that belongs to no shape.
		/// </summary>
		public ObjectSnapPoint(float x, float y)
			: this(new IxtadorPoint(x, y), null, ObjectSnappingTypes.None)
		{
		}

		public IxtadorPoint Point => point;

		public float X => point.X;

		public float Y => point.Y;

		public IxtadorShape Shape => shape;

		public ObjectSnappingTypes SnappingType => snappingType;
	}
}
