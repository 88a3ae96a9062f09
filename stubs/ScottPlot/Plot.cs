// Stand-in for ScottPlot 4's plot model (NuGet serves only ScottPlot 5, whose API differs): only the
// members that 026_ScanMasterPropertyViewer's wobble editor calls. A plot keeps its plottables,
// style and axis limits; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ScottPlot.Plottable;
using ScottPlot.Styles;

namespace ScottPlot
{
    /// <summary>The visible range of the two axes.</summary>
    public struct AxisLimits
    {
        public AxisLimits(double xMin, double xMax, double yMin, double yMax)
        {
            XMin = xMin;
            XMax = xMax;
            YMin = yMin;
            YMax = yMax;
        }

        public double XMin { get; }

        public double XMax { get; }

        public double YMin { get; }

        public double YMax { get; }
    }

    /// <summary>The size of an axis in pixels and in data units.</summary>
    public class AxisDimensions
    {
        internal double DataSizePx { get; set; }

        internal double Min { get; set; }

        internal double Max { get; set; }

        public double PxPerUnit => DataSizePx / (Max - Min);
    }

    public class Axis
    {
        public AxisDimensions Dims { get; } = new AxisDimensions();
    }

    /// <summary>The styles a plot can take.</summary>
    public static class Style
    {
        public static IStyle Blue1 { get; } = new Blue1Style();

        private sealed class Blue1Style : IStyle
        {
        }
    }

    /// <summary>A plot: its plottables, style and axis limits, on 800 by 600 pixels.</summary>
    public class Plot
    {
        private readonly List<IPlottable> plottables = new List<IPlottable>();
        private IStyle style;

        public Plot()
        {
            XAxis.Dims.DataSizePx = 800;
            YAxis.Dims.DataSizePx = 600;
            SetAxisLimits(-10, 10, -10, 10);
        }

        public Axis XAxis { get; } = new Axis();

        public Axis YAxis { get; } = new Axis();

        public void Style(IStyle style)
        {
            this.style = style;
        }

        public AxisLimits GetAxisLimits() => new AxisLimits(XAxis.Dims.Min, XAxis.Dims.Max, YAxis.Dims.Min, YAxis.Dims.Max);

        public void SetAxisLimits(double xMin, double xMax, double yMin, double yMax)
        {
            XAxis.Dims.Min = xMin;
            XAxis.Dims.Max = xMax;
            YAxis.Dims.Min = yMin;
            YAxis.Dims.Max = yMax;
        }

        /// <summary>Fits the axes to the points of the scatter plots; with no points the limits stay.</summary>
        public void AxisAuto()
        {
            double[] xs = plottables.OfType<ScatterPlot>().SelectMany(s => s.Xs).ToArray();
            double[] ys = plottables.OfType<ScatterPlot>().SelectMany(s => s.Ys).ToArray();
            if (xs.Length > 0 && ys.Length > 0)
            {
                SetAxisLimits(xs.Min(), xs.Max(), ys.Min(), ys.Max());
            }
        }

        public void Add(IPlottable plottable) => plottables.Add(plottable);

        public void Clear() => plottables.Clear();

        public void RemoveAt(int index) => plottables.RemoveAt(index);

        public IPlottable[] GetPlottables() => plottables.ToArray();

        public ScatterPlot AddScatter(double[] xs, double[] ys, Color? color = null, float lineWidth = 1, float markerSize = 5)
        {
            ScatterPlot scatter = new ScatterPlot(xs, ys)
            {
                Color = color ?? Color.Blue,
                LineWidth = lineWidth,
                MarkerSize = markerSize,
            };
            Add(scatter);
            return scatter;
        }

        public Crosshair AddCrosshair(double x, double y)
        {
            Crosshair crosshair = new Crosshair { X = x, Y = y };
            Add(crosshair);
            return crosshair;
        }
    }

    /// <summary>Makes sample data.</summary>
    public static class DataGen
    {
        /// <summary>Starts at offset and moves by a random step of up to mult/2 either way at each point.</summary>
        public static double[] RandomWalk(Random rand, int pointCount, double mult = 1, double offset = 0)
        {
            double[] data = new double[pointCount];
            double value = offset;
            for (int i = 0; i < pointCount; i++)
            {
                data[i] = value;
                value += (rand.NextDouble() - 0.5) * mult;
            }
            return data;
        }
    }
}

namespace ScottPlot.Styles
{
    /// <summary>The colours and fonts of a plot.</summary>
    public interface IStyle
    {
    }
}

namespace ScottPlot.Plottable
{
    /// <summary>Something shown on a plot.</summary>
    public interface IPlottable
    {
    }

    /// <summary>Points joined by lines.</summary>
    public class ScatterPlot : IPlottable
    {
        public ScatterPlot(double[] xs, double[] ys)
        {
            Xs = xs;
            Ys = ys;
        }

        public double[] Xs { get; }

        public double[] Ys { get; }

        public Color Color { get; set; }

        public double LineWidth { get; set; }

        public float MarkerSize { get; set; }

        /// <summary>
        /// The point nearest to (x, y), with X distances weighed by xyRatio (pixels per X unit over
        /// pixels per Y unit), and its index.
        /// </summary>
        public (double x, double y, int index) GetPointNearest(double x, double y, double xyRatio = 1)
        {
            int nearest = 0;
            double best = double.MaxValue;
            for (int i = 0; i < Xs.Length; i++)
            {
                double dx = (Xs[i] - x) * xyRatio;
                double dy = Ys[i] - y;
                double distance = dx * dx + dy * dy;
                if (distance < best)
                {
                    best = distance;
                    nearest = i;
                }
            }
            return (Xs[nearest], Ys[nearest], nearest);
        }
    }

    /// <summary>A scatter plot whose points the user drags with the mouse (not here: nothing is drawn).</summary>
    public class ScatterPlotDraggable : ScatterPlot
    {
        public ScatterPlotDraggable(double[] xs, double[] ys) : base(xs, ys)
        {
        }

        public bool DragEnabled { get; set; }

        public event EventHandler Dragged;
    }

    /// <summary>A vertical and a horizontal line through a point.</summary>
    public class Crosshair : IPlottable
    {
        public double X { get; set; }

        public double Y { get; set; }

        public bool IsVisible { get; set; } = true;
    }
}
