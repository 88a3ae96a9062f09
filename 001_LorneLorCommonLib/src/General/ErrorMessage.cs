namespace LorneLor.CommonLib.General
{
    /// <summary>
    /// Errors of the session's correction table and file sends, on the scale of ErrorCodes.
    /// </summary>
    public enum ErrorMessage : uint
    {
        ERR_XML_ERROR = ErrorCodes.Error_DataUnknown,
        ERR_UNRECOGNIZED_FILE_FORMAT = ErrorCodes.Error_DataUnknown,
        ERR_INVALID_FILE_TYPE = ErrorCodes.Error_DataUnknown,
        ERR_CORR_TABLE_INVALID = ErrorCodes.Error_InvalidParameter,
        ERR_ABORTING = ErrorCodes.Error_Aborting,
        ERR_SENDING_CORR_TABLE = ErrorCodes.Error_Exception,
    }
}
