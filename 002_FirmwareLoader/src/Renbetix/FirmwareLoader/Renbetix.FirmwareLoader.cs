/*
 * Declares the shared types of a firmware loader: callback signatures for restart-wait and
 * progress notices, enums for message kinds, load stages, Linux platform variants, error codes and
 * remote storage locations, and a dual COM interface of console, logging, XML, message-box and
 * debug helpers. Nothing here has a method body, so the file only fixes names, numeric values and
 * COM dispatch identities. Other code and COM clients depend on these.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.IO.Compression;
using System.Windows.Forms;


namespace Renbetix.FirmwareLoader
{
    // Event Handler for different stages of the load process and GUI / Command Line Tool updates
    public delegate void WaitRestartHandler(int secs);
    /// <summary>
    /// A subscriber gets no arguments, so it learns only that progress moved, not how far.
    /// </summary>
    public delegate void ProgressBarHandler();                   

    public enum ReturnMessageType
    {
        Success = 0,
        Error = 1,
        Warning = 2,
        Display = 3,
    }

    /// <summary>
    /// Only Default is given a value; the rest count up in declared order, from BackupSMC = 1 to
    /// LoadComplete = 13, so inserting a member renumbers every later stage.
    /// </summary>
    public enum LoaderStates
    {
        Default = 0,                     // default starting state
        BackupSMC,
        CreateStagingDirectories,			
        StopSMCFirmware,
        UploadOSFiles,
        UploadBackupConfigFilesToSMC,
        UploadUpdatedConfigFilesToSMC,
        UploadL2ServoParamFilesToSMC,
        UploadNewJobFilesToSMC,
        CleanConfigFolder,
        CommitUpdatedConfigFilesToFlash,
        RestartSMCWithLoadedFirmware,
        RestoreLicenseFileOnSMC,
        LoadComplete,                    // load completed       
    }

    /// <summary>
    /// The fixed GUID is the interface's COM identity. InterfaceIsDual exposes it both early-bound
    /// and through IDispatch, so existing clients break if the GUID, the member signatures or their
    /// order change without a new GUID.
    /// </summary>
    [Guid("50CC6140-2BEC-4b15-9DC0-BE973BBDB850"), 
        InterfaceType(ComInterfaceType.InterfaceIsDual)]    

    public interface IRenbetixECUtils
    {
        #region < IRenbetixECUtils > Members

        /// <summary>
        /// Late-bound callers reach members by these DispIds, numbered 1 to 16, so each must stay
        /// unique and unchanged.
        /// </summary>
        [DispId(1)]
        int ConsoleEnd();

        [DispId(2)]
        bool ConsoleChangeColor();

        [DispId(3)]
        bool ConsoleRestoreColor();

        [DispId(4)]
        void LogOpen(string strName);

        [DispId(5)]
        void LogClose();

        [DispId(6)]
        void LogWrite(int level, string str);

        [DispId(7)]
        void DisplayErr(UInt32 err, string strErr, string strFnctionName, String strParam1, String strParam2, String strRawData);

        [DispId(8)]
        void GetLocalIPAddresses(out String strLocalIPAddresses);

        [DispId(9)]
        bool ReadFromXML(String pstrData, int iElementSkipCount, String strSearchElement, String strSearchAttribute, out String strOutString);

        /// <summary>
        /// Because the XML text is passed by ref, the implementation can replace the caller's
        /// string with the edited document.
        /// </summary>
        [DispId(10)]
        void WriteToXML(ref String pstrData, int iElementSkipCount, String strSearchParent, String strSearchElement, String strSearchAttribute, String strInString);

        [DispId(11)]
        bool ReadFromXMLFile(String strFileName, out String strOutString);

        [DispId(12)]
        bool ShowMyMsgBox(String pstrMsg, String pstrCaption);

        [DispId(13)]
        bool KillMyMsgBox();

        [DispId(14)]
        int MyMsgBoxYesNo();

        [DispId(15)]
        void DbgEnable(Boolean flag, int iLevel);

        [DispId(16)]
        void DbgWrite(int iLevel, String strMsg);

        #endregion
    }

    /// <summary>
    /// Values count up implicitly from XilinxOriginal = 0 to PetaLinux2018 = 3.
    /// </summary>
    public enum LinuxPlatformType
    {
        XilinxOriginal = 0,
        PetaLinux2014,
        PetaLinux2015,
        PetaLinux2018,
    };

    //*****Shared types*****
    public enum RetErr 
    {
        /// <summary>
        /// Codes are explicit and skip 4 to 8, so the values are not contiguous. Buffer_Full (31)
        /// is the one member without the Error_ prefix.
        /// </summary>
        Success                      = 0,  //  Successfully ran function
        Error_AccessDenied           = 1,  //  Access denied.
        Error_CommunicationLink      = 2,  //  Communications to machine failed.
        Error_NotConnected           = 3,  //  Not connected to device
        Error_InvalidParameter       = 9,
        Error_Network                = 10,
        Error_DataNotFound           = 11,
        Error_PathNotFound           = 12,
        Error_Access                 = 13,
        Error_LocalAccess            = 14,
        Error_DataUnknown            = 15,
        Error_EventHandling          = 16,
        Error_NotAvailable           = 17,
        Error_CancelByUser           = 18,
        Error_Aborting               = 19,
        Error_Aborted                = 20,
        Error_LicenseUnavailable     = 21,
        Error_LicenseAccessDenied    = 22,
        Error_Exception              = 23,
        Error_Timeout                = 24,
        Error_NoData                 = 25,
        Error_DataExists             = 26,
        Error_LaserFile              = 27,        
        Error_RemoteAccess           = 28,
        Error_StateError             = 29,
        Error_NotFound               = 30,
        Buffer_Full                  = 31,
        Error_NoSMC                  = 32,        // SMC Board or SMC card not found
        Error_ProcessFailed          = 33
    }

    /// <summary>
    /// JobFlash (1) and jobFlash (2) differ only in case but are distinct members, since C# names
    /// are case-sensitive. Later members count up to QSPI = 15.
    /// </summary>
    public enum RemoteLocation
    {
        Drive = 0,
        JobFlash,
        jobFlash,
        JobUSB,
        Fonts,
        Config,
        ConfigBackup,
        SMC,
        Firmware,
        Log,
        Data,
        Firmware2,
        ConfigBackup2,
        Config2,
        License,
        QSPI,
    }
}
