/*
 * Builds the rooted storage folder paths the server uses, each ending in an SMC folder with
 * Config, Jobs and Fonts subfolders below it. The flash root comes from an install-folder value
 * read from the LocalMachine registry and cached in a static field. The USB root falls back to a
 * fixed folder name. Each composite property rebuilds its string on every get from these two
 * roots.
 */
using LorneLor.CommonLib.Extension;
using Microsoft.Win32;
using System;

namespace LorneLor.CommonLib.General
{
    public class CommonSvrUtil
    {
        public static string FullFlashPath
        {
            get
            {
                // With PermFlashStoragePath "Flash" this yields "\Flash\SMC", and FullConfigPath
                // then gives "\Flash\SMC\Config"; with no registry value it yields just "\SMC".
                string PathName = "\\SMC";
                if (!String.IsNullOrEmpty(PermFlashStoragePath))
                {
                    return "\\" + PermFlashStoragePath + PathName;
                }
                else
                {
                    return PathName;
                }
            }
        }

        public static string FullUSBPath
        {
            get
            {
                string PathName = "\\SMC";
                // PermUSBStoragePath never returns null, so Length is read directly; the result
                // here is "\USBFlash\SMC".
                if (PermUSBStoragePath.Length > 0)
                {
                    return "\\" + PermUSBStoragePath + PathName;
                }
                else
                {
                    return PathName;
                }
            }
        }
		
		public static string FullConfigPath
		{
			get { return (System.IO.Path.Combine(FullFlashPath, "Config")); }
		}

        public static string FullFlashJobsPath
        {
            get { return (System.IO.Path.Combine(FullFlashPath, "Jobs")); }
        }

        public static string FullUSBJobsPath
        {
            get { return (System.IO.Path.Combine(FullUSBPath, "Jobs")); }
        }

        public static string FullFontsPath
        {
            get { return (System.IO.Path.Combine(FullFlashPath, "Fonts")); }
        }

        public static string PermFlashStoragePath
        {
            get
            {
                // While the cache is null or empty the registry is queried again on every get; if
                // the key or value is absent the property returns null, which FullFlashPath
                // handles with IsNullOrEmpty.
                if (m_strFlashPath == null || m_strFlashPath.Length <= 0)
                {
                    string strKEY = "SOFTWARE\\Seltanor Technologies\\WinLaseServer\\Install";
                    RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strKEY);
                    if (key != null)
                    {
                        Object o = key.GetValue("InstallFolder");
                        if (o != null)
                        {
                            m_strFlashPath = o.ToString();
                        }
                    }
                }

                return m_strFlashPath;
            }
        }

        public static string PermUSBStoragePath
        {
            get
            {
                try
                {
                    // The field is assigned only here, so once this default is stored the getter
                    // returns "USBFlash".
                    if (m_strUSBPath == null || m_strUSBPath.Length <= 0)
                    {
                        m_strUSBPath = "USBFlash";
                    }

                    return m_strUSBPath == null ? "" : m_strUSBPath;
                }
                catch (Exception e)
                {
                    Logging.Instance.Log(LogLevel.Error, "Exception thrown in PermUSBStoragePath::PermFlashStorage.\n");
                    Logging.Instance.Log(LogLevel.Error, e.ToString() + "\n");
                    return "";
                }
            }
        }

        private static string m_strFlashPath;
        private static string m_strUSBPath;
    };
}
