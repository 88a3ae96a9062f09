/*
 * A contract for writing and reading an object with BinaryWriter and BinaryReader, each taking a
 * float version number.
 */
using System.IO;

namespace WelveVex.Extension.Shapes
{
    public interface IBinarySerializable
    {
        void Serialize(BinaryWriter writer, float serializeVersion);
        void Deserialize(BinaryReader reader, float deserializeVersion);
    }
}
