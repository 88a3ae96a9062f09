namespace Ixtador.Framework
{
	/// <summary>
	/// What an IxtadorFrameworkException reports.
	/// </summary>
	public enum ErrorCode
	{
		InvalidArguments
	}
}
