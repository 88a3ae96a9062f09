using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Automation.Tiling;
using ScanMaster.Data.Util;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Undo and redo: a shape drawn into a tiling cell's document is recorded on 021's undo
    // stack as the cell's before and after states; undo takes the cell back, redo brings the shape
    // again.
    public class TilingCellUndoTests
    {
        [Fact]
        public void AShapeDrawnInACellIsUndoneAndRedone()
        {
            var cell = new ShapeDocument();
            cell.Layers.Add(new IxtadorLayer());
            using (var stack = new UndoRedoStack())
            {
                int cellId = stack.RegisterTarget(cell);
                ShapeDocument before = TilingSupportiveFunctions.CloneShapeDocument(cell);
                ActionToken token = stack.IssueNewToken(cellId, "Draw");
                cell.LayerList[0].ShapeList.Add(ShapeFactory.CreateShape(IxtadorShapeType.Line));
                token.AddCommand(new TilingCellShapeDocumentPropertyChangedCommand(cellId, cell, before));
                stack.ReturnToken(token);

                stack.Undo();
                Assert.Empty(cell.LayerList[0].ShapeList);

                stack.Redo();
                Assert.Equal(IxtadorShapeType.Line, Assert.Single(cell.LayerList[0].ShapeList).ShapeType);
            }
        }
    }
}
