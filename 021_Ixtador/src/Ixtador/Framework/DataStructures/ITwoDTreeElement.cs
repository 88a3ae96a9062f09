namespace Ixtador.Framework.DataStructures
{
    /// <summary>
    /// An element stored in a <see cref="TwoDTree"/> at its X and Y position.
    /// </summary>
    public interface ITwoDTreeElement
    {
        float X { get; }

        float Y { get; }
    }
}
