namespace ScanMaster.Misc
{
    public enum PercPositionStyle
    {
        /// <summary>
        /// Explicit values 0 to 3 fix the corner codes.
        /// </summary>
        LowerLeft = 0,
        LowerRight = 1,
        UpperLeft = 2,
        UpperRight = 3,
        /// <summary>
        /// No corner: rows start at the lowest row and scan toward +X.
        /// </summary>
        Auto
    }

    
}
