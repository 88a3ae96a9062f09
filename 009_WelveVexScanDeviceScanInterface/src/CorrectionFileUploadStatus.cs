using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// This class holds information about a correction file uploaded.
    /// </summary>
    public class CorrectionFileUploadStatus
    {
        /// <summary>
        /// Set only by the Success and Failure factories, since the constructor is private and the
        /// fields have no setters.
        /// </summary>
        private CorrectionFileUploadCallStatus correctionFileUploadCallStatus;

        private string message;

        /// <summary>
        /// Gets SUCCESS if the correction file was uploaded successfully.
        /// </summary>
        /// <value>The status.</value>
        public CorrectionFileUploadCallStatus Status
        {
            get { return correctionFileUploadCallStatus; }
        }

        /// <summary>
        /// Gets the message, if the upload check was not successful.
        /// </summary>
        public string Message
        {
            get { return message; }
        }

        /// <summary>
        /// Private so that every instance comes from Success or Failure and carries a matching
        /// status.
        /// </summary>
        private CorrectionFileUploadStatus()
        {
        }

        /// <summary>
        /// If the upload was successful, use this.
        /// </summary>
        public static CorrectionFileUploadStatus Success
        {
            // A new instance is returned on each read, so two results are never the same object;
            // Message stays null.
            get { return new CorrectionFileUploadStatus() { correctionFileUploadCallStatus = CorrectionFileUploadCallStatus.Success }; }
        }

        /// <summary>
        /// If the upload failed, use this.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        public static CorrectionFileUploadStatus Failure(string message)
        {
            // The message is stored as given, including null or empty.
            return new CorrectionFileUploadStatus() { correctionFileUploadCallStatus = CorrectionFileUploadCallStatus.Failure, message = message };
        }
    }
}
