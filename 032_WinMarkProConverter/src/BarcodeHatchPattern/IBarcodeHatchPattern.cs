namespace WinMarkProConverter.BarcodeHatchPattern
{
    /// <summary>
    /// Hatch pattern held as a name string.
    /// </summary>
    public interface IBarcodeHatchPattern
    {
        string Pattern { get; }
    }
}
