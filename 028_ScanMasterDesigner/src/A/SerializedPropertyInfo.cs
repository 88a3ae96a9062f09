/*
 * Holds one named, typed property value with a field token and nested child properties, and writes
 * that tree to a BinaryWriter depth first, each node's own fields before its children.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace A
{
    internal class SerializedPropertyInfo
    {
        private string name;
        private string assemblyName;
        private string typeName;
        private string propertyValue;
        private int fieldToken;
        private List<SerializedPropertyInfo> instanceProperties;

        public string Value { get => propertyValue; set => propertyValue = value; }
        public int FieldToken { get => fieldToken; set => fieldToken = value; }
        public List<SerializedPropertyInfo> InstanceProperties { get => instanceProperties; set => instanceProperties = value; }

        private string Name { get => name; set => name = value; }
        private string AssemblyName { get => assemblyName; set => assemblyName = value; }
        private string Type { get => typeName; set => typeName = value; }

        public SerializedPropertyInfo(string name, int fieldToken, string type, string assemblyName)
        {
            Name = name;
            Type = type;
            AssemblyName = assemblyName;
            FieldToken = fieldToken;
            InstanceProperties = new List<SerializedPropertyInfo>();
        }
        /// <summary>
        /// Each node is written as four length-prefixed strings, the int token, a 16-bit child
        /// count, then each child in list order, so a reader must follow the same sequence.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            WriteString(writer, Name);
            WriteString(writer, AssemblyName);
            WriteString(writer, Type);
            WriteString(writer, Value);
            writer.Write(FieldToken);
            // The count is cast to short, so a list of more than 32767 children would be written
            // as a wrapped value that no longer matches the number of entries that follow.
            writer.Write((short)InstanceProperties.Count);
            foreach (SerializedPropertyInfo instanceProperty in InstanceProperties)
            {
                instanceProperty.Write(writer);
            }
        }

        private static void WriteString(BinaryWriter writer, string text)
        {
            // A null string is written as an empty one, so null and "" cannot be told apart once
            // serialized.
            if (string.IsNullOrEmpty(text))
            {
                writer.Write(string.Empty);
            }
            else
            {
                writer.Write(text);
            }
        }
    }
}
