/*
 * A form that shows a provider's display text, hosts that provider's connection string editor, and
 * lets the user test the string before accepting it. Callers set InvariantProviderText and
 * InvariantProviderName and then call LoadEditor. LoadEditor reads both properties, asks
 * ConnectionEditorFactory for an editor and places the editor's control in the editor panel. OK
 * copies the editor's string into ConnectionString and sets the dialog result, so callers read
 * ConnectionString afterwards. Test builds a connection through DbProviderFactories with the same
 * provider name and tries to open it.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Ixtador.Framework;

namespace A;

internal class DatabaseConnectionDialog : Office2007Form
{
    /// <summary>
    /// Null until LoadEditor runs, and stays null when the factory has no editor for the provider.
    /// </summary>
    private IConnectionStringEditor editor;

    /// <summary>
    /// Only displayed in the provider text box; lookups use invariantProviderName instead.
    /// </summary>
    private string invariantProviderText;

    /// <summary>
    /// Key passed both to the editor factory and to DbProviderFactories.GetFactory, so it must name
    /// a registered provider for Test to succeed.
    /// </summary>
    private string invariantProviderName;

    /// <summary>
    /// Written only by the OK handler when an editor exists; otherwise keeps whatever the caller
    /// assigned.
    /// </summary>
    private string connectionString;

    private System.ComponentModel.IContainer components;

    private PanelEx backgroundPanel;

    private TextBoxX providerTextBox;

    private LabelX headerLabel;

    private LabelX providerLabel;

    private TableLayoutPanel layoutTable;

    private Panel providerPanel;

    private Panel headerPanel;

    private Panel buttonPanel;

    private Panel editorPanel;

    private ButtonX cancelButton;

    private ButtonX okButton;

    private ButtonX testButton;

    public string InvariantProviderText
    {
        get
        {
            try
            {
                return invariantProviderText;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        set
        {
            try
            {
                invariantProviderText = value;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, value);
                throw;
            }
        }
    }

    public string InvariantProviderName
    {
        get
        {
            try
            {
                return invariantProviderName;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        set
        {
            try
            {
                invariantProviderName = value;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, value);
                throw;
            }
        }
    }

    public string ConnectionString
    {
        get
        {
            try
            {
                return connectionString;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        set
        {
            try
            {
                connectionString = value;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, value);
                throw;
            }
        }
    }

    public DatabaseConnectionDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Can be called again after the provider changes: clearing the panel first leaves at most one
    /// editor control hosted.
    /// </summary>
    public void LoadEditor()
    {
        try
        {
            ((Control)providerTextBox).Text = InvariantProviderText;
            editor = ConnectionEditorFactory.Create(InvariantProviderName);
            editorPanel.Controls.Clear();
            // The factory returns null for unsupported providers; the panel is then left empty,
            // and the OK and Test handlers skip reading editor.
            if (editor != null)
            {
                editorPanel.Controls.Add(editor.EditorControl);
            }
        }
        catch (Exception ex)
        {
            QPK.A(ex, this);
            throw;
        }
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        try
        {
            // The cancel button is also the form's CancelButton, so pressing Escape clicks it and
            // ends up here too.
            base.DialogResult = (DialogResult)ROK.A(164385);
        }
        catch (Exception ex)
        {
            QPK.B(ex, this, sender, e);
            throw;
        }
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        try
        {
            // With no editor, ConnectionString keeps its earlier value, yet the dialog still
            // accepts.
            if (editor != null)
            {
                ConnectionString = editor.ConnectionString;
            }
            base.DialogResult = (DialogResult)ROK.A(164389);
        }
        catch (Exception ex)
        {
            QPK.B(ex, this, sender, e);
            throw;
        }
    }

    /// <summary>
    /// Tries to open a connection with the editor's current string and reports the outcome in a
    /// message box. Nothing is tested when there is no editor or it returns an empty string; the dialog stays
    /// open either way.
    /// </summary>
    private void TestButton_Click(object sender, EventArgs e)
    {
        // These three are declared outside the try so the outer handler can pass their state at
        // the moment of failure to QPK.F.
        MessageBoxOptions options = default(MessageBoxOptions);
        DbConnection connection = null;
        Exception error = null;
        try
        {
            // The message box options depend on whether the current UI culture reads right to
            // left.
            options = (MessageBoxOptions)(global::System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? ROK.A(164397) : ROK.A(164393));
            connection = null;
            if (editor != null && !string.IsNullOrEmpty(editor.ConnectionString))
            {
                try
                {
                    // GetFactory throws for an unregistered provider name, and the inner catch
                    // turns that into the failure message instead of letting it escape.
                    connection = DbProviderFactories.GetFactory(InvariantProviderName).CreateConnection();
                    connection.ConnectionString = editor.ConnectionString;
                    connection.Open();
                    DialogResult dialogResult = global::System.Windows.Forms.MessageBox.Show(MJJ.DatabaseConnection_ConnectionSuccess, ApplicationInformation.ApplicationName, (MessageBoxButtons)ROK.A(164401), (MessageBoxIcon)ROK.A(164405), (MessageBoxDefaultButton)ROK.A(164409), options);
                }
                catch (Exception ex)
                {
                    error = ex;
                    // The failure text includes the exception message and is formatted with the
                    // current culture.
                    global::System.Windows.Forms.MessageBox.Show(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, MJJ.DatabaseConnection_ConnectionFailed, error.Message), ApplicationInformation.ApplicationName, (MessageBoxButtons)ROK.A(164413), (MessageBoxIcon)ROK.A(164417), (MessageBoxDefaultButton)ROK.A(164421), options);
                }
                finally
                {
                    // The finally block runs whether Open succeeded or not; connection is still
                    // null if GetFactory or CreateConnection threw, hence the check.
                    if (connection != null)
                    {
                        connection.Close();
                        connection.Dispose();
                    }
                }
            }
        }
        catch (Exception ex2)
        {
            QPK.F(ex2, this, sender, e, options, connection, error);
            throw;
        }
    }

    /// <summary>
    /// Only the components container is disposed here; the child controls are released by the base
    /// form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            QPK.D(ex, this, disposing);
            throw;
        }
    }

    /// <summary>
    /// Builds the layout as a docked background panel holding a table whose rows contain the
    /// header, provider, editor and button panels, then wires the three click handlers. Layout is
    /// suspended on each container before its properties are set and resumed at the end, so the
    /// form lays itself out once.
    /// </summary>
    private void InitializeComponent()
    {
        try
        {
            backgroundPanel = new PanelEx();
            layoutTable = new TableLayoutPanel();
            headerPanel = new Panel();
            headerLabel = new LabelX();
            providerPanel = new Panel();
            providerLabel = new LabelX();
            providerTextBox = new TextBoxX();
            editorPanel = new Panel();
            buttonPanel = new Panel();
            cancelButton = new ButtonX();
            okButton = new ButtonX();
            testButton = new ButtonX();
            ((Control)backgroundPanel).SuspendLayout();
            layoutTable.SuspendLayout();
            headerPanel.SuspendLayout();
            providerPanel.SuspendLayout();
            buttonPanel.SuspendLayout();
            ((Control)this).SuspendLayout();
            backgroundPanel.CanvasColor = global::System.Drawing.SystemColors.Control;
            backgroundPanel.ColorSchemeStyle = (eDotNetBarStyle)ROK.A(164425);
            ((Control)backgroundPanel).Controls.Add((Control)(object)layoutTable);
            ((Control)backgroundPanel).Dock = (DockStyle)ROK.A(164429);
            ((Control)backgroundPanel).Location = new global::System.Drawing.Point(ROK.A(164433), ROK.A(164437));
            ((Control)backgroundPanel).Name = QOK.A(83145);
            ((Control)backgroundPanel).Size = new global::System.Drawing.Size(ROK.A(164441), ROK.A(164445));
            backgroundPanel.Style.Alignment = (global::System.Drawing.StringAlignment)ROK.A(164449);
            backgroundPanel.Style.BackColor1.ColorSchemePart = (eColorSchemePart)ROK.A(164453);
            backgroundPanel.Style.BackColor2.ColorSchemePart = (eColorSchemePart)ROK.A(164457);
            backgroundPanel.Style.Border = (eBorderType)ROK.A(164461);
            backgroundPanel.Style.BorderColor.ColorSchemePart = (eColorSchemePart)ROK.A(164465);
            backgroundPanel.Style.ForeColor.ColorSchemePart = (eColorSchemePart)ROK.A(164469);
            backgroundPanel.Style.GradientAngle = ROK.A(164473);
            ((Control)backgroundPanel).TabIndex = ROK.A(164477);
            layoutTable.ColumnCount = ROK.A(164481);
            int index = layoutTable.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle((global::System.Windows.Forms.SizeType)ROK.A(164485), ROK.esw(164489)));
            layoutTable.Controls.Add(headerPanel, ROK.A(164493), ROK.A(164497));
            layoutTable.Controls.Add(providerPanel, ROK.A(164501), ROK.A(164505));
            layoutTable.Controls.Add(editorPanel, ROK.A(164509), ROK.A(164513));
            layoutTable.Controls.Add(buttonPanel, ROK.A(164517), ROK.A(164521));
            layoutTable.Dock = (DockStyle)ROK.A(164525);
            layoutTable.Location = new global::System.Drawing.Point(ROK.A(164529), ROK.A(164533));
            layoutTable.Name = QOK.A(235728);
            layoutTable.RowCount = ROK.A(164537);
            int index2 = layoutTable.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            int index3 = layoutTable.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            int index4 = layoutTable.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            int index5 = layoutTable.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            int index6 = layoutTable.RowStyles.Add(new global::System.Windows.Forms.RowStyle((global::System.Windows.Forms.SizeType)ROK.A(164541), ROK.esw(164545)));
            int index7 = layoutTable.RowStyles.Add(new global::System.Windows.Forms.RowStyle((global::System.Windows.Forms.SizeType)ROK.A(164549), ROK.esw(164553)));
            layoutTable.Size = new global::System.Drawing.Size(ROK.A(164557), ROK.A(164561));
            layoutTable.TabIndex = ROK.A(164565);
            headerPanel.Controls.Add(headerLabel);
            headerPanel.Dock = (DockStyle)ROK.A(164569);
            headerPanel.Location = new global::System.Drawing.Point(ROK.A(164573), ROK.A(164577));
            headerPanel.Name = QOK.A(229313);
            headerPanel.Size = new global::System.Drawing.Size(ROK.A(164581), ROK.A(164585));
            headerPanel.TabIndex = ROK.A(164589);
            ((Control)headerLabel).AutoSize = ROK.A(164593) != 0;
            ((Control)headerLabel).Location = new global::System.Drawing.Point(ROK.A(164597), ROK.A(164601));
            ((Control)headerLabel).Name = QOK.A(83015);
            ((Control)headerLabel).Size = new global::System.Drawing.Size(ROK.A(164605), ROK.A(164609));
            ((Control)headerLabel).TabIndex = ROK.A(164613);
            ((Control)headerLabel).Text = QOK.A(261472);
            providerPanel.Controls.Add(providerLabel);
            providerPanel.Controls.Add(providerTextBox);
            providerPanel.Dock = (DockStyle)ROK.A(164617);
            providerPanel.Location = new global::System.Drawing.Point(ROK.A(164621), ROK.A(164625));
            providerPanel.Name = QOK.A(230028);
            providerPanel.Size = new global::System.Drawing.Size(ROK.A(164629), ROK.A(164633));
            providerPanel.TabIndex = ROK.A(164637);
            ((Control)providerLabel).AutoSize = ROK.A(164641) != 0;
            ((Control)providerLabel).Location = new global::System.Drawing.Point(ROK.A(164645), ROK.A(164649));
            ((Control)providerLabel).Name = QOK.A(133444);
            ((Control)providerLabel).Size = new global::System.Drawing.Size(ROK.A(164653), ROK.A(164657));
            ((Control)providerLabel).TabIndex = ROK.A(164661);
            ((Control)providerLabel).Text = QOK.A(261597);
            providerTextBox.Border.Class = QOK.A(132750);
            ((Control)providerTextBox).Location = new global::System.Drawing.Point(ROK.A(164665), ROK.A(164669));
            ((Control)providerTextBox).Name = QOK.A(261622);
            providerTextBox.ReadOnly = ROK.A(164673) != 0;
            ((Control)providerTextBox).Size = new global::System.Drawing.Size(ROK.A(164677), ROK.A(164681));
            ((Control)providerTextBox).TabIndex = ROK.A(164685);
            editorPanel.Dock = (DockStyle)ROK.A(164689);
            editorPanel.Location = new global::System.Drawing.Point(ROK.A(164693), ROK.A(164697));
            editorPanel.Name = QOK.A(261285);
            editorPanel.Size = new global::System.Drawing.Size(ROK.A(164701), ROK.A(164705));
            editorPanel.TabIndex = ROK.A(164709);
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(okButton);
            buttonPanel.Controls.Add(testButton);
            buttonPanel.Dock = (DockStyle)ROK.A(164713);
            buttonPanel.Location = new global::System.Drawing.Point(ROK.A(164717), ROK.A(164721));
            buttonPanel.Name = QOK.A(229388);
            buttonPanel.Size = new global::System.Drawing.Size(ROK.A(164725), ROK.A(164729));
            buttonPanel.TabIndex = ROK.A(164733);
            ((Control)cancelButton).AccessibleRole = (global::System.Windows.Forms.AccessibleRole)ROK.A(164737);
            cancelButton.ColorTable = (eButtonColor)ROK.A(164741);
            cancelButton.DialogResult = (DialogResult)ROK.A(164745);
            ((Control)cancelButton).Location = new global::System.Drawing.Point(ROK.A(164749), ROK.A(164753));
            ((Control)cancelButton).Name = QOK.A(83113);
            ((Control)cancelButton).Size = new global::System.Drawing.Size(ROK.A(164757), ROK.A(164761));
            ((Control)cancelButton).TabIndex = ROK.A(164765);
            ((Control)cancelButton).Text = QOK.A(83132);
            ((Control)cancelButton).Click += CancelButton_Click;
            ((Control)okButton).AccessibleRole = (global::System.Windows.Forms.AccessibleRole)ROK.A(164769);
            okButton.ColorTable = (eButtonColor)ROK.A(164773);
            ((Control)okButton).Location = new global::System.Drawing.Point(ROK.A(164777), ROK.A(164781));
            ((Control)okButton).Name = QOK.A(220455);
            ((Control)okButton).Size = new global::System.Drawing.Size(ROK.A(164785), ROK.A(164789));
            ((Control)okButton).TabIndex = ROK.A(164793);
            ((Control)okButton).Text = QOK.A(83108);
            ((Control)okButton).Click += OkButton_Click;
            ((Control)testButton).AccessibleRole = (global::System.Windows.Forms.AccessibleRole)ROK.A(164797);
            testButton.ColorTable = (eButtonColor)ROK.A(164801);
            ((Control)testButton).Location = new global::System.Drawing.Point(ROK.A(164805), ROK.A(164809));
            ((Control)testButton).Name = QOK.A(261649);
            ((Control)testButton).Size = new global::System.Drawing.Size(ROK.A(164813), ROK.A(164817));
            ((Control)testButton).TabIndex = ROK.A(164821);
            ((Control)testButton).Text = QOK.A(261684);
            ((Control)testButton).Click += TestButton_Click;
            ((ContainerControl)this).AutoScaleDimensions = new global::System.Drawing.SizeF(ROK.esw(164825), ROK.esw(164829));
            ((ContainerControl)this).AutoScaleMode = (global::System.Windows.Forms.AutoScaleMode)ROK.A(164833);
            base.CancelButton = (IButtonControl)cancelButton;
            ((Form)this).ClientSize = new global::System.Drawing.Size(ROK.A(164837), ROK.A(164841));
            ((Control)this).Controls.Add(backgroundPanel);
            base.FormBorderStyle = (global::System.Windows.Forms.FormBorderStyle)ROK.A(164845);
            ((Form)this).MaximizeBox = ROK.A(164849) != 0;
            ((Form)this).MinimizeBox = ROK.A(164853) != 0;
            ((Control)this).Name = QOK.A(261715);
            ((Form)this).ShowIcon = ROK.A(164857) != 0;
            ((Form)this).ShowInTaskbar = ROK.A(164861) != 0;
            base.StartPosition = (global::System.Windows.Forms.FormStartPosition)ROK.A(164865);
            ((Control)this).Text = QOK.A(261790);
            ((Control)backgroundPanel).ResumeLayout(ROK.A(164869) != 0);
            layoutTable.ResumeLayout(ROK.A(164873) != 0);
            headerPanel.ResumeLayout(ROK.A(164877) != 0);
            headerPanel.PerformLayout();
            providerPanel.ResumeLayout(ROK.A(164881) != 0);
            providerPanel.PerformLayout();
            buttonPanel.ResumeLayout(ROK.A(164885) != 0);
            ((Control)this).ResumeLayout(ROK.A(164889) != 0);
        }
        catch (Exception ex)
        {
            QPK.A(ex, this);
            throw;
        }
    }
}
