namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// How the gap closer closes the gap between two shapes.
    /// </summary>
    public enum ClosingOption
    {
        Line,
        Extension,
        OnlyClosed,
        Close,
        CloseAndJoin,
        LeaveUnclosedShapes,
        SnapEndPoints,
        CloseFirstAsIs,
        CloseFirstAsLine,
        CloseFirstAsPolyline,
        CloseFirstAsBezier,
        CloseWithFarthestPoints,
        UseBoundingRectangle,
        UsePointsDimensions,
        UseBoundingRectangleAndPoints,
        c_ConnectLineAndClose,
        c_DeleteLineAndClose,
        c_EnsureLineClosed,
        ADD,
        AUTO,
        TRIM,
        CHAMFER,
        LINE,
        LINE_X_0,
        HORIZONTAL,
        ExtendAndTrim,
        MakeItDiscontinuous,
        MakeItContinuous,
        NUMERIC_ROBUST,
        GEOMETRIC_ROBUST,
        NUMERIC_QUICK,
    }
}
