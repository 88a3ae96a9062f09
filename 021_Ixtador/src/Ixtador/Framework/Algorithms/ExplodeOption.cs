namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Into which shapes a shape is exploded.
    /// </summary>
    public enum ExplodeOption
    {
        None,
        Default,
        DotsAndLines,
        DotsAndPolylines,
        DotsLinesAndArcs,
        DotsLinesPolylinesAndArcs,
        OneLevel,
        EXPLODE_ALL,
        DFS_POST_ORDER,
        AllPoints,
        NumberOfPoints,
        PointBased,
        Radius,
        SplitCircleAndArcByAngle,
        StandardLines,
        Strict,
        ToPolylines,
        PreserveLine,
        ExplodeHatches,
    }
}
