/*
 * Builds the data for the help viewer's single Home ribbon tab and routes what its buttons do.
 * Initialize stores the service, subscribes to preference changes, then fills
 * RibbonTabDataCollection with one tab holding Standard, Edit, Navigation and External Tools
 * groups. The buttons built here take their command from ToolItemCommand, which sends
 * "Standard.Open" to the project editor manager and every other command name to the service. The
 * external-tools menu is rebuilt from the application preferences each time the ExternalTools
 * preference changes, and its group is hidden while that list is empty. Initialize must run before
 * any group is built, since the builders read HelpViewProjectTypeService.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;

namespace HelpViewer
{
    /// <summary>
    /// Helps to initialize a Ribbon for ScanMaster Designer.
    /// </summary>
    internal class RibbonHelpViewManager
    {
        /// <summary>
        /// Kept as a field so the preference-change handler can reach this menu and rebuild its
        /// items after the tab has been built.
        /// </summary>
        private RibbonMenuButtonData externalToolsRibbonMenuData;
        private RibbonGroupData externalToolsRibbonGroupData;

        /// <summary>
        /// Null until Initialize sets it; every group builder and command callback dereferences it.
        /// </summary>
        private IHelpViewProjectTypeService HelpViewProjectTypeService { get; set; }

        public ObservableCollection<RibbonTabData> RibbonTabDataCollection { get; private set; }

        public ObservableCollection<ContextualRibbonTabGroupData> ContextualRibbonTabGroupDataCollection { get; private set; }

        public DelegateCommand<object> ToolItemCommand
        {
            get
            {
                // Every read builds a new DelegateCommand that forwards its parameter to
                // OnToolCommandExecuted and CanToolCommandExecute, so each button built here gets
                // its own instance.
                return new DelegateCommand<object>
                           (
                               (commandName) =>
                               {
                                   OnToolCommandExecuted(commandName);
                               },
                               (commandName) => CanToolCommandExecute(commandName)
                           );
            }
        }

        public Collection<RibbonQatItem> QatItems { get; set; }

        /// <summary>
        /// Groups are added in call order, so this sequence fixes their order within the tab.
        /// </summary>
        private void AddHomeRibbonTab()
        {
            RibbonTabData ribbonTabData = new RibbonTabData { Header = LocalizingResources.HelpView_Home };

            AddStandardGroup(ribbonTabData);
            AddEditGroup(ribbonTabData);
            AddNavigationGroup(ribbonTabData);
            AddExternalGroup(ribbonTabData);

            RibbonTabDataCollection.Add(ribbonTabData);
        }

        private void AddExternalGroup(RibbonTabData ribbonTabData)
        {
            // Stored in a field so a later preference change can toggle this group's visibility.
            externalToolsRibbonGroupData = new RibbonGroupData();
            externalToolsRibbonGroupData.Header = LocalizingResources.HelpView_ExternalTools;

            // The command name also selects the images, via UpdateImageSources, as
            // ExternalTools.ExternalTools.png in the small and large image folders.
            externalToolsRibbonMenuData = AddRibbonMenuButtonData(externalToolsRibbonGroupData.RibbonItemDataCollection, "ExternalTools.ExternalTools", LocalizingResources.HelpView_ExternalTools);

            UpdateExternalTools(externalToolsRibbonMenuData, externalToolsRibbonGroupData);

            ribbonTabData.RibbonGroupDataCollection.Add(externalToolsRibbonGroupData);
        }


        private void UpdateExternalTools(RibbonMenuButtonData externalToolsRibbonMenuData, RibbonGroupData ribbonGroupData)
        {
            // Clearing first makes a rebuild after a preference change replace the entries instead
            // of appending to them. For example, two configured tools give two menu items and a
            // visible group, while zero tools hide the group.
            externalToolsRibbonMenuData.RibbonItemDataCollection.Clear();

            var externalTools = HelpViewProjectTypeService.ApplicationService.ApplicationPreference.ExternalTools;
            if (externalTools.Count > 0)
            {
                foreach (var externalTool in externalTools)
                {
                    // The tool's Command string becomes CommandName, which serves as the path for
                    // icon extraction, and the command passes its parameter on to be started as a
                    // process.
                    var ribbonMenuItemData = new RibbonMenuItemData
                    {
                        Label = externalTool.Title,
                        CommandName = externalTool.Command,
                        Command = new DelegateCommand<object>(commandName => OnExternalToolCommandExecuted(commandName),
                                                              commandName => true)
                    };
                    // ExtractIconFromExe returns null when the command string is not an existing
                    // file path, so such entries get no small image.
                    ribbonMenuItemData.SmallBitmapImage = ExtractIconFromExe(ribbonMenuItemData.CommandName);
                    ribbonMenuItemData.CanAddToQuickAccessToolBar = false;

                    externalToolsRibbonMenuData.RibbonItemDataCollection.Add(ribbonMenuItemData);
                }
                ribbonGroupData.IsVisible = true;
            }
            else
            {
                ribbonGroupData.IsVisible = false;
            }
        }

        /// <summary>
        /// Subscribed in Initialize; changes to any other preference are ignored. The rebuild works
        /// in place on the fields set by AddExternalGroup.
        /// </summary>
        private void ApplicationPreference_Changing(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            if (e.ChangedPropertyName == "ExternalTools")
            {
                UpdateExternalTools(externalToolsRibbonMenuData, externalToolsRibbonGroupData);
            }
        }

        private static void OnExternalToolCommandExecuted(object commandNameObject)
        {
            // The cast throws for a non-string parameter; a string is handed to Process.Start as
            // is.
            Process.Start((string)commandNameObject);
        }

        /// <summary>
        /// Draws the icon associated with the file onto a bitmap of the icon's own width and
        /// height, and returns null when the path is not an existing file.
        /// </summary>
        private static Bitmap ExtractIconFromExe(string filePath)
        {
            Bitmap bitmap = null;
            if (File.Exists(filePath))
            {
                Icon appIcon = Icon.ExtractAssociatedIcon(filePath);
                bitmap = new Bitmap(appIcon.Width, appIcon.Height);
                Graphics graphics = Graphics.FromImage(bitmap);
                graphics.DrawIcon(appIcon, 0, 0);
                graphics.Dispose();
            }
            return bitmap;
        }

        private void AddStandardGroup(RibbonTabData ribbonTabData)
        {
            RibbonGroupData ribbonGroupData = new RibbonGroupData();
            ribbonGroupData.Header = LocalizingResources.HelpView_Standard;

            // The New buttons from the project type managers come first, and Open follows them.
            AddNewCommands(ribbonGroupData.RibbonItemDataCollection);
            AddRibbonButtonData(ribbonGroupData.RibbonItemDataCollection, "Standard.Open", LocalizingResources.HelpView_Open);

            ribbonTabData.RibbonGroupDataCollection.Add(ribbonGroupData);
        }

        private void AddEditGroup(RibbonTabData ribbonTabData)
        {
            RibbonGroupData ribbonGroupData = new RibbonGroupData();
            ribbonGroupData.Header = LocalizingResources.HelpView_Edit;

            AddRibbonButtonData(ribbonGroupData.RibbonItemDataCollection, "Standard.Copy", LocalizingResources.HelpView_Copy);

            ribbonTabData.RibbonGroupDataCollection.Add(ribbonGroupData);
        }

        private void AddNavigationGroup(RibbonTabData ribbonTabData)
        {
            RibbonGroupData ribbonGroupData = new RibbonGroupData();
            ribbonGroupData.Header = LocalizingResources.HelpView_Navigation;

            AddRibbonButtonData(ribbonGroupData.RibbonItemDataCollection, "Navigation.Back", LocalizingResources.HelpView_Back);
            AddRibbonButtonData(ribbonGroupData.RibbonItemDataCollection, "Navigation.Forward", LocalizingResources.HelpView_Forward);

            ribbonTabData.RibbonGroupDataCollection.Add(ribbonGroupData);
        }

        private void AddRibbonButtonData(ObservableCollection<RibbonItemData> ribbonItemDataCollection, string commandName, string label)
        {
            // CommandName drives both the image lookup and, through ToolItemCommand, the dispatch
            // and enablement of this button.
            RibbonButtonData ribbonButtonData =
                new RibbonButtonData
                {
                    Label = label,
                    CommandName = commandName,
                    Command = ToolItemCommand
                };
            UpdateImageSources(ribbonButtonData);
            UpdateToolTips(ribbonButtonData);

            ribbonItemDataCollection.Add(ribbonButtonData);
        }

        private RibbonMenuButtonData AddRibbonMenuButtonData(ObservableCollection<RibbonItemData> ribbonItemDataCollection, string commandName, string label)
        {
            // Unlike AddRibbonButtonData, no tooltip is set here. The button is returned so the
            // caller can fill its menu items.
            RibbonMenuButtonData ribbonMenuButtonData =
                new RibbonMenuButtonData
                {
                    Label = label,
                    CommandName = commandName,
                    Command = ToolItemCommand
                };
            UpdateImageSources(ribbonMenuButtonData);

            ribbonItemDataCollection.Add(ribbonMenuButtonData);

            return ribbonMenuButtonData;
        }

        private void AddNewCommands(ObservableCollection<RibbonItemData> ribbonItemDataCollection)
        {
            // Adds one button for each NewProjectCommands entry of every project type manager, in
            // manager order. Each entry is copied into a new RibbonButtonData rather than added
            // itself.
            foreach (var projectTypeManager in HelpViewProjectTypeService.ApplicationService.ProjectTypeManagers)
            {
                foreach (var ribbonMenuItemData in projectTypeManager.NewProjectCommands)
                {
                    RibbonButtonData ribbonButtonData = new RibbonButtonData();
                    ribbonButtonData.CopyRibbonItemData(ribbonMenuItemData);
                    UpdateToolTips(ribbonButtonData);

                    ribbonItemDataCollection.Add(ribbonButtonData);
                }
            }
        }

        private static void UpdateToolTips(RibbonButtonData ribbonButtonData)
        {
            // Compares the label text exactly, case-sensitively, against five literals. A label
            // matching none of them, such as a localized text that differs, leaves the tooltip
            // properties unchanged.
            switch (ribbonButtonData.Label)
            {
                case "Open":
                    ribbonButtonData.ToolTipTitle = LocalizingResources.Ribbon_Title_Open;
                    ribbonButtonData.ToolTipDescription = LocalizingResources.Ribbon_Description_Open;
                    break;

                case "New":
                    ribbonButtonData.ToolTipTitle = LocalizingResources.Ribbon_Title_New;
                    ribbonButtonData.ToolTipDescription = LocalizingResources.Ribbon_Description_New;
                    break;

                case "Copy":
                    ribbonButtonData.ToolTipTitle = LocalizingResources.Ribbon_Title_Copy;
                    ribbonButtonData.ToolTipDescription = LocalizingResources.Ribbon_Description_Copy;
                    break;

                case "Back":
                    ribbonButtonData.ToolTipTitle = LocalizingResources.Ribbon_Title_Back;
                    ribbonButtonData.ToolTipDescription = LocalizingResources.Ribbon_Description_Back;
                    break;

                case "Forward":
                    ribbonButtonData.ToolTipTitle = LocalizingResources.Ribbon_Title_Forward;
                    ribbonButtonData.ToolTipDescription = LocalizingResources.Ribbon_Description_Forward;
                    break;
            }
        }

        private static void UpdateImageSources(RibbonItemData ribbonItemData)
        {
            // For example, CommandName "Navigation.Back" gives
            // /HelpViewer;component/Resources/Ribbon/SmallImages/Navigation.Back.png and the
            // matching LargeImages path, so each command name needs both resources.
            ribbonItemData.SmallImage = new Uri("/HelpViewer;component/Resources/Ribbon/SmallImages/{0}.png".FormatInvariant(ribbonItemData.CommandName), UriKind.Relative);
            ribbonItemData.LargeImage = new Uri("/HelpViewer;component/Resources/Ribbon/LargeImages/{0}.png".FormatInvariant(ribbonItemData.CommandName), UriKind.Relative);
        }

        private bool CanToolCommandExecute(object commandNameObject)
        {
            // A non-string parameter becomes null and is passed on to the service.
            var commandName = commandNameObject as string;

            // New and Open stay enabled whatever the service reports; all other names are decided
            // by the service.
            if (commandName == "Standard.New" || commandName == "Standard.Open")
            {
                return true;
            }

            return HelpViewProjectTypeService.CanExecuteCommand(commandName);
        }

        private void OnToolCommandExecuted(object commandNameObject)
        {
            var commandName = commandNameObject as string;

            // Only Open bypasses the service. New and all other names go to ExecuteCommand.
            if (commandName == "Standard.Open")
            {
                HelpViewProjectTypeService.ApplicationService.ProjectEditorManager.OpenFile();
            }
            else
            {
                HelpViewProjectTypeService.ExecuteCommand(commandName);
            }
        }

        public RibbonHelpViewManager()
        {
            // Both collections start empty, and only Initialize fills the tab collection.
            RibbonTabDataCollection = new ObservableCollection<RibbonTabData>();
            ContextualRibbonTabGroupDataCollection = new ObservableCollection<ContextualRibbonTabGroupData>();
        }

        /// <summary>
        /// Calling this a second time would add another preference handler and a second Home tab.
        /// </summary>
        internal void Initialize(IHelpViewProjectTypeService helpViewProjectTypeService)
        {
            HelpViewProjectTypeService = helpViewProjectTypeService;

            helpViewProjectTypeService.ApplicationService.ApplicationPreference.ApplicationPreferenceChanged += ApplicationPreference_Changing;
            AddHomeRibbonTab();
        }
    }
}
