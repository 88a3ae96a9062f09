namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// The admin configuration's IPSettings. Nothing reads or writes its members: the controller's
    /// IP settings are held in AdminConfigSettings (IPMode, IPAddress, ...).
    /// </summary>
    public class EthernetSettings
    {
    }
}
