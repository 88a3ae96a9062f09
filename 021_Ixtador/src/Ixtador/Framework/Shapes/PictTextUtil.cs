using System;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
	/// <summary>
	/// Stand-in for the font engine that lays path text out along its path. That engine is not
	/// part of the program here, so a path text's outline cannot be made; everything else a path
	/// text does (editing, transforming, saving) runs without it.
	/// </summary>
	public static class PictTextUtil
	{
		public static int[] ByteStreamToPictFormat (string text, IxtadorShape pathShape, PathTextAlign textAlign,
			TextHorizontalAlign horizontalAlign, bool vertical, bool pathTextDeform, float pathTextSpace,
			float[] xComponentOfPath, float pathLength, MarkingOrder markingOrder, float lineSpace,
			TextLineSpaceStyle lineSpaceStyle, TtfConversionMode conversionMode, float[] coordinates, float scaleY)
		{
			throw new NotSupportedException ("The path text layout engine is not available.");
		}
	}
}
