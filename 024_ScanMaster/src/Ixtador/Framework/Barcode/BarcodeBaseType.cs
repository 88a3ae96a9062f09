namespace Ixtador.Framework.Barcode
{
    /// <summary>
    /// The barcode families the barcode editor offers, each holding its BarcodeType kinds
    /// (TwoDCode stands for the 2D codes together), in the order the editor lists them.
    /// </summary>
    internal enum BarcodeBaseType
    {
        Codabar,
        SemiT195,
        Code11,
        Code128,
        Code2of5IATA,
        Code39,
        Code93,
        DataMatrix,
        EAN13,
        MSI,
        QRCode,
        MicroQRCode,
        PDF417,
        MacroPDF417,
        UPCA,
        UPCE,
        SemiT70516,
        TwoDCode
    }
}
