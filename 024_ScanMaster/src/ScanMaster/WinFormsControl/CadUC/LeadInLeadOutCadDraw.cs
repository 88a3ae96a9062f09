/*
 * Draws the lead-in and lead-out preview for a contour on a CAD canvas, with arrow hotspots that
 * show the direction of travel. DrawLeadInLeadOut is the entry point. For a LeadInLeadOut shape it
 * uses the stored properties and resulting lead shapes; for a plain polyline or path it first
 * generates properties and lead shapes. DrawShapeHotspots sets the editing color and asks
 * DrawResultHotspots for a green lead-in arrow and a blue lead-out arrow. Only if that reports
 * success does it add a direction arrow on the contour near its start point. Every arrow size is
 * the environment's hotspot pixel size converted to drawing units by DistanceToReal.
 */
using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data;
using ScanMaster.Data.LILO;
using ScanMaster.Data.Shapes;

namespace ScanMaster.WinFormsControl.CadUC
{
	/// <summary>
	/// Stateless helper: every member is static and works only on its arguments, so calls need no
	/// particular order.
	/// </summary>
	internal static class LeadInLeadOutCadDraw
	{
		/// <summary>
		/// The editing color is set before the null check, so it stays applied even when this
		/// method returns without drawing.
		/// </summary>
		private static void DrawShapeHotspots(IActionReceiver receiver, IShapeDraw draw, IxtadorShape shape, LILOProperties properties, IxtadorShape leadInShape, IxtadorShape leadOutShape)
		{
			int editingColor = receiver.Environment.EditingShapeColor;
			draw.SetDrawingColor(editingColor);
			if (properties == null || properties.ResultLeadInOutData == null)
			{
				return;
			}

			// Shapes that are neither Polyline nor Path get only the color change.
			if (shape.ShapeType == IxtadorShape.Type.Polyline)
			{
				IxtadorPolyline polyline = (IxtadorPolyline)(object)shape;
				// The start point comes from the segment index and parameter value stored in
				// StartParameter.
				IxtadorPoint polylineStartPoint = PolylineUtil.PointOnPolyline(polyline, new PolylineParameter(properties.StartParameter.SegmentIndex, (double)properties.StartParameter.ParameterValue));
				PolylineUtil.PointOnPolyline(polyline, new PolylineParameter(properties.EndParameter.SegmentIndex, (double)properties.EndParameter.ParameterValue));
				IxtadorPoint startVertex = polyline.Vertices[(properties.StartParameter.SegmentIndex + 0) % polyline.Vertices.Count];
				IxtadorPoint endVertex = polyline.Vertices[(properties.EndParameter.SegmentIndex + 1) % polyline.Vertices.Count];
				// The modulo wraps the last segment to vertex 0. With 4 vertices and start segment
				// 3, the next vertex is index 0, which closes the loop.
				IxtadorPoint nextVertex = polyline.Vertices[(properties.StartParameter.SegmentIndex + 1) % polyline.Vertices.Count];
				if (properties.ResultLeadInOutData != null && DrawResultHotspots(receiver, draw, properties.ResultLeadInOutData, leadInShape, leadOutShape))
				{
					// The contour arrow sits midway between the start point and the end vertex of
					// its segment, pointing along the segment.
					DrawDirectionArrow(receiver, draw, polylineStartPoint, nextVertex);
				}
			}
			else if (shape.ShapeType == IxtadorShape.Type.Path)
			{
				IxtadorPath path = (IxtadorPath)(object)shape;
				int startSubpathIndex = properties.StartParameter.SubpathIndex;
				int endSubpathIndex = properties.EndParameter.SubpathIndex;
				// A subpath index equal to the list count is treated as a Line without indexing
				// the list, which would be out of range.
				SubpathType startType = (startSubpathIndex == path.SubpathList.Count) ? SubpathType.Line : path.SubpathList[startSubpathIndex].SubpathType;
				SubpathType endType = (endSubpathIndex == path.SubpathList.Count) ? SubpathType.Line : path.SubpathList[endSubpathIndex].SubpathType;
				if (properties.ResultLeadInOutData == null)
				{
					return;
				}

				IxtadorShape startSubShape = PathUtil.FindSubShapeOfPath(path, startSubpathIndex);
				IxtadorPoint startNextPoint = null;
				// The start point is looked up on the whole path, while startSubShape holds only
				// the subpath used for the arrow geometry below.
				IxtadorPoint startPoint = LeadInOutUtil.FindPointOnShape((IxtadorShape)path, properties.StartParameter);
				switch (startType)
				{
				case SubpathType.Bezier:
					IList<IxtadorPoint> startControlPoints = ((IxtadorBezierPath)(object)startSubShape).ControlPoints;
					if (startControlPoints.Count > 3)
					{
						BezierUtil.FindDirectionAngleOfAPointOnBezier(startControlPoints[0], startControlPoints[1], startControlPoints[2], startControlPoints[3], properties.StartParameter.ParameterValue);
					}
					break;
				case SubpathType.Arc:
					IxtadorEllipticalArc startArc = (IxtadorEllipticalArc)(object)startSubShape;
					float startMajorLength = startArc.MajorLength;
					float startMinorLength = startArc.MajorLength * startArc.RatioMinorMajor;
					float startTangentAngle = LeadInOutUtil.FindArcTangentAngle(properties.StartParameter.ParameterValue + startArc.StartAngle, startMajorLength, startMinorLength, startArc.SweepAngle > 0f);
					break;
				case SubpathType.Line:
					// Only the Line case sets startNextPoint, at parameter 1.0 of the start
					// segment. The Line branch below relies on this value for its arrow.
					startNextPoint = PathUtil.FindPointOnPath(path, new PathParameter(startType, startSubpathIndex, properties.StartParameter.SegmentIndex, 1.0));
					startPoint.DirectionAngleTo(startNextPoint);
					break;
				}

				IxtadorShape endSubShape = PathUtil.FindSubShapeOfPath(path, endSubpathIndex);
				IxtadorPoint endPoint = LeadInOutUtil.FindPointOnShape((IxtadorShape)path, properties.EndParameter);
				switch (endType)
				{
				case SubpathType.Bezier:
					IList<IxtadorPoint> endControlPoints = ((IxtadorBezierPath)(object)endSubShape).ControlPoints;
					if (endControlPoints.Count > 3)
					{
						float endBezierAngle = BezierUtil.FindDirectionAngleOfAPointOnBezier(endControlPoints[0], endControlPoints[1], endControlPoints[2], endControlPoints[3], properties.EndParameter.ParameterValue);
					}
					break;
				case SubpathType.Arc:
					IxtadorEllipticalArc endArc = (IxtadorEllipticalArc)(object)endSubShape;
					float endMajorLength = endArc.MajorLength;
					float endMinorLength = endArc.MajorLength * endArc.RatioMinorMajor;
					float endAxisAngle = endArc.AxisAngle;
					LeadInOutUtil.FindArcTangentAngle(properties.EndParameter.ParameterValue + endArc.StartAngle, endMajorLength, endMinorLength, endArc.SweepAngle > 0f);
					break;
				case SubpathType.Line:
					IxtadorPoint endNextPoint = PathUtil.FindPointOnPath(path, new PathParameter(endType, endSubpathIndex, properties.EndParameter.SegmentIndex, 1.0));
					float endLineAngle = endPoint.DirectionAngleTo(endNextPoint);
					break;
				}

				// The contour arrow depends on the lead arrows: when DrawResultHotspots returns
				// false, nothing more is drawn.
				if (DrawResultHotspots(receiver, draw, properties.ResultLeadInOutData, leadInShape, leadOutShape))
				{
					switch (startType)
					{
					// Subpath types other than Bezier, Arc and Line get no contour arrow.
					default:
						return;
					case SubpathType.Bezier:
						IList<IxtadorPoint> controlPoints = ((IxtadorBezierPath)(object)startSubShape).ControlPoints;
						// A cubic Bezier needs four control points, so a shorter list draws no
						// arrow.
						if (controlPoints.Count <= 3)
						{
							return;
						}
						// The arrow goes halfway between the start parameter and the curve end.
						// For example, a start of 0.4 gives (1 + 0.4) / 2 = 0.7.
						float bezierParameter = (1f + properties.StartParameter.ParameterValue) / 2f;
						IxtadorPoint bezierPoint = BezierUtil.FindPointOnABezier(controlPoints[0], controlPoints[1], controlPoints[2], controlPoints[3], bezierParameter);
						float bezierAngle = BezierUtil.FindDirectionAngleOfAPointOnBezier(controlPoints[0], controlPoints[1], controlPoints[2], controlPoints[3], bezierParameter);
						DrawDirectionArrow(receiver, draw, bezierPoint.X, bezierPoint.Y, bezierAngle);
						return;
					case SubpathType.Arc:
						IxtadorEllipticalArc arc = (IxtadorEllipticalArc)(object)startSubShape;
						float majorLength = arc.MajorLength;
						float minorLength = arc.MajorLength * arc.RatioMinorMajor;
						float axisAngle = arc.AxisAngle;
						// StartAngle 0, SweepAngle 2 and start parameter 0.5 give 0 + (2 + 0.5) /
						// 2 = 1.25.
						float arcAngle = arc.StartAngle + (arc.SweepAngle + properties.StartParameter.ParameterValue) / 2f;
						// Parametric point on an ellipse whose major axis is rotated by axisAngle
						// about the center.
						float arcX = (float)(arc.CenterPoint.X + majorLength * Math.Cos((double)arcAngle) * Math.Cos((double)axisAngle) - minorLength * Math.Sin((double)arcAngle) * Math.Sin((double)axisAngle));
						float arcY = (float)(arc.CenterPoint.Y + majorLength * Math.Cos((double)arcAngle) * Math.Sin((double)axisAngle) + minorLength * Math.Sin((double)arcAngle) * Math.Cos((double)axisAngle));
						float arcTangentAngle = LeadInOutUtil.FindArcTangentAngle(arcAngle, majorLength, minorLength, arc.SweepAngle > 0f);
						// The tangent angle is measured against the ellipse's own axes, so
						// axisAngle is added to turn it into a drawing direction.
						DrawDirectionArrow(receiver, draw, arcX, arcY, arcTangentAngle + axisAngle);
						return;
					case SubpathType.Line:
						break;
					}
					// For a Line start, the arrow sits midway between the start point and the end
					// of its segment.
					DrawDirectionArrow(receiver, draw, startPoint, startNextPoint);
				}
			}
		}

		/// <summary>
		/// Returns true without drawing anything for LILO types other than Line and Arc, so the
		/// contour arrow is still drawn in that case.
		/// </summary>
		private static bool DrawResultHotspots(IActionReceiver receiver, IShapeDraw draw, LILOShapeInfo shapeInfo, IxtadorShape leadInShape, IxtadorShape leadOutShape)
		{
			bool result = true;
			if (shapeInfo.ShapeType == LILOType.Line)
			{
				result = DrawLineHotspots(receiver, draw, leadInShape, leadOutShape);
			}
			else if (shapeInfo.ShapeType == LILOType.Arc)
			{
				result = DrawArcHotspots(receiver, draw, leadInShape, leadOutShape);
			}
			return result;
		}

		/// <summary>
		/// Draws only when both leads are lines of nonzero length. Otherwise it returns false and
		/// draws nothing, which also suppresses the contour arrow.
		/// </summary>
		private static bool DrawLineHotspots(IActionReceiver receiver, IShapeDraw draw, IxtadorShape leadInShape, IxtadorShape leadOutShape)
		{
			bool drawn = false;
			if (leadInShape.ShapeType == IxtadorShape.Type.Line && leadOutShape.ShapeType == IxtadorShape.Type.Line)
			{
				IxtadorLine leadInLine = (IxtadorLine)(object)leadInShape;
				IxtadorLine leadOutLine = (IxtadorLine)(object)leadOutShape;
				if (leadInLine.StartPoint.DistanceTo(leadInLine.EndPoint) != 0f && leadOutLine.StartPoint.DistanceTo(leadOutLine.EndPoint) != 0f)
				{
					drawn = true;
					float arrowSize = receiver.DistanceToReal(receiver.Environment.HotspotPixelSize);
					IxtadorPoint leadInStart = new IxtadorPoint();
					IxtadorPoint leadOutEnd = new IxtadorPoint();
					leadInStart.X = leadInLine.StartPoint.X;
					leadInStart.Y = leadInLine.StartPoint.Y;
					leadOutEnd.X = leadOutLine.EndPoint.X;
					leadOutEnd.Y = leadOutLine.EndPoint.Y;
					IxtadorPoint leadInEnd = leadInLine.EndPoint.Clone();
					IxtadorPoint leadOutStart = leadOutLine.StartPoint.Clone();
					// Each arrow sits at its line's midpoint and points from start to end, so
					// lead-in and lead-out each show their own direction.
					float leadInAngle = leadInStart.DirectionAngleTo(leadInEnd);
					float arrowX = (leadInStart.X + leadInEnd.X) / 2f;
					float arrowY = (leadInStart.Y + leadInEnd.Y) / 2f;
					// Lead-in arrows use this green and lead-out arrows use the blue below, in
					// both the line and arc helpers.
					draw.DrawHotspotArrow(arrowX, arrowY, leadInAngle, arrowSize, IxtadorColor.FromRgb(156, 255, 78));
					float leadOutAngle = leadOutStart.DirectionAngleTo(leadOutEnd);
					arrowX = (leadOutEnd.X + leadOutStart.X) / 2f;
					arrowY = (leadOutEnd.Y + leadOutStart.Y) / 2f;
					draw.DrawHotspotArrow(arrowX, arrowY, leadOutAngle, arrowSize, IxtadorColor.FromRgb(78, 190, 255));
				}
			}
			return drawn;
		}

		/// <summary>
		/// Needs two elliptical arcs with nonzero sweep. Each is drawn as a circle of radius
		/// MajorLength, with no axis rotation.
		/// </summary>
		private static bool DrawArcHotspots(IActionReceiver receiver, IShapeDraw draw, IxtadorShape leadInShape, IxtadorShape leadOutShape)
		{
			bool drawn = false;
			if (leadInShape.ShapeType == IxtadorShape.Type.EllipticalArc && leadOutShape.ShapeType == IxtadorShape.Type.EllipticalArc)
			{
				IxtadorEllipticalArc leadInArc = (IxtadorEllipticalArc)(object)leadInShape;
				IxtadorEllipticalArc leadOutArc = (IxtadorEllipticalArc)(object)leadOutShape;
				if (leadInArc.SweepAngle != 0f && leadOutArc.SweepAngle != 0f)
				{
					drawn = true;
					float arrowSize = receiver.DistanceToReal(receiver.Environment.HotspotPixelSize);
					// The lead-in arc's sweep sign sets the tangent direction for both arcs.
					bool positiveSweep = leadInArc.SweepAngle > 0f;
					float leadInSweep = leadInArc.SweepAngle;
					float leadInRadius = leadInArc.MajorLength;
					// The arrow goes at the arc's angular midpoint. For example, StartAngle 0 and
					// SweepAngle π/2 give π/4.
					float midAngle = leadInArc.StartAngle + leadInSweep / 2f;
					float arrowX = (float)(leadInArc.CenterPoint.X + leadInRadius * Math.Cos((double)midAngle));
					float arrowY = (float)(leadInArc.CenterPoint.Y + leadInRadius * Math.Sin((double)midAngle));
					float tangentAngle = LeadInOutUtil.FindArcTangentAngle(midAngle, leadInRadius, leadInRadius, positiveSweep);
					draw.DrawHotspotArrow(arrowX, arrowY, tangentAngle, arrowSize, IxtadorColor.FromRgb(156, 255, 78));
					float leadOutRadius = leadOutArc.MajorLength;
					float leadOutSweep = leadOutArc.SweepAngle;
					midAngle = leadOutArc.StartAngle + leadOutSweep / 2f;
					arrowX = (float)(leadOutArc.CenterPoint.X + leadOutRadius * Math.Cos((double)midAngle));
					arrowY = (float)(leadOutArc.CenterPoint.Y + leadOutRadius * Math.Sin((double)midAngle));
					tangentAngle = LeadInOutUtil.FindArcTangentAngle(midAngle, leadOutRadius, leadOutRadius, positiveSweep);
					draw.DrawHotspotArrow(arrowX, arrowY, tangentAngle, arrowSize, IxtadorColor.FromRgb(78, 190, 255));
				}
			}
			return drawn;
		}

		/// <summary>
		/// Draws nothing when toPoint is null. Otherwise it points from fromPoint toward toPoint at
		/// their midpoint, in the non-editable hotspot color.
		/// </summary>
		private static void DrawDirectionArrow(IActionReceiver receiver, IShapeDraw draw, IxtadorPoint fromPoint, IxtadorPoint toPoint)
		{
			float arrowSize = receiver.DistanceToReal(receiver.Environment.HotspotPixelSize);
			int arrowColor = receiver.Environment.NonEditableHotspotColor;
			if (toPoint != null)
			{
				float angle = fromPoint.DirectionAngleTo(toPoint);
				float arrowX = (toPoint.X + fromPoint.X) / 2f;
				float arrowY = (toPoint.Y + fromPoint.Y) / 2f;
				draw.DrawHotspotArrow(arrowX, arrowY, angle, arrowSize, arrowColor);
			}
		}

		/// <summary>
		/// Draws at a position and angle the caller has already computed, with the same size and
		/// color rules as the two-point overload.
		/// </summary>
		private static void DrawDirectionArrow(IActionReceiver receiver, IShapeDraw draw, float x, float y, float angle)
		{
			float arrowSize = receiver.DistanceToReal(receiver.Environment.HotspotPixelSize);
			int arrowColor = receiver.Environment.NonEditableHotspotColor;
			draw.DrawHotspotArrow(x, y, angle, arrowSize, arrowColor);
		}

		/// <summary>
		/// Shapes of any other type are ignored.
		/// </summary>
		public static void DrawLeadInLeadOut(IxtadorShape shape, IShapeDraw draw, IActionReceiver receiver)
		{
			if (shape.ShapeType == IxtadorShape.Type.LeadInLeadOut)
			{
				LeadInLeadOutShape leadInLeadOutShape = (LeadInLeadOutShape)(object)shape;
				LILOProperties properties = leadInLeadOutShape.LeadInOutProperties;
				// Hotspots are computed against the original contour that the lead shapes were
				// built from.
				DrawShapeHotspots(receiver, draw, leadInLeadOutShape.OriginalShape, properties, leadInLeadOutShape.ResultedLeadInShape, leadInLeadOutShape.ResultedLeadOutShape);
				// Lead geometry is drawn only when both results exist.
				if (leadInLeadOutShape.ResultedLeadInShape != null && leadInLeadOutShape.ResultedLeadOutShape != null)
				{
					draw.DrawShapes(leadInLeadOutShape.ResultedLeadInShape);
					draw.DrawShapes(leadInLeadOutShape.ResultedLeadOutShape);
				}
			}
			else if (shape.ShapeType == IxtadorShape.Type.Polyline || shape.ShapeType == IxtadorShape.Type.Path)
			{
				LILOProperties generatedProperties = shape.GeneratePropertyDataForViewer();
				IxtadorShape leadInShape = null;
				IxtadorShape leadOutShape = null;
				// The generator gets a clone of the shape, while the hotspots below use the shape
				// as passed in.
				LeadInOutUtil.GenerateShapeLILOResults(shape.Clone(), generatedProperties, out leadInShape, out leadOutShape);
				DrawShapeHotspots(receiver, draw, shape, generatedProperties, leadInShape, leadOutShape);
				if (leadInShape != null && leadOutShape != null)
				{
					draw.DrawShapes(leadInShape);
					draw.DrawShapes(leadOutShape);
				}
			}
		}
	}
}
