/*
 * Turns numeric codes into readable text for display or logs. GetErrorCodeDescription maps the
 * values defined as constants in ErrorCodes to fixed messages, and GetJobStatusDescription maps a
 * value through the JobOpStatus enum. Each has a string overload that parses decimal text and then
 * calls the numeric form. Values with no case fall through to a default that echoes the number.
 */
#region NameSpaces

using System;

#endregion

namespace LorneLor.CommonLib.General
{
    /// <summary>
    /// Holds only static lookup methods and keeps no state.
    /// </summary>
    public class GlobalCodes
    {
        /// <summary>
        /// Maps an error code to a message ending in a newline. The cases follow the decimal values
        /// of the ErrorCodes constants, for example 0xA is case 10, but not all of them: 0x20 to
        /// 0x22, 0x25, 0x26, 0x29, 0x2A and 0x63 have no case and reach the default.
        /// </summary>
        public static string GetErrorCodeDescription(uint value)
        {
            switch (value)
            {
                // 0 is the one result here that does not begin with "ERROR".
                case 0:
                    return "Success.\n";

                case 1:
                    return "ERROR: - TCP/IP networking access was denied.\n";

                case 2:
                    return "ERROR: - Could not establish a connection.\n";

                case 3:
                    return "ERROR: - Client is not connected to the server.\n";

                case 4:
                    return "ERROR: - Illegal client identifier.\n";

                case 5:
                    return "ERROR: - Invalid Persist State.\n";

                // 6 and 7 have no case and go to the default.
                case 8:
                    return "ERROR: - Requested server name is not valid.\n";

                case 9:
                    return "ERROR: - Bad parameter to a method call.\n";

                case 10:
                    return "ERROR: - Could not create a TCP/IP connecton.\n";

                case 11:
                    return "ERROR: - Requested data not found in SMC device.\n";

                case 12:
                    return "ERROR: - Location of data not found in SMC device.\n";

                case 13:
                    return "ERROR: - Access to server file system was denied.\n";

                case 14:
                    return
                        "ERROR: - Access to the client file system was denied or Server is under control of a local pendant.\n";

                case 15:
                    return "ERROR: - XML data type is unknown or error in data format.\n";

                case 16:
                    return "ERROR: - Internal event processing error.\n";

                case 17:
                    return "ERROR: -  Server is not currently available.\n";

                case 18:
                    return "ERROR: - Cancelled by user.\n";

                case 19:
                    return "ERROR: -  Server is currently aborting.\n";

                case 21:
                    return "ERROR: -  License Unavailable.\n";

                case 22:
                    return "ERROR: -  License Access Denied.\n";

                case 23:
                    return "ERROR: -  Exception. Internal Client error.\n";

                case 24:
                    return "ERROR: -  Requested action timed out.\n";

                case 25:
                    return "ERROR: -  The requested fixed data was empty.\n";

                case 26:
                    return "ERROR: -  Destination file already exists and over-write not specified.\n";

                // 27 has no case, so 0x1A is followed directly by 0x1C.
                case 28:
                    return "ERROR: -  Server is already connected to another client.\n";

                case 29:
                    return "ERROR: -  Server is in an error state and unavailable.\n";

                case 30:
                    return "ERROR: -  Connection Not Found.\n";

                case 31:
                    return "ERROR: -  Streaming data transmit buffer is full.\n";

                case 39:
                    return "ERROR: -  Busy.\n";

                case 43:
                    return "ERROR: -  Data length not matching struct size.\n";

                // Any value without a case, e.g. 37 for Error_CommandSyntax, returns "ERROR: 37"
                // with no trailing newline, unlike the named cases.
                default:
                    return "ERROR: " + value;
            }
        }

        /// <summary>
        /// Parses strCode as a decimal uint with Convert.ToUInt32, so "10" gives the TCP/IP
        /// connection message. Hex text such as "0xA" throws FormatException, a negative or
        /// too-large number throws OverflowException, and a null string converts to 0 and yields
        /// the Success text.
        /// </summary>
        public static string GetErrorCodeDescription(string strCode)
        {
            return GetErrorCodeDescription(Convert.ToUInt32(strCode));
        }

        /// <summary>
        /// Casts the raw value to JobOpStatus without checking that it is a defined member; any
        /// value with no case lands in the default and is echoed as "Error code: " plus the number.
        /// Unlike the error-code messages, these carry no trailing newline.
        /// </summary>
        public static string GetJobStatusDescription(uint value)
        {
            switch ((JobOpStatus) value)
            {
                case JobOpStatus.Idle:
                    return "ERROR JobEngine Idle.";
                case JobOpStatus.Busy:
                    return "ERROR JobEngine Busy.";
                case JobOpStatus.NoJob:
                    return "ERROR No Job loaded.";
                // InControl and NotInControl are the only results here that do not start with
                // "ERROR".
                case JobOpStatus.InControl:
                    return "This Remote host is Connected and in Control of SMC.";
                case JobOpStatus.NotInControl:
                    return "This Remote host is Connected but NOT in Control of SMC.";
                case JobOpStatus.BadCommand:
                    return "ERROR BadCommand.";
                case JobOpStatus.BadArg:
                    return "ERROR BadArg.";
                case JobOpStatus.ArgOutOfRange:
                    return "ERROR ArgOutOfRange.";
                case JobOpStatus.Suspended:
                    return "ERROR - Suspended.";
                case JobOpStatus.AbortDetected:
                    return "ERROR AbortDetected.";
                case JobOpStatus.ArgCountNotMatched:
                    return "ERROR ArgCountNotMatched.";
                case JobOpStatus.NoFilesFound:
                    return "ERROR NoFilesFound.";
                case JobOpStatus.NoDrive:
                    return "ERROR No Drive is present.";
                case JobOpStatus.JobException:
                    return "ERROR JobException.";
                case JobOpStatus.NotInHostControl:
                    return "ERROR NotInHostControl.";
                case JobOpStatus.ErrorJobBusy:
                    return "ERROR ErrorJobBusy. Wait for completion or Abort job";
                case JobOpStatus.ErrorSoftware:
                    return "ERROR internal software error. contact RENBETIX.";
                case JobOpStatus.LoadFail:
                    return "ERROR LoadFail.";
                case JobOpStatus.NoObjects:
                    return "ERROR NoObjects.";
                case JobOpStatus.JobFileFormat:
                    return "ERROR JobFileFormat.";
                case JobOpStatus.FileNotFound:
                    return "ERROR FileNotFound.";
                case JobOpStatus.Abort:
                    return "ERROR Abort.";
                case JobOpStatus.CannotOpenPort:
                    return "ERROR CannotOpenPort.";
                case JobOpStatus.PortNotOpen:
                    return "ERROR PortNotOpen.";
                case JobOpStatus.PortTimeout:
                    return "ERROR PortTimeout.";
                case JobOpStatus.WrongPortNumber:
                    return "ERROR WrongPortNumber.";
                case JobOpStatus.PortWriteFailed:
                    return "ERROR PortWriteFailed.";
                default:
                    return "Error code: " + value;
            }
        }

        /// <summary>
        /// Same parsing rules as the string overload of GetErrorCodeDescription: decimal text only,
        /// null becomes 0, and bad text throws before any lookup is made.
        /// </summary>
        public static string GetJobStatusDescription(string strCode)
        {
            return GetJobStatusDescription(Convert.ToUInt32(strCode));
        }
    }
}
