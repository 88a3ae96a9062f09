/*
 * Builds and maintains the data behind the application's ribbon: the Home tab, the application
 * menu, the help and log-in buttons, the recent-documents list and the keyboard bindings. The
 * constructor creates the collections and a default Home tab, then calls UpdateRibbonTabs to show
 * either that tab or the active project editor's tabs. Ribbon buttons and key bindings carry a
 * command-name string. ExecuteToolItemCommand matches that string against fixed names and passes
 * unknown names to the active project editor. Ribbon expansion and quick-access placement are read
 * from and written to the application preferences. A preference-change handler rebuilds the recent
 * list and the key bindings when those preferences change.
 */
namespace ScanMasterDesigner.ViewModel {
using System;
using System.Collections.Generic;
using System.Linq;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Controls.Ribbon;
using System.Reflection;
using ScanMasterDesigner.Framework.Extensions;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Diagnostics;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using System.Drawing;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.License;
using System.Globalization;
using System.Collections;
using System.Threading;
using System.IO;
using ScanMasterDesigner.License;

partial class RibbonManager : PropertyStoreViewModelBase, IRibbonManager {

	/// <summary>
	/// Holds the newest button copied by CreateViewModelCommands, because each copy overwrites it.
	/// After construction it refers to the last command of the last project type manager from the
	/// application-menu pass. ExecuteToolItemCommand runs its command for "NewProjectCommand".
	/// </summary>
	RibbonButtonData _NewProjectCommand;

	/// <summary>
	/// The order of calls matters. The collections must exist before QatCreating fills the default
	/// tab list, and UpdateRibbonTabs reads that list. LogInRibbonMenuButtonCreating sets the
	/// log-in button before UpdateRibbonButtons labels it. UpdateRibbonTabs already rebuilds the
	/// key bindings; the next call clears and rebuilds them again, so no binding is duplicated.
	/// </summary>
	public RibbonManager(ScanMasterDesigner.Framework.IApplicationService applicationService) {
		ApplicationService = applicationService;
		RibbonTabDataCollectionDefault = new ObservableCollection<RibbonTabData>();
		RibbonTabDataCollection = new ObservableCollection<RibbonTabData>();
		ContextualRibbonTabGroupDataCollection = new ObservableCollection<ContextualRibbonTabGroupData>();
		InputBindingCollection = new ObservableCollection<InputBinding>();
		QatCreating();
		ApplicationMenuItemDataCollectionCreating();
		UpdateRibbonTabs();
		UpdateInputBindingCollection();
		HelpRibbonSplitButtonCreating();
		LogInRibbonMenuButtonCreating();
		// Keeps the recent list and the key bindings in step with later preference changes; see
		// ApplicationPreference_ApplicationPreferenceChanged.
		ApplicationService.ApplicationPreference.ApplicationPreferenceChanged += new EventHandler<ApplicationPreferenceChangedEventArgs>(ApplicationPreference_ApplicationPreferenceChanged);
	}

	/// <summary>
	/// Asks RibbonQatHelper for the toolbar items, given the application service's toolbar and the
	/// tabs currently shown. The result therefore follows whichever tabs UpdateRibbonTabs last
	/// installed.
	/// </summary>
	public Collection<RibbonQatItem> QatItems {
		get {
			Collection<RibbonQatItem> result = default(Collection<RibbonQatItem>);
			try {
				result = RibbonQatHelper.GetQatItems(RibbonQuickAccessToolBar, RibbonTabDataCollection);
				return result;
			} catch (Exception ex) {
				// As in every member here, the exception is logged together with the values in
				// scope and rethrown unchanged, so callers still see the failure.
				ex.Log(this, result);
				throw;
			}
		}
	}

	/// <summary>
	/// Nothing is stored here; each read asks the application service for its toolbar.
	/// </summary>
	public System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar RibbonQuickAccessToolBar {
		get {
			System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar result = default(System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar);
			try {
				result = ApplicationService.RibbonQuickAccessToolBar;
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	IApplicationService _ApplicationService;
	/// <summary>
	/// Set once in the constructor; the private setter keeps other classes from replacing it.
	/// </summary>
	public IApplicationService ApplicationService {
		get {
			try {
				return _ApplicationService;
			} catch (Exception ex) {
				ex.Log(this);
				throw;
			}
		}
		private set {
			try {
				_ApplicationService = value;
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Tabs the ribbon currently shows. The instance is created once in the constructor, and
	/// afterwards only its contents change, in UpdateRibbonTabs.
	/// </summary>
	public System.Collections.ObjectModel.ObservableCollection<RibbonTabData> RibbonTabDataCollection {
		get {
			ObservableCollection<RibbonTabData> result = default(ObservableCollection<RibbonTabData>);
			try {
				result = GetFromStore(() => RibbonTabDataCollection);
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
		private set {
			try {
				SetToStore(() => RibbonTabDataCollection, value);
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Contextual tab groups shown with the current tabs; UpdateRibbonTabs clears and refills them
	/// together with RibbonTabDataCollection.
	/// </summary>
	public System.Collections.ObjectModel.ObservableCollection<ContextualRibbonTabGroupData> ContextualRibbonTabGroupDataCollection {
		get {
			ObservableCollection<ContextualRibbonTabGroupData> result = default(ObservableCollection<ContextualRibbonTabGroupData>);
			try {
				result = GetFromStore(() => ContextualRibbonTabGroupDataCollection);
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
		private set {
			try {
				var result = SetToStore(() => ContextualRibbonTabGroupDataCollection, value);
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	ObservableCollection<RibbonTabData> _RibbonTabDataCollectionDefault;
	/// <summary>
	/// Tabs shown when no project editor is active. QatCreating adds the Home tab to it once, and
	/// UpdateRibbonTabs copies its items into RibbonTabDataCollection.
	/// </summary>
	ObservableCollection<RibbonTabData> RibbonTabDataCollectionDefault {
		get {
			try {
				return _RibbonTabDataCollectionDefault;
			} catch (Exception ex) {
				ex.Log(this);
				throw;
			}
		}
		set {
			try {
				_RibbonTabDataCollectionDefault = value;
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Each read creates a new command, so every item built here gets its own instance. All of them
	/// run OnToolItemCommand and OnToolItemCommandCanExecute, so the command-name parameter is what
	/// decides the action.
	/// </summary>
	public DelegateCommand<object> ToolItemCommand {
		get {
			DelegateCommand<object> result = default(DelegateCommand<object>);
			try {
				result = new DelegateCommand<object>(OnToolItemCommand, OnToolItemCommandCanExecute);
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
	}

	/// <summary>
	/// Inverse of the RibbonExpanded preference: RibbonExpanded true reads as false here, and
	/// setting true stores RibbonExpanded false. Nothing is held locally.
	/// </summary>
	public bool IsMinimized {
		get {
			bool result = default(bool);
			try {
				result = ApplicationService.ApplicationPreference.RibbonExpanded == false;
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
		set {
			try {
				ApplicationService.ApplicationPreference.RibbonExpanded = !value;
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Passes straight through to the preference of the same name; nothing is held locally.
	/// </summary>
	public bool ShowQuickAccessToolsOnTop {
		get {
			bool result = default(bool);
			try {
				result = ApplicationService.ApplicationPreference.ShowQuickAccessToolsOnTop;
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
		set {
			try {
				ApplicationService.ApplicationPreference.ShowQuickAccessToolsOnTop = value;
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Items of the application menu, built once by ApplicationMenuItemDataCollectionCreating.
	/// </summary>
	public System.Collections.ObjectModel.ObservableCollection<RibbonItemData> ApplicationMenuItemDataCollection {
		get {
			ObservableCollection<RibbonItemData> result = default(ObservableCollection<RibbonItemData>);
			try {
				result = GetFromStore(() => ApplicationMenuItemDataCollection);
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
		private set {
			try {
				var result = SetToStore(() => ApplicationMenuItemDataCollection, value);
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// The list is built afresh on every read, so RaiseRecentDocumentsChanged is what makes
	/// bindings pick up a changed list. Entries are walked from the last stored one to the first,
	/// which reverses the stored order: stored A, B, C gives C, B, A. Each entry is paired with a
	/// command that opens it.
	/// </summary>
	public System.Collections.Generic.ICollection<Tuple<RecentItem, ICommand>> RecentDocuments {
		get {
			ICollection<Tuple<RecentItem, ICommand>> result = default(ICollection<Tuple<RecentItem, ICommand>>);
			int i = default(int);
			Tuple<RecentItem, ICommand> newItem = default(Tuple<RecentItem, ICommand>);
			var projectTypeManagers = default(IEnumerable<IProjectTypeManager>);
			var value = default(IProjectTypeManager);
			var typeName = default(bool);
			var image = default(Image);
			var value2 = default(bool);
			ICollection<Tuple<RecentItem, ICommand>> local = default(ICollection<Tuple<RecentItem, ICommand>>);
			try {
				result = new Collection<Tuple<RecentItem, ICommand>>();
				for (i = ApplicationService.ApplicationPreference.RecentDocuments.Count - 1; i >= 0; i--) {
					// ToCollection is called on each pass to index the entry. Every entry gets its
					// own command bound to OpenRecentDocuments.
					newItem = new Tuple<RecentItem, ICommand>(ApplicationService.ApplicationPreference.RecentDocuments.ToCollection()[i], new DelegateCommand<RecentItem>(OpenRecentDocuments));
					projectTypeManagers = ApplicationService.ProjectTypeManagers;
					using (IEnumerator<IProjectTypeManager> enumerator = projectTypeManagers.GetEnumerator()) {
						while (enumerator.MoveNext()) {
							value = enumerator.Current;
							// Only managers whose runtime type is named exactly
							// BaseProjectTypeManager are asked for a thumbnail; types with any
							// other name are skipped. If several match and return images, the last
							// one's thumbnail is kept.
							typeName = value.GetType().Name == "BaseProjectTypeManager";
							if (!typeName) {
								continue;
							}
							// Requests a 60 by 60 preview. A null result leaves the entry's
							// existing ThumbnailPreview untouched.
							image = value.GetProjectThumbnail(newItem.Item1.FileName, 60, 60);
							value2 = image != null;
							if (!value2) {
								continue;
							}
							newItem.Item1.ThumbnailPreview = Converter(image);
						}
					}
					result.Add(newItem);
				}
				local = result;
				return local;
			} catch (Exception ex) {
				ex.Log(this, result, i, newItem, projectTypeManagers, value, typeName, image, value2, local);
				throw;
			}
		}
	}

	/// <summary>
	/// Turns a System.Drawing image into a WPF BitmapImage. It writes the image as JPEG into a
	/// memory stream and lets the BitmapImage decode from that stream.
	/// </summary>
	static BitmapImage Converter(Image image) {
		var ms = default(MemoryStream);
		var iSource = default(BitmapImage);
		var local = default(BitmapImage);
		try {
			ms = new MemoryStream();
			image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
			// Save leaves the stream position at the end. Rewinding to zero lets the BitmapImage
			// read the encoded data from the start. The returned position is not used.
			long len = ms.Seek(0, SeekOrigin.Begin);
			iSource = new BitmapImage();
			iSource.BeginInit();
			iSource.StreamSource = ms;
			iSource.EndInit();
			local = iSource;
			return local;
		} catch (Exception ex) {
			ex.Log(image, ms, iSource, local);
			throw;
		}
	}


	/// <summary>
	/// Each read returns a new command that runs the log-off directly. This is the same call that
	/// the "LogoutCommand" name reaches through ExecuteToolItemCommand.
	/// </summary>
	public DelegateCommand LogOutCommand {
		get {
			DelegateCommand result = default(DelegateCommand);
			try {
				result = new DelegateCommand(LogOut);
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
	}

	/// <summary>
	/// Each read returns a new command that asks UserManager to change the current user's password.
	/// </summary>
	public DelegateCommand ChangePasswordCommand {
		get {
			DelegateCommand result = default(DelegateCommand);
			try {
				result = new DelegateCommand(() => UserManager.TryToChangePassword());
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
	}

	/// <summary>
	/// Each read returns a new command that opens the help file, the same action as the
	/// "HelpCommand" name.
	/// </summary>
	public DelegateCommand HelpCommand {
		get {
			DelegateCommand result = default(DelegateCommand);
			try {
				result = new DelegateCommand(() => OpenHelpFile());
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
	}

	/// <summary>
	/// Each read returns a new command that opens license configuration, the same action as the
	/// "LicenseCommand" name.
	/// </summary>
	public DelegateCommand LicenseCommand {
		get {
			DelegateCommand result = default(DelegateCommand);
			try {
				result = new DelegateCommand(() => FeatureManager.ConfigureLicense());
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
	}

	/// <summary>
	/// Each read returns a new command that shows the About dialog, the same action as the
	/// "AboutCommand" name.
	/// </summary>
	public DelegateCommand AboutCommand {
		get {
			DelegateCommand result = default(DelegateCommand);
			try {
				result = new DelegateCommand(() => ShowAboutDialog());
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
	}

	/// <summary>
	/// Stored flag for binding; its getter and setter add no logic.
	/// </summary>
	public bool IslogInEnabled {
		get {
			bool result = default(bool);
			try {
				result = GetFromStore(() => IslogInEnabled);
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
		set {
			try {
				var result = SetToStore(() => IslogInEnabled, value);
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Bound to the open state of the application menu. OpenRecentDocument sets it to false to
	/// close the menu after opening a file.
	/// </summary>
	public bool IsApplicationMenuOpened {
		get {
			bool result = default(bool);
			try {
				result = GetFromStore(() => IsApplicationMenuOpened);
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
		set {
			try {
				var result = SetToStore(() => IsApplicationMenuOpened, value);
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Created by HelpRibbonSplitButtonCreating.
	/// </summary>
	public RibbonSplitButtonData HelpRibbonSplitButton {
		get {
			RibbonSplitButtonData result = default(RibbonSplitButtonData);
			try {
				result = GetFromStore(() => HelpRibbonSplitButton);
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
		set {
			try {
				var result = SetToStore(() => HelpRibbonSplitButton, value);
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Created by LogInRibbonMenuButtonCreating; UpdateRibbonButtons refreshes its label and
	/// visibility.
	/// </summary>
	public RibbonMenuButtonData LogInRibbonMenuButton {
		get {
			RibbonMenuButtonData result = default(RibbonMenuButtonData);
			try {
				result = GetFromStore(() => LogInRibbonMenuButton);
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
		set {
			try {
				SetToStore(() => LogInRibbonMenuButton, value);
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Builds a new Preferences button on every read. Its CommandName is the string
	/// ExecuteToolItemCommand matches to open the preferences. It is also the key SetRibbonItemData
	/// uses when looking for images.
	/// </summary>
	public RibbonButtonData ShowPreferencesButtonData {
		get {
			var createResult = default(RibbonButtonData);
			var getResult = default(RibbonButtonData);
			try {
				createResult = new RibbonButtonData();
				createResult.CommandName = "ShowPreferencesButtonData";
				createResult.Label = LocalizingResources.RibbonManager_Preferences;
				createResult.ToolTipTitle = LocalizingResources.RibbonManager_Preferences;
				createResult.ToolTipDescription = LocalizingResources.RibbonManager_PreferencesDesc;
				createResult.Command = ToolItemCommand;
				createResult.CanAddToQuickAccessToolBar = (true);
				SetRibbonItemData(createResult);
				getResult = createResult;
				return getResult;
			} catch (Exception ex) {
				ex.Log(this, createResult, getResult);
				throw;
			}
		}
	}

	/// <summary>
	/// Builds a new Exit button on every read. Unlike the other buttons, its command calls
	/// HandleCloseCommand directly instead of going through ToolItemCommand, and the button cannot
	/// be added to the quick access toolbar.
	/// </summary>
	public RibbonButtonData ExitFromApplication {
		get {
			var createResult = default(RibbonButtonData);
			var getResult = default(RibbonButtonData);
			try {
				createResult = new RibbonButtonData();
				createResult.CommandName = "ExitFromApplication";
				createResult.Label = LocalizingResources.RibbonManager_Exit;
				createResult.ToolTipTitle = LocalizingResources.RibbonManager_Exit;
				createResult.ToolTipDescription = LocalizingResources.RibbonManager_ExitDesc;
				createResult.CanAddToQuickAccessToolBar = (false);
				SetRibbonItemData(createResult);
				createResult.Command = new DelegateCommand(HandleCloseCommand);
				getResult = createResult;
				return getResult;
			} catch (Exception ex) {
				ex.Log(this, createResult, getResult);
				throw;
			}
		}
	}

	/// <summary>
	/// Key bindings for the window, rebuilt in place by UpdateInputBindingCollection.
	/// </summary>
	public ObservableCollection<InputBinding> InputBindingCollection {
		get {
			ObservableCollection<InputBinding> result = default(ObservableCollection<InputBinding>);
			try {
				result = GetFromStore(() => InputBindingCollection);
				return result;
			} catch (Exception ex) {
				ex.Log(this, result);
				throw;
			}
		}
		set {
			try {
				SetToStore(() => InputBindingCollection, value);
			} catch (Exception ex) {
				ex.Log(this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Rebuilds every key binding from three sources merged by gesture, in order of priority: the
	/// user's shortcut preferences, then ShortcutKeyRegistry.ShortcutKeys, then the active project
	/// editor's UI shortcuts. A gesture already taken by an earlier source is never replaced by a
	/// later one. Each binding passes its command name to ExecuteToolItemCommand, the same dispatch
	/// the ribbon buttons use.
	/// </summary>
	void UpdateInputBindingCollection() {
		Dictionary<CustomKeyGesture, string> allShortcutCommands = default(Dictionary<CustomKeyGesture, string>);
		Dictionary<string, CustomKeyGesture>.Enumerator kvE = default(Dictionary<string, CustomKeyGesture>.Enumerator);
		KeyValuePair<string, CustomKeyGesture> item = default(KeyValuePair<string, CustomKeyGesture>);
		Dictionary<string, ShortcutKey>.ValueCollection.Enumerator loopTo = default(Dictionary<string, ShortcutKey>.ValueCollection.Enumerator);
		ShortcutKey sKey = default(ShortcutKey);
		var contains = default(bool);
		var loopTo1 = default(bool);
		System.Collections.Generic.IEnumerable<ShortcutKey> uiShortcutCommands = default(System.Collections.Generic.IEnumerable<ShortcutKey>);
		System.Collections.Generic.IEnumerator<ShortcutKey> enumerator = default(System.Collections.Generic.IEnumerator<ShortcutKey>);
		ShortcutKey item5 = default(ShortcutKey);
		var contains2 = default(bool);
		Dictionary<CustomKeyGesture, string>.Enumerator kvE2 = default(Dictionary<CustomKeyGesture, string>.Enumerator);
		KeyValuePair<CustomKeyGesture, string> item2 = default(KeyValuePair<CustomKeyGesture, string>);
		ICommand cmd = default(ICommand);
		try {
			// Cleared first, so repeated calls replace the bindings instead of adding to them.
			InputBindingCollection.Clear();
			allShortcutCommands = new Dictionary<CustomKeyGesture, string>();
			// The preference maps command name to gesture, and the loop inverts it into gesture to
			// command name. Dictionary.Add throws if two preference entries share a gesture; that
			// exception is logged and rethrown.
			kvE = ApplicationPreference.Instance.ShortcutCommands.GetEnumerator();
			try {
				while (kvE.MoveNext()) {
					item = kvE.Current;
					allShortcutCommands.Add(item.Value, item.Key);
				}
			} finally {
				kvE.Dispose();
			}
			loopTo = global::A.ShortcutKeyRegistry.ShortcutKeys.Values.GetEnumerator();
			try {
				while (loopTo.MoveNext()) {
					sKey = loopTo.Current;
					// Registry entries are added only for gestures not already present as keys, as
					// decided by the gesture type's equality.
					contains = allShortcutCommands.ContainsKey(sKey.Keys) == false;
					if (contains) {
						allShortcutCommands.Add(sKey.Keys, sKey.Command);
					}
				}
			} finally {
				loopTo.Dispose();
			}
			// Without an active project editor, only the preference and registry shortcuts are
			// bound.
			loopTo1 = ApplicationService.ProjectEditorManager.ActiveProjectEditor != null;
			if (loopTo1) {
				uiShortcutCommands = ApplicationService.ProjectEditorManager.ActiveProjectEditor.ProjectTypeManager.UIShortcutCommands;
				enumerator = uiShortcutCommands.GetEnumerator();
				try {
					while (enumerator.MoveNext()) {
						item5 = enumerator.Current;
						contains2 = allShortcutCommands.ContainsKey(item5.Keys) == false;
						if (contains2) {
							allShortcutCommands.Add(item5.Keys, item5.Command);
						}
					}
				} finally {
					if (enumerator != null) enumerator.Dispose();
				}
			}
			kvE2 = allShortcutCommands.GetEnumerator();
			try {
				while (kvE2.MoveNext()) {
					item2 = kvE2.Current;
					// Each binding gets a new command. CommandParameter carries the command name
					// that handlePreviewOnKeyDown forwards to ExecuteToolItemCommand, and
					// CanExecuteShortcutCommand decides whether the key is active.
					cmd = new DelegateCommand<object>(handlePreviewOnKeyDown, CanExecuteShortcutCommand);
					InputBindingCollection.Add(new KeyBinding(cmd, item2.Key.Key, item2.Key.Modifiers) {
						CommandParameter = item2.Value
					});
				}
			} finally {
				kvE2.Dispose();
			}
		} catch (Exception ex) {
			ex.Log(this, allShortcutCommands, kvE, item, loopTo, sKey, contains, loopTo1, uiShortcutCommands, enumerator, item5, contains2, kvE2, item2, cmd);
			throw;
		}
	}

	SortedSet<string> _ResourceKeySet;
	/// <summary>
	/// Lazily built set of the resource keys in this assembly's resources for the thread's current
	/// culture. It is filled on the first read and kept for the life of the object, so a later
	/// culture change does not refresh it.
	/// </summary>
	SortedSet<string> ResourceKeySet {
		get {
			bool result = default(bool);
			Assembly executingAssembly = default(Assembly);
			CultureInfo currentCulture = default(CultureInfo);
			var name = default(string);
			System.Resources.ResourceManager manager = default(System.Resources.ResourceManager);
			System.Resources.ResourceSet resourceSet = default(System.Resources.ResourceSet);
			var enumerator = default(IDictionaryEnumerator);
			var entry = default(DictionaryEntry);
			IDisposable disposable = default(IDisposable);
			SortedSet<string> local = default(SortedSet<string>);
			try {
				result = _ResourceKeySet == null;
				if (result) {
					executingAssembly = Assembly.GetExecutingAssembly();
					currentCulture = Thread.CurrentThread.CurrentCulture;
					// The resource base name is the executing assembly's name followed by a fixed
					// suffix.
					name = $"{executingAssembly.GetName().Name}.resources, PublicKey=002400000480000094000000060200000024000052534131000400000100010007d1fa57c4aed9f0a32e84aa0faefd0de9e8fd6aec8f87fb03766c834c99921eb23be79ad9d5dcc1dd9ad236132102900b723cf980957fc4e177108fc607774f29e8320e92ea05ece4e821c0a5efe8f1645c4c0c93c1ab99285d622caa652c1dfad63d744cf7807c6b56003073aa0f7954f40964854372bb60b3dfb0da6c991838dc085d7eabdc3120a97389a53c398b6096e9fb15c18d7e48a6e6df9281716c9e1742d677e133698699f88977c6adccf777f94d3fba";
					manager = new System.Resources.ResourceManager(name, executingAssembly);
					// With createIfNotExists and tryParents both true, the set is loaded if needed
					// and falls back through parent cultures when the current culture has no
					// resources.
					resourceSet = manager.GetResourceSet(currentCulture, true, true);
					_ResourceKeySet = new SortedSet<string>();
					enumerator = resourceSet.GetEnumerator();
					try {
						while (enumerator.MoveNext()) {
							entry = ((DictionaryEntry)(enumerator.Current));
							_ResourceKeySet.Add(entry.Key as string);
						}
					} finally {
						disposable = enumerator as IDisposable;
						if (disposable != null) {
							disposable.Dispose();
						}
					}
					// The keys have already been copied into the sorted set, so releasing the
					// manager's resource sets loses nothing the cache needs.
					manager.ReleaseAllResources();
				}
				local = _ResourceKeySet;
				return local;
			} catch (Exception ex) {
				ex.Log(this, result, executingAssembly, currentCulture, name, manager, resourceSet, enumerator, entry, disposable, local);
				throw;
			}
		}
	}

	/// <summary>
	/// Reports whether a key exists in ResourceKeySet. SetRibbonItemData uses it to decide whether
	/// a command has images.
	/// </summary>
	public bool ExistKey(string key) {
		bool result = default(bool);
		try {
			result = IEnumerableExtensions.Contains(ResourceKeySet, key, true);
			return result;
		} catch (Exception ex) {
			ex.Log(this, key, result);
			throw;
		}
	}

	/// <summary>
	/// Builds the default Home tab holding the Standard group and stores it in
	/// RibbonTabDataCollectionDefault, for use when no project editor is active.
	/// </summary>
	void QatCreating() {
		RibbonTabData ribbonTabData = default(RibbonTabData);
		try {
			ribbonTabData = new RibbonTabData {
				Header = LocalizingResources.RibbonManager_Home
			};
			FileGroupCreating(ribbonTabData);
			RibbonTabDataCollectionDefault.Add(ribbonTabData);
		} catch (Exception ex) {
			ex.Log(this, ribbonTabData);
			throw;
		}
	}

	/// <summary>
	/// Copies every new-project command offered by every project type manager into a fresh button
	/// added to dataCollection. The copies cannot go on the quick access toolbar. Each copy also
	/// becomes _NewProjectCommand, so that field ends as the last copy made. Two managers offering
	/// two and one commands add three buttons.
	/// </summary>
	void CreateViewModelCommands(ObservableCollection<RibbonItemData> dataCollection) {
		var projectTypeManagers = default(IEnumerable<IProjectTypeManager>);
		var projectTypeManager = default(IProjectTypeManager);
		var value = default(IEnumerator<RibbonMenuItemData>);
		var value2 = default(RibbonMenuItemData);
		try {
			projectTypeManagers = ApplicationService.ProjectTypeManagers;
			using (IEnumerator<IProjectTypeManager> enumerator = projectTypeManagers.GetEnumerator()) {
				while (enumerator.MoveNext()) {
					projectTypeManager = enumerator.Current;
					using (value = projectTypeManager.NewProjectCommands.GetEnumerator()) {
						while (value.MoveNext()) {
							value2 = value.Current;
							_NewProjectCommand = new RibbonButtonData();
							_NewProjectCommand.CopyRibbonItemData(value2);
							_NewProjectCommand.CanAddToQuickAccessToolBar = (false);
							FormatBaseRibbonItemData(_NewProjectCommand);
							dataCollection.Add(_NewProjectCommand);
						}
					}
				}
			}
		} catch (Exception ex) {
			ex.Log(this, dataCollection, projectTypeManagers, projectTypeManager, value, value2);
			throw;
		}
	}

	/// <summary>
	/// Fills the Standard group with the new-project buttons first, then an Open button that may go
	/// on the quick access toolbar.
	/// </summary>
	void FileGroupCreating(RibbonTabData newTabData) {
		RibbonGroupData newRibbonGroupData = default(RibbonGroupData);
		try {
			newRibbonGroupData = new RibbonGroupData();
			newRibbonGroupData.Header = LocalizingResources.RibbonManager_Standard;
			CreateViewModelCommands(newRibbonGroupData.RibbonItemDataCollection);
			CreateToolCommand(newRibbonGroupData.RibbonItemDataCollection, "OpenCommand", LocalizingResources.RibbonManager_Open, true);
			newTabData.RibbonGroupDataCollection.Add(newRibbonGroupData);
		} catch (Exception ex) {
			ex.Log(this, newTabData, newRibbonGroupData);
			throw;
		}
	}

	/// <summary>
	/// Builds a menu button routed through ToolItemCommand, gives it images by command name, adds
	/// it to the collection and returns it for further use.
	/// </summary>
	RibbonMenuButtonData CreateSubMenuHolder(ObservableCollection<RibbonItemData> collection, string commandName, string label) {
		RibbonMenuButtonData ritem = default(RibbonMenuButtonData);
		RibbonMenuButtonData ritem2 = default(RibbonMenuButtonData);
		try {
			RibbonMenuButtonData item = new RibbonMenuButtonData {
				Label = label,
				CommandName = commandName,
				Command = ToolItemCommand
			};
			ritem = item;
			SetRibbonItemData(ritem);
			collection.Add(ritem);
			ritem2 = ritem;
			return ritem2;
		} catch (Exception ex) {
			ex.Log(this, collection, commandName, label, ritem, ritem2);
			throw;
		}
	}

	/// <summary>
	/// Application menu entries use large images and stay off the quick access toolbar. Their
	/// tooltips are chosen by label in SetRibbonApplicationMenuItemData.
	/// </summary>
	void CreateApplicationMenuCommand(ObservableCollection<RibbonItemData> collection, string commandName, string label) {
		RibbonApplicationMenuItemData ritem = default(RibbonApplicationMenuItemData);
		try {
			RibbonApplicationMenuItemData item = new RibbonApplicationMenuItemData {
				Label = label,
				CommandName = commandName,
				Command = ToolItemCommand
			};
			ritem = item;
			ritem.UseLargeImage = true;
			ritem.CanAddToQuickAccessToolBar = false;
			SetRibbonItemData(ritem);
			SetRibbonApplicationMenuItemData(ritem);
			collection.Add(ritem);
		} catch (Exception ex) {
			ex.Log(this, collection, commandName, label, ritem);
			throw;
		}
	}

	/// <summary>
	/// Builds a ribbon button routed through ToolItemCommand. Its images come from
	/// SetRibbonItemData and its tooltips from FormatBaseRibbonItemData.
	/// </summary>
	void CreateToolCommand(ObservableCollection<RibbonItemData> collection, string commandName, string label, bool canAddToQuickAccessToolBar) {
		RibbonButtonData ritem = default(RibbonButtonData);
		try {
			RibbonButtonData item = new RibbonButtonData {
				Label = label,
				CommandName = commandName,
				Command = ToolItemCommand,
				CanAddToQuickAccessToolBar = canAddToQuickAccessToolBar
			};
			ritem = item;
			SetRibbonItemData(ritem);
			FormatBaseRibbonItemData(ritem);
			collection.Add(ritem);
		} catch (Exception ex) {
			ex.Log(this, collection, commandName, label, canAddToQuickAccessToolBar, ritem);
			throw;
		}
	}

	/// <summary>
	/// Picks tooltips by comparing the label with fixed text such as "Save As". Labels come from
	/// localized resources, so a label that matches no case keeps whatever tooltip it had.
	/// </summary>
	static void SetRibbonApplicationMenuItemData(RibbonApplicationMenuItemData ritem) {
		string lbl = default(string);
		string lbl2 = default(string);
		try {
			lbl2 = ritem.Label;
			lbl = lbl2;
			switch (lbl) {
				case "Open":
					ritem.ToolTipTitle = LocalizingResources.RibbonManager_OpenTitle;
					ritem.ToolTipDescription = LocalizingResources.RibbonManager_OpenDescription;
					break;
				case "Save":
					ritem.ToolTipTitle = LocalizingResources.RibbonManager_SaveTitle;
					ritem.ToolTipDescription = LocalizingResources.RibbonManager_SaveDescription;
					break;
				case "Save As":
					ritem.ToolTipTitle = LocalizingResources.RibbonManager_SaveAsTitle;
					ritem.ToolTipDescription = LocalizingResources.RibbonManager_SaveAsDescription;
					break;
				case "Export":
					ritem.ToolTipTitle = LocalizingResources.RibbonManager_ExportTitle;
					ritem.ToolTipDescription = LocalizingResources.RibbonManager_ExportDescription;
					break;
				case "Save Layout":
					ritem.ToolTipTitle = LocalizingResources.RibbonManager_SaveLayoutTitle;
					ritem.ToolTipDescription = LocalizingResources.RibbonManager_SaveLayoutDescription;
					break;
				case "Close":
					ritem.ToolTipTitle = LocalizingResources.RibbonManager_CloseTitle;
					ritem.ToolTipDescription = LocalizingResources.RibbonManager_CloseDescription;
					break;
			}
		} catch (Exception ex) {
			ex.Log(ritem, lbl, lbl2);
			throw;
		}
	}

	/// <summary>
	/// Sets a button's tooltips by matching its label text; a label that matches no case keeps its
	/// tooltips.
	/// </summary>
	static void FormatBaseRibbonItemData(RibbonButtonData ritem) {
		string lbl = default(string);
		string lbl2 = default(string);
		try {
			lbl2 = ritem.Label;
			lbl = lbl2;
			switch (lbl) {
				case "Open":
					ritem.ToolTipTitle = LocalizingResources.RibbonManager_OpenTitle;
					ritem.ToolTipDescription = LocalizingResources.RibbonManager_OpenDescription;
					break;
				case "Preferences":
					ritem.ToolTipTitle = LocalizingResources.RibbonManager_NewTitle;
					ritem.ToolTipDescription = LocalizingResources.RibbonManager_NewDescription;
					break;
			}
		} catch (Exception ex) {
			ex.Log(ritem, lbl, lbl2);
			throw;
		}
	}

	/// <summary>
	/// Sets image URIs only when a resource key built from the command name exists. For
	/// "OpenCommand" it checks "GOpenCommandSmallImage" and, if found, points SmallImage at
	/// "/resources;component/Images/OpenCommand16x16.png". The large image follows the same pattern
	/// with "GOpenCommandLargeImage" and "Images/Large/OpenCommand32x32.png". A missing key sets
	/// that image to null, clearing any earlier value.
	/// </summary>
	void SetRibbonItemData(RibbonItemData ritem) {
		var boolGSmallImage = default(bool);
		var boolGLargeImage = default(bool);
		try {
			boolGSmallImage = ExistKey(string.Format(CultureInfo.InvariantCulture, "G{0}SmallImage", ritem.CommandName));
			if (boolGSmallImage) {
				ritem.SmallImage = new System.Uri(string.Format(CultureInfo.InvariantCulture, "/resources;component/Images/{0}16x16.png", ritem.CommandName), System.UriKind.Relative);
			} else {
				ritem.SmallImage = null;
			}
			boolGLargeImage = ExistKey(string.Format(CultureInfo.InvariantCulture, "G{0}LargeImage", ritem.CommandName));
			if (boolGLargeImage) {
				ritem.LargeImage = new System.Uri(string.Format(CultureInfo.InvariantCulture, "/resources;component/Images/Large/{0}32x32.png", ritem.CommandName), System.UriKind.Relative);
			} else {
				ritem.LargeImage = null;
			}
		} catch (Exception ex) {
			ex.Log(this, ritem, boolGSmallImage, boolGLargeImage);
			throw;
		}
	}

	/// <summary>
	/// Central dispatch for ribbon buttons and key bindings; the parameter is expected to be a
	/// command-name string. Known names run their action here. Any other name, or a non-string
	/// parameter (which becomes null), goes to the active project editor and is ignored when no
	/// editor is active.
	/// </summary>
	void ExecuteToolItemCommand(object command) {
		string toolItemCommand = default(string);
		var userCommand = default(string);
		var editor = default(bool);
		try {
			toolItemCommand = command as string;
			userCommand = toolItemCommand;
			switch (userCommand) {
				case "NewProjectCommand":
					// Needs CreateViewModelCommands to have made at least one new-project button;
					// otherwise _NewProjectCommand is null.
					_NewProjectCommand.Command.Execute(null);
					break;
				case "OpenCommand":
					ApplicationService.ProjectEditorManager.OpenFile();
					break;
				case "SaveLayoutCommand":
					ApplicationService.ApplicationPreference.SaveLayoutAs();
					break;
				case "HelpCommand":
					OpenHelpFile();
					break;
				case "ShowPreferencesButtonData":
					PreferencesHelper.UpdatePreferences(ApplicationService);
					break;
				case "AboutCommand":
					ShowAboutDialog();
					break;
				case "LicenseCommand":
					FeatureManager.ConfigureLicense();
					break;
				case "LogoutCommand":
					ApplicationService.UserAccountManager.TryToLogOffUser();
					break;
				case "ChangePasswordCommand":
					UserManager.TryToChangePassword();
					break;
				default:
					editor = ApplicationService.ProjectEditorManager.ActiveProjectEditor != null;
					if (editor) {
						ApplicationService.ProjectEditorManager.ActiveProjectEditor.DispatchShortcutKeyCommand(toolItemCommand);
					}
					break;
			}
		} catch (Exception ex) {
			ex.Log(this, command, toolItemCommand, userCommand, editor);
			throw;
		}
	}

	/// <summary>
	/// Builds the application menu: the new-project commands first, then Open, Save, Save As,
	/// Export, Save Layout and Close, in that order. ExecuteToolItemCommand matches only Open and
	/// Save Layout among these names. The Save, Save As, Export and Close names reach the active
	/// project editor.
	/// </summary>
	void ApplicationMenuItemDataCollectionCreating() {
		try {
			ApplicationMenuItemDataCollection = new ObservableCollection<RibbonItemData>();
			CreateViewModelCommands(ApplicationMenuItemDataCollection);
			CreateApplicationMenuCommand(ApplicationMenuItemDataCollection, "OpenCommand", LocalizingResources.RibbonManager_Open);
			CreateApplicationMenuCommand(ApplicationMenuItemDataCollection, "SaveCommand", LocalizingResources.RibbonManager_Save);
			CreateApplicationMenuCommand(ApplicationMenuItemDataCollection, "SaveAsCommand", LocalizingResources.RibbonManager_SaveAs);
			CreateApplicationMenuCommand(ApplicationMenuItemDataCollection, "ExportCommand", LocalizingResources.RibbonManager_Export);
			CreateApplicationMenuCommand(ApplicationMenuItemDataCollection, "SaveLayoutCommand", LocalizingResources.RibbonManager_SaveLayout);
			CreateApplicationMenuCommand(ApplicationMenuItemDataCollection, "CloseCommand", LocalizingResources.RibbonManager_Close);
		} catch (Exception ex) {
			ex.Log(this);
			throw;
		}
	}

	/// <summary>
	/// Raising the change makes bindings re-read RecentDocuments, which rebuilds the list with
	/// fresh thumbnails.
	/// </summary>
	void RaiseRecentDocumentsChanged() {
		try {
			RaisePropertyChanged(() => RecentDocuments);
		} catch (Exception ex) {
			ex.Log(this);
			throw;
		}
	}

	/// <summary>
	/// Opens the chosen file, closes the application menu, then refreshes the recent list.
	/// </summary>
	void OpenRecentDocument(RecentItem item) {
		try {
			ApplicationService.ProjectEditorManager.OpenFile(item.FileName);
			IsApplicationMenuOpened = false;
			RaiseRecentDocumentsChanged();
		} catch (Exception ex) {
			ex.Log(this, item);
			throw;
		}
	}

	/// <summary>
	/// Opens the compiled help file next to the executable at a fixed topic. If the file is
	/// missing, nothing happens and no error is shown.
	/// </summary>
	static void OpenHelpFile() {
		var helpPath = default(string);
		var exist = default(bool);
		try {
			helpPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "RxHelp.chm");
			exist = File.Exists(helpPath);
			if (exist) {
				System.Windows.Forms.Help.ShowHelp(new System.Windows.Forms.Control(), helpPath, System.Windows.Forms.HelpNavigator.TopicId, "html/8x10%20Documentation/index.htm");
			}
		} catch (Exception ex) {
			ex.Log(helpPath, exist);
			throw;
		}
	}

	/// <summary>
	/// Shows the About window modally, with its view model as data context; the dialog result is
	/// not used.
	/// </summary>
	static void ShowAboutDialog() {
		ScanMasterDesigner.View.AboutScreenView view = default(ScanMasterDesigner.View.AboutScreenView);
		ScanMasterDesigner.ViewModel.AboutScreenVM viewModel = default(ScanMasterDesigner.ViewModel.AboutScreenVM);
		try {
			view = new ScanMasterDesigner.View.AboutScreenView();
			viewModel = new ScanMasterDesigner.ViewModel.AboutScreenVM(view);
			view.DataContext = viewModel;
			var result = WindowHelper.ShowDialog(view);
		} catch (Exception ex) {
			ex.Log(view, viewModel);
			throw;
		}
	}

	/// <summary>
	/// Shuts down only if every project editor agrees to close; otherwise the application stays
	/// open and nothing else runs. On success it saves the preferences, logs the termination for
	/// the current user and closes the helper before calling Shutdown.
	/// </summary>
	void CloseApplication() {
		var canCloseAllProjeEditors = default(bool);
		HelperClassAboutProblemTest helperClassAboutProblemTest = default(HelperClassAboutProblemTest);
		try {
			canCloseAllProjeEditors = ApplicationService.ProjectEditorManager.TryCloseAllProjectEditors();
			if (canCloseAllProjeEditors) {
				ApplicationPreference.Instance.Save();
				UserLogger.WriteLogOnStatistics(UserManager.CurrentUser, LogOnActionType.Terminate);
				helperClassAboutProblemTest = new HelperClassAboutProblemTest(ApplicationService);
				helperClassAboutProblemTest.Close();
				Application.Current.Shutdown();
			}
		} catch (Exception ex) {
			ex.Log(this, canCloseAllProjeEditors, helperClassAboutProblemTest);
			throw;
		}
	}

	/// <summary>
	/// Reacts to only two preference names: a recent-documents change refreshes the recent list,
	/// and a shortcut change rebuilds the key bindings. Other names are ignored.
	/// </summary>
	void ApplicationPreference_ApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e) {
		string lbl = default(string);
		string lbl2 = default(string);
		try {
			lbl2 = e.ChangedPropertyName;
			lbl = lbl2;
			switch (lbl) {
				case "RecentDocuments":
					RaiseRecentDocumentsChanged();
					break;
				case "ShortcutCommands":
					UpdateInputBindingCollection();
					break;
			}
		} catch (Exception ex) {
			ex.Log(this, sender, e, lbl, lbl2);
			throw;
		}
	}

	/// <summary>
	/// Builds the log-in menu button with Logout and Change Password entries whose command names
	/// match cases in ExecuteToolItemCommand. It then sets the button's label and visibility
	/// through UpdateRibbonButtons, which needs the button to exist.
	/// </summary>
	void LogInRibbonMenuButtonCreating() {
		RibbonMenuItemData logoutMenuItem = default(RibbonMenuItemData);
		RibbonMenuItemData changePasswordMenuItem = default(RibbonMenuItemData);
		try {
			LogInRibbonMenuButton = new RibbonMenuButtonData();
			RibbonMenuItemData item = new RibbonMenuItemData {
				Label = LocalizingResources.RibbonManager_Logout,
				CommandName = "LogoutCommand",
				Command = ToolItemCommand
			};
			logoutMenuItem = item;
			RibbonMenuItemData item2 = new RibbonMenuItemData {
				Label = LocalizingResources.RibbonManager_ChangePassword,
				CommandName = "ChangePasswordCommand",
				Command = ToolItemCommand
			};
			changePasswordMenuItem = item2;
			LogInRibbonMenuButton.RibbonItemDataCollection.Add(logoutMenuItem);
			LogInRibbonMenuButton.RibbonItemDataCollection.Add(changePasswordMenuItem);
			UpdateRibbonButtons();
		} catch (Exception ex) {
			ex.Log(this, logoutMenuItem, changePasswordMenuItem);
			throw;
		}
	}

	/// <summary>
	/// Builds the Help split button. Its own command name opens the help file through
	/// ExecuteToolItemCommand, the About entry goes into its dropdown, and the button may be placed
	/// on the quick access toolbar.
	/// </summary>
	void HelpRibbonSplitButtonCreating() {
		RibbonMenuItemData aboutMenuItem = default(RibbonMenuItemData);
		RibbonMenuItemData licenseMenuItem = default(RibbonMenuItemData);
		try {
			RibbonSplitButtonData item = new RibbonSplitButtonData {
				Label = LocalizingResources.RibbonManager_Help,
				CommandName = "HelpCommand",
				Command = ToolItemCommand
			};
			HelpRibbonSplitButton = item;
			RibbonMenuItemData item2 = new RibbonMenuItemData {
				Label = LocalizingResources.RibbonManager_About,
				CommandName = "AboutCommand",
				Command = ToolItemCommand
			};
			aboutMenuItem = item2;
			RibbonMenuItemData item3 = new RibbonMenuItemData {
				Label = LocalizingResources.RibbonManager_License,
				CommandName = "LicenseCommand",
				Command = ToolItemCommand
			};
			licenseMenuItem = item3;
			HelpRibbonSplitButton.RibbonItemDataCollection.Add(aboutMenuItem);
			HelpRibbonSplitButton.CanAddToQuickAccessToolBar = true;
		} catch (Exception ex) {
			ex.Log(this, aboutMenuItem, licenseMenuItem);
			throw;
		}
	}

	/// <summary>
	/// Installs the active project editor's tabs and contextual groups, or the default Home tab
	/// when no editor is active. Tabs are swapped only when something differs: an active editor
	/// whose collections already equal the shown ones item by item changes nothing, while with no
	/// editor the swap always runs. Key bindings are rebuilt in every case, so the active editor's
	/// shortcuts are re-read.
	/// </summary>
	public void UpdateRibbonTabs() {
		bool updateRibbonTabs = default(bool);
		int index = default(int);
		var opEditorExist = default(bool);
		var indexPositive = default(bool);
		try {
			var loopTo = ApplicationService.ProjectEditorManager.ActiveProjectEditor == null || !RibbonTabDataCollection.SequenceEqual(ApplicationService.ProjectEditorManager.ActiveProjectEditor.RibbonTabDataCollection) || !ContextualRibbonTabGroupDataCollection.SequenceEqual(ApplicationService.ProjectEditorManager.ActiveProjectEditor.ContextualRibbonTabGroupDataCollection);
			updateRibbonTabs = loopTo;
			if (updateRibbonTabs) {
				// The new tabs are appended before the old ones are removed, so the shown
				// collection never passes through an empty state. With three old tabs and two new
				// ones, index is 3, the collection grows to five, and three removals from the
				// front leave the two new tabs.
				index = RibbonTabDataCollection.Count;
				ContextualRibbonTabGroupDataCollection.Clear();
				opEditorExist = ApplicationService.ProjectEditorManager.ActiveProjectEditor == null;
				if (opEditorExist) {
					RibbonTabDataCollection.AddRange(RibbonTabDataCollectionDefault);
				} else {
					RibbonTabDataCollection.AddRange(ApplicationService.ProjectEditorManager.ActiveProjectEditor.RibbonTabDataCollection);
					ContextualRibbonTabGroupDataCollection.AddRange(ApplicationService.ProjectEditorManager.ActiveProjectEditor.ContextualRibbonTabGroupDataCollection);
				}
				indexPositive = index > 0;
				while (indexPositive) {
					RibbonTabDataCollection.RemoveAt(0);
					index -= 1;
					indexPositive = index > 0;
				}
			}
			UpdateInputBindingCollection();
		} catch (Exception ex) {
			ex.Log(this, updateRibbonTabs, index, opEditorExist, indexPositive);
			throw;
		}
	}

	/// <summary>
	/// Writes the quick access toolbar items back through RibbonQatHelper against the tabs
	/// currently shown, mirroring the QatItems getter.
	/// </summary>
	public void SetQatItems(Collection<RibbonQatItem> qatItems) {
		try {
			RibbonQatHelper.SetQatItems(RibbonQuickAccessToolBar, RibbonTabDataCollection, qatItems);
		} catch (Exception ex) {
			ex.Log(this, qatItems);
			throw;
		}
	}

	/// <summary>
	/// Labels the log-in button with the current user's name through the localized format, or with
	/// the not-logged-in text when there is no user. The button is shown only when log-on is
	/// enabled. It can be called again to refresh after the user changes.
	/// </summary>
	public void UpdateRibbonButtons() {
		var active = default(bool);
		try {
			active = UserManager.CurrentUser != null;
			if (active) {
				LogInRibbonMenuButton.Label = string.Format(CultureInfo.InvariantCulture, LocalizingResources.RibbonManager_LoggedInAs, UserManager.CurrentUser.UserName);
			} else {
				LogInRibbonMenuButton.Label = LocalizingResources.RibbonManager_NotLoggedIn;
			}
			LogInRibbonMenuButton.IsVisible = ApplicationService.UserAccountManager.IsLogOnEnabled;
		} catch (Exception ex) {
			ex.Log(this, active);
			throw;
		}
	}

	/// <summary>
	/// Execute handler behind ToolItemCommand; forwards the command name to ExecuteToolItemCommand.
	/// </summary>
	void OnToolItemCommand(object command) {
		try {
			ExecuteToolItemCommand(command);
		} catch (Exception ex) {
			ex.Log(this, command);
			throw;
		}
	}

	/// <summary>
	/// Enable check behind ToolItemCommand. It shares CanExecuteCommand with the key bindings, so
	/// buttons and shortcuts are enabled by the same rule.
	/// </summary>
	bool OnToolItemCommandCanExecute(object x) {
		try {
			return CanExecuteCommand(x);
		} catch (Exception ex) {
			ex.Log(this, x);
			throw;
		}
	}

	/// <summary>
	/// Handler for the commands paired with recent documents.
	/// </summary>
	void OpenRecentDocuments(RecentItem item) {
		try {
			OpenRecentDocument(item);
		} catch (Exception ex) {
			ex.Log(this, item);
			throw;
		}
	}

	/// <summary>
	/// Handler for LogOutCommand.
	/// </summary>
	void LogOut() {
		try {
			ApplicationService.UserAccountManager.TryToLogOffUser();
		} catch (Exception ex) {
			ex.Log(this);
			throw;
		}
	}

	/// <summary>
	/// Handler for the Exit button's command.
	/// </summary>
	void HandleCloseCommand() {
		try {
			CloseApplication();
		} catch (Exception ex) {
			ex.Log(this);
			throw;
		}
	}

	/// <summary>
	/// Executes a key binding; the parameter is the command name stored as CommandParameter.
	/// </summary>
	void handlePreviewOnKeyDown(object parameter) {
		try {
			ExecuteToolItemCommand(parameter);
		} catch (Exception ex) {
			ex.Log(this, parameter);
			throw;
		}
	}

	/// <summary>
	/// Enable check for key bindings, using the same rule as OnToolItemCommandCanExecute.
	/// </summary>
	bool CanExecuteShortcutCommand(object parameter) {
		try {
			return CanExecuteCommand(parameter);
		} catch (Exception ex) {
			ex.Log(this, parameter);
			throw;
		}
	}
}
}
