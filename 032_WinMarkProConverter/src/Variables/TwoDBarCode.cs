/*
 * Two-dimensional barcode symbologies with implicit values 0, 1 and 2.
 */
namespace WinMarkProConverter.Variables
{
    public enum TwoDBarCode
    {
        DataMatrix,
        QRCode,
        MicroQRCode
    }
}
