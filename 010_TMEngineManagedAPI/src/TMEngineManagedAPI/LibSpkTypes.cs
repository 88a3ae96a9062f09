using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Protocol;

namespace TMEngineManagedAPI
{
    /// <summary>
    /// L2 message types. They are the LII message types under the engine's names: a read type is
    /// followed by its write type (RD_IO 3 is READ_DSP; the trigger write uses type 11, WRITE_BRIDGE,
    /// after the PRO_LX_DATA read, READ_BRIDGE 10).
    /// </summary>
    public class MessageTypes
    {
        public const uint SPK_MSG_RD_IO = (uint)LIIMessageType.L2MSG_READ_DSP;
        public const uint SPK_MSG_RD_FLASH = (uint)LIIMessageType.L2MSG_READ_FLASH;
        public const uint SPK_MSG_REQ_SYSTEM_CONFIG = (uint)LIIMessageType.L2MSG_READ_FUNCTION;
        public const uint SPK_MSG_WR_SYSTEM_CONFIG = (uint)LIIMessageType.L2MSG_WRITE_FUNCTION;
        public const uint SPK_MSG_PRO_LX_DATA = (uint)LIIMessageType.L2MSG_READ_BRIDGE;
        public const uint SPK_MSG_DSP_RESTART = (uint)LIIMessageType.L2MSG_RESTART_DSP;
    }

    /// <summary>
    /// L2 function ids, the LII function ids under the engine's names (TUNE_CNTRL is 3, L2MSG_TUNE).
    /// </summary>
    public class LibSpkRequestTypes
    {
        public const uint TML_SPK_LIB_SYSTEM_CFG_TUNE_CNTRL = (uint)LIIMessageFunctionId.L2MSG_TUNE;
        public const uint TML_SPK_LIB_SYSTEM_CFG_SYSTEM = (uint)LIIMessageFunctionId.L2MSG_SYSTEM;
        public const uint TML_SPK_LIB_SYSTEM_CFG_DRIVER = (uint)LIIMessageFunctionId.L2MSG_DRIVER;
        public const uint TML_SPK_LIB_SYSTEM_CFG_SERVO_STATUS = (uint)LIIMessageFunctionId.L2MSG_STATUS;
        public const uint TML_SPK_LIB_SYSTEM_CFG_CMD_CHANNEL = (uint)LIIMessageFunctionId.L2MSG_CMD_CHAN;
        public const uint TML_SPK_LIB_SYSTEM_CFG_ERRORS = (uint)LIIMessageFunctionId.L2MSG_DSP_ERROR;
        public const uint TML_SPK_LIB_SYS_CFG_CNTRL_SERVO_PARAMS = (uint)LIIMessageFunctionId.L2MSG_SERVO_PARAMS;
        public const uint TML_SPK_LIB_INFO_VERSIONS = (uint)LIIMessageFunctionId.L2MSG_VERSION;
        public const uint TML_SPK_LIB_INFO_SYNCDOMAIN_NAME = (uint)LIIMessageFunctionId.L2MSG_NAME;
        public const uint TML_SPK_LIB_PRO_LX_GET_AVAIL_DEVICES = (uint)LIIMessageFunctionId.L2MSG_GET_AVAILABLE_DEVICES;
        public const uint TML_SPK_LIB_PRO_LX_GET_TRIGGER_CONFIG = (uint)LIIMessageFunctionId.L2MSG_BRIDGE_PROBE_TRIGGER;
        public const uint TML_SPK_LIB_PRO_LX_BRIDGE_STATUS = (uint)LIIMessageFunctionId.L2MSG_DATA_CONFIG;
        public const uint TML_SPK_LIB_PRO_LX_GET_MOF_STATUS = (uint)LIIMessageFunctionId.L2MSG_MOF_STATUS;
        public const uint TML_SPK_LIB_PRO_LX_GET_LASER_CONTROL = (uint)LIIMessageFunctionId.L2MSG_LASER_CONTROL;
    }

    /// <summary>
    /// Sub function of the bridge status request: the servo or the laser data channel.
    /// </summary>
    public class ServoOrLaserControlStatus
    {
        public const uint SC_SERVO_STATUS = 0;
        public const uint SC_LASER_STATUS = 1;
    }

    /// <summary>
    /// Results of an engine call, on the scale of the session error codes.
    /// </summary>
    public class LSIErrors
    {
        public const uint SYNCDOMAIN_SUCCESSFUL = ErrorCodes.Success;
        public const uint SYNCDOMAIN_CONNECTION_ERROR = ErrorCodes.Error_NotConnected;
        public const uint SYNCDOMAIN_UNEXPECTED = ErrorCodes.Error_ResponseDataLength;
        public const uint SYNCDOMAIN_DATA_RETURNED_ERROR = ErrorCodes.Error_DataLengthNotMatchStruct;
    }

    /// <summary>
    /// The six 4-byte header words of an L2 response, in order.
    /// </summary>
    public enum LIIFields
    {
        ltype,
        reserved1,
        reserved2,
        gsbLocation,
        func,
        dataSz
    }
}
