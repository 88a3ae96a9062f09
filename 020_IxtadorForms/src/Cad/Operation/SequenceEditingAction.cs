/*
 * Lets the user reorder layers, reorder shapes within and between layers, and reverse shapes on
 * the canvas, with a SequenceEditorDialog and a SequenceManager doing the editing while this class
 * draws and commits. Initialize copies the document's layers into the manager, binds the manager
 * to the dialog and subscribes to the manager's events. Those events update the cached editor
 * layers and the selected shape and ask the receiver to redraw the action layers. Draw numbers
 * every shape in editor order and highlights the selected one with an arrow at its start. When the
 * manager accepts the change, its detail list is applied to the document in order and recorded as
 * one undo token; accepting, backtracking and Terminate close the dialog and mark the action
 * inactive, while Escape only raises ActionCompleted and redraws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Initialize must run before any other member, because receiver, sequenceManager and dialog
    /// are only set there.
    /// </summary>
    public class SequenceEditingAction: IAction
    {
        /// <summary>
        /// Public identifier for this action, made by casting a fixed integer to CanvasOperation.
        /// </summary>
        public const CanvasOperation OperationId = (CanvasOperation)1001;

        /// <summary>
        /// Font name passed with every sequence label drawn in Draw.
        /// </summary>
        private const string LabelFontName = "";
        /// <summary>
        /// Message and parameter name of the ArgumentException thrown by CreateReverseCommand when
        /// the reversed shape has no index in the document.
        /// </summary>
        private const string ShapeIndexNotFoundMessage = "";
        private const string ShapeIndexNotFoundDetail = "";

        /// <summary>
        /// Both events are raised once per applied move in ApplyChangeDetails, after the document
        /// has changed and before the undo token is returned.
        /// </summary>
        public event EventHandler<LayerIndexChangedEventArgs> LayerIndexChanged;
        public event EventHandler<ShapeIndexChangedEventArgs> ShapeIndexChanged;

        /// <summary>
        /// Canvas host set in Initialize; it supplies the document, zoom, colours, undo stack and
        /// redraw requests.
        /// </summary>
        private IActionReceiver receiver;
        /// <summary>
        /// Shape highlighted by Draw, matched by reference against the shapes in editorLayers; null
        /// when the selection maps to no shape.
        /// </summary>
        private IxtadorShape selectedShape;
        /// <summary>
        /// Editor's view of layers and shapes, taken from SelectedShapeChanged; null until that
        /// event first fires, so Draw and OnSelectionChanged check it before use.
        /// </summary>
        private IList<SequenceEditorLayer> editorLayers;

        private SequenceManager sequenceManager;
        private SequenceEditorDialog dialog;

        /// <summary>
        /// Active from Initialize until commit, backtrack or Terminate; OnActionDialog shows or
        /// hides the dialog only while Active.
        /// </summary>
        private ActionState state;

        /// <summary>
        /// Draws a direction arrow at the start of selectedShape, choosing the point and heading by
        /// shape type; types with no case, or too few points, draw nothing.
        /// </summary>
        private void DrawStartArrow(IShapeDraw graphics)
        {
            float angle = 0f;
            float x = 0f;
            float y = 0f;
            bool hasArrow = false;
            // Hotspot size is given in pixels and converted to drawing units, so the arrow keeps
            // its screen size at any zoom.
            float arrowSize = this.receiver.DistanceToReal(this.receiver.Environment.HotspotPixelSize);
            // Lines and polylines move the arrow this far along their first segment, so it sits
            // inside the segment rather than on its first point.
            float offset = 2f * arrowSize;
            switch (this.selectedShape.Type)
            {
                // Arrow sits on the first control point and points toward the second; fewer than
                // two points gives no arrow.
                case IxtadorShapeType.BezierPath:
                    Ixtador.Framework.Shapes.IxtadorBezierPath bezierPath = (Ixtador.Framework.Shapes.IxtadorBezierPath)this.selectedShape;
                    if (bezierPath.Points.Count > 1)
                    {
                        hasArrow = true;
                        x = bezierPath.Points[0].X;
                        y = bezierPath.Points[0].Y;
                        angle = bezierPath.Points[0].AngleTo(bezierPath.Points[1]);
                    }
                    break;
                case IxtadorShapeType.EllipticalArc:
                    {
                        Ixtador.Framework.Shapes.IxtadorEllipticalArc ellipticalArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)this.selectedShape;
                        hasArrow = true;
                        // angleOffset is zero, so both branches give StartAngle plus
                        // RotationAngle.
                        float angleOffset = 0f;
                        angle = ellipticalArc.SweepAngle < 0f ? ellipticalArc.StartAngle + ellipticalArc.RotationAngle + angleOffset : ellipticalArc.StartAngle + ellipticalArc.RotationAngle - angleOffset;
                        float minorRadius = ellipticalArc.Radius * ellipticalArc.AxisRatio;
                        // Point on the rotated ellipse at parameter StartAngle: with centre (0,0),
                        // Radius 10, AxisRatio 0.5 and both angles 0, this gives (10,0).
                        x = (float)(ellipticalArc.Center.X + ellipticalArc.Radius * Math.Cos(ellipticalArc.StartAngle) * Math.Cos(ellipticalArc.RotationAngle) - minorRadius * Math.Sin(ellipticalArc.StartAngle) * Math.Sin(ellipticalArc.RotationAngle));
                        y = (float)(ellipticalArc.Center.Y + ellipticalArc.Radius * Math.Cos(ellipticalArc.StartAngle) * Math.Sin(ellipticalArc.RotationAngle) + minorRadius * Math.Sin(ellipticalArc.StartAngle) * Math.Cos(ellipticalArc.RotationAngle));
                        // A quarter turn from the radial angle gives the tangent, its sign set by
                        // sweep direction; in the example above a positive sweep yields π/2,
                        // pointing along +Y.
                        angle = ellipticalArc.SweepAngle < 0f ? angle - 1.5707964f : angle + 1.5707964f;
                        break;
                    }
                case IxtadorShapeType.Line:
                    Ixtador.Framework.Shapes.IxtadorLine line = (Ixtador.Framework.Shapes.IxtadorLine)this.selectedShape;
                    hasArrow = true;
                    angle = line.P1.AngleTo(line.P2);
                    // Example: a line from (0,0) to (10,0) with arrowSize 1 gives offset 2, angle
                    // 0 and the arrow at (2,0).
                    x = line.P1.X + (float)(offset * Math.Cos(angle));
                    y = line.P1.Y + (float)(offset * Math.Sin(angle));
                    break;
                case IxtadorShapeType.Path:
                    Ixtador.Framework.Shapes.IxtadorPath path = (Ixtador.Framework.Shapes.IxtadorPath)this.selectedShape;
                    if (path.StartPoint != null)
                    {
                        if (path.Subpaths.Count > 0)
                        {
                            x = path.StartPoint.X;
                            y = path.StartPoint.Y;
                            // The start point assigned just above is replaced by TryGetPathStart's
                            // outputs, which are zero when it returns false; hasArrow then stays
                            // false and nothing is drawn.
                            hasArrow = SequenceEditingAction.TryGetPathStart(path, out angle, out x, out y);
                        }
                    }
                    break;
                case IxtadorShapeType.Polyline:
                    Ixtador.Framework.Shapes.IxtadorPolyline polyline = (Ixtador.Framework.Shapes.IxtadorPolyline)this.selectedShape;
                    if (polyline.Points.Count > 1)
                    {
                        hasArrow = true;
                        angle = polyline.Points[0].AngleTo(polyline.Points[1]);
                        x = polyline.Points[0].X + (float)(offset * Math.Cos(angle));
                        y = polyline.Points[0].Y + (float)(offset * Math.Sin(angle));
                    }
                    break;
            }
            if (hasArrow)
            {
                int arrowColor = this.receiver.Environment.ActionGuidesAndTextColor;
                graphics.DrawHotspotArrow(x, y, angle, arrowSize, arrowColor);
            }
        }

        /// <summary>
        /// Finds the start point and heading of a path's first subpath shape; returns false, with
        /// all outputs zero, when the path has no start point or subpath, the shape lookup is null,
        /// or the type has no case.
        /// </summary>
        private static bool TryGetPathStart(Ixtador.Framework.Shapes.IxtadorPath path, out float angle, out float x, out float y)
        {
            bool result = false;
            angle = 0f;
            x = 0f;
            y = 0f;
            if (path.StartPoint != null)
            {
                if (path.Subpaths.Count > 0)
                {
                    IxtadorPoint startPoint = path.StartPoint;
                    // Only the first subpath is examined, looking up its shape at the path's start
                    // point.
                    Ixtador.Framework.Shapes.IxtadorShape firstShape = path.Subpaths[0].GetShape(startPoint);
                    if (firstShape != null)
                    {
                        // Dispatch is on the subpath's type, and the returned shape is cast to the
                        // matching class.
                        switch (path.Subpaths[0].SubpathType)
                        {
                            case SubpathType.BezierPath:
                                Ixtador.Framework.Shapes.IxtadorBezierPath bezierPath = (Ixtador.Framework.Shapes.IxtadorBezierPath)firstShape;
                                if (bezierPath.Points.Count > 1)
                                {
                                    result = true;
                                    x = bezierPath.Points[0].X;
                                    y = bezierPath.Points[0].Y;
                                    angle = bezierPath.Points[0].AngleTo(bezierPath.Points[1]);
                                }
                                break;

                            case SubpathType.EllipticalArc:
                                Ixtador.Framework.Shapes.IxtadorEllipticalArc ellipticalArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)firstShape;
                                result = true;
                                float angleOffset = 0f;
                                angle = ellipticalArc.SweepAngle < 0f ? ellipticalArc.StartAngle + ellipticalArc.RotationAngle + angleOffset : ellipticalArc.StartAngle + ellipticalArc.RotationAngle - angleOffset;
                                // Point lies on a circle of Radius around Center at the combined
                                // start and rotation angle.
                                x = (float)(ellipticalArc.Center.X + ellipticalArc.Radius * Math.Cos(angle));
                                y = (float)(ellipticalArc.Center.Y + ellipticalArc.Radius * Math.Sin(angle));
                                angle = ellipticalArc.SweepAngle < 0f ? angle - 1.5707964f : angle + 1.5707964f;
                                break;

                            case SubpathType.Polyline:
                                Ixtador.Framework.Shapes.IxtadorPolyline polyline = (Ixtador.Framework.Shapes.IxtadorPolyline)firstShape;
                                if (polyline.Points.Count > 1)
                                {
                                    result = true;
                                    // Polyline start here is the first point itself, with no
                                    // inward offset.
                                    x = polyline.Points[0].X;
                                    y = polyline.Points[0].Y;
                                    angle = polyline.Points[0].AngleTo(polyline.Points[1]);
                                }
                                break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Follows the receiver's request to show or hide all action dialogs, doing nothing once
        /// the action is inactive or before a dialog exists.
        /// </summary>
        private void OnActionDialog(object sender, ActionDialogEventArgs e)
        {
            if (this.dialog != null)
            {
                if (this.state == ActionState.Active)
                {
                    if (e.ShowDialog)
                    {
                        this.dialog.Show();
                        return;
                    }
                    this.dialog.Hide();
                }
            }
        }

        #region ==========   IAction 接口实现   ==========

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Adds no context menu entries.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Labels every shape in editorLayers with its position in the sequence and draws the
        /// selected shape highlighted with its start arrow.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            // Counter runs across all layers, so labels form one global sequence: two layers with
            // 3 and 2 shapes are labelled 1 to 5.
            int number = 0;
            // Dividing by zoom keeps labels the same screen size; a zoom of 2 gives a height of
            // 0.15.
            float textHeight = (float)(0.3 / this.receiver.ZoomFactor);
            if (this.editorLayers != null)
            {
                graphics.SetDrawingColor(6591981);
                foreach (SequenceEditorLayer layer in this.editorLayers)
                {
                    for (int i = 0; i < layer.ShapeList.Count; i++)
                    {
                        Ixtador.Framework.Shapes.IxtadorShape shape = layer.ShapeList[i].Shape;
                        IxtadorRectangle boundingBox = new IxtadorRectangle();
                        shape.Boundary(boundingBox);
                        // Label sits a quarter of the box's width left of and a quarter of its
                        // height below its min corner: min (10,20), width 8, height 4 gives
                        // (8,19).
                        double x = boundingBox.MinPoint.X - boundingBox.Width / 4.0;
                        double y = boundingBox.MinPoint.Y - boundingBox.Height / 4.0;
                        if (this.selectedShape == shape)
                        {
                            // The selected shape's label gets its own colour, then the shape is
                            // drawn in the highlight colour.
                            graphics.SetDrawingColor(13047173);
                            number++;
                            graphics.DrawText(LabelFontName, FontStyle.Regular, (float)x, (float)y, textHeight, 0f, number.ToString(CultureInfo.CurrentCulture));

                            int selectedColor = this.receiver.Environment.ShapeHighlightingColor;
                            graphics.SetDrawingColor(selectedColor);
                            graphics.DrawShape(this.selectedShape);
                            this.DrawStartArrow(graphics);
                            // Restores the label colour for the shapes that follow.
                            graphics.SetDrawingColor(6591981);
                        }
                        else
                        {
                            number++;
                            graphics.DrawText(LabelFontName, FontStyle.Regular, (float)x, (float)y, textHeight, 0f, number.ToString(CultureInfo.CurrentCulture));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the action: hooks receiver and manager events, feeds the document's layers to the
        /// manager and shows the dialog.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            this.receiver = actReceiver;
            this.receiver.ShowAllActionDialogs += this.OnActionDialog;
            actReceiver.ClearSelectedShapes();
            this.sequenceManager = new SequenceManager();
            this.sequenceManager.SelectedShapeChanged += this.OnSelectedShapeChanged;
            // SequenceChanged only moves the selection; SequenceChangeAccepted commits; Terminated
            // ends without committing.
            this.sequenceManager.SequenceChanged += this.OnRegionSplitted;
            this.sequenceManager.SelectedLayerChanged += this.OnSelectionChanged;
            this.sequenceManager.SequenceChangeAccepted += this.OnSequenceChanged;
            this.sequenceManager.Terminated += this.OnBacktrackExecuted;
            // Manager receives its own list of the same layer objects, so the document's layer
            // collection itself stays untouched until commit.
            List<Ixtador.Framework.Shapes.IxtadorLayer> list = new List<Ixtador.Framework.Shapes.IxtadorLayer>();
            this.selectedShape = null;
            foreach (var item in this.receiver.Document.Layers)
            {
                list.Add(item);
            }

            this.state = ActionState.Active;
            this.dialog = (SequenceEditorDialog)this.receiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.SequenceEdit);
            // SetUI runs before Initialize(list), so the manager already has its dialog when it
            // receives the layers.
            this.sequenceManager.SetUI(this.dialog);
            this.sequenceManager.Initialize(list);
            this.dialog.ActionReceiver = this.receiver;
            this.dialog.Show();
        }

        /// <summary>
        /// Ends the session without changing the document or the undo stack, then redraws the shape
        /// layers.
        /// </summary>
        private void OnBacktrackExecuted(object sender, EventArgs e)
        {
            if (this.ActionCompleted != null)
            {
                this.ActionCompleted(this, new ActionResultEventArgs(true, false));
            }
            this.dialog.Close();
            this.state = ActionState.Inactive;
            this.receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }
        /// <summary>
        /// Commits the accepted edits: applies every detail to the document, records them for undo,
        /// clears the selection and ends the action.
        /// </summary>
        private void OnSequenceChanged(object sender, EventArgs e)
        {
            List<Ixtador.Framework.UndoRedo.ICommand> list = new List<Ixtador.Framework.UndoRedo.ICommand>();
            IList<SequenceChangeDetail> details = this.sequenceManager.GetSequenceChangedDetailList();
            this.ApplyChangeDetails(details, list);
            // An accepted session with no details leaves no empty entry on the undo stack.
            if (list.Count > 0)
            {
                // All commands go into one token, so the whole session forms a single entry on the
                // undo stack.
                ActionToken token = this.receiver.UndoRedoStack.IssueNewToken(this.receiver.CanvasId, "Sequence Change");
                token.AddCommand(list);
                this.receiver.UndoRedoStack.ReturnToken(token);
            }
            this.receiver.ClearSelectedShapes();
            if (this.ActionCompleted != null)
            {
                this.ActionCompleted(this, new ActionResultEventArgs(true, false));
            }
            this.dialog.Close();
            this.state = ActionState.Inactive;
            this.receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }
        /// <summary>
        /// Applies details in list order, each against the document as left by the earlier ones, so
        /// later indices refer to that updated order; unknown change types are skipped.
        /// </summary>
        private void ApplyChangeDetails(IList<SequenceChangeDetail> details, List<Ixtador.Framework.UndoRedo.ICommand> commands)
        {
            ShapeDocument shapeDocument = this.receiver.Document;
            for (int i = 0; i < details.Count; i++)
            {
                SequenceChangeDetail sequenceChangeDetail = details[i];
                switch (sequenceChangeDetail.ChangeType)
                {
                    case SequenceChangeType.LayerIndex:
                        this.ApplyLayerIndexChange((LayerIndexChangeDetail)sequenceChangeDetail, shapeDocument, commands);
                        break;
                    case SequenceChangeType.ShapeIndex:
                        this.ApplyShapeIndexChange((ShapeIndexChangeDetail)sequenceChangeDetail, shapeDocument, commands);
                        break;
                    case SequenceChangeType.ReverseShape:
                        this.ApplyShapeReverseChange((ShapeReverseChangeDetail)sequenceChangeDetail, shapeDocument, commands);
                        break;
                }
            }
        }
        /// <summary>
        /// Moves a layer by removing and then inserting, so newIndex counts after removal: layers
        /// [A,B,C] with old 0 and new 2 become [B,C,A].
        /// </summary>
        private void ApplyLayerIndexChange(LayerIndexChangeDetail detail, ShapeDocument document, List<Ixtador.Framework.UndoRedo.ICommand> commands)
        {
            int newIndex = detail.LayerAfterIndex;
            int oldIndex = detail.LayerBeforeIndex;
            IxtadorLayer ixtadorLayer = document.Layers[oldIndex];
            document.Layers.RemoveAt(oldIndex);
            document.Layers.Insert(newIndex, ixtadorLayer);
            Ixtador.Framework.UndoRedo.ICommand command = new LayerIndexChangedCmd(this.receiver.UndoRedoTargetDocumentId, ixtadorLayer, oldIndex, newIndex);
            commands.Add(command);
            if (this.LayerIndexChanged != null)
            {
                LayerIndexChangedEventArgs e = new LayerIndexChangedEventArgs(ixtadorLayer, oldIndex, newIndex);
                this.LayerIndexChanged(this, e);
            }
        }
        /// <summary>
        /// Moves a shape, possibly to another layer; removal comes first, so moving within layer
        /// [a,b,c] from 0 to 2 yields [b,c,a].
        /// </summary>
        private void ApplyShapeIndexChange(ShapeIndexChangeDetail detail, ShapeDocument document, List<Ixtador.Framework.UndoRedo.ICommand> commands)
        {
            int newLayerIndex = detail.LayerAfterIndex;
            int oldLayerIndex = detail.LayerBeforeIndex;
            int newShapeIndex = detail.ShapeAfterIndex;
            int oldShapeIndex = detail.ShapeBeforeIndex;
            Ixtador.Framework.Shapes.IxtadorShape shape = document.Layers[oldLayerIndex].Shapes[oldShapeIndex];
            document.Layers[oldLayerIndex].Shapes.RemoveAt(oldShapeIndex);
            document.Layers[newLayerIndex].Shapes.Insert(newShapeIndex, shape);
            Ixtador.Framework.UndoRedo.ICommand command = new ShapeIndexChangedCmd(this.receiver.UndoRedoTargetDocumentId, shape, oldShapeIndex, newShapeIndex, oldLayerIndex, newLayerIndex);
            commands.Add(command);
            if (this.ShapeIndexChanged != null)
            {
                // Event arguments carry only the source layer, even when the shape moved to
                // another layer.
                ShapeIndexChangedEventArgs e = new ShapeIndexChangedEventArgs(document.Layers[oldLayerIndex], oldShapeIndex, newShapeIndex);
                this.ShapeIndexChanged(this, e);
            }
        }
        private void ApplyShapeReverseChange(ShapeReverseChangeDetail detail, ShapeDocument document, List<Ixtador.Framework.UndoRedo.ICommand> commands)
        {
            int layerIndex = detail.LayerIndex;
            int shapeIndex = detail.ShapeIndex;
            Ixtador.Framework.Shapes.IxtadorShape target = document.Layers[layerIndex].Shapes[shapeIndex];
            // The shape in the document keeps its place and takes the reversed geometry from the
            // detail, so each command of the session undoes into the shape that is still there. A
            // copy taken before that is passed to the command as the original shape.
            Ixtador.Framework.Shapes.IxtadorShape ixtadorShape = target.Clone();
            target.Copy(detail.ShapeAfterReverse);
            Ixtador.Framework.UndoRedo.ICommand command = this.CreateReverseCommand(ixtadorShape, target);
            commands.Add(command);
        }
        private Ixtador.Framework.UndoRedo.ICommand CreateReverseCommand(Ixtador.Framework.Shapes.IxtadorShape originalShape, Ixtador.Framework.Shapes.IxtadorShape reversedShape)
        {
            // The index is searched for the reversed shape, which has to be the one in its layer;
            // a shape that is not in the document is found nowhere and throws.
            CompositeIndex compositeIndex = this.receiver.FindShapeIndex(reversedShape);
            if (compositeIndex == null)
            {
                throw new ArgumentException(ShapeIndexNotFoundMessage, ShapeIndexNotFoundDetail);
            }
            return new ShapePropertyChangeCmd(this.receiver.UndoRedoTargetDocumentId, reversedShape, originalShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
        }

        /// <summary>
        /// Escape ends the action without committing; a null argument throws.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(nameof(keyEventArgs));
            }
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                keyEventArgs.Handled = true;
                if (this.ActionCompleted != null)
                {
                    // Unlike commit and backtrack, Escape neither closes the dialog nor changes
                    // state here, and redraws only the action layers.
                    this.ActionCompleted(this, new ActionResultEventArgs(true));
                }
                this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }
        }

        /// <summary>
        /// 空函数定义
        /// </summary>
        /// <param name="keyEventArgs"></param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// 空函数定义
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 空函数定义
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 空函数定义
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 空函数定义
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Closes the dialog and marks the action inactive before raising ActionCompleted, then
        /// redraws the action layers.
        /// </summary>
        public void Terminate()
        {
            this.dialog.Close();
            this.state = ActionState.Inactive;
            if (this.ActionCompleted != null)
            {
                this.ActionCompleted(this, new ActionResultEventArgs(true));
            }
            this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        #endregion

        /// <summary>
        /// Takes both the editor layer list and the selected shape; the cast throws if the manager
        /// sends another argument type.
        /// </summary>
        private void OnSelectedShapeChanged(object sender, EventArgs e)
		{
			SequenceEditorEventArgs sequenceEditorEventArgs = (SequenceEditorEventArgs)e;
			this.editorLayers = sequenceEditorEventArgs.LayerList;
			this.selectedShape = sequenceEditorEventArgs.SelectedShape;
			this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers, true);
		}

		/// <summary>
		/// Updates only the selection; editorLayers keeps the list from the last
		/// SelectedShapeChanged.
		/// </summary>
		private void OnRegionSplitted(object sender, EventArgs e)
		{
			SequenceEditorEventArgs sequenceEditorEventArgs = (SequenceEditorEventArgs)e;
			this.selectedShape = sequenceEditorEventArgs.SelectedShape;
			this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers, true);
		}

		/// <summary>
		/// Maps the manager's layer and shape indices onto editorLayers to find the selected shape.
		/// </summary>
		private void OnSelectionChanged(object sender, EventArgs e)
		{
			SelectionChangedEventArgs selectionChangedEventArgs = (SelectionChangedEventArgs)e;
			bool found = false;
			if (this.editorLayers != null && selectionChangedEventArgs.LayerIndex >= 0 && selectionChangedEventArgs.ShapeIndex >= 0 && selectionChangedEventArgs.ShapeIndex < this.editorLayers[selectionChangedEventArgs.LayerIndex].ShapeList.Count)
			{
				this.selectedShape = this.editorLayers[selectionChangedEventArgs.LayerIndex].ShapeList[selectionChangedEventArgs.ShapeIndex].Shape;
				found = true;
			}
			// Negative indices, a shape index past the layer's count, or no editor layers yet all
			// clear the selection.
			if (!found)
			{
				this.selectedShape = null;
			}
			this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers, true);
		}
		/// <summary>
		/// Gates OnActionDialog; set Active in Initialize and Inactive when the session ends.
		/// </summary>
		private enum ActionState
		{
			Inactive,
			Active
		}
    }
}
