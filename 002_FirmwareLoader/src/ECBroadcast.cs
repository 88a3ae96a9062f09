/*
 * Finds controllers on the network through a shared broadcast service and reads their system and
 * status data. The constructor attaches one broadcast client per usable local IP address and keeps
 * each client id in ClientIDs. SearchSMCs re-attaches any new addresses, then polls every client
 * and merges the names it reports. ReadSysInfo and ReadStatInfo query one named target through the
 * first client id and copy selected XML values into the public fields. Detach and ClearList loop
 * over all client ids, while ClearBroadcastList and the reads use only piClientId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using LorneLor.BroadcastMain;
using System.Threading;
using Renbetix.FirmwareLoader;
using LorneLor.ECUtilsMain;

public class ECBroadcast
{
    public enum BroadcastDataTypes
    {
        SystemInfo = 1,
        StatusInfo = 7,
    };

    private ECUtils oECUtils; //reference assigned at new

    #region Public variables
    /// <summary>
    /// These hold the values ReadSysInfo took from the last successful SysInfo reply; a failed read
    /// leaves them as they were.
    /// </summary>
    public string strCurrServerVer;
    public string strCurrFpgaVer;
    public string strCurrObjExtVer;
    public string strCurrECAddress;
    public string strCurrNetMask;
    public string strCurrMSN;
    /// <summary>
    /// Holds the raw HeadInterfaceType text from the last successful ReadStatInfo, stored as a
    /// string.
    /// </summary>
    public string iCurrHeadInterfaceType;

    public int iCurrECPortNumber;
    /// <summary>
    /// ReadSysInfo sets this to 0x80 before its request and overwrites it only on success, so after
    /// a failed read it stays at 0x80.
    /// </summary>
    public int iCurrStateCode;
    public int iCurrFreePermStorage;
    #endregion

    #region Private variables

    private FWLoaderInterface fW = new FWLoaderInterface();

    /// <summary>
    /// Stays -1 until an attach succeeds; AttachAllLocalIPAddresses then sets it to the first entry
    /// of ClientIDs, and the single-target calls use it.
    /// </summary>
    private int piClientId = -1;
    /// <summary>
    /// Kept in step with lstLocalIPAddresses: entry n is the client id returned when address n was
    /// attached.
    /// </summary>
    private System.Collections.ArrayList ClientIDs = new System.Collections.ArrayList();
    private System.Collections.ArrayList lstLocalIPAddresses = new System.Collections.ArrayList();

    // Cbroadcast variables
    private string strBroadcastAddress = Environment.GetEnvironmentVariable("RENBETIX_BROADCAST_ADDRESS") ?? "224.168.100.2";
    /// <summary>
    /// Both initializers run before the constructor body, so a non-numeric port variable throws a
    /// FormatException out of new rather than into the constructor's catch.
    /// </summary>
    private int iBroadcastPortNumber = Convert.ToInt32(Environment.GetEnvironmentVariable("RENBETIX_BROADCAST_PORT") ?? "11000");
    private int piServerCount = 0;
    private string pstrServerList = "";
    BroadcastNameData broadcast;
    FWLoaderInterface loaderInterface;
    #endregion //end private variables

    [Browsable(true)]
    public LorneLor.BroadcastMain.Broadcast CA
    {
        get { return cA; }
        set { cA = value; }
    }

    #region Public methods

    public event Action<int> UpdateMessage;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="poECUtils"></param>
    public ECBroadcast(ECUtils poECUtils, FWLoaderInterface fW)
    {
        // The other fields get their defaults here, before any broadcast call, so they have known
        // values even if the try block below fails.
        oECUtils = poECUtils;

        strCurrECAddress = "";
        iCurrECPortNumber = 0;
        iCurrStateCode = 0;
        this.loaderInterface = fW;
        try
        {
            oECUtils.LogWrite(0, "Creating BROADCAST object. ");
            //required before broadcas object creation
            cA = LorneLor.BroadcastMain.Broadcast.Instance;
            // The handler must be bound before AttachAllLocalIPAddresses so advertisements that
            // arrive after the first attach are received.
            cA.OnAdvertiseEvent += new AdvertiseEventHandler(CA_OnAdvertiseEvent);   // Binding event handler

            AttachAllLocalIPAddresses();
        }
        catch (Exception ex)
        {
            // The exception is logged and not rethrown, so the object can exist with cA unset or
            // with no client attached.
            oECUtils.LogWrite(0, "\r\nUnexpected SMCBroadcast server exception: " + ex.Message);
        }
    }

    LorneLor.BroadcastMain.Broadcast cA;


    private void CA_OnAdvertiseEvent(object sender, AdvertiseEventArgs e)
    {
        ArrayList tmpServerList = new ArrayList();

        // Each advertisement re-reads the server list for piClientId; after the loop, broadcast
        // holds the last entry returned.
        uint uiRet = cA.getServerList(piClientId, out piServerCount, out tmpServerList);

        if (piServerCount != 0)
        {
            for (int i = 0; i < piServerCount; i++)
            {
                broadcast = (BroadcastNameData)tmpServerList[i];
            }
        }
    }

    /// <summary>
    /// cBroadcast Deatch
    /// </summary>
    public void Detach()
    {
        oECUtils.LogWrite(0, "\r\n\r\n Exiting.  clientDetachBroadcast( ) .......");
        // Each client's list is cleared before that client is detached, and the pass covers every
        // id in ClientIDs.
        for (int i = 0; i < ClientIDs.Count; i++)
        {
            cA.ClearBroadcastList((int)ClientIDs[i]);
            cA.clientDetachBroadcast((int)ClientIDs[i]);
        }
        // The fixed 500 ms pause after the loop also follows ClearList below.
        System.Threading.Thread.Sleep(500);
    }

    /// <summary>
    /// SMCBroadcast Clear List
    /// </summary>
    public void ClearList()
    {
        oECUtils.LogWrite(0, "\r\n\r\n Clearing broadcst list.  ClearBroadcastList( ) .......");
        for (int i = 0; i < ClientIDs.Count; i++)
        {
            cA.ClearBroadcastList((int)ClientIDs[i]);
        }
        System.Threading.Thread.Sleep(500);
    }

    /// <summary>
    /// SMCBroadcast Attach All Local IP Addresses
    /// </summary>
    public void AttachAllLocalIPAddresses()
    {
        try
        {
            UInt32 uRet = 0;
            string strLocalIPAddresses;
            oECUtils.GetLocalIPAddresses(out strLocalIPAddresses);
            string[] strIPAddresses = strLocalIPAddresses.Split(',');

            //Attach all IP addresses in the network through which broadcast network can be reached.
            oECUtils.LogWrite(0, "\n Number of local IP addresses found: " + strIPAddresses.Length.ToString() + "\n");
            foreach (string addr in strIPAddresses)
            {
                if (!lstLocalIPAddresses.Contains(addr) && addr.CompareTo("0.0.0.0") != 0)
                {
                    uRet = cA.clientAttachBroadcast(strBroadcastAddress, addr, iBroadcastPortNumber, ref piClientId);
                    // An attach counts as failed if it returns non-zero or leaves the id at -1; a
                    // failed address is not recorded and is retried on the next call.
                    if ((uRet != 0) || (piClientId == -1))
                    {
                        oECUtils.LogWrite(0, "\r\n cB.clientAttachBroadcast(" + addr + ") FAILED.");
                    }
                    else
                    {
                        oECUtils.LogWrite(0, "\r\n New Local IP address found: " + addr + "\n");
                        lstLocalIPAddresses.Add(addr);
                        ClientIDs.Add(piClientId);
                    }
                }
            }
            // If ClientIDs is empty, this index throws and the catch below logs it, leaving
            // piClientId as the last attach set it.
            piClientId = (int)ClientIDs[0];
        }
        catch (Exception e)
        {
            //display error message
            oECUtils.LogWrite(0, "\r\nSMCBroadcast server Unexpected exception: " + e.Message);
        }
    }



    /// <summary>
    /// SMCBroadcast Search SMCs
    /// </summary>
    /// <param name="iServerCount"></param>
    /// <param name="strServerList"></param>
    /// <param name="iPollCnt"></param>
    /// <returns></returns>
    public uint SearchSMCs(out int iServerCount, out string strServerList, int iPollCnt)
    {
        strServerList = "";
        iServerCount = 0;
        uint ret = 0;

        AttachAllLocalIPAddresses();
        // Each round polls every attached client and then sleeps 1 s, so iPollCnt = 3 takes at
        // least 3 s.
        for (int j = 0; j < iPollCnt; j++)
        {
            // The list is rebuilt every round, so the returned count and names come only from the
            // final round.
            List<string> lstRoundNames = new List<string>();
            for (int i = 0; i < ClientIDs.Count; i++)
            {
                if (-1 != (int)ClientIDs[i])
                {
                    // The lists of all client ids are combined, each name once, so the result
                    // covers every attached interface in the last round.
                    int iClientCount;
                    string strClientList;
                    ret = cA.getServerList((int)ClientIDs[i], out iClientCount, out strClientList);
                    cA.DbgWrite(0, "Server count: " + iClientCount.ToString("0 "));
                    foreach (string strName in strClientList.Split(','))
                    {
                        // Empty pieces from splitting, such as the piece produced by an empty
                        // reply, are dropped, and a name reported by several interfaces is counted
                        // once.
                        if (strName.Length > 0 && !lstRoundNames.Contains(strName))
                            lstRoundNames.Add(strName);
                    }
                }
            }
            iServerCount = lstRoundNames.Count;
            strServerList = string.Join(",", lstRoundNames.ToArray());
            System.Threading.Thread.Sleep(1000);
        }
        oECUtils.LogWrite(0, " - Poll found " + iServerCount.ToString() + " target(s)");

        // Finding no target returns 1; otherwise the result is the return code of the last
        // getServerList call.
        if (iServerCount == 0)
            return 1;
        return ret;
    }

    /// <summary>
    /// <br>SMCBroadcast Read SysInfo</br>
    /// Step 1 of Upgrade process is to have the Client Exhibitor system request 
    /// the SysInfo and displaying them
    /// </summary>
    /// <param name="strECName"></param>
    /// <param name="strSysInfo"></param>
    /// <returns></returns>
    public uint ReadSysInfo(string strECName, out string strSysInfo)
    {
        uint ret = 0;
        strSysInfo = "";
        iCurrStateCode = 0x80; //Jobmanaget status busy to disable fw availability.
        int e = (int)BroadcastDataTypes.SystemInfo;
        ret = 1;
        // The request passes 1, which equals BroadcastDataTypes.SystemInfo; e is used only in the
        // log text.
        int value = 1;

        ret = cA.getBroadcastData(piClientId, strECName, value, out strSysInfo);
        
        if (ret == 0)
        {
            oECUtils.LogWrite(0, "\r\n SUCCESS cA.getBroadcastData('" + strECName + "', 0x" + e.ToString("x8") + ")\r\n");
            oECUtils.LogWrite(3, strSysInfo);

            oECUtils.ReadFromXML(strSysInfo, 0, "AVer", null, out strCurrServerVer);
            oECUtils.ReadFromXML(strSysInfo, 0, "FPGAFirmVer", null, out strCurrFpgaVer);
            oECUtils.ReadFromXML(strSysInfo, 0, "ObjExtVer", null, out strCurrObjExtVer);
            oECUtils.ReadFromXML(strSysInfo, 0, "IP", null, out strCurrECAddress);
            oECUtils.ReadFromXML(strSysInfo, 0, "NetMask", null, out strCurrNetMask);
            oECUtils.ReadFromXML(strSysInfo, 0, "MSN", null, out strCurrMSN);
            string portNumberString = "";
            oECUtils.ReadFromXML(strSysInfo, 0,"Port", null, out portNumberString);
            // The numeric fields use Convert without a guard, so an exception from a non-numeric
            // value passes to the caller after the string fields are already updated.
            iCurrECPortNumber = Convert.ToInt32(portNumberString);
            oECUtils.ReadFromXML(strSysInfo, 0, "StateCode", null, out portNumberString);
            iCurrStateCode = Convert.ToInt32(portNumberString);
            oECUtils.ReadFromXML(strSysInfo, 0, "FreePermStorage", null, out portNumberString);
            iCurrFreePermStorage = Convert.ToInt32(portNumberString);
        }
        else
        {
            cA.DbgWrite(0, ".ret=" + ret.ToString("X"));
        }
        return ret;
    }

    /// <summary>
    /// SMCBroadcast Read StatInfo
    /// </summary>
    /// <param name="strECName"></param>
    /// <param name="strStatInfo"></param>
    /// <returns></returns>
    public uint ReadStatInfo(string strECName, out string strStatInfo)
    {
        strStatInfo = "";
        int e = (int)BroadcastDataTypes.StatusInfo;
        // Unlike ReadSysInfo, this passes the enum value itself (7) and leaves iCurrStateCode
        // unchanged.
        uint ret = cA.getBroadcastData(piClientId, strECName, e, out strStatInfo);
        if (ret == 0)
        {
            oECUtils.ReadFromXML(strStatInfo, 0, "HeadInterfaceType", null, out iCurrHeadInterfaceType);

            oECUtils.LogWrite(0, "\r\n SUCCESS cA.getBroadcastData('" + strECName + "', " + e.ToString("x8") + ")\r\n");
            oECUtils.LogWrite(3, strStatInfo);
        }
        else
        {
            cA.DbgWrite(0, ".ret=" + ret.ToString("X"));
        }
        return ret;
    }

    /// <summary>
    /// Clear broadcast list
    /// </summary>
    public void ClearBroadcastList()
    {
        // Only the first client's list is cleared here; ClearList clears every client.
        cA.ClearBroadcastList(piClientId);
    }

    /// <summary>
    /// Get erro code description
    /// </summary>
    /// <param name="iCode"></param>
    /// <returns></returns>
    public string GetErrorCodeDescription(uint iCode)
    {
        return cA.GetErrorCodeDescription(iCode);
    }

    /// <summary>
    /// Get job status description
    /// </summary>
    /// <param name="iCode"></param>
    /// <returns></returns>
    public string GetJobStatusDescription(uint iCode)
    {
        return cA.GetJobStatusDescription(iCode);
    }

    /// <summary>
    /// Get Job Status description
    /// </summary>
    /// <param name="strCode"></param>
    /// <returns></returns>
    public string GetJobStatusDescription(string strCode)
    {
        // An empty reply is reported as no response before any parsing is tried.
        if (strCode.Length == 0)
        {
            return "\nERROR: SMC Server did not reply to request.";
        }
        else
        {
            try
            {
                uint iCode = Convert.ToUInt32(strCode);
                return cA.GetJobStatusDescription(iCode);
            }
            catch (Exception ex)
            {
                // Non-numeric text throws a FormatException and a negative or too large number
                // throws an OverflowException; both are turned into this message.
                return "\nERROR: SMC invalid Server response. exception: " + ex.Message;
            }
        }

    }

    /// <summary>
    /// Debug write
    /// </summary>
    /// <param name="iLevel"></param>
    /// <param name="str"></param>
    public void DbgWrite(int iLevel, string str)
    {
        cA.DbgWrite(iLevel, str);
    }

    /// <summary>
    /// Debug enable
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="iLevel"></param>
    public void DbgEnable(bool flag, int iLevel)
    {
        cA.DbgEnable(flag, iLevel);
    }
    #endregion //End of Public methods

}
