/*
 * Declares the COM-visible contract for a scan document: adding scripts, vector images, fonts and
 * variables, and running the scan through start, stop, pause and resume. It extends IDisposable,
 * so callers should dispose each document when done.
 */
using WelveVex.ScanDevice.Base;
using System;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
	[CLSCompliant(false)]
	[ComVisible(true)]
	public interface _ScanDocument
		: IDisposable
	{
		void AddScript(string name, string script);
		VectorImage CreateVectorImage(string name, DistanceUnit distanceUnits);
		void StartScanning();
		void StopScanning();
		void PauseScanning();
		void ResumeScanning();

		void EmbedFont(string fontName, int fontStyle, UnicodeRange unicodeRanges);
		void AddLaserPropertyVariable(LaserParameters laserParameter);
		/// <summary>
		/// Takes a file path in place of a LaserParameters object.
		/// </summary>
		void AddLaserPropertyVariable(string filePath);
		void AddSerialNumberVariable(SerialNumber serialNumberVariable);
		void StoreScanDocument(StoredScanDocumentEntry scanDocumentEntry);
		void SendCommand(string command, string[] args);
		void SetIterations(int iterations);
		void SetUserName(string userName);
		void SetScanDocumentName(string scanDocumentName);
	    void ClearVectorImages();
		float GetEstimatedCycleTime();
	}
}
