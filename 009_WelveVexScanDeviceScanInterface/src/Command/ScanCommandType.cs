/*
 * Lists the kinds of scan command that a ScanCommand reports: shapes, text, barcodes, raster
 * images, laser properties and I/O or delay steps.
 */
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    /// <summary>
    /// Members carry explicit values 0 to 23 with no gaps. Give new members new numbers so existing
    /// numeric values keep their meaning.
    /// </summary>
    public enum ScanCommandType
    {
        Dot = 0,
        Line = 1,
        EllipticalArc = 2,
        Polyline = 3,
        RasterImage = 4,
        Degree3Bezier = 5,
        DynamicText = 6,
        DynamicArcText = 7,
        LinearBarcode = 8,
        DataMatrix = 9,
        QRCode = 10,
        VariableLaserProperty = 11,
        Spiral = 12,
        MicroQRCode = 13,
        Pdf417 = 14,
        MacroPdf417 = 15,
        DrillShape = 16,
        PrecisionCircle = 17,
        DynamicRasterImage = 18,
        LaserDelay = 19,
        WaitForIO = 20,
        WritePort = 21,
        Hatch = 22,
        DashLine = 23,
    }

}
