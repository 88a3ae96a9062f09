namespace A
{
    /// <summary>
    /// The tiling panel CLK as the parts it hands itself to know it. No member of the panel is
    /// called through this name in the shipped files, so it declares none.
    /// </summary>
    internal interface EJK
    {
    }
}
