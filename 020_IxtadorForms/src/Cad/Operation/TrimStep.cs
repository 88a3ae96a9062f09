/*
 * Records one trim step as an ordered list of shape additions and deletions and replays it against
 * both a boundary list and the document's layers. Undo walks the entries backward and inverts each
 * one, and Redo walks them forward and reapplies each one. Every entry stores positions rather
 * than searching for shapes, so each call must find the lists exactly as the opposite call left
 * them. Commit hands the recorded entries to the action receiver between issuing and returning an
 * undo token, with all additions sent before any deletion.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// One recorded change: the shape that was added or removed, its layer and position in the
    /// document, and its position in the boundary list.
    /// </summary>
    internal class TrimCommandInfo
    {
        public TrimCommandInfo(IxtadorShape shapeAddedOrDeleted, CompositeIndex shapeCompositeIndex, int shapeIndexInBoundaryList, bool shapeAdded)
        {
            this.ShapeAddedOrDeleted = shapeAddedOrDeleted;
            this.ShapeCompositeIndex = shapeCompositeIndex;
            this.ShapeIndexInBoundaryList = shapeIndexInBoundaryList;
            this.ShapeAdded = shapeAdded;
        }

        public IxtadorShape ShapeAddedOrDeleted { get; set; }

        public CompositeIndex ShapeCompositeIndex { get; set; }

        /// <summary>
        /// A negative value means the shape has no slot in the boundary list, so Undo and Redo then
        /// change only the document layer.
        /// </summary>
        public int ShapeIndexInBoundaryList { get; set; }

        public bool ShapeAdded { get; set; }
    }

    internal class TrimStep
    {
        public TrimStep()
        {
            this.TrimCommandList = new List<TrimCommandInfo>();
        }

        public List<TrimCommandInfo> TrimCommandList { get; set; }

        public void Undo(List<IxtadorShape> boundaryShapes, ShapeDocument document)
        {
            // Backward order matters because each stored index refers to the lists as they were
            // when that entry was recorded, so entry 2 must be inverted before entry 1 to restore
            // each earlier state in turn.
            for (int i = this.TrimCommandList.Count - 1; i >= 0; i--)
            {
                TrimCommandInfo trimCommandInfo = this.TrimCommandList[i];

                if (trimCommandInfo.ShapeIndexInBoundaryList >= 0)
                {
                    if (trimCommandInfo.ShapeAdded)
                    {
                        boundaryShapes.RemoveAt(trimCommandInfo.ShapeIndexInBoundaryList);
                    }
                    else
                    {
                        boundaryShapes.Insert(trimCommandInfo.ShapeIndexInBoundaryList, trimCommandInfo.ShapeAddedOrDeleted);
                    }
                }

                CompositeIndex index = trimCommandInfo.ShapeCompositeIndex;
                if (trimCommandInfo.ShapeAdded)
                {
                    // An added shape is removed by position, not by identity, so the layer must
                    // hold exactly the contents that the later entries left behind.
                    document.Layers[index.LayerIndex].Shapes.RemoveAt(index.ShapeIndex);
                }
                else
                {
                    document.Layers[index.LayerIndex].Shapes.Insert(index.ShapeIndex, trimCommandInfo.ShapeAddedOrDeleted);
                }
            }
        }

        public void Redo(List<IxtadorShape> boundaryShapes, ShapeDocument document)
        {
            // Forward order replays the entries as they were recorded; the add and remove branches
            // are the mirror of Undo.
            for (int i = 0; i < this.TrimCommandList.Count; i++)
            {
                TrimCommandInfo trimCommandInfo = this.TrimCommandList[i];

                if (trimCommandInfo.ShapeIndexInBoundaryList >= 0)
                {
                    if (!trimCommandInfo.ShapeAdded)
                    {
                        boundaryShapes.RemoveAt(trimCommandInfo.ShapeIndexInBoundaryList);
                    }
                    else
                    {
                        boundaryShapes.Insert(trimCommandInfo.ShapeIndexInBoundaryList, trimCommandInfo.ShapeAddedOrDeleted);
                    }
                }

                CompositeIndex index = trimCommandInfo.ShapeCompositeIndex;
                if (!trimCommandInfo.ShapeAdded)
                {
                    document.Layers[index.LayerIndex].Shapes.RemoveAt(index.ShapeIndex);
                }
                else
                {
                    document.Layers[index.LayerIndex].Shapes.Insert(index.ShapeIndex, trimCommandInfo.ShapeAddedOrDeleted);
                }
            }
        }

        public void Commit(IActionReceiver actionReceiver)
        {
            ActionToken actionToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53856));

            // Entries are split by kind, and order is kept within each kind.
            List<IxtadorShape> addedShapes = new List<IxtadorShape>();
            List<IxtadorShape> deletedShape = new List<IxtadorShape>();
            for (int i = 0; i < this.TrimCommandList.Count; i++)
            {
                TrimCommandInfo trimCommandInfo = this.TrimCommandList[i];

                if (!trimCommandInfo.ShapeAdded)
                {
                    deletedShape.Add(trimCommandInfo.ShapeAddedOrDeleted);
                    continue;
                }
                else
                {
                    addedShapes.Add(trimCommandInfo.ShapeAddedOrDeleted);
                }
            }

            if (addedShapes.Count > 0)
            {
                actionReceiver.AddNewShapes(addedShapes);
            }
            if (deletedShape.Count > 0)
            {
                actionReceiver.DeleteShapes(deletedShape);
            }

            // Returning the token closes the undo record opened at the top of Commit around these
            // add and delete calls.
            actionReceiver.UndoRedoStack.ReturnToken(actionToken);
        }
    }
}
