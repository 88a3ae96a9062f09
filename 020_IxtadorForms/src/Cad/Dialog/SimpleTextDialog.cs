/*
 * Collects a font family, style, height and text string for a simple text shape. Initialize fills
 * the fields from an existing shape and bounds the height from the action receiver. ShowFormModal
 * then runs the dialog, and callers read the FontFace, FontStyle, TextHeight and TextString
 * properties afterwards. The OK handler keeps the dialog open until the height is valid and the
 * text is not blank.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Forms;
using Ixtador.Forms.Cad.Dialog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
	/// <summary>
	/// Used for user input to create simple text from parameters.
	/// </summary>
	public class SimpleTextDialog : Form, ISimpleTextDialog, ICanvasDialog
	{
		private IContainer components;

		private Label styleLabel;

		private Label fontLabel;

		private Label heightLabel;

		private Button okButton;

		private Button cancelButton;

		private NumericTextBox heightTextBox;

		private ComboBox fontComboBox;

		private ComboBox styleComboBox;

		private TextBox textTextBox;

		private Label textLabel;

		private ErrorProvider errorProvider;

		private GroupBox groupBox;

		/// <summary>
		/// Used for user input to create simple text from parameters.
		/// </summary>
		public SimpleTextDialog()
		{
			InitializeComponent();
			// LoadFonts must run after InitializeComponent, because it fills combo boxes that are
			// created there.
			LoadFonts();
			textTextBox.Focus();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// The OK button's DialogResult would close the dialog by itself, so setting None on
			// failure is what keeps it open. A whitespace-only string such as "  " counts as
			// blank.
			if (!NumericTextBox.ValidateTextBoxes(new NumericTextBox[] { heightTextBox }) || string.IsNullOrWhiteSpace(textTextBox.Text))
			{
				base.DialogResult = DialogResult.None;
				if (!NumericTextBox.ValidateTextBoxes(new NumericTextBox[] { heightTextBox }))
				{
					NumericTextBox.ValidateTextBoxesAndShowError(new NumericTextBox[] { heightTextBox });
				}
				if (string.IsNullOrWhiteSpace(textTextBox.Text))
				{
					// The error icon stays until the text changes, because textTextBox_TextChanged
					// clears it.
					errorProvider.SetError(textTextBox, StringTable.Get(39016));
				}
			}
			else
			{
				base.DialogResult = DialogResult.OK;
			}
		}

		private void LoadFonts()
		{
			// Each installed family name becomes one item. The combo is a drop-down list, so only
			// these names can be picked.
			FontFamily[] families = new InstalledFontCollection().Families;
			object[] array = new object[families.Length];
			for (int i = 0; i < families.Length; i++)
			{
				array[i] = families[i].Name;
			}
			fontComboBox.Items.AddRange(array);
			// The preferred default is applied only when that family is installed. Otherwise the
			// font combo starts with no selection.
			if (fontComboBox.Items.IndexOf(StringTable.Get(6876)) >= 0)
			{
				fontComboBox.Text = StringTable.Get(6876);
			}
			// The order of these four items is relied on by the FontStyle getter, which maps
			// SelectedIndex 0 to 3 back to styles.
			styleComboBox.Items.AddRange(new object[4]
			{
				FontStyle.Regular,
				FontStyle.Bold,
				FontStyle.Italic,
				FontStyle.Bold | FontStyle.Italic
			});
			styleComboBox.SelectedItem = FontStyle.Regular;
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		private void textTextBox_TextChanged(object sender, EventArgs e)
		{
			errorProvider.Clear();
		}

		private void SetHeightLimits(IActionReceiver receiver)
		{
			heightTextBox.Minimum = 0f;
			// This replaces the float-extreme bounds set in InitializeComponent, so Initialize
			// must run before the height is validated.
			heightTextBox.Maximum = Convert.ToSingle(receiver.Environment.OnscreenValueBoxesMaxValue);
		}

		/// <summary>
		/// Initializes the text dialog with the Text Height (h), Font face and style, and text string (String)
		/// of the current simpleText.
		/// </summary>
		/// <param name="simpleText">Ixtador.Framework.Shapes.IxtadorSimpleText</param>
		/// <param name="actReceiver">Action receiver that supplies the height limits.</param>
		public void Initialize(IxtadorSimpleText simpleText, IActionReceiver actReceiver)
		{
			SetHeightLimits(actReceiver);
			FontFace = simpleText.FontFaceName;
			FontStyle = simpleText.FontStyle;
			TextHeight = (float)simpleText.TextHeight;
			TextString = simpleText.TextString;
		}

		/// <summary>
		/// Gets or sets the font face value.
		/// </summary>
		public string FontFace
		{
			get
			{
				return fontComboBox.Text;
			}
			set
			{
				fontComboBox.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the style of selected font.
		/// </summary>
		public FontStyle FontStyle
		{
			get
			{
				// For example, index 3 returns Bold|Italic. No selection (-1) falls to the default
				// and returns Regular.
				switch (styleComboBox.SelectedIndex)
				{
				case 1:
					return FontStyle.Bold;
				case 2:
					return FontStyle.Italic;
				case 3:
					return FontStyle.Italic | FontStyle.Bold;
				default:
					return FontStyle.Regular;
				}
			}
			set
			{
				// Selection works by equality with the stored enum items, so only the four listed
				// combinations can match.
				styleComboBox.SelectedItem = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the selected text.
		/// </summary>
		public float TextHeight
		{
			get
			{
				return heightTextBox.Value;
			}
			set
			{
				// The value is written in current-culture format. For example, 2.5 becomes "2,5"
				// under a comma-decimal culture.
				heightTextBox.Text = value.ToString(CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Gets or sets the string text value that will be building the text.
		/// </summary>
		public string TextString
		{
			get
			{
				return textTextBox.Text;
			}
			set
			{
				textTextBox.Text = value;
			}
		}

		/// <summary>
		/// Returns the CanvasDialogType associated with this Canvas Dialog.
		/// </summary>
		/// <value>CanvasDialogType.SimpleText</value>
		public CanvasDialogType DialogType => CanvasDialogType.SimpleText;

		/// <summary>
		/// Shows modal, to indicate that this dialog is active and awaiting user response, do not process User Interface until
		/// user completes this Dialog. If user closes dialog with the cancel button, then returns DialogResult.Cancel
		/// </summary>
		/// <returns>DialogResult.OK if user input was acquired.</returns>
		public DialogResult ShowFormModal()
		{
			// Any result other than OK, not only Cancel, is reported to the caller as Cancel.
			if (ShowDialog(Owner) != DialogResult.OK)
			{
				return DialogResult.Cancel;
			}
			return DialogResult.OK;
		}

		/// <summary>
		/// Closes the dialog.
		/// </summary>
		public void CloseForm()
		{
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the ErrorProvider, so disposing it releases that provider.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. Enter and Escape map to OK and Cancel, and NegativeNotAllowed rejects
		/// negative heights.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			fontLabel = new Label();
			styleLabel = new Label();
			heightLabel = new Label();
			okButton = new Button();
			cancelButton = new Button();
			fontComboBox = new ComboBox();
			styleComboBox = new ComboBox();
			textTextBox = new TextBox();
			textLabel = new Label();
			errorProvider = new ErrorProvider(components);
			groupBox = new GroupBox();
			heightTextBox = new NumericTextBox();
			((ISupportInitialize)errorProvider).BeginInit();
			groupBox.SuspendLayout();
			SuspendLayout();
			fontLabel.AutoSize = true;
			fontLabel.Location = new Point(6, 16);
			fontLabel.Name = StringTable.Get(39057);
			fontLabel.Size = new Size(31, 13);
			fontLabel.TabIndex = 0;
			fontLabel.Text = StringTable.Get(39080);
			styleLabel.AutoSize = true;
			styleLabel.Location = new Point(6, 43);
			styleLabel.Name = StringTable.Get(39091);
			styleLabel.Size = new Size(33, 13);
			styleLabel.TabIndex = 1;
			styleLabel.Text = StringTable.Get(39116);
			heightLabel.AutoSize = true;
			heightLabel.Location = new Point(6, 69);
			heightLabel.Name = StringTable.Get(39129);
			heightLabel.Size = new Size(41, 13);
			heightLabel.TabIndex = 2;
			heightLabel.Text = StringTable.Get(39156);
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(57, 136);
			okButton.Name = StringTable.Get(17044);
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 5;
			okButton.Text = StringTable.Get(17055);
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(132, 136);
			cancelButton.Name = StringTable.Get(17060);
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 6;
			cancelButton.Text = StringTable.Get(17079);
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.Click += new EventHandler(cancelButton_Click);
			fontComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			fontComboBox.FormattingEnabled = true;
			fontComboBox.Location = new Point(53, 13);
			fontComboBox.Name = StringTable.Get(39171);
			fontComboBox.Size = new Size(140, 21);
			fontComboBox.TabIndex = 1;
			styleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			styleComboBox.FormattingEnabled = true;
			styleComboBox.Location = new Point(53, 40);
			styleComboBox.Name = StringTable.Get(39194);
			styleComboBox.Size = new Size(92, 21);
			styleComboBox.TabIndex = 2;
			textTextBox.Location = new Point(53, 93);
			textTextBox.Name = StringTable.Get(39219);
			textTextBox.Size = new Size(123, 20);
			textTextBox.TabIndex = 4;
			textTextBox.TextChanged += new EventHandler(textTextBox_TextChanged);
			textLabel.AutoSize = true;
			textLabel.Location = new Point(6, 96);
			textLabel.Name = StringTable.Get(39234);
			textLabel.Size = new Size(28, 13);
			textLabel.TabIndex = 12;
			textLabel.Text = StringTable.Get(12721);
			errorProvider.ContainerControl = this;
			groupBox.Controls.Add(styleLabel);
			groupBox.Controls.Add(textTextBox);
			groupBox.Controls.Add(fontLabel);
			groupBox.Controls.Add(textLabel);
			groupBox.Controls.Add(heightLabel);
			groupBox.Controls.Add(styleComboBox);
			groupBox.Controls.Add(heightTextBox);
			groupBox.Controls.Add(fontComboBox);
			groupBox.Location = new Point(4, 4);
			groupBox.Name = StringTable.Get(19334);
			groupBox.Size = new Size(201, 126);
			groupBox.TabIndex = 14;
			groupBox.TabStop = false;
			heightTextBox.NegativeNotAllowed = true;
			heightTextBox.BackColor = SystemColors.Window;
			heightTextBox.ErrorMessageShowingDelay = 1000;
			heightTextBox.Location = new Point(53, 67);
			heightTextBox.Maximum = 3.402823e+38f;
			heightTextBox.MaxLength = 8;
			heightTextBox.Minimum = -3.402823e+38f;
			heightTextBox.Name = StringTable.Get(39249);
			heightTextBox.Size = new Size(92, 20);
			heightTextBox.TabIndex = 3;
			heightTextBox.Text = StringTable.Get(21486);
			heightTextBox.ValidBackColor = SystemColors.Window;
			heightTextBox.Value = 1f;
			heightTextBox.ValueFormat = StringTable.Get(13546);
			heightTextBox.AllowEmptyText = false;
			AcceptButton = okButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = cancelButton;
			ClientSize = new Size(208, 163);
			ControlBox = false;
			Controls.Add(groupBox);
			Controls.Add(cancelButton);
			Controls.Add(okButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = StringTable.Get(39276);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = StringTable.Get(12721);
			((ISupportInitialize)errorProvider).EndInit();
			groupBox.ResumeLayout(false);
			groupBox.PerformLayout();
			ResumeLayout(false);
		}
	}
}
