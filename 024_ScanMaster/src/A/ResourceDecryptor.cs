/*
 * Turns a stored resource stream into plain bytes. The first byte, bit-inverted, holds flags that
 * select DES decryption, deflate decompression, both or neither, and two further header bytes are
 * skipped. Both steps write into static MemoryStreams that every call reuses, which is why
 * ReadResource holds syncRoot. The result is copied out with ToArray, so later calls cannot change
 * it.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace A
{
	internal class ResourceDecryptor
	{
		private static readonly object syncRoot;

		private static readonly MemoryStream decryptBuffer;

		private static readonly MemoryStream inflateBuffer;

		static ResourceDecryptor()
		{
			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
			syncRoot = new object();
		}

		public ResourceDecryptor()
		{
		}

		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string fullName = assembly.FullName;
				// The token follows this marker. Adding 15 skips the marker itself, and a value
				// starting with n means the assembly has no token, which gives null.
				int index = fullName.IndexOf("PublicKeyToken=");
				if (index < 0)
				{
					index = fullName.IndexOf("publickeytoken=");
				}
				if (index < 0)
				{
					return null;
				}
				index += 15;
				if (fullName[index] == 'n' || fullName[index] == 'N')
				{
					return null;
				}
				string token = fullName.Substring(index, 16);
				long value = long.Parse(token, NumberStyles.HexNumber);
				byte[] bytes = BitConverter.GetBytes(value);
				// Parsing 16 hex digits into a long and reversing its bytes restores text order on
				// a little-endian machine: 0123456789abcdef becomes 01 23 45 67 89 AB CD EF. A
				// name that is too short or has bad digits ends in the catch, which returns null.
				Array.Reverse(bytes);
				return bytes;
			}
			catch
			{
			}
			return null;
		}

		internal static byte[] ReadResource(Stream stream)
		{
			lock (syncRoot)
			{
				return ReadResourceCore(0, stream);
			}
		}

		internal static byte[] TryReadResource(sbyte mode, Stream stream)
		{
			try
			{
				return ReadResource(stream);
			}
			catch (HostProtectionException)
			{
				// If ReadResource throws HostProtectionException, the read is retried directly,
				// without the lock.
				return ReadResourceCore(0, stream);
			}
		}

		internal static byte[] ReadResourceCore(sbyte mode, Stream stream)
		{
			Stream source = stream;
			MemoryStream result = null;
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			for (int i = 1; i < 3; i++)
			{
				stream.ReadByte();
			}
			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				stream.Read(iv, 0, 8);
				des.IV = iv;
				byte[] key = new byte[8];
				stream.Read(key, 0, 8);
				bool keyIsEmpty = true;
				foreach (byte keyByte in key)
				{
					if (keyByte != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}
				if (keyIsEmpty)
				{
					// A key stored as all zero bytes is replaced by the executing assembly's
					// public key token.
					key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				des.Key = key;
				decryptBuffer.SetLength(0L);
				ICryptoTransform decryptor = des.CreateDecryptor();
				int inputBlockSize = decryptor.InputBlockSize;
				byte[] output = new byte[decryptor.OutputBlockSize];
				byte[] input = new byte[decryptor.InputBlockSize];
				int position = (int)stream.Position;
				// Full blocks go through TransformBlock, and the remaining bytes, at most one
				// block, go to TransformFinalBlock. Example: with 8-byte blocks, data from
				// position 19 and length 43, the loop handles 19 to 35 and the final call takes
				// the 8 bytes from 35.
				while (position + inputBlockSize < stream.Length)
				{
					stream.Read(input, 0, inputBlockSize);
					int written = decryptor.TransformBlock(input, 0, inputBlockSize, output, 0);
					decryptBuffer.Write(output, 0, written);
					position += inputBlockSize;
				}
				stream.Read(input, 0, (int)(stream.Length - position));
				byte[] finalBlock = decryptor.TransformFinalBlock(input, 0, (int)(stream.Length - position));
				decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
				source = decryptBuffer;
				source.Position = 0L;
				result = decryptBuffer;
			}
			if ((flags & 8) != 0)
			{
				try
				{
					inflateBuffer.SetLength(0L);
					DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
					int bufferSize = 1000;
					byte[] buffer = new byte[bufferSize];
					int read;
					do
					{
						read = deflateStream.Read(buffer, 0, bufferSize);
						if (read > 0)
						{
							inflateBuffer.Write(buffer, 0, read);
						}
					}
					while (read >= bufferSize);
					result = inflateBuffer;
				}
				catch (Exception)
				{
				}
			}
			if (result != null)
			{
				return result.ToArray();
			}
			// With neither flag set, the bytes after the three-byte header are returned unchanged.
			byte[] data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);
			return data;
		}
	}
}
