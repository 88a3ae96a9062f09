/*
 * Gathers geometry helpers for shapes: where each shape starts and ends, how to reverse it, and
 * how to break it into pieces for path-optimizer entries, plus helpers for loading bitmaps, naming
 * layers, building import filters and scaling text. GetShapeEndPoints dispatches on ShapeType to
 * per-type routines that write into points the caller supplies, and wrapper shapes call it back on
 * their inner shapes. CollectPathOptimizerDetails combines it with ExplodeToMarkableShapes,
 * ApplyParentProperties and IsReversible. ReverseShape dispatches to Reverse routines that start
 * from clones, while ReverseBezierPathInPlace and ReverseLeadInLeadOutDirection change the object
 * they receive. The class holds no state; counts, indices, results and type codes come from ROK,
 * many strings from QOK, and every method hands its exception, arguments and locals to a QPK
 * method before rethrowing.
 */
using ScanMaster.Designer.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.LILO;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.License;
using ScanMaster.ViewModel;
using PixelScanningDirection = WelveVex.ScanDevice.Base.PixelScanningDirection;
using RasterScanningDirection = WelveVex.ScanDevice.Base.RasterScanningDirection;

namespace A
{
	internal static class ShapeGeometryUtil
	{
		/// <summary>
		/// Copies the line's own StartPoint and EndPoint into the caller's points, which are filled
		/// in place. Only the caller's ShapeType dispatch keeps the cast valid: any other type
		/// leaves ixtadorLine null, and the first property read throws into the catch. The boolean
		/// is read from ROK rather than computed, so it does not depend on the line.
		/// </summary>
		private static bool GetLineEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			IxtadorLine ixtadorLine = default(IxtadorLine);
			try
			{
				ixtadorLine = shape as IxtadorLine;
				startPoint.Copy(ixtadorLine.StartPoint);
				endPoint.Copy(ixtadorLine.EndPoint);
				return ROK.A(74147) != 0;
			}
			catch (global::System.Exception ex)
			{
				// The catch receives the shape, both output points and the cast local, and the
				// bare throw keeps the original stack trace; every method below ends the same way.
				QPK.E(ex, shape, startPoint, endPoint, ixtadorLine);
				throw;
			}
		}

		/// <summary>
		/// Computes the arc's two ends from its parameters instead of reading stored points. In the
		/// arc's own frame x = MajorLength·cos(angle) and y =
		/// MajorLength·RatioMinorMajor·sin(angle), evaluated at StartAngle and at StartAngle +
		/// SweepAngle, in radians as Math.Cos and Math.Sin expect.
		/// </summary>
		private static bool GetEllipticalArcEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			IxtadorEllipticalArc ixtadorEllipticalArc = default(IxtadorEllipticalArc);
			try
			{
				ixtadorEllipticalArc = shape as IxtadorEllipticalArc;
				// Example: MajorLength 10, RatioMinorMajor 0.5, StartAngle 0 and SweepAngle π/2
				// give a start of (10, 0) and an end of (10·cos π/2, 5·sin π/2) = (0, 5), before
				// rotation and translation.
				startPoint.Copy(ixtadorEllipticalArc.MajorLength * (float)Math.Cos(ixtadorEllipticalArc.StartAngle), ixtadorEllipticalArc.MajorLength * ixtadorEllipticalArc.RatioMinorMajor * (float)Math.Sin(ixtadorEllipticalArc.StartAngle));
				endPoint.Copy(ixtadorEllipticalArc.MajorLength * (float)Math.Cos(ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.SweepAngle), ixtadorEllipticalArc.MajorLength * ixtadorEllipticalArc.RatioMinorMajor * (float)Math.Sin(ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.SweepAngle));
				// The points were built relative to the arc's centre, so they are turned by
				// AxisAngle first and only then shifted by CenterPoint's X and Y.
				startPoint.Rotate(ixtadorEllipticalArc.AxisAngle);
				endPoint.Rotate(ixtadorEllipticalArc.AxisAngle);
				startPoint.Move(ixtadorEllipticalArc.CenterPoint.X, ixtadorEllipticalArc.CenterPoint.Y);
				endPoint.Move(ixtadorEllipticalArc.CenterPoint.X, ixtadorEllipticalArc.CenterPoint.Y);
				return ROK.A(74151) != 0;
			}
			catch (global::System.Exception ex)
			{
				QPK.E(ex, shape, startPoint, endPoint, ixtadorEllipticalArc);
				throw;
			}
		}

		/// <summary>
		/// A dot has no extent, so both outputs receive the same X and Y and the start and end
		/// coincide.
		/// </summary>
		private static bool GetDotEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			IxtadorDot ixtadorDot = default(IxtadorDot);
			try
			{
				ixtadorDot = shape as IxtadorDot;
				startPoint.Copy(ixtadorDot.X, ixtadorDot.Y);
				endPoint.Copy(ixtadorDot.X, ixtadorDot.Y);
				return ROK.A(74155) != 0;
			}
			catch (global::System.Exception ex)
			{
				QPK.E(ex, shape, startPoint, endPoint, ixtadorDot);
				throw;
			}
		}

		/// <summary>
		/// Reads the ends from the vertex list only when Vertices.Count exceeds a threshold.
		/// Otherwise the caller's points keep whatever they held. The return is the same ROK result
		/// either way, so a caller cannot tell a short polyline from a resolved one by the return
		/// value alone.
		/// </summary>
		private static bool GetPolylineEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			IxtadorPolyline ixtadorPolyline = default(IxtadorPolyline);
			try
			{
				ixtadorPolyline = shape as IxtadorPolyline;
				if (ixtadorPolyline.Vertices.Count > ROK.A(74159))
				{
					startPoint.Copy(ixtadorPolyline.Vertices[ROK.A(74163)]);
					// For a closed polyline the end vertex is picked by a fixed index, like the
					// start. For an open one it is counted back from Vertices.Count, so it follows
					// the tail of the list.
					if (ixtadorPolyline.Closed)
					{
						endPoint.Copy(ixtadorPolyline.Vertices[ROK.A(74167)]);
					}
					else
					{
						endPoint.Copy(ixtadorPolyline.Vertices[ixtadorPolyline.Vertices.Count - ROK.A(74171)]);
					}
				}
				return ROK.A(74175) != 0;
			}
			catch (global::System.Exception ex)
			{
				QPK.E(ex, shape, startPoint, endPoint, ixtadorPolyline);
				throw;
			}
		}

		/// <summary>
		/// Takes both candidate ends from SpiralUtil and assigns them according to Outwards and
		/// ReturnToStart. If either candidate is null, the outputs are left untouched and the
		/// second ROK result is returned instead of the first.
		/// </summary>
		private static bool GetSpiralEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			IxtadorSpiral ixtadorSpiral = default(IxtadorSpiral);
			IxtadorPoint spiralStart = default(IxtadorPoint);
			IxtadorPoint spiralEnd = default(IxtadorPoint);
			try
			{
				ixtadorSpiral = shape as IxtadorSpiral;
				spiralStart = SpiralUtil.GetStartPoint(ixtadorSpiral);
				spiralEnd = SpiralUtil.GetEndPoint(ixtadorSpiral);
				if (spiralStart != null)
				{
					if (spiralEnd != null)
					{
						// Outwards marking begins at spiralStart and inwards marking at spiralEnd.
						// ReturnToStart makes the end coincide with wherever marking began;
						// otherwise the end is the opposite point. Example: inwards with
						// ReturnToStart gives start = end = spiralEnd.
						if (ixtadorSpiral.Outwards)
						{
							startPoint.Copy(spiralStart);
							if (ixtadorSpiral.ReturnToStart)
							{
								endPoint.Copy(spiralStart);
							}
							else
							{
								endPoint.Copy(spiralEnd);
							}
						}
						else
						{
							startPoint.Copy(spiralEnd);
							if (ixtadorSpiral.ReturnToStart)
							{
								endPoint.Copy(spiralEnd);
							}
							else
							{
								endPoint.Copy(spiralStart);
							}
						}
						return ROK.A(74179) != 0;
					}
				}
				return ROK.A(74183) != 0;
			}
			catch (global::System.Exception ex)
			{
				QPK.F(ex, shape, startPoint, endPoint, ixtadorSpiral, spiralStart, spiralEnd);
				throw;
			}
		}

		/// <summary>
		/// The ends come from the control point at a fixed index and from the one counted back from
		/// ControlPoints.Count. At or below the count threshold nothing is written and the same ROK
		/// result is still returned.
		/// </summary>
		private static bool GetBezierPathEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			IxtadorBezierPath ixtadorBezierPath = default(IxtadorBezierPath);
			try
			{
				ixtadorBezierPath = shape as IxtadorBezierPath;
				if (ixtadorBezierPath.ControlPoints.Count > ROK.A(74187))
				{
					startPoint.Copy(ixtadorBezierPath.ControlPoints[ROK.A(74191)]);
					endPoint.Copy(ixtadorBezierPath.ControlPoints[ixtadorBezierPath.ControlPoints.Count - ROK.A(74195)]);
				}
				return ROK.A(74199) != 0;
			}
			catch (global::System.Exception ex)
			{
				QPK.E(ex, shape, startPoint, endPoint, ixtadorBezierPath);
				throw;
			}
		}

		/// <summary>
		/// Both outputs are written together only when StartPointOfPath exists, SubpathList exceeds
		/// the count threshold and the subpath counted back from the end has a SubpathEndPoint.
		/// Failing any test leaves both untouched, so a caller never gets a start without its
		/// matching end.
		/// </summary>
		private static bool GetPathEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			IxtadorPath ixtadorPath = default(IxtadorPath);
			try
			{
				ixtadorPath = shape as IxtadorPath;
				if (ixtadorPath.StartPointOfPath != null)
				{
					if (ixtadorPath.SubpathList.Count > ROK.A(74203))
					{
						if (ixtadorPath.SubpathList[ixtadorPath.SubpathList.Count - ROK.A(74207)].SubpathEndPoint != null)
						{
							startPoint.Copy(ixtadorPath.StartPointOfPath);
							endPoint.Copy(ixtadorPath.SubpathList[ixtadorPath.SubpathList.Count - ROK.A(74211)].SubpathEndPoint);
						}
					}
				}
				return ROK.A(74215) != 0;
			}
			catch (global::System.Exception ex)
			{
				QPK.E(ex, shape, startPoint, endPoint, ixtadorPath);
				throw;
			}
		}

		/// <summary>
		/// Handles compound shapes by exploding them with ShapeExploder, then reading the start of
		/// one resulting piece and the end of another, counted from the front and from the back of
		/// ResultShapes. Only pieces handled as IxtadorDot or IxtadorLine contribute; a piece of
		/// any other type leaves its output point as it was.
		/// </summary>
		private static bool GetExplodedShapeEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			float tolerance = default(float);
			ShapeExplodeResult shapeExplodeResult = default(ShapeExplodeResult);
			int resultCount = default(int);
			IxtadorShape ixtadorShape = default(IxtadorShape);
			IxtadorLine ixtadorLine = default(IxtadorLine);
			IxtadorDot ixtadorDot = default(IxtadorDot);
			IxtadorShapeType shapeType = default(IxtadorShapeType);
			IxtadorShape ixtadorShape2 = default(IxtadorShape);
			IxtadorLine ixtadorLine2 = default(IxtadorLine);
			IxtadorDot ixtadorDot2 = default(IxtadorDot);
			try
			{
				tolerance = ROK.esw(74219);
				shapeExplodeResult = ShapeExploder.ExplodeShapes(shape, (ExplodeOption)ROK.A(74223), ROK.A(74227) != 0, tolerance);
				resultCount = shapeExplodeResult.ResultShapes.Count;
				// With no pieces beyond the threshold, neither output is written and the second
				// ROK result is returned.
				if (resultCount > ROK.A(74231))
				{
					if (shapeExplodeResult.ResultShapes[ROK.A(74235)] != null)
					{
						ixtadorShape = shapeExplodeResult.ResultShapes[ROK.A(74239)];
						shapeType = ixtadorShape.ShapeType;
						// A dot piece gives its single position. A line piece gives its StartPoint
						// here and its EndPoint in the matching block below, so each end of the
						// compound shape uses the outer end of its piece.
						if ((int)shapeType != ROK.A(74243))
						{
							if ((int)shapeType == ROK.A(74247))
							{
								ixtadorLine = ixtadorShape as IxtadorLine;
								startPoint.Copy(ixtadorLine.StartPoint);
							}
						}
						else
						{
							ixtadorDot = ixtadorShape as IxtadorDot;
							startPoint.Copy(ixtadorDot.X, ixtadorDot.Y);
						}
					}
					// The end piece is checked separately from the start piece, so a null entry
					// blocks only its own end.
					if (shapeExplodeResult.ResultShapes[resultCount - ROK.A(74251)] != null)
					{
						ixtadorShape2 = shapeExplodeResult.ResultShapes[resultCount - ROK.A(74255)];
						shapeType = ixtadorShape2.ShapeType;
						if ((int)shapeType != ROK.A(74259))
						{
							if ((int)shapeType == ROK.A(74263))
							{
								ixtadorLine2 = ixtadorShape2 as IxtadorLine;
								endPoint.Copy(ixtadorLine2.EndPoint);
							}
						}
						else
						{
							ixtadorDot2 = ixtadorShape2 as IxtadorDot;
							endPoint.Copy(ixtadorDot2.X, ixtadorDot2.Y);
						}
					}
					return ROK.A(74267) != 0;
				}
				return ROK.A(74271) != 0;
			}
			catch (global::System.Exception ex)
			{
				QPK.A(ex, new object[] { shape, startPoint, endPoint, tolerance, shapeExplodeResult, resultCount, ixtadorShape, ixtadorLine, ixtadorDot, shapeType, ixtadorShape2, ixtadorLine2, ixtadorDot2 });
				throw;
			}
		}

		/// <summary>
		/// Finds where raster marking of an image begins and ends. It builds the corners of the
		/// unrotated image rectangle from Location, ImageWidth and ImageHeight and rotates them by
		/// ImageAngle about Location. It then picks the start and end corners from the image's
		/// raster and pixel scanning directions.
		/// </summary>
		private static bool GetImageEndPoints(IxtadorShape shape, Ixtador.Framework.Unit unit, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			IxtadorImage ixtadorImage = default(IxtadorImage);
			IxtadorPoint[] corners = default(IxtadorPoint[]);
			IxtadorPoint[] rotatedCorners = default(IxtadorPoint[]);
			int index = default(int);
			ImageProperties imageProperties = default(ImageProperties);
			PixelScanningDirection pixelScanningDirection = default(PixelScanningDirection);
			RasterScanningDirection rasterScanningDirection = default(RasterScanningDirection);
			try
			{
				ixtadorImage = shape as IxtadorImage;
				// Each corner is a separate Clone2D of Location, so moving one does not move the
				// others. The Move calls then offset corners by (ImageWidth, constant),
				// (ImageWidth, ImageHeight) and (constant, ImageHeight).
				corners = new IxtadorPoint[ROK.A(74331)];
				corners[ROK.A(74335)] = ixtadorImage.Location.Clone2D();
				corners[ROK.A(74339)] = ixtadorImage.Location.Clone2D();
				corners[ROK.A(74343)] = ixtadorImage.Location.Clone2D();
				corners[ROK.A(74347)] = ixtadorImage.Location.Clone2D();
				corners[ROK.A(74351)].Move(ixtadorImage.ImageWidth, ROK.esw(74355));
				corners[ROK.A(74359)].Move(ixtadorImage.ImageWidth, ixtadorImage.ImageHeight);
				corners[ROK.A(74363)].Move(ROK.esw(74367), ixtadorImage.ImageHeight);
				// rotatedCorners refers to the same array as corners, not a copy, so the rotation
				// below changes the very points the direction switch later reads through corners.
				rotatedCorners = corners;
				for (index = ROK.A(74371); index < rotatedCorners.Length; index += ROK.A(74375))
				{
					// The two-argument Rotate turns each corner by ImageAngle around
					// ixtadorImage.Location.
					rotatedCorners[index].Rotate(ixtadorImage.ImageAngle, ixtadorImage.Location);
				}
				// Without ImageMagick image data no ImageProperties are read, both outputs stay
				// untouched, and the second ROK result is returned.
				if (ixtadorImage.ImageMagickImageData != null)
				{
					imageProperties = ((IxtadorShape)ixtadorImage).Extender.GetProperty<ImageProperties>(QOK.A(81792));
					pixelScanningDirection = imageProperties.PixelScanningDirection;
					rasterScanningDirection = imageProperties.RasterScanningDirection;
					// Each raster direction has three cases: PixelScanningDirection.Forward, a
					// second direction matched by its numeric value, and a remaining case whose
					// end corner depends on the number of raster lines. A RasterScanningDirection
					// outside the four listed leaves the outputs untouched but still returns the
					// first ROK result.
					switch (rasterScanningDirection)
					{
					case RasterScanningDirection.BottomToTop:
						if (pixelScanningDirection == PixelScanningDirection.Forward)
						{
							startPoint.Copy(corners[ROK.A(74379)]);
							endPoint.Copy(corners[ROK.A(74383)]);
						}
						else if ((int)pixelScanningDirection == ROK.A(74387))
						{
							startPoint.Copy(corners[ROK.A(74391)]);
							endPoint.Copy(corners[ROK.A(74395)]);
						}
						else
						{
							startPoint.Copy(corners[ROK.A(74399)]);
							// The raster line count is DpiVertical times the height in inches,
							// where CustomUnitsPerInch converts the height, truncated by the int
							// cast. For example, 300 dpi, ImageHeight 5 and 2 units per inch give
							// 750 lines. The remainder of that count picks one of two end corners,
							// and the same formula repeats for every raster direction.
							if (((int)(imageProperties.DpiVertical * ixtadorImage.ImageHeight / unit.CustomUnitsPerInch) % ROK.A(74403) == 0 ? ROK.A(74411) : ROK.A(74407)) != 0)
							{
								endPoint.Copy(corners[ROK.A(74415)]);
							}
							else
							{
								endPoint.Copy(corners[ROK.A(74419)]);
							}
						}
						break;
					case RasterScanningDirection.LeftToRight:
						if (pixelScanningDirection == PixelScanningDirection.Forward)
						{
							startPoint.Copy(corners[ROK.A(74423)]);
							endPoint.Copy(corners[ROK.A(74427)]);
						}
						else if ((int)pixelScanningDirection == ROK.A(74431))
						{
							startPoint.Copy(corners[ROK.A(74435)]);
							endPoint.Copy(corners[ROK.A(74439)]);
						}
						else
						{
							startPoint.Copy(corners[ROK.A(74443)]);
							if (((int)(imageProperties.DpiVertical * ixtadorImage.ImageHeight / unit.CustomUnitsPerInch) % ROK.A(74447) == 0 ? ROK.A(74455) : ROK.A(74451)) != 0)
							{
								endPoint.Copy(corners[ROK.A(74459)]);
							}
							else
							{
								endPoint.Copy(corners[ROK.A(74463)]);
							}
						}
						break;
					case RasterScanningDirection.TopToBottom:
						if (pixelScanningDirection == PixelScanningDirection.Forward)
						{
							startPoint.Copy(corners[ROK.A(74467)]);
							endPoint.Copy(corners[ROK.A(74471)]);
						}
						else if ((int)pixelScanningDirection == ROK.A(74475))
						{
							startPoint.Copy(corners[ROK.A(74479)]);
							endPoint.Copy(corners[ROK.A(74483)]);
						}
						else
						{
							startPoint.Copy(corners[ROK.A(74487)]);
							if (((int)(imageProperties.DpiVertical * ixtadorImage.ImageHeight / unit.CustomUnitsPerInch) % ROK.A(74491) == 0 ? ROK.A(74499) : ROK.A(74495)) != 0)
							{
								endPoint.Copy(corners[ROK.A(74503)]);
							}
							else
							{
								endPoint.Copy(corners[ROK.A(74507)]);
							}
						}
						break;
					case RasterScanningDirection.RightToLeft:
						if (pixelScanningDirection == PixelScanningDirection.Forward)
						{
							startPoint.Copy(corners[ROK.A(74511)]);
							endPoint.Copy(corners[ROK.A(74515)]);
						}
						else if ((int)pixelScanningDirection == ROK.A(74519))
						{
							startPoint.Copy(corners[ROK.A(74523)]);
							endPoint.Copy(corners[ROK.A(74527)]);
						}
						else
						{
							startPoint.Copy(corners[ROK.A(74531)]);
							if (((int)(imageProperties.DpiVertical * ixtadorImage.ImageHeight / unit.CustomUnitsPerInch) % ROK.A(74535) == 0 ? ROK.A(74543) : ROK.A(74539)) != 0)
							{
								endPoint.Copy(corners[ROK.A(74547)]);
							}
							else
							{
								endPoint.Copy(corners[ROK.A(74551)]);
							}
						}
						break;
					}
					return ROK.A(74555) != 0;
				}
				return ROK.A(74559) != 0;
			}
			catch (global::System.Exception ex)
			{
				QPK.A(ex, new object[] { shape, unit, startPoint, endPoint, ixtadorImage, corners, rotatedCorners, index, imageProperties, pixelScanningDirection, rasterScanningDirection });
				throw;
			}
		}

		/// <summary>
		/// Takes the drill points at a fixed index and counted back from the end of DrillPointList,
		/// cast to IxtadorPoint. The shape's transformation matrix is then applied to the caller's
		/// output points after the copy, so the reported ends include that transformation.
		/// </summary>
		private static bool GetDrillShapeEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			DrillShape drillShape = default(DrillShape);
			PagedList<DrillPoint> pagedList = default(PagedList<DrillPoint>);
			Matrix matrix = default(Matrix);
			try
			{
				drillShape = shape as DrillShape;
				pagedList = drillShape.DrillPointList;
				if (pagedList.Count > ROK.A(74611))
				{
					matrix = DrillShapeSupportiveFunctions.GetTransformationMatrix(drillShape);
					startPoint.Copy((IxtadorPoint)pagedList[ROK.A(74615)]);
					endPoint.Copy((IxtadorPoint)pagedList[pagedList.Count - ROK.A(74619)]);
					startPoint.Transform(matrix);
					endPoint.Transform(matrix);
					// Matrix wraps a GDI+ object, so it is disposed once both points are
					// transformed. On a list at or below the threshold no matrix is created and
					// the second ROK result is returned.
					matrix.Dispose();
					return ROK.A(74623) != 0;
				}
				return ROK.A(74627) != 0;
			}
			catch (global::System.Exception ex)
			{
				QPK.F(ex, shape, startPoint, endPoint, drillShape, pagedList, matrix);
				throw;
			}
		}

		/// <summary>
		/// Resolves a lead-in/lead-out wrapper by calling GetShapeEndPoints twice: the start comes
		/// from the start of ResultedLeadInShape and the end from the end of ResultedLeadOutShape.
		/// Both calls share the two scratch points; the lead-out call overwrites them, which is
		/// harmless because the start has already been copied out.
		/// </summary>
		private static bool GetLeadInLeadOutEndPoints(IxtadorShape shape, Ixtador.Framework.Unit unit, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			IxtadorPoint ixtadorPoint2 = default(IxtadorPoint);
			try
			{
				leadInLeadOutShape = shape as LeadInLeadOutShape;
				if (leadInLeadOutShape != null)
				{
					ixtadorPoint = new IxtadorPoint();
					ixtadorPoint2 = new IxtadorPoint();
					// A missing or unresolvable lead-in leaves startPoint as the caller passed it,
					// and likewise for the lead-out and endPoint. Any non-null wrapper returns the
					// first ROK result whatever happened to the two parts.
					if (leadInLeadOutShape.ResultedLeadInShape != null)
					{
						if (GetShapeEndPoints(leadInLeadOutShape.ResultedLeadInShape, unit, ixtadorPoint, ixtadorPoint2))
						{
							startPoint.Copy(ixtadorPoint);
						}
					}
					if (leadInLeadOutShape.ResultedLeadOutShape != null)
					{
						if (GetShapeEndPoints(leadInLeadOutShape.ResultedLeadOutShape, unit, ixtadorPoint, ixtadorPoint2))
						{
							endPoint.Copy(ixtadorPoint2);
						}
					}
					return ROK.A(74631) != 0;
				}
				return ROK.A(74635) != 0;
			}
			catch (global::System.Exception ex)
			{
				QPK.D(ex, shape, unit, startPoint, endPoint, leadInLeadOutShape, ixtadorPoint, ixtadorPoint2);
				throw;
			}
		}

		/// <summary>
		/// Resolves a cutter-compensated wrapper from its ResultedCutterShapeList, and only when
		/// OriginalShape is set. A forward scan takes both ends from the first piece
		/// GetShapeEndPoints accepts and sets result. A backward scan then replaces endPoint with
		/// the end of the accepted piece nearest the back of the list.
		/// </summary>
		private static bool GetCutterCompensatedEndPoints(IxtadorShape shape, Ixtador.Framework.Unit unit, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			bool result = default(bool);
			CutterCompensatedShape cutterCompensatedShape = default(CutterCompensatedShape);
			IList<IxtadorShape> list = default(IList<IxtadorShape>);
			int index = default(int);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			IxtadorPoint ixtadorPoint2 = default(IxtadorPoint);
			IxtadorPoint ixtadorPoint3 = default(IxtadorPoint);
			IxtadorPoint ixtadorPoint4 = default(IxtadorPoint);
			try
			{
				result = ROK.A(74639) != 0;
				cutterCompensatedShape = shape as CutterCompensatedShape;
				if (cutterCompensatedShape != null)
				{
					if (cutterCompensatedShape.OriginalShape != null)
					{
						list = cutterCompensatedShape.ResultedCutterShapeList;
						if (list.Count > ROK.A(74643))
						{
							for (index = ROK.A(74647); index < list.Count; index += ROK.A(74655))
							{
								IxtadorShape firstShape = list[index];
								// Fresh scratch points for each attempt keep a rejected piece's
								// partial writes out of the caller's outputs.
								ixtadorPoint = new IxtadorPoint();
								ixtadorPoint2 = new IxtadorPoint();
								if (GetShapeEndPoints(firstShape, unit, ixtadorPoint, ixtadorPoint2))
								{
									startPoint.Copy(ixtadorPoint);
									endPoint.Copy(ixtadorPoint2);
									result = ROK.A(74651) != 0;
									break;
								}
							}
							// If the backward scan accepts nothing, endPoint keeps its value from
							// the forward scan, so a list whose only usable piece is the first
							// still reports that piece's own end. result is decided by the forward
							// scan alone.
							for (index = list.Count - ROK.A(74659); index > ROK.A(74667); index -= ROK.A(74663))
							{
								IxtadorShape lastShape = list[index];
								ixtadorPoint3 = new IxtadorPoint();
								ixtadorPoint4 = new IxtadorPoint();
								if (GetShapeEndPoints(lastShape, unit, ixtadorPoint3, ixtadorPoint4))
								{
									endPoint.Copy(ixtadorPoint4);
									break;
								}
							}
						}
					}
				}
				return result;
			}
			catch (global::System.Exception ex)
			{
				QPK.A(ex, new object[] { shape, unit, startPoint, endPoint, result, cutterCompensatedShape, list, index, ixtadorPoint, ixtadorPoint2, ixtadorPoint3, ixtadorPoint4 });
				throw;
			}
		}

		/// <summary>
		/// True only when the distance from firstLine's end to secondLine's start is strictly
		/// greater than maxGap. Example: an end at (0, 0) and a start at (3, 4) are 5 apart, which
		/// is a gap for maxGap 4 but not for maxGap 5.
		/// </summary>
		private static bool IsGapBetweenLines(IxtadorLine firstLine, IxtadorLine secondLine, float maxGap)
		{
			try
			{
				return new IxtadorPoint(firstLine.EndPoint.X, firstLine.EndPoint.Y).DistanceTo(secondLine.StartPoint.X, secondLine.StartPoint.Y) > maxGap;
			}
			catch (global::System.Exception ex)
			{
				QPK.B(ex, firstLine, secondLine, maxGap);
				throw;
			}
		}

		/// <summary>
		/// Reads the dot duration a shape carries. Three shape types use an int property registered
		/// under one QOK key, and another type uses the DotDuration of its BarcodeProperties. A
		/// null Extender, an unregistered property or any other type keeps the ROK default.
		/// Checking IsPropertyRegistered first keeps GetProperty from being called for a name that
		/// was never registered.
		/// </summary>
		private static int GetDotDuration(IxtadorShape shape)
		{
			int dotDuration = default(int);
			try
			{
				dotDuration = ROK.A(74727);
				if ((int)shape.ShapeType == ROK.A(74731) || (int)shape.ShapeType == ROK.A(74735) || (int)shape.ShapeType == ROK.A(74739))
				{
					if (shape.Extender != null && shape.Extender.IsPropertyRegistered(QOK.A(81823)))
					{
						dotDuration = shape.Extender.GetProperty<int>(QOK.A(81823));
					}
				}
				else if ((int)shape.ShapeType == ROK.A(74743))
				{
					if (shape.Extender != null)
					{
						if (shape.Extender.IsPropertyRegistered(BarcodeProperties.PropertyName))
						{
							dotDuration = shape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).DotDuration;
						}
					}
				}
				return dotDuration;
			}
			catch (global::System.Exception ex)
			{
				QPK.D(ex, shape, dotDuration);
				throw;
			}
		}

		/// <summary>
		/// Returns the second ROK value for the eight listed ShapeType values, compared as ints,
		/// and the initial value for all others. ExplodeToMarkableShapes collects a piece once this
		/// test passes and recurses into it otherwise.
		/// </summary>
		private static bool IsMarkableType(IxtadorShapeType shapeType)
		{
			bool result = default(bool);
			try
			{
				result = ROK.A(74747) != 0;
				if ((int)shapeType == ROK.A(74751) || (int)shapeType == ROK.A(74755) || (int)shapeType == ROK.A(74759) || (int)shapeType == ROK.A(74763) || (int)shapeType == ROK.A(74767) || (int)shapeType == ROK.A(74771) || (int)shapeType == ROK.A(74775) || (int)shapeType == ROK.A(74779))
				{
					result = ROK.A(74783) != 0;
				}
				return result;
			}
			catch (global::System.Exception ex)
			{
				QPK.D(ex, shapeType, result);
				throw;
			}
		}

		/// <summary>
		/// Breaks a shape down and appends to markableShapes, in explosion order, only pieces that
		/// pass IsMarkableType. Each level gets its own explosion distance from
		/// GetMaxExplosionDistance. The parent's laser properties and the caller's dotDuration are
		/// stamped onto all pieces before they are examined, so deeper levels inherit from their
		/// immediate parent.
		/// </summary>
		private static bool ExplodeToMarkableShapes(IxtadorShape shape, List<IxtadorShape> markableShapes, int dotDuration)
		{
			bool result = default(bool);
			float explosionDistance = default(float);
			ShapeExplodeResult shapeExplodeResult = default(ShapeExplodeResult);
			List<IxtadorShape> list = default(List<IxtadorShape>);
			int index = default(int);
			IxtadorShape ixtadorShape = default(IxtadorShape);
			try
			{
				result = ROK.A(74787) != 0;
				explosionDistance = GetMaxExplosionDistance(shape);
				// Explosion runs once when the shape is not markable. result is overwritten by
				// each child in turn, so it reports only
				// the last child's outcome. Children that are themselves not markable recurse with
				// their own explosion distance.
				if (!result && !IsMarkableType(shape.ShapeType))
				{
					shapeExplodeResult = ShapeExploder.ExplodeShapes(shape, (ExplodeOption)ROK.A(74791), ROK.A(74795) != 0, explosionDistance);
					ApplyParentProperties(shapeExplodeResult.ResultShapes, shape, dotDuration);
					// ResultShapesNotMatchingDestinationTypes gets the same properties and joins
					// the list, so pieces the exploder could not convert to its target types are
					// still examined and recursed rather than lost.
					ApplyParentProperties(shapeExplodeResult.ResultShapesNotMatchingDestinationTypes, shape, dotDuration);
					list = new List<IxtadorShape>();
					list.AddRange(shapeExplodeResult.ResultShapes);
					list.AddRange(shapeExplodeResult.ResultShapesNotMatchingDestinationTypes);
					for (index = ROK.A(74799); index < list.Count; index += ROK.A(74807))
					{
						ixtadorShape = list[index];
						if (IsMarkableType(ixtadorShape.ShapeType))
						{
							markableShapes.Add(ixtadorShape);
							result = ROK.A(74803) != 0;
						}
						else
						{
							result = ExplodeToMarkableShapes(ixtadorShape, markableShapes, dotDuration);
						}
					}
				}
				return result;
			}
			catch (global::System.Exception ex)
			{
				QPK.E(ex, shape, markableShapes, dotDuration, result, explosionDistance, shapeExplodeResult, list, index, ixtadorShape);
				throw;
			}
		}

		/// <summary>
		/// Copies properties from a parent shape onto its exploded pieces in two passes. The first
		/// pass runs only when the parent has registered LaserProperties: it gives each piece its
		/// own Clone, creating a PropertyExtender and registering the property first where missing.
		/// The second pass runs in all cases and sets the dot-duration property of one shape type
		/// to dotDuration.
		/// </summary>
		private static void ApplyParentProperties(IList<IxtadorShape> shapes, IxtadorShape parentShape, int dotDuration)
		{
			LaserProperties laserProperties = default(LaserProperties);
			IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
			IxtadorShape ixtadorShape = default(IxtadorShape);
			IxtadorShape ixtadorShape2 = default(IxtadorShape);
			try
			{
				laserProperties = null;
				if (parentShape.Extender != null)
				{
					if (parentShape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
					{
						laserProperties = parentShape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
					}
				}
				if (laserProperties != null)
				{
					using (enumerator = shapes.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							ixtadorShape = enumerator.Current;
							if (ixtadorShape.Extender == null)
							{
								ixtadorShape.Extender = new PropertyExtender();
							}
							if (!ixtadorShape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
							{
								ixtadorShape.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, null);
							}
							// Each piece receives the result of its own Clone call rather than the
							// parent's instance.
							ixtadorShape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
							// The first pass only registers the dot-duration property when it is
							// absent and never overwrites it; the second pass does the overwrite.
							if ((int)ixtadorShape.ShapeType == ROK.A(74811))
							{
								if (!ixtadorShape.Extender.IsPropertyRegistered(QOK.A(81823)))
								{
									ixtadorShape.Extender.RegisterProperty(QOK.A(81823), dotDuration);
								}
							}
						}
					}
				}
				using (enumerator = shapes.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ixtadorShape2 = enumerator.Current;
						if ((int)ixtadorShape2.ShapeType == ROK.A(74815))
						{
							if (ixtadorShape2.Extender == null)
							{
								ixtadorShape2.Extender = new PropertyExtender();
							}
							if (!ixtadorShape2.Extender.IsPropertyRegistered(QOK.A(81823)))
							{
								ixtadorShape2.Extender.RegisterProperty(QOK.A(81823), dotDuration);
							}
							// SetProperty follows registration unconditionally, so any duration a
							// piece already carried is replaced by the caller's dotDuration.
							ixtadorShape2.Extender.SetProperty(QOK.A(81823), dotDuration);
						}
					}
				}
			}
			catch (global::System.Exception ex)
			{
				QPK.D(ex, shapes, parentShape, dotDuration, laserProperties, enumerator, ixtadorShape, ixtadorShape2);
				throw;
			}
		}

		/// <summary>
		/// Uses a distance registered on the shape when it differs from a ROK sentinel. Otherwise
		/// it derives one from the bounding rectangle's diagonal times a ROK factor; for example, a
		/// 30 by 40 boundary has a diagonal of 50, which is then multiplied by the factor. A
		/// derived result equal to one ROK value is replaced by another, and a shape whose Boundary
		/// call fails keeps the initial ROK result.
		/// </summary>
		private static float GetMaxExplosionDistance(IxtadorShape shape)
		{
			float result = default(float);
			float registeredDistance = default(float);
			IxtadorRectangle ixtadorRectangle = default(IxtadorRectangle);
			try
			{
				result = ROK.esw(74819);
				registeredDistance = ROK.esw(74823);
				if (shape.Extender != null)
				{
					if (shape.Extender.IsPropertyRegistered(QOK.A(81850)))
					{
						registeredDistance = shape.Extender.GetProperty<float>(QOK.A(81850));
					}
				}
				// The sentinel test is exact float equality, so only a stored value identical to
				// the ROK value falls back to the boundary calculation.
				if (registeredDistance == ROK.esw(74827))
				{
					ixtadorRectangle = new IxtadorRectangle();
					if (shape.Boundary(ixtadorRectangle))
					{
						result = (float)Math.Sqrt(ixtadorRectangle.Width * ixtadorRectangle.Width + ixtadorRectangle.Height * ixtadorRectangle.Height) * ROK.esw(74831);
						result = ((result == ROK.esw(74835)) ? ROK.esw(74839) : result);
					}
				}
				else
				{
					result = registeredDistance;
				}
				return result;
			}
			catch (global::System.Exception ex)
			{
				QPK.E(ex, shape, result, registeredDistance, ixtadorRectangle);
				throw;
			}
		}

		/// <summary>
		/// Classifies shape types by their offset from a ROK base. Offsets 0–3, 5, 6 and 11 return
		/// one ROK result, and offsets 4 and 7–10 return the other. Any other value returns the
		/// first result only if it equals one further type code. CollectPathOptimizerDetails stores
		/// this answer with each detail.
		/// </summary>
		private static bool IsReversible(IxtadorShape shape)
		{
			IxtadorShapeType ixtadorShapeType = default(IxtadorShapeType);
			try
			{
				ixtadorShapeType = shape.ShapeType;
				switch ((int)ixtadorShapeType - ROK.A(74843))
				{
				case 0:
				case 1:
				case 2:
				case 3:
				case 5:
				case 6:
				case 11:
					return ROK.A(74851) != 0;
				case 4:
				case 7:
				case 8:
				case 9:
				case 10:
					return ROK.A(74855) != 0;
				default:
					if ((int)ixtadorShapeType == ROK.A(74847))
					{
						return ROK.A(74851) != 0;
					}
					return ROK.A(74855) != 0;
				}
			}
			catch (global::System.Exception ex)
			{
				QPK.D(ex, shape, ixtadorShapeType);
				throw;
			}
		}

		/// <summary>
		/// Returns a clone that traces the same arc backwards: the new start is the old end angle
		/// and the sweep is negated. Example: StartAngle 0.5 with SweepAngle 1.0 becomes StartAngle
		/// 1.5 with SweepAngle -1.0, covering 1.5 down to 0.5. Both angles are read from the input
		/// before cloning, and only the clone is assigned.
		/// </summary>
		private static IxtadorShape ReverseEllipticalArc(IxtadorEllipticalArc arc)
		{
			float startAngle = default(float);
			float sweepAngle = default(float);
			try
			{
				startAngle = arc.StartAngle;
				sweepAngle = arc.SweepAngle;
				IxtadorEllipticalArc reversedArc = (IxtadorEllipticalArc)((IxtadorShape)arc).Clone();
				reversedArc.StartAngle = startAngle + sweepAngle;
				reversedArc.SweepAngle = -sweepAngle;
				return reversedArc;
			}
			catch (global::System.Exception ex)
			{
				QPK.B(ex, arc, startAngle, sweepAngle);
				throw;
			}
		}

		/// <summary>
		/// Returns a clone whose control points and connection modes are each in reverse order; for
		/// example P0 P1 P2 P3 becomes P3 P2 P1 P0. The points come from PointUtil.CreateClone
		/// rather than the source list, unlike ReverseBezierPathInPlace, which re-adds the path's
		/// own point objects.
		/// </summary>
		private static IxtadorShape ReverseBezierPath(IxtadorBezierPath bezierPath)
		{
			IxtadorBezierPath ixtadorBezierPath = default(IxtadorBezierPath);
			List<IxtadorPoint> list = default(List<IxtadorPoint>);
			List<BezierConnectionMode> list2 = default(List<BezierConnectionMode>);
			int pointIndex = default(int);
			int modeIndex = default(int);
			try
			{
				ixtadorBezierPath = (IxtadorBezierPath)((IxtadorShape)bezierPath).Clone();
				list = PointUtil.CreateClone(bezierPath.ControlPoints);
				list.Reverse();
				// The clone's collections are cleared and refilled rather than replaced, so the
				// clone keeps the collection instances it already owns.
				ixtadorBezierPath.ControlPoints.Clear();
				for (pointIndex = ROK.A(74859); pointIndex < list.Count; pointIndex += ROK.A(74863))
				{
					ixtadorBezierPath.ControlPoints.Add(list[pointIndex]);
				}
				list2 = new List<BezierConnectionMode>(bezierPath.ConnectionModes);
				list2.Reverse();
				ixtadorBezierPath.ConnectionModes.Clear();
				for (modeIndex = ROK.A(74867); modeIndex < list2.Count; modeIndex += ROK.A(74871))
				{
					ixtadorBezierPath.ConnectionModes.Add(list2[modeIndex]);
				}
				return ixtadorBezierPath;
			}
			catch (global::System.Exception ex)
			{
				QPK.F(ex, bezierPath, ixtadorBezierPath, list, list2, pointIndex, modeIndex);
				throw;
			}
		}

		/// <summary>
		/// Swaps the ends on a clone. Both ends are read from the untouched input, so the swap
		/// needs no temporary point.
		/// </summary>
		private static IxtadorShape ReverseLine(IxtadorLine line)
		{
			try
			{
				IxtadorLine reversedLine = (IxtadorLine)((IxtadorShape)line).Clone();
				reversedLine.StartPoint.Copy(line.EndPoint);
				reversedLine.EndPoint.Copy(line.StartPoint);
				return reversedLine;
			}
			catch (global::System.Exception ex)
			{
				QPK.A(ex, line);
				throw;
			}
		}

		/// <summary>
		/// Clones the polyline and reverses only the clone's vertex order; for example vertices A B
		/// C become C B A.
		/// </summary>
		private static IxtadorShape ReversePolyline(IxtadorPolyline polyline)
		{
			try
			{
				IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)((IxtadorShape)polyline).Clone();
				ixtadorPolyline.Vertices.Reverse();
				return ixtadorPolyline;
			}
			catch (global::System.Exception ex)
			{
				QPK.A(ex, polyline);
				throw;
			}
		}

		/// <summary>
		/// Rebuilds a clone's subpaths in reverse. The source path's final SubpathEndPoint becomes
		/// StartPointOfPath, subpaths are visited from last to first, and each sub-shape is
		/// reversed before being wrapped in a new Subpath. Example: subpaths S→P1, P1→P2, P2→E
		/// become E→P2, P2→P1, P1→S.
		/// </summary>
		private static IxtadorShape ReversePath(IxtadorPath path)
		{
			IxtadorPath ixtadorPath = default(IxtadorPath);
			int lastIndex = default(int);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			List<Subpath> list = default(List<Subpath>);
			int index = default(int);
			IxtadorShape ixtadorShape = default(IxtadorShape);
			IxtadorPolyline ixtadorPolyline = default(IxtadorPolyline);
			IxtadorEllipticalArc ixtadorEllipticalArc = default(IxtadorEllipticalArc);
			IxtadorBezierPath ixtadorBezierPath = default(IxtadorBezierPath);
			try
			{
				ixtadorPath = (IxtadorPath)((IxtadorShape)path).Clone();
				lastIndex = path.SubpathList.Count - ROK.A(74875);
				// A Clone of the final end point, not the point itself, becomes the new start.
				ixtadorPoint = path.SubpathList[lastIndex].SubpathEndPoint.Clone();
				list = new List<Subpath>();
				for (index = ROK.A(74879); index <= lastIndex; index += ROK.A(74895))
				{
					// lastIndex - index walks the source path backwards, and sub-shapes are
					// fetched from path rather than from the clone. A sub-shape of any type other
					// than the three handled below is not added to the rebuilt list.
					ixtadorShape = PathUtil.FindSubShapeOfPath(path, lastIndex - index);
					if ((int)ixtadorShape.ShapeType == ROK.A(74883))
					{
						ixtadorPolyline = ixtadorShape as IxtadorPolyline;
						ixtadorPolyline.Vertices.Reverse();
						list.Add(new PolylineSubpath(ixtadorPolyline));
					}
					else if ((int)ixtadorShape.ShapeType == ROK.A(74887))
					{
						ixtadorEllipticalArc = ixtadorShape as IxtadorEllipticalArc;
						// Uses the same angle rule as ReverseEllipticalArc, applied directly to
						// the sub-shape.
						ixtadorEllipticalArc.StartAngle = ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.SweepAngle;
						ixtadorEllipticalArc.SweepAngle = -ixtadorEllipticalArc.SweepAngle;
						list.Add(new EllipticalArcSubpath(ixtadorEllipticalArc));
					}
					else if ((int)ixtadorShape.ShapeType == ROK.A(74891))
					{
						ixtadorBezierPath = ixtadorShape as IxtadorBezierPath;
						ReverseBezierPathInPlace(ixtadorBezierPath);
						list.Add(new BezierSubpath(ixtadorBezierPath));
					}
				}
				// The clone's subpaths are cleared only after every reversed piece has been built,
				// and StartPointOfPath is set before AddSubpaths.
				ixtadorPath.SubpathList.Clear();
				ixtadorPath.StartPointOfPath = ixtadorPoint.Clone();
				ixtadorPath.AddSubpaths(list);
				return ixtadorPath;
			}
			catch (global::System.Exception ex)
			{
				QPK.H(ex, path, ixtadorPath, lastIndex, ixtadorPoint, list, index, ixtadorShape, ixtadorPolyline, ixtadorEllipticalArc, ixtadorBezierPath);
				throw;
			}
		}

		/// <summary>
		/// Reverses a spiral by changing only its Outwards flag on a clone, setting it from a
		/// comparison of the current flag with a ROK value. GetSpiralEndPoints chooses the start
		/// from this flag, so the reported start and end move to the other points whenever the flag
		/// changes.
		/// </summary>
		private static IxtadorShape ReverseSpiral(IxtadorSpiral spiral)
		{
			try
			{
				IxtadorSpiral ixtadorSpiral = (IxtadorSpiral)((IxtadorShape)spiral).Clone();
				ixtadorSpiral.Outwards = (spiral.Outwards ? 1 : 0) == ROK.A(74899);
				return ixtadorSpiral;
			}
			catch (global::System.Exception ex)
			{
				QPK.A(ex, spiral);
				throw;
			}
		}

		/// <summary>
		/// Unlike ReverseBezierPath, this changes bezierPath itself and re-adds its own point
		/// objects. The temporaries are shallow List copies, which is what lets the source lists be
		/// cleared without losing their items.
		/// </summary>
		private static void ReverseBezierPathInPlace(IxtadorBezierPath bezierPath)
		{
			List<IxtadorPoint>.Enumerator enumerator = default(List<IxtadorPoint>.Enumerator);
			IxtadorPoint current = default(IxtadorPoint);
			List<BezierConnectionMode>.Enumerator enumerator2 = default(List<BezierConnectionMode>.Enumerator);
			BezierConnectionMode bezierConnectionMode = default(BezierConnectionMode);
			try
			{
				List<IxtadorPoint> list = new List<IxtadorPoint>(bezierPath.ControlPoints);
				list.Reverse();
				bezierPath.ControlPoints.Clear();
				using (enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						current = enumerator.Current;
						bezierPath.ControlPoints.Add(current);
					}
				}
				List<BezierConnectionMode> list2 = new List<BezierConnectionMode>(bezierPath.ConnectionModes);
				list2.Reverse();
				bezierPath.ConnectionModes.Clear();
				using (enumerator2 = list2.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						bezierConnectionMode = enumerator2.Current;
						bezierPath.ConnectionModes.Add(bezierConnectionMode);
					}
				}
			}
			catch (global::System.Exception ex)
			{
				QPK.C(ex, bezierPath, enumerator, current, enumerator2, bezierConnectionMode);
				throw;
			}
		}

		/// <summary>
		/// Clones the wrapper and reverses the clone through ReverseLeadInLeadOutDirection with no
		/// offset holders. If that rebuild reports failure, the result is null, the same answer
		/// ReverseShape gives for unsupported types.
		/// </summary>
		private static IxtadorShape ReverseLeadInLeadOut(LeadInLeadOutShape shape)
		{
			LeadInLeadOutShape leadInLeadOutShape = default(LeadInLeadOutShape);
			try
			{
				leadInLeadOutShape = (LeadInLeadOutShape)((IxtadorShape)shape).Clone();
				if (!ReverseLeadInLeadOutDirection(leadInLeadOutShape, null))
				{
					leadInLeadOutShape = null;
				}
				return leadInLeadOutShape;
			}
			catch (global::System.Exception ex)
			{
				QPK.D(ex, shape, leadInLeadOutShape);
				throw;
			}
		}

		/// <summary>
		/// Picks the per-type end point routine from ShapeType's offset against a ROK base, with
		/// drill, cutter-compensated and lead-in/lead-out shapes matched against a second base in
		/// the default branch. Offsets 7 and 12, offset 1 of the second switch and anything else
		/// unmatched return the initial ROK result without touching the points.
		/// CollectPathOptimizerDetails uses the same offset groups, so a change here needs the
		/// matching change there.
		/// </summary>
		public static bool GetShapeEndPoints(IxtadorShape shape, Ixtador.Framework.Unit unit, IxtadorPoint startPoint, IxtadorPoint endPoint)
		{
			bool result = default(bool);
			IxtadorShapeType shapeType = default(IxtadorShapeType);
			try
			{
				result = ROK.A(74903) != 0;
				shapeType = shape.ShapeType;
				// unit is consumed only by the image routine and by the two wrapper routines,
				// which pass it back into this method.
				switch ((int)shapeType - ROK.A(74907))
				{
				case 0:
					result = GetDotEndPoints(shape, startPoint, endPoint);
					break;
				case 1:
					result = GetPolylineEndPoints(shape, startPoint, endPoint);
					break;
				case 2:
					result = GetEllipticalArcEndPoints(shape, startPoint, endPoint);
					break;
				case 3:
					result = GetLineEndPoints(shape, startPoint, endPoint);
					break;
				case 4:
					result = GetImageEndPoints(shape, unit, startPoint, endPoint);
					break;
				case 5:
					result = GetPathEndPoints(shape, startPoint, endPoint);
					break;
				case 6:
					result = GetBezierPathEndPoints(shape, startPoint, endPoint);
					break;
				// These two offsets are skipped here and are also dropped entirely by
				// CollectPathOptimizerDetails when exploding is allowed.
				case 7:
				case 12:
					break;
				case 8:
				case 9:
				case 10:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
					result = GetExplodedShapeEndPoints(shape, startPoint, endPoint);
					break;
				case 11:
					result = GetSpiralEndPoints(shape, startPoint, endPoint);
					break;
				default:
					switch ((int)shapeType - ROK.A(74911))
					{
					case 0:
						result = GetDrillShapeEndPoints(shape, startPoint, endPoint);
						break;
					case 2:
						result = GetCutterCompensatedEndPoints(shape, unit, startPoint, endPoint);
						break;
					case 3:
						result = GetLeadInLeadOutEndPoints(shape, unit, startPoint, endPoint);
						break;
					}
					break;
				}
				return result;
			}
			catch (global::System.Exception ex)
			{
				QPK.F(ex, shape, unit, startPoint, endPoint, result, shapeType);
				throw;
			}
		}

		/// <summary>
		/// Returns a reversed shape for polylines, arcs, lines, paths, Bezier paths, spirals and
		/// one further type handled as LeadInLeadOutShape. Every other type, and a lead-in/lead-out
		/// whose rebuild fails, yields null. Each branch starts from a Clone of the input.
		/// </summary>
		public static IxtadorShape ReverseShape(IxtadorShape shape)
		{
			IxtadorShape ixtadorShape = default(IxtadorShape);
			IxtadorShapeType ixtadorShapeType = default(IxtadorShapeType);
			try
			{
				ixtadorShape = null;
				ixtadorShapeType = shape.ShapeType;
				switch (ixtadorShapeType)
				{
				case IxtadorShapeType.Polyline:
					ixtadorShape = ReversePolyline((IxtadorPolyline)shape);
					break;
				case IxtadorShapeType.EllipticalArc:
					ixtadorShape = ReverseEllipticalArc((IxtadorEllipticalArc)shape);
					break;
				case IxtadorShapeType.Line:
					ixtadorShape = ReverseLine((IxtadorLine)shape);
					break;
				case IxtadorShapeType.Path:
					ixtadorShape = ReversePath((IxtadorPath)shape);
					break;
				case IxtadorShapeType.BezierPath:
					ixtadorShape = ReverseBezierPath((IxtadorBezierPath)shape);
					break;
				case IxtadorShapeType.Spiral:
					ixtadorShape = ReverseSpiral((IxtadorSpiral)shape);
					break;
				default:
					// The casts are direct, so a ShapeType that disagrees with the object's actual
					// class throws InvalidCastException into the catch.
					if ((int)ixtadorShapeType == ROK.A(74915))
					{
						ixtadorShape = ReverseLeadInLeadOut((LeadInLeadOutShape)shape);
					}
					break;
				}
				return ixtadorShape;
			}
			catch (global::System.Exception ex)
			{
				QPK.B(ex, shape, ixtadorShape, ixtadorShapeType);
				throw;
			}
		}

		/// <summary>
		/// Turns one shape into path-optimizer entries. Each resolvable piece becomes a
		/// PathOptimizerShapeDetail with its start, end and IsReversible answer, and anything
		/// GetShapeEndPoints rejects goes to unresolvedShapes. With allowExplode set, compound and
		/// cutter-compensated shapes are first split by ExplodeToMarkableShapes, two offsets are
		/// dropped without entering either list, and types matched by neither switch return early.
		/// </summary>
		public static void CollectPathOptimizerDetails(IxtadorShape shape, Ixtador.Framework.Unit unit, bool allowExplode, IList<PathOptimizerShapeDetail> details, IList<IxtadorShape> unresolvedShapes)
		{
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			IxtadorPoint ixtadorPoint2 = default(IxtadorPoint);
			List<IxtadorShape> list = default(List<IxtadorShape>);
			int dotDuration = default(int);
			IxtadorShapeType shapeType = default(IxtadorShapeType);
			int index = default(int);
			IxtadorShape ixtadorShape = default(IxtadorShape);
			try
			{
				ixtadorPoint = new IxtadorPoint();
				ixtadorPoint2 = new IxtadorPoint();
				if (allowExplode)
				{
					shapeType = shape.ShapeType;
					bool explode = false;
					// The offset groups mirror GetShapeEndPoints: offsets 0–6 and 11, and the
					// drill case of the second switch, fall through to the direct lookup at the
					// end.
					switch ((int)shapeType - ROK.A(74919))
					{
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 11:
						break;
					case 7:
					case 12:
						return;
					case 8:
					case 9:
					case 10:
					case 13:
					case 14:
					case 15:
					case 16:
					case 17:
						explode = true;
						break;
					default:
						switch ((int)shapeType - ROK.A(74923))
						{
						case 0:
							break;
						case 2:
							explode = true;
							break;
						case 3:
							// The lead-in/lead-out case is resolved whole and returns immediately,
							// so its lead pieces are never exploded.
							if (GetShapeEndPoints((LeadInLeadOutShape)shape, unit, ixtadorPoint, ixtadorPoint2))
							{
								details.Add(new PathOptimizerShapeDetail(shape, ixtadorPoint, ixtadorPoint2, IsReversible(shape)));
							}
							else
							{
								unresolvedShapes.Add(shape);
							}
							return;
						default:
							return;
						}
						break;
					}
					if (explode)
					{
						list = new List<IxtadorShape>();
						// Dot duration is read once from the top shape and passed down, so every
						// exploded piece of the dot-duration type ends with that value.
						dotDuration = GetDotDuration(shape);
						ExplodeToMarkableShapes(shape, list, dotDuration);
						for (index = ROK.A(74927); index < list.Count; index += ROK.A(74931))
						{
							ixtadorShape = list[index];
							// Fresh points for each piece, because each detail is constructed from
							// these point objects; reusing one pair would give every detail the
							// same instances.
							ixtadorPoint = new IxtadorPoint();
							ixtadorPoint2 = new IxtadorPoint();
							if (GetShapeEndPoints(ixtadorShape, unit, ixtadorPoint, ixtadorPoint2))
							{
								details.Add(new PathOptimizerShapeDetail(ixtadorShape, ixtadorPoint, ixtadorPoint2, IsReversible(ixtadorShape)));
							}
							else
							{
								unresolvedShapes.Add(ixtadorShape);
							}
						}
						return;
					}
				}
				// Reached when exploding is off or when the type needs no explosion; it uses the
				// points allocated at the top.
				if (GetShapeEndPoints(shape, unit, ixtadorPoint, ixtadorPoint2))
				{
					details.Add(new PathOptimizerShapeDetail(shape, ixtadorPoint, ixtadorPoint2, IsReversible(shape)));
				}
				else
				{
					unresolvedShapes.Add(shape);
				}
			}
			catch (global::System.Exception ex)
			{
				QPK.A(ex, new object[] { shape, unit, allowExplode, details, unresolvedShapes, ixtadorPoint, ixtadorPoint2, list, dotDuration, shapeType, index, ixtadorShape });
				throw;
			}
		}

		/// <summary>
		/// Rebuilds a lead-in/lead-out wrapper so it runs the other way, editing shape and its
		/// LeadInOutProperties in place. It swaps the start and end parameters and the user-entered
		/// lengths and angles or radii. For a closed polyline or closed path original, it finds
		/// lead points at the swapped parameters, reverses the original and regenerates the leads
		/// through LeadInOutUtil.CreateLeadInOut. result leaves its initial ROK value only when
		/// that call succeeds.
		/// </summary>
		public static bool ReverseLeadInLeadOutDirection(LeadInLeadOutShape shape, List<ShapeOffsetHolder> offsetHolders)
		{
			bool result = default(bool);
			LILOProperties lILOProperties = default(LILOProperties);
			LILOParameter lILOParameter = default(LILOParameter);
			LILOLineInfo lILOLineInfo = default(LILOLineInfo);
			LILOArcInfo lILOArcInfo = default(LILOArcInfo);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			IxtadorPoint ixtadorPoint2 = default(IxtadorPoint);
			IxtadorPolyline ixtadorPolyline = default(IxtadorPolyline);
			IxtadorPath ixtadorPath = default(IxtadorPath);
			IxtadorShape ixtadorShape = default(IxtadorShape);
			LILOLineInfo lILOLineInfo2 = default(LILOLineInfo);
			LILOArcInfo lILOArcInfo2 = default(LILOArcInfo);
			try
			{
				result = ROK.A(74987) != 0;
				lILOProperties = shape.LeadInOutProperties;
				// A three-step swap through a temporary LILOParameter, because copying Start over
				// End first would lose the old End.
				lILOParameter = new LILOParameter();
				lILOParameter.Copy(lILOProperties.EndParameter);
				lILOProperties.EndParameter.Copy(lILOProperties.StartParameter);
				lILOProperties.StartParameter.Copy(lILOParameter);
				lILOLineInfo = lILOProperties.UserInputData.LeadInOutData as LILOLineInfo;
				lILOArcInfo = lILOProperties.UserInputData.LeadInOutData as LILOArcInfo;
				if (lILOLineInfo != null)
				{
					// A new LILOLineInfo replaces the old one rather than being edited, so reading
					// the old fields while writing the swapped ones cannot mix values. Example:
					// StartLILOLength 2 and EndLILOLength 5 become 5 and 2, and the point angles
					// trade places the same way.
					lILOLineInfo2 = new LILOLineInfo();
					lILOLineInfo2.StartLILOLength = lILOLineInfo.EndLILOLength;
					lILOLineInfo2.StartPointAngle = lILOLineInfo.EndPointAngle;
					lILOLineInfo2.EndLILOLength = lILOLineInfo.StartLILOLength;
					lILOLineInfo2.EndPointAngle = lILOLineInfo.StartPointAngle;
					lILOProperties.UserInputData.LeadInOutData = lILOLineInfo2;
				}
				else if (lILOArcInfo != null)
				{
					// For arcs only the lengths and radii are set on the new object, so no other
					// field of the old info is carried over.
					lILOArcInfo2 = new LILOArcInfo();
					lILOArcInfo2.StartLILOLength = lILOArcInfo.EndLILOLength;
					lILOArcInfo2.EndLILOLength = lILOArcInfo.StartLILOLength;
					lILOArcInfo2.StartArcRadius = lILOArcInfo.EndArcRadius;
					lILOArcInfo2.EndArcRadius = lILOArcInfo.StartArcRadius;
					lILOProperties.UserInputData.LeadInOutData = lILOArcInfo2;
				}
				lILOProperties.UserInputData.PreservePoints = ROK.A(74991) != 0;
				ixtadorPoint = null;
				ixtadorPoint2 = null;
				IxtadorShape originalShape = shape.OriginalShape;
				ixtadorPolyline = originalShape as IxtadorPolyline;
				ixtadorPath = originalShape as IxtadorPath;
				ixtadorShape = null;
				// Points are located on the original, unreversed shape using the already swapped
				// parameters, and only then is the shape reversed. Open shapes and other types get
				// no points, so nothing is regenerated, although the parameter swap above has
				// already been applied to shape.
				if (ixtadorPolyline != null && ixtadorPolyline.Closed)
				{
					ixtadorPoint = LeadInOutUtil.FindPointOnShape(ixtadorPolyline, lILOProperties.StartParameter);
					ixtadorPoint2 = LeadInOutUtil.FindPointOnShape(ixtadorPolyline, lILOProperties.EndParameter);
					ixtadorShape = ReversePolyline(ixtadorPolyline);
				}
				else if (ixtadorPath != null && ixtadorPath.Closed)
				{
					ixtadorPoint = LeadInOutUtil.FindPointOnShape(ixtadorPath, lILOProperties.StartParameter);
					ixtadorPoint2 = LeadInOutUtil.FindPointOnShape(ixtadorPath, lILOProperties.EndParameter);
					ixtadorShape = ReversePath(ixtadorPath);
				}
				if (ixtadorShape != null)
				{
					// The wrapper's OriginalShape is replaced by the reversed copy before
					// CreateLeadInOut reads it.
					shape.OriginalShape = ixtadorShape;
				}
				if (ixtadorPoint != null && ixtadorPoint2 != null)
				{
					if (LeadInOutUtil.CreateLeadInOut(shape.OriginalShape, lILOProperties, ixtadorPoint, ixtadorPoint2, offsetHolders))
					{
						result = ROK.A(74995) != 0;
					}
				}
				((IxtadorShape)shape).InvalidateShape();
				// InvalidateShape runs on every path through the method, whether or not
				// regeneration succeeded.
				return result;
			}
			catch (global::System.Exception ex)
			{
				QPK.A(ex, new object[] { shape, offsetHolders, result, lILOProperties, lILOParameter, lILOLineInfo, lILOArcInfo, ixtadorPoint, ixtadorPoint2, ixtadorPolyline, ixtadorPath, ixtadorShape, lILOLineInfo2, lILOArcInfo2 });
				throw;
			}
		}

		/// <summary>
		/// Loads an image as a Bitmap. Files whose extension matches one QOK string are read with
		/// LibTiff, converted pixel by pixel into a new Bitmap, saved as a temporary BMP and
		/// reloaded from it; all other files go straight to the Bitmap file constructor.
		/// errorMessage stays empty unless the LibTiff RGBA read fails, in which case null is
		/// returned.
		/// </summary>
		public static Bitmap LoadBitmap(string fileName, out string errorMessage)
		{
			Bitmap result = default(Bitmap);
			Tiff tiff = default(Tiff);
			int width = default(int);
			int height = default(int);
			int[] raster = default(int[]);
			Bitmap missingBitmap = default(Bitmap);
			Bitmap bitmap = default(Bitmap);
			Rectangle rect = default(Rectangle);
			BitmapData bitmapData = default(BitmapData);
			byte[] pixelBytes = default(byte[]);
			string tempFileName = default(string);
			int row = default(int);
			int rasterIndex = default(int);
			int byteIndex = default(int);
			int column = default(int);
			int pixel = default(int);
			errorMessage = string.Empty;
			try
			{
				result = null;
				if (string.Equals(System.IO.Path.GetExtension(fileName), QOK.A(114074), (StringComparison)ROK.A(75059)))
				{
					using (tiff = Tiff.Open(fileName, QOK.A(114083)))
					{
						// Width and height come from the tag fields' values; the raster holds one
						// packed int per pixel, so it needs width × height entries, for example
						// 640 × 480 = 307,200.
						width = tiff.GetField((TiffTag)ROK.A(75063))[ROK.A(75067)].ToInt();
						height = tiff.GetField((TiffTag)ROK.A(75071))[ROK.A(75075)].ToInt();
						raster = new int[height * width];
						if (!tiff.ReadRGBAImage(width, height, raster))
						{
							errorMessage = QOK.A(210475);
							missingBitmap = null;
							return missingBitmap;
						}
						using (bitmap = new Bitmap(width, height, (System.Drawing.Imaging.PixelFormat)ROK.A(75079)))
						{
							rect = new Rectangle(ROK.A(75083), ROK.A(75087), bitmap.Width, bitmap.Height);
							bitmapData = bitmap.LockBits(rect, (ImageLockMode)ROK.A(75091), (System.Drawing.Imaging.PixelFormat)ROK.A(75095));
							// Stride is the byte length of one locked row including any padding,
							// so the buffer is Stride × Height and row offsets step by Stride
							// rather than by Width times bytes per pixel.
							pixelBytes = new byte[bitmapData.Stride * bitmapData.Height];
							for (row = ROK.A(75099); row < bitmap.Height; row += ROK.A(75163))
							{
								rasterIndex = row * bitmap.Width;
								// LibTiff's ReadRGBAImage fills the raster from the bottom row
								// upward, so raster row r is written to the bitmap row counted
								// back from Height, which flips the picture upright.
								byteIndex = (bitmap.Height - row - ROK.A(75103)) * bitmapData.Stride;
								for (column = ROK.A(75107); column < bitmap.Width; column += ROK.A(75159))
								{
									pixel = raster[rasterIndex];
									rasterIndex += ROK.A(75111);
									// Each packed value is split by shifts and masks into four
									// bytes written in sequence; their order must match the byte
									// order of the locked pixel format, or the colour channels
									// come out swapped.
									pixelBytes[byteIndex] = (byte)(pixel >> ROK.A(75119) & ROK.A(75123));
									byteIndex += ROK.A(75115);
									pixelBytes[byteIndex] = (byte)(pixel >> ROK.A(75131) & ROK.A(75135));
									byteIndex += ROK.A(75127);
									pixelBytes[byteIndex] = (byte)(pixel & ROK.A(75143));
									byteIndex += ROK.A(75139);
									pixelBytes[byteIndex] = (byte)(pixel >> ROK.A(75151) & ROK.A(75155));
									byteIndex += ROK.A(75147);
								}
							}
							// Marshal.Copy moves the whole buffer into the locked memory at Scan0,
							// and UnlockBits then releases the lock; the pixels are in place only
							// after both calls.
							Marshal.Copy(pixelBytes, ROK.A(75167), bitmapData.Scan0, pixelBytes.Length);
							bitmap.UnlockBits(bitmapData);
							// The filled bitmap is disposed by its using block, so the returned
							// Bitmap is reloaded from a temporary BMP, and a Bitmap loaded from a
							// file keeps that file open until it is disposed.
							tempFileName = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
							bitmap.Save(tempFileName, ImageFormat.Bmp);
							result = new Bitmap(tempFileName);
							return result;
						}
					}
				}
				// Reached for every extension other than the LibTiff one.
				result = new Bitmap(fileName);
				return result;
			}
			catch (global::System.Exception ex)
			{
				QPK.A(ex, new object[] { fileName, errorMessage, result, tiff, width, height, raster, missingBitmap, bitmap, rect, bitmapData, pixelBytes, tempFileName, row, rasterIndex, byteIndex, column, pixel });
				throw;
			}
		}

		/// <summary>
		/// Opens the file as an ImageMagick.MagickImage. errorMessage is always empty on return,
		/// and a load failure reaches the caller as the rethrown exception rather than as a
		/// message.
		/// </summary>
		public static ImageMagick.MagickImage LoadMagickImage(string fileName, out string errorMessage)
		{
			errorMessage = string.Empty;
			try
			{
				return new ImageMagick.MagickImage(fileName);
			}
			catch (global::System.Exception ex)
			{
				QPK.D(ex, fileName, errorMessage);
				throw;
			}
		}

		/// <summary>
		/// Returns a new line between two polyline vertices at fixed indices when the polyline has
		/// more vertices than the threshold. A line input is returned as the same instance, and
		/// null comes back for other types or a polyline at or below the threshold.
		/// </summary>
		public static IxtadorLine GetFirstSegment(IxtadorShape shape)
		{
			IxtadorLine ixtadorLine = default(IxtadorLine);
			IxtadorPolyline ixtadorPolyline = default(IxtadorPolyline);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			IxtadorPoint ixtadorPoint2 = default(IxtadorPoint);
			try
			{
				ixtadorLine = null;
				if ((int)shape.ShapeType == ROK.A(75247))
				{
					ixtadorPolyline = shape as IxtadorPolyline;
					if (ixtadorPolyline.Vertices.Count > ROK.A(75251))
					{
						ixtadorPoint = ixtadorPolyline.Vertices[ROK.A(75255)];
						ixtadorPoint2 = ixtadorPolyline.Vertices[ROK.A(75259)];
						ixtadorLine = new IxtadorLine();
						ixtadorLine.StartPoint.Copy(ixtadorPoint);
						ixtadorLine.EndPoint.Copy(ixtadorPoint2);
					}
				}
				else if ((int)shape.ShapeType == ROK.A(75263))
				{
					ixtadorLine = shape as IxtadorLine;
				}
				return ixtadorLine;
			}
			catch (global::System.Exception ex)
			{
				QPK.C(ex, shape, ixtadorLine, ixtadorPolyline, ixtadorPoint, ixtadorPoint2);
				throw;
			}
		}

		/// <summary>
		/// Null is returned for other shape types and for polylines at or below the vertex
		/// threshold.
		/// </summary>
		public static IxtadorLine GetLastSegment(IxtadorShape shape)
		{
			IxtadorLine ixtadorLine = default(IxtadorLine);
			IxtadorPolyline ixtadorPolyline = default(IxtadorPolyline);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			IxtadorPoint ixtadorPoint2 = default(IxtadorPoint);
			try
			{
				ixtadorLine = null;
				if ((int)shape.ShapeType == ROK.A(75267))
				{
					ixtadorPolyline = shape as IxtadorPolyline;
					// Reads two vertices from the end. The returned line is a new object, whereas
					// a IxtadorLine input is returned as the same instance.
					if (ixtadorPolyline.Vertices.Count > ROK.A(75271))
					{
						ixtadorPoint = ixtadorPolyline.Vertices[ixtadorPolyline.Vertices.Count - ROK.A(75275)];
						ixtadorPoint2 = ixtadorPolyline.Vertices[ixtadorPolyline.Vertices.Count - ROK.A(75279)];
						ixtadorLine = new IxtadorLine();
						ixtadorLine.StartPoint.Copy(ixtadorPoint);
						ixtadorLine.EndPoint.Copy(ixtadorPoint2);
					}
				}
				else if ((int)shape.ShapeType == ROK.A(75283))
				{
					ixtadorLine = shape as IxtadorLine;
				}
				return ixtadorLine;
			}
			catch (global::System.Exception ex)
			{
				QPK.C(ex, shape, ixtadorLine, ixtadorPolyline, ixtadorPoint, ixtadorPoint2);
				throw;
			}
		}

		/// <summary>
		/// Produces new lines in input order, each carrying laser properties derived from the
		/// group's effective settings. Nothing is produced unless the group has a skip-marking
		/// property, laser properties can be resolved and lines exceeds the count threshold. Delays
		/// and speeds depend on whether a line is separated from the next by more than a fixed gap,
		/// and on the isFirstOfRun flag.
		/// </summary>
		public static List<IxtadorShape> CreateLinesWithLaserProperties(IxtadorGroup group, ScanImage scanImage, IList<IxtadorShape> lines)
		{
			List<IxtadorShape> list = default(List<IxtadorShape>);
			IxtadorLayer ixtadorLayer = default(IxtadorLayer);
			CompositeIndex compositeIndex = default(CompositeIndex);
			LaserProperties laserProperties = default(LaserProperties);
			LaserProperties laserProperties2 = default(LaserProperties);
			bool isFirstOfRun = default(bool);
			int index = default(int);
			IxtadorLine ixtadorLine = default(IxtadorLine);
			IxtadorLine ixtadorLine2 = default(IxtadorLine);
			IxtadorLine ixtadorLine3 = default(IxtadorLine);
			IxtadorLine ixtadorLine4 = default(IxtadorLine);
			IxtadorLine ixtadorLine5 = default(IxtadorLine);
			try
			{
				list = new List<IxtadorShape>();
				if (ShapeSupportiveExtensions.GetSkipMarkingProperty(group) != null)
				{
					ixtadorLayer = null;
					// The group's layer is found through its composite index in the scan image's
					// document; without an index the layer stays null and GetShapeLaserProperties
					// is called with no layer.
					compositeIndex = new ShapeCompositeIndexSearcher(scanImage.ShapeDocument).FindShapeIndex(group);
					if (compositeIndex != null)
					{
						ixtadorLayer = scanImage.ShapeDocument.LayerList[compositeIndex.LayerIndex];
					}
					laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(group, ixtadorLayer, scanImage);
					laserProperties2 = null;
					if (laserProperties != null && lines.Count > ROK.A(75287))
					{
						isFirstOfRun = ROK.A(75291) != 0;
						for (index = ROK.A(75295); index < lines.Count; index += ROK.A(75355))
						{
							// Entries are cast with as, so every item must be an IxtadorLine; a
							// failed cast is null and throws at the first property read.
							ixtadorLine = lines[index] as IxtadorLine;
							// Lines before Count minus a ROK offset compare themselves with their
							// successor; the remaining tail takes the else branch and gets the
							// base delays and speeds.
							if (index < lines.Count - ROK.A(75299))
							{
								ixtadorLine2 = lines[index + ROK.A(75303)] as IxtadorLine;
								if (IsGapBetweenLines(ixtadorLine, ixtadorLine2, ROK.esw(75307)))
								{
									// Gap to the next line. When isFirstOfRun is set, the jump
									// settings stay at the base values, MarkDelay becomes a
									// constant and the flag is reassigned. Otherwise, past the
									// index threshold, JumpSpeed is set to MarkingSpeed and
									// JumpDelay to a constant, and MarkDelay always gets another
									// constant.
									laserProperties2 = laserProperties.Clone();
									if (isFirstOfRun)
									{
										laserProperties2.MarkDelay = ROK.A(75311);
										laserProperties2.JumpSpeed = laserProperties.JumpSpeed;
										laserProperties2.JumpDelay = laserProperties.JumpDelay;
										isFirstOfRun = ROK.A(75315) != 0;
									}
									else
									{
										if (index > ROK.A(75319))
										{
											laserProperties2.JumpSpeed = laserProperties.MarkingSpeed;
											laserProperties2.JumpDelay = ROK.A(75323);
										}
										laserProperties2.MarkDelay = ROK.A(75327);
									}
									// ShapeFactory builds a fresh line each time, so the input
									// lines are only read.
									ixtadorLine3 = ShapeFactory.CreateShape((IxtadorShapeType)ROK.A(75331)) as IxtadorLine;
									ixtadorLine3.StartPoint.Copy(ixtadorLine.StartPoint);
									ixtadorLine3.EndPoint.Copy(ixtadorLine.EndPoint);
									LaserPropertiesUtilityFunctions.SetShapeLaserProperties(ixtadorLine3, laserProperties2);
									list.Add(ixtadorLine3);
								}
								else
								{
									// No gap. A cleared flag gets the MarkingSpeed-as-JumpSpeed
									// treatment past the threshold and is then reassigned, while a
									// set flag keeps the base jump values. MarkDelay is always the
									// base value in this branch.
									laserProperties2 = laserProperties.Clone();
									if (!isFirstOfRun)
									{
										if (index > ROK.A(75335))
										{
											laserProperties2.JumpSpeed = laserProperties.MarkingSpeed;
											laserProperties2.JumpDelay = ROK.A(75339);
										}
										isFirstOfRun = ROK.A(75343) != 0;
									}
									else
									{
										laserProperties2.JumpSpeed = laserProperties.JumpSpeed;
										laserProperties2.JumpDelay = laserProperties.JumpDelay;
									}
									laserProperties2.MarkDelay = laserProperties.MarkDelay;
									ixtadorLine4 = ShapeFactory.CreateShape((IxtadorShapeType)ROK.A(75347)) as IxtadorLine;
									ixtadorLine4.StartPoint.Copy(ixtadorLine.StartPoint);
									ixtadorLine4.EndPoint.Copy(ixtadorLine.EndPoint);
									LaserPropertiesUtilityFunctions.SetShapeLaserProperties(ixtadorLine4, laserProperties2);
									list.Add(ixtadorLine4);
								}
							}
							else
							{
								// A tail line reuses the properties object from the previous
								// iteration when there is one, cloning the base only if none
								// exists, and restores all four delays and speeds from the base.
								if (laserProperties2 == null)
								{
									laserProperties2 = laserProperties.Clone();
								}
								laserProperties2.MarkDelay = laserProperties.MarkDelay;
								laserProperties2.JumpDelay = laserProperties.JumpDelay;
								laserProperties2.MarkingSpeed = laserProperties.MarkingSpeed;
								laserProperties2.JumpSpeed = laserProperties.JumpSpeed;
								ixtadorLine5 = ShapeFactory.CreateShape((IxtadorShapeType)ROK.A(75351)) as IxtadorLine;
								ixtadorLine5.StartPoint.Copy(ixtadorLine.StartPoint);
								ixtadorLine5.EndPoint.Copy(ixtadorLine.EndPoint);
								LaserPropertiesUtilityFunctions.SetShapeLaserProperties(ixtadorLine5, laserProperties2);
								list.Add(ixtadorLine5);
							}
						}
					}
				}
				return list;
			}
			catch (global::System.Exception ex)
			{
				QPK.A(ex, new object[] { group, scanImage, lines, list, ixtadorLayer, compositeIndex, laserProperties, laserProperties2, isFirstOfRun, index, ixtadorLine, ixtadorLine2, ixtadorLine3, ixtadorLine4, ixtadorLine5 });
				throw;
			}
		}

		/// <summary>
		/// Clones each shape with its effective laser properties attached, in input order. A null
		/// context returns an empty list. Otherwise one ShapeCompositeIndexSearcher over the canvas
		/// document is built once and shared by every shape, with the scan image's LaserProperties
		/// as the fallback.
		/// </summary>
		public static IList<IxtadorShape> CloneShapesWithLaserProperties(IList<IxtadorShape> shapes, ScanImageVM context)
		{
			IList<IxtadorShape> result = default(IList<IxtadorShape>);
			LaserProperties laserProperties = default(LaserProperties);
			ShapeCompositeIndexSearcher shapeCompositeIndexSearcher = default(ShapeCompositeIndexSearcher);
			IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
			IxtadorShape ixtadorShape = default(IxtadorShape);
			try
			{
				result = new List<IxtadorShape>();
				laserProperties = new LaserProperties();
				if (context != null)
				{
					laserProperties = context.ScanImage.LaserProperties;
					shapeCompositeIndexSearcher = new ShapeCompositeIndexSearcher(context.Canvas.Document);
					using (enumerator = shapes.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							ixtadorShape = CloneShapeWithLaserProperties(enumerator.Current, shapeCompositeIndexSearcher, laserProperties, context.Canvas.Document);
							result.Add(ixtadorShape);
						}
					}
				}
				return result;
			}
			catch (global::System.Exception ex)
			{
				QPK.D(ex, shapes, context, result, laserProperties, shapeCompositeIndexSearcher, enumerator, ixtadorShape);
				throw;
			}
		}

		/// <summary>
		/// Clones shape, resolves the laser properties in effect for the original through searcher,
		/// defaultLaserProperties and document, and attaches the result of Clone on them to the
		/// copy instead of the resolved instance.
		/// </summary>
		public static IxtadorShape CloneShapeWithLaserProperties(IxtadorShape shape, ShapeCompositeIndexSearcher searcher, LaserProperties defaultLaserProperties, ShapeDocument document)
		{
			LaserProperties laserProperties = default(LaserProperties);
			try
			{
				IxtadorShape ixtadorShape = shape.Clone();
				laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape, searcher, defaultLaserProperties, document);
				LaserPropertiesUtilityFunctions.SetShapeLaserProperties(ixtadorShape, laserProperties.Clone());
				return ixtadorShape;
			}
			catch (global::System.Exception ex)
			{
				QPK.C(ex, shape, searcher, defaultLaserProperties, document, laserProperties);
				throw;
			}
		}

		/// <summary>
		/// Tries baseName first, then baseName followed by suffix, rescanning every layer after
		/// each collision until no LayerName equals the candidate. Each candidate is rebuilt from
		/// baseName, so suffixes replace one another rather than pile up. String == is ordinal and
		/// case-sensitive, so names that differ only in case do not collide.
		/// </summary>
		public static string GetUniqueLayerName(string baseName, IList<IxtadorLayer> layers)
		{
			int suffix = default(int);
			string text = default(string);
			bool found = default(bool);
			IEnumerator<IxtadorLayer> enumerator = default(IEnumerator<IxtadorLayer>);
			try
			{
				suffix = ROK.A(75423);
				text = baseName;
				while (true)
				{
					found = ROK.A(75427) != 0;
					using (enumerator = layers.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							if (enumerator.Current.LayerName == text)
							{
								suffix += ROK.A(75431);
								found = ROK.A(75435) != 0;
								break;
							}
						}
					}
					if (!found)
					{
						break;
					}
					text = baseName + suffix.ToString(CultureInfo.CurrentCulture);
				}
				return text;
			}
			catch (global::System.Exception ex)
			{
				QPK.F(ex, baseName, layers, suffix, text, found, enumerator);
				throw;
			}
		}

		/// <summary>
		/// Builds a file-dialog filter string: an all-supported entry whose pattern list collects
		/// every enabled format, followed by one named entry per enabled format. Each format is
		/// gated by FeatureManager. ImportAi gates Illustrator, PDF and EPS; ImportSvi gates SVI
		/// and JSON when includeSviFiles is set and MKH when includeMkhFiles is set. The order of
		/// the appends is the order the entries appear.
		/// </summary>
		public static string GetImportFileFilter(bool includeSviFiles, bool includeMkhFiles)
		{
			string text = default(string);
			string allSupportedFilesOpenFilter = default(string);
			string dynamicUIData_General_FilesNameForFilter = default(string);
			try
			{
				text = string.Empty;
				allSupportedFilesOpenFilter = ScanMasterDesignerMessage.AllSupportedFilesOpenFilterName;
				dynamicUIData_General_FilesNameForFilter = MJJ.DynamicUIData_General_FilesNameForFilter;
				if (FeatureManager.Allows(FeatureMatrix.Marking.ImportExport.ImportDxf))
				{
					text += string.Format(CultureInfo.CurrentCulture, ScanMasterDesignerMessage.DxfFilesOpenFilterName, dynamicUIData_General_FilesNameForFilter);
					allSupportedFilesOpenFilter += ScanMasterDesignerMessage.DxfFilesOpenFilter;
					text += string.Format(CultureInfo.CurrentCulture, ScanMasterDesignerMessage.NCFilesOpenFilterName, dynamicUIData_General_FilesNameForFilter);
					allSupportedFilesOpenFilter += ScanMasterDesignerMessage.NCFilesOpenFilter;
					text += string.Format(CultureInfo.CurrentCulture, ScanMasterDesignerMessage.TPFilesOpenFilterName, dynamicUIData_General_FilesNameForFilter);
					allSupportedFilesOpenFilter += ScanMasterDesignerMessage.TPFilesOpenFilter;
				}
				if (FeatureManager.Allows(FeatureMatrix.Marking.ImportExport.ImportAi))
				{
					text += string.Format(CultureInfo.CurrentCulture, ScanMasterDesignerMessage.IllustratorFilesOpenFilterName, dynamicUIData_General_FilesNameForFilter);
					allSupportedFilesOpenFilter += ScanMasterDesignerMessage.IllustratorFilesOpenFilter;
				}
				if (FeatureManager.Allows(FeatureMatrix.Marking.ImportExport.ImportAi))
				{
					text += string.Format(CultureInfo.CurrentCulture, ScanMasterDesignerMessage.PdfFileOpenFilterName, dynamicUIData_General_FilesNameForFilter);
					allSupportedFilesOpenFilter += ScanMasterDesignerMessage.PdfFileOpenFilter;
				}
				if (FeatureManager.Allows(FeatureMatrix.Marking.ImportExport.ImportPlt))
				{
					text += string.Format(CultureInfo.CurrentCulture, ScanMasterDesignerMessage.PlotterFilesOpenFilterName, dynamicUIData_General_FilesNameForFilter);
					allSupportedFilesOpenFilter += ScanMasterDesignerMessage.PlotterFilesOpenFilter;
				}
				if (includeSviFiles)
				{
					if (FeatureManager.Allows(FeatureMatrix.Marking.ImportExport.ImportSvi))
					{
						text += ScanMasterDesignerMessage.SviFileFilterName;
						allSupportedFilesOpenFilter += ScanMasterDesignerMessage.SviAllFiles;
					}
				}
				if (FeatureManager.Allows(FeatureMatrix.Marking.ImportExport.ImportAi))
				{
					text += string.Format(CultureInfo.CurrentCulture, ScanMasterDesignerMessage.EPSOpenFilterName, dynamicUIData_General_FilesNameForFilter);
					allSupportedFilesOpenFilter += ScanMasterDesignerMessage.EPSFilesOpenFilter;
				}
				if (includeSviFiles)
				{
					if (FeatureManager.Allows(FeatureMatrix.Marking.ImportExport.ImportSvi))
					{
						text += ScanMasterDesignerMessage.JsonFileFilterName;
						allSupportedFilesOpenFilter += ScanMasterDesignerMessage.JsonAllFiles;
					}
				}
				if (includeMkhFiles)
				{
					if (FeatureManager.Allows(FeatureMatrix.Marking.ImportExport.ImportSvi))
					{
						text += string.Format(CultureInfo.CurrentCulture, ScanMasterDesignerMessage.MkhFilesOpenFilterName, dynamicUIData_General_FilesNameForFilter);
						allSupportedFilesOpenFilter += ScanMasterDesignerMessage.MkhFilesOpenFilter;
					}
				}
				char[] nameSeparators = new char[ROK.A(75439)];
				nameSeparators[ROK.A(75443)] = (char)ROK.A(75447);
				// Each accumulated string loses its trailing separator characters. A QOK prefix
				// then joins the named entries to the all-supported entry only when at least one
				// named entry exists, so an empty feature set yields just the all-supported part.
				text = text.TrimEnd(nameSeparators);
				char[] filterSeparators = new char[ROK.A(75451)];
				filterSeparators[ROK.A(75455)] = (char)ROK.A(75459);
				allSupportedFilesOpenFilter = allSupportedFilesOpenFilter.TrimEnd(filterSeparators);
				if (!string.IsNullOrEmpty(text))
				{
					text = QOK.A(209146) + text;
				}
				return allSupportedFilesOpenFilter + text;
			}
			catch (global::System.Exception ex)
			{
				QPK.C(ex, includeSviFiles, includeMkhFiles, text, allSupportedFilesOpenFilter, dynamicUIData_General_FilesNameForFilter);
				throw;
			}
		}

		/// <summary>
		/// Uses the same collision loop as GetUniqueLayerName but returns a new IxtadorLayer with
		/// the chosen name. layers is not changed, so the caller must add the layer before the next
		/// call, or the same name can be handed out twice.
		/// </summary>
		public static IxtadorLayer CreateUniqueLayer(string baseName, IList<IxtadorLayer> layers)
		{
			int suffix = default(int);
			string text = default(string);
			bool found = default(bool);
			IEnumerator<IxtadorLayer> enumerator = default(IEnumerator<IxtadorLayer>);
			try
			{
				suffix = ROK.A(75463);
				text = baseName;
				while (true)
				{
					found = ROK.A(75467) != 0;
					using (enumerator = layers.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							if (enumerator.Current.LayerName == text)
							{
								suffix += ROK.A(75471);
								found = ROK.A(75475) != 0;
								break;
							}
						}
					}
					if (!found)
					{
						break;
					}
					text = baseName + suffix.ToString(CultureInfo.CurrentCulture);
				}
				return new IxtadorLayer
				{
					LayerName = text
				};
			}
			catch (global::System.Exception ex)
			{
				QPK.F(ex, baseName, layers, suffix, text, found, enumerator);
				throw;
			}
		}

		/// <summary>
		/// Scales a text shape: its Location is scaled by scale, while the RTF content, the text
		/// box size, the line space for one LineSpaceStyle and, for dynamic text, the TextHeight
		/// property are scaled by its absolute value.
		/// </summary>
		public static void ScaleText(IxtadorText text, float scale)
		{
			IxtadorText ixtadorText = default(IxtadorText);
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			Matrix matrix = default(Matrix);
			IxtadorPoint ixtadorPoint2 = default(IxtadorPoint);
			float absoluteScale = default(float);
			float textHeight = default(float);
			try
			{
				ixtadorText = text;
				IxtadorPoint ixtadorPoint3 = new IxtadorPoint(ROK.esw(75479), ROK.esw(75483));
				ixtadorPoint = new IxtadorPoint(ROK.esw(75487), ROK.esw(75491));
				matrix = new Matrix();
				matrix.Scale(ixtadorText.ScaleX / TextNativeMethods.IntegerScale, ixtadorText.ScaleY / TextNativeMethods.IntegerScale, (MatrixOrder)ROK.A(75495));
				matrix.Shear((float)Math.Tan(ixtadorText.ItalicAngle), ROK.esw(75499), (MatrixOrder)ROK.A(75503));
				matrix.Rotate(ixtadorText.TextAngle * ROK.esw(75507) / ROK.esw(75511), (MatrixOrder)ROK.A(75515));
				matrix.Translate(ixtadorText.Location.X, ixtadorText.Location.Y, (MatrixOrder)ROK.A(75519));
				ixtadorPoint3.Transform(matrix);
				ixtadorPoint.Transform(matrix);
				ixtadorPoint3.Scale(scale);
				ixtadorPoint.Scale(scale);
				ixtadorPoint2 = ixtadorText.Location.ToIxtadorPoint();
				ixtadorPoint2.Scale(scale);
				ixtadorText.SetLocation(ixtadorPoint2);
				// Sizes use Math.Abs(scale), so a negative, mirroring scale still gives positive
				// sizes and only the location keeps the sign; for example, scale -2 doubles
				// TextBoxWidth and TextBoxHeight.
				absoluteScale = Math.Abs(scale);
				ixtadorText.Text = TextUtil.ScaleRtfText(ixtadorText.Text, absoluteScale);
				if ((int)ixtadorText.LineSpaceStyle == ROK.A(75523))
				{
					ixtadorText.LineSpace *= absoluteScale;
				}
				ixtadorText.TextBoxWidth *= absoluteScale;
				ixtadorText.TextBoxHeight *= absoluteScale;
				// TextHeight is updated on the TextProperties object the extender returns, so the
				// text must have that property registered.
				if (((IxtadorShape)ixtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
				{
					textHeight = ((IxtadorShape)ixtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).TextHeight;
					textHeight *= absoluteScale;
					((IxtadorShape)ixtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).TextHeight = textHeight;
				}
			}
			catch (global::System.Exception ex)
			{
				QPK.G(ex, text, scale, ixtadorText, ixtadorPoint, matrix, ixtadorPoint2, absoluteScale, textHeight);
				throw;
			}
		}

		/// <summary>
		/// Scales a path text. The path itself is scaled only for non-associative texts. TextAngle
		/// and ItalicAngle are recomputed from reference points mapped through the text's scale and
		/// rotation and then through the new scale. Content, start offset and spacing are scaled by
		/// the absolute value, and InvalidateLoadedData comes last so cached data reflects every
		/// change.
		/// </summary>
		public static void ScalePathText(IxtadorPathText pathText, float scale)
		{
			IxtadorPoint ixtadorPoint = default(IxtadorPoint);
			IxtadorPoint ixtadorPoint2 = default(IxtadorPoint);
			Matrix matrix = default(Matrix);
			IxtadorPoint ixtadorPoint3 = default(IxtadorPoint);
			float directionAngle = default(float);
			float italicAngle = default(float);
			float absoluteScale = default(float);
			try
			{
				if (!pathText.Associativity)
				{
					pathText.Path.Scale(scale);
				}
				ixtadorPoint = new IxtadorPoint(ROK.esw(75527), ROK.esw(75531));
				ixtadorPoint2 = new IxtadorPoint(ROK.esw(75535), ROK.esw(75539));
				matrix = new Matrix();
				matrix.Scale(pathText.ScaleX / TextNativeMethods.IntegerScale, pathText.ScaleY / TextNativeMethods.IntegerScale, (MatrixOrder)ROK.A(75543));
				matrix.Rotate(pathText.TextAngle * ROK.esw(75547) / ROK.esw(75551), (MatrixOrder)ROK.A(75555));
				ixtadorPoint.Transform(matrix);
				ixtadorPoint2.Transform(matrix);
				ixtadorPoint.Scale(scale);
				ixtadorPoint2.Scale(scale);
				ixtadorPoint3 = new IxtadorPoint(ROK.esw(75559), ROK.esw(75563));
				ixtadorPoint3.Scale(scale);
				// Directions from the third scaled point to the two mapped reference points give
				// the new text angle and a second direction; a negative scale reverses these
				// directions, which is how mirroring reaches the angles. The italic angle is
				// TextAngle plus a constant minus the second direction, normalised by
				// MathUtil.GetAngleInZeroTo2PI.
				pathText.TextAngle = ixtadorPoint3.DirectionAngleTo(ixtadorPoint);
				directionAngle = ixtadorPoint3.DirectionAngleTo(ixtadorPoint2);
				italicAngle = MathUtil.GetAngleInZeroTo2PI((float)(pathText.TextAngle + ROK.esx(75567) - directionAngle));
				pathText.ItalicAngle = italicAngle;
				absoluteScale = Math.Abs(scale);
				pathText.Text = TextUtil.ScaleRtfText(pathText.Text, absoluteScale);
				// The offset goes through SetPathTextStartOffset, which measures the path already
				// scaled above, so the limit is the new length.
				SetPathTextStartOffset(pathText, pathText.StartOffset * absoluteScale);
				pathText.PathTextSpace *= absoluteScale;
				pathText.InvalidateLoadedData();
			}
			catch (global::System.Exception ex)
			{
				QPK.E(ex, pathText, scale, ixtadorPoint, ixtadorPoint2, matrix, ixtadorPoint3, directionAngle, italicAngle, absoluteScale);
				throw;
			}
		}

		/// <summary>
		/// For non-associative text, keeps startOffset only if it is shorter than the path's length
		/// and otherwise resets it to a constant; associative text is left unchanged. Example: a
		/// path of length 50 keeps an offset of 40, while 60 and exactly 50 are both reset.
		/// </summary>
		private static void SetPathTextStartOffset(IxtadorPathText pathText, float startOffset)
		{
			float pathLength = default(float);
			try
			{
				if (!pathText.Associativity)
				{
					pathLength = PathTextUtil.FindLengthOfShape(pathText.Path);
					if (startOffset < pathLength)
					{
						pathText.StartOffset = startOffset;
						return;
					}
					pathText.StartOffset = ROK.esw(75575);
				}
			}
			catch (global::System.Exception ex)
			{
				QPK.B(ex, pathText, startOffset, pathLength);
				throw;
			}
		}
	}
}
