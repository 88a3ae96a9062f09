/*
 * Keeps the chosen style of one serial-number item and a child view model that edits that kind of
 * item. The style lives in the base class property store, and each real change to it replaces the
 * child with a fresh instance of the matching kind. InitializeEditor loads existing data by
 * setting the style first, rebuilding the child, then passing the data to it.
 * GenerateSerializationItem hands the work to the current child.
 */
namespace ScanMaster.SerialNumber.ViewModel
{
	using ScanMasterDesigner.Framework.Wpf;
	using System;
	
	
	public class SerialItemEditorVM : PropertyStoreViewModelBase
	{
		private string title;
		
		private SerialItemVM itemVM;
		
		internal SerialItemEditorVM(string title)
		{
			this.title = title;
			// Setting the style can only rebuild the child when the store reports a change, so the
			// explicit call below makes sure a child exists even when it does not.
			SerializeStyle = ScanMaster.Data.SerialNumber.SerialItemDataStyle.FixedText;
			RaisePropertyChanged(() => SerializeStyle);
			InitializeItemVMForCurrentSerializeType();
		}
		
		public SerialItemVM ItemVM
		{
			get
			{
				return this.itemVM;
			}
			set
			{
				this.itemVM = value;
			}
		}
		
		public ScanMaster.Data.SerialNumber.SerialItemDataStyle SerializeStyle
		{
			get
			{
				var value =
					GetFromStore(() => SerializeStyle);
				// Zero, the fixed text and the styles related to it (user name, new line, which the
				// same editor makes) all read back as the fixed text, so the switch below never sees
				// the related or unset values.
				if ((value == 0) || (value == ScanMaster.Data.SerialNumber.SerialItemDataStyle.FixedText) || (value == ScanMaster.Data.SerialNumber.SerialItemDataStyle.UserName) || (value == ScanMaster.Data.SerialNumber.SerialItemDataStyle.NewLine))
				{
					value = ScanMaster.Data.SerialNumber.SerialItemDataStyle.FixedText;
				}
				return value;
			}
			set
			{
				// Going by its use, the store returns whether the value actually changed; the
				// child is rebuilt and CanCommit raised only in that case, while SerializeStyle is
				// raised every time.
				var isSettingChanged = SetToStore(() => SerializeStyle, value);
				if (isSettingChanged)
				{
					RaisePropertyChanged(() => CanCommit);
					InitializeItemVMForCurrentSerializeType();
				}
				RaisePropertyChanged(() => SerializeStyle);
			}
		}
		
		public bool CanCommit
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// For a title of "Prefix" this returns "SerialItemEditor.Prefix".
		/// </summary>
		public string ItemEitorName
		{
			get
			{
				return ("SerialItemEditor." + title);
			}
		}
		
		private void InitializeItemVMForCurrentSerializeType()
		{
			try
			{
				// Reading through the getter means zero, UserName and NewLine all take the
				// FixedText case; any other unlisted style falls to default and keeps the previous
				// child.
				switch (SerializeStyle)
				{
					case ScanMaster.Data.SerialNumber.SerialItemDataStyle.FixedText:
						FixedLengthSerialItemVM fixedLengthVM = new FixedLengthSerialItemVM();
						fixedLengthVM.SerializeStyle = ScanMaster.Data.SerialNumber.SerialItemDataStyle.FixedText;
						ItemVM = fixedLengthVM;
						break;
					case ScanMaster.Data.SerialNumber.SerialItemDataStyle.SerialNumeber:
						ItemVM = new NumberSerialItemVM();
						break;
					case ScanMaster.Data.SerialNumber.SerialItemDataStyle.DateCode:
						ItemVM = new DateCodeItemVM();
						break;
					case ScanMaster.Data.SerialNumber.SerialItemDataStyle.TimeCode:
						ItemVM = new TimeCodeItemVM();
						break;
					default:;
						break;
				}
				
				RaisePropertyChanged(() => ItemVM);
			}
			catch (Exception)
			{
				throw;
			}
		}
		
		public void InitializeEditor(ScanMaster.Data.SerialNumber.SerialItemData item)
		{
			// If the data has the same style as now, the setter rebuilds nothing, so the explicit
			// rebuild below is what gives the data a new child.
			SerializeStyle = item.SerialItemType;
			RaisePropertyChanged(() => SerializeStyle);
			
			// current VM is not suitbale of current data.
			// we need to renew the VM.
			InitializeItemVMForCurrentSerializeType();
			
			// ItemVM has a public setter, so it may be null here.
			if (ItemVM != null)
			{
				ItemVM.Initialize(item);
			}
		}
		
		/// <summary>
		/// Returns null when there is no child, which is also what the base child returns.
		/// </summary>
		public ScanMaster.Data.SerialNumber.SerialItemData GenerateSerializationItem()
		{
			var serialItem = default(ScanMaster.Data.SerialNumber.SerialItemData);
			{
				serialItem = null;
				if (ItemVM != null)
				{
					serialItem = ItemVM.GenerateSerializationItem();
				}
				return serialItem;
			}
		}
	}
}
