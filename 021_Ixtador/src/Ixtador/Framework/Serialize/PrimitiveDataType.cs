/*
 * Names the primitive, string and array value kinds a serializer can tag, plus Unknown.
 */
using System;
namespace Ixtador.Framework.Serialize
{
	public enum PrimitiveDataType
	{
		Boolean,
		Byte,
		ByteArray,
		Char,
		CharArray,
		Decimal,
		Double,
		Float,
		Integer,
		Long,
		SByte,
		Short,
		String,
		UInteger,
		ULong,
		UShort,
		Unknown
	}
}
