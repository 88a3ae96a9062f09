using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS.Pdf;
using Ixtador.Conversion.Files.Readers.Svg;
using Ixtador.Conversion.Files.Writers.Svg;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Xunit;

namespace Tests.Conversion
{
    /// <summary>
    /// Import: parts the DXF, PDF, SVG and text readers hand their data to. The readers
    /// themselves start in FileReader.ReadDocument, which reads a hidden string, so the parts are
    /// driven the way their readers drive them; most are internal and are reached by reflection.
    /// </summary>
    public class ReaderPartsTests
    {
        private static readonly Assembly Conversion = typeof(PdfObject).Assembly;

        private static object New(string typeName, params object[] args)
        {
            return Activator.CreateInstance(Conversion.GetType(typeName, true), args);
        }

        private static object Get(object target, string property)
        {
            return target.GetType().GetProperty(property).GetValue(target);
        }

        private static void Set(object target, string property, object value)
        {
            target.GetType().GetProperty(property).SetValue(target, value);
        }

        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method).Invoke(target, args);
        }

        [Theory]
        [InlineData("(a\\)b)", "a)b")]
        [InlineData("(a(b)c)", "a(b)c")]
        public void PdfLiteralStringKeepsEscapedAndNestedParentheses(string source, string text)
        {
            PdfObject value = PdfObject.CreateObject(source.ToCharArray(), 0, out int length);

            Assert.Equal(text, value.ToString());
            Assert.Equal(source.Length - 1, length);
        }

        [Fact]
        public void PdfTextArrayWithLiteralStringsGivesTheirCharactersAndOffsets()
        {
            object reader = New("App.Fonts.EncodingDifferencesReader", null, 1, false, false);

            Call(reader, "ParseDifferences", "[(Hi) 120 (A)]");

            Assert.Equal(new[] { "H", "i", "A" }, (List<string>)Get(reader, "StringArray"));
            Assert.Equal(new[] { 0.0, 120.0, 0.0 }, (List<double>)Get(reader, "OffsetList"));

            // Balanced inner parentheses stay in their string.
            reader = New("App.Fonts.EncodingDifferencesReader", null, 1, false, false);
            Call(reader, "ParseDifferences", "[(a(b)c(d))]");
            Assert.Equal("a(b)c(d)", string.Concat((List<string>)Get(reader, "StringArray")));
        }

        [Fact]
        public void ClosedDxfLwPolylineGivesItsSidesAndTheClosingSide()
        {
            object polyline = New("App.Fonts.DxfPolylineShape");
            // As DxfReader: group 90 (vertex count), then group 70 (closed bit).
            Set(polyline, "ClosureFlag", 3);
            Set(polyline, "ClosureFlag", 1);
            var vertices = (IList)Get(polyline, "Vertices");
            foreach (var xy in new[] { new[] { 0f, 0f }, new[] { 10f, 0f }, new[] { 10f, 10f } })
            {
                object vertex = New("Ixtador.Conversion.Files.Readers.Dxf.DxfGroupValue");
                var location = (IxtadorPoint)Get(vertex, "Location");
                location.X = xy[0];
                location.Y = xy[1];
                vertices.Add(vertex);
            }

            Call(polyline, "BuildShapes");

            var shapes = ((IEnumerable<IxtadorShape>)Get(polyline, "Shapes")).ToList();
            IxtadorPolyline sides = Assert.IsAssignableFrom<IxtadorPolyline>(Assert.Single(shapes));
            Assert.Equal(new[] { 0f, 10f, 10f, 0f }, sides.Vertices.Select(p => p.X));
            Assert.Equal(new[] { 0f, 0f, 10f, 0f }, sides.Vertices.Select(p => p.Y));
        }

        [Fact]
        public void SlantingTextShapesMovesDotsAndLeavesCirclesAloneAtZeroAngle()
        {
            MethodInfo skew = Conversion.GetType("App.Fonts.ShapeSkew", true).GetMethod("SkewShapes");
            var dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
            dot.X = 2f;
            dot.Y = 3f;
            var circle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            circle.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
            circle.CenterPoint = new IxtadorPoint(1f, 1f);
            circle.MajorLength = 2f;
            circle.RatioMinorMajor = 1f;
            circle.SweepAngle = (float)(2 * Math.PI);

            skew.Invoke(null, new object[] { new List<IxtadorShape> { dot }, 45f });
            skew.Invoke(null, new object[] { new List<IxtadorShape> { circle }, 0f });

            Assert.Equal(5f, dot.X, 3);
            Assert.Equal(3f, dot.Y, 3);
            Assert.Equal(2f, circle.MajorLength, 3);
            Assert.Equal(1f, circle.CenterPoint.X, 3);
        }

        [Fact]
        public void SvgStyleRuleKeepsItsLastDeclarationWithoutSemicolon()
        {
            object sheet = New("App.Fonts.CssStyleSheet");

            Call(sheet, "ParseRules", ".a{fill:red;stroke:blue}");

            var classes = (IList<CssClass>)Get(sheet, "CssClasses");
            CssClass rule = Assert.Single(classes);
            Assert.Equal(new[] { "fill", "stroke" }, rule.Properties.Select(p => p.Name));
        }

        // A number in exponent form keeps its exponent, and its unit.
        [Fact]
        public void SvgAttributeNumberInExponentFormKeepsItsValue()
        {
            var attribute = new SvgAttribute("width");
            typeof(SvgReader).GetMethod("ParseAttributeValues", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { attribute, "1e2px 2.5E-1" });

            Assert.Equal(new[] { 100f, 0.25f }, attribute.Values.Select(v => float.Parse(v.AttributeValue, System.Globalization.CultureInfo.InvariantCulture)));
            Assert.Equal("px", attribute.Values[0].Unit);
        }

        // The dictionaries and numbers of a PDF as PdfReader parses them.
        private static string[] Keys(string dictionaryBody)
        {
            int length;
            PdfDictionary dictionary = PdfDictionary.CreateDirectory(dictionaryBody.ToCharArray(), 0, out length);
            return dictionary.ObjectList.Keys.Cast<string>().OrderBy(k => k, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void APdfNameValueStaysTheValueOfItsKey()
        {
            Assert.Equal(new[] { "BaseFont", "Subtype", "Type" }, Keys("/Type /Font /Subtype /Type1 /BaseFont /Helvetica>>"));
            Assert.Equal(new[] { "CS", "ColorSpace" }, Keys("/CS /DeviceRGB /ColorSpace /DeviceRGB>>"));
        }

        [Fact]
        public void APdfTrueValueKeepsTheNextKey()
        {
            Assert.Equal(new[] { "ImageMask", "Type", "Width" }, Keys("/ImageMask true /Width 10 /Type /XObject>>"));
        }

        [Fact]
        public void APdfNumberBeforeABracketEndsTheArray()
        {
            Assert.Equal(new[] { "Ascent", "FontBBox" }, Keys("/FontBBox [-5 0 10 20] /Ascent 700>>"));
        }

        [Fact]
        public void APdfNegativeNumberKeepsItsSign()
        {
            int length;
            PdfObject number = PdfObject.CreateObject("-200 /Ascent".ToCharArray(), 0, out length);
            Assert.NotNull(number);
            Assert.Equal("-200", number.ToString());
        }
    }
}
