namespace Ixtador.Framework.Properties
{
	/// <summary>
	/// Texts the canvas actions read from the framework's resources: the argument check's message
	/// and the clipboard format of copied shapes.
	/// </summary>
	internal static class Resources
	{
		internal static string exceMustNotBeNull
		{
			get { return "The argument must not be null."; }
		}

		internal static string S_CopyPasteShapeDataFormat
		{
			get { return "Ixtador.Framework.Shapes"; }
		}
	}
}
