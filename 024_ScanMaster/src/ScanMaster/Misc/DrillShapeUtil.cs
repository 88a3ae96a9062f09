/*
 * Draws a drill shape's points on an IShapeDraw surface, either as plain points or, when the
 * application preference for full drill pattern content is on, as the circle or spiral its drill
 * pattern describes. Each draw method gets a GDI+ Matrix from GetTransformationMatrix, resolves
 * the shape's drill pattern through DrillShapePropertyUtil, maps drill points through the matrix
 * and disposes the matrix at the end. DrawDrillShape chooses between pattern and plain points,
 * while the other two draw only the points or only a circle pattern.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework;

namespace ScanMaster.Misc
{
	public static class DrillShapeUtil
	{
		/// <summary>
		/// Falls back to plain points when the preference is off or the pattern is neither a
		/// CircleDrillPattern nor a SpiralDrillPattern; flag records whether a pattern branch
		/// already drew.
		/// </summary>
		public static void DrawDrillShape(DrillShape drillShape, IShapeDraw graphics)
		{
			try
			{
				Matrix transformationMatrix = GetTransformationMatrix(drillShape);
				IList<DrillPassRecipe> list = new List<DrillPassRecipe>();
				DrillPattern drillPattern = null;
				// drillPattern is set by reference; when it stays null or is another kind of
				// pattern, both as casts below give null.
				DrillShapePropertyUtil.UpdatePassRecipeAndDrillPattern(drillShape, list, ref drillPattern);
				CircleDrillPattern circleDrillPattern = drillPattern as CircleDrillPattern;
				SpiralDrillPattern spiralDrillPattern = drillPattern as SpiralDrillPattern;
				bool flag = true;
				graphics.SetDrawingColor(drillShape.Color);
				if (ApplicationPreference.Instance.ShowCircleDrillPatternFullContent)
				{
					if (circleDrillPattern != null)
					{
						flag = false;
						// Matrix.Elements is ordered m11, m12, m21, m22, dx, dy, so a point maps
						// as x' = m11*x + m21*y + dx and y' = m12*x + m22*y + dy. Example:
						// rotation elements (0, 1, -1, 0) with offset (10, 0) send (2, 3) to (7,
						// 2).
						float elements = transformationMatrix.Elements[0];
						float elements2 = transformationMatrix.Elements[1];
						float elements3 = transformationMatrix.Elements[2];
						float elements4 = transformationMatrix.Elements[3];
						float offsetX = transformationMatrix.OffsetX;
						float offsetY = transformationMatrix.OffsetY;
						// Only the center passes through the matrix; the radius is each point's
						// own Radius or the pattern's single MaxRadius, used as given.
						if (circleDrillPattern.UsePointRadiusAsMaxRadius)
						{
							foreach (DrillPoint current in drillShape.DrillPointList)
							{
								float centerX = elements * current.X + elements3 * current.Y + offsetX;
								float centerY = elements2 * current.X + elements4 * current.Y + offsetY;
								graphics.DrawCircle(centerX, centerY, current.Radius);
							}
						}
						else
						{
							foreach (DrillPoint current2 in drillShape.DrillPointList)
							{
								float centerX2 = elements * current2.X + elements3 * current2.Y + offsetX;
								float centerY2 = elements2 * current2.X + elements4 * current2.Y + offsetY;
								graphics.DrawCircle(centerX2, centerY2, circleDrillPattern.MaxRadius);
							}
						}
					}
					else if (spiralDrillPattern != null)
					{
						flag = false;
						float elements5 = transformationMatrix.Elements[0];
						float elements6 = transformationMatrix.Elements[1];
						float elements7 = transformationMatrix.Elements[2];
						float elements8 = transformationMatrix.Elements[3];
						float offsetX2 = transformationMatrix.OffsetX;
						float offsetY2 = transformationMatrix.OffsetY;
						// One spiral is built from the pattern and reused for every point; its
						// CenterPoint is moved in place, so each point is drawn before the next
						// one overwrites the center.
						IxtadorSpiral ixtadorSpiral = (IxtadorSpiral)ShapeFactory.CreateShape(IxtadorShapeType.Spiral);
						ixtadorSpiral.Pitch = spiralDrillPattern.Pitch;
						ixtadorSpiral.InnerRadius = spiralDrillPattern.InnerRadius;
						ixtadorSpiral.OuterRadius = spiralDrillPattern.OuterRadius;
						ixtadorSpiral.InnerRotations = spiralDrillPattern.InnerRotations;
						ixtadorSpiral.OuterRotations = spiralDrillPattern.OuterRotations;
						ixtadorSpiral.Clockwise = spiralDrillPattern.Clockwise;
						ixtadorSpiral.Outwards = spiralDrillPattern.Outwards;
						ixtadorSpiral.ReturnToStart = spiralDrillPattern.ReturnToStart;
						ixtadorSpiral.Angle = spiralDrillPattern.Angle;
						foreach (DrillPoint current3 in drillShape.DrillPointList)
						{
							float transformedCenterX = elements5 * current3.X + elements7 * current3.Y + offsetX2;
							float transformedCenterY = elements6 * current3.X + elements8 * current3.Y + offsetY2;
							ixtadorSpiral.CenterPoint.X = transformedCenterX;
							ixtadorSpiral.CenterPoint.Y = transformedCenterY;
							graphics.DrawShapes(ixtadorSpiral);
						}
					}
				}
				if (flag)
				{
					graphics.DrawPoints(drillShape.DrillPointList, transformationMatrix);
				}
				// The matrix holds a GDI+ resource, so it is disposed once all drawing with it is
				// done.
				transformationMatrix.Dispose();
			}
			catch (Exception ex)
			{
				throw;
			}
		}

		/// <summary>
		/// Draws only the transformed points, whatever the drill pattern or preference.
		/// </summary>
		public static void DrawDrillShapePointsOnly(DrillShape drillShape, IShapeDraw graphics)
		{
			try
			{
				Matrix transformationMatrix = GetTransformationMatrix(drillShape);
				IList<DrillPassRecipe> list = new List<DrillPassRecipe>();
				DrillPattern drillPattern = null;
				DrillShapePropertyUtil.UpdatePassRecipeAndDrillPattern(drillShape, list, ref drillPattern);
				graphics.DrawPoints(drillShape.DrillPointList, transformationMatrix);
				transformationMatrix.Dispose();
			}
			catch (Exception ex)
			{
				throw;
			}
		}

		/// <summary>
		/// Draws circles for a CircleDrillPattern when the preference is on and nothing otherwise;
		/// spirals and plain points are not drawn here, and no drawing color is set.
		/// </summary>
		public static void DrawDrillShapeDrillPattern(DrillShape drillShape, IShapeDraw graphics)
		{
			try
			{
				Matrix transformationMatrix = GetTransformationMatrix(drillShape);
				IList<DrillPassRecipe> list = new List<DrillPassRecipe>();
				DrillPattern drillPattern = null;
				DrillShapePropertyUtil.UpdatePassRecipeAndDrillPattern(drillShape, list, ref drillPattern);
				if (drillPattern is CircleDrillPattern circleDrillPattern && ApplicationPreference.Instance.ShowCircleDrillPatternFullContent)
				{
					float elements = transformationMatrix.Elements[0];
					float elements2 = transformationMatrix.Elements[1];
					float elements3 = transformationMatrix.Elements[2];
					float elements4 = transformationMatrix.Elements[3];
					float offsetX = transformationMatrix.OffsetX;
					float offsetY = transformationMatrix.OffsetY;
					if (circleDrillPattern.UsePointRadiusAsMaxRadius)
					{
						foreach (DrillPoint current in drillShape.DrillPointList)
						{
							float centerX = elements * current.X + elements3 * current.Y + offsetX;
							float centerY = elements2 * current.X + elements4 * current.Y + offsetY;
							graphics.DrawCircle(centerX, centerY, current.Radius);
						}
					}
					else
					{
						foreach (DrillPoint current2 in drillShape.DrillPointList)
						{
							float centerX2 = elements * current2.X + elements3 * current2.Y + offsetX;
							float centerY2 = elements2 * current2.X + elements4 * current2.Y + offsetY;
							graphics.DrawCircle(centerX2, centerY2, circleDrillPattern.MaxRadius);
						}
					}
				}
				transformationMatrix.Dispose();
			}
			catch (Exception ex)
			{
				throw;
			}
		}

		/// <summary>
		/// The draw methods above dispose the returned Matrix, so each call is expected to return a
		/// Matrix the caller owns.
		/// </summary>
		public static Matrix GetTransformationMatrix(DrillShape drillShape)
		{
			try
			{
				return DrillShapeSupportiveFunctions.GetTransformationMatrix(drillShape);
			}
			catch (Exception ex)
			{
				throw;
			}
		}
	}
}
