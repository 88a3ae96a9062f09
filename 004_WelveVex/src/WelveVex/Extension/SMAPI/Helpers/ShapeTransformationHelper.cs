/*
 * Joins a polyline to a Bezier path, an elliptical arc or a line, producing one combined path or
 * polyline. The joining depends on two enums. MarkingRelation (Inside, Middleline, Outside,
 * Beforeline) sets which end of each piece meets the other and whether the polyline points are
 * reversed. ClosingOption decides whether an end point of the polyline is dropped. For arcs and
 * lines, Automatic first tries CreatePath or CreatePolyline with ConnectionMode.Automatic and
 * falls back to the open layout when that returns null. The line overload dispatches on the
 * runtime shape type, and every overload returns null when its preconditions or enum branches are
 * not met.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;


namespace WelveVex.Extension.SMAPI.Helpers
{
    sealed partial class ShapeTransformationHelper
    {
		/// <summary>
		/// Calculates the correct shape defined by the BezierPath to the Polyline
		/// </summary>
		static private IxtadorShape CalculateTransformation(IxtadorPolyline polyline, IxtadorBezierPath bezierPath, MarkingRelation markingRelation, ClosingOption closingOption, ShapeDefinitionReference shapeDefinitionReference) 
		{
			// Stays null, and is returned as null, when there are fewer than 3 control points or
			// fewer than 2 polyline points, or when markingRelation or closingOption matches no
			// branch below.
			IxtadorPath path = null;
			// The loops below read this list in groups of four, each group becoming one cubic
			// BezierSubpath. Element 0 is used as the Bezier start and the last element as the
			// Bezier end.
			IList<IxtadorPoint> bezierControlpoints = BezierHelper.CalculateControlPoints(bezierPath);
			List<IxtadorPoint> numberSequence = polyline.Points;
			// Both counts are checked before any indexing. This guarantees that
			// bezierControlpoints[0] and bezierControlpoints[Count - 1] exist and that RemoveAt on
			// a copy of the polyline still leaves at least one point.
			if ((bezierControlpoints.Count >= 3) && (numberSequence.Count >= 2))
			{
                // Holds the points of the single PolylineSubpath that every branch builds. Each
                // branch adds to it in a different order.
                List<IxtadorPoint> newNumberSequencePoints = new List<IxtadorPoint>();
                if (markingRelation == MarkingRelation.Inside)
				{
					// In this overload Automatic makes no CreatePath attempt and builds exactly
					// the same layout as OpenPath.
					if (closingOption == ClosingOption.Automatic || closingOption == ClosingOption.OpenPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						// Copies before reversing so that polyline.Points itself is left in its
						// original order.
						List<IxtadorPoint> reverseNumberSequencePoints = new List<IxtadorPoint>(numberSequence);
						reverseNumberSequencePoints.Reverse();
						newNumberSequencePoints.AddRange(reverseNumberSequencePoints);
						// With polyline [A, B, C] and control points P0..P3, the list becomes C,
						// B, A, P0. The polyline runs backwards into the Bezier start, and the
						// Bezier segments then follow from P0.
						newNumberSequencePoints.Add(ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[0]));
						// The start point is the first entry of the reversed list, which is the
						// polyline's last point (C in the example).
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(newNumberSequencePoints[0]);
						PolylineSubpath polylineSubpathPath = new PolylineSubpath(newNumberSequencePoints);
						path.Subpaths.Add(polylineSubpathPath);

						// The loop steps by four while four points remain. With 7 control points
						// only i = 0 runs and the last 3 points are skipped. With exactly 3
						// control points the loop body never runs, so the path gets no Bezier
						// subpath at all.
						for (int i = 0; i <= bezierControlpoints.Count - 4; i = i + 4)
						{
							IxtadorPoint point1 = bezierControlpoints[i];
							IxtadorPoint point2 = bezierControlpoints[i + 1];
							IxtadorPoint point3 = bezierControlpoints[i + 2];
							IxtadorPoint point4 = bezierControlpoints[i + 3];
							BezierSubpath bezierSubpath = new BezierSubpath(point1, point2, point3, point4);
							path.Subpaths.Add(bezierSubpath);
						}
					}
					else if (closingOption == ClosingOption.ClosedPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						List<IxtadorPoint> reverseNumberSequencePoints = new List<IxtadorPoint>(numberSequence);
						// Removing the first polyline point before reversing drops it from the
						// result. [A, B, C] becomes [B, C], then C, B, P0.
						reverseNumberSequencePoints.RemoveAt(0);
						reverseNumberSequencePoints.Reverse();
						newNumberSequencePoints.AddRange(reverseNumberSequencePoints);
						newNumberSequencePoints.Add(ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[0]));
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(newNumberSequencePoints[0]);
						PolylineSubpath polylineSubpathPath = new PolylineSubpath(newNumberSequencePoints);
						path.Subpaths.Add(polylineSubpathPath);

						for (int i = 0; i <= bezierControlpoints.Count - 4; i = i + 4)
						{
							IxtadorPoint point1 = bezierControlpoints[i];
							IxtadorPoint point2 = bezierControlpoints[i + 1];
							IxtadorPoint point3 = bezierControlpoints[i + 2];
							IxtadorPoint point4 = bezierControlpoints[i + 3];
							BezierSubpath bezierSubpath = new BezierSubpath(point1, point2, point3, point4);
							path.Subpaths.Add(bezierSubpath);
						}
					}
				}
				else if (markingRelation == MarkingRelation.Middleline)
				{
					if (closingOption == ClosingOption.Automatic || closingOption == ClosingOption.OpenPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						// For Middleline the Bezier segments are added first, so the path starts
						// on the Bezier and ends on the polyline.
						for (int i = 0; i <= bezierControlpoints.Count - 4; i = i + 4)
						{
							IxtadorPoint point1 = bezierControlpoints[i];
							IxtadorPoint point2 = bezierControlpoints[i + 1];
							IxtadorPoint point3 = bezierControlpoints[i + 2];
							IxtadorPoint point4 = bezierControlpoints[i + 3];
							BezierSubpath bezierSubpath = new BezierSubpath(point1, point2, point3, point4);
							path.Subpaths.Add(bezierSubpath);
						}

						// The start point is control point 0, which is where the first
						// BezierSubpath begins.
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[0]);
						// The polyline subpath starts at the last element of the control point
						// list, so it continues from the Bezier end.
						newNumberSequencePoints.Add(ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[bezierControlpoints.Count - 1]));
						List<IxtadorPoint> numberSequencePoints = new List<IxtadorPoint>(numberSequence);
						// With [A, B, C] the polyline subpath is P_last, A, B, C, with the
						// polyline kept in its original order.
						newNumberSequencePoints.AddRange(numberSequencePoints);
						PolylineSubpath polylineSubpathPath = new PolylineSubpath(newNumberSequencePoints);
						path.Subpaths.Add(polylineSubpathPath);
					}
					else if (closingOption == ClosingOption.ClosedPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						for (int i = 0; i <= bezierControlpoints.Count - 4; i = i + 4)
						{
							IxtadorPoint point1 = bezierControlpoints[i];
							IxtadorPoint point2 = bezierControlpoints[i + 1];
							IxtadorPoint point3 = bezierControlpoints[i + 2];
							IxtadorPoint point4 = bezierControlpoints[i + 3];
							BezierSubpath bezierSubpath = new BezierSubpath(point1, point2, point3, point4);
							path.Subpaths.Add(bezierSubpath);
						}

						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[0]);
						newNumberSequencePoints.Add(ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[bezierControlpoints.Count - 1]));
						List<IxtadorPoint> numberSequencePoints = new List<IxtadorPoint>(numberSequence);
						// ClosedPath drops the polyline's first point, giving P_last, B, C for [A,
						// B, C].
						numberSequencePoints.RemoveAt(0);
						newNumberSequencePoints.AddRange(numberSequencePoints);
						PolylineSubpath polylineSubpathPath = new PolylineSubpath(newNumberSequencePoints);
						path.Subpaths.Add(polylineSubpathPath);
					}
				}
				else if (markingRelation == MarkingRelation.Outside)
				{
					if (closingOption == ClosingOption.Automatic || closingOption == ClosingOption.OpenPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						List<IxtadorPoint> numberSequencePoints = new List<IxtadorPoint>(numberSequence);
						// Outside keeps the polyline order and puts it first. [A, B, C] with P0
						// becomes A, B, C, P0, and the path starts at A.
						newNumberSequencePoints.AddRange(numberSequencePoints);
						newNumberSequencePoints.Add(ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[0]));
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(newNumberSequencePoints[0]);
						PolylineSubpath polylineSubpathPath = new PolylineSubpath(newNumberSequencePoints);
						path.Subpaths.Add(polylineSubpathPath);
						for (int i = 0; i <= bezierControlpoints.Count - 4; i = i + 4)
						{
							IxtadorPoint point1 = bezierControlpoints[i];
							IxtadorPoint point2 = bezierControlpoints[i + 1];
							IxtadorPoint point3 = bezierControlpoints[i + 2];
							IxtadorPoint point4 = bezierControlpoints[i + 3];
							BezierSubpath bezierSubpath = new BezierSubpath(point1, point2, point3, point4);
							path.Subpaths.Add(bezierSubpath);
						}
					}
					else if (closingOption == ClosingOption.ClosedPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						List<IxtadorPoint> numberSequencePoints = new List<IxtadorPoint>(numberSequence);
						// ClosedPath drops the polyline's last point, giving A, B, P0 for [A, B,
						// C].
						numberSequencePoints.RemoveAt(numberSequencePoints.Count - 1);
						newNumberSequencePoints.AddRange(numberSequencePoints);
						newNumberSequencePoints.Add(ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[0]));
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(newNumberSequencePoints[0]);
						PolylineSubpath polylineSubpathPath = new PolylineSubpath(newNumberSequencePoints);
						path.Subpaths.Add(polylineSubpathPath);
						for (int i = 0; i <= bezierControlpoints.Count - 4; i = i + 4)
						{
							IxtadorPoint point1 = bezierControlpoints[i];
							IxtadorPoint point2 = bezierControlpoints[i + 1];
							IxtadorPoint point3 = bezierControlpoints[i + 2];
							IxtadorPoint point4 = bezierControlpoints[i + 3];
							BezierSubpath bezierSubpath = new BezierSubpath(point1, point2, point3, point4);
							path.Subpaths.Add(bezierSubpath);
						}
					}
				}
				else if (markingRelation == MarkingRelation.Beforeline)
				{
					if (closingOption == ClosingOption.Automatic || closingOption == ClosingOption.OpenPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						// Beforeline, like Middleline, begins with the Bezier segments and then
						// returns along the polyline.
						for (int i = 0; i <= bezierControlpoints.Count - 4; i = i + 4)
						{
							IxtadorPoint point1 = bezierControlpoints[i];
							IxtadorPoint point2 = bezierControlpoints[i + 1];
							IxtadorPoint point3 = bezierControlpoints[i + 2];
							IxtadorPoint point4 = bezierControlpoints[i + 3];
							BezierSubpath bezierSubpath = new BezierSubpath(point1, point2, point3, point4);
							path.Subpaths.Add(bezierSubpath);
						}
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[0]);
						newNumberSequencePoints.Add(ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[bezierControlpoints.Count - 1]));
						List<IxtadorPoint> reverseNumberSequencePoints = new List<IxtadorPoint>(numberSequence);
						reverseNumberSequencePoints.Reverse();
						// The reversed polyline follows the Bezier end point. [A, B, C] gives
						// P_last, C, B, A.
						newNumberSequencePoints.AddRange(reverseNumberSequencePoints);
						PolylineSubpath polylineSubpathPath = new PolylineSubpath(newNumberSequencePoints);
						path.Subpaths.Add(polylineSubpathPath);
                    }
					else if (closingOption == ClosingOption.ClosedPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						for (int i = 0; i <= bezierControlpoints.Count - 4; i = i + 4)
						{
							IxtadorPoint point1 = bezierControlpoints[i];
							IxtadorPoint point2 = bezierControlpoints[i + 1];
							IxtadorPoint point3 = bezierControlpoints[i + 2];
							IxtadorPoint point4 = bezierControlpoints[i + 3];
							BezierSubpath bezierSubpath = new BezierSubpath(point1, point2, point3, point4);
							path.Subpaths.Add(bezierSubpath);
						}
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[0]);
						newNumberSequencePoints.Add(ConverterHelper.ConvertToIxtadorPoint(bezierControlpoints[bezierControlpoints.Count - 1]));
						List<IxtadorPoint> reverseNumberSequencePoints = new List<IxtadorPoint>(numberSequence);
						// Removing the last point before reversing gives [A, B], then B, A, so the
						// subpath is P_last, B, A.
						reverseNumberSequencePoints.RemoveAt(reverseNumberSequencePoints.Count - 1);
						reverseNumberSequencePoints.Reverse();
						newNumberSequencePoints.AddRange(reverseNumberSequencePoints);
						PolylineSubpath polylineSubpathPath = new PolylineSubpath(newNumberSequencePoints);
						path.Subpaths.Add(polylineSubpathPath);
					}
				}
			}
			// Returned as the IxtadorShape base type. Callers receive null in the cases noted
			// where path is declared.
			return path;
		}

		/// <summary>
		/// Calculates the correct shape defined by the Ellipticalarc to the Polyline
		/// </summary>
		static private IxtadorShape CalculateTransformation(IxtadorPolyline polyline, IxtadorEllipticalArc ellipticalArc, MarkingRelation markingRelation, float offset, ClosingOption closingOption, ShapeDefinitionReference shapeDefinitionReference) 
		{
			// Holds null unless a branch below assigns it. In the Automatic branches it may be a
			// path returned by CreatePath.
			IxtadorPath path = null;
			// Collects the arc subpath and polyline subpath in drawing order.
			// PathHelper.AddSubpath then attaches the whole list to the path in one call.
			List<Subpath> subpathList = new List<Subpath>();
			// Needs at least two polyline points. With fewer, or with an unmatched
			// markingRelation, null is returned.
			if (polyline.Points.Count > 1 && polyline.Points.Count > 0)
			{
				// firstPoint is where the arc begins, at StartAngle. lastPoint is where it ends,
				// at StartAngle + SweepAngle. These are the points where the polyline is joined to
				// the arc.
				IxtadorPoint firstPoint = GetPointOnEllipse(ellipticalArc, ellipticalArc.StartAngle);
				IxtadorPoint lastPoint = GetPointOnEllipse(ellipticalArc, ellipticalArc.StartAngle + ellipticalArc.SweepAngle);

				if (markingRelation == MarkingRelation.Inside)
				{
					// Automatic first asks CreatePath to connect the two shapes. If that returns a
					// path, the open and closed branches below are both skipped and that path is
					// returned as is.
					if (closingOption == ClosingOption.Automatic)
					{
						path = CreatePath(polyline, ellipticalArc, offset, ConnectionMode.Automatic);
					}
					// OpenPath, and Automatic when CreatePath gave null, share this layout.
					if (closingOption == ClosingOption.OpenPath || (path == null && closingOption == ClosingOption.Automatic))
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						List<IxtadorPoint> newList = new List<IxtadorPoint>(polyline.Points);
						newList.Reverse();
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(newList[0]);
						// Polyline [A, B, C] becomes C, B, A, F, where F is the arc start. The
						// path starts at C and then follows the arc from F.
						newList.Add(ConverterHelper.ConvertToIxtadorPoint(firstPoint));
						PolylineSubpath polylineSubpath = new PolylineSubpath(newList);
						subpathList.Add(polylineSubpath);
						// The subpath wraps a clone, so the path does not hold the caller's arc
						// object.
						EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
						subpathList.Add(ellipticalArcSubpath);
						PathHelper.AddSubpath(path, subpathList);
					}
					else if (closingOption == ClosingOption.ClosedPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						List<IxtadorPoint> newList = new List<IxtadorPoint>(polyline.Points);
						// Dropping the first polyline point before reversing gives C, B, F for [A,
						// B, C], still starting at C.
						newList.RemoveAt(0);
						newList.Reverse();
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(newList[0]);
						newList.Add(ConverterHelper.ConvertToIxtadorPoint(firstPoint));
						PolylineSubpath polylineSubpath = new PolylineSubpath(newList);
						subpathList.Add(polylineSubpath);
						EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
						subpathList.Add(ellipticalArcSubpath);
						PathHelper.AddSubpath(path, subpathList);
					}
				}
				else if (markingRelation == MarkingRelation.Middleline)
				{
					if (closingOption == ClosingOption.Automatic)
					{
						path = CreatePath(polyline, ellipticalArc, offset, ConnectionMode.Automatic);
					}
					if (closingOption == ClosingOption.OpenPath || (path == null && closingOption == ClosingOption.Automatic))
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						// Middleline starts on the arc at its start point and draws the arc before
						// the polyline.
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(firstPoint);
						EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
						subpathList.Add(ellipticalArcSubpath);
						List<IxtadorPoint> newList = new List<IxtadorPoint>(polyline.Points);
						newList.Add(ConverterHelper.ConvertToIxtadorPoint(lastPoint));
						// Appending the arc end L and then reversing gives L, C, B, A. The
						// polyline subpath therefore leaves from the arc end and runs back through
						// the polyline.
						newList.Reverse();
						PolylineSubpath polylineSubpath = new PolylineSubpath(newList);
						subpathList.Add(polylineSubpath);
						PathHelper.AddSubpath(path, subpathList);
					}
					else if (closingOption == ClosingOption.ClosedPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(firstPoint);
						EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
						subpathList.Add(ellipticalArcSubpath);
						List<IxtadorPoint> newList = new List<IxtadorPoint>(polyline.Points);
						// ClosedPath drops the polyline's last point before L is appended, giving
						// L, B, A for [A, B, C].
						newList.RemoveAt(newList.Count - 1);
						newList.Add(ConverterHelper.ConvertToIxtadorPoint(lastPoint));
						newList.Reverse();
						PolylineSubpath polylineSubpath = new PolylineSubpath(newList);
						subpathList.Add(polylineSubpath);
						PathHelper.AddSubpath(path, subpathList);
					}
				}
				else if (markingRelation == MarkingRelation.Outside)
				{
					if (closingOption == ClosingOption.Automatic)
					{
						path = CreatePath(polyline, ellipticalArc, offset, ConnectionMode.Automatic);
					}
					if (closingOption == ClosingOption.OpenPath || (path == null && closingOption == ClosingOption.Automatic))
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(firstPoint);
						EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
						subpathList.Add(ellipticalArcSubpath);
						List<IxtadorPoint> newList = new List<IxtadorPoint>();
						newList.Add(ConverterHelper.ConvertToIxtadorPoint(lastPoint));
						// Outside draws the arc and then continues from its end L through the
						// polyline in original order: L, A, B, C.
						newList.AddRange(new List<IxtadorPoint>(polyline.Points));
						PolylineSubpath polylineSubpath = new PolylineSubpath(newList);
						subpathList.Add(polylineSubpath);
						PathHelper.AddSubpath(path, subpathList);
					}
					else if (closingOption == ClosingOption.ClosedPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(firstPoint);
						EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
						subpathList.Add(ellipticalArcSubpath);
						List<IxtadorPoint> newList = new List<IxtadorPoint>();
						newList.Add(ConverterHelper.ConvertToIxtadorPoint(lastPoint));
						newList.AddRange(new List<IxtadorPoint>(polyline.Points));
						// Index 0 here is L, the arc end just inserted. For [A, B, C] the polyline
						// subpath is therefore A, B, C.
						newList.RemoveAt(0);
						PolylineSubpath polylineSubpath = new PolylineSubpath(newList);
						subpathList.Add(polylineSubpath);
						PathHelper.AddSubpath(path, subpathList);
					}
				}
				else if (markingRelation == MarkingRelation.Beforeline)
				{
					if (closingOption == ClosingOption.Automatic)
					{
						path = CreatePath(polyline, ellipticalArc, offset, ConnectionMode.Automatic);
					}
					if (closingOption == ClosingOption.OpenPath || (path == null && closingOption == ClosingOption.Automatic))
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						List<IxtadorPoint> newList = new List<IxtadorPoint>(polyline.Points);
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(newList[0]);
						// Beforeline keeps the polyline order, starts at its first point and ends
						// at the arc start F: A, B, C, F, and then the arc.
						newList.Add(ConverterHelper.ConvertToIxtadorPoint(firstPoint));
						PolylineSubpath polylineSubpath = new PolylineSubpath(newList);
						subpathList.Add(polylineSubpath);
						EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
						subpathList.Add(ellipticalArcSubpath);
						PathHelper.AddSubpath(path, subpathList);
					}
					else if (closingOption == ClosingOption.ClosedPath)
					{
						path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						List<IxtadorPoint> newList = new List<IxtadorPoint>(polyline.Points);
						// ClosedPath drops the polyline's last point, giving A, B, F for [A, B,
						// C].
						newList.RemoveAt(newList.Count - 1);
						path.StartPoint = ConverterHelper.ConvertToIxtadorPoint(newList[0]);
						newList.Add(ConverterHelper.ConvertToIxtadorPoint(firstPoint));
						PolylineSubpath polylineSubpath = new PolylineSubpath(newList);
						subpathList.Add(polylineSubpath);
						EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
						subpathList.Add(ellipticalArcSubpath);
						PathHelper.AddSubpath(path, subpathList);
					}
				}
			}
			// Returned as the IxtadorShape base type, and null in the cases noted above.
			return path;
		}

		/// <summary>
		/// Calculates the correct shape defined by the Line to the shape
		/// </summary>
		static private IxtadorShape CalculateTransformation(IxtadorLine newLine, IxtadorShape shape, MarkingRelation markingRelation, float offset, ClosingOption closingOption, ShapeDefinitionReference shapeDefinitionReference) 
		{
			// Picks the overload by the shape's reported type, not by its static type, and casts
			// to match. The result of that overload is returned unchanged.
			switch (ShapeHelper.GetShapeType(shape))
			{
				case IxtadorShapeType.Polyline:
					return CalculateTransformation(newLine, (IxtadorPolyline)shape, markingRelation, offset, closingOption, shapeDefinitionReference);
				case IxtadorShapeType.Line:
					return CalculateTransformation(newLine, (IxtadorLine)shape, markingRelation, offset, closingOption, shapeDefinitionReference);
				case IxtadorShapeType.EllipticalArc:
					return CalculateTransformation(newLine, (IxtadorEllipticalArc)shape, markingRelation, offset, closingOption, shapeDefinitionReference);
				case IxtadorShapeType.Path:
					return CalculateTransformation(newLine, (IxtadorPath)shape, markingRelation, offset, closingOption, shapeDefinitionReference);
				case IxtadorShapeType.BezierPath:
					// The Bezier overload takes no offset argument, so offset is not passed on for
					// this case.
					return CalculateTransformation(newLine, (IxtadorBezierPath)shape, markingRelation, closingOption, shapeDefinitionReference);
				default:
					// Any other shape type yields null.
					return null;
			}
		}

		/// <summary>
		/// Calculates the correct shape defined by the Line to the Polyline
		/// </summary>
		static private IxtadorShape CalculateTransformation(IxtadorLine newLine, IxtadorPolyline polyline, MarkingRelation markingRelation, float offset, ClosingOption closingOption, ShapeDefinitionReference shapeDefinitionReference) 
		{
			// Stays null if the polyline has fewer than two points, or if markingRelation matches
			// no branch.
			IxtadorPolyline polylineTemp = null;
			// At least two points are required. This also keeps the indices Points[1] and
			// Points[Count - 2] used below in range.
			if ((polyline.Points.Count > 1) && (polyline.Points.Count > 0))
			{
				// Four differences between the line's end points and the polyline's end points.
				// fieldXFirst and fieldXLast compare Point1 with the first and last polyline
				// point. fieldYFirst and fieldYLast compare Point2 with them. Each marking
				// relation tests exactly one of these four.
				float fieldXFirst = MathematicHelper.GetDifferenceOfPoints(newLine.Point1, polyline.Points[0]);
				float fieldXLast = MathematicHelper.GetDifferenceOfPoints(newLine.Point1, polyline.Points[polyline.Points.Count - 1]);
				float fieldYFirst = MathematicHelper.GetDifferenceOfPoints(newLine.Point2, polyline.Points[0]);
				float fieldYLast = MathematicHelper.GetDifferenceOfPoints(newLine.Point2, polyline.Points[polyline.Points.Count - 1]);

				if (markingRelation == MarkingRelation.Inside)
				{
					// The test is an exact float comparison with zero. Any nonzero difference,
					// however small, takes the else branch.
					if (fieldXFirst == 0)
					{
						if (closingOption == ClosingOption.Automatic)
						{
							// Automatic first asks CreatePolyline to connect the shapes. A
							// non-null result skips both branches below and is returned.
							polylineTemp = CreatePolyline(newLine, polyline, offset, shapeDefinitionReference, ConnectionMode.Automatic);
						}
						// These are separate ifs, not else-ifs. Since closingOption can hold only
						// one value, at most one of the two layouts is built.
						if (closingOption == ClosingOption.OpenPath || (polylineTemp == null && closingOption == ClosingOption.Automatic))
						{
							polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point2));
							// Polyline [A, B, C] gives P2, P1, A, B, C: the line is traversed from
							// Point2 to Point1 and then into the polyline.
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point1));
							List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
							polylineTemp.Points.AddRange(numberSequence);
						}
						if (closingOption == ClosingOption.ClosedPath)
						{
							polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point2));
							List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
							// ClosedPath leaves out Point1 and gives P2, A, B, C.
							polylineTemp.Points.AddRange(numberSequence);
						}
					}
					else
					{
						polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
						List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
						polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point2));
						// When the difference is not zero, the result is P2, A, B, C whatever the
						// closing option is, and Automatic makes no CreatePolyline attempt.
						polylineTemp.Points.AddRange(numberSequence);
						if (closingOption == ClosingOption.ClosedPath )
						{
							// For ClosedPath two further overloads are called, the first with the
							// line and the polyline's first segment (A to B). Their return values
							// are not kept, and polylineTemp is what gets returned.
							CalculateTransformation(newLine.Point1, newLine.Point2, polyline.Points[0], polyline.Points[1], newLine.Point1, null, shapeDefinitionReference);
							CalculateTransformation(polylineTemp, markingRelation, shapeDefinitionReference);
						}
					}
				}
				else if (markingRelation == MarkingRelation.Middleline)
				{
					// Middleline tests Point1 against the polyline's last point.
					if (fieldXLast == 0)
					{
						if (closingOption == ClosingOption.Automatic)
						{
							polylineTemp = CreatePolyline(newLine, polyline, offset, shapeDefinitionReference, ConnectionMode.Automatic);
						}
						if (closingOption == ClosingOption.OpenPath || (polylineTemp == null && closingOption == ClosingOption.Automatic))
						{
							polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point2));
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point1));
							List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
							numberSequence.Reverse();
							// The polyline is reversed, so [A, B, C] gives P2, P1, C, B, A.
							polylineTemp.Points.AddRange(numberSequence);
						}
						if (closingOption == ClosingOption.ClosedPath)
						{
							polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point2));
							List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
							numberSequence.Reverse();
							// ClosedPath leaves out Point1 and gives P2, C, B, A.
							polylineTemp.Points.AddRange(numberSequence);
						}
					}
					else
					{
						polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
						List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
						polylineTemp.Points.AddRange(numberSequence);
						// Otherwise the polyline keeps its order and Point2 is appended: A, B, C,
						// P2.
						polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point2));
						if (closingOption == ClosingOption.ClosedPath )
						{
							// Passes the polyline's last segment in reverse, last point then
							// second to last (C then B). Index Count - 2 exists because at least
							// two points were required.
							CalculateTransformation(newLine.Point1, newLine.Point2, polyline.Points[polyline.Points.Count - 1], polyline.Points[polyline.Points.Count - 2], newLine.Point1, null, shapeDefinitionReference);
							CalculateTransformation(polylineTemp, markingRelation, shapeDefinitionReference);
						}
					}
				}
				else if (markingRelation == MarkingRelation.Outside)
				{
					// Outside tests Point2 against the polyline's first point.
					if (fieldYFirst == 0)
					{
						if (closingOption == ClosingOption.Automatic)
						{
							polylineTemp = CreatePolyline(newLine, polyline, offset, shapeDefinitionReference, ConnectionMode.Automatic);
						}
						if (closingOption == ClosingOption.OpenPath || (polylineTemp == null && closingOption == ClosingOption.Automatic))
						{
							polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point1));
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point2));
							List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
							// The line is traversed from Point1 to Point2 and then into the
							// polyline: P1, P2, A, B, C.
							polylineTemp.Points.AddRange(numberSequence);
						}
						if (closingOption == ClosingOption.ClosedPath)
						{
							polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point1));
							List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
							// ClosedPath leaves out Point2 and gives P1, A, B, C.
							polylineTemp.Points.AddRange(numberSequence);
						}
					}
					else
					{
						polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
						List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
						polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point1));
						// Otherwise Point1 is put before the polyline in its original order: P1,
						// A, B, C.
						polylineTemp.Points.AddRange(numberSequence);
						if (closingOption == ClosingOption.ClosedPath )
						{
							// Line end points are passed in swapped order compared with the Inside
							// case, Point2 before Point1, together with the first segment A to B.
							CalculateTransformation(newLine.Point2, newLine.Point1, polyline.Points[0], polyline.Points[1], newLine.Point2, null, shapeDefinitionReference);
							CalculateTransformation(polylineTemp, markingRelation, shapeDefinitionReference);
						}
					}
				}
				else if (markingRelation == MarkingRelation.Beforeline)
				{
					// Beforeline tests Point2 against the polyline's last point.
					if (fieldYLast == 0)
					{
						if (closingOption == ClosingOption.Automatic)
						{
							polylineTemp = CreatePolyline(newLine, polyline, offset, shapeDefinitionReference, ConnectionMode.Automatic);
						}
						if (closingOption == ClosingOption.OpenPath || (polylineTemp == null && closingOption == ClosingOption.Automatic))
						{
							polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point1));
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point2));
							List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
							numberSequence.Reverse();
							// The reversed polyline follows the line: P1, P2, C, B, A.
							polylineTemp.Points.AddRange(numberSequence);
						}
						if (closingOption == ClosingOption.ClosedPath)
						{
							polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
							polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point1));
							List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
							numberSequence.Reverse();
							// ClosedPath leaves out Point2 and gives P1, C, B, A.
							polylineTemp.Points.AddRange(numberSequence);
						}
					}
					else
					{
						polylineTemp = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
						List<IxtadorPoint> numberSequence = new List<IxtadorPoint>(polyline.Points);
						polylineTemp.Points.AddRange(numberSequence);
						// Otherwise Point1 is appended after the polyline in original order: A, B,
						// C, P1.
						polylineTemp.Points.Add(ConverterHelper.ConvertToIxtadorPoint(newLine.Point1));
						if (closingOption == ClosingOption.ClosedPath)
						{
							// Uses swapped line end points (Point2 first) with the last segment
							// reversed (C then B). As in the other ClosedPath cases, the return
							// values are discarded.
							CalculateTransformation(newLine.Point2, newLine.Point1, polyline.Points[polyline.Points.Count - 1], polyline.Points[polyline.Points.Count - 2], newLine.Point2, null, shapeDefinitionReference);
							CalculateTransformation(polylineTemp, markingRelation, shapeDefinitionReference);
						}
					}
				}
			}
			// Returned as IxtadorShape. It is null when no branch produced a polyline, for example
			// an unmatched closingOption in a zero-difference branch.
			return polylineTemp;
		}
	}
}
