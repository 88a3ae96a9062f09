using System;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Xunit;

namespace Tests.Ixtador
{
    public class ManipulatorTests
    {
        private static IxtadorLine Line(float x0, float y0, float x1, float y1)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint.Set(x0, y0);
            line.EndPoint.Set(x1, y1);
            return line;
        }

        [Fact]
        public void LineMovesTurnsAndScalesThroughItsManipulator()
        {
            var line = Line(1, 0, 3, 0);

            line.Move(1, 2);
            Assert.Equal(2, line.StartPoint.X, 4);
            Assert.Equal(2, line.StartPoint.Y, 4);

            line.Rotate((float)(Math.PI / 2), new IxtadorPoint(2, 2));
            Assert.Equal(2, line.EndPoint.X, 4);
            Assert.Equal(4, line.EndPoint.Y, 4);

            line.Scale(2, 3, new IxtadorPoint(2, 2));
            Assert.Equal(2, line.StartPoint.X, 4);
            Assert.Equal(2, line.StartPoint.Y, 4);
            Assert.Equal(8, line.EndPoint.Y, 4);
        }

        [Fact]
        public void CloneComesFromTheFactoryWithTheSameManipulatorAndPoints()
        {
            var line = Line(1, 2, 3, 4);
            var copy = (IxtadorLine)line.Clone();

            Assert.NotSame(line, copy);
            Assert.Same(line.Manipulator, copy.Manipulator);
            copy.Move(10, 0);
            Assert.Equal(1, line.StartPoint.X, 4);
            Assert.Equal(11, copy.StartPoint.X, 4);
        }

        [Fact]
        public void ArcScaledUnevenlyKeepsItsAxesAndChangesItsRatio()
        {
            var arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            arc.MajorLength = 2;
            arc.RatioMinorMajor = 1;

            arc.Scale(3, 1);

            Assert.Equal(6, arc.MajorLength, 3);
            Assert.Equal(1f / 3f, arc.RatioMinorMajor, 3);
            Assert.Equal(0, arc.AxisAngle, 3);
        }

        [Fact]
        public void LineHitTestTakesInnerPointsOfAnAxisLineAndNoPointPastItsEnd()
        {
            Assert.True(Line(0, 0, 4, 0).IsPointOnTheShape(new IxtadorPoint(2, 0)));
            Assert.False(Line(0, 0, 4, 2).IsPointOnTheShape(new IxtadorPoint(8, 4)));
        }

        [Fact]
        public void PointOnAHorizontalOrDescendingDiagonalLineGetsItsFractionOfTheLine()
        {
            Assert.Equal(0.25f, global::Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(new IxtadorPoint(1, 3), new IxtadorPoint(0, 3), new IxtadorPoint(4, 3)), 4);
            Assert.Equal(0.25f, global::Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(1, -1, 0, 0, 4, -4), 4);
        }

        [Theory]
        [InlineData(10, 5, 20, 9)]
        [InlineData(-8, -3, -2, -1)]
        public void GroupBoundaryIsTheSpanOfItsShapes(float x0, float y0, float x1, float y1)
        {
            var group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            group.ShapeList.Add(Line(x0, y1, (x0 + x1) / 2, y0));
            group.ShapeList.Add(Line((x0 + x1) / 2, (y0 + y1) / 2, x1, y1));
            var boundary = new IxtadorRectangle();
            float width = 0, height = 0;

            Assert.True(group.Boundary(boundary));
            Assert.True(group.BoundaryWidth(ref width));
            Assert.True(group.BoundaryHeight(ref height));
            Assert.Equal(new[] { x0, y0, x1, y1 }, new[] { boundary.LowerLeftCorner.X, boundary.LowerLeftCorner.Y, boundary.UpperRightCorner.X, boundary.UpperRightCorner.Y });
            Assert.Equal(x1 - x0, width, 4);
            Assert.Equal(y1 - y0, height, 4);
        }
    }

    public class UndoRedoTests
    {
        private sealed class Button : IUndoRedoButtonWrapper
        {
            public bool Enabled;
            public void EnableButton() { Enabled = true; }
            public void DisableButton() { Enabled = false; }
        }

        /// <summary>Edits the line the way the designer's actions do: token, snapshot, change, command.</summary>
        private static void MoveWithUndo(UndoRedoStack stack, int documentId, IxtadorLine line, float dx)
        {
            ActionToken token = stack.IssueNewToken(documentId, "Move");
            IxtadorShape before = line.Clone();
            line.Move(dx, 0);
            token.AddCommand(new ShapePropertyChangeCmd(documentId, line, before, 0, 0));
            stack.ReturnToken(token);
        }

        private static (UndoRedoStack, int, IxtadorLine) Document()
        {
            var document = new ShapeDocument();
            var layer = new IxtadorLayer();
            document.Layers.Add(layer);
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.EndPoint.Set(1, 0);
            layer.ShapeList.Add(line);
            var stack = new UndoRedoStack();
            return (stack, stack.RegisterTarget(document), line);
        }

        [Fact]
        public void ShapeEditIsUndoneAndRedone()
        {
            var (stack, documentId, line) = Document();
            using (stack)
            {
                MoveWithUndo(stack, documentId, line, 5);

                stack.Undo();
                Assert.Equal(0, line.StartPoint.X, 4);
                Assert.True(stack.CanRedo);

                stack.Redo();
                Assert.Equal(5, line.StartPoint.X, 4);
                Assert.Equal(new[] { "Move" }, stack.UndoHistory);
            }
        }

        [Fact]
        public void NewEditAfterUndoDropsTheRedoHistory()
        {
            var (stack, documentId, line) = Document();
            using (stack)
            {
                MoveWithUndo(stack, documentId, line, 5);
                stack.Undo();
                MoveWithUndo(stack, documentId, line, 2);

                Assert.False(stack.CanRedo);
                stack.UndoMultiple(5);
                Assert.Equal(0, line.StartPoint.X, 4);
            }
        }

        [Fact]
        public void GroupedEditsUndoAsOneStep()
        {
            var (stack, documentId, line) = Document();
            using (stack)
            {
                stack.StartUndoRedoGrouping("Both");
                MoveWithUndo(stack, documentId, line, 5);
                MoveWithUndo(stack, documentId, line, 2);
                stack.StopUndoRedoGrouping();

                Assert.Equal(new[] { "Both" }, stack.UndoHistory);
                stack.Undo();
                Assert.Equal(0, line.StartPoint.X, 4);
            }
        }

        [Fact]
        public void UnbalancedTokensAndGroupingAreRefused()
        {
            var (stack, documentId, line) = Document();
            using (stack)
            {
                MoveWithUndo(stack, documentId, line, 5);
                stack.IssueNewToken(documentId, "Open");

                Assert.Throws<InvalidOperationException>(() => stack.IssueNewToken(documentId, "Second"));
                Assert.Throws<InvalidOperationException>(() => stack.Undo());
                using (var other = new UndoRedoStack())
                {
                    Assert.Throws<InvalidOperationException>(() => other.StopUndoRedoGrouping());
                }
            }
        }

        [Fact]
        public void ManagerEnablesTheButtonsOfTheCurrentStack()
        {
            var (stack, documentId, line) = Document();
            using (stack)
            {
                var manager = new UndoRedoManager();
                int id = manager.RegisterUndoRedoStack(stack);
                var undo = new Button();
                var redo = new Button { Enabled = true };
                manager.RegisterUndoButtons(id, undo);
                manager.RegisterRedoButtons(id, redo);
                MoveWithUndo(stack, documentId, line, 5);
                manager.SetCurrentUndoRedoStack(id);
                Assert.True(undo.Enabled);
                Assert.False(redo.Enabled);

                manager.Undo();
                Assert.False(undo.Enabled);
                Assert.True(redo.Enabled);
                Assert.Equal(0, line.StartPoint.X, 4);
            }
        }
    }
}
