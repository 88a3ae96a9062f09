/*
 * Keeps a cached copy of one scan device's status and reports which parts of it changed on each
 * refresh. UpdateStatus first stores the caller's mask of enabled categories. For each enabled
 * category it reads the device's current value, compares it with the cached one, replaces the
 * cache when they differ, and sets that category's bit in the returned mask. Most public getters
 * only return their value when their category bit is in the mask stored by the latest
 * UpdateStatus, and throw DeviceStatusCategoryNotEnabledException otherwise. DeviceUniqueName and
 * IsReachable are never gated this way.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice
{
	[global::System.Runtime.InteropServices.ComVisible(true)]
	[global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class DeviceStatusSnapshot
	{
		private string deviceUniqueName;

		private ConnectionStatus connectionStatus;

		private DocumentScanningStatus scanningStatus;

		/// <summary>
		/// Mask of categories the getters may expose. UpdateStatus replaces it on every call, so a
		/// category left out of a later call also becomes unreadable, even though its cached value
		/// is kept.
		/// </summary>
		private DeviceStatusCategories statusCategory;

		private DigitalIOPinsCollection digitalInputStatus;

		private DigitalIOPinsCollection digitalOutputStatus;

		private Point3D laserPositionStatus;

		private uint galvoStatusXY2;

		private uint galvoStatusGSB;

		private int motf0Position;

		private int motf1Position;

		/// <summary>
		/// Tracked under the ConnectionStatus category, but its getter is not gated by the mask.
		/// </summary>
		private bool isReachable;

		/// <summary>
		/// The internal setter lets code in the same assembly change which gated getters are
		/// readable without refreshing any values.
		/// </summary>
		public DeviceStatusCategories StatusCategory
		{
			get
			{
				return statusCategory;
			}
			internal set
			{
				statusCategory = value;
			}
		}

		/// <summary>
		/// Each gated getter tests its bit with a bitwise AND against the stored mask. If the bit
		/// is missing, it throws and passes both the current mask and the requested category.
		/// </summary>
		[SmapiCppIncluded]
		public DigitalIOPinsCollection DigitalOutputStatus
		{
			get
			{
				if ((statusCategory & DeviceStatusCategories.DigitalOutputStatus) > DeviceStatusCategories.None)
				{
					return digitalOutputStatus;
				}
				throw new DeviceStatusCategoryNotEnabledException(statusCategory, DeviceStatusCategories.DigitalOutputStatus);
			}
		}

		[SmapiCppIncluded]
		public DigitalIOPinsCollection DigitalInputStatus
		{
			get
			{
				if ((statusCategory & DeviceStatusCategories.DigitalInputStatus) > DeviceStatusCategories.None)
				{
					return digitalInputStatus;
				}
				throw new DeviceStatusCategoryNotEnabledException(statusCategory, DeviceStatusCategories.DigitalInputStatus);
			}
		}

		[SmapiCppIncluded]
		public ConnectionStatus ConnectionStatus
		{
			get
			{
				if ((statusCategory & DeviceStatusCategories.ConnectionStatus) > DeviceStatusCategories.None)
				{
					return connectionStatus;
				}
				throw new DeviceStatusCategoryNotEnabledException(statusCategory, DeviceStatusCategories.ConnectionStatus);
			}
		}

		[SmapiCppIncluded]
		public DocumentScanningStatus ScanningStatus
		{
			get
			{
				if ((statusCategory & DeviceStatusCategories.ScanningStatus) > DeviceStatusCategories.None)
				{
					return scanningStatus;
				}
				throw new DeviceStatusCategoryNotEnabledException(statusCategory, DeviceStatusCategories.ScanningStatus);
			}
		}

		/// <summary>
		/// Set once by the constructor and not gated by the category mask.
		/// </summary>
		public string DeviceUniqueName => deviceUniqueName;

		public Point3D LaserPositionStatus
		{
			get
			{
				if ((statusCategory & DeviceStatusCategories.LaserPositionStatus) > DeviceStatusCategories.None)
				{
					return laserPositionStatus;
				}
				throw new DeviceStatusCategoryNotEnabledException(statusCategory, DeviceStatusCategories.LaserPositionStatus);
			}
		}

		[SmapiCppIncluded]
		public uint XY2Status
		{
			get
			{
				if ((statusCategory & DeviceStatusCategories.XY2GalvoStatus) > DeviceStatusCategories.None)
				{
					return galvoStatusXY2;
				}
				throw new DeviceStatusCategoryNotEnabledException(statusCategory, DeviceStatusCategories.XY2GalvoStatus);
			}
		}

		[SmapiCppIncluded]
		public uint GSBStatus
		{
			get
			{
				if ((statusCategory & DeviceStatusCategories.GSBGalvoStatus) > DeviceStatusCategories.None)
				{
					return galvoStatusGSB;
				}
				throw new DeviceStatusCategoryNotEnabledException(statusCategory, DeviceStatusCategories.GSBGalvoStatus);
			}
		}

		[SmapiCppIncluded]
		public int MOTF0Position
		{
			get
			{
				if ((statusCategory & DeviceStatusCategories.MOTF0Position) > DeviceStatusCategories.None)
				{
					return motf0Position;
				}
				throw new DeviceStatusCategoryNotEnabledException(statusCategory, DeviceStatusCategories.MOTF0Position);
			}
		}

		[SmapiCppIncluded]
		public int MOTF1Position
		{
			get
			{
				if ((statusCategory & DeviceStatusCategories.MOTF1Position) > DeviceStatusCategories.None)
				{
					return motf1Position;
				}
				throw new DeviceStatusCategoryNotEnabledException(statusCategory, DeviceStatusCategories.MOTF1Position);
			}
		}

		/// <summary>
		/// Updated only while ConnectionStatus is enabled during UpdateStatus, yet it can be read
		/// at any time. Before any such refresh it holds false.
		/// </summary>
		public bool IsReachable => isReachable;

		/// <summary>
		/// Starts every cached value at a "nothing known" baseline: not connected, not scanning,
		/// empty pin collections, a new point, and zero galvo and MOTF values. The first
		/// UpdateStatus then reports any category whose device value differs from this baseline.
		/// </summary>
		internal DeviceStatusSnapshot(string deviceUniqueName)
		{
			this.deviceUniqueName = deviceUniqueName;
			connectionStatus = ConnectionStatus.NotConnected;
			scanningStatus = DocumentScanningStatus.NotScanning;
			// Both pin collections start with four empty arrays, so they always exist. This lets
			// IsEqual be called on them on the first refresh.
			digitalInputStatus = new DigitalIOPinsCollection(new string[0], new string[0], new int[0], new bool[0]);
			digitalOutputStatus = new DigitalIOPinsCollection(new string[0], new string[0], new int[0], new bool[0]);
			laserPositionStatus = new Point3D();
			galvoStatusXY2 = 0u;
			galvoStatusGSB = 0u;
			motf0Position = 0;
			motf1Position = 0;
		}

		/// <summary>
		/// Returns only the enabled categories whose value changed since the last call. For
		/// example, with ConnectionStatus and XY2GalvoStatus enabled, an unchanged connection, a
		/// cached XY2 value of 0 and a device reading of 5, it stores 5 and returns just
		/// XY2GalvoStatus. If nothing changed it returns None.
		/// </summary>
		internal DeviceStatusCategories UpdateStatus(IScanDevice scanDevice, DeviceStatusCategories enabledStatusCategories)
		{
			DeviceStatusCategories result = DeviceStatusCategories.None;
			// The mask is stored before any comparison, so the gated getters follow exactly the
			// categories enabled in this call.
			statusCategory = enabledStatusCategories;
			if ((enabledStatusCategories & DeviceStatusCategories.ConnectionStatus) > DeviceStatusCategories.None)
			{
				// Translates the device-side connection enum to the public one, one case at a
				// time. If the device reports a value not matched by any of these five branches,
				// the cached status and the result are left unchanged.
				if (scanDevice.ConnectionStatus == DeviceConnectionStatus.Connected && connectionStatus != ConnectionStatus.Connected)
				{
					connectionStatus = ConnectionStatus.Connected;
					result |= DeviceStatusCategories.ConnectionStatus;
				}
				else if (scanDevice.ConnectionStatus == DeviceConnectionStatus.NotConnected && connectionStatus != ConnectionStatus.NotConnected)
				{
					connectionStatus = ConnectionStatus.NotConnected;
					result |= DeviceStatusCategories.ConnectionStatus;
				}
				else if (scanDevice.ConnectionStatus == DeviceConnectionStatus.NotAvailableForConnection && connectionStatus != ConnectionStatus.NotAvailableForConnection)
				{
					connectionStatus = ConnectionStatus.NotAvailableForConnection;
					result |= DeviceStatusCategories.ConnectionStatus;
				}
				else if (scanDevice.ConnectionStatus == DeviceConnectionStatus.ConnectedWithError && connectionStatus != ConnectionStatus.ConnectedWithError)
				{
					connectionStatus = ConnectionStatus.ConnectedWithError;
					result |= DeviceStatusCategories.ConnectionStatus;
				}
				else if (scanDevice.ConnectionStatus == DeviceConnectionStatus.NotConnectedInError && connectionStatus != ConnectionStatus.NotConnectedInError)
				{
					connectionStatus = ConnectionStatus.NotConnectedInError;
					result |= DeviceStatusCategories.ConnectionStatus;
				}
				// A change in reachability alone also sets the ConnectionStatus bit, even when the
				// connection status itself did not change.
				if (isReachable != scanDevice.IsReachable)
				{
					isReachable = scanDevice.IsReachable;
					result |= DeviceStatusCategories.ConnectionStatus;
				}
			}
			if ((enabledStatusCategories & DeviceStatusCategories.ScanningStatus) > DeviceStatusCategories.None)
			{
				if (scanDevice.ScanningStatus == DeviceScanningStatus.Scanning && scanningStatus != DocumentScanningStatus.Scanning)
				{
					scanningStatus = DocumentScanningStatus.Scanning;
					result |= DeviceStatusCategories.ScanningStatus;
				}
				else if (scanDevice.ScanningStatus == DeviceScanningStatus.NotScanning && scanningStatus != DocumentScanningStatus.NotScanning)
				{
					scanningStatus = DocumentScanningStatus.NotScanning;
					result |= DeviceStatusCategories.ScanningStatus;
				}
				else if (scanDevice.ScanningStatus == DeviceScanningStatus.Paused && scanningStatus != DocumentScanningStatus.Paused)
				{
					scanningStatus = DocumentScanningStatus.Paused;
					result |= DeviceStatusCategories.ScanningStatus;
				}
			}
			if ((enabledStatusCategories & DeviceStatusCategories.DigitalInputStatus) > DeviceStatusCategories.None)
			{
				DigitalIOPinsCollection digitalInputStatus = scanDevice.DigitalInputStatus;
				// The comparison is delegated to IsEqual on the cached collection. When the values
				// differ, the snapshot keeps a clone rather than the device's own instance.
				if (!this.digitalInputStatus.IsEqual(digitalInputStatus))
				{
					result |= DeviceStatusCategories.DigitalInputStatus;
					this.digitalInputStatus = digitalInputStatus.Clone();
				}
			}
			if ((enabledStatusCategories & DeviceStatusCategories.DigitalOutputStatus) > DeviceStatusCategories.None)
			{
				DigitalIOPinsCollection digitalOutputStatus = scanDevice.DigitalOutputStatus;
				if (!this.digitalOutputStatus.IsEqual(digitalOutputStatus))
				{
					result |= DeviceStatusCategories.DigitalOutputStatus;
					this.digitalOutputStatus = digitalOutputStatus.Clone();
				}
			}
			if ((enabledStatusCategories & DeviceStatusCategories.LaserPositionStatus) > DeviceStatusCategories.None)
			{
				Point3D laserPositionStatus = scanDevice.LaserPositionStatus;
				// Compares the position one coordinate at a time with exact float equality. It
				// then copies the new coordinates into the existing cached point instead of
				// storing the device's object.
				if (this.laserPositionStatus.X != laserPositionStatus.X || this.laserPositionStatus.Y != laserPositionStatus.Y || this.laserPositionStatus.Z != laserPositionStatus.Z)
				{
					result |= DeviceStatusCategories.LaserPositionStatus;
					this.laserPositionStatus.Copy(laserPositionStatus);
				}
			}
			// The galvo and MOTF values are plain numbers, so these blocks compare and assign them
			// directly.
			if ((enabledStatusCategories & DeviceStatusCategories.XY2GalvoStatus) > DeviceStatusCategories.None)
			{
				uint xY2GalvoStatus = scanDevice.XY2GalvoStatus;
				if (xY2GalvoStatus != galvoStatusXY2)
				{
					result |= DeviceStatusCategories.XY2GalvoStatus;
					galvoStatusXY2 = xY2GalvoStatus;
				}
			}
			if ((enabledStatusCategories & DeviceStatusCategories.GSBGalvoStatus) > DeviceStatusCategories.None)
			{
				uint gSBGalvoStatus = scanDevice.GSBGalvoStatus;
				if (gSBGalvoStatus != galvoStatusGSB)
				{
					result |= DeviceStatusCategories.GSBGalvoStatus;
					galvoStatusGSB = gSBGalvoStatus;
				}
			}
			if ((enabledStatusCategories & DeviceStatusCategories.MOTF0Position) > DeviceStatusCategories.None)
			{
				int mOTF0Position = scanDevice.MOTF0Position;
				if (mOTF0Position != motf0Position)
				{
					result |= DeviceStatusCategories.MOTF0Position;
					motf0Position = mOTF0Position;
				}
			}
			if ((enabledStatusCategories & DeviceStatusCategories.MOTF1Position) > DeviceStatusCategories.None)
			{
				int mOTF1Position = scanDevice.MOTF1Position;
				if (mOTF1Position != motf1Position)
				{
					result |= DeviceStatusCategories.MOTF1Position;
					motf1Position = mOTF1Position;
				}
			}
			return result;
		}
	}
}
