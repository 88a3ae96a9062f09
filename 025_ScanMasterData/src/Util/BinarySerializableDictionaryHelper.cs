using System;
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// Writes a dictionary as its count followed by each key and value; reads it back in the same
    /// order.
    /// </summary>
    public static class BinarySerializableDictionaryHelper
    {
        public static void Serialize<T>(BinaryWriter writer, float version, Dictionary<string, T> items) where T : IBinarySerializable
        {
            writer.Write(items.Count);
            foreach (KeyValuePair<string, T> item in items)
            {
                SerializeHelper.SerializeStringAsBytes(writer, item.Key);
                item.Value.Serialize(writer, version);
            }
        }

        /// <summary>
        /// Each value is made by create, or by its default constructor when create is null.
        /// </summary>
        public static Dictionary<string, T> Deserialize<T>(BinaryReader reader, float version, Func<T> create) where T : IBinarySerializable, new()
        {
            Dictionary<string, T> items = new Dictionary<string, T>();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string key = SerializeHelper.DeserializeStringAsBytes(reader);
                T item = create != null ? create() : new T();
                item.Deserialize(reader, version);
                items.Add(key, item);
            }
            return items;
        }
    }
}
