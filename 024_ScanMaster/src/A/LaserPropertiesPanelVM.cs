/*
 * A view model for a laser properties panel that shows and edits the laser settings of one of
 * three scopes: the selected shapes, one selected layer, or the document-wide image properties
 * when nothing is selected. Property rows are built in groups (general, delay, velocity
 * compensation, accuracy and the wobble kinds), and each row carries a setter delegate with the
 * signature that ApplyPropertyValue takes. ApplyPropertyValue wraps the change for the current
 * scope in an undo token and reports before and after states to the binder service. RefreshValues
 * rebuilds the shown values by resetting every row and then folding in each selected item's
 * properties, so items that disagree show as mixed. The same class also copies and pastes settings
 * through the clipboard, applies material library profiles and laser variables, and opens the
 * wobble pattern dialog; almost every path reads the shared selection fields and the isRefreshing
 * flag.
 */
using ScanMaster.Designer.Framework;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.View.Wobble;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary;
using ScanMaster.PropertyViewer.ViewModel.Wobble;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using Unit = Ixtador.Framework.Unit;
using UnitType = Ixtador.Framework.UnitType;

namespace A
{
    /// <summary>
    /// Implements both view-service interfaces by passing itself into every row, folder and profile
    /// view model it creates. Those children reach back through this instance for the laser
    /// settings, the units and the edit rights.
    /// </summary>
    internal class LaserPropertiesPanelVM : PropertyStoreViewModelBase, ILaserPropertyViewService, IMaterialLibraryViewService
    {
        /// <summary>
        /// Needs a binder whose ShapeDocument is already available, because CreateLaserProperties
        /// reads its units for unit-dependent labels. The collections and shared states are created
        /// before the three load and build calls that fill them. No values are loaded here: rows
        /// stay empty until SelectShapes, SelectLayer or DeselectAll triggers RefreshValues.
        /// </summary>
        public LaserPropertiesPanelVM(ILaserPropertyBinder A)
        {
            // The library root is the profile folder plus a fixed subfolder name.
            // MaterialLibraryFolderVM and LoadMaterialLibraryFolders rebuild the same path
            // themselves rather than reading this field.
            this.materialLibraryPath = System.IO.Path.Combine(ApplicationFolders.ProfileFolder, QOK.A(83582));
            this.LaserPropertyBinderService = A;
            this.GeneralLaserProperties = new ObservableCollection<LaserRowVM>();
            this.DelayLaserProperties = new ObservableCollection<LaserRowVM>();
            this.VelocityCompensationLaserProperties = new ObservableCollection<LaserRowVM>();
            this.AccuracyLaserProperties = new ObservableCollection<LaserRowVM>();
            this.LissajousWobbleLaserProperties = new ObservableCollection<LaserRowVM>();
            this.CircularWobbleLaserProperties = new ObservableCollection<LaserRowVM>();
            this.TableWobbleLaserProperties = new ObservableCollection<LaserRowVM>();
            this.WobbleSelectionLaserProperties = new ObservableCollection<LaserRowVM>();
            this.useParentSettingsState = new SharedFlagState();
            this.useVariableState = new SharedFlagState();
            this.laserVariableState = new SharedTextState();
            this.Items = new ObservableCollection<MaterialLibraryMenuItemVM>();
            this.FolderItems = new ObservableCollection<MaterialLibraryFolderVM>();
            // Set once at construction from a constant; no other code in this class writes it.
            this.CanShowLaserProperties = ROK.A(4072) != 0;
            this.LoadMaterialLibraryItems();
            this.LoadMaterialLibraryFolders();
            this.CreateLaserProperties();
        }

        /// <summary>
        /// All document access goes through this binder: the shape document, image properties,
        /// laser variables, undo tokens and change notifications. The private setter means the
        /// constructor sets it and nothing replaces it later.
        /// </summary>
        public ILaserPropertyBinder LaserPropertyBinderService { get; private set; }

        public IApplicationService ApplicationServices { get; set; }

        /// <summary>
        /// A non-null value means shape scope. It is stored exactly as passed and enumerated again
        /// by every refresh and apply pass. SelectShapes never stores an empty sequence, because it
        /// routes an empty selection to DeselectAll instead.
        /// </summary>
        private IEnumerable<IxtadorShape> SelectedShapes { get; set; }

        /// <summary>
        /// Consulted only when SelectedShapes is null. SelectShapes and SelectLayer each clear the
        /// other field, so at most one of the two is set through those entry points.
        /// </summary>
        private IxtadorLayer SelectedLayer { get; set; }

        public IEnumerable<LaserVariable> ActiveVariables
        {
            get
            {
                // Read live from the binder on every access, so raising PropertyChanged for
                // ActiveVariables is enough to show a changed list.
                return this.LaserPropertyBinderService.LaserVariables;
            }
        }

        public MaterialLibraryFolderVM MaterialLibraryFolderVM
        {
            get
            {
                // Each read builds a fresh folder view model rooted at the library folder, so
                // raising PropertyChanged on this property hands bindings a new instance.
                // RefreshValues and SaveLaserProperties rely on that to show library changes.
                string folderPath = System.IO.Path.Combine(ApplicationFolders.ProfileFolder, QOK.A(83582));
                // Selecting an item in this menu goes through OnFolderItemSelected to
                // ApplyMaterialLibraryItem.
                DelegateCommand<MaterialLibraryMenuItemVM> selectionCommand = new DelegateCommand<MaterialLibraryMenuItemVM>(this.OnFolderItemSelected);
                MaterialLibraryFolderVM materialLibraryFolderVM = new MaterialLibraryFolderVM(folderPath, this);
                materialLibraryFolderVM.SelectionCommand = selectionCommand;
                return materialLibraryFolderVM;
            }
        }

        /// <summary>
        /// Null means the selected items disagree, as set by the aggregate in LoadPropertyValues.
        /// A choice is applied to the selection as one undo step; writes during refresh and of the
        /// present value are skipped.
        /// </summary>
        public bool? UseParentSettings
        {
            get
            {
                // Returns the value folded by LoadPropertyValues across all items in the current
                // scope.
                return this.useParentSettingsState.Value;
            }
            set
            {
                // A null write is ignored because there is no single setting to apply. The
                // inequality is a lifted nullable comparison, so with a mixed selection (null)
                // choosing true counts as a change and makes every selected shape inherit.
                // Choosing the value already shown does nothing.
                if (value.HasValue && !this.isRefreshing && value != this.UseParentSettings)
                {
                    this.SetUseParentSettings(value.Value);
                }
            }
        }

        public bool? IsVelocityCompensationHeaderLableVisible
        {
            get
            {
                bool? result;
                // Tri-state across the group's rows: true when every row is visible, false when
                // none are, and null when some are. For example, three rows with one hidden give
                // null. An empty group yields true, because All over an empty sequence is true.
                if (!this.VelocityCompensationLaserProperties.All(property => property.IsVisible))
                {
                    if (this.VelocityCompensationLaserProperties.All(property => !property.IsVisible))
                    {
                        result = new bool?(false);
                    }
                    else
                    {
                        result = default(bool?);
                    }
                }
                else
                {
                    result = new bool?(true);
                }
                return result;
            }
        }

        public bool? IsAccuracyHeaderLableVisible
        {
            get
            {
                bool? result;
                // Same tri-state rule as the velocity compensation header, applied to the accuracy
                // rows.
                if (!this.AccuracyLaserProperties.All(property => property.IsVisible))
                {
                    if (this.AccuracyLaserProperties.All(property => !property.IsVisible))
                    {
                        result = new bool?(false);
                    }
                    else
                    {
                        result = default(bool?);
                    }
                }
                else
                {
                    result = new bool?(true);
                }
                return result;
            }
        }

        public bool? UseVariable
        {
            get
            {
                // Folded in LoadPropertyValues from whether each item's variable name is
                // non-empty, so the value is null when some selected items use a variable and
                // others do not.
                return this.useVariableState.Value;
            }
        }

        public bool CanAssignUseParentSettings
        {
            get
            {
                // True for shape or layer scope and false at document scope, where there is no
                // shape or layer whose inheritance could be switched.
                bool result;
                if (this.SelectedShapes == null)
                {
                    result = (this.SelectedLayer != null);
                }
                else
                {
                    result = true;
                }
                return result;
            }
        }

        public bool CanAssignUseVariable
        {
            get
            {
                bool? useParentSettings = this.UseParentSettings;
                bool result;
                // When the inheritance state is known, a variable can be assigned only to items
                // that do not inherit. When it is mixed (null), the answer falls back to a
                // constant.
                if (useParentSettings != null)
                {
                    useParentSettings = this.UseParentSettings;
                    result = !useParentSettings.Value;
                }
                else
                {
                    result = ROK.A(3304) != 0;
                }
                return result;
            }
        }

        public bool CanAssignVariable
        {
            get
            {
                bool? useParentSettings = this.UseParentSettings;
                bool result;
                bool? useVariable;
                // Returns UseVariable only when inheritance is definitely off and UseVariable is
                // known. For example, UseParentSettings false with UseVariable true gives true.
                // Any null on the way, or inheritance on, falls through to the constant below.
                if (useParentSettings != null)
                {
                    useParentSettings = this.UseParentSettings;
                    if (!useParentSettings.Value)
                    {
                        useVariable = this.UseVariable;
                        if (useVariable != null)
                        {
                            useVariable = this.UseVariable;
                            result = useVariable.Value;
                            return result;
                        }
                    }
                }
                result = ROK.A(3308) != 0;
                return result;
            }
        }

        /// <summary>
        /// Writes go through ApplyPropertyValue, so choosing a variable is undoable like any other setting, and are
        /// skipped during refresh and when the name is unchanged.
        /// </summary>
        public string LaserVariable
        {
            get
            {
                // The folded variable name of the current scope, kept in laserVariableState.
                return this.laserVariableState.Value;
            }
            set
            {
                Action<IxtadorShape, LaserProperties, string> action;
                // Refresh-time writes are dropped, as the summary says. The comparison goes
                // through the IsEqual extension with a flag argument. After the apply, the binder
                // is told the laser setting changed; ApplyPropertyValue has already refreshed the
                // values by then.
                if (!this.isRefreshing)
                {
                    if (!this.LaserVariable.IsEqual(value, ROK.A(3312) != 0))
                    {
                        // SetLaserVariable looks the name up among the binder's variables by exact
                        // equality and passes null to LaserProperties.SetLaserVariable when no
                        // variable has that name.
                        action = this.SetLaserVariable;
                        this.ApplyPropertyValue(action, value);
                        this.LaserPropertyBinderService.LaserSettingChanged();
                    }
                }
            }
        }

        public LaserVariable SelectedLaserVariable
        {
            get
            {
                LaserVariable result = null;
                if (this.ActiveVariables != null)
                {
                    if (!string.IsNullOrEmpty(this.LaserVariable))
                    {
                        // Returns the first active variable whose name equals LaserVariable under
                        // ordinal string equality. The result is null when the binder has no list,
                        // when the current name is null or empty, or when nothing matches.
                        result = this.ActiveVariables.Where(this.MatchesLaserVariable).FirstOrDefault();
                    }
                }
                return result;
            }
            set
            {
            }
        }

        public DelegateCommand ShowVariableEditorCommand
        {
            get
            {
                // Like the other command properties, this builds a new command object on every
                // read.
                return new DelegateCommand(this.ShowVariableEditor);
            }
        }

        public ObservableCollection<LaserRowVM> GeneralLaserProperties { get; set; }

        public ObservableCollection<LaserRowVM> DelayLaserProperties { get; set; }

        public ObservableCollection<LaserRowVM> VelocityCompensationLaserProperties { get; set; }

        public ObservableCollection<LaserRowVM> AccuracyLaserProperties { get; set; }

        public ObservableCollection<LaserRowVM> LissajousWobbleLaserProperties { get; set; }

        public ObservableCollection<LaserRowVM> CircularWobbleLaserProperties { get; set; }

        public ObservableCollection<LaserRowVM> TableWobbleLaserProperties { get; set; }

        public ObservableCollection<LaserRowVM> WobbleSelectionLaserProperties { get; set; }

        public DelegateCommand CopyLaserPropertiesCommand
        {
            get
            {
                return new DelegateCommand(this.ExecuteCopyLaserProperties);
            }
        }

        public DelegateCommand PasteLaserPropertiesCommand
        {
            get
            {
                // The can-execute check queries the clipboard each time the command is asked, so
                // paste is enabled only while a LaserProfile of the registered format is on the
                // clipboard.
                Action execute = new Action(this.ExecutePasteLaserProperties);
                Func<bool> canExecute = () => LaserPropertiesPanelVM.CanPasteLaserProperties();
                return new DelegateCommand(execute, canExecute);
            }
        }

        public DelegateCommand SaveLaserPropertiesCommand
        {
            get
            {
                return new DelegateCommand(this.ExecuteSaveLaserProperties);
            }
        }

        public DelegateCommand AssignFromMaterialLibraryCommand
        {
            get
            {
                return new DelegateCommand(this.ExecuteAssignFromMaterialLibrary);
            }
        }

        public ObservableCollection<MaterialLibraryFolderVM> FolderItems
        {
            get
            {
                // Backed by the base class's property store, keyed by the property expression, and
                // not by a field.
                return base.GetFromStore<ObservableCollection<MaterialLibraryFolderVM>>(() => this.FolderItems);
            }
            set
            {
                base.SetToStore<ObservableCollection<MaterialLibraryFolderVM>>(() => this.FolderItems, value);
            }
        }

        public bool CanEdit
        {
            get
            {
                bool result;
                // Both feature rights must be allowed. The second right is checked only when the
                // first passes.
                if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tiling.Modify))
                {
                    result = UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.LaserSettings);
                }
                else
                {
                    result = false;
                }
                return result;
            }
        }

        public ObservableCollection<MaterialLibraryMenuItemVM> Items
        {
            get
            {
                return base.GetFromStore<ObservableCollection<MaterialLibraryMenuItemVM>>(() => this.Items);
            }
            set
            {
                base.SetToStore<ObservableCollection<MaterialLibraryMenuItemVM>>(() => this.Items, value);
            }
        }

        public bool CanShowLaserProperties
        {
            get
            {
                return base.GetFromStore<bool>(() => this.CanShowLaserProperties);
            }
            set
            {
                base.SetToStore<bool>(() => this.CanShowLaserProperties, value);
            }
        }

        /// <summary>
        /// The Add helpers each wrap a label, a selector that picks the row's UI config from a
        /// LaserPropertiesVM, and a setter into a typed row bound to this panel, and append it to
        /// one group. The order of the calls in CreateLaserProperties is therefore the row order.
        /// </summary>
        private void AddGeneralFloatProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<float>> config, Action<IxtadorShape, LaserProperties, float> setter)
        {
            GeneralLaserProperties.Add(new FloatLaserRowVM(this, name, config, setter));
        }

        private void AddLissajousWobbleProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<float>> config, Action<IxtadorShape, LaserProperties, float> setter)
        {
            LissajousWobbleLaserProperties.Add(new FloatLaserRowVM(this, name, config, setter));
        }

        private void AddCircularWobbleProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<float>> config, Action<IxtadorShape, LaserProperties, float> setter)
        {
            CircularWobbleLaserProperties.Add(new FloatLaserRowVM(this, name, config, setter));
        }

        private void AddTableWobbleProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<float>> config, Action<IxtadorShape, LaserProperties, float> setter)
        {
            TableWobbleLaserProperties.Add(new FloatLaserRowVM(this, name, config, setter));
        }

        private void AddGeneralIntProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<int>> config, Action<IxtadorShape, LaserProperties, int> setter)
        {
            GeneralLaserProperties.Add(new IntLaserRowVM(this, name, config, setter));
        }

        private void AddPulseWaveformProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<int>> config, Action<IxtadorShape, LaserProperties, int> setter)
        {
            GeneralLaserProperties.Add(new PulseWaveformLaserRowVM(this, name, config, setter));
        }

        private void AddGeneralBoolProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<bool>> config, Action<IxtadorShape, LaserProperties, bool> setter)
        {
            GeneralLaserProperties.Add(new BoolLaserRowVM(this, name, config, setter));
        }

        /// <summary>
        /// The row's label is chosen per aggregate by nameSwitcher. CreateLaserProperties uses this
        /// to give image shapes pixel-based labels for frequency and period.
        /// </summary>
        private void AddGeneralSwitchableProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<float>> config, Action<IxtadorShape, LaserProperties, float> setter, ConditionalValue<string> nameSwitcher)
        {
            GeneralLaserProperties.Add(new SwitchedNameFloatLaserRowVM(this, name, config, setter, nameSwitcher));
        }

        private void AddDelayIntProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<int>> config, Action<IxtadorShape, LaserProperties, int> setter)
        {
            DelayLaserProperties.Add(new IntLaserRowVM(this, name, config, setter));
        }

        private void AddDelayFloatProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<float>> config, Action<IxtadorShape, LaserProperties, float> setter, DelegateCommand helpCommand)
        {
            DelayLaserProperties.Add(new FloatLaserRowVM(this, name, config, setter));
        }

        /// <summary>
        /// This overload also attaches a help command to the row.
        /// </summary>
        private void AddDelayIntProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<int>> config, Action<IxtadorShape, LaserProperties, int> setter, DelegateCommand helpCommand)
        {
            DelayLaserProperties.Add(new IntLaserRowVM(this, name, config, setter)
            {
                HelpCommand = helpCommand
            });
        }

        /// <summary>
        /// The wobble type row also carries the command that opens the editor for the existing
        /// pattern.
        /// </summary>
        private void AddWobbleTypeProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<WobblePatternType>> config, Action<IxtadorShape, LaserProperties, WobblePatternType> setter, DelegateCommand editCommand)
        {
            WobbleSelectionLaserProperties.Add(new WobblePatternTypeLaserRowVM(this, name, config, setter)
            {
                EditWobblePatternCommand = editCommand
            });
        }

        private void AddWobbleSelectionBoolProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<bool>> config, Action<IxtadorShape, LaserProperties, bool> setter)
        {
            WobbleSelectionLaserProperties.Add(new BoolLaserRowVM(this, name, config, setter));
        }

        /// <summary>
        /// The enable-wobble row also carries the command that opens the full pattern dialog.
        /// </summary>
        private void AddEnableWobbleProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<bool>> config, Action<IxtadorShape, LaserProperties, bool> setter, DelegateCommand showPatternsCommand)
        {
            WobbleSelectionLaserProperties.Add(new EnableWobbleLaserRowVM(this, name, config, setter)
            {
                ShowWobblePatternsCommand = showPatternsCommand
            });
        }

        private void AddCircularWobbleSubTypeProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<CircularWobbleSubType>> config, Action<IxtadorShape, LaserProperties, CircularWobbleSubType> setter)
        {
            CircularWobbleLaserProperties.Add(new CircularWobbleSubTypeLaserRowVM(this, name, config, setter));
        }

        private void AddVelocityCompensationModeProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<VelocityCompensationMode>> config, Action<IxtadorShape, LaserProperties, VelocityCompensationMode> setter, DelegateCommand helpCommand)
        {
            VelocityCompensationLaserProperties.Add(new VelocityCompensationLaserRowVM(this, name, config, setter)
            {
                HelpCommand = helpCommand
            });
        }

        private void AddVelocityCompensationProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<float>> config, Action<IxtadorShape, LaserProperties, float> setter)
        {
            VelocityCompensationLaserProperties.Add(new FloatLaserRowVM(this, name, config, setter));
        }

        private void AddAccuracyProperty(string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<float>> config, Action<IxtadorShape, LaserProperties, float> setter)
        {
            AccuracyLaserProperties.Add(new FloatLaserRowVM(this, name, config, setter));
        }

        /// <summary>
        /// Raises a row change on every row in every group so the view reads labels and values
        /// again. The order of the groups does not matter here.
        /// </summary>
        private void RefreshAllProperties()
        {
            foreach (LaserRowVM property in this.GeneralLaserProperties)
            {
                property.RaiseRowChanged();
            }
            foreach (LaserRowVM property in this.LissajousWobbleLaserProperties)
            {
                property.RaiseRowChanged();
            }
            foreach (LaserRowVM property in this.TableWobbleLaserProperties)
            {
                property.RaiseRowChanged();
            }
            foreach (LaserRowVM property in this.CircularWobbleLaserProperties)
            {
                property.RaiseRowChanged();
            }
            foreach (LaserRowVM property in this.WobbleSelectionLaserProperties)
            {
                property.RaiseRowChanged();
            }
            foreach (LaserRowVM property in this.DelayLaserProperties)
            {
                property.RaiseRowChanged();
            }
            foreach (LaserRowVM property in this.VelocityCompensationLaserProperties)
            {
                property.RaiseRowChanged();
            }
            foreach (LaserRowVM property in this.AccuracyLaserProperties)
            {
                property.RaiseRowChanged();
            }
        }

        private static void ShowPipelineDelayHelp()
        {
            // Looks for the manual file in the install folder and opens it through WinForms help
            // at the pipeline-delay page. If the file is not there, nothing happens and no message
            // is shown.
            string str = System.IO.Path.Combine(ApplicationFolders.InstalledPath, ScanMasterDesignerMessage.ScanMasterDesignerManualFileName);
            if (File.Exists(str))
            {
                System.Windows.Forms.Help.ShowHelp(null, str, (System.Windows.Forms.HelpNavigator)ROK.A(3320), ScanMasterDesignerMessage.ScanMasterLaserPipelineDelayHelpPage);
            }
        }

        /// <summary>
        /// Opens the pattern dialog and applies the result to the selection, or to the layer when
        /// no shape is selected. Shapes with no wobble pattern are left unchanged; each target gets
        /// its own clone. The undo machinery used by ApplyPropertyValue is not used here.
        /// </summary>
        private void ShowWobblePatterns()
        {
            // At document scope, with neither shapes nor a layer selected, the dialog is not
            // opened at all.
            if (this.SelectedShapes != null || this.SelectedLayer != null)
            {
                WobbleEditor wobbleEditor = new WobbleEditor();
                WobbleEditorVM viewModel = new WobbleEditorVM();
                Unit unit = this.LaserPropertyBinderService.ShapeDocument.Units;
                UnitType distanceUnit = unit.UnitType;
                viewModel.DistanceUnit = distanceUnit;
                wobbleEditor.SetDataContext(viewModel);
                // Saved wobble recipes are read from a file under the profile folder in the
                // document's distance unit and offered in the dialog as starting points.
                Dictionary<string, object> dictionary = WobbleUtil.LoadWobbleRecepies(System.IO.Path.Combine(ApplicationFolders.ProfileFolder, QOK.A(83607)), distanceUnit);
                viewModel.AddExistingWobbleRecepeList(dictionary);
                bool? flag = WindowHelper.ShowDialog(wobbleEditor);
                if (flag.Value)
                {
                    WobblePattern wobblePattern = null;
                    // A new pattern is built from the dialog fields for the chosen type. A type or
                    // circular subtype that none of these branches handle leaves wobblePattern
                    // null, and then nothing is applied.
                    if (viewModel.SelectedWobblePatternType == WobblePatternType.Lissajous)
                    {
                        wobblePattern = new LissajousWobblePattern(viewModel.LissajousXWidth, viewModel.LissajousYWidth, viewModel.LissajousXFrequency, viewModel.LissajousYFrequency, viewModel.LissajousPhase);
                    }
                    else if (viewModel.SelectedWobblePatternType == WobblePatternType.Custom)
                    {
                        wobblePattern = new CustomWobblePattern(viewModel.TableXValues, viewModel.TableYValues, viewModel.TableXFrequency, viewModel.TableYFrequency)
                        {
                            CPointXVals = viewModel.CPointXVals,
                            CPointYVals = viewModel.CPointYVals,
                            EnableControlPoints = viewModel.EnableControlPoints
                        };
                    }
                    else if (viewModel.SelectedWobblePatternType == WobblePatternType.Circular)
                    {
                        CircularWobblePattern circularWobblePattern = null;
                        if (viewModel.CircularWobbleSubType == CircularWobbleSubType.ConstantFluence)
                        {
                            circularWobblePattern = new ConstantFluenceCircularWobblePattern(viewModel.CircularThickness, viewModel.CircularOverlapPct);
                        }
                        else if (viewModel.CircularWobbleSubType == CircularWobbleSubType.ConstantOverlap)
                        {
                            circularWobblePattern = new ConstantOverlapCircularWobblePattern(viewModel.CircularThickness, viewModel.CircularOverlapPct);
                        }
                        else if (viewModel.CircularWobbleSubType == CircularWobbleSubType.ConstantPeriod)
                        {
                            circularWobblePattern = new ConstantPeriodCircularWobblePattern(viewModel.CircularThickness, viewModel.CircularPeriod);
                        }
                        wobblePattern = circularWobblePattern;
                    }
                    if (wobblePattern != null)
                    {
                        if (this.SelectedShapes != null)
                        {
                            foreach (IxtadorShape shape in this.SelectedShapes)
                            {
                                LaserProperties shapeLaserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape);
                                // Only shapes that have their own properties and already hold a
                                // pattern are changed; shapes that inherit are skipped. The
                                // pattern type is written together with the pattern so that the
                                // type row agrees with it.
                                if (shapeLaserProperties != null && shapeLaserProperties.WobblePattern != null)
                                {
                                    shapeLaserProperties.WobblePattern = (WobblePattern)wobblePattern.Clone();
                                    shapeLaserProperties.WobblePatternType = wobblePattern.WobblePatternType;
                                }
                            }
                            this.RefreshValues();
                        }
                        else if (this.SelectedLayer != null)
                        {
                            // The layer path changes the layer's own properties only. If the layer
                            // has none, it is left as it is but the panel still refreshes.
                            LaserProperties layerLaserProperties = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(this.SelectedLayer);
                            if (layerLaserProperties != null)
                            {
                                layerLaserProperties.WobblePattern = (WobblePattern)wobblePattern.Clone();
                                layerLaserProperties.WobblePatternType = wobblePattern.WobblePatternType;
                            }
                            this.RefreshValues();
                        }
                    }
                }
            }
        }

        private void EditWobblePattern()
        {
            if (this.SelectedShapes != null)
            {
                // The first selected shape with its own pattern supplies the template for the
                // editor. Only shapes that already have a pattern receive the result.
                WobblePattern wobblepattern = null;
                foreach (IxtadorShape ixtadorShape in this.SelectedShapes)
                {
                    LaserProperties shapeLaserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(ixtadorShape);
                    if (shapeLaserProperties != null)
                    {
                        if (shapeLaserProperties.WobblePattern != null)
                        {
                            wobblepattern = shapeLaserProperties.WobblePattern;
                            break;
                        }
                    }
                }
                if (wobblepattern != null)
                {
                    // The editor works on a clone, so cancelling leaves the shape untouched. Every
                    // target then gets its own clone of the result, so no two shapes share one
                    // pattern object.
                    WobblePattern wobblepattern2 = this.ShowWobbleEditor((WobblePattern)wobblepattern.Clone());
                    if (wobblepattern2 != null)
                    {
                        foreach (IxtadorShape ixtadorShape in this.SelectedShapes)
                        {
                            LaserProperties shapeLaserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(ixtadorShape);
                            if (shapeLaserProperties != null)
                            {
                                if (shapeLaserProperties.WobblePattern != null)
                                {
                                    shapeLaserProperties.WobblePattern = (WobblePattern)wobblepattern2.Clone();
                                }
                            }
                        }
                        this.RefreshValues();
                        // A circular result may have a different subtype, so the overlap/period
                        // label is switched to match it.
                        this.UpdateWobbleLabels(wobblepattern2);
                    }
                }
            }
            else if (this.SelectedLayer != null)
            {
                LaserProperties layerLaserProperties = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(this.SelectedLayer);
                if (layerLaserProperties != null)
                {
                    WobblePattern wobblePattern = layerLaserProperties.WobblePattern;
                    if (wobblePattern != null)
                    {
                        // Same clone-edit-clone sequence for the layer's own pattern. Nothing
                        // happens when the layer inherits or has no pattern.
                        WobblePattern wobblepattern3 = this.ShowWobbleEditor((WobblePattern)wobblePattern.Clone());
                        if (wobblepattern3 != null)
                        {
                            layerLaserProperties.WobblePattern = (WobblePattern)wobblepattern3.Clone();
                            this.RefreshValues();
                            this.UpdateWobbleLabels(wobblepattern3);
                        }
                    }
                }
            }
        }

        private void UpdateWobbleLabels(WobblePattern wobblePattern)
        {
            // Only circular patterns have subtype-dependent labels; the cast is covered by the
            // type check above it.
            if (wobblePattern.WobblePatternType == WobblePatternType.Circular)
            {
                foreach (LaserRowVM property in this.CircularWobbleLaserProperties)
                {
                    this.UpdateCircularWobbleLabels(((CircularWobblePattern)wobblePattern).CircularWobbleSubType);
                }
            }
        }

        private WobblePattern ShowWobbleEditor(WobblePattern wobblePattern)
        {
            // Returns a new pattern of the same type as the input, built from the dialog fields,
            // or null when the input is null or the dialog is not confirmed. Only a circular
            // pattern can change subtype, and an unmatched circular subtype also yields null. For
            // any other type, the input object is returned unchanged.
            if (wobblePattern != null)
            {
                WobbleEditor wobbleEditor = new WobbleEditor();
                WobbleEditorVM viewModel = new WobbleEditorVM();
                Unit unit = this.LaserPropertyBinderService.ShapeDocument.Units;
                UnitType distanceUnit = unit.UnitType;
                viewModel.DistanceUnit = distanceUnit;
                wobbleEditor.SetDataContext(viewModel);
                // Prefills the dialog from the pattern so the user edits the current values rather
                // than defaults.
                viewModel.SetupUIForCurrentlyDisplyWobblePattern(wobblePattern.WobblePatternType, wobblePattern);
                bool? flag = WindowHelper.ShowDialog(wobbleEditor);
                if (flag.Value)
                {
                    if (wobblePattern.WobblePatternType == WobblePatternType.Lissajous)
                    {
                        wobblePattern = new LissajousWobblePattern(viewModel.LissajousXWidth, viewModel.LissajousYWidth, viewModel.LissajousXFrequency, viewModel.LissajousYFrequency, viewModel.LissajousPhase);
                    }
                    else if (wobblePattern.WobblePatternType == WobblePatternType.Custom)
                    {
                        wobblePattern = new CustomWobblePattern(viewModel.TableXValues, viewModel.TableYValues, viewModel.TableXFrequency, viewModel.TableYFrequency)
                        {
                            CPointXVals = viewModel.CPointXVals,
                            CPointYVals = viewModel.CPointYVals
                        };
                    }
                    else if (wobblePattern.WobblePatternType == WobblePatternType.Circular)
                    {
                        CircularWobblePattern circularWobblePattern = null;
                        if (viewModel.CircularWobbleSubType == CircularWobbleSubType.ConstantFluence)
                        {
                            circularWobblePattern = new ConstantFluenceCircularWobblePattern(viewModel.CircularThickness, viewModel.CircularOverlapPct);
                        }
                        else if (viewModel.CircularWobbleSubType == CircularWobbleSubType.ConstantOverlap)
                        {
                            circularWobblePattern = new ConstantOverlapCircularWobblePattern(viewModel.CircularThickness, viewModel.CircularOverlapPct);
                        }
                        else if (viewModel.CircularWobbleSubType == CircularWobbleSubType.ConstantPeriod)
                        {
                            circularWobblePattern = new ConstantPeriodCircularWobblePattern(viewModel.CircularThickness, viewModel.CircularPeriod);
                        }
                        wobblePattern = circularWobblePattern;
                    }
                }
                else
                {
                    wobblePattern = null;
                }
            }
            return wobblePattern;
        }

        private void SetPulseWaveform(IxtadorShape shape, LaserProperties properties, int value)
        {
            // The frequency is derived from the new waveform through the laser settings before
            // either field is written, so the waveform and the frequency always change together.
            float updatedModulationFrequency = LaserPropertyUtil.GetModulationFrequencyFromPulseWaveform(value, this.LaserPropertyBinderService.LaserSettings);
            properties.PulseWaveform = value;
            properties.ModulationFrequency = updatedModulationFrequency;
        }

        private void SetCWMode(IxtadorShape shape, LaserProperties properties, bool value)
        {
            // CW mode is not stored as a flag. It is expressed by switching to the default
            // waveform for the on or off state and recomputing the frequency from that waveform.
            int? defaultPulseWaveform = LaserPropertyUtil.GetDefaultPulseWaveform(value, this.LaserPropertyBinderService.LaserSettings);
            float updatedModulationFrequency = LaserPropertyUtil.GetModulationFrequencyFromPulseWaveform(defaultPulseWaveform.Value, this.LaserPropertyBinderService.LaserSettings);
            properties.PulseWaveform = defaultPulseWaveform.Value;
            properties.ModulationFrequency = updatedModulationFrequency;
        }

        private void SetPower(IxtadorShape shape, LaserProperties properties, float value)
        {
            // When the configuration ties power to the duty cycle, duty cycle one follows the
            // power; SetDutyCycle1 keeps the same link in the other direction.
            if (this.LaserPropertyBinderService.LaserSettings.Config.PowerDependsOnDutyCycle)
            {
                properties.DutyCycleOne = value;
            }
            properties.Power = value;
        }

        private void SetEnableWobble(IxtadorShape shape, LaserProperties properties, bool value)
        {
            // The only setter here that checks for null properties before writing.
            if (properties != null)
            {
                properties.EnableWobble = value;
            }
        }

        private void SetLissajousXWidth(IxtadorShape shape, LaserProperties properties, float value)
        {
            // If there is no Lissajous pattern, a new one replaces whatever pattern was there,
            // circular or custom, with the edited value in its slot and constants in the other
            // four. The constructor order is X width, Y width, X frequency, Y frequency and phase.
            // Otherwise only the one field of the existing pattern is changed.
            if (properties.WobblePattern == null || properties.WobblePattern.WobblePatternType != WobblePatternType.Lissajous)
            {
                properties.WobblePattern = new LissajousWobblePattern(value, ROK.esw(3408), ROK.esw(3412), ROK.esw(3416), ROK.esw(3420));
            }
            else
            {
                ((LissajousWobblePattern)properties.WobblePattern).XWidth = value;
            }
        }

        private void SetLissajousYWidth(IxtadorShape shape, LaserProperties properties, float value)
        {
            // Same replace-or-mutate scheme; the edited Y width goes into the second constructor
            // slot.
            if (properties.WobblePattern == null || properties.WobblePattern.WobblePatternType != WobblePatternType.Lissajous)
            {
                properties.WobblePattern = new LissajousWobblePattern(ROK.esw(3428), value, ROK.esw(3432), ROK.esw(3436), ROK.esw(3440));
            }
            else
            {
                ((LissajousWobblePattern)properties.WobblePattern).YWidth = value;
            }
        }

        private void SetLissajousXFrequency(IxtadorShape shape, LaserProperties properties, float value)
        {
            // Same scheme; the edited X frequency goes into the third constructor slot.
            if (properties.WobblePattern == null || properties.WobblePattern.WobblePatternType != WobblePatternType.Lissajous)
            {
                properties.WobblePattern = new LissajousWobblePattern(ROK.esw(3448), ROK.esw(3452), value, ROK.esw(3456), ROK.esw(3460));
            }
            else
            {
                ((LissajousWobblePattern)properties.WobblePattern).XFrequency = value;
            }
        }

        private void SetLissajousYFrequency(IxtadorShape shape, LaserProperties properties, float value)
        {
            // Same scheme; the edited Y frequency goes into the fourth constructor slot.
            if (properties.WobblePattern == null || properties.WobblePattern.WobblePatternType != WobblePatternType.Lissajous)
            {
                properties.WobblePattern = new LissajousWobblePattern(ROK.esw(3468), ROK.esw(3472), ROK.esw(3476), value, ROK.esw(3480));
            }
            else
            {
                ((LissajousWobblePattern)properties.WobblePattern).YFrequency = value;
            }
        }

        private void SetLissajousXPhase(IxtadorShape shape, LaserProperties properties, float value)
        {
            // Same scheme; the edited phase goes into the last constructor slot.
            if (properties.WobblePattern == null || properties.WobblePattern.WobblePatternType != WobblePatternType.Lissajous)
            {
                properties.WobblePattern = new LissajousWobblePattern(ROK.esw(3488), ROK.esw(3492), ROK.esw(3496), ROK.esw(3500), value);
            }
            else
            {
                ((LissajousWobblePattern)properties.WobblePattern).XPhase = value;
            }
        }

        private void SetCircularThickness(IxtadorShape shape, LaserProperties properties, float value)
        {
            // A non-circular or missing pattern is replaced with a constant-fluence circular
            // pattern. Otherwise the pattern is cast to its concrete subtype, since each of the
            // three subtypes has its own Thickness property.
            if (properties.WobblePattern == null || properties.WobblePattern.WobblePatternType != WobblePatternType.Circular)
            {
                properties.WobblePattern = new ConstantFluenceCircularWobblePattern(value, ROK.esw(3504));
            }
            else
            {
                CircularWobbleSubType circularWobbleSubType = ((CircularWobblePattern)properties.WobblePattern).CircularWobbleSubType;
                switch (circularWobbleSubType)
                {
                    case CircularWobbleSubType.ConstantFluence:
                        ((ConstantFluenceCircularWobblePattern)properties.WobblePattern).Thickness = value;
                        break;
                    case CircularWobbleSubType.ConstantOverlap:
                        ((ConstantOverlapCircularWobblePattern)properties.WobblePattern).Thickness = value;
                        break;
                    case CircularWobbleSubType.ConstantPeriod:
                        ((ConstantPeriodCircularWobblePattern)properties.WobblePattern).Thickness = value;
                        break;
                }
            }
        }

        private void SetCircularOverlap(IxtadorShape shape, LaserProperties properties, float value)
        {
            // The same row edits the overlap percentage for the fluence and overlap subtypes but
            // the period for the constant-period subtype. This matches the label switch in
            // UpdateCircularWobbleLabels.
            if (properties.WobblePattern == null || properties.WobblePattern.WobblePatternType != WobblePatternType.Circular)
            {
                properties.WobblePattern = new ConstantFluenceCircularWobblePattern(ROK.esw(3508), value);
            }
            else
            {
                CircularWobbleSubType circularWobbleSubType = ((CircularWobblePattern)properties.WobblePattern).CircularWobbleSubType;
                switch (circularWobbleSubType)
                {
                    case CircularWobbleSubType.ConstantFluence:
                        ((ConstantFluenceCircularWobblePattern)properties.WobblePattern).OverlapPercentage = value;
                        break;
                    case CircularWobbleSubType.ConstantOverlap:
                        ((ConstantOverlapCircularWobblePattern)properties.WobblePattern).OverlapPercentage = value;
                        break;
                    case CircularWobbleSubType.ConstantPeriod:
                        ((ConstantPeriodCircularWobblePattern)properties.WobblePattern).Period = value;
                        break;
                }
            }
        }

        private void SetTableXFrequency(IxtadorShape shape, LaserProperties properties, float value)
        {
            // If there is no custom pattern, a new one is built with zero-filled point tables of
            // constant lengths (new float[] starts at zero), the edited X frequency, a constant Y
            // frequency, and two control points that share the same constants on X and Y.
            // Otherwise only XFrequency is changed.
            if (properties.WobblePattern == null || properties.WobblePattern.WobblePatternType != WobblePatternType.Custom)
            {
                float[] xValues = new float[ROK.A(3516)];
                float[] yValues = new float[ROK.A(3520)];
                float xFrequency = value;
                float yFrequency = ROK.esw(3524);
                CustomWobblePattern customWobblePattern = new CustomWobblePattern(xValues, yValues, xFrequency, yFrequency);
                double[] controlPointsX = new double[2];
                double[] controlPointsY = new double[2];
                controlPointsX[0] = controlPointsY[0] = ROK.esx(3544);
                controlPointsX[1] = controlPointsY[1] = ROK.esx(3560);
                customWobblePattern.CPointXVals = controlPointsX;
                customWobblePattern.CPointYVals = controlPointsY;
                properties.WobblePattern = customWobblePattern;
                return;
            }
            ((CustomWobblePattern)properties.WobblePattern).XFrequency = value;
        }

        private void SetTableYFrequency(IxtadorShape shape, LaserProperties properties, float value)
        {
            // Mirror of SetTableXFrequency: the edited value becomes the Y frequency of the new or
            // existing custom pattern.
            if (properties.WobblePattern == null || properties.WobblePattern.WobblePatternType != WobblePatternType.Custom)
            {
                float[] xValues = new float[ROK.A(3620)];
                float[] yValues = new float[ROK.A(3624)];
                float xFrequency = ROK.esw(3628);
                float yFrequency = value;
                CustomWobblePattern customWobblePattern = new CustomWobblePattern(xValues, yValues, xFrequency, yFrequency);
                double[] controlPointsX = new double[2];
                double[] controlPointsY = new double[2];
                controlPointsX[0] = controlPointsY[0] = ROK.esx(3648);
                controlPointsX[1] = controlPointsY[1] = ROK.esx(3664);
                customWobblePattern.CPointXVals = controlPointsX;
                customWobblePattern.CPointYVals = controlPointsY;
                properties.WobblePattern = customWobblePattern;
                return;
            }
            ((CustomWobblePattern)properties.WobblePattern).YFrequency = value;
        }

        private void SetWobblePatternType(IxtadorShape shape, LaserProperties properties, WobblePatternType value)
        {
            // Only the type field is written and the existing pattern object stays, so the type
            // and the pattern can disagree for a while. The next edit of a type-specific row
            // replaces the pattern, because those setters check WobblePattern.WobblePatternType
            // and not this field.
            properties.WobblePatternType = value;
        }

        private void SetCircularWobbleSubType(IxtadorShape shape, LaserProperties properties, CircularWobbleSubType value)
        {
            // The pattern is replaced only when there is none, when it is not circular, or when
            // its subtype differs. Choosing the current subtype keeps the existing thickness and
            // overlap values.
            bool flag = false;
            if (properties.WobblePattern == null)
            {
                flag = true;
            }
            else if (properties.WobblePattern.WobblePatternType != WobblePatternType.Circular)
            {
                flag = true;
            }
            else if (((CircularWobblePattern)properties.WobblePattern).CircularWobbleSubType != value)
            {
                flag = true;
            }
            // The default thickness is given in millimetres and is divided by a constant factor
            // when the panel's unit type equals a constant. This reads Units, meaning the binder's
            // CurrentUnit, not the document units.
            float thickness = WobbleConstants.CircularDefaultThicknessInMM;
            Unit unit = this.Units;
            if ((int)unit.UnitType == ROK.A(3736))
            {
                thickness /= ROK.esw(3740);
            }
            if (flag)
            {
                // ConstantPeriod leaves the switch through break and is handled below it. Any
                // other value returns without changing anything.
                switch (value)
                {
                    case CircularWobbleSubType.ConstantFluence:
                        properties.WobblePattern = new ConstantFluenceCircularWobblePattern(thickness, ROK.esw(3744));
                        this.UpdateCircularWobbleLabels(value);
                        return;
                    case CircularWobbleSubType.ConstantOverlap:
                        properties.WobblePattern = new ConstantOverlapCircularWobblePattern(thickness, ROK.esw(3748));
                        this.UpdateCircularWobbleLabels(value);
                        return;
                    case CircularWobbleSubType.ConstantPeriod:
                        break;
                    default:
                        return;
                }
                properties.WobblePattern = new ConstantPeriodCircularWobblePattern(thickness, ROK.esw(3752));
                this.UpdateCircularWobbleLabels(value);
            }
        }

        private void UpdateCircularWobbleLabels(CircularWobbleSubType subType)
        {
            // Renames the overlap/period row of the circular group. It only acts when the row
            // currently has the other label, so repeated calls with the same subtype change
            // nothing.
            switch (subType)
            {
                case CircularWobbleSubType.ConstantFluence:
                case CircularWobbleSubType.ConstantOverlap:
                    foreach (LaserRowVM property in this.CircularWobbleLaserProperties)
                    {
                        // The exact type is compared, so subclasses of FloatLaserRowVM are never
                        // renamed. After a rename, every circular row is raised so the view reads
                        // the new label.
                        if (property.GetType().Equals(typeof(FloatLaserRowVM)) && ((FloatLaserRowVM)property).Name == MJJ.LaserProperties_WobblePeriod)
                        {
                            ((FloatLaserRowVM)property).SetName(MJJ.LaserProperties_Overlap);
                            foreach (LaserRowVM circularProperty in this.CircularWobbleLaserProperties)
                            {
                                circularProperty.RaiseRowChanged();
                            }
                        }
                    }
                    break;
                case CircularWobbleSubType.ConstantPeriod:
                    foreach (LaserRowVM property in this.CircularWobbleLaserProperties)
                    {
                        if (property.GetType().Equals(typeof(FloatLaserRowVM)) && ((FloatLaserRowVM)property).Name == MJJ.LaserProperties_Overlap)
                        {
                            ((FloatLaserRowVM)property).SetName(MJJ.LaserProperties_WobblePeriod);
                            foreach (LaserRowVM circularProperty in this.CircularWobbleLaserProperties)
                            {
                                circularProperty.RaiseRowChanged();
                            }
                        }
                    }
                    break;
                default:
                    return;
            }
        }

        private void SetPulsePeriod(IxtadorShape shape, LaserProperties properties, float value)
        {
            // Frequency is a constant divided by the period, so doubling the period halves the
            // frequency. A zero period gives an infinite float frequency rather than an exception.
            // Values that depend on the frequency are then updated for the shape.
            properties.ModulationFrequency = ROK.esw(3764) / value;
            ShapePropertyUtil.UpdateModulationFrequencyRelatedLaserPoperties(shape, properties, this.LaserPropertyBinderService.PolygonScanningHeadSupportData, this.LaserPropertyBinderService.ShapeDocument.Units);
        }

        private void SetModulationFrequency(IxtadorShape shape, LaserProperties properties, float value)
        {
            // The frequency is stored first because the related update and the reverse lookup
            // below both read properties.ModulationFrequency.
            properties.ModulationFrequency = value;
            ShapePropertyUtil.UpdateModulationFrequencyRelatedLaserPoperties(shape, properties, this.LaserPropertyBinderService.PolygonScanningHeadSupportData, this.LaserPropertyBinderService.ShapeDocument.Units);
            if (this.LaserPropertyBinderService.LaserSettings.Config.Display.PulseWaveformVisibility)
            {
                if (ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform)
                {
                    // The reverse lookup runs only when the waveform row is visible and the
                    // preference is on. Its first argument tells whether the current waveform
                    // equals a constant.
                    int updatedPulseWaveform = LaserPropertyUtil.GetUpdatedPulseWaveform(properties.PulseWaveform == ROK.A(3768), properties.ModulationFrequency, this.LaserPropertyBinderService.LaserSettings);
                    // Lookup results below a constant bound are ignored, which leaves the waveform
                    // as it was.
                    if (updatedPulseWaveform >= ROK.A(3772))
                    {
                        properties.PulseWaveform = updatedPulseWaveform;
                    }
                }
            }
        }

        private void SetPulseWidth1(IxtadorShape shape, LaserProperties properties, float value)
        {
            // Period is a constant divided by the effective frequency for this shape. Duty cycle
            // is the width divided by the period, times a constant, so at a fixed frequency
            // doubling the width doubles the duty cycle. Power follows when the configuration
            // links it to the duty cycle.
            float period = ROK.esw(3776) / LaserPropertiesUtilityFunctions.CalculateModulationFrequency(shape, properties, this.LaserPropertyBinderService.PolygonScanningHeadSupportData, this.LaserPropertyBinderService.ShapeDocument.Units);
            if (this.LaserPropertyBinderService.LaserSettings.Config.PowerDependsOnDutyCycle)
            {
                properties.Power = value / period * ROK.esw(3780);
            }
            properties.DutyCycleOne = value / period * ROK.esw(3784);
        }

        private void SetPulseWidth2(IxtadorShape shape, LaserProperties properties, float value)
        {
            // Same derivation as pulse width one, written to duty cycle two. Power is never linked
            // to this one.
            float period = ROK.esw(3788) / LaserPropertiesUtilityFunctions.CalculateModulationFrequency(shape, properties, this.LaserPropertyBinderService.PolygonScanningHeadSupportData, this.LaserPropertyBinderService.ShapeDocument.Units);
            properties.DutyCycleTwo = value / period * ROK.esw(3792);
        }

        private void SetDutyCycle1(IxtadorShape shape, LaserProperties properties, float value)
        {
            properties.DutyCycleOne = value;
            // Keeps power in step with duty cycle one under the same configuration flag as
            // SetPower.
            if (this.LaserPropertyBinderService.LaserSettings.Config.PowerDependsOnDutyCycle)
            {
                properties.Power = value;
            }
        }

        private void SetDutyCycle2(IxtadorShape shape, LaserProperties properties, float value)
        {
            properties.DutyCycleTwo = value;
        }

        private void OnAfterUndo(object sender, UndoRedoEventArgs e)
        {
            // Undo changes the document behind the panel, so the binder is notified and the
            // displayed values are read again. Redo uses the same pair of calls.
            this.LaserPropertyBinderService.LaserSettingChanged();
            this.RefreshValues();
        }

        private void OnAfterRedo(object sender, UndoRedoEventArgs e)
        {
            this.LaserPropertyBinderService.LaserSettingChanged();
            this.RefreshValues();
        }

        private void SetUseParentSettings(bool useParentSettings)
        {
            // Each shape is cloned before its change, and ShapePropertyChanged receives the before
            // and after states only for shapes that actually changed, all inside one token. The
            // searcher is built once and used to find each shape's layer.
            if (this.SelectedShapes != null)
            {
                ShapeCompositeIndexSearcher shapeCompositeIndexSearcher = new ShapeCompositeIndexSearcher(this.LaserPropertyBinderService.ShapeDocument);
                this.LaserPropertyBinderService.IssueNewToken(EMJ.UndoRedoToken_LaserPropertyExplorer_ShapeParentProretiesCheck);
                foreach (IxtadorShape ixtadorShape in this.SelectedShapes)
                {
                    IxtadorShape originalShape = ixtadorShape.Clone();
                    if (this.ApplyUseParentSettings(ixtadorShape, useParentSettings, shapeCompositeIndexSearcher))
                    {
                        this.LaserPropertyBinderService.ShapePropertyChanged(originalShape, ixtadorShape, shapeCompositeIndexSearcher);
                    }
                }
                this.LaserPropertyBinderService.ReturnToken();
            }
            else if (this.SelectedLayer != null)
            {
                // For a layer, a copy is taken as the before state, and the layer change is
                // reported even when the flag already matched.
                IxtadorLayer copyLayer = new IxtadorLayer();
                copyLayer.Copy(this.SelectedLayer);
                this.LaserPropertyBinderService.IssueNewToken(EMJ.UndoRedoToken_LaserPropertyExplorer_LayerParentProretiesUnCheck);
                bool flag = this.ApplyUseParentSettings(this.SelectedLayer, useParentSettings);
                this.LaserPropertyBinderService.LayerPropertyChanged(copyLayer, this.SelectedLayer);
            }
            // Runs for every scope, including document scope where nothing above changed.
            this.LaserPropertyBinderService.LaserSettingChanged();
            this.RefreshValues();
        }

        private bool ApplyUseParentSettings(IxtadorShape shape, bool useParentSettings, ShapeCompositeIndexSearcher searcher)
        {
            bool result;
            // There is nothing to do when the shape already matches: having no own properties
            // means it inherits. For example, an inheriting shape asked to inherit gives true ==
            // true, so no change and false is returned.
            if ((LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape) == null) != useParentSettings)
            {
                if (useParentSettings)
                {
                    shape.Extender.UnregisterProperty(LaserProperties.LaserPropertiesPropertyName);
                }
                else
                {
                    // The shape's index locates its layer in LayerList. The shape starts from a
                    // clone of that layer's effective properties, with the image properties as
                    // fallback, so the shown values do not jump when inheritance is turned off.
                    CompositeIndex index = searcher.FindShapeIndex(shape);
                    LaserProperties property = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(this.LaserPropertyBinderService.ShapeDocument.LayerList[index.LayerIndex], this.LaserPropertyBinderService.ImageLaserProperties);
                    LaserPropertiesUtilityFunctions.SetShapeLaserProperties(shape, property.Clone());
                }
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        private bool ApplyUseParentSettings(IxtadorLayer layer, bool useParentSettings)
        {
            bool result;
            // Same state test as for shapes. Turning inheritance off clones the layer's
            // two-argument lookup against the image properties into the layer's own slot.
            if ((LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer) == null) != useParentSettings)
            {
                if (useParentSettings)
                {
                    layer.Extender.UnregisterProperty(LaserProperties.LaserPropertiesPropertyName);
                }
                else
                {
                    LaserProperties property = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer, this.LaserPropertyBinderService.ImageLaserProperties);
                    LaserPropertiesUtilityFunctions.SetLayerLaserProperties(layer, property.Clone());
                }
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        private LaserProperties GetCurrentLaserProperties()
        {
            // Effective properties of the first selected shape only, or of the layer, or the image
            // properties. The clone lets callers put the result on the clipboard or save it
            // without changing the document.
            LaserProperties result = null;
            if (this.SelectedShapes != null)
            {
                ShapeCompositeIndexSearcher shapeCompositeIndexSearcher = new ShapeCompositeIndexSearcher(this.LaserPropertyBinderService.ShapeDocument);
                result = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(this.SelectedShapes.First<IxtadorShape>(), shapeCompositeIndexSearcher, this.LaserPropertyBinderService.ImageLaserProperties, this.LaserPropertyBinderService.ShapeDocument);
            }
            else if (this.SelectedLayer != null)
            {
                result = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(this.SelectedLayer, this.LaserPropertyBinderService.ImageLaserProperties);
            }
            else
            {
                result = this.LaserPropertyBinderService.ImageLaserProperties;
            }
            return result.Clone();
        }

        private bool EnsureLaserVariables()
        {
            // Acts only when the binder has no variables yet. It hands the current properties and
            // the selected variable name to UpdatePropertyPageUi, then reports whether any
            // variables exist afterwards.
            if (!this.LaserPropertyBinderService.LaserVariables.Any<LaserVariable>())
            {
                string variableName;
                if (this.SelectedLaserVariable != null)
                {
                    variableName = ((this.SelectedLaserVariable.LaserProperties != null) ? this.SelectedLaserVariable.LaserProperties.VariableName : string.Empty);
                }
                else
                {
                    variableName = string.Empty;
                }
                string selectedVariableName = variableName;
                this.LaserPropertyBinderService.UpdatePropertyPageUi(this.LaserPropertyBinderService.ShapeDocument.Units, this.GetCurrentLaserProperties(), selectedVariableName);
                this.RaisePropertyChanged(() => this.ActiveVariables);
            }
            return this.LaserPropertyBinderService.LaserVariables.Any<LaserVariable>();
        }

        /// <summary>
        /// Puts the effective properties on the clipboard as a LaserProfile tagged with distance
        /// unit, angle unit (the properties hold degrees) and laser name, so a paste into a
        /// document with other units can convert them. The color is taken from the matching
        /// variable when the properties carry a variable name.
        /// </summary>
        private void CopyLaserProperties()
        {
            // A clone from GetCurrentLaserProperties, so the profile owns its own properties
            // object.
            LaserProperties laserProperties = this.GetCurrentLaserProperties();
            LaserProfile laserProfile = new LaserProfile();
            Unit unit = this.LaserPropertyBinderService.ShapeDocument.Units;
            laserProfile.DistanceUnit = unit.UnitType;
            laserProfile.AngleUnit = AngleUnitType.Degrees;
            laserProfile.Laser = this.LaserPropertyBinderService.LaserSettings.Laser.Name;
            laserProfile.LaserProperties = laserProperties;
            laserProfile.ProfileName = laserProperties.VariableName;
            if (!string.IsNullOrEmpty(laserProperties.VariableName))
            {
                // Looks for a variable whose name matches, using IsEqual with a flag argument.
                // With no match, the profile keeps its default color.
                LaserVariable laserVariable = this.LaserPropertyBinderService.LaserVariables.FirstOrDefault(variable => variable.LaserProperties.VariableName.IsEqual(laserProperties.VariableName, ROK.A(165957) != 0));
                if (laserVariable != null)
                {
                    laserProfile.Color = laserVariable.Color;
                }
            }
            // The clipboard format is registered under the type's full name; PasteLaserProperties
            // and CanPasteLaserProperties look up the same name.
            string name = DataFormats.GetDataFormat(typeof(LaserProfile).FullName).Name;
            DataObject dataObject = new DataObject();
            dataObject.SetData(name, laserProfile, ROK.A(3812) != 0);
            Clipboard.SetDataObject(dataObject, ROK.A(3816) != 0);
        }

        private void PasteLaserProperties()
        {
            // If the clipboard holds no LaserProfile of this format, or the data cannot be cast,
            // nothing is applied and the panel is not refreshed.
            IDataObject dataObject = Clipboard.GetDataObject();
            DataFormat dataFormat = DataFormats.GetDataFormat(typeof(LaserProfile).FullName);
            LaserProfile laserProfile = null;
            if (dataObject.GetDataPresent(dataFormat.Name))
            {
                laserProfile = (dataObject.GetData(dataFormat.Name) as LaserProfile);
            }
            if (laserProfile != null)
            {
                Unit unit = this.LaserPropertyBinderService.ShapeDocument.Units;
                // ScaleLaserProperties receives a unit built from the profile's distance unit and
                // the document's units, and runs only when they differ. The pasted object itself
                // is changed, since it is a fresh copy.
                if (laserProfile.DistanceUnit != unit.UnitType)
                {
                    Unit destinationUnit = UnitHelper.CreateUnit(laserProfile.DistanceUnit);
                    LaserPropertyUtil.ScaleLaserProperties(laserProfile.LaserProperties, destinationUnit, this.LaserPropertyBinderService.ShapeDocument.Units);
                }
                // Angles are normalized to degrees and times to microseconds, the units the
                // panel's properties use, before anything is applied.
                if (laserProfile.AngleUnit != AngleUnitType.Degrees)
                {
                    LaserPropertyUtil.ConvertAngleUnits(laserProfile.LaserProperties, laserProfile.AngleUnit, AngleUnitType.Degrees);
                }
                if (laserProfile.TimeUnit != TimeUnitType.Microseconds)
                {
                    LaserPropertyUtil.ConvertTimeUnits(laserProfile.LaserProperties, laserProfile.TimeUnit, TimeUnitType.Microseconds);
                }
                // The profile is always registered as a variable. A named profile is then linked
                // to the scope as that variable; an unnamed one is written as plain properties and
                // the returned variable goes unused.
                LaserVariable laserVariable = this.LaserPropertyBinderService.AddLaserVariable(laserProfile);
                if (!string.IsNullOrEmpty(laserProfile.ProfileName))
                {
                    this.ApplyLaserVariable(laserVariable);
                }
                else
                {
                    this.ApplyLaserProperties(laserProfile.LaserProperties);
                }
                this.RefreshValues();
            }
        }

        private static bool CanPasteLaserProperties()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            DataFormat dataFormat = DataFormats.GetDataFormat(typeof(LaserProfile).FullName);
            // A null clipboard object gives false. A true result only means the format is present,
            // not that the data can be read.
            return dataObject != null ? dataObject.GetDataPresent(dataFormat.Name) : false;
        }

        private void SaveLaserProperties()
        {
            // A clone of the current scope's properties is handed to the binder's library editor.
            // The folder property is raised afterwards so the menu picks up a fresh tree.
            LaserProperties laserPropertiesToSave = this.GetCurrentLaserProperties();
            this.LaserPropertyBinderService.SaveMaterialToLibraryEditor(laserPropertiesToSave);
            this.RaisePropertyChanged(() => this.MaterialLibraryFolderVM);
            this.RefreshValues();
        }

        private void AssignFromMaterialLibrary()
        {
            // A null profile (no choice in the binder's dialog) skips the assignment, but the
            // refresh still runs.
            LaserProfile laserProfile = this.LaserPropertyBinderService.LoadMaterialLibraryEditor();
            if (laserProfile != null)
            {
                LaserVariable laserVariable = this.LaserPropertyBinderService.AddLaserVariable(laserProfile);
                this.ApplyLaserVariable(laserVariable);
            }
            this.RefreshValues();
        }

        private void ApplyMaterialLibraryItem(MaterialLibraryMenuItemVM item)
        {
            // Only profile entries act; folder entries are ignored.
            LaserProfileVM laserProfileVM = item as LaserProfileVM;
            if (laserProfileVM != null)
            {
                LaserProfile laserProfile = new LaserProfile();
                // On a load failure, the error text from LoadLaserProfile is shown and nothing
                // else happens.
                if (laserProfile.LoadLaserProfile(laserProfileVM.FilePath, out string text))
                {
                    Unit unit = this.LaserPropertyBinderService.CurrentUnit;
                    // Conversion here compares against the binder's CurrentUnit, whereas paste
                    // compares against the document's units.
                    if (laserProfile.DistanceUnit != unit.UnitType)
                    {
                        Unit destinationUnit = UnitHelper.CreateUnit(laserProfile.DistanceUnit);
                        LaserPropertyUtil.ScaleLaserProperties(laserProfile.LaserProperties, destinationUnit, this.LaserPropertyBinderService.CurrentUnit);
                    }
                    if (laserProfile.AngleUnit != AngleUnitType.Degrees)
                    {
                        LaserPropertyUtil.ConvertAngleUnits(laserProfile.LaserProperties, laserProfile.AngleUnit, AngleUnitType.Degrees);
                    }
                    if (laserProfile.TimeUnit != TimeUnitType.Microseconds)
                    {
                        LaserPropertyUtil.ConvertTimeUnits(laserProfile.LaserProperties, laserProfile.TimeUnit, TimeUnitType.Microseconds);
                    }
                    // If the binder refuses the profile, it is neither registered nor applied, and
                    // the panel is not refreshed.
                    if (this.LaserPropertyBinderService.CanBind(laserProfile))
                    {
                        LaserVariable laserVariable = this.LaserPropertyBinderService.AddLaserVariable(laserProfile);
                        this.ApplyLaserVariable(laserVariable);
                        this.RefreshValues();
                    }
                }
                else
                {
                    MessageBoxUtil.ShowError(text);
                }
            }
        }

        private static void ShowVelocityCompensationHelp()
        {
            // Same pattern as the pipeline delay help: the manual opens at the velocity
            // compensation page only when the file exists.
            string str = System.IO.Path.Combine(ApplicationFolders.InstalledPath, ScanMasterDesignerMessage.ScanMasterDesignerManualFileName);
            if (File.Exists(str))
            {
                System.Windows.Forms.Help.ShowHelp(null, str, (System.Windows.Forms.HelpNavigator)ROK.A(3848), ScanMasterDesignerMessage.ScanMasterVelocityCompensationHelpPage);
            }
        }

        /// <summary>
        /// Replaces properties wholesale in the current scope inside one undo group. Each shape
        /// gets its own copy.
        /// </summary>
        private void ApplyLaserProperties(LaserProperties laserProperties)
        {
            if (this.SelectedShapes != null)
            {
                this.LaserPropertyBinderService.IssueNewToken(EMJ.UndoRedoToken_LaserPropertyExplorer_ShapeLaserPropertiesChange);
                ShapeCompositeIndexSearcher shapeCompositeIndexSearcher = new ShapeCompositeIndexSearcher(this.LaserPropertyBinderService.ShapeDocument);
                foreach (IxtadorShape ixtadorShape in this.SelectedShapes)
                {
                    IxtadorShape originalShape = ixtadorShape.Clone();
                    LaserPropertiesUtilityFunctions.SetShapeLaserProperties(ixtadorShape, laserProperties.Clone());
                    this.LaserPropertyBinderService.ShapePropertyChanged(originalShape, ixtadorShape, shapeCompositeIndexSearcher);
                }
                this.LaserPropertyBinderService.ReturnToken();
            }
            else if (this.SelectedLayer != null)
            {
                // The layer keeps the passed object itself, without a clone. A copy of the layer
                // taken beforehand serves as the before state.
                this.LaserPropertyBinderService.IssueNewToken(EMJ.UndoRedoToken_LaserPropertyExplorer_LayerLaserPropertyChange);
                IxtadorLayer layer = new IxtadorLayer();
                layer.Copy(this.SelectedLayer);
                LaserPropertiesUtilityFunctions.SetLayerLaserProperties(this.SelectedLayer, laserProperties);
                this.LaserPropertyBinderService.LayerPropertyChanged(layer, this.SelectedLayer);
            }
            else
            {
                this.LaserPropertyBinderService.IssueNewToken(EMJ.UndoRedoToken_LaserPrropertyExplorer_ProjectLaserPropertyChange);
                // The previous image properties are cloned before the swap so the change can be
                // reported, and undone, against them. The passed object becomes the document's
                // image properties.
                LaserProperties previousProperties = this.LaserPropertyBinderService.ImageLaserProperties.Clone();
                this.LaserPropertyBinderService.ImageLaserProperties = laserProperties;
                this.LaserPropertyBinderService.ImageLaserPropertiesChanged(previousProperties);
            }
            this.LaserPropertyBinderService.LaserSettingChanged();
        }

        private void ApplyLaserVariable(LaserVariable laserVariable)
        {
            if (this.SelectedShapes != null)
            {
                this.LaserPropertyBinderService.IssueNewToken(EMJ.UndoRedoToken_LaserPropertyExplorer_ShapeLaserPropertiesChange);
                ShapeCompositeIndexSearcher shapeIndexSearcher = new ShapeCompositeIndexSearcher(this.LaserPropertyBinderService.ShapeDocument);
                foreach (IxtadorShape ixtadorShape in this.SelectedShapes)
                {
                    IxtadorShape originalShape = ixtadorShape.Clone();
                    // An inheriting shape first gets a clone of its effective properties, so the
                    // variable is set on its own copy and the shape stops inheriting.
                    LaserProperties laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(ixtadorShape);
                    if (laserProperties == null)
                    {
                        laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(ixtadorShape, shapeIndexSearcher, this.LaserPropertyBinderService.ImageLaserProperties, this.LaserPropertyBinderService.ShapeDocument).Clone();
                        LaserPropertiesUtilityFunctions.SetShapeLaserProperties(ixtadorShape, laserProperties);
                    }
                    laserProperties.SetLaserVariable(laserVariable, this.LaserPropertyBinderService.LaserVariableService);
                    this.LaserPropertyBinderService.ShapePropertyChanged(originalShape, ixtadorShape, shapeIndexSearcher);
                }
                this.LaserPropertyBinderService.ReturnToken();
            }
            else if (this.SelectedLayer != null)
            {
                this.LaserPropertyBinderService.IssueNewToken(EMJ.UndoRedoToken_LaserPropertyExplorer_ShapeLaserPropertiesChange);
                IxtadorLayer layer = new IxtadorLayer();
                layer.Copy(this.SelectedLayer);
                // Makes sure the layer has its own properties before the variable is set on them.
                bool flag = this.ApplyUseParentSettings(this.SelectedLayer, false);
                LaserPropertiesUtilityFunctions.GetLayerLaserProperties(this.SelectedLayer).SetLaserVariable(laserVariable, this.LaserPropertyBinderService.LaserVariableService);
                this.LaserPropertyBinderService.LayerPropertyChanged(layer, this.SelectedLayer);
            }
            else
            {
                this.LaserPropertyBinderService.IssueNewToken(EMJ.UndoRedoToken_LaserPropertyExplorer_LaserVariableSet);
                LaserProperties previousProperties = this.LaserPropertyBinderService.ImageLaserProperties.Clone();
                // At document scope the variable is set on the image properties in place, after a
                // clone of the previous state is kept for reporting.
                this.LaserPropertyBinderService.ImageLaserProperties.SetLaserVariable(laserVariable, this.LaserPropertyBinderService.LaserVariableService);
                this.LaserPropertyBinderService.ImageLaserPropertiesChanged(previousProperties);
            }
            this.LaserPropertyBinderService.LaserSettingChanged();
        }

        private void SetMarkSpeed(IxtadorShape shape, LaserProperties properties, float value)
        {
            float markSpeed = value;
            // For images the speed is not stored. Instead it is turned into a modulation
            // frequency, only when the pixel modulation is the default or equals a constant; other
            // modes leave both fields unchanged.
            IxtadorImage ixtadorImage = shape as IxtadorImage;
            if (ixtadorImage != null)
            {
                ImageProperties imageProperties = ixtadorImage.Extender.GetProperty<ImageProperties>(QOK.A(81792));
                if (imageProperties.PixelModulation == default(PixelModulation) || (int)imageProperties.PixelModulation == ROK.A(3856))
                {
                    // Speed is converted from the document units into a fixed unit. Pixel time is
                    // a constant over the speed and pulse time is pixel time over pixels per inch,
                    // so doubling the speed halves the pulse time and doubles the frequency.
                    double speed = Unit.ConvertToUnits(this.LaserPropertyBinderService.ShapeDocument.Units, new Unit((UnitType)ROK.A(3860)), markSpeed);
                    double pixelTime = ROK.esx(3864) / speed;
                    double pixelPerInch = ScanMaster.Data.Util.RasterShapeSupportiveUtil.GetPixelPerInch(ixtadorImage, imageProperties, this.LaserPropertyBinderService.ShapeDocument.Units);
                    double pulseTime = pixelTime / pixelPerInch;
                    double frequency = ROK.esx(3872) / pulseTime / ROK.esx(3880);
                    properties.ModulationFrequency = (float)frequency;
                }
                return;
            }
            // Non-image shapes, and layer or document scope where the shape is null, store the
            // speed directly.
            properties.MarkingSpeed = markSpeed;
        }

        /// <summary>
        /// Builds the menu tree depth first: each subdirectory becomes a folder item and is filled
        /// completely before the next, then the profile files of this directory are added. The file
        /// pattern is a fixed prefix plus the profile extension, and selecting a profile calls
        /// OnProfileItemSelected. A missing path makes Directory.GetDirectories throw.
        /// </summary>
        public void FillMaterialLibraryFolder(string path, MaterialLibraryFolderVM folder)
        {
            string[] directories = Directory.GetDirectories(path);
            string[] files = Directory.GetFiles(path, QOK.A(83632) + ScanMasterDesignerMessage.MaterialLibray_ProfileFileExtension);
            foreach (string directory in directories)
            {
                MaterialLibraryFolderVM materialLibraryFolderVM = new MaterialLibraryFolderVM(directory, this);
                folder.AddMaterialLibraryMenuItems(materialLibraryFolderVM);
                this.FillMaterialLibraryFolder(directory, materialLibraryFolderVM);
            }
            foreach (string file in files)
            {
                LaserProfileVM laserProfileVM = new LaserProfileVM(this, ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform)
                {
                    FilePath = file
                };
                laserProfileVM.SelectionCommand = new DelegateCommand<MaterialLibraryMenuItemVM>(this.OnProfileItemSelected);
                folder.AddMaterialLibraryMenuItems(laserProfileVM);
            }
        }

        /// <summary>
        /// Rebuilds every property row. The order of the calls is the display order within each
        /// group. Labels depending on units are read here, so a unit change needs this run again
        /// (see RebuildRows).
        /// </summary>
        private void CreateLaserProperties()
        {
            // Every group is cleared first, so calling this again through RebuildRows replaces the
            // rows instead of adding duplicates.
            this.GeneralLaserProperties.Clear();
            this.DelayLaserProperties.Clear();
            this.VelocityCompensationLaserProperties.Clear();
            this.AccuracyLaserProperties.Clear();
            this.LissajousWobbleLaserProperties.Clear();
            this.CircularWobbleLaserProperties.Clear();
            this.TableWobbleLaserProperties.Clear();
            this.WobbleSelectionLaserProperties.Clear();
            // Labels that carry units are read from the document units at build time and do not
            // change by themselves afterwards.
            string markSpeedText = LaserPropertyUtil.GetMarkSpeedText(this.LaserPropertyBinderService.ShapeDocument.Units);
            Func<LaserPropertiesVM, LaserPropertyUIConfig<float>> markSpeedConfig = item => item.LaserPropertiesUIConfig.MarkSpeed;
            this.AddGeneralFloatProperty(markSpeedText, markSpeedConfig, this.SetMarkSpeed);
            this.AddGeneralFloatProperty(LaserPropertyUtil.GetJumpSpeedText(this.LaserPropertyBinderService.ShapeDocument.Units), item => item.LaserPropertiesUIConfig.JumpSpeed, (shape, properties, value) => properties.JumpSpeed = value);
            this.AddGeneralFloatProperty(MJJ.LaserProperties_Power, item => item.LaserPropertiesUIConfig.Power, this.SetPower);
            this.AddGeneralBoolProperty(MJJ.LaserProperties_CWMode, item => item.LaserPropertiesUIConfig.CWMode, this.SetCWMode);
            this.AddPulseWaveformProperty(MJJ.LaserProperties_PulseWaveform, item => item.LaserPropertiesUIConfig.PulseWaveform, this.SetPulseWaveform);
            // Image shapes get the pixel frequency label; all other shapes and the layer and
            // document scopes get the modulation frequency label.
            ConditionalValue<string> frequencyNameSwitcher = new ConditionalValue<string>(item => item.Shape is IxtadorImage, MJJ.LaserProperties_PixelFrequency, MJJ.LaserProperties_ModulationFrequency);
            this.AddGeneralSwitchableProperty(MJJ.LaserProperties_ModulationFrequency, item => item.LaserPropertiesUIConfig.Frequency, this.SetModulationFrequency, frequencyNameSwitcher);
            ConditionalValue<string> periodNameSwitcher = new ConditionalValue<string>(item => item.Shape is IxtadorImage, MJJ.LaserProperties_PixelPeriod, MJJ.LaserProperties_PulsePeriod);
            this.AddGeneralSwitchableProperty(MJJ.LaserProperties_PulsePeriod, item => item.LaserPropertiesUIConfig.PulsePeriod, this.SetPulsePeriod, periodNameSwitcher);
            this.AddGeneralFloatProperty(MJJ.LaserProperties_PulseWidth1, item => item.LaserPropertiesUIConfig.PulseWidth1, this.SetPulseWidth1);
            this.AddGeneralFloatProperty(MJJ.LaserProperties_PulseWidth2, item => item.LaserPropertiesUIConfig.PulseWidth2, this.SetPulseWidth2);
            this.AddGeneralFloatProperty(MJJ.LaserPropeties_DutyCycle1, item => item.LaserPropertiesUIConfig.DutyCycle1, this.SetDutyCycle1);
            this.AddGeneralFloatProperty(MJJ.LaserPropeties_DutyCycle2, item => item.LaserPropertiesUIConfig.DutyCycle2, this.SetDutyCycle2);
            this.AddGeneralIntProperty(MJJ.LaserProperties_RepeatCount, item => item.LaserPropertiesUIConfig.RepeatCount, (shape, properties, value) => properties.RepeatCount = value);
            this.AddDelayIntProperty(MJJ.LaserProperties_MarkDelay, item => item.LaserPropertiesUIConfig.MarkDelay, (shape, properties, value) => properties.MarkDelay = value);
            this.AddDelayIntProperty(MJJ.LaserProperties_JumpDelay, item => item.LaserPropertiesUIConfig.JumpDelay, (shape, properties, value) => properties.JumpDelay = value);
            this.AddDelayIntProperty(MJJ.LaserProperties_PolyDelay, item => item.LaserPropertiesUIConfig.PolyDelay, (shape, properties, value) => properties.PolyDelay = value);
            this.AddDelayIntProperty(MJJ.LaserProperties_LaserOnDelay, item => item.LaserPropertiesUIConfig.LaserOnDelay, this.SetLaserOnDelay);
            // The laser-off delay is also copied into the image's raster properties, but only for
            // a pixel modulation that equals a constant. Outside shape scope the shape is null and
            // only LaserOffDelay is set.
            this.AddDelayIntProperty(MJJ.LaserProperties_LaserOffDelay, item => item.LaserPropertiesUIConfig.LaserOffDelay, (shape, properties, value) =>
            {
                properties.LaserOffDelay = value;
                IxtadorImage ixtadorImage = shape as IxtadorImage;
                if (ixtadorImage != null)
                {
                    ImageProperties imageProperties = ixtadorImage.Extender.GetProperty<ImageProperties>(QOK.A(81792));
                    if ((int)imageProperties.PixelModulation == ROK.A(165945))
                    {
                        imageProperties.LaserOffDelay = (float)value;
                    }
                }
            });
            this.AddDelayFloatProperty(MJJ.LaserProperties_LaserPipelineDelay, item => item.LaserPropertiesUIConfig.PipelineDelay, (shape, properties, value) => properties.PipelineDelay = value, new DelegateCommand(() => LaserPropertiesPanelVM.ShowPipelineDelayHelp()));
            this.AddVelocityCompensationModeProperty(MJJ.LaserProperties_Mode, item => item.LaserPropertiesUIConfig.VelocityCompensationMode, (shape, properties, value) => properties.VelocityCompensationMode = value, new DelegateCommand(() => LaserPropertiesPanelVM.ShowVelocityCompensationHelp()));
            this.AddVelocityCompensationProperty(MJJ.LaserProperties_Limit, item => item.LaserPropertiesUIConfig.VelocityCompensationLimit, (shape, properties, value) => properties.VelocityCompensationLimit = value);
            this.AddVelocityCompensationProperty(MJJ.LaserProperties_Aggressiveness, item => item.LaserPropertiesUIConfig.VelocityCompensationAggressiveness, (shape, properties, value) => properties.VelocityCompensationAggressiveness = value);
            this.AddAccuracyProperty(LaserPropertyUtil.GetMaxRadialErrorText(this.LaserPropertyBinderService.ShapeDocument.Units), item => item.LaserPropertiesUIConfig.MaxRadialError, (shape, properties, value) => properties.MaxRadialError = value);
            // The label is a fixed string. The setter multiplies the entered angle by one constant
            // and divides by another before storing it.
            this.AddAccuracyProperty(QOK.A(83635), item => item.LaserPropertiesUIConfig.BreakAngle, (shape, properties, value) => properties.BreakAngle = value * ROK.esw(165949) / ROK.esw(165953));
            this.AddEnableWobbleProperty(MJJ.LaserProperties_EnableWobble, item => item.LaserPropertiesUIConfig.EnableWobble, this.SetEnableWobble, new DelegateCommand(new Action(this.ExecuteShowWobblePatterns)));
            this.AddWobbleTypeProperty(MJJ.LaserProperties_WobbleType, item => item.LaserPropertiesUIConfig.WobblePatternType, this.SetWobblePatternType, new DelegateCommand(new Action(this.ExecuteEditWobblePattern)));
            this.AddLissajousWobbleProperty(LaserPropertyUtil.GetLissajousWobbleXWidthText(this.LaserPropertyBinderService.ShapeDocument.Units), item => item.LaserPropertiesUIConfig.LissajousWobbleXWidth, this.SetLissajousXWidth);
            this.AddLissajousWobbleProperty(LaserPropertyUtil.GetLissajousWobbleYWidthText(this.LaserPropertyBinderService.ShapeDocument.Units), item => item.LaserPropertiesUIConfig.LissajousWobbleYWidth, this.SetLissajousYWidth);
            this.AddLissajousWobbleProperty(MJJ.LaserProperties_XFrequency, item => item.LaserPropertiesUIConfig.LissajousWobbleXFrequency, this.SetLissajousXFrequency);
            this.AddLissajousWobbleProperty(MJJ.LaserProperties_YFrequency, item => item.LaserPropertiesUIConfig.LissajousWobbleYFrequency, this.SetLissajousYFrequency);
            this.AddLissajousWobbleProperty(MJJ.LaserProperties_XPhase, item => item.LaserPropertiesUIConfig.LissajousWobbleXPhase, this.SetLissajousXPhase);
            // The subtype row comes first in the circular group. The float row after thickness
            // starts with the Overlap label and is renamed by UpdateCircularWobbleLabels when the
            // subtype changes.
            this.AddCircularWobbleSubTypeProperty(MJJ.LaserProperties_SubType, item => item.LaserPropertiesUIConfig.CircularWobbleSubType, this.SetCircularWobbleSubType);
            this.AddCircularWobbleProperty(LaserPropertyUtil.GetCircularWobbleThickness(this.LaserPropertyBinderService.ShapeDocument.Units), item => item.LaserPropertiesUIConfig.CircularThickness, this.SetCircularThickness);
            this.AddCircularWobbleProperty(MJJ.LaserProperties_Overlap, item => item.LaserPropertiesUIConfig.CircularOverlap, this.SetCircularOverlap);
            this.AddTableWobbleProperty(MJJ.LaserProperties_XFrequency, item => item.LaserPropertiesUIConfig.TableWobbleXFrequency, this.SetTableXFrequency);
            this.AddTableWobbleProperty(MJJ.LaserProperties_YFrequency, item => item.LaserPropertiesUIConfig.TableWobbleYFrequency, this.SetTableYFrequency);
        }

        private void LoadMaterialLibraryItems()
        {
            // The library folder is made on a new machine, as the library's load dialog makes it.
            Directory.CreateDirectory(this.materialLibraryPath);
            // Items is rebuilt from scratch on each call. RefreshValues calls this on every
            // refresh, so the library folder is rescanned from disk each time.
            this.Items.Clear();
            MaterialLibraryFolderVM materialLibraryFolderVM = new MaterialLibraryFolderVM(this.materialLibraryPath, this);
            this.FillMaterialLibraryFolder(this.materialLibraryPath, materialLibraryFolderVM);
            // HasContent removes folders with no profiles from the tree before the top-level
            // children are copied into Items.
            bool hasContent = this.HasContent(materialLibraryFolderVM);
            this.Items.AddRange(materialLibraryFolderVM.Items);
        }

        private void LoadMaterialLibraryFolders()
        {
            this.FolderItems.Clear();
            // This path is not created here. It relies on LoadMaterialLibraryItems having created
            // it, which the constructor and RefreshValues both call first.
            string text = System.IO.Path.Combine(ApplicationFolders.ProfileFolder, QOK.A(83582));
            MaterialLibraryFolderVM materialLibraryFolderVM = new MaterialLibraryFolderVM(text, this);
            // AddSubFolders fills FolderItems with every configured folder at any depth. The
            // entries are the same objects as in the tree, so pruning the tree also prunes them.
            this.AddSubFolders(text, materialLibraryFolderVM);
            bool hasContent = this.HasContent(materialLibraryFolderVM);
            this.RemoveEmptyFolders();
        }

        private void RemoveEmptyFolders()
        {
            ObservableCollection<MaterialLibraryFolderVM> observableCollection = new ObservableCollection<MaterialLibraryFolderVM>();
            // Null entries are kept as they are. Other folders are kept only if some profile
            // remains below them, and HasContent prunes each one as it checks.
            foreach (MaterialLibraryFolderVM materialLibraryFolderVM in this.FolderItems)
            {
                if (materialLibraryFolderVM != null)
                {
                    if (this.HasContent(materialLibraryFolderVM))
                    {
                        observableCollection.Add(materialLibraryFolderVM);
                    }
                }
                else
                {
                    observableCollection.Add(materialLibraryFolderVM);
                }
            }
            this.FolderItems.Clear();
            this.FolderItems.AddRange(observableCollection);
        }

        private bool HasContent(MaterialLibraryFolderVM folder)
        {
            bool result = false;
            // True when at least one profile remains anywhere below the folder. The folder's items
            // are changed along the way.
            this.PruneEmptyFolders(folder, ref result);
            return result;
        }

        private void PruneEmptyFolders(MaterialLibraryFolderVM folder, ref bool hasContent)
        {
            // For example, folder A holding an empty subfolder B and a profile p loses B, keeps p,
            // and reports content. A folder holding only empty subfolders is emptied and reports
            // none. Any item that is not a folder counts as content.
            ObservableCollection<MaterialLibraryMenuItemVM> observableCollection = new ObservableCollection<MaterialLibraryMenuItemVM>();
            foreach (MaterialLibraryMenuItemVM materialLibraryMenuItemVM in folder.Items)
            {
                MaterialLibraryFolderVM materialLibraryFolderVM = materialLibraryMenuItemVM as MaterialLibraryFolderVM;
                if (materialLibraryFolderVM != null)
                {
                    bool subFolderHasContent = false;
                    this.PruneEmptyFolders(materialLibraryFolderVM, ref subFolderHasContent);
                    if (subFolderHasContent)
                    {
                        observableCollection.Add(materialLibraryFolderVM);
                        hasContent = true;
                    }
                }
                else
                {
                    observableCollection.Add(materialLibraryMenuItemVM);
                    hasContent = true;
                }
            }
            // The folder's items are replaced with the kept list, keeping their original order.
            folder.ClearMaterialLibraryMenuItems();
            folder.AddMaterialLibraryMenuItems(observableCollection);
        }

        private bool CheckConfiguredFolders(string[] directories)
        {
            // The recursion only descends into directories that contain the config file. The first
            // one whose subdirectories check true sets the other constant and ends the loop.
            bool result = ROK.A(3968) != 0;
            foreach (string text in directories)
            {
                if (System.IO.Directory.GetFiles(text, ScanMasterDesignerMessage.FileName_DirConfigXml).Length != 0)
                {
                    if (this.CheckConfiguredFolders(Directory.GetDirectories(text)))
                    {
                        result = ROK.A(3976) != 0;
                        break;
                    }
                }
            }
            return result;
        }

        private void AddSubFolders(string path, MaterialLibraryFolderVM folder)
        {
            // Depth first: each subfolder's own subfolders are filled before its profiles are
            // added. A configured folder joins FolderItems after its descendants, so Root/A/B with
            // both configured gives [B, A]. Profiles lying directly in the starting path are not
            // added.
            string[] directories = Directory.GetDirectories(path);
            foreach (string text in directories)
            {
                MaterialLibraryFolderVM materialLibraryFolderVM = new MaterialLibraryFolderVM(text, this);
                this.AddSubFolders(text, materialLibraryFolderVM);
                this.AddProfiles(materialLibraryFolderVM.FilePath, materialLibraryFolderVM);
                if (System.IO.Directory.GetFiles(text, ScanMasterDesignerMessage.FileName_DirConfigXml).Length != 0)
                {
                    this.FolderItems.Add(materialLibraryFolderVM);
                }
                folder.AddMaterialLibraryMenuItems(materialLibraryFolderVM);
            }
        }

        private void AddProfiles(string path, MaterialLibraryFolderVM folder)
        {
            // Uses the same file pattern as FillMaterialLibraryFolder, but selection here calls
            // OnLibraryProfileSelected.
            string[] files = Directory.GetFiles(path, QOK.A(83632) + ScanMasterDesignerMessage.MaterialLibray_ProfileFileExtension);
            foreach (string filePath in files)
            {
                DelegateCommand<MaterialLibraryMenuItemVM> selectionCommand = new DelegateCommand<MaterialLibraryMenuItemVM>(this.OnLibraryProfileSelected);
                LaserProfileVM laserProfileVM = new LaserProfileVM(this, ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform)
                {
                    FilePath = filePath,
                    SelectionCommand = selectionCommand
                };
                folder.AddMaterialLibraryMenuItems(laserProfileVM);
            }
        }

        public void SelectShapes(IEnumerable<IxtadorShape> shapes)
        {
            // Count() enumerates the sequence once here. An empty selection falls back to document
            // scope through DeselectAll.
            if (shapes.Count<IxtadorShape>() == 0)
            {
                this.DeselectAll();
            }
            else
            {
                this.SelectedLayer = null;
                this.SelectedShapes = shapes;
                this.RefreshValues();
            }
        }

        public void SelectLayer(IxtadorLayer layer)
        {
            // A null layer leaves both fields null, which is document scope.
            this.SelectedShapes = null;
            this.SelectedLayer = layer;
            this.RefreshValues();
        }

        public void DeselectAll()
        {
            this.SelectedShapes = null;
            this.SelectedLayer = null;
            this.RefreshValues();
        }

        public void AttachUndoRedoStack(UndoRedoStack undoRedoStack)
        {
            // Each call adds another subscription, so attaching the same stack twice refreshes
            // twice on every undo or redo.
            undoRedoStack.AfterUndoAction += this.OnAfterUndo;
            undoRedoStack.AfterRedoAction += this.OnAfterRedo;
        }

        public void ApplyPropertyValue<T>(Action<IxtadorShape, LaserProperties, T> apply, T value)
        {
            // The shape branch runs in one undo group: each shape is cloned as the before state,
            // and the setter receives the shape and the shape's own properties object.
            if (this.SelectedShapes != null)
            {
                this.LaserPropertyBinderService.IssueNewToken(EMJ.UndoRedoToken_LaserPropertyExplorer_ShapeLaserPropertiesChange);
                ShapeCompositeIndexSearcher shapeIndexSearcher = new ShapeCompositeIndexSearcher(this.LaserPropertyBinderService.ShapeDocument);
                foreach (IxtadorShape ixtadorShape in this.SelectedShapes)
                {
                    IxtadorShape originalShape = ixtadorShape.Clone();
                    LaserProperties shapeLaserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(ixtadorShape);
                    apply(ixtadorShape, shapeLaserProperties, value);
                    this.LaserPropertyBinderService.ShapePropertyChanged(originalShape, ixtadorShape, shapeIndexSearcher);
                }
                this.LaserPropertyBinderService.ReturnToken();
            }
            else if (this.SelectedLayer != null)
            {
                // For a layer, the setter receives a null shape and the layer's own properties.
                // Shape-dependent steps, such as the image branch in SetMarkSpeed or the laser
                // on-delay mirroring, therefore only run in shape scope.
                this.LaserPropertyBinderService.IssueNewToken(EMJ.UndoRedoToken_LaserPropertyExplorer_LayerLaserPropertyChange);
                IxtadorLayer copyLayer = new IxtadorLayer();
                copyLayer.Copy(this.SelectedLayer);
                LaserProperties layerLaserProperties = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(this.SelectedLayer);
                apply(null, layerLaserProperties, value);
                this.LaserPropertyBinderService.LayerPropertyChanged(copyLayer, this.SelectedLayer);
            }
            else
            {
                this.LaserPropertyBinderService.IssueNewToken(EMJ.UndoRedoToken_LaserPrropertyExplorer_ProjectLaserPropertyChange);
                // Document scope keeps a clone of the image properties as the before state and
                // mutates the live object.
                LaserProperties previousProperties = this.LaserPropertyBinderService.ImageLaserProperties.Clone();
                apply(null, this.LaserPropertyBinderService.ImageLaserProperties, value);
                this.LaserPropertyBinderService.ImageLaserPropertiesChanged(previousProperties);
            }
            // The refresh happens here, but LaserSettingChanged does not; callers that need it
            // call it themselves, as the LaserVariable setter does.
            this.RefreshValues();
        }

        private void LoadPropertyValues(LaserPropertiesVM aggregate)
        {
            // Rows and shared states accumulate across calls, one call per selected shape, so they
            // must be reset first, which RefreshValues does.
            foreach (LaserRowVM property in this.GeneralLaserProperties)
            {
                property.AddValueFrom(aggregate);
            }
            foreach (LaserRowVM property in this.DelayLaserProperties)
            {
                property.AddValueFrom(aggregate);
            }
            foreach (LaserRowVM property in this.VelocityCompensationLaserProperties)
            {
                property.AddValueFrom(aggregate);
            }
            foreach (LaserRowVM property in this.AccuracyLaserProperties)
            {
                property.AddValueFrom(aggregate);
            }
            foreach (LaserRowVM property in this.LissajousWobbleLaserProperties)
            {
                property.AddValueFrom(aggregate);
            }
            foreach (LaserRowVM property in this.CircularWobbleLaserProperties)
            {
                property.AddValueFrom(aggregate);
            }
            foreach (LaserRowVM property in this.TableWobbleLaserProperties)
            {
                property.AddValueFrom(aggregate);
            }
            foreach (LaserRowVM property in this.WobbleSelectionLaserProperties)
            {
                property.AddValueFrom(aggregate);
            }
            this.useParentSettingsState.Add(aggregate.UseParentSettings);
            // The use-variable flag is derived from whether the item's variable name is non-empty.
            this.useVariableState.Add(!string.IsNullOrEmpty(aggregate.LaserVariable));
            this.laserVariableState.Add(aggregate.LaserVariable);
        }

        private void ResetPropertyValues()
        {
            foreach (LaserRowVM property in this.GeneralLaserProperties)
            {
                property.ResetValue();
            }
            foreach (LaserRowVM property in this.LissajousWobbleLaserProperties)
            {
                property.ResetValue();
            }
            foreach (LaserRowVM property in this.CircularWobbleLaserProperties)
            {
                property.ResetValue();
            }
            foreach (LaserRowVM property in this.TableWobbleLaserProperties)
            {
                property.ResetValue();
            }
            foreach (LaserRowVM property in this.WobbleSelectionLaserProperties)
            {
                property.ResetValue();
            }
            foreach (LaserRowVM property in this.DelayLaserProperties)
            {
                property.ResetValue();
            }
            foreach (LaserRowVM property in this.VelocityCompensationLaserProperties)
            {
                property.ResetValue();
            }
            foreach (LaserRowVM property in this.AccuracyLaserProperties)
            {
                property.ResetValue();
            }
            this.useParentSettingsState.Reset();
            this.useVariableState.Reset();
            this.laserVariableState.Reset();
        }

        private void ResetPropertyDefaults()
        {
            // After clearing values, rows in the general and wobble selection groups also rebuild
            // their choice lists.
            this.ResetPropertyValues();
            foreach (LaserRowVM property in this.GeneralLaserProperties)
            {
                property.RebuildChoices();
            }
            foreach (LaserRowVM property in this.WobbleSelectionLaserProperties)
            {
                property.RebuildChoices();
            }
        }

        public void RefreshValues()
        {
            this.ResetPropertyValues();
            // One aggregate is reused for all shapes: its Shape is reassigned and bound again for
            // each shape before its values are folded in.
            LaserPropertiesVM aggregate = new LaserPropertiesVM(this);
            if (this.SelectedShapes != null)
            {
                ShapeCompositeIndexSearcher shapeCompositeIndexSearcher = new ShapeCompositeIndexSearcher(this.LaserPropertyBinderService.ShapeDocument);
                LaserSettings laserSettings = this.LaserPropertyBinderService.LaserSettings;
                foreach (IxtadorShape shape in this.SelectedShapes)
                {
                    aggregate.Shape = shape;
                    aggregate.Bind(shapeCompositeIndexSearcher, laserSettings);
                    this.LoadPropertyValues(aggregate);
                }
            }
            else if (this.SelectedLayer != null)
            {
                aggregate.Layer = this.SelectedLayer;
                LaserSettings laserSettings = this.LaserPropertyBinderService.LaserSettings;
                // Layer and document scope bind without a searcher. At document scope neither
                // Shape nor Layer is set on the aggregate.
                aggregate.Bind(null, laserSettings);
                this.LoadPropertyValues(aggregate);
            }
            else
            {
                LaserSettings laserSettings = this.LaserPropertyBinderService.LaserSettings;
                aggregate.Bind(null, laserSettings);
                this.LoadPropertyValues(aggregate);
            }
            this.RefreshAllProperties();
            // The flag is raised only after the values are loaded and before any notification, so
            // setters reached through bindings while the notifications run are ignored. It is
            // cleared after the library reload.
            this.isRefreshing = true;
            this.RaisePropertyChanged(() => this.UseParentSettings);
            this.RaisePropertyChanged(() => this.ActiveVariables);
            this.RaisePropertyChanged(() => this.LaserVariable);
            this.RaisePropertyChanged(() => this.SelectedLaserVariable);
            this.RaisePropertyChanged(() => this.UseVariable);
            this.RaisePropertyChanged(() => this.CanAssignVariable);
            this.RaisePropertyChanged(() => this.CanAssignUseVariable);
            this.RaisePropertyChanged(() => this.CanAssignUseParentSettings);
            this.RaisePropertyChanged(() => this.MaterialLibraryFolderVM);
            this.RaisePropertyChanged(() => this.IsVelocityCompensationHeaderLableVisible);
            this.RaisePropertyChanged(() => this.IsAccuracyHeaderLableVisible);
            this.LoadMaterialLibraryItems();
            this.LoadMaterialLibraryFolders();
            this.isRefreshing = false;
        }

        internal void RebuildRows()
        {
            // Call after a unit change so labels are rebuilt. The new rows hold no values until
            // the next RefreshValues.
            this.CreateLaserProperties();
            this.RefreshAllProperties();
        }

        public void ResetDefaults()
        {
            // Clears values and rebuilds choices, then loads everything again for the current
            // scope.
            this.ResetPropertyDefaults();
            this.RefreshValues();
        }

        public LaserSettings LaserSettings
        {
            get
            {
                return this.LaserPropertyBinderService.LaserSettings;
            }
        }

        public void OnLaserPropertyValueChanged()
        {
        }

        public void OnLaserPropertyValueChanging()
        {
        }

        public float MarkingFieldBaseWidth
        {
            get
            {
                // A fixed value from a constant, not read from the document.
                return ROK.esw(4060);
            }
        }

        public bool ShowModulationAsFrequency
        {
            get
            {
                return this.LaserPropertyBinderService.ShowModulationAsFrequency;
            }
        }

        public bool ShowRepeatCount
        {
            get
            {
                // A fixed answer from a constant.
                return ROK.A(4064) != 0;
            }
        }

        public Unit Units
        {
            get
            {
                // The binder's current unit, which SetCircularWobbleSubType uses. Most other code
                // here uses ShapeDocument.Units instead.
                return this.LaserPropertyBinderService.CurrentUnit;
            }
        }

        public bool IsEditingAllowed
        {
            get
            {
                // A separate right from the two that CanEdit checks.
                return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ModifyProperties.LaserProperty);
            }
        }

        public void SelectItemInItemList(string filePath)
        {
        }

        public void CreateItemCollection()
        {
        }

        private void OnFolderItemSelected(MaterialLibraryMenuItemVM item)
        {
            // All three library selection handlers route to ApplyMaterialLibraryItem.
            this.ApplyMaterialLibraryItem(item);
        }

        private void SetLaserVariableIfChanged(IxtadorShape shape, LaserProperties properties, string variableName)
        {
            // Acts only when exactly one of the current and new names is empty, that is, when a
            // variable is linked or unlinked. For example, going from "" to "A" acts, while going
            // from "A" to "B" does nothing.
            if (string.IsNullOrEmpty(properties.VariableName) ^ string.IsNullOrEmpty(variableName))
            {
                properties.SetLaserVariable(this.LaserPropertyBinderService.LaserVariables.Where(variable => variable.LaserProperties.VariableName == variableName).FirstOrDefault<LaserVariable>(), this.LaserPropertyBinderService.LaserVariableService);
            }
        }

        private void SetLaserVariable(IxtadorShape shape, LaserProperties properties, string variableName)
        {
            // Exact name match; the first variable with that name wins, and null is passed when
            // none has it.
            properties.SetLaserVariable(this.LaserPropertyBinderService.LaserVariables.Where(variable => variable.LaserProperties.VariableName == variableName).FirstOrDefault<LaserVariable>(), this.LaserPropertyBinderService.LaserVariableService);
        }

        private bool MatchesLaserVariable(LaserVariable variable)
        {
            // Predicate used by SelectedLaserVariable, with ordinal equality against the current
            // name.
            return variable.LaserProperties.VariableName == this.LaserVariable;
        }

        private void ShowVariableEditor()
        {
            // An empty name is passed when no variable is selected or the selected one has no
            // properties. The panel refreshes afterwards so any change made through the binder
            // shows.
            string variableName = (this.SelectedLaserVariable != null) ? ((this.SelectedLaserVariable.LaserProperties != null) ? this.SelectedLaserVariable.LaserProperties.VariableName : string.Empty) : string.Empty;
            this.LaserPropertyBinderService.UpdatePropertyPageUi(this.LaserPropertyBinderService.ShapeDocument.Units, this.GetCurrentLaserProperties(), variableName);
            this.RefreshValues();
        }

        private void ExecuteCopyLaserProperties()
        {
            this.CopyLaserProperties();
        }

        private void ExecutePasteLaserProperties()
        {
            this.PasteLaserProperties();
        }

        private void ExecuteSaveLaserProperties()
        {
            this.SaveLaserProperties();
        }

        private void ExecuteAssignFromMaterialLibrary()
        {
            this.AssignFromMaterialLibrary();
        }

        private void OnProfileItemSelected(MaterialLibraryMenuItemVM item)
        {
            this.ApplyMaterialLibraryItem(item);
        }

        private void SetLaserOnDelay(IxtadorShape shape, LaserProperties properties, int value)
        {
            // Images whose pixel modulation equals a constant also take the delay as their
            // settling time, and the binder is told that the raster settings changed.
            properties.LaserOnDelay = value;
            IxtadorImage ixtadorImage = shape as IxtadorImage;
            if (ixtadorImage != null)
            {
                ImageProperties imageProperties = ixtadorImage.Extender.GetProperty<ImageProperties>(QOK.A(81792));
                if ((int)imageProperties.PixelModulation == ROK.A(4068))
                {
                    imageProperties.SettlingTime = (float)value;
                    this.LaserPropertyBinderService.ImageRasterSettingsChanged();
                }
            }
        }

        private void ExecuteShowWobblePatterns()
        {
            this.ShowWobblePatterns();
        }

        private void ExecuteEditWobblePattern()
        {
            this.EditWobblePattern();
        }

        private void OnLibraryProfileSelected(MaterialLibraryMenuItemVM item)
        {
            this.ApplyMaterialLibraryItem(item);
        }

        /// <summary>
        /// True only while RefreshValues raises its notifications. Setters for UseParentSettings
        /// and LaserVariable check it and ignore writes while it is set.
        /// </summary>
        private bool isRefreshing;

        /// <summary>
        /// Accumulates each item's inheritance flag between a reset and the end of a refresh; null
        /// means the items disagree.
        /// </summary>
        private SharedFlagState useParentSettingsState;

        /// <summary>
        /// Accumulates whether each item has a variable name.
        /// </summary>
        private SharedFlagState useVariableState;

        /// <summary>
        /// Accumulates each item's variable name.
        /// </summary>
        private SharedTextState laserVariableState;

        /// <summary>
        /// Set once in the constructor. LoadMaterialLibraryItems creates the folder at this path if
        /// it is missing, then scans it.
        /// </summary>
        private string materialLibraryPath;
    }
}
