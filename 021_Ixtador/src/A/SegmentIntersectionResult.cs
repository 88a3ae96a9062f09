namespace A
{
    /// <summary>
    /// Result of HatchGeometry.IntersectSegments. Every value is a hidden constant the method
    /// casts in.
    /// </summary>
    internal enum SegmentIntersectionResult
    {
    }

    /// <summary>
    /// Result of HatchGeometry.ClassifyIntersection: one flag for where the crossing lies on each
    /// segment, combined with a bitwise OR. The flag values are hidden constants.
    /// </summary>
    [System.Flags]
    internal enum CrossingPosition
    {
    }

    /// <summary>
    /// Direction of an offset edge (OffsetEdge) between its start and end point.
    /// </summary>
    internal enum OffsetEdgeDirection
    {
        Forward,
        Backward,
        Up,
        Down
    }

    /// <summary>
    /// State of an offset loop (OffsetLoop). The default value marks a loop that no boundary segment came
    /// near; the marked state is a hidden constant.
    /// </summary>
    internal enum OffsetLoopState
    {
    }
}
