/*
 * Holds the tiling-grid settings shown in an editing view. Most settings live in the property
 * store of PropertyStoreViewModelBase, read and written through GetFromStore and SetToStore with
 * the property expression as the key. The constructor seeds defaults from DAL lookups, and
 * LoadFromPreferences then overwrites them from the application's tiling preferences. Commit
 * writes the edited state back, using a CellGridInfo built from the current values. Visibilities,
 * limits and CellGridInfo are recomputed on every read, and the view is told about changes only
 * through explicit RaisePropertyChanged calls from setters, the constructor and the two commands.
 * Each property and method except the constructor wraps its body in try/catch, passes the
 * exception and some context to a CBL method, and rethrows with throw; so the original stack trace
 * is kept.
 */
using A;
using Ixtador.Framework;
using Ixtador.Forms.Wpf.Controls;
using ScanMaster.Data.Automation.Tiling;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
namespace ScanMasterDesigner.IXTADOR.Device.Common.ViewModel
{
    /// <summary>
    /// Stored settings have no backing fields here. A new setting needs its own
    /// GetFromStore/SetToStore pair keyed by its own property expression, because a wrong
    /// expression would read or write another setting's slot.
    /// </summary>
    internal class TilingSettingsViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Kept for live reads of ApplicationPreference: MaxWidth, MaxHeight and MaxGridGap read
        /// the unit and factors again on every access instead of caching them.
        /// </summary>
        private IApplicationService applicationService;
        /// <summary>
        /// These four flags are plain fields, not store entries, so their setters raise no change
        /// notification; callers that need the view to refresh must raise it themselves, as the
        /// GridType setter does.
        /// </summary>
        private bool showTilingInitializeWindow;
        private bool dontShowReTilingConfirmationWindow;
        private bool isColumnSizeEditable;
        private bool isRowSizeEditable;
        /// <summary>
        /// The order matters: store defaults are assigned first, then ErrorContainer is created and
        /// subscribed, then LoadFromPreferences overwrites most values, and only then are
        /// notifications raised so bound controls read the loaded values rather than the defaults.
        /// </summary>
        public TilingSettingsViewModel(IApplicationService applicationService)
        {
            this.applicationService = applicationService;
            // The label text in Unit is chosen once here from the default unit, so a later change
            // of the application unit is not reflected in Unit for this instance.
            if (applicationService.ApplicationPreference.ApplicationDefaultUnit == global::Ixtador.Framework.Unit.Millimeters)
            {
                Unit = CAL.A(5674);
            }
            else
            {
                Unit = CAL.A(29455);
            }
            // HorizontalPercentage, VerticalPercentage, RowCount, ColumnCount and GridGap are
            // always overwritten by LoadFromPreferences; GridType and TilingOrientationType keep
            // these defaults when LoadFromPreferences takes a branch that does not assign them.
            HorizontalPercentage = DAL.A(8508);
            VerticalPercentage = DAL.A(8512);
            // Assigning GridType runs its setter, which compares against the previously stored
            // type and may write RowCount and ColumnCount; both are assigned again a few lines
            // below, so any such write is replaced.
            GridType = (TilingGridType)DAL.A(8516);
            TilingOrientationType = (TilingOrientation)DAL.A(8520);
            SpecifyCellSize = DAL.A(8524) != 0;
            PercentageOfFOV = DAL.A(8528) != 0;
            // ErrorContainer must exist before the handler is attached below and before CanCommit
            // is read, since both dereference it.
            ErrorContainer = new ErrorContainer();
            GridGap = DAL.sj(8532);
            RowCount = DAL.A(8536);
            ColumnCount = DAL.A(8540);
            ErrorContainer.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnErrorContainerPropertyChanged);
            // LoadFromPreferences relies on applicationService already being set at the top of the
            // constructor.
            LoadFromPreferences();
            // Values written during construction are announced here as a group; CellWidth and
            // CellHeight are among them even though the constructor does not seed them before
            // LoadFromPreferences.
            RaisePropertyChanged<int>(() => ColumnCount);
            RaisePropertyChanged<int>(() => RowCount);
            RaisePropertyChanged<float>(() => CellHeight);
            RaisePropertyChanged<float>(() => CellWidth);
            RaisePropertyChanged<bool>(() => FitToContents);
            RaisePropertyChanged<float>(() => GridGap);
        }
        public ErrorContainer ErrorContainer
        {
            get
            {
                try
                {
                    return GetFromStore<ErrorContainer>(() => ErrorContainer);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<ErrorContainer>(() => ErrorContainer, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// A new DelegateCommand is created on every read, so bindings that read the property twice
        /// get two distinct command objects. Running it goes through OnSelectionChanged to
        /// RaiseGridTypeDependentPropertiesChanged, which is the only route by which the view
        /// learns that GridType-dependent properties changed.
        /// </summary>
        public DelegateCommand SelectionChangedCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(new System.Action(OnSelectionChanged));
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Also built fresh on each read; running it goes through OnOrientationChanged to
        /// RaiseCellPropertyVisibilityChanged, since the TilingOrientationType setter itself raises
        /// nothing for the visibilities.
        /// </summary>
        public DelegateCommand OrientationChangedCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(new System.Action(OnOrientationChanged));
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        public TilingGridType GridType
        {
            get
            {
                try
                {
                    return GetFromStore<TilingGridType>(() => GridType);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            // The setter keeps row and column counts consistent with the new grid type and resets
            // the editable flags, but it does not refresh the orientation and visibility
            // properties; the view must run SelectionChangedCommand for that.
            set
            {
                try
                {
                    // The old type is captured before the store write, because both checks below
                    // need the value as it was before this assignment.
                    TilingGridType previous = GridType;
                    _ = SetToStore<TilingGridType>(() => GridType, value);
                    // When leaving the type DAL.A(8204) for any type other than DAL.A(8208), each
                    // count is kept only if it is above its threshold and otherwise replaced by a
                    // fallback: RowCount stays if above DAL.A(8212), else becomes DAL.A(8216), and
                    // ColumnCount likewise with DAL.A(8220) and DAL.A(8224).
                    if ((int)previous == DAL.A(8204) && (int)GridType != DAL.A(8208))
                    {
                        RowCount = RowCount > DAL.A(8212) ? RowCount : DAL.A(8216);
                        ColumnCount = ColumnCount > DAL.A(8220) ? ColumnCount : DAL.A(8224);
                    }
                    // Assigning the same type again skips this block, so the editable flags are
                    // only reset on a real change to the enum's default value.
                    if (previous != GridType)
                    {
                        if (GridType == default(TilingGridType))
                        {
                            IsColumnSizeEditable = DAL.A(8228) != 0;
                            IsRowSizeEditable = DAL.A(8232) != 0;
                            // Explicit notifications are needed because IsColumnSizeEditable and
                            // IsRowSizeEditable are plain fields whose setters raise nothing.
                            RaisePropertyChanged<bool>(() => IsColumnSizeEditable);
                            RaisePropertyChanged<bool>(() => IsRowSizeEditable);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        public TilingOrientation TilingOrientationType
        {
            get
            {
                try
                {
                    return GetFromStore<TilingOrientation>(() => TilingOrientationType);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            // Storing a new orientation does not notify VerticalCellPropertyVisibility or
            // HorizontalCellPropertyVisibility; OrientationChangedCommand is what triggers that
            // refresh.
            set
            {
                try
                {
                    _ = SetToStore<TilingOrientation>(() => TilingOrientationType, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Read by CellGridInfo to choose the tiling mode; when true it takes precedence over
        /// CellSize.
        /// </summary>
        public bool FitToContents
        {
            get
            {
                try
                {
                    return GetFromStore<bool>(() => FitToContents);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<bool>(() => FitToContents, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool SpecifyCellSize
        {
            get
            {
                try
                {
                    return GetFromStore<bool>(() => SpecifyCellSize);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<bool>(() => SpecifyCellSize, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// CellSize, not SpecifyCellSize, drives both VisibilityOfSpecifyCellSize and the mode
        /// choice in CellGridInfo.
        /// </summary>
        public bool CellSize
        {
            get
            {
                try
                {
                    return GetFromStore<bool>(() => CellSize);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<bool>(() => CellSize, value);
                    // The visibility is derived from CellSize on each read, so it must be
                    // re-announced after every store write or the bound element keeps its old
                    // state.
                    RaisePropertyChanged<Visibility>(() => VisibilityOfSpecifyCellSize);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool PercentageOfFOV
        {
            get
            {
                try
                {
                    return GetFromStore<bool>(() => PercentageOfFOV);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<bool>(() => PercentageOfFOV, value);
                    // Same pattern as CellSize: VisibilityOfPercentageOfFOV is computed from this
                    // flag and needs a notification after each write.
                    RaisePropertyChanged<Visibility>(() => VisibilityOfPercentageOfFOV);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Written by ApplyColumnCount, by the GridType setter and by LoadFromPreferences; the
        /// setter stores any int without a range check, and CellGridInfo may replace it with a
        /// fixed column count depending on grid type and orientation.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                try
                {
                    return GetFromStore<int>(() => ColumnCount);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<int>(() => ColumnCount, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The setter stores any float; MinGridGap and MaxGridGap are exposed as separate
        /// properties for the view to use as bounds.
        /// </summary>
        public float GridGap
        {
            get
            {
                try
                {
                    return GetFromStore<float>(() => GridGap);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<float>(() => GridGap, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Written by ApplyRowCount, by the GridType setter and by LoadFromPreferences;
        /// CellGridInfo may substitute a fixed row count for certain grid-type and orientation
        /// pairs.
        /// </summary>
        public int RowCount
        {
            get
            {
                try
                {
                    return GetFromStore<int>(() => RowCount);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<int>(() => RowCount, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// A fresh delegate is returned on each read. It routes through ValidateColumnCount to
        /// ApplyColumnCount, which both stores the value and marks the args, so validating also
        /// commits the count to the store.
        /// </summary>
        public System.Action<InputValidationArgs<int>> ColumnCountValidationCommand
        {
            get
            {
                try
                {
                    return new System.Action<InputValidationArgs<int>>(ValidateColumnCount);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Mirrors ColumnCountValidationCommand for rows, ending in ApplyRowCount.
        /// </summary>
        public System.Action<InputValidationArgs<int>> RowCountValidationCommand
        {
            get
            {
                try
                {
                    return new System.Action<InputValidationArgs<int>>(ValidateRowCount);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Copied unchanged into CellGridInfo.CellWidthValue on each read of CellGridInfo.
        /// </summary>
        public float CellWidth
        {
            get
            {
                try
                {
                    return GetFromStore<float>(() => CellWidth);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<float>(() => CellWidth, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Copied unchanged into CellGridInfo.CellHeightValue.
        /// </summary>
        public float CellHeight
        {
            get
            {
                try
                {
                    return GetFromStore<float>(() => CellHeight);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<float>(() => CellHeight, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Held as int. LoadFromPreferences casts the preference value with (int), which drops any
        /// fractional part if the stored value has one, for example 12.7 becomes 12.
        /// </summary>
        public int HorizontalPercentage
        {
            get
            {
                try
                {
                    return GetFromStore<int>(() => HorizontalPercentage);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<int>(() => HorizontalPercentage, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        public int VerticalPercentage
        {
            get
            {
                try
                {
                    return GetFromStore<int>(() => VerticalPercentage);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<int>(() => VerticalPercentage, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Computed on each read from the current default unit and XFactor through GetMaxSize, so
        /// it follows preference changes but raises no notification when they happen.
        /// </summary>
        public float MaxWidth
        {
            get
            {
                // Declared before the try so the catch can pass the unit to CBL.D; it stays at its
                // default if reading the preference throws.
                Unit unit = default;
                try
                {
                    unit = applicationService.ApplicationPreference.ApplicationDefaultUnit;
                    return GetMaxSize(unit.UnitType, applicationService.ApplicationPreference.XFactor);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, unit);
                    throw;
                }
            }
        }
        /// <summary>
        /// Same as MaxWidth but scaled by YFactor.
        /// </summary>
        public float MaxHeight
        {
            get
            {
                Unit unit = default;
                try
                {
                    unit = applicationService.ApplicationPreference.ApplicationDefaultUnit;
                    return GetMaxSize(unit.UnitType, applicationService.ApplicationPreference.YFactor);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, unit);
                    throw;
                }
            }
        }
        /// <summary>
        /// The result is MaxWidth split into MaxRowColumnCount equal parts, for example 100 divided
        /// by 20 gives 5. The division is float, so a zero count yields infinity instead of
        /// throwing.
        /// </summary>
        public float MinWidth
        {
            get
            {
                try
                {
                    return MaxWidth / MaxRowColumnCount;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// A fixed lower bound from DAL.sj that does not depend on the unit, unlike MaxGridGap.
        /// </summary>
        public float MinGridGap
        {
            get
            {
                try
                {
                    return DAL.sj(8236);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The upper bound depends on whether the default unit is millimeters, so the same gap
        /// limit is expressed in the current unit.
        /// </summary>
        public float MaxGridGap
        {
            get
            {
                try
                {
                    if (applicationService.ApplicationPreference.ApplicationDefaultUnit == global::Ixtador.Framework.Unit.Millimeters)
                    {
                        return DAL.sj(8240);
                    }
                    else
                    {
                        return DAL.sj(8244);
                    }
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Same derivation as MinWidth, using MaxHeight.
        /// </summary>
        public float MinHeight
        {
            get
            {
                try
                {
                    return MaxHeight / MaxRowColumnCount;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Recomputed on each read from GridType; the view refreshes it only when
        /// RaiseGridTypeDependentPropertiesChanged runs.
        /// </summary>
        public bool IsTilingOrientationEnabled
        {
            get
            {
                try
                {
                    if ((int)GridType == DAL.A(8248))
                    {
                        return DAL.A(8252) != 0;
                    }
                    else
                    {
                        return DAL.A(8256) != 0;
                    }
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The int lookup is cast through byte because System.Windows.Visibility uses byte as its
        /// underlying type. GridType is checked first; orientation decides the result only when
        /// GridType is neither the default nor DAL.A(8260).
        /// </summary>
        public Visibility VerticalCellPropertyVisibility
        {
            get
            {
                try
                {
                    if (GridType == default(TilingGridType) || (int)GridType == DAL.A(8260))
                    {
                        return (Visibility)(byte)DAL.A(8264);
                    }
                    if (TilingOrientationType == default(TilingOrientation))
                    {
                        return (Visibility)(byte)DAL.A(8268);
                    }
                    else
                    {
                        return (Visibility)(byte)DAL.A(8272);
                    }
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Same precedence as VerticalCellPropertyVisibility, but here the orientation is compared
        /// against DAL.A(8284) instead of the enum default.
        /// </summary>
        public Visibility HorizontalCellPropertyVisibility
        {
            get
            {
                try
                {
                    if (GridType == default(TilingGridType) || (int)GridType == DAL.A(8276))
                    {
                        return (Visibility)(byte)DAL.A(8280);
                    }
                    if ((int)TilingOrientationType == DAL.A(8284))
                    {
                        return (Visibility)(byte)DAL.A(8288);
                    }
                    else
                    {
                        return (Visibility)(byte)DAL.A(8292);
                    }
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Depends only on CellSize; the CellSize setter raises the notification for it.
        /// </summary>
        public Visibility VisibilityOfSpecifyCellSize
        {
            get
            {
                try
                {
                    if (CellSize)
                    {
                        return (Visibility)(byte)DAL.A(8296);
                    }
                    else
                    {
                        return (Visibility)(byte)DAL.A(8300);
                    }
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Depends only on PercentageOfFOV, whose setter raises the notification for it.
        /// </summary>
        public Visibility VisibilityOfPercentageOfFOV
        {
            get
            {
                try
                {
                    if (PercentageOfFOV)
                    {
                        return (Visibility)(byte)DAL.A(8304);
                    }
                    else
                    {
                        return (Visibility)(byte)DAL.A(8308);
                    }
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// HasError is mapped to 1 or 0 and compared with DAL.A(8312), so the answer is recomputed
        /// from ErrorContainer on every read. Commit does not check it; callers decide whether to
        /// honour it.
        /// </summary>
        public bool CanCommit
        {
            get
            {
                try
                {
                    return (ErrorContainer.HasError ? 1 : 0) == DAL.A(8312);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// A display label for the unit, set once in the constructor from a CAL.A lookup.
        /// </summary>
        public string Unit
        {
            get
            {
                try
                {
                    return GetFromStore<string>(() => Unit);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore<string>(() => Unit, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// A new CellGridInfo is built on each read and Commit saves exactly this object, so any
        /// change to the mapping below changes what gets persisted.
        /// </summary>
        public CellGridInfo CellGridInfo
        {
            get
            {
                try
                {
                    CellGridInfo gridInfo = new CellGridInfo();
                    int mode;
                    // FitToContents has priority: when it is true the mode is DAL.A(8324) whatever
                    // CellSize holds; otherwise CellSize picks between DAL.A(8320) and
                    // DAL.A(8316).
                    if (!FitToContents)
                    {
                        mode = CellSize ? DAL.A(8320) : DAL.A(8316);
                    }
                    else
                    {
                        mode = DAL.A(8324);
                    }
                    gridInfo.Mode = (TilingMode)mode;
                    gridInfo.CellWidthValue = CellWidth;
                    gridInfo.CellHeightValue = CellHeight;
                    gridInfo.CellWidthPercentage = HorizontalPercentage;
                    gridInfo.CellHeightPercentage = VerticalPercentage;
                    // The arrange mode is DAL.A(8344) unless GridType equals DAL.A(8328); only for
                    // that grid type does the orientation choose between DAL.A(8340) and
                    // DAL.A(8336).
                    gridInfo.CellArrangeMode = (CellArrangeMode)((int)GridType != DAL.A(8328) ? DAL.A(8344) : (int)TilingOrientationType == DAL.A(8332) ? DAL.A(8340) : DAL.A(8336));
                    int rows;
                    // For one grid-type and orientation pair the row count is pinned to
                    // DAL.A(8356) and the stored RowCount is ignored; the column count below is
                    // pinned the same way for the default orientation.
                    if ((int)GridType == DAL.A(8348) && (int)TilingOrientationType == DAL.A(8352))
                    {
                        rows = DAL.A(8356);
                    }
                    else
                    {
                        rows = RowCount;
                    }
                    gridInfo.Rows = rows;
                    int columns;
                    if ((int)GridType == DAL.A(8360) && TilingOrientationType == default(TilingOrientation))
                    {
                        columns = DAL.A(8364);
                    }
                    else
                    {
                        columns = ColumnCount;
                    }
                    gridInfo.Columns = columns;
                    gridInfo.GridGap = GridGap;
                    return gridInfo;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// A new list with three entries is built on each read, so the view's item source gets a
        /// new instance every time it reads the property.
        /// </summary>
        public System.Collections.Generic.IEnumerable<TilingGridType> GridTypes
        {
            get
            {
                try
                {
                    return new List<TilingGridType>()
                    {
                        (TilingGridType)DAL.A(8368),
                        (TilingGridType)DAL.A(8372),
                        (TilingGridType)DAL.A(8376)
                    };
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Built on each read with two entries, like GridTypes.
        /// </summary>
        public System.Collections.Generic.IEnumerable<TilingOrientation> OrientationTypes
        {
            get
            {
                try
                {
                    return new List<TilingOrientation>()
                    {
                        (TilingOrientation)DAL.A(8380),
                        (TilingOrientation)DAL.A(8384)
                    };
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Used as the divisor for MinWidth and MinHeight.
        /// </summary>
        public int MaxRowColumnCount
        {
            get
            {
                try
                {
                    return DAL.A(8388);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// A plain field loaded from and committed to TilingPreferences.ShowInitializeTilingWindow;
        /// no notification is raised when it changes.
        /// </summary>
        public bool ShowTilingInitializeWindow
        {
            get
            {
                try
                {
                    return showTilingInitializeWindow;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    showTilingInitializeWindow = value;
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Loaded from and committed to the preference of the same name, like
        /// ShowTilingInitializeWindow.
        /// </summary>
        public bool DontShowReTilingConfirmationWindow
        {
            get
            {
                try
                {
                    return dontShowReTilingConfirmationWindow;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    dontShowReTilingConfirmationWindow = value;
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Loaded from and committed to a RectangularCellTilingGrid only; for other grid kinds the
        /// value is still held here but not saved.
        /// </summary>
        public bool IsColumnSizeEditable
        {
            get
            {
                try
                {
                    return isColumnSizeEditable;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    isColumnSizeEditable = value;
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsRowSizeEditable
        {
            get
            {
                try
                {
                    return isRowSizeEditable;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    isRowSizeEditable = value;
                }
                catch (Exception ex)
                {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// For any unit type other than DAL.A(8392) the result is DAL.sj(8400) / factor; for that
        /// unit type it is DAL.sj(8404) / factor / DAL.sj(8408). For example, a factor of 2 halves
        /// the limit. A zero factor gives infinity under float division instead of throwing.
        /// </summary>
        private static float GetMaxSize(UnitType unitType, float factor)
        {
            try
            {
                if ((int)unitType != DAL.A(8392))
                {
                    return DAL.sj(8400) / factor;
                }
                return DAL.sj(8404) / factor / DAL.sj(8408);
            }
            catch (Exception ex)
            {
                CBL.D(ex, unitType, factor);
                throw;
            }
        }
        /// <summary>
        /// Reached only through SelectionChangedCommand; the GridType setter does not call it.
        /// </summary>
        private void OnGridTypeChanged()
        {
            try
            {
                RaiseGridTypeDependentPropertiesChanged();
            }
            catch (Exception ex)
            {
                CBL.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// IsTilingOrientationEnabled and both cell visibilities depend on GridType, so all three
        /// are raised together.
        /// </summary>
        private void RaiseGridTypeDependentPropertiesChanged()
        {
            try
            {
                RaisePropertyChanged<bool>(() => IsTilingOrientationEnabled);
                RaisePropertyChanged<Visibility>(() => VerticalCellPropertyVisibility);
                RaisePropertyChanged<Visibility>(() => HorizontalCellPropertyVisibility);
            }
            catch (Exception ex)
            {
                CBL.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Reached only through OrientationChangedCommand.
        /// </summary>
        private void OnTilingOrientationChanged()
        {
            try
            {
                RaiseCellPropertyVisibilityChanged();
            }
            catch (Exception ex)
            {
                CBL.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Only the two visibilities depend on orientation, so IsTilingOrientationEnabled is not
        /// raised here.
        /// </summary>
        private void RaiseCellPropertyVisibilityChanged()
        {
            try
            {
                RaisePropertyChanged<Visibility>(() => VerticalCellPropertyVisibility);
                RaisePropertyChanged<Visibility>(() => HorizontalCellPropertyVisibility);
            }
            catch (Exception ex)
            {
                CBL.A(ex, this);
                throw;
            }
        }
        private void OnErrorContainerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                CBL.B(ex, this, sender, e);
                throw;
            }
        }
        /// <summary>
        /// gridInfo and rectangularGrid are declared before the try so the catch can pass whatever
        /// was read to CBL.B.
        /// </summary>
        private void LoadFromPreferences()
        {
            CellGridInfo gridInfo = default;
            RectangularCellTilingGrid rectangularGrid = default;
            try
            {
                gridInfo = applicationService.ApplicationPreference.TilingPreferences.TilingGrid.CellGridInfo;
                ShowTilingInitializeWindow = applicationService.ApplicationPreference.TilingPreferences.ShowInitializeTilingWindow;
                DontShowReTilingConfirmationWindow = applicationService.ApplicationPreference.TilingPreferences.DontShowReTilingConfirmationWindow;
                // All four flags are first reset to DAL defaults, so a mode that matches none of
                // the branches below leaves them at these values instead of at earlier state.
                SpecifyCellSize = DAL.A(8412) != 0;
                FitToContents = DAL.A(8416) != 0;
                CellSize = DAL.A(8420) != 0;
                PercentageOfFOV = DAL.A(8424) != 0;
                // The saved mode decides which flags are overridden: the default mode changes only
                // FitToContents, while DAL.A(8432) and DAL.A(8448) each set SpecifyCellSize,
                // CellSize and PercentageOfFOV.
                if (gridInfo.Mode == default(TilingMode))
                {
                    FitToContents = DAL.A(8428) != 0;
                }
                else
                {
                    if ((int)gridInfo.Mode == DAL.A(8432))
                    {
                        SpecifyCellSize = DAL.A(8436) != 0;
                        CellSize = DAL.A(8440) != 0;
                        PercentageOfFOV = DAL.A(8444) != 0;
                    }
                    else
                    {
                        if ((int)gridInfo.Mode == DAL.A(8448))
                        {
                            SpecifyCellSize = DAL.A(8452) != 0;
                            PercentageOfFOV = DAL.A(8456) != 0;
                            CellSize = DAL.A(8460) != 0;
                        }
                    }
                }
                CellWidth = gridInfo.CellWidthValue;
                CellHeight = gridInfo.CellHeightValue;
                HorizontalPercentage = (int)gridInfo.CellWidthPercentage;
                VerticalPercentage = (int)gridInfo.CellHeightPercentage;
                // GridType and orientation are restored only for the combinations handled here; in
                // any other case they keep the values they already held, such as the constructor
                // defaults.
                if (gridInfo.CellArrangeMode != default(CellArrangeMode))
                {
                    // With a non-default arrange mode, GridType is set only when the saved grid
                    // type equals DAL.A(8464), and the orientation is set only for the two arrange
                    // modes DAL.A(8472) and DAL.A(8480).
                    if ((int)applicationService.ApplicationPreference.TilingPreferences.TilingGrid.TilingGridType == DAL.A(8464))
                    {
                        GridType = (TilingGridType)DAL.A(8468);
                        if ((int)gridInfo.CellArrangeMode == DAL.A(8472))
                        {
                            TilingOrientationType = (TilingOrientation)DAL.A(8476);
                        }
                        else if ((int)gridInfo.CellArrangeMode == DAL.A(8480))
                        {
                            TilingOrientationType = (TilingOrientation)DAL.A(8484);
                        }
                    }
                }
                else if (gridInfo.CellArrangeMode == default(CellArrangeMode))
                {
                    if (applicationService.ApplicationPreference.TilingPreferences.TilingGrid.TilingGridType == default(TilingGridType))
                    {
                        GridType = (TilingGridType)DAL.A(8488);
                    }
                    else
                    {
                        if ((int)applicationService.ApplicationPreference.TilingPreferences.TilingGrid.TilingGridType == DAL.A(8492))
                        {
                            GridType = (TilingGridType)DAL.A(8496);
                        }
                    }
                }
                // The counts are assigned after GridType, so any clamping done by the GridType
                // setter during this load is replaced by the saved values.
                RowCount = gridInfo.Rows;
                ColumnCount = gridInfo.Columns;
                GridGap = gridInfo.GridGap;
                // The as cast gives null for grids that are not RectangularCellTilingGrid; the
                // editable flags then keep their current values.
                rectangularGrid = applicationService.ApplicationPreference.TilingPreferences.TilingGrid as RectangularCellTilingGrid;
                if (rectangularGrid != null)
                {
                    IsColumnSizeEditable = rectangularGrid.IsColumnSizeEditable;
                    IsRowSizeEditable = rectangularGrid.IsRowSizeEditable;
                }
            }
            catch (Exception ex)
            {
                CBL.B(ex, this, gridInfo, rectangularGrid);
                throw;
            }
        }
        /// <summary>
        /// When the incoming value has no value, neither RowCount nor args.IsValid is touched.
        /// Otherwise the count is stored before IsValid is set, so the store already holds the new
        /// count when the validation result is reported.
        /// </summary>
        private void ApplyRowCount(InputValidationArgs<int> args)
        {
            int? value = default;
            try
            {
                value = args.Value;
                if (value.HasValue)
                {
                    value = args.Value;
                    RowCount = value.Value;
                    args.IsValid = DAL.A(8500) != 0;
                }
            }
            catch (Exception ex)
            {
                CBL.B(ex, this, args, value);
                throw;
            }
        }
        /// <summary>
        /// Column counterpart of ApplyRowCount, with the same rules for a missing value.
        /// </summary>
        private void ApplyColumnCount(InputValidationArgs<int> args)
        {
            int? value = default;
            try
            {
                value = args.Value;
                if (value.HasValue)
                {
                    value = args.Value;
                    ColumnCount = value.Value;
                    args.IsValid = DAL.A(8504) != 0;
                }
            }
            catch (Exception ex)
            {
                CBL.B(ex, this, args, value);
                throw;
            }
        }
        /// <summary>
        /// Saves the CellGridInfo built by the getter, then the two window flags, and saves the
        /// editable flags only when the grid is a RectangularCellTilingGrid. Nothing here checks
        /// CanCommit or ErrorContainer first.
        /// </summary>
        public void Commit()
        {
            RectangularCellTilingGrid rectangularGrid = default;
            try
            {
                applicationService.ApplicationPreference.TilingPreferences.TilingGrid.CellGridInfo = CellGridInfo;
                applicationService.ApplicationPreference.TilingPreferences.ShowInitializeTilingWindow = ShowTilingInitializeWindow;
                applicationService.ApplicationPreference.TilingPreferences.DontShowReTilingConfirmationWindow = DontShowReTilingConfirmationWindow;
                rectangularGrid = applicationService.ApplicationPreference.TilingPreferences.TilingGrid as RectangularCellTilingGrid;
                if (rectangularGrid != null)
                {
                    rectangularGrid.IsColumnSizeEditable = IsColumnSizeEditable;
                    rectangularGrid.IsRowSizeEditable = IsRowSizeEditable;
                }
            }
            catch (Exception ex)
            {
                CBL.D(ex, this, rectangularGrid);
                throw;
            }
        }
        /// <summary>
        /// Target of SelectionChangedCommand.
        /// </summary>
        private void OnSelectionChanged()
        {
            try
            {
                OnGridTypeChanged();
            }
            catch (Exception ex)
            {
                CBL.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Target of OrientationChangedCommand.
        /// </summary>
        private void OnOrientationChanged()
        {
            try
            {
                OnTilingOrientationChanged();
            }
            catch (Exception ex)
            {
                CBL.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Target of ColumnCountValidationCommand; the work is done in ApplyColumnCount.
        /// </summary>
        private void ValidateColumnCount(InputValidationArgs<int> args)
        {
            try
            {
                ApplyColumnCount(args);
            }
            catch (Exception ex)
            {
                CBL.D(ex, this, args);
                throw;
            }
        }
        /// <summary>
        /// Target of RowCountValidationCommand; the work is done in ApplyRowCount.
        /// </summary>
        private void ValidateRowCount(InputValidationArgs<int> args)
        {
            try
            {
                ApplyRowCount(args);
            }
            catch (Exception ex)
            {
                CBL.D(ex, this, args);
                throw;
            }
        }
    }
}
