/*
 * Describes access to scanning devices. Callers acquire a device for a project editor, which
 * yields DeviceLockInfo, and release it with ReleaseDevice. Scan documents come either from a
 * device together with that lock info, or offline from a device class name. Selection and status
 * changes are announced through two events, and status snapshots and configuration data are
 * fetched per device.
 */
using System;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Access to the scanning devices.
/// </summary>
public interface IScanningService
{
	event EventHandler DeviceSelectionChanged;

	event EventHandler DeviceStatusChanged;

	ScanningDevice SelectedDevice { get; }

	ScanDeviceManager DeviceManager { get; }

	string[] DeviceClasses { get; }

	DeviceStatusCategories EnabledStatusCategories { get; set; }

	string GetDeviceClass(ScanningDevice scanningDevice);

	/// <summary>
	/// The requester is the project editor that will own the device, which allows the two select
	/// methods below to map between a device and its editor in both directions.
	/// </summary>
	DeviceLockInfo AcquireScanningDevice(ScanningDevice scanningDevice, IProjectEditor ownershipRequester);

	void SelectAcquiredScanningDevice(IProjectEditor projectEditor);

	IProjectEditor SelectAcquiredProjectEditor(ScanningDevice scanningDevice);

	void ReleaseDevice(ScanningDevice scanningDevice);

	/// <summary>
	/// Needs the DeviceLockInfo from AcquireScanningDevice, so a device is acquired before a
	/// document is created for it.
	/// </summary>
	ScanDocument CreateScanDocument(ScanningDevice scanningDevice, DeviceLockInfo deviceLockInfo, DistanceUnit distanceUnit, bool keepScanShapes);

	/// <summary>
	/// Takes only a device class name, one of DeviceClasses, so no device has to be acquired.
	/// </summary>
	ScanDocument CreateOfflineScanDocument(string deviceClassName, DistanceUnit distanceUnit, bool keepScanShapes);

	DeviceStatusSnapshot GetDeviceStatusSnapshot(ScanningDevice scanningDevice);

	DeviceConfigurationData GetDeviceConfigurationData(ScanningDevice scanningDevice);

	ScanningDevice[] GetDetectedDevices();

	IView CreateDeviceExplorerView();

	void SendPriorityDataSelectedDevice(string strPriorityMessage);

	void SendStreamDataSelectedDevice(string strData);

	void Close();
}
