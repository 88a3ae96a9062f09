using System;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.UndoRedo;
using Xunit;

namespace Tests.Ixtador
{
    public class TextManipulatorTests
    {
        private static IxtadorLine Line(float x0, float y0, float x1, float y1)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint.Set(x0, y0);
            line.EndPoint.Set(x1, y1);
            return line;
        }

        private static IxtadorBarcode LinearBarcode()
        {
            var barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
            var settings = (LinearBarcodeSettings)barcode.BarcodeSettings;
            settings.Height = 20;
            settings.LineHeight = 40;
            settings.Width = 2;
            barcode.Location = new IxtadorPoint(10, 5);
            return barcode;
        }

        [Fact]
        public void BarcodeBoundsAndScaleFollowItsStoredSizes()
        {
            var barcode = LinearBarcode();
            var bounds = new IxtadorRectangle();

            Assert.True(barcode.Boundary(bounds));
            Assert.Equal(10, bounds.LowerLeftCorner.X, 3);
            Assert.Equal(50, bounds.UpperRightCorner.X, 3);
            Assert.Equal(25, bounds.UpperRightCorner.Y, 3);

            barcode.Scale(2, 2, new IxtadorPoint());

            var settings = (LinearBarcodeSettings)barcode.BarcodeSettings;
            Assert.Equal(20, barcode.Location.X, 3);
            Assert.Equal(10, barcode.Location.Y, 3);
            Assert.Equal(80, settings.LineHeight, 3);
            Assert.Equal(40, settings.Height, 3);
            Assert.Equal(4, settings.Width, 3);
        }

        [Fact]
        public void BarcodeMirroredOnOneAxisTogglesOnlyThatFlip()
        {
            var barcode = LinearBarcode();

            barcode.Scale(-1, 1, new IxtadorPoint());
            Assert.True(barcode.FlipHorizontally);
            Assert.False(barcode.FlipVertically);

            barcode.Scale(-1, -1, new IxtadorPoint());
            Assert.False(barcode.FlipHorizontally);
            Assert.True(barcode.FlipVertically);
        }

        [Fact]
        public void PathTextMovesAndTurnsItsPath()
        {
            var line = Line(0, 0, 10, 0);
            var pathText = (IxtadorPathText)ShapeFactory.CreateShape(IxtadorShapeType.PathText);
            pathText.Path = line;

            pathText.Move(2, 3);
            pathText.Rotate((float)(Math.PI / 2), new IxtadorPoint(2, 3));

            Assert.Equal(2, line.StartPoint.X, 3);
            Assert.Equal(3, line.StartPoint.Y, 3);
            Assert.Equal(2, line.EndPoint.X, 3);
            Assert.Equal(13, line.EndPoint.Y, 3);
        }

        [Fact]
        public void ScaledPathTextScalesItsGlyphHeightWithItsPath()
        {
            var line = Line(0, 0, 10, 0);
            var pathText = (IxtadorPathText)ShapeFactory.CreateShape(IxtadorShapeType.PathText);
            pathText.Path = line;

            pathText.Scale(2f, 2f);

            Assert.Equal(20, line.EndPoint.X, 3);
            Assert.Equal(2f, pathText.ScaleY, 3);
        }

        [Fact]
        public void TextMovesAndTurnsItsLocationAndAngle()
        {
            var text = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            text.SetLocation(new IxtadorPoint(1, 0));

            text.Move(1, 0);
            text.Rotate((float)(Math.PI / 2), new IxtadorPoint());

            Assert.Equal(0, text.Location.X, 3);
            Assert.Equal(2, text.Location.Y, 3);
            Assert.Equal(Math.PI / 2, text.TextAngle, 3);
        }

        [Fact]
        public void PathTextAssociationRemovalUndoesToTheLiveBoundaryAndRedoesToTheSavedOne()
        {
            var document = new ShapeDocument();
            var before = Line(0, 0, 10, 0);
            var after = Line(0, 0, 0, 10);
            var pathText = (IxtadorPathText)ShapeFactory.CreateShape(IxtadorShapeType.PathText);
            pathText.Path = after;
            document.Layers[0].ShapeList.Add(before);
            document.Layers[0].ShapeList.Add(pathText);
            var command = new PathTextAssociationRemoveCmd(1, document, pathText, before, after);

            command.Undo(null);
            Assert.Same(before, pathText.Path);

            command.Redo(null);
            Assert.NotSame(after, pathText.Path);
            Assert.Equal(10, ((IxtadorLine)pathText.Path).EndPoint.Y, 3);
        }
        [Fact]
        public void PathTextPropertyChangeIsUndoneAndRedoneOnTheDocumentsShape()
        {
            var pathText = (IxtadorPathText)ShapeFactory.CreateShape(IxtadorShapeType.PathText);
            pathText.Path = Line(0, 0, 10, 0);
            var before = (IxtadorPathText)pathText.Clone();
            pathText.StartOffset = 5;
            var command = new PathTextPropertyChangeCmd(1, pathText, before, 0, 0);

            command.Undo(null);
            Assert.Equal(0, pathText.StartOffset, 3);

            command.Redo(null);
            Assert.Equal(5, pathText.StartOffset, 3);
        }

        [Fact]
        public void GeneratedRtfKeepsEveryCharacterAndClosesItsGroups()
        {
            var characters = "AB".Select(c => new CharacterSetting { Character = c }).ToList();
            var generator = new RtfGenerator();

            string rtf = generator.GenerateRtf(characters);

            Assert.EndsWith("AB}}", rtf);
            Assert.Equal(rtf.Count(c => c == '{'), rtf.Count(c => c == '}'));
            Assert.Equal(rtf, generator.GenerateRtf(characters));
        }

        [Fact]
        public void ParsedRtfKeepsAnEmptyLineAndWritesEachBreakOnce()
        {
            var text = new System.Text.StringBuilder();
            var parser = new RtfParser();
            parser.TextAppended += (sender, e) => text.Append(e.Text);

            parser.ParseRtf("{\\rtf1 a\\par\r\n\\par\r\nb\\par\r\nc\\par\r\n}");

            Assert.Equal("a\n\nb\nc", text.ToString());
        }
    }
}
