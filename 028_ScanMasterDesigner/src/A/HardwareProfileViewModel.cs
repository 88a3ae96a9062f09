/*
 * Holds an editable view of one HardwareProfile. The name and selection state live in the property
 * store, and each parameter lives in a HardwareParameterViewModel wrapper. The profile object
 * itself changes only when ApplyChanges writes the name and parameters back. Renames go to the
 * owning HardwarePreferencesViewModel for validation and then to a confirmation dialog. The same
 * owner supplies the list that IsHardwareInUse checks. Every change notification that passes
 * through OnPropertyChanged marks the instance dirty.
 */
using ScanMasterDesigner;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace A
{
    internal class HardwareProfileViewModel : PropertyStoreViewModelBase
    {
        #region 背景字段
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HardwareProfile hardwareProfile;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HardwarePreferencesViewModel hardwarePreferencesVM;

        /// <summary>
        /// OnPropertyChanged is the only place in this class that sets this. Clearing it is left to
        /// callers through the public setter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isDirty;
        #endregion

        /// <summary>
        /// profile must not be null, because profile.Name and profile.Parameters are read here.
        /// </summary>
        public HardwareProfileViewModel(HardwareProfile profile, HardwarePreferencesViewModel preferencesVM)
        {
            HardwarePreferencesVM = preferencesVM;
            HardwareProfile = profile;
            // The initial name goes straight into the store instead of through the Name setter.
            // This skips the validation and the confirmation dialog that the setter would trigger.
            SetToStore<String>(() => Name, profile.Name);

            ParameterVMCollection = new ObservableCollection<HardwareParameterViewModel>();
            // A null Parameters list leaves ParameterVMCollection empty rather than null after
            // construction.
            if (profile.Parameters != null)
            {
                // Each Parameter gets its own wrapper, in list order. ApplyChanges later rebuilds
                // the profile's list in this same order.
                foreach (Parameter parameter in profile.Parameters)
                {
                    ParameterVMCollection.Add(new HardwareParameterViewModel(parameter));
                }
            }
        }

        #region 属性
        public HardwareProfile HardwareProfile
        {
            get
            {
                try
                {
                    return hardwareProfile;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    hardwareProfile = value;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, value);
                    throw;
                }
            }
        }

        public HardwarePreferencesViewModel HardwarePreferencesVM
        {
            get
            {
                try
                {
                    return hardwarePreferencesVM;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    hardwarePreferencesVM = value;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, value);
                    throw;
                }
            }
        }

        public ObservableCollection<HardwareParameterViewModel> ParameterVMCollection
        {
            get
            {
                ObservableCollection<HardwareParameterViewModel> result = null;
                try
                {
                    result = GetFromStore(() => ParameterVMCollection);
                    return result;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, result);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = SetToStore(() => ParameterVMCollection, value);
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// True when any identity in the owner's HardwareInUse list matches this profile, as
        /// decided by MatchesProfile. The match uses the committed HardwareProfile.Name, so a
        /// rename held only in the store counts only after ApplyChanges.
        /// </summary>
        public bool IsHardwareInUse
        {
            get
            {
                bool result = false;
                try
                {
                    result = HardwarePreferencesVM.HardwareInUse.Any(MatchesProfile);
                    return result;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, result);
                    throw;
                }
            }
        }

        public string Name
        {
            get
            {
                string result = null;
                try
                {
                    result = GetFromStore(() => Name);
                    return result;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, result);
                    throw;
                }
            }
            // The new name is stored only when ValidateHardwareName accepts it and the user
            // answers Yes to the warning, which defaults to No (Button2). A rejected name shows
            // the message returned through aentity and leaves the stored name as it was. Answering
            // No also leaves it unchanged.
            set
            {
                string aentity = null;
                bool flag = false;
                DialogResult dialog = default(DialogResult);
                bool flag2 = false;
                try
                {
                    flag = HardwarePreferencesVM.ValidateHardwareName(this, value, out aentity);
                    if (flag)
                    {
                        dialog = MessageBoxUtil.ShowQuestion(LocalizingResources.HardwareNameChangeWarning, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);
                        flag2 = dialog == DialogResult.Yes;
                        if (flag2)
                        {
                            bool stored = SetToStore(() => Name, value);
                        }
                    }
                    else
                    {
                        DialogResult dialogResult = MessageBoxUtil.ShowError(aentity);
                    }
                }
                catch (Exception ex)
                {
                    OKK.F(ex, this, value, aentity, flag, dialog, flag2);
                    throw;
                }
            }
        }

        /// <summary>
        /// Read from the model rather than the store, so no edit made here can change it.
        /// </summary>
        public string Description
        {
            get
            {
                string result = null;
                try
                {
                    result = HardwareProfile.Description;
                    return result;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, result);
                    throw;
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                bool result = false;
                try
                {
                    result = GetFromStore(() => IsSelected);
                    return result;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, result);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = SetToStore(() => IsSelected, value);
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsDirty
        {
            get
            {
                try
                {
                    return isDirty;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    isDirty = value;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, value);
                    throw;
                }
            }
        }
        #endregion


        /// <summary>
        /// Passes both arguments unchanged to the constructor.
        /// </summary>
        public static HardwareProfileViewModel Create(HardwareProfile profile, HardwarePreferencesViewModel preferencesVM)
        {
            HardwareProfileViewModel result = null;
            try
            {
                result = new HardwareProfileViewModel(profile, preferencesVM);
                return result;
            }
            catch (Exception ex)
            {
                OKK.B(ex, profile, preferencesVM, result);
                throw;
            }
        }

        /// <summary>
        /// Sets IsDirty for any property name before the notification goes on, so a change in
        /// selection marks the profile dirty just as a rename does.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            try
            {
                IsDirty = true;
                base.OnPropertyChanged(propertyName);
            }
            catch (Exception ex)
            {
                OKK.D(ex, this, propertyName);
                throw;
            }
        }

        /// <summary>
        /// Commits the edits. It copies the stored Name into the model and replaces the model's
        /// parameter list with new Parameter objects built from each wrapper's Name, Value and
        /// Description, in collection order. For example, two wrappers holding values "10" and "20"
        /// leave Parameters with exactly two new entries carrying those values, and the old objects
        /// are dropped. When the model's Parameters is null, both null-conditional calls are
        /// skipped and only the name is written.
        /// </summary>
        public virtual void ApplyChanges()
        {
            IEnumerator<HardwareParameterViewModel> enumerator = null;
            HardwareParameterViewModel item = null;
            try
            {
                HardwareProfile.Name = Name;
                // Clearing first stops entries from an earlier ApplyChanges call, or the entries
                // the wrappers were built from, from staying next to the rebuilt ones.
                HardwareProfile.Parameters?.Clear();
                enumerator = ParameterVMCollection.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        item = enumerator.Current;
                        HardwareProfile.Parameters?.Add(new Parameter
                        {
                            Name = item.Name,
                            Value = item.Value,
                            Description = item.Description
                        });
                    }
                }
                finally
                {
                    // Disposes the enumerator even when building a Parameter throws partway
                    // through the list.
                    enumerator.Dispose();
                }
            }
            catch (Exception ex)
            {
                OKK.B(ex, this, enumerator, item);
                throw;
            }
        }

        /// <summary>
        /// Requires an equal HardwareType, then compares the names ignoring case under the current
        /// culture. For example, an identity named "Scanner" matches a profile named "SCANNER" of
        /// the same type. The same name with a different type does not match.
        /// </summary>
        private bool MatchesProfile(HardwareProfileIdentity identity)
        {
            try
            {
                int result;
                if (identity.HardwareType == HardwareProfile.HardwareType)
                {
                    result = ((string.Compare(identity.Name, HardwareProfile.Name, StringComparison.CurrentCultureIgnoreCase) == 0) ? 1 : 0);
                }
                else
                    result = 0;
                return result != 0;
            }
            catch (Exception ex)
            {
                OKK.D(ex, this, identity);
                throw;
            }
        }
    }
}
