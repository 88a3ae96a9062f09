namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// Defines messages to describe the status of a load scan document call.
    /// </summary>
    public class StoredScanDocumentOperationStatus
    {
        /// <summary>
        /// Gets a message describing the result of the operation.
        /// </summary>
        public string FailMessage
        {
            get { return failMessage; }
        }

        /// <summary>
        /// Message describing the result of the operation.
        /// </summary>
        private string failMessage;

        /// <summary>
        /// Gets a value indicating whether the operation was successful.
        /// </summary>
        public bool Success
        {
            get { return success; }
        }

        /// <summary>
        /// Whether the operation was successful.
        /// </summary>
        private bool success;

        /// <summary>
        /// Initializes a new instance of the <see cref="StoredScanDocumentOperationStatus" /> class.
        /// </summary>
        /// <param name="success">If true the operation was successfull.</param>
        /// <param name="failMessage">Message describing the result of the operation.</param>
        public StoredScanDocumentOperationStatus(bool success, string failMessage) 
        {
           // The message is kept even when success is true; callers decide whether to show it
           // based on Success.
           this.failMessage = failMessage;
           this.success = success;
        }
    }
}
