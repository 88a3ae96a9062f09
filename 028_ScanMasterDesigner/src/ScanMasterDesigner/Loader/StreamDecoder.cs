/*
 * Turns a stream with a three-byte header into a byte array, decrypting it with DES, inflating it
 * with Deflate, or both, depending on bits in the complemented first header byte. Both steps write
 * into static MemoryStreams that every call reuses, so Decode serializes callers on SyncRoot. The
 * sbyte overload retries without the lock when the locked call raises HostProtectionException.
 * Results are returned as copies of the buffer contents.
 */
using global::System;
using global::System.IO;
using global::System.Reflection;
using global::System.Diagnostics;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Collections.Generic;
using global::System.ComponentModel;
using global::System.Security.Cryptography;
using global::System.Security;
using global::System.Security.Permissions;
using global::System.Globalization;
using global::System.Threading;
using global::System.IO.Compression;

namespace ScanMasterDesigner.Loader
{
	internal sealed class StreamDecoder
	{
		/// <summary>
		/// Decode(Stream) holds this lock for the whole decode because the two buffers below are
		/// reused by each call.
		/// </summary>
		static readonly Object SyncRoot;
		static readonly int DecryptCapacity;
		static readonly int DecompressCapacity;
		static readonly MemoryStream DecryptBuffer;
		static readonly MemoryStream DecompressBuffer;
		/// <summary>
		/// Both buffers start empty and grow as data is written; SetLength(0) in DecodeUnlocked
		/// clears them before reuse.
		/// </summary>
		static StreamDecoder()
		{
			DecryptCapacity = Int32.MaxValue;
			DecompressCapacity = Int32.MinValue;
			DecryptBuffer = new MemoryStream(0);
			DecompressBuffer = new MemoryStream(0);
			SyncRoot = new Object();
		}
		private static String GetShortName(Assembly assembly)
		{
			String name;
			int comma;
			name = assembly.FullName;
			comma = name.IndexOf(',');
			if (comma >= 0)
				name = name.Substring(0, comma);
			return name;
		}
		/// <summary>
		/// Reads the 16 hex digits after the token label in the assembly's full name and returns
		/// them as 8 bytes in written order, or null when the label is absent, the token is null,
		/// or parsing fails.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			String name;
			int index;
			String token;
			long value;
			byte[] bytes;
			try
			{
				name = assembly.FullName;
				index = name.IndexOf("PublicKeyToken=");
				if (index < 0)
					index = name.IndexOf("publickeytoken=");
				if (index < 0)
					return null;
				// 15 is the length of "PublicKeyToken=", so this moves index to the first hex
				// digit.
				index += 15;
				// An unsigned assembly shows PublicKeyToken=null, so a leading n means there is no
				// token.
				if (name[index] == 'n' || name[index] == 'N')		// not signed
					return null;
				// If fewer than 16 characters remain or a digit is not hex, an exception is thrown
				// and the catch turns it into null.
				token = name.Substring(index, 16);
				value = Int64.Parse(token, NumberStyles.HexNumber);
				// GetBytes yields little-endian bytes on common hardware, and the reversal
				// restores text order: "0123456789abcdef" becomes 01 23 45 67 89 AB CD EF.
				bytes = BitConverter.GetBytes(value);
				Array.Reverse(bytes);
				return bytes;
			}
			catch
			{
			}
			return null;
		}
		internal static byte[] Decode(Stream stream)
		{
			byte[] result;
			System.Threading.Monitor.Enter(SyncRoot);
			try
			{
				result = DecodeUnlocked(0, stream);
			}
			finally
			{
				System.Threading.Monitor.Exit(SyncRoot);
			}
			return result;
		}
		/// <summary>
		/// The sbyte argument is ignored; on HostProtectionException the stream is decoded again
		/// unlocked, starting wherever the failed attempt left its position.
		/// </summary>
		internal static byte[] Decode(sbyte reserved, Stream stream)
		{
			byte[] result;
			try {
				result = StreamDecoder.Decode(stream);
			} catch (HostProtectionException) {
				result = StreamDecoder.DecodeUnlocked(0, stream);
			}
			return result;
		}
		/// <summary>
		/// Expects a 3-byte header, then an 8-byte IV and an 8-byte key when encrypted, then the
		/// payload; returns the decompressed bytes, the decrypted bytes, or the raw remainder, in
		/// that order of preference.
		/// </summary>
		internal static byte[] DecodeUnlocked(sbyte reserved, Stream stream)
		{
			Stream source;
			MemoryStream output;
			ushort flags;
			int i;
			DESCryptoServiceProvider des;
			byte[] iv;
			byte[] key;
			bool keyIsEmpty;
			byte keyByte;
			ICryptoTransform decryptor;
			int inputBlockSize;
			byte[] outputBlock;
			byte[] inputBlock;
			int position;
			int written;
			byte[] finalBlock;
			DeflateStream inflater;
			int chunkSize;
			int read;
			byte[] remaining;
			byte[] chunk;
			byte[] keyBytes;
			int k;
			//-------------------------------------------------------------
			// Read first three bytes to detect if stream is DES encrypted
			source = stream;
			output = null;
			// Only the first header byte carries flags, and they are stored complemented: a first
			// byte of 0xF5 becomes 0xFF0A, which sets both the 2 and 8 bits. At end of stream
			// ReadByte returns -1, which complements to 0, so no flag is set.
			flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			for (i = 1; i < 3; i++)
				stream.ReadByte();
			// Check first if it's encrypted
			if ((flags & 2) != 0)
			{
				des = new DESCryptoServiceProvider();
				iv = new byte[8];
				stream.Read(iv, 0, 8);
				des.IV = iv;
				key = new byte[8];
				stream.Read(key, 0, 8);
				keyIsEmpty = true;
				keyBytes = key;
				k = 0;
				for (; k < keyBytes.Length; k++)
				{
					keyByte = keyBytes[k];
					if (keyByte != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}
				// A key made of eight zero bytes is replaced by the executing assembly's public
				// key token.
				if (keyIsEmpty)
					key = StreamDecoder.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				des.Key = key;
				//-------------------------------------------------------------
				//			Redefine memory stream if size has been set
				if (StreamDecoder.DecryptBuffer == null)
					if (StreamDecoder.DecryptCapacity == Int32.MaxValue)
						StreamDecoder.DecryptBuffer.Capacity = (int)stream.Length;
					else
						StreamDecoder.DecryptBuffer.Capacity = StreamDecoder.DecryptCapacity;
				// Truncating instead of reallocating lets the buffer keep its grown capacity
				// between calls.
				StreamDecoder.DecryptBuffer.SetLength(0);
				//-------------------------------------------------------------
				//                 Get Transformed Stream
				decryptor = des.CreateDecryptor();
				inputBlockSize = decryptor.InputBlockSize;
				outputBlock = new byte[decryptor.OutputBlockSize];
				inputBlock = new byte[decryptor.InputBlockSize];
				// Each full block except the last goes through TransformBlock, and the final 1 to
				// 8 bytes go to TransformFinalBlock, which handles padding. For example, with the
				// payload at position 19 in a 51-byte stream, blocks start at 19, 27 and 35, and
				// bytes 43 to 50 form the final block.
				for (position = (int)stream.Position; position + inputBlockSize < stream.Length; position += inputBlockSize)
				{
					stream.Read(inputBlock, 0, inputBlockSize);
					written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
					StreamDecoder.DecryptBuffer.Write(outputBlock, 0, written);
				}
				stream.Read(inputBlock, 0, (int)(stream.Length - position));
				finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
				StreamDecoder.DecryptBuffer.Write(finalBlock, 0, finalBlock.Length);
				// The decrypted bytes become the input for decompression and are rewound to their
				// start.
				source = StreamDecoder.DecryptBuffer;
				source.Position = 0;
				output = StreamDecoder.DecryptBuffer;
			}
			// Now check if it's compressed
			if ((flags & 8) != 0)
			{
				//-------------------------------------------------------------
				//			Redefine memory stream if size has been set
				try
				{
					if (StreamDecoder.DecompressBuffer == null)
						if (StreamDecoder.DecompressCapacity == Int32.MinValue)
							StreamDecoder.DecompressBuffer.Capacity = (int)source.Length * 2;
						else
							StreamDecoder.DecompressBuffer.Capacity = StreamDecoder.DecompressCapacity;
					StreamDecoder.DecompressBuffer.SetLength(0);
					// Reads in 1000-byte chunks and stops at the first read that returns less than
					// a full chunk.
					inflater = new DeflateStream(source, CompressionMode.Decompress);
					chunkSize = 1000;
					chunk = new byte[chunkSize];
					do {
						read = inflater.Read(chunk, 0, chunkSize);
						if (read > 0)
							StreamDecoder.DecompressBuffer.Write(chunk, 0, read);
					} while (read >= chunkSize);
					// If inflating throws, this assignment is skipped and the empty catch swallows
					// the error, so output stays the decrypted buffer, or null when nothing was
					// decrypted.
					output = StreamDecoder.DecompressBuffer;
				}
				catch (Exception)
				{
				}
			}
			// ToArray returns a copy, so callers never hold the shared buffer itself.
			if (output != null)
				return output.ToArray();
			// When neither step produced output, the rest of the source stream is returned
			// unchanged, without the header bytes already consumed.
			remaining = new byte[stream.Length - stream.Position];
			stream.Read(remaining, 0, remaining.Length);
			return remaining;
		}
	}
}
