namespace Ixtador.Framework.Security
{
	/// <summary>
	/// Captions of the licence message boxes.
	/// </summary>
	internal static class Title
	{
		public const string ACAD = "Licence";
		public const string RESTARTREQUIRED = "Restart required";
	}
}
