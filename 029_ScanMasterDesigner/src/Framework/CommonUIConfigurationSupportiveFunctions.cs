using System;
using System.Linq;
using DevComponents.DotNetBar;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Implements helper function to update user interface for commands and values.
    /// </summary>
    public static class CommonUIConfigurationSupportiveFunctions
    {
        /// <summary>
        /// Add an item to Qat layout
        /// </summary>
        public static void AddItemToQat(RibbonControl ribbon, string entryName)
        {
            string currentQatLayout = null;
            try
            {
                // The layout string is read, edited and written back as a whole.
                currentQatLayout = ribbon.QatLayout;
                currentQatLayout = QatLayoutAfterAddingItem(entryName, currentQatLayout);
                ribbon.QatLayout = currentQatLayout;
                // The flag is cleared after the edit so this change is not reported as a user
                // change to the layout.
                ribbon.QatLayoutChanged = false;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ribbon, entryName, currentQatLayout);
                throw;
            }
        }

        /// <summary>
        /// Add item to Qat string
        /// </summary>
        public static string QatLayoutAfterAddingItem(string entryName, string currentQatLayout)
        {
            try
            {
                //Check for null string
                if (string.IsNullOrEmpty(currentQatLayout))
                {
                    // An empty layout starts from the bare "<QatLayout>" prefix before the first
                    // entry is appended.
                    currentQatLayout = "<QatLayout>";
                }

                // A duplicate entry is not appended twice. Only an entry whose whole name matches
                // counts as present; a longer entry that begins with the same text does not.
                if (!currentQatLayout.Split(';').Skip(1).Contains(entryName))
                {
                    currentQatLayout = currentQatLayout + ";" + entryName;
                }
                return currentQatLayout;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, entryName, currentQatLayout);
                throw;
            }
        }

        /// <summary>
        /// Remove an item from Qat layout
        /// </summary>
        public static void RemoveItemFromQat(RibbonControl ribbon, string entryName)
        {
            string currentQatLayout = null;
            try
            {
                currentQatLayout = ribbon.QatLayout;
                currentQatLayout = QatLayoutAfterRemovingItem(entryName, currentQatLayout);
                ribbon.QatLayout = currentQatLayout;
                ribbon.QatLayoutChanged = false;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ribbon, entryName, currentQatLayout);
                throw;
            }
        }

        /// <summary>
        /// Remove item from Qat string
        /// </summary>
        public static string QatLayoutAfterRemovingItem(string entryName, string currentQatLayout)
        {
            try
            {
                // A null layout throws here, unlike the add path, which accepts null.
                if (currentQatLayout.Contains(";" + entryName))
                {
                    // Every entry whose whole name matches is removed; a longer entry that begins
                    // with the same text is kept.
                    currentQatLayout = string.Join(";", currentQatLayout.Split(';').Where((part, index) => index == 0 || part != entryName));
                }
                return currentQatLayout;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, entryName, currentQatLayout);
                throw;
            }
        }

        /// <summary>
        /// Update tab color table for tab strip
        /// </summary>
        public static void SetTabColorTable(TabStrip tabStrip)
        {
            TabColorScheme tabColorScheme = null;
            try
            {
                // A new colour scheme is built from the strip's current style, so it follows
                // whatever style was set before this call.
                tabColorScheme = new TabColorScheme(tabStrip.Style);
                tabStrip.ColorScheme = tabColorScheme;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, tabStrip, tabColorScheme);
                throw;
            }
        }

        /// <summary>
        /// Update tab color table for tab control
        /// </summary>
        public static void SetTabColorTable(TabControl tabControl)
        {
            TabColorScheme tabColorScheme = null;
            try
            {
                tabColorScheme = new TabColorScheme(tabControl.Style);
                tabControl.ColorScheme = tabColorScheme;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, tabControl, tabColorScheme);
                throw;
            }
        }
    }
}
