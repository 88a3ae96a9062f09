/*
 * Builds a connection string in one of two ways: from a data source picked in a list plus two
 * detail fields, or as free text typed by the user. At construction the list is filled by
 * enumerating the sources of one OLE DB provider, sorted by name. Two radio-style check boxes
 * switch the mode. In list mode, each selection change, field exit or field validation rebuilds
 * the string and mirrors it into the text box, and the ConnectionString property rebuilds it again
 * on every read. A builder button passes the current string to native connect calls and stores any
 * completed string that comes back.
 */
namespace A
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using Ixtador.Framework;

    internal class OdbcConnectionEditor : UserControl, IConnectionStringEditor
    {
        /// <summary>
        /// Source names from the last enumeration, sorted. The array is empty, not null, when the
        /// enumeration fails or finds nothing.
        /// </summary>
        private object[] dataSourceNames;
        /// <summary>
        /// Set only while the refresh button is being handled, so that selection-change events
        /// raised by clearing and refilling the list do not each rebuild the string.
        /// </summary>
        private bool suppressEvents;
        private IContainer components;
        private PanelEx mainPanel;
        private GroupPanel detailsGroup;
        private LabelX secondDetailLabel;
        private TextBoxX firstDetailTextBox;
        private LabelX firstDetailLabel;
        private TextBoxX secondDetailTextBox;
        private LabelX detailsGroupLabel;
        private GroupPanel sourceGroup;
        private ButtonX builderButton;
        private ButtonX refreshButton;
        private CheckBoxX customStringRadio;
        private CheckBoxX dataSourceRadio;
        private TextBoxX connectionStringTextBox;
        private ComboBoxEx dataSourceComboBox;
        private LabelX sourceGroupLabel;
        private TableLayoutPanel detailsTable;
        private TableLayoutPanel connectionStringTable;
        private TableLayoutPanel dataSourceTable;

        /// <summary>
        /// InitializeComponent must run first, because LoadDataSources fills the combo box that it
        /// creates.
        /// </summary>
        public OdbcConnectionEditor()
        {
            this.InitializeComponent();
            this.LoadDataSources();
        }

        /// <summary>
        /// In list mode the value is rebuilt from the controls on each read, so edits typed into
        /// the text box are ignored in that mode. In free-text mode the text box is returned
        /// exactly as typed.
        /// </summary>
        public string ConnectionString
        { get { try { 
            if (this.dataSourceRadio.Checked)
            {
                return this.BuildConnectionString();
            }
            return this.connectionStringTextBox.Text;
         } catch (Exception ex) { QPK.A(ex, this); throw; } } }

        public UserControl EditorControl
        { get { try { 
            return this;
         } catch (Exception ex) { QPK.A(ex, this); throw; } } }

        /// <summary>
        /// The string is mirrored into the text box only in list mode. On a switch to free-text
        /// mode, the box therefore starts from the last built string.
        /// </summary>
        private void UpdateConnectionString()
        { try { 
            if (this.dataSourceRadio.Checked)
            {
                this.connectionStringTextBox.Text = this.BuildConnectionString();
            }
         } catch (Exception ex) { QPK.A(ex, this); throw; } }

        /// <summary>
        /// An InvalidCastException or OleDbException from the enumeration leaves the table empty.
        /// The method then carries on with zero names, so the combo box still gets filled. For
        /// example, rows named B and A become the array A, B.
        /// </summary>
        private void LoadDataSources()
        { OleDbDataReader dataReader = null; DataTable dataTable = null; int i = 0; try { 
            dataTable = new DataTable();
            dataTable.Locale = System.Globalization.CultureInfo.InvariantCulture;
            try
            {
                dataReader = OleDbEnumerator.GetEnumerator(Type.GetTypeFromCLSID(OdbcNativeMethods.ProviderGuid));
                using (dataReader)
                {
                    dataTable.Load(dataReader);
                }
            }
            catch (InvalidCastException)
            {
            }
            catch (OleDbException)
            {
            }
            this.dataSourceNames = new object[dataTable.Rows.Count];
            for (i = 0; i < this.dataSourceNames.Length; i++)
            {
                // The as cast yields null for a cell that does not hold a string, so a row without
                // a name adds a null entry rather than throwing.
                this.dataSourceNames[i] = dataTable.Rows[i][QOK.A(257841)] as string;
            }
            Array.Sort(this.dataSourceNames);
            this.FillDataSourceList();
         } catch (Exception ex) { QPK.C(ex, this, ((object) dataTable), ((object) dataReader), ((object) dataReader), ((object) i)); throw; } }

        /// <summary>
        /// With no names, a single empty-string item is added so that the drop-down list is never
        /// left without items.
        /// </summary>
        private void FillDataSourceList()
        { try { 
            this.dataSourceComboBox.Items.Clear();
            if (this.dataSourceNames.Length != 0)
            {
                this.dataSourceComboBox.Items.AddRange(this.dataSourceNames);
            }
            else
            {
                this.dataSourceComboBox.Items.Add(string.Empty);
            }
         } catch (Exception ex) { QPK.A(ex, this); throw; } }

        /// <summary>
        /// FillDataSourceList clears the items again later, so the list is cleared twice on this
        /// path.
        /// </summary>
        private void ReloadDataSources()
        { try { 
            this.dataSourceComboBox.Items.Clear();
            this.LoadDataSources();
         } catch (Exception ex) { QPK.A(ex, this); throw; } }

        /// <summary>
        /// Appends up to three segments in a fixed order: the selected source, then the second
        /// detail, then the first detail. Each segment is its own prefix literal, the value and a
        /// shared suffix literal. A segment is skipped when there is no selection or its text box
        /// is null or empty, so nothing selected and both boxes empty gives an empty string.
        /// </summary>
        private string BuildConnectionString()
        { string text = null; try { 
            text = string.Empty;
            if (this.dataSourceComboBox.SelectedItem != null)
            {
                text += string.Concat(QOK.A(261892), this.dataSourceComboBox.SelectedItem.ToString(), QOK.A(261901));
            }
            if (!string.IsNullOrEmpty(this.secondDetailTextBox.Text))
            {
                text += string.Concat(QOK.A(261904), this.secondDetailTextBox.Text, QOK.A(261901));
            }
            if (!string.IsNullOrEmpty(this.firstDetailTextBox.Text))
            {
                text += string.Concat(QOK.A(261913), this.firstDetailTextBox.Text, QOK.A(261901));
            }
            return text;
         } catch (Exception ex) { QPK.D(ex, this, text); throw; } }

        /// <summary>
        /// Both radio boxes route here, but only the state of dataSourceRadio is read. The list and
        /// details areas are enabled exactly when it is checked, and the free-text row is enabled
        /// exactly when it is not.
        /// </summary>
        private void OnModeCheckedChanged(object sender, EventArgs e)
        { try { 
            if (!this.suppressEvents)
            {
                this.dataSourceTable.Enabled = this.dataSourceRadio.Checked;
                this.detailsGroup.Enabled = this.dataSourceRadio.Checked;
                this.connectionStringTable.Enabled = !this.dataSourceRadio.Checked;
                this.UpdateConnectionString();
            }
         } catch (Exception ex) { QPK.B(ex, this, sender, e); throw; } }

        private void OnDataSourceSelectedIndexChanged(object sender, EventArgs e)
        { try { 
            if (!this.suppressEvents)
            {
                this.UpdateConnectionString();
            }
         } catch (Exception ex) { QPK.B(ex, this, sender, e); throw; } }

        /// <summary>
        /// The builder button sits in the free-text row, so this runs with the list controls
        /// disabled. It still builds from their current values.
        /// </summary>
        private void OnBuilderButtonClick(object sender, EventArgs e)
        { MessageBoxOptions messageBoxOptions = default; IntPtr environmentHandle = default; IntPtr connectionHandle = default; short result = default; string connectionString = default; StringBuilder completedConnectionString = default; short completedLength = default; try { 
            messageBoxOptions = (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading : default(MessageBoxOptions));
            environmentHandle = IntPtr.Zero;
            connectionHandle = IntPtr.Zero;
            result = -1;
            try
            {
                result = OdbcNativeMethods.SQLAllocEnv(out environmentHandle);
                if (!OdbcNativeMethods.Succeeded(result))
                {
                    MessageBox.Show(MJJ.OdbcConnection_SQLAllocConnectFailed, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                }
                result = OdbcNativeMethods.SQLAllocConnect(environmentHandle, out connectionHandle);
                if (!OdbcNativeMethods.Succeeded(result))
                {
                    DialogResult dialogResult = MessageBox.Show(MJJ.OdbcConnection_SQLAllocConnectFailed, ApplicationInformation.ApplicationName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                }
                connectionString = this.BuildConnectionString();
                completedConnectionString = new StringBuilder(1024);
                completedLength = 0;
                // The first attempt passes the built string with completion value 0. If that fails
                // with any result other than 1, a second attempt passes no input string and
                // completion value 3.
                result = OdbcNativeMethods.SQLDriverConnect(connectionHandle, this.ParentForm.Handle, connectionString, (short)connectionString.Length, completedConnectionString, 1024, out completedLength, 0);
                if (!OdbcNativeMethods.Succeeded(result) && result != 1)
                {
                    result = OdbcNativeMethods.SQLDriverConnect(connectionHandle, this.ParentForm.Handle, null, 0, completedConnectionString, 1024, out completedLength, 3);
                }
                // A result of 100 is not reported as a failure. It takes the disconnect branch
                // like a success.
                if (!OdbcNativeMethods.Succeeded(result) && result != 100)
                {
                    DialogResult dialogResult2 = MessageBox.Show(MJJ.OdbcConnection_SQLDriverConnectFailed, ApplicationInformation.ApplicationName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                }
                else
                {
                    short disconnectResult = OdbcNativeMethods.SQLDisconnect(connectionHandle);
                }
                // The returned length decides whether anything is stored. The list is reloaded
                // before the text is written, so an update fired by clearing the list cannot
                // replace the completed string afterwards.
                if (completedLength > 0)
                {
                    this.ReloadDataSources();
                    this.connectionStringTextBox.Text = completedConnectionString.ToString();
                }
            }
            finally
            {
                // The connection handle is freed before the environment handle. A zero handle
                // means that allocation never produced one, so it is skipped.
                if (connectionHandle != IntPtr.Zero)
                {
                    short freeResult = OdbcNativeMethods.SQLFreeConnect(connectionHandle);
                }
                if (environmentHandle != IntPtr.Zero)
                {
                    short freeResult = OdbcNativeMethods.SQLFreeEnv(environmentHandle);
                }
            }
         } catch (Exception ex) { QPK.H(ex, this, sender, e, messageBoxOptions, environmentHandle, connectionHandle, result, connectionString, completedConnectionString, completedLength); throw; } }

        /// <summary>
        /// Validating and Leave both rebuild the string, so leaving a detail box updates the text
        /// box even when validation does not run.
        /// </summary>
        private void OnDetailValidating(object sender, CancelEventArgs e)
        { try { 
            if (!this.suppressEvents)
            {
                this.UpdateConnectionString();
            }
         } catch (Exception ex) { QPK.B(ex, this, sender, e); throw; } }

        private void OnDetailLeave(object sender, EventArgs e)
        { try { 
            if (!this.suppressEvents)
            {
                this.UpdateConnectionString();
            }
         } catch (Exception ex) { QPK.B(ex, this, sender, e); throw; } }

        /// <summary>
        /// The selection is cleared after reloading, and the string is rebuilt once at the end
        /// while events are still suppressed, so it reflects only the detail fields.
        /// </summary>
        private void OnRefreshButtonClick(object sender, EventArgs e)
        { try { 
            this.suppressEvents = true;
            this.LoadDataSources();
            this.dataSourceComboBox.SelectedItem = null;
            this.UpdateConnectionString();
            this.suppressEvents = false;
         } catch (Exception ex) { QPK.B(ex, this, sender, e); throw; } }

        /// <summary>
        /// Only the designer container is disposed here. The child controls are released through
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        { try { 
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
         } catch (Exception ex) { QPK.D(ex, this, ((object) disposing)); throw; } }

        /// <summary>
        /// Starts with dataSourceRadio checked and the free-text row disabled. This matches the
        /// state OnModeCheckedChanged would set, so the form is consistent before any mode change
        /// happens. The label positions at y = -7 place each label over its group border.
        /// </summary>
        private void InitializeComponent()
        { try { 
            this.mainPanel = new PanelEx();
            this.sourceGroup = new GroupPanel();
            this.connectionStringTable = new System.Windows.Forms.TableLayoutPanel();
            this.connectionStringTextBox = new TextBoxX();
            this.builderButton = new ButtonX();
            this.dataSourceTable = new System.Windows.Forms.TableLayoutPanel();
            this.dataSourceComboBox = new ComboBoxEx();
            this.refreshButton = new ButtonX();
            this.customStringRadio = new CheckBoxX();
            this.dataSourceRadio = new CheckBoxX();
            this.sourceGroupLabel = new LabelX();
            this.detailsGroup = new GroupPanel();
            this.detailsTable = new System.Windows.Forms.TableLayoutPanel();
            this.firstDetailLabel = new LabelX();
            this.firstDetailTextBox = new TextBoxX();
            this.secondDetailLabel = new LabelX();
            this.secondDetailTextBox = new TextBoxX();
            this.detailsGroupLabel = new LabelX();
            this.mainPanel.SuspendLayout();
            this.sourceGroup.SuspendLayout();
            this.connectionStringTable.SuspendLayout();
            this.dataSourceTable.SuspendLayout();
            this.detailsGroup.SuspendLayout();
            this.detailsTable.SuspendLayout();
            this.SuspendLayout();
            this.mainPanel.CanvasColor = SystemColors.Control;
            this.mainPanel.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.mainPanel.Controls.Add(this.sourceGroup);
            this.mainPanel.Controls.Add(this.detailsGroup);
            this.mainPanel.Dock = DockStyle.Fill;
            this.mainPanel.Location = new Point(0, 0);
            this.mainPanel.Name = QOK.A(83145);
            this.mainPanel.Size = new Size(416, 364);
            this.mainPanel.Style.Alignment = StringAlignment.Center;
            this.mainPanel.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.mainPanel.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.mainPanel.Style.Border = eBorderType.SingleLine;
            this.mainPanel.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.mainPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.mainPanel.Style.GradientAngle = 90;
            this.mainPanel.TabIndex = 0;
            this.sourceGroup.CanvasColor = SystemColors.Control;
            this.sourceGroup.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.sourceGroup.Controls.Add(this.connectionStringTable);
            this.sourceGroup.Controls.Add(this.dataSourceTable);
            this.sourceGroup.Controls.Add(this.customStringRadio);
            this.sourceGroup.Controls.Add(this.dataSourceRadio);
            this.sourceGroup.Controls.Add(this.sourceGroupLabel);
            this.sourceGroup.Location = new Point(18, 19);
            this.sourceGroup.Name = QOK.A(82741);
            this.sourceGroup.Size = new Size(380, 161);
            this.sourceGroup.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.sourceGroup.Style.BackColorGradientAngle = 90;
            this.sourceGroup.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.sourceGroup.Style.BorderBottom = eStyleBorderType.Solid;
            this.sourceGroup.Style.BorderBottomWidth = 1;
            this.sourceGroup.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.sourceGroup.Style.BorderLeft = eStyleBorderType.Solid;
            this.sourceGroup.Style.BorderLeftWidth = 1;
            this.sourceGroup.Style.BorderRight = eStyleBorderType.Solid;
            this.sourceGroup.Style.BorderRightWidth = 1;
            this.sourceGroup.Style.BorderTop = eStyleBorderType.Solid;
            this.sourceGroup.Style.BorderTopWidth = 1;
            this.sourceGroup.Style.CornerDiameter = 4;
            this.sourceGroup.Style.CornerType = eCornerType.Rounded;
            this.sourceGroup.Style.TextAlignment = eStyleTextAlignment.Center;
            this.sourceGroup.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.sourceGroup.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.sourceGroup.TabIndex = 3;
            this.connectionStringTable.ColumnCount = 2;
            this.connectionStringTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100F));
            this.connectionStringTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 20F));
            this.connectionStringTable.Controls.Add(this.connectionStringTextBox, 0, 0);
            this.connectionStringTable.Controls.Add(this.builderButton, 1, 0);
            this.connectionStringTable.Enabled = false;
            this.connectionStringTable.Location = new Point(13, 100);
            this.connectionStringTable.Name = QOK.A(261922);
            this.connectionStringTable.RowCount = 1;
            this.connectionStringTable.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Absolute, 30F));
            this.connectionStringTable.Size = new Size(354, 30);
            this.connectionStringTable.TabIndex = 13;
            this.connectionStringTextBox.Border.Class = QOK.A(132750);
            this.connectionStringTextBox.Location = new Point(3, 3);
            this.connectionStringTextBox.Name = QOK.A(261987);
            this.connectionStringTextBox.Size = new Size(322, 22);
            this.connectionStringTextBox.TabIndex = 0;
            this.builderButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.builderButton.ColorTable = eButtonColor.Office2007WithBackground;
            this.builderButton.Location = new Point(331, 3);
            this.builderButton.Name = QOK.A(262026);
            this.builderButton.Size = new Size(20, 22);
            this.builderButton.TabIndex = 1;
            this.builderButton.Text = QOK.A(262043);
            this.builderButton.Click += new EventHandler(this.OnBuilderButtonClick);
            this.dataSourceTable.ColumnCount = 2;
            this.dataSourceTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100F));
            this.dataSourceTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 20F));
            this.dataSourceTable.Controls.Add(this.dataSourceComboBox, 0, 0);
            this.dataSourceTable.Controls.Add(this.refreshButton, 1, 0);
            this.dataSourceTable.Location = new Point(13, 70);
            this.dataSourceTable.Name = QOK.A(262058);
            this.dataSourceTable.RowCount = 1;
            this.dataSourceTable.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Absolute, 100F));
            this.dataSourceTable.Size = new Size(354, 27);
            this.dataSourceTable.TabIndex = 13;
            this.dataSourceComboBox.DisplayMember = QOK.A(96258);
            this.dataSourceComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.dataSourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dataSourceComboBox.FormattingEnabled = true;
            this.dataSourceComboBox.ItemHeight = 15;
            this.dataSourceComboBox.Location = new Point(3, 3);
            this.dataSourceComboBox.Name = QOK.A(262119);
            this.dataSourceComboBox.Size = new Size(322, 21);
            this.dataSourceComboBox.TabIndex = 0;
            this.dataSourceComboBox.SelectedIndexChanged += new EventHandler(this.OnDataSourceSelectedIndexChanged);
            this.refreshButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.refreshButton.ColorTable = eButtonColor.Office2007WithBackground;
            this.refreshButton.Location = new Point(331, 3);
            this.refreshButton.Name = QOK.A(262154);
            this.refreshButton.Size = new Size(20, 22);
            this.refreshButton.TabIndex = 1;
            this.refreshButton.Text = QOK.A(262175);
            this.refreshButton.Click += new EventHandler(this.OnRefreshButtonClick);
            this.customStringRadio.AutoSize = true;
            this.customStringRadio.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            this.customStringRadio.Location = new Point(17, 8);
            this.customStringRadio.Name = QOK.A(262190);
            this.customStringRadio.Size = new Size(146, 18);
            this.customStringRadio.TabIndex = 0;
            this.customStringRadio.Text = QOK.A(262239);
            this.customStringRadio.CheckedChanged += new EventHandler(this.OnModeCheckedChanged);
            this.dataSourceRadio.AutoSize = true;
            this.dataSourceRadio.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            this.dataSourceRadio.Checked = true;
            this.dataSourceRadio.CheckState = CheckState.Checked;
            this.dataSourceRadio.CheckValue = (object) QOK.A(82824);
            this.dataSourceRadio.Location = new Point(22, 40);
            this.dataSourceRadio.Name = QOK.A(262284);
            this.dataSourceRadio.Size = new Size(141, 18);
            this.dataSourceRadio.TabIndex = 1;
            this.dataSourceRadio.Text = QOK.A(262319);
            this.dataSourceRadio.CheckedChanged += new EventHandler(this.OnModeCheckedChanged);
            this.sourceGroupLabel.AutoSize = true;
            this.sourceGroupLabel.Location = new Point(6, -7);
            this.sourceGroupLabel.Name = QOK.A(237742);
            this.sourceGroupLabel.Size = new Size(48, 19);
            this.sourceGroupLabel.TabIndex = 2;
            this.sourceGroupLabel.Text = QOK.A(262392);
            this.detailsGroup.CanvasColor = SystemColors.Control;
            this.detailsGroup.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.detailsGroup.Controls.Add(this.detailsTable);
            this.detailsGroup.Controls.Add(this.detailsGroupLabel);
            this.detailsGroup.Location = new Point(18, 186);
            this.detailsGroup.Name = QOK.A(262445);
            this.detailsGroup.Size = new Size(380, 161);
            this.detailsGroup.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.detailsGroup.Style.BackColorGradientAngle = 90;
            this.detailsGroup.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.detailsGroup.Style.BorderBottom = eStyleBorderType.Solid;
            this.detailsGroup.Style.BorderBottomWidth = 1;
            this.detailsGroup.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.detailsGroup.Style.BorderLeft = eStyleBorderType.Solid;
            this.detailsGroup.Style.BorderLeftWidth = 1;
            this.detailsGroup.Style.BorderRight = eStyleBorderType.Solid;
            this.detailsGroup.Style.BorderRightWidth = 1;
            this.detailsGroup.Style.BorderTop = eStyleBorderType.Solid;
            this.detailsGroup.Style.BorderTopWidth = 1;
            this.detailsGroup.Style.CornerDiameter = 4;
            this.detailsGroup.Style.CornerType = eCornerType.Rounded;
            this.detailsGroup.Style.TextAlignment = eStyleTextAlignment.Center;
            this.detailsGroup.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.detailsGroup.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.detailsGroup.TabIndex = 4;
            this.detailsTable.ColumnCount = 2;
            this.detailsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 33.33333F));
            this.detailsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 66.66667F));
            this.detailsTable.Controls.Add(this.firstDetailLabel, 0, 0);
            this.detailsTable.Controls.Add(this.firstDetailTextBox, 1, 0);
            this.detailsTable.Controls.Add(this.secondDetailLabel, 0, 1);
            this.detailsTable.Controls.Add(this.secondDetailTextBox, 1, 1);
            this.detailsTable.Location = new Point(13, 27);
            this.detailsTable.Name = QOK.A(262490);
            this.detailsTable.RowCount = 2;
            this.detailsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 50F));
            this.detailsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 50F));
            this.detailsTable.Size = new Size(354, 60);
            this.detailsTable.TabIndex = 1;
            this.firstDetailLabel.AutoSize = true;
            this.firstDetailLabel.Location = new Point(3, 3);
            this.firstDetailLabel.Name = QOK.A(228202);
            this.firstDetailLabel.Size = new Size(101, 19);
            this.firstDetailLabel.TabIndex = 0;
            this.firstDetailLabel.Text = QOK.A(262533);
            this.firstDetailTextBox.Border.Class = QOK.A(132750);
            this.firstDetailTextBox.Location = new Point(121, 3);
            this.firstDetailTextBox.Name = QOK.A(262554);
            this.firstDetailTextBox.Size = new Size(230, 22);
            this.firstDetailTextBox.TabIndex = 1;
            this.firstDetailTextBox.Leave += new EventHandler(this.OnDetailLeave);
            this.firstDetailTextBox.Validating += new CancelEventHandler(this.OnDetailValidating);
            this.secondDetailLabel.AutoSize = true;
            this.secondDetailLabel.Location = new Point(3, 33);
            this.secondDetailLabel.Name = QOK.A(228337);
            this.secondDetailLabel.Size = new Size(72, 19);
            this.secondDetailLabel.TabIndex = 2;
            this.secondDetailLabel.Text = QOK.A(262577);
            this.secondDetailTextBox.Border.Class = QOK.A(132750);
            this.secondDetailTextBox.Location = new Point(121, 33);
            this.secondDetailTextBox.Name = QOK.A(262596);
            this.secondDetailTextBox.Size = new Size(230, 22);
            this.secondDetailTextBox.TabIndex = 3;
            this.secondDetailTextBox.Leave += new EventHandler(this.OnDetailLeave);
            this.secondDetailTextBox.Validating += new CancelEventHandler(this.OnDetailValidating);
            this.detailsGroupLabel.AutoSize = true;
            this.detailsGroupLabel.Location = new Point(10, -7);
            this.detailsGroupLabel.Name = QOK.A(228187);
            this.detailsGroupLabel.Size = new Size(97, 19);
            this.detailsGroupLabel.TabIndex = 3;
            this.detailsGroupLabel.Text = QOK.A(262619);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = QOK.A(262654);
            this.Size = new Size(416, 364);
            this.mainPanel.ResumeLayout(false);
            this.sourceGroup.ResumeLayout(false);
            this.sourceGroup.PerformLayout();
            this.connectionStringTable.ResumeLayout(false);
            this.dataSourceTable.ResumeLayout(false);
            this.detailsGroup.ResumeLayout(false);
            this.detailsGroup.PerformLayout();
            this.detailsTable.ResumeLayout(false);
            this.detailsTable.PerformLayout();
            this.ResumeLayout(false);
         } catch (Exception ex) { QPK.A(ex, this); throw; } }
    }
}
