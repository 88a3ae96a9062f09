/*
 * Edits a table-level SQL query across four tabs: Select, Insert, Update and Delete. Each tab
 * pairs a TNK table picker with DataGridViewX grids bound to the Column objects of the picked
 * table. LoadQuery is the entry point: LoadData fills m_queryTableData through an SNK instance
 * and, when the returned XML string is empty, merges the selections from a QueryObject into it;
 * then the tab for the statement type is selected and every grid is rebuilt. m_queryTableData is
 * shared by tab switching, grid rebuilding, FillQueryObject and GetXmlString, so LoadQuery must
 * run before any of them. Picker, tab and cell events reach callers through three events of this
 * control.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ScanMaster.Data;
using ScanMaster.Data.Automation.Database;

namespace A
{
    internal partial class SqlQueryTableDataControl : UserControl
    {
        /// <summary>
        /// Holds one TableData collection per statement type plus the current StatementType. It is
        /// null until LoadData runs. Only GetXmlString checks it for null; FillQueryObject,
        /// FillSelectedColumns and SelectionChanged use it directly.
        /// </summary>
        private SqlQueryTableData m_queryTableData;
        /// <summary>
        /// Works with bChanged as a handshake between the dirty-state and validating handlers.
        /// CurrentCellDirtyStateChanged may set bSelect when neither flag is set. CellValidating,
        /// finding bSelect set, reassigns both flags. A later dirty-state change that finds
        /// bChanged set reassigns it and raises SelectedColumnChanged.
        /// </summary>
        private bool bSelect;
        private bool bChanged;
        /// <summary>
        /// These four flags record, one per tab, whether that tab's picker has raised
        /// SelectedTableChanged. They are assigned only in TNK_SelectedTableChanged and read in
        /// SelectionChanged to choose which event a tab switch raises.
        /// </summary>
        private bool m_bHasListBeenSelected;
        private bool m_bHasInsertBeenSelected;
        private bool m_bHasUpdateBeenSelected;
        private bool m_bHasDeleteBeenSelected;

        public SqlQueryTableDataControl()
        {
            InitializeComponent();

            if (DesignMode)
                return;

            // Settings initialization
            m_list.ShowSelectionCheckBox = ROK.A(164021) != 0;
            m_list.ShowDeselect = ROK.A(164025) != 0;

            m_tableDelete.ShowSelectionCheckBox = ROK.A(164029) != 0;
            m_tableUpdate.ShowSelectionCheckBox = ROK.A(164033) != 0;
            m_tableInsert.ShowSelectionCheckBox = ROK.A(164037) != 0;

            m_tableDelete.ShowDeselect = ROK.A(164041) != 0;
            m_tableUpdate.ShowDeselect = ROK.A(164045) != 0;
            m_tableInsert.ShowDeselect = ROK.A(164049) != 0;

            // Tag settings - do it manually instead of using DESIGNER..

            m_tabPageSelect.Tag = StatementType.Select;
            // SelectionChanged casts SelectedTab.Tag straight to StatementType. Any tab added to
            // m_tbcQuery therefore needs a Tag set here, or that unboxing cast throws.
            m_tabPageInsert.Tag = StatementType.Insert;
            m_tabPageUpdate.Tag = StatementType.Update;
            m_tabPageDelete.Tag = StatementType.Delete;
        }


        /// <summary>
        /// Raised when a picker reports a table change, on a tab switch whose flag works out set,
        /// and after the cell-edit handshake completes.
        /// </summary>
        public event EventHandler SelectedColumnChanged;


        /// <summary>
        /// Raised on a tab switch in place of SelectedColumnChanged when the flag computed in
        /// SelectionChanged is not set.
        /// </summary>
        public event EventHandler SelectedQueryTypeChanged;


        /// <summary>
        /// Raised at the end of every tab switch, after whichever of the other two events was
        /// chosen.
        /// </summary>
        public event EventHandler SelectedTableChanged;

        /// <summary>
        /// When LoadData returns true, sets m_tbcQuery.Visible from a flag and selects the tab
        /// matching the loaded StatementType. It then runs Initialize, rebuilds all four grids and
        /// returns a flag. Otherwise it returns a different flag and leaves the UI untouched. If
        /// assigning SelectedTab changes the tab, SelectionChanged runs first and raises this
        /// control's events before the grids are rebuilt.
        /// </summary>
        internal bool LoadQuery(string title, string tableName, out string xmlString, QueryObject queryObject)
        {
            xmlString = string.Empty;

            if ( LoadData( title, out xmlString, tableName, queryObject ) )
            {
                m_tbcQuery.Visible = ROK.A(162173) != 0;
                switch (m_queryTableData.StatementType)
                {
                    case StatementType.Delete:
                        m_tbcQuery.SelectedTab = m_tabPageDelete;
                        break;
                    case StatementType.Insert:
                        m_tbcQuery.SelectedTab = m_tabPageInsert;
                        break;
                    case StatementType.Select:
                        m_tbcQuery.SelectedTab = m_tabPageSelect;
                        break;
                    case StatementType.Update:
                        m_tbcQuery.SelectedTab = m_tabPageUpdate;
                        break;
                }
                Initialize();
                GridDataBinding();
                return ROK.A(162177) != 0;
            }
            else
            {
                return ROK.A(162181) != 0;
            }
        }

        /// <summary>
        /// Passes the loaded data to WNK.A for the XML text. Before LoadQuery has succeeded,
        /// xmlString stays empty and a fixed flag is returned.
        /// </summary>
        internal bool GetXmlString(out string xmlString)
        {
            xmlString = string.Empty;

            if (m_queryTableData != null)
                return WNK.A(m_queryTableData, out xmlString);
            else
                return ROK.A(162185) != 0;
        }

        /// <summary>
        /// Rebuilds queryObject.SelectedTableColumns from the collection for the current statement
        /// type, keeping only tables whose Selected is set. Each kept table gets all of its
        /// columns, selected or not. For example, tables T1 (selected, 3 columns) and T2 (not
        /// selected) yield one TableData, T1, with 3 columns. An unknown statement type returns
        /// after the Clear, so the list is left empty while StatementType is already overwritten.
        /// </summary>
        internal bool FillQueryObject(QueryObject queryObject)
        {
            Collection<TableData> selectedTableDataCollection;

            queryObject.SelectedTableColumns.Clear();
            queryObject.StatementType = m_queryTableData.StatementType;

            switch( m_queryTableData.StatementType )
            {
                case StatementType.Delete:
                    selectedTableDataCollection = m_queryTableData.DeleteQueryTableData;
                    break;
                case StatementType.Insert:
                    selectedTableDataCollection = m_queryTableData.InsertQueryTableData;
                    break;
                case StatementType.Select:
                    selectedTableDataCollection = m_queryTableData.SelectQueryTableData;
                    break;
                case StatementType.Update:
                    selectedTableDataCollection = m_queryTableData.UpdateQueryTableData;
                    break;
                default:
                    return ROK.A(162189) != 0;
            }

            foreach (var item in selectedTableDataCollection)
            {
                var tableData = new TableData();
                tableData.TableName = item.TableName;

                // Copy ...
                if (item.Selected)
                {
                    tableData.Selected = item.Selected;
                    foreach (var columnItem in item.Columns)
                    {
                        // Adds the results of Clone() rather than the Column instances the grids
                        // are bound to.
                        tableData.Columns.Add(columnItem.Clone());
                    }
                    queryObject.SelectedTableColumns.Add(tableData);
                }
            }

            return ROK.A(162193) != 0;
        }

        /// <summary>
        /// Calls E, D, C and B in this order. LoadQuery runs it after the tab is selected and
        /// before GridDataBinding.
        /// </summary>
        private void Initialize()
        {
            E();
            D();
            C();
            B();
        }

        /// <summary>
        /// The parameter order differs from LoadQuery's, with xmlString second. Only when the XML
        /// string comes back null or empty are queryObject's selections merged in. Each branch
        /// returns its own flag, which decides whether LoadQuery touches the UI.
        /// </summary>
        private bool LoadData(string title, out string xmlString, string tableName, QueryObject queryObject)
        {
            SNK xmlParser = new SNK();
            m_queryTableData = xmlParser.A( title, tableName, out xmlString );

            if (string.IsNullOrEmpty(xmlString))
            {
                FillSelectedColumns(queryObject);
                return ROK.A(162197) != 0;
            }
            return ROK.A(162201) != 0;
        }

        /// <summary>
        /// Sets StatementType from queryObject, then matches each table in queryObject against the
        /// collection for that type, ignoring case. For a match it copies Selected and pairs
        /// columns by name, also ignoring case, calling Column.Copy with the queryObject column
        /// first. For example, "orders" with column "ID" matches a loaded "Orders" with column
        /// "id". Names with no counterpart on either side are skipped.
        /// </summary>
        private void FillSelectedColumns(QueryObject queryObject)
        {
            Collection<TableData> selectedTableDataCollection;

            m_queryTableData.StatementType = queryObject.StatementType;

            switch (queryObject.StatementType)
            {
                case StatementType.Delete:
                    selectedTableDataCollection = m_queryTableData.DeleteQueryTableData;
                    break;
                case StatementType.Insert:
                    selectedTableDataCollection = m_queryTableData.InsertQueryTableData;
                    break;
                case StatementType.Select:
                    selectedTableDataCollection = m_queryTableData.SelectQueryTableData;
                    break;
                case StatementType.Update:
                    selectedTableDataCollection = m_queryTableData.UpdateQueryTableData;
                    break;
                default:
                    // An unknown statement type merges nothing, but StatementType has already been
                    // copied.
                    return;
            }

            foreach (var item in queryObject.SelectedTableColumns)
            {
                foreach (var tableData in selectedTableDataCollection)
                {
                    if (string.Compare(tableData.TableName, item.TableName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        tableData.Selected = item.Selected;
                        foreach (var columnItem in item.Columns)
                        {
                            foreach (var colItem in tableData.Columns)
                            {
                                if (string.Compare(colItem.ColumnName, columnItem.ColumnName, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    Column.Copy(columnItem, colItem);      
                                    break;
                                }
                            }
                        }
                        // Stops at the first table with that name, so any later duplicate in the
                        // collection is left unchanged.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the rebuild method by comparing references against the four pickers. When the
        /// picker has no SelectedTableData, its grids keep their previous contents. This null check
        /// is the only guard InitSelectGrid gets.
        /// </summary>
        private void InitializeGrid(TNK dataGridViewPv)
        {
            var selectedTableData = dataGridViewPv.SelectedTableData;

            if (selectedTableData != null)
            {
                if (dataGridViewPv == m_list)
                {
                    InitSelectGrid(selectedTableData);
                }
                else if (dataGridViewPv == m_tableInsert)
                {
                    InitInsertGrid(selectedTableData);
                }
                else if (dataGridViewPv == m_tableUpdate)
                {
                    InitUpdateGrid(selectedTableData);
                }
                else if (dataGridViewPv == m_tableDelete)
                {
                    InitDeleteGrid(selectedTableData);
                }
            }
        }

        /// <summary>
        /// Always clears the grid first, so a null or unselected table leaves it empty. Otherwise
        /// it binds every column of the table, selected or not, and adds name, operation, condition
        /// and combine-option columns.
        /// </summary>
        private void InitDeleteGrid(TableData selectedTableData)
        {
            m_dgvDelete.DataSource = null;
            m_dgvDelete.Columns.Clear();
            m_dgvDelete.Refresh();

            if (selectedTableData != null && selectedTableData.Selected)
            {
                BindingSource source = new BindingSource();
                foreach (Column column in selectedTableData.Columns)
                {
                    source.Add(column);
                }

                // Set before DataSource is assigned, because the grid decides on generated columns
                // at the moment the source is bound. The explicit columns are added after binding.
                m_dgvDelete.AutoGenerateColumns = ROK.A(162265) != 0;
                m_dgvDelete.AutoSize = ROK.A(162269) != 0;
                m_dgvDelete.DataSource = source;

                m_dgvDelete.Columns.Add(GetColumnNameDataGridViewColumn());
                m_dgvDelete.Columns.Add(GetOperationDataGridViewComboBoxColumn());
                m_dgvDelete.Columns.Add(GetConditionDataGridViewColumn());
                m_dgvDelete.Columns.Add(GetCombineOptionDataGridViewComboBoxColumn());
            }
        }

        /// <summary>
        /// Fills both Update grids from the same table. m_selectColumnGrid gets only columns with
        /// Selected set, showing name and value. m_allColumnGrid gets every column, showing name,
        /// operation, condition and combine option. A table with A (selected), B and C gives 1 row
        /// and 3 rows.
        /// </summary>
        private void InitUpdateGrid(TableData selectedTableData)
        {
            m_selectColumnGrid.DataSource = null;
            m_selectColumnGrid.Columns.Clear();
            m_selectColumnGrid.Refresh();

            if (selectedTableData != null && selectedTableData.Selected)
            {
                BindingSource source = new BindingSource();
                foreach (Column column in selectedTableData.Columns)
                {
                    if (column.Selected)
                    {
                        source.Add(column);
                    }
                }

                m_selectColumnGrid.AutoGenerateColumns = ROK.A(162273) != 0;
                m_selectColumnGrid.AutoSize = ROK.A(162277) != 0;
                m_selectColumnGrid.DataSource = source;

                m_selectColumnGrid.Columns.Add(GetColumnNameDataGridViewColumn());
                m_selectColumnGrid.Columns.Add( GetValueDataGridViewColumn() );
            }

            m_allColumnGrid.DataSource = null;
            m_allColumnGrid.Columns.Clear();
            m_allColumnGrid.Refresh();

            if (selectedTableData != null && selectedTableData.Selected)
            {
                var source = new BindingSource();
                foreach (var column in selectedTableData.Columns)
                {
                    source.Add(column);
                }

                m_allColumnGrid.AutoGenerateColumns = ROK.A(162281) != 0;
                m_allColumnGrid.AutoSize = ROK.A(162285) != 0;
                m_allColumnGrid.DataSource = source;

                m_allColumnGrid.Columns.Add(GetColumnNameDataGridViewColumn());
                m_allColumnGrid.Columns.Add(GetOperationDataGridViewComboBoxColumn());
                m_allColumnGrid.Columns.Add(GetConditionDataGridViewColumn());
                m_allColumnGrid.Columns.Add(GetCombineOptionDataGridViewComboBoxColumn());
            }
        }

        /// <summary>
        /// Like the Update value grid, it binds only selected columns and shows name and value.
        /// </summary>
        private void InitInsertGrid(TableData selectedTableData)
        {
            m_dgvInsert.DataSource = null;
            m_dgvInsert.Columns.Clear();
            m_dgvInsert.Refresh();

            if (selectedTableData != null && selectedTableData.Selected)
            {
                BindingSource source = new BindingSource();
                foreach (Column column in selectedTableData.Columns)
                {
                    if (column.Selected)
                    {
                        source.Add(column);
                    }
                }

                m_dgvInsert.AutoGenerateColumns = ROK.A(162289) != 0;
                m_dgvInsert.AutoSize = ROK.A(162293) != 0;
                m_dgvInsert.DataSource = source;

                m_dgvInsert.Columns.Add(GetColumnNameDataGridViewColumn());
                m_dgvInsert.Columns.Add(GetValueDataGridViewColumn());
            }
        }

        /// <summary>
        /// Unlike the other three builders, it has no null or Selected check and binds every
        /// column. Callers must pass a non-null table. TNK_SelectedTableChanged does not call it,
        /// so this grid is rebuilt only through InitializeGrid.
        /// </summary>
        private void InitSelectGrid(TableData selectedTableData)
        {
            m_dgvList.DataSource = null;
            m_dgvList.Columns.Clear();
            m_dgvList.Refresh();

            var source = new BindingSource();
            foreach (Column column in selectedTableData.Columns)
            {
                source.Add(column);
            }

            m_dgvList.AutoGenerateColumns = ROK.A(162297) != 0;
            m_dgvList.AutoSize = ROK.A(162301) != 0;
            m_dgvList.DataSource = source;

            m_dgvList.Columns.Add(GetColumnNameDataGridViewColumn());
            m_dgvList.Columns.Add(GetOperationDataGridViewComboBoxColumn());
            m_dgvList.Columns.Add(GetConditionDataGridViewColumn());
            m_dgvList.Columns.Add(GetCombineOptionDataGridViewComboBoxColumn());
        }

        /// <summary>
        /// Each call returns a new instance because a DataGridViewColumn can belong to only one
        /// grid. Reusing one across the five grids would throw. DataPropertyName names the Column
        /// property shown, and ReadOnly comes from a flag.
        /// </summary>
        private static DataGridViewColumn GetColumnNameDataGridViewColumn()
        {
            return new DataGridViewTextBoxColumn()
            {
                DataPropertyName = QOK.A(260176),
                Name = MJJ.SQLQueryEditor_ColumnName,
                HeaderCell = { Style = { Alignment = DataGridViewContentAlignment.MiddleCenter } },
                ReadOnly = ROK.A(162309) != 0
            };
        }

        /// <summary>
        /// The choices are every member of OperatorType, so the bound Column property must hold an
        /// OperatorType value for the cell to display.
        /// </summary>
        private static DataGridViewComboBoxColumn GetOperationDataGridViewComboBoxColumn()
        {
            return new DataGridViewComboBoxColumn
            {
                DataSource = Enum.GetValues(typeof(OperatorType)),
                DataPropertyName = QOK.A(260197),
                Name = MJJ.SQLQueryEditor_Operation,
                HeaderCell = { Style = { Alignment = DataGridViewContentAlignment.MiddleCenter } }
            };
        }

        /// <summary>
        /// ReadOnly is left at its default, so the condition text stays editable.
        /// </summary>
        private static DataGridViewColumn GetConditionDataGridViewColumn()
        {
            return new DataGridViewTextBoxColumn()
            {
                DataPropertyName = QOK.A(260216),
                Name = MJJ.SQLQueryEditor_Condition,
                HeaderCell = { Style = { Alignment = DataGridViewContentAlignment.MiddleCenter } }
            };
        }

        /// <summary>
        /// The choices are every member of CombinerType, bound the same way as the operation
        /// column.
        /// </summary>
        private static DataGridViewColumn GetCombineOptionDataGridViewComboBoxColumn()
        {
            return new DataGridViewComboBoxColumn()
            {
                DataSource = Enum.GetValues(typeof(CombinerType)),
                DataPropertyName = QOK.A(260251),
                Name = MJJ.SQLQueryEditor_CombineOption,
                HeaderCell = { Style = { Alignment = DataGridViewContentAlignment.MiddleCenter } }
            };
        }

        /// <summary>
        /// The editable value cell used by the Insert grid and the Update selected-columns grid.
        /// </summary>
        private static DataGridViewColumn GetValueDataGridViewColumn()
        {
            return new DataGridViewTextBoxColumn()
            {
                DataPropertyName = QOK.A(260268),
                Name = MJJ.SQLQueryEditor_Value,
                HeaderCell = { Style = { Alignment = DataGridViewContentAlignment.MiddleCenter } }
            };
        }

        /// <summary>
        /// Rebuilds the grids in Select, Update, Insert, Delete order, each from its picker's
        /// current SelectedTableData.
        /// </summary>
        private void GridDataBinding()
        {
            InitializeGrid(m_list);
            InitializeGrid(m_tableUpdate);
            InitializeGrid(m_tableInsert);
            InitializeGrid(m_tableDelete);
        }

        /// <summary>
        /// Shared by the SelectedTableChanged event of all four pickers. It rebuilds that picker's
        /// grid, except for m_list, which only records its flag. It then raises
        /// SelectedColumnChanged whichever picker fired.
        /// </summary>
        private void TNK_SelectedTableChanged(object sender, EventArgs e)
        {
            TNK dataGridViewPv;
            dataGridViewPv = sender as TNK;

            TableData selectedTableData = dataGridViewPv.SelectedTableData;

            if ( dataGridViewPv == m_tableInsert )
            {
                InitInsertGrid(selectedTableData);
                m_bHasInsertBeenSelected = ROK.A(162329) != 0;
            }
            else if (dataGridViewPv == m_tableUpdate)
            {
                InitUpdateGrid(selectedTableData);
                m_bHasUpdateBeenSelected = ROK.A(162333) != 0;
            }
            else if (dataGridViewPv == m_tableDelete )
            {
                InitDeleteGrid(selectedTableData);
                m_bHasDeleteBeenSelected = ROK.A(162337) != 0;
            }
            else if (dataGridViewPv == m_list)
            {
                m_bHasListBeenSelected = ROK.A(162341) != 0;
            }
            
            if (SelectedColumnChanged != null)
                SelectedColumnChanged(this, new EventArgs());
        }

        /// <summary>
        /// Rebuilds the sender's grids, including the Select grid, without raising any event of
        /// this control.
        /// </summary>
        private void TNK_SelectedColumnChanged(object sender, EventArgs e)
        {
            TNK dataGridViewPv = sender as TNK;

            InitializeGrid( dataGridViewPv );
        }

        /// <summary>
        /// The tab's Tag becomes the current StatementType, so FillQueryObject follows the visible
        /// tab. The event flag starts from one value and is replaced only if that tab's picker has
        /// fired before. For example, switching to Insert before m_tableInsert has raised
        /// SelectedTableChanged keeps the initial value.
        /// </summary>
        private void SelectionChanged(object sender, TabStripTabChangedEventArgs e)
        {
            m_queryTableData.StatementType = 
                (StatementType)m_tbcQuery.SelectedTab.Tag;
            bool selected = ROK.A(162345) != 0;
            switch (m_queryTableData.StatementType)
            {
                case StatementType.Select:
                    if (m_bHasListBeenSelected)
                    {
                        selected = ROK.A(162349) != 0;
                    }
                    break;
                case StatementType.Insert:
                    if (m_bHasInsertBeenSelected)
                    {
                        selected = ROK.A(162353) != 0;
                    }
                    break;
                case StatementType.Update:
                    if (m_bHasUpdateBeenSelected)
                    {
                        selected = ROK.A(162357) != 0;
                    }
                    break;
                case StatementType.Delete:
                    if (m_bHasDeleteBeenSelected)
                    {
                        selected = ROK.A(162361) != 0;
                    }
                    break;
            }

            if (selected)
            {
                if (SelectedColumnChanged != null)
                    SelectedColumnChanged(this, new EventArgs());
            }
            else
            {
                if (SelectedQueryTypeChanged != null)
                    SelectedQueryTypeChanged(this, new EventArgs());
            }

            if (SelectedTableChanged != null)
                SelectedTableChanged(this, new EventArgs());
        }

        /// <summary>
        /// Shared by all five grids. It acts only while bSelect is set, and hands the cycle on to
        /// CurrentCellDirtyStateChanged through bChanged.
        /// </summary>
        private void CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (this.bSelect ) 
            {
                bSelect = ROK.A(162365) != 0;
                bChanged = ROK.A(162369) != 0;
            }
        }

        /// <summary>
        /// Shared by all five grids. It starts the handshake when both flags are clear, and
        /// finishes it when bChanged is set by raising SelectedColumnChanged.
        /// </summary>
        private void CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (!bSelect)
            {
                if (!bChanged)
                {
                    bSelect = ROK.A(162373) != 0;
                }
            }
            if (bChanged)
            {
                bChanged = ROK.A(162377) != 0;
                if (SelectedColumnChanged != null)
                    SelectedColumnChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Disposes the components container, which owns the four TabItems, before the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a host panel holding m_tbcQuery with four tab panels. It wires every picker's two
        /// events, every grid's CellValidating and CurrentCellDirtyStateChanged, and the tab
        /// control's SelectedTabChanged to SelectionChanged. Sizes, styles and flags come from ROK
        /// and QOK lookups.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            this.m_tbcQuery = new DevComponents.DotNetBar.TabControl();
            this.m_tabControlSelect = new TabControlPanel();
            this.m_panelSelect = new PanelEx();
            this.m_panel1 = new System.Windows.Forms.Panel();
            this.m_list = new TNK();
            this.m_panel2 = new System.Windows.Forms.Panel();
            this.m_dgvList = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.m_tabPageSelect = new DevComponents.DotNetBar.TabItem(this.components);
            this.m_tabControlDelete = new TabControlPanel();
            this.m_panelDelete = new DevComponents.DotNetBar.PanelEx();
            this.m_panel6 = new System.Windows.Forms.Panel();
            this.m_dgvDelete = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.m_panel7 = new System.Windows.Forms.Panel();
            this.m_tableDelete = new TNK();
            this.m_tabPageDelete = new DevComponents.DotNetBar.TabItem(this.components);
            this.m_tabControlUpdate = new TabControlPanel();
            this.m_panelUpdate = new DevComponents.DotNetBar.PanelEx();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_selectColumnGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.m_allColumnGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.m_panelUpdateTable = new System.Windows.Forms.Panel();
            this.m_tableUpdate = new TNK();
            this.m_tabPageUpdate = new DevComponents.DotNetBar.TabItem(this.components);
            this.m_tabControlInsert = new TabControlPanel();
            this.m_panelInsert = new DevComponents.DotNetBar.PanelEx();
            this.m_panel3 = new System.Windows.Forms.Panel();
            this.m_dgvInsert = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.m_panel4 = new System.Windows.Forms.Panel();
            this.m_tableInsert = new TNK();
            this.m_tabPageInsert = new DevComponents.DotNetBar.TabItem(this.components);
            this.m_tabPageControlHost = new DevComponents.DotNetBar.PanelEx();
            ((System.ComponentModel.ISupportInitialize)(this.m_tbcQuery)).BeginInit();
            this.m_tbcQuery.SuspendLayout();
            this.m_tabControlSelect.SuspendLayout();
            this.m_panelSelect.SuspendLayout();
            this.m_panel1.SuspendLayout();
            this.m_panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvList)).BeginInit();
            this.m_tabControlDelete.SuspendLayout();
            this.m_panelDelete.SuspendLayout();
            this.m_panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvDelete)).BeginInit();
            this.m_panel7.SuspendLayout();
            this.m_tabControlUpdate.SuspendLayout();
            this.m_panelUpdate.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_selectColumnGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_allColumnGrid)).BeginInit();
            this.m_panelUpdateTable.SuspendLayout();
            this.m_tabControlInsert.SuspendLayout();
            this.m_panelInsert.SuspendLayout();
            this.m_panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvInsert)).BeginInit();
            this.m_panel4.SuspendLayout();
            this.m_tabPageControlHost.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tbcQuery
            // 
            this.m_tbcQuery.BackColor = System.Drawing.Color.Transparent;
            this.m_tbcQuery.CanReorderTabs = ROK.A(162381) != 0;
            this.m_tbcQuery.Controls.Add(this.m_tabControlSelect);
            this.m_tbcQuery.Controls.Add(this.m_tabControlInsert);
            this.m_tbcQuery.Controls.Add(this.m_tabControlUpdate);
            this.m_tbcQuery.Controls.Add(this.m_tabControlDelete);
            this.m_tbcQuery.Location = new System.Drawing.Point(ROK.A(162385), ROK.A(162389));
            this.m_tbcQuery.Name = QOK.A(260291);
            this.m_tbcQuery.SelectedTabFont = new System.Drawing.Font(QOK.A(201280), ROK.esw(162393), (System.Drawing.FontStyle)(ROK.A(162397)));
            this.m_tbcQuery.SelectedTabIndex = ROK.A(162401);
            this.m_tbcQuery.ShowFocusRectangle = ROK.A(162405) != 0;
            this.m_tbcQuery.Size = new System.Drawing.Size(ROK.A(162409), ROK.A(162413));
            this.m_tbcQuery.Style = (eTabStripStyle)(ROK.A(162417));
            this.m_tbcQuery.TabIndex = ROK.A(162421);
            this.m_tbcQuery.TabLayoutType = (eTabLayoutType)(ROK.A(162425));
            this.m_tbcQuery.Tabs.Add(this.m_tabPageSelect);
            this.m_tbcQuery.Tabs.Add(this.m_tabPageInsert);
            this.m_tbcQuery.Tabs.Add(this.m_tabPageUpdate);
            this.m_tbcQuery.Tabs.Add(this.m_tabPageDelete);
            this.m_tbcQuery.Text = QOK.A(260314);
            this.m_tbcQuery.Visible = ROK.A(162429) != 0;
            this.m_tbcQuery.SelectedTabChanged += new DevComponents.DotNetBar.TabStrip.SelectedTabChangedEventHandler(this.SelectionChanged);
            // 
            // m_tabControlSelect
            // 
            this.m_tabControlSelect.Controls.Add(this.m_panelSelect);
            this.m_tabControlSelect.Dock = (System.Windows.Forms.DockStyle)(ROK.A(162433));
            this.m_tabControlSelect.Location = new System.Drawing.Point(ROK.A(162437), ROK.A(162441));
            this.m_tabControlSelect.Name = QOK.A(223797);
            this.m_tabControlSelect.Padding = new System.Windows.Forms.Padding(ROK.A(162445));
            this.m_tabControlSelect.Size = new System.Drawing.Size(ROK.A(162449), ROK.A(162453));
            // 
            // 
            // 
            this.m_tabControlSelect.Style.BackColor1.Color = System.Drawing.Color.FromArgb(ROK.A(162457), ROK.A(162461), ROK.A(162465));
            this.m_tabControlSelect.Style.BackColor2.Color = System.Drawing.Color.FromArgb(ROK.A(162469), ROK.A(162473), ROK.A(162477));
            this.m_tabControlSelect.Style.Border = (eBorderType)(ROK.A(162481));
            this.m_tabControlSelect.Style.BorderColor.Color = System.Drawing.Color.FromArgb(ROK.A(162485), ROK.A(162489), ROK.A(162493));
            this.m_tabControlSelect.Style.BorderSide = (eBorderSide)(ROK.A(162497));
            this.m_tabControlSelect.Style.GradientAngle = ROK.A(162501);
            this.m_tabControlSelect.TabIndex = ROK.A(162505);
            this.m_tabControlSelect.TabItem = this.m_tabPageSelect;
            // 
            // m_panelSelect
            // 
            this.m_panelSelect.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_panelSelect.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(ROK.A(162509));
            this.m_panelSelect.Controls.Add(this.m_panel1);
            this.m_panelSelect.Controls.Add(this.m_panel2);
            this.m_panelSelect.Controls.Add(this.labelX1);
            this.m_panelSelect.Dock = (System.Windows.Forms.DockStyle)(ROK.A(162513));
            this.m_panelSelect.Location = new System.Drawing.Point(ROK.A(162517), ROK.A(162521));
            this.m_panelSelect.Name = QOK.A(233437);
            this.m_panelSelect.Size = new System.Drawing.Size(ROK.A(162525), ROK.A(162529));
            // 
            // 
            // 
            this.m_panelSelect.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.m_panelSelect.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(162537));
            this.m_panelSelect.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(162541));
            this.m_panelSelect.Style.Border = (DevComponents.DotNetBar.eBorderType)(ROK.A(162545));
            this.m_panelSelect.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(162549));
            this.m_panelSelect.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(162553));
            this.m_panelSelect.Style.GradientAngle = ROK.A(162557);
            this.m_panelSelect.TabIndex = ROK.A(162561);
            // 
            // m_panel1
            // 
            this.m_panel1.Controls.Add(this.m_list);
            this.m_panel1.Dock = (System.Windows.Forms.DockStyle)(ROK.A(162565));
            this.m_panel1.Location = new System.Drawing.Point(ROK.A(162569), ROK.A(162573));
            this.m_panel1.Name = QOK.A(260337);
            this.m_panel1.Size = new System.Drawing.Size(ROK.A(162577), ROK.A(162581));
            this.m_panel1.TabIndex = ROK.A(162585);
            // 
            // m_list
            // 
            this.m_list.Dock = (System.Windows.Forms.DockStyle)(ROK.A(162589));
            this.m_list.Location = new System.Drawing.Point(ROK.A(162593), ROK.A(162597));
            this.m_list.Name = QOK.A(260378);
            this.m_list.Size = new System.Drawing.Size(ROK.A(162601), ROK.A(162605));
            this.m_list.TabIndex = ROK.A(162609);
            this.m_list.SelectedTableChanged += new System.EventHandler(this.TNK_SelectedTableChanged);
            this.m_list.SelectedColumnChanged += new System.EventHandler(this.TNK_SelectedColumnChanged);
            // 
            // m_panel2
            // 
            this.m_panel2.AutoScroll = ROK.A(162613) != 0;
            this.m_panel2.Controls.Add(this.m_dgvList);
            this.m_panel2.Dock = (System.Windows.Forms.DockStyle)(ROK.A(162617));
            this.m_panel2.Location = new System.Drawing.Point(ROK.A(162621), ROK.A(162625));
            this.m_panel2.Name = QOK.A(260441);
            this.m_panel2.Size = new System.Drawing.Size(ROK.A(162629), ROK.A(162633));
            this.m_panel2.TabIndex = ROK.A(162637);
            // 
            // m_dgvList
            // 
            this.m_dgvList.AllowUserToAddRows = ROK.A(162641) != 0;
            this.m_dgvList.AllowUserToDeleteRows = ROK.A(162645) != 0;
            this.m_dgvList.AllowUserToResizeColumns = ROK.A(162649) != 0;
            this.m_dgvList.AllowUserToResizeRows = ROK.A(162653) != 0;
            this.m_dgvList.AutoSizeColumnsMode = (System.Windows.Forms.DataGridViewAutoSizeColumnsMode)(ROK.A(162657));
            this.m_dgvList.BackgroundColor = System.Drawing.Color.White;
            this.m_dgvList.ColumnHeadersHeightSizeMode = (System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode)(ROK.A(162661));
            dataGridViewCellStyle.Alignment = (System.Windows.Forms.DataGridViewContentAlignment)(ROK.A(162665));
            dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle.Font = new System.Drawing.Font(QOK.A(201280), ROK.esw(162669), (System.Drawing.FontStyle)(ROK.A(162673)), (System.Drawing.GraphicsUnit)(ROK.A(162677)), (byte)(ROK.A(162681)));
            dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle.WrapMode = (System.Windows.Forms.DataGridViewTriState)(ROK.A(162685));
            this.m_dgvList.DefaultCellStyle = dataGridViewCellStyle;
            this.m_dgvList.Dock = (System.Windows.Forms.DockStyle)(ROK.A(162689));
            this.m_dgvList.GridColor = System.Drawing.Color.FromArgb(ROK.A(162693), ROK.A(162697), ROK.A(162701));
            this.m_dgvList.Location = new System.Drawing.Point(ROK.A(162705), ROK.A(162709));
            this.m_dgvList.Name = QOK.A(260478);
            this.m_dgvList.RowHeadersVisible = ROK.A(162713) != 0;
            this.m_dgvList.Size = new System.Drawing.Size(ROK.A(162717), ROK.A(162721));
            this.m_dgvList.TabIndex = ROK.A(162725);
            this.m_dgvList.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.CellValidating);
            this.m_dgvList.CurrentCellDirtyStateChanged += new System.EventHandler(this.CurrentCellDirtyStateChanged);
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = ROK.A(162729) != 0;
            this.labelX1.Location = new System.Drawing.Point(ROK.A(162733), ROK.A(162737));
            this.labelX1.Name = QOK.A(83015);
            this.labelX1.Size = new System.Drawing.Size(ROK.A(162741), ROK.A(162745));
            this.labelX1.TabIndex = ROK.A(162749);
            this.labelX1.Text = QOK.A(260519);
            // 
            // m_tabPageSelect
            // 
            this.m_tabPageSelect.AttachedControl = this.m_tabControlSelect;
            this.m_tabPageSelect.Name = QOK.A(260556);
            this.m_tabPageSelect.Text = QOK.A(260581);
            // 
            // m_tabControlDelete
            // 
            this.m_tabControlDelete.Controls.Add(this.m_panelDelete);
            this.m_tabControlDelete.Dock = (System.Windows.Forms.DockStyle)(ROK.A(162753));
            this.m_tabControlDelete.Location = new System.Drawing.Point(ROK.A(162757), ROK.A(162761));
            this.m_tabControlDelete.Name = QOK.A(227961);
            this.m_tabControlDelete.Padding = new System.Windows.Forms.Padding(ROK.A(162765));
            this.m_tabControlDelete.Size = new System.Drawing.Size(ROK.A(162769), ROK.A(162773));
            // 
            // 
            // 
            this.m_tabControlDelete.Style.BackColor1.Color = System.Drawing.Color.FromArgb(ROK.A(162777), ROK.A(162781), ROK.A(162785));
            this.m_tabControlDelete.Style.BackColor2.Color = System.Drawing.Color.FromArgb(ROK.A(162789), ROK.A(162793), ROK.A(162797));
            this.m_tabControlDelete.Style.Border = (DevComponents.DotNetBar.eBorderType)(ROK.A(162801));
            this.m_tabControlDelete.Style.BorderColor.Color = System.Drawing.Color.FromArgb(ROK.A(162805), ROK.A(162809), ROK.A(162813));
            this.m_tabControlDelete.Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)(ROK.A(162817));
            this.m_tabControlDelete.Style.GradientAngle = ROK.A(162821);
            this.m_tabControlDelete.TabIndex = ROK.A(162825);
            this.m_tabControlDelete.TabItem = this.m_tabPageDelete;
            // 
            // m_panelDelete
            // 
            this.m_panelDelete.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_panelDelete.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(ROK.A(162829));
            this.m_panelDelete.Controls.Add(this.m_panel6);
            this.m_panelDelete.Controls.Add(this.labelX4);
            this.m_panelDelete.Controls.Add(this.m_panel7);
            this.m_panelDelete.Dock = (System.Windows.Forms.DockStyle)(ROK.A(162833));
            this.m_panelDelete.Location = new System.Drawing.Point(ROK.A(162837), ROK.A(162841));
            this.m_panelDelete.Name = QOK.A(228541);
            this.m_panelDelete.Size = new System.Drawing.Size(ROK.A(162845), ROK.A(162849));
            // 
            // 
            // 
            this.m_panelDelete.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.m_panelDelete.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(162857));
            this.m_panelDelete.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(162861));
            this.m_panelDelete.Style.Border = (DevComponents.DotNetBar.eBorderType)(ROK.A(162865));
            this.m_panelDelete.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(162869));
            this.m_panelDelete.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(162873));
            this.m_panelDelete.Style.GradientAngle = ROK.A(162877);
            this.m_panelDelete.TabIndex = ROK.A(162881);
            // 
            // m_panel6
            // 
            this.m_panel6.AutoScroll = ROK.A(162885) != 0;
            this.m_panel6.Controls.Add(this.m_dgvDelete);
            this.m_panel6.Dock = (System.Windows.Forms.DockStyle)(ROK.A(162889));
            this.m_panel6.Location = new System.Drawing.Point(ROK.A(162893), ROK.A(162897));
            this.m_panel6.Name = QOK.A(260594);
            this.m_panel6.Size = new System.Drawing.Size(ROK.A(162901), ROK.A(162905));
            this.m_panel6.TabIndex = ROK.A(162909);
            // 
            // m_dgvDelete
            // 
            this.m_dgvDelete.AllowUserToAddRows = ROK.A(162913) != 0;
            this.m_dgvDelete.AllowUserToDeleteRows = ROK.A(162917) != 0;
            this.m_dgvDelete.AllowUserToResizeColumns = ROK.A(162921) != 0;
            this.m_dgvDelete.AllowUserToResizeRows = ROK.A(162925) != 0;
            this.m_dgvDelete.AutoSizeColumnsMode = (System.Windows.Forms.DataGridViewAutoSizeColumnsMode)(ROK.A(162929));
            this.m_dgvDelete.BackgroundColor = System.Drawing.Color.White;
            this.m_dgvDelete.ColumnHeadersHeightSizeMode = (System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode)(ROK.A(162933));
            dataGridViewCellStyle2.Alignment = (System.Windows.Forms.DataGridViewContentAlignment)(ROK.A(162937));
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font(QOK.A(201280), ROK.esw(162941), (System.Drawing.FontStyle)(ROK.A(162945)), (System.Drawing.GraphicsUnit)(ROK.A(162949)), (byte)(ROK.A(162953)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = (System.Windows.Forms.DataGridViewTriState)(ROK.A(162957));
            this.m_dgvDelete.DefaultCellStyle = dataGridViewCellStyle2;
            this.m_dgvDelete.Dock = (System.Windows.Forms.DockStyle)(ROK.A(162961));
            this.m_dgvDelete.GridColor = System.Drawing.Color.FromArgb(ROK.A(162965), ROK.A(162969), ROK.A(162973));
            this.m_dgvDelete.Location = new System.Drawing.Point(ROK.A(162977), ROK.A(162981));
            this.m_dgvDelete.Name = QOK.A(260633);
            this.m_dgvDelete.RowHeadersVisible = ROK.A(162985) != 0;
            this.m_dgvDelete.Size = new System.Drawing.Size(ROK.A(162989), ROK.A(162993));
            this.m_dgvDelete.TabIndex = ROK.A(162997);
            this.m_dgvDelete.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.CellValidating);
            this.m_dgvDelete.CurrentCellDirtyStateChanged += new System.EventHandler(this.CurrentCellDirtyStateChanged);
            // 
            // labelX4
            // 
            this.labelX4.AutoSize = ROK.A(163001) != 0;
            this.labelX4.Location = new System.Drawing.Point(ROK.A(163005), ROK.A(163009));
            this.labelX4.Name = QOK.A(228202);
            this.labelX4.Size = new System.Drawing.Size(ROK.A(163013), ROK.A(163017));
            this.labelX4.TabIndex = ROK.A(163021);
            this.labelX4.Text = QOK.A(260519);
            // 
            // m_panel7
            // 
            this.m_panel7.Controls.Add(this.m_tableDelete);
            this.m_panel7.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163025));
            this.m_panel7.Location = new System.Drawing.Point(ROK.A(163029), ROK.A(163033));
            this.m_panel7.Name = QOK.A(260662);
            this.m_panel7.Size = new System.Drawing.Size(ROK.A(163037), ROK.A(163041));
            this.m_panel7.TabIndex = ROK.A(163045);
            // 
            // m_tableDelete
            // 
            this.m_tableDelete.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163049));
            this.m_tableDelete.Location = new System.Drawing.Point(ROK.A(163053), ROK.A(163057));
            this.m_tableDelete.Name = QOK.A(260703);
            this.m_tableDelete.Size = new System.Drawing.Size(ROK.A(163061), ROK.A(163065));
            this.m_tableDelete.TabIndex = ROK.A(163069);
            this.m_tableDelete.SelectedTableChanged += new System.EventHandler(this.TNK_SelectedTableChanged);
            this.m_tableDelete.SelectedColumnChanged += new System.EventHandler(this.TNK_SelectedColumnChanged);
            // 
            // m_tabPageDelete
            // 
            this.m_tabPageDelete.AttachedControl = this.m_tabControlDelete;
            this.m_tabPageDelete.Name = QOK.A(260766);
            this.m_tabPageDelete.Text = QOK.A(260791);
            // 
            // m_tabControlUpdate
            // 
            this.m_tabControlUpdate.Controls.Add(this.m_panelUpdate);
            this.m_tabControlUpdate.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163073));
            this.m_tabControlUpdate.Location = new System.Drawing.Point(ROK.A(163077), ROK.A(163081));
            this.m_tabControlUpdate.Name = QOK.A(227350);
            this.m_tabControlUpdate.Padding = new System.Windows.Forms.Padding(ROK.A(163085));
            this.m_tabControlUpdate.Size = new System.Drawing.Size(ROK.A(163089), ROK.A(163093));
            // 
            // 
            // 
            this.m_tabControlUpdate.Style.BackColor1.Color = System.Drawing.Color.FromArgb(ROK.A(163097), ROK.A(163101), ROK.A(163105));
            this.m_tabControlUpdate.Style.BackColor2.Color = System.Drawing.Color.FromArgb(ROK.A(163109), ROK.A(163113), ROK.A(163117));
            this.m_tabControlUpdate.Style.Border = (DevComponents.DotNetBar.eBorderType)(ROK.A(163121));
            this.m_tabControlUpdate.Style.BorderColor.Color = System.Drawing.Color.FromArgb(ROK.A(163125), ROK.A(163129), ROK.A(163133));
            this.m_tabControlUpdate.Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)(ROK.A(163137));
            this.m_tabControlUpdate.Style.GradientAngle = ROK.A(163141);
            this.m_tabControlUpdate.TabIndex = ROK.A(163145);
            this.m_tabControlUpdate.TabItem = this.m_tabPageUpdate;
            // 
            // m_panelUpdate
            // 
            this.m_panelUpdate.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_panelUpdate.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(ROK.A(163149));
            this.m_panelUpdate.Controls.Add(this.tableLayoutPanel1);
            this.m_panelUpdate.Controls.Add(this.labelX2);
            this.m_panelUpdate.Controls.Add(this.labelX3);
            this.m_panelUpdate.Controls.Add(this.m_panelUpdateTable);
            this.m_panelUpdate.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163153));
            this.m_panelUpdate.Location = new System.Drawing.Point(ROK.A(163157), ROK.A(163161));
            this.m_panelUpdate.Name = QOK.A(233420);
            this.m_panelUpdate.Size = new System.Drawing.Size(ROK.A(163165), ROK.A(163169));
            // 
            // 
            // 
            this.m_panelUpdate.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.m_panelUpdate.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163177));
            this.m_panelUpdate.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163181));
            this.m_panelUpdate.Style.Border = (DevComponents.DotNetBar.eBorderType)(ROK.A(163185));
            this.m_panelUpdate.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163189));
            this.m_panelUpdate.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163193));
            this.m_panelUpdate.Style.GradientAngle = ROK.A(163197);
            this.m_panelUpdate.TabIndex = ROK.A(163201);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = ROK.A(163205);
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, ROK.esw(163213)));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, ROK.esw(163221)));
            this.tableLayoutPanel1.Controls.Add(this.m_selectColumnGrid, ROK.A(163225), ROK.A(163229));
            this.tableLayoutPanel1.Controls.Add(this.m_allColumnGrid, ROK.A(163233), ROK.A(163237));
            this.tableLayoutPanel1.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163241));
            this.tableLayoutPanel1.Location = new System.Drawing.Point(ROK.A(163245), ROK.A(163249));
            this.tableLayoutPanel1.Name = QOK.A(235728);
            this.tableLayoutPanel1.RowCount = ROK.A(163253);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, ROK.esw(163261)));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(ROK.A(163265), ROK.A(163269));
            this.tableLayoutPanel1.TabIndex = ROK.A(163273);
            // 
            // m_selectColumnGrid
            // 
            this.m_selectColumnGrid.AllowUserToAddRows = ROK.A(163277) != 0;
            this.m_selectColumnGrid.AllowUserToDeleteRows = ROK.A(163281) != 0;
            this.m_selectColumnGrid.AllowUserToResizeColumns = ROK.A(163285) != 0;
            this.m_selectColumnGrid.AllowUserToResizeRows = ROK.A(163289) != 0;
            this.m_selectColumnGrid.Anchor = (System.Windows.Forms.AnchorStyles)(ROK.A(163293));
            this.m_selectColumnGrid.AutoSizeColumnsMode = (System.Windows.Forms.DataGridViewAutoSizeColumnsMode)(ROK.A(163297));
            this.m_selectColumnGrid.BackgroundColor = System.Drawing.Color.White;
            this.m_selectColumnGrid.ColumnHeadersHeightSizeMode = (System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode)(ROK.A(163301));
            dataGridViewCellStyle3.Alignment = (System.Windows.Forms.DataGridViewContentAlignment)(ROK.A(163305));
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font(QOK.A(201280), ROK.esw(163309), (System.Drawing.FontStyle)(ROK.A(163313)), (System.Drawing.GraphicsUnit)(ROK.A(163317)), (byte)(ROK.A(163321)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = (System.Windows.Forms.DataGridViewTriState)(ROK.A(163325));
            this.m_selectColumnGrid.DefaultCellStyle = dataGridViewCellStyle3;
            this.m_selectColumnGrid.GridColor = System.Drawing.Color.FromArgb(ROK.A(163329), ROK.A(163333), ROK.A(163337));
            this.m_selectColumnGrid.Location = new System.Drawing.Point(ROK.A(163341), ROK.A(163345));
            this.m_selectColumnGrid.Name = QOK.A(260804);
            this.m_selectColumnGrid.RowHeadersVisible = ROK.A(163349) != 0;
            this.m_selectColumnGrid.Size = new System.Drawing.Size(ROK.A(163353), ROK.A(163357));
            this.m_selectColumnGrid.TabIndex = ROK.A(163361);
            this.m_selectColumnGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.CellValidating);
            this.m_selectColumnGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.CurrentCellDirtyStateChanged);
            // 
            // m_allColumnGrid
            // 
            this.m_allColumnGrid.AllowUserToAddRows = ROK.A(163365) != 0;
            this.m_allColumnGrid.AllowUserToDeleteRows = ROK.A(163369) != 0;
            this.m_allColumnGrid.AllowUserToResizeColumns = ROK.A(163373) != 0;
            this.m_allColumnGrid.AllowUserToResizeRows = ROK.A(163377) != 0;
            this.m_allColumnGrid.Anchor = (System.Windows.Forms.AnchorStyles)(ROK.A(163381));
            this.m_allColumnGrid.AutoSizeColumnsMode = (System.Windows.Forms.DataGridViewAutoSizeColumnsMode)(ROK.A(163385));
            this.m_allColumnGrid.BackgroundColor = System.Drawing.Color.White;
            this.m_allColumnGrid.ColumnHeadersHeightSizeMode = (System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode)(ROK.A(163389));
            dataGridViewCellStyle4.Alignment = (System.Windows.Forms.DataGridViewContentAlignment)(ROK.A(163393));
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font(QOK.A(201280), ROK.esw(163397), (System.Drawing.FontStyle)(ROK.A(163401)), (System.Drawing.GraphicsUnit)(ROK.A(163405)), (byte)(ROK.A(163409)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.WrapMode = (System.Windows.Forms.DataGridViewTriState)(ROK.A(163413));
            this.m_allColumnGrid.DefaultCellStyle = dataGridViewCellStyle4;
            this.m_allColumnGrid.GridColor = System.Drawing.Color.FromArgb(ROK.A(163417), ROK.A(163421), ROK.A(163425));
            this.m_allColumnGrid.Location = new System.Drawing.Point(ROK.A(163429), ROK.A(163433));
            this.m_allColumnGrid.Name = QOK.A(260845);
            this.m_allColumnGrid.RowHeadersVisible = ROK.A(163437) != 0;
            this.m_allColumnGrid.Size = new System.Drawing.Size(ROK.A(163441), ROK.A(163445));
            this.m_allColumnGrid.TabIndex = ROK.A(163449);
            this.m_allColumnGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.CellValidating);
            this.m_allColumnGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.CurrentCellDirtyStateChanged);
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = ROK.A(163453) != 0;
            this.labelX2.Location = new System.Drawing.Point(ROK.A(163457), ROK.A(163461));
            this.labelX2.Name = QOK.A(228187);
            this.labelX2.Size = new System.Drawing.Size(ROK.A(163465), ROK.A(163469));
            this.labelX2.TabIndex = ROK.A(163473);
            this.labelX2.Text = QOK.A(260519);
            // 
            // labelX3
            // 
            this.labelX3.AutoSize = ROK.A(163477) != 0;
            this.labelX3.Location = new System.Drawing.Point(ROK.A(163481), ROK.A(163485));
            this.labelX3.Name = QOK.A(237742);
            this.labelX3.Size = new System.Drawing.Size(ROK.A(163489), ROK.A(163493));
            this.labelX3.TabIndex = ROK.A(163497);
            this.labelX3.Text = QOK.A(260896);
            // 
            // m_panelUpdateTable
            // 
            this.m_panelUpdateTable.Controls.Add(this.m_tableUpdate);
            this.m_panelUpdateTable.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163501));
            this.m_panelUpdateTable.Location = new System.Drawing.Point(ROK.A(163505), ROK.A(163509));
            this.m_panelUpdateTable.Name = QOK.A(260909);
            this.m_panelUpdateTable.Size = new System.Drawing.Size(ROK.A(163513), ROK.A(163517));
            this.m_panelUpdateTable.TabIndex = ROK.A(163521);
            // 
            // m_tableUpdate
            // 
            this.m_tableUpdate.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163525));
            this.m_tableUpdate.Location = new System.Drawing.Point(ROK.A(163529), ROK.A(163533));
            this.m_tableUpdate.Name = QOK.A(260950);
            this.m_tableUpdate.Size = new System.Drawing.Size(ROK.A(163537), ROK.A(163541));
            this.m_tableUpdate.TabIndex = ROK.A(163545);
            this.m_tableUpdate.SelectedTableChanged += new System.EventHandler(this.TNK_SelectedTableChanged);
            this.m_tableUpdate.SelectedColumnChanged += new System.EventHandler(this.TNK_SelectedColumnChanged);
            // 
            // m_tabPageUpdate
            // 
            this.m_tabPageUpdate.AttachedControl = this.m_tabControlUpdate;
            this.m_tabPageUpdate.Name = QOK.A(261013);
            this.m_tabPageUpdate.Text = QOK.A(261038);
            // 
            // m_tabControlInsert
            // 
            this.m_tabControlInsert.Controls.Add(this.m_panelInsert);
            this.m_tabControlInsert.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163549));
            this.m_tabControlInsert.Location = new System.Drawing.Point(ROK.A(163553), ROK.A(163557));
            this.m_tabControlInsert.Name = QOK.A(228391);
            this.m_tabControlInsert.Padding = new System.Windows.Forms.Padding(ROK.A(163561));
            this.m_tabControlInsert.Size = new System.Drawing.Size(ROK.A(163565), ROK.A(163569));
            // 
            // 
            // 
            this.m_tabControlInsert.Style.BackColor1.Color = System.Drawing.Color.FromArgb(ROK.A(163573), ROK.A(163577), ROK.A(163581));
            this.m_tabControlInsert.Style.BackColor2.Color = System.Drawing.Color.FromArgb(ROK.A(163585), ROK.A(163589), ROK.A(163593));
            this.m_tabControlInsert.Style.Border = (DevComponents.DotNetBar.eBorderType)(ROK.A(163597));
            this.m_tabControlInsert.Style.BorderColor.Color = System.Drawing.Color.FromArgb(ROK.A(163601), ROK.A(163605), ROK.A(163609));
            this.m_tabControlInsert.Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)(ROK.A(163613));
            this.m_tabControlInsert.Style.GradientAngle = ROK.A(163617);
            this.m_tabControlInsert.TabIndex = ROK.A(163621);
            this.m_tabControlInsert.TabItem = this.m_tabPageInsert;
            // 
            // m_panelInsert
            // 
            this.m_panelInsert.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_panelInsert.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(ROK.A(163625));
            this.m_panelInsert.Controls.Add(this.m_panel3);
            this.m_panelInsert.Controls.Add(this.labelX5);
            this.m_panelInsert.Controls.Add(this.m_panel4);
            this.m_panelInsert.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163629));
            this.m_panelInsert.Location = new System.Drawing.Point(ROK.A(163633), ROK.A(163637));
            this.m_panelInsert.Name = QOK.A(83145);
            this.m_panelInsert.Size = new System.Drawing.Size(ROK.A(163641), ROK.A(163645));
            // 
            // 
            // 
            this.m_panelInsert.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.m_panelInsert.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163653));
            this.m_panelInsert.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163657));
            this.m_panelInsert.Style.Border = (DevComponents.DotNetBar.eBorderType)(ROK.A(163661));
            this.m_panelInsert.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163665));
            this.m_panelInsert.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163669));
            this.m_panelInsert.Style.GradientAngle = ROK.A(163673);
            this.m_panelInsert.TabIndex = ROK.A(163677);
            // 
            // m_panel3
            // 
            this.m_panel3.AutoScroll = ROK.A(163681) != 0;
            this.m_panel3.Controls.Add(this.m_dgvInsert);
            this.m_panel3.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163685));
            this.m_panel3.Location = new System.Drawing.Point(ROK.A(163689), ROK.A(163693));
            this.m_panel3.Name = QOK.A(261051);
            this.m_panel3.Size = new System.Drawing.Size(ROK.A(163697), ROK.A(163701));
            this.m_panel3.TabIndex = ROK.A(163705);
            // 
            // m_dgvInsert
            // 
            this.m_dgvInsert.AllowUserToAddRows = ROK.A(163709) != 0;
            this.m_dgvInsert.AllowUserToDeleteRows = ROK.A(163713) != 0;
            this.m_dgvInsert.AllowUserToResizeColumns = ROK.A(163717) != 0;
            this.m_dgvInsert.AllowUserToResizeRows = ROK.A(163721) != 0;
            this.m_dgvInsert.AutoSizeColumnsMode = (System.Windows.Forms.DataGridViewAutoSizeColumnsMode)(ROK.A(163725));
            this.m_dgvInsert.BackgroundColor = System.Drawing.Color.White;
            this.m_dgvInsert.ColumnHeadersHeightSizeMode = (System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode)(ROK.A(163729));
            dataGridViewCellStyle5.Alignment = (System.Windows.Forms.DataGridViewContentAlignment)(ROK.A(163733));
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font(QOK.A(201280), ROK.esw(163737), (System.Drawing.FontStyle)(ROK.A(163741)), (System.Drawing.GraphicsUnit)(ROK.A(163745)), (byte)(ROK.A(163749)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.WrapMode = (System.Windows.Forms.DataGridViewTriState)(ROK.A(163753));
            this.m_dgvInsert.DefaultCellStyle = dataGridViewCellStyle5;
            this.m_dgvInsert.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163757));
            this.m_dgvInsert.GridColor = System.Drawing.Color.FromArgb(ROK.A(163761), ROK.A(163765), ROK.A(163769));
            this.m_dgvInsert.Location = new System.Drawing.Point(ROK.A(163773), ROK.A(163777));
            this.m_dgvInsert.Name = QOK.A(261102);
            this.m_dgvInsert.RowHeadersVisible = ROK.A(163781) != 0;
            this.m_dgvInsert.Size = new System.Drawing.Size(ROK.A(163785), ROK.A(163789));
            this.m_dgvInsert.TabIndex = ROK.A(163793);
            this.m_dgvInsert.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.CellValidating);
            this.m_dgvInsert.CurrentCellDirtyStateChanged += new System.EventHandler(this.CurrentCellDirtyStateChanged);
            // 
            // labelX5
            // 
            this.labelX5.AutoSize = ROK.A(163797) != 0;
            this.labelX5.Location = new System.Drawing.Point(ROK.A(163801), ROK.A(163805));
            this.labelX5.Name = QOK.A(133444);
            this.labelX5.Size = new System.Drawing.Size(ROK.A(163809), ROK.A(163813));
            this.labelX5.TabIndex = ROK.A(163817);
            this.labelX5.Text = QOK.A(260896);
            // 
            // m_panel4
            // 
            this.m_panel4.Controls.Add(this.m_tableInsert);
            this.m_panel4.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163821));
            this.m_panel4.Location = new System.Drawing.Point(ROK.A(163825), ROK.A(163829));
            this.m_panel4.Name = QOK.A(261143);
            this.m_panel4.Size = new System.Drawing.Size(ROK.A(163833), ROK.A(163837));
            this.m_panel4.TabIndex = ROK.A(163841);
            // 
            // m_tableInsert
            // 
            this.m_tableInsert.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163845));
            this.m_tableInsert.Location = new System.Drawing.Point(ROK.A(163849), ROK.A(163853));
            this.m_tableInsert.Name = QOK.A(261184);
            this.m_tableInsert.Size = new System.Drawing.Size(ROK.A(163857), ROK.A(163861));
            this.m_tableInsert.TabIndex = ROK.A(163865);
            this.m_tableInsert.SelectedTableChanged += new System.EventHandler(this.TNK_SelectedTableChanged);
            this.m_tableInsert.SelectedColumnChanged += new System.EventHandler(this.TNK_SelectedColumnChanged);
            // 
            // m_tabPageInsert
            // 
            this.m_tabPageInsert.AttachedControl = this.m_tabControlInsert;
            this.m_tabPageInsert.Name = QOK.A(261247);
            this.m_tabPageInsert.Text = QOK.A(261272);
            // 
            // m_tabPageControlHost
            // 
            this.m_tabPageControlHost.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_tabPageControlHost.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(ROK.A(163869));
            this.m_tabPageControlHost.Controls.Add(this.m_tbcQuery);
            this.m_tabPageControlHost.Dock = (System.Windows.Forms.DockStyle)(ROK.A(163873));
            this.m_tabPageControlHost.Location = new System.Drawing.Point(ROK.A(163877), ROK.A(163881));
            this.m_tabPageControlHost.Name = QOK.A(261285);
            this.m_tabPageControlHost.Size = new System.Drawing.Size(ROK.A(163885), ROK.A(163889));
            // 
            // 
            // 
            this.m_tabPageControlHost.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.m_tabPageControlHost.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163897));
            this.m_tabPageControlHost.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163901));
            this.m_tabPageControlHost.Style.Border = (DevComponents.DotNetBar.eBorderType)(ROK.A(163905));
            this.m_tabPageControlHost.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163909));
            this.m_tabPageControlHost.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(ROK.A(163913));
            this.m_tabPageControlHost.Style.GradientAngle = ROK.A(163917);
            this.m_tabPageControlHost.TabIndex = ROK.A(163921);
            // 
            // SqlQueryTableDataControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(ROK.esw(163925), ROK.esw(163929));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tabPageControlHost);
            this.Name = QOK.A(261300);
            this.Size = new System.Drawing.Size(ROK.A(163937), ROK.A(163941));
            ((System.ComponentModel.ISupportInitialize)(this.m_tbcQuery)).EndInit();
            this.m_tbcQuery.ResumeLayout(ROK.A(163945) != 0);
            this.m_tabControlSelect.ResumeLayout(ROK.A(163949) != 0);
            this.m_panelSelect.ResumeLayout(ROK.A(163953) != 0);
            this.m_panelSelect.PerformLayout();
            this.m_panel1.ResumeLayout(ROK.A(163957) != 0);
            this.m_panel2.ResumeLayout(ROK.A(163961) != 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvList)).EndInit();
            this.m_tabControlDelete.ResumeLayout(ROK.A(163965) != 0);
            this.m_panelDelete.ResumeLayout(ROK.A(163969) != 0);
            this.m_panelDelete.PerformLayout();
            this.m_panel6.ResumeLayout(ROK.A(163973) != 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvDelete)).EndInit();
            this.m_panel7.ResumeLayout(ROK.A(163977) != 0);
            this.m_tabControlUpdate.ResumeLayout(ROK.A(163981) != 0);
            this.m_panelUpdate.ResumeLayout(ROK.A(163985) != 0);
            this.m_panelUpdate.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(ROK.A(163989) != 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_selectColumnGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_allColumnGrid)).EndInit();
            this.m_panelUpdateTable.ResumeLayout(ROK.A(163993) != 0);
            this.m_tabControlInsert.ResumeLayout(ROK.A(163997) != 0);
            this.m_panelInsert.ResumeLayout(ROK.A(164001) != 0);
            this.m_panelInsert.PerformLayout();
            this.m_panel3.ResumeLayout(ROK.A(164005) != 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvInsert)).EndInit();
            this.m_panel4.ResumeLayout(ROK.A(164009) != 0);
            this.m_tabPageControlHost.ResumeLayout(ROK.A(164013) != 0);
            this.ResumeLayout(ROK.A(164017) != 0);

        }

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.TabControl m_tbcQuery;
        private TabControlPanel m_tabControlSelect;
        private PanelEx m_panelSelect;
        private TabItem m_tabPageSelect;
        private TabControlPanel m_tabControlInsert;
        private TabItem m_tabPageInsert;
        private TabControlPanel m_tabControlDelete;
        private TabItem m_tabPageDelete;
        private TabControlPanel m_tabControlUpdate;
        private TabItem m_tabPageUpdate;
        private System.Windows.Forms.Panel m_panel2;
        private LabelX labelX1;
        private System.Windows.Forms.Panel m_panel1;
        private PanelEx m_panelInsert;
        private System.Windows.Forms.Panel m_panel4;
        private PanelEx m_panelUpdate;
        private System.Windows.Forms.Panel m_panelUpdateTable;
        private PanelEx m_panelDelete;
        private System.Windows.Forms.Panel m_panel7;
        private System.Windows.Forms.Panel m_panel3;
        private LabelX labelX5;
        private LabelX labelX2;
        private LabelX labelX3;
        private System.Windows.Forms.Panel m_panel6;
        private LabelX labelX4;
        /// <summary>
        /// The Update tab's two grids share one TableLayoutPanel and are both rebuilt by
        /// InitUpdateGrid.
        /// </summary>
        private DevComponents.DotNetBar.Controls.DataGridViewX m_allColumnGrid;
        private DevComponents.DotNetBar.Controls.DataGridViewX m_selectColumnGrid;
        private DevComponents.DotNetBar.Controls.DataGridViewX m_dgvInsert;
        private DevComponents.DotNetBar.Controls.DataGridViewX m_dgvList;
        private DevComponents.DotNetBar.Controls.DataGridViewX m_dgvDelete;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// One picker per tab. The handlers tell them apart only by reference.
        /// </summary>
        private TNK m_list;
        private TNK m_tableInsert;
        private TNK m_tableUpdate;
        private TNK m_tableDelete;
        private PanelEx m_tabPageControlHost;
    }
}
