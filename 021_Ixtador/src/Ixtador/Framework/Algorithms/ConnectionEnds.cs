namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// The ends of the first and the second shape that a connection joins.
    /// </summary>
    public enum ConnectionEnds
    {
        FirstPointFirstPoint,
        FirstPointLastPoint,
        LastPointFirstPoint,
        LastPointLastPoint,
    }
}
