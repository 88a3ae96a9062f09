/*
 * Handles two custom shape kinds for the exploder, cutter-compensated shapes and lead-in/lead-out
 * shapes, and answers "not exploded" for every other type. Each public entry point passes a fixed
 * ExplodeOption into ExplodeShape, which chooses what to emit. It emits the compensated result
 * shapes, the original shape without leads for viewing or copying, or freshly generated lead
 * geometry for other purposes. Generated geometry goes through RemoveDegenerateShapes before it is
 * appended or exploded further by the framework's ShapeExploder. All output lands in the caller's
 * ShapeExplodeResult.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Interfaces;
using Ixtador.Framework.Shapes;
using ScanMaster.Data;
using ScanMaster.Data.LILO;
using ScanMaster.Data.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScanMaster.Customize
{
	public class CustomShapeExploder : IShapeExploder
	{
		public CustomShapeExploder()
		{
		}

		/// <summary>
		/// Copies source results into target and returns true only when the source had none (null
		/// or empty), which ExplodeShape's callers read as "not exploded".
		/// </summary>
		private static bool AppendResults(ShapeExplodeResult source, ShapeExplodeResult target)
		{
			bool result = true;
			if (source.ResultShapes != null)
			{
				foreach (IxtadorShape item in source.ResultShapes)
				{
					result = false;
					target.ResultShapes.Add(item);
				}
			}
			return result;
		}

		private static bool ExplodeShape(IxtadorShape shape, ExplodeOption option, ExplodePurpose purpose, ShapeExplodeResult result, float minimumSegmentSize)
		{
			if (shape.ShapeType == CutterCompensatedShape.CutterCompensatedShapeType)
			{
				CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape)shape;
				// With no explode option, the compensated shapes are cloned as they are and the
				// shape counts as handled, even when the list is empty.
				if (option == ExplodeOption.None)
				{
					foreach (IxtadorShape item in (cutterCompensatedShape.ResultedCutterShapeList))
					{
						result.ResultShapes.Add(item.Clone());
					}
					return false;
				}
				return CustomShapeExploder.AppendResults(ShapeExploder.ExplodeShapes(cutterCompensatedShape.ResultedCutterShapeList, option, false, minimumSegmentSize), result);
			}
			else
			{
				if (shape.ShapeType == LeadInLeadOutShape.LeadInLeadOutShapeType)
				{
					LeadInLeadOutShape leadInLeadOutShape = (LeadInLeadOutShape)shape;
					// Viewing or copying uses the original geometry without leads; any other
					// purpose emits the generated lead-in/out geometry.
					if (purpose == ExplodePurpose.ViewOrCopy)
					{
						if (option != ExplodeOption.None)
						{
							return CustomShapeExploder.AppendResults(ShapeExploder.ExplodeShapes(leadInLeadOutShape.OriginalShape, option, false, minimumSegmentSize), result);
						}
						result.ResultShapes.Add(leadInLeadOutShape.OriginalShape.Clone());
						return false;
					}
					else
					{
						return CustomShapeExploder.ExplodeLeadInOutShape(leadInLeadOutShape, option, result, minimumSegmentSize);
					}
				}
				else
				{
					// Any other shape type answers true, which the public methods turn into false.
					return true;
				}
			}
		}

		/// <summary>
		/// Regenerates lead geometry only for polyline or path originals. For any other original
		/// the list stays empty, and with no explode option that returns false with nothing added.
		/// Generated shapes are added without cloning.
		/// </summary>
		private static bool ExplodeLeadInOutShape(LeadInLeadOutShape shape, ExplodeOption option, ShapeExplodeResult result, float minimumSegmentSize)
		{
			IList<IxtadorShape> ixtadorShapes = new List<IxtadorShape>();
			if (shape.OriginalShape.ShapeType == IxtadorShapeType.Polyline)
			{
				ixtadorShapes = LeadInOutUtil.CreateResultedShapes((IxtadorPolyline)(shape.OriginalShape), shape.LeadInOutProperties, 0F);
			}
			else if (shape.OriginalShape.ShapeType == IxtadorShapeType.Path)
			{
				ixtadorShapes = LeadInOutUtil.CreateResultedShapes((IxtadorPath)(shape.OriginalShape), shape.LeadInOutProperties, 0F);
			}
			IList<IxtadorShape> ixtadorShapes1 = CustomShapeExploder.RemoveDegenerateShapes(ixtadorShapes);
			if (option != ExplodeOption.None)
			{
				return CustomShapeExploder.AppendResults(ShapeExploder.ExplodeShapes(ixtadorShapes1, option, false, minimumSegmentSize), result);
			}
			if (ixtadorShapes1.Count <= 0)
			{
				return false;
			}
			foreach (IxtadorShape ixtadorShape in ixtadorShapes1)
			{
				result.ResultShapes.Add(ixtadorShape);
			}
			return false;
		}

		/// <summary>
		/// Drops arcs with zero major length and lines of zero length. Each polyline is rewritten
		/// in place with consecutive vertices of equal X and Y collapsed, and it is kept only if at
		/// least two vertices remain. Other types pass through unchanged. Example: vertices (0,0),
		/// (0,0), (1,0) become (0,0), (1,0) and the polyline is kept; (2,2), (2,2) leaves one
		/// vertex, so the polyline is dropped.
		/// </summary>
		private static IList<IxtadorShape> RemoveDegenerateShapes(IList<IxtadorShape> shapes)
		{
			IList<IxtadorShape> list = new List<IxtadorShape>();
			foreach (IxtadorShape item in shapes)
			{
				if (item.ShapeType == IxtadorShapeType.EllipticalArc)
				{
					IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)item;
					if (ixtadorEllipticalArc.MajorLength != 0.0)
					{
						list.Add(ixtadorEllipticalArc);
					}
				}
				else if (item.ShapeType == IxtadorShapeType.Line)
				{
					IxtadorLine ixtadorLine = (IxtadorLine)item;
					if (ixtadorLine.StartPoint.DistanceTo(ixtadorLine.EndPoint) != 0.0)
					{
						list.Add(ixtadorLine);
					}
				}
				else if (item.ShapeType == IxtadorShapeType.Polyline)
				{
					IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)item;
					IxtadorPoint ixtadorPoint = null;
					List<IxtadorPoint> list2 = new List<IxtadorPoint>();
					foreach (IxtadorPoint ixtadorPoint2 in ixtadorPolyline.Vertices)
					{
						if (ixtadorPoint != null)
						{
							if (!ixtadorPoint.EqualXY(ixtadorPoint2))
							{
								list2.Add(ixtadorPoint2);
								ixtadorPoint.Copy(ixtadorPoint2.X, ixtadorPoint2.Y, ixtadorPoint2.Z);
							}
						}
						else
						{
							list2.Add(ixtadorPoint2);
							ixtadorPoint = new IxtadorPoint();
						}
						// Each vertex becomes the new comparison point whether or not it was kept.
						// A skipped vertex matches the previous one in X and Y, so comparisons
						// stay against the last kept position.
						ixtadorPoint = new IxtadorPoint(ixtadorPoint2.X, ixtadorPoint2.Y, ixtadorPoint2.Z);
					}
					if (list2.Count > 1)
					{
						ixtadorPolyline.Vertices.Clear();
						ixtadorPolyline.Vertices.AddRange(list2);
						list.Add(ixtadorPolyline);
					}
				}
				else
				{
					list.Add(item);
				}
			}
			return list;
		}

		// 021's ShapeExploder takes true as "exploded"; ExplodeShape answers true for a shape it
		// left alone, so each answer is turned round.
		public bool ExplodeToDotsAndLines(IxtadorShape shape, ExplodePurpose explodePurpose, ShapeExplodeResult shapeExplodeResult, float minimumSegmentSize)
		{
			return !CustomShapeExploder.ExplodeShape(shape, ExplodeOption.DotsAndLines, explodePurpose, shapeExplodeResult, minimumSegmentSize);
		}

		public bool ExplodeToDotsAndPolylines(IxtadorShape shape, ExplodePurpose explodePurpose, ShapeExplodeResult shapeExplodeResult, float minimumSegmentSize)
		{
			return !CustomShapeExploder.ExplodeShape(shape, ExplodeOption.DotsAndPolylines, explodePurpose, shapeExplodeResult, minimumSegmentSize);
		}

		public bool ExplodeToDotsLinesAndArcs(IxtadorShape shape, ExplodePurpose explodePurpose, ShapeExplodeResult shapeExplodeResult, float minimumSegmentSize)
		{
			return !CustomShapeExploder.ExplodeShape(shape, ExplodeOption.DotsLinesAndArcs, explodePurpose, shapeExplodeResult, minimumSegmentSize);
		}

		public bool ExplodeToDotsLinesPolylinesAndArcs(IxtadorShape shape, ExplodePurpose explodePurpose, ShapeExplodeResult shapeExplodeResult, float minimumSegmentSize)
		{
			return !CustomShapeExploder.ExplodeShape(shape, ExplodeOption.DotsLinesPolylinesAndArcs, explodePurpose, shapeExplodeResult, minimumSegmentSize);
		}

		/// <summary>
		/// As in the methods above, a cutter-compensated or lead shape whose further explode yields
		/// no shapes is reported as not exploded.
		/// </summary>
		public bool ExplodeOneLevel(IxtadorShape shape, ExplodePurpose explodePurpose, ShapeExplodeResult shapeExplodeResult, float minimumSegmentSize)
		{
			return !CustomShapeExploder.ExplodeShape(shape, ExplodeOption.OneLevel, explodePurpose, shapeExplodeResult, minimumSegmentSize);
		}
	}
}
