/*
 * Backs the external-hardware page of the application preferences. It loads the hardware profiles
 * from the application service, groups them into one category view model per hardware type, and
 * tracks which profile is selected. Add, delete and rename happen only in memory: profile view
 * models removed from any category are collected by a CollectionChanged handler, and CommitValues
 * later deletes their files, saves every dirty profile into the hardware folder and asks the
 * service to refill its list. Selection reaches SelectedHardwareProfile through item and category
 * PropertyChanged handlers, and that property drives the delete command and the editing flag. The
 * constructor must set ApplicationService before loading, because loading reads AvailableHardware
 * from it.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Specialized;

using ScanMasterDesigner;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using WelveVex.ScanDevice.Base;
namespace A
{
    internal partial class HardwarePreferencesViewModel : PropertyStoreViewModelBase, ScanMasterDesigner.Framework.IProjectTypePreferenceEditor
    {
        private ScanMasterDesigner.Framework.IApplicationService applicationService;
        private System.Collections.ObjectModel.Collection<ScanMasterDesigner.Framework.Hardware.HardwareProfileIdentity> hardwareInUse;
        private System.Collections.ObjectModel.ObservableCollection<HardwareCategoryViewModel> hardwareCategories;
        /// <summary>
        /// Profile view models taken out of a category since this instance was built; CommitValues
        /// deletes the file of each one.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<HardwareProfileViewModel> removedHardwareProfileVMItems;
        /// <summary>
        /// The assignment order matters: the service and the removed-items list must exist before
        /// LoadHardwareCategories builds and subscribes the categories.
        /// </summary>
        public HardwarePreferencesViewModel(ScanMasterDesigner.Framework.IApplicationService applicationService, System.Collections.ObjectModel.Collection<ScanMasterDesigner.Framework.Hardware.HardwareProfileIdentity> hardwareInUse)
        {
            this.HardwareInUse = hardwareInUse;
            this.ApplicationService = applicationService;
            // Created before loading so that OnHardwareItemsCollectionChanged always has a list to
            // append to once categories are hooked up.
            this.RemovedHardwareProfileVMItems = new System.Collections.ObjectModel.ObservableCollection<HardwareProfileViewModel>();
            // Replaces HardwareCategories with a new collection and fills it from
            // ApplicationService.AvailableHardware.
            this.LoadHardwareCategories();
        }
        /// <summary>
        /// Every accessor and method in this class wraps its work in a try/catch that passes the
        /// exception, this instance and the current locals to OKK.D and then rethrows with a bare
        /// throw, so callers still receive the original exception and stack.
        /// </summary>
        private ScanMasterDesigner.Framework.IApplicationService ApplicationService
        {
            get
            {
                try
                {
                    return this.applicationService;
                }
                catch (System.Exception ex)
                {
                    OKK.D(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.applicationService = value;
                }
                catch (System.Exception ex)
                {
                    OKK.D(ex, this, value);
                    throw;
                }
            }
        }
        public System.Collections.ObjectModel.Collection<ScanMasterDesigner.Framework.Hardware.HardwareProfileIdentity> HardwareInUse
        {
            get
            {
                try
                {
                    return this.hardwareInUse;
                }
                catch (System.Exception ex)
                {
                    OKK.D(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.hardwareInUse = value;
                }
                catch (System.Exception ex)
                {
                    OKK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// A plain field-backed property with no change notification; LoadHardwareCategories
        /// assigns a fresh collection to it before filling it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<HardwareCategoryViewModel> HardwareCategories
        {
            get
            {
                try
                {
                    return this.hardwareCategories;
                }
                catch (System.Exception ex)
                {
                    OKK.D(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.hardwareCategories = value;
                }
                catch (System.Exception ex)
                {
                    OKK.D(ex, this, value);
                    throw;
                }
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<HardwareProfileViewModel> RemovedHardwareProfileVMItems
        {
            get
            {
                try
                {
                    return this.removedHardwareProfileVMItems;
                }
                catch (System.Exception ex)
                {
                    OKK.D(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.removedHardwareProfileVMItems = value;
                }
                catch (System.Exception ex)
                {
                    OKK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// A new DelegateCommand is built on every read, bound to OnAddHardware and given no
        /// can-execute check.
        /// </summary>
        public ScanMasterDesigner.Framework.Wpf.DelegateCommand AddHardwareCommand
        {
            get
            {
                ScanMasterDesigner.Framework.Wpf.DelegateCommand ex = default;
                try
                {
                    ex = new ScanMasterDesigner.Framework.Wpf.DelegateCommand(this.OnAddHardware);
                    return ex;
                }
                catch (System.Exception exception)
                {
                    OKK.D(exception, this, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// A new command is built on each read, with CanDeleteSelectedHardware deciding whether it
        /// can run.
        /// </summary>
        public ScanMasterDesigner.Framework.Wpf.DelegateCommand DeleteSelectedHardwareCommand
        {
            get
            {
                ScanMasterDesigner.Framework.Wpf.DelegateCommand ex = default;
                try
                {
                    ex = new ScanMasterDesigner.Framework.Wpf.DelegateCommand(this.OnDeleteSelectedHardware, this.CanDeleteSelectedHardware);
                    return ex;
                }
                catch (System.Exception exception)
                {
                    OKK.D(exception, this, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Evaluated on every read by asking UserManager about the external-hardware preference
        /// rule, cast to Feature; no value is cached.
        /// </summary>
        public bool IsPropertyEditable
        {
            get
            {
                bool ex = default;
                try
                {
                    ex = UserManager.IsFeatureAllowed((Feature)RuleMatrix.ApplicationRule.ModifyApplicationPreference.ExternalHardware);
                    return ex;
                }
                catch (System.Exception exception)
                {
                    OKK.D(exception, this, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Kept in the base class's property store under the expression for this property rather
        /// than in a field.
        /// </summary>
        public HardwareProfileViewModel SelectedHardwareProfile
        {
            get
            {
                HardwareProfileViewModel ex = default;
                try
                {
                    ex = GetFromStore(() => SelectedHardwareProfile);
                    return ex;
                }
                catch (System.Exception exception)
                {
                    OKK.D(exception, this, ex);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool valueChanged =
                    SetToStore(() => SelectedHardwareProfile, value);
                    // Raised after every set, whether or not the stored value changed, so a bound
                    // view re-reads IsHardwareProfilePropertyEditingEnabled each time the
                    // selection is written.
                    RaisePropertyChanged(() => IsHardwareProfilePropertyEditingEnabled);
                }
                catch (System.Exception exception)
                {
                    OKK.D(exception, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The selected profile's name, description and parameters can be edited; with a category
        /// or nothing selected there is nothing to edit.
        /// </summary>
        public bool IsHardwareProfilePropertyEditingEnabled => SelectedHardwareProfile != null;

        /// <summary>
        /// Works only when a profile is selected and the user confirms. The profile is then removed
        /// from the first category that holds it, and that removal fires
        /// OnHardwareItemsCollectionChanged, which queues it in RemovedHardwareProfileVMItems; its
        /// file stays on disk until CommitValues runs.
        /// </summary>
        private void DeleteSelectedHardware()
        {
            bool hasSelection = default(bool); bool confirmed = default(bool);
            IEnumerator<HardwareCategoryViewModel> categoryEnumerator = default(IEnumerator<HardwareCategoryViewModel>);
            HardwareCategoryViewModel category = default(HardwareCategoryViewModel);
            bool containsSelection = default(bool);

            try
            {
                hasSelection = SelectedHardwareProfile != null;
                if (hasSelection)
                {
                    // The buttons shown and the result that counts as confirmation both come from
                    // PJK.A values; the result is compared as an int, and the profile's name fills
                    // the question text.
                    confirmed = (int)MessageBoxUtil.ShowQuestion(LocalizingResources.Application_AreYouSureYouWantToDelete,
                    (System.Windows.Forms.MessageBoxButtons)PJK.A(10468), SelectedHardwareProfile.Name) == PJK.A(10480);
                    if (confirmed)
                    {
                        // Walking the enumerator by hand and disposing it in finally behaves like
                        // a foreach loop.
                        categoryEnumerator = this.HardwareCategories.GetEnumerator();
                        try
                        {
                            while (categoryEnumerator.MoveNext())
                            {
                                category = categoryEnumerator.Current;
                                containsSelection = category.HardwareItems.Contains(SelectedHardwareProfile);
                                if (containsSelection)
                                {
                                    category.HardwareItems.Remove(SelectedHardwareProfile);
                                    // Stopping at the first category that held the profile means
                                    // at most one Remove call and one CollectionChanged event per
                                    // delete.
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            if (categoryEnumerator != null)
                            {
                                categoryEnumerator.Dispose();
                            }
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this, hasSelection, confirmed, categoryEnumerator, category, containsSelection);
                throw;
            }
        }
        /// <summary>
        /// Shows the import dialog modally with a HardwareImportViewModel that is given this
        /// instance. On acceptance the imported profile's name is checked against every item in
        /// every category: a match shows an error and returns without adding anything, and the
        /// return still runs the finally that disposes the enumerator.
        /// </summary>
        private void ImportHardware()
        {
            HardwareImportViewModel importViewModel = default(HardwareImportViewModel);
            ScanMasterDesigner.ApplicationPreferenceControls.General.Hardware.HardwareImportView importView = default(ScanMasterDesigner.ApplicationPreferenceControls.General.Hardware.HardwareImportView);
            bool accepted = default(bool);
            System.Nullable<bool> dialogResult = default(System.Nullable<bool>);
            ScanMasterDesigner.Framework.Hardware.HardwareProfile importedProfile = default(ScanMasterDesigner.Framework.Hardware.HardwareProfile);
            IEnumerator<HardwareCategoryViewModel> categoryEnumerator = default(IEnumerator<HardwareCategoryViewModel>);
            HardwareCategoryViewModel category = default(HardwareCategoryViewModel);
            bool nameExists = default(bool);

            try
            {
                importViewModel = new HardwareImportViewModel(this);
                importView = new ScanMasterDesigner.ApplicationPreferenceControls.General.Hardware.HardwareImportView();
                importView.DataContext = importViewModel;

                dialogResult = WindowHelper.ShowDialog(importView);
                // The nullable dialog result is read through Value, so the accepted flag is
                // exactly what the dialog returned.
                accepted = dialogResult.Value;
                if (accepted)
                {
                    //if duplicated send error message
                    importedProfile = importViewModel.GetImportedProfile();
                    categoryEnumerator = this.HardwareCategories.GetEnumerator();
                    try
                    {
                        while (categoryEnumerator.MoveNext())
                        {
                            category = categoryEnumerator.Current;

                            // Any stops at the first item in the category with an equal name; the
                            // second IsEqual argument is a bool taken from PJK.A.
                            nameExists = category.HardwareItems.Any(item => item.Name.IsEqual(importedProfile.Name, PJK.A(14956) != 0));
                            if (nameExists)
                            {
                                MessageBoxUtil.ShowError(
                                LocalizingResources.ErrorMsg_HardwarePreferences_AlreadyExistName, importedProfile.Name);
                                return;
                            }
                        }
                    }
                    finally
                    {
                        if (categoryEnumerator != null)
                        {
                            categoryEnumerator.Dispose();
                        }
                    }
                    // Clearing FileName ties the imported profile to no file. Later, when it is
                    // saved as dirty or queued as removed, DeleteFileIfExists gets an empty path,
                    // for which File.Exists returns false, so the file it was imported from is
                    // never deleted.
                    importedProfile.FileName = string.Empty;
                    // Puts the profile under the category that matches its hardware type, creating
                    // that category if none exists yet.
                    this.AddHardwareProfile(importedProfile);
                }
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this, importViewModel, importView, accepted, dialogResult, importedProfile, categoryEnumerator, category, nameExists);
                throw;
            }
        }
        /// <summary>
        /// Serves both the initial load and import. It finds the first category whose HardwareType
        /// equals the profile's type, creates and subscribes a category when there is none, then
        /// wraps the profile in a view model, subscribes to it and appends it. Example: loading two
        /// profiles of type T and one of type U yields two categories, T holding two items and U
        /// holding one.
        /// </summary>
        private void AddHardwareProfile(ScanMasterDesigner.Framework.Hardware.HardwareProfile profile)
        {
            HardwareCategoryViewModel category = default(HardwareCategoryViewModel);
            HardwareProfileViewModel hardwareItem = default(HardwareProfileViewModel);
            bool isNewCategory = default(bool);

            try
            {
                category = this.HardwareCategories.Where(hardwareCategory => hardwareCategory.HardwareType == profile.HardwareType).FirstOrDefault();

                isNewCategory = category == null;
                if (isNewCategory)
                {
                    category = new HardwareCategoryViewModel(profile.HardwareType);
                    this.HardwareCategories.Add(category);
                    // Handlers are attached only when a category is created, and categories are
                    // created only here, so each category is subscribed exactly once.
                    category.PropertyChanged += this.OnCategoryPropertyChanged;
                    // Add events raised by later appends reach this handler too, but it acts only
                    // on the action value it tests for.
                    category.HardwareItems.CollectionChanged += this.OnHardwareItemsCollectionChanged;
                }
                hardwareItem = HardwareProfileViewModel.Create(profile, this);
                // The item is subscribed before it is added, so a selection change raised while it
                // is being inserted already reaches OnHardwareItemPropertyChanged.
                hardwareItem.PropertyChanged += this.OnHardwareItemPropertyChanged;
                category.HardwareItems.Add(hardwareItem);
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this, profile, category, hardwareItem, isNewCategory);
                throw;
            }
        }

        /// <summary>
        /// When e.Action equals the value from PJK.A(10492), every entry in OldItems is cast to
        /// HardwareProfileViewModel and appended to RemovedHardwareProfileVMItems. Every other
        /// action is ignored.
        /// </summary>
        private void OnHardwareItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isRemove = default(bool);

            try
            {
                isRemove = (int)e.Action == PJK.A(10492);
                if (isRemove)
                {
                    e.OldItems.Cast<HardwareProfileViewModel>().ForEach(this.AddRemovedHardwareProfile);
                }
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this, sender, e, isRemove);
                throw;
            }
        }
        /// <summary>
        /// Rebuilds the category tree from the service's profiles in their given order. If the
        /// count is above PJK.A(10496), it then finds the category of the first profile and sets
        /// IsSelected on that category's item at index PJK.A(10500) to the flag from PJK.A(10504).
        /// </summary>
        private void LoadHardwareCategories()
        {
            System.Collections.Generic.IEnumerable<ScanMasterDesigner.Framework.Hardware.HardwareProfile> availableHardware = default(System.Collections.Generic.IEnumerable<ScanMasterDesigner.Framework.Hardware.HardwareProfile>);
            System.Collections.Generic.IEnumerator<ScanMasterDesigner.Framework.Hardware.HardwareProfile> profileEnumerator = default(System.Collections.Generic.IEnumerator<ScanMasterDesigner.Framework.Hardware.HardwareProfile>);
            ScanMasterDesigner.Framework.Hardware.HardwareProfile profile = default(ScanMasterDesigner.Framework.Hardware.HardwareProfile);
            bool hasHardware = default(bool);
            ScanMasterDesigner.Framework.Hardware.HardwareProfile firstProfile = default(ScanMasterDesigner.Framework.Hardware.HardwareProfile);
            bool hasFirstProfile = default(bool);
            HardwareCategoryViewModel firstCategory = default(HardwareCategoryViewModel);

            try
            {
                this.HardwareCategories = new ObservableCollection<HardwareCategoryViewModel>();

                // This sequence is enumerated three times: by the loop, by Count() and by First().
                availableHardware = this.ApplicationService.AvailableHardware;

                profileEnumerator = availableHardware.GetEnumerator();
                try
                {
                    while (profileEnumerator.MoveNext())
                    {
                        profile = profileEnumerator.Current;

                        this.AddHardwareProfile(profile);
                    }
                }
                finally
                {
                    if (profileEnumerator != null)
                    {
                        profileEnumerator.Dispose();
                    }
                }

                // Checked after the loop, so the categories already exist when the first profile's
                // category is looked up.
                hasHardware = availableHardware.Count() > PJK.A(10496);
                if (hasHardware)
                {
                    firstProfile = availableHardware.First();

                    hasFirstProfile = firstProfile != null;
                    if (hasFirstProfile)
                    {
                        // The lookup uses the first profile's hardware type, so it finds the
                        // category that the loop created or reused for that profile.
                        firstCategory = this.HardwareCategories.Where(hardwareCategory => hardwareCategory.HardwareType == firstProfile.HardwareType).FirstOrDefault();
                        firstCategory.HardwareItems[PJK.A(10500)].IsSelected = PJK.A(10504) != 0;
                    }
                }
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this, availableHardware, profileEnumerator, profile, hasHardware, firstProfile, hasFirstProfile, firstCategory);
                throw;
            }
        }
        /// <summary>
        /// When the reported property name equals OJK.A(25317) and the category now reports
        /// IsSelected, the selected profile is cleared. Editing is then turned off, because
        /// IsHardwareProfilePropertyEditingEnabled depends only on a non-null selection.
        /// </summary>
        private void OnCategoryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            bool isSelectionChange = default(bool); bool isSelected = default(bool);

            try
            {
                isSelectionChange = e.PropertyName == OJK.A(25317);
                if (isSelectionChange)
                {
                    // The sender is cast with as and dereferenced directly, so this handler relies
                    // on being attached only to HardwareCategoryViewModel instances, which
                    // AddHardwareProfile ensures.
                    isSelected = (sender as HardwareCategoryViewModel).IsSelected;
                    if (isSelected)
                    {
                        this.SelectedHardwareProfile = null;
                    }
                }
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this, sender, e, isSelectionChange, isSelected);
                throw;
            }
        }
        /// <summary>
        /// Only an item that reports itself selected changes SelectedHardwareProfile. An item
        /// becoming unselected clears nothing; in this class the selection is replaced only when
        /// another item or a category reports itself selected.
        /// </summary>
        private void OnHardwareItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            bool isSelectionChange = default(bool); HardwareProfileViewModel hardwareItem = default(HardwareProfileViewModel);
            bool isSelected = default(bool);

            try
            {
                isSelectionChange = e.PropertyName == OJK.A(25317);
                if (isSelectionChange)
                {
                    hardwareItem = sender as HardwareProfileViewModel;
                    isSelected = hardwareItem.IsSelected;
                    if (isSelected)
                    {
                        this.SelectedHardwareProfile = hardwareItem;
                    }
                }
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this, sender, e, isSelectionChange, hardwareItem, isSelected);
                throw;
            }
        }
        /// <summary>
        /// Removes a profile file if one is present. An IOException from the delete is swallowed so
        /// that one file that cannot be deleted does not stop CommitValues. Any other exception
        /// from File.Exists or File.Delete reaches the outer catch and is rethrown; a null or empty
        /// name makes File.Exists return false, so nothing happens.
        /// </summary>
        private static void DeleteFileIfExists(string fileName)
        {
            bool exists = default(bool);

            try
            {
                exists = File.Exists(fileName);
                if (exists)
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (IOException)
                    { }
                }
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, fileName, exists);
                throw;
            }
        }
        /// <summary>
        /// The name is checked in two stages. First UserTextInputValidator checks the text itself
        /// and may fill errorMessage; if its result, as 0 or 1, equals PJK.A(10508), the first
        /// stage decides the result. Otherwise every item in every category except hardwareItem
        /// itself is compared with name, and the first match sets the same-name message and returns
        /// at once. Because all categories are scanned, a name held by an item of another hardware
        /// type also counts as taken.
        /// </summary>
        public bool ValidateHardwareName(HardwareProfileViewModel hardwareItem, string name, out string errorMessage)
        {
            bool isInvalid = default(bool); bool result = default(bool);
            IEnumerator<HardwareCategoryViewModel> categoryEnumerator = default(IEnumerator<HardwareCategoryViewModel>);
            HardwareCategoryViewModel category = default(HardwareCategoryViewModel);
            IEnumerator<HardwareProfileViewModel> itemEnumerator = default(IEnumerator<HardwareProfileViewModel>);
            HardwareProfileViewModel otherItem = default(HardwareProfileViewModel);
            bool isDuplicate = default(bool);
            // An out parameter must be assigned on every path, so it starts as null before the
            // validator or the duplicate scan writes a message.
            errorMessage = null;

            try
            {
                isInvalid = (UserTextInputValidator.IsValidShapeOrLayerEntityName(name,
                LocalizingResources.ApplicationPreferences_Hardware, out errorMessage) ? 1 : 0) == PJK.A(10508);
                if (isInvalid)
                {
                    result = PJK.A(10512) != 0;
                }
                else
                {
                    categoryEnumerator = this.HardwareCategories.GetEnumerator();
                    try
                    {
                        while (categoryEnumerator.MoveNext())
                        {
                            category = categoryEnumerator.Current;
                            itemEnumerator = category.HardwareItems.GetEnumerator();
                            try
                            {
                                while (itemEnumerator.MoveNext())
                                {
                                    otherItem = itemEnumerator.Current;
                                    // The reference check keeps the item being renamed from
                                    // matching its own current name. For any other item, a match
                                    // is a string.Compare result equal to PJK.A(10520) under the
                                    // StringComparison taken from PJK.A(10516).
                                    isDuplicate = (hardwareItem == otherItem
                                        ? PJK.A(10524)
                                        : (string.Compare(name, otherItem.Name, (StringComparison)PJK.A(10516)) == PJK.A(10520) ? 1 : 0)) != 0;
                                    if (isDuplicate)
                                    {
                                        errorMessage = LocalizingResources.ErrorMsg_HardwarePreferences_SameName;
                                        // Returning from inside both try blocks still runs both
                                        // finally blocks, so the item and category enumerators are
                                        // disposed.
                                        return PJK.A(10528) != 0;
                                    }
                                }
                            }
                            finally
                            {
                                if (itemEnumerator != null)
                                {
                                    itemEnumerator.Dispose();
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (categoryEnumerator != null)
                        {
                            categoryEnumerator.Dispose();
                        }
                    }
                    // Reached only when the name passed the validator and no other item held it.
                    result = PJK.A(10532) != 0;
                }
                return result;
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this, hardwareItem, name, errorMessage, isInvalid, result, categoryEnumerator, category, itemEnumerator, otherItem, isDuplicate);
                throw;
            }
        }

        /// <summary>
        /// CategoryName and ItemName each return a fixed localized resource string that is looked
        /// up on every read.
        /// </summary>
        public string CategoryName
        {
            get
            {
                string ex = default;
                try
                {
                    ex = LocalizingResources.ApplicationPreferences_Hardware;
                    return ex;
                }
                catch (System.Exception exception)
                {
                    OKK.D(exception, this, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Writes the in-memory edits to disk in a fixed order. First it deletes the files of all
        /// removed profiles. Then, for each dirty item, it deletes the item's old file, applies its
        /// changes and saves it under a path built from its name. Finally it refills the service's
        /// list. Deleting removed files first matters when a removed profile's file and a newly
        /// saved one share a path: in the other order, the newly saved file would be deleted.
        /// </summary>
        public void CommitValues()
        {
            System.Collections.Generic.IEnumerator<HardwareProfileViewModel> removedEnumerator = default(System.Collections.Generic.IEnumerator<HardwareProfileViewModel>);
            HardwareProfileViewModel removedItem = default(HardwareProfileViewModel); IEnumerator<HardwareCategoryViewModel> categoryEnumerator = default(IEnumerator<HardwareCategoryViewModel>);
            HardwareCategoryViewModel category = default(HardwareCategoryViewModel); IEnumerator<HardwareProfileViewModel> itemEnumerator = default(IEnumerator<HardwareProfileViewModel>);
            HardwareProfileViewModel hardwareItem = default(HardwareProfileViewModel); bool isDirty = default(bool); string filePath = default(string);

            try
            {
                removedEnumerator = this.RemovedHardwareProfileVMItems.GetEnumerator();
                try
                {
                    while (removedEnumerator.MoveNext())
                    {
                        removedItem = removedEnumerator.Current;
                        // Uses the FileName held by the removed item's profile; imported profiles
                        // have an empty one, so nothing is deleted for them.
                        DeleteFileIfExists(removedItem.HardwareProfile.FileName);
                    }
                }
                finally
                {
                    if (removedEnumerator != null)
                    {
                        removedEnumerator.Dispose();
                    }
                }

                categoryEnumerator = this.HardwareCategories.GetEnumerator();
                try
                {
                    while (categoryEnumerator.MoveNext())
                    {
                        category = categoryEnumerator.Current;
                        itemEnumerator = category.HardwareItems.GetEnumerator();
                        try
                        {
                            while (itemEnumerator.MoveNext())
                            {
                                hardwareItem = itemEnumerator.Current;
                                isDirty = hardwareItem.IsDirty;
                                if (isDirty)
                                {
                                    // The old file is deleted before the new save. After a rename,
                                    // the file under the old name therefore goes away, and when
                                    // the name is unchanged the same path is deleted and then
                                    // written again.
                                    DeleteFileIfExists(hardwareItem.HardwareProfile.FileName);
                                    // The path is built from the view model's Name, as it stands
                                    // before ApplyChanges, inside ApplicationFolders.Hardware,
                                    // followed by the suffix from OJK.A(25847).
                                    filePath = Path.Combine(ApplicationFolders.Hardware, hardwareItem.Name + OJK.A(25847));
                                    hardwareItem.ApplyChanges();
                                    // Saved after ApplyChanges so that the profile written to disk
                                    // holds the applied edits.
                                    ScanMasterDesigner.Framework.Hardware.HardwareProfile.SaveHardwareProfile(hardwareItem.HardwareProfile, filePath);
                                }
                            }
                        }
                        finally
                        {
                            if (itemEnumerator != null)
                            {
                                itemEnumerator.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    if (categoryEnumerator != null)
                    {
                        categoryEnumerator.Dispose();
                    }
                }
                // Called only after every delete and save above has finished without throwing.
                this.ApplicationService.RefillAvailableHardware();
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this, removedEnumerator, removedItem, categoryEnumerator, category, itemEnumerator, hardwareItem, isDirty, filePath);
                throw;
            }
        }
        public string ItemName
        {
            get
            {
                string ex = default;
                try
                {
                    ex = LocalizingResources.ApplicationPreferences_ExternalHardware;
                    return ex;
                }
                catch (System.Exception exception)
                {
                    OKK.D(exception, this, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns the constant from PJK.A(10584) whatever the current state is; name checks are
        /// done per item through ValidateHardwareName.
        /// </summary>
        public bool ValidateValues()
        {
            bool ex = default;
            try
            {
                ex = PJK.A(10584) != 0;
                return ex;
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this, ex);
                throw;
            }
        }

        /// <summary>
        /// A new DataTemplate is built on each read, and its visual tree is a single HardwarePreferencePageView element.
        /// </summary>
        public System.Windows.DataTemplate Template
        {
            get
            {
                System.Windows.DataTemplate ex = default;
                System.Windows.FrameworkElementFactory factory = default;
                System.Windows.DataTemplate template = default;
                try
                {
                    ex = new System.Windows.DataTemplate();

                    factory = new System.Windows.FrameworkElementFactory(typeof(HardwarePreferencePageView));
                    ex.VisualTree = factory;
                    template = ex;
                    return template;
                }
                catch (System.Exception exception)
                {
                    OKK.D(exception, this, ex, factory, template);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns this instance, so the page's template and its data come from the same object.
        /// </summary>
        public object ViewModel
        {
            get
            {
                object ex = default;
                try
                {
                    ex = this;
                    return ex;
                }
                catch (System.Exception exception)
                {
                    OKK.D(exception, this, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// The add command's handler only calls ImportHardware, which owns the dialog and the
        /// duplicate-name check.
        /// </summary>
        private void OnAddHardware()
        {
            try
            {
                this.ImportHardware();
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this);
                throw;
            }
        }

        private void OnDeleteSelectedHardware()
        {
            try
            {
                this.DeleteSelectedHardware();
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this);
                throw;
            }
        }

        /// <summary>
        /// With a selection, the answer is whether IsHardwareInUse, as 0 or 1, equals PJK.A(10588);
        /// with no selection it is the constant from PJK.A(10592). The value is worked out afresh
        /// on every call.
        /// </summary>
        private bool CanDeleteSelectedHardware()
        {
            try
            {
                bool ex;
                if (this.SelectedHardwareProfile != null)
                {
                    ex = (this.SelectedHardwareProfile.IsHardwareInUse ? 1 : 0) == PJK.A(10588);
                }
                else
                    ex = PJK.A(10592) != 0;
                return ex;
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Appends without checking for duplicates; this is called once for each entry in a removal
        /// event's OldItems.
        /// </summary>
        private void AddRemovedHardwareProfile(HardwareProfileViewModel hardwareItem)
        {
            try
            {
                this.RemovedHardwareProfileVMItems.Add(hardwareItem);
            }
            catch (System.Exception exception)
            {
                OKK.D(exception, this, hardwareItem);
                throw;
            }
        }
    }

}
