namespace Ixtador.Framework.Algorithms
{
	using System;
	using System.Runtime.CompilerServices;

	using Ixtador;
	using Ixtador.Framework;
	using Ixtador.Framework.Shapes;
	using Ixtador.Framework.Algorithms;
	using Ixtador.Framework.Interfaces;

	using System.IO;
	using System.Linq;
	using System.Drawing;
	using System.Xml.Serialization;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing.Drawing2D;

	public sealed partial class ShapeExploder
	{
#if DUPLICATE_MEMBER // declared in ShapeExploder.TextAndBarcodes.cs
		private static bool ExplodeText(IxtadorText text, ShapeExplodeResult result)
		{
			// Glyph outlines come back flat, so every piece is given the text's Z here.
			float z = text.Position.Z;
			Matrix matrix = text.GetTransform();
			// The matrix is used only to build the glyph shapes and is disposed right after.
			List<IxtadorShape> list = text.Font.ToShapes(matrix, text);
			matrix.Dispose();
			for (int i = 0; i < list.Count; i += 1)
			{
				switch (list[i].ShapeType)
				{
				case IxtadorShapeType.Line:
					// Lines and arcs go straight into the result; polylines go through A with the
					// result list instead of being added directly.
					A((IxtadorLine)list[i], z);
					result.Shapes.Add(list[i]);
					break;
				case IxtadorShapeType.Polyline:
				{
					A((IxtadorPolyline)list[i], z);
					A((IxtadorPolyline)list[i], result.Shapes);
					break;
				}
				case IxtadorShapeType.Arc:
					((IxtadorEllipticalArc)list[i]).Center.Z = z;
					result.Shapes.Add(list[i]);
					break;
				case IxtadorShapeType.Dot:
					((IxtadorDot)list[i]).Z = z;
					result.Shapes.Add(list[i]);
					break;
				}
			}
			return true;
		}
#endif

		/// <summary>
		/// Works like ExplodeText, but every glyph piece gets a fixed Z rather than one taken from
		/// the text.
		/// </summary>
#if DUPLICATE_MEMBER // declared in ShapeExploder.TextAndBarcodes.cs
		private static bool ExplodePathText(IxtadorPathText text, ShapeExplodeResult result)
		{
			float z = 0.025f;
			Matrix matrix = text.GetTransform();
			List<IxtadorShape> list = text.Font.ToShapes(matrix, text);
			matrix.Dispose();
			for (int i = 0; i < list.Count; i += 1)
			{
				switch (list[i].ShapeType)
				{
				case IxtadorShapeType.Line:
					A((IxtadorLine)list[i], z);
					result.Shapes.Add(list[i]);
					break;
				case IxtadorShapeType.Polyline:
				{
					A((IxtadorPolyline)list[i], z);
					A((IxtadorPolyline)list[i], result.Shapes);
					break;
				}
				case IxtadorShapeType.Arc:
					((IxtadorEllipticalArc)list[i]).Center.Z = z;
					result.Shapes.Add(list[i]);
					break;
				case IxtadorShapeType.Dot:
					((IxtadorDot)list[i]).Z = z;
					result.Shapes.Add(list[i]);
					break;
				}
			}
			return true;
		}
#endif

		/// <summary>
		/// Unlike ExplodeShape, simple shapes (lines, dots, circular arcs, polylines) return true
		/// without being added to the result. Only shapes that need breaking down add output.
		/// </summary>
		private static bool ExplodeComplexShape(IxtadorShape shape, ShapeExplodeResult result, float tolerance, bool keepUnexploded)
		{
			switch (shape.ShapeType)
			{
			case IxtadorShapeType.Line:
			case IxtadorShapeType.Dot:
				return true;
			case IxtadorShapeType.Arc:
			{
				IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
				// An eccentricity of zero means a circular arc, which output devices take as it
				// is. Other arcs are handed to B to be sampled.
				if (arc.Eccentricity == 0f)
				{
					return true;
				}
				return B(arc, result.Shapes, tolerance);
			}
			case IxtadorShapeType.Polyline:
				return true;
			case IxtadorShapeType.Group:
				return ExplodeGroup((IxtadorGroup)shape, result, tolerance, keepUnexploded);
			case IxtadorShapeType.RectangularArray:
				return ExplodeRectangularArray((IxtadorRectangularArray)shape, result, tolerance, keepUnexploded);
			case IxtadorShapeType.PolarArray:
				return ExplodePolarArray((IxtadorPolarArray)shape, result, tolerance, keepUnexploded);
			case IxtadorShapeType.HatchFill:
				return ExplodeHatch((IxtadorHatch)shape, result, tolerance);
			case IxtadorShapeType.MPText:
				return B((IxtadorSimpleText)shape, result);
			case IxtadorShapeType.BezierPath:
				return B((IxtadorBezierPath)shape, result.Shapes, tolerance);
			case IxtadorShapeType.Path:
				return ExplodePath((IxtadorPath)shape, result, tolerance, keepUnexploded);
			case IxtadorShapeType.Logo:
				return C((IxtadorLogo)shape, result, tolerance);
			case IxtadorShapeType.Text:
				return B((IxtadorText)shape, result);
			case IxtadorShapeType.PathText:
				return B((IxtadorPathText)shape, result);
			case IxtadorShapeType.Spiral:
				return B((IxtadorSpiral)shape, result, tolerance);
			case IxtadorShapeType.Barcode:
				return C((IxtadorBarcode)shape, result);
			default:
				// Unknown shape types go to the optional handler ano. Without one, false marks the
				// shape as unexploded to the caller.
				if (ano != null)
				{
					return ano.Explode(shape, anp, result, tolerance);
				}
				return false;
			}
		}

		/// <summary>
		/// Simple shapes are cloned, so the result never shares instances with the source drawing.
		/// </summary>
#if DUPLICATE_MEMBER // declared in ShapeExploder.BarcodesAndSpirals.cs
		private static bool ExplodeShape(IxtadorShape shape, ShapeExplodeResult result, float tolerance, bool keepUnexploded)
		{
			switch (shape.ShapeType)
			{
			case IxtadorShapeType.Line:
			case IxtadorShapeType.Dot:
				result.Shapes.Add(shape.Clone());
				return true;
			case IxtadorShapeType.Arc:
			{
				IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
				if (arc.Eccentricity == 0f)
				{
					result.Shapes.Add(shape.Clone());
					return true;
				}
				return B(arc, result.Shapes, tolerance);
			}
			case IxtadorShapeType.Polyline:
				result.Shapes.Add(shape.Clone());
				return true;
			case IxtadorShapeType.Group:
				return ExplodeGroup((IxtadorGroup)shape, result, tolerance, keepUnexploded);
			case IxtadorShapeType.RectangularArray:
				return ExplodeRectangularArray((IxtadorRectangularArray)shape, result, tolerance, keepUnexploded);
			case IxtadorShapeType.PolarArray:
				return ExplodePolarArray((IxtadorPolarArray)shape, result, tolerance, keepUnexploded);
			case IxtadorShapeType.HatchFill:
				return ExplodeHatch((IxtadorHatch)shape, result, tolerance);
			case IxtadorShapeType.MPText:
				return B((IxtadorSimpleText)shape, result);
			case IxtadorShapeType.BezierPath:
				return B((IxtadorBezierPath)shape, result.Shapes, tolerance);
			case IxtadorShapeType.Path:
				return ExplodePath((IxtadorPath)shape, result, tolerance, keepUnexploded);
			case IxtadorShapeType.Logo:
				return C((IxtadorLogo)shape, result, tolerance);
			case IxtadorShapeType.Text:
				return B((IxtadorText)shape, result);
			case IxtadorShapeType.PathText:
				return B((IxtadorPathText)shape, result);
			case IxtadorShapeType.Spiral:
				return B((IxtadorSpiral)shape, result, tolerance);
			case IxtadorShapeType.Barcode:
				return C((IxtadorBarcode)shape, result);
			default:
				if (ano != null)
				{
					return ano.Explode(shape, anp, result, tolerance);
				}
				return false;
			}
		}
#endif

		/// <summary>
		/// A child that cannot be exploded is always recorded in UnexplodedShapes. It is also
		/// copied into Shapes only when keepUnexploded is set. The group itself always reports
		/// success.
		/// </summary>
#if DUPLICATE_MEMBER // declared in ShapeExploder.cs
		private static bool ExplodeGroup(IxtadorGroup group, ShapeExplodeResult result, float tolerance, bool keepUnexploded)
		{
			foreach (IxtadorShape current in group.Shapes)
			{
				if (!ExplodeShape(current, result, tolerance, keepUnexploded))
				{
					result.UnexplodedShapes.Add(current.Clone());
					if (keepUnexploded)
					{
						result.Shapes.Add(current.Clone());
					}
				}
			}
			return true;
		}
#endif

		/// <summary>
		/// Same rule as ExplodeGroup, applied to the array's member shapes.
		/// </summary>
#if DUPLICATE_MEMBER // declared in ShapeExploder.cs
		private static bool ExplodeRectangularArray(IxtadorRectangularArray array, ShapeExplodeResult result, float tolerance, bool keepUnexploded)
		{
			foreach (IxtadorShape current in array.Shapes)
			{
				if (!ExplodeShape(current, result, tolerance, keepUnexploded))
				{
					result.UnexplodedShapes.Add(current.Clone());
					if (keepUnexploded)
					{
						result.Shapes.Add(current.Clone());
					}
				}
			}
			return true;
		}
#endif

		/// <summary>
		/// Same rule as ExplodeGroup, applied to the array's member shapes.
		/// </summary>
#if DUPLICATE_MEMBER // declared in ShapeExploder.cs
		private static bool ExplodePolarArray(IxtadorPolarArray array, ShapeExplodeResult result, float tolerance, bool keepUnexploded)
		{
			foreach (IxtadorShape current in array.Shapes)
			{
				if (!ExplodeShape(current, result, tolerance, keepUnexploded))
				{
					result.UnexplodedShapes.Add(current.Clone());
					if (keepUnexploded)
					{
						result.Shapes.Add(current.Clone());
					}
				}
			}
			return true;
		}
#endif

#if DUPLICATE_MEMBER // declared in ShapeExploder.ByTolerance.cs
		private static bool ExplodeHatch(IxtadorHatch hatch, ShapeExplodeResult result, float tolerance)
		{
			ExplodeHatchData(hatch.PathData, result.Shapes, tolerance);
			return true;
		}
#endif

		/// <summary>
		/// Data is read in records of 13 floats, and the first float of each record selects the
		/// kind. Positions are relative: each record adds its offsets to the running x, y and z.
		/// </summary>
		private static void ExplodeHatchData(float[] data, IList<IxtadorShape> shapes, float tolerance)
		{
			float x = 0f;
			float y = 0f;
			float z = 0f;
			float previousX = 0f;
			float previousY = 0f;
			float previousZ = 0f;
			List<IxtadorPoint> points = new List<IxtadorPoint>();
			for (int i = 0; i < data.Length; i += 13)
			{
				// Kind 0 moves without drawing. If either of the two flag floats at offsets 10 and
				// 11 is nonzero, the open run is flushed as its own shape.
				if (data[i] == 0f)
				{
					x += data[i + 1];
					y += data[i + 2];
					z += data[i + 3];
					if (points.Count > 0)
					{
						if ((data[i + 10] != 0f) || (data[i + 11] != 0f))
						{
							AddPointsAsShape(points, shapes);
							points.Clear();
						}
					}
				}
				else if (data[i] == 1f)
				{
					x += data[i + 1];
					y += data[i + 2];
					z += data[i + 3];
					// The first drawn segment of a run also needs its starting point, which is the
					// position before this record.
					if (points.Count == 0)
					{
						points.Add(new IxtadorPoint(previousX, previousY, previousZ));
					}
					points.Add(new IxtadorPoint(x, y, z));
				}
				else if (data[i] == 2f)
				{
					// Kind 2 is an arc. The pending straight run is flushed first, so the arc's
					// sample points are not mixed with it.
					if (points.Count > 0)
					{
						AddPointsAsShape(points, shapes);
						points.Clear();
					}
					// The arc is built from the current position before the record's offsets move
					// the cursor.
					IxtadorEllipticalArc arc = IxtadorEllipticalArc.Create(x, y, z, data[i + 3], data[i + 4], data[i + 5], data[i + 6], data[i + 7]);
					x += data[i + 8];
					y += data[i + 9];
					z += data[i + 10];
					if (arc != null)
					{
						// The sweep is cut into seven equal parts. Samples are taken at the six
						// inner angles, and the end is computed from StartAngle + SweepAngle
						// directly so rounding in step cannot move it.
						float step = arc.SweepAngle / 7f;
						double pointX = 0.0;
						double pointY = 0.0;
						float centerZ = arc.Center.Z;
						for (int j = 1; j < 7; j++)
						{
							pointX = arc.Center.X + arc.Radius * Math.Cos(arc.StartAngle + j * step);
							pointY = arc.Center.Y + arc.Radius * Math.Sin(arc.StartAngle + j * step);
							points.Add(new IxtadorPoint((float)pointX, (float)pointY, centerZ));
						}
						pointX = arc.Center.X + arc.Radius * Math.Cos(arc.StartAngle + arc.SweepAngle);
						pointY = arc.Center.Y + arc.Radius * Math.Sin(arc.StartAngle + arc.SweepAngle);
						points.Add(new IxtadorPoint((float)pointX, (float)pointY, centerZ));
						// The samples are refitted as a single arc when possible. If not, they are
						// output as a polyline.
						IxtadorEllipticalArc fittedArc = A((IList<IxtadorPoint>)points);
						if (fittedArc != null)
						{
							fittedArc.Center.Z = arc.Center.Z;
							shapes.Add(fittedArc);
							points.Clear();
						}
						else
						{
							AddPointsAsShape(points, shapes);
							points.Clear();
						}
					}
					// Arc records are 15 floats long: this 2 plus the loop's 13.
					i += 2;
				}
				previousX = x;
				previousY = y;
				previousZ = z;
			}
			// Flushes the last run, which has no terminating record.
			AddPointsAsShape(points, shapes);
		}

		/// <summary>
		/// Fewer than two points produce nothing. Two give a line, and more give a polyline.
		/// </summary>
		private static void AddPointsAsShape(IList<IxtadorPoint> points, IList<IxtadorShape> shapes)
		{
			if (points.Count == 2)
			{
				IxtadorLine line = (IxtadorLine)BaseShape.Create(IxtadorShapeType.Line);
				line.Start.CopyFrom(points[0]);
				line.End.CopyFrom(points[1]);
				shapes.Add(line);
			}
			else if (points.Count > 2)
			{
				IxtadorPolyline polyline = (IxtadorPolyline)BaseShape.Create(IxtadorShapeType.Polyline);
				polyline.Points.AddRange(points);
				shapes.Add(polyline);
			}
		}

#if DUPLICATE_MEMBER // declared in ShapeExploder.ByTolerance.cs
		private static bool ExplodeLogo(IxtadorLogo logo, ShapeExplodeResult result, float tolerance)
		{
			// Without bounds the logo cannot be scaled to its size, so it is reported as not
			// exploded.
			if (logo.BoundsMin != null && logo.BoundsMax != null)
			{
				float z = logo.Position.Z;
				float[] data = logo.PathData;
				float x = 0f;
				float y = 0f;
				List<IxtadorPoint> points = new List<IxtadorPoint>();
				Matrix matrix = new Matrix();
				// Order matters: shift the bounds to the origin, scale to Width/Height, mirror,
				// slant, rotate, then move to Position.
				matrix.Translate(0f - logo.BoundsMin.X, 0f - logo.BoundsMin.Y, MatrixOrder.Append);
				// A zero width or height leaves that axis unscaled instead of scaling it to zero.
				// For example, Width 0 with bounds height 50 and Height 10 gives a scale of (1,
				// 0.2).
				if (logo.Width == 0f)
				{
					matrix.Scale(1f, logo.Height / (logo.BoundsMax.Y - logo.BoundsMin.Y), MatrixOrder.Append);
				}
				else if (logo.Height == 0f)
				{
					matrix.Scale(logo.Width / (logo.BoundsMax.X - logo.BoundsMin.X), 1f, MatrixOrder.Append);
				}
				else
				{
					matrix.Scale(logo.Width / (logo.BoundsMax.X - logo.BoundsMin.X), logo.Height / (logo.BoundsMax.Y - logo.BoundsMin.Y), MatrixOrder.Append);
				}
				if (logo.Mirrored)
				{
					// Mirroring flips X and then shifts back by Width, so the result still lies in
					// 0..Width.
					matrix.Scale(-1f, 1f, MatrixOrder.Append);
					matrix.Translate(logo.Width, 0f, MatrixOrder.Append);
				}
				matrix.Shear((float)Math.Tan(logo.Slant), 0f, MatrixOrder.Append);
				matrix.Rotate(logo.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
				matrix.Translate(logo.Position.X, logo.Position.Y, MatrixOrder.Append);
				// The tolerance is scaled with the matrix because sampling happens in logo space
				// before the transform.
				float scaledTolerance = A(tolerance, matrix);
				// Logo data uses records of 3 floats. Arc records are 9 floats long: the 6 skipped
				// at the end plus the loop's 3.
				for (int i = 0; i < data.Length; i += 3)
				{
					if (data[i] == 0f)
					{
						if (points.Count == 0)
						{
							points.Add(new IxtadorPoint(x, y, z));
						}
						x += data[i + 1];
						y += data[i + 2];
						points.Add(new IxtadorPoint(x, y, z));
					}
					else if (data[i] == 4f)
					{
						// A kind 4 record whose target is within 1 of the current position only
						// moves the cursor and keeps the run open. Otherwise the run is flushed.
						if (Operators.AreEqual(x, data[i + 1], 1f) && Operators.AreEqual(y, data[i + 2], 1f))
						{
							x += data[i + 3];
							y += data[i + 4];
							i += 2;
							continue;
						}
						x += data[i + 3];
						y += data[i + 4];
						i += 2;
						AddTransformedPoints(points, matrix, result);
						points = new List<IxtadorPoint>();
					}
					else if (data[i] == 3f)
					{
						// A dot ends any open run before it is placed.
						AddTransformedPoints(points, matrix, result);
						points = new List<IxtadorPoint>();
						x += data[i + 1];
						y += data[i + 2];
						IxtadorPoint point = new IxtadorPoint(x, y);
						point.Transform(matrix);
						IxtadorDot dot = BaseShape.Create(IxtadorShapeType.Dot) as IxtadorDot;
						dot.X = point.X;
						dot.Y = point.Y;
						dot.Z = z;
						result.Shapes.Add(dot);
					}
					else if (data[i] == 2f)
					{
						AddTransformedPoints(points, matrix, result);
						points = new List<IxtadorPoint>();
						IxtadorEllipticalArc arc = IxtadorEllipticalArc.Create(x, y, data[i + 1], data[i + 2], data[i + 3], data[i + 4]);
						x += data[i + 5];
						y += data[i + 6];
						if (arc != null && arc.SweepAngle != 0f)
						{
							float radius = arc.Radius;
							float step;
							// A finer, tolerance-based step is used only when the tolerance is
							// under half a percent of the radius. Otherwise the sweep is split in
							// seven.
							if (scaledTolerance < 0.005f * radius)
							{
								step = 0.1f * (float)Math.Acos(0.01f - scaledTolerance / radius);
							}
							else
							{
								step = Math.Abs(arc.SweepAngle) / 7f;
							}
							// Any step smaller than a third of the sweep is replaced by a quarter
							// of the sweep. For example, with a sweep of 1.2 and a step of 0.1,
							// the step becomes 0.3.
							if (step < Math.Abs(arc.SweepAngle) / 3f)
							{
								step = Math.Abs(arc.SweepAngle) / 4f;
							}
							// This keeps the loops below from running forever when the step is
							// zero.
							if (step == 0f)
							{
								step = 0.015625f;
							}
							float angle = arc.StartAngle;
							int stepCount = 1;
							List<IxtadorPoint> arcPoints = new List<IxtadorPoint>();
							// Positive sweeps walk up in angle and negative sweeps walk down. Both
							// finish with the exact end angle.
							if (arc.SweepAngle > 0f)
							{
								float endAngle = arc.StartAngle + arc.SweepAngle;
								while (angle < endAngle)
								{
									IxtadorPoint arcPoint = new IxtadorPoint(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle), arc.Center.Z);
									arcPoint.Offset(arc.Center.X, arc.Center.Y);
									arcPoints.Add(arcPoint);
									stepCount += 1;
									angle = arc.StartAngle + step * stepCount;
								}
								IxtadorPoint endPoint = new IxtadorPoint(radius * (float)Math.Cos(endAngle), radius * (float)Math.Sin(endAngle), arc.Center.Z);
								endPoint.Offset(arc.Center.X, arc.Center.Y);
								arcPoints.Add(endPoint);
							}
							else
							{
								float endAngle = arc.StartAngle + arc.SweepAngle;
								while (angle > endAngle)
								{
									IxtadorPoint arcPoint = new IxtadorPoint(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle), arc.Center.Z);
									arcPoint.Offset(arc.Center.X, arc.Center.Y);
									arcPoints.Add(arcPoint);
									stepCount += 1;
									angle = arc.StartAngle - step * stepCount;
								}
								IxtadorPoint endPoint = new IxtadorPoint(radius * (float)Math.Cos(endAngle), radius * (float)Math.Sin(endAngle), arc.Center.Z);
								endPoint.Offset(arc.Center.X, arc.Center.Y);
								arcPoints.Add(endPoint);
							}
							IxtadorPoint[] array = arcPoints.ToArray();
							// Points are transformed before fitting, so a fitted arc is already in
							// drawing space.
							IxtadorPoint.TransformPoints(matrix, array);
							List<IxtadorPoint> transformed = new List<IxtadorPoint>();
							transformed.AddRange(array);
							IxtadorEllipticalArc fittedArc = A((IList<IxtadorPoint>)transformed);
							if (fittedArc != null)
							{
								fittedArc.Center.Z = z;
								result.Shapes.Add(fittedArc);
							}
							else
							{
								IxtadorPolyline polyline = (IxtadorPolyline)BaseShape.Create(IxtadorShapeType.Polyline);
								polyline.Points.Add(transformed[0]);
								// The polyline fallback keeps the first point and then every
								// second one (indices 2, 4, ...), skipping any that equal the last
								// point kept.
								for (int j = 1; j < transformed.Count; j += 2)
								{
									if (!transformed[j].Equals(polyline.Points[polyline.Points.Count - 1]))
									{
										polyline.Points.Add(transformed[j]);
									}
								}
								if (polyline.Points.Count > 1)
								{
									result.Shapes.Add(polyline);
								}
							}
						}
						i += 6;
					}
				}
				AddTransformedPoints(points, matrix, result);
				return true;
			}
			return false;
		}
#endif

		/// <summary>
		/// Fewer than two points produce nothing. Points are transformed only when a shape is
		/// emitted.
		/// </summary>
		private static void AddTransformedPoints(List<IxtadorPoint> points, Matrix matrix, ShapeExplodeResult result)
		{
			if (points.Count == 0)
			{
				return;
			}
			if (points.Count == 2)
			{
				IxtadorPoint[] array = points.ToArray();
				IxtadorPoint.TransformPoints(matrix, array);
				IxtadorLine line = (IxtadorLine)BaseShape.Create(IxtadorShapeType.Line);
				line.Start.CopyFrom(array[0]);
				line.End.CopyFrom(array[1]);
				result.Shapes.Add(line);
			}
			else if (points.Count > 2)
			{
				IxtadorPoint[] array2 = points.ToArray();
				IxtadorPoint.TransformPoints(matrix, array2);
				List<IxtadorPoint> list = new List<IxtadorPoint>();
				list.AddRange(array2);
				IxtadorPolyline polyline = (IxtadorPolyline)BaseShape.Create(IxtadorShapeType.Polyline);
				polyline.Points = list;
				result.Shapes.Add(polyline);
			}
		}

#if DUPLICATE_MEMBER // declared in ShapeExploder.ByTolerance.cs
		private static bool ExplodePath(IxtadorPath path, ShapeExplodeResult result, float tolerance, bool keepUnexploded)
		{
			bool flag = false;
			// The B route is used only when the path has subpaths and none of them is Bezier.
			// Otherwise the path is split by A and each piece is exploded like a group member.
			if (path.HasSubpaths && !path.Subpaths.Any((Subpath subpath) => subpath.Type == SubpathType.Bezier))
			{
				flag = true;
			}
			if (flag)
			{
				B(path, result, tolerance, keepUnexploded);
			}
			else
			{
				foreach (IxtadorShape current in A(path))
				{
					if (!ExplodeShape(current, result, tolerance, keepUnexploded))
					{
						result.UnexplodedShapes.Add(current.Clone());
						if (keepUnexploded)
						{
							result.Shapes.Add(current.Clone());
						}
					}
				}
			}
			return true;
		}
#endif
	}
}
