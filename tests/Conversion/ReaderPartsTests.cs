using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS.Pdf;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts;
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

        [Fact]
        public void ATrueTypeFontFileNameGivesItsFamilyName()
        {
            // The DXF text readers name a font file as a text style does; it is found, as
            // IsFontExist finds it, in the Windows font folder.
            string windir = Environment.GetEnvironmentVariable("WINDIR");
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Fonts"));
            Environment.SetEnvironmentVariable("WINDIR", folder);
            try
            {
                File.Copy("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", folder + @"\Fonts\" + "DEJAVUSANS.TTF");
                Assert.True(FileConversionUtil.IsFontExist("DEJAVUSANS.TTF"));
                Assert.Equal("DejaVu Sans", FileConversionUtil.GetFontFaceNameFromFileName("DEJAVUSANS.TTF"));
            }
            finally
            {
                Directory.Delete(folder, true);
                Environment.SetEnvironmentVariable("WINDIR", windir);
            }
        }

        [Fact]
        public void TtfTableDirectoriesWithTheSameTagAreEqual()
        {
            var first = new TtfTableDirectory(4, 10, 0, 20) { SZTag = "name".ToCharArray() };
            var second = new TtfTableDirectory(4, 10, 0, 20) { SZTag = "name".ToCharArray() };

            Assert.True(first == second);
            Assert.False(first == new TtfTableDirectory(4, 10, 0, 20) { SZTag = "glyf".ToCharArray() });
            Assert.True(default(TtfTableDirectory) == default(TtfTableDirectory));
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

        [Fact]
        public void DxfHatchPolylineEdgeStaysMirroredOnceWhenItsShapesAreReadAgain()
        {
            object boundary = New("Ixtador.Conversion.Files.Readers.Dxf.DxfHatchBoundary");
            Set(boundary, "NoOfEdges", 1);
            Call(boundary, "AllocateEdges");
            Call(boundary, "CreateEdge", 0, 5);
            object edge = Call(boundary, "GetEdge", 0);
            Call(edge, "SetZExtrusion", -1f);
            var vertices = (IList)Get(edge, "Vertices");
            foreach (float x in new[] { 10f, 20f })
            {
                object vertex = New("Ixtador.Conversion.Files.Readers.Dxf.DxfGroupValue");
                ((IxtadorPoint)Get(vertex, "Location")).X = x;
                vertices.Add(vertex);
            }

            var sides = (IxtadorPolyline)((IList<IxtadorShape>)Get(boundary, "ShapeList"))[0];
            Get(boundary, "ShapeList");

            Assert.Equal(new[] { -10f, -20f }, sides.Vertices.Select(p => p.X));
            Assert.Equal(-10f, ((IxtadorPoint)Get(vertices[0], "Location")).X);
        }

        [Theory]
        [InlineData("App.Fonts.InsertShape", "Rotation", "Location", "SetBlockGroup", "SetBlockOrigin", "ApplyTransform")]
        [InlineData("Ixtador.Conversion.Files.Readers.Dxf.DxfInsert", "RotationAngle", "InsertionPoint", "SetInsertingGroup", "SetBlockReferecePoint", "ProcessInsert")]
        public void DxfInsertTurnsItsBlockAboutTheBasePoint(string type, string rotation, string location, string setGroup, string setBase, string apply)
        {
            object insert = New(type);
            var dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
            dot.X = 12f;
            var group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            group.ShapeList.Add(dot);
            Set(insert, rotation, (float)(Math.PI / 2));
            var at = (IxtadorPoint)Get(insert, location);
            at.X = 50f;
            at.Y = 20f;

            Call(insert, setGroup, group);
            Call(insert, setBase, new IxtadorPoint(10f, 0f));
            Call(insert, apply);

            Assert.Equal(50f, dot.X, 3);
            Assert.Equal(22f, dot.Y, 3);
        }

        [Fact]
        public void DxfInsertWithoutARotationLeavesItsBlockUnturned()
        {
            object insert = New("App.Fonts.InsertShape");
            var dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
            dot.X = 1f;
            var group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            group.ShapeList.Add(dot);

            Call(insert, "SetBlockGroup", group);
            Call(insert, "ApplyTransform");

            Assert.Equal(1f, dot.X, 3);
            Assert.Equal(0f, dot.Y, 3);
        }

        [Fact]
        public void Type3GlyphImageFlateDataGoesToTheFlateDecoder()
        {
            byte[] pixels = { 0xF0, 0x0F, 0xAA };
            var packed = new MemoryStream();
            packed.Write(new byte[] { 0x78, 0x9C }, 0, 2);
            using (var deflate = new DeflateStream(packed, CompressionMode.Compress, true))
                deflate.Write(pixels, 0, pixels.Length);
            MethodInfo filter = typeof(PdfTypeThreeFonts).GetMethod("FilterMethod", BindingFlags.NonPublic | BindingFlags.Static);

            var decoded = (MemoryStream)filter.Invoke(null, new object[] { packed.ToArray(), "/FlateDecode" });

            Assert.Equal(pixels, decoded.ToArray());
        }

        [Fact]
        public void PdfTokensCarriedPastBTReachTheNextLineOnce()
        {
            Type type = Conversion.GetType("Ixtador.Conversion.Files.Readers.PS.Pdf.GraphicsRenderer", true);
            // Its constructor loads the native font engine; the line reader needs only the two fields.
            object renderer = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            FieldInfo operators = type.GetField("operatorStack", flags);
            operators.SetValue(renderer, Activator.CreateInstance(operators.FieldType));
            byte[] content = System.Text.Encoding.ASCII.GetBytes("BT [(Hel) 10\n(lo)] TJ\n");
            type.GetField("contentStream", flags).SetValue(renderer, new StreamReader(new MemoryStream(content)));
            MethodInfo convert = type.GetMethod("ConvertLineToOperatorList", flags);
            var residual = new Stack<string>();

            convert.Invoke(renderer, new object[] { residual });
            convert.Invoke(renderer, new object[] { residual });

            object tj = ((IEnumerable)operators.GetValue(renderer)).Cast<object>().Single(o => Get(o, "TypeOfOperator").ToString() == "TJ");
            Assert.Equal("[(Hel) 10 (lo)]", ((IList<string>)Get(tj, "OperandsList"))[0]);
        }
    }
}
