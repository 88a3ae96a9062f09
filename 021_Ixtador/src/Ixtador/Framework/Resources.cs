namespace Ixtador.Framework
{
	/// <summary>
	/// Texts of the framework: the name of a document's first layer and the factories' messages.
	/// </summary>
	public static class Resources
	{
		public static string sLayer0
		{
			get { return "Layer0"; }
		}

		public static class Messages
		{
			public static string Error_NoProperty
			{
				get { return "No property factory is registered."; }
			}
		}
	}
}
