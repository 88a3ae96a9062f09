using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Factory
{
	/// <summary>
	/// Settings the shape factory gives each new shape; the program may change them.
	/// </summary>
	public static class Defaults
	{
		private static ReferencePositionStyle referencePositionStyle = ReferencePositionStyle.CenterMiddle;
		private static bool hasShapeBoundingBoxReference = true;

		public static ReferencePositionStyle ReferencePositionStyle
		{
			get { return referencePositionStyle; }
			set { referencePositionStyle = value; }
		}

		/// <summary>
		/// Whether a new shape's reference point is taken on its bounding box.
		/// </summary>
		public static bool HasShapeBoundingBoxReference
		{
			get { return hasShapeBoundingBoxReference; }
			set { hasShapeBoundingBoxReference = value; }
		}
	}
}
