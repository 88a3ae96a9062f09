/*
 * Represents one selectable group of hardware options for a single HardwareType, holding an
 * observable collection of LWK items and a selection flag. IsSelected lives in the base class's
 * property store, while the type and the item collection are plain fields. Name turns the type
 * into a localized display caption each time it is read.
 */
using ScanMasterDesigner;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;
using System.Collections.ObjectModel;
using System.Windows;
using A;
namespace A
{
	internal class OptionGroupViewModel : PropertyStoreViewModelBase
	{
    #region Fields

    private HardwareType hardwareType;
    private ObservableCollection<LWK> hardwareItems;

    #endregion Fields

    #region Constructors

    public OptionGroupViewModel(HardwareType hardwareType)
    {
			HardwareType = hardwareType;
      // The collection starts empty, so bindings get a non-null list until the setter replaces it.
      HardwareItems = new ObservableCollection<LWK>();			
    }

    #endregion Constructors

    #region Properties

    public bool IsSelected
    {
      get
      {
        try
        {
          return GetFromStore(() => IsSelected);
        }
        catch (System.Exception ae)
        {
  HYK.A(ae,(object)this);throw;
        }
			}
      set
      {
        try
        {
          // Stores the flag in the base property store, which the getter reads back through the
          // same property expression.
          var changed = SetToStore(() => IsSelected, value);
        }
        catch (System.Exception ae)
        {
  HYK.D(ae,(object)this,(object)value);throw;
        }
				
			}
    }

    public string Name
    {
      get
      {
        var currentType = default(HardwareType);
        try
        {
          currentType = HardwareType;
          // The enum's zero value maps to the General caption, and a type whose numeric value
          // equals IXK.A(7052) maps to the XY tables caption. Any other type gets an empty string.
          if (currentType == default(HardwareType))
          {
            return ScanMasterDesigner.LocalizingResources.HardwareType_General;
          }
          if ((int)currentType == IXK.A(7052))
          {
            return ScanMasterDesigner.LocalizingResources.HardwareType_XYTables;
          }
          return string.Empty;
        }
        catch (System.Exception ae)
        {
  HYK.D(ae,(object)this,(object)currentType);throw;
        }
			}
    }

    public HardwareType HardwareType
    {
      get
      {
        try
        {
          return this.hardwareType;
        }
        catch (System.Exception ae)
        {
  HYK.A(ae,(object)this);throw;
        }
				
			}
      set
      {
        try
        {
          // Only assigns the field, and Name is recomputed from it on each read.
          this.hardwareType = value;
        }
        catch (System.Exception ae)
        {
  HYK.D(ae,(object)this,(object)value);throw;
        }
				
			}
    }

    public ObservableCollection<LWK> HardwareItems
    {
      get
      {
        try
        {
          return hardwareItems;
        }
        catch (System.Exception ae)
        {
  HYK.A(ae,(object)this);throw;
        }
				
			}
      set
      {
        try
        {
          hardwareItems = value;
        }
        catch (System.Exception ae)
        {
  HYK.D(ae,(object)this,(object)value);throw;
        }
				
			}
    }

    #endregion Properties
  }
}
