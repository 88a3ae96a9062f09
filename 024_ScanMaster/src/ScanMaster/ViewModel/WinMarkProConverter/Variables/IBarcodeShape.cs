namespace ScanMaster.ViewModel.WinMarkProConverter.Variables
{
    /// <summary>
    /// Marks the converted shapes that are barcodes (linear, QR, Micro QR); nothing reads a member
    /// through it.
    /// </summary>
    interface IBarcodeShape
    {
    }
}
