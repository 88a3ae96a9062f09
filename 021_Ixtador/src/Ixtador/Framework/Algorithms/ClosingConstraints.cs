namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// The pair of end points that the gap closer connects between an arc and an arc or a spline.
    /// </summary>
    public enum ClosingConstraints
    {
        ArcFirstPointArcFirstPoint,
        ArcFirstPointArcSecondPoint,
        ArcSecondPointArcFirstPoint,
        ArcSecondPointArcSecondPoint,
        ArcFirstPointSplineFirstPoint,
        ArcLastPointSplineLastPoint,
        SplineFirstPointArcFirstPoint,
        SplineLastPointArcLastPoint,
    }
}
