/*
 * Provides a modal dialog for naming a database query and writing its text, either by hand or
 * generated from selections in the embedded table and column tree, and for test-running that text
 * against a data source. The owner opens it on a new or existing QueryObject, calls
 * ValidateDataSource to hand over the connection string and provider, and reads Query after the
 * dialog closes with OK. The query text box's Tag is true only while its text was set from the
 * tree. syncFlag tells the text-changed handlers whether a change came from code. generatedQuery
 * keeps the last generated text so saving can tell whether the user altered it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Ixtador.Framework;
using Ixtador.Forms;
using ScanMaster.Data.Automation.Database;
using ScanMasterDesigner.Framework;

namespace A
{
	internal class QueryEditorForm : DevComponents.DotNetBar.Office2007Form
	{
		/// <summary>
		/// Working copy edited by the dialog. When the dialog is opened on an existing query this
		/// is a clone, so the caller's object stays unchanged unless it takes Query back.
		/// </summary>
		private QueryObject queryObject;

		private IQueryEditorOwner ownerForm;

		/// <summary>
		/// Set only by ValidateDataSource. While it is null, ExecuteButton_Click does nothing.
		/// </summary>
		private string connectionString;

		private string providerName;

		/// <summary>
		/// Name the query had when the dialog opened, or empty for a new query. ValidateQueryName
		/// skips the duplicate check while the typed name still equals it, so an unchanged "Q1" is
		/// not reported as already existing.
		/// </summary>
		private string originalQueryName;

		/// <summary>
		/// Last text the tree produced. ApplyQuery compares it with the text box to decide whether
		/// the tree's selection still describes the saved query.
		/// </summary>
		private string generatedQuery;

		/// <summary>
		/// False while code writes to the text boxes, so QueryStringTextBox_TextChanged does not
		/// treat that write as a user edit.
		/// </summary>
		private bool syncFlag;

		private IContainer components;

		private LabelX labelQueryName;

		private TextBoxX textBoxQueryName;

		private TextBoxX textBoxQueryString;

		private ButtonX buttonCancel;

		private ButtonX buttonSave;

		private ErrorProvider errorProviderName;

		private PanelEx panelTableColumnTree;

		private SqlQueryTableDataControl tableColumnTree;

		private LabelX labelResult;

		private DataGridViewX dataGridViewResult;

		private ButtonX buttonExecute;

		private PanelEx panelMain;

		private ErrorProvider errorProviderQuery;

		/// <summary>
		/// Holds the user's edits only after Save has run ApplyQuery; before that it still has the
		/// loaded values.
		/// </summary>
		internal QueryObject Query
		{
			get
			{
				try
				{
					return queryObject;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Hooks no tree events, sets no owner and loads nothing into the text boxes.
		/// </summary>
		public QueryEditorForm()
		{
			originalQueryName = string.Empty;
			generatedQuery = string.Empty;
			InitializeComponent();
			if (!base.DesignMode)
			{
				// False marks text that did not come from the tree; ValidateQueryString refuses
				// the query while it stays false.
				textBoxQueryString.Tag = false;
				queryObject = new QueryObject();
			}
		}

		public QueryEditorForm(IQueryEditorOwner ownerForm)
		{
			originalQueryName = string.Empty;
			generatedQuery = string.Empty;
			InitializeComponent();
			if (!base.DesignMode)
			{
				textBoxQueryString.Tag = false;
				tableColumnTree.A += DB2TableColumnTree_TreeAfterCheck_Reset;
				tableColumnTree.B += DB2TableColumnTree_TreeAfterSelect_AppendText;
				tableColumnTree.C += DB2TableColumnTree_TreeNodeDoubleClicked;
				this.ownerForm = ownerForm;
				queryObject = new QueryObject();
				// A new query starts with the name the owner proposes.
				queryObject.QueryName = ownerForm.NextQueryName;
				LoadQuery();
			}
		}

		public QueryEditorForm(IQueryEditorOwner ownerForm, QueryObject queryObject)
		{
			originalQueryName = string.Empty;
			generatedQuery = string.Empty;
			InitializeComponent();
			if (!base.DesignMode)
			{
				textBoxQueryString.Tag = false;
				tableColumnTree.A += DB2TableColumnTree_TreeAfterCheck_Reset;
				tableColumnTree.B += DB2TableColumnTree_TreeAfterSelect_AppendText;
				tableColumnTree.C += DB2TableColumnTree_TreeNodeDoubleClicked;
				this.ownerForm = ownerForm;
				// Editing a clone keeps Cancel from altering the query passed in.
				this.queryObject = queryObject.Clone();
				originalQueryName = queryObject.QueryName;
				LoadQuery();
			}
		}

		private void LoadQuery()
		{
			try
			{
				// Because QueryNameTextBox_TextChanged validates only while syncFlag is false,
				// writing the name here runs one name validation during loading.
				syncFlag = false;
				textBoxQueryName.Text = queryObject.QueryName;
				textBoxQueryString.Text = queryObject.QueryString;
				syncFlag = true;
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}

		private void ApplyQuery()
		{
			try
			{
				queryObject.QueryName = textBoxQueryName.Text;
				queryObject.QueryString = textBoxQueryString.Text;
				// The column list is always emptied and refilled from the tree only when the text
				// still equals generatedQuery ordinally. If the user appended anything to the
				// generated text, SelectedTableColumns stays empty.
				queryObject.SelectedTableColumns.Clear();
				if (string.Compare(generatedQuery, textBoxQueryString.Text, StringComparison.Ordinal) == 0)
				{
					tableColumnTree.A(queryObject);
				}
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}

		private bool ValidateInput()
		{
			bool result = default(bool);
			try
			{
				result = true;
				errorProviderQuery.Clear();
				errorProviderName.Clear();
				// Both checks run with no early exit, so both error icons can show at once.
				if (!ValidateQueryString())
				{
					result = false;
				}
				if (!ValidateQueryName())
				{
					result = false;
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, result);
				throw;
			}
		}

		private bool ValidateQueryString()
		{
			try
			{
				if (string.IsNullOrEmpty(textBoxQueryString.Text))
				{
					errorProviderQuery.SetError(textBoxQueryString, MJJ.Database_QueryEditorInsertValidQuery);
					return false;
				}
				// A query typed or edited by hand leaves Tag false, and this branch returns false
				// without setting any error icon.
				if (!(bool)textBoxQueryString.Tag)
				{
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}

		private bool ValidateQueryName()
		{
			string text = default(string);
			try
			{
				text = string.Empty;
				if (string.IsNullOrEmpty(textBoxQueryName.Text))
				{
					errorProviderName.SetError(textBoxQueryName, MJJ.Database_QueryEditorSpecifyValidQuery);
					return false;
				}
				if (!UserTextInputValidator.IsValidVariableName(textBoxQueryName.Text, out text))
				{
					errorProviderName.SetError(textBoxQueryName, string.Format(CultureInfo.CurrentCulture, MJJ.Database_QueryEditorErrorSpecifyValidQuery, text));
					return false;
				}
				// The comparison is ordinal, so a change only in letter case still triggers the
				// owner's existence check.
				if (string.Compare(textBoxQueryName.Text, originalQueryName, StringComparison.Ordinal) != 0 && ownerForm.QueryNameExists(textBoxQueryName.Text))
				{
					errorProviderName.SetError(textBoxQueryName, string.Format(CultureInfo.CurrentCulture, MJJ.Database_QueryEditorQueryNameAlreadyExist));
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, text);
				throw;
			}
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (ValidateInput())
				{
					ApplyQuery();
					// Setting DialogResult closes the modal dialog. When validation fails the
					// dialog stays open with its error icons.
					DialogResult = DialogResult.OK;
				}
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			try
			{
				DialogResult = DialogResult.Cancel;
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		private void DB2TableColumnTree_TreeAfterCheck_Reset(object sender, EventArgs e)
		{
			try
			{
				syncFlag = false;
				generatedQuery = string.Empty;
				// On success the text is black with Tag true. On failure a red message replaces it
				// with Tag false, so Save is refused until a valid query is generated.
				if (tableColumnTree.A(out generatedQuery))
				{
					textBoxQueryString.ForeColor = Color.Black;
					textBoxQueryString.Tag = true;
					textBoxQueryString.Text = generatedQuery;
				}
				else
				{
					textBoxQueryString.ForeColor = Color.Red;
					textBoxQueryString.Tag = false;
					textBoxQueryString.Text = MJJ.ErrorMsg_QueryEditor_CannotGenerateValidQuery;
				}
				ClearQueryError();
				syncFlag = true;
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		private void DB2TableColumnTree_TreeAfterSelect_AppendText(object sender, EventArgs e)
		{
			try
			{
				syncFlag = false;
				generatedQuery = string.Empty;
				if (tableColumnTree.A(out generatedQuery))
				{
					textBoxQueryString.ForeColor = Color.Black;
					textBoxQueryString.Tag = true;
					textBoxQueryString.Text = generatedQuery;
				}
				else
				{
					// Unlike the check handler, a failure here only empties the text and leaves
					// Tag as it was. The empty text then fails ValidateQueryString's first test.
					textBoxQueryString.Text = string.Empty;
				}
				ClearQueryError();
				syncFlag = true;
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		private void DB2TableColumnTree_TreeNodeDoubleClicked(object sender, EventArgs e)
		{
			try
			{
				// Unbinding before clearing the columns leaves no stale result showing.
				dataGridViewResult.DataSource = null;
				dataGridViewResult.Columns.Clear();
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		private void ClearQueryError()
		{
			try
			{
				errorProviderQuery.Clear();
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}

		private void QueryStringTextBox_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Reached only for user edits. Any edit, even to generated text, sets Tag false,
				// so that text no longer passes ValidateQueryString.
				if (syncFlag)
				{
					errorProviderQuery.Clear();
					textBoxQueryString.ForeColor = Color.Black;
					textBoxQueryString.Tag = false;
				}
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		private void QueryNameTextBox_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Runs only while syncFlag is false, which in this file is during LoadQuery and
				// the tree handlers.
				if (!syncFlag)
				{
					errorProviderName.Clear();
					ValidateQueryName();
				}
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		private void ExecuteButton_Click(object sender, EventArgs e)
		{
			string connectionString = default(string);
			string providerName = default(string);
			DbConnection dbConnection = default(DbConnection);
			DbCommand dbCommand = default(DbCommand);
			DbDataReader dbDataReader = default(DbDataReader);
			DataTable dataTable = default(DataTable);
			MessageBoxOptions options = default(MessageBoxOptions);
			try
			{
				connectionString = this.connectionString;
				providerName = this.providerName;
				dbConnection = null;
				// Without a prior ValidateDataSource call the button silently does nothing.
				if (connectionString != null)
				{
					try
					{
						dbConnection = DbProviderFactories.GetFactory(providerName).CreateConnection();
						dbConnection.ConnectionString = connectionString;
						dbCommand = dbConnection.CreateCommand();
						dbCommand.CommandText = textBoxQueryString.Text;
						dbConnection.Open();
						dbDataReader = dbCommand.ExecuteReader();
						dataTable = new DataTable();
						dataTable.Locale = CultureInfo.InvariantCulture;
						UNK tableLoader = new UNK();
						tableLoader.A(dataTable, dbDataReader);
						dataGridViewResult.DataSource = dataTable;
						dbDataReader.Close();
						dbConnection.Close();
					}
					catch (Exception ex2)
					{
						// Errors from connecting or running are shown, not rethrown. RtlReading is
						// used when the UI culture reads right to left.
						options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading : 0;
						MessageBox.Show(ex2.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
					}
					finally
					{
						// Runs whether the query succeeded or failed, so the connection is
						// disposed on both paths.
						if (dbConnection != null)
						{
							dbConnection.Dispose();
							dbConnection = null;
						}
					}
				}
			}
			catch (Exception ex)
			{
				QPK.H(ex, this, sender, e, connectionString, providerName, dbConnection, dbCommand, dbDataReader, dataTable, options);
				throw;
			}
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Ctrl+A selects all of the text. Handled and SuppressKeyPress keep the keystroke
				// from reaching the text box as input.
				if (e.KeyData == (Keys.A | Keys.Control))
				{
					if (sender != null)
					{
						((TextBoxBase)sender).SelectAll();
						e.Handled = true;
						e.SuppressKeyPress = true;
					}
				}
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Must run before Execute, because it stores the connection string and provider that
		/// ExecuteButton_Click reads. It passes them with the working query to the tree and returns
		/// the tree's result, with any message in errorMsg.
		/// </summary>
		internal bool ValidateDataSource(string connectionString, string providerName, out string errorMsg)
		{
			try
			{
				this.connectionString = connectionString;
				this.providerName = providerName;
				return tableColumnTree.A(connectionString, providerName, out errorMsg, queryObject);
			}
			catch (Exception ex)
			{
				QPK.E(ex, this, connectionString, providerName, null);
				throw;
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				// Container-owned components, including both error providers, are released only on
				// an explicit dispose.
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, disposing);
				throw;
			}
		}

		private void InitializeComponent()
		{
			DataGridViewCellStyle dataGridViewCellStyle = default(DataGridViewCellStyle);
			try
			{
				components = new System.ComponentModel.Container();
				dataGridViewCellStyle = new DataGridViewCellStyle();
				labelQueryName = new LabelX();
				textBoxQueryName = new TextBoxX();
				textBoxQueryString = new TextBoxX();
				buttonCancel = new ButtonX();
				buttonSave = new ButtonX();
				errorProviderName = new ErrorProvider(components);
				panelTableColumnTree = new PanelEx();
				labelResult = new LabelX();
				dataGridViewResult = new DataGridViewX();
				buttonExecute = new ButtonX();
				panelMain = new PanelEx();
				errorProviderQuery = new ErrorProvider(components);
				tableColumnTree = new SqlQueryTableDataControl();
				((System.ComponentModel.ISupportInitialize)errorProviderName).BeginInit();
				panelTableColumnTree.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)dataGridViewResult).BeginInit();
				panelMain.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)errorProviderQuery).BeginInit();
				SuspendLayout();
				labelQueryName.AutoSize = true;
				labelQueryName.Location = new Point(12, 11);
				labelQueryName.Name = "labelX1";
				labelQueryName.Size = new Size(84, 23);
				labelQueryName.TabIndex = 2;
				labelQueryName.Text = "查询名称:";
				textBoxQueryName.Border.Class = "TextBoxBorder";
				textBoxQueryName.Location = new Point(93, 11);
				textBoxQueryName.Name = "textBoxX_QueryName";
				textBoxQueryName.Size = new Size(259, 23);
				textBoxQueryName.TabIndex = 3;
				textBoxQueryName.TextChanged += QueryNameTextBox_TextChanged;
				textBoxQueryName.KeyDown += TextBox_KeyDown;
				textBoxQueryString.AcceptsReturn = true;
				textBoxQueryString.Border.Class = "TextBoxBorder";
				textBoxQueryString.Font = new Font("宋体", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 134);
				textBoxQueryString.ForeColor = SystemColors.WindowText;
				textBoxQueryString.Location = new Point(3, 47);
				textBoxQueryString.Multiline = true;
				textBoxQueryString.Name = "textBoxX_QueryString";
				textBoxQueryString.ScrollBars = ScrollBars.Vertical;
				textBoxQueryString.Size = new Size(443, 122);
				textBoxQueryString.TabIndex = 4;
				textBoxQueryString.TextChanged += QueryStringTextBox_TextChanged;
				textBoxQueryString.KeyDown += TextBox_KeyDown;
				buttonCancel.AccessibleRole = AccessibleRole.PushButton;
				buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				buttonCancel.ColorTable = eButtonColor.OrangeWithBackground;
				buttonCancel.DialogResult = DialogResult.Cancel;
				buttonCancel.Location = new Point(257, 472);
				buttonCancel.Name = "buttonX_Cancel";
				buttonCancel.Size = new Size(91, 29);
				buttonCancel.TabIndex = 7;
				buttonCancel.Text = "取消";
				buttonCancel.Click += CancelButton_Click;
				buttonSave.AccessibleRole = AccessibleRole.PushButton;
				buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				buttonSave.ColorTable = eButtonColor.OrangeWithBackground;
				buttonSave.Location = new Point(362, 472);
				buttonSave.Name = "buttonX_Save";
				buttonSave.Size = new Size(91, 29);
				buttonSave.TabIndex = 6;
				buttonSave.Text = "保存";
				buttonSave.Click += SaveButton_Click;
				errorProviderName.ContainerControl = this;
				panelTableColumnTree.CanvasColor = SystemColors.Control;
				panelTableColumnTree.ColorSchemeStyle = eDotNetBarStyle.Office2003;
				panelTableColumnTree.Controls.Add(tableColumnTree);
				panelTableColumnTree.Location = new Point(3, 183);
				panelTableColumnTree.Name = "panelEx_TableColumnTree";
				panelTableColumnTree.Size = new Size(443, 288);
				panelTableColumnTree.Style.Alignment = StringAlignment.Center;
				panelTableColumnTree.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
				panelTableColumnTree.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
				panelTableColumnTree.Style.Border = eBorderType.SingleLine;
				panelTableColumnTree.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
				panelTableColumnTree.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
				panelTableColumnTree.Style.GradientAngle = 90;
				panelTableColumnTree.TabIndex = 5;
				labelResult.AutoSize = true;
				labelResult.Location = new Point(3, 175);
				labelResult.Name = "labelX_Result";
				labelResult.Size = new Size(53, 23);
				labelResult.TabIndex = 9;
				labelResult.Text = "结  果:";
				dataGridViewResult.BackgroundColor = SystemColors.ControlLightLight;
				dataGridViewResult.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
				dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
				dataGridViewCellStyle.BackColor = SystemColors.Window;
				dataGridViewCellStyle.Font = new Font("微软雅黑", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 134);
				dataGridViewCellStyle.ForeColor = SystemColors.ControlText;
				dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
				dataGridViewCellStyle.SelectionForeColor = SystemColors.ControlText;
				dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
				dataGridViewResult.DefaultCellStyle = dataGridViewCellStyle;
				dataGridViewResult.GridColor = Color.FromArgb(0xEE, 0xEE, 0xEE);
				dataGridViewResult.Location = new Point(3, 200);
				dataGridViewResult.Name = "dataGridViewX_Result";
				dataGridViewResult.Size = new Size(443, 266);
				dataGridViewResult.TabIndex = 10;
				buttonExecute.AccessibleRole = AccessibleRole.PushButton;
				buttonExecute.ColorTable = eButtonColor.OrangeWithBackground;
				buttonExecute.Location = new Point(3, 472);
				buttonExecute.Name = "buttonX_Execute";
				buttonExecute.Size = new Size(91, 29);
				buttonExecute.TabIndex = 11;
				buttonExecute.Text = "执行";
				buttonExecute.Click += ExecuteButton_Click;
				panelMain.CanvasColor = SystemColors.Control;
				panelMain.ColorSchemeStyle = eDotNetBarStyle.Office2003;
				panelMain.Controls.Add(dataGridViewResult);
				panelMain.Controls.Add(buttonExecute);
				panelMain.Controls.Add(buttonSave);
				panelMain.Controls.Add(buttonCancel);
				panelMain.Controls.Add(labelQueryName);
				panelMain.Controls.Add(labelResult);
				panelMain.Controls.Add(textBoxQueryName);
				panelMain.Controls.Add(panelTableColumnTree);
				panelMain.Controls.Add(textBoxQueryString);
				panelMain.Dock = DockStyle.Fill;
				panelMain.Location = new Point(0, 0);
				panelMain.Name = "panelEx_MainPanel";
				panelMain.Size = new Size(452, 512);
				panelMain.Style.Alignment = StringAlignment.Center;
				panelMain.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
				panelMain.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
				panelMain.Style.Border = eBorderType.SingleLine;
				panelMain.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
				panelMain.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
				panelMain.Style.GradientAngle = 90;
				panelMain.TabIndex = 12;
				errorProviderQuery.ContainerControl = this;
				tableColumnTree.Location = new Point(3, 47);
				tableColumnTree.Name = "dB2TableColumnTree";
				tableColumnTree.Size = new Size(443, 230);
				tableColumnTree.TabIndex = 0;
				AcceptButton = buttonSave;
				AutoScaleDimensions = new SizeF(6.75f, 15f);
				AutoScaleMode = AutoScaleMode.Dpi;
				CancelButton = buttonCancel;
				ClientSize = new Size(452, 512);
				Controls.Add(panelMain);
				FormBorderStyle = FormBorderStyle.FixedDialog;
				MaximizeBox = false;
				MinimizeBox = false;
				Name = "QueryEditorForm";
				ShowIcon = false;
				ShowInTaskbar = false;
				StartPosition = FormStartPosition.CenterParent;
				Text = "自定义查询";
				((System.ComponentModel.ISupportInitialize)errorProviderName).EndInit();
				panelTableColumnTree.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)dataGridViewResult).EndInit();
				panelMain.ResumeLayout(false);
				panelMain.PerformLayout();
				((System.ComponentModel.ISupportInitialize)errorProviderQuery).EndInit();
				ResumeLayout(false);
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, dataGridViewCellStyle);
				throw;
			}
		}
	}
}
