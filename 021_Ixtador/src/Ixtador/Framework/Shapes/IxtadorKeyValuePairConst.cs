namespace Ixtador.Framework.Shapes
{
	/// <summary>
	/// Names under which shapes keep extra values in their property extender.
	/// </summary>
	public static class IxtadorKeyValuePairConst
	{
		/// <summary>
		/// A boundary shape's own minimum segment size for hatching.
		/// </summary>
		public const string Key_CustomToleranceValue = "CustomToleranceValue";
	}
}
