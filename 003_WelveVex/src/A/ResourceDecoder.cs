/*
 * Turns a stream holding a small header and a payload into a byte array. Depending on inverted
 * flag bits in the header, the payload may be DES-decrypted, then deflate-decompressed, or both.
 * Work is done in two static MemoryStreams that every call reuses, so the public Decode entry
 * point brackets the work with syncRoot. A second overload falls back to the unbracketed path when
 * the host raises HostProtectionException. When the header carries an all-zero IV, the IV is
 * replaced with the public key token parsed from an assembly's display name.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace A;

internal class ResourceDecoder
{
    private static readonly object syncRoot;

    /// <summary>
    /// Set to int.MaxValue in the static constructor and compared against that same value in
    /// DecodeUnsynchronized to choose how decryptBuffer is sized.
    /// </summary>
    private static readonly int decryptBufferCapacity;

    /// <summary>
    /// Set to int.MinValue in the static constructor and compared against that same value when the
    /// inflate step sizes inflateBuffer.
    /// </summary>
    private static readonly int inflateBufferCapacity;

    /// <summary>
    /// Shared by all calls. Each decrypt reuses it, and it is also returned as the input to the
    /// inflate step.
    /// </summary>
    private static readonly MemoryStream decryptBuffer;

    private static readonly MemoryStream inflateBuffer;

    /// <summary>
    /// Both buffers are assigned here from QHE.A(0), and syncRoot from IUC.A, before any Decode
    /// call can run.
    /// </summary>
    static ResourceDecoder()
    {
        decryptBuffer = null;
        inflateBuffer = null;
        decryptBufferCapacity = int.MaxValue;
        inflateBufferCapacity = int.MinValue;
        decryptBuffer = QHE.A(0);
        inflateBuffer = QHE.A(0);
        syncRoot = IUC.A();
    }

    /// <summary>
    /// Cuts the name string from RHE.A at the comma index returned by PZD.A. When PZD.A returns a
    /// negative index, the whole string is returned unchanged.
    /// </summary>
    private static string GetAssemblyShortName(Assembly assembly)
    {
        string name = default(string);
        int commaIndex = default(int);
        try
        {
            name = RHE.A(assembly);
            commaIndex = PZD.A(name, ',');
            if (commaIndex >= 0)
            {
                name = DJC.A(name, 0, commaIndex);
            }

            return name;
        }
        catch (Exception ex)
        {
            QJ.B(ex, assembly, name, commaIndex);
            throw;
        }
    }

    /// <summary>
    /// Returns null, rather than throwing, when the name has no token or when parsing fails. The
    /// inner catch swallows every error in the lookup.
    /// </summary>
    private static byte[] GetPublicKeyToken(Assembly assembly)
    {
        string fullName = default(string);
        int index = default(int);
        string tokenText = default(string);
        long tokenValue = default(long);
        byte[] tokenBytes = default(byte[]);
        byte[] result = default(byte[]);
        try
        {
            try
            {
                fullName = RHE.A(assembly);
                index = QCE.A(fullName, "PublicKeyToken=");
                if (index < 0)
                {
                    // The search is retried with the all-lowercase key, so either spelling of the
                    // key is found.
                    index = QCE.A(fullName, "publickeytoken=");
                }

                if (index < 0)
                {
                    result = null;
                    return result;
                }

                // 15 is the length of "PublicKeyToken=", so index now points at the first
                // character of the token value.
                index += 15;
                // A token that begins with n or N is taken as "null", meaning the assembly has no
                // token, so null is returned instead of parsing.
                if (QHC.A(fullName, index) == 'n' || QHC.A(fullName, index) == 'N')
                {
                    result = null;
                    return result;
                }

                // Sixteen hex digits are read as one 64-bit number and turned into bytes. LCE.A
                // then gets that array before it is returned. Text that is shorter or not hex
                // lands in the swallowing catch and yields null.
                tokenText = DJC.A(fullName, index, 16);
                tokenValue = SHE.A(tokenText, NumberStyles.HexNumber);
                tokenBytes = GZD.A(tokenValue);
                LCE.A(tokenBytes);
                result = tokenBytes;
                return result;
            }
            catch
            {
            }

            return null;
        }
        catch (Exception ex)
        {
            QJ.D(ex, assembly, fullName, index, tokenText, tokenValue, tokenBytes, result);
            throw;
        }
    }

    /// <summary>
    /// Runs the decode between UHE.A and THE.A on syncRoot. THE.A sits in a finally so it follows
    /// UHE.A even when decoding throws. The shared static buffers are the reason for this bracket.
    /// </summary>
    internal static byte[] Decode(Stream data)
    {
        byte[] result = default(byte[]);
        object lockObject = default(object);
        try
        {
            UHE.A(lockObject = syncRoot);
            try
            {
                result = DecodeUnsynchronized(0, data);
            }
            finally
            {
                THE.A(lockObject);
            }

            return result;
        }
        catch (Exception ex)
        {
            QJ.B(ex, data, result, lockObject);
            throw;
        }
    }

    internal static byte[] Decode(sbyte reserved, Stream source)
    {
        byte[] result = default(byte[]);
        try
        {
            try
            {
                // If the bracketed path raises HostProtectionException, the same decode is
                // repeated without the bracket.
                result = Decode(source);
            }
            catch (HostProtectionException)
            {
                result = DecodeUnsynchronized(0, source);
            }

            return result;
        }
        catch (Exception ex)
        {
            QJ.B(ex, reserved, source, result);
            throw;
        }
    }

    /// <summary>
    /// Reads the header, then optionally decrypts and inflates the rest of source. A flags value is
    /// read and bit-inverted, so bit 2 selects decryption and bit 8 selects inflation. For example,
    /// a stored 0xFFF5 becomes 0x000A and enables both. When neither step produces output, the
    /// remaining bytes of source are returned as they are.
    /// </summary>
    internal static byte[] DecodeUnsynchronized(sbyte reserved, Stream source)
    {
        Stream stream = default(Stream);
        MemoryStream output = default(MemoryStream);
        ushort flags = default(ushort);
        int headerIndex = default(int);
        DESCryptoServiceProvider des = default(DESCryptoServiceProvider);
        byte[] key = default(byte[]);
        byte[] iv = default(byte[]);
        bool ivIsEmpty = default(bool);
        byte ivByte = default(byte);
        ICryptoTransform decryptor = default(ICryptoTransform);
        int inputBlockSize = default(int);
        byte[] outputBlock = default(byte[]);
        byte[] inputBlock = default(byte[]);
        int position = default(int);
        int written = default(int);
        byte[] finalBlock = default(byte[]);
        DeflateStream inflater = default(DeflateStream);
        int chunkSize = default(int);
        int read = default(int);
        byte[] chunk = default(byte[]);
        byte[] raw = default(byte[]);
        byte[] ivBytes = default(byte[]);
        int ivIndex = default(int);
        try
        {
            stream = source;
            output = null;
            flags = (ushort)FIE.A(source);
            flags = (ushort)(~flags);
            // The next two header values are read only to move past them; their values are not
            // used.
            for (headerIndex = 1; headerIndex < 3; headerIndex++)
            {
                FIE.A(source);
            }

            if ((flags & 2u) != 0)
            {
                des = EIE.A();
                key = new byte[8];
                JRD.A(source, key, 0, 8);
                DIE.A(des, key);
                iv = new byte[8];
                JRD.A(source, iv, 0, 8);
                // An IV made of eight zero bytes is treated as "not given", and the public key
                // token of the assembly from FL.A is used in its place. If that assembly has no
                // token, iv becomes null.
                ivIsEmpty = true;
                ivBytes = iv;
                for (ivIndex = 0; ivIndex < ivBytes.Length; ivIndex++)
                {
                    ivByte = ivBytes[ivIndex];
                    if (ivByte != 0)
                    {
                        ivIsEmpty = false;
                        break;
                    }
                }

                if (ivIsEmpty)
                {
                    iv = GetPublicKeyToken(FL.A());
                }

                CIE.A(des, iv);
                if (decryptBuffer == null)
                {
                    if (decryptBufferCapacity == int.MaxValue)
                    {
                        WHE.A(decryptBuffer, (int)KRD.A(source));
                    }
                    else
                    {
                        WHE.A(decryptBuffer, decryptBufferCapacity);
                    }
                }

                VCE.A(decryptBuffer, 0L);
                decryptor = BIE.A(des);
                inputBlockSize = ZHE.A(decryptor);
                AIE.A(decryptor);
                outputBlock = new byte[AIE.A(decryptor)];
                inputBlock = new byte[ZHE.A(decryptor)];
                // Decryption runs block by block from the current read position. A block is fed to
                // the streaming transform only while a full block still leaves bytes after it. For
                // example, with position 6, length 30 and 8-byte blocks, the blocks at 6 and 14
                // are processed in the loop, and the last 8 bytes go to the final transform.
                // Because the final call always gets the tail, any padding is handled there.
                position = (int)MRD.A(source);
                while (position + inputBlockSize < KRD.A(source))
                {
                    JRD.A(source, inputBlock, 0, inputBlockSize);
                    written = YHE.A(decryptor, inputBlock, 0, inputBlockSize, outputBlock, 0);
                    GYD.A(decryptBuffer, outputBlock, 0, written);
                    position += inputBlockSize;
                }

                JRD.A(source, inputBlock, 0, (int)(KRD.A(source) - position));
                finalBlock = XHE.A(decryptor, inputBlock, 0, (int)(KRD.A(source) - position));
                GYD.A(decryptBuffer, finalBlock, 0, finalBlock.Length);
                // From here on, the decrypted bytes are the input, so a later inflate step reads
                // them instead of the raw source. The buffer is reset to offset 0 first so they
                // are read from the start.
                stream = decryptBuffer;
                VCE.A(stream, 0L);
                output = decryptBuffer;
            }

            // Inflation reads from stream, which is either the raw source or the decrypted buffer,
            // and copies into inflateBuffer in 1000-byte chunks. The loop ends at the first read
            // that returns fewer than 1000 bytes.
            if ((flags & 8u) != 0)
            {
                try
                {
                    if (inflateBuffer == null)
                    {
                        if (inflateBufferCapacity == int.MinValue)
                        {
                            WHE.A(inflateBuffer, (int)KRD.A(stream) * 2);
                        }
                        else
                        {
                            WHE.A(inflateBuffer, inflateBufferCapacity);
                        }
                    }

                    VCE.A(inflateBuffer, 0L);
                    inflater = VHE.A(stream, CompressionMode.Decompress);
                    chunkSize = 1000;
                    chunk = new byte[chunkSize];
                    do
                    {
                        read = JRD.A(inflater, chunk, 0, chunkSize);
                        if (read > 0)
                        {
                            GYD.A(inflateBuffer, chunk, 0, read);
                        }
                    }
                    while (read >= chunkSize);
                    output = inflateBuffer;
                }
                catch (Exception)
                {
                }
            }

            if (output != null)
            {
                return IZD.A(output);
            }

            // Fallback when no step produced output. The array is sized from the current position
            // to the end, so the header bytes already consumed are left out.
            raw = new byte[KRD.A(source) - MRD.A(source)];
            JRD.A(source, raw, 0, raw.Length);
            return raw;
        }
        catch (Exception ex)
        {
            QJ.A(ex, new object[]
            {
                reserved, source, stream, output, flags, headerIndex, des, key, iv, ivIsEmpty, ivByte, decryptor, inputBlockSize, outputBlock, inputBlock, position, written, finalBlock, inflater, chunkSize, read, chunk, raw,
                ivBytes, ivIndex
            });
            throw;
        }
    }
}
