namespace ScanMasterDesigner.Framework;
using WelveVex.ScanDevice;
using ScanMasterDesigner.Framework.Wpf;

/// <summary>
/// Scanning device that are getting discovered
/// </summary>
public class ScanningDevice : PropertyStoreViewModelBase
{

    /// <summary>
    /// Device name string
    /// </summary>
    private string deviceUniqueName;

    /// <summary>
    /// Connection status
    /// </summary>
    private ConnectionStatus connectionStatus;

    /// <summary>
    /// Scanning status
    /// </summary>
    private DocumentScanningStatus scanningStatus;

    /// <summary>
    /// is reachable
    /// </summary>
    private bool isReachable;

    /// <summary>
    /// Scanning device constructor
    /// </summary>
    /// <param name="deviceName">Device Name</param>
    public ScanningDevice(string deviceName)
    {
        // This overload leaves DeviceFriendlyName unset in the store.
        this.deviceUniqueName = deviceName;
        // A newly discovered device always starts disconnected and stopped, until the status
        // setters change it.
        this.connectionStatus = ConnectionStatus.Disconnected;
        this.scanningStatus = DocumentScanningStatus.Stopped;
    }

    /// <summary>
    /// Scanning device constructor
    /// </summary>
    /// <param name="deviceName">Device Name</param>
    /// <param name="deviceFriendlyName">Device friendly name</param>
    public ScanningDevice(string deviceName, string deviceFriendlyName)
    {
        this.deviceUniqueName = deviceName;
        // Set through the store-backed property, unlike the unique name, which is a plain field.
        DeviceFriendlyName = deviceFriendlyName;
        this.connectionStatus = ConnectionStatus.Disconnected;
        this.scanningStatus = DocumentScanningStatus.Stopped;
    }

    /// <summary>
    /// Gets or sets a value that represents the ConnectionStatus field.
    /// </summary>
    public ConnectionStatus ConnectionStatus
    {
        // The statuses, unique name and reachability are plain fields, so writes to them go
        // through no store call, unlike the store-backed properties.
        get => this.connectionStatus;
        set => this.connectionStatus = value;
    }

    /// <summary>
    /// Gets or sets a value that represents the ScanningStatus field.
    /// </summary>
    public DocumentScanningStatus ScanningStatus
    {
        get => this.scanningStatus;
        set => this.scanningStatus = value;
    }

    /// <summary>
    /// Gets or sets a value that represents the DeviceFriendlyName field.
    /// </summary>
    public string DeviceFriendlyName
    {
        get => this.GetFromStore(() => this.DeviceFriendlyName);
        set => this.SetToStore(() => this.DeviceFriendlyName, value);
    }

    /// <summary>
    /// Gets or sets a value that represents the DeviceUniqueName field.
    /// </summary>
    public string DeviceUniqueName
    {
        get => this.deviceUniqueName;
        set => this.deviceUniqueName = value;
    }

    /// <summary>
    /// Gets or sets a value that represents the ProjectName field.
    /// </summary>
    public string ProjectName
    {
        get => this.GetFromStore(() => this.ProjectName);
        set => this.SetToStore(() => this.ProjectName, value);
    }

    /// <summary>
    /// Gets or sets a value that represents the IProjectEditor field.
    /// </summary>
    public IProjectEditor ProjectEditor
    {
        get => this.GetFromStore(() => this.ProjectEditor);
        set
        {
            // Stored first, because the check below reads the value back through the getter.
            this.SetToStore(() => this.ProjectEditor, value);
            if (this.ProjectEditor is not null)
            {
                // ProjectName is copied once here and does not follow later renames in the editor.
                this.ProjectName = this.ProjectEditor.ProjectName;
            }
            else
            {
                // Clearing the editor sets an empty name rather than null.
                this.ProjectName = string.Empty;
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is reachable.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is reachable; otherwise, <c>false</c>.
    /// </value>
    public bool IsReachable
    {
        get => this.isReachable;
        set => this.isReachable = value;
    }
}
