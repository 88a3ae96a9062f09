// Stand-in for DevComponents DotNetBar (WinForms): style classes, colour schemes and enums of
// namespace DevComponents.DotNetBar. Style values are held for the controls that paint with them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevComponents.DotNetBar
{
    /// <summary>A colour given directly or as a part of the colour scheme.</summary>
    public class ColorEx
    {
        public Color Color { get; set; }
        public eColorSchemePart ColorSchemePart { get; set; }
        /// <summary>The colour to paint with: the direct colour, else the scheme's, else the fallback.</summary>
        internal Color Resolve(Color fallback) => !Color.IsEmpty ? Color : ColorSchemePart != eColorSchemePart.None ? SchemeColors.Get(ColorSchemePart) : fallback;
    }

    /// <summary>The colours behind the eColorSchemePart values.</summary>
    internal static class SchemeColors
    {
        public static Color Get(eColorSchemePart part)
        {
            switch (part)
            {
                case eColorSchemePart.PanelText: case eColorSchemePart.ItemText: case eColorSchemePart.BarText:
                case eColorSchemePart.ItemHotText: case eColorSchemePart.ItemPressedText:
                    return SystemColors.ControlText;
                case eColorSchemePart.PanelBorder: case eColorSchemePart.BarDockedBorder: case eColorSchemePart.ItemHotBorder: case eColorSchemePart.ItemPressedBorder:
                    return SystemColors.ControlDark;
                case eColorSchemePart.ItemHotBackground: case eColorSchemePart.ItemHotBackground2:
                    return SystemColors.ControlLight;
                case eColorSchemePart.ItemPressedBackground: case eColorSchemePart.ItemPressedBackground2:
                    return SystemColors.ControlDark;
                default:
                    return SystemColors.Control;
            }
        }
    }

    /// <summary>The style of a PanelEx (and of the panels built on it).</summary>
    public class ItemStyle
    {
        public StringAlignment Alignment { get; set; }
        public ColorEx BackColor1 { get; } = new ColorEx();
        public ColorEx BackColor2 { get; } = new ColorEx();
        public ColorEx BorderColor { get; } = new ColorEx();
        public ColorEx ForeColor { get; } = new ColorEx();
        public eBorderType Border { get; set; }
        public eBorderSide BorderSide { get; set; } = eBorderSide.All;
        public DashStyle BorderDashStyle { get; set; }
        public int GradientAngle { get; set; }
        public int CornerDiameter { get; set; }
        public eCornerType CornerType { get; set; }
    }

    /// <summary>The style of group panels, text box borders and item panels.</summary>
    public class ElementStyle
    {
        public string Class { get; set; } = "";
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public int BorderTopWidth { get; set; }
        public Color BorderColor { get; set; }
        public eColorSchemePart BorderColorSchemePart { get; set; }
        public int CornerDiameter { get; set; }
        public eCornerType CornerType { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
        public int PaddingBottom { get; set; }
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
        public int PaddingTop { get; set; }
        internal Color ResolvedBackColor(Color fallback) => !BackColor.IsEmpty ? BackColor : BackColorSchemePart != eColorSchemePart.None ? SchemeColors.Get(BackColorSchemePart) : fallback;
        internal Color ResolvedTextColor(Color fallback) => TextColorSchemePart != eColorSchemePart.None ? SchemeColors.Get(TextColorSchemePart) : fallback;
        internal Color ResolvedBorderColor(Color fallback) => !BorderColor.IsEmpty ? BorderColor : BorderColorSchemePart != eColorSchemePart.None ? SchemeColors.Get(BorderColorSchemePart) : fallback;
    }

    public class ShapeDescriptor { }

    public class RoundRectangleShapeDescriptor : ShapeDescriptor
    {
        public RoundRectangleShapeDescriptor() { }
        public RoundRectangleShapeDescriptor(int cornerSize) { CornerSize = cornerSize; }
        internal int CornerSize { get; }
    }

    /// <summary>One stop of a background gradient.</summary>
    public class BackgroundColorBlend
    {
        public BackgroundColorBlend(Color color, float position) { Color = color; Position = position; }
        internal Color Color { get; }
        internal float Position { get; }
    }

    /// <summary>The colours of a tab strip or tab control.</summary>
    public class TabColorScheme
    {
        public TabColorScheme(eTabStripStyle style) { }
        public Color TabBackground { get; set; }
        public Color TabBackground2 { get; set; }
        public List<BackgroundColorBlend> TabItemBackgroundColorBlend { get; } = new List<BackgroundColorBlend>();
        public List<BackgroundColorBlend> TabItemHotBackgroundColorBlend { get; } = new List<BackgroundColorBlend>();
        public List<BackgroundColorBlend> TabItemSelectedBackgroundColorBlend { get; } = new List<BackgroundColorBlend>();
    }

    public enum eColorSchemePart { None, PanelBackground, PanelBackground2, PanelBorder, PanelText, ItemText, BarDockedBorder, BarBackground, BarBackground2, ItemPressedBorder, BarText, ItemPressedText, ItemPressedBackground, ItemPressedBackground2, ItemHotText, ItemHotBorder, ItemHotBackground, ItemHotBackground2, BarDockedBackground, BarDockedBackground2 }
    public enum eDotNetBarStyle { OfficeXP, Office2003, VS2005, Office2007, Office2010, StyleManagerControlled }
    public enum eStyleBorderType { None, Solid, RoundThin }
    public enum eButtonColor { Flat, Office2007, Office2007WithBackground, OrangeWithBackground, MagentaWithBackground, DarkBlue, BlueOrb, Orange, BlueWithBackground }
    public enum eBorderType { None, SingleLine, Etched }
    public enum eStyleTextAlignment { Near, Center, Far }
    public enum eCheckBoxStyle { CheckBox, RadioButton, SwitchOnOff }
    public enum eCornerType { Square, Rounded }
    [Flags] public enum eBorderSide { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8, All = Left | Right | Top | Bottom }
    public enum eMenuVisibility { }
    public enum eTabLayoutType { FixedWithNavigationBox }
    public enum eTabStripStyle { Flat }
    public enum eWatermarkBehavior { HideNonMatching }
    public enum eTitleImagePosition { Left }
    public enum eOrientation { Horizontal, Vertical }
    public enum eImagePosition { Left, Right, Top }
    public enum eDockSide { }
    public enum eButtonStyle { Default, ImageAndText }
    public enum eTooltipColor { Default, Lemon }
    public enum eEventSource { Code, Mouse }
}
