namespace ScanMaster.ViewModel.WinMarkProConverter.Variables
{
    /// <summary>
    /// Barcode types are numbered from 0 in the order listed, so adding, removing or reordering
    /// entries changes the value that each existing name maps to.
    /// </summary>
    public enum LinearBarcodeWMType
    {
        UPCA = 0,
        UPCE,
        EAN13,
        EAN8,
        Code39,
        ExtendedCode39,
        Code2Of5Interleaved,
        Code128,
        Codabar,
        PostNet_5_9_11,
        MSI,
        Code93,
        Code93FullASCII,
        UCC128,
        HIBC39,
        PortableDataFile417,
        UPCE_6_0,
        UPCE_6_1,
        Code128A,
        Code128B,
        Code128C,
        MicroPDF,
        RSS14StacekdComposite,
    };

    /// <summary>
    /// The order sets the values, starting with DataMatrix as 0.
    /// </summary>
    public enum TwoDBarCode
    { 
        DataMatrix,
        QRCode,
        MicroQRCode
    }
 }
