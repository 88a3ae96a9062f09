namespace WelveVex.ScanDevice.EC1000.Architectures.NetDevice
{
    /// <summary>
    /// The scan head interface a controller advertises (its status advert's HeadInterfaceType):
    /// a value holds the code as the controller sends it.
    /// </summary>
    public enum PortType
    {
    }
}
