/*
 * Moves files between this host and a target device over FTP and turns every outcome into a
 * numeric status code. The constructor fixes a set of remote directories, and GetRemoteLocation
 * maps a location code to one of them. Before transferring, CreateTargetDirectory, MoveFile and
 * MoveDir each call isMultiPartition, which opens its own connection to check whether /media has
 * entries. That result sets FirmwarePath to /media or /mnt, so the Firmware location depends on
 * the most recent check. Each of these methods then opens a fresh FtpConnection to
 * fW.targetIPAddress using the credentials set by Authenticate.
 */
using System;
using System.IO;
using LorneLor.FTP;
using LorneLor.ECUtilsMain;

namespace Renbetix.FirmwareLoader
{
    public class LoaderFTP
    {
        public const int jaDELETE = 0;
        public const int jaRENAME = 1;
        public const int jaDELETEDIR = 2;

        /// <summary>
        /// Status codes returned by the transfer methods. 0 is success. Outer exceptions become 2,
        /// an empty listing on download becomes 11, and an unknown location or a failed single-file
        /// transfer becomes 12. Any failed file in MoveDir becomes 13, and a refused upload
        /// overwrite becomes 26.
        /// </summary>
        private const uint jeFTPsuccess = 0;
        private const uint jeFTPfilesystemReadOnly = 2;
        private const uint jeFTPnoFilesFound = 11;
        private const uint jeFTPInvalidLocation = 12;
        private const uint jeFTPsrcMovefail = 13;
        private const uint jeFTPoverwriteFiles = 26;

        /// <summary>
        /// These defaults stay in effect until Authenticate replaces them. They are used by the
        /// transfer methods but not by isMultiPartition.
        /// </summary>
        private string strUsername = "anonymous";
        private string strPassword = "anonymous";

        private string FirmwarePath_Old;
        private string FirmwarePath_New;

        /// <summary>
        /// Reassigned at the start of each transfer method, so the value here only reflects the
        /// last isMultiPartition result.
        /// </summary>
        private string FirmwarePath;
        private string Firmware2Path;
        private string SMCPath;
        private string ConfigFilesPath;
        private string Config2FilesPath;
        private string ConfigBackupFilesPath;
        private string ConfigBackup2FilesPath;
        private readonly string JobDefaultInternalPath = "/SMC/Jobs";
        /// <summary>
        /// Differs from JobDefaultInternalPath only in letter case. It is kept as a separate
        /// location so that either spelling can be addressed on the device.
        /// </summary>
        private readonly string jobDefaultInternalPath = "/SMC/jobs";
        private readonly string JobDefaultExternalPath = "/SMC/Jobs";
        private string JobRemoteInternalPath;
        private string jobRemoteInternalPath;
        private string JobRemoteExternalPath;
        private readonly string FontDefaultPath = "/SMC/Fonts";
        private string FontPath;
        private string LogPath;
        private string DataPath;
        private string LicensePath;
        private string QSPIPath;
        public string Username
        {
            get
            {
                return strUsername;
            }
            set
            {
                strUsername = value;
            }
        }
        public string Password
        {
            get
            {
                return strPassword;
            }
            set
            {
                strPassword = value;
            }
        }

        private FWLoaderInterface fW;
        private ECUtils oECUtils;

        public enum FileTransferDirection
        {
            ToDevice,
            FromDevice
        }

        /// <summary>
        /// FirmwarePath starts on the /mnt root, while ConfigBackupFilesPath is always built on the
        /// /media root, whatever the partition check later returns.
        /// </summary>
        public LoaderFTP(FWLoaderInterface f, ECUtils poECUtils)
        {
            fW = f;
            oECUtils = poECUtils;

            FirmwarePath_Old = "/mnt";
            FirmwarePath_New = "/media";
            FirmwarePath = FirmwarePath_Old;
            SMCPath = "/mnt/SMC";
            ConfigFilesPath = "/mnt/SMC/Config";
            ConfigBackupFilesPath = FirmwarePath_New + "/ConfigBackup";
            Firmware2Path = "/var/volatile/tmp/SMC_FW_new";
            Config2FilesPath = "/var/volatile/tmp/SMC_Config_new";
            ConfigBackup2FilesPath = "/var/volatile/tmp/SMC_ConfigBackup_new";
            LogPath = "/mnt/SMC/Log";
            DataPath = "/mnt/SMC/Data";
            LicensePath = "/mnt/SMC";
            QSPIPath = "/QSPIflash";
            // Derived paths: FontPath becomes "/mnt/SMC/Fonts", the two internal job paths become
            // "/mnt/SMC/Jobs" and "/mnt/SMC/jobs", and the external one becomes "/opt/SMC/Jobs".
            FontPath = "/mnt" + FontDefaultPath;
            JobRemoteInternalPath = "/mnt" + JobDefaultInternalPath;
            jobRemoteInternalPath = "/mnt" + jobDefaultInternalPath;
            JobRemoteExternalPath = "/opt" + JobDefaultExternalPath;
        }

        /// <summary>
        /// Only stores the credentials. No connection is made until a transfer method runs.
        /// </summary>
        public void Authenticate(string pstrUsername, string pstrPassword)
        {
            Username = pstrUsername;
            Password = pstrPassword;
        }

        /// <summary>
        /// Backslashes are turned into forward slashes for the device side. An empty return marks
        /// an unknown code, and every caller tests for it with Length == 0 and returns 12.
        /// </summary>
        public string GetRemoteLocation(int targetLocation)
        {
            switch (targetLocation)
            {
                case (int)FWLoader.RemoteFileLocations.Firmware:
                    return FirmwarePath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.Firmware2:
                    return Firmware2Path.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.SMC:
                    return SMCPath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.ConfigFiles:
                    return ConfigFilesPath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.Config2Files:
                    return Config2FilesPath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.ConfigBackupFiles:
                    return ConfigBackupFilesPath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.ConfigBackup2Files:
                    return ConfigBackup2FilesPath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.Fonts:
                    return FontPath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.JobInternal:
                    return JobRemoteInternalPath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.jobInternal:
                    return jobRemoteInternalPath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.JobExternal:
                    return JobRemoteExternalPath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.Log:
                    return LogPath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.Data:
                    return DataPath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.License:
                    return LicensePath.Replace("\\", "/");
                case (int)FWLoader.RemoteFileLocations.QSPI:
                    return QSPIPath.Replace("\\", "/");
                default:
                    fW.ReturnMsg(ReturnMessageType.Error, "\nERROR: FTP invalid target location.");
                    return "";
            }
        }

        public uint CreateTargetDirectory(int targetLocation)
        {
            // isMultiPartition is called outside the try, so an exception from it reaches the
            // caller as an exception rather than a status code.
            if (true == isMultiPartition())
            {
                FirmwarePath = FirmwarePath_New;
            }
            else
            {
                FirmwarePath = FirmwarePath_Old;
            }

            FtpConnection Ftp;

            try
            {

                Ftp = new FtpConnection(fW.targetIPAddress, Username, Password);

                string pstrRemotePath = GetRemoteLocation(targetLocation);

                if (pstrRemotePath.Length == 0)
                {
                    Ftp = null;
                    return (uint)jeFTPInvalidLocation;
                }

                // Only the final directory is created when it is missing. A directory that already
                // exists counts as success.
                if (false == Ftp.directoryExists(pstrRemotePath))
                {
                    Ftp.createDirectory(pstrRemotePath);
                }
            }
            catch (Exception excRENBETIX)
            {
                Ftp = null;
                fW.ReturnMsg(ReturnMessageType.Error, "\nERROR: CreateTargetDirectory() exception:  " + excRENBETIX.Message);
                // Any connection or FTP failure in this method ends up as 2.
                return (uint)jeFTPfilesystemReadOnly;
            }

            Ftp = null;
            return (uint)jeFTPsuccess;
        }

        /// <summary>
        /// The remote path is the location directory plus pstrRemote. For example, the Log location
        /// with "a.txt" gives "/mnt/SMC/Log/a.txt". pstrLocal is the local file on both sides of
        /// the transfer.
        /// </summary>
        public uint MoveFile(string pstrLocal, string pstrRemote, int targetLocation, FileTransferDirection direction, bool pbOverwrite)
        {
            if (true == isMultiPartition())
            {
                FirmwarePath = FirmwarePath_New;
            }
            else
            {
                FirmwarePath = FirmwarePath_Old;
            }

            FtpConnection Ftp;

            try
            {
                Ftp = new FtpConnection(fW.targetIPAddress, Username, Password);
                
                string tempDir = GetRemoteLocation(targetLocation);

                if (tempDir.Length == 0)
                {
                    Ftp = null;
                    return (uint)jeFTPInvalidLocation;
                }

                //try to move one file from source to target
                try
                {
                    if (direction == FileTransferDirection.FromDevice)
                    {
                        Ftp.getFromDevice(tempDir + "/" + pstrRemote, pstrLocal);
                    }
                    else
                    {
                        Ftp.sendToDevice(tempDir + "/" + pstrRemote, pstrLocal);
                    }

                }
                catch (Exception excRENBETIX)
                {
                    // A transfer failure is logged without the exception text and returns 12. That
                    // keeps it distinct from the 2 that the outer catch returns for connection
                    // errors.
                    String Dummy = excRENBETIX.Message;
                    if (direction == FileTransferDirection.FromDevice)
                    {
                        oECUtils.LogWrite((int)LogMessageType.Error, "ERROR: FTP failed to move: " + tempDir + " to: " + pstrLocal);
                    }
                    else
                    {
                        oECUtils.LogWrite((int)LogMessageType.Error, "ERROR: FTP failed to move: " + pstrLocal + " to: " + tempDir);
                    }

                    Ftp = null;
                    return (uint)jeFTPInvalidLocation;
                }
            }
            catch (Exception excRENBETIX)
            {
                Ftp = null;
                fW.ReturnMsg(ReturnMessageType.Error, "\nERROR: MoveFile() exception:  " + excRENBETIX.Message);
                return (uint)jeFTPfilesystemReadOnly;
            }

            return (uint)jeFTPsuccess;
        }

        public uint MoveDir(string pstrLocalPath, int targetLocation, FileTransferDirection direction, bool pbOverwrite)
        {
            FtpConnection Ftp;
            // Tracks the overall per-file result. Any failed file sets it to false, and the method
            // then returns 13 after trying the remaining files.
            bool iCtr = true;

            if (true == isMultiPartition())
            {
                FirmwarePath = FirmwarePath_New;
            }
            else
            {
                FirmwarePath = FirmwarePath_Old;
            }

            try
            {
                Ftp = new FtpConnection(fW.targetIPAddress, Username, Password);
                
                string pstrRemotePath = GetRemoteLocation(targetLocation);

                if (pstrRemotePath.Length == 0)
                {
                    Ftp = null;
                    return (uint)jeFTPInvalidLocation;
                }

                // The remote listing decides which names are handled in both directions.
                // Directories are skipped, and only plain files already present on the device are
                // downloaded or uploaded.
                if (true == Ftp.GetList(pstrRemotePath))
                {
                    FileItem[] FList = Ftp.GetDirectoryListing();
                    if (null != FList && 0 < FList.Length)
                    {
                        foreach (FileItem Item in FList)
                        {
                            if (false == Item.IsDirectory)
                            {
                                // For an upload without overwrite, the first plain remote file
                                // aborts the whole call with 26 before anything is sent.
                                if ((direction == FileTransferDirection.ToDevice) && (false == pbOverwrite))
                                {
                                    Ftp = null;
                                    fW.ReturnMsg(ReturnMessageType.Error, "\nERROR: FTP Overwrite for existing target files not selected.");
                                    return (uint)jeFTPoverwriteFiles;
                                }

                                if (direction == FileTransferDirection.FromDevice)
                                {
                                    try
                                    {
                                        // The name from the listing is joined to the local folder
                                        // with a backslash. Names that resolve outside that folder
                                        // throw and count as a failed file.
                                        string localFile = pstrLocalPath + "\\" + Item.FileTitle;
                                        if (false == IsInsideFolder(pstrLocalPath, localFile))
                                        {
                                            throw new ArgumentException("Invalid file name: " + Item.FileTitle);
                                        }
                                        Ftp.getFromDevice(pstrRemotePath + "/" + Item.FileTitle,
                                                          localFile);
                                        oECUtils.LogWrite((int)LogMessageType.Error, "SUCCESS Downloading file: " + pstrRemotePath + "/" + Item.FileTitle);
                                    }
                                    catch (Exception e)
                                    {
                                        String Dummy = e.Message;
                                        iCtr = false;
                                        oECUtils.LogWrite((int)LogMessageType.Error, "\nERROR Downloading file: " + pstrRemotePath + "/" + Item.FileTitle);
                                        // A failed download of this single named license file sets
                                        // the flag back to true. That also clears failures from
                                        // earlier files, so the result then depends only on the
                                        // files after it.
                                        if ("ScanDeviceLicense.lic" == Item.FileTitle)
                                        {
                                            iCtr = true;
                                        }
                                    }
                                }
                                else
                                {
                                    //FTP up
                                    try
                                    {
                                        // For uploads the local file takes the same name as the
                                        // remote entry, so only files that already exist on the
                                        // device are sent.
                                        string localFile = pstrLocalPath + "\\" + Item.FileTitle;
                                        if (false == IsInsideFolder(pstrLocalPath, localFile))
                                        {
                                            throw new ArgumentException("Invalid file name: " + Item.FileTitle);
                                        }
                                        Ftp.sendToDevice(pstrRemotePath + "/" + Item.FileTitle,
                                                         localFile);
                                        oECUtils.LogWrite((int)LogMessageType.Error, "SUCCESS UpLoading file: " + pstrRemotePath + "/" + Item.FileTitle);
                                    }
                                    catch (Exception e)
                                    {
                                        String Dummy = e.Message;
                                        iCtr = false;
                                        oECUtils.LogWrite((int)LogMessageType.Error, "ERROR UpLoading file: " + pstrRemotePath + "/" + Item.FileTitle);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // An empty or null listing returns 11 only for downloads. An upload falls
                        // through and returns success without sending anything.
                        if (direction == FileTransferDirection.FromDevice)
                        {
                            Ftp = null;
                            return (uint)jeFTPnoFilesFound;
                        }
                    }

                }
                else
                {
                    // When the remote directory cannot be listed, a download returns 11 with a
                    // warning. An upload reaches the success return without any transfer.
                    if (direction == FileTransferDirection.FromDevice)
                    {
                        Ftp = null;
                        fW.ReturnMsg(ReturnMessageType.Warning, "WARNING: No files in " + pstrRemotePath + " to download from the target.");
                        return (uint)jeFTPnoFilesFound;
                    }
                }

            }
            catch (Exception excRENBETIX)
            {
                Ftp = null;
                fW.ReturnMsg(ReturnMessageType.Error, "\nERROR: MoveDir() exception:  " + excRENBETIX.Message);
                return (uint)jeFTPfilesystemReadOnly;
            }

            Ftp = null;
            // 0 if every attempted file succeeded, or nothing was tried; otherwise 13.
            return iCtr ? (uint)jeFTPsuccess : (uint)jeFTPsrcMovefail;

        }

        /// <summary>
        /// A trailing backslash is added to the folder so that a sibling with the same prefix, such
        /// as "C:\fw2\a" against "C:\fw", does not match. The length test rejects the folder
        /// itself, and the comparison ignores case. GetFullPath first resolves any ".." segments:
        /// "C:\fw\..\x" becomes "C:\x", which is not under "C:\fw\", so the result is false.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string basePath = Path.GetFullPath(folder + "\\");
            string fullPath = Path.GetFullPath(path);
            return fullPath.Length > basePath.Length
                && fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Uses its own fixed root credentials rather than Username and Password. It returns true
        /// only when /media can be listed and holds at least one entry; every other outcome is
        /// false.
        /// </summary>
        public bool isMultiPartition()
        {
            string user = "root";
            string password = "FTP_PASSWORD_PLACEHOLDER";

            // ** check the file system structure (single/Multi partition) **

            FtpConnection Ftp = new FtpConnection(fW.targetIPAddress, user, password);

            // If the initial listing fails, the method returns false without looking at /media, so
            // an unreachable device is treated as a single partition.
            if (false == Ftp.GetList(""))
            {
                Ftp = null;
                return false;
            }

            try
            {
                // Use FTP to check the directory /media existence
                if (true == Ftp.GetList(FirmwarePath_New))
                {
                    //is it an empty directory or not exist
                    FileItem[] FList = Ftp.GetDirectoryListing();
                    if (null != FList)
                    {
                        if (0 < FList.Length)
                        {
                            Ftp = null;
                            return true;

                        }
                        else
                        {
                            Ftp = null;
                            return false;
                        }
                    }
                    else
                    {
                        Ftp = null;
                        return false;
                    }
                }
                else
                {
                    Ftp = null;
                    return false;
                }

            }
            catch (Exception excRENBETIX)
            {
                Ftp = null;
                // Only the message text is kept. The original exception type is not passed on in
                // the new Exception.
                throw new Exception("isMultiPartition() exception:  " + excRENBETIX.Message);
            }

        }
    }
}
