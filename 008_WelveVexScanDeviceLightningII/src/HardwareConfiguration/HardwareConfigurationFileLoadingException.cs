namespace WelveVex.ScanDevice.LightningII.HardwareConfiguration
{
    using System;
    using System.Runtime.Serialization;

    // Used when a configuration file could not be loaded
    [Serializable]
    public sealed class HardwareConfigurationFileLoadingException : Exception
    {
        public HardwareConfigurationFileLoadingException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as InnerException so its type and stack trace stay
        /// available.
        /// </summary>
        public HardwareConfigurationFileLoadingException(string message, Exception inner) : base(message, inner)
        {
        }

        // Without this constructor, deserialization will fail
        private HardwareConfigurationFileLoadingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// With no message given, Message falls back to the framework's default text.
        /// </summary>
        public HardwareConfigurationFileLoadingException()
        {
        }

    }
}
