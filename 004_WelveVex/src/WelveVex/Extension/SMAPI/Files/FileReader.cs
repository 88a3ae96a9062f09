/*
 * Loads a FileDocument from a path or a stream by running the licensed "ImportFile" function. Any
 * reason the function gives for failure is written into Log. A license failure is rethrown as a
 * new LicenseException with the InvalidLicense description.
 */
using WelveVex.Extension.SMAPI.License;
using WelveVex.ScanDevice.Base;
using System.IO;
using System.Text;

namespace WelveVex.Extension.SMAPI.Files
{
	public class FileReader
	{
		/// <summary>
		/// Overwritten by every Read that does not throw; holds only the latest call's fail reason.
		/// </summary>
		string log;

		public FileReader()
		{
		}

		public string Log
		{
			get { return this.log; }
			set { this.log = value; }
		}

		[SmapiCppIncluded]
		public FileDocument Read(string filePath)
		{
			try
			{
                StringBuilder failReason = new StringBuilder();
				// The as cast returns null when the licensed call returns something other than a
				// FileDocument, so callers must check the result.
				FileDocument document = CryptoLicense.Instance.ExecuteLicensedFunction("ImportFile", filePath, failReason) as FileDocument;

				Log = failReason.ToString();

				return document;
			}
			catch (LicenseException)
            {
                // The new exception carries only the generic InvalidLicense text, not the caught
                // exception's details.
                throw new LicenseException(Error.InvalidLicense.GetDescription());
            }
		}

		/// <summary>
		/// Same flow as the path overload; fileType is passed on so the importer knows the stream's
		/// format.
		/// </summary>
		public FileDocument Read(Stream fileStream, FileReaderType fileType)
		{
			try
			{
                StringBuilder failReason = new StringBuilder();
                FileDocument document = CryptoLicense.Instance.ExecuteLicensedFunction("ImportFile", fileStream, fileType, failReason) as FileDocument;

				Log = failReason.ToString();

				return document;
			}
			catch (LicenseException)
            {
                throw new LicenseException(Error.InvalidLicense.GetDescription());
            }
		}
	}
}
