/*
 * Writes and reads an object in binary, with a format version passed in each direction.
 */
using System.IO;
namespace Ixtador.Framework.Serialize
{
	public interface IBinarySerializable
	{
		void Serialize (BinaryWriter writer, float serializeVersion);
		void Deserialize (BinaryReader reader, float deserializeVersion);
	}
}
