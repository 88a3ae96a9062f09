namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// What an exploded shape is used for.
    /// </summary>
    public enum ExplodePurpose
    {
        BoundingBox,
        Hatch,
        ViewOrCopy,
    }
}
