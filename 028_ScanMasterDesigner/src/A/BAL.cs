using System;
using System.IO;

namespace A
{
	/// <summary>
	/// Unpacker of the string table. It unpacks and decodes nothing: a missing resource and a
	/// present one are both refused, so the string table stops at its first use.
	/// </summary>
	internal static class BAL
	{
		internal static byte[] A(int kind, Stream stream)
		{
			if (stream == null)
			{
				throw new System.Resources.MissingManifestResourceException();
			}
			throw new NotSupportedException();
		}
	}
}
