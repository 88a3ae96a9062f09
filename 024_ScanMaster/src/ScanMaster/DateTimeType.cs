namespace ScanMaster
{
    /// <summary>
    /// Which format list DateTimeFormatManager.Convert looks a code up in.
    /// </summary>
    internal enum DateTimeType
    {
        Date,
        Time
    }
}
