namespace Ixtador.Framework.Security
{
	/// <summary>
	/// The host the licence check runs in; a host with no window of its own shows the licence
	/// messages on the default desktop.
	/// </summary>
	public static class Session
	{
		public static bool InMatlab { get; set; }
	}
}
