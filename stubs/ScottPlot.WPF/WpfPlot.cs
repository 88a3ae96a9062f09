// Stand-in for ScottPlot 4's WPF plot control (NuGet serves only ScottPlot 5): only the members that
// 026_ScanMasterPropertyViewer's wobble editor calls. WPF does not run here, so nothing is drawn;
// the control keeps its Plot and maps the mouse position to plot coordinates.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ScottPlot
{
    public class WpfPlot : UserControl
    {
        private Point mouse;

        public WpfPlot()
        {
            RightClicked += DefaultRightClickEvent;
        }

        /// <summary>Raised on a right click; DefaultRightClickEvent is its handler until replaced.</summary>
        public event EventHandler RightClicked;

        public Plot Plot { get; } = new Plot();

        /// <summary>The library's own right-click menu; nothing is shown here.</summary>
        public void DefaultRightClickEvent(object sender, EventArgs e)
        {
        }

        /// <summary>The last mouse position over the control, in the plot's units.</summary>
        public (double x, double y) GetMouseCoordinates()
        {
            AxisLimits limits = Plot.GetAxisLimits();
            double x = ActualWidth > 0 ? limits.XMin + mouse.X / ActualWidth * (limits.XMax - limits.XMin) : limits.XMin;
            double y = ActualHeight > 0 ? limits.YMax - mouse.Y / ActualHeight * (limits.YMax - limits.YMin) : limits.YMin;
            return (x, y);
        }

        /// <summary>Nothing is drawn here.</summary>
        public void Refresh()
        {
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            mouse = e.GetPosition(this);
            base.OnMouseMove(e);
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            RightClicked?.Invoke(this, e);
        }
    }
}
