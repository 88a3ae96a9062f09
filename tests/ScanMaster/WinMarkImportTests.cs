using System;
using System.IO;
using System.Text;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.NewStructure;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Import a WinMark drawing: the type manager hands a .mkh drawing to the project
    // editor's ImportNewDrawingData (its extension is a hidden string, and the editor TwoDScanProjectEditorVM does not
    // load under Mono), which reads it through the import helper and 032's reader into the new
    // image's document. The drawing is the README's: a polyline and a quarter arc, in inches with
    // the Y axis down. It runs with the converter's tests, whose message boxes must run alone.
    [Collection("MkhConverter")]
    public class WinMarkImportTests
    {
        private static void Text(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.ASCII.GetBytes(s));
        }

        private static void Values(BinaryWriter w, params object[] values)
        {
            foreach (object value in values)
            {
                if (value is string) Text(w, (string)value);
                else if (value is float) w.Write((float)value);
                else w.Write((int)value);
            }
        }

        [Fact]
        public void TheReadmeDrawingImportsAsAPolylineAndAnArc()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mkh-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "sample.mkh");
            using (var w = new BinaryWriter(File.Create(path)))
            {
                Values(w, 0, 5, 1, 0, 0, 0, 1, 2);
                Values(w, "PolylineEntity", 0, 1, 2, 0f, 0f, 1f, 0.5f, 0, 3, "ArrayRows", "1", "ArrayColumns", "1", "Power", "80");
                Values(w, "ArcEntity", 0, 1, 3, 1.5f, 1f, 1f, 1f, 1f, 1.5f, 0, 6, "ArrayRows", "1", "ArrayColumns", "1",
                    "ArcRadius", "0.5", "ArcMinorRadius", "0.5", "ArcStart", "0", "ArcEnd", "90");
            }

            ShapeDocument document = new ImportHelper().ReadDrawing(path);

            Assert.Equal(UnitType.Millimeter, document.Units.UnitType);
            var shapes = document.LayerList[0].ShapeList;
            Assert.Equal(2, shapes.Count);
            var polyline = Assert.IsType<IxtadorPolyline>(shapes[0]);
            Assert.Equal(2, polyline.Vertices.Count);
            Assert.Equal(25.4f, polyline.Vertices[1].X, 3);
            Assert.Equal(-12.7f, polyline.Vertices[1].Y, 3);
            var arc = Assert.IsType<IxtadorEllipticalArc>(shapes[1]);
            Assert.Equal(25.4f, arc.CenterPoint.X, 3);
            Assert.Equal(-25.4f, arc.CenterPoint.Y, 3);
            Assert.Equal(12.7f, arc.MajorLength, 3);
            Assert.Equal((float)Math.PI / 2, arc.SweepAngle, 3);
        }
    }
}
