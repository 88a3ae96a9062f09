/*
 * Loads a license text embedded as the "ApiLicense" manifest resource of the assembly holding
 * ScanProject and passes it to LicenseValidator.InitializeModuleLibrarySet. Before that, it uses
 * reflection to add each value of the private CryptoConfig OID table as a key that maps to itself.
 * If validation throws InvalidOperationException, a message box tells the user to turn off the
 * FIPS-compliant algorithms security option, and the process exits with code 0. Other exceptions
 * reach the caller.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Security.Cryptography;
using System.Reflection;

using ScanMaster.Data.Project;
using Ixtador.Framework;

namespace ScanMaster.Data
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    static class ApiLicense
    {
        private static void Dummy() { }

        /// <summary>
        /// Adds each OID value of the CryptoConfig default OID table as a key of its own.
        /// </summary>
        private static void SignedXmlEntryInitialize()
        {
            try
            {
                Type CryptoConfigObject = typeof(CryptoConfig);
                const BindingFlags NonPublicStatic = BindingFlags.Static | BindingFlags.NonPublic;
                // The property value is discarded; the call is made only for its side effects,
                // before the field is read.
                CryptoConfigObject.GetProperty("DefaultOidHT", NonPublicStatic).GetValue(null, null);
                Hashtable defaultOidHT = CryptoConfigObject.GetField("defaultOidHT", NonPublicStatic).GetValue(null) as Hashtable;
                if (defaultOidHT != null)
                {
                    // The loop runs over a copy because Add changes defaultOidHT, and changing a
                    // Hashtable while enumerating it throws InvalidOperationException.
                    foreach (DictionaryEntry entry in new Hashtable(defaultOidHT))
                    {
                        // The check stops Add from throwing on a duplicate key, so a value that is
                        // already a key is skipped. A null value makes ContainsKey throw
                        // ArgumentNullException, which the catch swallows, keeping the entries
                        // added so far.
                        if (!(defaultOidHT.ContainsKey(entry.Value)))
                            defaultOidHT.Add(entry.Value, entry.Value);
                    }
                }
            }
            catch (ArgumentNullException)
            {
            }
        }

        public static void ApiLicenseInitialize()
        {
            SignedXmlEntryInitialize();

            Stream licenseStream = null;
            TextReader reader = null;
            string strLicense = string.Empty;

            try
            {
                //Get embedded license file
                Assembly assemply = typeof(ScanProject).Assembly;
                // If the resource is missing, this returns null, and the StreamReader constructor
                // throws ArgumentNullException, which leaves this method after the finally block
                // runs.
                licenseStream = assemply.GetManifestResourceStream("ApiLicense");
                reader = new StreamReader(licenseStream);
                strLicense = reader.ReadToEnd();
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (licenseStream != null)
                {
                    licenseStream.Close();
                }

            }

            try
            {
                //Verify license now
                LicenseValidator.InitializeModuleLibrarySet(strLicense, true);
            }
            catch (System.InvalidOperationException)
            {
                MessageBox.Show("System cryptography FIPS must be disabled for " + 
                    "SMD software to work correctly.\nPlease disable: " + 
                    "\"System cryptography: Use FIPS compliant cryptographic algorithms for" + 
                    " encryption, hashing and signing\" in Security Options.", "System Notice");

                // Exit code 0 is used even though startup failed.
                Application.ExitThread();
                Environment.Exit(0);
            }
        }
    }

}
