namespace A
{
    /// <summary>
    /// The tiling panel CLK as the parts it hands itself to know it; it declares no member.
    /// </summary>
    internal interface EJK
    {
    }
}
