using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using A;

namespace WelveVex.Extension.SMAPI.License
{
    /// <summary>
    /// Custom exception type used for all CSAPI-specific (SMAPI) exceptions.
    /// </summary>
    [Serializable]
    public class LicenseException : Exception
    {
        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseException"/> class.
        /// </summary>
        public LicenseException()
            : base(LicenseManager.LastLicenseCheckStatusMessage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseException"/> class with the specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public LicenseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseException"/> class with the specified error message and a 
        /// reference to the inner exception that is the cause of this exception.        
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public LicenseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that specifies the contextual information about the source or destination.</param>
        protected LicenseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the ActiveLicenseMode of the current license as a string.
        /// </summary>
        public static string ActiveLicenseMode => DXG.A().ToString();

        /// <summary>
        /// Gets the Status of the current license.
        /// </summary>
        public static LicenseStatus LicenseStatus => LicenseManager.LastLicenseCheckStatus;

        /// <summary>
        /// Gets the Status of the current license as a string.
        /// </summary>
        public static string LicenseStatusMessage => LicenseManager.LastLicenseCheckStatusMessage;

        #endregion

        #region method(s)

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="SerializationInfo"/> that provides additional information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext">StreamingContext</see> that specifies the contextual information about the source or destination.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // All serialization of this exception goes through FXG.A; base.GetObjectData is not
            // called directly here. Since StackTrace is always empty, a deserialized instance also
            // reports no call stack. The static properties above read the current license state on
            // each access, not the state when the exception was thrown.
            FXG.A(this, info, context);
        }

        #endregion

        #region overriden method(s)

        /// <summary>
        /// Gets a string representation of the frames on the call stack at the time the current exception was thrown.
        /// </summary>
        /// <remarks>
        /// Removed any call stack information.
        /// </remarks>
        public override string StackTrace => "";

        #endregion
    }
}
