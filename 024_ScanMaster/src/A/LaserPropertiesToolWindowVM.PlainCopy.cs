/*
 * View model for a tool window, rendered through the ENJ data template, that keeps the 2D scan
 * project editor it shows in the base class property store.
 */
using System.Linq.Expressions;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

namespace A
{
	[DataTemplateView(typeof(ENJ))]
	internal sealed class LaserPropertiesToolWindowVM : ToolWindowVM
	{
		public LaserPropertiesToolWindowVM()
		{
			Name = MJJ.ToolWindow_Name_LaserProperties;
			ContentId = QOK.A(159228);
		}

		public TwoDScanProjectEditorVM ScanProjectVM
		{
			get
			{
				// The property has no backing field; the expression names the store slot that the
				// getter and setter share.
				return GetFromStore<TwoDScanProjectEditorVM>(() => ScanProjectVM);
			}
			set
			{
				SetToStore<TwoDScanProjectEditorVM>(() => ScanProjectVM, value);
			}
		}
	}
}
