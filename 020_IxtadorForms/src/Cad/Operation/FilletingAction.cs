/*
 * Runs an interactive fillet command on a drawing canvas as a state machine held in `state`. A
 * shape getter picks the first shape and a second getter picks its partner, or the context menu
 * switches to filleting one corner of a single polyline; a point getter then follows the mouse so
 * the fillet can be previewed. Each getter is added to the action receiver, and its completion
 * handler removes it, creates the next one and advances `state`. MouseMove recomputes newShapes,
 * oldShapes, previewShape and filletArc, and Draw renders them. A click or an accepted radius in
 * the floating text box commits the result under one undo token, while Escape or Terminate ends
 * whichever getter the current state owns.
 */
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Forms.Shapes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Represents an action for fillet creation.
    /// </summary>
    public class FilletingAction : IAction, IDisposable
    {
        /// <summary>
        /// Steps of the command. SelectingPolyline is entered only through the context menu, and
        /// the two Picking states are where the fillet preview and the radius box are active.
        /// </summary>
        private enum FilletState
        {
            None,
            SelectingFirstShape,
            SelectingSecondShape,
            PickingTwoShapeFillet,
            PickingPolylineFillet,
            SelectingPolyline
        }

        /// <summary>
        /// Decides how AddResultShapes stores results: Shapes adds each shape separately, while
        /// Path merges them into one path. Initialize sets Shapes, and nothing else in this class
        /// assigns it.
        /// </summary>
        private enum OutputMode
        {
            Path,
            Shapes
        }

        /// <summary>
        /// Canvas host passed to Initialize. It supplies the getters, the undo stack, document
        /// edits, coordinate conversion and redraws, so every other member needs Initialize to have
        /// run first.
        /// </summary>
        private IActionReceiver actionReceiver;

        /// <summary>
        /// Getter for the first shape. Its AcquiredShapes and ClickedPoint are read again by the
        /// preview, radius and Draw code after it has been removed from the receiver, so the
        /// reference is kept.
        /// </summary>
        private ShapeGettingAction firstShapeGetter;

        /// <summary>
        /// Created only once a first shape is accepted. It is read in the two-shape preview and
        /// radius paths, which are reachable only after OnSecondShapeGot has set
        /// PickingTwoShapeFillet.
        /// </summary>
        private ShapeGettingAction secondShapeGetter;

        /// <summary>
        /// Getter for the final click. Its completion in OnPointGot commits the latest preview.
        /// </summary>
        private PointGettingAction pointGetter;

        /// <summary>
        /// Context-menu entry that switches to polyline corner filleting. It is built once on first
        /// use and reused on later menu openings.
        /// </summary>
        private ContextMenuItemInfo selectPolylineMenuItem;

        /// <summary>
        /// Shapes produced by the latest successful preview. OnPointGot and the fallback in
        /// ApplyRadiusToShapes commit them to the document.
        /// </summary>
        private List<IxtadorShape> newShapes;

        /// <summary>
        /// Shapes the latest preview would replace. They are deleted from the document in the same
        /// undo step that adds newShapes.
        /// </summary>
        private List<IxtadorShape> oldShapes;

        /// <summary>
        /// Fillet radius shown in the text box. It starts at 1, Draw overwrites it with the
        /// previewed arc's MajorRadius, and OnRadiusEditLeft overwrites it with the typed value.
        /// </summary>
        private float radius = 1f;

        private FilletState state;

        /// <summary>
        /// Shape drawn dashed as the fillet preview. FilletGeometry.ApplyRadius also receives it
        /// when the user types a radius.
        /// </summary>
        private IxtadorShape previewShape;

        /// <summary>
        /// Clone of the fillet arc from the latest preview. Its center anchors the radius box and
        /// the center marker, and being a clone it does not share state with the arc the geometry
        /// helper returned.
        /// </summary>
        private IxtadorEllipticalArc filletArc;

        private OutputMode outputMode;

        private NumericTextBox radiusTextBox;

        /// <summary>
        /// True while the radius box has focus. MouseMove then skips preview updates, so moving the
        /// mouse does not replace the preview the typed radius will apply to.
        /// </summary>
        private bool isEditingRadius;

        /// <summary>
        /// Recomputed on every MouseMove during the selection states to choose between the
        /// closed-hand cursor and the selecting cursor.
        /// </summary>
        private bool isOverLockedShape;

        /// <summary>
        /// Set by Dispose(bool) so the radius box is disposed on the first call only.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Completion handler for the first-shape getter. The getter is removed whatever the
        /// outcome; on cancel or an empty selection nothing else happens. A locked shape re-arms a
        /// new getter with Initialize's tooltip and leaves `state` alone, so the user simply picks
        /// again. In SelectingFirstShape the chain moves on to the second getter; in
        /// SelectingPolyline a polyline starts corner picking and any other shape re-arms the
        /// polyline getter.
        /// </summary>
        private void OnFirstShapeGot(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(firstShapeGetter);
            if (!e.Cancelled)
            {
                List<IxtadorShape> shapes = firstShapeGetter.AcquiredShapes;
                if (shapes != null && shapes.Count > 0)
                {
                    if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(shapes[0], actionReceiver.Document))
                    {
                        if (state == FilletState.SelectingFirstShape)
                        {
                            secondShapeGetter = actionReceiver.CreateShapeGettingAction();
                            // ValidateShape reads `state` when it runs, so the same validator
                            // serves every selection step.
                            EventHandler<ShapeValidationEventArgs> validator = ValidateShape;
                            secondShapeGetter.ActionCompleted += OnSecondShapeGot;
                            secondShapeGetter.Tooltip = actionReceiver.GetLocalizeString("str_3036");
                            actionReceiver.AddAction(secondShapeGetter);
                            secondShapeGetter.Initialize(actionReceiver, SelectionMethods.ClickOnTheShape, validator);
                            if (state == FilletState.SelectingFirstShape)
                            {
                                // The state advances after the second getter is registered. From
                                // here ValidateShape applies the second-shape rules, and MouseMove
                                // reads the cursor target from secondShapeGetter.
                                state = FilletState.SelectingSecondShape;
                            }
                        }
                        else if (state == FilletState.SelectingPolyline)
                        {
                            // Only a polyline can go on to corner filleting. Any other shape
                            // restarts the polyline selection.
                            if (shapes[0].Type == IxtadorShapeType.Polyline)
                            {
                                pointGetter = actionReceiver.CreatePointGettingAction();
                                pointGetter.ActionCompleted += OnPointGot;
                                pointGetter.Tooltip = actionReceiver.GetLocalizeString("str_2991");
                                actionReceiver.AddAction(pointGetter);
                                pointGetter.Initialize(actionReceiver);
                                // In PickingPolylineFillet, MouseMove previews a corner fillet
                                // from the polyline and the point where it was clicked
                                // (firstShapeGetter.ClickedPoint).
                                state = FilletState.PickingPolylineFillet;
                            }
                            else
                            {
                                // Replaces firstShapeGetter, so the rejected shape and its click
                                // point are no longer read by later steps.
                                firstShapeGetter = actionReceiver.CreateShapeGettingAction();
                                EventHandler<ShapeValidationEventArgs> validator = ValidateShape;
                                firstShapeGetter.ActionCompleted += OnFirstShapeGot;
                                firstShapeGetter.Tooltip = actionReceiver.GetLocalizeString("str_2914");
                                actionReceiver.AddAction(firstShapeGetter);
                                firstShapeGetter.Initialize(actionReceiver, SelectionMethods.ClickOnTheShape, validator);
                                state = FilletState.SelectingPolyline;
                            }
                        }
                    }
                    else
                    {
                        // The shape is locked or sits in a locked layer. A fresh first-shape
                        // getter lets the user choose again without leaving the command.
                        firstShapeGetter = actionReceiver.CreateShapeGettingAction();
                        EventHandler<ShapeValidationEventArgs> validator = ValidateShape;
                        firstShapeGetter.ActionCompleted += OnFirstShapeGot;
                        firstShapeGetter.Tooltip = actionReceiver.GetLocalizeString("str_2843");
                        actionReceiver.AddAction(firstShapeGetter);
                        firstShapeGetter.Initialize(actionReceiver, SelectionMethods.ClickOnTheShape, validator);
                    }
                }
            }
        }

        /// <summary>
        /// Completion handler for the second-shape getter. An unlocked shape starts the point
        /// getter and switches to PickingTwoShapeFillet, where MouseMove calls UpdateFilletPreview.
        /// A locked shape re-arms a second getter instead. On cancel or an empty selection the
        /// getter is removed and the action waits.
        /// </summary>
        private void OnSecondShapeGot(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(secondShapeGetter);
            if (!e.Cancelled)
            {
                List<IxtadorShape> shapes = secondShapeGetter.AcquiredShapes;
                if (shapes != null && shapes.Count > 0)
                {
                    if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(shapes[0], actionReceiver.Document))
                    {
                        pointGetter = actionReceiver.CreatePointGettingAction();
                        pointGetter.ActionCompleted += OnPointGot;
                        pointGetter.Tooltip = actionReceiver.GetLocalizeString("str_2991");
                        actionReceiver.AddAction(pointGetter);
                        pointGetter.Initialize(actionReceiver);
                        state = FilletState.PickingTwoShapeFillet;
                    }
                    else
                    {
                        // Replaces secondShapeGetter, so only the newly picked shape and its click
                        // point feed the preview.
                        secondShapeGetter = actionReceiver.CreateShapeGettingAction();
                        EventHandler<ShapeValidationEventArgs> validator = ValidateShape;
                        secondShapeGetter.ActionCompleted += OnSecondShapeGot;
                        secondShapeGetter.Tooltip = actionReceiver.GetLocalizeString("str_3036");
                        actionReceiver.AddAction(secondShapeGetter);
                        secondShapeGetter.Initialize(actionReceiver, SelectionMethods.ClickOnTheShape, validator);
                    }
                }
            }
        }

        /// <summary>
        /// Click handler that commits the current preview. The commit only happens when the latest
        /// preview filled both lists; otherwise ActionCompleted still fires and the document is
        /// left unchanged. The new shapes are added before the old ones are deleted, and both steps
        /// sit between IssueNewToken and ReturnToken, so one undo reverts the whole fillet. The
        /// state returns to None even on cancel.
        /// </summary>
        private void OnPointGot(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(pointGetter);
            if (!e.Cancelled)
            {
                if (newShapes != null && oldShapes != null && newShapes.Count > 0 && oldShapes.Count > 0)
                {
                    ActionToken token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, "str_51971");
                    AddResultShapes(newShapes);
                    actionReceiver.DeleteShapes(oldShapes);
                    actionReceiver.UndoRedoStack.ReturnToken(token);
                    // Fresh empty lists stop a later commit path from adding or deleting the same
                    // shapes a second time.
                    newShapes = new List<IxtadorShape>();
                    oldShapes = new List<IxtadorShape>();
                }
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }
                actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            }
            state = FilletState.None;
        }

        /// <summary>
        /// Selection filter shared by all shape getters. A rejected selection is cleared, and an
        /// accepted one is cut down to its first shape. In the first and second selection steps it
        /// accepts lines, polylines, and elliptical arcs whose manipulator is the factory's
        /// elliptical-arc or circular-arc manipulator. In SelectingPolyline it accepts polylines
        /// only, and in any other state, or for a locked shape, it rejects.
        /// </summary>
        private void ValidateShape(object sender, ShapeValidationEventArgs e)
        {
            IList<IxtadorShape> shapes = e.SelectedShapeList;
            bool isValid = false;
            if (shapes != null && shapes.Count > 0)
            {
                if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(shapes[0], actionReceiver.Document))
                {
                    if (state == FilletState.SelectingFirstShape)
                    {
                        if (shapes[0].Type == IxtadorShapeType.Polyline || shapes[0].Type == IxtadorShapeType.Line)
                        {
                            isValid = true;
                        }
                        else if (shapes[0].Type == IxtadorShapeType.EllipticalArc)
                        {
                            // Compares the manipulator object against the factory's instances, so
                            // an elliptical-arc shape carrying any other manipulator is rejected.
                            if (shapes[0].Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc) || shapes[0].Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc))
                            {
                                isValid = true;
                            }
                        }
                    }
                    else if (state == FilletState.SelectingPolyline)
                    {
                        if (shapes != null && shapes.Count > 0 && shapes[0].Type == IxtadorShapeType.Polyline)
                        {
                            isValid = true;
                        }
                    }
                    else if (state == FilletState.SelectingSecondShape)
                    {
                        if (shapes[0].Type == IxtadorShapeType.Polyline || shapes[0].Type == IxtadorShapeType.Line)
                        {
                            isValid = true;
                        }
                        else if (shapes[0].Type == IxtadorShapeType.EllipticalArc)
                        {
                            if (shapes[0].Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc) || shapes[0].Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc))
                            {
                                isValid = true;
                            }
                        }
                    }
                }
                // The accept or reject decision is based on the first shape alone; whatever else
                // was selected is discarded either way.
                if (!isValid)
                {
                    shapes.Clear();
                }
                else
                {
                    // Removes from the end down to index 1. For example, [polyline, line, arc]
                    // becomes [polyline].
                    for (int index = shapes.Count - 1; index > 0; index--)
                    {
                        shapes.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Context-menu handler. In SelectingFirstShape it changes only the state and the tooltip:
        /// the same getter keeps running, but ValidateShape now admits only polylines. In
        /// SelectingSecondShape it ends the second getter and, if the first shape is a polyline,
        /// starts corner picking on that polyline.
        /// </summary>
        private void OnSelectPolylineClicked(object sender, EventArgs e)
        {
            if (state == FilletState.SelectingFirstShape)
            {
                state = FilletState.SelectingPolyline;
                firstShapeGetter.Tooltip = actionReceiver.GetLocalizeString("str_2914");
            }
            else if (state == FilletState.SelectingSecondShape)
            {
                secondShapeGetter.Terminate();
                List<IxtadorShape> shapes = firstShapeGetter.AcquiredShapes;
                // AppendToContextMenu offers this item in SelectingSecondShape only when the first
                // shape is a polyline, so this check normally passes.
                if (shapes.Count > 0)
                {
                    if (shapes[0].Type == IxtadorShapeType.Polyline)
                    {
                        pointGetter = actionReceiver.CreatePointGettingAction();
                        pointGetter.ActionCompleted += OnPointGot;
                        pointGetter.Tooltip = actionReceiver.GetLocalizeString("str_2991");
                        actionReceiver.AddAction(pointGetter);
                        pointGetter.Initialize(actionReceiver);
                        state = FilletState.PickingPolylineFillet;
                    }
                }
            }
        }

        /// <summary>
        /// Computes the two-shape fillet for the cursor position. It dispatches on the first
        /// shape's type to a geometry helper, which fills createdShapes, replacedShapes and the
        /// fillet arc. The action's preview fields change only when a fillet shape comes back, so a
        /// position where no fillet exists leaves the previous preview on screen.
        /// </summary>
        private void UpdateFilletPreview(IxtadorPoint point)
        {
            IxtadorShape fillet = null;
            List<IxtadorShape> firstShapes = firstShapeGetter.AcquiredShapes;
            List<IxtadorShape> secondShapes = secondShapeGetter.AcquiredShapes;
            IxtadorPoint firstPickPoint = firstShapeGetter.ClickedPoint;
            IxtadorPoint secondPickPoint = secondShapeGetter.ClickedPoint;
            bool result = false;
            List<IxtadorShape> createdShapes = new List<IxtadorShape>();
            List<IxtadorShape> replacedShapes = new List<IxtadorShape>();
            IxtadorEllipticalArc arc = null;
            if (firstShapes.Count > 0 && secondShapes.Count > 0)
            {
                IxtadorShape secondShape = secondShapes[0];
                switch (firstShapes[0].Type)
                {
                    case IxtadorShapeType.Line:
                        {
                            IxtadorLine firstLine = (IxtadorLine)firstShapes[0];
                            if (secondShape.Type == IxtadorShapeType.EllipticalArc)
                            {
                                if (secondShapes[0].Manipulator.ManipulatorType != IxtadorManipulatorType.EllipticalArc && secondShapes[0].Manipulator.ManipulatorType != IxtadorManipulatorType.CircularArc)
                                {
                                    break;
                                }
                                IxtadorEllipticalArc secondArc = (IxtadorEllipticalArc)secondShapes[0];
                                // Visible drawing bounds in the order left, top, right, bottom, as
                                // the arc fillet builder expects them.
                                List<float> viewBounds = new List<float>();
                                viewBounds.Add(actionReceiver.ClippingRectangleLeft);
                                viewBounds.Add(actionReceiver.ClippingRectangleTop);
                                viewBounds.Add(actionReceiver.ClippingRectangleRight);
                                viewBounds.Add(actionReceiver.ClippingRectangleBottom);
                                // The arc is always the builder's first argument. Here it is
                                // paired with the line and the line's pick point.
                                fillet = CircleFilletBuilder.CreateFillet(secondArc, firstLine, point, firstPickPoint, viewBounds, createdShapes, replacedShapes, out arc, out result);
                            }
                            else
                            {
                                // The first line pairs with a line or polyline, using the second
                                // shape's pick point.
                                fillet = FilletGeometry.FilletWithLine(firstLine, secondShape, point, secondPickPoint, createdShapes, replacedShapes, out arc, out result);
                            }
                            break;
                        }
                    case IxtadorShapeType.Polyline:
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)firstShapes[0];
                            // The same polyline typed as the base shape for helpers that take any
                            // shape.
                            IxtadorShape polylineShape = (IxtadorPolyline)firstShapes[0];
                            if (secondShapes[0].Type == IxtadorShapeType.Line)
                            {
                                fillet = FilletGeometry.FilletWithLine((IxtadorLine)secondShapes[0], polylineShape, point, firstPickPoint, createdShapes, replacedShapes, out arc, out result);
                            }
                            else if (secondShapes[0].Type == IxtadorShapeType.EllipticalArc)
                            {
                                if (secondShapes[0].Manipulator.ManipulatorType != IxtadorManipulatorType.EllipticalArc && secondShapes[0].Manipulator.ManipulatorType != IxtadorManipulatorType.CircularArc)
                                {
                                    break;
                                }
                                IxtadorEllipticalArc secondArc = (IxtadorEllipticalArc)secondShapes[0];
                                List<float> viewBounds = new List<float>();
                                viewBounds.Add(actionReceiver.ClippingRectangleLeft);
                                viewBounds.Add(actionReceiver.ClippingRectangleTop);
                                viewBounds.Add(actionReceiver.ClippingRectangleRight);
                                viewBounds.Add(actionReceiver.ClippingRectangleBottom);
                                fillet = CircleFilletBuilder.CreateFillet(secondArc, polylineShape, point, firstPickPoint, viewBounds, createdShapes, replacedShapes, out arc, out result);
                            }
                            else if (polyline.Points.Count == 2)
                            {
                                // Filleting a two-point polyline with itself gives no preview.
                                if (polyline.Id == secondShape.Id)
                                {
                                    break;
                                }
                                // A temporary line built from the polyline's two points lets the
                                // line-based helper run. Afterwards, any replaced entry equal to
                                // this segment is swapped back to the real polyline, so the commit
                                // deletes the shape that is actually in the document.
                                IxtadorLine segment = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                segment.StartPoint.Assign(polyline.Points[0]);
                                segment.EndPoint.Assign(polyline.Points[1]);
                                fillet = FilletGeometry.FilletWithLine(segment, secondShape, point, secondPickPoint, createdShapes, replacedShapes, out arc, out result);
                                // With no fillet, or with nothing created or replaced, there is
                                // nothing to remap.
                                if (fillet == null || createdShapes.Count <= 0 || replacedShapes.Count <= 0)
                                {
                                    break;
                                }
                                for (int i = 0; i < replacedShapes.Count; i++)
                                {
                                    if (segment.Equals(replacedShapes[i]))
                                    {
                                        replacedShapes[i] = polyline;
                                    }
                                }
                            }
                            else if (polyline.Points.Count > 2)
                            {
                                // A polyline with three or more points uses both pick points so
                                // the helper can tell which segment was meant.
                                fillet = FilletGeometry.FilletPolylineWithShape(polyline, secondShape, point, firstPickPoint, secondPickPoint, createdShapes, replacedShapes, out arc, out result);
                            }
                            break;
                        }
                    case IxtadorShapeType.EllipticalArc:
                        {
                            // Applies the same arc rule as ValidateShape, here by manipulator
                            // type, before the cast.
                            if (firstShapes[0].Manipulator.ManipulatorType != IxtadorManipulatorType.EllipticalArc && firstShapes[0].Manipulator.ManipulatorType != IxtadorManipulatorType.CircularArc)
                            {
                                break;
                            }
                            IxtadorEllipticalArc firstArc = (IxtadorEllipticalArc)firstShapes[0];
                            List<float> viewBounds = new List<float>();
                            viewBounds.Add(actionReceiver.ClippingRectangleLeft);
                            viewBounds.Add(actionReceiver.ClippingRectangleTop);
                            viewBounds.Add(actionReceiver.ClippingRectangleRight);
                            viewBounds.Add(actionReceiver.ClippingRectangleBottom);
                            fillet = CircleFilletBuilder.CreateFillet(firstArc, secondShape, point, secondPickPoint, viewBounds, createdShapes, replacedShapes, out arc, out result);
                            break;
                        }
                }
            }
            // Only a successful computation replaces the stored preview. The arc is cloned so that
            // the radius box and center marker keep their position.
            if (fillet != null)
            {
                newShapes = createdShapes;
                oldShapes = replacedShapes;
                previewShape = fillet;
                if (arc != null)
                {
                    filletArc = (IxtadorEllipticalArc)arc.Clone();
                }
            }
        }

        /// <summary>
        /// Puts committed results into the document. Shapes mode adds the list as it is. Path mode
        /// builds one path that starts at the first shape's start point, turns each shape into a
        /// subpath, and closes the path when its end meets its start. An empty list in Path mode
        /// adds nothing.
        /// </summary>
        private void AddResultShapes(List<IxtadorShape> shapes)
        {
            if (outputMode == OutputMode.Shapes)
            {
                actionReceiver.AddNewShapes(shapes);
            }
            else
            {
                if (outputMode != OutputMode.Path)
                {
                    return;
                }
                IxtadorPoint startPoint = new IxtadorPoint();
                if (shapes.Count <= 0)
                {
                    return;
                }
                // For a first shape of any other type, the start point keeps the values of the
                // freshly constructed IxtadorPoint.
                IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                switch (shapes[0].Type)
                {
                    case IxtadorShapeType.Polyline:
                        {
                            List<IxtadorPoint> pointList = ((IxtadorPolyline)shapes[0]).Points;
                            if (pointList.Count > 0)
                            {
                                startPoint.Assign(pointList[0]);
                            }
                            break;
                        }
                    case IxtadorShapeType.Line:
                        {
                            IxtadorLine line = (IxtadorLine)shapes[0];
                            startPoint.Assign(line.StartPoint);
                            break;
                        }
                    case IxtadorShapeType.EllipticalArc:
                        {
                            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shapes[0];
                            float rotation = arc.AxisAngle;
                            float majorRadius = arc.MajorRadius;
                            float minorRadius = arc.AxisRatio * majorRadius;
                            float startAngle = arc.StartAngle;
                            // Start point of a rotated ellipse at parameter t = StartAngle: center
                            // + a·cos t·(cos r, sin r) + b·sin t·(−sin r, cos r), with the angles
                            // in radians. For example, center (0,0), major radius 2, ratio 0.5,
                            // rotation 0 and t = π/2 give (0, 1).
                            startPoint.X = (float)(arc.Center.X + majorRadius * Math.Cos(startAngle) * Math.Cos(rotation) - minorRadius * Math.Sin(startAngle) * Math.Sin(rotation));
                            startPoint.Y = (float)(arc.Center.Y + majorRadius * Math.Cos(startAngle) * Math.Sin(rotation) + minorRadius * Math.Sin(startAngle) * Math.Cos(rotation));
                            break;
                        }
                }
                path.StartPointOfPath = startPoint.Clone();
                AssignSubpaths(path, shapes);
                HandleCurveClosure(path);
                actionReceiver.AddNewShapes(path);
            }
        }

        /// <summary>
        /// Marks the path closed when its start point and the end of its last subpath agree within
        /// 0.00001 on both axes. For example, start (1,1) and end (1.000004,1) close the path. The
        /// path needs at least one subpath for the last-element lookup to succeed.
        /// </summary>
        private static void HandleCurveClosure(IxtadorPath path)
        {
            IList<Subpath> list = path.SubpathList;
            IxtadorPoint originControlPoint = path.StartPointOfPath;
            IxtadorPoint targetControlPoint = list[list.Count - 1].SubpathEndPoint;
            float tolerance = 0.00001f;
            if (IxtadorMath.EqualsFloat(originControlPoint.X, targetControlPoint.X, tolerance) && IxtadorMath.EqualsFloat(originControlPoint.Y, targetControlPoint.Y, tolerance))
            {
                path.Closed = true;
            }
        }

        /// <summary>
        /// Converts each shape, in order, into a subpath. Lines and polylines both become
        /// PolylineSubpath, elliptical arcs become EllipticalArcSubpath, Bezier paths become
        /// BezierSubpath, and any other type is skipped. The path's existing subpaths are cleared
        /// first, so it holds exactly this list.
        /// </summary>
        private static void AssignSubpaths(IxtadorPath path, List<IxtadorShape> shapes)
        {
            List<Subpath> list = new List<Subpath>();
            for (int i = 0; i < shapes.Count; i++)
            {
                if (shapes[i].Type == IxtadorShapeType.Polyline)
                {
                    PolylineSubpath polylineSubpath = new PolylineSubpath();
                    polylineSubpath.SetShape(shapes[i]);
                    list.Add(polylineSubpath);
                }
                if (shapes[i].Type == IxtadorShapeType.Line)
                {
                    PolylineSubpath polylineSubpath2 = new PolylineSubpath();
                    polylineSubpath2.SetShape(shapes[i]);
                    list.Add(polylineSubpath2);
                }
                else if (shapes[i].Type == IxtadorShapeType.EllipticalArc)
                {
                    EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath();
                    ellipticalArcSubpath.SetShape(shapes[i]);
                    list.Add(ellipticalArcSubpath);
                }
                else if (shapes[i].Type == IxtadorShapeType.BezierPath)
                {
                    BezierSubpath bezierSubpath = new BezierSubpath();
                    bezierSubpath.SetShape(shapes[i]);
                    list.Add(bezierSubpath);
                }
            }
            path.SubpathList.Clear();
            path.AddSubpaths(list);
        }

        /// <summary>
        /// Creates the hidden floating radius editor, seeded with the current radius. Its range
        /// runs symmetrically from minus to plus the environment's on-screen maximum. Enter,
        /// Validating and Leave drive the editing flags, the commit and the value sync. It is added
        /// to the canvas once per Initialize.
        /// </summary>
        private void CreateRadiusTextBox()
        {
            radiusTextBox = new NumericTextBox();
            radiusTextBox.MaxLength = 50;
            radiusTextBox.TextFormat = "str_27419";
            radiusTextBox.Minimum = -actionReceiver.Environment.OnscreenValueBoxesMaxValue;
            radiusTextBox.Maximum = actionReceiver.Environment.OnscreenValueBoxesMaxValue;
            radiusTextBox.Visible = false;
            radiusTextBox.BorderStyle = BorderStyle.FixedSingle;
            radiusTextBox.Value = radius;
            radiusTextBox.Enter += OnRadiusEditStarted;
            radiusTextBox.Validating += OnRadiusAccepted;
            radiusTextBox.Leave += OnRadiusEditLeft;
            actionReceiver.AddController(radiusTextBox);
        }

        /// <summary>
        /// Shows the box only in SelectingPolyline and the two Picking states, and hides it
        /// otherwise. Focus is given only when the box turns visible, so the repeated calls from
        /// MouseMove do not keep pulling focus back to it.
        /// </summary>
        private void UpdateRadiusTextBoxVisibility()
        {
            if (state != FilletState.SelectingFirstShape && state != FilletState.None && state != FilletState.SelectingSecondShape)
            {
                if (!radiusTextBox.Visible)
                {
                    radiusTextBox.Visible = true;
                    radiusTextBox.Focus();
                }
            }
            else if (radiusTextBox.Visible)
            {
                radiusTextBox.Visible = false;
            }
        }

        /// <summary>
        /// Places the box up and to the left of the fillet center, offset by 1.25 times its own
        /// size. For example, a center at pixel (400,300) with an 80×20 box gives location
        /// (300,275). It also reloads the radius that Draw took from the previewed arc. Without a
        /// fillet arc, nothing changes.
        /// </summary>
        private void PositionRadiusTextBox()
        {
            if (filletArc != null)
            {
                Point location = Point.Round(actionReceiver.ToPixel(filletArc.Center.X, filletArc.Center.Y).ToPointF());
                location.X = location.X - (int)(radiusTextBox.Width * 1.25);
                location.Y = location.Y - (int)(radiusTextBox.Height * 1.25);
                radiusTextBox.Location = location;
                radiusTextBox.Value = radius;
            }
        }

        /// <summary>
        /// Leaving the box keeps the typed value as the radius and re-anchors and re-checks the
        /// box. Clearing the flag lets MouseMove resume updating the preview.
        /// </summary>
        private void OnRadiusEditLeft(object sender, EventArgs e)
        {
            radius = radiusTextBox.Value;
            PositionRadiusTextBox();
            UpdateRadiusTextBoxVisibility();
            isEditingRadius = false;
        }

        /// <summary>
        /// Validating handler that applies the typed radius to the current fillet. On success it
        /// commits, ends the point getter, unhooks and disposes the box, raises ActionCompleted and
        /// redraws the shape layers. On failure it shows a localized error and the command stays
        /// active for another value or click.
        /// </summary>
        private void OnRadiusAccepted(object sender, EventArgs e)
        {
            float value = radiusTextBox.Value;
            if (ApplyRadius(value))
            {
                pointGetter.Terminate();
                radiusTextBox.Enter -= OnRadiusEditStarted;
                radiusTextBox.Validating -= OnRadiusAccepted;
                actionReceiver.RemoveController(radiusTextBox);
                radiusTextBox.Dispose();
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }
                actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            }
            else
            {
                radiusTextBox.ShowError("str_51996");
            }
            isEditingRadius = false;
        }

        private void OnRadiusEditStarted(object sender, EventArgs e)
        {
            isEditingRadius = true;
        }

        /// <summary>
        /// Sends the radius to the two-shape or the polyline path according to the state. Any other
        /// state returns false, which OnRadiusAccepted reports as an error.
        /// </summary>
        private bool ApplyRadius(float value)
        {
            bool result = false;
            if (state == FilletState.PickingTwoShapeFillet)
            {
                result = ApplyRadiusToShapes(value);
            }
            if (state == FilletState.PickingPolylineFillet)
            {
                result = ApplyRadiusToPolyline(value);
            }
            return result;
        }

        /// <summary>
        /// Asks FilletGeometry.ApplyRadius to rebuild the two-shape fillet at the given radius,
        /// with list receiving the created shapes and list2 the replaced ones. When the helper
        /// succeeds but fills neither list, the last mouse preview (newShapes and oldShapes) is
        /// committed instead. Either way the old shapes are deleted before the new ones are added,
        /// inside one undo token.
        /// </summary>
        private bool ApplyRadiusToShapes(float value)
        {
            List<IxtadorShape> firstShapes = firstShapeGetter.AcquiredShapes;
            List<IxtadorShape> secondShapes = secondShapeGetter.AcquiredShapes;
            IxtadorPoint firstPickPoint = firstShapeGetter.ClickedPoint;
            IxtadorPoint secondPickPoint = secondShapeGetter.ClickedPoint;
            bool flag = false;
            if (firstShapes.Count > 0 && secondShapes.Count > 0)
            {
                IxtadorShape ixtadorShape = firstShapes[0];
                IxtadorShape ixtadorShape2 = secondShapes[0];
                List<IxtadorShape> list = new List<IxtadorShape>();
                List<IxtadorShape> list2 = new List<IxtadorShape>();
                flag = FilletGeometry.ApplyRadius(ixtadorShape, ixtadorShape2, firstPickPoint, secondPickPoint, value, previewShape, list, list2);
                if (flag)
                {
                    if (list.Count > 0 && list2.Count > 0)
                    {
                        ActionToken token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, "str_51971");
                        actionReceiver.DeleteShapes(list2);
                        AddResultShapes(list);
                        actionReceiver.UndoRedoStack.ReturnToken(token);
                    }
                    else
                    {
                        ActionToken token2 = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, "str_51971");
                        actionReceiver.DeleteShapes(oldShapes);
                        AddResultShapes(newShapes);
                        actionReceiver.UndoRedoStack.ReturnToken(token2);
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Rebuilds the polyline corner fillet at the given radius from the polyline and its click
        /// point. The commit happens, and true is returned, only when both the created list (list2)
        /// and the replaced list (list3) come back non-empty.
        /// </summary>
        private bool ApplyRadiusToPolyline(float value)
        {
            bool result = false;
            List<IxtadorShape> list;
            IxtadorPoint pickPoint = firstShapeGetter.ClickedPoint;
            List<IxtadorShape> list2 = new List<IxtadorShape>();
            List<IxtadorShape> list3 = new List<IxtadorShape>();
            list = firstShapeGetter.AcquiredShapes;
            if (list.Count > 0 && list[0].Type == IxtadorShapeType.Polyline)
            {
                FilletGeometry.ApplyRadius((IxtadorPolyline)list[0], pickPoint, value, previewShape, list2, list3);
                if (list2.Count > 0 && list3.Count > 0)
                {
                    ActionToken token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, "str_51971");
                    actionReceiver.DeleteShapes(list3);
                    AddResultShapes(list2);
                    actionReceiver.UndoRedoStack.ReturnToken(token);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Draws the canvas content using the provided graphics interface.
        /// </summary>
        /// <param name="graphics">The shape drawing interface to use in drawing the canvas content.</param>
        public void Draw(IShapeDraw graphics)
        {
            // Converts the hotspot pixel size into drawing units, so the center marker keeps the
            // same on-screen size at any zoom.
            float markerSize = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);

            // firstShapeGetter is created in Initialize, so Draw must not run before Initialize.
            List<IxtadorShape> list = firstShapeGetter.AcquiredShapes;

            graphics.SetDrawingColor(actionReceiver.Environment.ShapeHighlightingColor);

            // Highlights the first shape while its partner is being chosen, and the polyline
            // during corner picking.
            if (state == FilletState.SelectingSecondShape || state == FilletState.PickingPolylineFillet)
            {
                if (list.Count > 0)
                {
                    graphics.DrawShape(list[0]);
                }
            }
            // Draws the preview: the result shapes solid, the fillet shape dashed, and a marker at
            // the arc center. It also copies the arc's MajorRadius into radius, which is how the
            // box comes to show the previewed radius.
            if (state == FilletState.PickingTwoShapeFillet || state == FilletState.PickingPolylineFillet)
            {
                graphics.SetDrawingColor(actionReceiver.Environment.ShapeHighlightingColor);
                if (newShapes != null)
                {
                    if (newShapes.Count > 0 && previewShape != null)
                    {
                        graphics.DrawShapes(newShapes);
                        graphics.EnableDashMode();
                        graphics.DrawShape(previewShape);
                        graphics.DisableDashMode();
                        if (filletArc != null)
                        {
                            graphics.DrawNonEditableHotspot(filletArc.Center.X, filletArc.Center.Y, markerSize, actionReceiver.Environment.NonEditableHotspotColor);
                            radius = filletArc.MajorRadius;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  Initializes this action with the given action receiver.
        /// </summary>
        /// <param name="actReceiver">The action receiver.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Starts the command. The first-shape getter is registered with the initial tooltip,
            // any existing selection is cleared, and the state is set to SelectingFirstShape. The
            // radius box is created last because it reads the receiver's environment.
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            actionReceiver = actReceiver;
            firstShapeGetter = actionReceiver.CreateShapeGettingAction();
            EventHandler<ShapeValidationEventArgs> validator = ValidateShape;
            firstShapeGetter.ActionCompleted += OnFirstShapeGot;
            actionReceiver.ClearSelectedShapes();
            firstShapeGetter.Tooltip = actionReceiver.GetLocalizeString("str_2843");
            actionReceiver.AddAction(firstShapeGetter);
            firstShapeGetter.Initialize(actionReceiver, SelectionMethods.ClickOnTheShape, validator);
            state = FilletState.SelectingFirstShape;
            outputMode = OutputMode.Shapes;
            CreateRadiusTextBox();
        }

        /// <summary>
        /// Handles key-down events.
        /// </summary>
        /// <param name="keyEventArgs">A <see cref="T:Ixtador.Forms.Cad.CanvasKeyEventArgs" /> that specifies the event arguments.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // Handles Escape only. It ends the getter that the current state owns, resets the
            // state, removes and disposes the radius box, and raises ActionCompleted with the
            // argument true, unlike the commit paths, which use the parameterless form. The key is
            // then marked handled.
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }
            if (keyEventArgs.KeyCode != Keys.Escape)
            {
                return;
            }
            // Each state owns exactly one live getter, so the state alone decides which one to
            // terminate.
            if (state == FilletState.SelectingFirstShape)
            {
                firstShapeGetter.Terminate();
            }
            else if (state == FilletState.SelectingPolyline)
            {
                firstShapeGetter.Terminate();
            }
            else if (state == FilletState.SelectingSecondShape)
            {
                secondShapeGetter.Terminate();
            }
            else if (state == FilletState.PickingPolylineFillet)
            {
                pointGetter.Terminate();
            }
            else if (state == FilletState.PickingTwoShapeFillet)
            {
                pointGetter.Terminate();
            }
            state = FilletState.None;
            if (radiusTextBox != null)
            {
                actionReceiver.RemoveController(radiusTextBox);
                radiusTextBox.Dispose();
            }
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true));
            }
            actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            keyEventArgs.Handled = true;
        }

        /// <summary>
        /// Handles key-up events.
        /// </summary>
        /// <param name="keyEventArgs">A <see cref="T:Ixtador.Forms.Cad.CanvasKeyEventArgs" /> that specifies the event arguments.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Handles mouse-down events.
        /// </summary>
        /// <param name="mouseEventArgs">A <see cref="T:Ixtador.Forms.Cad.CanvasMouseEventArgs" /> that specifies the event arguments.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // A left press is marked handled, and the action layers are redrawn. Nothing is
            // selected or committed here.
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
                actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            }
        }

        /// <summary>
        /// Handles the mouse moving events.
        /// </summary>
        /// <param name="mouseEventArgs">A <see cref="T:Ixtador.Forms.Cad.CanvasMouseEventArgs" /> that specifies the event arguments.</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            // Updates the cursor during selection and the fillet preview during picking. In the
            // selection states, the cursor shows whether the active getter's current shape is
            // locked. In the Picking states, unless the radius is being edited, the preview is
            // recomputed from the mouse point and the radius box follows the fillet center. The
            // action layers are redrawn on every move.
            IxtadorLine ixtadorLine = null;
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            IxtadorPoint mousePoint = new IxtadorPoint();
            mousePoint.X = mouseEventArgs.X;
            mousePoint.Y = mouseEventArgs.Y;
            // In the selection states the cursor is a closed hand over a locked shape and the
            // selecting cursor otherwise.
            if (state == FilletState.SelectingFirstShape || state == FilletState.SelectingSecondShape || state == FilletState.SelectingPolyline)
            {
                List<IxtadorShape> shapes = null;
                if (state == FilletState.SelectingFirstShape || state == FilletState.SelectingPolyline)
                {
                    if (firstShapeGetter != null)
                    {
                        shapes = firstShapeGetter.AcquiredShapes;
                    }
                }
                else if (state == FilletState.SelectingSecondShape)
                {
                    if (secondShapeGetter != null)
                    {
                        shapes = secondShapeGetter.AcquiredShapes;
                    }
                }
                isOverLockedShape = false;
                if (shapes != null && shapes.Count > 0 && CanvasUtil.IsShapeIsLockedOrInLockedLayer(shapes[0], actionReceiver.Document))
                {
                    isOverLockedShape = true;
                    actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.ClosedHand);
                }
                if (!isOverLockedShape)
                {
                    actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                }
            }
            if (!isEditingRadius)
            {
                if (state == FilletState.PickingTwoShapeFillet)
                {
                    UpdateFilletPreview(mousePoint);
                    actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                }
                else if (state == FilletState.PickingPolylineFillet)
                {
                    // Polyline corner preview. FilletPolylineCorner takes the polyline, the point
                    // where it was clicked and the mouse point, and returns the preview shape. A
                    // null result keeps the previous preview.
                    bool res = false;
                    List<IxtadorShape> newShapeList = new List<IxtadorShape>();
                    List<IxtadorShape> oldShapeList = new List<IxtadorShape>();
                    IxtadorEllipticalArc el = null;
                    List<IxtadorShape> list = firstShapeGetter.AcquiredShapes;
                    if (list.Count > 0)
                    {
                        IxtadorPolyline pl = (IxtadorPolyline)list[0];
                        IxtadorPoint pt = firstShapeGetter.ClickedPoint;
                        ixtadorLine = FilletGeometry.FilletPolylineCorner(pl, pt, mousePoint, newShapeList, oldShapeList, out el, out res);
                        actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                    }
                    if (ixtadorLine != null)
                    {
                        newShapes = newShapeList;
                        oldShapes = oldShapeList;
                        previewShape = ixtadorLine;
                        if (el != null)
                        {
                            filletArc = (IxtadorEllipticalArc)el.Clone();
                        }
                    }
                }
                // The box is placed and shown only once some preview exists.
                if (state != FilletState.None && state != FilletState.SelectingFirstShape && state != FilletState.SelectingSecondShape && previewShape != null)
                {
                    PositionRadiusTextBox();
                    UpdateRadiusTextBoxVisibility();
                }
                // Mouse moves are marked handled only outside the three selection states; during
                // selection they stay unhandled.
                if (state != FilletState.SelectingFirstShape && state != FilletState.SelectingSecondShape && state != FilletState.SelectingPolyline)
                {
                    mouseEventArgs.Handled = true;
                }
            }
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Handles mouse-up events.
        /// </summary>
        /// <param name="mouseEventArgs">A <see cref="T:Ixtador.Forms.Cad.CanvasMouseEventArgs" /> that specifies the event arguments.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Handles mouse-wheel events.
        /// </summary>
        /// <param name="mouseEventArgs">A <see cref="T:Ixtador.Forms.Cad.CanvasMouseEventArgs" /> that specifies the <see cref="T:System.Windows.Forms.MouseEventArgs" />.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Occurs when an action has ended its process.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Appends to the context menu.
        /// </summary>
        /// <param name="menus"></param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // Adds the polyline-fillet item while the first shape is being chosen, or while the
            // second is being chosen if the first is a polyline. In every other state nothing is
            // added.
            if (menus == null)
            {
                throw new ArgumentNullException("Menus");
            }
            if (selectPolylineMenuItem == null)
            {
                selectPolylineMenuItem = new ContextMenuItemInfo("str_52049", "str_52098", new EventHandler(OnSelectPolylineClicked));
            }
            if (state == FilletState.SelectingFirstShape)
            {
                menus.Add(selectPolylineMenuItem);
            }
            else
            {
                if (state != FilletState.SelectingSecondShape)
                {
                    return;
                }
                List<IxtadorShape> list = firstShapeGetter.AcquiredShapes;
                if (list.Count > 0 && list[0].Type == IxtadorShapeType.Polyline)
                {
                    menus.Add(selectPolylineMenuItem);
                }
            }
        }

        /// <summary>
        /// Terminates this action.
        /// </summary>
        public void Terminate()
        {
            // Ends the command from outside. It terminates the getter that the current state owns,
            // removes and disposes the radius box, and raises ActionCompleted with the argument
            // true. Unlike Escape it leaves `state` unchanged and redraws only the action layers.
            if (state == FilletState.SelectingFirstShape)
            {
                firstShapeGetter.Terminate();
            }
            else if (state == FilletState.SelectingPolyline)
            {
                firstShapeGetter.Terminate();
            }
            else if (state == FilletState.SelectingSecondShape)
            {
                secondShapeGetter.Terminate();
            }
            else if (state == FilletState.PickingPolylineFillet)
            {
                pointGetter.Terminate();
            }
            else if (state == FilletState.PickingTwoShapeFillet)
            {
                pointGetter.Terminate();
            }
            if (radiusTextBox != null)
            {
                actionReceiver.RemoveController(radiusTextBox);
                radiusTextBox.Dispose();
            }
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true));
            }
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Disposes the radius box and suppresses finalization of this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The radius box is disposed only on the first call that comes from Dispose(). The flag is
        /// set whatever the argument.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed && disposing && radiusTextBox != null)
            {
                radiusTextBox.Dispose();
            }
            disposed = true;
        }
    }
}
