namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// Specifies the corner style of offset and line hatches.
    /// </summary>
    public enum HatchCornerStyle
    {
        Sharp,
        SmoothWithLines,
        SmoothWithArcs,
        Smooth,
    }
}
