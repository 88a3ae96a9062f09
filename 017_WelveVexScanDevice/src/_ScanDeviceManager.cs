/*
 * Declares the COM-visible contract for managing scan devices. It covers loading configuration,
 * connecting, attaching and releasing devices, and creating scan documents either for a named
 * device or offline. It also covers reading status and configuration, managing stored documents,
 * and sending correction, priority, stream and config data to hardware. GetDeviceList returns a
 * string array, and most other members take a device name string as their first argument. The
 * interface holds no state of its own.
 */
using WelveVex.ScanDevice.Base;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
	/// <summary>
	/// Marked not CLS-compliant because several members take uint parameters, which are not part of
	/// the Common Language Specification.
	/// </summary>
	[CLSCompliant(false)]
	[ComVisible(true)]
	public interface _ScanDeviceManager
	{
		/// <summary>
		/// The three overloads take the configuration as XML text from a TextReader, as a file
		/// name, or with no argument at all.
		/// </summary>
		void LoadConfiguration(TextReader configurationXmlStream);
		void LoadConfiguration(string configurationFileName);
		void LoadConfiguration();

		void InitializeHardware();
		/// <summary>
		/// Connect and Attach each have a counterpart, Disconnect and Detach, that takes the same
		/// device name.
		/// </summary>
		void Connect(string deviceUniqueName);
		void Attach(string deviceUniqueName);
		void Disconnect(string deviceUniqueName);
		void Detach(string deviceUniqueName);

		string[] GetDeviceList();
		string GetDeviceFriendlyName(string deviceUniqueName);
		string GetDeviceClass(string deviceUniqueName);
		void Close();

		/// <summary>
		/// Each overload that takes keepScanShapes has a twin without it. The offline variants take
		/// no device name, and one of them takes a device class name instead.
		/// </summary>
		ScanDocument CreateScanDocument(string deviceUniqueName, DistanceUnit distanceUnits);
		ScanDocument CreateScanDocument(string deviceUniqueName, byte[] storedDocumentData);
		ScanDocument CreateScanDocumentOffline(DistanceUnit distanceUnits);
		ScanDocument CreateScanDocumentOffline(string deviceClassName, DistanceUnit distanceUnits);
		ScanDocument CreateScanDocument(string deviceUniqueName, DistanceUnit distanceUnits, bool keepScanShapes);
		ScanDocument CreateScanDocument(string deviceUniqueName, byte[] storedDocumentData, bool keepScanShapes);
		ScanDocument CreateScanDocumentOffline(DistanceUnit distanceUnits, bool keepScanShapes);
		ScanDocument CreateScanDocumentOffline(string deviceClassName, DistanceUnit distanceUnits, bool keepScanShapes);

		void ShowDevicePropertyPages(string deviceUniqueName, bool OkEnabled);
		void ShowDeviceInformation(string deviceUniqueName);

		DeviceStatusSnapshot GetDeviceStatusSnapshot(string deviceUniqueName);
		void ClearInterlock(string deviceUniqueName, string interlockName);

		DeviceConfigurationData GetDeviceConfigurationData(string deviceUniqueName);

		StoredScanDocumentEntry[] GetStoredScanDocumentList(string deviceUniqueName);
		void DeleteStoredScanDocument(string deviceUniqueName, StoredScanDocumentEntry scanDocumentEntry);
		void RenameStoredScanDocument(string deviceUniqueName, StoredScanDocumentEntry scanDocumentEntry, string newJobName);


		void EnableFastIOMonitoring(string deviceName, string pinName, bool raiseOnHigh, bool raiseOnLow);
		void UploadCorrectionFile(string deviceName, string correctionTableFileData, string correctionTableFileName, bool makeActive, int correctionTableNumber);
		/// <summary>
		/// The three SendCorrectionData overloads share the table id and file name and end with a
		/// timeout and a wait flag. This one gives the transform as 2D scale, rotation and offset,
		/// the next as a 2x2 matrix plus offset, and the last as 3D scale, rotation and offset.
		/// </summary>
		void SendCorrectionData(string deviceName, uint uiTableId, string strCorrTableFileName, double dScaleX, double dScaleY, double dRotation, double dDx, double dDy, uint uiTimeout, bool bWaitForAck);
		void SendCorrectionData(string deviceName, uint uiTableId, string pstrCorrTableFileName, double dM00, double dM01, double dM10, double dM11, double dDx, double dDy, uint uiTimeout, bool bWait);
		void SendCorrectionData(string deviceName, uint uiTableId, string strCorrTableFileName, double dScaleX, double dScaleY, double dRotationX, double dRotationY, double dRotationZ, double dDx, double dDy, double dDz, uint uiTimeout, bool bWaitForAck);


		#region Hardware Control Methods
		void SendPriorityData(string deviceName, string strPriorityMessage, uint uiTimeout);
		/// <summary>
		/// Requested data comes back through the out string rather than as a return value.
		/// </summary>
		void GetPriorityData(string deviceName, string strPriorityMessage, out string pstrRequestedData, uint uiTimeout);
		void SendStreamData(string deviceName, string strData, uint uiTimeout);
		void SendConfigData(string deviceName, string strData, string strStorageName, uint uiTimeout);
		void GetConfigData(string deviceName, int iDataType, out string pstrData, uint uiTimeout);
		void GetConfigData(string deviceName, string strStorageName, int iDataType, out string pstrData, uint uiTimeout);
		void LoadConfigurationDataFromScanDevice(string deviceName);
		bool CanLoadConfigurationDataFromScanDevice(string deviceName);
		void RescanDevices();
		void RestartController(string deviceName);
		void ResetController(string deviceName);
		void ResetScanners(string deviceName);
		string GetScannerInfo(string deviceName, uint gsbLoc);
		void GetCalfactor(string deviceName, int tableID, uint uiTimeout, out float xCalfactor, out float yCalfactor, out float zCalfactor);
		/// <summary>
		/// Returns a bool alongside the out mode; SetMarkingMode likewise returns a bool.
		/// </summary>
		bool GetMarkingMode(string deviceUniqueName, out CommandGenerationMode markingMode);
		bool SetMarkingMode(string deviceUniqueName, CommandGenerationMode markingMode);
		ScanDeviceInformation GetDeviceInformation(string deviceUniqueName);
		#endregion


		/// <summary>
		/// Named in the COM property-setter style, and this interface declares no matching getter
		/// for this value or for the status refresh interval.
		/// </summary>
		void put_EnabledStatusCategories(DeviceStatusCategories deviceStatusCategories);

		void put_StatusRefreshInterval(int interval);

	}
}
