namespace Ixtador.Framework.DataStructures
{
    /// <summary>
    /// Called for each element of an in-order walk of a <see cref="TwoDTree"/>; returning true
    /// ends the walk.
    /// </summary>
    public delegate bool TreeInOrderTraversalHandler(ITwoDTreeElement element, object argument);
}
