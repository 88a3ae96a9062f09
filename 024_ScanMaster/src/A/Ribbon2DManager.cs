/*
 * Builds the data model for a ribbon used with a 2D scan project. It creates fixed Home and
 * Project tabs and several contextual tab groups, whose visibility is switched later as the active
 * editor changes. SetMainViewModel must run before BuildRibbon, because the builders and command
 * handlers read the service held in mainViewModel. Shared helpers create the buttons, toggles,
 * split and menu buttons, wire them to the single RibbonCommand, and fill images, label and
 * tooltips from resource lookups keyed by command name. Command checks go through
 * CanExecuteCommand and actions through ExecuteCommand, while a worker thread probes the selected
 * device by reflection to set SyncMasterEnabled.
 */
#pragma warning disable CS1591
namespace A
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Windows.Input;
    using ScanMaster;
    using ScanMaster.Data;
    using ScanMaster.Extender;
    using ScanMaster.NewStructure;
    using ScanMaster.View;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.UsersAndGroups;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls;
    using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
    using ScanMasterDesigner.License;
    using ScanMaster.Scan3D;
    using RALVELIO;

internal partial class Ribbon2DManager
{
    /// <summary>
    /// The project service set by SetMainViewModel. It is null until that call, so BuildRibbon, the
    /// command handlers and the Update methods throw a NullReferenceException if they run first.
    /// </summary>
    private ITwoDScanProjectService mainViewModel;

    /// <summary>
    /// The three project-type radio buttons built in AddMarkGroup share one GroupName.
    /// SelectedProjectType reads them, SetProjectType writes them, and each one gets its own
    /// command that first applies a scanning source.
    /// </summary>
    private RibbonRadioButtonData projectTypeRadioA;

    private RibbonRadioButtonData projectTypeRadioB;

    private RibbonRadioButtonData projectTypeRadioC;

    /// <summary>
    /// The contextual tab groups are created once in BuildRibbon and hold only a header and
    /// visibility. Their tabs are tied to them by matching ContextualTabGroupHeader text, not by a
    /// reference to the group object.
    /// </summary>
    private ContextualRibbonTabGroupData imageEditingTabGroup;

    private ContextualRibbonTabGroupData scriptEditingTabGroup;

    private ContextualRibbonTabGroupData tilingToolsTabGroup;

    private ContextualRibbonTabGroupData modelingTabGroup;

    private ContextualRibbonTabGroupData engravingTabGroup;

    private ContextualRibbonTabGroupData surfaceMarkingTabGroup;

    private ContextualRibbonTabGroupData compositeEditingTabGroup;

    /// <summary>
    /// Returned by AddHistoryButton. These are the gallery user-control entries inside the undo and
    /// redo split buttons, and their ViewModel starts out null.
    /// </summary>
    private RibbonUserControlData undoHistoryData;

    private RibbonUserControlData redoHistoryData;

    /// <summary>
    /// Created by AddZoomComboBox. UpdateZoomValue pushes the current zoom text into it, so it must
    /// be built before that method is called.
    /// </summary>
    private RibbonComboBoxData zoomComboBox;

    /// <summary>
    /// Created by AddRepeatCheckBox inside the Mark group's control group. Its checked-change
    /// command forwards the new state to SetAutoStartScan.
    /// </summary>
    private RibbonCheckBoxData repeatCheckBox;

    /// <summary>
    /// Written through ImageOptimizeEnabled, which keeps this toggle and imageOptimizeEnabled in
    /// step.
    /// </summary>
    private RibbonToggleButtonData imageOptimizeToggle;

    /// <summary>
    /// The tiling toggles are created in AddTilingEditGroups and AddTilingViewGroup. The internal
    /// Tiling* properties read or write their IsChecked, and the view ones also mirror the value
    /// into a bool field.
    /// </summary>
    private RibbonToggleButtonData tilingOptimizeToggle2;

    private RibbonToggleButtonData tilingViewToggle1;

    private RibbonToggleButtonData tilingOptimizeToggle1;

    private RibbonToggleButtonData tilingEditToggle;

    private RibbonToggleButtonData tilingViewToggle3;

    private RibbonToggleButtonData tilingViewToggle2;

    /// <summary>
    /// Kept as fields so that UpdateTilingGroups can show or hide each tiling group after the
    /// ribbon is built. Nothing removes them from the tab.
    /// </summary>
    private RibbonGroupData tilingEditGroup;

    private RibbonGroupData tilingOptimizeGroup;

    private RibbonGroupData tilingViewGroup;

    private RibbonGroupData tilingSecondOptimizeGroup;

    private RibbonGroupData tilingSecondEditGroup;

    /// <summary>
    /// SetEngravedLayerVisibility resets these three engraving view toggles together.
    /// </summary>
    private RibbonToggleButtonData engravingBothLayersToggle;

    private RibbonToggleButtonData engravingFrontLayerToggle;

    private RibbonToggleButtonData engravingBackLayerToggle;

    /// <summary>
    /// SetSurfaceMarkingViewType resets these three surface marking view toggles together.
    /// </summary>
    private RibbonToggleButtonData surfaceObjectViewToggle;

    private RibbonToggleButtonData surfacePlanViewToggle;

    private RibbonToggleButtonData surfaceFullViewToggle;

    /// <summary>
    /// The menu whose entries RefreshExternalTools clears and rebuilds from preferences.
    /// externalToolsGroup is the group whose visibility follows the menu's item count.
    /// </summary>
    private RibbonMenuButtonData externalToolsMenu;

    private RibbonGroupData externalToolsGroup;

    /// <summary>
    /// It must be assigned before AddBasicElementsMenuItems runs, because that method adds entries
    /// straight to this field.
    /// </summary>
    private RibbonMenuButtonData basicElementsMenu;

    /// <summary>
    /// Hold the last value set through the TilingView*Enabled properties. A user click on the
    /// matching toggle changes only IsChecked, not these fields.
    /// </summary>
    private bool tilingViewSecondEnabled;

    private bool tilingViewThirdEnabled;

    private bool tilingViewFirstEnabled;

    /// <summary>
    /// A lazily filled cache of resource names, read through ResourceKeys. It is null until the
    /// first HasResource call.
    /// </summary>
    private SortedSet<string> resourceKeys;

    private bool imageOptimizeEnabled;

    /// <summary>
    /// The thread started most recently by StartAngleQuery. The field is overwritten on each start,
    /// and nothing here joins or stops the thread.
    /// </summary>
    private Thread angleQueryThread;

    /// <summary>
    /// Reset in CheckSyncMaster and then incremented by QueryAngles on the worker thread. It bounds
    /// how many polling rounds run.
    /// </summary>
    private int angleQueryAttempts;

    /// <summary>
    /// Holds every tab, normal and contextual alike. A contextual tab is told apart only by having
    /// a ContextualTabGroupHeader.
    /// </summary>
    private ObservableCollection<RibbonTabData> ribbonTabDataCollection;

    private ObservableCollection<ContextualRibbonTabGroupData> contextualRibbonTabGroupDataCollection;

    private Collection<RibbonQatItem> qatItems;

    /// <summary>
    /// The five align buttons are built in AddAlignGroup but not placed in any group collection.
    /// The AlignButtonGroup view reaches them through the public properties, because its ViewModel
    /// is this instance.
    /// </summary>
    private RibbonButtonData alignToTopButtonData;

    private RibbonButtonData alignToLeftButtonData;

    private RibbonButtonData alignToRightButtonData;

    private RibbonButtonData alignToBottomButtonData;

    private RibbonButtonData alignToCenterButtonData;

    /// <summary>
    /// Set through SyncMasterEnabled by CheckSyncMaster or QueryAngles, and read by
    /// CanExecuteCommand for one command name.
    /// </summary>
    private bool syncMasterEnabled;

    /// <summary>
    /// Backing field for RibbonCommand, created on first read.
    /// </summary>
    private DelegateCommand<object> ribbonCommand;

    public Ribbon2DManager()
    {
        // The collections start empty. BuildRibbon fills the two tab collections and replaces
        // QatItems with the value stored in the project type preference.
        RibbonTabDataCollection = new ObservableCollection<RibbonTabData>();
        ContextualRibbonTabGroupDataCollection = new ObservableCollection<ContextualRibbonTabGroupData>();
        QatItems = new Collection<RibbonQatItem>();
    }

    public ObservableCollection<RibbonTabData> RibbonTabDataCollection
    {
        get
        {
            return ribbonTabDataCollection;
        }

        private set
        {
            ribbonTabDataCollection = value;
        }
    }

    public ObservableCollection<ContextualRibbonTabGroupData> ContextualRibbonTabGroupDataCollection
    {
        get
        {
            return contextualRibbonTabGroupDataCollection;
        }

        private set
        {
            contextualRibbonTabGroupDataCollection = value;
        }
    }

    /// <summary>
    /// Each read creates a new command instance bound to the same handlers. The same holds for the
    /// other command properties here, except RibbonCommand, which is created once.
    /// </summary>
    public DelegateCommand<object> ProjectTypeACommand
    {
        get
        {
            return new DelegateCommand<object>(ExecuteProjectTypeA, CanExecuteProjectTypeA);
        }
    }

    public DelegateCommand<object> ProjectTypeBCommand
    {
        get
        {
            return new DelegateCommand<object>(ExecuteProjectTypeB, CanExecuteProjectTypeB);
        }
    }

    public DelegateCommand<object> ProjectTypeCCommand
    {
        get
        {
            return new DelegateCommand<object>(ExecuteProjectTypeC, CanExecuteProjectTypeC);
        }
    }

    /// <summary>
    /// Created on first read and then reused, so every item built by the helpers shares this one
    /// instance. One RaiseCanExecuteChanged call makes all of them query CanExecuteCommand again.
    /// </summary>
    public DelegateCommand<object> RibbonCommand
    {
        get
        {
            if (ribbonCommand == null)
            {
                ribbonCommand = new DelegateCommand<object>(ExecuteRibbonCommand, CanExecuteRibbonCommand);
            }

            return ribbonCommand;
        }
    }

    /// <summary>
    /// Returns a new instance on each read. AddZoomComboBox reads it once and stores it on the
    /// combo box.
    /// </summary>
    public DelegateCommand<object> ZoomChangedCommand
    {
        get
        {
            return new DelegateCommand<object>(ExecuteZoomChanged);
        }
    }

    public DelegateCommand<object> RepeatChangedCommand
    {
        get
        {
            return new DelegateCommand<object>(ExecuteRepeatChanged);
        }
    }

    /// <summary>
    /// Radio A is checked first, then radio B. When neither is checked the key tied to radio C is
    /// returned, even if C is unchecked too. The getter throws if AddMarkGroup has not created the
    /// radios.
    /// </summary>
    public MarkingModeKey SelectedProjectType
    {
        get
        {
            if (projectTypeRadioA.IsChecked)
            {
                return (MarkingModeKey)ROK.A(15432);
            }
            else if (projectTypeRadioB.IsChecked)
            {
                return (MarkingModeKey)ROK.A(15436);
            }
            else
            {
                return (MarkingModeKey)ROK.A(15440);
            }
        }
    }

    /// <summary>
    /// A public setter with no checks. BuildRibbon assigns the preference's collection, which may
    /// be null, and OnPreferenceSaving allows for that.
    /// </summary>
    public Collection<RibbonQatItem> QatItems
    {
        get
        {
            return qatItems;
        }

        set
        {
            qatItems = value;
        }
    }

    public RibbonButtonData AlignToTopButtonData
    {
        get
        {
            return alignToTopButtonData;
        }

        private set
        {
            alignToTopButtonData = value;
        }
    }

    public RibbonButtonData AlignToLeftButtonData
    {
        get
        {
            return alignToLeftButtonData;
        }

        private set
        {
            alignToLeftButtonData = value;
        }
    }

    public RibbonButtonData AlignToRightButtonData
    {
        get
        {
            return alignToRightButtonData;
        }

        private set
        {
            alignToRightButtonData = value;
        }
    }

    public RibbonButtonData AlignToBottomButtonData
    {
        get
        {
            return alignToBottomButtonData;
        }

        private set
        {
            alignToBottomButtonData = value;
        }
    }

    public RibbonButtonData AlignToCenterButtonData
    {
        get
        {
            return alignToCenterButtonData;
        }

        private set
        {
            alignToCenterButtonData = value;
        }
    }

    /// <summary>
    /// The setter writes the field and the toggle together. The getter returns the field, not the
    /// toggle, so a user click that flips the toggle is not seen here.
    /// </summary>
    public bool ImageOptimizeEnabled
    {
        get
        {
            return imageOptimizeEnabled;
        }

        set
        {
            imageOptimizeEnabled = value;
            imageOptimizeToggle.IsChecked = value;
        }
    }

    /// <summary>
    /// Unlike the view properties, this reads and writes the toggle's IsChecked directly and keeps
    /// no separate field, so user clicks are visible here.
    /// </summary>
    internal bool TilingOptimizeSecondChecked
    {
        get
        {
            return tilingOptimizeToggle2.IsChecked;
        }

        set
        {
            tilingOptimizeToggle2.IsChecked = value;
        }
    }

    /// <summary>
    /// Setting the property updates the field and the toggle. Reading returns only the field.
    /// </summary>
    internal bool TilingViewFirstEnabled
    {
        get
        {
            return tilingViewFirstEnabled;
        }

        set
        {
            tilingViewFirstEnabled = value;
            tilingViewToggle1.IsChecked = value;
        }
    }

    internal bool TilingViewThirdEnabled
    {
        get
        {
            return tilingViewThirdEnabled;
        }

        set
        {
            tilingViewThirdEnabled = value;
            tilingViewToggle3.IsChecked = value;
        }
    }

    internal bool TilingOptimizeFirstChecked
    {
        get
        {
            return tilingOptimizeToggle1.IsChecked;
        }

        set
        {
            tilingOptimizeToggle1.IsChecked = value;
        }
    }

    internal bool TilingEditChecked
    {
        get
        {
            return tilingEditToggle.IsChecked;
        }

        set
        {
            tilingEditToggle.IsChecked = value;
        }
    }

    internal bool TilingViewSecondEnabled
    {
        get
        {
            return tilingViewSecondEnabled;
        }

        set
        {
            tilingViewSecondEnabled = value;
            tilingViewToggle2.IsChecked = value;
        }
    }

    /// <summary>
    /// The setter is private. Only CheckSyncMaster and QueryAngles change the value, and the second
    /// of these runs on the angle query thread.
    /// </summary>
    internal bool SyncMasterEnabled
    {
        get
        {
            return syncMasterEnabled;
        }

        private set
        {
            syncMasterEnabled = value;
        }
    }

    /// <summary>
    /// This does nothing when no scan project is active. ExecuteProjectTypeA calls it before
    /// ExecuteCommand, so the source is set on the current project before the command is handled.
    /// </summary>
    private void ApplyScanningSourceA()
    {
        if (mainViewModel.Workspace2DVM.ActiveScanProjectVM != null)
        {
            mainViewModel.Workspace2DVM.ActiveScanProjectVM.ScanProject.ScanningSource = ROK.A(15444);
        }
    }

    private void ApplyScanningSourceB()
    {
        if (mainViewModel.Workspace2DVM.ActiveScanProjectVM != null)
        {
            mainViewModel.Workspace2DVM.ActiveScanProjectVM.ScanProject.ScanningSource = ROK.A(15448);
        }
    }

    private void ApplyScanningSourceC()
    {
        if (mainViewModel.Workspace2DVM.ActiveScanProjectVM != null)
        {
            mainViewModel.Workspace2DVM.ActiveScanProjectVM.ScanProject.ScanningSource = ROK.A(15452);
        }
    }

    /// <summary>
    /// The groups are added in the order they appear on the tab. AddExternalToolsGroup comes last
    /// and may end up hidden if no external tools are configured.
    /// </summary>
    private void AddHomeTab()
    {
        RibbonTabData rtd = new RibbonTabData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Home
        };

        this.AddStandardGroup(rtd);
        this.AddEditGroup(rtd);
        this.AddViewGroup(rtd);
        this.AddMarkGroup(rtd);
        this.AddExternalToolsGroup(rtd);

        this.RibbonTabDataCollection.Add(rtd);
    }

    /// <summary>
    /// This builds the Project tab. AddBasicElementsGroup must run here, because it fills
    /// basicElementsMenu.
    /// </summary>
    private void AddProjectTab()
    {
        RibbonTabData rtd = new RibbonTabData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Project
        };

        this.AddBasicElementsGroup(rtd);
        this.AddAutomationGroup(rtd);
        this.AddMarkingProcessGroup(rtd);
        this.AddHardwareGroup(rtd);

        this.RibbonTabDataCollection.Add(rtd);
    }

    /// <summary>
    /// The group goes into ContextualRibbonTabGroupDataCollection before its tab is built. The tab
    /// finds its group through the shared RibbonTab_TilingTools header string.
    /// </summary>
    private void AddTilingToolsTabGroup()
    {
        this.tilingToolsTabGroup = new ContextualRibbonTabGroupData();
        this.tilingToolsTabGroup.Header = ScanMaster.Properties.Resources.RibbonTab_TilingTools;
        this.tilingToolsTabGroup.IsVisible = ROK.A(15456) != 0;

        this.ContextualRibbonTabGroupDataCollection.Add(this.tilingToolsTabGroup);
        this.AddTilingToolsTab();
    }

    private void AddTilingToolsTab()
    {
        RibbonTabData rtd = new RibbonTabData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Tools,
            ContextualTabGroupHeader = ScanMaster.Properties.Resources.RibbonTab_TilingTools
        };

        this.AddTilingEditGroups(rtd);
        this.AddTilingSecondGroups(rtd);
        this.AddTilingViewGroup(rtd);

        this.RibbonTabDataCollection.Add(rtd);
    }

    /// <summary>
    /// This builds two groups in one method and keeps all three toggles. The first size definition
    /// is a length-only array whose entries are left at zero; the next two give two explicit values
    /// each.
    /// </summary>
    private void AddTilingEditGroups(RibbonTabData tab)
    {
        tilingEditGroup = new RibbonGroupData();
        tilingEditGroup.Header = ScanMaster.Properties.Resources.RibbonTab_Edit;
        tilingEditToggle = AddToggleButton(tilingEditGroup.RibbonItemDataCollection, QOK.A(123930));
        tilingOptimizeGroup = new RibbonGroupData();
        tilingOptimizeGroup.Header = ScanMaster.Properties.Resources.RibbonTab_Optimize;
        tilingOptimizeToggle1 = AddToggleButton(tilingOptimizeGroup.RibbonItemDataCollection, QOK.A(123971));
        tilingOptimizeToggle2 = AddToggleButton(tilingOptimizeGroup.RibbonItemDataCollection, QOK.A(124018));
        tilingEditGroup.AddGroupSizeDefinition(new int[ROK.A(15460)]);
        tilingEditGroup.AddGroupSizeDefinition(new int[] { ROK.A(15472), ROK.A(15480) });
        tilingEditGroup.AddGroupSizeDefinition(new int[] { ROK.A(15492), ROK.A(15500) });
        tilingOptimizeGroup.AddGroupSizeDefinition(new int[ROK.A(15504)]);
        tilingOptimizeGroup.AddGroupSizeDefinition(new int[] { ROK.A(15516), ROK.A(15524) });
        tilingOptimizeGroup.AddGroupSizeDefinition(new int[] { ROK.A(15536), ROK.A(15544) });

        tab.RibbonGroupDataCollection.Add(tilingEditGroup);
        tab.RibbonGroupDataCollection.Add(tilingOptimizeGroup);
    }

    /// <summary>
    /// The buttons here are plain buttons with no stored references, unlike the toggles in
    /// AddTilingEditGroups. Only the group objects are kept, for UpdateTilingGroups.
    /// </summary>
    private void AddTilingSecondGroups(RibbonTabData tab)
    {
        tilingSecondEditGroup = new RibbonGroupData();
        tilingSecondEditGroup.Header = ScanMaster.Properties.Resources.RibbonTab_Edit;
        this.AddButton(tilingSecondEditGroup.RibbonItemDataCollection, QOK.A(124079));
        this.AddButton(tilingSecondEditGroup.RibbonItemDataCollection, QOK.A(124138));
        tilingSecondOptimizeGroup = new RibbonGroupData();
        tilingSecondOptimizeGroup.Header = ScanMaster.Properties.Resources.RibbonTab_Optimize;
        this.AddButton(tilingSecondOptimizeGroup.RibbonItemDataCollection, QOK.A(124185));
        this.AddButton(tilingSecondOptimizeGroup.RibbonItemDataCollection, QOK.A(124250));
        tilingSecondOptimizeGroup.AddGroupSizeDefinition(new int[ROK.A(15548)]);
        tilingSecondOptimizeGroup.AddGroupSizeDefinition(new int[] { ROK.A(15560), ROK.A(15568) });
        tilingSecondOptimizeGroup.AddGroupSizeDefinition(new int[] { ROK.A(15580), ROK.A(15588) });
        tilingSecondEditGroup.AddGroupSizeDefinition(new int[ROK.A(15592)]);
        tilingSecondEditGroup.AddGroupSizeDefinition(new int[] { ROK.A(15604), ROK.A(15612) });
        tilingSecondEditGroup.AddGroupSizeDefinition(new int[] { ROK.A(15624), ROK.A(15632) });

        tab.RibbonGroupDataCollection.Add(tilingSecondEditGroup);
        tab.RibbonGroupDataCollection.Add(tilingSecondOptimizeGroup);
    }

    /// <summary>
    /// The three view toggles are kept so the TilingView*Enabled properties can set their checked
    /// state.
    /// </summary>
    private void AddTilingViewGroup(RibbonTabData tab)
    {
        tilingViewGroup = new RibbonGroupData();
        tilingViewGroup.Header = ScanMaster.Properties.Resources.RibbonTab_View;
        tilingViewToggle1 = AddToggleButton(tilingViewGroup.RibbonItemDataCollection, QOK.A(124329));
        tilingViewToggle2 = AddToggleButton(tilingViewGroup.RibbonItemDataCollection, QOK.A(124362));
        tilingViewToggle3 = AddToggleButton(tilingViewGroup.RibbonItemDataCollection, QOK.A(124409));
        tilingViewGroup.AddGroupSizeDefinition(new int[ROK.A(15636)]);
        tilingViewGroup.AddGroupSizeDefinition(new int[] { ROK.A(15648), ROK.A(15656) });
        tilingViewGroup.AddGroupSizeDefinition(new int[] { ROK.A(15668), ROK.A(15676) });

        tab.RibbonGroupDataCollection.Add(tilingViewGroup);
    }

    /// <summary>
    /// This works like the other contextual groups: the group is registered first, then the
    /// Modeling tab is linked by its ContextualTabGroupHeader.
    /// </summary>
    private void AddModelingTabGroup()
    {
        this.modelingTabGroup = new ContextualRibbonTabGroupData();
        this.modelingTabGroup.Header = ScanMaster.Properties.Resources.RibbonTab_3DModeling;
        this.modelingTabGroup.IsVisible = ROK.A(15680) != 0;

        this.ContextualRibbonTabGroupDataCollection.Add(this.modelingTabGroup);
        this.AddModelingTab();
    }

    private void AddModelingTab()
    {
        RibbonTabData rtd = new RibbonTabData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Modeling,
            ContextualTabGroupHeader = ScanMaster.Properties.Resources.RibbonTab_3DModeling
        };

        this.AddTransformationsGroup(rtd);
        this.AddSolidOperationsGroup(rtd);
        this.AddBooleanOperationsGroup(rtd);

        this.RibbonTabDataCollection.Add(rtd);
    }

    /// <summary>
    /// The first size definition uses a zero-filled array. The second array is handed to ROK.A with
    /// a key before it is added.
    /// </summary>
    private void AddBooleanOperationsGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_BooleanOperations,
        };

        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(124468));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(124501));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(124536));

        rgd.AddGroupSizeDefinition(new int[ROK.A(15684)]);
        int[] sizes = new int[ROK.A(15688)];
        ROK.A(sizes, 15692);
        rgd.AddGroupSizeDefinition(sizes);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    /// <summary>
    /// Split buttons and menu buttons are filled as soon as they are created. AddMenuEntry takes
    /// each entry's large-image flag from its own ROK.A value.
    /// </summary>
    private void AddTransformationsGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Transformations,
        };

        // AddSplitButton returns the item after adding it to the group, so entries go into the
        // same object the group holds.
        RibbonSplitButtonData rsbd = this.AddSplitButton(rgd.RibbonItemDataCollection, QOK.A(124575));
        AddMenuEntry(rsbd.RibbonItemDataCollection, QOK.A(124620), ROK.A(15705) != 0);
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(124681));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(124724));
        RibbonSplitButtonData rsbd1 = this.AddSplitButton(rgd.RibbonItemDataCollection, QOK.A(124769));
        AddMenuEntry(rsbd1.RibbonItemDataCollection, QOK.A(124810), ROK.A(15709) != 0);
        RibbonMenuButtonData rmbd = this.AddMenuButton(rgd.RibbonItemDataCollection, QOK.A(124867));
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(124924), ROK.A(15713) != 0);
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(125021), ROK.A(15717) != 0);
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(125106), ROK.A(15721) != 0);
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(125189), ROK.A(15725) != 0);
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(125274), ROK.A(15729) != 0);
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(125357), ROK.A(15733) != 0);
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(125438), ROK.A(15737) != 0);
        RibbonMenuButtonData rmbd1 = this.AddMenuButton(rgd.RibbonItemDataCollection, QOK.A(125525));
        AddMenuEntry(rmbd1.RibbonItemDataCollection, QOK.A(125574), ROK.A(15741) != 0);
        AddMenuEntry(rmbd1.RibbonItemDataCollection, QOK.A(125631), ROK.A(15745) != 0);
        AddMenuEntry(rmbd1.RibbonItemDataCollection, QOK.A(125694), ROK.A(15749) != 0);
        AddMenuEntry(rmbd1.RibbonItemDataCollection, QOK.A(125753), ROK.A(15753) != 0);
        AddMenuEntry(rmbd1.RibbonItemDataCollection, QOK.A(125814), ROK.A(15757) != 0);
        AddMenuEntry(rmbd1.RibbonItemDataCollection, QOK.A(125875), ROK.A(15761) != 0);
        AddMenuEntry(rmbd1.RibbonItemDataCollection, QOK.A(125934), ROK.A(15765) != 0);
        AddMenuEntry(rmbd1.RibbonItemDataCollection, QOK.A(125999), ROK.A(15769) != 0);
        AddMenuEntry(rmbd1.RibbonItemDataCollection, QOK.A(126064), ROK.A(15773) != 0);
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(126129));

        rgd.AddGroupSizeDefinition(new int[ROK.A(15777)]);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddSolidOperationsGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_SolidOperations,
        };

        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(126204));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(126259));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(126318));
        RibbonMenuButtonData rmbd = this.AddMenuButton(rgd.RibbonItemDataCollection, QOK.A(126363));
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(126422), ROK.A(15781) != 0);
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(126499), ROK.A(15785) != 0);
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(126570), ROK.A(15789) != 0);
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(126641), ROK.A(15793) != 0);
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(126716));

        rgd.AddGroupSizeDefinition(new int[ROK.A(15797)]);
        int[] sizes = new int[ROK.A(15801)];
        ROK.A(sizes, 15805);
        rgd.AddGroupSizeDefinition(sizes);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    /// <summary>
    /// The surface marking group's visibility is reset by Update3DGroups from the active editor
    /// type.
    /// </summary>
    private void AddSurfaceMarkingTabGroup()
    {
        this.surfaceMarkingTabGroup = new ContextualRibbonTabGroupData();
        this.surfaceMarkingTabGroup.Header = ScanMaster.Properties.Resources.RibbonTab_SurfaceMarkingProcess;
        this.surfaceMarkingTabGroup.IsVisible = ROK.A(15826) != 0;

        this.ContextualRibbonTabGroupDataCollection.Add(this.surfaceMarkingTabGroup);
        this.AddSurfaceMarkingTab();
    }

    private void AddSurfaceMarkingTab()
    {
        RibbonTabData rtd = new RibbonTabData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_SurfaceMarking,
            ContextualTabGroupHeader = ScanMaster.Properties.Resources.RibbonTab_SurfaceMarkingProcess
        };
        this.AddSurfaceMarkingViewGroup(rtd);
        this.AddSurfaceMarkingCommandsGroup(rtd);

        this.RibbonTabDataCollection.Add(rtd);
    }

    /// <summary>
    /// The three view toggles are stored in fields so SetSurfaceMarkingViewType can reach them.
    /// </summary>
    private void AddSurfaceMarkingViewGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_View
        };
        surfaceObjectViewToggle = AddToggleButton(rgd.RibbonItemDataCollection, QOK.A(126757));
        surfacePlanViewToggle = AddToggleButton(rgd.RibbonItemDataCollection, QOK.A(126850));
        surfaceFullViewToggle = AddToggleButton(rgd.RibbonItemDataCollection, QOK.A(126943));

        rgd.AddGroupSizeDefinition(new int[ROK.A(15830)]);
        int[] sizes = new int[ROK.A(15834)];
        ROK.A(sizes, 15838);
        rgd.AddGroupSizeDefinition(sizes);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddSurfaceMarkingCommandsGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_SurfaceMarking,
        };

        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(127028));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(127079));

        rgd.AddGroupSizeDefinition(new int[ROK.A(15851)]);
        rgd.AddGroupSizeDefinition(new int[] { ROK.A(15863), ROK.A(15871) });

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    /// <summary>
    /// Update3DGroups controls this group, as it does the modeling and surface marking groups.
    /// </summary>
    private void AddEngravingTabGroup()
    {
        this.engravingTabGroup = new ContextualRibbonTabGroupData();
        this.engravingTabGroup.Header = ScanMaster.Properties.Resources.RibbonTab_EngravingProcess;
        this.engravingTabGroup.IsVisible = ROK.A(15875) != 0;

        this.ContextualRibbonTabGroupDataCollection.Add(this.engravingTabGroup);
        this.AddEngravingTab();
    }

    private void AddEngravingTab()
    {
        RibbonTabData rtd = new RibbonTabData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Engraving,
            ContextualTabGroupHeader = ScanMaster.Properties.Resources.RibbonTab_EngravingProcess
        };

        this.AddEngravingViewGroup(rtd);
        this.AddEngravingSimulationGroup(rtd);

        this.RibbonTabDataCollection.Add(rtd);
    }

    /// <summary>
    /// This group gets three size definitions, the first length-only and the other two prepared
    /// through ROK.A.
    /// </summary>
    private void AddEngravingViewGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_View
        };
        engravingBothLayersToggle = AddToggleButton(rgd.RibbonItemDataCollection, QOK.A(127120));
        engravingFrontLayerToggle = AddToggleButton(rgd.RibbonItemDataCollection, QOK.A(127187));
        engravingBackLayerToggle = AddToggleButton(rgd.RibbonItemDataCollection, QOK.A(127248));

        rgd.AddGroupSizeDefinition(new int[ROK.A(15879)]);
        int[] sizes = new int[ROK.A(15883)];
        ROK.A(sizes, 15887);
        rgd.AddGroupSizeDefinition(sizes);
        int[] sizes1 = new int[ROK.A(15900)];
        ROK.A(sizes1, 15904);
        rgd.AddGroupSizeDefinition(sizes1);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddEngravingSimulationGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_EngravingSimulation,
        };

        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(127323));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(127374));

        rgd.AddGroupSizeDefinition(new int[ROK.A(15917)]);
        rgd.AddGroupSizeDefinition(new int[] { ROK.A(15929), ROK.A(15937) });

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    /// <summary>
    /// No tools tab is built here. The composite editing group gets only an Arrange tab, built by
    /// the same AddArrangeTab used for image editing.
    /// </summary>
    private void AddCompositeEditingTabGroup()
    {
        this.compositeEditingTabGroup = new ContextualRibbonTabGroupData();
        this.compositeEditingTabGroup.Header = ScanMaster.Properties.Resources.RibbonTab_CompositeEditing;
        this.compositeEditingTabGroup.IsVisible = ROK.A(15941) != 0;

        this.ContextualRibbonTabGroupDataCollection.Add(this.compositeEditingTabGroup);

        this.AddArrangeTab(ScanMaster.Properties.Resources.RibbonTab_CompositeEditing);
    }

    /// <summary>
    /// The menu must exist before RefreshExternalTools runs, since that method clears and fills
    /// externalToolsMenu rather than the group it is passed.
    /// </summary>
    private void AddExternalToolsGroup(RibbonTabData tab)
    {
        this.externalToolsGroup = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_ExternalTools
        };
        this.externalToolsMenu = AddMenuButton(this.externalToolsGroup.RibbonItemDataCollection, QOK.A(127423));

        this.RefreshExternalTools(externalToolsGroup);

        tab.RibbonGroupDataCollection.Add(externalToolsGroup);
    }

    /// <summary>
    /// The menu is rebuilt from scratch on each call, and tools with ShowInMainToolBar false are
    /// skipped. The group's visibility is then set from whether any entry was added, using one
    /// ROK.A flag for a non-empty menu and another for an empty one.
    /// </summary>
    private void RefreshExternalTools(RibbonGroupData group)
    {
        externalToolsMenu.RibbonItemDataCollection.Clear();

        foreach (ExternalTool et in mainViewModel.ApplicationService.ApplicationPreference.ExternalTools)
        {
            if (et.ShowInMainToolBar)
            {
                RibbonMenuItemData rmid = new RibbonMenuItemData()
                {
                    Label = et.Title,
                    CommandName = et.Command,
                    Command = new DelegateCommand<object>(StartExternalTool, o => ROK.A(165977) != 0)
                };

                // The command string is used as a file path for the icon. If no file exists at
                // that path, SmallBitmapImage is left null.
                rmid.SmallBitmapImage = Ribbon2DManager.GetIconBitmap(rmid.CommandName);
                rmid.CanAddToQuickAccessToolBar = ROK.A(15945) != 0;

                externalToolsMenu.RibbonItemDataCollection.Add(rmid);
            }
        }

        if (externalToolsMenu.RibbonItemDataCollection.Count != 0)
        {
            group.IsVisible = ROK.A(15949) != 0;
        }
        else
        {
            group.IsVisible = ROK.A(15953) != 0;
        }
    }

    /// <summary>
    /// This returns null when the file does not exist; File.Exists is false for a null or empty
    /// path. Otherwise it draws the file's associated icon onto a new bitmap of the icon's width
    /// and height.
    /// </summary>
    private static Bitmap GetIconBitmap(string fileName)
    {
        Bitmap b = null;

        if (File.Exists(fileName))
        {
            Icon icon = Icon.ExtractAssociatedIcon(fileName);
            b = new Bitmap(icon.Width, icon.Height);

            Graphics g = Graphics.FromImage(b);
            g.DrawIcon(icon, ROK.A(15957), ROK.A(15961));
            g.Dispose();
        }

        return b;
    }

    /// <summary>
    /// The parameter is cast to string and passed to Process.Start. Only a Win32Exception is caught
    /// and shown in a message box, so a failed cast or any other exception reaches the caller.
    /// </summary>
    private static void StartExternalTool(object command)
    {
        try
        {
            Process.Start((string)command);
        }
        catch (System.ComponentModel.Win32Exception e)
        {
            MessageBoxUtil.ShowError(e.Message);
        }
    }

    private void AddBasicElementsGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_BasicElements
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(127478));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(127525));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(127568));
        // The field is assigned before AddBasicElementsMenuItems, which reads it.
        this.basicElementsMenu = AddMenuButton(rgd.RibbonItemDataCollection, QOK.A(127609));
        this.AddBasicElementsMenuItems();
        rgd.AddGroupSizeDefinition(new int[ROK.A(15965)]);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddBasicElementsMenuItems()
    {
        AddMenuEntry(basicElementsMenu.RibbonItemDataCollection, QOK.A(127650), ROK.A(15969) != 0);
        AddMenuEntry(basicElementsMenu.RibbonItemDataCollection, QOK.A(127705), ROK.A(15973) != 0);
        AddMenuEntry(basicElementsMenu.RibbonItemDataCollection, QOK.A(127760), ROK.A(15977) != 0);
    }

    private void AddAutomationGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Automation
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(127813));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(127848));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(127893));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(127956));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128005));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128058));
        rgd.AddGroupSizeDefinition(new int[ROK.A(15981)]);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddHardwareGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Hardware
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128101));
        rgd.AddGroupSizeDefinition(new int[ROK.A(15985)]);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddMarkingProcessGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_MarkingProcess
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128136));
        // The middle button is added only when a certain file exists in the application's startup
        // folder. When it is missing, the group holds two buttons.
        if (File.Exists(Path.Combine(System.Windows.Forms.Application.StartupPath, QOK.A(128175))))
        {
            this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128192));
        }
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128241));
        rgd.AddGroupSizeDefinition(new int[ROK.A(15989)]);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddStandardGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Standard
        };

        // The new-project buttons go first, so they lead the Standard group ahead of the fixed
        // buttons.
        this.AddNewProjectButtons(rgd.RibbonItemDataCollection);
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128278));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128305));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128332));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128363));

        rgd.AddGroupSizeDefinition(new int[ROK.A(15993)]);
        int[] sizes = new int[ROK.A(15997)];
        ROK.A(sizes, 16001);
        rgd.AddGroupSizeDefinition(sizes);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddEditGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Edit
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128394));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128423));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128448));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128475));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128506));
        // AddHistoryButton returns the inner user-control entry rather than the split button. That
        // lets its ViewModel be set later without searching the tree.
        undoHistoryData = this.AddHistoryButton(rgd, QOK.A(128547));
        redoHistoryData = this.AddHistoryButton(rgd, QOK.A(128574));

        int[] sizes = new int[ROK.A(16018)];
        ROK.A(sizes, 16022);
        rgd.AddGroupSizeDefinition(sizes);
        int[] sizes1 = new int[ROK.A(16047)];
        ROK.A(sizes1, 16051);
        rgd.AddGroupSizeDefinition(sizes1);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    /// <summary>
    /// This builds a split button that holds one gallery, which in turn holds one
    /// UndoRedoHistoryView user control with a null ViewModel. The template selector on the split
    /// button decides how the gallery is shown.
    /// </summary>
    private RibbonUserControlData AddHistoryButton(RibbonGroupData group, string commandName)
    {
        RibbonSplitButtonData hdmb = AddSplitButton(group.RibbonItemDataCollection, commandName);

        hdmb.ItemContainerTemplateSelector = new RibbonGalleryContainerTemplateSelector();

        RibbonGalleryData gd = new RibbonGalleryData();
        gd.VerticalScrollBarVisibility = (System.Windows.Controls.ScrollBarVisibility)ROK.A(16076);

        RibbonUserControlData ucd = new RibbonUserControlData();
        ucd.ViewType = typeof(UndoRedoHistoryView);
        ucd.ViewModel = null;

        gd.RibbonItemDataCollection.Add(ucd);

        hdmb.RibbonItemDataCollection.Add(gd);

        return ucd;
    }

    private void AddViewGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_View
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128601));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128624));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128649));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128666));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128689));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128718));
        // The control group is added to the group before its children. It is the same object, so
        // the buttons and zoom box added afterwards still appear inside it.
        RibbonControlGroupData rcgd = new RibbonControlGroupData()
        {
            Orientation = (System.Windows.Controls.Orientation)ROK.A(16080)
        };
        rgd.RibbonItemDataCollection.Add(rcgd);
        this.AddButton(rcgd.RibbonItemDataCollection, QOK.A(128749));
        this.AddButton(rcgd.RibbonItemDataCollection, QOK.A(128776));
        this.AddZoomComboBox(rcgd.RibbonItemDataCollection);

        // The group is added to the tab before its size definitions. It is a reference, so the
        // definitions added next still apply to the group on the tab.
        tab.RibbonGroupDataCollection.Add(rgd);

        int[] sizes = new int[ROK.A(16084)];
        ROK.A(sizes, 16088);
        rgd.AddGroupSizeDefinition(sizes);
        int[] sizes1 = new int[ROK.A(16125)];
        ROK.A(sizes1, 16129);
        rgd.AddGroupSizeDefinition(sizes1);
        int[] sizes2 = new int[ROK.A(16162)];
        ROK.A(sizes2, 16166);
        rgd.AddGroupSizeDefinition(sizes2);
        int[] sizes3 = new int[ROK.A(16199)];
        ROK.A(sizes3, 16203);
        rgd.AddGroupSizeDefinition(sizes3);
    }

    /// <summary>
    /// One size definition is added before any items and a second after the group is on the tab.
    /// The order of the definitions is kept as added.
    /// </summary>
    private void AddMarkGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Mark
        };

        rgd.AddGroupSizeDefinition(new int[ROK.A(16244)]);

        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128813));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128840));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128867));

        RibbonControlGroupData rcgd = new RibbonControlGroupData()
        {
            Orientation = (System.Windows.Controls.Orientation)ROK.A(16248)
        };
        rgd.RibbonItemDataCollection.Add(rcgd);

        this.AddButton(rcgd.RibbonItemDataCollection, QOK.A(128892));
        this.AddButton(rcgd.RibbonItemDataCollection, QOK.A(128919));
        this.AddRepeatCheckBox(rcgd.RibbonItemDataCollection, QOK.A(128946));

        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(128979));

        RibbonControlGroupData rcgd1 = new RibbonControlGroupData()
        {
            Orientation = (System.Windows.Controls.Orientation)ROK.A(16252)
        };
        rgd.RibbonItemDataCollection.Add(rcgd1);

        // All three radios use the same GroupName string, so checking one unchecks the others.
        // Their commands are attached at the end of the method, through properties that create new
        // instances.
        projectTypeRadioA = new RibbonRadioButtonData()
        {
            GroupName = QOK.A(129012),
            CanAddToQuickAccessToolBar = ROK.A(16256) != 0,
            CommandName = QOK.A(129055)
        };
        rcgd1.RibbonItemDataCollection.Add(projectTypeRadioA);
        projectTypeRadioB = new RibbonRadioButtonData()
        {
            GroupName = QOK.A(129012),
            CanAddToQuickAccessToolBar = ROK.A(16260) != 0,
            CommandName = QOK.A(129070)
        };
        rcgd1.RibbonItemDataCollection.Add(projectTypeRadioB);
        projectTypeRadioC = new RibbonRadioButtonData()
        {
            GroupName = QOK.A(129012),
            CanAddToQuickAccessToolBar = ROK.A(16264) != 0,
            CommandName = QOK.A(129115)
        };
        rcgd1.RibbonItemDataCollection.Add(projectTypeRadioC);

        tab.RibbonGroupDataCollection.Add(rgd);

        rgd.AddGroupSizeDefinition(new int[] { ROK.A(16276), ROK.A(16284) });

        // Each radio gets its own command. The A, B and C commands set a different scanning source
        // before running ExecuteCommand.
        projectTypeRadioA.Command = ProjectTypeACommand;
        projectTypeRadioB.Command = ProjectTypeBCommand;
        projectTypeRadioC.Command = ProjectTypeCCommand;
    }

    /// <summary>
    /// Two tabs share this group's header: the image tools tab is added first, then an Arrange tab.
    /// </summary>
    private void AddImageEditingTabGroup()
    {
        this.imageEditingTabGroup = new ContextualRibbonTabGroupData();
        this.imageEditingTabGroup.Header = ScanMaster.Properties.Resources.RibbonTab_ImageEditing;
        this.imageEditingTabGroup.IsVisible = ROK.A(16288) != 0;

        this.ContextualRibbonTabGroupDataCollection.Add(this.imageEditingTabGroup);
        this.AddImageEditingToolsTab();
        this.AddArrangeTab(ScanMaster.Properties.Resources.RibbonTab_ImageEditing);
    }

    /// <summary>
    /// The script editing group has a single Edit tab.
    /// </summary>
    private void AddScriptEditingTabGroup()
    {
        this.scriptEditingTabGroup = new ContextualRibbonTabGroupData();
        this.scriptEditingTabGroup.Header = ScanMaster.Properties.Resources.RibbonTab_ScriptEditing;
        this.scriptEditingTabGroup.IsVisible = ROK.A(16292) != 0;

        this.ContextualRibbonTabGroupDataCollection.Add(this.scriptEditingTabGroup);
        this.AddScriptEditingTab();
    }

    private void AddScriptEditingTab()
    {
        RibbonTabData rtd = new RibbonTabData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Edit,
            ContextualTabGroupHeader = ScanMaster.Properties.Resources.RibbonTab_ScriptEditing
        };

        this.AddScriptGroup(rtd);

        this.RibbonTabDataCollection.Add(rtd);
    }

    private void AddScriptGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Script
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129182));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129211));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129244));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129267));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129296));
        int[] sizes = new int[ROK.A(16296)];
        ROK.A(sizes, 16300);
        rgd.AddGroupSizeDefinition(sizes);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    /// <summary>
    /// This is called twice during BuildRibbon, once for image editing and once for composite
    /// editing. Each call builds a fresh tab, but AddAlignGroup replaces the five Align*ButtonData
    /// properties, so after BuildRibbon they hold the buttons from the second call.
    /// </summary>
    private void AddArrangeTab(string contextualTabGroupHeader)
    {
        RibbonTabData rtd = new RibbonTabData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Arrange,
            ContextualTabGroupHeader = contextualTabGroupHeader
        };

        this.AddAlignGroup(rtd);
        this.AddMakeSameSizeGroup(rtd);
        this.AddHorizontalDistributeGroup(rtd);
        this.AddVerticalDistributeGroup(rtd);
        this.AddSpacingGroup(rtd);
        this.AddMeasureGroup(rtd);

        this.RibbonTabDataCollection.Add(rtd);
    }

    private void AddMeasureGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Measure
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129319));

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddSpacingGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Spacing
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129348));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129401));

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddVerticalDistributeGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_VerticallyDistribute
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129450));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129509));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129566));

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddHorizontalDistributeGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_HorizontallyDistribute
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129631));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129696));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129757));

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddMakeSameSizeGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_MakeSameSize
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129824));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129869));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(129916));

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    /// <summary>
    /// The Align group shows an AlignButtonGroup user control bound to this instance, so it reads
    /// the Align*ButtonData properties. Two further plain buttons sit next to it.
    /// </summary>
    private void AddAlignGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Align
        };
        RibbonControlGroupData rcgd = new RibbonControlGroupData();
        RibbonUserControlData rucd = new RibbonUserControlData()
        {
            ViewType = typeof(AlignButtonGroup),
            ViewModel = this
        };
        rcgd.RibbonItemDataCollection.Add(rucd);
        rgd.RibbonItemDataCollection.Add(rcgd);

        // CreateButton does not add these buttons to any collection. They reach the screen only
        // through the AlignButtonGroup view.
        AlignToTopButtonData = this.CreateButton(QOK.A(129959));
        AlignToLeftButtonData = this.CreateButton(QOK.A(129998));
        AlignToRightButtonData = this.CreateButton(QOK.A(130039));
        AlignToBottomButtonData = this.CreateButton(QOK.A(130082));
        AlignToCenterButtonData = this.CreateButton(QOK.A(130127));
        AddButton(rgd.RibbonItemDataCollection, QOK.A(130164));
        AddButton(rgd.RibbonItemDataCollection, QOK.A(130215));

        tab.RibbonGroupDataCollection.Add(rgd);

        rgd.AddGroupSizeDefinition(new int[] { ROK.A(16329) });
    }

    private void AddImageEditingToolsTab()
    {
        RibbonTabData rtd = new RibbonTabData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Tools,
            ContextualTabGroupHeader = ScanMaster.Properties.Resources.RibbonTab_ImageEditing
        };
        this.AddTransformGroup(rtd);
        this.AddArrayGroup(rtd);
        this.AddModifyGroup(rtd);
        this.AddHatchGroup(rtd);
        this.AddQualityGroup(rtd);
        this.AddImageOptimizeGroup(rtd);

        this.RibbonTabDataCollection.Add(rtd);
    }

    /// <summary>
    /// This follows the usual pattern of a length-only size definition followed by one prepared
    /// through ROK.A.
    /// </summary>
    private void AddQualityGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.Ribbon_Quality,
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130262));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130317));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130364));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130411));

        rgd.AddGroupSizeDefinition(new int[ROK.A(16333)]);
        int[] sizes = new int[ROK.A(16337)];
        ROK.A(sizes, 16341);
        rgd.AddGroupSizeDefinition(sizes);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    /// <summary>
    /// The first item is the optimise toggle, kept in imageOptimizeToggle for ImageOptimizeEnabled.
    /// The rest are plain buttons.
    /// </summary>
    private void AddImageOptimizeGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Optimize
        };
        imageOptimizeToggle = AddToggleButton(rgd.RibbonItemDataCollection, QOK.A(130456));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130493));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130536));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130579));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130636));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130689));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130730));

        rgd.AddGroupSizeDefinition(new int[ROK.A(16354)]);
        int[] sizes = new int[ROK.A(16358)];
        ROK.A(sizes, 16362);
        rgd.AddGroupSizeDefinition(sizes);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    private void AddHatchGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Hatch
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130771));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130802));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130837));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130872));

        tab.RibbonGroupDataCollection.Add(rgd);

        rgd.AddGroupSizeDefinition(new int[ROK.A(16379)]);
        int[] sizes = new int[ROK.A(16383)];
        ROK.A(sizes, 16387);
        rgd.AddGroupSizeDefinition(sizes);
    }

    /// <summary>
    /// The split button and the menu button sit between the plain buttons, in the same order as the
    /// calls.
    /// </summary>
    private void AddModifyGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Modify
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130905));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130928));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130955));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(130978));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(131003));
        this.AddModifySplitButton(rgd);
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(131030));
        RibbonMenuButtonData rmbd = this.AddMenuButton(rgd.RibbonItemDataCollection, QOK.A(131055));
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(131098), ROK.A(16404) != 0);
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(131167), ROK.A(16408) != 0);
        AddMenuEntry(rmbd.RibbonItemDataCollection, QOK.A(131222), ROK.A(16412) != 0);
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(131287));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(131314));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(131343));

        tab.RibbonGroupDataCollection.Add(rgd);

        int[] sizes = new int[ROK.A(16416)];
        ROK.A(sizes, 16420);
        rgd.AddGroupSizeDefinition(sizes);
    }

    private void AddArrayGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Array
        };
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(131370));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(131415));

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    /// <summary>
    /// The mirror split button is inserted between the second and third buttons.
    /// </summary>
    private void AddTransformGroup(RibbonTabData tab)
    {
        RibbonGroupData rgd = new RibbonGroupData()
        {
            Header = ScanMaster.Properties.Resources.RibbonTab_Transform,
        };

        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(131448));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(131481));
        this.AddMirrorSplitButton(rgd);
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(131512));
        this.AddButton(rgd.RibbonItemDataCollection, QOK.A(131541));

        rgd.AddGroupSizeDefinition(new int[] { ROK.A(16473), ROK.A(16481) });
        int[] sizes = new int[ROK.A(16485)];
        ROK.A(sizes, 16489);
        rgd.AddGroupSizeDefinition(sizes);

        tab.RibbonGroupDataCollection.Add(rgd);
    }

    /// <summary>
    /// The five mirror menu items use the AddMenuItem overload without a large-image argument, so
    /// they take its default flag.
    /// </summary>
    private void AddMirrorSplitButton(RibbonGroupData group)
    {
        RibbonSplitButtonData rmbd = this.AddSplitButton(group.RibbonItemDataCollection, QOK.A(131586));
        this.AddMenuItem(rmbd.RibbonItemDataCollection, QOK.A(131619));
        this.AddMenuItem(rmbd.RibbonItemDataCollection, QOK.A(131680));
        this.AddMenuItem(rmbd.RibbonItemDataCollection, QOK.A(131741));
        this.AddMenuItem(rmbd.RibbonItemDataCollection, QOK.A(131810));
        this.AddMenuItem(rmbd.RibbonItemDataCollection, QOK.A(131873));
    }

    private void AddModifySplitButton(RibbonGroupData group)
    {
        RibbonSplitButtonData rmbd = this.AddSplitButton(group.RibbonItemDataCollection, QOK.A(131932));
        this.AddMenuItem(rmbd.RibbonItemDataCollection, QOK.A(131961), ROK.A(16510) != 0);
    }

    /// <summary>
    /// This differs from AddMenuEntry in that it returns the item. Tooltip and label are applied in
    /// the other order, which does not matter because they set different properties.
    /// </summary>
    private RibbonMenuItemData AddMenuItem(ObservableCollection<RibbonItemData> items, string commandName)
    {
        RibbonMenuItemData rmid = new RibbonMenuItemData()
        {
            CommandName = commandName,
            Command = RibbonCommand
        };
        rmid.UseLargeImage = ROK.A(16514) != 0;

        this.ApplyImages(rmid);
        Ribbon2DManager.ApplyToolTip(rmid);
        Ribbon2DManager.ApplyLabel(rmid);

        items.Add(rmid);

        return rmid;
    }

    /// <summary>
    /// This is the same as the overload above except that the caller chooses UseLargeImage.
    /// </summary>
    private RibbonMenuItemData AddMenuItem(ObservableCollection<RibbonItemData> items, string commandName, bool useLargeImage)
    {
        RibbonMenuItemData rmid = new RibbonMenuItemData()
        {
            CommandName = commandName,
            Command = RibbonCommand
        };
        rmid.UseLargeImage = useLargeImage;

        this.ApplyImages(rmid);
        Ribbon2DManager.ApplyToolTip(rmid);
        Ribbon2DManager.ApplyLabel(rmid);

        items.Add(rmid);

        return rmid;
    }

    /// <summary>
    /// The label is found by reflection: the command name, after one character is replaced, is
    /// taken as the name of a static property on ScanMaster.Properties.Resources. If no such property exists, the item keeps
    /// its current Label. A null CommandName throws here.
    /// </summary>
    private static void ApplyLabel(RibbonItemData item)
    {
        string s = item.CommandName.Replace((char)ROK.A(16518), (char)ROK.A(16522));
        PropertyInfo pi = typeof(ScanMaster.Properties.Resources).GetProperty(s, (BindingFlags)ROK.A(16526));

        if (pi != null)
        {
            item.Label = pi.GetValue(null, null) as string;
        }
    }

    /// <summary>
    /// Uses the same transformed key as ApplyLabel. The title comes from ToolTipTitles and the description
    /// from UIStrings, and each is set only if its property exists. A name with only a title gets no
    /// description, and the reverse.
    /// </summary>
    private static void ApplyToolTip(RibbonItemData item)
    {
        string s = item.CommandName.Replace((char)ROK.A(16530), (char)ROK.A(16534));
        PropertyInfo pi = typeof(ToolTipTitles).GetProperty(s, (BindingFlags)ROK.A(16538));

        if (pi != null)
        {
            item.ToolTipTitle = pi.GetValue(null, null) as string;
        }

        PropertyInfo pi1 = typeof(UIStrings).GetProperty(s, (BindingFlags)ROK.A(16542));

        if (pi1 != null)
        {
            item.ToolTipDescription = pi1.GetValue(null, null) as string;
        }
    }

    /// <summary>
    /// This builds a button with images, label and tooltips but does not add it anywhere. AddButton
    /// and AddAlignGroup decide where it goes.
    /// </summary>
    private RibbonButtonData CreateButton(string commandName)
    {
        RibbonButtonData rbd = new RibbonButtonData()
        {
            CommandName = commandName,
            Command = RibbonCommand
        };

        this.ApplyImages(rbd);
        Ribbon2DManager.ApplyLabel(rbd);
        Ribbon2DManager.ApplyToolTip(rbd);

        return rbd;
    }

    /// <summary>
    /// Custom shortcuts come from preferences. For defaults, the first project type manager to list
    /// a command wins. Only items directly in a group's item collection get a footer, so entries
    /// inside menus, split buttons and control groups are not visited, and each visited footer is
    /// overwritten.
    /// </summary>
    private void UpdateShortcutToolTips()
    {
        Dictionary<string, ShortcutKey> d = new Dictionary<string, ShortcutKey>();
        Dictionary<string, CustomKeyGesture> d1 = new Dictionary<string, CustomKeyGesture>();

        foreach (KeyValuePair<string, CustomKeyGesture> kp in mainViewModel.ApplicationService.ApplicationPreference.ShortcutCommands)
        {
            d1.Add(kp.Key, kp.Value);
        }

        foreach (IProjectTypeManager itm in mainViewModel.ApplicationService.ProjectTypeManagers)
        {
            foreach (ShortcutKey sk in itm.UIShortcutCommands)
            {
                if (!d.ContainsKey(sk.Command))
                {
                    d.Add(sk.Command, sk);
                }
            }
        }

        foreach (RibbonTabData rtd in RibbonTabDataCollection)
        {
            foreach (RibbonGroupData rgd in rtd.RibbonGroupDataCollection)
            {
                foreach (RibbonItemData rid in rgd.RibbonItemDataCollection)
                {
                    // A command name found in neither dictionary still gets a footer, built from
                    // the fallback gesture in GetKeyGesture.
                    CustomKeyGesture ckg = this.GetKeyGesture(rid.CommandName, d, d1);
                    rid.ToolTipFooterTitle = ShortcutKey.KeysToString(ckg);
                }
            }
        }
    }

    /// <summary>
    /// A custom gesture takes priority over a default one. For example, if a name has a default
    /// gesture and the user assigned another, the user's gesture is returned. A null or empty name,
    /// or a name in neither dictionary, returns the gesture made from the ROK.A key.
    /// </summary>
    private CustomKeyGesture GetKeyGesture(string commandName, Dictionary<string, ShortcutKey> defaultShortcuts, Dictionary<string, CustomKeyGesture> customShortcuts)
    {
        CustomKeyGesture ckg = new CustomKeyGesture((Key)ROK.A(16602));

        if (!string.IsNullOrEmpty(commandName))
        {
            if (customShortcuts.ContainsKey(commandName))
            {
                ckg = customShortcuts[commandName];
            }
            else if (defaultShortcuts.ContainsKey(commandName))
            {
                ckg = defaultShortcuts[commandName].Keys;
            }
        }

        return ckg;
    }

    /// <summary>
    /// A convenience wrapper used when the caller does not need the button afterwards.
    /// </summary>
    private void AddButton(ObservableCollection<RibbonItemData> items, string commandName)
    {
        RibbonButtonData rbd = this.CreateButton(commandName);
        items.Add(rbd);
    }

    private RibbonMenuButtonData AddMenuButton(ObservableCollection<RibbonItemData> items, string commandName)
    {
        RibbonMenuButtonData rmbd = new RibbonMenuButtonData()
        {
            CommandName = commandName,
            Command = RibbonCommand
        };

        this.ApplyImages(rmbd);
        Ribbon2DManager.ApplyLabel(rmbd);
        Ribbon2DManager.ApplyToolTip(rmbd);

        items.Add(rmbd);

        return rmbd;
    }

    /// <summary>
    /// This matches AddMenuItem with a large-image flag but returns nothing.
    /// </summary>
    private void AddMenuEntry(ObservableCollection<RibbonItemData> items, string commandName, bool useLargeImage)
    {
        RibbonMenuItemData rmid = new RibbonMenuItemData()
        {
            CommandName = commandName,
            Command = RibbonCommand
        };
        rmid.UseLargeImage = useLargeImage;

        this.ApplyImages(rmid);
        Ribbon2DManager.ApplyLabel(rmid);
        Ribbon2DManager.ApplyToolTip(rmid);

        items.Add(rmid);
    }

    private RibbonSplitButtonData AddSplitButton(ObservableCollection<RibbonItemData> items, string commandName)
    {
        RibbonSplitButtonData rsbd = new RibbonSplitButtonData()
        {
            CommandName = commandName,
            Command = RibbonCommand
        };

        this.ApplyImages(rsbd);
        Ribbon2DManager.ApplyLabel(rsbd);
        Ribbon2DManager.ApplyToolTip(rsbd);

        items.Add(rsbd);

        return rsbd;
    }

    /// <summary>
    /// The returned toggle is what the callers store in the toggle fields used by the Tiling,
    /// engraving and surface properties.
    /// </summary>
    private RibbonToggleButtonData AddToggleButton(ObservableCollection<RibbonItemData> items, string commandName)
    {
        RibbonToggleButtonData rtbd = new RibbonToggleButtonData()
        {
            CommandName = commandName,
            Command = RibbonCommand
        };

        this.ApplyImages(rtbd);
        Ribbon2DManager.ApplyLabel(rtbd);
        Ribbon2DManager.ApplyToolTip(rtbd);

        items.Add(rtbd);

        return rtbd;
    }

    /// <summary>
    /// Each value becomes one combo item, whose text is formatted with the invariant culture and
    /// whose Tag is the int itself. A selection change runs ZoomChangedCommand.
    /// </summary>
    private void AddZoomComboBox(ObservableCollection<RibbonItemData> items)
    {
        zoomComboBox = new RibbonComboBoxData()
        {
            SelectedItemChangedCommand = ZoomChangedCommand
        };

        int[] values = new int[ROK.A(16606)];
        ROK.A(values, 16610);

        foreach (int value in values)
        {
            RibbonComboItemData rcid = new RibbonComboItemData()
            {
                Text = string.Format(CultureInfo.InvariantCulture, QOK.A(132012), value),
                Tag = value
            };

            zoomComboBox.ItemList.Add(rcid);
        }

        items.Add(zoomComboBox);
    }

    /// <summary>
    /// The check box carries two commands. IsCheckedChangedCommand forwards the new state to
    /// OnRepeatChanged, while Command and CommandName tie it to RibbonCommand, so CanExecuteCommand
    /// can enable or disable it.
    /// </summary>
    private void AddRepeatCheckBox(ObservableCollection<RibbonItemData> items, string commandName)
    {
        repeatCheckBox = new RibbonCheckBoxData()
        {
            Content = ScanMaster.Properties.Resources.Marking_Repeat,
            IsChecked = ROK.A(16651) != 0,
            IsCheckedChangedCommand = RepeatChangedCommand,
            Command = RibbonCommand,
            CommandName = commandName
        };

        items.Add(repeatCheckBox);
    }

    /// <summary>
    /// Each manager's new-project menu items are copied into buttons in manager order. Only the
    /// tooltip is looked up again from the command name; images and label are whatever
    /// CopyRibbonItemData carries over.
    /// </summary>
    private void AddNewProjectButtons(ObservableCollection<RibbonItemData> items)
    {
        foreach (IProjectTypeManager itm in mainViewModel.ApplicationService.ProjectTypeManagers)
        {
            foreach (RibbonMenuItemData rmid in itm.NewProjectCommands)
            {
                RibbonButtonData rbd = new RibbonButtonData();
                rbd.CopyRibbonItemData(rmid);

                ApplyToolTip(rbd);
                items.Add(rbd);
            }
        }
    }

    /// <summary>
    /// The small and large images are checked separately. A missing resource sets that image to
    /// null, which clears any earlier value. Both the lookup key and the pack URI are formatted
    /// from the command name.
    /// </summary>
    private void ApplyImages(RibbonItemData item)
    {
        if (HasResource(QOK.A(132021).FormatInvariant(item.CommandName)))
        {
            item.SmallImage = new System.Uri(QOK.A(132094).FormatInvariant(item.CommandName), (System.UriKind)ROK.A(16671));
        }
        else
        {
            item.SmallImage = null;
        }

        if (HasResource(QOK.A(132211).FormatInvariant(item.CommandName)))
        {
            item.LargeImage = new System.Uri(QOK.A(132284).FormatInvariant(item.CommandName), (System.UriKind)ROK.A(16691));
        }
        else
        {
            item.LargeImage = null;
        }
    }

    /// <summary>
    /// The name is lower-cased before lookup, but stored keys are added as they are in the resource
    /// set. A match therefore needs the stored key to be lower-case already.
    /// </summary>
    public bool HasResource(string resourceName)
    {
        return this.ResourceKeys.Contains(resourceName.ToLowerInvariant());
    }

    /// <summary>
    /// On first use, this loads the resource set of the executing assembly for the current thread
    /// culture, copies its keys into the set, and releases the resources. The set is not rebuilt
    /// later, so a later culture change does not affect it.
    /// </summary>
    private SortedSet<string> ResourceKeys
    {
        get
        {
            if (resourceKeys == null)
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                ResourceManager rm = new ResourceManager(asm.GetName().Name + QOK.A(132401), asm);
                ResourceSet rs = rm.GetResourceSet(ci, ROK.A(16695) != 0, ROK.A(16699) != 0);

                resourceKeys = new SortedSet<string>();

                foreach (DictionaryEntry entry in rs)
                {
                    resourceKeys.Add(entry.Key as string);
                }
                // Only the key strings are kept, so the resources can be released right after
                // copying.
                rm.ReleaseAllResources();
            }
            return resourceKeys;
        }
    }

    /// <summary>
    /// The names are compared in order and the first match decides. Any name not listed, including
    /// a null from a non-string parameter, falls through to IsShortcutCommandActive. For example, a
    /// mirror name needs both the Mirror licence feature and the canvas Modify right.
    /// </summary>
    private bool CanExecuteCommand(object parameter)
    {
        string s = parameter as string;

        if (s == QOK.A(132406))
        {
            // Creating a project needs both the licence feature and the user's create right.
            return FeatureManager.Allows(FeatureMatrix.Marking.Standard.NewScanProject) && UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.CreateProject);
        }
        else if (s == QOK.A(128278))
        {
            // Opening needs the licence feature plus at least one of the two user rights, browsing
            // or job-list files.
            return FeatureManager.Allows(FeatureMatrix.Marking.Standard.OpenScanProject) && (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.OpenProjectbyBrowsing) || UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.OpenJobListFilesOnly));
        }
        else if (s == QOK.A(128363))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.ExportProject);
        }
        else if (s == QOK.A(131586) || s == QOK.A(131741) || s == QOK.A(131619) || s == QOK.A(131680) || s == QOK.A(131810) || s == QOK.A(131873))
        {
            return FeatureManager.Allows(FeatureMatrix.Marking.CanvasOperations.Mirror) && UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.Modify);
        }
        else if (s == QOK.A(127568))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.ScanScript.AddRemove);
        }
        else if (s == QOK.A(127478))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.TwoDImage.AddRemove);
        }
        else if (s == QOK.A(127525))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.ThreeDImage.AddRemove);
        }
        else if (s == QOK.A(127650))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.TwoDImage.AddRemove);
        }
        else if (s == QOK.A(127705))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.ThreeDImage.AddRemove);
        }
        else if (s == QOK.A(127760))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.ScanScript.AddRemove);
        }
        else if (s == QOK.A(128101))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Hardware.AddRemove);
        }
        else if (s == QOK.A(127813))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tiling.AddRemove);
        }
        else if (s == QOK.A(127848))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tray.AddRemove);
        }
        else if (s == QOK.A(127956))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.DllViewer.AddRemove);
        }
        else if (s == QOK.A(127893))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Database.AddRemove);
        }
        else if (s == QOK.A(128058))
        {
            // This command follows SyncMasterEnabled. It refreshes only when
            // RibbonCommand.RaiseCanExecuteChanged runs, which CheckSyncMaster or the angle query
            // thread triggers.
            return SyncMasterEnabled;
        }
        else if (s == QOK.A(129959) || s == QOK.A(129998) || s == QOK.A(130039) || s == QOK.A(130082) || s == QOK.A(130127) || s == QOK.A(130164) || s == QOK.A(130215) || s == QOK.A(129824) || s == QOK.A(129869) || s == QOK.A(129916) || s == QOK.A(129631) || s == QOK.A(129696) || s == QOK.A(129757) || s == QOK.A(129450) || s == QOK.A(129509) || s == QOK.A(129566) || s == QOK.A(129348) || s == QOK.A(129401) || s == QOK.A(129319) || s == QOK.A(130536) || s == QOK.A(130579) || s == QOK.A(130837) || s == QOK.A(130689) || s == QOK.A(130730) || s == QOK.A(131961))
        {
            // The align, size, distribute, spacing, measure and some image edit commands all
            // depend on the canvas Modify right alone.
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.Modify);
        }
        else if (s == QOK.A(128005))
        {
            return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.LaunchScanScript);
        }
        else if (s == QOK.A(130456))
        {
            return ROK.A(16979) != 0;
        }
        else if (s == QOK.A(128506))
        {
            return ROK.A(16983) != 0;
        }

        // Everything not named above, including the external tools menu and the project-type
        // radios, depends on the project service's shortcut state.
        return mainViewModel.IsShortcutCommandActive(s);
    }

    /// <summary>
    /// Two names have their own actions. Every other string, or null for a non-string parameter, is
    /// passed to OpenScanImageShape.
    /// </summary>
    private void ExecuteCommand(object parameter)
    {
        string s = parameter as string;
        if (s == QOK.A(128278))
        {
            mainViewModel.ApplicationService.ProjectEditorManager.OpenFile();
        }
        else if (s == QOK.A(128005))
        {
            mainViewModel.ApplicationService.StartScriptAssistant();
        }
        else
        {
            mainViewModel.OpenScanImageShape(s);
        }
    }

    /// <summary>
    /// The parameter is passed on as a string, or as null when it is not one, to mainViewModel.G.
    /// </summary>
    private void OnZoomSelectionChanged(object parameter)
    {
        mainViewModel.G(parameter as string);
    }

    /// <summary>
    /// The unboxing cast throws if the parameter is null or not a bool.
    /// </summary>
    private void OnRepeatChanged(object parameter)
    {
        mainViewModel.SetAutoStartScan((bool)parameter);
    }

    /// <summary>
    /// The radio is shown only when the dictionary has a non-empty label for the key; the label is
    /// then replaced and the tooltip applied again from its CommandName. Otherwise it is hidden and
    /// its old label stays.
    /// </summary>
    private static void UpdateRadioButton(Dictionary<MarkingModeKey, string> labels, RibbonRadioButtonData radioButton, MarkingModeKey projectType)
    {
        if (labels.ContainsKey(projectType) && !string.IsNullOrEmpty(labels[projectType]))
        {
            radioButton.IsVisible = ROK.A(17007) != 0;
            radioButton.Label = labels[projectType];
            Ribbon2DManager.ApplyToolTip(radioButton);
        }
        else
        {
            radioButton.IsVisible = ROK.A(17011) != 0;
        }
    }

    /// <summary>
    /// The quick-access items are saved from the ribbon manager while a TwoDScanProjectEditorVM editor is active, and
    /// from this ribbon otherwise. If no items were ever set, null is stored.
    /// </summary>
    private void OnPreferenceSaving(object sender, EventArgs e)
    {
        if (mainViewModel.ApplicationService.ProjectEditorManager.ActiveProjectEditor is TwoDScanProjectEditorVM)
        {
            mainViewModel.ProjectTypePreference.QatItems = mainViewModel.ApplicationService.RibbonManager.QatItems.ToCollection();
        }
        else
        {
            mainViewModel.ProjectTypePreference.QatItems = QatItems != null ? QatItems.ToCollection() : null;
        }
    }

    /// <summary>
    /// Only two property names are handled: one rebuilds the external tools menu, the other
    /// refreshes the shortcut footers. Other changes are ignored.
    /// </summary>
    private void OnPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
    {
        string s = e.ChangedPropertyName;

        if (s == QOK.A(132431))
        {
            this.RefreshExternalTools(externalToolsGroup);
        }
        else if (s == QOK.A(132458))
        {
            this.UpdateShortcutToolTips();
        }
    }

    /// <summary>
    /// The attempt count is reset first. With a device, the method and property are looked up by
    /// name on the runtime types. When the property's text matches, the angle query thread starts
    /// and b is reassigned. Any exception, such as a missing property giving a null PropertyInfo,
    /// is swallowed, and a null device skips the whole block.
    /// </summary>
    private void CheckSyncMaster(ScanMasterDesigner.Framework.ScanningDevice device)
    {
        this.angleQueryAttempts = ROK.A(17015);
        bool b = ROK.A(17019) != 0;

        if (device != null)
        {
            object dm = mainViewModel.ApplicationService.ScanningService.DeviceManager;
            Type dmt = dm.GetType();
            int angle = ROK.A(17023);
            MethodInfo mi = dmt.GetMethod(QOK.A(132491), (BindingFlags)ROK.A(17027));

            try
            {
                PropertyInfo pi = device.GetType().GetProperty(QOK.A(132595), (BindingFlags)ROK.A(17035));
                object value = pi.GetValue(device, null);
                if (value.ToString() == QOK.A(132628))
                {
                    this.StartAngleQuery(mi, dm, device.DeviceUniqueName, angle);
                    b = ROK.A(17039) != 0;
                }
            }
            catch (Exception)
            {
            }
        }

        // Whether the flag is set here depends on b. When the thread was started, b's reassigned
        // value decides, and the thread sets the flag itself when it finishes.
        if (!b)
        {
            SyncMasterEnabled = ROK.A(17043) != 0;
            RibbonCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// A new named thread is started on each call. New threads are foreground by default, so this
    /// one can keep the process running until QueryAngles returns.
    /// </summary>
    private void StartAngleQuery(MethodInfo method, object deviceManager, string deviceName, int angle)
    {
        ThreadStart ts = delegate
        {
            this.QueryAngles(method, deviceManager, deviceName, angle);
        };
        angleQueryThread = new Thread(ts)
        {
            Name = QOK.A(132647)
        };
        angleQueryThread.Start();
    }

    /// <summary>
    /// This polls the device manager until it returns a non-empty int array or angleQueryAttempts
    /// reaches its limit. For a returned array of {10, 20}, isAvailable is true only if angle
    /// equals 10 or 20. If the limit is reached first, isAvailable keeps its initial value.
    /// </summary>
    private void QueryAngles(MethodInfo method, object deviceManager, string deviceName, int angle)
    {
        bool isLoaded = ROK.A(17047) != 0;
        bool isAvailable = ROK.A(17051) != 0;
        while (!isLoaded)
        {
            // The method and its argument names come from reflection in CheckSyncMaster. A null
            // MethodInfo or a method that throws counts as an empty result for this attempt.
            int[] angleValues = null;
            try
            {
                angleValues = method.Invoke(deviceManager, new object[] { deviceName, QOK.A(132724) }) as int[];
            }
            catch (Exception)
            {
            }
            if (angleValues != null && angleValues.Length != 0)
            {
                isLoaded = ROK.A(17067) != 0;
                isAvailable = Array.Exists(angleValues, a => a == angle);
                break;
            }

            // The thread sleeps and the attempt count goes up only after an empty or failed call.
            // A successful call breaks out before this point.
            Thread.Sleep(ROK.A(17071));
            angleQueryAttempts += ROK.A(17075);

            if (angleQueryAttempts >= ROK.A(17079))
            {
                break;
            }
        }
        SyncMasterEnabled = isAvailable;
        // The flag is written on the worker thread. The CanExecuteChanged notification is posted
        // to the main dispatcher because the ribbon controls it refreshes belong to the UI thread.
        DispatcherHelper.BeginInvokeOnMain(new Action(RaiseRibbonCommandCanExecuteChanged));
    }

    private void RaiseRibbonCommandCanExecuteChanged()
    {
        RibbonCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// This must be called before BuildRibbon. It only stores the reference and does not subscribe
    /// to anything.
    /// </summary>
    internal void SetMainViewModel(ITwoDScanProjectService viewModel)
    {
        mainViewModel = viewModel;
    }

    /// <summary>
    /// The QAT items and preference events come first, then the tabs in display order.
    /// UpdateTilingGroups and UpdateShortcutToolTips need the built groups and tabs, so they run
    /// last. A second call would add another set of tabs and a second subscription to each event.
    /// </summary>
    public void BuildRibbon()
    {
        QatItems = mainViewModel.ProjectTypePreference.QatItems;
        mainViewModel.ApplicationService.ApplicationPreference.Saving += this.OnPreferenceSaving;
        mainViewModel.ApplicationService.ApplicationPreference.ApplicationPreferenceChanged += this.OnPreferenceChanged;

        this.AddHomeTab();
        this.AddProjectTab();
        this.AddImageEditingTabGroup();
        this.AddTilingToolsTabGroup();
        this.AddModelingTabGroup();
        this.AddSurfaceMarkingTabGroup();
        this.AddEngravingTabGroup();
        this.AddScriptEditingTabGroup();
        this.AddCompositeEditingTabGroup();
        this.UpdateTilingGroups();
        this.UpdateShortcutToolTips();
    }

    /// <summary>
    /// The text uses the current culture plus a suffix, while the combo items were formatted with
    /// the invariant culture. For example, 1.5 with format "0.0" becomes "1,5" on a culture that
    /// uses a comma.
    /// </summary>
    internal void UpdateZoomValue(float value, string format)
    {
        zoomComboBox.UpdateSelectedValue(value.ToString(format, CultureInfo.CurrentCulture) + QOK.A(132747));
    }

    /// <summary>
    /// All three toggles are first assigned from fixed flags, before the switch on the requested
    /// visibility.
    /// </summary>
    internal void SetEngravedLayerVisibility(RALVELIO.EngravedLayerVisibility visibility)
    {
        engravingBothLayersToggle.IsChecked = ROK.A(17267) != 0;
        engravingBackLayerToggle.IsChecked = ROK.A(17271) != 0;
        engravingFrontLayerToggle.IsChecked = ROK.A(17275) != 0;
        switch (visibility)
        {
        }
    }

    /// <summary>
    /// As with the engraving toggles, the three view toggles are assigned from fixed flags before
    /// the switch on viewType.
    /// </summary>
    internal void SetSurfaceMarkingViewType(RALVELIO.SurfaceMarkingViewType viewType)
    {
        surfaceObjectViewToggle.IsChecked = ROK.A(17291) != 0;
        surfacePlanViewToggle.IsChecked = ROK.A(17295) != 0;
        surfaceFullViewToggle.IsChecked = ROK.A(17299) != 0;
        switch (viewType)
        {
        }
    }

    /// <summary>
    /// Each case assigns all three radios, so no earlier state is left over. Any key other than A,
    /// B or C takes the default branch.
    /// </summary>
    public void SetProjectType(MarkingModeKey projectType)
    {
        switch (projectType)
        {
            case MarkingModeKey.A:
                projectTypeRadioA.IsChecked = ROK.A(17315) != 0;
                projectTypeRadioB.IsChecked = ROK.A(17319) != 0;
                projectTypeRadioC.IsChecked = ROK.A(17323) != 0;
                break;
            case MarkingModeKey.B:
                projectTypeRadioA.IsChecked = ROK.A(17327) != 0;
                projectTypeRadioB.IsChecked = ROK.A(17331) != 0;
                projectTypeRadioC.IsChecked = ROK.A(17335) != 0;
                break;
            case MarkingModeKey.C:
                projectTypeRadioA.IsChecked = ROK.A(17339) != 0;
                projectTypeRadioB.IsChecked = ROK.A(17343) != 0;
                projectTypeRadioC.IsChecked = ROK.A(17347) != 0;
                break;
            default:
                projectTypeRadioA.IsChecked = ROK.A(17351) != 0;
                projectTypeRadioB.IsChecked = ROK.A(17355) != 0;
                projectTypeRadioC.IsChecked = ROK.A(17359) != 0;
                break;
        }
    }

    /// <summary>
    /// Visibility depends on whether the active editor is a PartSizeTilingPanelVM. The two optimise groups are
    /// mutually exclusive, chosen by IsSynchronizedWithScanImagesNeed.
    /// </summary>
    public void UpdateTilingGroups()
    {
        // d is true only when a project is active and its editor is a PartSizeTilingPanelVM.
        bool d = mainViewModel.Workspace2DVM.ActiveScanProjectVM != null && mainViewModel.Workspace2DVM.ActiveScanProjectVM.ActiveEditor is PartSizeTilingPanelVM;
        if (d)
        {
            var cvm = mainViewModel.Workspace2DVM.ActiveScanProjectVM.ActiveEditor as PartSizeTilingPanelVM;
            if (cvm != null)
            {
                // For example, if IsSynchronizedWithScanImagesNeed is true, the first optimise
                // group is shown and the second is hidden, and the reverse when it is false.
                tilingOptimizeGroup.IsVisible = cvm.IsSynchronizedWithScanImagesNeed;
                tilingEditGroup.IsVisible = ROK.A(17367) != 0;
                tilingSecondOptimizeGroup.IsVisible = !cvm.IsSynchronizedWithScanImagesNeed;
                tilingSecondEditGroup.IsVisible = ROK.A(17375) != 0;
            }
            // Set even when the PartSizeTilingPanelVM cast fails, although the is-check above makes that cast
            // succeed.
            tilingViewGroup.IsVisible = ROK.A(17379) != 0;
        }
        else
        {
            // d is false in this branch, so these groups are hidden. The second edit group is set
            // from a fixed flag instead.
            tilingEditGroup.IsVisible = d;
            tilingViewGroup.IsVisible = d;
            tilingOptimizeGroup.IsVisible = d;
            tilingSecondEditGroup.IsVisible = ROK.A(17383) != 0;
            tilingSecondOptimizeGroup.IsVisible = d;
        }
    }

    /// <summary>
    /// SelectedDevice may be null, and CheckSyncMaster handles that by skipping the reflection
    /// probe.
    /// </summary>
    public void UpdateSyncMasterState()
    {
        ScanMasterDesigner.Framework.ScanningDevice sd = mainViewModel.ApplicationService.ScanningService.SelectedDevice;
        CheckSyncMaster(sd);
    }

    /// <summary>
    /// The scanning source is applied before the command runs, so the project already has its
    /// source when ExecuteCommand handles the parameter.
    /// </summary>
    private void ExecuteProjectTypeA(object parameter)
    {
        this.ApplyScanningSourceA();
        this.ExecuteCommand(parameter);
    }

    private bool CanExecuteProjectTypeA(object parameter)
    {
        return this.CanExecuteCommand(parameter);
    }

    private void ExecuteProjectTypeB(object parameter)
    {
        ApplyScanningSourceB();
        ExecuteCommand(parameter);
    }

    private bool CanExecuteProjectTypeB(object parameter)
    {
        return CanExecuteCommand(parameter);
    }

    private void ExecuteProjectTypeC(object parameter)
    {
        ApplyScanningSourceC();
        this.ExecuteCommand(parameter);
    }

    private bool CanExecuteProjectTypeC(object parameter)
    {
        return CanExecuteCommand(parameter);
    }

    /// <summary>
    /// The Execute and CanExecute wrappers for RibbonCommand delegate directly to the shared
    /// handlers.
    /// </summary>
    private void ExecuteRibbonCommand(object parameter)
    {
        this.ExecuteCommand(parameter);
    }

    private bool CanExecuteRibbonCommand(object parameter)
    {
        return this.CanExecuteCommand(parameter);
    }

    /// <summary>
    /// These one-line wrappers give the zoom and repeat commands their handler methods.
    /// </summary>
    private void ExecuteZoomChanged(object parameter)
    {
        this.OnZoomSelectionChanged(parameter);
    }

    private void ExecuteRepeatChanged(object parameter)
    {
        this.OnRepeatChanged(parameter);
    }

    /// <summary>
    /// The hatch profile last chosen for the 2D project (its name and contour offset), as the type
    /// manager hands it on.
    /// </summary>
    public string HatchProfileName { get; private set; }

    public float HatchContourOffset { get; private set; }

    /// <summary>
    /// Both values are replaced together, with no checks. A null name is stored as it is.
    /// </summary>
    public void SetHatchProfile(float contourOffset, string newHatchProfileName)
    {
        HatchContourOffset = contourOffset;
        HatchProfileName = newHatchProfileName;
    }

    /// <summary>
    /// The 3D tab groups follow the active editor: the modeling group for a 3D model, the surface
    /// marking group for a surface marking process, the engraving group for an engraving.
    /// </summary>
    public void Update3DGroups()
    {
        // editor is null when no project is active, so all three groups are hidden then.
        EditorVMBase editor = mainViewModel.Workspace2DVM.ActiveScanProjectVM == null ? null : mainViewModel.Workspace2DVM.ActiveScanProjectVM.ActiveEditor;
        modelingTabGroup.IsVisible = editor is ScanMaster.AutoBuild.Model3DEditorVM;
        surfaceMarkingTabGroup.IsVisible = editor is SurfaceMarkingEditorVM;
        engravingTabGroup.IsVisible = editor is ScanMaster.GUI.ScanProject.Engraving3DVM;
    }
}
}
