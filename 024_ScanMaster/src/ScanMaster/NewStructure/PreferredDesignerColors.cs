namespace ScanMaster.NewStructure
{
    /// <summary>
    /// The designer's colours, kept with the 2D project type preference (its members are those the
    /// 3D viewer's setup reads; none is read by what builds yet).
    /// </summary>
    public class PreferredDesignerColors
    {
    }
}
