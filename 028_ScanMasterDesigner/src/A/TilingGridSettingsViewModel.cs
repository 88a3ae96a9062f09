/*
 * Backs a WPF dialog for editing tiling grid settings. It loads the application's stored tiling
 * preferences into property-store-backed properties and lets bound controls change the grid type,
 * orientation, cell sizing mode, row and column counts and gap. CommitChanges writes a rebuilt
 * CellGridInfo back to the preferences. The constructor seeds defaults and then calls
 * InitializeTilingGridCellInformation, so stored preferences win over those defaults. Visibility
 * and enablement values are recomputed on every read from GridType, TilingOrientationType,
 * CellSize and PercentageOfFOV, and the commands only raise change notifications so views re-read
 * them.
 */
namespace A
{
    using ScanMaster.Data.Automation.Tiling;
    using Ixtador.Forms.Wpf.Controls;
    using Ixtador.Framework;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;

    /// <summary>
    /// Inherits GetFromStore, SetToStore and RaisePropertyChanged from PropertyStoreViewModelBase.
    /// Every store-backed property is keyed by the lambda that names the property itself.
    /// </summary>
    internal class TilingGridSettingsViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// The source of every preference read and write. MaxWidth, MaxHeight and MaxGridGap query
        /// it on each get, so a change to the preferred unit or scale factors shows up in those
        /// limits immediately.
        /// </summary>
        private IApplicationService applicationService;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool showTilingInitializeWindow;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isColumnSizeEditable;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isRowSizeEditable;

        public TilingGridSettingsViewModel(IApplicationService applicationService)
        {
            this.applicationService = applicationService;
            // The unit label is fixed once, here. Any default unit other than Millimeters is shown
            // as "inch", and later preference changes do not update it.
            if (applicationService.ApplicationPreference.ApplicationDefaultUnit == Ixtador.Framework.Unit.Millimeters)
                Unit = "mm";
            else
                Unit = "inch";
            // Starting percentages. InitializeTilingGridCellInformation overwrites them with the
            // stored CellWidthPercentage and CellHeightPercentage.
            HorizontalPercentage = 35;
            VerticalPercentage = 35;
            #region InitializeProperties
            // Setting Rectangular goes through the GridType setter. Its count adjustment only
            // fires when leaving Rectangular, and its editability reset only fires for Custom, so
            // neither applies here.
            GridType = TilingGridType.Rectangular;
            TilingOrientationType = TilingOrientation.Horizontal;
            SpecifyCellSize = false;
            PercentageOfFOV = false;

            // Created before the PropertyChanged subscription below and before CanCommit can be
            // read. CanCommit dereferences it without a null check.
            ErrorContainer = new ErrorContainer();

            // Default gap and counts come from PJK lookups. They only survive if the stored
            // preferences do not overwrite them, and InitializeTilingGridCellInformation always
            // assigns Rows, Columns and GridGap.
            GridGap = PJK.sk(12348);
            RowCount = PJK.A(12352);
            ColumnCount = PJK.A(12356);
            #endregion
            ErrorContainer.PropertyChanged += ErrorContainer_PropertyChanged;
            // Must run after the defaults above so that the stored preference values replace them
            // rather than the other way round.
            InitializeTilingGridCellInformation();
            // After loading, bindings are told to re-read the counts, cell sizes, FitToContents
            // and gap so the view shows the preference values.
            this.RaisePropertyChanged(() => ColumnCount);
            this.RaisePropertyChanged(() => RowCount);
            this.RaisePropertyChanged(() => CellHeight);
            this.RaisePropertyChanged(() => CellWidth);
            this.RaisePropertyChanged(() => FitToContents);
            this.RaisePropertyChanged(() => GridGap);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the error container.
        /// </summary>
        public ErrorContainer ErrorContainer
        {
            get
            {
                return this.GetFromStore<ErrorContainer>(() => this.ErrorContainer);
            }
            set
            {
                this.SetToStore<ErrorContainer>(() => this.ErrorContainer, value);
            }
        }

        /// <summary>
        /// Gets the SelectionChangedCommand.
        /// </summary>
        public DelegateCommand SelectionChangedCommand
        {
            get
            {
                // Each read builds a new DelegateCommand. It is bound to grid type selection and
                // refreshes orientation enablement and both cell property visibilities.
                return new DelegateCommand(this.SelectionChangedCommandImpl);
            }
        }

        /// <summary>
        /// Gets the OrientationChangedCommand.
        /// </summary>
        public DelegateCommand OrientationChangedCommand
        {
            get
            {
                // Orientation only affects which cell property group is visible, so this command
                // does not refresh IsTilingOrientationEnabled.
                return new DelegateCommand(this.OrientationChangedCommandImpl);
            }
        }

        /// <summary>
        /// Gets or sets the grid type.
        /// </summary>
        public TilingGridType GridType
        {
            get
            {
                return this.GetFromStore<TilingGridType>(() => this.GridType);
            }
            set
            {
                // The old value is captured before storing so the transitions below can be
                // detected.
                TilingGridType oldGridType = GridType;
                this.SetToStore<TilingGridType>(() => this.GridType, value);

                // When leaving Rectangular, each count is kept only if it is above a PJK
                // threshold; otherwise it is replaced with a PJK value. This is needed because
                // CellGridInfo ignores one of the counts for rectangular grids.
                if (oldGridType == TilingGridType.Rectangular && GridType != TilingGridType.Rectangular)
                {
                    RowCount = (RowCount > PJK.A(11928)) ? RowCount : PJK.A(11932);
                    ColumnCount = (ColumnCount > PJK.A(11936)) ? ColumnCount : PJK.A(11940);
                }

                // Entering Custom from any other type turns off both editability flags. Those
                // properties are plain fields, so their change notifications must be raised
                // explicitly here.
                if (oldGridType != GridType && GridType == TilingGridType.Custom)
                {
                    IsColumnSizeEditable = false;
                    IsRowSizeEditable = false;
                    this.RaisePropertyChanged(() => IsColumnSizeEditable);
                    this.RaisePropertyChanged(() => IsRowSizeEditable);
                }
            }
        }

        /// <summary>
        /// Gets or sets the OrientationType.
        /// </summary>
        public TilingOrientation TilingOrientationType
        {
            get
            {
                return this.GetFromStore<TilingOrientation>(() =>
                    this.TilingOrientationType);
            }
            set
            {
                this.SetToStore<TilingOrientation>(
                    () => this.TilingOrientationType, value);
            }
        }

        /// <summary>
        /// Gets or sets the FitToContents.
        /// </summary>
        public bool FitToContents
        {
            get
            {
                return this.GetFromStore<bool>(() =>
                    this.FitToContents);
            }
            set
            {
                this.SetToStore<bool>(() => this.FitToContents, value);
            }
        }

        /// <summary>
        /// Gets or sets whether specify cell size.
        /// </summary>
        public bool SpecifyCellSize
        {
            get
            {
                return this.GetFromStore<bool>(() => this.SpecifyCellSize);
            }
            set
            {
                this.SetToStore<bool>(() => this.SpecifyCellSize, value);
            }
        }

        /// <summary>
        /// Gets or sets whether gets the cell size.
        /// </summary>
        public bool CellSize
        {
            get
            {
                return this.GetFromStore<bool>(() => this.CellSize);
            }
            set
            {
                // VisibilityOfSpecifyCellSize reads this flag rather than SpecifyCellSize.
                // CellGridInfo also uses it to choose TilingMode.SpecifyCellSize.
                this.SetToStore<bool>(() => this.CellSize, value);

                this.RaisePropertyChanged(() => VisibilityOfSpecifyCellSize);
            }
        }

        /// <summary>
        /// Gets or sets whether the cell size is a percentage of the field of view.
        /// </summary>
        public bool PercentageOfFOV
        {
            get
            {
                return this.GetFromStore<bool>(() =>
                    this.PercentageOfFOV);
            }
            set
            {
                // Drives VisibilityOfPercentageOfFOV. CellGridInfo does not read it:
                // PercentageOfFOV mode is the fallback whenever FitToContents and CellSize are
                // both false.
                this.SetToStore<bool>(() => this.PercentageOfFOV, value);

                this.RaisePropertyChanged(
                    () => VisibilityOfPercentageOfFOV);
            }
        }

        /// <summary>
        /// Gets or sets the number of columns in the grid.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                return this.GetFromStore<int>(() =>
                    this.ColumnCount);
            }
            set
            {
                // Besides bindings, ColumnCountValidator writes here when the input control
                // supplies a value. No range is enforced in this setter.
                this.SetToStore<int>(() => this.ColumnCount, value);
            }
        }

        /// <summary>
        /// Gets or sets the scan grid column gap between the grids.
        /// </summary>
        public float GridGap
        {
            get
            {
                return this.GetFromStore<float>(() => this.GridGap);
            }
            set
            {
                this.SetToStore<float>(() => this.GridGap, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of rows in the grid.
        /// </summary>
        public int RowCount
        {
            get
            {
                return this.GetFromStore<int>(() =>
                    this.RowCount);
            }
            set
            {
                // Also written by RowCountValidator. Like ColumnCount, this setter has no bounds
                // check.
                this.SetToStore<int>(() => this.RowCount, value);
            }
        }

        /// <summary>
        /// Gets the ColumnCountValidationCommand.
        /// </summary>
        public Action<InputValidationArgs<int>>
                ColumnCountValidationCommand
        {
            get
            {
                // Each read wraps ColumnCountValidationCommandImpl in a new delegate. The input
                // control passes its parsed value through it into ColumnCount.
                return new Action<InputValidationArgs<int>>(
                    this.ColumnCountValidationCommandImpl);
            }
        }

        /// <summary>
        /// Gets the RowCountValidationCommand.
        /// </summary>
        public Action<InputValidationArgs<int>>
                RowCountValidationCommand
        {
            get
            {
                // Same pattern as ColumnCountValidationCommand, routed to RowCountValidator.
                return new Action<InputValidationArgs<int>>(
                    this.RowCountValidationCommandImpl);
            }
        }

        /// <summary>
        /// Gets or sets the width of the cell.
        /// </summary>
        public float CellWidth
        {
            get
            {
                return this.GetFromStore<float>(() =>
                    this.CellWidth);
            }
            set
            {
                this.SetToStore<float>(() => this.CellWidth, value);
            }
        }

        /// <summary>
        /// Gets or sets the height of the cell.
        /// </summary>
        public float CellHeight
        {
            get
            {
                return this.GetFromStore<float>(() =>
                    this.CellHeight);
            }
            set
            {
                this.SetToStore<float>(() => this.CellHeight, value);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal width percentage.
        /// </summary>
        public int HorizontalPercentage
        {
            get
            {
                return this.GetFromStore<int>(() =>
                    this.HorizontalPercentage);
            }
            set
            {
                this.SetToStore<int>(() => this.HorizontalPercentage, value);
            }
        }

        /// <summary>
        /// Gets or sets the vertical width percentage.
        /// </summary>
        public int VerticalPercentage
        {
            get
            {
                return this.GetFromStore<int>(() =>
                    this.VerticalPercentage);
            }
            set
            {
                this.SetToStore<int>(() => this.VerticalPercentage, value);
            }
        }

        /// <summary>
        /// Gets the maximum width in the selected unit value.
        /// </summary>
        public float MaxWidth
        {
            get
            {
                Ixtador.Framework.Unit unit =
                    applicationService.ApplicationPreference.ApplicationDefaultUnit;

                // Recomputed on every read from the preference unit type and XFactor through
                // CalculateScaling. The result is used as the width limit and as the numerator of
                // MinWidth.
                return CalculateScaling(
                    unit.UnitType,
                    applicationService.ApplicationPreference.XFactor);
            }
        }

        /// <summary>
        /// Gets the maximum height in the selected unit value.
        /// </summary>
        public float MaxHeight
        {
            get
            {
                Ixtador.Framework.Unit unit =
                    applicationService.ApplicationPreference.ApplicationDefaultUnit;

                // Same as MaxWidth, but scaled by YFactor.
                return CalculateScaling(
                    unit.UnitType,
                    applicationService.ApplicationPreference.YFactor);
            }
        }

        /// <summary>
        /// Gets the minimum width we can have on the tiling grid.
        /// </summary>
        public float MinWidth
        {
            get
            {
                // The width of one cell when the maximum number of columns fills MaxWidth. The int
                // count is promoted to float, so this is float division: with a hypothetical
                // MaxWidth of 200 and a count of 50, the result is 4.
                return (this.MaxWidth / MaxRowColumnCount);
            }
        }

        /// <summary>
        /// Gets the minimum grid column gap that can be specified.
        /// </summary>
        public float MinGridGap
        {
            get
            {
                // A fixed lower bound from PJK that does not depend on the unit, unlike
                // MaxGridGap.
                return (PJK.sk(11960));
            }
        }

        /// <summary>
        /// Gets the maximum grid column gap that can be specified.
        /// </summary>
        public float MaxGridGap
        {
            get
            {
                bool isMillimeters = applicationService.ApplicationPreference.ApplicationDefaultUnit
                    == Ixtador.Framework.Unit.Millimeters;

                // The upper bound for the gap depends on whether the default unit is Millimeters,
                // with one PJK value for each case.
                return ((isMillimeters) ? PJK.sk(11964)
                    : PJK.sk(11968));
            }
        }

        /// <summary>
        /// Gets the minimum height we can have on the tiling grid.
        /// </summary>
        public float MinHeight
        {
            get
            {
                // Height counterpart of MinWidth, dividing MaxHeight by the same shared row and
                // column cap.
                return (this.MaxHeight / MaxRowColumnCount);
            }
        }

        /// <summary>
        /// Gets whether the tiling type orientation property is enabled.
        /// </summary>
        public bool IsTilingOrientationEnabled
        {
            get
            {
                bool isRectangular = this.GridType == TilingGridType.Rectangular;

                // Orientation only applies to Rectangular grids, so Circular and Custom disable
                // the orientation selector.
                return (isRectangular) ? true : false;
            }
        }

        /// <summary>
        /// Gets the visibility of the vertical cell properties.
        /// </summary>
        public Visibility VerticalCellPropertyVisibility
        {
            get
            {
                // Circular and Custom grids show both vertical and horizontal cell properties. A
                // Rectangular grid shows only the group matching its orientation: for example,
                // Rectangular with Vertical makes this Visible and the horizontal group Collapsed.
                bool isNotRectangular =
                    this.GridType == TilingGridType.Circular || this.GridType == TilingGridType.Custom;

                Visibility visibility;

                if (isNotRectangular)
                {
                    visibility = Visibility.Visible;
                }
                else
                {
                    bool isVertical = TilingOrientationType
                                   == TilingOrientation.Vertical;

                    if (isVertical)
                        visibility = Visibility.Visible;
                    else
                        visibility = Visibility.Collapsed;
                }

                return visibility;
            }
        }

        /// <summary>
        /// Gets the visibility of the horizontal cell properties.
        /// </summary>
        public Visibility HorizontalCellPropertyVisibility
        {
            get
            {
                // Mirror of VerticalCellPropertyVisibility. With a Rectangular grid this is
                // Visible only for Horizontal orientation.
                bool isNotRectangular =
                    this.GridType == TilingGridType.Circular || this.GridType == TilingGridType.Custom;

                Visibility visibility;

                if (isNotRectangular)
                {
                    visibility = Visibility.Visible;
                }
                else
                {
                    bool isHorizontal = TilingOrientationType
                                   == TilingOrientation.Horizontal;

                    if (isHorizontal)
                        visibility = Visibility.Visible;
                    else
                        visibility = Visibility.Collapsed;
                }

                return visibility;
            }
        }

        /// <summary>
        /// Gets the visibility of the SpecifyCellSize set of controls.
        /// </summary>
        public Visibility VisibilityOfSpecifyCellSize
        {
            get
            {
                // Keyed on CellSize, the flag whose setter raises this property's change
                // notification.
                bool isCellSize = CellSize;
                Visibility visibility;

                if (isCellSize)
                    visibility = Visibility.Visible;
                else
                    visibility = Visibility.Collapsed;

                return visibility;
            }
        }

        /// <summary>
        /// Gets the visibility of the PercentageOfFOV set of controls.
        /// </summary>
        public Visibility VisibilityOfPercentageOfFOV
        {
            get
            {
                // Keyed on PercentageOfFOV, whose setter raises the notification for this
                // property.
                bool isPercentageOfFOV = PercentageOfFOV;
                Visibility visibility;

                if (isPercentageOfFOV)
                    visibility = Visibility.Visible;
                else
                    visibility = Visibility.Collapsed;

                return visibility;
            }
        }

        /// <summary>
        /// Gets whether the user can commit his changes.
        /// </summary>
        public bool CanCommit
        {
            get
            {
                // Evaluated on each read from the error container's HasError state.
                return ErrorContainer.HasError == false;
            }
        }

        /// <summary>
        /// Gets or sets the Unit.
        /// </summary>
        public string Unit
        {
            get
            {
                // Holds only the display label chosen in the constructor. The numeric limits query
                // the preference unit directly instead.
                return this.GetFromStore<string>(() => this.Unit);
            }
            set
            {
                this.SetToStore<string>(() => this.Unit, value);
            }
        }

        /// <summary>
        /// Gets the cell grid information built from the current settings.
        /// </summary>
        public CellGridInfo CellGridInfo
        {
            get
            {
                // A new object is built on each read. CommitChanges stores the result in the
                // preferences.
                CellGridInfo val = new CellGridInfo();

                // FitToContents takes precedence over CellSize. If both are false the mode is
                // PercentageOfFOV, even when PercentageOfFOV itself is false.
                val.Mode =
                    (FitToContents) ? TilingMode.FitToContents
                    : (CellSize) ? TilingMode.SpecifyCellSize
                    : TilingMode.PercentageOfFOV;

                // Absolute sizes and percentages are always copied together, whatever the mode, so
                // a later mode switch still finds both sets of values.
                val.CellWidthValue = CellWidth;

                val.CellHeightValue = CellHeight;

                val.CellWidthPercentage = HorizontalPercentage;

                val.CellHeightPercentage = VerticalPercentage;

                // A Rectangular grid maps Horizontal to LeftToRightThanBottom and Vertical to
                // TopToBottomThanLeft. Circular and Custom both become LeftToRightAndTopToBottom.
                // InitializeTilingGridCellInformation reverses this mapping.
                val.CellArrangeMode =
                    ((GridType == TilingGridType.Rectangular)
                        ? ((TilingOrientationType == TilingOrientation.Horizontal)
                               ? CellArrangeMode.LeftToRightThanBottom
                               : CellArrangeMode.TopToBottomThanLeft)
                        : CellArrangeMode.LeftToRightAndTopToBottom);

                // A horizontal Rectangular grid stores a PJK value for Rows instead of RowCount.
                // Only the column count is taken from the user in that layout.
                val.Rows = (GridType == TilingGridType.Rectangular
                    && TilingOrientationType == TilingOrientation.Horizontal) ?
                    PJK.A(12092) : RowCount;

                // A vertical Rectangular grid stores a PJK value for Columns, so only RowCount
                // comes from the user.
                val.Columns = (GridType == TilingGridType.Rectangular
                    && TilingOrientationType == TilingOrientation.Vertical) ?
                    PJK.A(12100) : ColumnCount;

                val.GridGap = GridGap;

                return val;
            }
        }

        /// <summary>
        /// Gets the GridTypes.
        /// </summary>
        public IEnumerable<TilingGridType> GridTypes
        {
            get
            {
                // A new list is built on each read. Its order is the order the selector lists the
                // grid types.
                List<TilingGridType> val = new List<TilingGridType>();

                val.Add(TilingGridType.Rectangular);
                val.Add(TilingGridType.Circular);
                val.Add(TilingGridType.Custom);

                return val;
            }
        }

        /// <summary>
        /// Gets the OrientationTypes.
        /// </summary>
        public IEnumerable<TilingOrientation> OrientationTypes
        {
            get
            {
                // A new list is built on each read, giving Horizontal first, then Vertical.
                List<TilingOrientation> val =
                    new List<TilingOrientation>();

                val.Add(TilingOrientation.Horizontal);
                val.Add(TilingOrientation.Vertical);

                return val;
            }
        }

        /// <summary>
        /// Gets the maximum value we can set for column or row.
        /// </summary>
        public int MaxRowColumnCount
        {
            get
            {
                // A single cap shared by rows and columns. It is also the divisor for MinWidth and
                // MinHeight.
                return PJK.A(12124);
            }
        }

        /// <summary>
        /// Gets or sets the ShowTilingInitializeWindow.
        /// </summary>
        public bool ShowTilingInitializeWindow
        {
            get
            {
                return showTilingInitializeWindow;
            }
            set
            {
                showTilingInitializeWindow = value;
            }
        }

        public bool IsColumnSizeEditable
        {
            get
            {
                return isColumnSizeEditable;
            }

            set
            {
                isColumnSizeEditable = value;
            }
        }

        public bool IsRowSizeEditable
        {
            get
            {
                return isRowSizeEditable;
            }

            set
            {
                isRowSizeEditable = value;
            }
        }

        #endregion

        #region Methods

        #region StaticMethods
        /// <summary>
        /// Converts a scale factor into a maximum extent in the current unit. The unit type is
        /// compared as an int against two PJK values, with a third formula as the fallback. A zero
        /// factor does not throw: float division yields infinity or NaN, which then flows into
        /// MaxWidth, MaxHeight and the minimums.
        /// </summary>
        private static float CalculateScaling(UnitType unitType,
            float factor)
        {
            float scaling;

            if ((int)unitType == PJK.A(12128))
                scaling = PJK.sk(12140) / factor / PJK.sk(12144);
            else if ((int)unitType == PJK.A(12132))
                scaling = PJK.sk(12136) / factor;
            else
                scaling = PJK.sk(12148) / factor;

            return scaling;
        }
        #endregion

        #region Local methods

        /// <summary>
        /// Called by SelectionChangedCommandImpl after a grid type change.
        /// </summary>
        private void ConfigureControls()
        {
            UpdateControlsVisibility();
        }

        private void UpdateControlsVisibility()
        {
            // IsTilingOrientationEnabled and both visibilities depend on GridType, so all three
            // are refreshed together.
            this.RaisePropertyChanged(() => IsTilingOrientationEnabled);
            this.RaisePropertyChanged(() => VerticalCellPropertyVisibility);
            this.RaisePropertyChanged(() => HorizontalCellPropertyVisibility);
        }

        private void ConfigureCellPropertyControls()
        {
            UpdateCellPropertyVisibility();
        }

        /// <summary>
        /// Used after an orientation change. Only the two cell property visibilities depend on
        /// orientation.
        /// </summary>
        private void UpdateCellPropertyVisibility()
        {
            this.RaisePropertyChanged(() => VerticalCellPropertyVisibility);
            this.RaisePropertyChanged(() => HorizontalCellPropertyVisibility);
        }

        private void ErrorContainer_PropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Initialize the tiling grid information.
        /// </summary>
        private void InitializeTilingGridCellInformation()
        {
            // The starting point for every value loaded below. The preferences' TilingGrid is also
            // consulted separately for its grid type and its rectangular editability flags.
            CellGridInfo info = applicationService.ApplicationPreference.TilingPreferences.TilingGrid.CellGridInfo;

            ShowTilingInitializeWindow = applicationService.ApplicationPreference.TilingPreferences.ShowInitializeTilingWindow;

            // All four flags are cleared first, so only the flags for the stored mode end up true.
            // An unrecognised mode leaves all four false, which CellGridInfo later reads as
            // PercentageOfFOV.
            SpecifyCellSize = false;
            FitToContents = false;
            CellSize = false;
            PercentageOfFOV = false;

            // Show the selected control using the CellCreationType information
            if (info.Mode == TilingMode.FitToContents)
            {
                // In FitToContents mode, CellSize and PercentageOfFOV stay false from the reset
                // above, so both optional control groups are collapsed.
                FitToContents = true;
            }
            else if (info.Mode == TilingMode.SpecifyCellSize)
            {
                SpecifyCellSize = true;
                // CellSize, not SpecifyCellSize, is the flag that shows the specify-cell-size
                // controls and selects this mode on save.
                CellSize = true;
                PercentageOfFOV = false;
            }
            else if (info.Mode == TilingMode.PercentageOfFOV)
            {
                SpecifyCellSize = false;
                // Shows the percentage controls. On save, this mode is reached because
                // FitToContents and CellSize are both false.
                PercentageOfFOV = true;
                CellSize = false;
            }

            // Update the properties in the controls.
            CellWidth = info.CellWidthValue;
            // Both absolute sizes are loaded whatever the mode, so switching modes in the dialog
            // shows the previously stored values.
            CellHeight = info.CellHeightValue;
            // The casts to int drop any fractional part of the stored percentages, so a stored
            // 35.7 would load as 35.
            HorizontalPercentage = (int)info.CellWidthPercentage;
            VerticalPercentage = (int)info.CellHeightPercentage;

            // A row-then-column or column-then-row arrangement is only honoured when the stored
            // grid type is also Rectangular. Otherwise GridType and orientation keep their
            // constructor defaults.
            if (info.CellArrangeMode != CellArrangeMode.LeftToRightAndTopToBottom)
            {
                // If the tiling grid type is rectangular then select the 
                // grid property accordingly,
                if (applicationService.ApplicationPreference.TilingPreferences.TilingGrid.TilingGridType == TilingGridType.Rectangular)
                {
                    GridType = TilingGridType.Rectangular;

                    if (info.CellArrangeMode == CellArrangeMode.LeftToRightThanBottom)
                    {
                        // Reverses CellGridInfo's mapping, in which Horizontal produces
                        // LeftToRightThanBottom.
                        TilingOrientationType = TilingOrientation.Horizontal;
                    }
                    else if (info.CellArrangeMode == CellArrangeMode.TopToBottomThanLeft)
                    {
                        // Reverses the mapping in which Vertical produces TopToBottomThanLeft.
                        TilingOrientationType = TilingOrientation.Vertical;
                    }
                }
            }
            else if (info.CellArrangeMode == CellArrangeMode.LeftToRightAndTopToBottom)
            {
                // Select the grid type from the tiling grid type.
                if (applicationService.ApplicationPreference.TilingPreferences.TilingGrid.TilingGridType == TilingGridType.Circular)
                {
                    // Moving away from Rectangular runs the GridType setter's count adjustment.
                    // The stored counts assigned further down then replace the adjusted values.
                    GridType = TilingGridType.Circular;
                }
                else if (applicationService.ApplicationPreference.TilingPreferences.TilingGrid.TilingGridType == TilingGridType.Custom)
                {
                    // Entering Custom clears both editability flags through the setter. For a
                    // rectangular stored grid, the block below reloads them.
                    GridType = TilingGridType.Custom;
                }
            }

            // Update the mode and grid gap
            RowCount = info.Rows;
            // Assigned after GridType so the stored counts are not altered by the GridType
            // setter's adjustment.
            ColumnCount = info.Columns;
            // Loaded after the grid type, like the counts.
            GridGap = info.GridGap;

            RectangularCellTilingGrid rectGrid = applicationService.ApplicationPreference.TilingPreferences.TilingGrid
                                as RectangularCellTilingGrid;

            // Only a RectangularCellTilingGrid carries the editability flags. For other grid
            // objects the fields keep whatever the constructor and GridType setter left.
            if (rectGrid != null)
            {
                IsColumnSizeEditable = rectGrid.IsColumnSizeEditable;
                IsRowSizeEditable = rectGrid.IsRowSizeEditable;
            }
        }

        private void RowCountValidator(
          InputValidationArgs<int> args)
        {
            // Only a value that is present is written into RowCount and marked valid. A missing
            // value leaves both the property and args.IsValid untouched.
            if (args.Value.HasValue)
            {
                RowCount = args.Value.Value;

                args.IsValid = true;
            }
        }

        private void ColumnCountValidator(
          InputValidationArgs<int> args)
        {
            // Same rule as RowCountValidator: the count is written and marked valid only when the
            // input supplies a value.
            if (args.Value.HasValue)
            {
                ColumnCount = args.Value.Value;

                args.IsValid = true;
            }
        }

        /// <summary>
        /// Commits the changes made in this window.
        /// </summary>
        public void CommitChanges()
        {
            // Commit the cell grid settings.
            applicationService.ApplicationPreference.TilingPreferences.TilingGrid.CellGridInfo = CellGridInfo;
            // Together with the CellGridInfo assignment just before it, this saves everything the
            // dialog loaded except the editability flags.
            applicationService.ApplicationPreference.TilingPreferences.ShowInitializeTilingWindow = ShowTilingInitializeWindow;

            // The cast checks the stored preference grid, not the GridType selected in this
            // dialog. The editability flags are therefore written whenever the stored grid object
            // is rectangular.
            RectangularCellTilingGrid rectGrid = applicationService.ApplicationPreference.TilingPreferences.TilingGrid
                                                 as RectangularCellTilingGrid;

            // If it is a rectangular cell grid...
            if (rectGrid != null)
            {
                // Configure the column and row size editable.
                rectGrid.IsColumnSizeEditable = IsColumnSizeEditable;
                // Writes back the flags loaded by InitializeTilingGridCellInformation, or those
                // cleared by switching to Custom.
                rectGrid.IsRowSizeEditable = IsRowSizeEditable;
            }
        }

        #endregion

        #region CommandImplementation
        private void SelectionChangedCommandImpl()
        {
            // Runs on grid type selection, refreshing orientation enablement and the cell property
            // visibilities.
            ConfigureControls();
        }

        private void OrientationChangedCommandImpl()
        {
            // Runs on an orientation change, refreshing only the two cell property visibilities.
            ConfigureCellPropertyControls();
        }

        private void ColumnCountValidationCommandImpl(
            InputValidationArgs<int> args)
        {
            // Passes the input control's validation args to ColumnCountValidator, which stores the
            // value.
            ColumnCountValidator(args);
        }

        private void RowCountValidationCommandImpl(
            InputValidationArgs<int> args)
        {
            // Passes the input control's validation args to RowCountValidator, which stores the
            // value.
            RowCountValidator(args);
        }
        #endregion

        #endregion
    }
}
