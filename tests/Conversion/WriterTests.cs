using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Ixtador.Conversion.Files.Writers;
using Ixtador.Conversion.Files.Writers.GCode;
using Ixtador.Conversion.Files.Writers.Logo;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Xunit;

namespace Tests.Conversion
{
    /// <summary>
    /// Export: the G-code and SVG writers write shapes the test builds. Reading a file
    /// back goes through FileReader.ReadDocument, which reads a hidden string, so no test reads.
    /// </summary>
    public class WriterTests
    {
        private static IxtadorLine Line(float x1, float y1, float x2, float y2)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = new IxtadorPoint(x1, y1);
            line.EndPoint = new IxtadorPoint(x2, y2);
            return line;
        }

        private static IxtadorEllipticalArc Circle(float x, float y, float radius)
        {
            var circle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            circle.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
            circle.CenterPoint = new IxtadorPoint(x, y);
            circle.MajorLength = radius;
            circle.RatioMinorMajor = 1f;
            circle.StartAngle = 0f;
            circle.SweepAngle = (float)(2 * System.Math.PI);
            return circle;
        }

        private static string Write(FileWriter writer, IEnumerable<IxtadorShape> shapes)
        {
            using (var stream = new MemoryStream())
            {
                Assert.True(writer.Write(shapes, stream, Unit.Millimeters, 1f));
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        [Fact]
        public void GCodeWriterWritesMovesLinesAndArcs()
        {
            string program = Write(new GCodeWriter(), new IxtadorShape[] { Line(0, 0, 10, 0), Circle(5, 5, 5) });
            string[] lines = program.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

            Assert.Contains("G21", lines);
            Assert.Contains("G90", lines);
            Assert.Contains("G00 X0 Y0", lines);
            Assert.Contains("G01 X10 Y0", lines);
            // The full circle starts at angle 0, (10, 5), and ends there; I and J lead to the centre.
            Assert.Contains("G00 X10 Y5", lines);
            Assert.Contains("G03 X10 Y5 I-5 J0", lines);
        }

        private sealed class FailingStream : MemoryStream
        {
            public override void Write(byte[] buffer, int offset, int count) { throw new IOException("disk full"); }
        }

        // A write that fails hands the caller's thread back with its own culture.
        [Fact]
        public void FailedWriteKeepsTheCallersCulture()
        {
            System.Globalization.CultureInfo before = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                Assert.Throws<IOException>(() => new GCodeWriter().Write(new IxtadorShape[] { Line(0, 0, 10, 0) }, new FailingStream(), Unit.Millimeters, 1f));
                Assert.Equal("de-DE", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = before;
            }
        }

        // A file that cannot be opened ends the asynchronous write at once with the error.
        [Fact]
        public void AsyncWriteToAMissingFolderCompletesWithTheError()
        {
            string path = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"), "out.nc");
            FileWriterAsyncContext context = new GCodeWriter().WriteAsync(new IxtadorShape[] { Line(0, 0, 10, 0) }, path, Unit.Millimeters, 1f);

            Assert.False(context.IsBusy);
            Assert.IsAssignableFrom<IOException>(context.Error);
            Assert.False(context.FileWritingSuccess);
        }

        // With a writing limit, every written step stays within both axis limits.
        [Fact]
        public void LogoWriterCutsASteepStepWithinBothLimits()
        {
            var writer = new LogoCbnWriter();
            writer.WriterSettingRequesting += (sender, e) =>
            {
                var setting = (LogoWriterSetting)e.WriterSettingInstance;
                setting.EnableWritingLimit = true;
                setting.LargestWritingStepXDirection = 10;
                setting.LargestWritingStepYDirection = 10;
            };
            float[] cbn = writer.WriteFloatArray(new IxtadorShape[] { Line(0, 0, 11, 100) }, Unit.Millimeters, 1f);

            var draws = new List<float[]>();
            for (int i = 0; i < cbn.Length; i += cbn[i] == 42 ? 5 : 3)
                if (cbn[i] == 41)
                    draws.Add(new[] { cbn[i + 1], cbn[i + 2] });
            Assert.NotEmpty(draws);
            Assert.All(draws, step => Assert.True(System.Math.Abs(step[0]) <= 10.001f && System.Math.Abs(step[1]) <= 10.001f, step[0] + "," + step[1]));
            Assert.Equal(100f, draws.Sum(step => step[1]), 2);
        }

        private sealed class CommandlessSviWriter : SviWriter
        {
            protected override void WriteDotCommand(IxtadorDot dot) { }
            protected override void WriteLineCommand(IxtadorLine line) { }
            protected override void WritePolylineCommand(IxtadorPolyline polyline) { }
            protected override void WriteArcCommand(IxtadorEllipticalArc arc) { }
            protected override void WriteEllipticalArcCommand(IxtadorEllipticalArc ellipticalArc) { }
            protected override void WriteBezierCurveCommand(IxtadorBezierPath bezierCurve) { }
        }

        // An empty drawing has no bounding box; its header is still written.
        [Fact]
        public void SviWriterWritesTheHeaderOfAnEmptyDrawing()
        {
            Assert.NotEmpty(Write(new CommandlessSviWriter(), new IxtadorShape[0]));
        }

        [Fact]
        public void SvgWriterWritesALineElement()
        {
            string svg = Write(new SvgWriter(), new IxtadorShape[] { Line(0, 0, 10, 5) });
            XDocument document = XDocument.Parse(svg.TrimStart('\uFEFF'));

            Assert.Equal("svg", document.Root.Name.LocalName);
            XElement line = document.Descendants().Single(e => e.Name.LocalName == "line");
            Assert.Equal("0", (string)line.Attribute("x1"));
            Assert.Equal("10", (string)line.Attribute("x2"));
            Assert.NotNull(line.Attribute("style"));
        }

        // The viewBox starts at the drawing's left edge and the flip puts its top edge at y 0; the
        // style holds its declarations one after the other.
        [Theory]
        [InlineData(5, 3, 15, 8, "5, 0, 10, 5")]
        [InlineData(-6, -4, -2, 0, "-6, 0, 4, 4")]
        public void SvgWriterPlacesTheDrawingInItsViewBoxWithItsStyle(float x0, float y0, float x1, float y1, string viewBox)
        {
            IxtadorLine drawn = Line(x0, y0, x1, y1);
            drawn.Color = System.Drawing.Color.Red.ToArgb();
            string svg = Write(new SvgWriter(), new IxtadorShape[] { drawn, Circle(x0 + 1, y0 + 1, 1) });
            XDocument document = XDocument.Parse(svg.TrimStart('\uFEFF'));

            Assert.Equal(viewBox, (string)document.Root.Attribute("viewBox"));
            XElement line = document.Descendants().Single(e => e.Name.LocalName == "line");
            Assert.Equal(new[] { x0, y1 - y0, x1, 0 }, new[] { "x1", "y1", "x2", "y2" }.Select(name => (float)line.Attribute(name)));
            Assert.Matches("^stroke:#FF0000;stroke-width:[0-9.]+$", (string)line.Attribute("style"));
            XElement circle = document.Descendants().Single(e => e.Name.LocalName == "circle");
            Assert.Equal(y1 - y0 - 1, (float)circle.Attribute("cy"));
            Assert.Matches("^fill:none;stroke:#[0-9A-F]{6};stroke-width:[0-9.]+$", (string)circle.Attribute("style"));
        }
    }
}
