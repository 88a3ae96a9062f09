namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// The kind of change logged by the sequence editor.
    /// </summary>
    public enum SequenceChangeType
    {
        LayerIndex,
        ShapeIndex,
        ReverseShape,
    }
}
