/*
 * Wraps a source shape with cutter-compensation settings and an optional clipping rectangle, and
 * derives two lists from them on demand: the offset ("cutter") shapes and the source shape cut to
 * the rectangle. Changing the settings, copying another instance or removing the boundary only
 * raises a stale flag. The next read of a result property rebuilds both lists through
 * UpdateResultedData. That rebuild offsets circles itself and hands other shapes to
 * CutterCompensationSupportiveFunctions, then clips every result through the FindIntersection
 * overloads: polylines by edge intersections, elliptical arcs by angle spans, and paths by first
 * exploding them into simpler pieces. Serialization stores the source shape with a type tag, the
 * settings and the boundary points, and a static tolerance set by each constructor is shared by
 * all the clipping helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using System.IO;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Algorithms;
using static Ixtador.Framework.Shapes.IxtadorShape;


namespace ScanMaster.Data.Shapes
{
	/// <summary>
	/// Its shape type is the constant below, and its reference position follows the wrapped shape.
	/// </summary>
	public class CutterCompensatedShape : IxtadorShape, IBinarySerializable
	{
		/// <summary>
		/// Returned by ShapeType for every instance and written as the type tag when this shape is
		/// serialized inside another.
		/// </summary>
		public const IxtadorShapeType CutterCompensatedShapeType = (IxtadorShapeType)1248;

		IxtadorShape originalShape;
		/// <summary>
		/// Assigning a new shape here does not raise the stale flag, so call InvalidateResultedData
		/// afterwards or the cached results keep describing the previous shape.
		/// </summary>
		public IxtadorShape OriginalShape
		{
			get
			{
				return originalShape;
			}
			set
			{
				originalShape = value;
			}
		}

		/// <summary>
		/// Both result lists are created once in the constructor and are cleared and refilled in
		/// place by each rebuild, so a reference handed out earlier sees the new contents.
		/// </summary>
		List<IxtadorShape> resultedOriginalShapeList;
		List<IxtadorShape> resultedCutterShapeList;

		public List<IxtadorShape> ResultedCutterShapeList
		{
			get
			{
				UpdateResultedData();
				return resultedCutterShapeList;
			}
			// Any pending rebuild runs before the list is replaced. The assigned list object is
			// the one that later rebuilds clear and refill.
			set
			{
				UpdateResultedData();
				resultedCutterShapeList = value;
			}
		}

		public List<IxtadorShape> ResultedOriginalShapeList
		{
			get
			{
				UpdateResultedData();
				return resultedOriginalShapeList;
			}
			// Unlike the getter, this does not trigger a pending rebuild, and the next rebuild
			// clears and refills whatever list was assigned here.
			set
			{
				resultedOriginalShapeList = value;
			}
		}

		CutterCompensationProperties cutterCompensationInfo;

		public CutterCompensationProperties CutterCompensationInfo
		{
			get
			{
				return cutterCompensationInfo;
			}
			// Every assignment, including null from Deserialize, marks the cached results stale.
			set
			{
				cutterCompensationInfo = value;

				InvalidateResultedData();
			}
		}

		/// <summary>
		/// Corner points of the clipping rectangle. An empty list means no clipping. When clipping
		/// is on, ClipPolyline reads four corners, and InsideRectangle returns false for fewer than
		/// four.
		/// </summary>
		List<IxtadorPoint> clippingBoundaryPointList;

		public List<IxtadorPoint> ClippingBoundaryPointList
		{
			get
			{
				UpdateResultedData();
				return clippingBoundaryPointList;
			}
			// Replacing the list does not raise the stale flag. RemoveClippingBoundary or
			// InvalidateResultedData must follow for the change to show.
			set
			{
				clippingBoundaryPointList = value;
			}
		}

		/// <summary>
		/// Rebuilds the offset and clipped lists lazily, only after InvalidateResultedData. The
		/// flag is cleared first, so a throw part-way leaves stale results that are not retried.
		/// Without an OriginalShape, both result lists are left empty.
		/// </summary>
		private void UpdateResultedData()
		{
			if (resultedDataInvalidated)
			{

				resultedDataInvalidated = false;

				// Offset shapes are collected here first so that they can be clipped before being
				// written into resultedCutterShapeList.
				List<IxtadorShape> updatedResultedCutterShape = new List<IxtadorShape>();

				bool generateCutterCompensationSuccess = false;

				if (OriginalShape != null)
				{
					// Direction and width are read whenever a source shape exists, so
					// CutterCompensationInfo must be set in that case.
					CutterCompensationDirection compensationDirection = cutterCompensationInfo.Direction;
					float cutterWidth = cutterCompensationInfo.Width;

					switch (OriginalShape.ShapeType)
					{
						case IxtadorShapeType.EllipticalArc:
							IxtadorEllipticalArc ellipticalArcShape = (IxtadorEllipticalArc)OriginalShape;

							// A circle or circular arc is offset directly on a clone by changing
							// MajorLength. For example, MajorLength 10 with width 0.5 gives 10.5
							// for Outer and 9.5 for any other direction.
							if (ellipticalArcShape.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle || ellipticalArcShape.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
							{
								IxtadorEllipticalArc updatedShape = (IxtadorEllipticalArc)ellipticalArcShape.Clone();

								if (compensationDirection == CutterCompensationDirection.Outer)
								{
									updatedShape.MajorLength = updatedShape.MajorLength + cutterWidth;

									updatedResultedCutterShape.Add(updatedShape);
								}
								else if (cutterWidth < updatedShape.MajorLength)
								{
									updatedShape.MajorLength = updatedShape.MajorLength - cutterWidth;

									updatedResultedCutterShape.Add(updatedShape);
								}
							}
							else
							{
								// Ellipses and non-circular elliptical arcs cannot be offset by
								// resizing, so they go to the general routine below.
								generateCutterCompensationSuccess = true;
							}
							break;
						// Source shape types without a case here produce no cutter shapes at all.
						case IxtadorShapeType.Polyline:
						case IxtadorShapeType.Path:
						case IxtadorShapeType.BezierPath:
							generateCutterCompensationSuccess = true;

							break;
					}

					if (generateCutterCompensationSuccess == true)
					{
						// A null return from the general routine leaves the cutter list empty
						// instead of failing.
						List<IxtadorShape> cutterCompensatedShapeList = CutterCompensationSupportiveFunctions.GenerateCutterCompensation(originalShape, cutterWidth, compensationDirection, cutterCompensationInfo.ExtensionStyle);

						if (cutterCompensatedShapeList != null)
						{
							updatedResultedCutterShape.AddRange(cutterCompensatedShapeList);
						}
					}
				}

				resultedCutterShapeList.Clear();
				resultedCutterShapeList.AddRange(updatedResultedCutterShape);

				resultedOriginalShapeList.Clear();
				if (originalShape != null)
				{
					// A clone is stored so that callers changing the result cannot alter the
					// wrapped shape.
					resultedOriginalShapeList.Add(originalShape.Clone());
				}


				// With a boundary set, the unclipped clone is discarded and both the source shape
				// and every cutter shape are replaced by their pieces inside the rectangle.
				if (clippingBoundaryPointList.Count > 0 && originalShape != null)
				{
					List<IxtadorShape> updatedResultedOriginalShape = FindIntersection(originalShape, clippingBoundaryPointList);

					resultedOriginalShapeList.Clear();
					resultedOriginalShapeList.AddRange(updatedResultedOriginalShape);

					List<IxtadorShape> updatedResultedCutterShapeList = new List<IxtadorShape>();

					foreach (IxtadorShape cutterShape in updatedResultedCutterShape)
					{
						// One cutter shape may split into several pieces or vanish entirely when
						// it lies outside the rectangle.
						List<IxtadorShape> updatedCutterShape = FindIntersection(cutterShape, clippingBoundaryPointList);

						updatedResultedCutterShapeList.AddRange(updatedCutterShape);
					}

					resultedCutterShapeList.Clear();
					resultedCutterShapeList.AddRange(updatedResultedCutterShapeList);
				}
			}
		}

		/// <summary>
		/// Works on cloned corner points because ClipPolyline sorts the list in place. Only
		/// Polyline, EllipticalArc, Path and BezierPath give output, and any other type returns an
		/// empty list.
		/// </summary>
		private static List<IxtadorShape> FindIntersection(IxtadorShape shapeToIntersect, List<IxtadorPoint> clippingRectOriginal)
		{
			List<IxtadorShape> resultedShape = new List<IxtadorShape>();

			List<IxtadorPoint> clippingRect = new List<IxtadorPoint>();

			foreach (IxtadorPoint clippingRectPoint in clippingRectOriginal)
			{
				clippingRect.Add(clippingRectPoint.Clone());
			}


			switch (shapeToIntersect.ShapeType)
			{
				case IxtadorShapeType.Polyline:
					resultedShape = ClipPolyline((IxtadorPolyline)shapeToIntersect, clippingRect);
					break;
				case IxtadorShapeType.EllipticalArc:
					resultedShape = FindIntersection((IxtadorEllipticalArc)shapeToIntersect, clippingRect);
					break;

				case IxtadorShapeType.Path:
				case IxtadorShapeType.BezierPath:

					// The path is split into pieces per ExplodeOption.DotsLinesPolylinesAndArcs.
					// Each piece is clipped by a recursive call on the same cloned corner list,
					// and the results are concatenated in order.
					ShapeExplodeResult explodedShapes = ShapeExploder.ExplodeShapes(shapeToIntersect, ExplodeOption.DotsLinesPolylinesAndArcs, true, 0.01f);

					foreach (IxtadorShape pathShape in explodedShapes.ResultShapes)
					{
						List<IxtadorShape> pathOutShapeList = FindIntersection(pathShape, clippingRect);

						resultedShape.AddRange(pathOutShapeList);
					}

					break;
			}

			return resultedShape;
		}

		/// <summary>
		/// Needs at least four corner points. Intersections with each rectangle edge are gathered
		/// and ordered along the polyline, then up to three kinds of piece are built: a leading
		/// piece from the first vertex, pieces between consecutive hits, and a trailing piece to
		/// the last vertex.
		/// </summary>
		private static List<IxtadorShape> ClipPolyline(IxtadorPolyline polyline, List<IxtadorPoint> clippingRect)
		{

			List<IxtadorShape> clippingShapes = new List<IxtadorShape>();


			// Sorts by X, then Y. Corners (0,0),(4,0),(4,3),(0,3) become (0,0),(0,3),(4,0),(4,3),
			// so indexes 0-1 form the left edge, 1-3 the top, 3-2 the right and 2-0 the bottom.
			clippingRect.Sort((IxtadorPoint a, IxtadorPoint b) => (a.X < b.X) ? -1 : ((a.X == b.X && a.Y < b.Y) ? -1 : 1));

			List<PolylineParameter> intersectionList = new List<PolylineParameter>();

			// The line equation is infinite, so hits beyond the corners are filtered out by
			// AddIntersectionsIfInRange.
			LineEquation lineEquation = new LineEquation(clippingRect[0], clippingRect[1]);

			List<PolylineParameter> tempIntersectionList = new List<PolylineParameter>();

			IntersectionUtil.FindLineIntersectionsWithPolyline(lineEquation, polyline, false, tempIntersectionList);
			AddIntersectionsIfInRange(polyline, tempIntersectionList, intersectionList, clippingRect[0], clippingRect[1]);


			// Top edge, from the upper-left corner to the upper-right corner.
			lineEquation = new LineEquation(clippingRect[1], clippingRect[3]);
			tempIntersectionList = new List<PolylineParameter>();

			IntersectionUtil.FindLineIntersectionsWithPolyline(lineEquation, polyline, false, tempIntersectionList);
			AddIntersectionsIfInRange(polyline, tempIntersectionList, intersectionList, clippingRect[1], clippingRect[3]);


			// Right edge, from the upper-right corner down to the lower-right corner.
			lineEquation = new LineEquation(clippingRect[3], clippingRect[2]);
			tempIntersectionList = new List<PolylineParameter>();

			IntersectionUtil.FindLineIntersectionsWithPolyline(lineEquation, polyline, false, tempIntersectionList);
			AddIntersectionsIfInRange(polyline, tempIntersectionList, intersectionList, clippingRect[3], clippingRect[2]);


			// Bottom edge, closing the loop back to the first corner.
			lineEquation = new LineEquation(clippingRect[2], clippingRect[0]);
			tempIntersectionList = new List<PolylineParameter>();

			IntersectionUtil.FindLineIntersectionsWithPolyline(lineEquation, polyline, false, tempIntersectionList);
			AddIntersectionsIfInRange(polyline, tempIntersectionList, intersectionList, clippingRect[2], clippingRect[0]);

			// Orders hits by segment index. Within a segment, hits are ordered by T.
			intersectionList.Sort((PolylineParameter a, PolylineParameter b) => (a.Segment < b.Segment) ? -1 : (a.Segment > b.Segment ? 1 : a.T.CompareTo(b.T)));

			int indexOfIntersectionListToStart = 0;

			// A leading piece exists only when the polyline starts inside the rectangle and its
			// next point is inside as well.
			IxtadorPoint firstPoint = polyline.Vertices[0];

			if (IsPointInsideClippingRect(firstPoint, clippingRect) && polyline.Vertices.Count > 1)
			{
				IxtadorPoint secondPoint = null;

				if (intersectionList.Count > 0)
				{
					PolylineParameter firstPolylineParameter = intersectionList[0];

					// When the first hit lies on segment 0, that hit itself serves as the second
					// point to test. Otherwise vertex 1 does.
					if (firstPolylineParameter.Segment == 0)
					{
						PolylineParameter divededPolylineParameter = new PolylineParameter(firstPolylineParameter.Segment, firstPolylineParameter.T / 2);

						secondPoint = PolylineUtil.PointOnPolyline(polyline, firstPolylineParameter);
					}
					else
					{
						secondPoint = polyline.Vertices[1];
					}
				}
				else
				{
					secondPoint = polyline.Vertices[1];
				}

				if (IsPointInsideClippingRect(secondPoint, clippingRect))
				{
					IxtadorPolyline newPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

					// With no hits, every vertex is copied, plus vertex 0 again when the polyline
					// is closed. A closed square v0..v3 gives v0,v1,v2,v3,v0.
					int endIndexOfInsetPolyline = polyline.Vertices.Count;

					if (polyline.Closed)
					{
						endIndexOfInsetPolyline++;
					}

					IxtadorPoint endPoint = null;

					if (intersectionList.Count > 0)
					{
						// With hits, the copy stops at the start vertex of the first hit's
						// segment, and the hit point is appended. A hit on segment 2 gives
						// v0,v1,v2,hit.
						endIndexOfInsetPolyline = intersectionList[0].Segment + 1;
						endPoint = PolylineUtil.PointOnPolyline(polyline, intersectionList[0]);
					}

					for (int i = 0; i < endIndexOfInsetPolyline; i++)
					{
						// The modulo turns the extra index of a closed polyline back into vertex
						// 0.
						newPolyline.Vertices.Add(polyline.Vertices[i % polyline.Vertices.Count]);
					}

					if (endPoint != null)
					{
						newPolyline.Vertices.Add(endPoint);
					}

					clippingShapes.Add(newPolyline);
				}
			}


			// Walks each pair of consecutive hits. The last hit has no successor here and is
			// handled by the trailing piece below.
			for (int i = indexOfIntersectionListToStart; i < intersectionList.Count - 1; i++)
			{
				PolylineParameter startIntersection = intersectionList[i];

				int nextParameterListStartIndex = i + 1;

				if (i == intersectionList.Count)
				{
					nextParameterListStartIndex = 0;
				}

				PolylineParameter endIntersection = intersectionList[nextParameterListStartIndex];

				// Two hits on the same segment become a two-point polyline running straight
				// between them.
				if (startIntersection.Segment == endIntersection.Segment)
				{
					// isolated clipped
					IxtadorPolyline newPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

					newPolyline.Vertices.Add(PolylineUtil.PointOnPolyline(polyline, startIntersection));
					newPolyline.Vertices.Add(PolylineUtil.PointOnPolyline(polyline, endIntersection));

					clippingShapes.Add(newPolyline);
				}
				else
				{
					// Otherwise the piece starts at the first hit and runs through the vertices
					// after it. Hits on segments 1 and 3 give hit1,v2,v3,hit3.
					int startIndexOfInsetPolyline = startIntersection.Segment + 1;

					// Skips the pair when the first vertex after the hit would be past the end or
					// lies outside the rectangle. This is how spans that run outside are dropped.
					if (startIndexOfInsetPolyline != polyline.Vertices.Count && IsPointInsideClippingRect(polyline.Vertices[startIndexOfInsetPolyline], clippingRect))
					{
						int endIndexOfInsetPolyline = polyline.Vertices.Count;

						if (polyline.Closed)
						{
							endIndexOfInsetPolyline++;
						}

						if (nextParameterListStartIndex != 0)
						{
							// The vertex run ends at the start vertex of the next hit's segment,
							// inclusive.
							endIndexOfInsetPolyline = endIntersection.Segment;
						}

						IxtadorPolyline newPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

						newPolyline.Vertices.Add(PolylineUtil.PointOnPolyline(polyline, startIntersection));
						clippingShapes.Add(newPolyline);

						for (int j = startIndexOfInsetPolyline; j <= endIndexOfInsetPolyline; j++)
						{
							newPolyline.Vertices.Add(polyline.Vertices[j]);
						}

						if (nextParameterListStartIndex != 0)
						{
							// The piece always closes with the next hit's point.
							newPolyline.Vertices.Add(PolylineUtil.PointOnPolyline(polyline, endIntersection));
						}
					}
				}
			}

			if (intersectionList.Count > 0)
			{
				// A closed polyline ends where it began, so its last point is vertex 0.
				IxtadorPoint lastPoint = polyline.Vertices[polyline.Vertices.Count - 1];

				if (polyline.Closed)
				{
					lastPoint = polyline.Vertices[0];
				}

				if (IsPointInsideClippingRect(lastPoint, clippingRect) && polyline.Vertices.Count > 1)
				{
					IxtadorPoint lastSecondPoint = null;

					// Index of the final segment: Count - 2 for an open polyline and Count - 1 for
					// a closed one, whose closing segment runs from the last vertex back to vertex
					// 0.
					int target = polyline.Vertices.Count - 2;

					if (polyline.Closed)
					{
						target++;
					}

					PolylineParameter lastPolylineParameter = intersectionList[intersectionList.Count - 1];

					if (lastPolylineParameter.Segment == target)
					{
						// When the last hit lies on the final segment, the test point is halfway
						// from the hit to the segment end. T 0.4 gives a test at T 0.7.
						PolylineParameter divededPolylineParameter = new PolylineParameter(lastPolylineParameter.Segment, (lastPolylineParameter.T + 1) / 2);

						lastSecondPoint = PolylineUtil.PointOnPolyline(polyline, divededPolylineParameter);
					}

					if (lastSecondPoint == null)
					{
						// Otherwise the start vertex of the final segment is tested.
						lastSecondPoint = polyline.Vertices[target];
					}

					if (IsPointInsideClippingRect(lastSecondPoint, clippingRect))
					{
						IxtadorPolyline newPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

						PolylineParameter startPolylineParameter = intersectionList[intersectionList.Count - 1];

						// The trailing piece is the last hit, every vertex after its segment and,
						// for a closed polyline, vertex 0 again.
						int startIndexOfInsetPolyline = startPolylineParameter.Segment + 1;

						newPolyline.Vertices.Add(PolylineUtil.PointOnPolyline(polyline, startPolylineParameter));
						clippingShapes.Add(newPolyline);

						for (int j = startIndexOfInsetPolyline; j < polyline.Vertices.Count; j++)
						{
							newPolyline.Vertices.Add(polyline.Vertices[j]);
						}

						if (polyline.Closed)
						{
							newPolyline.Vertices.Add(polyline.Vertices[0]);
						}
					}
				}
			}

			return clippingShapes;
		}

		/// <summary>
		/// Keeps only hits whose point falls within the edge's span, compared within tolerance. A
		/// vertical edge, whose ends share X, is checked on Y, and any other edge is checked on X.
		/// </summary>
		private static void AddIntersectionsIfInRange(IxtadorPolyline polyline, List<PolylineParameter> tempIntersectionList, List<PolylineParameter> intersectionList, IxtadorPoint p1, IxtadorPoint p2)
		{
			foreach (PolylineParameter polylineParameter in tempIntersectionList)
			{
				IxtadorPoint pointOnPolyline = PolylineUtil.PointOnPolyline(polyline, polylineParameter);

				if (MathUtil.DoubleEq(p1.X, p2.X, tolerance))
				{
					if (ValueOnOrInsideRange(pointOnPolyline.Y, p1.Y, p2.Y, tolerance))
					{
						intersectionList.Add(polylineParameter);
					}
				}
				else
				{
					if (ValueOnOrInsideRange(pointOnPolyline.X, p1.X, p2.X, tolerance))
					{
						intersectionList.Add(polylineParameter);
					}
				}
			}
		}

		/// <summary>
		/// Depends on the sorted corner order from ClipPolyline: X is bounded by corners 0 and 2,
		/// and Y by corners 0 and 1. Points on an edge count as inside.
		/// </summary>
		private static bool IsPointInsideClippingRect(IxtadorPoint point, List<IxtadorPoint> rect)
		{
			bool isPointInside = false;

			if (ValueOnOrInsideRange(point.X, rect[0].X, rect[2].X, tolerance) && ValueOnOrInsideRange(point.Y, rect[0].Y, rect[1].Y, tolerance))
			{
				isPointInside = true;
			}

			return isPointInside;
		}

		/// <summary>
		/// Accepts what MathUtil.ValueInsideRange accepts, plus any value within tolerance of
		/// either bound, so values lying on a boundary are not lost to rounding.
		/// </summary>
		private static bool ValueOnOrInsideRange(float valueToCheck, float value1, float value2, float tolerance)
		{
			bool valueInsideRange = false;

			if (MathUtil.ValueInsideRange(valueToCheck, value1, value2))
			{
				valueInsideRange = true;
			}
			else if (MathUtil.FloatEq(valueToCheck, value1, tolerance) || MathUtil.FloatEq(valueToCheck, value2, tolerance))
			{
				valueInsideRange = true;
			}

			return valueInsideRange;
		}

		/// <summary>
		/// Collects the arc's start and end angles together with its intersections with every
		/// rectangle edge, orders them along the sweep, and keeps the spans whose midpoint lies
		/// inside the rectangle. Each kept span becomes a cloned arc.
		/// </summary>
		private static List<IxtadorShape> FindIntersection(IxtadorEllipticalArc ellipticalArc, List<IxtadorPoint> clippingRect)
		{
			float angleTolerance = tolerance;

			List<IxtadorShape> ellipticalArcOutShapeList = new List<IxtadorShape>();

			List<float> intersectTheatList = new List<float>();

			float startAngle = ellipticalArc.StartAngle;
			float sweepAngle = ellipticalArc.SweepAngle;

			intersectTheatList.Add(startAngle);
			intersectTheatList.Add(startAngle + sweepAngle);

			// The modulo joins the last corner back to the first, so the closing edge is included.
			for (int k = 1; k <= clippingRect.Count; k++)
			{
				IntersectionUtil.FindLineIntersectionsWithEllipticalArc(new LineEquation(clippingRect[k - 1], clippingRect[k % clippingRect.Count]),
													ellipticalArc, true, intersectTheatList);
			}

			// Index 0 is the start angle itself and already lies in the window. Every other angle
			// is moved into the sweep's 2π window so that sorting matches the order along the arc.
			for (int i = 1; i < intersectTheatList.Count; i++)
			{
				float thetaToUpdate = intersectTheatList[i];
				intersectTheatList[i] = UpdateAngleWithinStartAndSweep(thetaToUpdate, startAngle, sweepAngle);
			}

			intersectTheatList.Sort();

			// For a negative sweep the arc runs toward smaller angles, so the ascending order is
			// reversed.
			if (sweepAngle < 0)
			{
				intersectTheatList.Reverse();
			}

			List<float> updatedThetaList = new List<float>();


			for (int i = 1; i < intersectTheatList.Count; i++)
			{
				// The midpoint of each gap decides whether the whole gap is inside, since the arc
				// does not cross an edge between two neighbouring angles.
				float theta = (intersectTheatList[i - 1] + intersectTheatList[i]) / 2;

				IxtadorPoint pointOnEllipticalArc = EllipseUtil.FindPointOnEllipticalArc(theta, ellipticalArc.AxisAngle,
																	ellipticalArc.MajorLength, ellipticalArc.MajorLength * ellipticalArc.RatioMinorMajor, ellipticalArc.CenterPoint);

				if (InsideRectangle(pointOnEllipticalArc, clippingRect))
				{
					AddtoThetaList(updatedThetaList, intersectTheatList[i - 1], intersectTheatList[i], angleTolerance);
				}
			}

			// For a full circle or ellipse, a span that ends at the sweep's end and one that
			// starts at its beginning are the same span seen across the seam. The first start is
			// moved to the last span's start and the last pair is dropped, so spans [0,1] and
			// [5,2π] become one span [5,1].
			if (ellipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle || ellipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
			{
				if (updatedThetaList.Count > 3 && MathUtil.AngleEq(updatedThetaList[0], updatedThetaList[updatedThetaList.Count - 1], angleTolerance))
				{
					updatedThetaList[0] = updatedThetaList[updatedThetaList.Count - 2];
					updatedThetaList.RemoveRange(updatedThetaList.Count - 2, 2);
				}
			}

			for (int i = 1; i < updatedThetaList.Count; i += 2)
			{
				IxtadorEllipticalArc newEllipticalArc = (IxtadorEllipticalArc)ellipticalArc.Clone();

				float startAngleOfArc = updatedThetaList[i - 1];

				float endAngleForArc = updatedThetaList[i];
				// The end angle is moved into the window after the start. In the merged example, 1
				// becomes about 7.283, giving a sweep of about 2.283.
				endAngleForArc = UpdateAngleWithinStartAndSweep(endAngleForArc, startAngleOfArc, ellipticalArc.SweepAngle);

				newEllipticalArc.StartAngle = startAngleOfArc;
				newEllipticalArc.SweepAngle = endAngleForArc - startAngleOfArc;

				// A piece shorter than a full turn can no longer be a whole circle or ellipse, so
				// its manipulator is switched to the matching arc type.
				if (newEllipticalArc.SweepAngle < Math.PI * 2)
				{
					if (newEllipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
					{
						newEllipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
					}
					else if (newEllipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
					{
						newEllipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
					}
				}

				ellipticalArcOutShapeList.Add(newEllipticalArc);
			}

			return ellipticalArcOutShapeList;
		}

		/// <summary>
		/// Moves theta by whole turns into [start, start + 2π] for a positive sweep, or into [start
		/// - 2π, start] otherwise. With start 1 and a positive sweep, -5 becomes about 1.283 and 8
		/// becomes about 1.717.
		/// </summary>
		private static float UpdateAngleWithinStartAndSweep(float theta, float startAngle, float sweepAngle)
		{
			float twoPi = (float)Math.PI * 2;

			if (sweepAngle > 0)
			{
				while (theta > startAngle + twoPi)
				{
					theta -= twoPi;
				}

				while (theta < startAngle)
				{
					theta += twoPi;
				}
			}
			else
			{
				while (theta < startAngle - twoPi)
				{
					theta += twoPi;
				}

				while (theta > startAngle)
				{
					theta -= twoPi;
				}
			}

			return theta;
		}

		/// <summary>
		/// Joins a span to the previous one when it starts where that one ended. On [0.2,0.8],
		/// adding (0.8,1.5) gives [0.2,1.5], and then adding (2.0,2.5) gives [0.2,1.5,2.0,2.5].
		/// </summary>
		private static void AddtoThetaList(List<float> updatedThetaList, float theta1, float theta2, float angleTolerance)
		{
			bool dirctlyAdded = false;

			if (updatedThetaList.Count > 0 && MathUtil.AngleEq(updatedThetaList[updatedThetaList.Count - 1], theta1, angleTolerance))
			{
				updatedThetaList[updatedThetaList.Count - 1] = theta2;

				dirctlyAdded = true;
			}

			if (dirctlyAdded == false)
			{
				updatedThetaList.Add(theta1);
				updatedThetaList.Add(theta2);
			}
		}

		/// <summary>
		/// Splits a Bézier path at its edge crossings and alternately keeps and skips the spans
		/// between them, starting from whether the first parameter lies inside the rectangle.
		/// </summary>
		private static List<IxtadorShape> FindIntersection(IxtadorBezierPath bezierPath, List<IxtadorPoint> clippingRect)
		{
			List<IxtadorShape> bezierOutShapeList = new List<IxtadorShape>();

			IList<IxtadorPoint> controlPoints = bezierPath.ControlPoints;

			List<BezierParameter> bezierParameterList = new List<BezierParameter>();

			bezierParameterList.Add(new BezierParameter(0, 0));
			// Seeds the list with the start parameter (segment 0, U 0) and an end parameter at
			// segment ControlPoints.Count / 4 - 1, U 1.
			bezierParameterList.Add(new BezierParameter(controlPoints.Count / 4 - 1, 1));

			// Only edges between successive corners are tested here. The edge from the last corner
			// back to the first is not included.
			for (int k = 1; k < clippingRect.Count; k++)
			{
				IntersectionUtil.FindLineIntersectionsWithBezierPath(new LineEquation(clippingRect[k - 1], clippingRect[k]),
													bezierPath, true, bezierParameterList);
			}

			bezierParameterList.Sort();

			// With no crossings only the two seed parameters remain, and the whole path is
			// returned as a clone.
			if (bezierParameterList.Count == 2)
			{
				IxtadorBezierPath newBezierPath = (IxtadorBezierPath)bezierPath.Clone();

				bezierOutShapeList.Add(newBezierPath);
			}
			else
			{
				int startIndex = 0;

				int startControlPointIndex = (bezierParameterList[startIndex].Segment + 1) * 3 + 1;

				bool startIntersectionPointIsInside = InsideRectangle(BezierUtil.FindPointOnABezierPath(bezierParameterList[startIndex], bezierPath), clippingRect);

				if (startIntersectionPointIsInside)
				{
					int nextIndex = 1;

					IxtadorBezierPath newBezierPath = (IxtadorBezierPath)bezierPath.Clone();

					newBezierPath.ControlPoints.Clear();
					newBezierPath.ConnectionModes.Clear();

					int endControlPointIndex = (bezierParameterList[nextIndex].Segment - 1) * 3 + 1;

					if (endControlPointIndex > startControlPointIndex)
					{
						for (int index = startControlPointIndex; index < endControlPointIndex; index++)
						{
							newBezierPath.ControlPoints.Add(controlPoints[index].Clone());
						}
					}

					AddPartOfBezierIntheGivenSegment(bezierPath, newBezierPath, bezierParameterList, nextIndex, true);

					bezierOutShapeList.Add(newBezierPath);

					startIndex = nextIndex + 1;

					// Each crossing flips between inside and outside, so the flag alternates as
					// the loop moves from one parameter to the next.
					startIntersectionPointIsInside = !startIntersectionPointIsInside;
				}

				for (int k = startIndex; k < bezierParameterList.Count - 1; k++)
				{
					if (startIntersectionPointIsInside == true)
					{
						startControlPointIndex = (bezierParameterList[startIndex].Segment + 1) * 3 + 1;

						int endControlPointIndex = (bezierParameterList[k].Segment - 1) * 3 + 1;

						IxtadorBezierPath newBezierPath = (IxtadorBezierPath)bezierPath.Clone();

						newBezierPath.ControlPoints.Clear();
						newBezierPath.ConnectionModes.Clear();

						AddPartOfBezierIntheGivenSegment(bezierPath, newBezierPath, bezierParameterList, startIndex, false);

						if (endControlPointIndex > startControlPointIndex)
						{
							for (int index = startControlPointIndex; index < endControlPointIndex; index++)
							{
								newBezierPath.ControlPoints.Add(controlPoints[index].Clone());
							}
						}

						AddPartOfBezierIntheGivenSegment(bezierPath, newBezierPath, bezierParameterList, k, true);

						bezierOutShapeList.Add(newBezierPath);
					}

					startIndex = k;

					startIntersectionPointIsInside = !startIntersectionPointIsInside;
				}
			}

			return bezierOutShapeList;
		}

		/// <summary>
		/// Takes the four control points of the cubic segment that holds the parameter, splits them
		/// at its U, and appends either the part before U (nearToStart) or the part after it.
		/// </summary>
		private static void AddPartOfBezierIntheGivenSegment(IxtadorBezierPath bezierPath, IxtadorBezierPath createdBezierPath, List<BezierParameter> bezierParameterList, int parameterIndex, bool nearToStart)
		{
			IList<IxtadorPoint> controlPoints = bezierPath.ControlPoints;

			// Each cubic segment starts three control points after the previous one, so segment 2
			// starts at index 6.
			int bezierStartControlPointIndex = 3 * bezierParameterList[parameterIndex].Segment;

			List<IxtadorPoint> controlPointOfBreakingBezier = new List<IxtadorPoint> { controlPoints[bezierStartControlPointIndex], controlPoints[bezierStartControlPointIndex + 1], controlPoints[bezierStartControlPointIndex + 2], controlPoints[bezierStartControlPointIndex + 3] };

			List<IxtadorPoint> controlPointListToAdd = GetBezierSubdividedControlPointsUpToParameter(controlPointOfBreakingBezier, (float)bezierParameterList[parameterIndex].U, nearToStart);

			AddFourControlPoints(createdBezierPath, controlPointListToAdd, nearToStart);
		}

		/// <summary>
		/// Lists whose length is not four are ignored. The part after the split arrives ordered
		/// from the segment end backwards and is reversed here so that it runs forward.
		/// </summary>
		private static void AddFourControlPoints(IxtadorBezierPath createdBezierPath, List<IxtadorPoint> controlPointListToAdd, bool nearToStart)
		{
			if (controlPointListToAdd.Count == 4)
			{
				if (nearToStart == false)
				{
					controlPointListToAdd.Reverse();
				}

				foreach (IxtadorPoint controlPoint in controlPointListToAdd)
				{
					createdBezierPath.ControlPoints.Add(controlPoint);
				}
			}
		}

		/// <summary>
		/// Applies to a general path the same alternating keep-and-skip walk as the Bézier version,
		/// splitting subpaths at the first and last crossing of each kept span.
		/// </summary>
		private static List<IxtadorShape> FindIntersection(IxtadorPath pathShape, List<IxtadorPoint> clippingRect)
		{
			List<IxtadorShape> pathOutShapeList = new List<IxtadorShape>();

			IList<Subpath> subpathList = pathShape.SubpathList;

			List<PathParameter> pathParameterList = new List<PathParameter>();

			// The start of the path is seeded as the first parameter so that the span before the
			// first crossing can be tested.
			PathParameter startPathParameter = PathUtil.FindParameterOfPointOnPath(pathShape.StartPointOfPath, pathShape);

			pathParameterList.Add(startPathParameter);

			for (int k = 1; k < clippingRect.Count; k++)
			{
				IntersectionUtil.FindLineIntersectionsWithPath(new LineEquation(clippingRect[k - 1], clippingRect[k]),
													pathShape, true, pathParameterList);
			}

			pathParameterList.Sort();
			pathParameterList.Sort();

			// Exactly two parameters means a single crossing besides the seed, and the whole path
			// is then returned as a clone.
			if (pathParameterList.Count == 2)
			{
				IxtadorPath newPath = (IxtadorPath)pathShape.Clone();

				pathOutShapeList.Add(newPath);
			}
			else
			{
				int startIndex = 0;

				int endIndex = 0;

				int subpathStartIndex = pathParameterList[startIndex].SubpathIndex;

				IxtadorPoint startPointOfBreakingSubpath = PathUtil.FindPointOnPath(pathShape, pathParameterList[startIndex]);

				bool startIntersectionPointIsInside = InsideRectangle(startPointOfBreakingSubpath, clippingRect);


				if (startIntersectionPointIsInside == true)
				{
					int nextIndex = 1;

					endIndex = pathParameterList[nextIndex].SubpathIndex;

					IxtadorPath newPath = (IxtadorPath)pathShape.Clone();

					newPath.SubpathList.Clear();

					// The kept piece starts at the seed point, which was just tested as inside.
					newPath.StartPointOfPath.Copy(startPointOfBreakingSubpath);

					if (endIndex > subpathStartIndex)
					{
						for (int index = subpathStartIndex; index < endIndex; index++)
						{
							newPath.SubpathList.Add(subpathList[index].Clone());
						}
					}

					AddPartOfPathIntheGivenSubpath(pathShape, newPath, pathParameterList, nextIndex, true);
					pathOutShapeList.Add(newPath);

					startIndex = nextIndex + 1;

					startIntersectionPointIsInside = !startIntersectionPointIsInside;
				}

				for (int k = startIndex; k < pathParameterList.Count - 1; k++)
				{
					if (startIntersectionPointIsInside == true)
					{
						subpathStartIndex = (pathParameterList[startIndex].Segment + 1) * 3 + 1;

						endIndex = (pathParameterList[k].Segment - 1) * 3 + 1;

						IxtadorPath newPath = (IxtadorPath)pathShape.Clone();

						newPath.SubpathList.Clear();

						AddPartOfPathIntheGivenSubpath(pathShape, newPath, pathParameterList, startIndex, false);

						if (endIndex > subpathStartIndex)
						{
							for (int index = subpathStartIndex; index < endIndex; index++)
							{
								newPath.SubpathList.Add(subpathList[index].Clone());
							}
						}

						AddPartOfPathIntheGivenSubpath(pathShape, newPath, pathParameterList, k, true);
						pathOutShapeList.Add(newPath);
					}

					startIndex = k;

					startIntersectionPointIsInside = !startIntersectionPointIsInside;
				}
			}

			return pathOutShapeList;
		}

		/// <summary>
		/// Cuts the subpath at the given index at the parameter and returns the part before it
		/// (startPartOfSubPath) or the part after it, as one new subpath. The ref point receives
		/// the start point chosen for that part.
		/// </summary>
		private static List<Subpath> FindDividedCorrectSubpath(PathParameter pathParameter, int subPathIndexToDivide, IxtadorPath pathShapeToDivide, ref IxtadorPoint subPathStartPoint, bool startPartOfSubPath)
		{
			List<Subpath> subpathList = new List<Subpath>();

			IxtadorShape subPath = PathUtil.FindSubShapeOfPath(pathShapeToDivide, subPathIndexToDivide);

			switch (subPath.ShapeType)
			{
				case IxtadorShapeType.Line:

					IxtadorLine line = (IxtadorLine)subPath;

					// The line is rebuilt as a two-point polyline subpath running from its start
					// to the cut point, or from the cut point to its end.
					IxtadorPoint pointOnLine = PointUtil.GetParametricPoint((float)pathParameter.Value, line.StartPoint, line.EndPoint);

					List<IxtadorPoint> pointListToAdd = new List<IxtadorPoint>();

					if (startPartOfSubPath)
					{
						subPathStartPoint.Copy(line.StartPoint);

						pointListToAdd.Add(line.StartPoint);

						pointListToAdd.Add(pointOnLine);
					}
					else
					{
						// For the part after the cut, the reported start point is the line's end
						// point, not the cut point.
						subPathStartPoint.Copy(line.EndPoint);

						pointListToAdd.Add(pointOnLine);
						pointListToAdd.Add(line.EndPoint);
					}

					if (pointListToAdd.Count > 0)
					{
						PolylineSubpath newPolyline = new PolylineSubpath(pointListToAdd);

						subpathList.Add(newPolyline);
					}

					break;

				case IxtadorShapeType.Polyline:

					IxtadorPolyline polyline = (IxtadorPolyline)subPath;

					IList<IxtadorPoint> vertices = polyline.Vertices;

					int segment = pathParameter.Segment;

					List<IxtadorPoint> pointListToAddPolyline = new List<IxtadorPoint>();

					if (startPartOfSubPath)
					{
						// The part before the cut keeps vertices 0 through the segment's start
						// vertex and then the cut point. Cutting segment 2 gives v0,v1,v2,cut.
						for (int k = 0; k <= segment; k++)
						{
							pointListToAddPolyline.Add(vertices[k]);
						}

						IxtadorPoint pointOnSegment = PolylineUtil.PointOnPolyline(polyline, new PolylineParameter(segment, pathParameter.Value));

						if (pointOnSegment != null)
						{
							pointListToAddPolyline.Add(pointOnSegment);
						}

						if (pointListToAddPolyline.Count > 0)
						{
							subPathStartPoint.Copy(pointListToAddPolyline[0]);

							PolylineSubpath newPolyline = new PolylineSubpath(pointListToAddPolyline);

							subpathList.Add(newPolyline);
						}
					}
					else
					{
						// The part after the cut starts at the cut point and keeps every vertex
						// after the segment's start vertex.
						IxtadorPoint pointOnSegment = PolylineUtil.PointOnPolyline(polyline, new PolylineParameter(segment, pathParameter.Value));

						if (pointOnSegment != null)
						{
							pointListToAddPolyline.Add(pointOnSegment);
						}

						for (int k = segment + 1; k < vertices.Count; k++)
						{
							pointListToAddPolyline.Add(vertices[k]);
						}



						if (pointListToAddPolyline.Count > 0)
						{
							subPathStartPoint.Copy(pointListToAddPolyline[0]);

							PolylineSubpath newPolyline = new PolylineSubpath(pointListToAddPolyline);
							subpathList.Add(newPolyline);
						}
					}

					break;

				case IxtadorShapeType.EllipticalArc:

					IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)subPath;
					float thetaToDivide = (float)pathParameter.Value;
					float startAngle = MathUtil.GetAngleInZeroTo2PI(ellipticalArc.StartAngle);

					// The cut angle is moved by whole turns to lie at or after the start for a
					// positive sweep, or at or before it otherwise. With start 5.5 and theta 0.5,
					// theta becomes about 6.783 and the first part sweeps about 1.283.
					if (ellipticalArc.SweepAngle > 0)
					{
						while (thetaToDivide < startAngle)
						{
							thetaToDivide = thetaToDivide + 2 * (float)Math.PI;
						}
					}
					else
					{
						while (thetaToDivide > startAngle)
						{
							thetaToDivide = thetaToDivide - 2 * (float)Math.PI;
						}
					}

					float newStartAngle = 0f;
					float newSweepAngle = 0f;

					if (startPartOfSubPath == true)
					{
						newStartAngle = startAngle;
						newSweepAngle = (thetaToDivide - startAngle);
					}
					else
					{
						newStartAngle = thetaToDivide;

						// The end angle is moved past the cut angle in the sweep direction so that
						// the second part's sweep keeps the original sign.
						float endAngleTarget = MathUtil.GetAngleInZeroTo2PI(ellipticalArc.StartAngle + ellipticalArc.SweepAngle);

						if (ellipticalArc.SweepAngle > 0)
						{
							while (endAngleTarget < newStartAngle)
							{
								endAngleTarget = endAngleTarget + 2 * (float)Math.PI;
							}
						}
						else
						{
							while (endAngleTarget > newStartAngle)
							{
								endAngleTarget = endAngleTarget - 2 * (float)Math.PI;
							}
						}

						newSweepAngle = (endAngleTarget - thetaToDivide);
					}

					EllipticalArcSubpath ellipticalRes = new EllipticalArcSubpath(newStartAngle, newSweepAngle, ellipticalArc.CenterPoint, ellipticalArc.AxisAngle, ellipticalArc.MajorLength, ellipticalArc.RatioMinorMajor);
					subpathList.Add(ellipticalRes);

					// The reported start point is computed from the new start angle using the
					// minor length MajorLength × RatioMinorMajor.
					IxtadorPoint startPointOfSubPath = EllipseUtil.FindPointOnEllipticalArc(newStartAngle, ellipticalArc.AxisAngle, ellipticalArc.MajorLength, ellipticalArc.MajorLength * ellipticalArc.RatioMinorMajor, ellipticalArc.CenterPoint);
					subPathStartPoint.Copy(startPointOfSubPath);
					break;

				case IxtadorShapeType.BezierPath:
					IList<IxtadorPoint> controlPoints = ((IxtadorBezierPath)subPath).ControlPoints;
					float uToDivide = (float)pathParameter.Value;

					if (controlPoints.Count > 3)
					{
						// Same cubic-segment indexing as the Bézier helper: segment n starts at
						// control point 3n.
						int bezierStartControlPointIndex = 3 * pathParameter.Segment;

						List<IxtadorPoint> controlPointListToAdd = GetBezierSubdividedControlPointsUpToParameter(new List<IxtadorPoint> { controlPoints[bezierStartControlPointIndex], controlPoints[bezierStartControlPointIndex + 1], controlPoints[bezierStartControlPointIndex + 2], controlPoints[bezierStartControlPointIndex + 3] }, uToDivide, startPartOfSubPath);

						// Unlike AddFourControlPoints, the list is used as returned, so the part
						// after the cut runs from the segment's end point back to the cut point.
						if (controlPointListToAdd.Count == 4)
						{
							BezierSubpath bezierSubpath = new BezierSubpath(controlPointListToAdd[0], controlPointListToAdd[1], controlPointListToAdd[2], controlPointListToAdd[3]);

							subpathList.Add(bezierSubpath);

							subPathStartPoint.Copy(controlPointListToAdd[0]);
						}
					}

					break;
			}


			return subpathList;
		}

		/// <summary>
		/// Appends the cut part of the subpath named by the parameter's SubpathIndex. The created
		/// path's start point is taken from the cut only while it has no subpaths yet.
		/// </summary>
		private static void AddPartOfPathIntheGivenSubpath(IxtadorPath pathShape, IxtadorPath createdPath, List<PathParameter> pathParameterList, int parameterIndex, bool nearToStart)
		{
			IxtadorPoint pointOfStart = new IxtadorPoint();

			PathParameter paramForAdd = pathParameterList[parameterIndex];

			PathParameter nextParam;

			nextParam = pathParameterList[parameterIndex];

			List<Subpath> dividedSubpathList = FindDividedCorrectSubpath(paramForAdd, nextParam.SubpathIndex, pathShape, ref pointOfStart, nearToStart);

			if (createdPath.SubpathList.Count == 0)
			{
				createdPath.StartPointOfPath.Copy(pointOfStart);
			}

			foreach (Subpath subpath in dividedSubpathList)
			{
				createdPath.SubpathList.Add(subpath);
			}
		}

		/// <summary>
		/// Treats corner 0 as the lower bound and corner 2 as the upper bound on both axes, with
		/// inclusive edges. Fewer than four corners always gives false.
		/// </summary>
		private static bool InsideRectangle(IxtadorPoint point, List<IxtadorPoint> clippingRect)
		{
			if ((clippingRect.Count > 3) && (point.X >= clippingRect[0].X) && (point.X <= clippingRect[2].X) && (point.Y >= clippingRect[0].Y) && (point.Y <= clippingRect[2].Y))
			{
				return true;
			}
			else
			{
				return false;
			}
		}


		/// <summary>
		/// De Casteljau split of one cubic at u. For (0,0),(0,2),(2,2),(2,0) at u 0.5, the front
		/// part is (0,0),(0,1),(0.5,1.5),(1,1.5), and the back list is
		/// (2,0),(2,1),(1.5,1.5),(1,1.5), running from the end back to the split point.
		/// </summary>
		private static List<IxtadorPoint> GetBezierSubdividedControlPointsUpToParameter(List<IxtadorPoint> controlPointOfBreakingBezier, float uOfBezierPathIntersectPointByOffset, bool nearToStart)
		{
			float uToDivide = uOfBezierPathIntersectPointByOffset;

			IxtadorPoint[][] supportiveControlPoints = new IxtadorPoint[4][];

			for (int i = 0; i < supportiveControlPoints.Length; i++)
			{
				// Row r holds 4 - r points. Row 0 is filled with 2D clones as the loop goes, so
				// the inputs are never changed.
				supportiveControlPoints[i] = new IxtadorPoint[4 - i];

				supportiveControlPoints[0][i] = controlPointOfBreakingBezier[i].Clone2D();
			}

			for (int recursiveCallStep = 1; recursiveCallStep < 4; recursiveCallStep++)
			{
				for (int index = 0; index < 4 - recursiveCallStep; index++)
				{
					supportiveControlPoints[recursiveCallStep][index] = new IxtadorPoint();

					// Each point of a row is the blend (1 - u)·left + u·right of its two
					// neighbours in the row above, and the last row is the point on the curve at
					// u.
					float newX = supportiveControlPoints[recursiveCallStep - 1][index].X * (1 - uToDivide) + supportiveControlPoints[recursiveCallStep - 1][index + 1].X * uToDivide;
					float newY = supportiveControlPoints[recursiveCallStep - 1][index].Y * (1 - uToDivide) + supportiveControlPoints[recursiveCallStep - 1][index + 1].Y * uToDivide;

					supportiveControlPoints[recursiveCallStep][index].Copy(newX, newY);
				}
			}

			List<IxtadorPoint> controlPointListToAdd = new List<IxtadorPoint>();

			if (nearToStart)
			{
				controlPointListToAdd.Add(supportiveControlPoints[0][0]);
				controlPointListToAdd.Add(supportiveControlPoints[1][0]);
				controlPointListToAdd.Add(supportiveControlPoints[2][0]);
				controlPointListToAdd.Add(supportiveControlPoints[3][0]);
			}
			else
			{
				// The last point of each row, read from row 0 down, gives the back part of the
				// curve in reverse order.
				controlPointListToAdd.Add(supportiveControlPoints[0][3]);
				controlPointListToAdd.Add(supportiveControlPoints[1][2]);
				controlPointListToAdd.Add(supportiveControlPoints[2][1]);
				controlPointListToAdd.Add(supportiveControlPoints[3][0]);
			}

			return controlPointListToAdd;
		}
		#region constructors

		public CutterCompensatedShape()
		{
			// Assigning through the property raises the stale flag, so the first read of a result
			// list triggers a rebuild.
			CutterCompensationInfo = new CutterCompensationProperties();

			resultedCutterShapeList = new List<IxtadorShape>();
			resultedOriginalShapeList = new List<IxtadorShape>();

			clippingBoundaryPointList = new List<IxtadorPoint>();

			// The tolerance is static, so every instance shares the value used by the clipping
			// helpers.
			tolerance = 0.0001f;
		}

		#endregion

		#region IxtadorShape Overriden Methods and Properties

		public override IxtadorShapeType ShapeType
		{
			get
			{
				return CutterCompensatedShapeType;
			}
		}

		/// <summary>
		/// Copies the source shape, settings and corner points, then marks results stale. Result
		/// lists are not copied because the next read rebuilds them from the copied inputs.
		/// </summary>
		protected override void CopyShape(IxtadorShape sourceShape)
		{
			CutterCompensatedShape sourceOfCutterCompensatedShape = (CutterCompensatedShape)sourceShape;

			if (sourceOfCutterCompensatedShape.OriginalShape != null)
			{
				if (OriginalShape == null)
				{
					// A shape of the same type is created here only when none exists yet. An
					// existing shape must therefore already match the source's type for Copy to
					// work.
					OriginalShape = ShapeFactory.CreateShape(sourceOfCutterCompensatedShape.OriginalShape.ShapeType);
				}

				originalShape.Copy(sourceOfCutterCompensatedShape.OriginalShape);
			}

			if (sourceOfCutterCompensatedShape.CutterCompensationInfo != null)
			{
				if (CutterCompensationInfo == null)
				{
					CutterCompensationInfo = new CutterCompensationProperties();
				}

				CutterCompensationInfo.Copy(sourceOfCutterCompensatedShape.CutterCompensationInfo);
			}


			if (sourceOfCutterCompensatedShape.clippingBoundaryPointList != null)
			{
				// A fresh list of cloned points is made, so the two instances never share boundary
				// points.
				clippingBoundaryPointList = new List<IxtadorPoint>();

				foreach (IxtadorPoint point in sourceOfCutterCompensatedShape.ClippingBoundaryPointList)
				{
					clippingBoundaryPointList.Add(point.Clone());
				}
			}

			InvalidateResultedData();
		}

		/// <summary>
		/// Stale flag read and cleared by UpdateResultedData.
		/// </summary>
		bool resultedDataInvalidated;
		public void InvalidateResultedData()
		{
			resultedDataInvalidated = true;
		}

		/// <summary>
		/// The wrapped shape gets a new id as well, so copies do not keep its old id.
		/// </summary>
		public override void RenewShapeId()
		{
			base.RenewShapeId();

			if (originalShape != null)
			{
				originalShape.RenewShapeId();
			}
		}

		/// <summary>
		/// Clears the list in place and raises the stale flag, so the next read yields unclipped
		/// results.
		/// </summary>
		public void RemoveClippingBoundary()
		{
			clippingBoundaryPointList.Clear();
			InvalidateResultedData();
		}

		private static float tolerance;

		/// <summary>
		/// Follows the wrapped shape, and falls back to Automatic when there is none.
		/// </summary>
		public override ReferencePositionStyle ReferencePosition
		{
			get
			{
				ReferencePositionStyle referencePosition = ReferencePositionStyle.Automatic;

				if (OriginalShape != null)
				{
					referencePosition = OriginalShape.ReferencePosition;
				}

				return referencePosition;
			}
		}

		#endregion

		#region IBinarySerializable Members

		/// <summary>
		/// Layout after the base data: the source shape's type as an int (0 when absent) followed
		/// by the shape itself, a flag and then the settings, a flag, the point count and each
		/// boundary point.
		/// </summary>
		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
			base.Serialize(writer, serializeVersion);

			if (OriginalShape != null)
			{
				writer.Write((int)OriginalShape.ShapeType);
				OriginalShape.Serialize(writer, serializeVersion);
			}
			else
			{
				writer.Write(0);
			}

			if (CutterCompensationInfo != null)
			{
				writer.Write(true);
				CutterCompensationInfo.Serialize(writer, serializeVersion);
			}
			else
			{
				writer.Write(false);
			}

			if (clippingBoundaryPointList != null)
			{
				writer.Write(true);

				writer.Write(clippingBoundaryPointList.Count);

				foreach (IxtadorPoint point in clippingBoundaryPointList)
				{
					point.Serialize(writer);
				}
			}
			else
			{
				writer.Write(false);
			}
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			base.Deserialize(reader, deserializeVersion);

			IxtadorShapeType shapeType = (IxtadorShapeType)reader.ReadInt32();

			// The shape data is read only when the factory returns a shape for the stored type
			// tag.
			OriginalShape = ShapeFactory.CreateShape(shapeType);

			if (OriginalShape != null)
			{
				OriginalShape.Deserialize(reader, deserializeVersion);
			}

			// Both branches assign through the CutterCompensationInfo setter, so the cached
			// results are marked stale either way.
			if (reader.ReadBoolean() == true)
			{
				CutterCompensationInfo = new CutterCompensationProperties();
				CutterCompensationInfo.Deserialize(reader, deserializeVersion);
			}
			else
			{
				CutterCompensationInfo = null;
			}

			// Boundary points are present only in data written with versions from 33.01 up to but
			// not including 34, or 34.02 and later. For other versions nothing more is read.
			if ((deserializeVersion >= 33.01f && deserializeVersion < 34) || deserializeVersion >= 34.02f)
			{
				if (reader.ReadBoolean() == true)
				{
					int listCount = reader.ReadInt32();

					for (int index = 0; index < listCount; index++)
					{
						IxtadorPoint point = new IxtadorPoint();
						point.Deserialize(reader);

						// Points are appended to the existing list, which is not cleared first.
						clippingBoundaryPointList.Add(point);
					}
				}
			}
		}

		#endregion
	}
}
