using System.Collections.Generic;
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
		private List<IxtadorShape> shapes = new List<IxtadorShape>();

		public ObjectSnapPoint(IxtadorPoint point, IxtadorShape shape, ObjectSnappingTypes snappingType)
		{
			this.point = point;
			this.shape = shape;
			this.snappingType = snappingType;
			if (shape != null)
			{
				shapes.Add(shape);
			}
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

		/// <summary>
		/// Every shape the point lies on: the one it was made for, and those the object snapper
		/// merges in when their snap points fall on the same spot.
		/// </summary>
		public List<IxtadorShape> Shapes
		{
			get => shapes;
			set => shapes = value;
		}

		/// <summary>
		/// Whether (x, y) lies within threshold of the point on both axes.
		/// </summary>
		public bool InsideThresholdBox(float x, float y, float threshold) => point.InsideThresholdBox(x, y, threshold);
	}
}
