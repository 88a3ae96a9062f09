/*
 * Base for stroke patterns. Each subclass reports its pattern type and copies from another
 * instance. The base serialize methods are empty, so subclasses call them first and then add their
 * own fields.
 */
using System.IO;
using Ixtador.Framework.Serialize;

namespace Ixtador.Framework.Shapes;

public abstract class StrokeSettings : IBinarySerializable
{
	public abstract StrokePatternType PatternType { get; }

	public abstract void CopyStrokeSettings(StrokeSettings sourceShape);

	protected StrokeSettings()
	{
	}

	public virtual void Serialize(BinaryWriter writer, float serializeVersion)
	{
	}

	public virtual void Deserialize(BinaryReader reader, float deserializeVersion)
	{
	}
}
