using ImageMagick;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ScanMaster
{
    /// <summary>
    /// Reads an image file into a new document: one layer holding the image at the origin, as large
    /// as its pixels at the image's resolution (96 dots per inch when it names none), in the unit
    /// given (the document's own when none is).
    /// </summary>
    internal sealed class ImageFileReader : IDisposable
    {
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tif", ".tiff" };

        public static bool IsImageFile(string fileName)
        {
            return ImageExtensions.Contains(Path.GetExtension(fileName).ToLower(CultureInfo.CurrentCulture));
        }

        public ShapeDocument Read(string fileName, Unit newUnit)
        {
            ShapeDocument document = new ShapeDocument();
            if (newUnit != null)
            {
                document.Units = newUnit;
            }
            IxtadorImage image = (IxtadorImage)ShapeFactory.CreateShape(IxtadorShapeType.Image);
            image.ImageMagickImageData = new MagickImage(fileName);
            float dpiX = 96.0f;
            float dpiY = 96.0f;
            Density density = image.ImageMagickImageData.Density;
            if (density != null && density.X != 0.0 && density.Y != 0.0)
            {
                // Pixels per centimetre are pixels per 2.54 inches.
                float ratio = density.Units == DensityUnit.PixelsPerCentimeter ? 2.54f : 1.0f;
                dpiX = (float)density.X * ratio;
                dpiY = (float)density.Y * ratio;
            }
            image.ImageWidth = Unit.ConvertToUnits(new Unit(UnitType.Inch), document.Units, image.ImageMagickImageData.Width / dpiX);
            image.ImageHeight = Unit.ConvertToUnits(new Unit(UnitType.Inch), document.Units, image.ImageMagickImageData.Height / dpiY);
            document.LayerList[0].AddShapes(image);
            return document;
        }

        public void Dispose()
        {
        }
    }
}
