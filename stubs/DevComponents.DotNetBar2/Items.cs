// Stand-in for DevComponents DotNetBar (WinForms): the items of namespace DevComponents.DotNetBar
// (buttons, labels and containers that bars, ribbon bars and item panels lay out and paint).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ItemPaintArgs
    {
        public ItemPaintArgs(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
    }

    /// <summary>An ordered list of items that knows its owner (an item or a host control).</summary>
    public class SubItemsCollection : CollectionBase
    {
        readonly object owner;
        public SubItemsCollection(object owner) { this.owner = owner; }
        public BaseItem this[int index] => (BaseItem)List[index];
        public int Add(BaseItem item) => List.Add(item);
        public void AddRange(BaseItem[] items) { foreach (BaseItem item in items) Add(item); }
        public void Insert(int index, BaseItem item) => List.Insert(index, item);
        internal int IndexOf(BaseItem item) => List.IndexOf(item);
        protected override void OnInsertComplete(int index, object value) { ((BaseItem)value).ContainerControl = owner; Changed(); }
        protected override void OnRemoveComplete(int index, object value) { ((BaseItem)value).ContainerControl = null; Changed(); }
        protected override void OnClearComplete() => Changed();
        void Changed() { (owner as Control)?.PerformLayout(); (owner as Control)?.Invalidate(); }
    }

    public class BaseItem : Component
    {
        string text = "";
        bool visible = true;
        public BaseItem() { SubItems = new SubItemsCollection(this); }
        public string Name { get; set; }
        public virtual string Text { get => text; set { text = value ?? ""; Refresh(); } }
        public object Tag { get; set; }
        public bool Visible { get => visible; set { visible = value; Refresh(); } }
        public bool BeginGroup { get; set; }
        public bool CanCustomize { get; set; } = true;
        public Size MinimumSize { get; set; }
        public eOrientation LayoutOrientation { get; set; }
        public SubItemsCollection SubItems { get; }
        /// <summary>The item or control that holds this item.</summary>
        public object ContainerControl { get; internal set; }
        /// <summary>The WinForms control this item places in its host, if any.</summary>
        internal virtual Control HostedControl => null;
        /// <summary>Where the host control last laid this item out.</summary>
        public Rectangle DisplayRectangle { get; internal set; }
        public event EventHandler Click;
        /// <summary>The SuperTooltip that shows this item's tooltip, if any.</summary>
        internal SuperTooltip Tooltips;

        /// <summary>Runs the item's click, as a mouse click on it does.</summary>
        internal virtual void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);

        /// <summary>The host control that shows this item, through its containers.</summary>
        internal Control HostControl
        {
            get
            {
                object o = ContainerControl;
                while (o is BaseItem item) o = item.ContainerControl;
                return o as Control;
            }
        }

        internal void Refresh() { Control host = HostControl; host?.PerformLayout(); host?.Invalidate(); }

        /// <summary>Size the item asks for when laid out.</summary>
        internal virtual Size GetPreferredSize(Font font)
        {
            Size s = TextRenderer.MeasureText(Text, font);
            return new Size(Math.Max(s.Width + 8, MinimumSize.Width), Math.Max(s.Height + 6, MinimumSize.Height));
        }

        public virtual void Paint(ItemPaintArgs e)
        {
            Control host = HostControl;
            TextRenderer.DrawText(e.Graphics, Text, host?.Font ?? Control.DefaultFont, DisplayRectangle, host?.ForeColor ?? SystemColors.ControlText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
        }
    }

    public class ButtonItem : BaseItem
    {
        bool isChecked;
        public Image Image { get; set; }
        public eButtonStyle ButtonStyle { get; set; }
        public eImagePosition ImagePosition { get; set; }
        public int ImagePaddingHorizontal { get; set; }
        public Size FixedSize { get; set; }
        public int SubItemsExpandWidth { get; set; }
        public bool AutoExpandOnClick { get; set; }
        public bool AutoCheckOnClick { get; set; }
        public bool SplitButton { get; set; }
        public bool GlobalItem { get; set; }
        public bool Checked { get => isChecked; set { isChecked = value; Refresh(); } }

        internal override void RaiseClick()
        {
            // A check-on-click button flips its state before its Click handlers run.
            if (AutoCheckOnClick) Checked = !Checked;
            base.RaiseClick();
            Control host = HostControl;
            if (SubItems.Count == 0 || host == null) return;
            // Sub-items open as a drop-down menu under the button.
            var menu = new ContextMenuStrip();
            foreach (BaseItem item in SubItems)
            {
                BaseItem sub = item;
                if (sub.Visible) menu.Items.Add(sub.Text, (sub as ButtonItem)?.Image, (s, e) => sub.RaiseClick());
            }
            menu.Show(host, new Point(DisplayRectangle.Left, DisplayRectangle.Bottom));
        }

        internal override Size GetPreferredSize(Font font)
        {
            if (!FixedSize.IsEmpty) return FixedSize;
            Size s = base.GetPreferredSize(font);
            if (Image == null) return s;
            bool textShown = ButtonStyle == eButtonStyle.ImageAndText && Text.Length > 0;
            if (ImagePosition == eImagePosition.Top)
                return new Size(Math.Max(s.Width, Image.Width + 2 * ImagePaddingHorizontal + 4), Image.Height + 6 + (textShown ? s.Height : 0));
            return new Size(Image.Width + 2 * ImagePaddingHorizontal + 6 + (textShown ? s.Width : 0), Math.Max(s.Height, Image.Height + 6));
        }

        public override void Paint(ItemPaintArgs e)
        {
            Rectangle r = DisplayRectangle;
            if (Checked)
            {
                e.Graphics.FillRectangle(SystemBrushes.ControlLight, r);
                e.Graphics.DrawRectangle(SystemPens.Highlight, r.X, r.Y, r.Width - 1, r.Height - 1);
            }
            if (Image == null) { base.Paint(e); return; }
            bool top = ImagePosition == eImagePosition.Top;
            Rectangle imageRect = top
                ? new Rectangle(r.X + (r.Width - Image.Width) / 2, r.Y + 3, Image.Width, Image.Height)
                : new Rectangle(r.X + 3 + ImagePaddingHorizontal, r.Y + (r.Height - Image.Height) / 2, Image.Width, Image.Height);
            e.Graphics.DrawImage(Image, imageRect);
            if (ButtonStyle != eButtonStyle.ImageAndText || Text.Length == 0) return;
            Rectangle textRect = top ? Rectangle.FromLTRB(r.X, imageRect.Bottom, r.Right, r.Bottom) : Rectangle.FromLTRB(imageRect.Right, r.Y, r.Right, r.Bottom);
            Control host = HostControl;
            TextRenderer.DrawText(e.Graphics, Text, host?.Font ?? Control.DefaultFont, textRect, host?.ForeColor ?? SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        }
    }

    public class LabelItem : BaseItem
    {
    }

    public class CheckBoxChangeEventArgs : EventArgs
    {
    }

    public delegate void CheckBoxChangeEventHandler(object sender, CheckBoxChangeEventArgs e);

    public class CheckBoxItem : BaseItem
    {
        bool isChecked;
        public bool AutoCollapseOnClick { get; set; }
        public Color TextColor { get; set; }
        public bool Checked { get => isChecked; set => SetChecked(value); }
        public event CheckBoxChangeEventHandler CheckedChanged;

        void SetChecked(bool value)
        {
            if (isChecked == value) return;
            isChecked = value;
            Refresh();
            CheckedChanged?.Invoke(this, new CheckBoxChangeEventArgs());
        }

        internal override void RaiseClick()
        {
            SetChecked(!isChecked);
            base.RaiseClick();
        }

        internal override Size GetPreferredSize(Font font)
        {
            Size s = base.GetPreferredSize(font);
            return new Size(s.Width + 16, s.Height);
        }

        public override void Paint(ItemPaintArgs e)
        {
            Rectangle r = DisplayRectangle;
            ControlPaint.DrawCheckBox(e.Graphics, r.X + 2, r.Y + (r.Height - 13) / 2, 13, 13, Checked ? ButtonState.Checked : ButtonState.Normal);
            Control host = HostControl;
            Color color = !TextColor.IsEmpty ? TextColor : host?.ForeColor ?? SystemColors.ControlText;
            TextRenderer.DrawText(e.Graphics, Text, host?.Font ?? Control.DefaultFont, Rectangle.FromLTRB(r.X + 18, r.Y, r.Right, r.Bottom), color, TextFormatFlags.VerticalCenter);
        }
    }

    /// <summary>An item that shows a combo box in a bar.</summary>
    public class ComboBoxItem : BaseItem
    {
        public ComboBoxItem()
        {
            ComboBoxEx = new Controls.ComboBoxEx();
            ComboBoxEx.TextChanged += (s, e) => ComboBoxTextChanged?.Invoke(this, e);
            ComboBoxEx.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e);
            ComboBoxEx.MouseLeave += (s, e) => MouseLeave?.Invoke(this, e);
        }
        public event EventHandler ComboBoxTextChanged;
        public event EventHandler SelectedIndexChanged;
        public event EventHandler MouseLeave;
        public int DropDownHeight { get => ComboBoxEx.DropDownHeight; set => ComboBoxEx.DropDownHeight = value; }
        public ComboBoxStyle DropDownStyle { get => ComboBoxEx.DropDownStyle; set => ComboBoxEx.DropDownStyle = value; }
        public int ItemHeight { get => ComboBoxEx.ItemHeight; set => ComboBoxEx.ItemHeight = value; }
        internal override Control HostedControl => ComboBoxEx;
        internal override Size GetPreferredSize(Font font) => ComboBoxEx.Size;
        public override void Paint(ItemPaintArgs e) { }
        internal Controls.ComboBoxEx ComboBoxEx { get; }
        public object SelectedItem { get => ComboBoxEx.SelectedItem; set => ComboBoxEx.SelectedItem = value; }
        /// <summary>The text in the combo box's edit part.</summary>
        public string ControlText { get => ComboBoxEx.Text; set => ComboBoxEx.Text = value; }
    }

    /// <summary>An item that places a WinForms control in a bar.</summary>
    public class ControlContainerItem : BaseItem
    {
        public Control Control { get; set; }
        public bool AllowItemResize { get; set; }
        public eMenuVisibility MenuVisibility { get; set; }
        internal override Control HostedControl => Control;

        internal override Size GetPreferredSize(Font font) => Control?.Size ?? Size.Empty;
        public override void Paint(ItemPaintArgs e) { }
    }

    /// <summary>An item that lays out its sub-items in a row or a column.</summary>
    public class ItemContainer : BaseItem
    {
        internal override Size GetPreferredSize(Font font)
        {
            Size size = ItemLayout.Measure(SubItems, LayoutOrientation, font);
            return new Size(Math.Max(size.Width, MinimumSize.Width), Math.Max(size.Height, MinimumSize.Height));
        }

        public override void Paint(ItemPaintArgs e)
        {
            foreach (BaseItem item in SubItems) if (item.Visible) item.Paint(e);
        }
    }

    public class GalleryContainer : ItemContainer
    {
        public Size DefaultSize { get; set; }
        public bool EnableGalleryPopup { get; set; }
    }

    public class RibbonTabItem : ButtonItem
    {
    }

    public class RibbonTabItemGroup : BaseItem
    {
    }

    /// <summary>Lays out a list of items one after the other and hands clicks to the item hit.</summary>
    internal static class ItemLayout
    {
        public static Size Measure(IEnumerable items, eOrientation orientation, Font font)
        {
            int along = 0, across = 0;
            foreach (BaseItem item in items)
            {
                if (!item.Visible) continue;
                Size s = item.GetPreferredSize(font);
                along += orientation == eOrientation.Vertical ? s.Height : s.Width;
                across = Math.Max(across, orientation == eOrientation.Vertical ? s.Width : s.Height);
            }
            return orientation == eOrientation.Vertical ? new Size(across, along) : new Size(along, across);
        }

        public static void Arrange(IEnumerable items, eOrientation orientation, Rectangle bounds, Font font, Control host)
        {
            int pos = orientation == eOrientation.Vertical ? bounds.Y : bounds.X;
            foreach (BaseItem item in items)
            {
                if (!item.Visible) { if (item.HostedControl != null) item.HostedControl.Visible = false; continue; }
                Size s = item.GetPreferredSize(font);
                item.DisplayRectangle = orientation == eOrientation.Vertical
                    ? new Rectangle(bounds.X, pos, Math.Max(s.Width, bounds.Width), s.Height)
                    : new Rectangle(pos, bounds.Y, s.Width, Math.Max(s.Height, bounds.Height));
                pos += orientation == eOrientation.Vertical ? s.Height : s.Width;
                if (item is ItemContainer) Arrange(item.SubItems, item.LayoutOrientation, item.DisplayRectangle, font, host);
                Control hosted = item.HostedControl;
                if (hosted == null) continue;
                if (hosted.Parent != host) host.Controls.Add(hosted);
                hosted.Bounds = item.DisplayRectangle;
            }
        }

        public static BaseItem HitTest(IEnumerable items, Point p)
        {
            foreach (BaseItem item in items)
            {
                if (!item.Visible || !item.DisplayRectangle.Contains(p)) continue;
                return (item.SubItems.Count > 0 && item is ItemContainer ? HitTest(item.SubItems, p) : null) ?? item;
            }
            return null;
        }
    }

    /// <summary>A control that shows a list of items (the base of bars, ribbon bars and item panels).</summary>
    public class ItemControl : ScrollableControl
    {
        public ItemControl()
        {
            Items = new SubItemsCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }
        public SubItemsCollection Items { get; }
        public eOrientation LayoutOrientation { get; set; }
        public string LicenseKey { get; set; }
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        protected virtual Rectangle ItemsBounds => ClientRectangle;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Color back = BackgroundStyle.ResolvedBackColor(Color.Empty);
            if (!back.IsEmpty) using (var brush = new SolidBrush(back)) e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            ItemLayout.Arrange(Items, LayoutOrientation, ItemsBounds, Font, this);
            base.OnLayout(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var args = new ItemPaintArgs(e.Graphics);
            foreach (BaseItem item in Items) if (item.Visible) item.Paint(args);
        }

        BaseItem hovered;

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            hovered?.Tooltips?.ShowTooltip(hovered);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            BaseItem hit = ItemLayout.HitTest(Items, e.Location);
            if (hit == hovered) return;
            // Moving onto another item hides the old tooltip and waits for a new hover.
            hovered?.Tooltips?.HideTooltip();
            hovered = hit;
            ResetMouseEventArgs();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hovered?.Tooltips?.HideTooltip();
            hovered = null;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left) ItemLayout.HitTest(Items, e.Location)?.RaiseClick();
        }
    }
}
