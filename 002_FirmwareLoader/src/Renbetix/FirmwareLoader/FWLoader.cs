namespace Renbetix.FirmwareLoader
{
    public class FWLoader
    {
        /// <summary>
        /// Remote folders of the loader (see LoaderFTP.GetRemoteLocation), in the order and with
        /// the values of RemoteLocation.
        /// </summary>
        public enum RemoteFileLocations
        {
            Drive = 0,
            JobInternal,
            jobInternal,
            JobExternal,
            Fonts,
            ConfigFiles,
            ConfigBackupFiles,
            SMC,
            Firmware,
            Log,
            Data,
            Firmware2,
            ConfigBackup2Files,
            Config2Files,
            License,
            QSPI,
        }
    }

    /// <summary>
    /// Levels for ECUtils.LogWrite; 0 is always written to the log file.
    /// </summary>
    public enum LogMessageType
    {
        Error = 0,
    }
}
