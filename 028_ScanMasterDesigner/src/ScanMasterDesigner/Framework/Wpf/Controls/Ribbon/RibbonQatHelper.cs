using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Ribbon;

namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    /// <summary>
    /// Reads and fills the quick access toolbar. An item is kept by the command name of the ribbon
    /// item it stands for, so it can be found again in the tabs shown later.
    /// </summary>
    internal static class RibbonQatHelper
    {
        public static Collection<RibbonQatItem> GetQatItems(RibbonQuickAccessToolBar toolBar, IEnumerable<RibbonTabData> tabs)
        {
            var items = new Collection<RibbonQatItem>();
            if (toolBar == null)
                return items;
            foreach (object item in toolBar.Items)
            {
                var data = item as RibbonItemData ?? (item as FrameworkElement)?.DataContext as RibbonItemData;
                if (data != null && data.CommandName != null)
                    items.Add(new RibbonQatItem { CommandName = data.CommandName });
            }
            return items;
        }

        /// <summary>
        /// Replaces the toolbar's items with those of the tabs whose command names are given; a
        /// name no tab item carries, or one that may not go on the toolbar, is skipped.
        /// </summary>
        public static void SetQatItems(RibbonQuickAccessToolBar toolBar, IEnumerable<RibbonTabData> tabs, Collection<RibbonQatItem> qatItems)
        {
            if (toolBar == null)
                return;
            toolBar.Items.Clear();
            if (qatItems == null || tabs == null)
                return;
            var tabItems = tabs.SelectMany(tab => tab.RibbonGroupDataCollection).SelectMany(group => group.RibbonItemDataCollection).ToList();
            foreach (RibbonQatItem qatItem in qatItems)
            {
                var data = tabItems.FirstOrDefault(item => item.CanAddToQuickAccessToolBar && item.CommandName == qatItem.CommandName);
                if (data != null)
                    toolBar.Items.Add(data);
            }
        }
    }
}
