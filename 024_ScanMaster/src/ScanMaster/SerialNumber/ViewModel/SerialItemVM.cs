/*
 * Base for the child editors: every member is virtual with a do-nothing default (CanCommit true,
 * Initialize ignores its data, GenerateSerializationItem returns null).
 */
namespace ScanMaster.SerialNumber.ViewModel
{
	using ScanMasterDesigner.Framework.Wpf;
	
	
	public class SerialItemVM : PropertyStoreViewModelBase
	{
		
		public SerialItemVM() : base()
		{
		}
		
		public virtual bool CanCommit
		{
			get
			{
				return true;
			}
		}
		
		public virtual void Initialize(ScanMaster.Data.SerialNumber.SerialItemData item)
		{
		}
		
		public virtual ScanMaster.Data.SerialNumber.SerialItemData GenerateSerializationItem()
		{
			return null;
		}
	}
}
