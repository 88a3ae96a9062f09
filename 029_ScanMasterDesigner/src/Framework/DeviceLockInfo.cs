using System;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Holds the lock information of the driver about the 
    /// device it is controlling.
    /// NOTE: It does not take care of the driver HW connect or disconnect command,
    /// n/w connectivity problem. Only takes care of the driver lock information.
    /// </summary>
    public class DeviceLockInfo
    {
        private Int32 key;
        private IProjectEditor projectEditor;
        /// <summary>
        /// No check is made on the key or the owner; null owners are accepted.
        /// </summary>
        public DeviceLockInfo(Int32 key, IProjectEditor owner)
        {
            this.key = key;
            this.projectEditor = owner;
        }

        /// <summary>
        /// Key to release the lock when any other
        /// driver commands need to be sent to device.
        /// </summary>
        public Int32 Key
        {
            get
            {
                try
                {
                    return key;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    key = value;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Owner who locked the device.
        /// </summary>
        public IProjectEditor Owner
        {
            get
            {
                try
                {
                    return projectEditor;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    projectEditor = value;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this, value);
                    throw;
                }
            }
        }
    }
}
