/*
 * Loads a byte buffer once from a manifest resource, passed through NJK.A, and reads typed values
 * at byte offsets in it. BitConverter follows the machine's byte order and throws when too few
 * bytes remain. Failures go to OKK.A or OKK.B and are rethrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace A;

internal class EmbeddedConstantData
{
	internal static readonly byte[] data;

	internal readonly int reserved;

	static EmbeddedConstantData()
	{
		if (data != null)
		{
			return;
		}
		string name = Encoding.UTF8.GetString(Convert.FromBase64String("U2Nhbk1hc3RlckRlc2lnbmVyJQ=="));
		Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
		data = NJK.A(0, manifestResourceStream);
	}

	internal static int ReadInt32(int offset)
	{
		try
		{
			return BitConverter.ToInt32(data, offset);
		}
		catch (Exception ex)
		{
			OKK.A(ex, offset);
			throw;
		}
	}

	internal static long ReadInt64(int offset)
	{
		try
		{
			return BitConverter.ToInt64(data, offset);
		}
		catch (Exception ex)
		{
			OKK.A(ex, offset);
			throw;
		}
	}

	internal static float ReadSingle(int offset)
	{
		try
		{
			return BitConverter.ToSingle(data, offset);
		}
		catch (Exception ex)
		{
			OKK.A(ex, offset);
			throw;
		}
	}

	internal static double ReadDouble(int offset)
	{
		try
		{
			return BitConverter.ToDouble(data, offset);
		}
		catch (Exception ex)
		{
			OKK.A(ex, offset);
			throw;
		}
	}

	internal static void CopyBlock(Array destination, int offset)
	{
		int num = default(int);
		try
		{
			num = 0;
			// A clear high bit means a one-byte length from 0 to 127, so 0x05 gives 5.
			if ((data[offset] & 0x80) == 0)
			{
				num = data[offset];
				offset++;
			}
			else if ((data[offset] & 0x40) == 0)
			{
				// Bits 10 mean a two-byte length with the top bit masked off, so 0x81 0x00 gives
				// 256.
				num = ((data[offset] & -129) << 8) | data[offset + 1];
				offset += 2;
			}
			else
			{
				// Bits 11 mean a four-byte length with the top two bits masked off.
				num = ((data[offset] & -193) << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
				offset += 4;
			}
			// A zero length copies nothing. The destination is filled from index 0 and must hold
			// num bytes.
			if (num >= 1)
			{
				Buffer.BlockCopy(data, offset, destination, 0, num);
			}
		}
		catch (Exception ex)
		{
			OKK.B(ex, destination, offset, num);
			throw;
		}
	}
}
