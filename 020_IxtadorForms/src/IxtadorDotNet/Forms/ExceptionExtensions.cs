namespace IxtadorDotNet.Forms
{
	/// <summary>Exception helpers of the camera capture</summary>
	internal static class ExceptionExtensions
	{
		/// <summary>The exception's message, or an empty text when it has none</summary>
		internal static string TryGetMessage(this System.Exception exception)
		{
			return exception?.Message ?? string.Empty;
		}
	}
}
