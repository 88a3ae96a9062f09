/*
 * Holds the SyncFileSystem message ID, 1139; both constructors are empty.
 */
namespace LorneLor.CommonLib.Protocol
{
	public class SyncFileSystemReader
	{
		public static readonly int ID = 1139;

		public SyncFileSystemReader() : base()
		{

		}

		public SyncFileSystemReader(byte[] pbyteData)
		{

		}
	}
}
