/*
 * Builds a modal form at run time that asks the user for one or more typed values. Each AddDouble,
 * AddInt or AddString call adds a label and a text box to the values panel and registers an Entry
 * that owns that box and knows how to check it. On OK, or on Enter in a double box,
 * ValidateEntries runs every Entry against the shared error provider. Only when all pass does it
 * set DialogResult to OK, which closes the dialog. The caller then reads Entries in the order they
 * were added and calls GetEntry on each.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Media;
using DevComponents.DotNetBar;
using Ixtador.Framework;
using Ixtador.Framework.Util;
using ScanMasterDesigner.Framework.Properties;
using Resources = ScanMasterDesigner.Framework.Properties.Resources;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Each subclass wraps one text box: ValidateEntries marks or clears the error on that box and
    /// reports pass or fail, and GetEntry yields the text to hand back.
    /// </summary>
    abstract class Entry
    {
        public abstract bool ValidateEntries(ErrorProvider errorprovider1);
        public abstract string GetEntry();
    }

    /// <summary>
    /// Stores the limits as given and checks the box text against them only when validated, not
    /// while the user types.
    /// </summary>
    class DoubleEntry : Entry
    {
        TextBox m_textBox;
        double m_minLimit;
        double m_maxLimit;

        public DoubleEntry(TextBox textBox, double curValue, double minlimit, double maxlimit)
        {
            m_textBox = textBox;
            m_minLimit = minlimit;
            m_maxLimit = maxlimit;
            // The box is filled using the current culture, the same culture Double.TryParse reads
            // with, so an untouched value parses back to the same number.
            textBox.Text = (curValue.ToString(Thread.CurrentThread.CurrentCulture));

        }

        public override bool ValidateEntries(ErrorProvider errorprovider1)
        {
            double doubleResult;
            // Text that does not parse, including an empty box, takes the else branch and shows
            // the "should be a number" message.
            if (Double.TryParse(m_textBox.Text, out doubleResult))
            {
                if (!MathUtil.ValueOnOrInsideRange(doubleResult, m_minLimit, m_maxLimit))
                {
                    String format = Resources.ScanMasterApiCommand_ErrorMsg_ValueShouldBeWithinTheRange;
                    // The format string from resources gets the minimum and the maximum as its two
                    // arguments.
                    errorprovider1.SetError(m_textBox, string.Format(CultureInfo.CurrentCulture,format, m_minLimit, m_maxLimit));
                    return false;
                }
            }
            else
            {
                errorprovider1.SetError(m_textBox, Resources.ScanMasterApiCommand_ErrorMsg_ValueShouldBeANumber);
                return false;
            }

            // Clearing with an empty string removes any marker left by an earlier failed attempt.
            errorprovider1.SetError(m_textBox, string.Empty);
            return true;

        }

        public override string GetEntry()
        {
            double doubleResult;
            if (double.TryParse(m_textBox.Text, out doubleResult))
            {
                // The text is returned as typed, not reformatted, so in a culture with a comma
                // decimal separator "1,5" comes back as "1,5".
                return m_textBox.Text;
            }
            else
            {
                // Unparseable text yields "0" rather than an empty string.
                return "0";
            }
        }
    }

    class IntEntry : Entry
    {
        TextBox m_textBox;
        int m_minLimit;
        int m_maxLimit;

        public IntEntry(TextBox textBox, int curValue, int minlimit, int maxlimit)
        {
            m_textBox = textBox;
            m_minLimit = minlimit;
            m_maxLimit = maxlimit;
            textBox.Text = (curValue.ToString(Thread.CurrentThread.CurrentCulture));
        }

        public override bool ValidateEntries(ErrorProvider errorprovider1)
        {
            int intResult;
            // Decimal input such as "3.5" fails int.TryParse, so the user gets the "without
            // decimals" message instead of a range error.
            if (int.TryParse(m_textBox.Text, out intResult))
            {
                if (!MathUtil.ValueOnOrInsideRange(intResult, m_minLimit, m_maxLimit))
                {
                    String format = Resources.ScanMasterApiCommand_ErrorMsg_ValueShouldBeWithinTheRange;
                    errorprovider1.SetError(m_textBox, string.Format(CultureInfo.CurrentCulture, format, m_minLimit, m_maxLimit));
                    return false;
                }
            }
            else
            {
                errorprovider1.SetError(m_textBox, Resources.ScanMasterApiCommand_ErrorMsg_ValueShouldBeANumberWithoutDecimals);
                return false;
            }

            errorprovider1.SetError(m_textBox, string.Empty);
            return true;

        }

        public override string GetEntry()
        {
            int intResult;
            if (int.TryParse(m_textBox.Text, out intResult))
            {
                return m_textBox.Text;
            }
            else
            {
                return "0";
            }

        }
    }

    class StringEntry : Entry
    {
        TextBox m_textBox;
        string m_regEx;

        /// <summary>
        /// A null or empty regEx means no format rule, and any text is accepted.
        /// </summary>
        public StringEntry(TextBox textBox, string curValue, string regEx)
        {
            m_textBox = textBox;
            m_regEx = regEx;
            textBox.Text = (curValue);
        }

        public override bool ValidateEntries(ErrorProvider errorprovider1)
        {
            if (!string.IsNullOrEmpty(m_regEx))
            {
                try
                {
                    Match m = Regex.Match(m_textBox.Text, m_regEx);
                    // Only the first match is checked, and it must start at index 0 and span the
                    // whole text. For example, with "\d+" the text "12a" matches "12" with length
                    // 2, not 3, and "a12" matches at index 1, so both are rejected.
                    if (m.Success && m.Captures.Count == 1 && m.Captures[0].Index == 0 && m.Captures[0].Length == m_textBox.Text.Length)
                    {
                        errorprovider1.SetError(m_textBox, string.Empty);
                        return true;
                    }
                    else
                    {
                        errorprovider1.SetError(m_textBox, Resources.ScanMasterApiCommand_ErrorMsg_InvalidFormat);
                        return false;
                    }
                }
                catch (ArgumentException ex)
                {
                    errorprovider1.SetError(m_textBox, string.Format(CultureInfo.CurrentCulture,
                                                                     Resources.ScanMasterApiCommand_ErrorMsg_ErrorInRegEx,
                                                                     ex.Message));
                    return false;
                }
            }
            else
            {
                errorprovider1.SetError(m_textBox, string.Empty);
                return true;
            }
        }

        public override string GetEntry()
        {
            return m_textBox.Text;
        }
    }

    internal class SetDoubleDialog : Office2007Form
    {
        /// <summary>
        /// Kept in the order the Add methods are called; callers rely on that order to match each
        /// result to its request.
        /// </summary>
        List<Entry> m_entries;
        bool m_return;
        /// <summary>
        /// Starts at 0, so the first added box gets TabIndex 1, and each later box gets the next
        /// number.
        /// </summary>
        private int m_lastTabIndex;
        private System.ComponentModel.IContainer components;
        private ErrorProvider errorProvider1;
        private ButtonX cancelButton;
        private ButtonX okButton;
        private System.Windows.Forms.TableLayoutPanel valuesPanel;
        private System.Windows.Forms.Panel panel1;

        public SetDoubleDialog(string description)
        {
            InitializeComponent();
            m_entries = new List<Entry>();

            // Both TitleText and Text are set to the same string, so the same caption is used for
            // each title property the form uses.
            if (string.IsNullOrEmpty(description))
            {
                TitleText = ApplicationInformation.ApplicationName;
                Text = ApplicationInformation.ApplicationName;
            }
            else
            {
                TitleText = description;
                Text = description;
            }
        }

        public bool ReturnValues
        {
            get { return m_return; }
            set { m_return = value; }
        }

        public List<Entry> Entries
        {
            get { return m_entries; }
        }

        public void AddDouble(string label, string curValue, string minLimit, string maxLimit)
        {
            // The label is added just before its box so the pair take consecutive cells of the
            // table layout.
            AddLabel(label);

            TextBox valueBox = new TextBox();
            valueBox.KeyDown += ValueBoxKeyDown;
            AddTextBox(valueBox);

            double cur = 0;
            // All three strings are parsed here rather than by the caller. An unparseable current
            // value becomes 0, and a missing or unparseable limit becomes double.MinValue or
            // double.MaxValue, leaving that side open. For example, ("abc", "", "10") gives 0 with
            // the range MinValue to 10.
            if (!double.TryParse(curValue, out cur))
            {
                cur = 0;
            }

            double minimum = double.NaN;
            if (!double.TryParse(minLimit, out minimum))
            {
                minimum = double.MinValue;
            }

            double maximum = double.NaN;
            if (!double.TryParse(maxLimit, out maximum))
            {
                maximum = double.MaxValue;
            }

            DoubleEntry doubleEntry = new DoubleEntry(valueBox, cur, minimum, maximum);
            m_entries.Add(doubleEntry);
        }

        void ValueBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Only unmodified keys are handled. Enter validates and may close the dialog; Tab
            // moves focus forward, wrapping at the end.
            if (e.Modifiers == Keys.None)
            {
                if (e.KeyCode == Keys.Enter)
                {
                    ValidateEntries();
                    return;
                }
                else if(e.KeyCode == Keys.Tab)
                {
                    SelectNextControl(sender as Control, true, true, true, true);
                }
            }
        }

        public void AddInt(string label, string curValue, string minLimit, string maxLimit)
        {
            AddLabel(label);

            TextBox valueBox = new TextBox();
            AddTextBox(valueBox);

            int cur;
            if (!int.TryParse(curValue, out cur))
            {
                cur = 0;
            }

            int minimum;
            if (!int.TryParse(minLimit, out minimum))
            {
                // As with doubles, a missing minimum or maximum falls back to the widest int
                // value.
                minimum = int.MinValue;
            }

            int maximum;
            if (!int.TryParse(maxLimit, out maximum))
            {
                maximum = int.MaxValue;
            }

            IntEntry entry = new IntEntry(valueBox, cur, minimum, maximum);
            m_entries.Add(entry);
        }
               
        public void AddString(string label, string curValue, string regEx)
        {
            AddLabel(label);

            TextBox valueBox = new TextBox();
            AddTextBox(valueBox);

            StringEntry entry = new StringEntry(valueBox, curValue, regEx);
            m_entries.Add(entry);
        }

        private void AddLabel(string label)
        {
            System.Windows.Forms.Label valueLabel = new System.Windows.Forms.Label();
            valueLabel.Text = label;
            valueLabel.AutoSize = true;
            valueLabel.Margin = new Padding(3, 7, 3, 3);
            valueLabel.Anchor = AnchorStyles.Left;
            valuesPanel.Controls.Add(valueLabel);
        }

        private void AddTextBox(System.Windows.Forms.Control control)
        {
            control.TabIndex = NextIndexNumber();
            control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            control.Margin = new Padding(3, 3, 3, 3);
            valuesPanel.Controls.Add(control);
        }
       
        private void ValidateEntries()
        {
            bool result = true;
            // Every entry is checked even after a failure, so each invalid box gets its own error
            // marker in one pass.
            foreach (Entry entry in m_entries)
            {
                if (!entry.ValidateEntries(errorProvider1))
                {
                    result = false;
                }
            }

            // With no entries, result stays true and the dialog closes as OK at once.
            if (result)
            {
                // On a modal form, setting DialogResult closes it; when any entry fails, the
                // dialog stays open showing the errors.
                DialogResult = DialogResult.OK;
            }
        }

        void OkButtonClicked(object sender, EventArgs e)
        {
            ValidateEntries();
        }

        void CancelButtonClick(object sender, EventArgs e)
        {
            // Cancel does not validate, so invalid text never blocks closing.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary> Clean up any resources being used. </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private int NextIndexNumber()
        {
            m_lastTabIndex += 1;
            return m_lastTabIndex;
        }

        /// <summary>Closes the dialog without returning values, invoking on the UI thread when needed.</summary>
        internal void DisposeQuestion()
        {
            // When called from another thread, the call is passed to the UI thread through Invoke
            // and waits for it there, then returns, so Close only ever runs on the UI thread.
            if(InvokeRequired)
            {
                object result = Invoke(new Action(DisposeQuestion));
                return;
            }

            // ReturnValues is cleared before closing, so a caller reading it after the dialog ends
            // sees false.
            m_return = false;
            Close(); 
        }


        /// <summary> This method is required for Windows Forms designer support. Do not change the contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetDoubleDialog));
            this.valuesPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // valuesPanel
            // 
            resources.ApplyResources(this.valuesPanel, "valuesPanel");
            this.valuesPanel.MinimumSize = new System.Drawing.Size(500, 500);
            this.valuesPanel.Name = "valuesPanel";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cancelButton);
            this.panel1.Controls.Add(this.okButton);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.MinimumSize = new System.Drawing.Size(500, 35);
            this.panel1.Name = "panel1";
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.OkButtonClicked);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // SetDoubleDialog
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.valuesPanel);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SetDoubleDialog";
            this.ShowIcon = false;
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
