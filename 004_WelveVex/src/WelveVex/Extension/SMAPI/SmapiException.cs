using System;
using System.ComponentModel;
using System.Reflection;

namespace WelveVex.Extension.SMAPI
{
    public enum ErrorCodes
    {
        LicensingError
    }

    public enum Error
    {
        [Description("The licence is invalid.")]
        InvalidLicense
    }

    /// <summary>
    /// The error an SMAPI call fails with; ErrorCode says which.
    /// </summary>
    [Serializable]
    public class SmapiException : Exception
    {
        private SmapiException(ErrorCodes errorCode, Exception innerException)
            : base(errorCode.ToString(), innerException)
        {
            ErrorCode = errorCode;
        }

        public ErrorCodes ErrorCode { get; }

        public static SmapiException Create(ErrorCodes errorCode)
        {
            return new SmapiException(errorCode, null);
        }

        public static SmapiException Create(ErrorCodes errorCode, Exception innerException)
        {
            return new SmapiException(errorCode, innerException);
        }
    }

    internal static class ErrorExtensions
    {
        /// <summary>
        /// The member's Description attribute, else its name.
        /// </summary>
        internal static string GetDescription(this Error error)
        {
            FieldInfo field = typeof(Error).GetField(error.ToString());
            DescriptionAttribute attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? error.ToString() : attribute.Description;
        }
    }
}
