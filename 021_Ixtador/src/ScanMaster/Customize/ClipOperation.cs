namespace ScanMaster.Customize
{
    /// <summary>
    /// ClipOperation enumerated type
    /// </summary>
    public enum ClipOperation
    {
        /// <summary>
        /// Explicit values are kept stable for storage; DifferenceBA subtracts A from B.
        /// </summary>
        Union = 0, 
        Intersection = 1, 
        DifferenceAB = 2, 
        DifferenceBA = 3
    }
}
