/*
 * Wraps RSACryptoServiceProvider to create keys, sign a payload into a self-describing byte block,
 * check that block with a public key, and write a fresh key pair to XML files. Signing and
 * verifying share one layout: a two-byte big-endian signature length, then the signature, then the
 * original data. Both sides hash the data with MD5.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Ixtador.Framework.Security
{

    /// <summary>
    /// RsaCryptoHelper
    /// </summary>
    public sealed class RSACryptoHelper
    {
        private RSACryptoHelper() { }

        /// <summary>
        /// CreateRSACryptoServiceProvider
        /// </summary>
        /// <returns>Rsa provider</returns>
        public static System.Security.Cryptography.RSACryptoServiceProvider CreateRSACryptoServiceProvider()
        {
            return new System.Security.Cryptography.RSACryptoServiceProvider(2048);
        }

        /// <summary>
        /// Creates a new RSA provider, using the specified key.
        /// </summary>
        public static System.Security.Cryptography.RSACryptoServiceProvider CreateRSACryptoServiceProvider(string keyXml)
        {
            // A null or empty string throws ArgumentException with the parameter name as its
            // message. Otherwise, the XML decides whether the provider carries a private key.
            if (!string.IsNullOrEmpty(keyXml))
            {
                var key = new System.Security.Cryptography.RSACryptoServiceProvider();
                key.FromXmlString(keyXml);
                return key;
            }

            throw new ArgumentException("keyXml");
        }

        /// <summary>
        /// Sign the specified data.
        /// </summary>
        /// <returns>Signature</returns>
        public static byte[] SignDataUsingPrivateKey(System.Security.Cryptography.RSACryptoServiceProvider rsa, byte[] data)
        {
            if (rsa.PublicOnly)
            {
                throw new ArgumentException("RSACryptoService's provider must contain Private key!");
            }
            var hashResult = System.Security.Cryptography.MD5.Create().ComputeHash(data);
            var signature = rsa.SignHash(hashResult, "MD5");
            // With a 2048-bit key the signature is 256 bytes, so the header bytes are 256/256 = 1
            // and 256%256 = 0, and the payload starts at offset 258.
            var signedData = new byte[2 + signature.Length + data.Length];
            signedData[0] = (byte)(signature.Length / 256);
            signedData[1] = (byte)(signature.Length % 256);
            Array.Copy(signature, 0, signedData, 2, signature.Length);
            Array.Copy(data, 0, signedData, 2 + signature.Length, data.Length);
            return signedData;
        }

        /// <summary>
        /// Verifies that a specified signature matches the public key in the provider.
        /// </summary>
        public static byte[] VerifyDataUsingPublicKey(System.Security.Cryptography.RSACryptoServiceProvider rsa, byte[] signedData)
        {
            // A provider loaded from private-key XML throws here, even though it holds the public
            // part too.
            if (!rsa.PublicOnly)
            {
                throw new ArgumentException("RSACryptoService's provider can't contain Private key!");
            }
            // Malformed input returns null rather than throwing: fewer than two bytes, or a
            // declared length larger than the bytes after the header.
            if (signedData.Length < 2)
            {
                return null;
            }
            var signatureLength = signedData[0] * 256 + signedData[1];
            if (signatureLength > signedData.Length - 2)
            {
                return null;
            }
            var signature = new byte[signatureLength];
            Array.Copy(signedData, 2, signature, 0, signatureLength);
            var signatureContent = new byte[signedData.Length - signatureLength - 2];
            Array.Copy(signedData, 2 + signature.Length, signatureContent, 0, signatureContent.Length);
            var md5 = System.Security.Cryptography.MD5.Create();
            var hashResult = md5.ComputeHash(signatureContent);
            // On success the payload after the signature is returned, so callers get the data back
            // only once it has verified.
            return rsa.VerifyHash(hashResult, "MD5", signature) ? signatureContent : null;
        }

        /// <summary>
        /// 生成RSA密钥对的XML文件
        /// </summary>
        public static void GenerateNewRsaKeyXmlFiles(string folderPath)
        {
            var rsa = new System.Security.Cryptography.RSACryptoServiceProvider();//生成私钥
            // Relative folder paths go through SystemManager.GetAppFolderByFileName first.
            // File.CreateText then overwrites any existing key files of the same names there.
            if (!Path.IsPathRooted(folderPath))
            {
                folderPath = Framework.SystemManager.GetAppFolderByFileName(folderPath);
            }
            using (StreamWriter writer = File.CreateText(Path.Combine(folderPath, "rsaKeyPrivate.xml")))
            {
                // The private file gets ToXmlString(true) and the public file gets
                // ToXmlString(false) from the same provider, so both describe one key pair.
                string msg1 = rsa.ToXmlString(true);
                writer.Write(msg1);
                writer.Close();
            }
            using (StreamWriter writer = File.CreateText(Path.Combine(folderPath, "rsaKeyPublic.xml")))
            {
                string msg = rsa.ToXmlString(false);
                writer.Write(msg);
                writer.Close();
            }
        }
    }
}
