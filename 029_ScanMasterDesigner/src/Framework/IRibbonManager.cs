/*
 * Describes the ribbon keeper. It refreshes tabs and buttons and reads or replaces the collection
 * of quick access toolbar items.
 */
using System.Collections.ObjectModel;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Manages the ribbon.
/// </summary>
public interface IRibbonManager
{
	void UpdateRibbonTabs();

	Collection<RibbonQatItem> QatItems { get; }

	void SetQatItems(Collection<RibbonQatItem> qatItems);

	void UpdateRibbonButtons();
}
