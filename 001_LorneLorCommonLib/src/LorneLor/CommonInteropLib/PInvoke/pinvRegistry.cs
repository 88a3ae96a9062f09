using System;
using Microsoft.Win32;

namespace LorneLor.CommonInteropLib.PInvoke
{
    /// <summary>
    /// Read access to the 32-bit view of the registry roots (KEY_WOW64_32KEY), whatever the
    /// bitness of the process, so settings written by the 32-bit installer are found.
    /// </summary>
    public static class pinvRegistry
    {
        public static readonly pinvRegistryKey LocalMachine = new pinvRegistryKey(
            RegistryKey.OpenBaseKey(unchecked((RegistryHive)(int)RootKeys.LocalMachine), (RegistryView)RegMode.KEY_WOW64_32KEY));
    }

    /// <summary>
    /// An open registry key, read only.
    /// </summary>
    public class pinvRegistryKey
    {
        private readonly RegistryKey m_oKey;

        internal pinvRegistryKey(RegistryKey poKey)
        {
            m_oKey = poKey;
        }

        /// <summary>
        /// Null when the sub key does not exist.
        /// </summary>
        public pinvRegistryKey OpenSubKey(string pstrName)
        {
            RegistryKey oKey = m_oKey.OpenSubKey(pstrName, false);
            return oKey == null ? null : new pinvRegistryKey(oKey);
        }

        /// <summary>
        /// Null when the value does not exist.
        /// </summary>
        public object GetValue(string pstrName)
        {
            return m_oKey.GetValue(pstrName);
        }
    }
}
