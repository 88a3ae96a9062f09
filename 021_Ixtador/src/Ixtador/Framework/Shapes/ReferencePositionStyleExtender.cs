namespace Ixtador.Framework.Shapes
{
	/// <summary>
	/// Finds the point of a shape's bounds that a reference position style names.
	/// </summary>
	public static class ReferencePositionStyleExtender
	{
		/// <summary>
		/// Returns null when the shape has no bounds.
		/// </summary>
		public static IxtadorPointReadOnly GetReferencePointOfShape (ReferencePositionStyle style, IxtadorShape shape)
		{
			IxtadorRectangle boundary = new IxtadorRectangle ();

			if (!shape.Boundary (boundary))
			{
				return null;
			}

			return boundary.GetReferencePoint (style);
		}
	}
}
