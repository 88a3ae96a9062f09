namespace Ixtador.Framework.Text
{
	/// <summary>
	/// Formatting state of the rtf generator's string output.
	/// </summary>
	internal static class StringFormat
	{
		/// <summary>
		/// Called before the character run is written. The generator keeps no string formatting
		/// state outside its own fields, so there is nothing to reset.
		/// </summary>
		public static void ResetProperties()
		{
		}
	}
}
