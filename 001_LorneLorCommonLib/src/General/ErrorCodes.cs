#region NameSpaces

using System;

#endregion

namespace LorneLor.CommonLib.General
{
    /// <summary>
    /// Numeric error codes shared with the server. Values are sparse (6, 7, 0x14, 0x1B, 0x23, 0x24,
    /// 0x28 are not defined), so callers must not assume codes are contiguous or iterate over a
    /// range.
    /// </summary>
    public class ErrorCodes
    {
        /// <summary>
        /// Zero is the only success value; every other code is a failure or a non-final state.
        /// </summary>
        public const uint Success = 0x0;   // Successful completion
        public const uint Error_AccessDenied = 0x1;  // TCP/IP networking access was denied
        public const uint Error_CommunicationLink = 0x2; // Could not establish a connection.
        public const uint Error_NotConnected = 0x3;   // Client is not connected to server

        public const uint Error_IllegalClientId = 0x4;   // Illegal client identifier

        public const uint Error_InvalidPersistState = 0x5;   // Invalid Persist State

        public const uint Error_ServerNameNotFound = 0x8;   // Requested server name is not valid

        public const uint Error_InvalidParameter = 0x9;   // Bad parameter check

        public const uint Error_Network = 0xA;   // Could not create a TCP/IP connection

        public const uint Error_DataNotFound = 0xB;   // Requested data not found in SMC device

        public const uint Error_PathNotFound = 0xC;   // Location of data not found in SMC device

        public const uint Error_Access = 0xD;   // Access to server file system was denied

        /// <summary>
        /// This single code covers two unrelated causes, so a caller cannot tell client file access
        /// from local pendant control by the value alone.
        /// </summary>
        public const uint Error_LocalAccess = 0xE;   // Access to the client file system was denied
        //                                or Server is under control of a local pendant

        public const uint Error_DataUnknown = 0xF;   // XML data type is unknown or error in data format

        public const uint Error_EventHandling = 0x10;   // Internal event processing error

        public const uint Error_NotAvailable = 0x11;  // Server is not currently available

        public const uint Error_CancelByUser = 0x12;  // Cancelled by user

        public const uint Error_Aborting = 0x13;  // Server is currently aborting

        public const uint Error_LicenseUnavailable = 0x15;  //  License Unavailable

        public const uint Error_LicenseAccessDenied = 0x16;  //  License Access Denied

        public const uint Error_Exception = 0x17;  //  Exception

        public const uint Error_Timeout = 0x18;  //  Requested action timed out

        public const uint Error_NoData = 0x19;  //  The requested fixed data was empty

        public const uint Error_DataExists = 0x1A;  //  destination file already exists and over-write
        //                                                                             not specified

        public const uint Error_RemoteAccess = 0x1c;  //  Server is already connected to another client

        public const uint Error_StateError = 0x1d;  //  Server is in an error state and unavailable

        public const uint Error_NotFound = 0x1e;   //  Connection Not Found

        public const uint Error_Buffer_Full = 0x1f;   //  Streaming data transmit buffer is full

        public const uint Error_RemoteAPIUnavailable = 0x20;   //  SMC local API is not present

        public const uint Error_RemoteAPITimeout = 0x21;   //  SMC local API timeout

        public const uint Error_SocketException = 0x22;   //  SMC local Socket/IO exception

        // The following errors are also SMCReturnCode errors:
        public const uint Error_CommandSyntax = 0x25;   // Command is not properly structured

        public const uint Error_XMLJobSyntax = 0x26;   // XML job syntax error

        public const uint Error_Busy = 0x27;   // Busy

        public const uint Error_SMCGetNoLIIMessage = 0x29;   // SMCGet parameter failed because of no LII message with requested code

        public const uint Error_ResponseDataLength = 0x2a;   // Data length is greater than buffer size

        public const uint Error_DataLengthNotMatchStruct = 0x2b;   // Data length not match struct size

        /// <summary>
        /// 0x63 lies well outside the other codes and marks a connection still being set up, not a
        /// final failure.
        /// </summary>
        public const uint Error_LoginInProgress = 0x63;   // in the process of establishing connection

        /// <summary>
        /// Instance properties mirror the constants one for one so the codes can be read through an
        /// object where constants are not reachable. Keep each getter in step with its constant
        /// when adding or changing a code.
        /// </summary>
        public uint success
        {
            get { return Success; }
        }

        public uint AccessDenied
        {
            get { return Error_AccessDenied; }
        }

        public uint CommunicationLink
        {
            get { return Error_CommunicationLink; }
        }

        public uint NotConnected
        {
            get { return Error_NotConnected; }
        }

        public uint IllegalClientId
        {
            get { return Error_IllegalClientId; }
        }

        public uint InvalidPersistState
        {
            get { return Error_InvalidPersistState; }
        }

        public uint ServerNameNotFound
        {
            get { return Error_ServerNameNotFound; }
        }

        /// <summary>
        /// Same value as Error_InvalidParameter (0x9).
        /// </summary>
        public uint InvalidParameter
        {
            get
            {
                return Error_InvalidParameter;
            }
        }

        public uint Network
        {
            get { return Error_Network; }
        }

        public uint DataNotFound
        {
            get { return Error_DataNotFound; }
        }

        public uint PathNotFound
        {
            get { return Error_PathNotFound; }
        }

        public uint Access
        {
            get { return Error_Access; }
        }

        public uint LocalAccess
        {
            get { return Error_LocalAccess; }
        }

        public uint DataUnknown
        {
            get { return Error_DataUnknown; }
        }

        public uint EventHandling
        {
            get { return Error_EventHandling; }
        }

        public uint NotAvailable
        {
            get { return Error_NotAvailable; }
        }

        public uint CancelByUser
        {
            get { return Error_CancelByUser; }
        }

        public uint Aborting
        {
            get { return Error_Aborting; }
        }

        public uint LicenseUnavailable
        {
            get { return Error_LicenseUnavailable; }
        }

        public uint LicenseAccessDenied
        {
            get { return Error_LicenseAccessDenied; }
        }

        /// <summary>
        /// This property shadows the System.Exception type name inside the class, so code here must
        /// qualify System.Exception to mean the type.
        /// </summary>
        public uint Exception
        {
            get { return Error_Exception; }
        }

        public uint Timeout
        {
            get { return Error_Timeout; }
        }

        public uint NoData
        {
            get { return Error_NoData; }
        }

        public uint DataExists
        {
            get { return Error_DataExists; }
        }

        public uint RemoteAccess
        {
            get { return Error_RemoteAccess; }
        }

        public uint StateError
        {
            get { return Error_StateError; }
        }

        public uint NotFound
        {
            get { return Error_NotFound; }
        }

        public uint Buffer_Full
        {
            get { return Error_Buffer_Full; }
        }

        public uint RemoteAPIUnavailable
        {
            get { return Error_RemoteAPIUnavailable; }
        }

        public uint RemoteAPITimeout
        {
            get { return Error_RemoteAPITimeout; }
        }

        /// <summary>
        /// Returns 0x22, a code value, not an exception type.
        /// </summary>
        public uint SocketException
        {
            get { return Error_SocketException; }
        }

        public uint CommandSyntax
        {
            get { return Error_CommandSyntax; }
        }

        public uint XMLJobSyntax
        {
            get { return Error_XMLJobSyntax; }
        }

        public uint Busy
        {
            get { return Error_Busy; }
        }

        public uint SMCGetNoLIIMessage
        {
            get { return Error_SMCGetNoLIIMessage; }
        }

        public uint ResponseDataLength
        {
            get { return Error_ResponseDataLength; }
        }

        public uint DataLengthNotMatchStruct
        {
            get { return Error_DataLengthNotMatchStruct; }
        }

        /// <summary>
        /// Keep the list of properties complete: a code without a property cannot be read through
        /// an instance.
        /// </summary>
        public uint LoginInProgress
        {
            get { return Error_LoginInProgress; }
        }
    }
}
