namespace WelveVex.ScanDevice.EC1000.Architectures.NetDevice
{
    /// <summary>
    /// The scan head interface a controller advertises (its status advert's HeadInterfaceType).
    /// Its codes are the controller's and are not known here: a value holds the code as sent.
    /// </summary>
    public enum PortType
    {
    }
}
