using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Newtonsoft.Json.Linq;
using ScanMaster;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WinMarkProConverter;
using Xunit;

namespace Tests.WinMarkProConverter
{
    [CollectionDefinition("MkhConverter", DisableParallelization = true)]
    public class MkhConverterCollection { }

    /// <summary>
    /// The converter: a .mkh drawing in, the designer's JSON out, through ReadMKHFile.ReadDrawing as Main
    /// calls it. The drawing is built byte by byte the way Archive and the entity readers read it:
    /// Int32 and Single values, strings as a length byte and their bytes. Its message boxes must
    /// not run beside another test's (Mono's WinForms then hangs), so the class runs on its own.
    /// </summary>
    [Collection("MkhConverter")]
    public class MkhConverterTests
    {
        private static void Text(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.ASCII.GetBytes(s));
        }

        // A property list: its (unused) magic number, the count, then name/value pairs.
        private static void Props(BinaryWriter w, params string[] pairs)
        {
            w.Write(0);
            w.Write(pairs.Length / 2);
            foreach (string s in pairs) Text(w, s);
        }

        private static void Points(BinaryWriter w, params float[] xy)
        {
            w.Write(xy.Length / 2);
            foreach (float f in xy) w.Write(f);
        }

        private static string Drawing(string name, int version)
        {
            string dir = Path.Combine(Path.GetTempPath(), "mkh-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name + ".mkh");
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(0); w.Write(version); // drawing magic number, format version
                w.Write(1);                   // builder number
                Props(w);                     // header without properties
                w.Write(0); w.Write(1);       // entity list, sub-version 1
                w.Write(3);                   // three entities

                Text(w, "PolylineEntity");
                w.Write(0); w.Write(1);
                Points(w, 0f, 0f, 1f, 0.5f);
                Props(w, "ArrayRows", "1", "ArrayColumns", "1", "Power", "80");

                Text(w, "ArcEntity");
                w.Write(0); w.Write(1);
                Points(w, 1.5f, 1f, 1f, 1f, 1f, 1.5f); // axis point, centre, end point
                Props(w, "ArrayRows", "1", "ArrayColumns", "1", "ArcRadius", "0.5", "ArcMinorRadius", "0.5", "ArcStart", "0", "ArcEnd", "90");

                Text(w, "BareCodeEntity");
                w.Write(0); w.Write(1);
                Points(w, 0f, 2f, 2f, 2f, 2f, 2.5f, 0f, 2.5f);
                w.Write(0); w.Write(0); w.Write(0); // rotation, mirrored X and Y
                Props(w, "ArrayRows", "1", "ArrayColumns", "1", "BarcodeNumber", "12345", "BarcodeStyle", "7", "BarcodeHeight", "0.5");
            }
            return path;
        }

        // The JSON opens in the designer's reader of .json files, JsonReader, as FileReaderHelper
        // calls it (whose layer naming then reads a hidden string, MJJ.Entity_Layer, and stops
        // there): the drawing's polyline and quarter arc, in inches.
        [Fact]
        public void DrawingBecomesDesignerJson()
        {
            string path = Drawing("sample", 5);
            var reader = new ReadMKHFile();
            reader.ReadDrawing(path);

            string json = Path.Combine(Path.GetDirectoryName(path), "WinMark To SMD", "sample.json");
            JToken[] shapes = JObject.Parse(File.ReadAllText(json))["LayerList"][0]["Shapes"].ToArray();
            Assert.Equal(80f, (float)shapes[0]["Laser_Properties"]["Power_Percentage"]);
            Assert.Equal("12345", (string)shapes[2]["Text"]);
            Assert.Equal(2f, (float)shapes[2]["Width"]);

            var laserProperties = new ScanMaster.Data.Laser.LaserProperties();
            ShapeDocument document = new JsonReader().Read(json, new Unit(UnitType.Pixel), ref laserProperties);
            Assert.Equal(UnitType.Inch, document.Units.UnitType);
            var read = document.LayerList[0].ShapeList;
            Assert.Equal(2, read.Count);
            var polyline = Assert.IsType<IxtadorPolyline>(read[0]);
            Assert.Equal(new[] { 0f, 0f, 1f, -0.5f }, polyline.Vertices.SelectMany(v => new[] { v.X, v.Y }));
            var arc = Assert.IsType<IxtadorEllipticalArc>(read[1]);
            Assert.Equal(new[] { 1f, -1f, 0.5f, 0f }, new[] { arc.CenterPoint.X, arc.CenterPoint.Y, arc.MajorLength, arc.StartAngle });
            Assert.Equal(Math.PI / 2, arc.SweepAngle, 5);

            ScanShape[] preview = reader.ListOfShapeBase.ToArray();
            Assert.IsType<PolylineShape>(preview[0]);
            Assert.Equal(12.7f, ((ArcShape)preview[1]).Radius, 3);
            Assert.Equal(BarcodeType.Code128, ((LinearBarcodeShape)preview[2]).BarcodeType);
        }

        // On a machine whose culture writes decimals with a comma, the drawing's "0.5" is still
        // half an inch.
        [Fact]
        public void ADrawingReadUnderACommaCultureKeepsItsDecimals()
        {
            string path = Drawing("comma", 5);
            var reader = new ReadMKHFile();
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { reader.ReadDrawing(path); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }

            Assert.Equal(12.7f, ((ArcShape)reader.ListOfShapeBase.ElementAt(1)).Radius, 3);
        }

        // Run as the README runs it, from the drawing's folder by its bare name: the bitmap's bytes
        // go to "WinMark To SMD/Resources" beside the drawing, and the JSON names that file.
        [Fact]
        public void BitmapOfADrawingGivenByBareNameIsWrittenBesideIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mkh-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            byte[] pixels = { 0x42, 0x4D, 1, 2, 3, 4, 5, 6 };
            using (var w = new BinaryWriter(File.Create(Path.Combine(dir, "picture.mkh"))))
            {
                w.Write(0); w.Write(5); w.Write(1); Props(w);
                w.Write(0); w.Write(1); w.Write(1);
                Text(w, "BitmapEntity");
                w.Write(0); w.Write(2);
                Props(w, "ArrayRows", "1", "ArrayColumns", "1", "Resolution", "100");
                w.Write(128); w.Write(pixels.Length); w.Write(pixels); // white level, the image's bytes
                Points(w, 0f, 0f, 1f, 0f, 1f, 1f, 0f, 1f);
            }
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WinMarkProConverter.exe");
            var start = new System.Diagnostics.ProcessStartInfo("mono", $"\"{exe}\" picture.mkh") { WorkingDirectory = dir, UseShellExecute = false };
            using (var converter = System.Diagnostics.Process.Start(start)) Assert.True(converter.WaitForExit(60000));

            string bitmap = Path.Combine(dir, "WinMark To SMD", "Resources", "Untitled0.bmp");
            Assert.Equal(pixels, File.ReadAllBytes(bitmap));
            JToken raster = JObject.Parse(File.ReadAllText(Path.Combine(dir, "WinMark To SMD", "picture.json")))["LayerList"][0]["Shapes"][0];
            Assert.Equal(Path.GetFullPath(bitmap), (string)raster["Path"]);
        }

        // A bitmap of the first format version, whose corners come without a Z, is read too.
        [Fact]
        public void ABitmapOfTheFirstVersionIsRead()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mkh-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "old.mkh");
            byte[] pixels = { 0x42, 0x4D, 1, 2 };
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(0); w.Write(5); w.Write(1); Props(w);
                w.Write(0); w.Write(1); w.Write(1);
                Text(w, "BitmapEntity");
                w.Write(0); w.Write(1);
                Props(w, "ArrayRows", "1", "ArrayColumns", "1", "Resolution", "100");
                w.Write(pixels.Length); w.Write(pixels); // the image's bytes
                Points(w, 0f, 0f, 1f, 0f, 1f, 1f, 0f, 1f);
            }
            Assert.Null(Warning(() => new ReadMKHFile().ReadDrawing(path)));

            JToken raster = JObject.Parse(File.ReadAllText(Path.Combine(dir, "WinMark To SMD", "old.json")))["LayerList"][0]["Shapes"][0];
            Assert.Equal(pixels, File.ReadAllBytes((string)raster["Path"]));
        }

        // A polyline of a single node (a dot drawn with the polyline tool) is converted with the
        // rest of the drawing.
        [Fact]
        public void APolylineOfOneNodeIsConverted()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mkh-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "dot.mkh");
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(0); w.Write(5); w.Write(1); Props(w);
                w.Write(0); w.Write(1); w.Write(1);
                Text(w, "PolylineEntity");
                w.Write(0); w.Write(1);
                Points(w, 1f, 0.5f);
                Props(w, "ArrayRows", "1", "ArrayColumns", "1");
            }
            Assert.Null(Warning(() => new ReadMKHFile().ReadDrawing(path)));

            JToken polyline = JObject.Parse(File.ReadAllText(Path.Combine(dir, "WinMark To SMD", "dot.json")))["LayerList"][0]["Shapes"][0];
            Assert.Equal(new[] { 1f, -0.5f }, polyline["Vertices"][0].Take(2).Select(v => (float)v));
        }

        // The converter reports a failed read only in its "Warning" box: close it and give its
        // message (Mono's message box keeps the text in msgbox_text). It is closed until the read
        // returns: a close before the box's modal loop runs is lost, and the list of open forms may
        // change while this thread reads it.
        private static string Warning(Action read)
        {
            string message = null;
            bool done = false;
            var watcher = new Thread(() =>
            {
                while (!done)
                {
                    Thread.Sleep(100);
                    try
                    {
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Warning" && f.Visible);
                        if (box == null) continue;
                        message = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        box.Invoke(new MethodInvoker(box.Close));
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true };
            watcher.Start();
            read();
            done = true;
            watcher.Join();
            return message;
        }

        [Fact]
        public void UnsupportedVersionOrTruncatedDrawingGivesTheWarningAndNoJson()
        {
            string old = Drawing("old", 2);
            Assert.EndsWith("(v2) is not supported!", Warning(() => new ReadMKHFile().ReadDrawing(old)));
            Assert.False(Directory.Exists(Path.Combine(Path.GetDirectoryName(old), "WinMark To SMD")));

            string cut = Drawing("cut", 5);
            using (var f = File.OpenWrite(cut)) f.SetLength(60); // inside the first polyline's nodes
            Assert.Equal("File: cut - Unable to read beyond the end of the stream.", Warning(() => new ReadMKHFile().ReadDrawing(cut)));
            Assert.False(Directory.Exists(Path.Combine(Path.GetDirectoryName(cut), "WinMark To SMD")));
        }
    }
}
