/*
 * Converts a plain text shape into a DynamicTextShape and works out the anchor point where the
 * device text is placed. ToDynamicTextShape copies TextProperties from the extender and takes the
 * scale, angle and matrix from the shape. Its location comes from GetReferencePoint, with the
 * elevation offset added to Z. GetReferencePoint picks a point on the box from GetBoundaryCorners
 * according to the reference position style, then maps it through a transform matrix. Each method
 * logs through an XMK helper and rethrows.
 */
using System;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Shapes;

namespace A;

internal static class DynamicTextConverter
{
	/// <summary>
	/// Corners come out as lower-left, lower-right, upper-right, upper-left, built from the two
	/// stored corner points. If either point is missing, the result is null.
	/// </summary>
	private static IxtadorPoint[] GetBoundaryCorners(IxtadorText text)
	{
		try
		{
			if (text.CbnLowerLeft != null && text.CbnUpperRight != null)
			{
				return new IxtadorPoint[4]
				{
					text.CbnLowerLeft.ToIxtadorPoint(),
					new IxtadorPoint(text.CbnUpperRight.X, text.CbnLowerLeft.Y),
					text.CbnUpperRight.ToIxtadorPoint(),
					new IxtadorPoint(text.CbnLowerLeft.X, text.CbnUpperRight.Y)
				};
			}
			return null;
		}
		catch (Exception ex)
		{
			XMK.A(ex, text);
			throw;
		}
	}

	public static DynamicTextShape ToDynamicTextShape(IxtadorText text, float elevationOffset)
	{
		DynamicTextShape dynamicTextShape = null;
		IxtadorText ixtadorText = null;
		TextProperties property = default;
		IxtadorPoint referencePoint = default;
		try
		{
			dynamicTextShape = new DynamicTextShape();
			// Without an extender a blank DynamicTextShape is returned.
			if (text.Extender is not null)
			{
				ixtadorText = text;
				property = ((IxtadorShape)ixtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
				referencePoint = GetReferencePoint(ixtadorText);
				dynamicTextShape.Height = property.TextHeight;
				// The elevation offset only shifts Z; X and Y are kept from the reference point.
				dynamicTextShape.Location.Copy(referencePoint.X, referencePoint.Y, referencePoint.Z + elevationOffset);
				dynamicTextShape.VariableName = property.VariableName;
				dynamicTextShape.Text = property.Text;
				dynamicTextShape.EvaluateVariableTags = property.EvaluateVariableTags;
				dynamicTextShape.FontName = property.FontName;
				dynamicTextShape.CharacterGap = property.HorizontalCharacterGap;
				dynamicTextShape.ScaleX = ixtadorText.ScaleX;
				dynamicTextShape.ScaleY = ixtadorText.ScaleY;
				dynamicTextShape.Angle = ixtadorText.TextAngle;
				dynamicTextShape.DotDurationInMicroseconds = ((IxtadorShape)text).Extender.GetProperty<int>("DotDurationInMicroseconds");
				dynamicTextShape.ReferencePosition = (ReferencePositionType)((IxtadorShape)ixtadorText).ReferencePosition;
				dynamicTextShape.TransformationMatrix = ixtadorText.TransformationMatrix.Clone();
				dynamicTextShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)ixtadorText.MarkingOrder;
				foreach (HatchPattern item in global::ScanMaster.ScanDeviceShapeConverter.AddHatchPattern(property.HatchPatternList))
				{
					dynamicTextShape.AddHatchPattern(item);
				}
			}
			return dynamicTextShape;
		}
		catch (Exception ex)
		{
			XMK.A(ex, new object[] { text, elevationOffset, dynamicTextShape, ixtadorText, property, referencePoint });
			throw;
		}
	}

	public static IxtadorPoint GetReferencePoint(IxtadorText text)
	{
		IxtadorPoint[] array = null;
		float num = 0f;
		float num2 = 0f;
		bool flag = false;
		IxtadorPoint ixtadorPoint2 = default;
		ReferencePositionStyle referencePosition = default;
		System.Drawing.Drawing2D.Matrix transformMatrixWithoutMirrorTransform = null;
		System.Drawing.Drawing2D.Matrix inverseTransformationMatrix = null;
		try
		{
			array = GetBoundaryCorners(text);
			// If the corners are null, or the style matches no case, both coordinates stay 0. The
			// point (0, 0, Z) still goes through the transform below.
			if (array != null && 1 < array.Length)
			{
				referencePosition = text.ReferencePosition;
				switch (referencePosition)
				{
				case ReferencePositionStyle.BottomLeft:
					num = array[0].X;
					num2 = array[3].Y;
					break;
				case ReferencePositionStyle.LowerMiddle:
					num = (array[0].X + array[1].X) / 2f;
					num2 = array[3].Y;
					break;
				case ReferencePositionStyle.LowerRight:
					num = array[1].X;
					num2 = array[2].Y;
					break;
				case ReferencePositionStyle.CenterLeft:
					num = array[0].X;
					num2 = (array[1].Y + array[3].Y) / 2f;
					break;
				// Midpoints average two corners. With lower-left (0, 0) and upper-right (10, 4), X
				// is (0 + 10) / 2 = 5 and Y is (0 + 4) / 2 = 2.
				case ReferencePositionStyle.CenterMiddle:
					num = (array[0].X + array[1].X) / 2f;
					num2 = (array[1].Y + array[3].Y) / 2f;
					break;
				case ReferencePositionStyle.CenterRight:
					num = array[1].X;
					num2 = (array[0].Y + array[2].Y) / 2f;
					break;
				case ReferencePositionStyle.UpperLeft:
					num = array[0].X;
					num2 = array[1].Y;
					break;
				case ReferencePositionStyle.UpperMiddle:
					num = (array[0].X + array[1].X) / 2f;
					num2 = array[0].Y;
					break;
				case ReferencePositionStyle.UpperRight:
					num = array[2].X;
					num2 = array[0].Y;
					break;
				case ReferencePositionStyle.Origin:
					// This style takes its point from the shape's own bounding-box helper. That
					// point is then mapped through the inverse transform instead of the
					// mirror-free one.
					IxtadorPoint ixtadorPoint = ShapeUtil.FindPointOfShapeAccordingToBoundaryBox(text.ReferencePosition, text).ToIxtadorPoint();
					num = ixtadorPoint.X;
					num2 = ixtadorPoint.Y;
					flag = true;
					break;
				}
			}
			// Z always comes from the text's own location, whichever style was used.
			ixtadorPoint2 = new IxtadorPoint(num, num2, text.Location.Z);
			// Corner-based styles are mapped through the matrix without mirroring. Only Origin,
			// the one case that sets the flag, uses the inverse transformation matrix.
			if (!flag)
			{
				transformMatrixWithoutMirrorTransform = TextUtil.GetTransformMatrixWithoutMirrorTransform(text);
				ixtadorPoint2.Transform(transformMatrixWithoutMirrorTransform);
			}
			else
			{
				inverseTransformationMatrix = text.InverseTransformationMatrix;
				ixtadorPoint2.Transform(inverseTransformationMatrix);
			}
			return ixtadorPoint2;
		}
		catch (Exception ex)
		{
			XMK.E(ex, text, array, num, num2, flag, ixtadorPoint2, referencePosition, transformMatrixWithoutMirrorTransform, inverseTransformationMatrix);
			throw;
		}
	}

	/// <summary>
	/// When both flip flags are set the result is HorizontalAndVertical. With neither flag set it stays None.
	/// </summary>
	public static FlipType ToFlipType(FlipStyleFlags flipStyle)
	{
		FlipType result = FlipType.None;
		try
		{
			if ((flipStyle & FlipStyleFlags.Horizontal) != 0 && (flipStyle & FlipStyleFlags.Vertical) != 0)
			{
				result = FlipType.HorizontalAndVertical;
			}
			else if ((flipStyle & FlipStyleFlags.Horizontal) != 0)
			{
				result = FlipType.Horizontal;
			}
			else if ((flipStyle & FlipStyleFlags.Vertical) != 0)
			{
				result = FlipType.Vertical;
			}
			return result;
		}
		catch (Exception ex)
		{
			XMK.D(ex, flipStyle, result);
			throw;
		}
	}
}
