namespace Ixtador.Framework
{
	/// <summary>
	/// Builds the framework's packed colours (see IxtadorColor) with the alpha given as a fraction.
	/// </summary>
	public static class ColorExtender
	{
		/// <summary>
		/// Alpha runs from 0 (transparent) to 1 (opaque); red, green and blue from 0 to 255.
		/// </summary>
		public static int CreateArgb (float alpha, int red, int green, int blue)
		{
			return IxtadorColor.FromArgb ((int) (alpha * 255), red, green, blue);
		}
	}
}
