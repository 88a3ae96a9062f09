/*
 * Builds and maintains the data behind the application's ribbon: a default Home tab, the
 * application menu, the help and log-in buttons, the recent-document list and the keyboard
 * shortcuts. The constructor builds these in a fixed order and then subscribes to preference
 * changes, so the recent documents and key bindings can refresh later. Ribbon items and key
 * bindings pass a command name string to one pair of handlers. IsButtonCommand decides whether a
 * name is enabled from license features, user rules and whether a project editor is active, and
 * ProcessButtonCommand runs the action, passing names it does not know to the active editor.
 * UpdateRibbonTabs switches the shown tabs between the defaults and the active editor's tabs, and
 * nearly every member logs any exception through Trace and rethrows it.
 */
using ScanMasterDesigner;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.View;
using ScanMasterDesigner.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.License;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Handles client interaction for ribbon bar and ribbon QAT. 
    /// </summary>
    class RibbonManagerVM : PropertyStoreViewModelBase, IRibbonManager
    {
        /// <summary>
        /// Ribbon item data for new project.
        /// </summary>
        private RibbonButtonData newData_ = null;
        /// <summary>
        /// Backing field for <see cref="ResourceKeySet"/>.
        /// </summary>
        private SortedSet<string> resourceKeySet_ = null;
        /// <summary>
        /// Backing field for <see cref="ApplicationService"/>.
        /// </summary>
        private IApplicationService applicationService_ = null;
        /// <summary>
        /// Backing field for <see cref="RibbonTabDataCollectionDefault"/>.
        /// </summary>
        private ObservableCollection<RibbonTabData> ribbonTabDataCollectionDefault_ = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonManagerVM"/> class.
        /// </summary>
        /// <param name="applicationService">Application service instance.</param>
        public RibbonManagerVM(IApplicationService applicationService)
        {
            // Assigned first because every later step reads the service, through
            // ProjectTypeManagers, ProjectEditorManager or UserAccountManager.
            ApplicationService = applicationService;
            // The default collection must exist before AddHomeTab adds the Home tab to it, and the
            // shown collection must exist before UpdateRibbonTabs copies tabs into it.
            RibbonTabDataCollectionDefault = new ObservableCollection<RibbonTabData>();
            RibbonTabDataCollection = new ObservableCollection<RibbonTabData>();
            // UpdateRibbonTabs clears this collection, so it has to exist before that call.
            ContextualRibbonTabGroupDataCollection = new ObservableCollection<ContextualRibbonTabGroupData>();
            // UpdateApplicationInputBindings clears and refills this collection, so it must exist
            // first.
            InputBindingCollection = new ObservableCollection<InputBinding>();
            // Builds the Home tab with its Standard group. Along the way this calls
            // UpdateApplicationMenu, which assigns newData_.
            AddHomeTab();
            // Builds the application menu. This calls UpdateApplicationMenu again, so after
            // construction newData_ refers to the last new-project button created for the
            // application menu, not for the Home tab.
            InitializeCommandBindings();
            // With no active editor, this copies the default Home tab into the shown tabs. It also
            // rebuilds the key bindings on its way out.
            UpdateRibbonTabs();
            // Clears and rebuilds the key bindings from the preference shortcuts, the global scan
            // project shortcuts and any active editor's shortcuts.
            UpdateApplicationInputBindings();
            AddHelpRibbonSplitButton();
            // Must run after the service is set, because AddLogInRibbonMenuButton ends by calling
            // UpdateRibbonButtons, which reads the current user and UserAccountManager.
            AddLogInRibbonMenuButton();
            // From here on, the handler reacts only to the "RecentDocuments" and "Top" preference
            // changes. No matching unsubscribe appears in this class.
            applicationService.ApplicationPreference.ApplicationPreferenceChanged += ApplicationPreference_ApplicationPreferenceChanged;
        }

        #region Properties and fields

        /// <summary>
        /// Gets QAT items in QAT bar.
        /// </summary>
        /// <exception cref="InvalidOperationException">Raised when items in Quick Access Toolbar cannot be retrieved from the <see cref="RibbonTab"/>
        /// list.</exception>
        public Collection<RibbonQatItem> QatItems
        {
            get
            {
                try
                {
                    // The result depends on which tabs are shown at the moment, because the helper
                    // is given the live RibbonTabDataCollection together with the QAT control.
                    return RibbonQatHelper.GetQatItems(RibbonQuickAccessToolBar, RibbonTabDataCollection);
                }
                catch (Exception ex)
                {
                    // Logs the full exception text and rethrows with a bare throw so the original
                    // stack trace is kept. The same pattern repeats in almost every member below.
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets the <see cref="RibbonQuickAccessToolBar"/> instance that represents Quick Access Toolbar (QAT).
        /// </summary>
        public RibbonQuickAccessToolBar RibbonQuickAccessToolBar
        {
            get
            {
                try
                {
                    // The QAT control belongs to the application service. This class only passes
                    // it on to RibbonQatHelper.
                    return ApplicationService.RibbonQuickAccessToolBar;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets View model/manager instance for ribbon button/menu.
        /// </summary>
        public IApplicationService ApplicationService
        {
            get
            {
                try
                {
                    // Plain field access. It is set once, by the constructor, through the private
                    // setter.
                    return applicationService_;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            private set
            {
                try
                {
                    applicationService_ = value;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets or sets a collection of <see cref="RibbonTabData"/> instances used by an instance of <see cref="RibbonTabItemsControl"/>.
        /// </summary>
        public ObservableCollection<RibbonTabData> RibbonTabDataCollection
        {
            get
            {
                try
                {
                    // The value lives in the base class's property store rather than in a field of
                    // this class, and the lambda names the entry to read.
                    return GetFromStore(() => RibbonTabDataCollection);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            private set
            {
                try
                {
                    // Only the constructor replaces the collection. UpdateRibbonTabs changes its
                    // contents in place, so anything bound to this instance keeps receiving
                    // collection-change events.
                    SetToStore(() => RibbonTabDataCollection, value);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets or sets a collection of <see cref="ContextualRibbonTabGroup"/> instances used by an instance of <see cref="RibbonTabHeadersItemsControl"/>.
        /// </summary>
        public ObservableCollection<ContextualRibbonTabGroupData> ContextualRibbonTabGroupDataCollection
        {
            get
            {
                try
                {
                    // Read from the property store. UpdateRibbonTabs clears and refills this same
                    // instance rather than replacing it.
                    return GetFromStore(() => ContextualRibbonTabGroupDataCollection);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            private set
            {
                try
                {
                    // Only the constructor assigns this collection.
                    SetToStore(() => ContextualRibbonTabGroupDataCollection, value);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets or sets the default ribbon tabs shown when no project editor is active.
        /// </summary>
        private ObservableCollection<RibbonTabData> RibbonTabDataCollectionDefault
        {
            get
            {
                try
                {
                    // Holds only the Home tab built by AddHomeTab. UpdateRibbonTabs copies it into
                    // the shown tabs whenever no project editor is active.
                    return ribbonTabDataCollectionDefault_;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    ribbonTabDataCollectionDefault_ = value;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets command to be executed when a ribbon button with the same name is clicked.
        /// </summary>
        public DelegateCommand<object> ToolItemCommand
        {
            get
            {
                try
                {
                    // A new command object is created on every read. Each ribbon item keeps the
                    // instance it was given when it was built. CanExecute goes to IsButtonCommand
                    // and Execute to ProcessButtonCommand, and both treat the parameter as the
                    // command name string.
                    return new DelegateCommand<object>(ExecuteButtonCommand, CanExecuteButtonCommand);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Determines whether ribbon should be minimized.
        /// </summary>
        public bool IsMinimized
        {
            get
            {
                try
                {
                    // Inverts the stored flag: RibbonExpanded true gives IsMinimized false.
                    // Nothing is cached here, so the preference object is always the source of
                    // truth.
                    return ApplicationService.ApplicationPreference.RibbonExpanded == false;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    // Writes through to preferences immediately. Setting true stores
                    // RibbonExpanded = false.
                    ApplicationService.ApplicationPreference.RibbonExpanded = (value == false);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Determines whether Quick Access Tools positioned below the Ribbon or above it.
        /// </summary>
        public bool ShowQuickAccessToolsOnTop
        {
            get
            {
                try
                {
                    // Pass-through to the preference object, which holds the value.
                    return ApplicationService.ApplicationPreference.ShowQuickAccessToolsOnTop;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    ApplicationService.ApplicationPreference.ShowQuickAccessToolsOnTop = value;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets or sets a collection of <see cref="RibbonItemData"/> instances used by application menu.
        /// </summary>
        public ObservableCollection<RibbonItemData> ApplicationMenuItemDataCollection
        {
            get
            {
                try
                {
                    // Filled by InitializeCommandBindings with the new-project entries followed by
                    // six fixed file commands.
                    return GetFromStore(() => ApplicationMenuItemDataCollection);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            private set
            {
                try
                {
                    SetToStore(() => ApplicationMenuItemDataCollection, value);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets a collection of recent documents to be displayed in the application menu.
        /// </summary>
        /// <remarks>Collection is in-project backward order. That is, the first recent document is
        /// at the end of the collection.</remarks>
        public ICollection<Tuple<RecentItem, ICommand>> RecentDocuments
        {
            get
            {
                try
                {
                    // A fresh collection is built on every read, so a bound view sees new entries
                    // or thumbnails only after OnRecentFileChanged raises the change notification.
                    ICollection<Tuple<RecentItem, ICommand>> result = new Collection<Tuple<RecentItem, ICommand>>();

                    // Walks the preference list from its last index down to 0, so the order is
                    // reversed. For a preference list [A, B, C] the result is [C, B, A]. An empty
                    // preference list yields an empty collection.
                    for (int i = ApplicationService.ApplicationPreference.RecentDocuments.Count - 1; i >= 0; i--)
                    {
                        // The preference list is converted with ToCollection on each pass and
                        // indexed with i. Each entry gets its own command that opens that item
                        // through ExecuteRecentWalkCommand.
                        var pair = new Tuple<RecentItem, ICommand>(ApplicationService.ApplicationPreference.RecentDocuments.ToCollection()[i],
                            new DelegateCommand<RecentItem>(ExecuteRecentWalkCommand));
                        foreach (var projectTypeManager in this.ApplicationService.ProjectTypeManagers)
                        {
                            // Thumbnails come only from a manager whose runtime type name is
                            // exactly "ScanProjectTypeManager". Because the match is on a string,
                            // renaming that class would silently stop thumbnails from appearing.
                            if (projectTypeManager.GetType().Name == "ScanProjectTypeManager")
                            {
                                // Asks for a 100 by 100 preview of the file. A null result leaves
                                // the item's ThumbnailPreview as it was.
                                var image = projectTypeManager.GetProjectThumbnail(pair.Item1.FileName, 100, 100);
                                if (image != null)
                                {
                                    // Converts the drawing Image into a WPF BitmapImage so the
                                    // application menu can show it.
                                    pair.Item1.ThumbnailPreview = ConvertImage(image);
                                }
                            }
                        }

                        result.Add(pair);
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Converts a <see cref="Image"/> to a <see cref="BitmapImage"/>.
        /// </summary>
        /// <param name="image">Image object returning thumbnail preview for a project file.</param>
        /// <returns>BitmapImage object.</returns>
        static BitmapImage ConvertImage(Image image)
        {
            // Declared outside the try so the stream variable is in scope for the whole method.
            MemoryStream stream = null;

            try
            {
                stream = new MemoryStream();
                // Encodes the image as JPEG into memory. JPEG has no alpha channel, so any
                // transparency in the thumbnail is flattened.
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                // Rewinds the stream to the start. After Save the position is at the end, and
                // without this step the bitmap would find no data to decode.
                stream.Seek(0, SeekOrigin.Begin);
                var thumbnailPreview = new BitmapImage();
                // In WPF, BeginInit and EndInit bracket the property setup, and EndInit starts
                // building the bitmap from StreamSource.
                thumbnailPreview.BeginInit();
                thumbnailPreview.StreamSource = stream;
                thumbnailPreview.EndInit();

                return thumbnailPreview;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Gets command to be executed when log on/off button is clicked.
        /// </summary>
        public DelegateCommand LogOutCommand
        {
            get
            {
                try
                {
                    // Runs the same log-off action as the "LogOff" command name but has no
                    // can-execute check, so it never consults IsButtonCommand.
                    return new DelegateCommand(ExecuteLogOutCommand);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets command to be executed when change password button is clicked.
        /// </summary>
        public DelegateCommand ChangePasswordCommand
        {
            get
            {
                try
                {
                    // Calls the static UserManager directly. Like the help, license and about
                    // commands below, it bypasses IsButtonCommand.
                    return new DelegateCommand(() => UserManager.TryToChangePassword());
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets command to be executed when help button is clicked.
        /// </summary>
        public DelegateCommand HelpCommand
        {
            get
            {
                try
                {
                    // Opens the help file through ShowHelp. If the file is missing, nothing
                    // happens.
                    return new DelegateCommand(() => ShowHelp());
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets command to be executed when license button is clicked.
        /// </summary>
        public DelegateCommand LicenseCommand
        {
            get
            {
                try
                {
                    // Opens license configuration directly, with no check of the license-upload
                    // rule that the "License" command name goes through.
                    return new DelegateCommand(() => FeatureManager.ConfigureLicense());
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets command to be executed when about button is clicked.
        /// </summary>
        public DelegateCommand AboutCommand
        {
            get
            {
                try
                {
                    // Shows the modal about dialog through ShowAbout.
                    return new DelegateCommand(() => ShowAbout());
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Determines whether log on/off operation is enabled.
        /// </summary>
        public bool IslogInEnabled
        {
            get
            {
                try
                {
                    // Held in the property store. This class never writes a value to it.
                    return GetFromStore(() => IslogInEnabled);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => IslogInEnabled, value);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Determines whether application menu in menu state is open.
        /// </summary>
        public bool IsApplicationMenuOpened
        {
            get
            {
                try
                {
                    // ExecuteRecentWalkCommand sets this to false after opening a file, which
                    // closes the application menu when the view is bound to this property.
                    return GetFromStore(() => IsApplicationMenuOpened);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => IsApplicationMenuOpened, value);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets or sets <see cref="RibbonSplitButtonData"/> instance.
        /// </summary>
        public RibbonSplitButtonData HelpRibbonSplitButton
        {
            get
            {
                try
                {
                    // Assigned once by AddHelpRibbonSplitButton during construction.
                    return GetFromStore(() => HelpRibbonSplitButton);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => HelpRibbonSplitButton, value);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets or sets <see cref="RibbonMenuButtonData"/> instance.
        /// </summary>
        public RibbonMenuButtonData LogInRibbonMenuButton
        {
            get
            {
                try
                {
                    // Assigned by AddLogInRibbonMenuButton. UpdateRibbonButtons reads it without a
                    // null check, so it must be set before that call.
                    return GetFromStore(() => LogInRibbonMenuButton);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => LogInRibbonMenuButton, value);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets preference ribbon button data items.
        /// </summary>
        public RibbonButtonData ShowPreferencesButtonData
        {
            get
            {
                // A new item is built on every read, each with its own ToolItemCommand instance.
                RibbonButtonData ribbonButtonData = null;

                try
                {
                    ribbonButtonData = new RibbonButtonData();
                    // This name is enabled in IsButtonCommand when the user may view preferences
                    // or has admin rights. ProcessButtonCommand opens ApplicationPreferenceView
                    // for it.
                    ribbonButtonData.CommandName = "ShowApplicationPreferenceExtender";
                    ribbonButtonData.Label = LocalizingResources.RibbonManager_Preferences;
                    ribbonButtonData.ToolTipTitle = LocalizingResources.RibbonManager_Preferences;
                    ribbonButtonData.ToolTipDescription = LocalizingResources.RibbonManager_PreferencesDesc;
                    ribbonButtonData.Command = ToolItemCommand;
                    ribbonButtonData.CanAddToQuickAccessToolBar = true;
                    // Called after CommandName is set, because SetImage builds its resource keys
                    // from the command name.
                    SetImage(ribbonButtonData);

                    return ribbonButtonData;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets exit button data item.
        /// </summary>
        public RibbonButtonData ExitFromApplication
        {
            get
            {
                // Declared outside the try so it is in scope for the whole getter.
                RibbonButtonData ribbonButtonData = null;

                try
                {
                    // Like ShowPreferencesButtonData, a fresh item is built on every read.
                    ribbonButtonData = new RibbonButtonData();
                    ribbonButtonData.CommandName = "ExitFromApplication";
                    ribbonButtonData.Label = LocalizingResources.RibbonManager_Exit;
                    ribbonButtonData.ToolTipTitle = LocalizingResources.RibbonManager_Exit;
                    ribbonButtonData.ToolTipDescription = LocalizingResources.RibbonManager_ExitDesc;
                    // The exit item cannot be pinned to the Quick Access Toolbar.
                    ribbonButtonData.CanAddToQuickAccessToolBar = false;
                    SetImage(ribbonButtonData);

                    // Uses its own DelegateCommand instead of ToolItemCommand. Exit therefore
                    // bypasses IsButtonCommand and ProcessButtonCommand and goes straight to
                    // ExitFromApplicationExecuted.
                    ribbonButtonData.Command = new DelegateCommand(ExitFromApplicationExecuted);

                    return ribbonButtonData;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets or sets a collection of input bindings of main form.
        /// </summary>
        public ObservableCollection<InputBinding> InputBindingCollection
        {
            get
            {
                try
                {
                    // Replaced only through this setter. UpdateApplicationInputBindings clears and
                    // refills the existing instance.
                    return GetFromStore(() => InputBindingCollection);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => InputBindingCollection, value);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }

        #endregion Properties and fields
        #region Methods


        /// <summary>
        /// Updates application accelerator keys.
        /// </summary>
        void UpdateApplicationInputBindings()
        {
            try
            {
                // Cleared first so that each call replaces the bindings instead of adding
                // duplicates.
                InputBindingCollection.Clear();

                // Keyed by gesture, so each key combination ends up bound to exactly one command
                // name. Sources added earlier take priority over later ones.
                var dictionary = new Dictionary<CustomKeyGesture, string>();

                foreach (KeyValuePair<string, CustomKeyGesture> pair in ApplicationPreference.Instance.ShortcutCommands)
                {
                    // User shortcuts from preferences are added first and with Add. If two
                    // preference entries share one gesture, Add throws ArgumentException, which is
                    // logged and rethrown.
                    dictionary.Add(pair.Value, pair.Key);
                }

                // Global scan project shortcuts only fill gestures that are still free. For
                // example, if preferences bind a gesture to "X" and the global table binds that
                // same gesture to "SaveFile", pressing it runs "X".
                foreach (ShortcutKey shortcutKey in Constants.ScanProjectGlobalShortcutCommands.Values)
                {
                    if (!dictionary.ContainsKey(shortcutKey.Keys))
                    {
                        dictionary.Add(shortcutKey.Keys, shortcutKey.Command);
                    }
                }

                // Editor shortcuts come last, so they only apply to gestures not already taken by
                // preferences or the global table. With no active editor they are skipped.
                if (this.ApplicationService.ProjectEditorManager.ActiveProjectEditor != null)
                {
                    foreach (ShortcutKey shortcutKey in ApplicationService.ProjectEditorManager.ActiveProjectEditor.ProjectTypeManager.UIShortcutCommands)
                    {
                        if (!dictionary.ContainsKey(shortcutKey.Keys))
                        {
                            dictionary.Add(shortcutKey.Keys, shortcutKey.Command);
                        }
                    }
                }

                foreach (KeyValuePair<CustomKeyGesture, string> pair in dictionary)
                {
                    // Each binding gets its own command. Its CanExecute runs IsButtonCommand, so
                    // in WPF the key does nothing while that check returns false.
                    var command = new DelegateCommand<object>(ExecuteApplicationInputBindingCommand, CanExecuteApplicationInputBindingCommand);
                    // The command name travels as CommandParameter and reaches
                    // ProcessButtonCommand on execution. Key and modifiers come from the
                    // CustomKeyGesture.
                    InputBindingCollection.Add(new KeyBinding(command, pair.Key.Key, pair.Key.Modifiers) { CommandParameter = pair.Value });
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Gets resource keys of the executing assembly.
        /// </summary>
        private SortedSet<string> ResourceKeySet
        {
            get
            {
                try
                {
                    // Built lazily once and never rebuilt, so the culture that is current at the
                    // first read decides which resource set is scanned.
                    if (resourceKeySet_ == null)
                    {
                        Assembly asm = Assembly.GetExecutingAssembly();
                        CultureInfo cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
                        // The base name is the executing assembly's name followed by
                        // ".Properties.Resources".
                        var rm = new ResourceManager(asm.GetName().Name + ".Properties.Resources", asm);
                        // Both flags true: the set is loaded if it is not yet loaded, and parent
                        // cultures are tried when the exact culture has none.
                        ResourceSet resourceSet = rm.GetResourceSet(cultureInfo, true, true);
                        resourceKeySet_ = new SortedSet<string>();

                        foreach (System.Collections.DictionaryEntry entry in resourceSet)
                        {
                            // Only the keys are kept. The resource values are never read here.
                            resourceKeySet_.Add(entry.Key as string);
                        }

                        // The keys have already been copied into resourceKeySet_, so the manager's
                        // cached resources can be released.
                        rm.ReleaseAllResources();
                    }

                    return resourceKeySet_;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// Determines whether the specified resource key exists.
        /// </summary>
        /// <param name="commandName">Resource key.</param>
        /// <returns><b>True</b> if the resource key exists, else <b>false</b>.</returns>
        public bool ItemLabelExist(string commandName)
        {
            try
            {
                // Uses the LINQ Contains overload with a comparer, which scans every key
                // case-insensitively instead of using the set's ordinal lookup. For example,
                // "RibbonManager_openfile_Image" matches a key "RibbonManager_OpenFile_Image".
                return ResourceKeySet.Contains(commandName, StringComparer.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Adds <see cref="RibbonTabData"/> object to ribbon display manager.
        /// </summary>
        void AddHomeTab()
        {
            RibbonTabData ribbonTabData = null;

            try
            {
                // The Home tab gets a single Standard group and goes only into the default
                // collection. UpdateRibbonTabs shows it while no editor is active.
                ribbonTabData = new RibbonTabData();
                ribbonTabData.Header = LocalizingResources.RibbonManager_Home;
                AddStandardGroup(ribbonTabData);
                RibbonTabDataCollectionDefault.Add(ribbonTabData);
            }
            catch (Exception ex)
            {
                // Unlike the plain ex.ToString() logging elsewhere, this writes the message, the
                // stack trace and then the whole exception as separate parts of a formatted trace
                // line.
                Trace.TraceError("Exception message: {0}{1}StackTrace: {2}{3}InnerException: {4}", ex.Message, Environment.NewLine, ex.StackTrace, Environment.NewLine, ex);
                throw;
            }
        }
        /// <summary>
        /// Adds the new-project commands of all project type managers to a collection.
        /// </summary>
        /// <param name="items">Collection to be filled.</param>
        void UpdateApplicationMenu(ObservableCollection<RibbonItemData> items)
        {
            try
            {
                // Runs once for each new-project command of each project type manager. With no
                // managers or commands, nothing is added and newData_ keeps its previous value,
                // which is null on the first call.
                foreach (var projectTypeManager in this.ApplicationService.ProjectTypeManagers)
                {
                    foreach (var command in projectTypeManager.NewProjectCommands)
                    {
                        // newData_ is overwritten on every pass, so it ends on the last command of
                        // the last manager. For managers M1 with [a] and M2 with [b, c], newData_
                        // ends as the copy of c, and "NewFile" in ProcessButtonCommand executes
                        // that copy.
                        this.newData_ = new RibbonButtonData();

                        // Assign RibbonMenuItemData properties to RibbonButtonData.
                        this.newData_.CopyRibbonItemData(command);

                        // New-project entries may be pinned to the Quick Access Toolbar.
                        this.newData_.CanAddToQuickAccessToolBar = true;
                        // Tooltip text is only set when the copied label is exactly "&New" or
                        // "&Open". SetImage is not called here.
                        SetLabel(this.newData_);
                        items.Add(this.newData_);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception message: {0}{1}StackTrace: {2}{3}InnerException: {4}", ex.Message, Environment.NewLine, ex.StackTrace, Environment.NewLine, ex);
                throw;
            }
        }
        /// <summary>
        /// Adds "Standard" group.
        /// </summary>
        /// <param name="tab">Tab to which the "Standard" group is added.</param>
        void AddStandardGroup(RibbonTabData tab)
        {
            RibbonGroupData ribbonGroupData = null;

            try
            {
                // The Standard group lists the new-project buttons first and then the Open button,
                // in call order.
                ribbonGroupData = new RibbonGroupData();
                ribbonGroupData.Header = LocalizingResources.RibbonManager_Standard;
                UpdateApplicationMenu(ribbonGroupData.RibbonItemDataCollection);
                // Calls the four-argument overload, which builds a RibbonButtonData that can be
                // pinned to the QAT, not the menu-button overload.
                AddRibbonMenuButton(ribbonGroupData.RibbonItemDataCollection, "OpenFile", LocalizingResources.RibbonManager_Open, true);

                tab.RibbonGroupDataCollection.Add(ribbonGroupData);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception message: {0}{1}StackTrace: {2}{3}InnerException: {4}", ex.Message, Environment.NewLine, ex.StackTrace, Environment.NewLine, ex);
                throw;
            }
        }
        /// <summary>
        /// Adds a <see cref="RibbonMenuButtonData"/> to ribbon's items collection.
        /// </summary>
        /// <param name="items">Items collection to which the ribbon menu button is added.</param>
        /// <param name="commandName">Command name string.</param>
        /// <param name="label">Ribbon item's label.</param>
        /// <returns>RibbonMenuButtonData instance.</returns>
        RibbonMenuButtonData AddRibbonMenuButton(ObservableCollection<RibbonItemData> items, string commandName, string label)
        {
            RibbonMenuButtonData ribbonMenuButtonData = null;

            try
            {
                // Builds a menu button, but unlike the other builders it does not call SetLabel.
                // It returns the new instance so a caller can add sub-items to it.
                ribbonMenuButtonData = new RibbonMenuButtonData();
                ribbonMenuButtonData.Label = label;
                ribbonMenuButtonData.CommandName = commandName;
                ribbonMenuButtonData.Command = ToolItemCommand;
                // Must follow the CommandName assignment, because SetImage derives its resource
                // keys from the command name.
                SetImage(ribbonMenuButtonData);
                items.Add(ribbonMenuButtonData);

                return ribbonMenuButtonData;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception message: {0}{1}StackTrace: {2}{3}InnerException: {4}", ex.Message, Environment.NewLine, ex.StackTrace, Environment.NewLine, ex);
                throw;
            }
        }
        /// <summary>
        /// Adds a <see cref="RibbonApplicationMenuItemData"/> to ribbon's items collection.
        /// </summary>
        /// <param name="items">Items collection to which the application menu item is sdded.</param>
        /// <param name="commandName">Command name string.</param>
        /// <param name="label">Ribbon item's label.</param>
        void AddRibbonApplicationMenuItem(ObservableCollection<RibbonItemData> items, string commandName, string label)
        {
            RibbonApplicationMenuItemData ribbonMenu = null;

            try
            {
                // Builds an application-menu entry that uses large images and can be pinned to the
                // QAT.
                ribbonMenu = new RibbonApplicationMenuItemData();
                ribbonMenu.Label = label;
                ribbonMenu.CommandName = commandName;
                ribbonMenu.Command = ToolItemCommand;

                ribbonMenu.UseLargeImage = true;
                ribbonMenu.CanAddToQuickAccessToolBar = true;
                SetImage(ribbonMenu);
                // The label passed in is a localized string, while SetLabel matches fixed strings
                // such as "&Save". Tooltips are therefore only set when the localized label equals
                // one of those strings exactly.
                SetLabel(ribbonMenu);
                items.Add(ribbonMenu);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception message: {0}{1}StackTrace: {2}{3}InnerException: {4}", ex.Message, Environment.NewLine, ex.StackTrace, Environment.NewLine, ex);
                throw;
            }
        }
        /// <summary>
        /// Adds a <see cref="RibbonButtonData"/> to ribbon's items collection.
        /// </summary>
        /// <param name="items">Items collection to which the ribbon button is added.</param>
        /// <param name="commandName">Command name string.</param>
        /// <param name="label">Ribbon item's label.</param>
        /// <param name="canAddToQuickAccessToolBar"><b>True</b> if the ribbon item can be added to QAT, else <b>false</b>.</param>
        void AddRibbonMenuButton(ObservableCollection<RibbonItemData> items, string commandName, string label, bool canAddToQuickAccessToolBar)
        {
            RibbonButtonData ribbonButton = null;

            try
            {
                // Same as the application-menu builder, except that the caller chooses whether the
                // item can go on the QAT and the large-image flag is left unset.
                ribbonButton = new RibbonButtonData();
                ribbonButton.Label = label;
                ribbonButton.CommandName = commandName;
                ribbonButton.Command = ToolItemCommand;
                ribbonButton.CanAddToQuickAccessToolBar = canAddToQuickAccessToolBar;
                SetImage(ribbonButton);
                // Sets a tooltip only for the exact labels "&Open" and "&New". Any other label
                // leaves the tooltip unchanged.
                SetLabel(ribbonButton);
                items.Add(ribbonButton);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception message: {0}{1}StackTrace: {2}{3}InnerException: {4}", ex.Message, Environment.NewLine, ex.StackTrace, Environment.NewLine, ex);
                throw;
            }
        }
        /// <summary>
        /// Sets <see cref="RibbonButtonData"/> ToolTipTitle and ToolTipDescription properties.
        /// </summary>
        /// <param name="ribbonButtonData">Panel with the ribbon button.</param>
        static void SetLabel(RibbonButtonData ribbonButtonData)
        {
            try
            {
                // The match is exact and case-sensitive, including the '&' access-key marker.
                // There is no default branch, so any other label keeps its existing tooltip.
                switch (ribbonButtonData.Label)
                {
                    // Standard-group items.
                    case "&Open":
                        ribbonButtonData.ToolTipTitle = LocalizingResources.RibbonManager_OpenTitle;
                        ribbonButtonData.ToolTipDescription = LocalizingResources.RibbonManager_OpenDescription;
                        break;
                    // General commands
                    case "&New":
                        ribbonButtonData.ToolTipTitle = LocalizingResources.RibbonManager_NewTitle;
                        ribbonButtonData.ToolTipDescription = LocalizingResources.RibbonManager_NewDescription;
                        break;
                }

            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception message: {0}{1}StackTrace: {2}{3}InnerException: {4}", ex.Message, Environment.NewLine, ex.StackTrace, Environment.NewLine, ex);
                throw;
            }
        }
        /// <summary>
        /// Sets <see cref="RibbonMenuItemData"/> ToolTipTitle and ToolTipDescription properties.
        /// </summary>
        /// <param name="ribbonMenu">Panel with the ribbon  menu.</param>
        static void SetLabel(RibbonApplicationMenuItemData ribbonMenu)
        {
            try
            {
                // Covers six menu labels, again as exact, case-sensitive strings with their '&'
                // markers. Unmatched labels leave the tooltip untouched.
                switch (ribbonMenu.Label)
                {
                    // File menu items.
                    case "&Open":
                        ribbonMenu.ToolTipTitle = LocalizingResources.RibbonManager_OpenTitle;
                        ribbonMenu.ToolTipDescription = LocalizingResources.RibbonManager_OpenDescription;
                        break;
                    case "&Save":
                        ribbonMenu.ToolTipTitle = LocalizingResources.RibbonManager_SaveTitle;
                        ribbonMenu.ToolTipDescription = LocalizingResources.RibbonManager_SaveDescription;
                        break;
                    case "Save &As...":
                        ribbonMenu.ToolTipTitle = LocalizingResources.RibbonManager_SaveAsTitle;
                        ribbonMenu.ToolTipDescription = LocalizingResources.RibbonManager_SaveAsDescription;
                        break;
                    case "&Export...":
                        ribbonMenu.ToolTipTitle = LocalizingResources.RibbonManager_ExportTitle;
                        ribbonMenu.ToolTipDescription = LocalizingResources.RibbonManager_ExportDescription;
                        break;
                    case "Save &Layout...":
                        ribbonMenu.ToolTipTitle = LocalizingResources.RibbonManager_SaveLayoutTitle;
                        ribbonMenu.ToolTipDescription = LocalizingResources.RibbonManager_SaveLayoutDescription;
                        break;
                    case "&Close":
                        ribbonMenu.ToolTipTitle = LocalizingResources.RibbonManager_CloseTitle;
                        ribbonMenu.ToolTipDescription = LocalizingResources.RibbonManager_CloseDescription;
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception message: {0}{1}StackTrace: {2}{3}InnerException: {4}", ex.Message, Environment.NewLine, ex.StackTrace, Environment.NewLine, ex);
                throw;
            }
        }
        /// <summary>
        /// Sets small and large image.
        /// </summary>
        /// <param name="ribbonButtonData">Panel with the ribbon button.</param>
        void SetImage(RibbonItemData ribbonButtonData)
        {
            try
            {
                // No image if the image resource is not available.
                if (ItemLabelExist(string.Format(CultureInfo.InvariantCulture, "RibbonManager_{0}_Image", ribbonButtonData.CommandName)))
                {
                    // Only the presence of the resource key is checked; the image itself is loaded
                    // from a relative file URI. For CommandName "OpenFile", the key
                    // "RibbonManager_OpenFile_Image" gates the URI "../OpenFile_Image.bmp".
                    ribbonButtonData.SmallImage = new Uri(string.Format(CultureInfo.InvariantCulture, @"../{0}_Image.bmp", ribbonButtonData.CommandName), UriKind.RelativeOrAbsolute);
                }
                else
                {
                    // Cleared explicitly, so calling SetImage again drops any image set earlier
                    // when the resource key is absent.
                    ribbonButtonData.SmallImage = null;
                }

                // No image if the image resource is not available.
                if (ItemLabelExist(string.Format(CultureInfo.InvariantCulture, "RibbonManager_{0}_LargeImage", ribbonButtonData.CommandName)))
                {
                    // Same scheme as the small image, with the "_LargeImage" suffix for both the
                    // key and the file name. For "OpenFile" the URI is
                    // "../OpenFile_LargeImage.bmp".
                    ribbonButtonData.LargeImage = new Uri(string.Format(CultureInfo.InvariantCulture, @"../{0}_LargeImage.bmp", ribbonButtonData.CommandName), UriKind.RelativeOrAbsolute);
                }
                else
                {
                    ribbonButtonData.LargeImage = null;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception message: {0}{1}StackTrace: {2}{3}InnerException: {4}", ex.Message, Environment.NewLine, ex.StackTrace, Environment.NewLine, ex);
                throw;
            }
        }
        /// <summary>
        /// Determines whether a parameter is button command.
        /// </summary>
        /// <param name="parameter">Command name parameter.</param>
        /// <returns><b>True</b> if the parameter is button command, else <b>false</b>.</returns>
        bool IsButtonCommand(object parameter)
        {
            try
            {
                // A parameter that is not a string becomes null. A null string matches no case
                // label, so it falls to the default branch.
                var commandName = parameter as string;

                switch (commandName)
                {
                    // Always enabled. ProcessButtonCommand has no case for this name, so executing
                    // it falls to that method's default branch.
                    case "ManageLicense":
                        return true;
                    case "OpenFile":
                        // Needs the license feature first, then either of two user rules. For
                        // example: feature allowed, browsing denied and job-list-only allowed
                        // gives true. With the feature denied, the result is false whatever the
                        // rules say.
                        if (FeatureManager.Allows(FeatureMatrix.Marking.Standard.OpenScanProject))
                        {
                            if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.OpenProjectbyBrowsing))
                            {
                                return true;
                            }

                            return UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.OpenJobListFilesOnly);
                        }

                        return false;
                    case "NewFile":
                        // Needs both the license feature and the CreateProject rule.
                        if (FeatureManager.Allows(FeatureMatrix.Marking.Standard.NewScanProject))
                        {
                            return UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.CreateProject);
                        }

                        return false;
                    case "SaveFile":
                        // Save and SaveAs use the same check: an open editor, the save license
                        // feature and the SaveProject rule.
                        if (ApplicationService.ProjectEditorManager.ActiveProjectEditor != null && FeatureManager.Allows(FeatureMatrix.Marking.Standard.SaveScanProject))
                        {
                            return UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.SaveProject);
                        }

                        return false;
                    case "SaveAsFile":
                        if (ApplicationService.ProjectEditorManager.ActiveProjectEditor != null && FeatureManager.Allows(FeatureMatrix.Marking.Standard.SaveScanProject))
                        {
                            return UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.SaveProject);
                        }

                        return false;
                    case "ExportToPdf":
                        // Export needs an open editor and the ExportProject rule. No license
                        // feature is checked.
                        if (ApplicationService.ProjectEditorManager.ActiveProjectEditor != null)
                        {
                            return UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.ExportProject);
                        }

                        return false;
                    case "SaveLayoutAs":
                        // Enabled only while a user is logged in whose name equals "Anonymous"
                        // exactly, compared case-sensitively. With no current user it returns
                        // false.
                        if (UserManager.CurrentUser != null)
                        {
                            return UserManager.CurrentUser.UserName.Equals("Anonymous");
                        }

                        return false;
                    case "CloseDocument":
                        // Close is enabled exactly when an editor is active.
                        return ApplicationService.ProjectEditorManager.ActiveProjectEditor != null;
                    case "ShowApplicationPreferenceExtender":
                        // Either the view-preference rule or the admin rule enables the
                        // preferences button.
                        if (UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ViewApplicationPreference))
                        {
                            return true;
                        }

                        return UserManager.IsFeatureAllowed(RuleMatrix.AdminPrivilegesRule);
                    case "License":
                        // Only the license-upload rule decides this. The LicenseCommand property
                        // does not go through this check.
                        return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.AllowLicenseUploadRule);
                    case "LogOff":
                    case "ChangePassword":
                    case "Help":
                    case "About":
                        // These four names are always enabled.
                        return true;
                    default:
                        // Any other name, including editor-specific ribbon buttons and editor
                        // shortcuts, is enabled only by the active editor's CanExecuteCommand.
                        // With no editor, it is disabled.
                        if (ApplicationService.ProjectEditorManager.ActiveProjectEditor != null)
                        {
                            return ApplicationService.ProjectEditorManager.ActiveProjectEditor.CanExecuteCommand(commandName);
                        }

                        return false;
                }
            }
            catch (Exception ex)
            {
                // The command name is appended to the trace text so the log shows which command
                // failed.
                Trace.TraceError(ex.ToString() + parameter);
                throw;
            }
        }
        /// <summary>
        /// Executes a button command.
        /// </summary>
        /// <param name="parameter">Command name parameter.</param>
        void ProcessButtonCommand(object parameter)
        {
            string commandName = null;

            try
            {
                commandName = parameter as string;

                switch (commandName)
                {
                    case "NewFile":
                        // Runs the command of the last new-project button built by
                        // UpdateApplicationMenu, with a null parameter. If no new-project commands
                        // exist, newData_ is null and this throws, which is logged and rethrown.
                        this.newData_.Command.Execute(null);
                        break;
                    case "OpenFile":
                        // Opens a file without a name, unlike the recent-document path, which
                        // passes the file name.
                        ApplicationService.ProjectEditorManager.OpenFile();
                        break;
                    case "SaveLayoutAs":
                        // Delegates saving the layout to the preference object.
                        ApplicationService.ApplicationPreference.SaveLayoutAs();
                        break;
                    case "ShowApplicationPreferenceExtender":
                        // Shows the preference view for the application service.
                        ApplicationPreferenceView.Show(ApplicationService);
                        break;
                    case "License":
                        FeatureManager.ConfigureLicense();
                        break;
                    case "LogOff":
                        // Same action as LogOutCommand.
                        ApplicationService.UserAccountManager.TryToLogOffUser();
                        break;
                    case "ChangePassword":
                        // Same action as ChangePasswordCommand.
                        UserManager.TryToChangePassword();
                        break;
                    case "Help":
                        ShowHelp();
                        break;
                    case "About":
                        ShowAbout();
                        break;
                    default:
                        // Names without a case here reach the active editor's dispatcher. These
                        // include "SaveFile", "SaveAsFile", "ExportToPdf", "CloseDocument" and
                        // every editor shortcut. With no active editor the name is ignored.
                        if (ApplicationService.ProjectEditorManager.ActiveProjectEditor != null)
                            ApplicationService.ProjectEditorManager.ActiveProjectEditor.DispatchShortcutKeyCommand(commandName);
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + parameter);
                throw;
            }
        }
        /// <summary>
        /// Initializes the application menu items.
        /// </summary>
        void InitializeCommandBindings()
        {
            try
            {
                // A fresh collection each time. Entries appear in the order of the calls below.
                ApplicationMenuItemDataCollection = new ObservableCollection<RibbonItemData>();

                // New-project entries go first, ahead of the six fixed file commands.
                UpdateApplicationMenu(ApplicationMenuItemDataCollection);
                // Open, Save, Save As, Export, Save Layout and Close follow in this order. Each
                // gets its enablement from IsButtonCommand under its command name.
                AddRibbonApplicationMenuItem(ApplicationMenuItemDataCollection, "OpenFile", LocalizingResources.RibbonManager_Open);
                AddRibbonApplicationMenuItem(ApplicationMenuItemDataCollection, "SaveFile", LocalizingResources.RibbonManager_Save);
                AddRibbonApplicationMenuItem(ApplicationMenuItemDataCollection, "SaveAsFile", LocalizingResources.RibbonManager_SaveAs);
                AddRibbonApplicationMenuItem(ApplicationMenuItemDataCollection, "ExportToPdf", LocalizingResources.RibbonManager_Export);
                AddRibbonApplicationMenuItem(ApplicationMenuItemDataCollection, "SaveLayoutAs", LocalizingResources.RibbonManager_SaveLayout);
                AddRibbonApplicationMenuItem(ApplicationMenuItemDataCollection, "CloseDocument", LocalizingResources.RibbonManager_Close);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Raises property change notification for <see cref="RecentDocuments"/> property.
        /// </summary>
        void OnRecentFileChanged()
        {
            try
            {
                // The RecentDocuments getter rebuilds its list and thumbnails on each read, so
                // this notification is what makes a bound view pick up changes.
                RaisePropertyChanged(() => RecentDocuments);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Executes command bound to an item in recent walk down.
        /// </summary>
        /// <param name="recentItem">Recent item whose <see cref="RecentItem.FileName"/> is to be consumed.</param>
        private void ExecuteRecentWalkCommand(RecentItem recentItem)
        {
            try
            {
                // Opens the selected file by its stored name through the project editor manager.
                ApplicationService.ProjectEditorManager.OpenFile(recentItem.FileName);
                // Closes the application menu once the file has been opened.
                IsApplicationMenuOpened = false;
                // Asks the view to re-read the recent list after the open.
                OnRecentFileChanged();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + recentItem);
                throw;
            }
        }
        /// <summary>
        /// Trigger Excute on LogOutCommand.
        /// </summary>
        private void ExecuteLogOutCommand()
        {
            try
            {
                // The same call as the "LogOff" branch of ProcessButtonCommand.
                ApplicationService.UserAccountManager.TryToLogOffUser();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Shows the help topic.
        /// </summary>
        private static void ShowHelp()
        {
            string chmPath = null;

            try
            {
                // The help file is expected next to the executable, in Application.StartupPath.
                chmPath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Automation_ScanMaster_Designer_Help.chm");

                // A missing help file is not reported; the command simply does nothing. The
                // Windows Forms Help API opens the "index.htm" topic with a new Control as its
                // parent.
                if (File.Exists(chmPath))
                    Help.ShowHelp(new Control(), chmPath, HelpNavigator.Topic, "index.htm");
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + chmPath);
                throw;
            }
        }
        /// <summary>
        /// Shows "about" screen.
        /// </summary>
        private static void ShowAbout()
        {
            AboutScreenVM aboutScreenVM = null;

            try
            {
                // The view is created first because the view model's constructor takes it.
                var aboutScreenView = new AboutScreenView();
                aboutScreenVM = new AboutScreenVM(aboutScreenView);
                
                // DataContext is set before the dialog opens, so the bindings resolve on first
                // display.
                aboutScreenView.DataContext = aboutScreenVM;
                // Shown modally: this call returns only after the about window is closed.
                WindowHelper.ShowDialog(aboutScreenView);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + aboutScreenVM);
                throw;
            }
        }

        /// <summary>
        /// Exits the application.
        /// </summary>
        private void ExitFromApplicationExecuted()
        {
            try
            {
                // If any editor refuses to close, nothing below runs and the application keeps
                // running.
                bool result = ApplicationService.ProjectEditorManager.TryCloseAllProjectEditors();

                if (result == true)
                {
                    // Preferences are saved before anything is closed, so the current ribbon, QAT
                    // and shortcut settings are stored.
                    ApplicationPreference.Instance.Save();

                    // Close COM client if running.
                    ComClient.Instance.Close();

                    // Close automation server.
                    var comServer = new AutomationServer(this.ApplicationService);
                    // A new AutomationServer is built around the application service and its Close
                    // is called before shutdown.
                    comServer.Close();

                    // Shutdown comes last, so every cleanup step above runs while the application
                    // is still alive.
                    System.Windows.Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception message: {0}{1}StackTrace: {2}{3}InnerException: {4}", ex.Message, Environment.NewLine, ex.StackTrace, Environment.NewLine, ex);
                throw;
            }
        }

        /// <summary>
        /// Handles changes of application preferences.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="args">Event data.</param>
        private void ApplicationPreference_ApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs args)
        {
            try
            {
                // Only "RecentDocuments" and "Top" cause any work. Every other changed property
                // name is ignored.
                string propertyName = args.ChangedPropertyName;

                switch (propertyName)
                {
                    case "RecentDocuments":
                        OnRecentFileChanged();
                        break;
                    case "Top":
                        // A "Top" change rebuilds the key bindings from the current shortcut
                        // sources.
                        UpdateApplicationInputBindings();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Sender and event args are appended to the log text.
                Trace.TraceError(ex.ToString() + sender + args);
                throw;
            }
        }

        /// <summary>
        /// Adds "log in" menu button with log off and change password items.
        /// </summary>
        private void AddLogInRibbonMenuButton()
        {
            RibbonMenuItemData logOffMenuItemData = null;
            RibbonMenuItemData changePasswordMenuItemData = null;
            try
            {
                // Assigned before the items are added and before UpdateRibbonButtons, which reads
                // this property without a null check.
                this.LogInRibbonMenuButton = new RibbonMenuButtonData();

                var logOffMenuItem = new RibbonMenuItemData();
                logOffMenuItem.Label = LocalizingResources.RibbonManager_Logout;
                logOffMenuItem.CommandName = "LogOff";
                // Both items use ToolItemCommand, and IsButtonCommand always enables "LogOff" and
                // "ChangePassword".
                logOffMenuItem.Command = ToolItemCommand;
                logOffMenuItemData = logOffMenuItem;

                var changePasswordMenuItem = new RibbonMenuItemData();
                changePasswordMenuItem.Label = LocalizingResources.RibbonManager_ChangePassword;
                changePasswordMenuItem.CommandName = "ChangePassword";
                changePasswordMenuItem.Command = ToolItemCommand;
                changePasswordMenuItemData = changePasswordMenuItem;

                LogInRibbonMenuButton.RibbonItemDataCollection.Add(logOffMenuItemData);
                LogInRibbonMenuButton.RibbonItemDataCollection.Add(changePasswordMenuItemData);
                // Sets the button label from the current user and its visibility from the account
                // manager.
                UpdateRibbonButtons();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + logOffMenuItemData + changePasswordMenuItemData);
                throw;
            }
        }

        /// <summary>
        /// Adds "Help" split menu button.
        /// </summary>
        private void AddHelpRibbonSplitButton()
        {
            RibbonMenuItemData ribbonMenuItemData = null;
            try
            {
                // Clicking the main part of the split button runs "Help", which is always enabled.
                var splitButton = new RibbonSplitButtonData();
                splitButton.Label = LocalizingResources.RibbonManager_Help;
                splitButton.CommandName = "Help";
                splitButton.Command = ToolItemCommand;
                HelpRibbonSplitButton = splitButton;

                var aboutMenuItem = new RibbonMenuItemData();
                aboutMenuItem.Label = LocalizingResources.RibbonManager_About;
                aboutMenuItem.CommandName = "About";
                aboutMenuItem.Command = ToolItemCommand;
                // The About item gets a fixed relative icon URI instead of going through SetImage.
                aboutMenuItem.SmallImage = new Uri(@"/Resources;component/Images/IxtadorLogo_16by16.ico", UriKind.Relative); 
                ribbonMenuItemData = aboutMenuItem;

                var licenseMenuItemData = new RibbonMenuItemData();
                licenseMenuItemData.Label = LocalizingResources.RibbonManager_License;
                licenseMenuItemData.CommandName = "License";
                licenseMenuItemData.Command = ToolItemCommand;

                // The About entry is placed in the split button's drop-down.
                HelpRibbonSplitButton.RibbonItemDataCollection.Add(ribbonMenuItemData);
                // The help split button cannot be pinned to the Quick Access Toolbar.
                HelpRibbonSplitButton.CanAddToQuickAccessToolBar = false;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + ribbonMenuItemData);
                throw;
            }
        }
        #endregion methods

        /// <summary>
        /// Sets QAT items in QAT bar.
        /// </summary>
        /// <param name="qatItems">Specifies QAT items by index and command names.</param>
        /// <exception cref="InvalidOperationException">Raised when QAT items cannot be set.</exception>
        public void SetQatItems(Collection<RibbonQatItem> qatItems)
        {
            try
            {
                // The items are matched against the tabs shown at this moment, so callers should
                // set them after UpdateRibbonTabs has shown the tabs that hold those items.
                RibbonQatHelper.SetQatItems(RibbonQuickAccessToolBar, RibbonTabDataCollection, qatItems);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + qatItems);
                throw;
            }
        }

        /// <summary>
        /// Updates Ribbon QAT and Ribbon tab header.
        /// </summary>
        public void UpdateRibbonTabs()
        {
            // Declared outside the try so the catch can append it to the log.
            int actualHeader = default(int);

            try
            {
                // Check whether header and ribbon group header and qat
                // items are synchronized with active project manager's.
                if (ApplicationService.ProjectEditorManager.ActiveProjectEditor != null)
                {
                    // SequenceEqual compares the collections element by element. When both the
                    // tabs and the contextual groups already match the active editor's, only the
                    // key bindings are refreshed and the tabs are left as they are.
                    if (RibbonTabDataCollection.SequenceEqual(ApplicationService.ProjectEditorManager.ActiveProjectEditor.RibbonTabDataCollection))
                    {
                        if (ContextualRibbonTabGroupDataCollection.SequenceEqual(ApplicationService.ProjectEditorManager.ActiveProjectEditor.ContextualRibbonTabGroupDataCollection))
                        {
                            UpdateApplicationInputBindings();
                            return;
                        }
                    }
                }

                // Remembers how many tabs are shown now, so exactly those can be removed from the
                // front once the new tabs have been appended.
                actualHeader = RibbonTabDataCollection.Count;

                // Contextual groups are simply cleared. They are refilled below only when an
                // editor is active.
                ContextualRibbonTabGroupDataCollection.Clear();

                if (ApplicationService.ProjectEditorManager.ActiveProjectEditor == null)
                {
                    // Reset Ribbon header.
                    RibbonTabDataCollection.AddRange(RibbonTabDataCollectionDefault);
                } // if
                else
                {
                    // The editor's tabs are appended after the old ones, and its contextual groups
                    // are added to the emptied collection.
                    RibbonTabDataCollection.AddRange(ApplicationService.ProjectEditorManager.ActiveProjectEditor.RibbonTabDataCollection);
                    ContextualRibbonTabGroupDataCollection.AddRange(ApplicationService.ProjectEditorManager.ActiveProjectEditor.ContextualRibbonTabGroupDataCollection);
                } // else

                // Removes the old tabs from the front, so the collection is never empty during the
                // switch. For example, one old Home tab plus three editor tabs gives a count of
                // four, and one removal at index 0 leaves the three editor tabs.
                while (actualHeader > 0)
                {
                    // Remove the previously shown RibbonTabData objects.
                    RibbonTabDataCollection.RemoveAt(0);
                    actualHeader--;
                } // while

                // Refresh accelerator keys.
                UpdateApplicationInputBindings();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + actualHeader);
                throw;
            }
        }

        /// <summary>
        /// Updates ribbon buttons.
        /// </summary>
        /// <exception cref="InvalidOperationException">Raised when ribbon button label cannot be localized.</exception>
        public void UpdateRibbonButtons()
        {
            try
            {
                if (UserManager.CurrentUser != null)
                {
                    // The localized format string receives the user name and is formatted with the
                    // invariant culture.
                    LogInRibbonMenuButton.Label = string.Format(CultureInfo.InvariantCulture, LocalizingResources.RibbonManager_LoggedInAs, UserManager.CurrentUser.UserName);
                }
                else
                {
                    // With no current user, the button shows the localized not-logged-in text.
                    LogInRibbonMenuButton.Label = LocalizingResources.RibbonManager_NotLoggedIn;
                }

                // Visibility follows the account manager, so the log-in button is hidden when
                // log-on is disabled.
                LogInRibbonMenuButton.IsVisible = ApplicationService.UserAccountManager.IsLogOnEnabled;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Execute buton commands.
        /// </summary>
        /// <param name="parameter">Command name string.</param>
        private void ExecuteButtonCommand(object parameter)
        {
            try
            {
                // Ribbon clicks and key bindings both end in ProcessButtonCommand, so a command
                // name does the same thing whichever way it is triggered.
                ProcessButtonCommand(parameter);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + parameter);
                throw;
            }
        }
        /// <summary>
        /// Determines whether button command can execute or not.
        /// </summary>
        /// <param name="parameter">Command name string.</param>
        /// <returns><b>True</b> if the command can execute, else <b>false</b>.</returns>
        private bool CanExecuteButtonCommand(object parameter)
        {
            try
            {
                // Ribbon items and key bindings share this enablement rule through
                // IsButtonCommand.
                return IsButtonCommand(parameter);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + parameter);
                throw;
            }
        }
        /// <summary>
        /// Executes a command bound to application InputBinding.
        /// </summary>
        /// <param name="parameter">Command name string.</param>
        private void ExecuteApplicationInputBindingCommand(object parameter)
        {
            try
            {
                // Key bindings run the same dispatch as ribbon clicks.
                ProcessButtonCommand(parameter);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + parameter);
                throw;
            }
        }
        /// <summary>
        /// Determines whether the application InputBinding can be invoked.
        /// </summary>
        /// <param name="parameter">Command name string.</param>
        /// <returns><b>True</b> if the InputBinding can be invoked, else <b>false</b>.</returns>
        private bool CanExecuteApplicationInputBindingCommand(object parameter)
        {
            try
            {
                // A key binding runs only when IsButtonCommand allows its command name.
                return IsButtonCommand(parameter);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString() + parameter);
                throw;
            }
        }
    }
}
