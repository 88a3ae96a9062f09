using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// Writes a collection as its count followed by each item; reads it back in the same order.
    /// </summary>
    public static class BinarySerializableCollectionHelper
    {
        public static void Serialize<T>(BinaryWriter writer, float version, ICollection<T> items) where T : IBinarySerializable
        {
            writer.Write(items.Count);
            foreach (T item in items)
            {
                item.Serialize(writer, version);
            }
        }

        /// <summary>
        /// Each item is made by create, or by its default constructor when create is null.
        /// </summary>
        public static Collection<T> Deserialize<T>(BinaryReader reader, float version, Func<T> create) where T : IBinarySerializable, new()
        {
            Collection<T> items = new Collection<T>();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                T item = create != null ? create() : new T();
                item.Deserialize(reader, version);
                items.Add(item);
            }
            return items;
        }
    }
}
