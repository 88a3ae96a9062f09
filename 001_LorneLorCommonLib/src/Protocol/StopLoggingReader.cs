/*
 * Holds the StopLogging message ID, 1141; both constructors are empty.
 */
namespace LorneLor.CommonLib.Protocol
{
	public class StopLoggingReader
	{
		public static readonly int ID = 1141;

		public StopLoggingReader() : base()
		{

		}

		public StopLoggingReader(byte[] pbyteData)
		{

		}
	}
}
