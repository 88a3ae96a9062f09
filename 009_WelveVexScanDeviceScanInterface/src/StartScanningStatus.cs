namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// Defines messages to describe the status of a start scanning call.
    /// </summary>
    public class StartScanningStatus
    {
        /// <summary>
        /// Gets the start status.
        /// </summary>
        public StartScanningCallStatus StartScanningCallStatus {
            // This is the only way callers can read the status, since instances are created solely
            // through the static members below.
            get { return markingStatus; }
        }

        /// <summary>
        /// The description of the status.
        /// </summary>
        private StartScanningCallStatus markingStatus;

        /// <summary>
        /// Gets a message related to the status.
        /// </summary>
        public string Message
        {
            get { return message; }
        }

        /// <summary>
        /// The message.
        /// </summary>
        private string message;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartScanningStatus" /> class.
        /// </summary>
        private StartScanningStatus() {}

        /// <summary>
        /// Gets the success.
        /// </summary>
        /// <returns>A Start Scanning status object for success.</returns>
        public static StartScanningStatus Success
        {
            get 
            {
                // A new instance is returned on every read, so two Success values are never the
                // same reference and should be compared by StartScanningCallStatus. Message is
                // null for success.
                return new StartScanningStatus { markingStatus = StartScanningCallStatus.Success};
            }
        }

        /// <summary>
        /// Creates a device communication failure.
        /// </summary>
        /// <param name="message">A message for the device communication failure.</param>
        /// <returns>A Start Scanning status object for a device communication failure.</returns>
        public static StartScanningStatus DeviceCommunicationFailure(string message) 
        { 
            // The message is stored as given, with no check, so it may be null or empty.
            return new StartScanningStatus 
            {
                markingStatus = StartScanningCallStatus.DeviceCommunicationFailure,
                message = message
            };
        }

        /// <summary>
        /// Creates a device failure.
        /// </summary>
        /// <param name="message">A message for a Device failure.</param>
        /// <returns>A Start Scanning status object for a Device failure.</returns>
        public static StartScanningStatus DeviceFailure(string message)
        { 
            return new StartScanningStatus 
            {
                markingStatus = StartScanningCallStatus.DeviceFailure,
                message = message
            }; 
        }
    }
}
