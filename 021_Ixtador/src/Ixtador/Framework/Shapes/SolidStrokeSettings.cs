/*
 * A solid stroke has no settings of its own. Copying does nothing, and serialization only calls
 * the base methods, which are empty.
 */
using System.IO;

namespace Ixtador.Framework.Shapes;

public class SolidStrokeSettings : StrokeSettings
{
	public override StrokePatternType PatternType => StrokePatternType.Solid;

	public SolidStrokeSettings()
	{
	}

	public override void CopyStrokeSettings(StrokeSettings sourceShape)
	{
	}

	public override void Serialize(BinaryWriter writer, float serializeVersion)
	{
		base.Serialize(writer, serializeVersion);
	}

	public override void Deserialize(BinaryReader reader, float deserializeVersion)
	{
		base.Deserialize(reader, deserializeVersion);
	}
}
