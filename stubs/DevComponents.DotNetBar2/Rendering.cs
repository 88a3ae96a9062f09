// Stand-in for DevComponents DotNetBar (WinForms): namespace DevComponents.DotNetBar.Rendering, the
// global renderer and the colours of its colour table.
using System;
using System.Drawing;

namespace DevComponents.DotNetBar.Rendering
{
    public enum eOffice2007ColorScheme { }

    public class BaseRenderer { }

    public class Office2007Renderer : BaseRenderer
    {
        public Office2007ColorTable ColorTable { get; set; } = new Office2007ColorTable();
    }

    public static class GlobalManager
    {
        public static BaseRenderer Renderer { get; set; } = new Office2007Renderer();
    }

    public class LinearGradientColorTable
    {
        public LinearGradientColorTable(Color start) { Start = start; }
        public Color Start { get; set; }
    }

    public class Office2007ColorTable
    {
        public Office2007CheckBoxColorTable CheckBoxItem { get; } = new Office2007CheckBoxColorTable();
        public Office2007RibbonBarColorTable RibbonBar { get; } = new Office2007RibbonBarColorTable();
        public Office2007BarColorTable Bar { get; } = new Office2007BarColorTable();
        public Office2007FormColorTable Form { get; } = new Office2007FormColorTable();
    }

    public class Office2007CheckBoxColorTable
    {
        public Office2007CheckBoxStateColorTable Default { get; } = new Office2007CheckBoxStateColorTable();
    }

    public class Office2007CheckBoxStateColorTable
    {
        public Color Text { get; set; } = SystemColors.ControlText;
    }

    public class Office2007RibbonBarColorTable
    {
        public Office2007RibbonBarStateColorTable Default { get; } = new Office2007RibbonBarStateColorTable();
    }

    public class Office2007RibbonBarStateColorTable
    {
        public LinearGradientColorTable TopBackground { get; set; } = new LinearGradientColorTable(SystemColors.Window);
    }

    public class Office2007BarColorTable
    {
        public LinearGradientColorTable ToolbarBottomBackground { get; set; } = new LinearGradientColorTable(SystemColors.Control);
    }

    public class Office2007FormColorTable
    {
        public Color TextColor { get; set; } = SystemColors.ControlText;
    }
}
