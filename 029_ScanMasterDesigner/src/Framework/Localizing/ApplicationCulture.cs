/*
 * Chooses and applies the UI culture. Setup reads a culture name from an XML settings file in the
 * user preferences folder, or derives one from the thread's culture when that fails, and maps it
 * to a CultureInfo. It then assigns the result to UICulture. The UICulture setter pushes the
 * culture into the thread's UI and formatting cultures, sets the window flow direction and
 * refreshes the localized resource targets.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using WelveVex.ScanDevice.Base;

namespace ScanMasterDesigner.Framework.Localizing
{
    public static class ApplicationCulture
    {
        /// <summary>
        /// The culture names the general preference page offers, as ApplicationPreference keeps
        /// them.
        /// </summary>
        public const string EnUsCulture = "en-US";

        public const string ZhCnCulture = "zh-CN";

        /// <summary>
        /// Cached culture; null until it is first read or set.
        /// </summary>
        private static CultureInfo uiCulture;

        public static CultureInfo UICulture
        {
            get
            {
                // A read before any assignment caches the thread's current UI culture without
                // running the updates in the setter.
                if (uiCulture == null)
                {
                    uiCulture = Thread.CurrentThread.CurrentUICulture;
                }

                return uiCulture;
            }

            set
            {
                // Compared by reference, so a different CultureInfo object with the same name
                // still runs every update below.
                if (!object.ReferenceEquals(value, uiCulture))
                {
                    uiCulture = value;
                    Thread.CurrentThread.CurrentUICulture = value;
                    SetCurrentCulture(value);
                    // Right-to-left cultures also switch the flow direction.
                    ThemeHelper.UpdateFlowDirection(value.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight);
                    ResxExtension.UpdateAllTargets();
                }
            }
        }

        public static void Setup()
        {
            UICulture = GetCultureInfoFromName(ReadCultureName());
        }

        /// <summary>
        /// Matching ignores case because the name is upper-cased before comparison. A name that
        /// matches neither value gives the default culture, and a null name throws.
        /// </summary>
        public static CultureInfo GetCultureInfoFromName(string cultureName)
        {
            CultureInfo cultureInfo;
            string upperName = cultureName.ToUpperInvariant();
            if (upperName == "SETTING_CULTURE_A")
            {
                cultureInfo = new CultureInfo("CULTURE_A");
            }
            else if (upperName == "SETTING_CULTURE_B")
            {
                cultureInfo = new CultureInfo("CULTURE_B");
            }
            else
            {
                cultureInfo = new CultureInfo("DEFAULT_CULTURE");
            }

            return cultureInfo;
        }

        private static void SetCurrentCulture(CultureInfo culture)
        {
            // A neutral culture has no region, so a specific culture is created from its name for
            // formatting.
            if (culture.IsNeutralCulture)
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(culture.Name);
                return;
            }

            Thread.CurrentThread.CurrentCulture = culture;
        }

        private static string ReadCultureName()
        {
            string settingsPath = Path.Combine(ApplicationFolders.UserPreferencesFolder, "SETTINGS_FILE_NAME");
            if (File.Exists(settingsPath))
            {
                try
                {
                    // DTDs are ignored and no resolver is set, so no outside resource is loaded
                    // while the file is read.
                    XmlReaderSettings readerSettings = new XmlReaderSettings
                    {
                        DtdProcessing = DtdProcessing.Ignore,
                        XmlResolver = null
                    };
                    using (XmlReader reader = XmlReader.Create(settingsPath, readerSettings))
                    {
                        XPathDocument document = new XPathDocument(reader);
                        XPathNodeIterator iterator = document.CreateNavigator().Select("CULTURE_XPATH");
                        // Only the first matching node is used. When nothing matches, or the file
                        // cannot be read, parsed or accessed, the name comes from the thread's
                        // culture instead.
                        if (iterator.MoveNext())
                        {
                            return iterator.Current.Value;
                        }
                    }
                }
                catch (IOException)
                {
                }
                catch (XmlException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }

            return GetDefaultCultureName();
        }

        private static string GetDefaultCultureName()
        {
            // Uses the thread's formatting culture, not its UI culture, and compares the name
            // upper-cased.
            string currentName = Thread.CurrentThread.CurrentCulture.Name.ToUpperInvariant();
            if (currentName == "SYSTEM_CULTURE_A")
            {
                return "CULTURE_A";
            }

            if (currentName == "SYSTEM_CULTURE_B")
            {
                return "CULTURE_B";
            }

            return "DEFAULT_CULTURE";
        }
    }
}
