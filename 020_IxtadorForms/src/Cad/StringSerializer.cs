using System;
using System.ComponentModel;

namespace Ixtador.Forms.Cad
{
	/// <summary>
	/// Writes a value (a font, for instance) as invariant text through its type converter and
	/// reads it back.
	/// </summary>
	internal static class StringSerializer
	{
		internal static string Encode(Type type, object value)
		{
			return TypeDescriptor.GetConverter(type).ConvertToInvariantString(value);
		}

		internal static object Decode(Type type, string text)
		{
			return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
		}
	}
}
