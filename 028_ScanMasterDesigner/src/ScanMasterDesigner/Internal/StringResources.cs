/*
 * Loads a string table from an embedded resource when the type initializes and returns strings
 * from it by byte offset; Get decodes a length prefix, then reads that many bytes as UTF-16.
 */
using System;
using System.IO;
using System.Reflection;

namespace ScanMasterDesigner.Internal
{
	internal class StringResources
	{
		#region _data
		internal static readonly byte[] data;
		
		static StringResources()
		{
			if (StringResources.data == null)
			{
				string resourceName = "U2Nhbk1hc3RlckRlc2lnbmVyJA==";
				byte[] bytes = Convert.FromBase64String(resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				StringResources.data = global::A.BAL.A(0, stream);
			}
		}
		#endregion _data
		#region Get

		internal static string Get(int index)
		{
			int length = 0;
			string text = null;
			try
			{
				length = 0;
				// High bit clear means a one-byte length from 0 to 127; top bits 10 mean two bytes
				// holding 14 bits; top bits 11 mean four bytes holding 30 bits. For example, 0x81
				// 0x02 gives (1 << 8) | 2 = 258.
				if ((StringResources.data[index] & 128) == 0)
				{
					length = (int)StringResources.data[index];
					index++;
				}
				else if ((StringResources.data[index] & 64) == 0)
				{
					length = (int)(StringResources.data[index] & 127) << 8;
					length |= (int)StringResources.data[index + 1];
					index += 2;
				}
				else
				{
					length = (int)(StringResources.data[index] & 63) << 24;
					length |= (int)StringResources.data[index + 1] << 16;
					length |= (int)StringResources.data[index + 2] << 8;
					length |= (int)StringResources.data[index + 3];
					index += 4;
				}
				if (length < 1)
				{
					return string.Empty;
				}
				// The length counts bytes, so 258 bytes yield 129 UTF-16 characters; interning
				// returns one shared instance for each distinct text.
				text = System.Text.Encoding.Unicode.GetString(StringResources.data, index, length);
				string text2 = string.Intern(text);
				return text2;
			}
			catch (Exception ex)
			{
				// At this point index has already moved past the prefix.
				ExceptionData.AddValues(ex, index, length, text);
				throw;
			}
		}

		#endregion Get
	}
}
