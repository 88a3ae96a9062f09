/*
 * Represents one top-level node of a hardware tree: a HardwareType together with the
 * HardwareProfileViewModel items listed under it. Name turns the type into a localized label, and
 * IsSelected keeps the node's selection state in the base class's property store. HardwareType and
 * HardwareItems are plain fields, set by the constructor and replaceable through their setters.
 */
using System;
using System.Collections.ObjectModel;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    internal class HardwareCategoryViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Supported hardware type
        /// </summary>
        private HardwareType type;

        /// <summary>
        /// Subitems of one of the top levels of the tree.
        /// </summary>
        private ObservableCollection<HardwareProfileViewModel> _hardwareItems;

        /// <summary>
        /// The child collection starts empty rather than null, so callers can add profiles straight
        /// away.
        /// </summary>
        public HardwareCategoryViewModel(HardwareType hardwareType)
        {
            this.HardwareType = hardwareType;
            this.HardwareItems = new ObservableCollection<HardwareProfileViewModel>();
        }

        /// <summary>
        /// True if this item is selected.
        /// </summary>
        public bool IsSelected
        {
            get 
            {
                bool selected = default;

                try
                {
                    // Unlike the other properties here, both accessors go through the base class
                    // store, passing an expression that names this property instead of using a
                    // backing field.
                    selected = this.GetFromStore(() => this.IsSelected);

                    return selected; 
                }
                catch (Exception exc)
                {
                    OKK.D(exc, this, selected);

                    throw;
                }
            }
            set 
            {
                try
                {
                    // The bool returned by SetToStore is kept in val and not used further.
                    bool val = this.SetToStore(() => this.IsSelected, value);
                }
                catch (Exception exc)
                {
                    OKK.D(exc, this, value);

                    throw;
                }
            }
        }

        /// <summary>
        /// Name of this type of hardware.
        /// </summary>
        public string Name
        {
            get 
            {
                HardwareType current = default;
                HardwareType hardwareType = default;
                string name = default;

                try
                {
                    hardwareType = this.HardwareType;
                    current = hardwareType;

                    // Only General and XYTable have a label; any other HardwareType value yields
                    // an empty string rather than an exception.
                    switch (current)
                    {
                        case HardwareType.General:
                            name = LocalizingResources.HardwareType_General;
                            break;

                        case HardwareType.XYTable:
                            name = LocalizingResources.HardwareType_XYTables;
                            break;

                        default:
                            name = string.Empty;
                            break;
                    }

                    return name; 
                }
                catch (Exception exc)
                {
                    OKK.E(exc, this, current, hardwareType, name);

                    throw;
                }
            }
        }

        /// <summary>
        /// Support hardware in this type.
        /// </summary>
        public HardwareType HardwareType
        {
            get 
            { 
                try
                {
                    return this.type;
                }
                catch (Exception exc)
                {
                    OKK.A(exc, this);

                    throw;
                }
            }
            // Name reads this property on every call, so assigning a new type here changes the
            // label it returns.
            set 
            {
                try
                {
                    this.type = value;
                }
                catch (Exception exc)
                {
                    OKK.D(exc, this, value);

                    throw;
                }
            }
        }

        /// <summary>
        /// Subitems of one of the top levels of the tree.
        /// </summary>
        public ObservableCollection<HardwareProfileViewModel> HardwareItems
        {
            get 
            { 
                try
                {
                    return this._hardwareItems;
                }
                catch (Exception exc)
                {
                    OKK.A(exc, this);

                    throw;
                }
            }
            // Assigning swaps the whole child list; nothing here carries the old items across.
            set 
            {
                try
                {
                    this._hardwareItems = value;
                }
                catch (Exception exc)
                {
                    OKK.D(exc, this, value);

                    throw;
                }
            }
        }
    }
}
