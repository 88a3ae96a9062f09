namespace A
{
    /// <summary>
    /// The length units the plot open dialog offers for a file (its unit list and the unit read
    /// from the file).
    /// </summary>
    internal enum PlotLengthUnit
    {
        A,
        B,
        C,
        D,
        E,
        F
    }
}
