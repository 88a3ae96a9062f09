// Stand-in for DevComponents DotNetBar (WinForms): the controls of namespace DevComponents.DotNetBar
// (buttons, labels, panels, forms, tab controls, bars and tooltips), each built on the nearest
// WinForms control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonX : Button
    {
        bool isChecked;
        string tooltip;
        ToolTip toolTip;
        public eButtonColor ColorTable { get; set; }
        public ShapeDescriptor Shape { get; set; }
        public bool FocusCuesEnabled { get; set; } = true;
        public object CommandParameter { get; set; }
        public virtual bool Checked { get => isChecked; set { isChecked = value; Invalidate(); } }

        public string Tooltip
        {
            get => tooltip;
            set
            {
                tooltip = value;
                if (toolTip == null) toolTip = new ToolTip();
                toolTip.SetToolTip(this, value);
            }
        }

        protected override bool ShowFocusCues => FocusCuesEnabled && base.ShowFocusCues;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A checked button shows pressed.
            if (isChecked) ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip?.Dispose();
            base.Dispose(disposing);
        }
    }

    public class LabelX : Label
    {
        StringAlignment textLineAlignment = StringAlignment.Center;
        public bool FocusCuesEnabled { get; set; } = true;
        public object CommandParameter { get; set; }
        public bool WordWrap { get; set; }
        public int PaddingTop { get => Padding.Top; set => Padding = new Padding(Padding.Left, value, Padding.Right, Padding.Bottom); }
        public int PaddingBottom { get => Padding.Bottom; set => Padding = new Padding(Padding.Left, Padding.Top, Padding.Right, value); }
        public int PaddingRight { get => Padding.Right; set => Padding = new Padding(Padding.Left, Padding.Top, value, Padding.Bottom); }
        /// <summary>Vertical placement of the text; the horizontal one stays as TextAlign has it.</summary>
        public StringAlignment TextLineAlignment
        {
            get => textLineAlignment;
            set
            {
                textLineAlignment = value;
                // ContentAlignment runs TopLeft = 1 ... BottomRight = 0x400, four bits a row.
                int column = ((int)TextAlign & 0x111) != 0 ? 0 : ((int)TextAlign & 0x222) != 0 ? 1 : 2, row = (int)value;
                TextAlign = (ContentAlignment)(1 << (row * 4 + column));
            }
        }
    }

    /// <summary>A panel that paints its Style: background gradient, border and text.</summary>
    public class PanelEx : Panel
    {
        bool over, down;
        public PanelEx() { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); }
        public ItemStyle Style { get; } = new ItemStyle();
        public ItemStyle StyleMouseOver { get; } = new ItemStyle();
        public ItemStyle StyleMouseDown { get; } = new ItemStyle();
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public bool MarkupUsesStyleAlignment { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text { get => base.Text; set { base.Text = value; Invalidate(); } }

        ItemStyle Current => down && IsSet(StyleMouseDown) ? StyleMouseDown : over && IsSet(StyleMouseOver) ? StyleMouseOver : Style;
        static bool IsSet(ItemStyle s) => !s.BackColor1.Color.IsEmpty || s.BackColor1.ColorSchemePart != eColorSchemePart.None;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            ItemStyle s = Current;
            Color c1 = s.BackColor1.Resolve(BackColor), c2 = s.BackColor2.Resolve(c1);
            Rectangle r = ClientRectangle;
            if (r.Width <= 0 || r.Height <= 0) return;
            if (c1.A < 255 || c2.A < 255) base.OnPaintBackground(e);
            using (var brush = new LinearGradientBrush(r, c1, c2, s.GradientAngle)) e.Graphics.FillRectangle(brush, r);
            if (s.Border == eBorderType.None) return;
            using (var pen = new Pen(s.BorderColor.Resolve(SystemColors.ControlDark)) { DashStyle = s.BorderDashStyle })
            {
                if ((s.BorderSide & eBorderSide.Left) != 0) e.Graphics.DrawLine(pen, 0, 0, 0, r.Bottom - 1);
                if ((s.BorderSide & eBorderSide.Top) != 0) e.Graphics.DrawLine(pen, 0, 0, r.Right - 1, 0);
                if ((s.BorderSide & eBorderSide.Right) != 0) e.Graphics.DrawLine(pen, r.Right - 1, 0, r.Right - 1, r.Bottom - 1);
                if ((s.BorderSide & eBorderSide.Bottom) != 0) e.Graphics.DrawLine(pen, 0, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (string.IsNullOrEmpty(Text)) return;
            ItemStyle s = Current;
            using (var brush = new SolidBrush(s.ForeColor.Resolve(ForeColor)))
            using (var format = new StringFormat { Alignment = s.Alignment, LineAlignment = StringAlignment.Center })
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
        }

        protected override void OnMouseEnter(EventArgs e) { over = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { over = down = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { down = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { down = false; Invalidate(); base.OnMouseUp(e); }
    }

    /// <summary>A panel that paints an ElementStyle: background, borders and text.</summary>
    public class PanelControl : Panel
    {
        public PanelControl() { SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); }
        public ElementStyle Style { get; } = new ElementStyle();
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text { get => base.Text; set { base.Text = value; Invalidate(); } }

        /// <summary>Where the text is painted.</summary>
        protected virtual Rectangle TextBounds => ClientRectangle;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            Color c1 = Style.ResolvedBackColor(BackColor);
            Color c2 = !Style.BackColor2.IsEmpty ? Style.BackColor2 : Style.BackColor2SchemePart != eColorSchemePart.None ? SchemeColors.Get(Style.BackColor2SchemePart) : c1;
            if (r.Width <= 0 || r.Height <= 0) return;
            if (c1.A < 255 || c2.A < 255) base.OnPaintBackground(e);
            using (var brush = new LinearGradientBrush(r, c1, c2, Style.BackColorGradientAngle)) e.Graphics.FillRectangle(brush, r);
            Color border = Style.ResolvedBorderColor(SystemColors.ControlDark);
            void Side(eStyleBorderType type, int width, int x1, int y1, int x2, int y2)
            {
                if (type == eStyleBorderType.None) return;
                using (var pen = new Pen(border, Math.Max(1, width))) e.Graphics.DrawLine(pen, x1, y1, x2, y2);
            }
            Side(Style.BorderLeft, Style.BorderLeftWidth, 0, 0, 0, r.Bottom - 1);
            Side(Style.BorderTop, Style.BorderTopWidth, 0, 0, r.Right - 1, 0);
            Side(Style.BorderRight, Style.BorderRightWidth, r.Right - 1, 0, r.Right - 1, r.Bottom - 1);
            Side(Style.BorderBottom, Style.BorderBottomWidth, 0, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (string.IsNullOrEmpty(Text)) return;
            Rectangle r = TextBounds;
            r = Rectangle.FromLTRB(r.Left + Style.PaddingLeft, r.Top + Style.PaddingTop, r.Right - Style.PaddingRight, r.Bottom - Style.PaddingBottom);
            using (var brush = new SolidBrush(Style.ResolvedTextColor(ForeColor)))
            using (var format = new StringFormat { Alignment = (StringAlignment)Style.TextAlignment, LineAlignment = (StringAlignment)Style.TextLineAlignment })
                e.Graphics.DrawString(Text, Font, brush, r, format);
        }
    }

    public class Office2007Form : Form
    {
        /// <summary>
        /// The caption drawn in the form's title bar.
        /// </summary>
        public string TitleText { get; set; }

        /// <summary>
        /// The tooltip of the form's icon.
        /// </summary>
        public string IconTooltip { get; set; }
    }

    /// <summary>The panel that a TabItem shows when it is selected.</summary>
    public class TabControlPanel : PanelEx
    {
        public TabItem TabItem { get; set; }
    }

    /// <summary>A tab of a TabControl or TabStrip.</summary>
    public class TabItem : BaseItem
    {
        Control attachedControl;
        public TabItem() { }
        public TabItem(IContainer container) { container?.Add(this); }
        public int ImageIndex { get; set; } = -1;
        public Color BackColor { get; set; }
        public Control AttachedControl
        {
            get => attachedControl;
            set { attachedControl = value; if (value is TabControlPanel panel) panel.TabItem = this; }
        }
    }

    public class TabStripTabChangedEventArgs : EventArgs
    {
    }

    /// <summary>A row of tabs painted along the top; clicking a tab selects it.</summary>
    public class TabStrip : Control
    {
        public delegate void SelectedTabChangedEventHandler(object sender, TabStripTabChangedEventArgs e);
        const int HeaderHeight = 24;
        TabItem selectedTab;
        int selectedIndex;
        bool tabsVisible = true;

        public TabStrip()
        {
            Tabs = new SubItemsCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }
        public SubItemsCollection Tabs { get; }
        public eTabStripStyle Style { get; set; }
        public TabColorScheme ColorScheme { get; set; }
        public Font SelectedTabFont { get; set; }
        public bool CanReorderTabs { get; set; }
        public bool ShowFocusRectangle { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }
        public ImageList ImageList { get; set; }
        public Size FixedTabSize { get; set; }
        public bool TabsVisible { get => tabsVisible; set { tabsVisible = value; PerformLayout(); Invalidate(); } }
        public event SelectedTabChangedEventHandler SelectedTabChanged;
        protected int TabsHeight => tabsVisible ? HeaderHeight : 0;

        public TabItem SelectedTab
        {
            get => selectedTab ?? (selectedIndex >= 0 && selectedIndex < Tabs.Count ? (TabItem)Tabs[selectedIndex] : null);
            set
            {
                TabItem old = SelectedTab;
                selectedTab = value;
                ShowSelected();
                Invalidate();
                if (old != value) OnSelectedTabChanged(new TabStripTabChangedEventArgs());
            }
        }

        public int SelectedTabIndex
        {
            get => SelectedTab == null ? -1 : Tabs.IndexOf(SelectedTab);
            // An index set before its tab is added takes effect once the tab is there.
            set { if (value >= 0 && value < Tabs.Count) SelectedTab = (TabItem)Tabs[value]; else { selectedTab = null; selectedIndex = value; } }
        }

        protected virtual void OnSelectedTabChanged(TabStripTabChangedEventArgs e) => SelectedTabChanged?.Invoke(this, e);

        /// <summary>Shows the selected tab's control and hides the others'.</summary>
        protected void ShowSelected()
        {
            TabItem selected = SelectedTab;
            foreach (TabItem tab in Tabs)
            {
                if (tab.AttachedControl == null) continue;
                tab.AttachedControl.Visible = tab == selected;
                if (tab == selected) tab.AttachedControl.BringToFront();
            }
        }

        protected override void OnCreateControl() { base.OnCreateControl(); ShowSelected(); }

        IEnumerable<(TabItem tab, Rectangle bounds)> TabBounds(Graphics g)
        {
            int x = 2;
            foreach (TabItem tab in Tabs)
            {
                if (!tab.Visible) continue;
                int width = FixedTabSize.Width > 0 ? FixedTabSize.Width : TextRenderer.MeasureText(g, tab.Text, SelectedTabFont ?? Font).Width + 16;
                yield return (tab, new Rectangle(x, 2, width, HeaderHeight - 2));
                x += width;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!tabsVisible) return;
            using (var back = new SolidBrush(ColorScheme != null && !ColorScheme.TabBackground.IsEmpty ? ColorScheme.TabBackground : BackColor))
                e.Graphics.FillRectangle(back, 0, 0, Width, HeaderHeight);
            foreach (var (tab, r) in TabBounds(e.Graphics))
            {
                bool selected = tab == SelectedTab;
                using (var brush = new SolidBrush(!tab.BackColor.IsEmpty ? tab.BackColor : selected ? SystemColors.Window : SystemColors.Control)) e.Graphics.FillRectangle(brush, r);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height);
                TextRenderer.DrawText(e.Graphics, tab.Text, selected ? SelectedTabFont ?? Font : Font, r, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!tabsVisible || e.Button != MouseButtons.Left) return;
            using (Graphics g = CreateGraphics())
                foreach (var (tab, r) in TabBounds(g))
                    if (r.Contains(e.Location)) { SelectedTab = tab; return; }
        }
    }

    /// <summary>A tab strip whose tabs show TabControlPanels below the strip.</summary>
    public class TabControl : TabStrip, ISupportInitialize
    {
        public override Rectangle DisplayRectangle
        {
            get { Rectangle r = ClientRectangle; return new Rectangle(r.X, r.Y + TabsHeight, r.Width, Math.Max(0, r.Height - TabsHeight)); }
        }
        public void BeginInit() { }
        public void EndInit() { ShowSelected(); }
    }

    /// <summary>A toolbar: lays out its items in a row.</summary>
    public class Bar : ItemControl, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public eDockSide DockSide { get; set; }
        public bool Stretch { get; set; }
        public eDotNetBarStyle Style { get; set; }
    }

    public class RibbonBar : ItemControl
    {
        public bool AutoOverflowEnabled { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public bool TitleVisible { get; set; } = true;
        int TitleHeight => TitleVisible ? Font.Height + 4 : 0;
        protected override Rectangle ItemsBounds { get { Rectangle r = ClientRectangle; return new Rectangle(r.X, r.Y, r.Width, Math.Max(0, r.Height - TitleHeight)); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (TitleVisible)
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(0, ClientSize.Height - TitleHeight, ClientSize.Width, TitleHeight), ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    /// <summary>A scrollable panel of items and controls.</summary>
    public class ItemPanel : ItemControl
    {
    }

    /// <summary>The ribbon's host control: here it keeps the Quick Access Toolbar layout.</summary>
    public class RibbonControl : Control
    {
        string qatLayout = "";
        public string QatLayout { get => qatLayout; set { qatLayout = value ?? ""; QatLayoutChanged = true; } }
        public bool QatLayoutChanged { get; set; }
    }

    public class SuperTooltipInfo
    {
        public SuperTooltipInfo() { }
        public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage, Image footerImage, eTooltipColor color, bool headerVisible, bool footerVisible, Size customSize)
        {
            HeaderText = headerText; FooterText = footerText; BodyText = bodyText; BodyImage = bodyImage; FooterImage = footerImage;
            Color = color; HeaderVisible = headerVisible; FooterVisible = footerVisible; CustomSize = customSize;
        }
        public string HeaderText { get; set; }
        public string BodyText { get; set; }
        public string FooterText { get; set; }
        public Image BodyImage { get; set; }
        internal Image FooterImage { get; set; }
        public eTooltipColor Color { get; set; }
        internal bool HeaderVisible { get; set; } = true;
        internal bool FooterVisible { get; set; } = true;
        public Size CustomSize { get; set; }
    }

    public class SuperTooltipEventArgs : EventArgs
    {
        public SuperTooltipEventArgs(object source, SuperTooltipInfo info) { Source = source; TooltipInfo = info; }
        public object Source { get; }
        public SuperTooltipInfo TooltipInfo { get; }
    }

    public delegate void SuperTooltipEventHandler(object sender, SuperTooltipEventArgs e);

    /// <summary>Rich tooltips for controls and items, shown through a WinForms ToolTip.</summary>
    public class SuperTooltip : Component
    {
        readonly Dictionary<object, SuperTooltipInfo> infos = new Dictionary<object, SuperTooltipInfo>();
        readonly ToolTip toolTip = new ToolTip();
        Control shownOn;
        public string LicenseKey { get; set; }
        public bool PositionBelowControl { get; set; }
        public event SuperTooltipEventHandler BeforeTooltipDisplay;

        /// <summary>Gives a control or an item its tooltip, shown while the mouse rests on it.</summary>
        public void SetSuperTooltip(object target, SuperTooltipInfo info)
        {
            if (info == null) { infos.Remove(target); return; }
            if (!infos.ContainsKey(target))
            {
                if (target is BaseItem item) item.Tooltips = this;
                else if (target is Control control)
                {
                    control.MouseHover += (s, e) => ShowTooltip(control);
                    control.MouseLeave += (s, e) => HideTooltip();
                }
            }
            infos[target] = info;
        }

        SuperTooltipInfo GetSuperTooltip(object target) => infos.TryGetValue(target, out SuperTooltipInfo info) ? info : null;

        public void ShowTooltip(object target)
        {
            SuperTooltipInfo info = GetSuperTooltip(target);
            Control control = target as Control ?? (target as BaseItem)?.HostControl;
            if (info == null || control == null) return;
            BeforeTooltipDisplay?.Invoke(this, new SuperTooltipEventArgs(target, info));
            HideTooltip();
            string text = string.Join(Environment.NewLine, new[] { info.HeaderVisible ? info.HeaderText : null, info.BodyText, info.FooterVisible ? info.FooterText : null }
                .Where(t => !string.IsNullOrEmpty(t)));
            Rectangle r = target is BaseItem item ? item.DisplayRectangle : control.ClientRectangle;
            toolTip.Show(text, control, PositionBelowControl ? new Point(r.Left, r.Bottom) : new Point(r.Right, r.Top));
            shownOn = control;
        }

        public void HideTooltip()
        {
            if (shownOn != null && !shownOn.IsDisposed) toolTip.Hide(shownOn);
            shownOn = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
