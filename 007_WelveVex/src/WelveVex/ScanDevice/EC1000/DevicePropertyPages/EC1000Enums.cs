/*
 * Public enums for device property pages, plus the service interface those pages call. The
 * interface reports active-file changes, adds files from disk, and lists the stored scan
 * documents. It also exposes the device type and the available configuration file names for each
 * category. ActiveFileChanged and AddFileFromDisk each come in two overloads, one taking an extra
 * argument.
 */
namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages
{
    using A;
    using WelveVex.ScanDevice.Base;
    using System.Collections.Generic;

    public enum DeviceType
    {
        EC1000,
        SMC
    }

    public interface IDevicePropertyPageEditorServices
    {
        void ActiveFileChanged(ViewModel.DeviceConfigurationVM callerdeviceConfigVM, ActiveFileType activeFileType, string fileName);
        void ActiveFileChanged(ActiveFileType activeFileType, string fileName);
        string AddFileFromDisk();
        string AddFileFromDisk(ActiveFileType activeFileType);
        ViewModel.DeviceConfigurationVM GetDevicePropertyPageVM(ActiveFileType activeFileType);
        StoredScanDocumentEntry[] GetStoredScanDocumentList();
        DeviceType DeviceType { get; set; }
        int HeadInterfaceType { get; }
        string FirmwareVersion { get; }

        IEnumerable<string> ControlConfigFiles { get; }
        IEnumerable<string> CorrectionTableFiles { get; }
        IEnumerable<string> LaserConfigFiles { get; }
        IEnumerable<string> LensConfigFiles { get; }
        IEnumerable<string> PerformanceAdjustFiles { get; }
        IEnumerable<string> UserConfigFiles { get; }
        IEnumerable<string> InterlockFiles { get; }
        IEnumerable<string> VectorFiles { get; }
        IEnumerable<string> ServoConfigFiles { get; }
        IEnumerable<string> SyncMasterFiles { get; }
        IEnumerable<string> PolygonFiles { get; }
        IEnumerable<string> MotionFiles { get; }
    }

    public enum Interface
    {
        QUADRATURE,
        SPI
    }

    public enum ONOFF
    {
        /// <summary>
        /// True is 0 and False is 1, so default(ONOFF) is True. ExtendedSettings converts a parsed
        /// boolean to 0 for true and 1 for false to match this order.
        /// </summary>
        True,
        False
    }

    public enum Protocol
    {
        TCP,
        RS232,
        ETHERCAT,
        MECHATROLINKII,
        MECHATROLINKIII
    }

    public enum TypeOfEncoder
    {
        INCREMENTAL,
        ABSOLUTE
    }

    public enum Vendor
    {
        ACS,
        YASKAWA,
        DELTATAU
    }
}
