/*
 * Models one hardware category for a selection list: its HardwareType, a localized display name
 * derived from that type, a selection flag held in the base class's property store, and an
 * observable collection of item view models for the category. Every property accessor wraps its
 * body in a try/catch that passes the exception and relevant values to CBL, then rethrows with
 * throw; so callers still get the original exception and stack trace.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using A;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.ApplicationPreferenceControls.General.Hardware
{
    class HardwareInfoViewModel : PropertyStoreViewModelBase
    {
        private HardwareType hardwareType;
        private ObservableCollection<HardwareItemInfoViewModel> hardwareItems;

        public HardwareInfoViewModel(HardwareType hardwareType)
        {
            this.HardwareType = hardwareType;
            // Starting with an empty collection lets readers of HardwareItems add items at once,
            // though the setter can still replace it, even with null.
            this.HardwareItems = new ObservableCollection<HardwareItemInfoViewModel>();
        }

        public bool IsSelected
        {
            get
            {
                try
                {
                    // IsSelected has no backing field here; the lambda identifies this property to
                    // the base class store, which holds the value.
                    return this.GetFromStore(() => this.IsSelected);
                }
                catch(Exception e)
                {
                    CBL.A(e, this);

                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore(() => this.IsSelected, value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, value);

                    throw;
                }
            }
        }

        public string Name
        {
            get
            {
                // Declared before the try so the catch can hand the type being mapped to CBL.D.
                HardwareType type_hardware = default(HardwareType);
                try
                {
                    type_hardware = this.HardwareType;

                    // Only two types get a label: None maps to the general label and XYTable to
                    // the XY tables label; any other value yields an empty string, not an
                    // exception.
                    switch (type_hardware)
                    {
                        case HardwareType.None:
                            return LocalizingResources.HardwareType_General;
                        case HardwareType.XYTable:
                            return LocalizingResources.HardwareType_XYTables;
                        default:
                            return string.Empty;
                    }
                }
                catch (Exception e)
                {
                    CBL.D(e, this, type_hardware);

                    throw;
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
                catch(Exception e)
                {
                    CBL.A(e, this);

                    throw;
                }
            }
            set
            {
                try
                {
                    this.hardwareType = value;
                }
                catch (Exception e)
                {
                    CBL.D(e, this, value);

                    throw;
                }
            }
        }

        public ObservableCollection<HardwareItemInfoViewModel> HardwareItems
        {
            get
            {
                try
                {
                    return this.hardwareItems;
                }
                catch (Exception e)
                {
                    CBL.A(e, this);

                    throw;
                }
            }
            set
            {
                try
                {
                    this.hardwareItems = value;
                }
                catch (Exception e)
                {
                    CBL.D(e, this, value);

                    throw;
                }
            }
        }
    }
}
