namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// One controller of the broadcast server list (Broadcast.getSMCServerList): the name its
    /// broadcast data is kept under, its MAC and its IP address.
    /// </summary>
    public class LEC
    {
        public string Name { get; set; }

        public string MAC { get; set; }

        public string IP { get; set; }
    }

    /// <summary>
    /// The broadcast server list as Broadcast.getSMCServerList writes it:
    /// &lt;LECList&gt;&lt;Devices&gt;&lt;LEC&gt;...&lt;/LEC&gt;&lt;/Devices&gt;&lt;/LECList&gt;.
    /// </summary>
    public class LECList
    {
        public LEC[] Devices { get; set; }
    }
}
