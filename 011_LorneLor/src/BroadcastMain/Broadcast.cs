using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Protocol;

namespace LorneLor.BroadcastMain
{
    public delegate void AdvertiseEventHandler(object sender, AdvertiseEventArgs e);

    /// <summary>
    /// Raised once for every advert packet a client receives.
    /// </summary>
    public class AdvertiseEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Connection state of a listed controller.
    /// </summary>
    public enum ConnectionType
    {
        Unknown = 0,
        Avail = 1,
    }

    /// <summary>
    /// One controller heard by a client: its address, its name (the FriendlyName of its
    /// SystemInfo advert, the address until one arrives) and the last advert text of each type.
    /// </summary>
    public class BroadcastNameData
    {
        internal IPAddress Address;
        internal string Name;
        internal ConnectionType Connection = ConnectionType.Avail;
        internal Hashtable DataByType = new Hashtable();
    }

    /// <summary>
    /// Listens for the controllers' advert packets (ServerAdPacket, "LECs") on UDP. Each attached
    /// client has its own socket, listening thread and list of controllers; a multicast group
    /// address is joined on the client's local interface, any other address just listens on the
    /// port. Advert opcode = data type (1 SystemInfo, 7 StatusInfo), data = the XML text.
    /// </summary>
    public class Broadcast
    {
        private const int SystemInfoType = 1;

        private class Client
        {
            public UdpClient Socket;
            public Thread Listener;
            public ArrayList Servers = new ArrayList();
        }

        private static Broadcast m_oInstance;
        private static readonly object m_oInstanceLock = new object();

        private Dictionary<int, Client> m_lstClients = new Dictionary<int, Client>();
        private int m_iNextClientID = 0;

        public event AdvertiseEventHandler OnAdvertiseEvent;

        public static Broadcast Instance
        {
            get
            {
                lock (m_oInstanceLock)
                {
                    if (m_oInstance == null)
                        m_oInstance = new Broadcast();
                    return m_oInstance;
                }
            }
        }

        /// <summary>
        /// Starts listening on piPort for adverts sent to strBroadcastAddress through the interface
        /// strLocalAddress. On failure piClientID is -1.
        /// </summary>
        public uint clientAttachBroadcast(string strBroadcastAddress, string strLocalAddress, int piPort, ref int piClientID)
        {
            piClientID = -1;
            try
            {
                IPAddress oGroup = IPAddress.Parse(strBroadcastAddress);
                UdpClient oSocket = new UdpClient();
                oSocket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                oSocket.Client.Bind(new IPEndPoint(IPAddress.Any, piPort));
                byte bFirst = oGroup.GetAddressBytes()[0];
                if (bFirst >= 224 && bFirst <= 239)
                    oSocket.JoinMulticastGroup(oGroup, IPAddress.Parse(strLocalAddress));

                Client oClient = new Client();
                oClient.Socket = oSocket;
                lock (m_lstClients)
                {
                    piClientID = m_iNextClientID++;
                    m_lstClients.Add(piClientID, oClient);
                }
                int iClientID = piClientID;
                oClient.Listener = new Thread(() => Listen(iClientID, oClient));
                oClient.Listener.IsBackground = true;
                oClient.Listener.Start();
                return ErrorCodes.Success;
            }
            catch (Exception ex)
            {
                Logging.Instance.Log(LogLevel.Error, "Broadcast.clientAttachBroadcast(" + strLocalAddress + ") - " + ex.Message + "\n");
                piClientID = -1;
                return ErrorCodes.Error_Network;
            }
        }

        public uint clientDetachBroadcast(int piClientID)
        {
            Client oClient;
            lock (m_lstClients)
            {
                if (!m_lstClients.TryGetValue(piClientID, out oClient))
                    return ErrorCodes.Error_IllegalClientId;
                m_lstClients.Remove(piClientID);
            }
            // Closing the socket ends the listening thread's blocking receive.
            oClient.Socket.Close();
            return ErrorCodes.Success;
        }

        public uint ClearBroadcastList(int piClientID)
        {
            Client oClient = GetClient(piClientID);
            if (oClient == null)
                return ErrorCodes.Error_IllegalClientId;
            lock (oClient.Servers)
                oClient.Servers.Clear();
            return ErrorCodes.Success;
        }

        /// <summary>
        /// The controllers heard by the client, as BroadcastNameData items.
        /// </summary>
        public uint getServerList(int piClientID, out int piServerCount, out ArrayList plstServers)
        {
            piServerCount = 0;
            plstServers = new ArrayList();
            Client oClient = GetClient(piClientID);
            if (oClient == null)
                return ErrorCodes.Error_IllegalClientId;
            lock (oClient.Servers)
                plstServers.AddRange(oClient.Servers);
            piServerCount = plstServers.Count;
            return ErrorCodes.Success;
        }

        /// <summary>
        /// The names of the controllers heard by the client, comma-separated.
        /// </summary>
        public uint getServerList(int piClientID, out int piServerCount, out string pstrServerList)
        {
            ArrayList lstServers;
            uint uiRet = getServerList(piClientID, out piServerCount, out lstServers);
            List<string> lstNames = new List<string>();
            foreach (BroadcastNameData oServer in lstServers)
                lstNames.Add(oServer.Name);
            pstrServerList = string.Join(",", lstNames.ToArray());
            return uiRet;
        }

        /// <summary>
        /// The controllers heard by the client as an LECList document:
        /// &lt;LECList&gt;&lt;Devices&gt;&lt;LEC&gt;&lt;Name/&gt;&lt;MAC/&gt;&lt;IP/&gt;&lt;/LEC&gt;...&lt;/Devices&gt;&lt;/LECList&gt;,
        /// the MAC from each one's SystemInfo advert.
        /// </summary>
        public uint getSMCServerList(int piClientID, out int piServerCount, out string pstrServerList)
        {
            ArrayList lstServers;
            uint uiRet = getServerList(piClientID, out piServerCount, out lstServers);
            XmlDocument oDoc = new XmlDocument();
            XmlNode oDevices = oDoc.AppendChild(oDoc.CreateElement("LECList")).AppendChild(oDoc.CreateElement("Devices"));
            foreach (BroadcastNameData oServer in lstServers)
            {
                XmlDocument oSystem = new XmlDocument();
                oSystem.LoadXml((string)oServer.DataByType[SystemInfoType] ?? "<Broadcast/>");
                XmlNode oMac = oSystem.SelectSingleNode("//MAC");
                XmlNode oLec = oDevices.AppendChild(oDoc.CreateElement("LEC"));
                oLec.AppendChild(oDoc.CreateElement("Name")).InnerText = oServer.Name;
                oLec.AppendChild(oDoc.CreateElement("MAC")).InnerText = oMac == null ? "" : oMac.InnerText;
                oLec.AppendChild(oDoc.CreateElement("IP")).InnerText = oServer.Address.ToString();
            }
            pstrServerList = oDoc.OuterXml;
            return uiRet;
        }

        /// <summary>
        /// The last advert text of type piDataType from the controller named strServerName.
        /// </summary>
        public uint getBroadcastData(int piClientID, string strServerName, int piDataType, out string pstrData)
        {
            pstrData = "";
            Client oClient = GetClient(piClientID);
            if (oClient == null)
                return ErrorCodes.Error_IllegalClientId;
            BroadcastNameData oServer = FindServer(oClient, strServerName);
            if (oServer == null)
                return ErrorCodes.Error_ServerNameNotFound;
            lock (oClient.Servers)
            {
                if (!oServer.DataByType.ContainsKey(piDataType))
                    return ErrorCodes.Error_DataNotFound;
                pstrData = (string)oServer.DataByType[piDataType];
            }
            return ErrorCodes.Success;
        }

        /// <summary>
        /// Sets the connection state of a listed controller, or takes it off the list when bRemove
        /// is true.
        /// </summary>
        public uint updateBroadcastItemInList(int piClientID, string strServerName, ConnectionType eConnection, bool bRemove)
        {
            Client oClient = GetClient(piClientID);
            if (oClient == null)
                return ErrorCodes.Error_IllegalClientId;
            BroadcastNameData oServer = FindServer(oClient, strServerName);
            if (oServer == null)
                return ErrorCodes.Error_ServerNameNotFound;
            lock (oClient.Servers)
            {
                if (bRemove)
                    oClient.Servers.Remove(oServer);
                else
                    oServer.Connection = eConnection;
            }
            return ErrorCodes.Success;
        }

        public string GetErrorCodeDescription(uint iCode)
        {
            return GlobalCodes.GetErrorCodeDescription(iCode);
        }

        public string GetJobStatusDescription(uint iCode)
        {
            return GlobalCodes.GetJobStatusDescription(iCode);
        }

        public void DbgWrite(int iLevel, string strMsg)
        {
            Logging.Instance.Log(iLevel, strMsg);
        }

        public void DbgEnable(bool flag, int iLevel)
        {
            Logging.Instance.LogConsole = flag;
            if (Logging.Instance.LoggingLevel <= iLevel)
                Logging.Instance.LoggingLevel = iLevel;
        }

        private Client GetClient(int piClientID)
        {
            Client oClient;
            lock (m_lstClients)
                return m_lstClients.TryGetValue(piClientID, out oClient) ? oClient : null;
        }

        private static BroadcastNameData FindServer(Client oClient, string strServerName)
        {
            lock (oClient.Servers)
            {
                foreach (BroadcastNameData oServer in oClient.Servers)
                {
                    if (string.Compare(oServer.Name, strServerName, StringComparison.OrdinalIgnoreCase) == 0)
                        return oServer;
                }
            }
            return null;
        }

        private void Listen(int iClientID, Client oClient)
        {
            IPEndPoint oSender = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                byte[] arPacket;
                try
                {
                    arPacket = oClient.Socket.Receive(ref oSender);
                }
                catch (Exception)
                {
                    return;     // detached
                }

                try
                {
                    ServerAdPacket oAdvert = new ServerAdPacket(arPacket);
                    if (oAdvert.Address == null || oAdvert.Data == null)
                        continue;   // not an advert
                    string strData = Encoding.UTF8.GetString(oAdvert.Data).TrimEnd('\0');
                    AddAdvert(oClient, oAdvert.Address, (int)oAdvert.Opcode, strData);
                }
                catch (Exception ex)
                {
                    Logging.Instance.Log(LogLevel.Error, "Broadcast.Listen() - bad advert: " + ex.Message + "\n");
                    continue;
                }

                if (OnAdvertiseEvent != null)
                    OnAdvertiseEvent(this, new AdvertiseEventArgs());
            }
        }

        private static void AddAdvert(Client oClient, IPAddress oAddress, int iDataType, string strData)
        {
            lock (oClient.Servers)
            {
                BroadcastNameData oServer = null;
                foreach (BroadcastNameData oItem in oClient.Servers)
                {
                    if (oItem.Address.Equals(oAddress))
                        oServer = oItem;
                }
                if (oServer == null)
                {
                    oServer = new BroadcastNameData();
                    oServer.Address = oAddress;
                    oServer.Name = oAddress.ToString();
                    oClient.Servers.Add(oServer);
                }
                oServer.DataByType[iDataType] = strData;

                if (iDataType == SystemInfoType)
                {
                    XmlDocument oDoc = new XmlDocument();
                    oDoc.LoadXml(strData);
                    XmlNode oName = oDoc.SelectSingleNode("//FriendlyName");
                    if (oName != null && oName.InnerText.Length > 0)
                        oServer.Name = oName.InnerText;
                }
            }
        }
    }
}
