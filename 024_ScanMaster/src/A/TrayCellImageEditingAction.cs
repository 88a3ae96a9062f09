using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Automation.TrayMarking.CellViewer;
using ScanMaster.Service;
using ScanMaster.Service.ControllersAndCommands;

namespace A
{
    /// <summary>
    /// Editing of a scan image (TrayCellImageShape) on the tray cell editor's canvas (TrayCellEditingActionFactory makes it): the image is
    /// moved by dragging it, and each move is handed to its image in the project (ITrayCellEditor.ApplyImageChange) with an
    /// undo step that undoes it there; it has no hotspots.
    /// </summary>
    internal class TrayCellImageEditingAction : ShapeEditingAction
    {
        private ITrayCellEditor host;

        public TrayCellImageEditingAction(ITrayCellEditor host)
        {
            this.host = host;
        }

        public TrayCellImageShape ImageShape { get; set; }

        public override bool OnShape(float x, float y)
        {
            try
            {
                return ImageShape.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <= IActionReceiver.DistanceToReal(IActionReceiver.Environment.SelectionPixelDistance);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, x, y);
                throw;
            }
        }

        public override bool OnHotspots(float x, float y)
        {
            return false;
        }

        public override bool ToggleHotspotsSelections(float x, float y)
        {
            return false;
        }

        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            return false;
        }

        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
        }

        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
        }

        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            DrawMovingShapes(graphics, dx, dy);
        }

        /// <summary>
        /// The image is moved on the canvas and in its image of the project by the same offset; the
        /// undo step asks the cell editor to undo (or redo) that image's edit.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            ImageExtensionParams change = default(ImageExtensionParams);
            try
            {
                ImageShape.Move(dx, dy);
                change = new ImageExtensionParams();
                change.ImageIndex = ImageShape.ImageIndex;
                change.Action = ImageExtensionAction.Move;
                change.XOffset = dx;
                change.YOffset = dy;
                host.ApplyImageChange(change);
                undoCommands.Add(new CellEditorChangedCmd(host.UndoRedoTargetId, ImageShape.ImageIndex));
                host.NotifyCellsChanged();
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, dx, dy, undoCommands, change);
                throw;
            }
        }

        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            IxtadorShape moved = default(IxtadorShape);
            try
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                foreach (IxtadorShape shape in ImageShape.Shapes)
                {
                    moved = shape.Clone();
                    moved.Move(dx, dy);
                    graphics.DrawShapes(moved);
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, graphics, dx, dy, moved);
                throw;
            }
        }
    }
}
