/*
 * Serializes the alive settings to 9 bytes: the ID, then one byte for Enable from BitConverter,
 * then RetryTime as a 4-byte uint, at the offsets AtAliveReader reads.
 */
namespace LorneLor.CommonLib.Protocol
{
	public class AtAlive :AtAliveReader
	{
		public AtAlive() {}
			
		public byte[] ToBytes()
		{
			byte[] a_bytedataEnable = System.BitConverter.GetBytes(Enable);
			byte[] a_bytedataRetryTime = System.BitConverter.GetBytes(RetryTime);


			byte[] rtnMessage = new byte[4 + a_bytedataEnable.Length +a_bytedataRetryTime.Length];
			int index = 0;
			System.Array.Copy(System.BitConverter.GetBytes(ID), 0, rtnMessage, index, 4);
			
			//end opcode
			index += 4;
			System.Array.Copy(a_bytedataEnable, 0, rtnMessage, index, a_bytedataEnable.Length);
			
			//	end Enable
			index += a_bytedataEnable.Length;
			System.Array.Copy(a_bytedataRetryTime, 0, rtnMessage, index, a_bytedataRetryTime.Length);
			
			//	end RetryTime
			index += a_bytedataRetryTime.Length;

			return (byte[]) rtnMessage;

		}

	}
}
