/*
 * Holds the two lengths of a dashed stroke: the space between dashes and the dash itself. A new
 * instance uses a space of 15 and a dash of 5. Copying takes both values from another dash
 * instance. Serialization writes the base data, then the dash, then the space, and Deserialize
 * must read them back in that same order.
 */
using System.IO;

namespace Ixtador.Framework.Shapes;

public class DashStrokeSettings : StrokeSettings
{
	private float m_SpaceDistance;

	private float m_DashDistance;

	public float SpaceDistance
	{
		get
		{
			return m_SpaceDistance;
		}
		set
		{
			m_SpaceDistance = value;
		}
	}

	public float DashDistance
	{
		get
		{
			return m_DashDistance;
		}
		set
		{
			m_DashDistance = value;
		}
	}

	public override StrokePatternType PatternType => StrokePatternType.Dash;

	public DashStrokeSettings()
	{
		SpaceDistance = 15f;
		DashDistance = 5f;
	}

	public override void CopyStrokeSettings(StrokeSettings sourceShape)
	{
		// The source must be a DashStrokeSettings; any other StrokeSettings subclass makes this
		// cast throw InvalidCastException.
		DashStrokeSettings dashStrokeSettings = (DashStrokeSettings)sourceShape;
		m_SpaceDistance = dashStrokeSettings.SpaceDistance;
		m_DashDistance = dashStrokeSettings.DashDistance;
	}

	public override void Serialize(BinaryWriter writer, float serializeVersion)
	{
		base.Serialize(writer, serializeVersion);
		// The dash is written before the space, which is the reverse of the order the properties
		// are declared in; Deserialize relies on this order.
		writer.Write(m_DashDistance);
		writer.Write(m_SpaceDistance);
	}

	public override void Deserialize(BinaryReader reader, float deserializeVersion)
	{
		base.Deserialize(reader, deserializeVersion);
		m_DashDistance = reader.ReadSingle();
		m_SpaceDistance = reader.ReadSingle();
	}
}
