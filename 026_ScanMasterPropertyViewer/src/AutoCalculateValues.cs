namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Limits the linear barcode page offers for its automatically calculated values.
    /// </summary>
    public static class AutoCalculateValues
    {
        // The whole numbers around the print ratio range (0.5 to 4 inclusive) that 009's
        // LinearBarcodeScanCommand.PrintRatio documents.
        public const int PrintRatioMinimum = 0;

        public const int PrintRatioMaximum = 4;
    }
}
