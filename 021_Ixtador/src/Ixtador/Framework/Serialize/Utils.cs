using System;
using System.IO;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Serialize
{
	/// <summary>
	/// Stores the values of a property extender: plain values as a PrimitiveDataType tag and the
	/// value, property objects through the property factory by their type code.
	/// </summary>
	public static class Utils
	{
		public static int GetPropertyTypeID (IPropertyType propertyType)
		{
			return propertyType.PropertyType;
		}

		public static IPropertyType CreatePropertyObject (int propertyTypeId)
		{
			return PropertyFactory.CreateProperty (propertyTypeId);
		}

		public static bool IsEquals (IPropertyEquals property, object propertyValue)
		{
			return property.IsPropertyEquals (propertyValue);
		}

		/// <summary>
		/// A value of a type not listed is written as Unknown with no data and reads back as null.
		/// </summary>
		public static void WritePropertyType (BinaryWriter writer, float serializeVersion, object value)
		{
			PrimitiveDataType type = GetPrimitiveDataType (value);

			writer.Write ((int) type);
			switch (type)
			{
				case PrimitiveDataType.Boolean: writer.Write ((bool) value); break;
				case PrimitiveDataType.Byte: writer.Write ((byte) value); break;
				case PrimitiveDataType.ByteArray: writer.Write (((byte[]) value).Length); writer.Write ((byte[]) value); break;
				case PrimitiveDataType.Char: writer.Write ((char) value); break;
				case PrimitiveDataType.CharArray: writer.Write (((char[]) value).Length); writer.Write ((char[]) value); break;
				case PrimitiveDataType.Decimal: writer.Write ((decimal) value); break;
				case PrimitiveDataType.Double: writer.Write ((double) value); break;
				case PrimitiveDataType.Float: writer.Write ((float) value); break;
				case PrimitiveDataType.Integer: writer.Write ((int) value); break;
				case PrimitiveDataType.Long: writer.Write ((long) value); break;
				case PrimitiveDataType.SByte: writer.Write ((sbyte) value); break;
				case PrimitiveDataType.Short: writer.Write ((short) value); break;
				case PrimitiveDataType.String: writer.Write ((string) value); break;
				case PrimitiveDataType.UInteger: writer.Write ((uint) value); break;
				case PrimitiveDataType.ULong: writer.Write ((ulong) value); break;
				case PrimitiveDataType.UShort: writer.Write ((ushort) value); break;
			}
		}

		public static object ReadPropertyType (BinaryReader reader, float deserializeVersion)
		{
			switch ((PrimitiveDataType) reader.ReadInt32 ())
			{
				case PrimitiveDataType.Boolean: return reader.ReadBoolean ();
				case PrimitiveDataType.Byte: return reader.ReadByte ();
				case PrimitiveDataType.ByteArray: return reader.ReadBytes (reader.ReadInt32 ());
				case PrimitiveDataType.Char: return reader.ReadChar ();
				case PrimitiveDataType.CharArray: return reader.ReadChars (reader.ReadInt32 ());
				case PrimitiveDataType.Decimal: return reader.ReadDecimal ();
				case PrimitiveDataType.Double: return reader.ReadDouble ();
				case PrimitiveDataType.Float: return reader.ReadSingle ();
				case PrimitiveDataType.Integer: return reader.ReadInt32 ();
				case PrimitiveDataType.Long: return reader.ReadInt64 ();
				case PrimitiveDataType.SByte: return reader.ReadSByte ();
				case PrimitiveDataType.Short: return reader.ReadInt16 ();
				case PrimitiveDataType.String: return reader.ReadString ();
				case PrimitiveDataType.UInteger: return reader.ReadUInt32 ();
				case PrimitiveDataType.ULong: return reader.ReadUInt64 ();
				case PrimitiveDataType.UShort: return reader.ReadUInt16 ();
				default: return null;
			}
		}

		private static PrimitiveDataType GetPrimitiveDataType (object value)
		{
			if (value is bool) return PrimitiveDataType.Boolean;
			if (value is byte) return PrimitiveDataType.Byte;
			if (value is byte[]) return PrimitiveDataType.ByteArray;
			if (value is char) return PrimitiveDataType.Char;
			if (value is char[]) return PrimitiveDataType.CharArray;
			if (value is decimal) return PrimitiveDataType.Decimal;
			if (value is double) return PrimitiveDataType.Double;
			if (value is float) return PrimitiveDataType.Float;
			if (value is int) return PrimitiveDataType.Integer;
			if (value is long) return PrimitiveDataType.Long;
			if (value is sbyte) return PrimitiveDataType.SByte;
			if (value is short) return PrimitiveDataType.Short;
			if (value is string) return PrimitiveDataType.String;
			if (value is uint) return PrimitiveDataType.UInteger;
			if (value is ulong) return PrimitiveDataType.ULong;
			if (value is ushort) return PrimitiveDataType.UShort;
			return PrimitiveDataType.Unknown;
		}
	}
}
