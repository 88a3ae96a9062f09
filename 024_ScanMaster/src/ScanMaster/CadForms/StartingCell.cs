namespace ScanMaster.CadForms
{
    /// <summary>
    /// Specifies the starting cell for marking.
    /// </summary>
    public enum StartingCell
    {
        /// <summary>
        /// Corner marking starts from.
        /// </summary>
        LowerLeft, UpperLeft, LowerRight, UpperRight
    }
}
