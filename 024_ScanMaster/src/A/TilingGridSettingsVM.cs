/*
 * A WPF view model for a dialog that sets up a tiling grid. It keeps column and row counts, cell
 * size, percentages, grid type, orientation and gap in the base class's property store. It turns
 * these into a CellGridInfo, and can load them back from a TilingPreference. Bounds for width,
 * height and gap come from the project's default unit and its X and Y factors. Properties that
 * depend on grid type and orientation are refreshed only when the view runs
 * SelectionChangedCommand or OrientationChangedCommand; their setters alone do not refresh them.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Ixtador.Forms.Wpf.Controls;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework.EditorPreferences;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    /// <summary>
    /// Each bound value lives in the store through GetFromStore and SetToStore, keyed by the
    /// property expression. Only the getters and setters that call RaisePropertyChanged themselves
    /// notify dependent properties.
    /// </summary>
    internal class TilingGridSettingsVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Set once by the constructor and read on every call to the Max and MaxGridGap getters, so
        /// those bounds follow any later change to the project's unit or factors.
        /// </summary>
        private ProjectSettings projectSettings = null;

        /// <summary>
        /// The settings object is used before anything else is stored, so passing null throws a
        /// NullReferenceException before any property is set.
        /// </summary>
        public TilingGridSettingsVM(int columnCount, int rowCount, float cellWidth, float cellHeight, ProjectSettings projectSettings)
        {
            this.projectSettings = projectSettings;

         
            // The unit label is "mm" only for millimeters; every other default unit shows "um".
            if(projectSettings.DefaultUnit == Ixtador.Framework.Unit.Millimeters)
            {
                Unit="mm";
            }
            else
            {
                Unit = "um";
            }
            
            ColumnCount = columnCount;
            RowCount = rowCount;
            CellHeight = cellHeight;
            CellWidth = cellWidth;
            // These are defaults: the caller passes only counts and cell size, and the rest starts
            // as 20 percent each way, a traditional grid from the bottom left, a gap of 50, and
            // the "specify cell size" mode.
            HorizontalPercentage = 20;
            VerticalPercentage = 20;
            GridType = TilingGridType.Traditional;
            TilingOrientationType = TilingOrientation.BottomLeft;
            SpecifyCellSize = true;
            PercentageOfFOV = false;
            ErrorContainer = new ErrorContainer();
            GridGap = 50;
            // Subscribed after the container is stored, so the handler is attached to the same
            // instance that CanCommit reads.
            ErrorContainer.PropertyChanged += this.OnErrorContainerPropertyChanged;

            // Announces the first values to bindings made before construction finished.
            // FitToContents is raised here even though the constructor never sets it.
            this.RaisePropertyChanged(() => this.ColumnCount);
            this.RaisePropertyChanged(() => this.RowCount);
            this.RaisePropertyChanged(() => this.CellHeight);
            this.RaisePropertyChanged(() => this.CellWidth);

            this.RaisePropertyChanged(() => this.FitToContents);
            this.RaisePropertyChanged(() => this.GridGap);
        }

        public ErrorContainer ErrorContainer
        {
            get
            {
                return this.GetFromStore(() => this.ErrorContainer);
            }

            set
            {
                this.SetToStore(() => this.ErrorContainer, value);
            }
        }

        /// <summary>
        /// Each read builds a new three-item list for the grid type picker.
        /// </summary>
        public static IEnumerable<TilingGridType> GridTypes
        {
            get
            {
                return new List<TilingGridType>
                {
                    TilingGridType.Traditional,
                    TilingGridType.Vertex,
                    TilingGridType.Cross,
                };
            }
        }

        /// <summary>
        /// Each read builds a new two-item list; orientation only changes the output when the grid
        /// type is Vertex.
        /// </summary>
        public static IEnumerable<TilingOrientation> OrientationTypes
        {
            get
            {
                return new List<TilingOrientation>
                {
                    TilingOrientation.BottomLeft,
                    TilingOrientation.BottomRight,
                };
            }
        }

        /// <summary>
        /// Each read of this expression-bodied property makes a new command. Running it refreshes
        /// the three properties that depend on the grid type.
        /// </summary>
        public DelegateCommand SelectionChangedCommand => new DelegateCommand(this.OnSelectionChanged);

        public DelegateCommand OrientationChangedCommand => new DelegateCommand(this.OnOrientationChanged);

        public TilingGridType GridType
        {
            get
            {
                return this.GetFromStore(() => this.GridType);
            }

            set
            {
                this.SetToStore(() => this.GridType, value);
            }
        }

        /// <summary>
        /// Changing this alone does not refresh the visibility properties; the view must also run
        /// OrientationChangedCommand.
        /// </summary>
        public TilingOrientation TilingOrientationType
        {
            get
            {
                return this.GetFromStore(() => this.TilingOrientationType);
            }

            set
            {
                this.SetToStore(() => this.TilingOrientationType, value);
            }
        }

        public bool FitToContents
        {
            get
            {
                return this.GetFromStore(() => this.FitToContents);
            }

            set
            {
                this.SetToStore(() => this.FitToContents, value);
            }
        }

        public bool SpecifyCellSize
        {
            get
            {
                return this.GetFromStore(() => this.SpecifyCellSize);
            }

            set
            {
                var val = this.SetToStore(() => this.SpecifyCellSize, value);
            }
        }

        /// <summary>
        /// CellGridInfo reads this flag, not SpecifyCellSize, to choose the CellSize mode, and
        /// VisibilityOfSpecifyCellSize also depends on it.
        /// </summary>
        public bool CellSize
        {
            get
            {
                return this.GetFromStore(() => this.CellSize);
            }

            set
            {
                bool val = this.SetToStore(() => this.CellSize, value);
                // VisibilityOfSpecifyCellSize is derived from CellSize, so it has to be raised
                // here for the bound section to show or hide.
                this.RaisePropertyChanged(() => this.VisibilityOfSpecifyCellSize);
            }
        }

        public bool PercentageOfFOV
        {
            get
            {
                return this.GetFromStore(() => this.PercentageOfFOV);
            }

            set
            {
                bool val = this.SetToStore(() => this.PercentageOfFOV, value);
                // Keeps the percentage section's visibility in step with this flag.
                this.RaisePropertyChanged(() => this.VisibilityOfPercentageOfFOV);
            }
        }

        public int ColumnCount
        {
            get
            {
                return this.GetFromStore(() => this.ColumnCount);
            }

            set
            {
                bool val = this.SetToStore(() => this.ColumnCount, value);
            }
        }

        public float GridGap
        {
            get
            {
                return this.GetFromStore(() => this.GridGap);
            }

            set
            {
                var val = this.SetToStore(() => this.GridGap, value);
            }
        }

        public int RowCount
        {
            get
            {
                return this.GetFromStore(() => this.RowCount);
            }

            set
            {
                bool val = this.SetToStore(() => this.RowCount, value);
            }
        }

        public float CellWidth
        {
            get
            {
                return this.GetFromStore(() => this.CellWidth);
            }

            set
            {
                this.SetToStore(() => this.CellWidth, value);
            }
        }

        public float CellHeight
        {
            get
            {
                return this.GetFromStore(() => this.CellHeight);
            }

            set
            {
                this.SetToStore(() => this.CellHeight, value);
            }
        }

        public int HorizontalPercentage
        {
            get
            {
                return this.GetFromStore(() => this.HorizontalPercentage);
            }

            set
            {
                this.SetToStore(() => this.HorizontalPercentage, value);
            }
        }

        public int VerticalPercentage
        {
            get
            {
                return this.GetFromStore(() => this.VerticalPercentage);
            }

            set
            {
                bool val = this.SetToStore(() => this.VerticalPercentage, value);
            }
        }

        /// <summary>
        /// The largest cell width in the project's default unit, found from XFactor by
        /// ConvertFactorToSize.
        /// </summary>
        public float MaxWidth
        {
            get
            {
                var unit = this.projectSettings.DefaultUnit;

                return ConvertFactorToSize(unit.UnitType, this.projectSettings.XFactor);
            }
        }

        public float MaxHeight
        {
            get
            {
                var unit = this.projectSettings.DefaultUnit;

                return ConvertFactorToSize(unit.UnitType, this.projectSettings.YFactor);
            }
        }

        /// <summary>
        /// Dividing by 999 gives the width when every one of the most allowed columns fits into
        /// MaxWidth. For example, a MaxWidth of 100 gives about 0.1.
        /// </summary>
        public float MinWidth
        {
            get
            {
                return this.MaxWidth / MaxRowColumnCount;
            }
        }

        /// <summary>
        /// A fixed lower bound of 50, whatever the unit.
        /// </summary>
        public float MinGridGap => (50);

        public float MaxGridGap
        {
            get
            {
                // The upper bound is 5000 when the default unit is millimeters and 50000
                // otherwise.
                return (this.projectSettings.DefaultUnit == Ixtador.Framework.Unit.Millimeters) ? (5000) : (50000) ;
            }
        }

        public float MinHeight
        {
            get
            {
                return this.MaxHeight / MaxRowColumnCount;
            }
        }

        public static int MaxRowColumnCount
        {
            get
            {
                return 999;
            }
        }

        /// <summary>
        /// Orientation only matters for the Vertex grid type, so the picker is enabled for that
        /// type alone.
        /// </summary>
        public bool IsTilingOrientationEnabled
        {
            get
            {
                return (this.GridType == TilingGridType.Vertex) ? true : false;
            }
        }

        /// <summary>
        /// Traditional and Cross grids show both cell properties. A Vertex grid shows this one only
        /// for BottomLeft, and HorizontalCellPropertyVisibility does the opposite, so exactly one
        /// of the two shows.
        /// </summary>
        public Visibility VerticalCellPropertyVisibility
        {
            get
            {
                if (this.GridType == TilingGridType.Traditional || this.GridType == TilingGridType.Cross)
                {
                    return Visibility.Visible;
                }

                if (this.TilingOrientationType == TilingOrientation.BottomLeft)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public Visibility HorizontalCellPropertyVisibility
        {
            get
            {
                if (this.GridType == TilingGridType.Traditional || this.GridType == TilingGridType.Cross)
                {
                    return Visibility.Visible;
                }

                if (this.TilingOrientationType == TilingOrientation.BottomLeft)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public Visibility VisibilityOfSpecifyCellSize
        {
            get
            {
                if (this.CellSize)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public Visibility VisibilityOfPercentageOfFOV
        {
            get
            {
                if (this.PercentageOfFOV)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Worked out on each read from the container's current error flag.
        /// </summary>
        public bool CanCommit
        {
            get
            {
                return this.ErrorContainer.HasError == false;
            }
        }

        public string Unit
        {
            get
            {
                return this.GetFromStore(() => this.Unit);
            }

            set
            {
                this.SetToStore(() => this.Unit, value);
            }
        }

        /// <summary>
        /// A new CellGridInfo is built on each read. The mode is FitToContents if that flag is set,
        /// otherwise CellSize if CellSize is set, otherwise Rows_Columns. Arrange mode is
        /// Uniformity for any type but Vertex. For Vertex, BottomLeft gives Horizontal and
        /// BottomRight gives Vertical.
        /// </summary>
        public CellGridInfo CellGridInfo
        {
            get
            {
                CellGridInfo val = new CellGridInfo
                {
                    Mode = ((!FitToContents) ? ((!this.CellSize) ? TilingMode.Rows_Columns : TilingMode.CellSize) : TilingMode.FitToContents),
                    CellWidthValue = CellWidth,
                    CellHeightValue = CellHeight,
                    CellWidthPercentage = (float)HorizontalPercentage,
                    CellHeightPercentage = (float)VerticalPercentage,
                    CellArrangeMode = (this.GridType != TilingGridType.Vertex) ? (CellArrangeMode.Uniformity) : (this.TilingOrientationType == TilingOrientation.BottomLeft) ? (CellArrangeMode.Horizontal) : (CellArrangeMode.Vertical)
                };

                CellGridInfo cellGridInfo = val;

                // A Vertex grid keeps one line: BottomRight forces one row, and BottomLeft, below,
                // forces one column. For example, Vertex, BottomLeft, 4 rows and 6 columns gives
                // Rows 4, Columns 1 and Horizontal.
                int rows;
                if (this.GridType == TilingGridType.Vertex && this.TilingOrientationType == TilingOrientation.BottomRight)
                {
                    rows = 1;
                }
                else
                {
                    rows = this.RowCount;
                }

                cellGridInfo.Rows = rows;

                CellGridInfo cellGridInfo2 = val;

                int columns;
                if (this.GridType == TilingGridType.Vertex && this.TilingOrientationType == TilingOrientation.BottomLeft)
                {
                    columns = 1;
                }
                else
                {
                    columns = this.ColumnCount;
                }

                cellGridInfo2.Columns = columns;
                val.GridGap = this.GridGap;
                
                return val;
            }
        }

        /// <summary>
        /// Sets up this view model from a saved preference; a null preference or TilingGrid throws
        /// a NullReferenceException. The four mode flags are cleared first, so any mode other than
        /// the three handled leaves them all false.
        /// </summary>
        public void LoadFromPreference(TilingPreference preference)
        {
            CellGridInfo cellGridInfo = preference.TilingGrid.CellGridInfo;
            this.SpecifyCellSize = false;
            this.FitToContents = false;
            this.CellSize = false;
            this.PercentageOfFOV = false;
            if (cellGridInfo.Mode == TilingMode.FitToContents)
            {
                this.FitToContents = true;
            }
            else if (cellGridInfo.Mode == TilingMode.Rows_Columns)
            {
                this.SpecifyCellSize = true;
                this.CellSize = false;
                this.PercentageOfFOV = false;
            }
            else if (cellGridInfo.Mode == TilingMode.CellSize)
            {
                this.SpecifyCellSize = false;
                this.PercentageOfFOV = false;
                this.CellSize = true;
            }

            this.CellWidth = cellGridInfo.CellWidthValue;
            this.CellHeight = cellGridInfo.CellHeightValue;
            // The cast to int drops any fraction, so 20.7 percent becomes 20.
            this.HorizontalPercentage = (int)cellGridInfo.CellWidthPercentage;
            this.VerticalPercentage = (int)cellGridInfo.CellHeightPercentage;
            // Vertex is set only when the arrange mode is not Uniformity and the saved type is
            // Vertex. Here Horizontal maps to BottomRight and Vertical to BottomLeft. Any other
            // pairing leaves GridType and orientation as they were.
            if (cellGridInfo.CellArrangeMode != CellArrangeMode.Uniformity)
            {
                if (preference.TilingGrid.TilingGridType == TilingGridType.Vertex)
                {
                    this.GridType = TilingGridType.Vertex;
                    if (cellGridInfo.CellArrangeMode == CellArrangeMode.Horizontal)
                    {
                        this.TilingOrientationType = TilingOrientation.BottomRight;
                    }
                    else if (cellGridInfo.CellArrangeMode == CellArrangeMode.Vertical)
                    {
                        this.TilingOrientationType = TilingOrientation.BottomLeft;
                    }
                }
            }
            else if (cellGridInfo.CellArrangeMode == CellArrangeMode.Uniformity)
            {
                if (preference.TilingGrid.TilingGridType == TilingGridType.Traditional)
                {
                    this.GridType = TilingGridType.Traditional;
                }
                else if (preference.TilingGrid.TilingGridType == TilingGridType.Cross)
                {
                    this.GridType = TilingGridType.Cross;
                }
            }

            // Counts are copied as saved, so a Vertex grid saved with one row or one column is
            // loaded with that 1. Nothing here raises the grid type dependent properties; they
            // refresh only through the commands.
            this.RowCount = cellGridInfo.Rows;
            this.ColumnCount = cellGridInfo.Columns;
            this.GridGap = cellGridInfo.GridGap;
        }

        /// <summary>
        /// For um the size is 1,000,000 divided by the factor; for any other unit type it is
        /// divided by a further 1000. A factor of 10000 gives 100 in um and 0.1 otherwise. A factor
        /// of 0 gives infinity under float division instead of throwing.
        /// </summary>
        private static float ConvertFactorToSize(Ixtador.Framework.UnitType unitType, float factor)
        {
            var value = (unitType == Ixtador.Framework.UnitType.um) ? (1000000 / factor) : (1000000 / factor / 1000);

            return value;
        }

        private void HandleSelectionChanged()
        {
            this.RaiseGridTypeDependentProperties();
        }

        /// <summary>
        /// IsTilingOrientationEnabled and both cell visibilities depend on GridType, so all three
        /// are raised when the grid type selection changes.
        /// </summary>
        private void RaiseGridTypeDependentProperties()
        {
            this.RaisePropertyChanged(() => this.IsTilingOrientationEnabled);
            this.RaisePropertyChanged(() => this.VerticalCellPropertyVisibility);
            this.RaisePropertyChanged(() => this.HorizontalCellPropertyVisibility);
        }

        private void HandleOrientationChanged()
        {
            this.RaiseOrientationDependentProperties();
        }

        /// <summary>
        /// Only the two visibilities depend on orientation; IsTilingOrientationEnabled depends on
        /// the grid type alone.
        /// </summary>
        private void RaiseOrientationDependentProperties()
        {
            this.RaisePropertyChanged(() => this.VerticalCellPropertyVisibility);
            this.RaisePropertyChanged(() => this.HorizontalCellPropertyVisibility);
        }

        private void OnErrorContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void OnSelectionChanged()
        {
            this.HandleSelectionChanged();
        }

        private void OnOrientationChanged()
        {
            this.HandleOrientationChanged();
        }
    }
}
