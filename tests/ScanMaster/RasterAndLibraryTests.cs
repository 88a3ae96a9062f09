using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using A;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Xunit;

namespace Tests.ScanMasterPart
{
    // The convert-to-raster action's renderer (ShapeRasterRenderer) and the DLL editor's library reader (DllLibraryReader).
    public class RasterAndLibraryTests
    {
        [Fact]
        public void AClosedShapeIsDrawnFilledBlackOnWhite()
        {
            var square = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            square.Vertices.Add(new IxtadorPoint(1, 1));
            square.Vertices.Add(new IxtadorPoint(9, 1));
            square.Vertices.Add(new IxtadorPoint(9, 9));
            square.Vertices.Add(new IxtadorPoint(1, 9));
            square.Closed = true;
            var bounds = new IxtadorRectangle { LowerLeftPoint = new IxtadorPoint(0, 0), UpperRightPoint = new IxtadorPoint(10, 10) };
            string error = null;

            // 25.4 dots per inch in millimetres: one pixel a millimetre.
            Bitmap bitmap = ShapeRasterRenderer.Render(new List<IxtadorShape> { square }.GetEnumerator(), bounds, new Unit(UnitType.Millimeter), 0.01f, 25.4f, true, 1, ref error);

            Assert.Null(error);
            Assert.Equal(10, bitmap.Width);
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void ALibraryIsListedByNamespaceWithItsMembers()
        {
            var reader = new DllLibraryReader();

            Assert.True(reader.Load(typeof(global::DLLReader.ConversionUtil).Assembly.Location));
            var library = reader.GetNamespaces().Single(item => item.Name == "DLLReader");
            var conversion = library.ClassList.Single(item => item.ClassName == "DLLReader.ConversionUtil");

            Assert.Contains(conversion.Methods, method => method.Name == "TypeConvert" && method.IsStatic);
        }
    }
}
