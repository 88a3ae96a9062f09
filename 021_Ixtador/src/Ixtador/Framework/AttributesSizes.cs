namespace Ixtador.Framework
{
	/// <summary>
	/// Number of values the engine returns for each shape attribute, indexed by eAttributeName.
	/// </summary>
	public static class AttributesSizes
	{
		/// <summary>
		/// The text's bounding rectangle: x, y, width and height.
		/// </summary>
		public static readonly int[] ATT_SIZE_SHAPE_TEXT = { 4 };
	}
}
