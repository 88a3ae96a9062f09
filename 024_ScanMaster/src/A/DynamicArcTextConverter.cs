/*
 * Converts an arc-path text into a DynamicArcTextShape, working on a clone of the input. Text
 * settings come from the extender's TextProperties. The elevation is the extender's TGN value plus
 * the caller's offset. The geometry comes from the path cast to an elliptical arc, with its major
 * length used as the radius. The start angle and Clockwise are derived from the sweep sign and the
 * text direction. Failures go to XMK.A with every input and local, then rethrow.
 */
using System;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Shapes;

namespace A;

internal static class DynamicArcTextConverter
{
	public static DynamicArcTextShape ToDynamicArcTextShape(IxtadorPathText pathText, float elevationOffset)
	{
		IxtadorPathText ixtadorPathText = null;
		DynamicArcTextShape dynamicArcTextShape = null;
		TextProperties property = default;
		float property2 = 0f;
		IxtadorEllipticalArc ixtadorEllipticalArc = null;
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		try
		{
			ixtadorPathText = (IxtadorPathText)pathText.Clone();
			dynamicArcTextShape = new DynamicArcTextShape();
			// Without an extender the method returns a blank DynamicArcTextShape and copies no
			// property.
			if (ixtadorPathText.Extender is not null)
			{
				property = ixtadorPathText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
				property2 = ixtadorPathText.Extender.GetProperty<float>("TGN");
				dynamicArcTextShape.Height = property.TextHeight;
				dynamicArcTextShape.VariableName = property.VariableName;
				dynamicArcTextShape.Text = property.Text;
				dynamicArcTextShape.Elevation = property2 + elevationOffset;
				dynamicArcTextShape.EvaluateVariableTags = property.EvaluateVariableTags;
				dynamicArcTextShape.FontName = property.FontName;
				dynamicArcTextShape.CharacterGap = property.HorizontalCharacterGap;
				ixtadorEllipticalArc = ixtadorPathText.Path as IxtadorEllipticalArc;
				dynamicArcTextShape.Center.X = ixtadorEllipticalArc.CenterPoint.X;
				dynamicArcTextShape.Center.Y = ixtadorEllipticalArc.CenterPoint.Y;
				dynamicArcTextShape.Center.Z = ixtadorEllipticalArc.CenterPoint.Z;
				dynamicArcTextShape.Radius = ixtadorEllipticalArc.MajorLength;
				dynamicArcTextShape.DotDurationInMicroseconds = ixtadorPathText.Extender.GetProperty<int>("DotDurationInMicroseconds");
				float startOffset = ixtadorPathText.StartOffset;
				float majorLength = ixtadorEllipticalArc.MajorLength;
				// The offset along the arc divided by the radius turns a length into an angle
				// step: an offset of 5 on a major length of 10 gives 0.5. A zero major length
				// gives an infinite or NaN step.
				num = startOffset / majorLength;
				// StartToEnd starts at the arc's own start and steps forward in the sweep's
				// direction: plus for a non-negative sweep, minus for a negative one.
				if (ixtadorPathText.TextDirection == PathTextDirection.StartToEnd)
				{
					if (ixtadorEllipticalArc.SweepAngle >= 0f)
					{
						dynamicArcTextShape.StartAngle = ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.AxisAngle + num;
						dynamicArcTextShape.Clockwise = false;
					}
					else
					{
						dynamicArcTextShape.StartAngle = ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.AxisAngle - num;
						dynamicArcTextShape.Clockwise = true;
					}
				}
				else if (ixtadorEllipticalArc.SweepAngle >= 0f)
				{
					// Reading end to start begins from the far end of the sweep. With sweep 3 and
					// a step of 0.5, the start is StartAngle + AxisAngle + 2.5, with Clockwise
					// false.
					num2 = ixtadorEllipticalArc.SweepAngle - num;
					dynamicArcTextShape.StartAngle = ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.AxisAngle + num2;
					dynamicArcTextShape.Clockwise = false;
				}
				else
				{
					// For a negative sweep the far end moves back toward the start. Sweep -3 with
					// a step of 0.5 adds -2.5 to StartAngle + AxisAngle.
					num3 = ixtadorEllipticalArc.SweepAngle + num;
					dynamicArcTextShape.StartAngle = ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.AxisAngle + num3;
					dynamicArcTextShape.Clockwise = true;
				}
				// These casts carry the numeric enum values across unchanged, so the source and
				// device enums must keep matching values.
				dynamicArcTextShape.Align = (ArcTextAlign)ixtadorPathText.TextAlign;
				dynamicArcTextShape.TransformationMatrix = ixtadorPathText.TransformationMatrix.Clone();
				dynamicArcTextShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)ixtadorPathText.MarkingOrder;
				foreach (HatchPattern item in global::ScanMaster.ScanDeviceShapeConverter.AddHatchPattern(property.HatchPatternList))
				{
					dynamicArcTextShape.AddHatchPattern(item);
				}
			}
			return dynamicArcTextShape;
		}
		catch (Exception ex)
		{
			XMK.A(ex, new object[] { pathText, elevationOffset, ixtadorPathText, dynamicArcTextShape, property, property2, ixtadorEllipticalArc, num, num2, num3 });
			throw;
		}
	}
}
