namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// Specifies the algorithm that offsets the hatch boundaries. Algorithms 2 and 3 support
    /// neither line repeats nor incremental rotation.
    /// </summary>
    public enum HatchOffsetAlgorithm
    {
        DirectOffset,
        InterferenceIndex,
        Type_2,
        Type_3,
        INSIDE_OUT,
        Parallel,
        ClipperV6,
        MaJian,
        Average,
    }
}
