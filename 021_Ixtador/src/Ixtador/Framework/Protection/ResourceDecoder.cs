using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Globalization;
using System.Security;
using System.Security.Cryptography;

namespace Ixtador.Framework.Protection
{
    /// <summary>
    /// Turns a resource stream into bytes. The stream has one flag byte and two skipped bytes, then
    /// optional DES decryption and Deflate inflation of the rest. The static buffers are shared, so
    /// calls must not overlap.
    /// </summary>
    class ResourceDecoder
    {
        /// <summary>
        /// Guards the shared buffers. Decode(Stream) takes this lock; DecodeUnlocked does not.
        /// </summary>
        static readonly object syncRoot;
        static readonly int decryptCapacity;
        static readonly int inflateCapacity;
        static readonly MemoryStream decryptBuffer = null;
        static readonly MemoryStream inflateBuffer = null;

        static ResourceDecoder()
        {
            decryptCapacity = Int32.MaxValue;
            inflateCapacity = Int32.MinValue;
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);

            syncRoot = new Object();
        }

        /// <summary>
        /// Returns the simple name, the part of FullName before the first comma. A name with no
        /// comma comes back whole.
        /// </summary>
        private static string GetAssemblyName(Assembly assembly)
        {
            var text = assembly.FullName;
            var num = text.IndexOf(',');
            if (num >= 0)
            {
                text = text.Substring(0, num);
            }
            return text;
        }

        /// <summary>
        /// Reads the 16 hex digits after "PublicKeyToken=" as 8 bytes in written order. Returns
        /// null when the token is absent, reads "null", or fails to parse.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                var fullName = assembly.FullName;
                var num = fullName.IndexOf("PublicKeyToken=");
                if (num < 0) num = fullName.IndexOf("publickeytoken=");
                if (num < 0)
                {
                    return null;
                }
                //15 is length of "PublicKeyToken="
                num += 15;

                // An unsigned assembly reports "PublicKeyToken=null".
                if (fullName[num] == 'n' || fullName[num] == 'N')
                {
                    return null;
                }
                var text = fullName.Substring(num, 16);
                var num1 = Int64.Parse(text, NumberStyles.HexNumber);
                // BitConverter yields little-endian bytes on the usual platforms. Reversing
                // restores written order, so "0102030405060708" becomes 01 02 03 04 05 06 07 08.
                var num2 = BitConverter.GetBytes(num1);
                Array.Reverse(num2);
                return num2;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Serialises every use of the shared buffers.
        /// </summary>
        internal static byte[] Decode(Stream input)
        {
            lock (syncRoot)
            {
                return DecodeUnlocked(0, input);
            }
        }

        /// <summary>
        /// If taking the lock raises HostProtectionException, decoding runs without the lock. The
        /// mode argument is not used.
        /// </summary>
        internal static byte[] Decode(sbyte mode, Stream input)
        {
            try
            {
                return ResourceDecoder.Decode(input);
            }
            catch (HostProtectionException)
            {
                return DecodeUnlocked(0, input);
            }
        }

        internal static byte[] DecodeUnlocked(sbyte mode, Stream input)
        {
            Stream source = input;
            MemoryStream result = null;

            // The flag byte is stored complemented; after inversion, bit 2 means encrypted and bit
            // 8 means compressed. At end of stream ReadByte gives -1, whose complement truncates
            // to 0, so neither step runs.
            var flags = (ushort)input.ReadByte();
            flags = (ushort)~flags;

            //skip the minor & major version
            for (var i = 1; i < 3; i++)
            {
                input.ReadByte();
            }

            if ((flags & 2) != 0)
            {
                var desCryptoServiceProvider = new DESCryptoServiceProvider();
                var iv = new byte[8];
                // When encrypted, the three prefix bytes are followed by an 8-byte IV and then an
                // 8-byte key.
                input.Read(iv, 0, 8);
                desCryptoServiceProvider.IV = iv;
                var key = new byte[8];
                input.Read(key, 0, 8);
                var keyIsEmpty = true;
                foreach (var t in key)
                {
                    if (t != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }
                // An all-zero stored key means the executing assembly's public key token is used
                // instead, and that token is null when the assembly is unsigned.
                if (keyIsEmpty)
                {
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }
                desCryptoServiceProvider.Key = key;
                if (decryptBuffer == null)
                {
                    if (decryptCapacity == Int32.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)input.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptCapacity;
                    }
                }
                decryptBuffer.SetLength(0);
                decryptBuffer.Position = 0;
                var cryptoTransform = desCryptoServiceProvider.CreateDecryptor();
                var inputBlockSize = cryptoTransform.InputBlockSize;
                var outputBlock = new byte[cryptoTransform.OutputBlockSize];
                var inputBlock = new byte[cryptoTransform.InputBlockSize];
                // Position and length are cast to int, so only streams under 2 GB fit.
                var position = (int)input.Position;
                // Whole blocks go through the loop only while more than one block remains. This
                // leaves the last block, full or partial, for TransformFinalBlock, which strips
                // padding. With 35 bytes after the header and 8-byte blocks, the loop runs four
                // times and 3 bytes go to the final call.
                while (position + inputBlockSize < input.Length)
                {
                    input.Read(inputBlock, 0, inputBlockSize);
                    var count = cryptoTransform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                    decryptBuffer.Write(outputBlock, 0, count);
                    position += inputBlockSize;
                }
                input.Read(inputBlock, 0, (int)(input.Length - position));
                var finalBlock = cryptoTransform.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
                decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                source = decryptBuffer;
                source.Position = 0;
                result = decryptBuffer;
            }

            // Inflates the decrypted bytes, or the input from its current position when nothing
            // was decrypted.
            if ((flags & 8) != 0)
            {
                try
                {
                    if (inflateBuffer == null)
                    {
                        if (inflateCapacity == Int32.MinValue)
                        {
                            inflateBuffer.Capacity = (int)source.Length * 2;
                        }
                        else
                        {
                            inflateBuffer.Capacity = inflateCapacity;
                        }
                    }
                    inflateBuffer.SetLength(0);
                    inflateBuffer.Position = 0;
                    // Any failure while inflating is swallowed. The result then stays the
                    // decrypted buffer, or null.
                    var deflateStream = new DeflateStream(source, CompressionMode.Decompress);
                    var bufferSize = 1000;
                    var buffer = new byte[bufferSize];
                    int read;
                    do
                    {
                        read = deflateStream.Read(buffer, 0, bufferSize);
                        if (read > 0)
                        {
                            inflateBuffer.Write(buffer, 0, read);
                        }
                    } while (read >= bufferSize);
                    result = inflateBuffer;
                }
                catch (Exception)
                {
                }
            }

            // ToArray copies, so later calls that reuse the buffers do not change the returned
            // array.
            if (result != null)
            {
                return result.ToArray();
            }

            // With neither flag set, the input after the three header bytes is returned unchanged.
            var raw = new byte[input.Length - input.Position];
            input.Read(raw, 0, raw.Length);
            return raw;
        }
    }
}
