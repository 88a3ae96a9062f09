/*
 * A System.ComponentModel license provider that accepts a license file only when its XML signature
 * verifies against an RSA public key and covers the whole document. After that check it reads the
 * authorization DataSet, rejects expired licenses, and compares the stored fingerprint with a hash
 * built from WMI hardware properties. GetLicense is the entry point: when the licensed instance
 * implements ILicenseParameters, it first copies the public key, fingerprint spec and file name
 * into fields that every later step reads. The fingerprint spec is a '|'-separated list of tokens,
 * each mapped to WMI values; these are concatenated, suffixed with Strings.PREFIX, hashed with MD5
 * and written as hex. SerializeAuthInfo and the Stream overload of DeserializeAuthInfo form a
 * separate RSA-encrypted format for the DataSet.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Management;
using System.IO;
using System.Windows.Forms;
using System.Data;
using Ixtador.Framework;

namespace Ixtador.Framework.Security
{
    /// <summary>
    /// Hidden from COM, so only managed callers can use this provider.
    /// </summary>
    [ComVisible(false)]
    public class IxtadorLicenseProvider : LicenseProvider
    {
        #region Private Data

        /// <summary>
        /// Used only by SerializeAuthInfo. It must hold a key pair in RSA XML form before that
        /// call.
        /// </summary>
        private string m_privateKeyXml = null;
        private string m_publicKeyXml = null;
        /// <summary>
        /// Holds the spec of hardware tokens given to GetFingerprint, not a hash. It stays null
        /// unless GetLicense receives an ILicenseParameters instance.
        /// </summary>
        private string m_fingerprint = null;
        /// <summary>
        /// A relative path, so FileStream and ReadXml resolve it against the process's current
        /// directory.
        /// </summary>
        private string m_license_file = "license.dat";

        #endregion

        #region Constructor

        public IxtadorLicenseProvider() : base()
        {
        }

        #endregion

        #region Properties

        public string PrivateKeyXml
        {
            get { return m_privateKeyXml; }
            set { m_privateKeyXml = value; }
        }

        public string PublicKeyXml
        {
            get { return m_publicKeyXml; }
            set { m_publicKeyXml = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Tokens are case-sensitive, and unknown or empty ones are skipped. Example: "CPU||UUID"
        /// splits into "CPU", "" and "UUID", so the result is the hash of the CPU string followed
        /// by the UUID. Token order changes the hash, and a repeated token adds its value twice. A
        /// null spec throws a NullReferenceException at Split.
        /// </summary>
        public static string GetFingerprint(string fingerprintContents)
        {
            // determine the fingerprint from the machine...

            string[] contents;
            char[] sep = new char[1] { '|' };
            contents = fingerprintContents.Split(sep);

            string fingerprint = String.Empty;

            for (int i = 0; i < contents.Length; i++)
            {
                if (!string.IsNullOrEmpty(contents[i]))
                {
                    switch (contents[i])
                    {
                        case "CPU":
                            fingerprint = string.Concat(fingerprint, GetCPU());
                            break;
                        case "BIOS": // present BIOS version
                            fingerprint = string.Concat(fingerprint, GetBIOS());
                            break;
                        case "MAC Address": // mac address
                            fingerprint = String.Concat(fingerprint, GetMACAddress());
                            break;
                        case "Motherboard":
                            fingerprint = string.Concat(fingerprint, GetMotherboard());
                            break;
                        case "HDSerial":
                            fingerprint = string.Concat(fingerprint, GetHDSerial());
                            break;
                        case "UUID": // UUID of the system
                            fingerprint = string.Concat(fingerprint, GetUUID());
                            break;
                        default:
                            break;
                    }
                }
            }

            // Even with no recognised tokens, the empty string is still hashed together with the
            // prefix.
            return HashFingerprint(fingerprint);
        }

        /// <summary>
        /// Shows the dialog modally and blocks until it closes. The result is not used.
        /// </summary>
        public static void ShowRegistrationDialog()
        {
            FormLicenseRequest requestForm = new FormLicenseRequest();


            DialogResult result = requestForm.ShowDialog();
        }

        /// <summary>
        /// Gives the same signature check as ReadAuthInfo(Stream), but loads the document by file
        /// name. It returns false when no public key is set or when an ArgumentNullException,
        /// FileNotFoundException or XmlException occurs. Other exceptions, such as a cryptographic
        /// error from malformed key XML, reach the caller.
        /// </summary>
        public bool CheckXmlVerificationInformation(string fileName)
        {
            // verify the XML signature...
            bool result = false;

            if (m_publicKeyXml != null && m_publicKeyXml.Length > 0)
            {
                try
                {
                    // new RSA key pair from the parameters in the associated XML...
                    RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider(2048);
                    // The 2048-bit key generated by the constructor is replaced by the imported
                    // public key.
                    RSAalg.FromXmlString(m_publicKeyXml);

                    // create a new signed XML object...
                    XmlDocument signedXml = new XmlDocument();
                    // Whitespace-only nodes are dropped on load, so the signature is checked
                    // against the document without them.
                    signedXml.PreserveWhitespace = false;

                    // load the license file...
                    signedXml.Load(fileName);

                    // find the signature node...
                    SignedXml signedLicense = new SignedXml(signedXml);
                    // With no Signature element, nodeList[0] is null, LoadXml throws
                    // ArgumentNullException, and the result is false. CheckSignature runs only
                    // when CoversWholeDocument passes, because && short-circuits.
                    XmlNodeList nodeList = signedXml.GetElementsByTagName("Signature");

                    // load the signature node...
                    signedLicense.LoadXml((XmlElement)nodeList[0]);

                    // check the signature against the publix settings...
                    result = CoversWholeDocument(signedLicense) && signedLicense.CheckSignature(RSAalg);
                }
                catch (System.ArgumentNullException e)
                {
                    result = false;
                }
                catch (System.IO.FileNotFoundException e)
                {
                    result = false;
                }
                catch (System.Xml.XmlException e)
                {
                    result = false;
                }
            }

            return result;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// When the file fails the signature check, this returns null if allowExceptions is false
        /// and throws otherwise. Expiry and fingerprint mismatch always throw, whatever
        /// allowExceptions is. A first row that is not a CustomerInfoRow yields a null license.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            IxtadorLicense license = null;

            // see if the instance is a license parameters provider...
            ILicenseParameters parameters = instance as ILicenseParameters;

            // if the license information is coming from the instance, use that...
            if (parameters != null)
            {
                // These fields must be set before ReadAuthInfo and GetFingerprint run below,
                // because both read them.
                m_publicKeyXml = parameters.RsaPublicKeyXml;
                m_fingerprint = parameters.HashContents;
                m_license_file = parameters.UserLicenseFile;
            }

            // verify the authorization...
            if (ReadAuthInfo())
            {
                // find the authorization information...
                LicenseCategory licenseType = LicenseCategory.None;
                // The file is read a second time as plain XML, only after its signature has
                // verified.
                DataSetAuthorizationInfo authInfo = this.DeserializeAuthInfo();
                // An empty CustomerInfo table throws IndexOutOfRangeException here. Only the first
                // row is used.
                DataSetAuthorizationInfo.CustomerInfoRow row = authInfo.CustomerInfo.Rows[0] as DataSetAuthorizationInfo.CustomerInfoRow;
                if (row != null)
                {
                    // verify the expiration date of the license...
                    DateTime expiration = row.Expiration;

                    // check to see if the license is still good...
                    if (DateTime.Now > expiration)
                    {
                        // license has exipired...
                        MessageBoxOptions options = (MessageBoxOptions)((Session.InMatlab ? MessageBoxOptions.DefaultDesktopOnly : 0));
                        MessageBox.Show(Strings.RESTARTACAD, Title.ACAD, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
                        // The message box appears first and then the exception is thrown, so the
                        // caller gets no license.
                        throw new LicenseException(type, instance, Strings.LICENSE_EXPIRED_OR_DATE_TAMPERED, null);
                    }
                    else
                    {
                        // The value passes through its string form, so Enum.Parse accepts either a
                        // member name or a numeric string. Text matching neither throws
                        // ArgumentException.
                        licenseType = (LicenseCategory)Enum.Parse(typeof(LicenseCategory), row.LicenseCategory.ToString());

                        // compute the fingerprint of this machine...
                        string hash = GetFingerprint(m_fingerprint);

                        // GetString writes lowercase hex, so a stored fingerprint in uppercase
                        // never matches.
                        if (row.FingerPrint == hash)
                        {
                            // create a new license for this instance...
                            license = new IxtadorLicense(this, authInfo, licenseType);
                        }
                        else
                        {
                            // fingerprint doesn't match...
                            throw new LicenseException(type, instance);
                        }
                    }
                }
            }
            else if (allowExceptions)
            {
                // user is not authorized to use the instance...
                throw new LicenseException(type, instance);
            }

            // return the license to the caller...
            return license;
        }

        /// <summary>
        /// Writes the DataSet, without its schema, as XML text. The text is length-prefixed by
        /// BinaryWriter, RSA-encrypted with the private key's parameters, and written over
        /// m_license_file.
        /// </summary>
        public void SerializeAuthInfo(DataSet dataSetAuthInfo)
        {
            // package the data...
            RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
            csp.FromXmlString(m_privateKeyXml);

            // package the data to ENCRYPT...
            StringWriter stream = new StringWriter(CultureInfo.InvariantCulture);
            // IgnoreSchema leaves the reader to supply table structure, as the typed
            // DataSetAuthorizationInfo does.
            dataSetAuthInfo.WriteXml(stream, XmlWriteMode.IgnoreSchema);
            stream.Close();

            MemoryStream mstream = new System.IO.MemoryStream();

            BinaryWriter w = new BinaryWriter(mstream);
            // BinaryWriter.Write(string) stores a 7-bit-encoded length followed by UTF-8 bytes.
            // BinaryReader.ReadString in DeserializeAuthInfo reverses this.
            w.Write(stream.ToString());
            w.Close();

            // Encrypt with false uses PKCS#1 v1.5 padding, which allows at most key bytes minus 11
            // (245 bytes for a 2048-bit key). Larger input throws CryptographicException.
            byte[] inputBytes = mstream.ToArray();


            // ENCRYPT the data...
            byte[] encryptedBytes = csp.Encrypt(inputBytes, false);

            // write the data to the file...
            FileStream filestream = new FileStream(m_license_file, FileMode.Create);
            // FileMode.Create truncates or replaces an existing license file.
            filestream.Write(encryptedBytes, 0, encryptedBytes.Length);
            filestream.Close();
        }

        /// <summary>
        /// Reads m_license_file as plain XML into the typed DataSet, with no signature check.
        /// GetLicense calls it only after ReadAuthInfo returns true.
        /// </summary>
        public DataSetAuthorizationInfo DeserializeAuthInfo()
        {
            DataSetAuthorizationInfo dataSetAuthInfo = new DataSetAuthorizationInfo();

            XmlReadMode mode = dataSetAuthInfo.ReadXml(m_license_file);

            return dataSetAuthInfo;
        }

        /// <summary>
        /// Reads plain XML from the given file into the caller's DataSet. A null DataSet does
        /// nothing, and the file is not opened.
        /// </summary>
        public static void DeserializeAuthInfo(DataSet dataSetAuthInfo, string fileName)
        {
            if(dataSetAuthInfo != null)
            {
                FileStream filestream = new FileStream(fileName, FileMode.Open);

                XmlReadMode mode = dataSetAuthInfo.ReadXml(filestream);

                filestream.Close();
            }
        }

        /// <summary>
        /// Reverses SerializeAuthInfo: it reads the whole stream, RSA-decrypts it with the key
        /// taken from m_publicKeyXml, and reads back the length-prefixed XML string.
        /// </summary>
        public void DeserializeAuthInfo(DataSet dataSetAuthInfo, Stream stream)
        {
            if (dataSetAuthInfo != null)
            {
                RSACryptoServiceProvider csp = new RSACryptoServiceProvider();

                csp.FromXmlString(m_publicKeyXml);

                // Using stream.Length requires a seekable stream. The buffer is sized to the full
                // length.
                byte[] bytes = new byte[stream.Length];
                int numBytesRead = stream.Read(bytes, 0, (int)stream.Length);
                byte[] bytesDECRYPTED = csp.Decrypt(bytes, false);

                if (bytesDECRYPTED != null)
                {
                    StringReader reader = new StringReader(new BinaryReader(new MemoryStream(bytesDECRYPTED)).ReadString());

                    XmlReadMode mode = dataSetAuthInfo.ReadXml(reader);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Opens m_license_file and delegates to the stream overload, which closes the file through
        /// using. A missing file gives false; other I/O errors, such as a missing directory or
        /// denied access, reach the caller.
        /// </summary>
        private bool ReadAuthInfo()
        {
            // read in the serialized dataset object from the license file...
            bool status = false;

            try
            {
                using (FileStream fileStream = new FileStream(m_license_file, FileMode.Open))
                {
                    status = ReadAuthInfo(fileStream);
                }
            }
            catch (System.IO.FileNotFoundException e)
            {
                status = false;
            }

            return status;
        }

        private bool ReadAuthInfo(Stream stream)
        {
            // Stays false when no public key is set, so a provider without a key rejects every
            // file.
            bool status = false;

            // make sure the public key is set (not null or blank)...
            if (m_publicKeyXml != null && !m_publicKeyXml.Equals(string.Empty))
            {
                // read the authorization information...
                try
                {
                    // new RSA key pair from the parameters in the associated XML...
                    RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider(2048);
                    RSAalg.FromXmlString(m_publicKeyXml);

                    // create a new signed XML object...
                    XmlDocument signedXml = new XmlDocument();
                    signedXml.PreserveWhitespace = false;

                    // load the license file...
                    signedXml.Load(stream);

                    // find the signature node...
                    SignedXml signedLicense = new SignedXml(signedXml);
                    // A missing Signature element makes nodeList[0] null, and LoadXml then throws
                    // ArgumentNullException, which gives false.
                    XmlNodeList nodeList = signedXml.GetElementsByTagName("Signature");

                    // load the signature node...
                    signedLicense.LoadXml((XmlElement)nodeList[0]);

                    // check the signature against the publix settings...
                    status = CoversWholeDocument(signedLicense) && signedLicense.CheckSignature(RSAalg);
                }
                catch (System.ArgumentNullException e)
                {
                    status = false;
                }
                catch (System.IO.FileNotFoundException e)
                {
                    status = false;
                }
                catch (System.Xml.XmlException e)
                {
                    status = false;
                }
            }

            return status;
        }

        /// <summary>
        /// Accepts a signature only when it has exactly one Reference, that Reference uses the
        /// empty URI (the whole containing document), and its transforms are limited to
        /// enveloped-signature and canonicalization transforms. Example: a Reference with URI
        /// "#data" signs only one element, so this returns false. An empty transform chain passes.
        /// </summary>
        private static bool CoversWholeDocument(SignedXml signedLicense)
        {
            // the signature must cover the entire license document...
            if (signedLicense.SignedInfo == null || signedLicense.SignedInfo.References.Count != 1)
            {
                return false;
            }

            Reference reference = signedLicense.SignedInfo.References[0] as Reference;
            // The as cast yields null for any entry that is not a Reference, and that counts as a
            // rejection.
            if (reference == null || reference.Uri != string.Empty)
            {
                return false;
            }

            // Any other transform, such as XPath or XSLT, could narrow what is signed, so it is
            // rejected.
            foreach (Transform transform in reference.TransformChain)
            {
                if (!(transform is XmlDsigEnvelopedSignatureTransform || transform is XmlDsigC14NTransform || transform is XmlDsigExcC14NTransform))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Writes each byte as two lowercase hex digits. Example: 0x0A becomes "0a", so a 16-byte
        /// MD5 gives 32 characters.
        /// </summary>
        private static string GetString(byte[] bytes)
        {
            string encryptedstr = string.Empty;

            for (int i = 0; i < bytes.Length; i++)
            {
                encryptedstr = string.Concat(encryptedstr, string.Format(CultureInfo.InvariantCulture, "{0:x2}", bytes[i]));
            }

            return encryptedstr;
        }

        /// <summary>
        /// Strings.PREFIX is appended after the hardware values. The result is the 32-character
        /// lowercase hex MD5 of the ASCII bytes.
        /// </summary>
        private static string HashFingerprint(string str)
        {
            str = String.Concat(str, Strings.PREFIX);
            byte[] bytes = null;

            // Encoding.ASCII replaces every non-ASCII character with '?', so different non-ASCII
            // values can hash the same.
            bytes = Encoding.ASCII.GetBytes(str);
            return GetString(MD5.Create().ComputeHash(bytes));
        }
        #endregion

        #region Hardware fingerprint

        /// <summary>
        /// Uses only the first processor that WMI returns. Example output shape:
        /// ProcessorId|Manufacturer|MaxClockSpeed, with a null value adding nothing between the
        /// separators.
        /// </summary>
        private static string GetCPU()
        {
            string s = "";
            ManagementClass mc = new ManagementClass("win32_processor");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                var p1 = mo.Properties["ProcessorId"];
                var p2 = mo.Properties["Manufacturer"];
                var p4 = mo.Properties["MaxClockSpeed"];

                s += p1.Value + "|" + p2.Value + "|" + p4.Value;

                break;
            }
            return s;
        }

        /// <summary>
        /// Returns the BIOSVersion of the first BIOS instance, or an empty string when WMI returns
        /// none.
        /// </summary>
        private static string GetBIOS()
        {
            string retVal = string.Empty;
            ManagementClass mc = new ManagementClass("win32_bios");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                if (mo.Properties["BIOSVersion"] != null)
                {
                    retVal = mo.Properties["BIOSVersion"].Value.ToString();
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// For each adapter configuration, walks its related Win32_NetworkAdapter objects and keys
        /// on the upper-cased manufacturer. The case labels need constants, so Strings.INTEL and
        /// Strings.MICROSOFT are const strings. Other manufacturers add nothing. Values are
        /// concatenated in WMI enumeration order, so that order affects the fingerprint.
        /// </summary>
        private static string GetMACAddress()
        {
            //Return a hardware identifier
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string retVal = "";
            foreach (ManagementObject mo in moc)
            {
                foreach (ManagementBaseObject o in mo.GetRelated("Win32_NetworkAdapter"))
                {
                    ManagementObject mo2 = (ManagementObject)o;
                    string manufacturer = mo2.Properties["Manufacturer"].Value.ToString();
                    switch (manufacturer.ToUpper())
                    {
                        case Strings.INTEL:
                            // For this manufacturer, the MAC address comes from the configuration
                            // object mo, not from the adapter.
                            if (mo.Properties["MacAddress"] != null)
                            {
                                retVal += mo.Properties["MacAddress"].Value.ToString();
                            }
                            break;
                        case Strings.MICROSOFT:
                            if (mo2.Properties["PNPDeviceID"] != null)
                            {
                                // Takes the third backslash-separated segment of the PNP device
                                // ID. Example: "ROOT\NET\0001" gives "0001", and IDs with fewer
                                // than three segments add nothing.
                                string[] strings = ((string)mo2.Properties["PNPDeviceID"].Value).Split('\\');
                                if (strings.Length > 2)
                                {
                                    retVal += strings[2];
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Uses only the first baseboard, formatted as Manufacturer|Product.
        /// </summary>
        private static string GetMotherboard()
        {
            string s = "";
            ManagementClass mc = new ManagementClass("Win32_BaseBoard");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                var p1 = mo.Properties["Manufacturer"];
                var p2 = mo.Properties["Product"];

                s += p1.Value + "|" + p2.Value;
                break;
            }
            return s;
        }

        /// <summary>
        /// Returns the Model property of the first disk drive WMI enumerates, or an empty string
        /// when there are none.
        /// </summary>
        private static string GetHDSerial()
        {
            ManagementClass mc = new ManagementClass("Win32_DiskDrive");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                return mo.Properties["Model"].Value.ToString();
            }
            return string.Empty;
        }

        private static string GetUUID()
        {
            ManagementClass mc = new ManagementClass("Win32_ComputerSystemProduct");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                // Skips any UUID equal to Strings.INVALIDUUID and returns the first one that
                // differs. It returns an empty string when all are skipped.
                if (mo.Properties["UUID"].Value.ToString() != Strings.INVALIDUUID)
                {
                    return mo.Properties["UUID"].Value.ToString();
                }
            }
            return string.Empty;
        }
        #endregion
    }
}
