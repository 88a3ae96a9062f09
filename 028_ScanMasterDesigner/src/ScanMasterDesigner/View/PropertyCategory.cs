/*
 * Named group of digital IO pin view models. Both the name and the pin collection are held in the
 * base class's property store.
 */
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.ObjectModel;

namespace ScanMasterDesigner.View
{
    internal class PropertyCategory : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Seeds the store with an empty collection, so DigitalIOPins returns a collection rather
        /// than null until a caller assigns something else.
        /// </summary>
        public PropertyCategory()
        {
            DigitalIOPins = new ObservableCollection<HardwareIOPin>();
        }

        public string CategoryName
        {
            get
            {
                try
                {
                    return GetFromStore<string>(() => CategoryName);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
                }
            }
            set
            {
                try
                {
                    var _isChanged = SetToStore(() => CategoryName, value);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this, value);
                        throw;
                }
            }
        }

        /// <summary>
        /// Adding or removing pins changes the same stored ObservableCollection and raises its
        /// collection events. The setter swaps in a different collection object, and it stores null
        /// as given.
        /// </summary>
        public ObservableCollection<HardwareIOPin> DigitalIOPins
        {
            get
            {
                try
                {
                    return GetFromStore<ObservableCollection<HardwareIOPin>>(() => DigitalIOPins);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => DigitalIOPins, value);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this, value);
                        throw;
                }
            }
        }
    }
}
