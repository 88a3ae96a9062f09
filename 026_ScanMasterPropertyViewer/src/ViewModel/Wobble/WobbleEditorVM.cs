/*
 * Edits wobble patterns of three kinds (Lissajous, custom X/Y table, and circular with three
 * subtypes) and saves them as recipe files. Items enter wobbleItemList through
 * AddExistingWobbleRecepeList or AddWobblePattern, and a single applied pattern is shown through
 * SetupUIForCurrentlyDisplyWobblePattern. Choosing an index runs UpdateUIOfSelectedWobble and then
 * SetupUIForSelectedWobble, which copy the selected pattern's values into store-backed properties
 * and show the matching parameter grid and plot. Those property setters write user edits back into
 * the same pattern object, set IsModified, and raise redraw events, while private bool flags mute
 * the events during the copy. SaveWobbleRecipe and DoDeletePattern write or remove recipe files
 * through WobbleUtil.
 */
using ScanMaster;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMaster.PropertyViewer.View.Wobble;

namespace ScanMaster.PropertyViewer.ViewModel.Wobble
{
    /// <summary>
    /// Most values live in the base class store through GetFromStore and SetToStore, each called
    /// with a lambda naming the property; only the item list, the distance unit and the redraw gate
    /// flags are plain fields.
    /// </summary>
    public class WobbleEditorVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Backing list for WobbleItemList, created in the constructor; the public setter can
        /// replace it, and most methods here index it without a null check.
        /// </summary>
        private ObservableCollection<WPatternItem> wobbleItemList;
        /// <summary>
        /// Gate for RefreshTablePatternGraph and for the confirmation prompt in
        /// EnableControlPoints; it is false while SetupUIForSelectedWobble copies a custom pattern
        /// in, so loading neither redraws per field nor asks the user before switching control
        /// points on.
        /// </summary>
        bool RasterGraphTextUpdatable = false;
        /// <summary>
        /// This flag gates RefreshLissajousWobblePatternGraph. It starts false and becomes true
        /// only after a Lissajous item has been loaded, so Lissajous edits raise no redraw event
        /// before that.
        /// </summary>
        private bool TableWobblePlotDataUpdatable = false;
        /// <summary>
        /// Second gate for both table redraw methods. Only the TableControlPointCount setter sets
        /// it to true and nothing here clears it, so table events stay silent until a custom
        /// pattern's control point count has been assigned once.
        /// </summary>
        bool TablePlotUpdatable = false;
        /// <summary>
        /// Gate for RefreshCircularPatternGraph, cleared while a circular pattern's values are
        /// copied into the properties and set again before the single redraw that follows.
        /// </summary>
        bool PatternEditUpdateCircularThickness = false;
        /// <summary>
        /// Current distance unit; it picks the width and thickness labels and decides whether
        /// AddWobblePattern divides new Lissajous widths and circular thicknesses by 1000.
        /// </summary>
        UnitType WobbleDistyanceUnit = UnitType.Millimeter;
        /// <summary>
        /// Redraw notifications for the plots; each is raised with empty EventArgs by its Refresh
        /// method, and only while that method's gate flags are true.
        /// </summary>
        public event EventHandler<EventArgs> ActionLissajousPatternDataChanged;
        public event EventHandler<EventArgs> ActionTablePatternDataChanged;
        public event EventHandler<EventArgs> ActionTablePatternTimeGraphDataChanged;
        public event EventHandler<EventArgs> ActionCircularPatternDataChanged;
        /// <summary>
        /// Setting the unit resets the range limits and the default speeds. For Micrometer each
        /// value is the millimetre constant divided by 1000, so a constant of 2.0 becomes 0.002;
        /// every other unit uses the constants unchanged. The frequency limits are set the same way
        /// in every case. Because LissajousSpeedValue, CircularSpeedValue and TableSpeedValue have
        /// redrawing setters, a unit change can raise redraw events when their gates are open.
        /// </summary>
        public UnitType DistanceUnit { get { return WobbleDistyanceUnit; } set { WobbleDistyanceUnit = value; if (WobbleDistyanceUnit == UnitType.Micrometer) { LissajousXWidthMin = WobbleConstants.LissajousXWidthMinInMM / 1000.0F; LissajousXWidthMax = WobbleConstants.LissajousXWidthMaxInMM / 1000.0F; LissajousTimePlotSpeedMin = WobbleConstants.LissajousTimePlotSpeedMinInMM / 1000.0F; LissajousTimePlotSpeedMax = WobbleConstants.LissajousTimePlotSpeedMaxInMM / 1000.0F; LissajousSpeedValue = WobbleConstants.LissajousTimePlotDefaultSpeedInMM / 1000.0F; CircularThicknessMax = WobbleConstants.CircularThicknessMaxinMM / 1000.0F; CircularThicknessMin = WobbleConstants.CircularThicknessMininMM / 1000.0F; CircularSpeedValue = WobbleConstants.LissajousTimePlotDefaultSpeedInMM / 1000.0F; CustomTimePlotSpeedMin = WobbleConstants.CustomTimePlotSpeedMinInMM / 1000.0F; CustomTimePlotSpeedMax = WobbleConstants.CustomTimePlotSpeedMaxInMM / 1000.0F; TableSpeedValue = WobbleConstants.LissajousTimePlotDefaultSpeedInMM / 1000.0F; TimeGraphSpeedText = "(mm/s)"; } else if (WobbleDistyanceUnit == UnitType.Millimeter) { LissajousXWidthMin = WobbleConstants.LissajousXWidthMinInMM; LissajousXWidthMax = WobbleConstants.LissajousXWidthMaxInMM; LissajousTimePlotSpeedMin = WobbleConstants.LissajousTimePlotSpeedMinInMM; LissajousTimePlotSpeedMax = WobbleConstants.LissajousTimePlotSpeedMaxInMM; LissajousSpeedValue = WobbleConstants.LissajousTimePlotDefaultSpeedInMM; CircularThicknessMax = WobbleConstants.CircularThicknessMaxinMM; CircularThicknessMin = WobbleConstants.CircularThicknessMininMM; CircularSpeedValue = WobbleConstants.LissajousTimePlotDefaultSpeedInMM; CustomTimePlotSpeedMin = WobbleConstants.CustomTimePlotSpeedMinInMM; CustomTimePlotSpeedMax = WobbleConstants.CustomTimePlotSpeedMaxInMM; TimeGraphSpeedText = "(mm/s)"; } else { LissajousXWidthMin = WobbleConstants.LissajousXWidthMinInMM; LissajousXWidthMax = WobbleConstants.LissajousXWidthMaxInMM; LissajousTimePlotSpeedMin = WobbleConstants.LissajousTimePlotSpeedMinInMM; LissajousTimePlotSpeedMax = WobbleConstants.LissajousTimePlotSpeedMaxInMM; LissajousSpeedValue = WobbleConstants.LissajousTimePlotDefaultSpeedInMM; CircularThicknessMax = WobbleConstants.CircularThicknessMaxinMM; CircularThicknessMin = WobbleConstants.CircularThicknessMininMM; CircularSpeedValue = WobbleConstants.LissajousTimePlotDefaultSpeedInMM; CustomTimePlotSpeedMin = WobbleConstants.CustomTimePlotSpeedMinInMM; CustomTimePlotSpeedMax = WobbleConstants.CustomTimePlotSpeedMaxInMM; TableSpeedValue = WobbleConstants.LissajousTimePlotDefaultSpeedInMM; TimeGraphSpeedText = "(mm/s)"; } LissajousXFreqMin = WobbleConstants.LissajousXFreqMin; LissajousXFreqMax = WobbleConstants.LissajousXFreqMax; } }
        /// <summary>
        /// Returns the instance held in wobbleItemList; assigning replaces the field directly, with
        /// no store call or change notification from this setter.
        /// </summary>
        public ObservableCollection<WPatternItem> WobbleItemList { get { return wobbleItemList; } set { wobbleItemList = value; } }
        /// <summary>
        /// Set only by the SelectedWPatternItem setter; SaveWobbleRecipe branches on it to choose
        /// which of the item's three pattern references to write.
        /// </summary>
        public WobblePatternType SelectedWobblePatternType { get; private set; }
        /// <summary>
        /// Unit label for the speed axis of the time plots; every DistanceUnit branch and the
        /// constructor assign the same text.
        /// </summary>
        public string TimeGraphSpeedText { get { return GetFromStore(() => TimeGraphSpeedText); } set { SetToStore(() => TimeGraphSpeedText, value);} }
        /// <summary>
        /// Widths for the two top layout columns, assigned in the constructor and by the
        /// RecipePanelVisibility setter.
        /// </summary>
        public int TopSectionLeftColumnLength { get { return GetFromStore(() => TopSectionLeftColumnLength); } set { SetToStore(() => TopSectionLeftColumnLength, value); } }
        public int TopSectionRightColumnLength { get { return GetFromStore(() => TopSectionRightColumnLength); } set { SetToStore(() => TopSectionRightColumnLength, value); } }
        public WPatternItem SelectedWPatternItem
        {
            set
            { 
                // Stores the item, then mirrors its name and pattern type into
                // SelectedWobbleRecipeName and SelectedWobblePatternType, which the delete and
                // save paths read; value must be non-null because both are read from it.
                SetToStore(() => SelectedWPatternItem, value);
                SelectedWobbleRecipeName = value.Name;
                SelectedWobblePatternType = value.WobblePatternType;
            }
            get { return GetFromStore(() => SelectedWPatternItem); }
        }
        public string RecipePanelVisibility 
        {
            get
            {
                return GetFromStore(() => RecipePanelVisibility);
            }
            set
            {
                bool status =  SetToStore(() => RecipePanelVisibility, value);
                // Column widths follow the visibility value: AddWobbleVisibility or
                // AddWobbleCollapsed gives 80 and 0, AddWobbleVisible gives 35 and 200, and any
                // other string leaves both widths as they were.
                if (value == AppDialogInfo.AddWobbleVisibility || value == AppDialogInfo.AddWobbleCollapsed)
                {
                    TopSectionLeftColumnLength = 80;
                    TopSectionRightColumnLength = 0;
                }
                else if (value == AppDialogInfo.AddWobbleVisible)
                {
                    TopSectionLeftColumnLength = 35;
                    TopSectionRightColumnLength = 200;
                }
            }
        }
        /// <summary>
        /// Private setter: only the selection setter and a successful save-as change this name, and
        /// the delete and update paths build file names from it.
        /// </summary>
        public string SelectedWobbleRecipeName { get { return GetFromStore(() => SelectedWobbleRecipeName); } private set { SetToStore(() => SelectedWobbleRecipeName, value); } }
        /// <summary>
        /// DisplayAllItems is list editing with updates to files in the profile folder;
        /// DisplayCurrentItem is one applied pattern saved through a save-as dialog.
        /// </summary>
        public WobbleEditDisplyMode WobbleEditDisplyMode { get { return GetFromStore(() => WobbleEditDisplyMode); } set { SetToStore(() => WobbleEditDisplyMode, value); } }
        /// <summary>
        /// Defaults are assigned while SelectedWPatternItem is still null, so every property setter
        /// below skips its write into a pattern and none of them marks anything modified.
        /// </summary>
        public WobbleEditorVM()
        {
            TableWobblePlotDataUpdatable = false;

            // Left true, so circular redraw requests are not muted by default; the table and
            // Lissajous gates stay false until a pattern of that kind is loaded.
            PatternEditUpdateCircularThickness = true;
            WobbleDistyanceUnit = UnitType.Millimeter;
            this.wobbleItemList = new ObservableCollection<WPatternItem>();
            SelectedWobbleRecipeName = string.Empty;
            // This setter already applies widths 35 and 200; the two assignments after it set the
            // same values.
            RecipePanelVisibility = AppDialogInfo.AddWobbleVisible;
            TopSectionLeftColumnLength = 35;
            TopSectionRightColumnLength = 200;

            // Lissajous and table speeds share the Lissajous default speed and frequency
            // constants, while the circular speed and frequency use their own constants.
            LissajousSpeedValue = WobbleConstants.LissajousTimePlotDefaultSpeedInMM;
            LissajousDesiredFreqValue = WobbleConstants.LissajousTimePlotDefaultFreqInHz;

            TableSpeedValue = WobbleConstants.LissajousTimePlotDefaultSpeedInMM;
            TableDesiredFreqValue = WobbleConstants.LissajousTimePlotDefaultFreqInHz;

            CircularSpeedValue = WobbleConstants.CircularTimePlotDefaultSpeedInMM;
            CircularDesiredFreqValue = WobbleConstants.CircularTimePlotDefaultFreqInHz;
            // Default for CircularOverlapPct; for a ConstantPeriod pattern the same property's
            // setter writes the pattern's Period instead.
            CircularOverlapPct = WobbleConstants.CircularOverlapPctDefualt;


            // Assigned while RasterGraphTextUpdatable is still false and with value false, so the
            // setter takes its quiet path with no prompt.
            EnableControlPoints = false;
            RasterGraphTextUpdatable = false;

            // Millimetre limits, matching the default unit set above; DistanceUnit recomputes the
            // width limits when the unit changes.
            LissajousXWidthMin = WobbleConstants.LissajousXWidthMinInMM;
            LissajousXWidthMax = WobbleConstants.LissajousXWidthMaxInMM;
            LissajousXFreqMin = WobbleConstants.LissajousXFreqMin;
            LissajousXFreqMax = WobbleConstants.LissajousXFreqMax;

            LissajousTimePlotSpeedMin = WobbleConstants.LissajousTimePlotSpeedMinInMM;
            LissajousTimePlotSpeedMax = WobbleConstants.LissajousTimePlotSpeedMaxInMM;

            CustomTimePlotSpeedMin = WobbleConstants.CustomTimePlotSpeedMinInMM;
            CustomTimePlotSpeedMax = WobbleConstants.CustomTimePlotSpeedMaxInMM;

            CircularPeriodMin = WobbleConstants.CircularPeriodMin;
            CircularPeriodMax = WobbleConstants.CircularPeriodMax;
            // Starting period for ConstantPeriod patterns; SetupUIForSelectedWobble replaces it
            // with a loaded pattern's period.
            CircularPeriod = WobbleConstants.CircularPeriodChangeValue;

            TimeGraphSpeedText = "(mm/s)";
        }

        #region Commands
        /// <summary>
        /// Each getter returns a new DelegateCommand wrapping a private handler, so every read of
        /// the property yields a fresh command object.
        /// </summary>
        public DelegateCommand SaveRecipe { get { return new DelegateCommand(SaveWobbleRecipe); } }
        public DelegateCommand AddNewPattern { get { return new DelegateCommand(AddWobblePattern); } }
        public DelegateCommand DeletePattern { get { return new DelegateCommand(DoDeletePattern); } }
        public DelegateCommand LoadTablePatFromCSV { get { return new DelegateCommand(LoadTablePatFromCSVFile); } }
        public DelegateCommand SaveAsCSVFile { get { return new DelegateCommand(SaveTablePatFromCSVFile); } }

        /// <summary>
        /// Opens the add dialog, builds a pattern with default values for the chosen kind, inserts
        /// it at the top of the list and selects it. The item exists only in memory with IsModified
        /// false; no file is written until the user saves.
        /// </summary>
        private void AddWobblePattern()
        {
            AddWobble addWobbleWindow = new AddWobble();
            var wobbleViewModel = new RWobbleAddViewModel();
            wobbleViewModel.SelectedWobbleType = AppDialogInfo.WobbleLissajous;
            foreach (WPatternItem item in wobbleItemList)
            {
                wobbleViewModel.WobbleNameList.Add(item.Name);
            }

            addWobbleWindow.DataContext = wobbleViewModel;
            bool? status = WindowHelper.ShowDialog(addWobbleWindow);
            // Only a dialog result of true adds an item; otherwise the list is left as it was.
            if (status.Value == true)
            {
                WPatternItem addedWobbleItem = null;
                if (wobbleViewModel.SelectedWobbleType == AppDialogInfo.WobbleLissajous)
                {
                    float xWidth = WobbleConstants.LissajousDefaultXWidthInMM;
                    float xFreq = WobbleConstants.LissajousDefaultXFrequency;

                    // Defaults are millimetre constants; in micrometre mode the width is divided
                    // by 1000, the same scaling DistanceUnit applies to the limits.
                    if(WobbleDistyanceUnit == UnitType.Micrometer)
                    {
                        xWidth = xWidth / 1000.0F;
                    }
                    // X and Y get the same width and the same frequency, and the single default
                    // phase is passed as the last argument.
                    LissajousWobblePattern lissajous = new LissajousWobblePattern( xWidth, xWidth, xFreq, xFreq, WobbleConstants.LissajousDefaultPhase);
                    addedWobbleItem = new WPatternItem();
                    addedWobbleItem.Name = wobbleViewModel.WobbleName;
                    addedWobbleItem.IsSelected = false;
                    addedWobbleItem.LissajousWobblePattern = lissajous;
                    addedWobbleItem.WobblePatternType = WobblePatternType.Lissajous;
                    addedWobbleItem.IsModified = false;
                }
                else if (wobbleViewModel.SelectedWobbleType == AppDialogInfo.WobbleTable)
                {
                    // Five control points are filled from constants, so CPointsInitCount must be
                    // at least 5 or the write at index 4 throws IndexOutOfRangeException.
                    double[] cPointX = new double[WobbleConstants.CPointsInitCount];
                    double[] cPointY = new double[WobbleConstants.CPointsInitCount];

                    cPointX[0] = WobbleConstants.CPointsInitialX1Value;
                    cPointY[0] = WobbleConstants.CPointsInitialY1Value;

                    cPointX[1] = WobbleConstants.CPointsInitialX2Value;
                    cPointY[1] = WobbleConstants.CPointsInitialY2Value;

                    cPointX[2] = WobbleConstants.CPointsInitialX3Value;
                    cPointY[2] = WobbleConstants.CPointsInitialY3Value;

                    cPointX[3] = WobbleConstants.CPointsInitialX4Value;
                    cPointY[3] = WobbleConstants.CPointsInitialY4Value;

                    cPointX[4] = WobbleConstants.CPointsInitialX5Value;
                    cPointY[4] = WobbleConstants.CPointsInitialY5Value;

                    float[] X = new float[WobbleConstants.CPointsValuesCount];
                    float[] Y = new float[WobbleConstants.CPointsValuesCount];

                    Random rand = new Random();
                    // Only indices 0, 3, 6 and so on get a random value; the rest stay 0. Each
                    // value is n/10000 for n in [-1000, 1000), so it lies between -0.1 and 0.0999,
                    // and X and Y receive the same number. For n = -250 both X[i] and Y[i] become
                    // -0.025.
                    for (int i = 0; i < WobbleConstants.CPointsValuesCount; i = i + 3)
                    {
                        int n = rand.Next(-1000, 1000);
                        X[i] = n / 10000.0F;
                        Y[i] = n / 10000.0F;
                    }
                    // The control point arrays are attached with EnableControlPoints false, so the
                    // new table starts with control points switched off.
                    CustomWobblePattern table = new CustomWobblePattern(X, Y, WobbleConstants.TableWobbleXDefaultFreqInHz, WobbleConstants.TableWobbleYDefaultFreqInHz);
                    table.CPointXVals = cPointX;
                    table.CPointYVals = cPointY;
                    table.EnableControlPoints = false;

                    addedWobbleItem = new WPatternItem();
                    addedWobbleItem.Name = wobbleViewModel.WobbleName;
                    addedWobbleItem.IsSelected = false;
                    addedWobbleItem.CustomWobblePattern = table;
                    addedWobbleItem.WobblePatternType = WobblePatternType.Custom;
                    addedWobbleItem.IsModified = false;
                }
                else if (wobbleViewModel.SelectedWobbleType == AppDialogInfo.WobbleCircular)
                {
                    float cirThickness = WobbleConstants.CircularDefaultThicknessInMM;

                    if (WobbleDistyanceUnit == UnitType.Micrometer)
                    {
                        cirThickness = cirThickness / 1000.0F;
                    }
                    // A new circular pattern is always the ConstantFluence subtype with the
                    // default overlap; the subtype can be changed afterward through
                    // CircularWobbleSubType.
                    CircularWobblePattern circular = new ConstantFluenceCircularWobblePattern(cirThickness, WobbleConstants.CircularOverlapPctDefualt);

                    addedWobbleItem = new WPatternItem();
                    addedWobbleItem.Name = wobbleViewModel.WobbleName;
                    addedWobbleItem.IsSelected = false;
                    addedWobbleItem.CircularWobblePattern = circular;
                    addedWobbleItem.WobblePatternType = WobblePatternType.Circular;
                    addedWobbleItem.IsModified = false;
                }

                // Stays null when the dialog returns a type string that matches none of the three
                // kinds, and then nothing is added.
                if (addedWobbleItem != null)
                {
                    // Inserting at index 0 shifts the other items down; setting SelectedListIndex
                    // to 0 then runs UpdateUIOfSelectedWobble, which reads item 0 again and shows
                    // its grid and plot.
                    wobbleItemList.Insert(0, addedWobbleItem);
                    SelectedWPatternItem = addedWobbleItem;
                    SelectedListIndex = 0;
                }
            }
        }
        /// <summary>
        /// The setter doubles as the selection trigger: after storing the index it loads the item
        /// at that index into the editor.
        /// </summary>
        public int SelectedListIndex { get { return GetFromStore(() => SelectedListIndex); } set { SetToStore(() => SelectedListIndex, value); UpdateUIOfSelectedWobble(); } }
        /// <summary>
        /// Visibility properties hold strings from AppDialogInfo; SetupUIForSelectedWobble sets all
        /// six so that only the selected kind's grid and plot use AddWobbleVisible.
        /// </summary>
        public string CircularParamGridVisibility { get { return GetFromStore(() => CircularParamGridVisibility); } set { SetToStore(() => CircularParamGridVisibility, value); } }
        public string LissajousParamGridVisibility { get { return GetFromStore(() => LissajousParamGridVisibility); } set { SetToStore(() => LissajousParamGridVisibility, value); } }
        public string TableParamGridVisibility { get { return GetFromStore(() => TableParamGridVisibility); } set { SetToStore(() => TableParamGridVisibility, value); } }
        public string LissajousParamPlotVisibility { get { return GetFromStore(() => LissajousParamPlotVisibility); } set { SetToStore(() => LissajousParamPlotVisibility, value); } }
        public string TableParamPlotVisibility { get { return GetFromStore(() => TableParamPlotVisibility); } set { SetToStore(() => TableParamPlotVisibility, value); } }
        public string CircularParamPlotVisibility { get { return GetFromStore(() => CircularParamPlotVisibility); } set { SetToStore(() => CircularParamPlotVisibility, value); } }

        /// <summary>
        /// Does nothing on a null or empty list. Otherwise SelectedListIndex must be a valid index
        /// into the list; the item there becomes the selection and its values are copied into the
        /// editor.
        /// </summary>
        private void UpdateUIOfSelectedWobble()
        {
            if (this.wobbleItemList == null || this.wobbleItemList.Count == 0)
            {
                return;
            }
            if (this.wobbleItemList[SelectedListIndex] != null)
            {
                this.SelectedWPatternItem = this.wobbleItemList[this.SelectedListIndex];
                SetupUIForSelectedWobble();
            }
        }

        /// <summary>
        /// Copies the selected item's pattern into the bound properties for its kind. For each kind
        /// the matching redraw gate is closed during the copy, so the setters raise no event one by
        /// one, and reopened for a single redraw. The values come from the pattern itself, so the
        /// write-back comparisons in the setters find them equal and IsModified stays as it was.
        /// </summary>
        private void SetupUIForSelectedWobble()
        {
            if (SelectedWPatternItem.WobblePatternType == WobblePatternType.Lissajous)
            {
                TableParamGridVisibility = AppDialogInfo.AddWobbleCollapsed;
                LissajousParamGridVisibility = AppDialogInfo.AddWobbleVisible;
                CircularParamGridVisibility = AppDialogInfo.AddWobbleCollapsed;

                LissajousParamPlotVisibility = AppDialogInfo.AddWobbleVisible;
                // Plots of the other kinds get AddWobbleVisibility, while grids of the other kinds
                // get AddWobbleCollapsed.
                TableParamPlotVisibility = AppDialogInfo.AddWobbleVisibility;
                CircularParamPlotVisibility = AppDialogInfo.AddWobbleVisibility;

                TableWobblePlotDataUpdatable = false;
                LissajousXWidth = SelectedWPatternItem.LissajousWobblePattern.XWidth;
                LissajousYWidth = SelectedWPatternItem.LissajousWobblePattern.YWidth;
                LissajousXFrequency = SelectedWPatternItem.LissajousWobblePattern.XFrequency;
                LissajousYFrequency = SelectedWPatternItem.LissajousWobblePattern.YFrequency;
                // The single phase property is read from and written to XPhase only.
                LissajousPhase = SelectedWPatternItem.LissajousWobblePattern.XPhase;

                TableWobblePlotDataUpdatable = true;

                // One redraw after all five values are loaded, now that the gate is open again.
                RefreshLissajousWobblePatternGraph();
            }
            else if (SelectedWPatternItem.WobblePatternType == WobblePatternType.Custom)
            {
                // Closing this gate mutes RefreshTablePatternGraph, which the
                // TableControlPointCount setter calls, and makes the EnableControlPoints setter
                // skip its overwrite prompt when a stored pattern has control points enabled.
                RasterGraphTextUpdatable = false;
                TableParamGridVisibility = AppDialogInfo.AddWobbleVisible;
                LissajousParamGridVisibility = AppDialogInfo.AddWobbleCollapsed;
                CircularParamGridVisibility = AppDialogInfo.AddWobbleCollapsed;

                LissajousParamPlotVisibility = AppDialogInfo.AddWobbleVisibility;
                TableParamPlotVisibility = AppDialogInfo.AddWobbleVisible;
                CircularParamPlotVisibility = AppDialogInfo.AddWobbleVisibility;

                TableXFrequency = SelectedWPatternItem.CustomWobblePattern.XFrequency;
                TableYFrequency = SelectedWPatternItem.CustomWobblePattern.YFrequency;
                CPointXVals = SelectedWPatternItem.CustomWobblePattern.CPointXVals;
                CPointYVals = SelectedWPatternItem.CustomWobblePattern.CPointYVals;
                // TableXValues and the control point setters also assign back into
                // SelectedWPatternItem.CustomWobblePattern, which here receives the references it
                // already holds.
                TableXValues = SelectedWPatternItem.CustomWobblePattern.X;
                TableYValues = SelectedWPatternItem.CustomWobblePattern.Y;
                TablePatternDataNeedToPlot = false;
                EnableControlPoints = SelectedWPatternItem.CustomWobblePattern.EnableControlPoints;
                // The count setter also sets TablePlotUpdatable to true, opening the second table
                // gate before the refresh below.
                TableControlPointCount = SelectedWPatternItem.CustomWobblePattern.CPointXVals.Length;
                RasterGraphTextUpdatable = true;

                // With both table gates now open this raises ActionTablePatternDataChanged once.
                RefreshTablePatternGraph();
            }
            else if (SelectedWPatternItem.WobblePatternType == WobblePatternType.Circular)
            {
                TableParamGridVisibility = AppDialogInfo.AddWobbleCollapsed;
                LissajousParamGridVisibility = AppDialogInfo.AddWobbleCollapsed;
                CircularParamGridVisibility = AppDialogInfo.AddWobbleVisible;

                LissajousParamPlotVisibility = AppDialogInfo.AddWobbleVisibility;
                TableParamPlotVisibility = AppDialogInfo.AddWobbleVisibility;
                CircularParamPlotVisibility = AppDialogInfo.AddWobbleVisible;

                // Each subtype is read through its concrete class. Fluence and overlap patterns
                // fill CircularOverlapPct and show the overlap control; the period pattern fills
                // CircularPeriod and shows the period control.
                if (SelectedWPatternItem.CircularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantFluence)
                {
                    // Muting circular redraws stops the assignments below from each raising
                    // ActionCircularPatternDataChanged. The value given to CircularWobbleSubType
                    // equals the pattern's own subtype, so its setter keeps the pattern object.
                    PatternEditUpdateCircularThickness = false;
                    CircularThickness = SelectedWPatternItem.CircularWobblePattern.Thickness;
                    CircularOverlapPct = ((ConstantFluenceCircularWobblePattern)SelectedWPatternItem.CircularWobblePattern).OverlapPercentage;
                    CircularWobbleSubType = CircularWobbleSubType.ConstantFluence;

                    CircularOverlapVisbility = AppDialogInfo.AddWobbleVisible;
                    CircularPeriodVisibility = AppDialogInfo.AddWobbleVisibility;

                    // Reopens the gate so the following refresh raises exactly one event.
                    PatternEditUpdateCircularThickness = true;
                    RefreshCircularPatternGraph();
                }
                else if (SelectedWPatternItem.CircularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantOverlap)
                {
                    PatternEditUpdateCircularThickness = false;
                    CircularThickness = SelectedWPatternItem.CircularWobblePattern.Thickness;
                    CircularOverlapPct = ((ConstantOverlapCircularWobblePattern)SelectedWPatternItem.CircularWobblePattern).OverlapPercentage;
                    CircularWobbleSubType = CircularWobbleSubType.ConstantOverlap;

                    CircularOverlapVisbility = AppDialogInfo.AddWobbleVisible;
                    CircularPeriodVisibility = AppDialogInfo.AddWobbleVisibility;

                    PatternEditUpdateCircularThickness = true;
                    RefreshCircularPatternGraph();
                }
                else if (SelectedWPatternItem.CircularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantPeriod)
                {
                    PatternEditUpdateCircularThickness = false;
                    CircularThickness = SelectedWPatternItem.CircularWobblePattern.Thickness;
                    // Only CircularPeriod is loaded here; CircularOverlapPct keeps whatever value
                    // it held before.
                    CircularPeriod = ((ConstantPeriodCircularWobblePattern)SelectedWPatternItem.CircularWobblePattern).Period;
                    CircularWobbleSubType = CircularWobbleSubType.ConstantPeriod;

                    CircularOverlapVisbility = AppDialogInfo.AddWobbleVisibility;
                    CircularPeriodVisibility = AppDialogInfo.AddWobbleVisible;

                    PatternEditUpdateCircularThickness = true;
                    RefreshCircularPatternGraph();
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, deletes the recipe file for the selected name, and removes the
        /// item from the list and moves the selection only when the file deletion reports success.
        /// </summary>
        private void DoDeletePattern() 
        {
            // Without a selection nothing happens, and answering No leaves both the file and the
            // list untouched.
            if (SelectedWPatternItem != null)
            {
                string message = "Are you sure to delete the wobble recipe '" + SelectedWobbleRecipeName + "'";

                System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show(message, "Delete?",
                                                        System.Windows.MessageBoxButton.YesNo,
                                                        System.Windows.MessageBoxImage.Question);
                if (result == System.Windows.MessageBoxResult.Yes)
                {
                    // The file name is WobbleRecipeName, then the recipe name, then
                    // WobbleRecipeExtension, inside ProfileFolder; SaveWobbleRecipe builds the
                    // same name for updates.
                    string fileFullName = WobbleConstants.WobbleRecipeName + SelectedWobbleRecipeName + WobbleConstants.WobbleRecipeExtension;
                    string filePath = Path.Combine(ApplicationFolders.ProfileFolder, fileFullName);

                    // currIndex is the index to select after removal. When the first item is
                    // deleted it becomes 1 if other items exist; otherwise the loop stops at the
                    // first item whose name matches, so it equals that item's index, or the list
                    // count when no name matches.
                    int currIndex = 0;
                    if (wobbleItemList[0].Name == SelectedWobbleRecipeName)
                    {
                        if (wobbleItemList.Count > 1)
                        { currIndex = 1; }
                    }
                    else
                    {
                        foreach (WPatternItem item in wobbleItemList)
                        {
                            if (item.Name == SelectedWobbleRecipeName)
                            {
                                break;
                            }
                            currIndex += 1;
                        }
                    }
                    if (WobbleUtil.DeleteWobbleRecipeFile(filePath))
                    {
                        bool removed = wobbleItemList.Remove(SelectedWPatternItem);
                        // Clamps to the new last index. Deleting the last of three items gives
                        // currIndex 2, Count 2 after removal, and selection 1. When the list
                        // becomes empty the index stays 0 and UpdateUIOfSelectedWobble returns at
                        // once.
                        if (currIndex >= wobbleItemList.Count && wobbleItemList.Count > 0)
                        {
                            currIndex = wobbleItemList.Count - 1;
                        }
                        // Assigning the index loads the newly selected item into the editor.
                        SelectedListIndex = currIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Saving depends on WobbleEditDisplyMode: list mode overwrites the recipe file named after
        /// SelectedWobbleRecipeName after a Yes/No prompt, and applied-pattern mode asks for a new
        /// XML file. In both, IsModified is cleared only when WobbleUtil.UpdateWobbleReceipeContent
        /// returns true; any other mode does nothing.
        /// </summary>
        private void SaveWobbleRecipe()
        {
            if (this.WobbleEditDisplyMode == WobbleEditDisplyMode.DisplayAllItems)
            {
                string message = "Are you sure to update the wobble recipe '" + SelectedWobbleRecipeName + "'";
                System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show(message, "Update? ",
                                                    System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);

                string fileFullName = WobbleConstants.WobbleRecipeName + SelectedWobbleRecipeName + WobbleConstants.WobbleRecipeExtension;
                if (result == System.Windows.MessageBoxResult.Yes)
                {
                    string filePath = Path.Combine(ApplicationFolders.ProfileFolder, fileFullName);
                    // Picks the pattern reference that matches SelectedWobblePatternType; it stays
                    // null for any other type.
                    object wobblePattern = null;
                    if (SelectedWobblePatternType == WobblePatternType.Lissajous)
                    {
                        wobblePattern = SelectedWPatternItem.LissajousWobblePattern;
                    }
                    else if (SelectedWobblePatternType == WobblePatternType.Custom)
                    {
                        wobblePattern = SelectedWPatternItem.CustomWobblePattern;
                    }

                    if (SelectedWobblePatternType == WobblePatternType.Circular)
                    {
                        wobblePattern = SelectedWPatternItem.CircularWobblePattern;
                    }
                    if (WobbleUtil.UpdateWobbleReceipeContent(filePath, wobblePattern))
                    {
                        SelectedWPatternItem.IsModified = false;
                        RaisePropertyChanged(() => SelectedWPatternItem);
                    }
                }
            }
            else if (this.WobbleEditDisplyMode == WobbleEditDisplyMode.DisplayCurrentItem)
            {
                System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog1.Filter = "XML File|*.xml";
                saveFileDialog1.Title = "Save As new Wobble Recipe..";
                // The dialog opens in the recipe subfolder of the profile folder and suggests the
                // item's current name.
                saveFileDialog1.InitialDirectory = Path.Combine(ApplicationFolders.ProfileFolder, WobbleConstants.WobbleRecipeFolderName);
                saveFileDialog1.FileName = SelectedWPatternItem.Name;
                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (saveFileDialog1.FileName != "")
                    {
                        // The item takes the chosen file's name without extension before the
                        // write, and the full path from the dialog is the write target.
                        SelectedWPatternItem.Name = Path.GetFileNameWithoutExtension(saveFileDialog1.FileName);

                        string filePath = saveFileDialog1.FileName;
                        object wobblePattern = null;
                        if (SelectedWobblePatternType == WobblePatternType.Lissajous)
                        {
                            wobblePattern = SelectedWPatternItem.LissajousWobblePattern;
                        }
                        else if (SelectedWobblePatternType == WobblePatternType.Custom)
                        {
                            wobblePattern = SelectedWPatternItem.CustomWobblePattern;
                        }
                        if (SelectedWobblePatternType == WobblePatternType.Circular)
                        {
                            wobblePattern = SelectedWPatternItem.CircularWobblePattern;
                        }

                        if (WobbleUtil.UpdateWobbleReceipeContent(filePath, wobblePattern))
                        {
                            // Keeps the recipe name in step with the renamed item, so later
                            // list-mode updates and deletes build the new file name.
                            this.SelectedWobbleRecipeName = SelectedWPatternItem.Name; //update recipe name
                            SelectedWPatternItem.IsModified = false;
                            RaisePropertyChanged(() => SelectedWPatternItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows one pattern outside the recipe list: the panel collapses to widths 80 and 0, and
        /// the mode switches to DisplayCurrentItem so SaveRecipe goes through save-as. The
        /// temporary item is named AppliedWobbleName and is never added to wobbleItemList.
        /// wobblePattern must be of the class that matches wobblePatternType, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public void SetupUIForCurrentlyDisplyWobblePattern(WobblePatternType wobblePatternType, object wobblePattern)
        {
            RecipePanelVisibility = AppDialogInfo.AddWobbleCollapsed;
            this.WobbleEditDisplyMode = WobbleEditDisplyMode.DisplayCurrentItem;

            WPatternItem wobbleInfo = new WPatternItem();
            wobbleInfo.IsModified = false;
            wobbleInfo.IsSelected = false;
            wobbleInfo.Name = WobbleConstants.AppliedWobbleName;
            wobbleInfo.WobblePatternType = wobblePatternType;

            // Selecting before attaching the pattern works because the selection setter reads only
            // Name and WobblePatternType; the pattern is attached to the same object before
            // SetupUIForSelectedWobble reads it.
            SelectedWPatternItem = wobbleInfo;

            if (wobblePatternType == WobblePatternType.Lissajous)
            {
                wobbleInfo.LissajousWobblePattern = (LissajousWobblePattern)wobblePattern;
            }
            else if (wobblePatternType == WobblePatternType.Circular)
            {
                wobbleInfo.CircularWobblePattern = (CircularWobblePattern)wobblePattern;
            }
            else if (wobblePatternType == WobblePatternType.Custom)
            {
                wobbleInfo.CustomWobblePattern = (CustomWobblePattern)wobblePattern;
            }
            SetupUIForSelectedWobble();
        }
        #endregion

        #region Lissajous Specific

        //Input values
        public float LissajousXWidthMax { get { return GetFromStore(() => LissajousXWidthMax); } set { SetToStore(() => LissajousXWidthMax, value); } }
        /// <summary>
        /// Range limits for the input controls; DistanceUnit rescales the width and speed limits
        /// and resets the frequency limits to the same constants.
        /// </summary>
        public float LissajousXWidthMin { get { return GetFromStore(() => LissajousXWidthMin); } set { SetToStore(() => LissajousXWidthMin, value); } }
        public float LissajousXFreqMin { get { return GetFromStore(() => LissajousXFreqMin); } set { SetToStore(() => LissajousXFreqMin, value); } }
        public float LissajousXFreqMax { get { return GetFromStore(() => LissajousXFreqMax); } set { SetToStore(() => LissajousXFreqMax, value); } }
        public float LissajousTimePlotSpeedMin { get { return GetFromStore(() => LissajousTimePlotSpeedMin); } set { SetToStore(() => LissajousTimePlotSpeedMin, value); } }
        public float LissajousTimePlotSpeedMax { get { return GetFromStore(() => LissajousTimePlotSpeedMax); } set { SetToStore(() => LissajousTimePlotSpeedMax, value); } }
        public float CustomTimePlotSpeedMin { get { return GetFromStore(() => CustomTimePlotSpeedMin); } set { SetToStore(() => CustomTimePlotSpeedMin, value); } }
        public float CustomTimePlotSpeedMax { get { return GetFromStore(() => CustomTimePlotSpeedMax); } set { SetToStore(() => CustomTimePlotSpeedMax, value); } }
        /// <summary>
        /// Labels follow WobbleDistyanceUnit: um for Micrometer, mm for Millimeter, and no unit for
        /// any other value.
        /// </summary>
        public string LissajousXWidthText { get { if (WobbleDistyanceUnit == UnitType.Micrometer) { return "X-Width(um)"; } else if (WobbleDistyanceUnit == UnitType.Millimeter) { return "X-Width(mm)"; } return "X-Width"; } }
        public string LissajousYWidthText { get { if (WobbleDistyanceUnit == UnitType.Micrometer) { return "Y-Width(um)"; } else if (WobbleDistyanceUnit == UnitType.Millimeter) { return "Y-Width(mm)"; } return "Y-Width"; } }

        public float LissajousXWidth { get { return GetFromStore(() => LissajousXWidth); } 
            set 
            { 
                // Each Lissajous parameter setter runs in one order: store the value, request a
                // redraw (muted while loading), then write into the selected item's pattern only
                // when the value differs, marking the item modified. A selected item must carry a
                // non-null LissajousWobblePattern, since it is read whenever SelectedWPatternItem
                // is set.
                SetToStore(() => LissajousXWidth, value);
                RefreshLissajousWobblePatternGraph();
                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.LissajousWobblePattern.XWidth != value)
                    {
                        SelectedWPatternItem.LissajousWobblePattern.XWidth = value;
                        SelectedWPatternItem.IsModified = true;
                        RaisePropertyChanged(() => SelectedWPatternItem);
                    }
                }
            }
        }

        /// <summary>
        /// Raises ActionLissajousPatternDataChanged only while TableWobblePlotDataUpdatable is true
        /// and a handler is attached.
        /// </summary>
        private void RefreshLissajousWobblePatternGraph()
        { 
            if (TableWobblePlotDataUpdatable)
            {
                if (ActionLissajousPatternDataChanged != null)
                {
                    ActionLissajousPatternDataChanged(this, new System.EventArgs());
                }
            }
        }

        /// <summary>
        /// Same store, redraw and write-back order as LissajousXWidth, applied to YWidth.
        /// </summary>
        public float LissajousYWidth { get { return GetFromStore(() => LissajousYWidth); } 
            set 
            { 
                SetToStore(() => LissajousYWidth, value);
                RefreshLissajousWobblePatternGraph();
                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.LissajousWobblePattern.YWidth != value)
                    {
                        SelectedWPatternItem.LissajousWobblePattern.YWidth = value;
                        SelectedWPatternItem.IsModified = true;
                        RaisePropertyChanged(() => SelectedWPatternItem);
                    }
                }
            }
        }
        public float LissajousXFrequency { get { return GetFromStore(() => LissajousXFrequency); }
            set
            {
                SetToStore(() => LissajousXFrequency, value);
                RefreshLissajousWobblePatternGraph();
                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.LissajousWobblePattern.XFrequency != value)
                    {
                        SelectedWPatternItem.LissajousWobblePattern.XFrequency = value;
                        SelectedWPatternItem.IsModified = true;
                        RaisePropertyChanged(() => SelectedWPatternItem);
                    }
                }
            }
        }

        public float LissajousYFrequency { get { return GetFromStore(() => LissajousYFrequency); }
            set
            {
                SetToStore(() => LissajousYFrequency, value);
                RefreshLissajousWobblePatternGraph();
                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.LissajousWobblePattern.YFrequency != value)
                    {
                        SelectedWPatternItem.LissajousWobblePattern.YFrequency = value;
                        SelectedWPatternItem.IsModified = true;
                        RaisePropertyChanged(() => SelectedWPatternItem);
                    }
                }
            }
        }

        public float LissajousPhase { get { return GetFromStore(() => LissajousPhase); }
            set
            {
                SetToStore(() => LissajousPhase, value);
                RefreshLissajousWobblePatternGraph();
                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.LissajousWobblePattern.XPhase != value)
                    {
                        SelectedWPatternItem.LissajousWobblePattern.XPhase = value;
                        SelectedWPatternItem.IsModified = true;
                        RaisePropertyChanged(() => SelectedWPatternItem);
                    }
                }
            }
        }
        /// <summary>
        /// K value, speed and desired frequency feed only the plot: they are stored and redrawn but
        /// never written into the pattern, so they never mark the item modified.
        /// </summary>
        public float LissajousKValue { get { return GetFromStore(() => LissajousKValue); } set { SetToStore(() => LissajousKValue, value); RefreshLissajousWobblePatternGraph(); } }
        public float LissajousSpeedValue { get { return GetFromStore(() => LissajousSpeedValue); } set { SetToStore(() => LissajousSpeedValue, value); RefreshLissajousWobblePatternGraph(); } }
        public float LissajousDesiredFreqValue { get { return GetFromStore(() => LissajousDesiredFreqValue); } set { SetToStore(() => LissajousDesiredFreqValue, value); RefreshLissajousWobblePatternGraph(); } }

        #endregion

        #region Table  -  X,Y points storing in CSV file

        /// <summary>
        /// Reads X/Y pairs from a chosen CSV file, guesses its layout from the text, and after a
        /// confirmation replaces the selected custom pattern's tables. Any exception thrown while
        /// reading, parsing or assigning ends in the single "valid CSV" message box.
        /// </summary>
        private void LoadTablePatFromCSVFile()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "CSV File|*.csv";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                int lineCount = 0;
                bool isMFPCSV = false;
                bool isTabSep = false;
                bool isSolidEdgeCSV = false;
                bool isSemiColon = false;
                // Default separator is the newline; only the tab, quoted and carriage-return
                // layouts change it.
                char sep = '\n';
                try
                {
                    string text = System.IO.File.ReadAllText(openFileDialog.FileName);
                    // Layout detection checks in order: a comma followed by a space, a tab, the
                    // IsSubString test, then a carriage return. The first match wins, so text
                    // holding both ", " and tabs is treated as the comma-space layout. Text
                    // matching none leaves every flag false and reads no values.
                    if (text.Contains(", "))
                    {
                        isMFPCSV = true;
                    }
                    else if (text.Contains("\t"))
                    {
                        isTabSep = true;
                        sep = '\t';
                    }
                    else if (IsSubString(text))
                    {
                        // Strips quote characters from both ends; pieces are then split on the
                        // quote character.
                        text = text.TrimStart(new char[] { '"' }).TrimEnd(new char[] { '"' });
                        isSolidEdgeCSV = true;
                        sep = '"';
                    }
                    else if (text.Contains("\r"))
                    {
                        // Carriage-return text goes to the second parser, which splits on ';' and
                        // then on '\r'.
                        isSemiColon = true;
                        sep = '\r';
                    }
                   
                    List<float> xValuesList = new List<float>();
                    List<float> yValuesList = new List<float>();
                    if (isMFPCSV || isTabSep || isSolidEdgeCSV)
                    {
                        // Each comma-separated piece is split again on sep, so a piece yields a
                        // pair only when sep occurs inside it.
                        var splitData = text.Split(',').Select(line => line.Split(sep)).ToArray();
                        float x = 0;
                        float y = 0;
                        foreach (string[] pair in splitData)
                        {
                            if (pair != null)
                            {
                                // Pieces with fewer than two parts are skipped.
                                if (pair.Length > 1)
                                {
                                    if (pair[1] != null)
                                    {
                                        x = 0;
                                        y = 0;
                                        // Values are parsed with the invariant culture, so a
                                        // period is always the decimal separator.
                                        x = Convert.ToSingle(double.Parse(pair[0].ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture));

                                        // x comes from the first part; y comes from the first
                                        // later part longer than one character, with any ';'
                                        // removed, so a single-character part such as 5 is passed
                                        // over.
                                        int index = 1;
                                        while (index < pair.Length)
                                        {
                                            if (pair[index] != null && pair[index].Length > 1)
                                            {
                                                y = Convert.ToSingle(double.Parse(pair[index].ToString().Replace(";", ""), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture));
                                                // lineCount counts parsed y values, including pairs
                                                // dropped just below, and the loop stops once it
                                                // reaches 100.
                                                lineCount++;
                                                break;
                                            }
                                            index++;
                                        }

                                        // Pairs with x or y equal to 0 are not kept, so a point
                                        // lying on either axis cannot be loaded through this path.
                                        if (x != 0 && y != 0)
                                        {
                                            xValuesList.Add(x);
                                            yValuesList.Add(y);
                                        }
                                    }
                                }
                            }
                            if (lineCount >= 100)
                            { break; }
                        }
                    }
                    else if (isSemiColon)
                    {
                        // Each ';' piece is split on '\r'; the first two parts become x and y,
                        // converted by Convert.ToSingle under the current culture rather than the
                        // invariant culture used above.
                        var splitData = text.Split(';').Select(line => line.Split(sep)).ToArray();
                        string yString = string.Empty;
                        foreach (string[] pair in splitData)
                        {
                            if (pair != null)
                            {
                                if (pair.Length > 1)
                                {
                                    if (pair[0] != null && pair[1] != null)
                                    {
                                        // A part that is not a number throws FormatException,
                                        // which the catch below turns into the message box.
                                        xValuesList.Add(Convert.ToSingle(pair[0]));
                                        yString = pair[1].ToString().Replace(";", "");
                                        yValuesList.Add(Convert.ToSingle(yString));
                                        lineCount += 1;
                                    }
                                }
                            }
                            if (lineCount >= 100)
                            { break; }
                        }
                    }
                    // With fewer than 50 pairs, the list is padded with 2000.0 in steps of 3 up to
                    // 50, and lineCount is forced to 50. For example, from 20 read pairs, 10
                    // padding pairs are added. The replace prompt below runs for any count of
                    // 50 or more.
                    if (lineCount < 50)
                    {
                        // When no values were read at all, 17 padding pairs are added, at i = 0,
                        // 3, ..., 48.
                        int rowsToBeAdded = lineCount;
                        for (int i = rowsToBeAdded; i < 50; i = i + 3)
                        {
                            xValuesList.Add(2000.0F);
                            yValuesList.Add(2000.0F);
                        }
                        lineCount = 50;
                    }
                    if (lineCount >= 50)
                    {
                        string message = "X and Y values will be overwritten. Are you Sure?";
                        System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show(message, "Replace CSV File Data?",
                                                                System.Windows.MessageBoxButton.YesNo,
                                                                System.Windows.MessageBoxImage.Question);
                        if (result == System.Windows.MessageBoxResult.Yes)
                        {
                            // Setting the tables also writes them into the selected custom
                            // pattern. EnableControlPoints gets false, which takes the setter's
                            // quiet path, so no second prompt appears.
                            TableXValues = xValuesList.ToArray();
                            TableYValues = yValuesList.ToArray();
                            TablePatternDataNeedToPlot = false;
                            EnableControlPoints = false;
                            // The redraw still depends on TablePlotUpdatable and
                            // RasterGraphTextUpdatable both being true.
                            RefreshTablePatternGraph();
                            SelectedWPatternItem.IsModified = true;
                            RaisePropertyChanged(() => SelectedWPatternItem);
                        }
                    }
                }
                catch (Exception)
                {
                    System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show("Please select a valid CSV File!", "Replace CSV File Data?",
                                                                System.Windows.MessageBoxButton.OK,
                                                                System.Windows.MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Returns true when the quote-trimmed text has more than one character, lacks at least one
        /// of ';' and ',', and contains a newline.
        /// </summary>
        private bool IsSubString(string text)
        {
            bool retValue = false;

            string clean = text.TrimStart(new char[] { '"' }).TrimEnd(new char[] { '"' });
            if (clean != null)
            {
                if (clean.Length > 1)
                {
                    if (!clean.Contains(";") || !clean.Contains(","))
                    {
                        if (clean.Contains('\n'))
                        {
                            retValue = true;
                        }
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Writes one "x, y" line per entry using each float's default ToString, stopping at the
        /// length of TableXValues. The ", " separator is the first layout LoadTablePatFromCSVFile
        /// checks for. TableYValues must be at least as long as TableXValues.
        /// </summary>
        private void SaveTablePatFromCSVFile()
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog1.Filter = "CSV File|*.csv";
            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string file = saveFileDialog1.FileName;
                if (TableXValues != null)
                {
                    System.IO.StreamWriter xyFile = new System.IO.StreamWriter(file);
                    for (int i = 0; i < TableXValues.Length; i += 1)
                    {
                        xyFile.WriteLine(TableXValues[i].ToString() + ", " + TableYValues[i].ToString());
                    }
                    xyFile.Close();
                }
            }
        }

        //Graph Plot
        private void RefreshTablePatternGraph()
        {
            // Raises ActionTablePatternDataChanged only when both TablePlotUpdatable and
            // RasterGraphTextUpdatable are true.
            if (TablePlotUpdatable)
            {
                if (RasterGraphTextUpdatable)
                {
                    if (ActionTablePatternDataChanged != null)
                    {
                        ActionTablePatternDataChanged(this, new System.EventArgs());
                    }
                }
            }
        }
        /// <summary>
        /// The time-amplitude graph checks only TablePlotUpdatable and ignores
        /// RasterGraphTextUpdatable.
        /// </summary>
        private void RefreshTablePatternTimeAmplitudesGraph()
        {
            if (TablePlotUpdatable)
            {
                if (ActionTablePatternTimeGraphDataChanged != null)
                {
                    ActionTablePatternTimeGraphDataChanged(this, new System.EventArgs());
                }
            }
        }

        //Input values
        public float TableXFrequency { get { return GetFromStore(() => TableXFrequency); } 
            // Table frequency setters write back to the custom pattern and mark it modified but
            // raise no redraw event. A selected item must carry a non-null CustomWobblePattern.
            set 
            { 
                SetToStore(() => TableXFrequency, value);
                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.CustomWobblePattern.XFrequency != value)
                    {
                        SelectedWPatternItem.CustomWobblePattern.XFrequency = value;
                        SelectedWPatternItem.IsModified = true;
                        RaisePropertyChanged(() => SelectedWPatternItem);
                    }
                }
            } 
        }

        public float TableYFrequency { get { return GetFromStore(() => TableYFrequency); } 
            set 
            { 
                SetToStore(() => TableYFrequency, value);
                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.CustomWobblePattern.YFrequency != value)
                    {
                        SelectedWPatternItem.CustomWobblePattern.YFrequency = value;
                        SelectedWPatternItem.IsModified = true;
                        RaisePropertyChanged(() => SelectedWPatternItem);
                    }
                }
            }
        }
        /// <summary>
        /// Speed and desired frequency are plot inputs only: stored and used to refresh the time
        /// graph, never written into the pattern.
        /// </summary>
        public float TableSpeedValue { get { return GetFromStore(() => TableSpeedValue); } set { SetToStore(() => TableSpeedValue, value); RefreshTablePatternTimeAmplitudesGraph(); } }
        public float TableDesiredFreqValue { get { return GetFromStore(() => TableDesiredFreqValue); } set { SetToStore(() => TableDesiredFreqValue, value); RefreshTablePatternTimeAmplitudesGraph(); } }

        /// <summary>
        /// Changing the count marks the item modified when it differs from the pattern's
        /// CPointXVals length; the control point arrays themselves are not resized here.
        /// </summary>
        public int TableControlPointCount
        {
            get
            {
                return GetFromStore(() => TableControlPointCount);
            }
            set
            {
                SetToStore(() => TableControlPointCount, value);
                // The only place in this class that opens the TablePlotUpdatable gate.
                TablePlotUpdatable = true;
                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.CustomWobblePattern.CPointXVals.Length != value)
                    {
                        SelectedWPatternItem.IsModified = true;
                        RaisePropertyChanged(() => SelectedWPatternItem);
                    }
                }
                RefreshTablePatternGraph();
            }
        }
        public bool TablePatternDataNeedToPlot { get { return GetFromStore(() => TablePatternDataNeedToPlot); } set { SetToStore(() => TablePatternDataNeedToPlot, value); } }
        public bool EnableControlPoints { get { return GetFromStore(() => EnableControlPoints); } 
            set 
            { 
                // Turning control points on after loading asks for confirmation; No returns
                // without storing the value, and Yes stores it, writes it into the pattern, marks
                // the item modified and redraws. Turning them off, or any set while
                // RasterGraphTextUpdatable is false, takes the quiet path below.
                if(value == true)
                {
                    if (RasterGraphTextUpdatable == true)
                    {
                        string message = "X and Y values will be overwritten. Are you Sure?";

                        System.Windows.MessageBoxResult result2 = System.Windows.MessageBox.Show(message, "Overwrite CSV File Data?",
                                                                System.Windows.MessageBoxButton.YesNo,
                                                                System.Windows.MessageBoxImage.Warning);
                        if (result2 == System.Windows.MessageBoxResult.No)
                        { return; }
                        else
                        {
                            SetToStore(() => EnableControlPoints, value);
                            if (SelectedWPatternItem != null)
                            {
                                if (SelectedWPatternItem.CustomWobblePattern != null)
                                {
                                    SelectedWPatternItem.CustomWobblePattern.EnableControlPoints = value;
                                    if (value == true)
                                    {
                                        SelectedWPatternItem.IsModified = true;
                                        RaisePropertyChanged(() => SelectedWPatternItem);
                                    }
                                }
                            }
                            RefreshTablePatternGraph();
                            return;
                        }
                    }
                }
                // Quiet path: stores and writes through without marking the item modified, and
                // redraws only when the value is true.
                SetToStore(() => EnableControlPoints, value);
                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.CustomWobblePattern != null)
                    {
                        SelectedWPatternItem.CustomWobblePattern.EnableControlPoints = value;
                    }
                }
                if (value == true)
                {
                    RefreshTablePatternGraph();
                }
            } 
        }

        /// <summary>
        /// These setters write straight into SelectedWPatternItem.CustomWobblePattern, so they may
        /// be set only while an item with a custom pattern is selected.
        /// </summary>
        public float[] TableXValues { get { return GetFromStore(() => TableXValues); } set { SetToStore(() => TableXValues, value); SelectedWPatternItem.CustomWobblePattern.X = value; } }
        public float[] TableYValues { get { return GetFromStore(() => TableYValues); } set { SetToStore(() => TableYValues, value); SelectedWPatternItem.CustomWobblePattern.Y = value; } }
        public double[] CPointXVals { get { return GetFromStore(() => CPointXVals); } set { SetToStore(() => CPointXVals, value); SelectedWPatternItem.CustomWobblePattern.CPointXVals = value; } }
        public double[] CPointYVals { get { return GetFromStore(() => CPointYVals); } set { SetToStore(() => CPointYVals, value); SelectedWPatternItem.CustomWobblePattern.CPointYVals = value; } }

        /// <summary>
        /// Public hook that marks the selected item modified when its control points change; a
        /// selected item is required.
        /// </summary>
        public void ControlPointsModified()
        {
            SelectedWPatternItem.IsModified = true;
            RaisePropertyChanged(() => SelectedWPatternItem);
        }

        #endregion

        #region Circular Patterns

        /// <summary>
        /// Plot inputs for the circular time graph; they redraw while the circular gate is open and
        /// are never stored in the pattern.
        /// </summary>
        public float CircularSpeedValue { get { return GetFromStore(() => CircularSpeedValue); } set { SetToStore(() => CircularSpeedValue, value); RefreshCircularPatternGraph(); } }
        public float CircularDesiredFreqValue { get { return GetFromStore(() => CircularDesiredFreqValue); } set { SetToStore(() => CircularDesiredFreqValue, value); RefreshCircularPatternGraph(); } }

        /// <summary>
        /// Thickness limits; DistanceUnit divides the millimetre constants by 1000 in micrometre
        /// mode, while the period limits are set only in the constructor.
        /// </summary>
        public float CircularThicknessMax { get { return GetFromStore(() => CircularThicknessMax); } set { SetToStore(() => CircularThicknessMax, value); } }
        public float CircularThicknessMin { get { return GetFromStore(() => CircularThicknessMin); } set { SetToStore(() => CircularThicknessMin, value); } }

        public float CircularPeriodMin { get { return GetFromStore(() => CircularPeriodMin); } set { SetToStore(() => CircularPeriodMin, value); } }
        public float CircularPeriodMax { get { return GetFromStore(() => CircularPeriodMax); } set { SetToStore(() => CircularPeriodMax, value); } }


        /// <summary>
        /// Label for the thickness input, following the same unit rule as the Lissajous width
        /// labels.
        /// </summary>
        public string CircularThicknessText { get { if (WobbleDistyanceUnit == UnitType.Micrometer) { return "Thickness(um)"; } else if (WobbleDistyanceUnit == UnitType.Millimeter) { return "Thickness(mm)"; } return "Thickness"; } }

        /// <summary>
        /// Requests a redraw first, then writes into the pattern only when the value differs; a
        /// selected item must carry a non-null CircularWobblePattern.
        /// </summary>
        public float CircularThickness { get { return GetFromStore(() => CircularThickness); } 
            set 
            { 
                SetToStore(() => CircularThickness, value);
                RefreshCircularPatternGraph();

                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.CircularWobblePattern.Thickness != value)
                    {
                        SelectedWPatternItem.CircularWobblePattern.Thickness = value;

                        SelectedWPatternItem.IsModified = true;
                        RaisePropertyChanged(() => SelectedWPatternItem);
                    }
                }
            }
        }
        /// <summary>
        /// One property serves all three circular subtypes: for ConstantFluence and ConstantOverlap
        /// it is the overlap percentage, and for ConstantPeriod it is written to Period. Each
        /// branch also resets the overlap and period control visibility for the current subtype and
        /// raises their change notifications, and the redraw comes last.
        /// </summary>
        public float CircularOverlapPct { get { return GetFromStore(() => CircularOverlapPct); } 
            set 
            {
                SetToStore(() => CircularOverlapPct, value);
                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.CircularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantFluence)
                    {
                        if (((ConstantFluenceCircularWobblePattern)SelectedWPatternItem.CircularWobblePattern).OverlapPercentage != value)
                        {
                            ((ConstantFluenceCircularWobblePattern)SelectedWPatternItem.CircularWobblePattern).OverlapPercentage = value;
                            SelectedWPatternItem.IsModified = true;
                            RaisePropertyChanged(() => SelectedWPatternItem);
                        }

                        CircularOverlapVisbility = AppDialogInfo.AddWobbleVisible;
                        CircularPeriodVisibility = AppDialogInfo.AddWobbleVisibility;

                        RaisePropertyChanged(() => CircularOverlapVisbility);
                        RaisePropertyChanged(() => CircularPeriodVisibility);
                    }
                    else if (SelectedWPatternItem.CircularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantOverlap)
                    {
                        if (((ConstantOverlapCircularWobblePattern)SelectedWPatternItem.CircularWobblePattern).OverlapPercentage != value)
                        {
                            ((ConstantOverlapCircularWobblePattern)SelectedWPatternItem.CircularWobblePattern).OverlapPercentage = value;
                            SelectedWPatternItem.IsModified = true;
                            RaisePropertyChanged(() => SelectedWPatternItem);
                        }

                        CircularOverlapVisbility = AppDialogInfo.AddWobbleVisible;
                        CircularPeriodVisibility = AppDialogInfo.AddWobbleVisibility;

                        RaisePropertyChanged(() => CircularOverlapVisbility);
                        RaisePropertyChanged(() => CircularPeriodVisibility);
                    }
                    else if (SelectedWPatternItem.CircularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantPeriod)
                    {
                        if (((ConstantPeriodCircularWobblePattern)SelectedWPatternItem.CircularWobblePattern).Period != value)
                        {
                            ((ConstantPeriodCircularWobblePattern)SelectedWPatternItem.CircularWobblePattern).Period = value;
                            SelectedWPatternItem.IsModified = true;
                            RaisePropertyChanged(() => SelectedWPatternItem);
                        }

                        CircularOverlapVisbility = AppDialogInfo.AddWobbleVisibility;
                        CircularPeriodVisibility = AppDialogInfo.AddWobbleVisible;

                        RaisePropertyChanged(() => CircularOverlapVisbility);
                        RaisePropertyChanged(() => CircularPeriodVisibility);
                    }
                }

                RefreshCircularPatternGraph();
            }
        }
        
        /// <summary>
        /// Writes only into ConstantPeriod patterns; for other subtypes the value stays in the
        /// store and is used when the subtype is later switched to ConstantPeriod.
        /// </summary>
        public float CircularPeriod { get { return GetFromStore(() => CircularPeriod); } 
            set 
            { 
                SetToStore(() => CircularPeriod, value);
                RefreshCircularPatternGraph();

                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.CircularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantPeriod)
                    {
                        if (((ConstantPeriodCircularWobblePattern)SelectedWPatternItem.CircularWobblePattern).Period != value)
                        {
                            ((ConstantPeriodCircularWobblePattern)SelectedWPatternItem.CircularWobblePattern).Period = value;
                            SelectedWPatternItem.IsModified = true;
                            RaisePropertyChanged(() => SelectedWPatternItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visibility of the overlap and period inputs; each setter here assigns one of them
        /// AddWobbleVisible and the other AddWobbleVisibility.
        /// </summary>
        public string CircularOverlapVisbility { get { return GetFromStore(() => CircularOverlapVisbility); } set { SetToStore(() => CircularOverlapVisbility, value); } }
        public string CircularPeriodVisibility { get { return GetFromStore(() => CircularPeriodVisibility); } set { SetToStore(() => CircularPeriodVisibility, value); } }
        //Input values
        public CircularWobbleSubType CircularWobbleSubType { get { return GetFromStore(() => CircularWobbleSubType); } 
            // Changing the subtype replaces the pattern with a new object of the matching class,
            // built from the current thickness and overlap or period values. The subtype is first set on the
            // old object, which is then discarded.
            set 
            {
                // SetupUIForSelectedWobble assigns the pattern's own subtype here, which fails the
                // inequality test below and keeps the pattern object.
                SetToStore(() => CircularWobbleSubType, value);
                RefreshCircularPatternGraph();

                if (SelectedWPatternItem != null)
                {
                    if (SelectedWPatternItem.CircularWobblePattern.CircularWobbleSubType != value)
                    {
                        SelectedWPatternItem.CircularWobblePattern.CircularWobbleSubType = value;

                        switch (value)
                        {
                            case CircularWobbleSubType.ConstantFluence:
                                {
                                    // The replacement takes the current unit through
                                    // SetDistanceUnits and is built from the stored
                                    // CircularThickness and CircularOverlapPct, so values entered
                                    // for the previous subtype carry over.
                                    SelectedWPatternItem.CircularWobblePattern = new ConstantFluenceCircularWobblePattern(CircularThickness, CircularOverlapPct);
                                    SelectedWPatternItem.CircularWobblePattern.SetDistanceUnits(this.WobbleDistyanceUnit);
                                    CircularOverlapVisbility = AppDialogInfo.AddWobbleVisible;
                                    CircularPeriodVisibility = AppDialogInfo.AddWobbleVisibility;
                                    break;
                                }
                            case CircularWobbleSubType.ConstantOverlap:
                                {
                                    SelectedWPatternItem.CircularWobblePattern = new ConstantOverlapCircularWobblePattern(CircularThickness, CircularOverlapPct);
                                    SelectedWPatternItem.CircularWobblePattern.SetDistanceUnits(this.WobbleDistyanceUnit);
                                    CircularOverlapVisbility = AppDialogInfo.AddWobbleVisible;
                                    CircularPeriodVisibility = AppDialogInfo.AddWobbleVisibility;
                                    break;
                                }
                            case CircularWobbleSubType.ConstantPeriod:
                                {
                                    // The period pattern is built from CircularPeriod.
                                    SelectedWPatternItem.CircularWobblePattern = new ConstantPeriodCircularWobblePattern(CircularThickness, CircularPeriod);
                                    SelectedWPatternItem.CircularWobblePattern.SetDistanceUnits(this.WobbleDistyanceUnit);
                                    CircularOverlapVisbility = AppDialogInfo.AddWobbleVisibility;
                                    CircularPeriodVisibility = AppDialogInfo.AddWobbleVisible;
                                    break;
                                }
                        }
                        // A subtype change always counts as an unsaved edit, and the visibility
                        // notifications are raised together with the item's.
                        SelectedWPatternItem.IsModified = true;
                        RaisePropertyChanged(() => SelectedWPatternItem);
                        RaisePropertyChanged(() => CircularOverlapVisbility);
                        RaisePropertyChanged(() => CircularPeriodVisibility);
                    }
                }
            }
        }

        /// <summary>
        /// Raises ActionCircularPatternDataChanged only while PatternEditUpdateCircularThickness is
        /// true.
        /// </summary>
        private void RefreshCircularPatternGraph()
        {
            if (PatternEditUpdateCircularThickness)
            {
                if (ActionCircularPatternDataChanged != null)
                {
                    ActionCircularPatternDataChanged(this, new System.EventArgs());
                }
            }
        }
        #endregion

        #region Common to All Patterns

        /// <summary>
        /// Appends one item per dictionary entry, name to pattern, after any items already in the
        /// list, then selects the list's first item. Matching uses exact runtime types, so a
        /// subclass of LissajousWobblePattern or CustomWobblePattern, or any circular class besides
        /// the three named, adds no item. Values must be non-null since GetType is called on each.
        /// </summary>
        public void AddExistingWobbleRecepeList(Dictionary<string, object> wobbleList)
        {
            foreach (KeyValuePair<string, object> obj in wobbleList)
            {
                object wobblePattern = obj.Value;

                if (wobblePattern.GetType() == typeof(LissajousWobblePattern))
                {
                    WPatternItem wobbleInfo = new WPatternItem();
                    wobbleInfo.Name = obj.Key;
                    // Every loaded item gets the same Type string; WobblePatternType carries the
                    // real kind.
                    wobbleInfo.Type = "Wobble-Unknown";
                    wobbleInfo.LissajousWobblePattern = (LissajousWobblePattern)wobblePattern;
                    wobbleInfo.WobblePatternType = WobblePatternType.Lissajous;
                    wobbleItemList.Add(wobbleInfo);
                }
                else if (wobblePattern.GetType() == typeof(CustomWobblePattern))
                {
                    WPatternItem wobbleInfo = new WPatternItem();
                    wobbleInfo.Name = obj.Key;
                    wobbleInfo.Type = "Wobble-Unknown";
                    wobbleInfo.CustomWobblePattern = (CustomWobblePattern)wobblePattern;
                    wobbleInfo.WobblePatternType = WobblePatternType.Custom;
                    wobbleItemList.Add(wobbleInfo);
                }
                else if (wobblePattern.GetType() == typeof(ConstantFluenceCircularWobblePattern) || wobblePattern.GetType() == typeof(ConstantOverlapCircularWobblePattern) ||
                        wobblePattern.GetType() == typeof(ConstantPeriodCircularWobblePattern))
                {
                    WPatternItem wobbleInfo = new WPatternItem();
                    wobbleInfo.Name = obj.Key;
                    wobbleInfo.Type = "Wobble-Unknown";
                    wobbleInfo.CircularWobblePattern = (CircularWobblePattern)wobblePattern;
                    wobbleInfo.WobblePatternType = WobblePatternType.Circular;
                    wobbleItemList.Add(wobbleInfo);
                }
            }
            // Selecting index 0 loads the first item into the editor; on an empty list nothing is
            // selected and the editor keeps its defaults.
            if (wobbleItemList.Count > 0)
            {
                wobbleItemList[0].IsSelected = true;
                SelectedWPatternItem = wobbleItemList[0];
                SelectedListIndex = 0;
                UpdateUIOfSelectedWobble();
            }
        }

        /// <summary>
        /// Returns the first item's pattern, checking the Lissajous, custom and circular references
        /// in that order, or null for a null or empty list or an item without a pattern.
        /// </summary>
        public object GetFirstWobbleObjectFromList()
        {
            object retObj = null;
            if (this.wobbleItemList != null)
            {
                if (this.wobbleItemList.Count > 0)
                {
                    if (wobbleItemList[0].LissajousWobblePattern != null)
                    {
                        retObj = wobbleItemList[0].LissajousWobblePattern;
                    }
                    else if (wobbleItemList[0].CustomWobblePattern != null)
                    {
                        retObj = wobbleItemList[0].CustomWobblePattern;
                    }
                    else if (wobbleItemList[0].CircularWobblePattern != null)
                    {
                        retObj = wobbleItemList[0].CircularWobblePattern;
                    }
                }
            }
            return retObj;
        }
        #endregion
    }
}
