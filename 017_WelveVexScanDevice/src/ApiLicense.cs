/*
 * Loads the license XML embedded in the assembly that holds ScanDeviceManager and passes it to
 * LicenseValidator, after first changing CryptoConfig's private OID table through reflection.
 * ApiLicenseInitialize runs that table step, reads the resource named ApiLicense to a string,
 * closes the reader and the stream, then hands the text on.
 */
namespace WelveVex.ScanDevice
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Reflection;
	using System.Resources;
	using System.Security.Cryptography;
	using Ixtador.Framework;

	[Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	internal static class ApiLicense
	{
		private static void Dummy()
		{
		}

		private static void SignedXmlEntryInitialize()
		{
			try
			{
				Type cryptoConfigType = typeof(CryptoConfig);
				BindingFlags fieldFlags = BindingFlags.NonPublic | BindingFlags.Static;

				// Access the CryptoConfig to creates a copy of defaultOidHT on the first access.
				cryptoConfigType.GetProperty("DefaultOidHT", fieldFlags).GetValue(null, null);
				var oidHt = cryptoConfigType.GetField("defaultOidHT", fieldFlags).GetValue(null) as Hashtable;
				if (oidHt != null)
				{
					// Enumerating a copy lets oidHt gain entries without altering the collection
					// being walked.
					Hashtable tempHt = new Hashtable(oidHt);
					foreach (DictionaryEntry de in tempHt)
					{
						// Each value becomes a key mapped to itself, and keys already present are
						// left unchanged.
						if (!oidHt.ContainsKey(de.Value))
						{
							oidHt.Add(de.Value, de.Value);
						}
					}
				}
			}
			catch (ArgumentNullException)
			{
				// Exception occured
			}
		}

		public static void ApiLicenseInitialize()
		{
			SignedXmlEntryInitialize();

			StreamReader readerResource = null;
			Stream licenseResourceStream = null;
			string licenseXml = string.Empty;
			try
			{
				Assembly apiAssembly = typeof(ScanDeviceManager).Assembly;
				licenseResourceStream = apiAssembly.GetManifestResourceStream("ApiLicense");
				readerResource = new StreamReader(licenseResourceStream);

				licenseXml = readerResource.ReadToEnd();
			}
			finally
			{
				if (readerResource != null)
				{
					readerResource.Close();
				}

				if (licenseResourceStream != null)
				{
					licenseResourceStream.Close();
				}
			}

			// A failed resource read still closes what was opened, but the exception propagates
			// and this call is never reached.
			LicenseValidator.InitializeModuleLibrarySet(licenseXml, false);
		}
	}
}
