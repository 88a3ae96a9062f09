/*
 * Holds the parameters of a flat spiral around a center point and computes points on it. A point
 * at parameter t lies at radius pitch*t and angle π/2*t + phase. The spiral therefore turns once
 * every 4 units of t, and its radius grows by 4*pitch per turn. The phase is chosen so that the
 * outer end lies at Angle. StartPoint, EndPoint and GetSpiralPoints all compute this phase the
 * same way. Copy and the two serialization methods cover only the backing fields, not the
 * auto-properties.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ixtador.Framework.Shapes;

public class SpiralSettings
{
	private IxtadorPoint centerPoint;

	private float pitch;

	private float innerRadius;

	private float outerRadius;

	/// <summary>
	/// The rotation counts and the marking and return flags are stored, copied and serialized, but
	/// none of the point computations in this class read them.
	/// </summary>
	private int innerRotations;

	private int outerRotations;

	private bool isClockwise;

	private bool isMarkingOutwards;

	private bool isReturnToStart;

	private float angle;

	public IxtadorPoint CenterPoint
	{
		get
		{
			return centerPoint;
		}
		set
		{
			centerPoint = value;
		}
	}

	public float Pitch
	{
		get
		{
			return pitch;
		}
		set
		{
			pitch = value;
		}
	}

	public float InnerRadius
	{
		get
		{
			return innerRadius;
		}
		set
		{
			innerRadius = value;
		}
	}

	public float OuterRadius
	{
		get
		{
			return outerRadius;
		}
		set
		{
			outerRadius = value;
		}
	}

	public float Angle
	{
		get
		{
			return angle;
		}
		set
		{
			angle = value;
		}
	}

	public int InnerRotations
	{
		get
		{
			return innerRotations;
		}
		set
		{
			innerRotations = value;
		}
	}

	public int OuterRotations
	{
		get
		{
			return outerRotations;
		}
		set
		{
			outerRotations = value;
		}
	}

	public bool Clockwise
	{
		get
		{
			return isClockwise;
		}
		set
		{
			isClockwise = value;
		}
	}

	public bool MarkingOutwards
	{
		get
		{
			return isMarkingOutwards;
		}
		set
		{
			isMarkingOutwards = value;
		}
	}

	public bool ReturnToStart
	{
		get
		{
			return isReturnToStart;
		}
		set
		{
			isReturnToStart = value;
		}
	}

	public IxtadorPoint StartPoint
	{
		get
		{
			float num3 = outerRadius * (float)Math.Cos(angle);
			float num4 = outerRadius * (float)Math.Sin(angle);
			// Pitch must not be zero; a zero pitch makes this value infinite and the coordinates
			// NaN.
			float num5 = outerRadius / pitch;
			// The two Atan2 arguments are divided by the same factor. For positive radius and
			// pitch, Atan2 therefore returns Angle wrapped to the range -π to π. Subtracting π/2*t
			// at the outer t makes the outer end land on that angle. For outerRadius 8, pitch 1
			// and Angle 0, t is 8 and the phase is -4π.
			float num6 = (float)(Math.Atan2(num4 / pitch / num5, num3 / pitch / num5) - Math.PI / 2.0 * (double)num5);
			float num7 = innerRadius / pitch;
			float num8 = pitch * num7 * (float)Math.Cos(Math.PI / 2.0 * num7 + num6);
			float num9 = (isClockwise ? -pitch : pitch) * num7 * (float)Math.Sin(Math.PI / 2.0 * num7 + num6);
			// At the inner t the radius is innerRadius. With innerRadius 2, outerRadius 8, pitch 1
			// and Angle 0, the angle is π - 4π = -3π, so the start is at (-2, 0) from the center.
			return new IxtadorPoint(centerPoint.X + num8, centerPoint.Y + num9, centerPoint.Depth);
		}
	}

	public IxtadorPoint EndPoint
	{
		get
		{
			float num3 = outerRadius * (float)Math.Cos(angle);
			float num4 = outerRadius * (float)Math.Sin(angle);
			float num5 = outerRadius / pitch;
			float num6 = (float)(Math.Atan2(num4 / pitch / num5, num3 / pitch / num5) - Math.PI / 2.0 * (double)num5);
			float num7 = pitch * num5 * (float)Math.Cos(Math.PI / 2.0 * num5 + num6);
			// At the outer t the angle term cancels the phase shift. With outerRadius 8, pitch 1
			// and Angle 0, the end is at (8, 0) from the center.
			float num8 = pitch * num5 * (float)Math.Sin(Math.PI / 2.0 * num5 + num6);
			return new IxtadorPoint(centerPoint.X + num7, centerPoint.Y + num8, centerPoint.Depth);
		}
	}

	/// <summary>
	/// Values the spiral editing dialog edits and shows (amplitudes and banking in drawing units);
	/// the spiral's points do not read them and they are not saved.
	/// </summary>
	public float AmplitudeInner { get; set; }

	public float AmplitudeOuter { get; set; }

	public float BankingMax { get; set; }

	public float RotationArc { get; set; }

	public int NodesPerLap { get; set; }

	public int ControlStepsBetweenPoints { get; set; }

	public bool DrawControlLines { get; set; }

	public bool ConstantInsertPoint { get; set; }

	public bool PreviewShape { get; set; }

	public SpiralSettings()
	{
		// Both radii begin at 0, so GetSpiralPoints returns an empty array until they are set.
		centerPoint = new IxtadorPoint();
		pitch = 1f;
		angle = 0f;
		isClockwise = false;
		isMarkingOutwards = false;
		isReturnToStart = false;
	}

	public IxtadorPoint[] GetSpiralPoints()
	{
		List<IxtadorPoint> list = new List<IxtadorPoint>();
		float num = innerRadius / pitch;
		float num2 = outerRadius / pitch;
		// Each step of 0.1 in t turns by 9 degrees and adds 0.1*pitch to the radius, which gives
		// 40 points per turn.
		float num3 = 0.1f;
		// The two branches differ only in the sign of Y. Negating Y mirrors the spiral, so it
		// turns the other way.
		if (!isClockwise)
		{
			float num4 = outerRadius * (float)Math.Cos(angle);
			float num5 = (float)(Math.Atan2(outerRadius * (float)Math.Sin(angle) / pitch / num2, num4 / pitch / num2) - Math.PI / 2.0 * (double)num2);
			// The loop stops before the outer t, so the point at EndPoint is not included. With
			// inner 2, outer 8 and pitch 1 it gives about 60 points; when innerRadius is not below
			// outerRadius, the result is empty.
			for (double num6 = num; num6 < (double)num2; num6 += num3)
			{
				double num7 = pitch * num6 * Math.Cos(Math.PI / 2.0 * num6 + num5);
				double num8 = pitch * num6 * Math.Sin(Math.PI / 2.0 * num6 + num5);
				list.Add(new IxtadorPoint((float)num7 + centerPoint.X, (float)num8 + centerPoint.Y, centerPoint.Depth));
			}
		}
		else
		{
			float num9 = outerRadius * (float)Math.Cos(angle);
			float num10 = (float)(Math.Atan2(outerRadius * (float)Math.Sin(angle) / pitch / num2, num9 / pitch / num2) - Math.PI / 2.0 * (double)num2);
			for (double num11 = num; num11 < (double)num2; num11 += num3)
			{
				double num12 = pitch * num11 * Math.Cos(Math.PI / 2.0 * num11 + num10);
				double num13 = (double)(-pitch) * num11 * Math.Sin(Math.PI / 2.0 * num11 + num10);
				list.Add(new IxtadorPoint((float)num12 + centerPoint.X, (float)num13 + centerPoint.Y, centerPoint.Depth));
			}
		}
		IxtadorPoint[] array = new IxtadorPoint[list.Count];
		list.CopyTo(array);
		return array;
	}

	public void Copy(SpiralSettings spiralConfiguration)
	{
		// The center is cloned, so the two settings objects do not share a point. The dialog's
		// auto-properties are not copied.
		centerPoint = spiralConfiguration.CenterPoint.Clone();
		pitch = spiralConfiguration.pitch;
		innerRadius = spiralConfiguration.InnerRadius;
		outerRadius = spiralConfiguration.OuterRadius;
		innerRotations = spiralConfiguration.innerRotations;
		outerRotations = spiralConfiguration.outerRotations;
		isClockwise = spiralConfiguration.isClockwise;
		isMarkingOutwards = spiralConfiguration.isMarkingOutwards;
		isReturnToStart = spiralConfiguration.isReturnToStart;
		Angle = spiralConfiguration.Angle;
	}

	public void SerializeSpiralSettings(BinaryWriter writer)
	{
		// The order of the fields here is the format; DeserializeSpiralSettings reads them in
		// exactly this order, into the existing center point.
		centerPoint.Serialize(writer);
		writer.Write(pitch);
		writer.Write(innerRadius);
		writer.Write(outerRadius);
		writer.Write(innerRotations);
		writer.Write(outerRotations);
		writer.Write(isClockwise);
		writer.Write(isMarkingOutwards);
		writer.Write(isReturnToStart);
		writer.Write(angle);
	}

	public void DeserializeSpiralSettings(BinaryReader reader)
	{
		centerPoint.Deserialize(reader);
		pitch = reader.ReadSingle();
		innerRadius = reader.ReadSingle();
		outerRadius = reader.ReadSingle();
		innerRotations = reader.ReadInt32();
		outerRotations = reader.ReadInt32();
		isClockwise = reader.ReadBoolean();
		isMarkingOutwards = reader.ReadBoolean();
		isReturnToStart = reader.ReadBoolean();
		angle = reader.ReadSingle();
	}
}
