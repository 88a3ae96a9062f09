/*
 * Implements the shape-manipulator contract for drill shapes, whose geometry is a Location plus a
 * signed Width and Height, a DrillShapeAngle and an ItalicAngle slant, with drill points kept in
 * local coordinates. Move, Rotate and Scale rebuild three world-space reference points from those
 * fields, transform the points, and then derive the fields back through UpdateAngles and, when
 * scaling, through distance measurements. Hit tests and distance queries walk the drill points
 * through the shape's transformation matrix with ForEachTransformedPoint, and they also consult
 * preview shapes built by CreatePatternShapes for circle or spiral patterns. Bounds come from
 * TryGetBoundary, which transforms the corner box and takes its axis-aligned extent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster.Data.Util;
using ScanMasterDesigner.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Util;

namespace ScanMaster.Misc
{
	/// <summary>
	/// Holds no instance fields, so one instance can serve any number of drill shapes; most methods
	/// cast the incoming IxtadorShape to DrillShape.
	/// </summary>
	internal class DrillShapeManipulator : IShapeManipulator
	{
		/// <summary>
		/// Matches the value the ManipulatorType property returns.
		/// </summary>
		public const IxtadorManipulatorType DrillShapeManipulatorType = IxtadorManipulatorType.DrillShape;

		/// <summary>
		/// Calls the visitor once per drill point, in list order, with the point mapped into world
		/// coordinates; a true return from the visitor ends the walk early. If either corner is
		/// null, the visitor is never called.
		/// </summary>
		private static void ForEachTransformedPoint(DrillShape drillShape, PointVisitor visitor)
		{
			PagedList<DrillPoint> pagedList = drillShape.DrillPointList;
			if (drillShape.CbnLowerLeftCorner != null && drillShape.CbnUpperRightCorner != null)
			{
				Matrix transformationMatrix = DrillShapeUtil.GetTransformationMatrix(drillShape);
				// Elements holds the six affine entries in the order m11, m12, m21, m22, dx, dy;
				// they are read once here so each point costs no further matrix access.
				float num = transformationMatrix.Elements[0];
				float num2 = transformationMatrix.Elements[1];
				float num3 = transformationMatrix.Elements[2];
				float num4 = transformationMatrix.Elements[3];
				float num5 = transformationMatrix.Elements[4];
				float num6 = transformationMatrix.Elements[5];
				foreach (DrillPoint drillPoint in pagedList)
				{
					// Applies the affine transform by hand, which is the same mapping as
					// Matrix.TransformPoints: x' = x·m11 + y·m21 + dx and y' = x·m12 + y·m22 + dy.
					float x = drillPoint.X * num + drillPoint.Y * num3 + num5;
					float y = drillPoint.X * num2 + drillPoint.Y * num4 + num6;
					if (visitor(x, y))
					{
						break;
					}
				}
				// Matrix wraps a GDI+ object, so it is released explicitly once the walk ends.
				transformationMatrix.Dispose();
			}
		}

		private static bool HasCorners(DrillShape drillShape)
		{
			return drillShape.CbnLowerLeftCorner != null && drillShape.CbnUpperRightCorner != null;
		}

		/// <summary>
		/// Derives DrillShapeAngle and ItalicAngle from three transformed reference points: the
		/// origin, the far end of the width edge and the top of the slanted height edge. Width and
		/// Height are only read here, never changed, which is why the Scale methods can recompute
		/// them afterwards.
		/// </summary>
		private static void UpdateAngles(DrillShape drillShape, IxtadorPoint origin, IxtadorPoint widthPoint, IxtadorPoint heightPoint)
		{
			if (drillShape.Width != 0f && drillShape.Height != 0f)
			{
				// With a negative Width the width point lies behind the origin along the shape's
				// axis, so measuring from the width point back to the origin gives the axis
				// direction rather than its opposite.
				if (drillShape.Width < 0f)
				{
					drillShape.DrillShapeAngle = widthPoint.DirectionAngleTo(origin);
				}
				else
				{
					drillShape.DrillShapeAngle = origin.DirectionAngleTo(widthPoint);
				}
				// The slant is the negated difference between the direction of the height edge and
				// the shape angle, minus the fixed 90 offset this code pairs with the height edge.
				drillShape.ItalicAngle = -(origin.DirectionAngleTo(heightPoint) - drillShape.DrillShapeAngle - 90f);
				return;
			}
			// When only one dimension is nonzero there is no second edge to measure a slant
			// against, so ItalicAngle is reset to zero.
			if (drillShape.Width != 0f)
			{
				if (drillShape.Width < 0f)
				{
					drillShape.DrillShapeAngle = widthPoint.DirectionAngleTo(origin);
				}
				else
				{
					drillShape.DrillShapeAngle = origin.DirectionAngleTo(widthPoint);
				}
				drillShape.ItalicAngle = 0f;
				return;
			}
			// With zero Width, the angle comes from the height edge with the same 90 offset
			// removed. When both dimensions are zero, neither angle is touched.
			if (drillShape.Height != 0f)
			{
				if (drillShape.Height < 0f)
				{
					drillShape.DrillShapeAngle = heightPoint.DirectionAngleTo(origin) - 90f;
				}
				else
				{
					drillShape.DrillShapeAngle = origin.DirectionAngleTo(heightPoint) - 90f;
				}
				drillShape.ItalicAngle = 0f;
			}
		}

		/// <summary>
		/// Builds throw-away preview shapes at every drill point, in world coordinates. The list is
		/// empty unless the ShowCircleDrillPatternFullContent preference is on and the shape's
		/// pattern is a circle or spiral pattern.
		/// </summary>
		private static IList<IxtadorShape> CreatePatternShapes(ScanMaster.Data.Shapes.DrillShape drillShape)
		{
			Matrix transformationMatrix = DrillShapeUtil.GetTransformationMatrix(drillShape);
			List<IxtadorShape> list = new List<IxtadorShape>();
			IList<DrillPassRecipe> pass_recipe_list = new List<DrillPassRecipe>();
			DrillPattern drillPattern = null;
			// Fills the pass-recipe list and resolves the pattern through the ref argument; only
			// the pattern is used here.
			DrillShapePropertyUtil.UpdatePassRecipeAndDrillPattern(drillShape, pass_recipe_list, ref drillPattern);
			if (ApplicationPreference.Instance.ShowCircleDrillPatternFullContent)
			{
				CircleDrillPattern circleDrillPattern = drillPattern as CircleDrillPattern;
				SpiralDrillPattern spiralDrillPattern = drillPattern as SpiralDrillPattern;
				if (circleDrillPattern != null)
				{
					PagedList<DrillPoint> drillPointList = drillShape.DrillPointList;
					float elements = transformationMatrix.Elements[0];
					float elements2 = transformationMatrix.Elements[1];
					float elements3 = transformationMatrix.Elements[2];
					float elements4 = transformationMatrix.Elements[3];
					float elements5 = transformationMatrix.Elements[4];
					float elements6 = transformationMatrix.Elements[5];
					foreach (DrillPoint drillPoint in drillPointList)
					{
						float x = drillPoint.X * elements + drillPoint.Y * elements3 + elements5;
						float y = drillPoint.X * elements2 + drillPoint.Y * elements4 + elements6;
						// Each circle uses either the point's own radius or the pattern's shared
						// MaxRadius, depending on the pattern flag.
						float num = circleDrillPattern.UsePointRadiusAsMaxRadius ? drillPoint.Radius : circleDrillPattern.MaxRadius;
						IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
						ixtadorEllipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
						ixtadorEllipticalArc.CenterPoint.X = x;
						ixtadorEllipticalArc.CenterPoint.Y = y;
						ixtadorEllipticalArc.MajorLength = num;
						// A 360 sweep turns the elliptical arc into a closed circle.
						ixtadorEllipticalArc.SweepAngle = 360f;
						list.Add(ixtadorEllipticalArc);
					}
				}
				else if (spiralDrillPattern != null)
				{
					// Spirals copy every pattern parameter unchanged; only the centre differs from
					// point to point.
					PagedList<DrillPoint> drillPointList2 = drillShape.DrillPointList;
					float elements7 = transformationMatrix.Elements[0];
					float elements8 = transformationMatrix.Elements[1];
					float elements9 = transformationMatrix.Elements[2];
					float elements10 = transformationMatrix.Elements[3];
					float elements11 = transformationMatrix.Elements[4];
					float elements12 = transformationMatrix.Elements[5];
					foreach (DrillPoint drillPoint2 in drillPointList2)
					{
						float centerX = drillPoint2.X * elements7 + drillPoint2.Y * elements9 + elements11;
						float centerY = drillPoint2.X * elements8 + drillPoint2.Y * elements10 + elements12;
						IxtadorSpiral ixtadorSpiral = (IxtadorSpiral)ShapeFactory.CreateShape(IxtadorShapeType.Spiral);
						ixtadorSpiral.CenterPoint.X = centerX;
						ixtadorSpiral.CenterPoint.Y = centerY;
						ixtadorSpiral.Pitch = spiralDrillPattern.Pitch;
						ixtadorSpiral.InnerRadius = spiralDrillPattern.InnerRadius;
						ixtadorSpiral.OuterRadius = spiralDrillPattern.OuterRadius;
						ixtadorSpiral.InnerRotations = spiralDrillPattern.InnerRotations;
						ixtadorSpiral.OuterRotations = spiralDrillPattern.OuterRotations;
						ixtadorSpiral.Clockwise = spiralDrillPattern.Clockwise;
						ixtadorSpiral.Outwards = spiralDrillPattern.Outwards;
						ixtadorSpiral.ReturnToStart = spiralDrillPattern.ReturnToStart;
						ixtadorSpiral.Angle = spiralDrillPattern.Angle;
						list.Add(ixtadorSpiral);
					}
				}
			}
			// The matrix is disposed on every path, including when the preference is off and the
			// list stays empty.
			transformationMatrix.Dispose();
			return list;
		}

		/// <summary>
		/// Computes the world-space axis-aligned bounding box of the shape's corner box. It returns
		/// false, leaving boundary null, when either corner is missing. For example, corners (0,0)
		/// and (2,1) under a pure quarter-turn rotation map to (0,0), (0,2), (-1,2) and (-1,0),
		/// which gives a box from (-1,0) to (0,2).
		/// </summary>
		private bool TryGetBoundary(DrillShape drillShape, out IxtadorRectangle boundary)
		{
			boundary = null;
			if (DrillShapeManipulator.HasCorners(drillShape))
			{
				boundary = new IxtadorRectangle();
				Matrix transformationMatrix = DrillShapeSupportiveFunctions.GetTransformationMatrix(drillShape);
				IxtadorPoint ixtadorPoint = drillShape.CbnLowerLeftCorner.ToIxtadorPoint();
				IxtadorPoint ixtadorPoint2 = drillShape.CbnUpperRightCorner.ToIxtadorPoint();
				// The two remaining corners are needed because, after rotation or shear, any of
				// the four corners can become an extreme.
				IxtadorPoint ixtadorPoint3 = new IxtadorPoint(ixtadorPoint2.X, ixtadorPoint.Y);
				IxtadorPoint ixtadorPoint4 = new IxtadorPoint(ixtadorPoint.X, ixtadorPoint2.Y);
				ixtadorPoint.Transform(transformationMatrix);
				ixtadorPoint3.Transform(transformationMatrix);
				ixtadorPoint2.Transform(transformationMatrix);
				ixtadorPoint4.Transform(transformationMatrix);
				// Large sentinels start the min and max searches so the first corner always
				// replaces them.
				float num = 100.0E+15f;
				if (ixtadorPoint.X < num)
				{
					num = ixtadorPoint.X;
				}
				if (ixtadorPoint3.X < num)
				{
					num = ixtadorPoint3.X;
				}
				if (ixtadorPoint2.X < num)
				{
					num = ixtadorPoint2.X;
				}
				if (ixtadorPoint4.X < num)
				{
					num = ixtadorPoint4.X;
				}
				float num2 = 100.0E+15f;
				if (ixtadorPoint.Y < num2)
				{
					num2 = ixtadorPoint.Y;
				}
				if (ixtadorPoint3.Y < num2)
				{
					num2 = ixtadorPoint3.Y;
				}
				if (ixtadorPoint2.Y < num2)
				{
					num2 = ixtadorPoint2.Y;
				}
				if (ixtadorPoint4.Y < num2)
				{
					num2 = ixtadorPoint4.Y;
				}
				float num3 = -100.0E+15f;
				if (ixtadorPoint.X > num3)
				{
					num3 = ixtadorPoint.X;
				}
				if (ixtadorPoint3.X > num3)
				{
					num3 = ixtadorPoint3.X;
				}
				if (ixtadorPoint2.X > num3)
				{
					num3 = ixtadorPoint2.X;
				}
				if (ixtadorPoint4.X > num3)
				{
					num3 = ixtadorPoint4.X;
				}
				float num4 = -100.0E+15f;
				if (ixtadorPoint.Y > num4)
				{
					num4 = ixtadorPoint.Y;
				}
				if (ixtadorPoint3.Y > num4)
				{
					num4 = ixtadorPoint3.Y;
				}
				if (ixtadorPoint2.Y > num4)
				{
					num4 = ixtadorPoint2.Y;
				}
				if (ixtadorPoint4.Y > num4)
				{
					num4 = ixtadorPoint4.Y;
				}
				// Writes the extremes into the rectangle created above, which is returned through
				// the out parameter.
				boundary.LowerLeftPoint.X = num;
				boundary.LowerLeftPoint.Y = num2;
				boundary.UpperRightPoint.X = num3;
				boundary.UpperRightPoint.Y = num4;
				return true;
			}
			return false;
		}

		public IxtadorManipulatorType ManipulatorType
		{
			get
			{
				return IxtadorManipulatorType.DrillShape;
			}
		}

		/// <summary>
		/// Creates a fresh drill shape through the factory and copies the source into it, so the
		/// clone is a new instance.
		/// </summary>
		public IxtadorShape Clone(IxtadorShape shape)
		{
			IxtadorShape ixtadorShape = ShapeFactory.CreateShape(DrillShape.DrillShapeType);
			ixtadorShape.Copy(shape);
			return ixtadorShape;
		}

		/// <summary>
		/// Translates the shape by moving its three reference points. For Location (10,5), Width 4,
		/// Height 2 and both angles zero, the points are (10,5), (14,5) and (10,7); a move of (1,1)
		/// gives (11,6), (15,6) and (11,8). Width and Height are not recomputed, because
		/// translation keeps lengths.
		/// </summary>
		public void Move(IxtadorShape shape, float dx, float dy)
		{
			DrillShape drillShape = (DrillShape)shape;
			IxtadorPoint ixtadorPoint = drillShape.Location.ToIxtadorPoint().Clone();
			IxtadorPoint ixtadorPoint2 = drillShape.Location.ToIxtadorPoint().Clone();
			ixtadorPoint2.Move(drillShape.Width, 0f);
			ixtadorPoint2.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			IxtadorPoint ixtadorPoint3 = drillShape.Location.ToIxtadorPoint().Clone();
			// Shifting the height point sideways by Height·tan(ItalicAngle) puts it at the top of
			// the slanted edge before the shape's rotation is applied about the origin.
			ixtadorPoint3.Move((float)((double)drillShape.Height * Math.Tan((double)drillShape.ItalicAngle)), drillShape.Height);
			ixtadorPoint3.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			ixtadorPoint.Move(dx, dy);
			ixtadorPoint2.Move(dx, dy);
			ixtadorPoint3.Move(dx, dy);
			// The location is stored first, and the angles are then re-derived from the moved
			// points.
			drillShape.SetLocation(ixtadorPoint);
			DrillShapeManipulator.UpdateAngles(drillShape, ixtadorPoint, ixtadorPoint2, ixtadorPoint3);
		}

		/// <summary>
		/// Rotates the three reference points with the point's single-argument Rotate, then
		/// re-derives location and angles; rotation keeps lengths, so Width and Height stay
		/// unchanged.
		/// </summary>
		public void Rotate(IxtadorShape shape, float angle)
		{
			DrillShape drillShape = (DrillShape)shape;
			IxtadorPoint ixtadorPoint = drillShape.Location.ToIxtadorPoint().Clone();
			IxtadorPoint ixtadorPoint2 = drillShape.Location.ToIxtadorPoint().Clone();
			ixtadorPoint2.Move(drillShape.Width, 0f);
			ixtadorPoint2.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			IxtadorPoint ixtadorPoint3 = drillShape.Location.ToIxtadorPoint().Clone();
			ixtadorPoint3.Move((float)((double)drillShape.Height * Math.Tan((double)drillShape.ItalicAngle)), drillShape.Height);
			ixtadorPoint3.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			ixtadorPoint.Rotate(angle);
			ixtadorPoint2.Rotate(angle);
			ixtadorPoint3.Rotate(angle);
			drillShape.SetLocation(ixtadorPoint);
			DrillShapeManipulator.UpdateAngles(drillShape, ixtadorPoint, ixtadorPoint2, ixtadorPoint3);
		}

		/// <summary>
		/// Same as the other Rotate, except the points turn about refPoint.
		/// </summary>
		public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
		{
			DrillShape drillShape = (DrillShape)shape;
			IxtadorPoint ixtadorPoint = drillShape.Location.ToIxtadorPoint().Clone();
			IxtadorPoint ixtadorPoint2 = drillShape.Location.ToIxtadorPoint().Clone();
			ixtadorPoint2.Move(drillShape.Width, 0f);
			ixtadorPoint2.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			IxtadorPoint ixtadorPoint3 = drillShape.Location.ToIxtadorPoint().Clone();
			ixtadorPoint3.Move((float)((double)drillShape.Height * Math.Tan((double)drillShape.ItalicAngle)), drillShape.Height);
			ixtadorPoint3.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			ixtadorPoint.Rotate(angle, refPoint);
			ixtadorPoint2.Rotate(angle, refPoint);
			ixtadorPoint3.Rotate(angle, refPoint);
			drillShape.SetLocation(ixtadorPoint);
			DrillShapeManipulator.UpdateAngles(drillShape, ixtadorPoint, ixtadorPoint2, ixtadorPoint3);
		}

		/// <summary>
		/// Uniform scaling changes lengths, so after the points are scaled, Width becomes the
		/// origin-to-width-point distance and Height becomes the distance of the height point
		/// measured against the new shape axis.
		/// </summary>
		public void Scale(IxtadorShape shape, float scaleFactor)
		{
			DrillShape drillShape = (DrillShape)shape;
			IxtadorPoint ixtadorPoint = drillShape.Location.ToIxtadorPoint().Clone();
			IxtadorPoint ixtadorPoint2 = drillShape.Location.ToIxtadorPoint().Clone();
			ixtadorPoint2.Move(drillShape.Width, 0f);
			ixtadorPoint2.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			IxtadorPoint ixtadorPoint3 = drillShape.Location.ToIxtadorPoint().Clone();
			ixtadorPoint3.Move((float)((double)drillShape.Height * Math.Tan((double)drillShape.ItalicAngle)), drillShape.Height);
			ixtadorPoint3.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			ixtadorPoint.Scale(scaleFactor);
			ixtadorPoint2.Scale(scaleFactor);
			ixtadorPoint3.Scale(scaleFactor);
			// The old signs are captured so that the recomputed distances, which carry no sign,
			// can be given the original orientation again.
			bool flag = drillShape.Width < 0f;
			bool flag2 = drillShape.Height < 0f;
			drillShape.SetLocation(ixtadorPoint);
			// UpdateAngles must run before the Height computation below, because the projection
			// uses the updated DrillShapeAngle.
			DrillShapeManipulator.UpdateAngles(drillShape, ixtadorPoint, ixtadorPoint2, ixtadorPoint3);
			if (flag)
			{
				drillShape.Width = -ixtadorPoint.DistanceTo(ixtadorPoint2);
			}
			else
			{
				drillShape.Width = ixtadorPoint.DistanceTo(ixtadorPoint2);
			}
			if (flag2)
			{
				// Measuring the height point against the axis through the origin, rather than
				// taking its plain distance, keeps the slant out of Height.
				drillShape.Height = -PointUtil.DistanceToProjection(ixtadorPoint, drillShape.DrillShapeAngle, ixtadorPoint3);
			}
			else
			{
				drillShape.Height = PointUtil.DistanceToProjection(ixtadorPoint, drillShape.DrillShapeAngle, ixtadorPoint3);
			}
			// A negative factor mirrors the points through the scaling centre; negating both sizes
			// and adding 180 to the angle describes the same outline with the original sign
			// convention.
			if (scaleFactor < 0f)
			{
				drillShape.Width = -drillShape.Width;
				drillShape.DrillShapeAngle += 180f;
				drillShape.Height = -drillShape.Height;
			}
		}

		/// <summary>
		/// Non-uniform version of Scale: each axis scales separately, and the sign corrections at
		/// the end apply to each axis on its own.
		/// </summary>
		public void Scale(IxtadorShape shape, float scaleX, float scaleY)
		{
			DrillShape drillShape = (DrillShape)shape;
			IxtadorPoint ixtadorPoint = drillShape.Location.ToIxtadorPoint().Clone();
			IxtadorPoint ixtadorPoint2 = drillShape.Location.ToIxtadorPoint().Clone();
			ixtadorPoint2.Move(drillShape.Width, 0f);
			ixtadorPoint2.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			IxtadorPoint ixtadorPoint3 = drillShape.Location.ToIxtadorPoint().Clone();
			ixtadorPoint3.Move((float)((double)drillShape.Height * Math.Tan((double)drillShape.ItalicAngle)), drillShape.Height);
			ixtadorPoint3.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			ixtadorPoint.Scale(scaleX, scaleY);
			ixtadorPoint2.Scale(scaleX, scaleY);
			ixtadorPoint3.Scale(scaleX, scaleY);
			bool flag = drillShape.Width < 0f;
			bool flag2 = drillShape.Height < 0f;
			drillShape.SetLocation(ixtadorPoint);
			DrillShapeManipulator.UpdateAngles(drillShape, ixtadorPoint, ixtadorPoint2, ixtadorPoint3);
			if (flag)
			{
				drillShape.Width = -ixtadorPoint.DistanceTo(ixtadorPoint2);
			}
			else
			{
				drillShape.Width = ixtadorPoint.DistanceTo(ixtadorPoint2);
			}
			if (flag2)
			{
				drillShape.Height = -PointUtil.DistanceToProjection(ixtadorPoint, drillShape.DrillShapeAngle, ixtadorPoint3);
			}
			else
			{
				drillShape.Height = PointUtil.DistanceToProjection(ixtadorPoint, drillShape.DrillShapeAngle, ixtadorPoint3);
			}
			// Only a negative X factor flips the width direction, and with it the shape angle.
			if (scaleX < 0f)
			{
				drillShape.Width = -drillShape.Width;
				drillShape.DrillShapeAngle += 180f;
			}
			// A negative Y factor only flips the sign of Height.
			if (scaleY < 0f)
			{
				drillShape.Height = -drillShape.Height;
			}
		}

		/// <summary>
		/// Same as the two-factor Scale, but the points scale relative to refPoint instead of the
		/// point method's default centre.
		/// </summary>
		public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
		{
			DrillShape drillShape = (DrillShape)shape;
			IxtadorPoint ixtadorPoint = drillShape.Location.ToIxtadorPoint().Clone();
			IxtadorPoint ixtadorPoint2 = drillShape.Location.ToIxtadorPoint().Clone();
			ixtadorPoint2.Move(drillShape.Width, 0f);
			ixtadorPoint2.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			IxtadorPoint ixtadorPoint3 = drillShape.Location.ToIxtadorPoint().Clone();
			ixtadorPoint3.Move((float)((double)drillShape.Height * Math.Tan((double)drillShape.ItalicAngle)), drillShape.Height);
			ixtadorPoint3.Rotate(drillShape.DrillShapeAngle, ixtadorPoint);
			ixtadorPoint.Scale(scaleX, scaleY, refPoint);
			ixtadorPoint2.Scale(scaleX, scaleY, refPoint);
			ixtadorPoint3.Scale(scaleX, scaleY, refPoint);
			bool flag = drillShape.Width < 0f;
			bool flag2 = drillShape.Height < 0f;
			drillShape.SetLocation(ixtadorPoint);
			DrillShapeManipulator.UpdateAngles(drillShape, ixtadorPoint, ixtadorPoint2, ixtadorPoint3);
			if (flag)
			{
				drillShape.Width = -ixtadorPoint.DistanceTo(ixtadorPoint2);
			}
			else
			{
				drillShape.Width = ixtadorPoint.DistanceTo(ixtadorPoint2);
			}
			if (flag2)
			{
				drillShape.Height = -PointUtil.DistanceToProjection(ixtadorPoint, drillShape.DrillShapeAngle, ixtadorPoint3);
			}
			else
			{
				drillShape.Height = PointUtil.DistanceToProjection(ixtadorPoint, drillShape.DrillShapeAngle, ixtadorPoint3);
			}
			if (scaleX < 0f)
			{
				drillShape.Width = -drillShape.Width;
				drillShape.DrillShapeAngle += 180f;
			}
			if (scaleY < 0f)
			{
				drillShape.Height = -drillShape.Height;
			}
		}

		/// <summary>
		/// The boundary argument is not used; scaling depends only on the factors and refPoint.
		/// </summary>
		public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
		{
			this.Scale(shape, scaleX, scaleY, refPoint);
		}

		public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
		{
			return null;
		}

		public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
		{
			return true;
		}

		/// <summary>
		/// Classifies a point as Inside the shape's slanted and rotated outline, OnTheShape when it
		/// hits a preview pattern shape, or Outside. When the pattern preference is off, any point
		/// outside the outline is Outside.
		/// </summary>
		public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
		{
			DrillShape drillShape = (DrillShape)shape;
			Matrix matrix = new Matrix();
			if (drillShape.FlippedHorizontally)
			{
				// A horizontal flip mirrors the outline across x = 0, and the translate by Width
				// moves it back into the 0..Width range. Because every step uses Append, the order
				// is flip, shear, rotate, translate.
				matrix.Scale(-1f, 1f, MatrixOrder.Append);
				matrix.Translate(drillShape.Width, 0f, MatrixOrder.Append);
			}
			matrix.Shear((float)Math.Tan((double)drillShape.ItalicAngle), 0f, MatrixOrder.Append);
			// Multiplying by 360/2π converts DrillShapeAngle from radians into the degrees that
			// Matrix.Rotate expects.
			matrix.Rotate(drillShape.DrillShapeAngle * 360f / 6.28318548f, MatrixOrder.Append);
			matrix.Translate(drillShape.Location.X, drillShape.Location.Y, MatrixOrder.Append);
			PointF[] array = new PointF[]
			{
				new PointF(0f, 0f),
				new PointF(drillShape.Width, 0f),
				new PointF(drillShape.Width, drillShape.Height),
				new PointF(0f, drillShape.Height)
			};
			// The four local corners of the Width by Height box become the world-space
			// quadrilateral used by the crossing test.
			matrix.TransformPoints(array);
			bool flag = false;
			int num = array.Length - 1;
			// Disposing here is fine, because the transformed coordinates already sit in the
			// array.
			matrix.Dispose();
			int num2 = 0;
			// Even-odd ray casting over the four edges, with num as the previous vertex and num2
			// as the current one. For the unit square and the point (0.5,0.5), only the edge from
			// (1,0) to (1,1) passes the test, so the count is odd and the point is Inside.
			while (num2 < 4)
			{
				float x = array[num].X;
				float y = array[num].Y;
				float x2 = array[num2].X;
				float y2 = array[num2].Y;
				// Horizontal edges are skipped to avoid dividing by zero. The strict comparisons
				// leave out points level with a vertex. The final term is the edge's x at the
				// point's height, so an edge is counted only when it lies to the right of the
				// point.
				if (y != y2 && ((point.Y < y && point.Y > y2) || (point.Y < y2 && point.Y > y)) && point.X < (point.Y - y) * (x - x2) / (y - y2) + x)
				{
					flag = !flag;
				}
				// Advances the pair so the previous vertex trails the current one, closing the
				// polygon from vertex 3 back to vertex 0.
				int num3 = num2;
				num2 = num3 + 1;
				num = num3;
			}
			if (flag)
			{
				return PointLocation.Inside;
			}
			// Only the outline test can return Inside; pattern shapes can only produce OnTheShape.
			IList<IxtadorShape> list = DrillShapeManipulator.CreatePatternShapes(drillShape);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].WhereThePointIs(point) == PointLocation.OnTheShape)
				{
					return PointLocation.OnTheShape;
				}
			}
			return PointLocation.Outside;
		}

		public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
		{
			bool result = false;
			DrillShape drillShape = shape as DrillShape;
			if (drillShape.CbnLowerLeftCorner != null && drillShape.CbnUpperRightCorner != null)
			{
				PointVisitor visitor = (float x, float y) => false;
				DrillShapeManipulator.ForEachTransformedPoint(drillShape, visitor);
			}
			// The answer comes from the preview pattern shapes: true as soon as any one of them
			// crosses the rectangle, otherwise false.
			IList<IxtadorShape> list = DrillShapeManipulator.CreatePatternShapes(drillShape);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].CrossesRectangle(rect))
				{
					return true;
				}
			}
			return result;
		}

		/// <summary>
		/// Starts from true, and the point walk keeps it true only if every transformed drill point
		/// lies in the rect. Separately, any pattern shape lying inside the rect makes the result
		/// true. With no corners or no points, the walk leaves the initial true unchanged.
		/// </summary>
		public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
		{
			bool inside = true;
			DrillShape drillShape = shape as DrillShape;
			if (drillShape.CbnLowerLeftCorner != null && drillShape.CbnUpperRightCorner != null)
			{
				// Returning the negation stops the walk at the first point outside the rect,
				// leaving inside false.
				PointVisitor visitor = delegate(float x, float y)
				{
					inside = rect.PointIsInside(x, y);
					return !inside;
				};
				DrillShapeManipulator.ForEachTransformedPoint(drillShape, visitor);
			}
			IList<IxtadorShape> list = DrillShapeManipulator.CreatePatternShapes(drillShape);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].InsideRectangle(rect))
				{
					return true;
				}
			}
			return inside;
		}

		/// <summary>
		/// The point walk stops at the first drill point inside the rect, leaving inside true. If
		/// it visits every point and the last one is outside, inside ends false. A pattern shape
		/// that crosses or lies in the rect makes the result true either way.
		/// </summary>
		public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
		{
			bool inside = true;
			DrillShape drillShape = shape as DrillShape;
			if (drillShape.CbnLowerLeftCorner != null && drillShape.CbnUpperRightCorner != null)
			{
				PointVisitor visitor = delegate(float x, float y)
				{
					inside = rect.PointIsInside(x, y);
					return inside;
				};
				DrillShapeManipulator.ForEachTransformedPoint(drillShape, visitor);
			}
			IList<IxtadorShape> list = DrillShapeManipulator.CreatePatternShapes(drillShape);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].CrossesOrInsideRectangle(rect))
				{
					return true;
				}
			}
			return inside;
		}

		/// <summary>
		/// Returns the smallest distance from the point to any transformed drill point, or to any
		/// preview pattern shape if one is closer. Without corners, the sentinel stays in place and
		/// its square root, about 3.16e8, acts as a very far distance.
		/// </summary>
		public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
		{
			float minimumDistanceSquared = 100.0E+15f;
			float pointX = point.X;
			float pointY = point.Y;
			DrillShape drillShape = shape as DrillShape;
			if (drillShape.CbnLowerLeftCorner != null && drillShape.CbnUpperRightCorner != null)
			{
				// Squared distances avoid a square root per point; the closure updates the
				// captured minimum. For points at (3,4) and (6,8) seen from the origin, the
				// squared distances are 25 and 100, so the result is 5.
				PointVisitor visitor = delegate(float x, float y)
				{
					float distanceSquared = PointUtil.DistanceSquared(pointX, pointY, x, y);
					if (distanceSquared < minimumDistanceSquared)
					{
						minimumDistanceSquared = distanceSquared;
					}
					return false;
				};
				DrillShapeManipulator.ForEachTransformedPoint(drillShape, visitor);
			}
			// The square root is taken once, so the result can be compared with the true distances
			// the pattern shapes return.
			float num = (float)Math.Sqrt((double)minimumDistanceSquared);
			IList<IxtadorShape> list = DrillShapeManipulator.CreatePatternShapes(drillShape);
			float num2 = 100.0E+15f;
			for (int i = 0; i < list.Count; i++)
			{
				num2 = list[i].ShortestDistanceFromPoint(point);
				if (num2 < num)
				{
					num = num2;
				}
			}
			return num;
		}

		public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
		{
			return null;
		}

		/// <summary>
		/// Each Boundary method recomputes the full box through TryGetBoundary and copies out the
		/// part it needs. When the shape has no corners, or a null shape casts to null, the method
		/// returns false and leaves the caller's output unchanged.
		/// </summary>
		public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
		{
			DrillShape drillShape = (DrillShape)shape;
			if (drillShape != null)
			{
				IxtadorRectangle ixtadorRectangle;
				if (this.TryGetBoundary(drillShape, out ixtadorRectangle) && ixtadorRectangle != null)
				{
					minimumX = ixtadorRectangle.LowerLeftPoint.X;
					return true;
				}
			}
			return false;
		}

		public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
		{
			DrillShape drillShape = (DrillShape)shape;
			if (drillShape != null)
			{
				IxtadorRectangle ixtadorRectangle;
				if (this.TryGetBoundary(drillShape, out ixtadorRectangle) && ixtadorRectangle != null)
				{
					minimumY = ixtadorRectangle.LowerLeftPoint.Y;
					return true;
				}
			}
			return false;
		}

		public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
		{
			DrillShape drillShape = (DrillShape)shape;
			if (drillShape != null)
			{
				IxtadorRectangle ixtadorRectangle;
				if (this.TryGetBoundary(drillShape, out ixtadorRectangle) && ixtadorRectangle != null)
				{
					maximumX = ixtadorRectangle.UpperRightPoint.X;
					return true;
				}
			}
			return false;
		}

		public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
		{
			DrillShape drillShape = (DrillShape)shape;
			if (drillShape != null)
			{
				IxtadorRectangle ixtadorRectangle;
				if (this.TryGetBoundary(drillShape, out ixtadorRectangle) && ixtadorRectangle != null)
				{
					maximumY = ixtadorRectangle.UpperRightPoint.Y;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes into the point object the caller supplies, instead of replacing it.
		/// </summary>
		public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
		{
			DrillShape drillShape = (DrillShape)shape;
			if (drillShape != null)
			{
				IxtadorRectangle ixtadorRectangle;
				if (this.TryGetBoundary(drillShape, out ixtadorRectangle) && ixtadorRectangle != null)
				{
					lowerLeftCorner.X = ixtadorRectangle.LowerLeftPoint.X;
					lowerLeftCorner.Y = ixtadorRectangle.LowerLeftPoint.Y;
					return true;
				}
			}
			return false;
		}

		public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
		{
			DrillShape drillShape = (DrillShape)shape;
			if (drillShape != null)
			{
				IxtadorRectangle ixtadorRectangle;
				if (this.TryGetBoundary(drillShape, out ixtadorRectangle) && ixtadorRectangle != null)
				{
					upperRightCorner.X = ixtadorRectangle.UpperRightPoint.X;
					upperRightCorner.Y = ixtadorRectangle.UpperRightPoint.Y;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies all four coordinates into the caller's rectangle; the rectangle's corner points
		/// are written in place, not replaced.
		/// </summary>
		public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
		{
			DrillShape drillShape = (DrillShape)shape;
			if (drillShape != null)
			{
				IxtadorRectangle ixtadorRectangle;
				if (this.TryGetBoundary(drillShape, out ixtadorRectangle) && ixtadorRectangle != null)
				{
					shapeBoundary.LowerLeftPoint.X = ixtadorRectangle.LowerLeftPoint.X;
					shapeBoundary.LowerLeftPoint.Y = ixtadorRectangle.LowerLeftPoint.Y;
					shapeBoundary.UpperRightPoint.X = ixtadorRectangle.UpperRightPoint.X;
					shapeBoundary.UpperRightPoint.Y = ixtadorRectangle.UpperRightPoint.Y;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Width is max X minus min X of the transformed corner box, so it is never negative even
		/// when Width itself is negative.
		/// </summary>
		public bool BoundaryWidth(IxtadorShape shape, ref float width)
		{
			DrillShape drillShape = (DrillShape)shape;
			if (drillShape != null)
			{
				IxtadorRectangle ixtadorRectangle;
				if (this.TryGetBoundary(drillShape, out ixtadorRectangle) && ixtadorRectangle != null)
				{
					width = ixtadorRectangle.UpperRightPoint.X - ixtadorRectangle.LowerLeftPoint.X;
					return true;
				}
			}
			return false;
		}

		public bool BoundaryHeight(IxtadorShape shape, ref float height)
		{
			DrillShape drillShape = (DrillShape)shape;
			if (drillShape != null)
			{
				IxtadorRectangle ixtadorRectangle;
				if (this.TryGetBoundary(drillShape, out ixtadorRectangle) && ixtadorRectangle != null)
				{
					height = ixtadorRectangle.UpperRightPoint.Y - ixtadorRectangle.LowerLeftPoint.Y;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Callback for ForEachTransformedPoint that receives world coordinates; returning true
		/// stops the walk.
		/// </summary>
		private delegate bool PointVisitor(float x, float y);
	}
}
