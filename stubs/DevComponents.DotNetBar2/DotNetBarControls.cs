// Stand-in for DevComponents DotNetBar (WinForms): the controls of namespace
// DevComponents.DotNetBar.Controls, each built on the nearest WinForms control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxXChangeEventArgs : EventArgs
    {
        public CheckBoxXChangeEventArgs(CheckBoxX oldChecked, CheckBoxX newChecked, eEventSource source) { OldChecked = oldChecked; NewChecked = newChecked; EventSource = source; }
        /// <summary>The box checked before the change (null if none).</summary>
        public CheckBoxX OldChecked { get; }
        /// <summary>The box checked after the change (null if none).</summary>
        public CheckBoxX NewChecked { get; }
        public eEventSource EventSource { get; }
    }

    public delegate void CheckBoxXChangeEventHandler(object sender, CheckBoxXChangeEventArgs e);

    /// <summary>A check box that can also act as a radio button among its siblings.</summary>
    public class CheckBoxX : CheckBox
    {
        eCheckBoxStyle checkBoxStyle;
        eEventSource source = eEventSource.Code;
        public object CommandParameter { get; set; }
        public object CheckValueChecked { get; set; } = "Y";
        internal object CheckValueUnchecked { get; set; } = "N";
        internal object CheckValueIndeterminate { get; set; }
        public event CheckBoxXChangeEventHandler CheckedChangedEx;

        public eCheckBoxStyle CheckBoxStyle
        {
            get => checkBoxStyle;
            // A radio button is not unchecked by a click on it: OnClick checks it instead.
            set { checkBoxStyle = value; AutoCheck = value != eCheckBoxStyle.RadioButton; }
        }

        /// <summary>The value standing for the current state; setting one of the three values sets that state.</summary>
        public object CheckValue
        {
            get => CheckState == CheckState.Checked ? CheckValueChecked : CheckState == CheckState.Unchecked ? CheckValueUnchecked : CheckValueIndeterminate;
            set
            {
                if (Equals(value, CheckValueChecked)) CheckState = CheckState.Checked;
                else if (Equals(value, CheckValueUnchecked)) CheckState = CheckState.Unchecked;
                else if (value != null && Equals(value, CheckValueIndeterminate)) CheckState = CheckState.Indeterminate;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            source = eEventSource.Mouse;
            try
            {
                if (checkBoxStyle == eCheckBoxStyle.RadioButton && !Checked) Checked = true;
                base.OnClick(e);
            }
            finally { source = eEventSource.Code; }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (checkBoxStyle != eCheckBoxStyle.RadioButton)
            {
                base.OnCheckedChanged(e);
                CheckedChangedEx?.Invoke(this, new CheckBoxXChangeEventArgs(Checked ? null : this, Checked ? this : null, source));
                return;
            }
            // Checking a radio button unchecks the other radio buttons of the same parent; the
            // newly checked one reports the change for the group.
            CheckBoxX old = null;
            if (Checked && Parent != null)
                foreach (Control c in Parent.Controls)
                    if (c != this && c is CheckBoxX other && other.checkBoxStyle == eCheckBoxStyle.RadioButton && other.Checked) { old = other; other.Checked = false; }
            base.OnCheckedChanged(e);
            if (Checked) CheckedChangedEx?.Invoke(this, new CheckBoxXChangeEventArgs(old, this, source));
        }
    }

    /// <summary>A button shown inside a TextBoxX.</summary>
    public class InputButtonSettings
    {
        readonly TextBoxX owner;
        internal readonly Button Button = new Button { Dock = DockStyle.Right, Width = 22, Visible = false, Cursor = Cursors.Default, TabStop = false };
        internal InputButtonSettings(TextBoxX owner) { this.owner = owner; }
        public bool Visible { get => Button.Visible; set { Button.Visible = value; owner.PlaceButtons(); } }
        public string Text { get => Button.Text; set => Button.Text = value; }
        public Image Image { get => Button.Image; set => Button.Image = value; }
        public int DisplayPosition { get; set; }
    }

    /// <summary>A text box with up to two buttons inside it; its border style and watermark are held.</summary>
    public class TextBoxX : TextBox
    {
        public TextBoxX()
        {
            ButtonCustom = new InputButtonSettings(this);
            ButtonCustom2 = new InputButtonSettings(this);
            ButtonCustom.Button.Click += (s, e) => ButtonCustomClick?.Invoke(this, e);
        }
        public ElementStyle Border { get; } = new ElementStyle();
        public InputButtonSettings ButtonCustom { get; }
        public InputButtonSettings ButtonCustom2 { get; }
        public string WatermarkText { get; set; }
        public bool WatermarkEnabled { get; set; } = true;
        public event EventHandler ButtonCustomClick;

        internal void PlaceButtons()
        {
            foreach (InputButtonSettings b in new[] { ButtonCustom2, ButtonCustom })
                if (b.Visible && b.Button.Parent != this) Controls.Add(b.Button);
        }
    }

    public class ComboBoxEx : ComboBox
    {
        public eWatermarkBehavior WatermarkBehavior { get; set; }
        public Color WatermarkColor { get; set; }
    }

    /// <summary>A panel with its Text as a title bar above the child controls.</summary>
    public class GroupPanel : PanelControl
    {
        public eTitleImagePosition TitleImagePosition { get; set; }
        int TitleHeight => string.IsNullOrEmpty(Text) ? 0 : Font.Height + 4;
        protected override Rectangle TextBounds => new Rectangle(0, 0, ClientSize.Width, TitleHeight);

        public override Rectangle DisplayRectangle
        {
            get { Rectangle r = base.DisplayRectangle; return new Rectangle(r.X, r.Y + TitleHeight, r.Width, Math.Max(0, r.Height - TitleHeight)); }
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); PerformLayout(); }
    }

    public class DataGridViewX : DataGridView
    {
    }

    public class ListViewEx : ListView
    {
        public ElementStyle Border { get; } = new ElementStyle();
    }

    public enum eProgressItemType { Standard, Marquee }

    public class ProgressBarX : ProgressBar
    {
        public eProgressItemType ProgressType
        {
            get => Style == ProgressBarStyle.Marquee ? eProgressItemType.Marquee : eProgressItemType.Standard;
            set => Style = value == eProgressItemType.Marquee ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
        }
    }
}
