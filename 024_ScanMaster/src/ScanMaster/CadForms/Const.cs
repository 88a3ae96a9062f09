namespace ScanMaster.CadForms
{
    /// <summary>
    /// Limits of the symmetric polygon's number of sides, as the canvas's own sides dialog
    /// (Ixtador.Forms SymmetricPolylineNoOfSides) accepts them: more than 0 and fewer than 500.
    /// </summary>
    internal static class Const
    {
        public const int MinNoOfSides = 1;

        public const int MaxNoOfSides = 499;
    }
}
