using System;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;
using System.Globalization;


namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Represents the exception on which the device status doesnot enable.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class DeviceStatusCategoryNotEnabledException : InvalidOperationException
    {
        private DeviceStatusCategories enabledCategory;
        private DeviceStatusCategories queriedCategory;

        private void SetHResult()
        {
            // The fixed HRESULT that COM clients see for this exception. It is set in every
            // constructor.
            this.HResult = -268501001;
        }
        

        /// <summary>
        /// Gets the device statuses enabled on this device.
        /// </summary>
        public DeviceStatusCategories EnabledCategories { get { return this.enabledCategory; } }

        /// <summary>
        /// Gets the queried device status.
        /// </summary>
        public DeviceStatusCategories QueriedCategories { get { return this.queriedCategory; } }

        /// <summary>
        /// Initializes a DeviceStatusCategoryNotEnabledException instance
        /// </summary>
        /// <param name="enabledCategory">The device statuses enabled on this device.</param>
        /// <param name="queriedCategory">The queried device status.</param>
        public DeviceStatusCategoryNotEnabledException(DeviceStatusCategories enabledCategory, DeviceStatusCategories queriedCategory)
            : base(GenerateMessage(enabledCategory, queriedCategory))
        {
            // These category fields are not written in GetObjectData or read in the serialization
            // constructor, so they come back as their defaults after deserialization.
            this.enabledCategory = enabledCategory;
            this.queriedCategory = queriedCategory;
            this.SetHResult();
        }

        private static string GenerateMessage(DeviceStatusCategories enabledCategory, DeviceStatusCategories queriedCategory)
        {
            // The enabled categories go into placeholder {0} and the queried categories into {1}
            // of the resource string, formatted for the current UI culture.
            return string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_DeviceStatusCategoryNotEnabledException_DeviceStatusNotEnabled, enabledCategory, queriedCategory);
        }
        /// <summary>
        /// Initializes a DeviceStatusCategoryNotEnabledException instance
        /// </summary>
        public DeviceStatusCategoryNotEnabledException()
        {
            this.SetHResult();
        }
        /// <summary>
        /// Initializes a DeviceStatusCategoryNotEnabledException instance
        /// </summary>
        /// <param name="message"></param>
        public DeviceStatusCategoryNotEnabledException(string message)
            : base(message)
        {
            this.SetHResult();
        }
        /// <summary>
        /// Initializes a DeviceStatusCategoryNotEnabledException instance
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public DeviceStatusCategoryNotEnabledException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.SetHResult();
        }
        /// <summary>
        ///  Initializes a DeviceStatusCategoryNotEnabledException instance
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DeviceStatusCategoryNotEnabledException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            this.SetHResult();
        }
        /// <summary>
        /// Sets the System.Runtime.Serialization.SerializationInfo with information about the exception.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
