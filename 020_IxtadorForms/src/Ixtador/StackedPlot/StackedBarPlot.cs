/*
 * Declares a mutable value struct holding one bar's position, size, index and direction, plus its
 * direction enum.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Ixtador.StackedPlot
{
    /// <summary>
    /// A default instance has every number zero and Direction set to H.
    /// </summary>
    internal struct StackedBarPlotData
    {
        internal float Left; internal float Top; internal float Width;
        internal BarDirection Direction; internal float Height; internal int Index;
    };

    internal enum BarDirection {H, V, C};
}
