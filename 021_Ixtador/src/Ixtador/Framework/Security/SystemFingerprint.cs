/*
 * Reads hardware identifiers through WMI classes in System.Management and returns them as strings.
 * Two private GetDeviceId overloads enumerate a class and return the first property value that
 * reads without throwing, or an empty string; BiosId, DiskId, MotherboardId, VideoCardId and MacId
 * are built on them. The other public methods scan each instance's property list themselves and
 * return the first value whose name matches case-insensitively. That value is cast with as string,
 * so a non-string value comes back as null rather than empty.
 */
using System;
using System.Management;

namespace Ixtador.Framework.Security
{
    /// <summary>
    /// 获取系统硬件信息的类
    /// </summary>
    public sealed class SystemFingerprint
    {
        private SystemFingerprint()
        { }

        /// <summary>
        /// Only instances whose filterKey property equals a fixed adapter description are
        /// considered, and the first of those with a readable propertyKey value wins. With no
        /// match, the result is an empty string.
        /// </summary>
        private static string GetDeviceId(string deviceClassName, string propertyKey, string filterKey)
        {
            string deviceId = string.Empty;
            var moc = new ManagementClass(deviceClassName).GetInstances();
            foreach (System.Management.ManagementBaseObject mo in moc)
            {
                var tempObj = mo as System.Management.ManagementObject;
                if (tempObj[filterKey].ToString() == "Realtek PCIe GBE Family Controller")
                {
                    if (string.IsNullOrEmpty(deviceId))
                    {
                        // A null property value makes ToString throw, and the empty catch moves on
                        // to the next instance instead of failing the call.
                        try
                        {
                            deviceId = tempObj[propertyKey].ToString();
                            break;
                        }
                        catch
                        {
                        }
                    }
                }
            }

            return deviceId;
        }

        /// <summary>
        /// Returns the propertyKey value of the first instance where both the read and ToString
        /// succeed, otherwise an empty string.
        /// </summary>
        private static string GetDeviceId(string deviceClassName, string propertyKey)
        {
            string deviceId = string.Empty;
            var moc = new ManagementClass(deviceClassName).GetInstances();
            foreach (System.Management.ManagementBaseObject mo in moc)
            {
                var tempObj = mo as System.Management.ManagementObject;
                if (string.IsNullOrEmpty(deviceId))
                {
                    try
                    {
                        deviceId = tempObj[propertyKey].ToString();
                        break;
                    }
                    catch
                    {
                    }
                }
            }

            return deviceId;
        }

        /// <summary>
        /// CPU序列号
        /// </summary>
        public static string CpuId()
        {
            // Three separate enumerations try ProcessorId, then Processor_Id, then Processor_Name.
            // A property that is missing from the class or holds null throws inside the try, so
            // the method falls through to the next name, and returns an empty string if none
            // yields a value.
            using (System.Management.ManagementObjectCollection moc = new ManagementClass("Win32_Processor").GetInstances())
            {
                foreach (ManagementObject mo in moc)
                {
                    try { return mo.Properties["ProcessorId"].Value.ToString(); }
                    catch { }
                }
            }

            using (var moc = new ManagementClass("Win32_Processor").GetInstances())
            {
                foreach (ManagementObject mo in moc)
                {
                    try { return mo.Properties["Processor_Id"].Value.ToString(); }
                    catch { }
                }
            }

            using (var moc = new ManagementClass("Win32_Processor").GetInstances())
            {
                foreach (ManagementObject mo in moc)
                {
                    try { return mo.Properties["Processor_Name"].Value.ToString(); }
                    catch { }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 光驱设备信息
        /// </summary>
        public static string CDRomDeviceId()
        {
            using (var moc = new ManagementClass("Win32_CDROMDrive").GetInstances())
            {
                foreach (ManagementObject mo in moc)
                {
                    foreach (PropertyData pd in mo.Properties)
                    {
                        if (string.Compare(pd.Name, "MediaLoaded", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            return pd.Value as string;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 硬盘卷标号
        /// </summary>
        public static string HardDiskFirstPartitionVolumeSerialNumber()
        {
            // Only the first logical disk that has a VolumeSerialNumber property is read, with no
            // filtering by drive, and its value is returned even when null.
            using (var moc = new ManagementClass("Win32_LogicalDisk").GetInstances())
            {
                foreach (ManagementObject mo in moc)
                {
                    foreach (PropertyData pd in mo.Properties)
                    {
                        if (string.Compare(pd.Name, "VolumeSerialNumber", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            return pd.Value as string;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 硬盘设备ID
        /// </summary>
        public static string HardDiskDeviceId()
        {
            // DiskId reads the same SerialNumber property but moves on when a value is unreadable.
            // This method instead returns the first instance's value even when null and never
            // looks at later drives.
            using (var moc = new ManagementClass("Win32_DiskDrive").GetInstances())
            {
                foreach (ManagementObject mo in moc)
                {
                    foreach (PropertyData pd in mo.Properties)
                    {
                        if (string.Compare(pd.Name, "SerialNumber", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            return pd.Value as string;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 显卡设备ID
        /// </summary>
        public static string VideoControllerDeviceId()
        {
            using (var moc = new ManagementClass("Win32_VideoController").GetInstances())
            {
                foreach (ManagementObject mo in moc)
                {
                    foreach (PropertyData pd in mo.Properties)
                    {
                        if (string.Compare(pd.Name, "SerialNumber", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            return pd.Value as string;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// BIOS序列号
        /// </summary>
        public static string BiosId()
        {
            // The six BIOS values are joined with no separator, each taken from the first instance
            // that yields it, so an unreadable value simply drops out. For example, values "A", ""
            // and "B" concatenate to "AB".
            string[] temp = new string[6];
            temp[0] = GetDeviceId("Win32_BIOS", "Manufacturer");
            temp[1] = GetDeviceId("Win32_BIOS", "ReleaseDate");
            temp[2] = GetDeviceId("Win32_BIOS", "SMBIOSBIOSVersion");
            temp[3] = GetDeviceId("Win32_BIOS", "SerialNumber");
            temp[4] = GetDeviceId("Win32_BIOS", "SoftwareElementState");
            temp[5] = GetDeviceId("Win32_BIOS", "SoftwareElementID");
            return string.Concat(temp);
        }

        /// <summary>
        /// 磁盘顺序号
        /// </summary>
        public static string DiskId()
        {
            return GetDeviceId("Win32_DiskDrive", "SerialNumber");
        }

        /// <summary>
        /// 主板序列号
        /// </summary>
        public static string MotherboardId()
        {
            // Status, Manufacturer, Model and SerialNumber are concatenated in that order with no
            // separator, each contributing an empty string when unreadable.
            return string.Concat(GetDeviceId("Win32_BaseBoard", "Status"),
                    GetDeviceId("Win32_BaseBoard", "Manufacturer"),
                    GetDeviceId("Win32_BaseBoard", "Model"),
                    GetDeviceId("Win32_BaseBoard", "SerialNumber")
                );
        }

        /// <summary>
        /// 显卡序列号
        /// </summary>
        public static string VideoCardId()
        {
            // Caption and Model come from separate enumerations and are joined directly, so with
            // several controllers the two parts need not come from the same instance.
            return string.Concat(GetDeviceId("Win32_VideoController", "Caption"),
                    GetDeviceId("Win32_VideoController", "Model"));
        }

        /// <summary>
        /// 网卡MAC地址
        /// </summary>
        public static string MacId()
        {
            // Returns the MACAddress of the first adapter configuration whose Description equals
            // the fixed text in the three-argument GetDeviceId, or an empty string.
            return GetDeviceId("Win32_NetworkAdapterConfiguration", "MACAddress", "Description");
        }

    }
}
