using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Exception is thrown when upload of Correction file failed.
    /// </summary>
    [Serializable()]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CorrectionFileUploadFailedException : Exception
    {
        private void SetHResult()
        {
            // This fixed HRESULT is the code COM clients see for this failure, so it must stay the
            // same across releases.
            HResult = -268500994;
        }

        /// <summary>
        /// Initializes a new instance of the CorrectionFileUploadFailedException class.
        /// </summary>
        public CorrectionFileUploadFailedException()
        {
            SetHResult();
        }

        /// <summary>
        /// Initializes a new instance of the CorrectionFileUploadFailedException class.
        /// </summary>
        /// <param name="message"> The error message. </param>
        public CorrectionFileUploadFailedException(string message)
            : base(message)
        {
            SetHResult();
        }

        /// <summary>
        /// Initializes a new instance of the CorrectionFileUploadFailedException class.
        /// </summary>
        /// <param name="message"> The error message. </param>
        /// <param name="innerException"> The exception that is the cause of the current exception.</param>
        public CorrectionFileUploadFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
            SetHResult();
        }

        /// <summary>
        /// Initializes a new instance of the CorrectionFileUploadFailedException class.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        protected CorrectionFileUploadFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The HRESULT is set again after deserialization, so it keeps this class's fixed code.
            SetHResult();
        }

        /// <summary>
        /// When overridden in a derived class, sets the SerializationInfo with information 
        /// about the exception.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This class adds no fields of its own, so the base data is all that needs
            // serializing.
            base.GetObjectData(info, context);
        }
    }
}
