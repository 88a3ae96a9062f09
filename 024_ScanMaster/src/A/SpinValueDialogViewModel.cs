/*
 * Holds the state of a dialog that edits one float value within a range, along with its title,
 * unit label and a divide-equally flag. Every property is kept in the base class store through
 * GetFromStore and SetToStore, each accessor naming its property with a lambda. Each accessor
 * catches any exception, passes it to QPK with this view model (setters also pass the incoming
 * value), then rethrows it. The PropertyValue getter ties the flag to the constructor's default,
 * so the flag's state at read time decides which value is returned.
 */
using System;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    class SpinValueDialogViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Default given to the constructor. The PropertyValue getter copies it into the store
        /// whenever divide-equally is on, and nothing here changes it after construction.
        /// </summary>
        private float defaultPropertyValue;

        /// <summary>
        /// Name, unit, default and maximum come from the caller, but the minimum and the starting
        /// flag come from ROK calls. PropertyValue itself is never assigned here.
        /// </summary>
        public SpinValueDialogViewModel(string dialogBoxName, string unitName, float DefaultPropertyValue, float maximumVal)
        {
            DialogBoxName = dialogBoxName;
            UnitName = unitName;
            defaultPropertyValue = DefaultPropertyValue;
            MaximumAllowed = maximumVal;
            MinimumAllowed = ROK.esw(136786);
            // The flag starts true whenever ROK.A returns anything other than zero.
            IsDivideEquallySelceted = ROK.A(136790) != 0;
        }

        public string UnitName
        {
            get
            {
                try
                {
                    return GetFromStore(() => UnitName);
                }
                catch (Exception ex)
                {
                    // The exception goes to QPK.A with this view model, then the bare throw
                    // rethrows it with its original stack trace.
                    QPK.A(ex, this);
                    throw;
                }
            }


            set
            {
                try
                {
                    bool isChanged = SetToStore(() => UnitName, value);                    
                }
                catch (Exception ex)
                {
                    // Setters call QPK.D instead, which also receives the value that failed to be
                    // stored.
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsDivideEquallySelceted
        {
            get
            {
                try
                {
                    return GetFromStore(() => IsDivideEquallySelceted);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }


            set
            {
                try
                {
                    SetToStore(() => IsDivideEquallySelceted, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public float PropertyValue
        {
            get
            {
                try
                {
                    // With divide-equally on, every read first overwrites the stored value with
                    // the default, so an earlier set is lost. With a default of 5 and a set of 8,
                    // the getter returns 5, and with the flag off it returns 8.
                    if (IsDivideEquallySelceted)
                    {
                        PropertyValue = defaultPropertyValue;
                    }

                    return GetFromStore(() => PropertyValue);                    
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }


            set
            {
                try
                {
                    bool isChanged = SetToStore(() => PropertyValue, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Upper bound, taken from the constructor argument. Nothing in this class checks
        /// PropertyValue against it or against MinimumAllowed.
        /// </summary>
        public float MaximumAllowed
        {
            get
            {
                try
                {
                    return GetFromStore(() => MaximumAllowed);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }


            set
            {
                try
                {
                    bool isChanged = SetToStore(() => MaximumAllowed, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Lower bound, filled from ROK.esw in the constructor rather than from a parameter.
        /// </summary>
        public float MinimumAllowed
        {
            get
            {
                try
                {
                    return GetFromStore(() => MinimumAllowed);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }


            set
            {
                try
                {
                    bool isChanged = SetToStore(() => MinimumAllowed, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Title text, stored as given to the constructor.
        /// </summary>
        public string DialogBoxName
        {
            get
            {
                try
                {
                    return GetFromStore(() => DialogBoxName);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }


            set
            {
                try
                {
                    bool isChanged = SetToStore(() => DialogBoxName, value);                    
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
    }
}
