using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Ixtador.Conversion.Files.Writers;
using Ixtador.Conversion.Files.Writers.GCode;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Xunit;

namespace Tests.Conversion
{
    /// <summary>
    /// Job 5 (export): the G-code and SVG writers write shapes the test builds. Reading a file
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
    }
}
