namespace WelveVex.Extension.Shapes
{
    /// <summary>
    /// A named custom property of a shape: stored with the shape and, to be copied with it,
    /// cloneable.
    /// </summary>
    public interface IExtender : IBinarySerializable
    {
    }
}
