/*
 * Serves Int32, Int64, float and double values and length-prefixed byte blocks from one shared
 * byte array, which the static constructor loads once from an embedded assembly resource. Callers
 * pass byte offsets into that array. Each reader passes a failure and its arguments to HEL, then
 * rethrows the same exception.
 */
using System;
using System.Reflection;
using A;
using System.IO;
using System.Text;
namespace A
{
	internal class ConstantTable
	{
		public ConstantTable()
		{
		}

		/// <summary>
		/// BitConverter reads the 4 bytes at offset in the platform's byte order and throws if
		/// fewer than 4 bytes remain there.
		/// </summary>
		internal static int GetInt32(int offset)
		{
			int result;
			try
			{
				result = BitConverter.ToInt32(ConstantTable.data, offset);
			}
			catch (Exception e)
			{
				HEL.A(e, offset);
				throw;
			}
			return result;
		}

		internal static long GetInt64(int offset)
		{
			long result;
			try
			{
				result = BitConverter.ToInt64(ConstantTable.data, offset);
			}
			catch (Exception e)
			{
				HEL.A(e, offset);
				throw;
			}
			return result;
		}

		internal static float GetSingle(int offset)
		{
			float result;
			try
			{
				result = BitConverter.ToSingle(ConstantTable.data, offset);
			}
			catch (Exception e)
			{
				HEL.A(e, offset);
				throw;
			}
			return result;
		}

		internal static double GetDouble(int offset)
		{
			double result;
			try
			{
				result = BitConverter.ToDouble(ConstantTable.data, offset);
			}
			catch (Exception e)
			{
				HEL.A(e, offset);
				throw;
			}
			return result;
		}

		internal static void CopyBlock(Array destination, int offset)
		{
			int length = 0;
			try
			{
				length = 0;
				// The length prefix is big-endian and its top bits set its size: 0xxxxxxx is one
				// byte (0 to 127), 10xxxxxx plus one byte gives 14 bits, and 11xxxxxx plus three
				// bytes gives 30 bits. For example, 0x81 0x2C gives (1 << 8) | 0x2C = 300 and
				// moves offset 2 bytes on.
				bool flag = (ConstantTable.data[offset] & 128) == 0;
				if (flag)
				{
					length = ConstantTable.data[offset];
					offset++;
				}
				else
				{
					bool flag2 = (ConstantTable.data[offset] & 64) == 0;
					if (flag2)
					{
						length = ((int)(ConstantTable.data[offset] & 127) << 8);
						length |= (int)ConstantTable.data[offset + 1];
						offset += 2;
					}
					else
					{
						length = ((int)(ConstantTable.data[offset] & 63) << 24);
						length |= (int)ConstantTable.data[offset + 1] << 16;
						length |= (int)ConstantTable.data[offset + 2] << 8;
						length |= (int)ConstantTable.data[offset + 3];
						offset += 4;
					}
				}
				// A zero length copies nothing. Otherwise the bytes after the prefix go into
				// destination from index 0, so destination must hold at least length bytes.
				bool flag3 = length < 1;
				if (!flag3)
				{
					Buffer.BlockCopy(ConstantTable.data, offset, destination, 0, length);
				}
			}
			catch (Exception e)
			{
				HEL.B(e, destination, offset, length);
				throw;
			}
		}

		/// <summary>
		/// Runs once before first use. The resource name is kept as Base64 text and turned into a
		/// UTF-8 string before the lookup.
		/// </summary>
		static ConstantTable()
		{
			bool flag2 = ConstantTable.data == null;
			if (flag2)
			{
				string d = "U2Nhbk1hc3RlckRlc2lnbmVyLkZyYW1ld29yayU=";
				byte[] bytes = Convert.FromBase64String(d);
				d = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(d);
				ConstantTable.data = GDL.A(0, manifestResourceStream);
			}
		}

		internal static readonly byte[] data;

		internal readonly int instanceValue;
	}
}
