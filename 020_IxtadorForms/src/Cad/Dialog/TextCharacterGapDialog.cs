/*
 * A modal dialog for editing a text character gap, limited to -500..500 by a numeric text box. The
 * caller reads CharacterGap after closing it. Both TextChanged and OK copy valid input into the
 * backing field, so the property holds the last valid entry even after Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog;

public class TextCharacterGapDialog : Form
{
    private float _characterGap;
    private IContainer components;
    private Button bt_Cencel;
    private Button bt_Ok;
    private Label label1;
    private NumericTextBox tb_CharacterGap;

    public TextCharacterGapDialog()
    {
        InitializeComponent();
        InitializeComponentCustomPoint();
        // _characterGap is still its default 0 here, so the box starts at 0.
        tb_CharacterGap.Value = CharacterGap;
    }

    public TextCharacterGapDialog(float charGap)
    {
        InitializeComponent();
        InitializeComponentCustomPoint();
        tb_CharacterGap.Value = charGap;
        _characterGap = charGap;
    }

    public float CharacterGap
    {
        get => _characterGap;
        set => _characterGap = value;
    }

    private void tb_CharacterGap_TextChanged(object sender, EventArgs e)
    {
        if (tb_CharacterGap.ValueIsValid)
            _characterGap = tb_CharacterGap.Value;
    }


    /// <summary>
    /// bt_Ok sets no DialogResult of its own, so invalid input keeps the dialog open.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
        if (tb_CharacterGap.ValueIsValid)
        {
            DialogResult = DialogResult.OK;
            _characterGap = tb_CharacterGap.Value;
        }
    }

    /// <summary>
    /// The Cancel button already carries DialogResult.Cancel, so the caller sees Cancel.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void InitializeComponentCustomPoint()
    {
        tb_CharacterGap.Minimum = -500F;
        tb_CharacterGap.Maximum = 500F;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            if (components != null)
                components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        bt_Ok = new Button();
        bt_Cencel = new Button();
        label1 = new Label();
        tb_CharacterGap = new NumericTextBox();
        SuspendLayout();
        //
        // bt_Ok
        //
        bt_Ok.Location = new Point(18, 40);
        bt_Ok.Name = "bt_Ok";
        bt_Ok.Size = new Size(75, 23);
        bt_Ok.TabIndex = 5;
        bt_Ok.Text = "OK";
        bt_Ok.UseVisualStyleBackColor = true;
        bt_Ok.Click += btnOk_Click;
        //
        // bt_Cencel
        //
        bt_Cencel.DialogResult = DialogResult.Cancel;
        bt_Cencel.Location = new Point(97, 40);
        bt_Cencel.Name = "bt_Cencel";
        bt_Cencel.Size = new Size(75, 23);
        bt_Cencel.TabIndex = 6;
        bt_Cencel.Text = "Cancle";
        bt_Cencel.UseVisualStyleBackColor = true;
        bt_Cencel.Click += btnCancel_Click;
        //
        // label1
        //
        label1.AutoSize = true;
        label1.Location = new Point(15, 9);
        label1.Name = "label1";
        label1.Size = new Size(76, 13);
        label1.TabIndex = 7;
        label1.Text = "Character Gap";
        //
        // tb_CharacterGap
        //
        tb_CharacterGap.Cursor = Cursors.IBeam;
        tb_CharacterGap.Location = new Point(114, 9);
        tb_CharacterGap.Maximum = 500F;
        tb_CharacterGap.MaxLength = 8;
        tb_CharacterGap.Minimum = -500F;
        tb_CharacterGap.Name = "tb_CharacterGap";
        tb_CharacterGap.Size = new Size(56, 20);
        tb_CharacterGap.TabIndex = 8;
        tb_CharacterGap.Text = "0.0";
        tb_CharacterGap.Value = 0F;
        tb_CharacterGap.ValueFormat = "";
        tb_CharacterGap.WordWrap = false;
        tb_CharacterGap.TextChanged += tb_CharacterGap_TextChanged;
        //
        // TextCharacterGapDialog
        //
        AcceptButton = bt_Ok;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = bt_Cencel;
        ClientSize = new Size(190, 71);
        ControlBox = false;
        Controls.Add(tb_CharacterGap);
        Controls.Add(label1);
        Controls.Add(bt_Cencel);
        Controls.Add(bt_Ok);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "TextCharacterGapDialog";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Character Gap";
        ResumeLayout(false);
        PerformLayout();
    }
}
