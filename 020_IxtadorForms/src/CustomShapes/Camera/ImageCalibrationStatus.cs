namespace Ixtador.Forms.CustomShapes.Camera
{
    /// <summary>
    /// Status of image calibration
    /// </summary>
    public class ImageCalibrationStatus
    {
        /// <summary>
        /// Starts false, so a new status reads as a failure until something sets Success
        /// explicitly.
        /// </summary>
        private bool success = false;
        /// <summary>
        /// Left null until assigned; readers should not assume a message is always present.
        /// </summary>
        private string statusDescriptionMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageCalibrationStatus" /> class.
        /// </summary>
        public ImageCalibrationStatus()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ImageCalibrationStatus" /> is success.
        /// </summary>
        /// <value>
        ///   <c>true</c> if success; otherwise, <c>false</c>.
        /// </value>
        public bool Success
        {
            get
            {
                return success;
            }
            set
            {
                success = value;
            }
        }

        /// <summary>
        /// Gets or sets the status description message.
        /// </summary>
        /// <value>
        /// The status description message.
        /// </value>
        public string StatusDescriptionMessage
        {
            get
            {
                return statusDescriptionMessage;
            }
            set
            {
                statusDescriptionMessage = value;
            }
        }
    

        /// <summary>
        /// Sets whether the calibration step succeeded.
        /// </summary>
        public void Assign(bool isSuccessful)
        {
            success = isSuccessful;
        }

        public bool IsSuccessful()
        {
            return success;
        }

        /// <summary>
        /// Adds a line to the status description.
        /// </summary>
        public void Append(string message)
        {
            statusDescriptionMessage = string.IsNullOrEmpty(statusDescriptionMessage) ? message : statusDescriptionMessage + System.Environment.NewLine + message;
        }

        public string GetMessage()
        {
            return statusDescriptionMessage;
        }
    }
}
