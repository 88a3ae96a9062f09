/*
 * Runs a canvas action that lets the user pick one drawable shape and then, from its context menu,
 * either move the point where marking starts or reverse the marking direction, with each edit
 * recorded on the undo/redo stack. Initialize adopts a shape that is already selected and pushes a
 * shape-getting sub-action. Each time a pick completes, the handler stores the picked shape and
 * the click point, then pushes a fresh sub-action, so picking repeats until the action ends. Draw
 * repaints the shape with hotspots, a red start mark and arrowheads, and rebuilds the overlay
 * point list. AppendToContextMenu tests the last click against that list to enable the start-here
 * item. The menu slots dispatch by shape type to editors that clone the shape, change it in place
 * and push a command holding both states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using ScanMaster.Data;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.LILO;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMaster.Properties;

namespace A
{
	/// <summary>
	/// 마킹 순서를 변경하기 위한 클래스
	/// 임의의 도형을 누른 다음
	///  1. 연결된 도형들중 선택된 도형부터 마킹 경로 시작.
	///  1-1. 닫힌 도형인 경우는 1.을 수행 후 도형의 시작점부터 마킹 경로 이어짐.
	///  2. 해당 도형부터 마킹방향 변경 - 시작점과 끝점 반전.
	/// </summary>
	class MarkingOrderChangeAction : IAction
	{
		/// <summary>
		/// Receiver passed to Initialize. The instance methods read the document, environment, undo
		/// stack and view through it, so they depend on Initialize having run first.
		/// </summary>
		private IActionReceiver act;
		/// <summary>
		/// Current shape-getting sub-action. It is replaced with a new instance each time a pick
		/// completes without termination, and Terminate stops whichever instance it holds at that
		/// moment.
		/// </summary>
		private ShapeGettingAction sga;
		/// <summary>
		/// Shape whose marking order is being edited. It changes only when a pick yields a
		/// drawable, unlocked, selectable shape. Draw, the menu slots and the per-type editors all
		/// work on this one object, and the menu items are only offered while it is non-null.
		/// </summary>
		private IxtadorShape selectedShape;

		/// <summary>
		/// Raised by Terminate to tell listeners that this action has finished.
		/// </summary>
		public event EventHandler<ActionResultEventArgs> ActionCompleted;

		/// <summary>
		/// Menu items are created on the first AppendToContextMenu call that has a selected shape
		/// and are reused afterwards. The start item's Enabled flag therefore carries over between
		/// openings until it is set again.
		/// </summary>
		private ContextMenuItemInfo menuInfoStart;
		private ContextMenuItemInfo menuInfoReverseMarking;
		private ContextMenuItemInfo menuInfoExit;
		/// <summary>
		/// 순서변경 기능에 사용되는 마우스 위치 캡쳐
		/// 컨텍스트메뉴를 기능에 사용하기에 해당 메뉴의 슬롯함수에서 사용하기 위해 멤버로 선언하였다.
		/// </summary>
		private IxtadorPoint pointOfContextMenucall;
		/// <summary>
		/// 마우스 우클릭메뉴에서 마킹순서 변경을 위해 마우스포인트와 가장 가까운 도형 경계상의 포인트를 모두 저장하는 변수
		/// </summary>
		private List<IxtadorPoint> overlayPointLocationOfShapeBoundary;

		#region -----------------------
		    
		/// <summary>
		/// Accepts exactly seven shape types: line, polyline, elliptical arc, path, Bézier path,
		/// spiral and lead-in/lead-out shape. Any other type returns false, so both Initialize and
		/// the pick handler ignore it and keep the previous selection.
		/// </summary>
		private static bool IsDrawShape(IxtadorShape shape)
		{
		    if (shape.ShapeType == IxtadorShapeType.Line
		        || shape.ShapeType == IxtadorShapeType.Polyline
		        || shape.ShapeType == IxtadorShapeType.EllipticalArc
		        || shape.ShapeType == IxtadorShapeType.Path
		        || shape.ShapeType == IxtadorShapeType.BezierPath
		        || shape.ShapeType == IxtadorShapeType.Spiral
		        || shape.ShapeType == IxtadorShapeType.LeadInLeadOutShape
            )
		    {
		        return true;
            }
		    else
		        return false;
		}

		/// <summary>
		/// 도형이 잠겨 있지 않고 선택 가능하면 선택.
		/// </summary>
	    /// <param name="shape"></param>
	    /// <returns></returns>
		private bool JudgeSelectableShape(IxtadorShape shape)
		{
			// Layer flags count as well as the shape's own flags: a shape sitting in a locked or
			// non-selectable layer is rejected even if the shape itself is not flagged.
			if (CanvasUtil.IsShapeIsLockedOrInLockedLayer(shape, act.Document))
				return false;
			if (CanvasUtil.IsShapeIsNonSelectableOrInNonSelectableLayer(shape, act.Document))
				return false;
			return true;
		}

		/// <summary>
		/// Called when the shape-getting sub-action ends. The finished sub-action is removed first.
		/// If the pick was a termination, nothing else happens and no new sub-action is pushed.
		/// Otherwise the selection may be updated and picking is re-armed.
		/// </summary>
		private void SelectionCallbackHandler(object sender, ActionResultEventArgs e)
		{
			List<IxtadorShape> selected;
			act.RemoveAction(sga);
			if (!e.TerminationOccurred)
			{
				selected = sga.AcquiredShapes;
				if (selected != null && selected.Count > 0)
				{
					// Only the first acquired shape is considered. It replaces selectedShape only
					// if it passes both filters, so clicking empty space or an unsupported shape
					// leaves the earlier selection and click point in place.
					if (IsDrawShape(sga.AcquiredShapes[0]))
						if (JudgeSelectableShape(sga.AcquiredShapes[0]))
						{
							selectedShape = sga.AcquiredShapes[0];
							// The click point object is taken from the sub-action here. MouseDown
							// later writes each new press position into this same object, so the
							// menu checks and edits use the latest press.
							pointOfContextMenucall = sga.ClickedPoint;
						}
				}

				// The view is invalidated before the new sub-action is built, so Draw renders the
				// newly stored shape and its overlay.
				act.InvalidateView(InvalidateViewLevels.AllLayers, false);
				// The new sub-action uses the same setup as in Initialize: one arbitrary shape per
				// pick, no multiple selection and no hover highlight. Its completion event is
				// hooked to this handler before it is pushed and initialized, so the next result
				// is not missed.
				sga = act.CreateShapeGettingAction();
				sga.ValidSelectionMethod = SelectionMethods.OneShape;
				sga.MultipleSelectionEnabled = false;
				sga.HighlightShapesAtMouseMove = false;
				sga.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.SelectionCallbackHandler);
				sga.SelectionTypesEnabled = (SelectionType.ArbitraryShape);
				act.PushAction(sga);
				sga.Initialize(act);
				act.InvalidateView(InvalidateViewLevels.AllLayers, false);
			}
		}
        #endregion

        /// <summary>
        /// 캐드 프로그램의 컨텍스트메뉴 선택시 슬롯화된 함수.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SlotForTbjMarkingsq(object sender, EventArgs e)
        {
            // Dispatches the start-here command by shape type. Spiral has no case here, which
            // matches AppendToContextMenu always disabling this item for spirals. Some editors
            // test the stored click themselves and may leave the shape unchanged.
            switch (selectedShape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    MarkingSeqChange_Line(selectedShape as IxtadorLine); break;
                case IxtadorShapeType.Polyline:
                    MarkingSeqChange_PolyLine(selectedShape as IxtadorPolyline); break;
                case IxtadorShapeType.EllipticalArc:
                    MarkingSeqChange_EllipticalArc(selectedShape as IxtadorEllipticalArc); break;
                case IxtadorShapeType.BezierPath:
                    MarkingSeqChange_BezierPath(selectedShape as IxtadorBezierPath); break;
                case IxtadorShapeType.Path:
                    MarkingSeqChange_Path(selectedShape as IxtadorPath); break;
                case IxtadorShapeType.LeadInLeadOutShape:
                    MarkingSeqChange_LileShape(selectedShape as LeadInLeadOutShape); break;
                default:
                    break;
            }
        }

        private void SlotForReverseMarkingDirection(object sender, EventArgs e)
        {
            // Dispatches the reverse command by shape type. Unlike the start-here slot, it covers
            // spirals and never reads the click position. After the edit it invalidates every
            // layer so the new arrows are drawn.
            switch (selectedShape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    ReverseMarkingDirection_Line(selectedShape as IxtadorLine); break;
                case IxtadorShapeType.Polyline:
                    ReverseMarkingDirection_PolyLine(selectedShape as IxtadorPolyline); break;
                case IxtadorShapeType.EllipticalArc:
                    ReverseMarkingDirection_EllipticalArc(selectedShape as IxtadorEllipticalArc); break;
                case IxtadorShapeType.BezierPath:
                    ReverseMarkingDirection_BezierPath(selectedShape as IxtadorBezierPath); break;
                case IxtadorShapeType.Path:
                    ReverseMarkingDirection_Path(selectedShape as IxtadorPath); break;
                case IxtadorShapeType.Spiral:
                    ReverseMarkingDirection_Spiral(selectedShape as IxtadorSpiral); break;
                case IxtadorShapeType.LeadInLeadOutShape:
                    ReverseMarkingDirection_LileShape(selectedShape as LeadInLeadOutShape); break;
                default:
                    break;
            }
            act.InvalidateView(InvalidateViewLevels.AllLayers, false);
        }

        /// <summary>
        /// 캐드 프로그램의 컨텍스트메뉴 선택시 슬롯화된 함수.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SlotForExit(object sender, EventArgs e)
        {
            // Takes the same route as the Z key: the sub-action is stopped, ActionCompleted is
            // raised and the view is repainted.
            Terminate();
        }

        #region 라인 메뉴 순서 변경

        /// <summary>
        /// 시작점을 끝점으로 바꾸는 식으로, 마킹 방향을 솎을 변경하는 함수
        /// </summary>
        private void MarkingSeqChange_Line(IxtadorLine line)
        {
            ActionToken actTok;
            IxtadorShape originalLine;						//IxtadorLine
            IxtadorPoint temp;
            ICommand cmd;

            // A line can only start at one of its two ends, so the change is made only when the
            // stored click lies within the selection box around EndPoint. Any other click leaves
            // both the line and the undo stack untouched.
            if (isTwoPointInLimitedRegion(pointOfContextMenucall.X, pointOfContextMenucall.Y, line.EndPoint.X, line.EndPoint.Y))
            {
                // Every edit follows the same order: issue a token, clone the unchanged shape,
                // change the live shape, wrap the clone and the live shape in a command, notify
                // the receiver, then return the token. The clone must be taken before the change,
                // because the command keeps it as the state undo restores.
                actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_MarkingSequenceChange);
                originalLine = line.Clone();
                temp = line.StartPoint;
                // The old EndPoint is copied, so the new StartPoint is a separate object. The old
                // StartPoint object is reused as the new end.
                line.StartPoint = line.EndPoint.Clone();
                line.EndPoint = temp;

                cmd = CreateUndoableChangeNodeLinkedList(originalLine, line);
                actTok.AddCommand(cmd);
                act.ShapePropertyChanged(selectedShape);
                act.UndoRedoStack.ReturnToken(actTok);
            }
        }

        /// <summary>
        /// 마킹 순서를 솎을 바꾸는 함수.
        /// </summary>
        /// <param name="polyline"></param>
        private void MarkingSeqChange_PolyLine(IxtadorPolyline polyline)
        {
            ActionToken actTok;
            IxtadorShape originalPolyline;					//IxtadorPolyline
            int locationOfClickedpoint, allVerticesIndex;
            IxtadorPoint tempPoint;
            List<IxtadorPoint> newVerticesOrderAsOriginalshapes;
            ICommand cmd;
            List<IxtadorPoint>.Enumerator enumVertices;

            // A closed polyline is rotated so the clicked vertex comes first. An open polyline can
            // only start at one of its ends, so it is reversed, and only when the click is on the
            // last vertex.
            if (polyline.Closed)
            {
                actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_MarkingSequenceChange);
                originalPolyline = polyline.Clone();
                locationOfClickedpoint = 0;
                allVerticesIndex = 0;

                // The first vertex inside the selection box wins. If none matches, the index stays
                // 0, the rotation below rebuilds the same order, and a token and command are still
                // recorded.
                enumVertices = polyline.Vertices.GetEnumerator();
                while (enumVertices.MoveNext())
                {
                    tempPoint = enumVertices.Current;
                    if (isTwoPointInLimitedRegion(pointOfContextMenucall.X, pointOfContextMenucall.Y, tempPoint.X, tempPoint.Y))
                    {
                        locationOfClickedpoint = allVerticesIndex;
                        break;
                    }
                    allVerticesIndex++;
                }

                // Rotation example: vertices A,B,C,D with the click on C (index 2) give C,D and
                // then A,B. The ring keeps its direction and only its starting vertex moves.
                newVerticesOrderAsOriginalshapes = new List<IxtadorPoint>();

                for (int i = locationOfClickedpoint; i < polyline.Vertices.Count; i++)
                    newVerticesOrderAsOriginalshapes.Add(polyline.Vertices[i]);
                for (int i = 0; i < locationOfClickedpoint; i++)
                    newVerticesOrderAsOriginalshapes.Add(polyline.Vertices[i]);

                // The new list is fully built from the current vertices before Clear runs, and
                // then the Vertices list is replaced by it.
                polyline.Vertices.Clear();
                polyline.Vertices = newVerticesOrderAsOriginalshapes;

                cmd = CreateUndoableChangeNodeLinkedList(originalPolyline, polyline);
                actTok.AddCommand(cmd);
                act.ShapePropertyChanged(selectedShape);
                act.UndoRedoStack.ReturnToken(actTok);
            }
            else
            {
                // Only the last vertex is tested, because starting from the first vertex would
                // leave the order as it already is.
                IxtadorPoint vertex = polyline.Vertices[polyline.Vertices.Count - 1];
                if (isTwoPointInLimitedRegion(vertex.X, vertex.Y, pointOfContextMenucall.X, pointOfContextMenucall.Y))
                {
                    actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_MarkingSequenceChange);
                    originalPolyline = polyline.Clone();
                    // In-place List reverse: A,B,C becomes C,B,A, so marking now begins at the
                    // clicked end.
                    polyline.Vertices.Reverse();
                    cmd = CreateUndoableChangeNodeLinkedList(originalPolyline, polyline);
                    actTok.AddCommand(cmd);
                    act.ShapePropertyChanged(selectedShape);
                    act.UndoRedoStack.ReturnToken(actTok);
                }
            }

        }

        /// <summary>
        /// 마우스포인터와 가장 가까운 두 지점의 오버레이 포인트를 코드상의 지점중하나로 
        /// </summary>
        /// <param name="ellipticalArc"></param>
        private void MarkingSeqChange_EllipticalArc(IxtadorEllipticalArc ellipticalArc)
        {
            ActionToken actTok;
            IxtadorShape originalellipticalArc;					//IxtadorEllipticalArc
            double temp;
            ICommand cmd;

            // No click test is made here. AppendToContextMenu enables the item only for a sweep of
            // 360 in magnitude with the click near the ellipse. In that case, moving StartAngle
            // while keeping SweepAngle changes only where the closed loop begins.
            actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_MarkingSequenceChange);
            originalellipticalArc = ellipticalArc.Clone();

            // The click is projected onto the ellipse, shifted so the centre becomes the origin,
            // and rotated by minus AxisAngle. This places it in the ellipse's own axes, where its
            // parametric angle is taken against MajorLength and MajorLength times RatioMinorMajor.
            IxtadorPoint closeelyPoint = EllipseUtil.ClosestProjectedPointOnEllipse(ellipticalArc, new IxtadorPoint(pointOfContextMenucall.X, pointOfContextMenucall.Y));
            closeelyPoint.Move(-ellipticalArc.CenterPoint.X, -ellipticalArc.CenterPoint.Y);
            closeelyPoint.Rotate(-ellipticalArc.AxisAngle);
            temp = EllipseUtil.ParametricAngleOfPointOnEllipticalArc(closeelyPoint, ellipticalArc.MajorLength, ellipticalArc.MajorLength * ellipticalArc.RatioMinorMajor);
            // The double result is narrowed to float for StartAngle, and SweepAngle is left as it
            // was.
            ellipticalArc.StartAngle = (float)temp;

            cmd = CreateUndoableChangeNodeLinkedList(originalellipticalArc, ellipticalArc);
            actTok.AddCommand(cmd);
            act.ShapePropertyChanged(selectedShape);
            act.UndoRedoStack.ReturnToken(actTok);
        }

        /// <summary>
        /// 마우스포인터와 가장 가까운 두 지점의 오버레이 포인트를 코드상의 지점중하나로 
        /// 순서변경을 ControlPoints에 대해서만 한다.
        /// </summary>
        /// <param name="bezierPath"></param>
        private void MarkingSeqChange_BezierPath(IxtadorBezierPath bezierPath)
        {
            ActionToken actTok;
            IxtadorShape originalBezierPath;                    //IxtadorBezierPath
            int locationOfClickedpoint, indexOfPointOnBezier;
            List<IxtadorPoint> newVerticesOrderAsOriginalshapes;
            List<BezierConnectionMode> connectionModesOfNewControlPointsList;
            ICommand cmd;
            int i;
            List<IxtadorPoint>.Enumerator enumControlpoints;
            List<BezierConnectionMode>.Enumerator enumConnectionMode;
            IxtadorPoint tempPoint;
            BezierConnectionMode tempMode;

            // Rotates the control points of a Bézier path whose first and last points coincide,
            // the only case AppendToContextMenu enables. Control points come three per segment:
            // anchors at indices 0, 3, 6 and so on, with two handles between each pair of anchors.
            actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_MarkingSequenceChange);
            originalBezierPath = bezierPath.Clone();
            locationOfClickedpoint = 0;         //index
            indexOfPointOnBezier = 0;

            // Finds the first control point, anchor or handle, that lies within the selection box.
            // With no match the index stays 0, and the path is rebuilt unchanged but still
            // recorded for undo.
            while (indexOfPointOnBezier < bezierPath.ControlPoints.Count)
            {
                if (isTwoPointInLimitedRegion(pointOfContextMenucall.X, pointOfContextMenucall.Y, bezierPath.ControlPoints[indexOfPointOnBezier].X, bezierPath.ControlPoints[indexOfPointOnBezier].Y))
                {
                    locationOfClickedpoint = indexOfPointOnBezier;
                    break;
                }
                indexOfPointOnBezier++;
            }
            // Integer division maps any control point to its segment. Clicking index 3 (an
            // anchor), 4 or 5 (handles) all give segment 1, whose anchor at index 3 becomes the
            // new start.
            indexOfPointOnBezier = locationOfClickedpoint / 3;

            newVerticesOrderAsOriginalshapes = new List<IxtadorPoint>();
            connectionModesOfNewControlPointsList = new List<BezierConnectionMode>();


            // All control points from the start of the clicked segment onward are collected, then
            // those before it, and the last point is excluded because it repeats the first on a
            // closed path.
            for (i = indexOfPointOnBezier * 3; i < bezierPath.ControlPoints.Count - 1; i++)
                newVerticesOrderAsOriginalshapes.Add(bezierPath.ControlPoints[i]);
            for (i = 0; i < indexOfPointOnBezier * 3; i++)
                newVerticesOrderAsOriginalshapes.Add(bezierPath.ControlPoints[i]);

            // Re-appending the new first point closes the loop again. Trace with ten points P0 to
            // P9 (P9 equal to P0) and segment 1: P3 to P8 are taken, then P0, P1 and P2, then P3
            // again, giving ten points from P3 back to P3.
            newVerticesOrderAsOriginalshapes.Add(newVerticesOrderAsOriginalshapes[0]);

            // Connection modes are rotated by segment index rather than by three. The list starts
            // at the clicked segment and leaves out the final entry, in the same way as the final
            // control point.
            for (i = indexOfPointOnBezier; i < bezierPath.ConnectionModes.Count - 1; i++)
                connectionModesOfNewControlPointsList.Add(bezierPath.ConnectionModes[i]);
            for (i = 0; i < indexOfPointOnBezier; i++)
                connectionModesOfNewControlPointsList.Add(bezierPath.ConnectionModes[i]);
                                    
            // Both lists are cleared and refilled in place from the rotated copies, rather than
            // being replaced.
            bezierPath.ControlPoints.Clear();
            bezierPath.ConnectionModes.Clear();

            enumControlpoints = newVerticesOrderAsOriginalshapes.GetEnumerator();
            while (enumControlpoints.MoveNext())
            {
                tempPoint = enumControlpoints.Current;
                bezierPath.ControlPoints.Add(tempPoint);
            }

            enumConnectionMode = connectionModesOfNewControlPointsList.GetEnumerator();
            while (enumConnectionMode.MoveNext())
            {
                tempMode = enumConnectionMode.Current;
                bezierPath.ConnectionModes.Add(tempMode);
            }
                        
            cmd = CreateUndoableChangeNodeLinkedList(originalBezierPath, bezierPath);
            actTok.AddCommand(cmd);
            act.ShapePropertyChanged(selectedShape);
            act.UndoRedoStack.ReturnToken(actTok);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="path"></param>
        private void MarkingSeqChange_Path(IxtadorPath path)
        {
            ActionToken actTok;
            IxtadorShape originalpath;					//IxtadorPath
            IxtadorPoint temp;
            List<Subpath> subpathsAlignedAtEnd;
            int lastSubpathIndex, count, indexOfClosestSubpath, clolsetControlPointIndex;
            IxtadorPolyline subpathAsPolyLine;                      //MarkingSeqChange_Path에서 형변환 등을 위한 도형
            List<IxtadorPoint> partitionOfClosedshape;
            List<IxtadorPoint> originalStartsegmnetOfClosedshape;
            PolylineSubpath shapeForClosePath;
            PolylineSubpath additionalShapeInRoute;

            ICommand cmd;

            // The scan walks the subpaths while temp tracks where each one begins, starting at
            // StartPointOfPath. A polyline subpath is rebuilt as a shape, and each of its vertices
            // except the last is tested, since the last is the next subpath's start. Other subpath
            // kinds are matched only at their start point. A match stores the subpath index, plus
            // the vertex index for polylines, and stops the scan.
            count = 0;
            indexOfClosestSubpath = -1;
            clolsetControlPointIndex = -1;
            temp = path.StartPointOfPath;

            foreach (Subpath Shape in path.SubpathList)
            {
                if (Shape.SubpathType == SubpathType.Polyline)
                {
                    subpathAsPolyLine = (IxtadorPolyline)GetClickedShape(path, count);
                    for (int index = 0; index < subpathAsPolyLine.Vertices.Count - 1; index++)
                    {
                        temp = subpathAsPolyLine.Vertices[index];
                        if (isTwoPointInLimitedRegion(pointOfContextMenucall.X, pointOfContextMenucall.Y, temp.X, temp.Y))
                        {
                            indexOfClosestSubpath = count;
                            clolsetControlPointIndex = index;
                            break;
                        }
                    }
                    if (clolsetControlPointIndex >= 0)
                        break;
                    temp = Shape.SubpathEndPoint;
                    count++;
                }
                else
                {
                    if (isTwoPointInLimitedRegion(pointOfContextMenucall.X, pointOfContextMenucall.Y, temp.X, temp.Y))
                    {
                        indexOfClosestSubpath = count;
                        break;
                    }
                    temp = Shape.SubpathEndPoint;
                    count++;
                }
            }

            // If nothing matched beyond the first subpath and the path is closed, the final end
            // point is tried too. A hit there sets the index to the subpath count, meaning the
            // route should begin where the path closes.
            if ((indexOfClosestSubpath < 1) && path.Closed == true)
            {
                temp = path.SubpathList[path.SubpathList.Count - 1].SubpathEndPoint.Clone();
                if (isTwoPointInLimitedRegion(pointOfContextMenucall.X, pointOfContextMenucall.Y, temp.X, temp.Y))
                {
                    indexOfClosestSubpath = path.SubpathList.Count;
                }
            }
            lastSubpathIndex = path.SubpathList.Count;

            subpathsAlignedAtEnd = new List<Subpath>();

            //닫힌 형상이 아닌상태에서 이미 시작점이 클릭에 가장 가까운 상태일경우 분기
            if (indexOfClosestSubpath > 0 || (indexOfClosestSubpath == 0 && clolsetControlPointIndex > 0))
            {
                // temp becomes the new start: the end of the subpath before the clicked one,
                // wrapping to the last subpath when the index is 0. With three subpaths and index
                // 0, (0 - 1 + 3) % 3 = 2. A click on the existing start (index 0, vertex 0) fails
                // the test above, so nothing changes.
                temp = path.SubpathList[(indexOfClosestSubpath - 1 + lastSubpathIndex) % lastSubpathIndex].SubpathEndPoint.Clone();

                if (indexOfClosestSubpath < path.SubpathList.Count)
                {
                    if (clolsetControlPointIndex >= 0)
                    {
                        // The clicked polyline is split at vertex k. Vertices 0 to k form the
                        // piece that finishes the route, and vertices k to the end form the piece
                        // that begins it. Both share vertex k, which also becomes the new start.
                        partitionOfClosedshape = new List<IxtadorPoint>();
                        originalStartsegmnetOfClosedshape = new List<IxtadorPoint>();
                        if (path.SubpathList[indexOfClosestSubpath].SubpathType == SubpathType.Polyline)
                        {
                            subpathAsPolyLine = (IxtadorPolyline)GetClickedShape(path, indexOfClosestSubpath);
                            temp = subpathAsPolyLine.Vertices[clolsetControlPointIndex].Clone();

                            for (count = 0; count <= clolsetControlPointIndex; count++)
                                originalStartsegmnetOfClosedshape.Add(subpathAsPolyLine.Vertices[count].Clone());
                            for (count = clolsetControlPointIndex; count < subpathAsPolyLine.Vertices.Count; count++)
                                partitionOfClosedshape.Add(subpathAsPolyLine.Vertices[count].Clone());

                            // The trailing piece always has at least two points, because the last
                            // vertex is never a match. The leading piece has a single point when k
                            // is 0, and the size test below then skips it.
                            if (partitionOfClosedshape.Count > 1)
                            {
                                additionalShapeInRoute = new PolylineSubpath(partitionOfClosedshape);
                                subpathsAlignedAtEnd.Add(additionalShapeInRoute);
                            }
                            
                        }
                        else
                        {
                            temp = path.SubpathList[(indexOfClosestSubpath - 1 + lastSubpathIndex) % lastSubpathIndex].SubpathEndPoint.Clone();
                            subpathsAlignedAtEnd.Add(path.SubpathList[indexOfClosestSubpath]);
                        }
                                                
                        // The closing segment is a two-point polyline from the last subpath's end
                        // back to the old start, so the closing edge becomes an explicit part of
                        // the route. Example with subpaths A,B,C and a click on vertex 1 of B: B's
                        // tail, C, the closing segment, A, then B's head, starting and ending at
                        // that vertex.
                        shapeForClosePath = new PolylineSubpath(new IxtadorPoint[2] { path.SubpathList[lastSubpathIndex - 1].SubpathEndPoint.Clone(), path.StartPointOfPath.Clone() });
                        for (count = indexOfClosestSubpath + 1; count < path.SubpathList.Count; count++)
                            subpathsAlignedAtEnd.Add(path.SubpathList[count]);
                        subpathsAlignedAtEnd.Add((Subpath)shapeForClosePath);
                        for (count = 0; count < indexOfClosestSubpath; count++)
                            subpathsAlignedAtEnd.Add(path.SubpathList[count]);
                        if (originalStartsegmnetOfClosedshape.Count > 1)
                        {
                            additionalShapeInRoute = new PolylineSubpath(originalStartsegmnetOfClosedshape);
                            subpathsAlignedAtEnd.Add((Subpath)additionalShapeInRoute);
                        }
                    }
                    else
                    {
                        // A clicked non-polyline subpath is kept whole and moved to the front. The
                        // subpaths after it follow, then the closing segment, then the subpaths
                        // that came before it.
                        IxtadorPoint[] closeSegmentOfClosePath = new IxtadorPoint[] { path.SubpathList[lastSubpathIndex - 1].SubpathEndPoint.Clone(), path.StartPointOfPath.Clone() };
                        shapeForClosePath = new PolylineSubpath(closeSegmentOfClosePath);
                        for (count = indexOfClosestSubpath; count < path.SubpathList.Count; count++)
                            subpathsAlignedAtEnd.Add(path.SubpathList[count]);
                        subpathsAlignedAtEnd.Add((Subpath)shapeForClosePath);
                        for (count = 0; count < indexOfClosestSubpath; count++)
                            subpathsAlignedAtEnd.Add(path.SubpathList[count]);
                    }
                }
                else
                {
                    // Index equal to the subpath count means the route begins at the old closing
                    // point. The closing segment therefore comes first, and all original subpaths
                    // follow in their order.
                    IxtadorPoint[] closeSegmentOfClosePath = new IxtadorPoint[] { path.SubpathList[lastSubpathIndex - 1].SubpathEndPoint.Clone(), path.StartPointOfPath.Clone() };
                    shapeForClosePath = new PolylineSubpath(closeSegmentOfClosePath);
                    subpathsAlignedAtEnd.Add((Subpath)shapeForClosePath);
                    for (count = 0; count < path.SubpathList.Count; count++)
                        subpathsAlignedAtEnd.Add(path.SubpathList[count]);
                }

                // The clone is taken only now, after the new list is assembled and before Clear,
                // because the new list reuses the path's own subpath objects. No token is issued
                // when the outer test failed.
                actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_MarkingSequenceChange);
                originalpath = path.Clone();
                path.SubpathList.Clear();
                path.StartPointOfPath = temp;
                path.AddSubpaths(subpathsAlignedAtEnd);
                cmd = CreateUndoableChangeNodeLinkedList(originalpath, path);
                actTok.AddCommand(cmd);
                act.ShapePropertyChanged(selectedShape);
                act.UndoRedoStack.ReturnToken(actTok);
            }
        }

        /// <summary>
        /// 위에 있는 메서드들 처럼 순서를 역순으로 한다.
        /// </summary>
        /// <param name="lileShape"></param>
        private void MarkingSeqChange_LileShape(LeadInLeadOutShape lileShape)
        {
            List<ShapeOffsetHolder> shapeOffsetHolderList;                  //LeadInLeadOutShape관련
            IxtadorShape originalLeadInLeadOutShape;					        //LeadInLeadOutShape
            ActionToken actTok;
            ICommand cmd;
            IxtadorPoint startPointOfTotalShape;
            IxtadorPoint endPointOfTotalShape;
            bool isLeadInOutCurve;

            // Works out the combined start and end points of the lead-in/lead-out shape. The
            // start-here item is disabled right away, and the change is only tried when a lead
            // curve exists and the click is near the combined end point.
            startPointOfTotalShape = new IxtadorPoint();
            endPointOfTotalShape = new IxtadorPoint();
            isLeadInOutCurve = LeadInOutUtil.GetLeadInOutCurveStartEndPointXY(lileShape, act.Document.Units, startPointOfTotalShape, endPointOfTotalShape);
            menuInfoStart.Enabled = false;
            if (isLeadInOutCurve)
            {
                if (isTwoPointInLimitedRegion(endPointOfTotalShape.X, endPointOfTotalShape.Y, pointOfContextMenucall.X, pointOfContextMenucall.Y))
                {
                    shapeOffsetHolderList = LeadInOutUtil.GetScanImageShapeOffsetHolderList(lileShape.GetShapeScope());
                    originalLeadInLeadOutShape = lileShape.Clone();

                    // The link change is first tried on a throwaway clone. Only if that succeeds
                    // is a token issued and the same change applied to the live shape, so a change
                    // that would fail leaves no undo entry.
                    if (LeadInOutUtil.ChangeLeadInOutTargetShapeLink(lileShape.Clone() as LeadInLeadOutShape, shapeOffsetHolderList))
                    {
                        actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_MarkingSequenceChange);
                        bool isShapeChanged = LeadInOutUtil.ChangeLeadInOutTargetShapeLink(lileShape, shapeOffsetHolderList);

                        cmd = CreateUndoableChangeNodeLinkedList(originalLeadInLeadOutShape, lileShape);
                        actTok.AddCommand(cmd);
                        act.ShapePropertyChanged(selectedShape);
                        act.UndoRedoStack.ReturnToken(actTok);
                    }
                }
            }
        }
        #endregion

        #region 변경 순서 Overlay 그리기
        /// <summary>
        /// 연결지을 형상중 첫 형상의 및 마지막 형상의 오버레이를 여기서 그리겠다.
        /// 그려야 될것:
        ///    1. 라인의 시작점과 끝점
        ///    2. 라인의 중점에서 마킹 방향 표시
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="line"></param>
        /// <param name="selectOnly"></param>
        private void DrawMyForPsLine(IShapeDraw graphics, IxtadorLine line, bool selectOnly)
        {
            int clr;
            float pixel;
            IxtadorPoint point1, point2, pointOnLine;
            float angle;

            // Hotspot colour and size come from the environment. The size is in pixels and is
            // converted with DistanceToReal before it is used as a drawing length.
            clr = this.act.Environment.EditableHotspotColor;
            pixel = act.DistanceToReal(act.Environment.HotspotPixelSize);

            point1 = line.StartPoint.Clone();
            point2 = line.EndPoint.Clone();
            pointOnLine = new IxtadorPoint();
            angle = 180;
            // Draws the direction arrow at the line's midpoint. The point and angle are only
            // passed in; the arrow is drawn inside the call.
            LocationOfPointOnShapeClosestToMouseClick(graphics, line, pointOnLine, ref angle);

            graphics.DrawEditableHotspot(point1, pixel, clr);
            graphics.DrawEditableHotspot(point2, pixel, clr);

            // The red arc at the start point marks where marking begins. It is drawn only when
            // selectOnly is set, which is the case for the top-level selected shape.
            if (selectOnly)
            {
                graphics.SetDrawingColor(IxtadorColor.Red);
                graphics.DrawEllipticalArc(point1.X, point1.Y, pixel * 4, 0, 90, 0, 90);
            }

            // Both ends go into the overlay list that AppendToContextMenu tests the click against.
            overlayPointLocationOfShapeBoundary.Add(point1);
            overlayPointLocationOfShapeBoundary.Add(point2);
        }        

        /// <summary>
        /// 라인의 중점과 방향 각도를 구해 중점에 방향 표시를 그린다.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="shape">라인</param>
        /// <param name="pointOnLine">라인의 중점</param>
        /// <param name="angle">각도</param>
        private void LocationOfPointOnShapeClosestToMouseClick(IShapeDraw graphics, IxtadorLine shape, IxtadorPoint pointOnLine, ref float angle)
        {
            IxtadorPoint start, end;
            start = shape.StartPoint.Clone();
            end = shape.EndPoint.Clone();
            // The midpoint is half of each coordinate summed: start (0,0) and end (4,2) give
            // (2,1). The arrow drawn there points from start toward end.
            pointOnLine = new IxtadorPoint(start.X / 2 + end.X / 2, start.Y / 2 + end.Y / 2);

            angle = PointUtil.DirectionAngleTo(start.X, start.Y, end);
            DrawMyShapeos(graphics, pointOnLine, angle);
        }

        /// <summary>
        /// Polyline 선택시 오버레이를 그릴 때,
        /// 폐도형인경우와 아닌경우로 분리해서 그림.
        /// </summary>
        /// <param name="graphics"></param> 
        /// <param name="polyline"></param>
        /// <param name="selectOnly"></param>
        private void DrawMyForPsPolypolyline(IShapeDraw graphics, IxtadorPolyline polyline, bool selectOnly)
        {
            int clr;
            float pixel;
            IxtadorPoint point1, point2;
            IxtadorPoint pointOnLine;
            int index;
            float angle;

            clr = this.act.Environment.EditableHotspotColor;
            pixel = act.DistanceToReal(act.Environment.HotspotPixelSize);

            // Open polyline: every segment gets a midpoint arrow and every vertex a hotspot. Each
            // pass handles the segment's first vertex, and the last vertex is added after the
            // loop, so all vertices reach the overlay list whatever selectOnly is.
            if (polyline.Closed == false)
            {
                point2 = null;
                for (index = 0; index < (polyline.Vertices.Count - 1); index++)
                {
                    point1 = polyline.Vertices[index].Clone();                                          //라인의 처음점을 확인하고
                    point2 = polyline.Vertices[index + 1].Clone();                                      //라인의 끝점을 확인한 후
                    pointOnLine = new IxtadorPoint(point1.X / 2 + point2.X / 2, point1.Y / 2 + point2.Y / 2);

                    angle = PointUtil.DirectionAngleTo(point1.X, point1.Y, point2);

                    if (index == 0)
                    {
                        if (selectOnly)
                        {
                            graphics.SetDrawingColor(IxtadorColor.Red);
                            graphics.DrawEllipticalArc(point1.X, point1.Y, pixel * 4, 0, 90, 0, 90);
                        }
                        graphics.DrawEditableHotspot(point1, pixel, clr);
                        overlayPointLocationOfShapeBoundary.Add(point1);
                    }

                    graphics.DrawEditableHotspot(point1, pixel, clr);
                    overlayPointLocationOfShapeBoundary.Add(point1);

                    DrawMyShapeos(graphics, pointOnLine, angle);
                }
                graphics.DrawEditableHotspot(point2, pixel, clr);
                overlayPointLocationOfShapeBoundary.Add(point2);
            }
            else if (polyline.Closed == true)
            {
                // The closing edge from the last vertex back to vertex 0 is drawn separately
                // below.
                for (index = 0; index < polyline.Vertices.Count - 1; index++)
                {
                    point1 = polyline.Vertices[index].Clone();                                          //라인의 처음점을 확인하고
                    point2 = polyline.Vertices[index + 1].Clone();                                      //라인의 끝점을 확인한 후
                    pointOnLine = new IxtadorPoint(point1.X / 2 + point2.X / 2, point1.Y / 2 + point2.Y / 2);

                    angle = PointUtil.DirectionAngleTo(point1.X, point1.Y, point2);

                    // Vertex 0 always gets a hotspot. The other vertices, including the last one
                    // after the loop, get one only when selectOnly is true, so a closed polyline
                    // drawn as part of a path adds only its first vertex to the overlay list.
                    if (index == 0)
                    {
                        if (selectOnly)
                        {
                            graphics.SetDrawingColor(IxtadorColor.Red);
                            graphics.DrawEllipticalArc(point1.X, point1.Y, pixel * 4, 0, 90, 0, 90);
                        }
                        graphics.DrawEditableHotspot(point1, pixel, clr);
                        overlayPointLocationOfShapeBoundary.Add(point1);
                    }
                    if (selectOnly)
                    {
                        graphics.DrawEditableHotspot(point1, pixel, clr);
                        overlayPointLocationOfShapeBoundary.Add(point1);
                    }
                    this.DrawMyShapeos(graphics, pointOnLine, angle);
                }

                // The closing edge runs from the last vertex back to vertex 0, so its arrow shows
                // the ring continuing into its start.
                int indexEndLine = polyline.Vertices.Count - 1;
                IxtadorPoint pointEndLine1 = polyline.Vertices[indexEndLine].Clone();                                          //라인의 처음점을 확인하고
                IxtadorPoint pointEndLine2 = polyline.Vertices[0].Clone();                                      //라인의 끝점을 확인한 후
                IxtadorPoint pointOnLineEndLine = new IxtadorPoint((pointEndLine1.X + pointEndLine2.X) / 2, (pointEndLine1.Y + pointEndLine2.Y) / 2);

                float angleEndLine = PointUtil.DirectionAngleTo(pointEndLine1.X, pointEndLine1.Y, pointEndLine2);

                if (selectOnly)
                {
                    graphics.DrawEditableHotspot(pointEndLine1.X, pointEndLine1.Y, pixel, clr);
                    overlayPointLocationOfShapeBoundary.Add(pointEndLine1);
                }
                this.DrawMyShapeos(graphics, pointOnLineEndLine, angleEndLine);
            }
        }

        /// <summary>
        /// EllipticalArc 선택시 오버레이를 그릴 때,
        /// 시작점과 끝점을 그리고, 호를 따라 방향 표시를 그린다.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="ellipticalArc"></param>
        /// <param name="selectOnly"></param>
        private void DrawMyForPsEllipticalArc(IShapeDraw graphics, IxtadorEllipticalArc ellipticalArc, bool selectOnly)
        {
            int clr;
            float pixel;
            IxtadorPoint point1, point2;

            clr = this.act.Environment.EditableHotspotColor;
            pixel = act.DistanceToReal(act.Environment.HotspotPixelSize);
            // The end points are evaluated at StartAngle and at StartAngle plus SweepAngle. For a
            // sweep of 360 both land on the same spot.
            point1 = EllipseUtil.FindPointOnEllipticalArc(ellipticalArc.StartAngle, ellipticalArc.AxisAngle, ellipticalArc.MajorLength, ellipticalArc.RatioMinorMajor * ellipticalArc.MajorLength, ellipticalArc.CenterPoint);
            point2 = EllipseUtil.FindPointOnEllipticalArc(ellipticalArc.StartAngle + ellipticalArc.SweepAngle, ellipticalArc.AxisAngle, ellipticalArc.MajorLength, ellipticalArc.RatioMinorMajor * ellipticalArc.MajorLength, ellipticalArc.CenterPoint);

            graphics.DrawEditableHotspot(point1, pixel, clr);
            overlayPointLocationOfShapeBoundary.Add(point1);

            if (selectOnly)
            {
                graphics.SetDrawingColor(IxtadorColor.Red);
                graphics.DrawEllipticalArc(point1.X, point1.Y, pixel * 4, 0, 90, 0, 90);
            }

            graphics.DrawEditableHotspot(point2, pixel, clr);
            overlayPointLocationOfShapeBoundary.Add(point2);

            // Direction arrows along the arc are drawn separately; this method itself adds only
            // the two end points to the overlay list.
            DrawCoverConnectedShape(graphics, ellipticalArc);
        }

        /// <summary>
        /// 타원호의 대략적 경계상의 지점들을 제어점으로 하여, 도형의 방향을 가각도로.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="ellipticalArc"></param>
        private void DrawCoverConnectedShape(IShapeDraw graphics, IxtadorEllipticalArc ellipticalArc)
        {
            int countOfOverlay;
            IxtadorPoint pointOnArc = null;
            IxtadorPoint pointOnArc2;
            IxtadorPoint pointOnArcHalf;
            float angleArcHalf;
            float startAngle;
            float endAngle;


            // The number of arrows is SweepAngle times π/180, truncated toward zero and keeping
            // its sign. A sweep of 360 gives 6, 90 gives 1, -90 gives -1, and any magnitude under
            // about 57.3 gives 0.
            countOfOverlay = (int)((ellipticalArc.SweepAngle / 180) * Math.PI);

            for (int index = 0; index < Math.Abs(countOfOverlay); index++)
            {
                // Each of the |count| pieces spans SweepAngle/count. For a negative count both
                // values are negative, so the quotient is positive and the minus sign walks the
                // angles along the sweep. Sweep -360 with count -6 steps 60 and subtracts it:
                // Start to Start-60, then Start-60 to Start-120, and so on.
                if (countOfOverlay < 0)
                {
                    startAngle = ellipticalArc.StartAngle + (ellipticalArc.SweepAngle / countOfOverlay) * -index;
                    endAngle = ellipticalArc.StartAngle + (ellipticalArc.SweepAngle / countOfOverlay) * (-1) * (index + 1);
                }
                else
                {
                    startAngle = ellipticalArc.StartAngle + (ellipticalArc.SweepAngle / countOfOverlay) * index;
                    endAngle = ellipticalArc.StartAngle + (ellipticalArc.SweepAngle / countOfOverlay) * (index + 1);
                }
                pointOnArc = EllipseUtil.FindPointOnEllipticalArc(startAngle
                    , ellipticalArc.AxisAngle
                    , ellipticalArc.MajorLength
                    , ellipticalArc.RatioMinorMajor * ellipticalArc.MajorLength
                    , ellipticalArc.CenterPoint);

                pointOnArc2 = EllipseUtil.FindPointOnEllipticalArc(endAngle
                    , ellipticalArc.AxisAngle
                    , ellipticalArc.MajorLength
                    , ellipticalArc.RatioMinorMajor * ellipticalArc.MajorLength
                    , ellipticalArc.CenterPoint);

                pointOnArcHalf = EllipseUtil.FindPointOnEllipticalArc((startAngle + endAngle) / 2
                    , ellipticalArc.AxisAngle
                    , ellipticalArc.MajorLength
                    , ellipticalArc.RatioMinorMajor * ellipticalArc.MajorLength
                    , ellipticalArc.CenterPoint);

                // The arrow sits at the angle midway along the piece but points along the chord
                // between the piece's two ends.
                angleArcHalf = PointUtil.DirectionAngleTo(pointOnArc.X, pointOnArc.Y, pointOnArc2);

                DrawMyShapeos(graphics, pointOnArcHalf, angleArcHalf);

            }
            Ixtador.Framework.Shapes.IxtadorPoint start = EllipseUtil
                    .FindPointOnEllipticalArc(ellipticalArc.StartAngle
                    , ellipticalArc.AxisAngle
                    , ellipticalArc.MajorLength
                    , ellipticalArc.RatioMinorMajor * ellipticalArc.MajorLength
                    , ellipticalArc.CenterPoint);

            Ixtador.Framework.Shapes.IxtadorPoint end = EllipseUtil
                    .FindPointOnEllipticalArc(ellipticalArc.StartAngle + ellipticalArc.SweepAngle
                    , ellipticalArc.AxisAngle
                    , ellipticalArc.MajorLength
                    , ellipticalArc.RatioMinorMajor * ellipticalArc.MajorLength
                    , ellipticalArc.CenterPoint);

            pointOnArcHalf = EllipseUtil
                    .FindPointOnEllipticalArc(ellipticalArc.StartAngle + ellipticalArc.SweepAngle / 2
                    , ellipticalArc.AxisAngle
                    , ellipticalArc.MajorLength
                    , ellipticalArc.RatioMinorMajor * ellipticalArc.MajorLength
                    , ellipticalArc.CenterPoint);

            // When the loop drew at most one arrow, one more is placed at the arc's half-sweep
            // point, along the chord from arc start to arc end. A short arc with count 0 therefore
            // still shows its direction.
            if ((Math.Abs(countOfOverlay) <= 1))
            {
                float angleArcHalfConnect = PointUtil.DirectionAngleTo(start.X, start.Y, end);
                DrawMyShapeos(graphics, pointOnArcHalf, angleArcHalfConnect);
            }
        }

        /// <summary>
        /// 타원호의 시작점에서 끝점 방향으로, 호의 중간 지점에 방향 표시를 그린다.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="ellipticalArc"></param>
        private void DrawDirectionOfEllipticalArc(IShapeDraw graphics, IxtadorEllipticalArc ellipticalArc)
        {
            IxtadorPoint start, end, half;
            float angle;

            // Places a single arrow at the half-sweep point, aligned with the chord from start to
            // end. It is used for arc pieces of a lead-in/lead-out shape and adds nothing to the
            // overlay list.
            start = EllipseUtil.FindPointOnEllipticalArc(ellipticalArc.StartAngle, ellipticalArc.AxisAngle, ellipticalArc.MajorLength, ellipticalArc.RatioMinorMajor * ellipticalArc.MajorLength, ellipticalArc.CenterPoint);
            end = EllipseUtil.FindPointOnEllipticalArc(ellipticalArc.StartAngle + ellipticalArc.SweepAngle, ellipticalArc.AxisAngle, ellipticalArc.MajorLength, ellipticalArc.RatioMinorMajor * ellipticalArc.MajorLength, ellipticalArc.CenterPoint);
            half = EllipseUtil.FindPointOnEllipticalArc(ellipticalArc.StartAngle + ellipticalArc.SweepAngle / 2, ellipticalArc.AxisAngle, ellipticalArc.MajorLength, ellipticalArc.RatioMinorMajor * ellipticalArc.MajorLength, ellipticalArc.CenterPoint);
            angle = PointUtil.DirectionAngleTo(start.X, start.Y, end);
            DrawMyShapeos(graphics, half, angle);
        }

        /// <summary>
        /// "들" 모양의 각도를 표시하기 위한 직선의 끝부분.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="pointOnLine"></param>
        /// <param name="angle"></param>
        private void DrawMyShapeos(IShapeDraw graphics, IxtadorPoint pointOnLine, float angle)
        {
            float pixel;
            IxtadorPoint end1, end2;

            // Builds an arrowhead from two short strokes. Before rotation, the stroke ends sit one
            // hotspot size behind the point and half a size above and below it. For example, point
            // (10,10) with size 2 gives (8,11) and (8,9), so the strokes meet at the point facing
            // +X. Both ends are then rotated by angle about the point.
            pixel = act.DistanceToReal(act.Environment.HotspotPixelSize);
            end1 = new IxtadorPoint(pointOnLine.X - pixel, pointOnLine.Y + pixel / 2);
            end1.Rotate(angle, pointOnLine);

            end2 = new IxtadorPoint(pointOnLine.X - pixel, pointOnLine.Y - pixel / 2);
            end2.Rotate(angle, pointOnLine);

            graphics.SetDrawingColor(IxtadorColor.Red);
            graphics.DrawLine(end1, pointOnLine);
            graphics.DrawLine(end2, pointOnLine);
        }

        /// <summary>
        /// 제어점i = (Vi대,Vi소)일때
        ///        V'x = -Vn-3.x(1-t)ㅌ + 3V(n-2).x(3t^2 -4t + 1) + 3V(n-1).x(2t - 3t^2) + Vn.x(3t^2)
        ///                V'y = -Vn-3.y(1-t)ㅌ + 3V(n-2).y(3t^2 -4t + 1) + 3V(n-1).y(2t - 3t^2) + Vn.y(3t^2)
        ///
        ///                    아크탄젠트((V'y/V'x)를 반환.
        /// </summary>
        /// <param name="linePointX"></param>
        /// <param name="linePointV"></param>
        /// <param name="linePointY"></param>
        /// <param name="linepointX"></param>
        /// <param name="factorOfLifeLine"></param>
        /// <returns></returns>
        private static float parametricA(IxtadorPoint linePointX, IxtadorPoint linePointV, IxtadorPoint linePointY, IxtadorPoint linepointX, float factorOfLifeLine)
        {
            try
            {
                // Computes the derivative of the cubic Bézier P0..P3 at parameter t: -3(1-t)²P0 +
                // 3(3t²-4t+1)P1 + 3(2t-3t²)P2 + 3t²P3. At t = 0.5 the weights are -0.75, -0.75,
                // 0.75 and 0.75, so the tangent is 0.75·(P2+P3-P0-P1).
                float delx = -linePointX.X * 3 * (1 - factorOfLifeLine) * (1 - factorOfLifeLine)
                    + (3 * (linePointV.X) * ((3 * factorOfLifeLine * factorOfLifeLine) - (4 * factorOfLifeLine) + 1))
                    + (3 * (linePointY.X) * ((2 * factorOfLifeLine) - (3 * factorOfLifeLine * factorOfLifeLine)))
                    + (linepointX.X * 3 * factorOfLifeLine * factorOfLifeLine);
                // Math.Atan2 of the y and x derivative components gives the tangent direction in
                // radians, in the range -π to π.
                return (float)Math.Atan2((-linePointX.Y * 3 * (1 - factorOfLifeLine) * (1 - factorOfLifeLine)
                    + (3 * (linePointV.Y) * ((3 * factorOfLifeLine * factorOfLifeLine) - (4 * factorOfLifeLine) + 1))
                    + (3 * (linePointY.Y) * ((2 * factorOfLifeLine) - (3 * factorOfLifeLine * factorOfLifeLine)))
                    + (linepointX.Y * 3 * factorOfLifeLine * factorOfLifeLine)), delx);
            }
            catch (Exception ex)
            { throw ex; }
        }


        /// <summary>
        /// 베지어 곡선의 제어점들과 각 구간의 중간 지점에 방향 표시를 그린다.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="bezierPath"></param>
        /// <param name="selectOnly"></param>
        private void DrawMyForPsBezierPath(IShapeDraw graphics, IxtadorBezierPath bezierPath, bool selectOnly)
        {
            int clr;
            float pixel;
            IxtadorPoint point1, point2, wellcome;

            clr = this.act.Environment.EditableHotspotColor;
            pixel = act.DistanceToReal(act.Environment.HotspotPixelSize);
            // Reads control points 0 to 3 directly, so at least four are needed: anchor 0, handles
            // 1 and 2, anchor 3. The first segment's arrow is placed on the curve at t = 0.5,
            // using the tangent there.
            point1 = bezierPath.ControlPoints[0].Clone();                                          //라인의 처음점을 확인하고
            point2 = bezierPath.ControlPoints[3].Clone();                                      //라인의 끝점을 확인한 후
            wellcome = BezierUtil.FindPointOnABezier(bezierPath.ControlPoints[0], bezierPath.ControlPoints[1], bezierPath.ControlPoints[2], bezierPath.ControlPoints[3], 0.5f);
            float angle1 = parametricA(bezierPath.ControlPoints[0],
                bezierPath.ControlPoints[1],
                bezierPath.ControlPoints[2],
                bezierPath.ControlPoints[3],
                0.5f);

            graphics.DrawEditableHotspot(point1, pixel, clr);
            overlayPointLocationOfShapeBoundary.Add(point1);

            if (selectOnly)
            {
                graphics.SetDrawingColor(IxtadorColor.Red);
                graphics.DrawEllipticalArc(point1.X, point1.Y, pixel * 4, 0, 90, 0, 90);
            }

            this.DrawMyShapeos(graphics, wellcome, angle1);

            // The loop walks anchors 3, 6, 9 and so on. point1 takes the previous value of point2,
            // so each pass's hotspot trails one anchor behind. With ten points the list gets P0,
            // P3, P3, P6 and finally P9 after the loop. Each pass also draws the arrow for the
            // segment ending at the current anchor.
            for (int index = 3; index < bezierPath.ControlPoints.Count; index = index + 3)
            {
                point1 = point2.Clone();
                point2 = bezierPath.ControlPoints[index].Clone();
                wellcome = BezierUtil.FindPointOnABezier(bezierPath.ControlPoints[index - 3], bezierPath.ControlPoints[index - 2], bezierPath.ControlPoints[index - 1], bezierPath.ControlPoints[index], 0.5f);
                float angle2 = parametricA(bezierPath.ControlPoints[index - 3],
                                    bezierPath.ControlPoints[index - 2],
                                    bezierPath.ControlPoints[index - 1],
                                    bezierPath.ControlPoints[index],
                                    0.5f);

                graphics.DrawEditableHotspot(point1, pixel, clr);
                overlayPointLocationOfShapeBoundary.Add(point1);

                this.DrawMyShapeos(graphics, wellcome, angle2);
            }

            graphics.DrawEditableHotspot(point2, pixel, clr);
            overlayPointLocationOfShapeBoundary.Add(point2);
        }

        /// <summary>
        /// 패스의 각 서브패스를 형상별로 그리고, 닫힌 패스라면 마지막 점에서 시작점으로 방향 표시를 그린다.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="path"></param>
        /// <param name="selectOnly"></param>
        private void DrawMyForPsPath(IShapeDraw graphics, IxtadorPath path, bool selectOnly)
        {
            float pixel;
            IxtadorPoint startPoint;
            IxtadorShape shape;
            IxtadorPolyline subpathAsPolyLine;  //DrawMyForPsPath에서 형변환 등을 위한 도형
            IxtadorEllipticalArc subpathAsEllipticalArc;    //DrawMyForPsPath에서 형변환 등을 위한 도형
            IxtadorBezierPath subpathAsBezierPath;    //DrawMyForPsPath에서 형변환 등을 위한 도형
            IxtadorPoint firstPoint, secondPoint;
            float angle;
            
            pixel = act.DistanceToReal(act.Environment.HotspotPixelSize);
            // startPoint follows the path: it begins at StartPointOfPath and moves to each
            // subpath's end after that subpath is drawn, because a Subpath yields a full shape
            // only when given its start.
            startPoint = path.StartPointOfPath.Clone();

            if (selectOnly)
            {
                graphics.SetDrawingColor(IxtadorColor.Red);
                graphics.DrawEllipticalArc(startPoint.X, startPoint.Y, pixel * 4, 0, 90, 0, 90);
            }

            foreach (Subpath Subpath in path.SubpathList)
            {
                shape = Subpath.GetShape(startPoint);

                if (shape.ShapeType == IxtadorShapeType.Polyline)
                {
                    subpathAsPolyLine = shape as IxtadorPolyline;
                    // Nested overlays are drawn with selectOnly false, so only the path itself
                    // gets the red start mark, while the nested calls still add their points to
                    // the overlay list.
                    DrawMyForPsPolypolyline(graphics, subpathAsPolyLine, false);
                }
                else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    subpathAsEllipticalArc = shape as IxtadorEllipticalArc;
                    DrawMyForPsEllipticalArc(graphics, subpathAsEllipticalArc, false);
                }
                else if (shape.ShapeType == IxtadorShapeType.BezierPath)
                {
                    subpathAsBezierPath = shape as IxtadorBezierPath;
                    DrawMyForPsBezierPath(graphics, subpathAsBezierPath, false);
                }
                startPoint = Subpath.SubpathEndPoint;
            }
            // For a closed path, the edge from the final end back to the start gets its own
            // midpoint arrow; no hotspot is added for it.
            if (path.Closed)
            {
                firstPoint = path.StartPointOfPath.Clone();
                secondPoint = new IxtadorPoint(startPoint.X / 2 + firstPoint.X / 2, startPoint.Y / 2 + firstPoint.Y / 2);
                angle = PointUtil.DirectionAngleTo(startPoint.X, startPoint.Y, firstPoint);
                DrawMyShapeos(graphics, secondPoint, angle);
            }
        }

        private void DrawMyForPsSpiral(IShapeDraw graphics, IxtadorSpiral spiral, bool selectOnly)
        {
            int clr;
            float pixel;
            float pitchToRadian;
            List<IxtadorPoint> listPointOnSpiral;
            IxtadorPoint unitplacePoint, lastplacePoint;

            clr = this.act.Environment.EditableHotspotColor;
            pixel = act.DistanceToReal(act.Environment.HotspotPixelSize);
            // pitchToRadian is Pitch divided by 2π. ContactPoints divides it by Pitch again,
            // leaving 1/(2π) in its step formula.
            pitchToRadian = spiral.Pitch / (2 * (float)Math.PI);
            listPointOnSpiral = ContactPoints(spiral, pitchToRadian);
            // The samples run from the inner radius outward, so the first is the inner end and the
            // last the outer end. The red start mark goes on the inner end for an outward spiral
            // and on the outer end otherwise. Nothing is drawn when selectOnly is false.
            unitplacePoint = listPointOnSpiral[0];
            lastplacePoint = listPointOnSpiral[listPointOnSpiral.Count - 1];

            if (selectOnly)
            {
                graphics.DrawEditableHotspot(unitplacePoint, pixel, clr);              //점 그리기
                overlayPointLocationOfShapeBoundary.Add(unitplacePoint);
                graphics.DrawEditableHotspot(lastplacePoint, pixel, clr);              //점 그리기
                overlayPointLocationOfShapeBoundary.Add(lastplacePoint);

                graphics.SetDrawingColor(IxtadorColor.Red);
                if (spiral.Outwards)
                {
                    graphics.DrawEllipticalArc(unitplacePoint.X, unitplacePoint.Y, pixel * 4, 0, 90, 0, 90);
                }
                else
                {
                    graphics.DrawEllipticalArc(lastplacePoint.X, lastplacePoint.Y, pixel * 4, 0, 90, 0, 90);
                }

                // Arrows go at every other sample, reading up to three samples ahead: with seven
                // samples the loop runs for index 0 and 2, placing arrows at samples 1 and 3.
                // Without ReturnToStart, one arrow per step points outward or inward by Outwards.
                // With it, two arrows show the out-and-back route.
                for (int index = 0; index < listPointOnSpiral.Count - 3; index = index + 2)
                {
                    unitplacePoint = listPointOnSpiral[index + 1];
                    lastplacePoint = listPointOnSpiral[index + 2];
                    IxtadorPoint point = listPointOnSpiral[index + 3];
                    float angle = float.NaN;
                    if (spiral.ReturnToStart == false)
                    {
                        if(spiral.Outwards)
                            angle = PointUtil.DirectionAngleTo(unitplacePoint.X, unitplacePoint.Y, lastplacePoint);
                        else
                            angle = PointUtil.DirectionAngleTo(lastplacePoint.X, lastplacePoint.Y, unitplacePoint);
                        DrawMyShapeos(graphics, unitplacePoint, angle);
                    }
                    else
                    {
                        angle = PointUtil.DirectionAngleTo(unitplacePoint.X, unitplacePoint.Y, lastplacePoint);
                        DrawMyShapeos(graphics, unitplacePoint, angle);

                        angle = PointUtil.DirectionAngleTo(point.X, point.Y, lastplacePoint);
                        DrawMyShapeos(graphics, lastplacePoint, angle);
                    }
                }
            }
        }

        /// <summary>
        /// 리드인/리드아웃 형상의 시작점과 끝점, 리드 형상의 방향을 그린다.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="lileShape"></param>
        /// <param name="selectOnly"></param>
        private void DrawMyForPsLileShape(IShapeDraw graphics, LeadInLeadOutShape lileShape, bool selectOnly)
        {
            int clr;
            float pixel;
            IxtadorPoint startPointOfTotalShape, endPointOfTotalShape;      //LileShape함수들에서 사용하기위한 선언
            bool isLeadInOutCurve;
            IxtadorShape firstshape, secondShape;                //LileShape함수들에서 사용하기위한 선언
            IxtadorPoint startPointOfFirstSegment;                          //LileShape함수들에서 사용하기위한 선언
            IxtadorPolyline subpathAsPolyLine;                              //DrawMyForPsLileShape에서 형변환 등을 위한 도형
            IxtadorPath outlineShapeAsPath;                                 //DrawMyForPsLileShape에서 형변환 등을 위한 도형

            clr = this.act.Environment.EditableHotspotColor;
            pixel = act.DistanceToReal(act.Environment.HotspotPixelSize);

            startPointOfTotalShape = new IxtadorPoint();
            endPointOfTotalShape = new IxtadorPoint();
            // Fills the combined start and end points and reports whether a lead curve exists. The
            // overlay is drawn only for the selected shape, and only when both the resulting
            // lead-in and lead-out pieces are present.
            isLeadInOutCurve = LeadInOutUtil.GetLeadInOutCurveStartEndPointXY(lileShape, act.Document.Units, startPointOfTotalShape, endPointOfTotalShape);
            if (selectOnly && isLeadInOutCurve)
            {
                firstshape = lileShape.ResultedLeadInShape;
                secondShape = lileShape.ResultedLeadOutShape;
                if (firstshape != null && secondShape != null)
                {
                    startPointOfFirstSegment = new IxtadorPoint();
                    float angle1 = float.NaN;
                    if (firstshape.ShapeType == IxtadorShapeType.Line)
                    {
                        // Line pieces get a midpoint arrow and arc pieces get one at their
                        // half-sweep point; other piece types get no arrow. The same scratch point
                        // and angle are passed for both pieces.
                        LocationOfPointOnShapeClosestToMouseClick(graphics, firstshape as IxtadorLine, startPointOfFirstSegment, ref angle1);
                    }
                    else if (firstshape.ShapeType == IxtadorShapeType.EllipticalArc)
                    {
                        DrawDirectionOfEllipticalArc(graphics, firstshape as IxtadorEllipticalArc);
                    }

                    if (secondShape.ShapeType == IxtadorShapeType.Line)
                    {
                        LocationOfPointOnShapeClosestToMouseClick(graphics, secondShape as IxtadorLine, startPointOfFirstSegment, ref angle1);
                    }
                    else if (secondShape.ShapeType == IxtadorShapeType.EllipticalArc)
                    {
                        DrawDirectionOfEllipticalArc(graphics, secondShape as IxtadorEllipticalArc);
                    }

                    // Only the combined start and end points join the overlay list here; the end
                    // point is what the start-here check in AppendToContextMenu compares against.
                    graphics.DrawEditableHotspot(startPointOfTotalShape, pixel, clr);       //점 그리기
                    overlayPointLocationOfShapeBoundary.Add(startPointOfTotalShape);
                    graphics.DrawEditableHotspot(endPointOfTotalShape, pixel, clr);       //점 그리기
                    overlayPointLocationOfShapeBoundary.Add(endPointOfTotalShape);

                    graphics.SetDrawingColor(IxtadorColor.Red);
                    graphics.DrawEllipticalArc(startPointOfTotalShape.X, startPointOfTotalShape.Y, pixel * 4, 0, 90, 0, 90);

                    graphics.SetDrawingColor(act.Environment.EditingShapeColor);
                    graphics.DrawShapes(firstshape);
                    graphics.DrawShapes(secondShape);

                    // The underlying shape is overlaid as well when it is a closed polyline or a
                    // closed path. For a closed polyline this adds all its vertices to the overlay
                    // list and returns before the path case. Open originals get no overlay.
                    IxtadorShape original = lileShape.OriginalShape;
                    subpathAsPolyLine = original as IxtadorPolyline;
                    outlineShapeAsPath = original as IxtadorPath;

                    if(subpathAsPolyLine != null && subpathAsPolyLine.Closed)
                    {
                        DrawMyForPsPolypolyline(graphics, subpathAsPolyLine, true);
                        return;
                    }
                    if (outlineShapeAsPath != null && outlineShapeAsPath.Closed)
                    {
                        DrawMyForPsPath(graphics, outlineShapeAsPath, false);
                    }
                }
            }
        }

        private static List<IxtadorPoint> ContactPoints(IxtadorSpiral spiral, float pitchToRadian)
        {
            List<IxtadorPoint> listPointOnSpiral;
            float startRadian, endRadian;
            float unitX, unitY;
            float resultX, resultY, resultRadian_old;
            float otherResultRadian;
            float resultRadian;
            float offsetRdignOfCenterPoint;

            try
            {
                #region 나선 한 바퀴당 굴곡점의 갯수를 정하기 위해
                listPointOnSpiral = new List<IxtadorPoint>();
                // Parameters are in turns: t runs from InnerRadius/Pitch to OuterRadius/Pitch, and
                // the radius at t is Pitch·t. cw flips the sign of y to set the winding.
                startRadian = spiral.InnerRadius / spiral.Pitch;
                endRadian = spiral.OuterRadius / spiral.Pitch;
                float cw;
                if (spiral.Clockwise)
                    cw = 1f;
                else
                    cw = -1f;

                float spiralX = spiral.OuterRadius * (float)Math.Cos(spiral.Angle);
                // The phase offset places the outer end at spiral.Angle. Both Atan2 arguments
                // share one divisor, so for a positive Pitch the offset is the direction of (cos
                // Angle, cw·sin Angle) minus 2π·endRadian. At t = endRadian the phase is Angle
                // when cw is 1 and -Angle when cw is -1. The y sign flip brings both to
                // (OuterRadius·cos Angle, OuterRadius·sin Angle).
                offsetRdignOfCenterPoint = (float)Math.Atan2(cw * spiral.OuterRadius * (float)Math.Sin(spiral.Angle) / spiral.Pitch / endRadian, spiralX / spiral.Pitch / endRadian) - (float)Math.PI * 2 * endRadian;
                #endregion

                #region [나선의 좌표를 구하는 공식]: x(t) = pitch * t * cos(2πt + off), y(t) = pitch * t * sin(2πt + off)           
                // The first sample is at the inner radius, shifted by the spiral's centre like
                // every later sample.
                unitX = spiral.Pitch * startRadian * (float)Math.Cos(2 * Math.PI * startRadian + offsetRdignOfCenterPoint);                              //나선의 x(0)을 구한후
                unitY = cw * spiral.Pitch * startRadian * (float)Math.Sin(2 * Math.PI * startRadian + offsetRdignOfCenterPoint);                            //나선의 y(0)을 구한다
                listPointOnSpiral.Add(new IxtadorPoint(unitX + spiral.CenterPoint.X, unitY + spiral.CenterPoint.Y));

                for (; ; )
                {
                    resultRadian_old = startRadian;
                    // The exit relies on exact float equality, which the clamp below guarantees by
                    // assigning endRadian itself. If InnerRadius exceeds OuterRadius, the first
                    // step clamps straight to the end, giving two points.
                    if (startRadian == endRadian)
                    {
                        break;
                    }

                    // Candidate step: acos(1 - 1/(2πt))/(2π) turns, which shrinks as t grows. At t
                    // = 1 it is about 0.09 turn, and at t = 10 about 0.028 turn. Below one turn,
                    // or when the acos argument would fall under -1, a fixed step of 0.1 turn is
                    // used instead.
                    otherResultRadian = (1 - ((pitchToRadian / spiral.Pitch) / startRadian));
                    if (otherResultRadian < -1 || startRadian < 1)
                    {
                        startRadian = resultRadian_old + 0.1f;
                    }
                    else
                    {
                        resultRadian = (float)Math.Acos(otherResultRadian) / (2 * (float)Math.PI);
                        // Acos is never negative, so taking the larger of the value and its
                        // negation leaves it unchanged.
                        startRadian = Math.Max(resultRadian, -resultRadian) + startRadian;
                    }

                    // No step may exceed a quarter turn, and the final step is clamped to
                    // endRadian so the loop can end.
                    if (startRadian - resultRadian_old > 0.25)
                    {
                        startRadian = resultRadian_old + 0.25f;
                    }

                    if (startRadian > endRadian)
                    {
                        startRadian = endRadian;
                    }
                    resultX = spiral.Pitch * startRadian * (float)Math.Cos(2 * Math.PI * startRadian + offsetRdignOfCenterPoint);
                    resultY = cw * spiral.Pitch * startRadian * (float)Math.Sin(2 * Math.PI * startRadian + offsetRdignOfCenterPoint);

                    listPointOnSpiral.Add(new IxtadorPoint(resultX + spiral.CenterPoint.X, resultY + spiral.CenterPoint.Y));

                    unitX = resultX;
                    unitY = resultY;
                }
                #endregion
                return listPointOnSpiral;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 우클릭시 표시될 부분
        /// <summary>
        /// 주어진 좌표가 오버레이 포인트들 중 어느 것과도 가깝지 않으면 true.
        /// </summary>
        /// <param name="gash"></param>
        /// <param name="gasp"></param>
        /// <returns></returns>
        public bool IsMouseLocationCloserToStartpointThanEndpoint(float gash, float gasp)
        {
			bool got;
            IxtadorPoint ahab;

            // Returns true when the point lies outside the selection box of every overlay point,
            // and false as soon as one box contains it. An empty list gives true. The list is
            // created only by Draw, so Draw must have run with a selected shape first.
            got = true;
            foreach(IxtadorPoint point in overlayPointLocationOfShapeBoundary)
            {
                ahab = point;
                if (isTwoPointInLimitedRegion(gash, gasp, ahab.X, ahab.Y))
                {
                    got = false;
                    break;
                }
            }
            return got;
        }

        private bool isTwoPointInLimitedRegion(float gash, float gasp, float x1, float y1)
        {
            // This is a square test, not a circle: each axis difference must be strictly below the
            // selection pixel distance converted with DistanceToReal. With a distance of 0.5,
            // offsets of 0.4 and 0.49 pass, while 0.5 on either axis fails.
            float selectionDist = act.DistanceToReal(act.Environment.SelectionPixelDistance);
            if (Math.Abs(gash - x1) < selectionDist && Math.Abs(gasp - y1) < selectionDist)
                return true;
            else
                return false;
        }

        #endregion


        #region 작동 로직 함수
        /// <summary>
        /// 도형 속성 변경을 되돌리기 위한 명령 생성.
        /// </summary>
        /// <param name="originalShape"></param>
        /// <param name="changedShape"></param>
        /// <returns></returns>
        private ICommand CreateUndoableChangeNodeLinkedList(IxtadorShape originalShape, IxtadorShape changedShape)
        {
            int linkedlistIndex, linkedShapeIndex;
            CompositeIndex compositeIndex;

            // The changed shape must be findable in the document, otherwise an ArgumentException
            // is thrown. The command receives the changed shape before the original, and the shape
            // index before the layer index, and targets UndoRedoTargetDocumentId.
            compositeIndex = act.FindShapeIndex(changedShape);
            if (compositeIndex == null)
            {
                throw new ArgumentException(Resources.ScanMaster_ChangedShapeDoesNotExists);
            }

            linkedlistIndex = compositeIndex.LayerIndex;
            linkedShapeIndex = compositeIndex.ShapeIndex;

            return new ShapePropertyChangeCmd(act.UndoRedoTargetDocumentId, changedShape, originalShape, linkedShapeIndex, linkedlistIndex);
        }

        #endregion

        #region 라인 형상 순서반전
        private void ReverseMarkingDirection_Line(IxtadorLine line)
        {
            ActionToken actTok;
            IxtadorShape originalLine;
            IxtadorPoint temp;
            ICommand cmd;

            // Reversing a line needs no click position: start and end are always swapped, using
            // the same token-clone-change-command order as the start-here edit.
            actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_ReverseMarkingDirection);
            originalLine = line.Clone();
            temp = line.StartPoint;
            line.StartPoint = line.EndPoint.Clone();
            line.EndPoint = temp;

            cmd = CreateUndoableChangeNodeLinkedList(originalLine, line);
            actTok.AddCommand(cmd);
            act.ShapePropertyChanged(selectedShape);
            act.UndoRedoStack.ReturnToken(actTok);
        }

        private void ReverseMarkingDirection_PolyLine(IxtadorPolyline polyline)
        {
            ActionToken actTok;
            IxtadorShape originalPolyline;
            ICommand cmd;

            actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_ReverseMarkingDirection);
            originalPolyline = polyline.Clone();

            // Delegates to ReversePolyline so that closed and open polylines are each handled by
            // their own rule.
            ReversePolyline(polyline);

            cmd = CreateUndoableChangeNodeLinkedList(originalPolyline, polyline);
            actTok.AddCommand(cmd);
            act.ShapePropertyChanged(selectedShape);
            act.UndoRedoStack.ReturnToken(actTok);
        }

        /// <summary>
        /// 인수로 받은 폴리라인의 방향을 뒤집는다.
        /// .Revetese[일단 꼭짓점를 뒤집고, 폐도형이라면 처음 지점을 없애고 끝에 보탠다.]
        /// </summary>
        /// <param name="polyline"></param>
        private static void ReversePolyline(IxtadorPolyline polyline)
        {
            IxtadorPoint tempPoint;

            // Closed example: A,B,C,D reversed is D,C,B,A, and moving the last vertex to the front
            // gives A,D,C,B. The ring still starts at A but runs the other way. Open A,B,C simply
            // becomes C,B,A. An empty closed polyline is left as it is.
            polyline.Vertices.Reverse();
            if (polyline.Closed)
            {
                if(polyline.Vertices.Count > 0)
                {
                    tempPoint = polyline.Vertices[polyline.Vertices.Count - 1];
                    polyline.Vertices.RemoveAt(polyline.Vertices.Count - 1);
                    polyline.Vertices.Insert(0, tempPoint);
                }
            }
        }

        private void ReverseMarkingDirection_EllipticalArc(IxtadorEllipticalArc ellipticalArc)
        {
            ActionToken actTok;
            IxtadorShape originalellipticalArc;
            ICommand cmd;

            actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_ReverseMarkingDirection);
            originalellipticalArc = ellipticalArc.Clone();
            // StartAngle moves to the old end and the sweep changes sign. Start 30 with sweep 90
            // becomes start 120 with sweep -90, covering the same arc from the opposite end.
            ellipticalArc.StartAngle = ellipticalArc.StartAngle + ellipticalArc.SweepAngle;
            ellipticalArc.SweepAngle = -ellipticalArc.SweepAngle;

            cmd = CreateUndoableChangeNodeLinkedList(originalellipticalArc, ellipticalArc);
            actTok.AddCommand(cmd);
            act.ShapePropertyChanged(selectedShape);
            act.UndoRedoStack.ReturnToken(actTok);
        }

        private static void ReverseBezier(IxtadorBezierPath bezierPath)
        {
            // Copies are made first because each list is cleared before it is refilled from its
            // reversed copy. Control points P0 to P3 become P3 to P0, which is the same cubic
            // traced backwards. Connection modes are reversed the same way.
            var tempList = new List<IxtadorPoint>(bezierPath.ControlPoints);
            tempList.Reverse();
            bezierPath.ControlPoints.Clear();
            foreach (IxtadorPoint point in tempList)
                bezierPath.ControlPoints.Add(point);

            var tempList2 = new List<BezierConnectionMode>(bezierPath.ConnectionModes);
            tempList2.Reverse();
            bezierPath.ConnectionModes.Clear();
            foreach (var mode in tempList2)
                bezierPath.ConnectionModes.Add(mode);
        }

        private void ReverseMarkingDirection_BezierPath(IxtadorBezierPath bezierPath)
        {
            ActionToken actTok;
            IxtadorShape originalBezierPath;
            ICommand cmd;

            actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_ReverseMarkingDirection);
            originalBezierPath = bezierPath.Clone();
                                    
            ReverseBezier(bezierPath);
            cmd = CreateUndoableChangeNodeLinkedList(originalBezierPath, bezierPath);
            actTok.AddCommand(cmd);
            act.ShapePropertyChanged(selectedShape);
            act.UndoRedoStack.ReturnToken(actTok);
        }

        private void ReverseMarkingDirection_Path(IxtadorPath path)
        {
            ActionToken actTok;
            IxtadorShape originalpath;
            ICommand cmd;

            actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_ReverseMarkingDirection);
            originalpath = path.Clone();

            ReversePath(path);
            cmd = CreateUndoableChangeNodeLinkedList(originalpath, path);
            actTok.AddCommand(cmd);
            act.ShapePropertyChanged(selectedShape);
            act.UndoRedoStack.ReturnToken(actTok);
        }

        private static void ReversePath(IxtadorPath path)
        {
            int lastindex, count;
            IxtadorPoint temp;
            List<Subpath> finsubpathAlignedmnetAtEnd;
            IxtadorShape singleShape;
            IxtadorPolyline subpathAsPolyline;
            IxtadorEllipticalArc subpathAsEllipticalArc;
            IxtadorBezierPath subpathAsBezierPath;

            // The new start is the end of the last subpath. Subpaths are taken from last to first,
            // each rebuilt from its own start via GetClickedShape, reversed, and wrapped in a new
            // subpath of the same kind, so the route runs backwards. Only polyline, elliptical-arc
            // and Bézier kinds are carried into the new list.
            lastindex = path.SubpathList.Count - 1;
            temp = path.SubpathList[lastindex].SubpathEndPoint.Clone();
            finsubpathAlignedmnetAtEnd = new List<Subpath>();
            for (count = 0; count <= lastindex; count++)
            {
                singleShape = GetClickedShape(path, lastindex - count);

                if (singleShape.ShapeType == IxtadorShapeType.Polyline)
                {
                    subpathAsPolyline = singleShape as IxtadorPolyline;
                    // This is a plain in-place reverse of the vertex list, without the closed-ring
                    // adjustment that ReversePolyline applies.
                    subpathAsPolyline.Vertices.Reverse();
                    finsubpathAlignedmnetAtEnd.Add(new PolylineSubpath(subpathAsPolyline));
                }
                else if (singleShape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    subpathAsEllipticalArc = singleShape as IxtadorEllipticalArc;
                    subpathAsEllipticalArc.StartAngle = subpathAsEllipticalArc.StartAngle + subpathAsEllipticalArc.SweepAngle;
                    subpathAsEllipticalArc.SweepAngle = -subpathAsEllipticalArc.SweepAngle;
                    finsubpathAlignedmnetAtEnd.Add(new EllipticalArcSubpath(subpathAsEllipticalArc));
                }
                else if (singleShape.ShapeType == IxtadorShapeType.BezierPath)
                {
                    subpathAsBezierPath = singleShape as IxtadorBezierPath;
                    ReverseBezier(subpathAsBezierPath);
                    finsubpathAlignedmnetAtEnd.Add(new BezierSubpath(subpathAsBezierPath));
                }
            }
            // Clear runs only after every shape was rebuilt, because GetClickedShape reads the old
            // subpath list and start point.
            path.SubpathList.Clear();
            path.StartPointOfPath = temp;
            path.AddSubpaths(finsubpathAlignedmnetAtEnd);
        }

        private void ReverseMarkingDirection_Spiral(IxtadorSpiral spiral)
        {
            ActionToken actTok;
            IxtadorShape originalSpiral;
            ICommand cmd;

            actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_ReverseMarkingDirection);
            originalSpiral = spiral.Clone();
            // (Outwards ? 1 : 0) == 0 is true exactly when Outwards was false, so the flag is
            // toggled and the geometry is not touched.
            spiral.Outwards = (spiral.Outwards ? 1 : 0) == 0;

            cmd = CreateUndoableChangeNodeLinkedList(originalSpiral, spiral);
            actTok.AddCommand(cmd);
            act.ShapePropertyChanged(selectedShape);
            act.UndoRedoStack.ReturnToken(actTok);
        }

        /// <summary>
        /// 단순히 베지어 형상의 시작과 끝을 바꾸는 것이 아닌 아래 도형의 시작과 끝 부분을 서로 바꾸는 것.
        /// </summary>
        /// <param name="lileShape"></param>
        private void ReverseMarkingDirection_LileShape(LeadInLeadOutShape lileShape)
        {
            List<ShapeOffsetHolder> shapeOffsetHolderList;                  //LeadInLeadOutShape관련
            IxtadorShape originalLeadInLeadOutShape;					        //LeadInLeadOutShape
            ActionToken actTok;
            ICommand cmd;

            // Uses the same trial-on-a-clone pattern as the start-here edit, but with no click
            // test. A token is issued only if the trial link change succeeds.
            shapeOffsetHolderList = LeadInOutUtil.GetScanImageShapeOffsetHolderList(lileShape.GetShapeScope());
            originalLeadInLeadOutShape = lileShape.Clone();

            if (LeadInOutUtil.ChangeLeadInOutTargetShapeLink(lileShape.Clone() as LeadInLeadOutShape, shapeOffsetHolderList))
            {
                actTok = act.UndoRedoStack.IssueNewToken(act.CanvasId, Resources.ScanMaster_ReverseMarkingDirection);
                bool isShapeChanged = LeadInOutUtil.ChangeLeadInOutTargetShapeLink(lileShape, shapeOffsetHolderList);

                cmd = CreateUndoableChangeNodeLinkedList(originalLeadInLeadOutShape, lileShape);
                actTok.AddCommand(cmd);
                act.ShapePropertyChanged(selectedShape);
                act.UndoRedoStack.ReturnToken(actTok);
            }
        }
        #endregion

        #region 이벤트 핸들러
        /// <summary>
        /// 도형 그리기
        /// </summary>
        /// <param name="graphics"></param>
        public void Draw(IShapeDraw graphics)
        {
            IxtadorShape shape;
            IxtadorLine line;                                     //Draw함수 직후만 형변환을 위한 도형
            IxtadorPolyline polyline;                   //Draw함수 직후만 형변환을 위한 도형
            IxtadorEllipticalArc ellipticalArc;         //Draw함수 직후만 형변환을 위한 도형
            IxtadorBezierPath bezierPath;               //Draw함수 직후만 형변환을 위한 도형
            IxtadorPath path;                           //Draw함수 직후만 형변환을 위한 도형
            IxtadorSpiral spiral;                       //Draw함수 직후만 형변환을 위한 도형
            LeadInLeadOutShape lileShape;         //Draw함수 직후만 형변환을 위한 도형

            // Runs on each repaint. The selected shape is redrawn in the editing colour. The
            // overlay list is then replaced with a new empty list and filled by the type-specific
            // overlay, so the menu hit tests use the points from the latest repaint.
            if (selectedShape != null)
            {
                shape = selectedShape;
                graphics.SetDrawingColor(act.Environment.EditingShapeColor);
                graphics.DrawShapes(shape);
                overlayPointLocationOfShapeBoundary = new List<IxtadorPoint>();

                if (shape.ShapeType == IxtadorShapeType.Line)
                {
                    line = shape as IxtadorLine;
                    DrawMyForPsLine(graphics, line, true);
                }
                else if (shape.ShapeType == IxtadorShapeType.Polyline)
                {
                    polyline = shape as IxtadorPolyline;
                    DrawMyForPsPolypolyline(graphics, polyline, true);
                }
                else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    ellipticalArc = shape as IxtadorEllipticalArc;
                    DrawMyForPsEllipticalArc(graphics, ellipticalArc, true);
                }
                else if (shape.ShapeType == IxtadorShapeType.BezierPath)
                {
                    bezierPath = shape as IxtadorBezierPath;
                    DrawMyForPsBezierPath(graphics, bezierPath, true);
                }
                else if (shape.ShapeType == IxtadorShapeType.Path)
                {
                    path = shape as IxtadorPath;
                    DrawMyForPsPath(graphics, path, true);
                }
                else if (shape.ShapeType == IxtadorShapeType.Spiral)
                {
                    spiral = shape as IxtadorSpiral;
                    DrawMyForPsSpiral(graphics, spiral, true);
                }
                else if (shape.ShapeType == IxtadorShapeType.LeadInLeadOutShape)
                {
                    lileShape = shape as LeadInLeadOutShape;
                    DrawMyForPsLileShape(graphics, lileShape, true);
                }
            }
        }

        /// <summary>
        /// 우클릭시 순서 변경을 위해 알아야 되는 포인트 찾기
        /// </summary>
        /// <param name="menus"></param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            IxtadorPolyline polyline;
            IxtadorPoint pointOnShape;
            IxtadorEllipticalArc ellipticalArc;
            IxtadorPoint pointOnShape2;
            IxtadorBezierPath bezierPath;
            
            // A null list throws. With no selected shape, nothing is added and the items keep
            // their previous state.
            if (menus == null)
            {
                throw new ArgumentNullException(Resources.Framework.UI.Canvas.Actions_TheContextMenuIListInstanceCannotBeNull);
            }
            if (selectedShape != null)
            {
                // All three items are added on every call. The start-here item's Enabled flag is
                // then set from the shape type and the last stored click.
                if (menuInfoStart == null)
                    menuInfoStart = new ContextMenuItemInfo(Resources.ScanMaster_TbjMarkingsq, Resources.ScanMaster_StartMarkingFromHere, SlotForTbjMarkingsq);

                menus.Add(menuInfoStart);

                if (menuInfoReverseMarking == null)
                    menuInfoReverseMarking = new ContextMenuItemInfo(Resources.ScanMaster_ReverseMarking, Resources.ScanMaster_ReverseMarkingDirection, SlotForReverseMarkingDirection);

                menus.Add(menuInfoReverseMarking);

                if (menuInfoExit == null)
                    menuInfoExit = new ContextMenuItemInfo(Resources.ScanMaster_Exitord, Resources.ScanMaster_EndOrdering, SlotForExit);

                menus.Add(menuInfoExit);

                // Line: enabled only when the click is within the selection box of an overlay
                // point, that is, either end. The edit itself still acts only at the end point.
                if (selectedShape.ShapeType == IxtadorShapeType.Line)
                {
                    if (IsMouseLocationCloserToStartpointThanEndpoint(pointOfContextMenucall.X, pointOfContextMenucall.Y))
                    {
                        menuInfoStart.Enabled = false;
                    }
                    else
                    {
                        menuInfoStart.Enabled = true;
                    }
                }
                if (selectedShape.ShapeType == IxtadorShapeType.Polyline)
                {
                    polyline = (IxtadorPolyline)selectedShape;
                    // Closed polyline: enabled near any overlay vertex. Open polyline: enabled
                    // only near the last vertex, matching the rule the edit applies.
                    if (polyline.Closed)
                    {
                        if (IsMouseLocationCloserToStartpointThanEndpoint(pointOfContextMenucall.X, pointOfContextMenucall.Y))
                        {
                            menuInfoStart.Enabled = false;
                        }
                        else
                        {
                            menuInfoStart.Enabled = true;
                        }
                    }
                    else
                    {
                        pointOnShape = polyline.Vertices[polyline.Vertices.Count - 1];
                        if (isTwoPointInLimitedRegion(pointOnShape.X, pointOnShape.Y, pointOfContextMenucall.X, pointOfContextMenucall.Y))
                        {
                            menuInfoStart.Enabled = true;
                        }
                        else
                        {
                            menuInfoStart.Enabled = false;
                        }
                    }
                }
                if (selectedShape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    ellipticalArc = (IxtadorEllipticalArc)selectedShape;
                    // Elliptical arc: only a sweep of 360 in magnitude, compared with FloatEq, can
                    // start elsewhere, and only when the click lies within the selection box of
                    // its projection onto the ellipse.
                    if (Ixtador.Framework.Util.MathUtil.FloatEq(Math.Abs(ellipticalArc.SweepAngle), 360.0f))
                    {
                        pointOnShape2 = EllipseUtil.ClosestProjectedPointOnEllipse(ellipticalArc, new IxtadorPoint(pointOfContextMenucall.X, pointOfContextMenucall.Y));

                        if (isTwoPointInLimitedRegion(pointOnShape2.X, pointOnShape2.Y, pointOfContextMenucall.X, pointOfContextMenucall.Y))
                        {
                            menuInfoStart.Enabled = true;
                        }
                        else
                        {
                            menuInfoStart.Enabled = false;
                        }
                    }
                    else
                    {
                        menuInfoStart.Enabled = false;
                    }

                }
                if (selectedShape.ShapeType == IxtadorShapeType.BezierPath)
                {
                    bezierPath = (IxtadorBezierPath)selectedShape;
                    // A Bézier path counts as closed when its first and last control points have
                    // equal X and Y; an open one is always disabled.
                    if (bezierPath.ControlPoints[0].EqualXY(bezierPath.ControlPoints[bezierPath.ControlPoints.Count - 1]))
                    {
                        if (IsMouseLocationCloserToStartpointThanEndpoint(pointOfContextMenucall.X, pointOfContextMenucall.Y))
                        {
                            menuInfoStart.Enabled = false;
                        }
                        else
                        {
                            menuInfoStart.Enabled = true;
                        }
                    }
                    else
                    {
                        menuInfoStart.Enabled = false;
                    }
                }
                if (selectedShape.ShapeType == IxtadorShapeType.Path)
                {
                    // Path: only a closed path can start elsewhere, and only when the click is
                    // near one of the overlay points gathered from its subpaths.
                    if ((selectedShape as IxtadorPath).Closed)
                    {
                        if (IsMouseLocationCloserToStartpointThanEndpoint(pointOfContextMenucall.X, pointOfContextMenucall.Y))
                        {
                            menuInfoStart.Enabled = false;
                        }
                        else
                        {
                            menuInfoStart.Enabled = true;
                        }
                    }
                    else
                    {
                        menuInfoStart.Enabled = false;
                    }
                }
                if (selectedShape.ShapeType == IxtadorShapeType.Spiral)
                {
                    // Spiral: always disabled, since the start-here slot has no spiral case.
                    menuInfoStart.Enabled = false;
                }
                if (selectedShape.ShapeType == IxtadorShapeType.LeadInLeadOutShape)
                {
                    IxtadorPoint newStart;
                    IxtadorPoint newEnd;
                    LeadInLeadOutShape lileShape;

                    lileShape = (LeadInLeadOutShape)selectedShape;

                    newStart = new IxtadorPoint();
                    newEnd = new IxtadorPoint();
                    // Lead shape: disabled first, and enabled only when a lead curve exists and
                    // the click is near its combined end point. This is the same test the edit
                    // applies.
                    var ha = LeadInOutUtil.GetLeadInOutCurveStartEndPointXY(lileShape, act.Document.Units, newStart, newEnd);

                    menuInfoStart.Enabled = false;
                	if (ha)
                	{
	                    if (isTwoPointInLimitedRegion(newEnd.X, newEnd.Y, pointOfContextMenucall.X, pointOfContextMenucall.Y))
	                    {
	                        menuInfoStart.Enabled = true;
	                    }
	                }
                }
            }
        }
        #endregion

        #region Line 형상 처리

        private static IxtadorShape GetClickedShape(IxtadorPath path, int location)
        {
            IxtadorPoint temp;
            try
            {
                // Builds subpath number location as a standalone shape. Its start is copied into a
                // fresh point: the path start for 0, otherwise the previous subpath's end.
                // location must be below the subpath count.
                temp = new IxtadorPoint();
                if (location == 0)
                {
                    temp.Copy(path.StartPointOfPath);
                }
                else
                {
                    temp.Copy(path.SubpathList[location - 1].SubpathEndPoint);
                }
                return path.SubpathList[location].GetShape(temp);            //Subpath Class 내부의 GetShape 함수.
            }
            catch (Exception ex)
            { throw ex; }
        }
        #endregion

        /// <summary>
        /// 선택된 도형을 확인하고 도형 선택 액션을 시작한다.
        /// </summary>
        /// <param name="actReceiver"></param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // The receiver is stored first because JudgeSelectableShape reads the document through
            // it. A preselected shape is adopted only if it is the first selected shape and passes
            // both filters. The canvas selection is then cleared.
            act = actReceiver;
            pointOfContextMenucall = new IxtadorPoint();
            if (actReceiver.SelectedShapes.Count > 0)
            {
                if (IsDrawShape(actReceiver.SelectedShapes[0]))
                    if (JudgeSelectableShape(actReceiver.SelectedShapes[0]))
                        selectedShape = actReceiver.SelectedShapes[0];
            }

            actReceiver.ClearSelectedShapes();
            // The sub-action takes one arbitrary shape per pick without hover highlighting. The
            // completion handler is attached before the push, so the first pick reaches
            // SelectionCallbackHandler.
            sga = actReceiver.CreateShapeGettingAction();
            sga.ValidSelectionMethod = SelectionMethods.OneShape;
            sga.MultipleSelectionEnabled = false;
            sga.HighlightShapesAtMouseMove = false;
                                                   
            sga.ActionCompleted += this.SelectionCallbackHandler;
            sga.SelectionTypesEnabled = (SelectionType.ArbitraryShape);

            actReceiver.PushAction(sga);
            sga.Initialize(actReceiver);
            actReceiver.InvalidateView(InvalidateViewLevels.AllLayers);

        }

        /// <summary>
        /// 키보드 이벤트에 반응하는 기능
        /// </summary>
        /// <param name="keyEventArgs"></param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(Resources.General_KeyEventArgs);
            }

            // Z ends the action and marks the key as handled; other keys pass through untouched.
            switch (keyEventArgs.KeyCode)
            {
                case System.Windows.Input.Key.Z:
                    {
                        Terminate();
                        keyEventArgs.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// 키보드 이벤트에 반응하는 기능
        /// </summary>
        /// <param name="keyEventArgs"></param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// 마우스 누르기
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // Every press writes its position into the shared click point that the menu checks and
            // the edits read. Left and right presses are also marked handled; other buttons only
            // update the position.
            pointOfContextMenucall.X = mouseEventArgs.X;
            pointOfContextMenucall.Y = mouseEventArgs.Y;

            if (mouseEventArgs.Button == System.Windows.Input.MouseButton.Left)
            {
                mouseEventArgs.Handled = true;
            }
            else if (mouseEventArgs.Button == System.Windows.Input.MouseButton.Right)
            {
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// 마우스 이동
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 마우스 누르기 끝
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 마우스 휠
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void Terminate()
        {
            // The sub-action is stopped first, then listeners are told that this action has
            // completed, and finally the view is repainted.
            if (sga != null)
            {
                sga.Terminate();
            }

            if (ActionCompleted != null)
                ActionCompleted(this, new ActionResultEventArgs(false, true));

            act.InvalidateView(InvalidateViewLevels.AllLayers);
        }
    }
}
