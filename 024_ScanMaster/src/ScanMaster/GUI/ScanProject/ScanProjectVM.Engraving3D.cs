/*
 * Edits one 3D engraving process. It keeps five things in step: the process model, a tree of
 * sections and layers, a native engraving data holder, a 3D viewer, and a generated script. Model
 * edits go through DoCommand, which records each change on the undo stack against a cloned
 * snapshot. Several setters also raise flags that make the next activation of the engraving view
 * free and rebuild the native data. Tree selection decides what the viewer draws and which section
 * or layer feeds the property and laser panels. Export first regenerates the native data, then
 * turns each layer's native point list into lines, polylines and hatches in a scan document,
 * together with a script built from a template.
 */
using A;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using RALVELIO;
using Ixtador.Framework.UndoRedo;
using System.Collections.ObjectModel;
using System.Reflection;
using ThreeDCore;
using System.Linq.Expressions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System.Windows;
using System.ComponentModel;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMasterDesigner.Framework;
using ScanMaster.Data;
using ScanMaster.Data.Image3D.Engraving;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using WelveVex.ScanDevice;
using ScriptEditor;
using ScriptEditor.Intellisense;
using ScanMaster.Scan3D.ViewModel;
using ScanMaster.Scan3D;
using ScanMasterDesigner.Framework.Wpf.Controls;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Hatch;
using WelveVex.ScanDevice.Base;
using ScanMaster.Scan3D.Util;
using System.Windows.Controls;
using ScanMaster.Scan3D.ViewModel.Engraving;
using ScriptEditor.ViewModel;
using ScanMasterDesigner.Framework.Extensions;
using ScanMaster.Scan3D.Misc;
using ScanMaster.AutoBuild;
using ScanMaster.AppObject;
using Unit = Ixtador.Framework.Unit;
using Resources = ScanMaster.Properties.Resources;

namespace ScanMaster.GUI.ScanProject
{
    /// <summary>
    /// View model for a single engraving process, shown through the view type named in the
    /// attribute. It also acts as the laser property view service for its own laser property page,
    /// supplying laser settings, units and field width to that page.
    /// </summary>
    [DataTemplateView( typeof( Engraving3DView ) )]
    internal sealed class Engraving3DVM : MarkingProcessVM, ILaserPropertyViewService
    {
        /// <summary>
        /// Which parts of each engraved layer the viewer draws and simulates. The constructor seeds
        /// it from ExcludeLayerBoundaryWhenMarking. Afterwards it changes only through the private
        /// EngravedLayerVisibility setter, which the marking commands and the boundary option both
        /// use.
        /// </summary>
        private RALVELIO.EngravedLayerVisibility _engravedLayerVisibility;
        /// <summary>
        /// Nine-digit random number made once per instance. It fills the second template slot, so
        /// every script this instance generates carries the same id.
        /// </summary>
        private string _scriptId;
        private ThreeDViewer _threeDViewer;
        /// <summary>
        /// Set by setters whose values are passed into the native data holder. Together with
        /// _regenerationRequired and dirty sections, it forces a rebuild the next time the
        /// engraving view is switched on. PrepareModel3D clears it.
        /// </summary>
        private bool _engravingSettingsChanged;
        /// <summary>
        /// True only while OnUnitChanged rescales values. It stops the InvertHatchOffset setter
        /// from marking the engraving settings as changed for a conversion that only changes the
        /// unit.
        /// </summary>
        private bool _isUnitChanging;
        private LaserPropertyPageVM laserPropertyPageVM;
        /// <summary>
        /// Z extent of the associated 3D model, converted to the current unit by
        /// CalculateBoundingBox3D.
        /// </summary>
        private double _minimumZ;
        private double _maximumZ;
        /// <summary>
        /// Clone of the process taken before the last recorded change. DoCommand and BreakPoint
        /// pair it with the live process in one undo command, so it must be retaken after each
        /// recorded step or the next command would span more than one edit.
        /// </summary>
        private ScanMaster.Data.Image3D.Engraving.EngravingProcess _oldEngravingProcess;
        private UndoRedoHistoryVM _undoHistoryData;
        private UndoRedoHistoryVM _redoHistoryData;
        /// <summary>
        /// Set in the constructor when no section has an error, so the first activation of the
        /// engraving view builds the native data. RegenerateEngravingData clears it.
        /// </summary>
        private bool _regenerationRequired;
        /// <summary>
        /// Handle to native engraving data held by this object; IntPtr.Zero means none exists.
        /// RegenerateEngravingData frees it and zeroes it, and PrepareModel3D creates new data only
        /// while the handle is zero.
        /// </summary>
        private IntPtr _engravingNativeDataHolder;
        private CanvasHelper3D _canvasHelper;
        private bool _isSimulationRunning;
        private ScanMaster.Data.Image3D.Engraving.EngravingProcess _engravingProcess;
        private EngravingLayerTreeVM _engravingLayerTree;
        /// <summary>
        /// Set by OnProjectModelChanged when the bound 3D model changes. It makes MinimumZ,
        /// MaximumZ and OnActivated recompute, and only PrepareModel3D clears it.
        /// </summary>
        private bool _isModel3DModified;
        /// <summary>
        /// Order matters here. The layer tree must exist before GetFirstSectionHasError walks its
        /// section list. The undo stack is created after the initial selection, so writes made
        /// before that point are not recorded. If a section has an error, bounds are computed, the
        /// view is switched on through the setter and that section is selected. Otherwise the view
        /// flag is written straight to the store, skipping the setter's regeneration, and
        /// _regenerationRequired defers the build to the first real activation.
        /// </summary>
        public Engraving3DVM( ScanMaster.Data.Image3D.Engraving.EngravingProcess engravingProcess, TwoDScanProjectEditorVM scanProjectVM ) : base( engravingProcess, scanProjectVM )
        {
            this.laserPropertyPageVM = new LaserPropertyPageVM( this, ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform );
            this.Units = scanProjectVM.ScanProject.ProjectSettings.DefaultUnit;
            this.EngravingProcess = engravingProcess;
            
            EngravingSectionVM firstSectionHasError;
            
                // A process that has laser properties but no wobble pattern gets a default
                // pattern. Its radius is 0.25, or 0.25 divided by 254 (about 0.000984) in inch
                // mode, and 1 is passed as the second argument. The laser page is then reloaded so
                // it shows the new pattern.
                if( this.EngravingProcess.LaserProperties != null && this.EngravingProcess.LaserProperties.WobblePattern == null )
                {
                    float defaultRadius = 0.25f;
                    if( this.Units.UnitType == UnitType.Inch )
                    {
                        defaultRadius /= 254;
                    }
                    this.EngravingProcess.LaserProperties.WobblePattern = new ConstantFluenceCircularWobblePattern( defaultRadius, 1 );
                    this.laserPropertyPageVM.SetLaserProperties( this.EngravingProcess.LaserProperties );
                }
                // Random.Next excludes its upper bound, so the id is a value from 100000000 to
                // 999999998, written with the invariant culture so it does not vary with locale.
                this._scriptId = new Random().Next( 100000000, 999999999 ).ToString( System.Globalization.CultureInfo.InvariantCulture );
                // Clears the editor dirty flag after the setup writes made above.
                this.ScanProjectVM.ProjectEditorDirty = false;
                this.IsSimulationRunning = false;
                this.ScriptEditorControlVM = new ScriptEditorControlVM() { ReadOnly = true };
                this.EngravingLayerTree = new EngravingLayerTreeVM( this );
                this.CodeViewSelected = false;
                firstSectionHasError = this.GetFirstSectionHasError();
                this.ShowFirstLayerOfEngraveView = false;
                if( firstSectionHasError != null )
                {
                    this.CalculateBoundingBox3D();
                    this.IsEngravingViewAcive = true;
                    this.EngravingLayerTree.SelectedSection = firstSectionHasError;
                }
                else
                {
                    // SetToStore writes the flag without running the IsEngravingViewAcive setter,
                    // so no regeneration, script build or selection reset happens during
                    // construction. The returned change flag is unused.
                    bool isEngravingViewActive = this.SetToStore( () => this.IsEngravingViewAcive, false );
                    this._regenerationRequired = true;
                    // Fills the tree's section list so that the first entry exists for the
                    // selection on the next line.
                    this.EngravingLayerTree.SetEngravingList();
                    this.EngravingLayerTree.SelectedSection = ( EngravingLayerTree.EngravingSectionVMList )[ 0 ];
                }
                // After undo, after redo and whenever a token is returned, the history lists are
                // refreshed through these handlers. The registered target id ties recorded
                // commands to this engraving process.
                this.UndoRedoStack = new UndoRedoStack();
                this.UndoRedoStack.AfterUndoAction += new EventHandler<UndoRedoEventArgs>( this.OnUndoStackChanged );
                this.UndoRedoStack.AfterRedoAction += new EventHandler<UndoRedoEventArgs>( this.OnAfterRedoAction );
                this.UndoRedoStack.ActionTokenReturned += new EventHandler<ActionTokenIssueEventArgs>( this.OnUndoStackChanged );
                this.UndoRedoTargetId = this.UndoRedoStack.RegisterTarget( engravingProcess );
                // Initial snapshot that the first DoCommand or BreakPoint compares against.
                this._oldEngravingProcess = engravingProcess.Clone() as ScanMaster.Data.Image3D.Engraving.EngravingProcess;
                this._undoHistoryData = new UndoRedoHistoryVM()
                {
                    UndoRedoHistoryClickCommand = this.UndoHistoryClickCommand
                };

                this._redoHistoryData = new UndoRedoHistoryVM()
                {
                    UndoRedoHistoryClickCommand = this.RedoHistoryClickCommand
                };
                // The initial visibility mirrors the model: hatch only when layer boundaries are
                // excluded from marking, boundary and hatch otherwise.
                if( this.EngravingProcess.ExcludeLayerBoundaryWhenMarking )
                {
                    this._engravedLayerVisibility = EngravedLayerVisibility.LayerHatch;
                }
                else
                {
                    this._engravedLayerVisibility = EngravedLayerVisibility.LayerBoundaryAndHatch;
                }
        }


        /// <summary>
        /// Returns null while nothing is selected in the tree, so the laser panel appears only for
        /// a selected section or layer. The PropertyPage setter raises a change for this property
        /// so bindings re-read it.
        /// </summary>
        public LaserPropertyPageVM LaserPropertyPageVM
        {
            get 
            {
                if( this.PropertyPage == null )
                    return null;

                return this.laserPropertyPageVM; 
            }
        }

        public IntPtr EngravingNativeDataHolder
        {
            get
            {
                return this._engravingNativeDataHolder;
            }
            set
            {
                this._engravingNativeDataHolder = value;
            }
        }

        /// <summary>
        /// Writes only a name that differs from the current one and that AcceptName approves; a
        /// rejected name leaves the process unchanged and raises nothing. The name also goes into
        /// layer names, the script chunk name, the template and the intellisense variable.
        /// </summary>
        public override string Name
        {
            get
            {
                return this.EngravingProcess.Name;
            }
            set
            {
                if( this.EngravingProcess.Name != value )
                {
                    if( AcceptName( value ) )
                    {
                        this.EngravingProcess.Name = value;
                        RaisePropertyChanged( () => Name );
                    }
                }
            }
        }

        public CanvasHelper3D CanvasHelper
        {
            get
            {
                return this._canvasHelper;
            }
            private set
            {
                this._canvasHelper = value;
            }
        }

        public bool IsSimulationRunning
        {
            get
            {
                return this._isSimulationRunning;
            }
            set
            {
                this._isSimulationRunning = value;
            }
        }
       
        public ScanMaster.Data.Image3D.Engraving.EngravingProcess EngravingProcess
        {
            get
            {
                return this._engravingProcess;
            }
            set
            {
                this._engravingProcess = value;
            }
        }
        
        /// <summary>
        /// While the view is off, the focused WPF element is committed before the flag changes, so
        /// pending input reaches the model first. Switching on regenerates the native data and the
        /// script when a regeneration is pending, settings changed or any section is dirty.
        /// Otherwise it only redraws the current selection. Switching off selects the first
        /// section.
        /// </summary>
        public bool IsEngravingViewAcive
        {
            get { return this.GetFromStore( () => this.IsEngravingViewAcive ); }
            set
            {
                if( !this.IsEngravingViewAcive )
                    WindowHelper.CommitFocusedElement();

                if( this.SetToStore( () => this.IsEngravingViewAcive, value ) )
                {
                    if( this.IsEngravingViewAcive )
                    {

                        if( this._regenerationRequired || this._engravingSettingsChanged || BreakPointSpecified() )
                        {
                            RegenerateEngravingData( true );
                            SetScriptEditorControl();
                        }
                        else
                        {
                            this.ShowAllLayerAndSetToActive( this.ShowFirstLayerOfEngraveView );
                        }
                    }
                    else
                    {
                        this.EngravingLayerTree.SelectedSection = ( EngravingLayerTree.EngravingSectionVMList )[ 0 ];
                    }
                }
            }
        }

        /// <summary>
        /// Setting a different value updates the ribbon toggles and redraws the current selection
        /// with the new visibility. Setting the same value does nothing.
        /// </summary>
        public RALVELIO.EngravedLayerVisibility EngravedLayerVisibility
        {
            get
            {
                return this._engravedLayerVisibility;
            }
            private set
            {
                if( this._engravedLayerVisibility != value )
                {
                    this._engravedLayerVisibility = value;
                    UpdateEngravedLayerVisibilityRibbonButtons();

                    this.ShowAllLayerAndSetToActive( false );
                }
            }
        }

        public EngravingLayerTreeVM EngravingLayerTree
        {
            get
            {
                return this._engravingLayerTree;
            }
            private set
            {
                this._engravingLayerTree = value;
            }
        }

        /// <summary>
        /// Holds the selected section or layer view model, or null when all layers are shown.
        /// Export of selected shapes and RetrieveLaserMarkingBoundingBox test its runtime type to
        /// decide what to write.
        /// </summary>
        public ViewModelBase PropertyPage
        {
            get { return this.GetFromStore( () => this.PropertyPage ); }
            private set
            {
                bool changed = this.SetToStore( () => this.PropertyPage, value );
                this.RaisePropertyChanged( () => this.LaserPropertyPageVM );
            }
        }

        /// <summary>
        /// Finds the 3D model editor whose model id equals the process's IdModel3D.
        /// Enumerable.First throws if no editor matches, so the process must stay bound to a loaded
        /// model.
        /// </summary>
        public Model3DEditorVM Associated3DModel
        {
            get
            {
                return this.ScanProjectServices.ProjectEditorVM.Model3DVMCollection.First( this.MatchModel3D );
            }
        }

        /// <summary>
        /// On first read, clones a viewer from the matching model editor's viewer for the shared 3D
        /// project, docks it to fill, and hands it to that editor's canvas helper. Assigning it
        /// through the private setter attaches this object's zoom, coordinate and simulation
        /// handlers. The setter always unbinds before binding, so assigning the same viewer again
        /// does not add the handlers a second time.
        /// </summary>
        public ThreeDViewer ThreeDViewerControl
        {
            get
            {
                Model3DEditorVM model3DVM;
                if( this._threeDViewer == null )
                {
                    model3DVM = this.ScanProjectServices.ProjectEditorVM.Model3DVMCollection.First( this.ReturnModel3DVM );
                    if( model3DVM != null )
                    {
                        this._threeDViewer = model3DVM.ThreeDViewerControl.GetNewViewer( this.ScanProjectServices.ThreeDCoreProject.Project3D );
                        this._threeDViewer.BindEvents();
                        this._threeDViewer.RedrawGrid();
                        this._threeDViewer.Dock = System.Windows.Forms.DockStyle.Fill;
                        this.CanvasHelper = model3DVM.CanvasHelper;
                        this.CanvasHelper.ThreeDViewerControl = this._threeDViewer;
                        this.ThreeDViewerControl = this._threeDViewer;
                    }
                }

                return this._threeDViewer;
            }
            private set
            {
                this.UnbindEvents();
                this._threeDViewer = value;
                this.BindEvents();
                this.RaisePropertyChanged( () => this.ThreeDViewerControl );
            }
        }

        public override EditorKind EditorType
        {
            get
            {
                return EditorKind.K;
            }
        }

        /// <summary>
        /// Only a true value acts: it shows all layers and clears the property page. Setting false
        /// just stores the flag.
        /// </summary>
        public bool ShowAll
        {
            get { return this.GetFromStore( () => this.ShowAll ); }
            set
            {
                bool changed = this.SetToStore( () => this.ShowAll, value );
                if( value )
                {
                    this.ShowAllLayers();
                }
            }
        }

        public bool IsModel3DModified
        {
            get
            {
                return this._isModel3DModified;
            }
            set
            {
                this._isModel3DModified = value;
            }
        }

        public ScriptEditorControlVM ScriptEditorControlVM
        {
            get { return this.GetFromStore( () => this.ScriptEditorControlVM ); }
            set
            {
                bool changed = this.SetToStore( () => this.ScriptEditorControlVM, value );
            }
        }
        /// <summary>
        /// Selecting the code view rebuilds the read-only script text from the current tree. The
        /// ribbon is refreshed whichever way the flag moves, so commands gated on CodeViewSelected
        /// update.
        /// </summary>
        public override bool CodeViewSelected
        {
            get { return this.GetFromStore( () => this.CodeViewSelected ); }
            set
            {
                bool changed = this.SetToStore( () => this.CodeViewSelected, value );
                if( value )
                {
                    SetScriptEditorControl();
                }

                this.ScanProjectVM.TwoDScanProjectService.RefreshRibbon();
            }
        }

        /// <summary>
        /// A change raises UnitString and InvertHatchOffsetLimit, because both are derived from the
        /// unit.
        /// </summary>
        public Unit Units
        {
            get { return this.GetFromStore( () => this.Units ); }
            private set
            {
                if( this.SetToStore( () => this.Units, value ) )
                {
                    RaisePropertyChanged( () => this.UnitString );
                    RaisePropertyChanged( () => this.InvertHatchOffsetLimit );
                }
            }
        }

        /// <summary>
        /// While the model is flagged modified, each read recomputes the bounding box, because only
        /// PrepareModel3D clears the flag.
        /// </summary>
        public double MinimumZ
        {
            get
            {
                if( this.IsModel3DModified )
                {
                    CalculateBoundingBox3D();
                }
                return this._minimumZ;
            }
        }

        public double MaximumZ
        {
            get
            {
                if( this.IsModel3DModified )
                {
                    CalculateBoundingBox3D();
                }

                return this._maximumZ;
            }
        }

        public override UndoRedoHistoryVM UndoHistoryData
        {
            get { return this._undoHistoryData; }
        }

        public override UndoRedoHistoryVM RedoHistoryData
        {
            get { return this._redoHistoryData; }
        }

        /// <summary>
        /// True when no section reports an error. OnEngravingPropertyChanging raises it so bound
        /// controls re-read it.
        /// </summary>
        public bool IsEngravingPropertiesOk { get { return !HasSectionWithError(); } }

        /// <summary>
        /// Gives the bracketed inch label, the millimetre label, or an empty string for any other
        /// unit type.
        /// </summary>
        public String UnitString
        {
            get
            {
                string unitString = string.Empty;
                UnitType unitType = Units.UnitType;
                switch( unitType )
                {
                    case UnitType.Inch: unitString = MJJ.DynamicUIData_General_InchWithinBrackets;
                        break;

                    case UnitType.Millimeter: unitString = MJJ.DynamicUIData_General_Mm;
                        break;
                    default: 
                        break;
                }

                return unitString;
            }
        }

        /// <summary>
        /// The write goes through DoCommand, so it can be undone. It also marks the engraving
        /// settings changed, because this flag is passed into GetEngravingDataHolder.
        /// </summary>
        public bool InvertHatchingEnabled
        {
            get
            {
                return this.EngravingProcess.InvertHatchingEnabled;
            }
            set
            {
                if( this.EngravingProcess.InvertHatchingEnabled != value )
                {
                    this.DoCommand( () => this.EngravingProcess.InvertHatchingEnabled = value );
                    this._engravingSettingsChanged = true;
                    this.RaisePropertyChanged( () => this.InvertHatchingEnabled );
                }
            }
        }

        /// <summary>
        /// During OnUnitChanged the value is only rescaled, so the settings-changed flag is left
        /// untouched. The write is still recorded through DoCommand.
        /// </summary>
        public double InvertHatchOffset
        {
            get
            {
                return this.EngravingProcess.InvertHatchOffset;
            }
            set
            {
                if( this.EngravingProcess.InvertHatchOffset != value )
                {
                    this.DoCommand( () => this.EngravingProcess.InvertHatchOffset = value );
                    if( !this._isUnitChanging )
                    {
                        this._engravingSettingsChanged = true;
                    }
                    this.RaisePropertyChanged( () => this.InvertHatchOffset );
                }
            }
        }
        
        /// <summary>
        /// Upper limit for the offset in the current unit: the millimetre maximum when the unit is
        /// millimetres, the inch maximum for any other unit.
        /// </summary>
        public float InvertHatchOffsetLimit
        {
            get
            {
                Unit unit = this.Units;
                if( unit.UnitType == UnitType.Millimeter )
                {
                    return Shape3D.MaximumDimensionsMillimeterMode;
                }
                else
                {
                    return Shape3D.MaximumDimensionsInchMode;
                }
            }
        }

        /// <summary>
        /// The write can be undone but does not mark settings changed. In this file the flag is
        /// read only when layers are written to a vector image, where it forces the section Z to 0.
        /// </summary>
        public bool OmitZValues
        {
            get
            {
                return this.EngravingProcess.OmitZValues;
            }
            set
            {
                if( this.EngravingProcess.OmitZValues != value )
                {
                    this.DoCommand( () => this.EngravingProcess.OmitZValues = value );
                    this.RaisePropertyChanged( () => this.OmitZValues );
                }
            }
        }

        /// <summary>
        /// Besides the undoable write and the settings flag, the viewer's visibility follows the
        /// new value: hatch only when boundaries are excluded, boundary and hatch otherwise.
        /// </summary>
        public bool ExcludeLayerBoundaryWhenMarking
        {
            get
            {
                return this.EngravingProcess.ExcludeLayerBoundaryWhenMarking;
            }
            set
            {
                if( this.EngravingProcess.ExcludeLayerBoundaryWhenMarking != value )
                {
                    this.DoCommand( () => this.EngravingProcess.ExcludeLayerBoundaryWhenMarking = value );
                    this._engravingSettingsChanged = true;
                    this.RaisePropertyChanged( () => this.ExcludeLayerBoundaryWhenMarking );
                    if( this.EngravingProcess.ExcludeLayerBoundaryWhenMarking )
                    {
                        this.EngravedLayerVisibility = EngravedLayerVisibility.LayerHatch;
                    }
                    else
                    {
                        this.EngravedLayerVisibility = EngravedLayerVisibility.LayerBoundaryAndHatch;
                    }
                }
            }
        }
        
        /// <summary>
        /// There is no equality check, so each write records an undo entry, even one that repeats
        /// the current value. ClearProcessFunction writes null here.
        /// </summary>
        public string BeforeLayerFunctionName
        {
            get
            {
                return this.EngravingProcess.BeforeLayerFunctionName;
            }
            set
            {
                this.DoCommand( () => this.EngravingProcess.BeforeLayerFunctionName = value );
            }
        }

        public string AfterLayerFunctionName
        {
            get
            {
                return this.EngravingProcess.AfterLayerFunctionName;
            }
            set
            {
                this.DoCommand( () => this.EngravingProcess.AfterLayerFunctionName = value );
            }
        }

        /// <summary>
        /// The name list is raised only when it becomes shown, so the drop-down reads the current
        /// user functions at that moment.
        /// </summary>
        public bool AfterLayerFunctionNamesShown
        {
            get{ return this.GetFromStore( () => this.AfterLayerFunctionNamesShown ); }
            set
            {
                if( this.SetToStore( () => this.AfterLayerFunctionNamesShown, value ) )
                {
                    if( value )
                    {
                        this.RaisePropertyChanged( () => AfterLayerFunctionNames );
                    }
                }
            }
        }

        public bool BeforeLayerFunctionNamesShown
        {
            get { return this.GetFromStore( () => this.BeforeLayerFunctionNamesShown ); }
            set
            {
                if( this.SetToStore( () => this.BeforeLayerFunctionNamesShown, value ) )
                {
                    if( value )
                    {
                        this.RaisePropertyChanged( () => BeforeLayerFunctionNames );
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh list of every user script function overload name, then appends the stored
        /// name when the Contains overload used here does not find it. This keeps a chosen name
        /// visible even after it left the script functions. Example: functions f and g with stored
        /// name h give f, g, h; with stored name f they give f, g.
        /// </summary>
        public IEnumerable<string> AfterLayerFunctionNames
        {
            get
            {
                List<string> retList = InitializeLayerFuctionNameCollection();
                if( !string.IsNullOrEmpty( this.EngravingProcess.AfterLayerFunctionName ) )
                {
                    if( !retList.Contains( this.EngravingProcess.AfterLayerFunctionName, true ) )
                    {
                        retList.Add( this.EngravingProcess.AfterLayerFunctionName );                    
                    }
                }

                return retList;
            }
        }

        public IEnumerable<string> BeforeLayerFunctionNames
        {
            get
            {
                List<string> retList = InitializeLayerFuctionNameCollection();
                if( !string.IsNullOrEmpty( this.EngravingProcess.BeforeLayerFunctionName ) )
                {
                    if( !retList.Contains( this.EngravingProcess.BeforeLayerFunctionName, true ) )
                    {
                        retList.Add( this.EngravingProcess.BeforeLayerFunctionName );
                    }
                }
                return retList;
            }
        }
        
        /// <summary>
        /// Not routed through DoCommand, so it cannot be undone. A change dirties the project and
        /// forces a regeneration, because the value is passed to GetEngravingDataHolder.
        /// </summary>
        public bool GenerateHatchData
        {
            get
            {
                return this.GetFromStore( () => this.GenerateHatchData );
            }
            set
            {
                if( this.GenerateHatchData != value )
                {
                    bool changed = this.SetToStore( () => this.GenerateHatchData, value );
                    this.ScanProjectServices.ProjectEditorDirty = true;
                    this._engravingSettingsChanged = true;
                }
            }
        }

        /// <summary>
        /// When true, regeneration and activation select and show the first layer of the first
        /// section instead of restoring the previous selection.
        /// </summary>
        public bool ShowFirstLayerOfEngraveView
        {
            get { return this.GetFromStore( () => this.ShowFirstLayerOfEngraveView ); }
            set
            {
                bool changed = this.SetToStore( () => this.ShowFirstLayerOfEngraveView, value );
            }
        }
        #region Engraving ThreeDViewerControl

        /// <summary>
        /// Viewer coordinates arrive as doubles and are narrowed to float for the canvas helper.
        /// </summary>
        void ThreeDViewer_MouseCoordinatesChanged( object sender, MouseCoordinatesChangedEventArgs e )
        {
            this.CanvasHelper.SetCoordinates( ( float )e.Coordinates[ 0 ], ( float )e.Coordinates[ 1 ], ( float )e.Coordinates[ 2 ] );
        }
        void ThreeDViewerControl_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
        {
        }
        void ThreeDViewerControl_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e )
        {
        }
        /// <summary>
        /// Clears the running flag and re-enables mouse and key input on the viewer once a
        /// simulation ends.
        /// </summary>
        void ThreeDViewerControl_SimulationStopped( object sender, EventArgs e )
        {
            this.IsSimulationRunning = false;
            this.ThreeDViewerControl.SuppressMouseEvents = false;
            this.ThreeDViewerControl.SuppressKeyEvents = false;
        }
        /// <summary>
        /// Zoom changes during a simulation are ignored, so the stored zoom factor and the status
        /// bar keep the value from before the simulation.
        /// </summary>
        void ThreeDViewer_ZoomValueChanged( object sender, EventArgs e )
        {
            if( !this.IsSimulationRunning )
            {
                this.ZoomFactor = this.ThreeDViewerControl.ZoomPercentage;
                SetZoomStatusBarValue();
            }
        }

        /// <summary>
        /// Expects a plain number string and clamps it to 2..1000 percent. Example: "1500" zooms to
        /// 1000 and "1" zooms to 2. "150%" or null fail to parse and leave the zoom unchanged.
        /// </summary>
        private void Zoom( object parameter )
        {
            double zoomPercentage;
            string zoomValueString = parameter as string;
            zoomPercentage = 100;
            if( double.TryParse( zoomValueString, out zoomPercentage ) )
            {
                zoomPercentage = System.Math.Max( zoomPercentage, 2 );
                zoomPercentage = System.Math.Min( zoomPercentage, 1000 );
                this.ThreeDViewerControl.Zoom( zoomPercentage );
            }
        }
        #endregion

        /// <summary>
        /// A running simulation is stopped first, so only one runs at a time. The native data
        /// holder and the current visibility decide what is simulated.
        /// </summary>
        void SimulateEngraving()
        {
            try
            {
                if( this.IsSimulationRunning )
                    this.ThreeDViewerControl.StopEngravingSimulation();
                this.IsSimulationRunning = true;
                this.ThreeDViewerControl.SuppressMouseEvents = false;
                this.ThreeDViewerControl.SuppressKeyEvents = false;

                this.ThreeDViewerControl.SimulateEngraving( this.EngravingNativeDataHolder, this._engravedLayerVisibility );
            }
            catch( Exception ex )
            {
                throw;
            }
        }

        /// <summary>
        /// Linear search by SectionId that returns null when no section matches. After
        /// RegenerateEngravingData the ids equal list positions.
        /// </summary>
        EngravingSectionVM GetSectionVM( int getSectionId )
        {
            EngravingSectionVM retSection = null;
            foreach( EngravingSectionVM item in this.EngravingLayerTree.EngravingSectionVMList )
            {
                if( item.SectionId == getSectionId )
                {
                    retSection = item;
                    break;
                }
            }
            return retSection;
        }

        #region Commands Impletations
        /// <summary>
        /// On confirmation the Name setter applies its own acceptance check. The project is marked
        /// dirty whether or not the name was taken.
        /// </summary>
        protected override void RenameEditor()
        {
            ScanMasterDesigner.Framework.Wpf.Controls.InputBox dialog = 
                    new ScanMasterDesigner.Framework.Wpf.Controls.InputBox()
                {
                    Title = MJJ.ScanMaster_EnterNewName
                };

            ScanMasterDesigner.Framework.Wpf.Controls.InputBoxStringDataItem inputItem =
                    dialog.AddInputBoxDataItem( MJJ.Entity_Name, this.Name, this.GetProcessName );

            bool? result = WindowHelper.ShowDialog( dialog );
            if( result.Value )
            {
                this.Name = inputItem.Value;
                this.ScanProjectVM.ProjectEditorDirty = true;
            }
        }

        /// <summary>
        /// Undo and redo follow the stack. View and engraving-marking commands need the engraving
        /// view on. Copy, Find and GoTo need the code view selected. Every other command is
        /// disabled.
        /// </summary>
        public override bool CanExecuteEditorCommand( EditorCommandType command, object parameter )
        {
            switch( command )
            {
                case EditorCommandType.Undo:
                    return this.UndoRedoStack.CanUndo;
                case EditorCommandType.Redo:
                    return this.UndoRedoStack.CanRedo;
                case EditorCommandType.ZoomIn:
                case EditorCommandType.ZoomOut:
                case EditorCommandType.PanView:
                case EditorCommandType.FitToScreen:
                case EditorCommandType.RotateView:
                case EditorCommandType.ZoomWindow:
                case EditorCommandType.ShowField:
                case EditorCommandType.EngravingMarking:
                    return this.IsEngravingViewAcive;
                case EditorCommandType.Copy:
                case EditorCommandType.Find:
                case EditorCommandType.GoTo:
                    if( !this.CodeViewSelected )
                    {
                        return false;
                    }
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// With the engraving view off, only Undo and Redo run here, so Copy, Find and GoTo execute
        /// only while the engraving view is active. Each undo or redo is followed by OnUndoRedo,
        /// which rebuilds or refreshes from the restored model.
        /// </summary>
        public override void ExecuteEditorCommand( EditorCommandType command, object parameter )
        {
            if( this.IsEngravingViewAcive )
            {
                switch( command )
                {
                    case EditorCommandType.Undo:
                        this.UndoRedoStack.Undo();
                        this.OnUndoRedo();
                        break;
                    case EditorCommandType.Redo:
                        this.UndoRedoStack.Redo();
                        this.OnUndoRedo();
                        break;
                    case EditorCommandType.ZoomIn:
                        this.ThreeDViewerControl.ZoomIn();
                        break;
                    case EditorCommandType.ZoomOut:
                        this.ThreeDViewerControl.ZoomOut();
                        break;
                    case EditorCommandType.FitToScreen:
                        this.ThreeDViewerControl.FitToScreen();
                        break;
                    case EditorCommandType.PanView:
                        this.ThreeDViewerControl.StartOperation( OperationMode.Pan );
                        break;
                    case EditorCommandType.RotateView:
                        this.ThreeDViewerControl.StartOperation( OperationMode.ViewRotation );
                        break;
                    case EditorCommandType.ZoomWindow:
                        this.ThreeDViewerControl.StartOperation( OperationMode.WindowZooming );
                        break;
                    case EditorCommandType.Copy:
                        this.ScriptEditorControlVM.CopyText();
                        break;
                    case EditorCommandType.Find:
                        this.ScriptEditorControlVM.StartFind();
                        break;
                    case EditorCommandType.GoTo:
                        this.ScriptEditorControlVM.StartGoTo();
                        break;
                    case EditorCommandType.ShowField:
                        this.ThreeDViewerControl.ShowField();
                        this.ShowAllLayerAndSetToActive( false );
                        break;
                    case EditorCommandType.EngravingMarking:
                        // The parameter must be a boxed EngravingMarkingOperation. The three
                        // visibility cases go through the private setter, which redraws and
                        // updates the ribbon.
                        switch( ( EngravingMarkingOperation )parameter )
                        {
                            case EngravingMarkingOperation.BoundaryAndHatch:
                                this.EngravedLayerVisibility = EngravedLayerVisibility.LayerBoundaryAndHatch;
                                break;
                            case EngravingMarkingOperation.HatchOnly:
                                this.EngravedLayerVisibility = EngravedLayerVisibility.LayerHatch;
                                break;
                            case EngravingMarkingOperation.BoundaryOnly:
                                this.EngravedLayerVisibility = EngravedLayerVisibility.LayerBoundary;
                                break;
                            case EngravingMarkingOperation.StartSimulation:
                                this.SimulateEngraving();
                                break;
                            case EngravingMarkingOperation.StopSimulation:
                                this.ThreeDViewerControl.StopEngravingSimulation();
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            else if( command == EditorCommandType.Undo )
            {
                this.UndoRedoStack.Undo();
                this.OnUndoRedo();
            }
            else if( command == EditorCommandType.Redo )
            {
                this.UndoRedoStack.Redo();
                this.OnUndoRedo();
            }
        }

        /// <summary>
        /// Rebinds the viewer, syncs the zoom factor and, if the model changed while this editor
        /// was inactive, rebuilds native data with breakpoints off. It then redraws the selection
        /// and restores ribbon and panel state. With no property page the tree itself is selected;
        /// with the engraving view off, the first section with an error is selected.
        /// </summary>
        public override void OnActivated()
        {
            EngravingSectionVM sectionHasError;
            this.ThreeDViewerControl.BindEvents();
            this.ZoomFactor = this.ThreeDViewerControl.ZoomPercentage;
            if( this.IsModel3DModified )
            {
                this.PrepareModel3D( false );
            }
            this.ThreeDViewerControl.RedrawGrid();
            this.ShowAllLayerAndSetToActive( false );
            this.CanvasHelper.ThreeDViewerControl = this.ThreeDViewerControl;
            this.ThreeDViewerControl.RedrawThreeDView();
            this.ThreeDViewerControl.SetSelectionModeNeutral();
            this.SetZoomStatusBarValue();
            this.UpdateEngravedLayerVisibilityRibbonButtons();
            this.RaisePropertyChanged( () => this.PropertyPage );
            this.RaisePropertyChanged( () => this.Name );
            if( this.PropertyPage == null )
            {
                this.EngravingLayerTree.IsSelected = true;
            }
            if( !this.IsEngravingViewAcive )
            {
                sectionHasError = this.GetFirstSectionHasError();
                if( sectionHasError != null )
                {
                    this.EngravingLayerTree.SelectedSection = sectionHasError;
                }
            }
        }

        /// <summary>
        /// Stops a running simulation when this editor is deactivated.
        /// </summary>
        public override void OnEditorDeactivated()
        {
            if( this.IsSimulationRunning )
            {
                this.ThreeDViewerControl.StopEngravingSimulation();
            }
        }
        #endregion
        #region Private methods
        static private string ZValueToLayerTreeNodeLabel( float ZValue )
        {
            if( ZValue > 0 )
                return MJJ.ScanProject_LayerTreeNodeLabelPositiveZValue;
            else if( ZValue > 0 )
                return MJJ.ScanProject_LayerTreeNodeLabelZero;
            else
                return MJJ.ScanProject_LayerTreeNodeLabelNegitiveZValue;
        }
        /// <summary>
        /// Passes the current zoom factor and a label chosen from it to the status bar through the
        /// project service's H method.
        /// </summary>
        private void SetZoomStatusBarValue()
        {
            string zoomValueString = "";
            zoomValueString = ZValueToLayerTreeNodeLabel( ( float )this.ZoomFactor );
            this.ScanProjectServices.TwoDScanProjectService.H( ( float )this.ZoomFactor, zoomValueString );
        }

        /// <summary>
        /// Keeps the ribbon's visibility toggles in step with EngravedLayerVisibility.
        /// </summary>
        private void UpdateEngravedLayerVisibilityRibbonButtons()
        {
            this.ScanProjectServices.TwoDScanProjectService.Ribbon2DManager.SetEngravedLayerVisibility( this.EngravedLayerVisibility );
        }

        void SetScriptEditorControl()
        {
            this.ScriptEditorControlVM.Script = GenerateScript();
        }
        /// <summary>
        /// Builds two parallel comma-separated lists over the sections and layers in tree order:
        /// quoted layer names and their Z values. Position n in one list matches position n in the
        /// other. Example: layers (0,0), (0,1) and (1,0) give three quoted names and three values
        /// such as 1.5,2,3, which fill template slots {2} and {3}.
        /// </summary>
        string GenerateScript()
        {
            StringBuilder layerNames = new StringBuilder();
            StringBuilder zValue = new StringBuilder();
            // get layer z values
            for( int i = 0; i < this.EngravingLayerTree.EngravingSectionVMList.Count; i++ )
            {
                EngravingSectionVM sectionVM = this.EngravingLayerTree.EngravingSectionVMList[ i ];
                if( i > 0 )
                {
                    layerNames.Append( "," );
                    zValue.Append( "," );
                }
                for( int j = 0; j < sectionVM.LayerList.Count; j++ )
                {
                    EngravingLayerVM layerVM = sectionVM.LayerList[ j ];
                    string layerName = "\"" + this.CreateLayerName( sectionVM.SectionId, layerVM.LayerId ) + "\"";
                    
                    if( j > 0 )
                    {
                        layerNames.Append( "," );
                        zValue.Append( "," );
                    }
                    
                    layerNames.Append( layerName );
                    zValue.Append( layerVM.ZValue );

                }
            }

            // Hook text stays empty when no before or after function is chosen, so those template
            // slots expand to nothing. The before declaration takes the process name and the
            // function name; the after declaration takes only the function name.
            string beforeName = string.Empty, afterName = string.Empty;
            string beforeDecl = string.Empty, afterDecl = string.Empty;
            if( !string.IsNullOrEmpty( this.EngravingProcess.BeforeLayerFunctionName ) )
            {
                beforeName = string.Format( System.Globalization.CultureInfo.InvariantCulture, Resources.Strings_Script.BeforeLayerParameter, this.EngravingProcess.BeforeLayerFunctionName );
                beforeDecl = string.Format( System.Globalization.CultureInfo.InvariantCulture, Resources.Strings_Script.Invoke3DBeforeLayerOperationFormat, this.Name, this.EngravingProcess.BeforeLayerFunctionName );
            }
            if( !string.IsNullOrEmpty( this.EngravingProcess.AfterLayerFunctionName ) )
            {
                afterName = string.Format( System.Globalization.CultureInfo.InvariantCulture, Resources.Strings_Script.AfterLayerParameter, this.EngravingProcess.AfterLayerFunctionName );
                afterDecl = string.Format( System.Globalization.CultureInfo.InvariantCulture, Resources.Strings_Script.Invoke3DAfterLayerOperationFormat, this.EngravingProcess.AfterLayerFunctionName );
            }
            // The argument order fixes the template placeholders: {0} name, {1} script id, {2}
            // layer names, {3} Z values, {4} and {5} hook parameters, {6} and {7} hook
            // declarations. string.Format requires any literal braces in the template to be
            // doubled.
            var script = string.Format( System.Globalization.CultureInfo.InvariantCulture, this.ReadScriptTemplate(),
                    this.Name,
                    this._scriptId,
                    layerNames.ToString(),
                    zValue.ToString(),
                    beforeName,
                    afterName,
                    beforeDecl,
                    afterDecl );

            return script;
        }

        /// <summary>
        /// Layer names embed the process name, section id and layer id. They must match exactly
        /// between the vector images and the script's layer list, so both sides call this method.
        /// </summary>
        private string CreateLayerName( int sectionIndex, int layerIndex )
        {
            return string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    Resources.Strings_Script.EngravingLayerNameFormat,
                    this.Name,
                    sectionIndex,
                    layerIndex );
        }

        /// <summary>
        /// Must mirror BindEvents handler for handler. A handler added there but not removed here
        /// would stay attached to a viewer that has been replaced.
        /// </summary>
        private void UnbindEvents()
        {
            if( this._threeDViewer != null )
            {
                this._threeDViewer.ZoomValueChanged -= new EventHandler( this.ThreeDViewer_ZoomValueChanged );
                this._threeDViewer.MouseCoordinatesChanged -= new EventHandler<MouseCoordinatesChangedEventArgs>( this.ThreeDViewer_MouseCoordinatesChanged );
                this._threeDViewer.SimulationStopped -= new EventHandler( this.ThreeDViewerControl_SimulationStopped );
                
            }
        }

        private void BindEvents()
        {
            if( this._threeDViewer != null )
            {
                this._threeDViewer.ZoomValueChanged +=  new EventHandler( this.ThreeDViewer_ZoomValueChanged );
                this._threeDViewer.MouseCoordinatesChanged += new EventHandler<MouseCoordinatesChangedEventArgs>( this.ThreeDViewer_MouseCoordinatesChanged );
                this._threeDViewer.SimulationStopped += new EventHandler(this.ThreeDViewerControl_SimulationStopped);
            }
        }

        /// <summary>
        /// With selectFirstLayer, the first section is selected and expanded, its first layer's
        /// IsSelected is set to false, and that layer is shown directly. Otherwise sections are
        /// checked in order: a selected section is shown and ends the search. Within an unselected
        /// section only the first selected layer is shown. If nothing was found, all layers are
        /// shown and the property page is cleared.
        /// </summary>
        private void ShowAllLayerAndSetToActive( bool selectFirstLayer = false )
        {
            bool layerIsSelected = false;
            if( this.EngravingLayerTree.EngravingSectionVMList != null )
            {
                if( selectFirstLayer )
                {
                    this.EngravingLayerTree.SelectedSection = ( EngravingLayerTree.EngravingSectionVMList )[ 0 ];
                    ObservableCollection<EngravingLayerVM> layerList = this.EngravingLayerTree.SelectedSection.LayerList;
                    if( layerList != null && layerList.Count > 0 )
                    {
                        this.EngravingLayerTree.SelectedSection.IsExpanded = true;
                        layerList[ 0 ].IsSelected = false;
                        EngravingLayerTree_SelectedLayerChanged( layerList[ 0 ], this.EngravingLayerTree.SelectedSection );
                    }
                }
                else
                {
                    foreach( EngravingSectionVM sectionVM in this.EngravingLayerTree.EngravingSectionVMList )
                    {
                        if( sectionVM.IsSelected )
                        {
                            EngravingLayerTree_SelectedSectionChanged( sectionVM );
                            layerIsSelected = true;
                            break;
                        }
                        else
                        {
                            if( sectionVM.LayerList != null )
                            {
                                foreach( EngravingLayerVM layerVM in sectionVM.LayerList )
                                {
                                    if( layerVM.IsSelected )
                                    {
                                        EngravingLayerTree_SelectedLayerChanged( layerVM, sectionVM );
                                        layerIsSelected = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if( !layerIsSelected )
                        ShowAllLayers();
                }
            }
        }

        /// <summary>
        /// Frees the native data and zeroes the handle first, because PrepareModel3D builds new
        /// data only from a zero handle. Sections are then renumbered 0, 1, 2 in list order and
        /// their dirty flags cleared, so ids match the list positions the native calls use.
        /// </summary>
        private void RegenerateEngravingData( bool breakpointUpdated )
        {
            ThreeDCore.ThreeDCoreMain.FreeEngravingDataHolder( this.EngravingNativeDataHolder );
            this.EngravingNativeDataHolder = IntPtr.Zero;
            int sectionId = 0;
            foreach( EngravingSectionVM sectionVM in this.EngravingLayerTree.EngravingSectionVMList )
            {
                sectionVM.SectionId = sectionId++;
                sectionVM.IsGeneralSectionDataDirty = false;
                sectionVM.IsHatchDataDirty = false;
            }
            this.PrepareModel3D( breakpointUpdated );
            this._regenerationRequired = false;
            this.ShowAllLayerAndSetToActive( this.ShowFirstLayerOfEngraveView );
        }

        private void AddHatchOrCurve( WelveVex.ScanDevice.VectorImage vectorImage, EngravingLayerVM engravingLayerVM )
        {
            AddHatchOrCurve( vectorImage, engravingLayerVM, this.GetSectionVM( engravingLayerVM.SectionId ) );
        }

        /// <summary>
        /// Copies the section's laser settings onto the vector image, then decodes the layer's
        /// native point list into geometry. Boundary lines and polylines go into the image only
        /// when boundaries are not excluded, but they are always returned, because AddHatches uses
        /// them as the hatch outline. With no native data, only the settings are applied and an
        /// empty list is returned.
        /// </summary>
        private List<Ixtador.Framework.Shapes.IxtadorShape> AddHatchOrCurve( WelveVex.ScanDevice.VectorImage vectorImage, EngravingLayerVM engravingLayerVM, EngravingSectionVM engravingSectionVM )
        {
            List<Ixtador.Framework.Shapes.IxtadorShape> retList = new List<Ixtador.Framework.Shapes.IxtadorShape>();
            vectorImage.SetMarkSpeed( engravingSectionVM.EngravingSection.LaserProperties.MarkingSpeed );
            vectorImage.SetJumpSpeed( engravingSectionVM.EngravingSection.LaserProperties.JumpSpeed );
            vectorImage.SetLaserPowerPercentage( engravingSectionVM.EngravingSection.LaserProperties.Power );
            vectorImage.SetModulationFrequency( engravingSectionVM.EngravingSection.LaserProperties.ModulationFrequency );
            vectorImage.SetChannelOneDutyCycle( engravingSectionVM.EngravingSection.LaserProperties.DutyCycleOne );
            vectorImage.SetChannelTwoDutyCycle( engravingSectionVM.EngravingSection.LaserProperties.DutyCycleTwo );
            vectorImage.EnableWobble( engravingSectionVM.EngravingSection.LaserProperties.WobbleOverlapPercentage, engravingSectionVM.EngravingSection.LaserProperties.WobbleThickness );
            vectorImage.SetPulseWaveform( engravingSectionVM.EngravingSection.LaserProperties.PulseWaveform );
            vectorImage.SetRepeatCount( engravingSectionVM.EngravingSection.LaserProperties.RepeatCount );
            vectorImage.SetJumpDelay( engravingSectionVM.EngravingSection.LaserProperties.JumpDelay );
            vectorImage.SetMarkDelay( engravingSectionVM.EngravingSection.LaserProperties.MarkDelay );
            vectorImage.SetPolyDelay( engravingSectionVM.EngravingSection.LaserProperties.PolyDelay );
            vectorImage.SetLaserOnDelay( engravingSectionVM.EngravingSection.LaserProperties.LaserOnDelay );
            vectorImage.SetLaserOffDelay( engravingSectionVM.EngravingSection.LaserProperties.LaserOffDelay );
            vectorImage.SetPipelineDelay( engravingSectionVM.EngravingSection.LaserProperties.PipelineDelay );
            vectorImage.SetVelocityCompensationMode( engravingSectionVM.EngravingSection.LaserProperties.VelocityCompensationMode, engravingSectionVM.EngravingSection.LaserProperties.VelocityCompensationLimit, engravingSectionVM.EngravingSection.LaserProperties.VelocityCompensationAggressiveness );
            vectorImage.SetMaxRadialError( engravingSectionVM.EngravingSection.LaserProperties.MaxRadialError );
            vectorImage.SetBreakAngle( engravingSectionVM.EngravingSection.LaserProperties.BreakAngle );

            if( this.EngravingNativeDataHolder != IntPtr.Zero )
            {
                // Layout: element 0 is the section Z. Each following record starts with a point
                // count. A count of 2 is a line stored as x,y,z,x,y,z; any other count n is a
                // polyline of n x,y,z triples. Each stored z is skipped and the section Z is used
                // instead.
                double[] pointsList = ThreeDCore.ThreeDCoreMain.GetEngravedLayer( this.EngravingNativeDataHolder, engravingLayerVM.LayerId, true, UnitHelper3D.Get3DUnit( this.ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit ) );
                if( pointsList.Length > 0 )
                {
                    int nextPosition = 0;
                    float x, y, xn, yn, pointNumber, sectionZPosition;
                    sectionZPosition = ( float )pointsList[ nextPosition++ ];
                    //If the engraving process need always flat 2d data
                    if( this.EngravingProcess.OmitZValues )
                    {
                        sectionZPosition = 0;
                    }
                    // Reaching the end sets nextPosition to 0, which also ends the loop. Example:
                    // [5, 2,1,2,9,3,4,9, 3,0,0,9,1,0,9,1,1,9] gives a line (1,2)-(3,4) and a
                    // three-point polyline, all at Z 5. After the polyline the index is 18, equal
                    // to the length, so it resets and the loop stops.
                    while( nextPosition != 0 && nextPosition < pointsList.Length )
                    {
                        pointNumber = ( int )pointsList[ nextPosition++ ];
                        if( pointNumber == 2 )
                        {
                            x = ( float )pointsList[ nextPosition++ ];
                            y = ( float )pointsList[ nextPosition++ ];
                            nextPosition++; //Z value was there to fill. But it is not needed.
                            xn = ( float )pointsList[ nextPosition++ ];
                            yn = ( float )pointsList[ nextPosition++ ];
                            nextPosition++; // Z value was there to fill. But it is not needed.
                            if( !this.EngravingProcess.ExcludeLayerBoundaryWhenMarking )
                            {
                                vectorImage.AddLine( x, y, sectionZPosition, xn, yn, sectionZPosition );
                            }
                            Ixtador.Framework.Shapes.IxtadorLine line = ( Ixtador.Framework.Shapes.IxtadorLine )Ixtador.Framework.Factory.ShapeFactory.CreateShape( Ixtador.Framework.Shapes.IxtadorShapeType.Line );
                            line.StartPoint.X = x;
                            line.StartPoint.Y = y;
                            line.StartPoint.Z = sectionZPosition;
                            line.EndPoint.X = xn;
                            line.EndPoint.Y = yn;
                            line.EndPoint.Z = sectionZPosition;
                            retList.Add( line );
                        }
                        else
                        {
                            List<Point3D> poly = new List<Point3D>();
                            List<Ixtador.Framework.Shapes.IxtadorPoint> boundaryPoints = new List<Ixtador.Framework.Shapes.IxtadorPoint>();
                            for( int i = 0; i < pointNumber; i++ )
                            {
                                x = ( float )pointsList[ nextPosition++ ];
                                y = ( float )pointsList[ nextPosition++ ];
                                nextPosition++; //Z value was there to fill. But it is not needed.
                                poly.Add( new Point3D( x, y, sectionZPosition ) );
                                boundaryPoints.Add( new Ixtador.Framework.Shapes.IxtadorPoint( x, y, sectionZPosition ) );
                            }
                            if( !this.EngravingProcess.ExcludeLayerBoundaryWhenMarking )
                            {
                                vectorImage.AddPolyline( poly );
                            }
                            Ixtador.Framework.Shapes.IxtadorPolyline polyline = ( Ixtador.Framework.Shapes.IxtadorPolyline )Ixtador.Framework.Factory.ShapeFactory.CreateShape( Ixtador.Framework.Shapes.IxtadorShapeType.Polyline );
                            polyline.Vertices.AddRange( boundaryPoints );
                            retList.Add( polyline );
                        }

                        if( nextPosition >= pointsList.Length )
                        {
                            nextPosition = 0;
                        }

                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// Regenerates with breakpoints on before export, so exported layers reflect current
        /// settings and section ids are sequential.
        /// </summary>
        private void BreakPointCurrentThreeD()
        {
            this.RegenerateEngravingData( true );
        }

        /// <summary>
        /// Does nothing when the boundary list is empty. Otherwise all boundary shapes go into one
        /// hatch shape, each pattern of a known style is converted and added, and the hatch is
        /// placed in the image at the given Z. Unknown styles leave the pattern null and are
        /// skipped. The enum conversions are plain casts, so the two enum types map by numeric
        /// value.
        /// </summary>
        private static void AddHatches( IList<HatchPatternVM> hatchPatternList, IList<Ixtador.Framework.Shapes.IxtadorShape> boundaryShapeList, float ZValue, VectorBase vectorImage, int section )
        {
            WelveVex.ScanDevice.HatchShape hs = new WelveVex.ScanDevice.HatchShape();
            int boundaryShapeListLength = boundaryShapeList.Count;
            if( boundaryShapeListLength > 0 )
            {
                ConvertBoundaryPrimitives( boundaryShapeList, hs );
                foreach( HatchPatternVM hatchPattern in hatchPatternList )
                {
                    HatchPatternVM tphp = hatchPattern;
                    WelveVex.ScanDevice.Base.HatchPattern thepattern = null;
                    switch( hatchPattern.Style )
                    {
                        case Ixtador.Framework.Hatch.HatchingStyle.Line:
                            HatchPatternLineVM _tph = ( HatchPatternLineVM )tphp;
                            // The angle grows by IncrementalAngle for each step of the section
                            // argument and is converted to radians. Example: Angle 10,
                            // IncrementalAngle 45 and section 2 give 100 degrees, about 1.745
                            // radians. Callers pass the layer index here, so successive layers
                            // rotate.
                            thepattern = new WelveVex.ScanDevice.Base.HatchPatternLine()
                            {
                                Angle = ( ( _tph.IncrementalAngle * section + _tph.Angle ) * ( float )Math.PI ) / 180,
                                BaseX = _tph.BaseX,
                                BaseY = _tph.BaseY,
                                BorderGap = _tph.BorderGap,
                                BorderGapDirection = (WelveVex.ScanDevice.Base.HatchLineBorderGapDirection)_tph.BorderGapDirection,
                                CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)_tph.CornerStyle,
                                LineStyle = (WelveVex.ScanDevice.Base.HatchLineStyle)_tph.LineStyle,
                                Spacing = _tph.Spacing,
                                WithOffset = _tph.WithOffset,
                                OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)_tph.OffsetAlgorithm,
                            };
                            break;
                        case Ixtador.Framework.Hatch.HatchingStyle.Offset:
                            HatchPatternOffsetVM phpov = ( HatchPatternOffsetVM )tphp;
                            thepattern = new WelveVex.ScanDevice.Base.HatchPatternOffset()
                            {
                                OffsetGap = phpov.OffsetGap,
                                CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)phpov.CornerStyle,
                                OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)phpov.OffsetAlgorithm,
                                OffsetStyle = (WelveVex.ScanDevice.Base.HatchOffsetStyle)phpov.OffsetStyle,
                                EnableRandomStartings = false,
                            };
                            break;
                        case Ixtador.Framework.Hatch.HatchingStyle.Helix:
                            HatchPatternHelixVM tphelix = ( HatchPatternHelixVM )tphp;
                            thepattern = new WelveVex.ScanDevice.Base.HatchPatternHelix()
                                {
                                    HelixGap = tphelix.HelixGap,
                                    CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)tphelix.CornerStyle,
                                    OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)tphelix.OffsetAlgorithm,
                                    HelixStyle = (WelveVex.ScanDevice.Base.HelixStyle)tphelix.HelixStyle,
                                };
                            break;
                        default:
                            break;
                    }
                    if( thepattern != null )
                        hs.AddHatchPattern( thepattern );
                }
                vectorImage.AddHatch( hs, ZValue );
            }

        }
        /// <summary>
        /// Lines become 2D segments. Polylines become polygons when Closed and open polylines
        /// otherwise. Any other shape type is ignored.
        /// </summary>
        private static void ConvertBoundaryPrimitives( IList<Ixtador.Framework.Shapes.IxtadorShape> boundaryShapeList, HatchShape hatchShape )
        {
            foreach( var item in boundaryShapeList )
            {
                if( item.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Line )
                {
                    Ixtador.Framework.Shapes.IxtadorLine line = ( Ixtador.Framework.Shapes.IxtadorLine )item;
                    hatchShape.AddLine2D( line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, line.EndPoint.Y );
                }
                else if( item.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline )
                {
                    Ixtador.Framework.Shapes.IxtadorPolyline poly = ( Ixtador.Framework.Shapes.IxtadorPolyline )item;
                    List<Ixtador.Framework.Shapes.IxtadorPoint> vertexList = poly.Vertices;
                    List<Point3D> pointList = new List<Point3D>();
                    foreach( var point in vertexList )
                    {
                        pointList.Add( new Point3D( point.X, point.Y, point.Z ) );
                    }

                    if( poly.Closed )
                    {
                        hatchShape.AddPolygon( pointList );
                    }
                    else
                    {
                        hatchShape.AddPolyline( pointList );
                    }
                }
            }
        }

        bool HasSectionWithError()
        {
            return this.GetFirstSectionHasError() != null;
        }

        /// <summary>
        /// Returns the first section with an error in list order, or null.
        /// </summary>
        EngravingSectionVM GetFirstSectionHasError()
        {
            EngravingSectionVM retSection = null;
            foreach( EngravingSectionVM item in this.EngravingLayerTree.EngravingSectionVMList )
            {
                if( item.HasError )
                {
                    retSection = item;
                    break;
                }
            }

            return retSection;
        }

        /// <summary>
        /// True when any section reports itself dirty, which forces a regeneration on activation.
        /// </summary>
        private bool BreakPointSpecified()
        {
            bool dirtyFlagHolder = false;
            foreach( var item in this.EngravingLayerTree.EngravingSectionVMList )
            {
                if( item.IsSectionDirty )
                {
                    dirtyFlagHolder = true;
                    break;
                }
            }

            return dirtyFlagHolder;
        }

        /// <summary>
        /// Converts 1.0 from the model's unit to the current unit and scales the model's Z bounds
        /// by that factor. Example: a factor of 2 turns MinZ -3 and MaxZ 4 into -6 and 8.
        /// </summary>
        void CalculateBoundingBox3D()
        {
            var boundingBox = this.Associated3DModel.GetBoundingBox();
            var measureUnit = Associated3DModel.Model3D.Unit;
            var currentUnit = this.Units;
            var factor = ScanMaster.Scan3D.Util.UnitHelper3D.Convert( measureUnit, currentUnit, 1.0f );
            this._minimumZ = boundingBox.MinZ * factor;
            this._maximumZ = boundingBox.MaxZ * factor;
        }

        /// <summary>
        /// Draws only that layer when the engraving view is on. In every case it loads the owning
        /// section's laser properties and puts the layer in the property page, which also exposes
        /// the laser page.
        /// </summary>
        private void EngravingLayerTree_SelectedLayerChanged( EngravingLayerVM layerVM, EngravingSectionVM sectionVM )
        {
            if( this.IsEngravingViewAcive )
            {
                this.ThreeDViewerControl.ShowEngravedShapeLayer( this.EngravingNativeDataHolder, layerVM.LayerId, this._engravedLayerVisibility );
            }
            this.laserPropertyPageVM.SetLaserProperties( sectionVM.EngravingSection.LaserProperties );
            this.PropertyPage = layerVM;
        }

        /// <summary>
        /// The native call takes the section's position in the tree list, not its SectionId; the
        /// two agree after a regeneration.
        /// </summary>
        void EngravingLayerTree_SelectedSectionChanged( EngravingSectionVM sectionVM )
        {
            if( this.IsEngravingViewAcive )
            {
                this.ThreeDViewerControl.ShowEngravedShapeLayersInSection( this.EngravingNativeDataHolder, this.EngravingLayerTree.EngravingSectionVMList.IndexOf( sectionVM ), this._engravedLayerVisibility, true );
            }

            this.laserPropertyPageVM.SetLaserProperties( sectionVM.EngravingSection.LaserProperties );
            this.PropertyPage = sectionVM;
        }

        private void ShowAllLayers()
        {
            if( this.IsEngravingViewAcive )
            {
                this.ThreeDViewerControl.ShowEngravedShapeAllLayers( this.EngravingNativeDataHolder, this._engravedLayerVisibility, false );
            }
            this.PropertyPage = null;
        }

        #endregion
        /// <summary>
        /// Both predicates match on the model id stored in the process.
        /// </summary>
        private bool MatchModel3D( Model3DEditorVM modelVM )
        {
            return modelVM.Model3D.Id == this.EngravingProcess.IdModel3D;
        }

        private bool ReturnModel3DVM( Model3DEditorVM model3DVM )
        {
            return model3DVM.Model3D.Id == this.EngravingProcess.IdModel3D;
        }

        private string GetProcessName( string name )
        {
            return GenerateProcessName( name );
        }

        #region Methods inherited
        /// <summary>
        /// Clears the chosen hook through the setters, so the clear can be undone.
        /// </summary>
        protected override void ClearProcessFunction( bool isBefore )
        {
            if( isBefore )
            {
                this.BeforeLayerFunctionName = null;
            }
            else
            {
                this.AfterLayerFunctionName = null;
            }
        }
        /// <summary>
        /// Asks the script helper to add a new function, seeded with the default before or after
        /// name and a kind label. A non-blank result becomes the hook, and its name list is shown.
        /// All four name properties are raised whether or not a function was added, and the
        /// helper's result is returned even when it is blank.
        /// </summary>
        protected override string CreateProcessFunction( bool isBefore )
        {
            string viewFunctionTypeInfo, functionName;
            if( !isBefore )
            {
                viewFunctionTypeInfo = MJJ.After;
            }
            else
            {
                viewFunctionTypeInfo = MJJ.Before;
            }

            functionName = string.Empty;

            string defaultLayerFunctionName;
            if( isBefore )
            {
                defaultLayerFunctionName = Resources.Strings_Intellisense.Default_BeforeLayerFunctionName;
            }
            else
            {
                defaultLayerFunctionName = Resources.Strings_Intellisense.Default_AfterLayerFunctionName;
            }
            functionName = ScriptTemplateHelper.AddScriptFunction( defaultLayerFunctionName, this.ScanProjectServices, viewFunctionTypeInfo );

            //assign seleced operation
            if( !string.IsNullOrWhiteSpace( functionName ) )
            {
                if( isBefore )
                {
                    this.BeforeLayerFunctionName = functionName;
                    this.BeforeLayerFunctionNamesShown = true;
                }
                else
                {
                    this.AfterLayerFunctionName = functionName;
                    this.AfterLayerFunctionNamesShown = true;
                }
            }
            RaisePropertyChanged( () => this.BeforeLayerFunctionNames );
            RaisePropertyChanged( () => this.AfterLayerFunctionNames );
            RaisePropertyChanged( () => this.BeforeLayerFunctionName );
            RaisePropertyChanged( () => this.AfterLayerFunctionName );
            return functionName;
        }
        /// <summary>
        /// Adds one entry per overload, so a function with two overloads contributes two signature
        /// names.
        /// </summary>
        private List<string> InitializeLayerFuctionNameCollection()
        {
            List<string> functionNames = new List<string>( );
            foreach( var scanScriptFunctions in this.ScanProjectServices.UserScriptFunctions )
            {
                foreach( var scanScriptFunctionOverload in scanScriptFunctions.FunctionOverloads )
                {
                    functionNames.Add( scanScriptFunctionOverload.MethodSignatureName );
                }
            }
            return functionNames;
        }

        /// <summary>
        /// Reads the template embedded in this assembly; the reader and the stream are both closed
        /// in finally. A missing resource yields a null stream, which makes the StreamReader
        /// constructor throw.
        /// </summary>
        private string ReadScriptTemplate()
        {
            System.IO.Stream scriptTemplateFile = null;
            StreamReader sr = null;
            string retStr = string.Empty;
            try
            {
                scriptTemplateFile = this.GetType().Assembly.GetManifestResourceStream( Resources.Strings_Script.ThreeDEngravingScriptTemplateResourceLocation );
                sr = new StreamReader( scriptTemplateFile );
                retStr = sr.ReadToEnd();
            }
            finally
            {
                if( sr != null )
                    sr.Close();
                if( scriptTemplateFile != null )
                    scriptTemplateFile.Close();
            }

            return retStr;
        }

        /// <summary>
        /// Clears the modified and settings flags, refreshes the Z bounds, then runs an engraving
        /// process over the model's data. New native data is built from each section's data and the
        /// current unit only while the handle is zero; a nonzero handle is reused as it is.
        /// Afterwards the layer tree is repopulated and the project marked dirty.
        /// </summary>
        public void PrepareModel3D( bool breakpointUpdated )
        {
                this.IsModel3DModified = false;
                this._engravingSettingsChanged = false;
                CalculateBoundingBox3D();

                ThreeDCore.Process3D prepare = ProcessFactory3D.CreateProcess( Process3DType.Engraving );

                prepare.DataModel = this.Associated3DModel.DataModel;
                if( this.EngravingNativeDataHolder == IntPtr.Zero )
                {

                    Collection<EngravingSectionData> engravingSectionDataCollection = new Collection<EngravingSectionData>();
                    foreach( EngravingSection esitem in this.EngravingProcess.EngravingSectionList )
                    {
                        engravingSectionDataCollection.Add( esitem.EngravingSectionData );
                    }

                    this.EngravingNativeDataHolder = ThreeDCore.ThreeDCoreMain.GetEngravingDataHolder( engravingSectionDataCollection, this.EngravingProcess.InvertHatchingEnabled, this.EngravingProcess.InvertHatchOffset, UnitHelper3D.Get3DUnit( this.Units ), this.EngravingProcess.ExcludeLayerBoundaryWhenMarking, this.GenerateHatchData, breakpointUpdated );
                }

                prepare.DataHolder = this.EngravingNativeDataHolder;
                prepare.ExecuteProcess();
                this.EngravingLayerTree.RepopulateEngravingLayerTree();
                this.ScanProjectVM.ProjectEditorDirty = true;
        }

        /// <summary>
        /// With the engraving view on, the section's native hatch list is replaced with its current
        /// patterns, addressed by list position, and the engraving is updated without a full
        /// rebuild. With the view off, an info message is shown and the dirty flag is cleared
        /// without touching native data.
        /// </summary>
        public void UpdateEngravingAfterCreatingHatchData( EngravingSectionVM sectionVM )
        {
            if( this.IsEngravingViewAcive )
            {
                sectionVM.IsHatchDataDirty = false;

                int secno = this.EngravingLayerTree.EngravingSectionVMList.IndexOf( sectionVM );
                ThreeDCore.ThreeDCoreMain.ClearSectionHatchList( secno, this.EngravingNativeDataHolder );
                ThreeDCore.ThreeDCoreMain.AddHatchPatterns( secno, this.EngravingNativeDataHolder, sectionVM.EngravingSection.EngravingSectionData.HatchPatternList, sectionVM.Unit );

                ThreeDCore.EngravingProcess3D prepareHatchMarking = ProcessFactory3D.CreateProcess( Process3DType.Engraving ) as EngravingProcess3D;
                if( prepareHatchMarking != null )
                {
                    prepareHatchMarking.DataModel = this.Associated3DModel.DataModel;
                    prepareHatchMarking.DataHolder = this.EngravingNativeDataHolder;
                    prepareHatchMarking.UpdateEngraving();
                    this.ShowAllLayerAndSetToActive( false );
                    this.ScanProjectVM.ProjectEditorDirty = true;
                }
            }
            else
            {
                System.Windows.Forms.DialogResult res = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowInfo( MJJ.Info_EngravingProcess_ApplyHatching );
                sectionVM.IsHatchDataDirty = false;
            }
        }

        /// <summary>
        /// Sends the section's RGB colour to the native data by list position, then redraws.
        /// </summary>
        public void ChangeSectionColor( EngravingSectionVM section )
        {
            int secno = this.EngravingLayerTree.EngravingSectionVMList.IndexOf( section );
            int sectionColorR = section.EngravingSection.EngravingSectionData.ColorR;
            int sectionColorG = section.EngravingSection.EngravingSectionData.ColorG;
            int sectionColorB = section.EngravingSection.EngravingSectionData.ColorB;
            ThreeDCore.ThreeDCoreMain.ChangeEngravingSectionColor( this.EngravingNativeDataHolder, secno, sectionColorR, sectionColorG, sectionColorB );

            this.ShowAllLayerAndSetToActive( false );
            this.ScanProjectVM.ProjectEditorDirty = true;
        }
        
        public void OnEngravingPropertyChanging()
        {
            this.RaisePropertyChanged( () => this.IsEngravingPropertiesOk );
        }

        /// <summary>
        /// With the view on, restored values reach the native data only through a full
        /// regeneration. With the view off, the bound properties are re-raised and the first
        /// section is selected.
        /// </summary>
        protected override void OnUndoRedo()
        {
            if( this.IsEngravingViewAcive )
            {
                this.RegenerateEngravingData( true );
            }
            else
            {
                this.RaisePropertyChanged( () => this.InvertHatchingEnabled );
                this.RaisePropertyChanged( () => this.InvertHatchOffset );
                this.RaisePropertyChanged( () => this.OmitZValues );
                this.RaisePropertyChanged( () => this.BeforeLayerFunctionName );
                this.RaisePropertyChanged( () => this.AfterLayerFunctionName );
                this.EngravingLayerTree.SelectedSection = ( EngravingLayerTree.EngravingSectionVMList )[ 0 ];
            }
        }

        #endregion
        #region Layer selection changes
        //Change layers selected in ThreeDViewer Control
        public void EngravingLayerVM_PositionChanged( EngravingLayerVM layerVM )
        {
            // A selected layer is redrawn and loaded into the property page; an unselected one
            // clears the page.
            if( layerVM != null )
            {
                if( layerVM.IsSelected )//if item is selected
                {
                    this.EngravingLayerTree_SelectedLayerChanged( layerVM, this.GetSectionVM( layerVM.SectionId ) );
                }
                else
                {
                    this.PropertyPage = null;
                }
            }
        }

        public void EngravingSectionVM_PositionChanged( EngravingSectionVM section )
        {
            // Same rule for a section: selected means redraw and show it, unselected means clear
            // the property page.
            if( section != null )
            {
                if( section.IsSelected )
                {
                    this.EngravingLayerTree_SelectedSectionChanged( section );
                }
                else
                {
                    this.PropertyPage = null;
                }
            }
        }
        #endregion
        #region Command stuff

        /// <summary>
        /// The context arguments are ignored; the project's default unit is used.
        /// </summary>
        public override Unit RetrieveShapeDocumentUnit( ITwoDScanProjectService classificationType, IScanProjectContext items )
        {
            return this.ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit;
        }

        /// <summary>
        /// Unions the boundaries of all sections that have one; the first boundary is cloned and
        /// then widened in place. Example: (0,0)-(10,5) and (-2,1)-(8,7) give (-2,0)-(10,7).
        /// Returns null when no section yields a boundary.
        /// </summary>
        public override Ixtador.Framework.Shapes.IxtadorRectangle RetrieveMarkingArea( ITwoDScanProjectService classificationType, IScanProjectContext items )
        {
            IxtadorRectangle retRect = null;

            for( int i = 0; i < this.EngravingLayerTree.EngravingSectionVMList.Count; i++ )
            {
                IxtadorRectangle getBoundray = this.EngravingLayerTree.EngravingSectionVMList[ i ].GetBoundary( this.EngravingNativeDataHolder );
                if( getBoundray != null )
                {
                    if( retRect == null )
                    {
                        retRect = getBoundray.Clone();
                    }
                    else
                    {
                        if( retRect.LowerLeftPoint.X > getBoundray.LowerLeftPoint.X )
                        {
                            retRect.LowerLeftPoint.X = getBoundray.LowerLeftPoint.X;
                        }
                        if( retRect.LowerLeftPoint.Y > getBoundray.LowerLeftPoint.Y )
                        {
                            retRect.LowerLeftPoint.Y = getBoundray.LowerLeftPoint.Y;
                        }
                        if( retRect.UpperRightPoint.X < getBoundray.UpperRightPoint.X )
                        {
                            retRect.UpperRightPoint.X = getBoundray.UpperRightPoint.X;
                        }
                        if( retRect.UpperRightPoint.Y < getBoundray.UpperRightPoint.Y )
                        {
                            retRect.UpperRightPoint.Y = getBoundray.UpperRightPoint.Y;
                        }
                    }
                }
            }
            return retRect;
        }

        public override IxtadorRectangle RetrieveMarkingArea( ITwoDScanProjectService classificationType, IScanProjectContext items, IxtadorShapeFlags flags )
        {
            return this.RetrieveMarkingArea( classificationType, items );
        }

        /// <summary>
        /// Returns a clone of the selected section's boundary, or of the selected layer's boundary
        /// in the current unit. Returns null when nothing is selected or no boundary exists.
        /// </summary>
        public override Ixtador.Framework.Shapes.IxtadorRectangle RetrieveLaserMarkingBoundingBox( ITwoDScanProjectService classificationType, IScanProjectContext items )
        {
            IxtadorRectangle retRect = null;
            if( this.PropertyPage is EngravingSectionVM )
            {
                retRect = ( this.PropertyPage as EngravingSectionVM ).GetBoundary( this.EngravingNativeDataHolder );
                if( retRect != null )
                {
                    return retRect.Clone();
                }
            }
            else if( this.PropertyPage is EngravingLayerVM )
            {
                retRect = ( this.PropertyPage as EngravingLayerVM ).GetBoundary( this.EngravingNativeDataHolder, UnitHelper3D.Get3DUnit( this.Units ) );
                if( retRect != null )
                {
                    return retRect.Clone();
                }
            }

            return retRect;
        }

        public override IxtadorRectangle RetrieveLaserMarkingBoundingBox( ITwoDScanProjectService classificationType, IScanProjectContext items, IxtadorShapeFlags flags )
        {
            return this.RetrieveLaserMarkingBoundingBox( classificationType, items );
        }

        public override Unit RetrieveLaserMarkingBoundingBoxUnit( ITwoDScanProjectService classificationType, IScanProjectContext items )
        {
            return this.ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit;
        }

        /// <summary>
        /// Starts a script block with block type 2 through a non-public ScanDocument method found
        /// by reflection, then regenerates native data so ids are sequential and geometry is
        /// current. Each layer of each section becomes a vector image named by CreateLayerName,
        /// holding its boundaries and hatches. The generated script is then added under the process
        /// name.
        /// </summary>
        public override void WriteProjectMarking( ScanDocument scanDocument, ITwoDScanProjectService classificationType, IScanProjectContext items )
        {
            DistanceUnit distanceUnit;
            string script;
            MethodInfo mi = scanDocument.GetType().GetMethod( Resources.Strings_Script.ScanDocument_StartScriptBlock_Method, BindingFlags.NonPublic | BindingFlags.Instance );
            int scriptBlockType = 2;
            mi.Invoke( scanDocument, new object[] { Resources.Strings_Script.ScanDocument_StartScriptBlock_Method_Arg, scriptBlockType.ToString( System.Globalization.CultureInfo.InvariantCulture ) } );
            this.BreakPointCurrentThreeD();
            Unit currentUnit = this.ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit;
            distanceUnit = VectorDocumentUtil.ConvertSourceUnitType( currentUnit.UnitType );
            for( int sectionId = 0; sectionId < this.EngravingLayerTree.EngravingSectionVMList.Count; sectionId++ )
            {
                EngravingSectionVM sectionEntry = this.EngravingLayerTree.EngravingSectionVMList[ sectionId ];
                for( int layerId = 0; layerId < sectionEntry.LayerList.Count; layerId++ )
                {
                    EngravingLayerVM layerEntry = sectionEntry.LayerList[ layerId ];
                    string layerName = this.CreateLayerName( sectionEntry.SectionId, layerEntry.LayerId );
                    VectorImage vectorImage = scanDocument.CreateVectorImage( layerName, distanceUnit );
                    List<Ixtador.Framework.Shapes.IxtadorShape> layerPropertyObjects = AddHatchOrCurve( vectorImage, layerEntry, sectionEntry );
                    // Hatches use the layer index as the angle step and Z 0.
                    AddHatches( sectionEntry.HatchPatternList, layerPropertyObjects, 0f, vectorImage, layerId );
                }
            }

            script = GenerateScript();
            scanDocument.Scripts.Add( new ScanningScriptChunk( this.Name + Resources.Strings_Script.ScriptFileExtension, script ) );
        }
        /// <summary>
        /// After the process script, adds a main chunk that invokes this process.
        /// </summary>
        public override void WriteMarkScripting( ScanDocument scanDocument, ITwoDScanProjectService classificationType, IScanProjectContext items )
        {
            this.WriteProjectMarking( scanDocument, classificationType, items );
            scanDocument.Scripts.Add( new ScanningScriptChunk( Resources.Strings_Script.Main,
                    string.Format( System.Globalization.CultureInfo.InvariantCulture, Resources.Strings_Script.RunInvokationFormat, this.Name ) ) );
        }

        /// <summary>
        /// Writes an alignment outline around the whole marking area: a rectangle traced as five
        /// points, the last repeating the first, all at the lower-left Z. It uses the speed from
        /// GetPolygonHeadSpeed and the dry-run repeat count.
        /// </summary>
        public override void WriteArrowMarkScripting( ScanDocument scanDocument, ITwoDScanProjectService classificationType, IScanProjectContext items )
        {
            DistanceUnit distanceUnit;
            Unit currentUnit = this.RetrieveShapeDocumentUnit( classificationType, items );
            distanceUnit = VectorDocumentUtil.ConvertSourceUnitType( currentUnit.UnitType );

            VectorImage alignV = scanDocument.CreateVectorImage( ScanMaster.Designer.Framework.ScanMasterDesignerMessage.AlignImageName, distanceUnit );
            alignV.VariablePolyDelayEnabled = items.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
            alignV.SkyWritingEnabled = items.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
            alignV.SetMarkSpeed( VectorDocumentUtil.GetPolygonHeadSpeed( items.TwoDScanProjectService.ApplicationService.ApplicationPreference, items.ScanProject ) );
            alignV.SetRepeatCount( items.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount );

            List<Point3D> pl = new List<Point3D>();
            IxtadorRectangle rectBExtents = this.RetrieveMarkingArea( classificationType, items );
            pl.Add( new Point3D( rectBExtents.LowerLeftPoint.X, rectBExtents.LowerLeftPoint.Y, rectBExtents.LowerLeftPoint.Z ) );
            pl.Add( new Point3D( rectBExtents.UpperRightPoint.X, rectBExtents.LowerLeftPoint.Y, rectBExtents.LowerLeftPoint.Z ) );
            pl.Add( new Point3D( rectBExtents.UpperRightPoint.X, rectBExtents.UpperRightPoint.Y, rectBExtents.LowerLeftPoint.Z ) );
            pl.Add( new Point3D( rectBExtents.LowerLeftPoint.X, rectBExtents.UpperRightPoint.Y, rectBExtents.LowerLeftPoint.Z ) );
            pl.Add( new Point3D( rectBExtents.LowerLeftPoint.X, rectBExtents.LowerLeftPoint.Y, rectBExtents.LowerLeftPoint.Z ) );
            alignV.AddPolyline( pl );
        }

        public override void WriteArrowMarkScripting( ScanDocument scanDocument, ITwoDScanProjectService classificationType, IScanProjectContext items, IxtadorShapeFlags flags )
        {
            this.WriteArrowMarkScripting( scanDocument, classificationType, items );
        }

        /// <summary>
        /// Exports only the selected section or layer, with block type 3, and the script lists only
        /// those layers. With no selection nothing is written. A property page of any other type
        /// returns after the block was started and data regenerated, without adding images or
        /// scripts.
        /// </summary>
        public override void WriteMarkScriptingForSelectedShapes( ScanDocument scanDocument, ITwoDScanProjectService classificationType, IScanProjectContext items )
        {
            DistanceUnit distanceUnit;
            string script;

            if( this.PropertyPage != null )
            {
                MethodInfo mi = scanDocument.GetType().GetMethod( Resources.Strings_Script.ScanDocument_StartScriptBlock_Method, BindingFlags.NonPublic | BindingFlags.Instance );
                int scriptBlockType = 3;
                mi.Invoke( scanDocument, new object[] { Resources.Strings_Script.ScanDocument_StartScriptBlock_Method_Arg, scriptBlockType.ToString( System.Globalization.CultureInfo.InvariantCulture ) } );
                this.BreakPointCurrentThreeD();
                Unit currentUnit = this.RetrieveShapeDocumentUnit( classificationType, items );
                distanceUnit = VectorDocumentUtil.ConvertSourceUnitType( currentUnit.UnitType );

                StringBuilder layerNames = new StringBuilder();
                StringBuilder zValue = new StringBuilder();
                if( this.PropertyPage is EngravingSectionVM )
                {
                    EngravingSectionVM sectionEntry = this.PropertyPage as EngravingSectionVM;
                    for( int layerId = 0; layerId < sectionEntry.LayerList.Count; layerId++ )
                    {
                        EngravingLayerVM layerEntry = sectionEntry.LayerList[ layerId ];
                        string layerName = this.CreateLayerName( sectionEntry.SectionId, layerEntry.LayerId );
                        if( layerId > 0 )
                        {
                            layerNames.Append( "," );
                            zValue.Append( "," );
                        }
                        layerNames.Append( "\"" + layerName + "\"" );
                        zValue.Append( layerEntry.ZValue );
                        VectorImage vectorImage = scanDocument.CreateVectorImage( layerName, distanceUnit );
                        List<Ixtador.Framework.Shapes.IxtadorShape> layerPropertyObjects = AddHatchOrCurve( vectorImage, layerEntry, sectionEntry );
                        AddHatches( sectionEntry.HatchPatternList, layerPropertyObjects, 0f, vectorImage, layerId );

                    }
                }
                else if( this.PropertyPage is EngravingLayerVM )
                {
                    EngravingLayerVM layerEntry = this.PropertyPage as EngravingLayerVM;
                    EngravingSectionVM sectionEntry = this.GetSectionVM( layerEntry.SectionId );
                    string layerName = this.CreateLayerName( sectionEntry.SectionId, layerEntry.LayerId );
                    layerNames.Append( "\"" + layerName + "\"" );
                    zValue.Append( layerEntry.ZValue );
                    VectorImage vectorImage = scanDocument.CreateVectorImage( layerName, distanceUnit );
                    List<Ixtador.Framework.Shapes.IxtadorShape> layerPropertyObjects = AddHatchOrCurve( vectorImage, layerEntry, sectionEntry );
                    // A single layer uses angle step 0, so its hatch angle is the base angle.
                    AddHatches( sectionEntry.HatchPatternList, layerPropertyObjects, 0f, vectorImage, 0 );
                }
                else
                    return;

                string beforeName = string.Empty, afterName = string.Empty;
                string beforeDecl = string.Empty, afterDecl = string.Empty;
                if( !string.IsNullOrEmpty( this.EngravingProcess.BeforeLayerFunctionName ) )
                {
                    beforeName = string.Format( System.Globalization.CultureInfo.InvariantCulture, Resources.Strings_Script.BeforeLayerParameter, this.EngravingProcess.BeforeLayerFunctionName );
                    beforeDecl = string.Format( System.Globalization.CultureInfo.InvariantCulture, Resources.Strings_Script.Invoke3DBeforeLayerOperationFormat, this.Name, this.EngravingProcess.BeforeLayerFunctionName );
                }
                if( !string.IsNullOrEmpty( this.EngravingProcess.AfterLayerFunctionName ) )
                {
                    afterName = string.Format( System.Globalization.CultureInfo.InvariantCulture, Resources.Strings_Script.AfterLayerParameter, this.EngravingProcess.AfterLayerFunctionName );
                    afterDecl = string.Format( System.Globalization.CultureInfo.InvariantCulture, Resources.Strings_Script.Invoke3DAfterLayerOperationFormat, this.EngravingProcess.AfterLayerFunctionName );
                }
                // Uses the same template and argument order as GenerateScript but with the reduced
                // layer lists; the main invocation chunk is added here too.
                script = string.Format( System.Globalization.CultureInfo.InvariantCulture, this.ReadScriptTemplate(),
                        this.Name,
                        this._scriptId,
                        layerNames.ToString(),
                        zValue.ToString(),
                        beforeName,
                        afterName,
                        beforeDecl,
                        afterDecl );

                scanDocument.Scripts.Add( new ScanningScriptChunk( this.Name + Resources.Strings_Script.ScriptFileExtension, script ) );
                scanDocument.Scripts.Add( new ScanningScriptChunk( Resources.Strings_Script.Main,
                        string.Format( System.Globalization.CultureInfo.InvariantCulture, Resources.Strings_Script.RunInvokationFormat, this.Name ) ) );
            }
        }

        /// <summary>
        /// Same outline as WriteArrowMarkScripting, but traced around the bounding box of the
        /// selected section or layer.
        /// </summary>
        public override void WriteArrowMarkScriptingForSelectedShapes( ScanDocument scanDocument, ITwoDScanProjectService classificationType, IScanProjectContext items )
        {
            DistanceUnit distanceUnit;
            Unit currentUnit = this.RetrieveShapeDocumentUnit( classificationType, items );
            distanceUnit = VectorDocumentUtil.ConvertSourceUnitType( currentUnit.UnitType );

            VectorImage alignV = scanDocument.CreateVectorImage( ScanMaster.Designer.Framework.ScanMasterDesignerMessage.AlignImageName, distanceUnit );
            alignV.VariablePolyDelayEnabled = items.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
            alignV.SkyWritingEnabled = items.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
            alignV.SetMarkSpeed( VectorDocumentUtil.GetPolygonHeadSpeed( items.TwoDScanProjectService.ApplicationService.ApplicationPreference, items.ScanProject ) );
            alignV.SetRepeatCount( items.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount );

            List<Point3D> pl = new List<Point3D>();
            IxtadorRectangle rectBExtents = this.RetrieveLaserMarkingBoundingBox( classificationType, items );
            pl.Add( new Point3D( rectBExtents.LowerLeftPoint.X, rectBExtents.LowerLeftPoint.Y, rectBExtents.LowerLeftPoint.Z ) );
            pl.Add( new Point3D( rectBExtents.UpperRightPoint.X, rectBExtents.LowerLeftPoint.Y, rectBExtents.LowerLeftPoint.Z ) );
            pl.Add( new Point3D( rectBExtents.UpperRightPoint.X, rectBExtents.UpperRightPoint.Y, rectBExtents.LowerLeftPoint.Z ) );
            pl.Add( new Point3D( rectBExtents.LowerLeftPoint.X, rectBExtents.UpperRightPoint.Y, rectBExtents.LowerLeftPoint.Z ) );
            pl.Add( new Point3D( rectBExtents.LowerLeftPoint.X, rectBExtents.LowerLeftPoint.Y, rectBExtents.LowerLeftPoint.Z ) );
            alignV.AddPolyline( pl );
        }
        public override void WriteArrowMarkScriptingForSelectedShapes( ScanDocument scanDocument, ITwoDScanProjectService classificationType, IScanProjectContext items, IxtadorShapeFlags flags )
        {
            WriteArrowMarkScriptingForSelectedShapes( scanDocument, classificationType, items );
        }
        #endregion
        /// <summary>
        /// Declares the process name as a local script variable of the engraving parameter type for
        /// intellisense.
        /// </summary>
        internal override IntellisenseDataBlock GetIntellisenseBlock()
        {
            ScanScriptVariable newVariable;
            IntellisenseDataBlock blockInfo = new IntellisenseDataBlock();
            newVariable = new ScanScriptVariable( this.Name, Scope.Local, 57, 34, false, Resources.Strings_IntellisenseDescription.StructOperations_ThreeDEngravingParameter, Resources.Strings_Intellisense.Signature_ThreeDEngravingParameterType );
            blockInfo.VariableSet.Add( newVariable );

            return blockInfo;
        }

        /// <summary>
        /// Snapshots the process before running the action, so the recorded command holds both the
        /// old and the new state. The project is dirtied even when no undo stack exists yet; only
        /// in that case is the change left unrecorded.
        /// </summary>
        public void DoCommand( Action action )
        {
            this._oldEngravingProcess = ( ( ScanMaster.Data.Image3D.MarkingProcess )this.EngravingProcess ).Clone() as ScanMaster.Data.Image3D.Engraving.EngravingProcess;

            action();

            this.ScanProjectServices.ProjectEditorDirty = true;

            if( this.UndoRedoStack != null )
            {
                ActionToken token = this.UndoRedoStack.IssueNewToken( this.UndoRedoTargetId, EMJ.EngravingProcess_PropertyChanged );
                ScanMaster.Scan3D.UndoRedoCommands.EngravingPropertyChangeCommand command = new ScanMaster.Scan3D.UndoRedoCommands.EngravingPropertyChangeCommand( this.UndoRedoTargetId,
                    this.EngravingProcess, this._oldEngravingProcess );
                token.AddCommand( command );
                this.UndoRedoStack.ReturnToken( token );
            }
        }

        /// <summary>
        /// Records the change between the last snapshot and the live process, then takes a new
        /// snapshot. It covers only edits made after that earlier snapshot.
        /// </summary>
        internal void BreakPoint()
        {
            if( this.UndoRedoStack != null )
            {
                ActionToken token = this.UndoRedoStack.IssueNewToken( this.UndoRedoTargetId, EMJ.EngravingProcess_PropertyChanged );
                ScanMaster.Scan3D.UndoRedoCommands.EngravingPropertyChangeCommand command = new ScanMaster.Scan3D.UndoRedoCommands.EngravingPropertyChangeCommand( this.UndoRedoTargetId,
                    this.EngravingProcess, this._oldEngravingProcess );
                token.AddCommand( command );
                this.UndoRedoStack.ReturnToken( token );
                this._oldEngravingProcess = ( ( ScanMaster.Data.Image3D.MarkingProcess )this.EngravingProcess ).Clone() as ScanMaster.Data.Image3D.Engraving.EngravingProcess;
            }
        }
        /// <summary>
        /// True only for the model this process is bound to.
        /// </summary>
        internal override bool MarksOnModel( ScanMaster.Data.Image3D.Model3D updatedModel3D )
        {
            bool ret = false;
            if( updatedModel3D.Id == this.EngravingProcess.IdModel3D )
            {
                ret = true;
            }

            return ret;
        }
        /// <summary>
        /// Accepts a number with or without a trailing percent sign, only while the engraving view
        /// is on, and clamps it to 2..1000. Example: "250%" fails the first parse and then parses
        /// as 250. An unparsed value, an empty string or an inactive view only refreshes the status
        /// bar.
        /// </summary>
        public override void ApplyZoom( string parameter )
        {
            double zoomValue = 100;
            bool goToPostKeyUp = false;
            if( this.IsEngravingViewAcive )
            {
                if( !string.IsNullOrEmpty( parameter ) )
                {
                    goToPostKeyUp = double.TryParse( parameter, out zoomValue );
                    if( !goToPostKeyUp )
                    {
                        if( ( parameter[ parameter.Length - 1 ] == '%' ) )
                        {
                            goToPostKeyUp = double.TryParse( parameter.Substring( 0, parameter.Length - 1 ), out zoomValue );
                        }
                    }
                }
            }
            if( goToPostKeyUp )
            {
                zoomValue = ( float )System.Math.Max( zoomValue, 2 );
                zoomValue = System.Math.Min( zoomValue, 1000 );
                this.ThreeDViewerControl.Zoom( zoomValue );
            }
            else
            {
                this.SetZoomStatusBarValue();
            }
        }
        internal override IntellisenseDataBlock GetInteractiveIntellisenseBlock()
        {
            ScanScriptVariable newVariable;
            IntellisenseDataBlock blockInfo = new IntellisenseDataBlock();
            newVariable = new ScanScriptVariable( this.Name, Scope.Local, 71, 27, false, Resources.Strings_IntellisenseDescription.StructOperations_ThreeDEngravingParameter + "<Interactive>", Resources.Strings_Intellisense.Signature_ThreeDEngravingParameterType );
            blockInfo.VariableSet.Add( newVariable );

            return blockInfo;
        }

        /// <summary>
        /// Only flags the change. The rebuild happens in OnActivated; until then MinimumZ and
        /// MaximumZ recompute the bounds on each read.
        /// </summary>
        internal override void OnProjectModelChanged( ScanMaster.Data.Image3D.Model3D updatedModel3D )
        {
            if( updatedModel3D.Id == this.EngravingProcess.IdModel3D )
            {
                this.IsModel3DModified = true;
            }
        }
        public override ItemNameMap GetScanningModeNames()
        {
            ItemNameMap retScanningMode = new ItemNameMap()
            {
                Names =
                {
                    { MarkingModeKey.ProjectScanningMode, MJJ.ScanningMode_ScanProject },
                    { MarkingModeKey.EngravingScanningMode, MJJ.ScanningMode_ScanEngraving },
                    { MarkingModeKey.LayerScanningMode, MJJ.ScanningMode_ScanLayers }
                }
            };
            return retScanningMode;
        }

        /// <summary>
        /// Laser settings for the project's laser type, looked up on each read.
        /// </summary>
        public LaserSettings LaserSettings { get { return this.ScanProjectServices.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType( ScanProjectServices.ScanProject.ProjectSettings.LaserType ); } }
        public bool ShowModulationAsFrequency { get { return this.ScanProjectServices.ScanProject.ProjectSettings.ShowModulationAsFrequency; } }
        public bool ShowRepeatCount { get { return true; } }
        public float MarkingFieldBaseWidth
        {
            get
            {
                // 160 divided by the project's XFactor, taken as millimetres and converted to the
                // current unit. Example: XFactor 2 gives 80 mm before conversion.
                float retValue = 160f / ScanProjectServices.ScanProject.ProjectSettings.XFactor;
                return Unit.ConvertToUnits( Unit.Millimeters, this.Units, retValue );
            }
        }
        public void OnLaserPropertyValueChanged()
        {
        }

        public void OnLaserPropertyValueChanging()
        {
        }

        /// <summary>
        /// Order matters. The offset conversion reads this.Units, so it runs before Units changes,
        /// and the laser properties are scaled from eskiUnit. The _isUnitChanging guard keeps the
        /// conversion from flagging a regeneration. After the tree, viewer and bounds are updated,
        /// the snapshot is retaken and the undo stack cleared. As a result the unit change cannot
        /// be undone, and the entries recorded during it are dropped.
        /// </summary>
        public override void OnUnitChanged( Unit newUnit )
        {
            Unit eskiUnit;
            try
            {
                this._isUnitChanging = true;
                eskiUnit = this.Units;
                this.InvertHatchOffset = UnitHelper3D.Convert( this.Units, newUnit, ( float )this.InvertHatchOffset );
                ScanMasterDesigner.Framework.LaserPropertyUtil.ScaleLaserProperties( EngravingProcess.LaserProperties, eskiUnit, newUnit );
                this.Units = newUnit;

                // Converts the values held in the tree's sections and layers from the old unit to
                // the new one.
                this.EngravingLayerTree.ChangeUnit( eskiUnit, newUnit );

                if( this.IsEngravingViewAcive )
                {
                    this.EngravingLayerTree.RepopulateEngravingLayerTree();
                }

                // The viewer is redrawn here only when this is the active editor; otherwise
                // OnActivated redraws it later.
                if( ScanProjectServices.ProjectEditorVM.ActiveEditor.Equals( this ) )
                {
                    this._threeDViewer.RedrawGrid();
                    this.ShowAllLayerAndSetToActive( false );
                }

                this.CalculateBoundingBox3D();

                this._isUnitChanging = false;
                this._oldEngravingProcess = this.EngravingProcess.Clone() as ScanMaster.Data.Image3D.Engraving.EngravingProcess;
                this.UndoRedoStack.ClearUndoRedoStack();
                this.UpdateUndoRedoHistory();
            }
            catch( Exception ex )
            {
                throw;
            }
        }

        /// <summary>
        /// Checked against the user rule for modifying engraving content on each read.
        /// </summary>
        public bool IsEditingAllowed { get { return UserManager.IsFeatureAllowed( RuleMatrix.ProjectContentRule.Engraving.Modify ); } }
    }
}
