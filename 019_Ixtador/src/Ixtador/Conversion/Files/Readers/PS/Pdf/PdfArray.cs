/*
 * Represents a PDF array and parses one from a character buffer.
 */
using System.Collections.Generic;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
	internal sealed class PdfArray : PdfObject
	{
		private List<PdfObject> objectList;
		public IList<PdfObject> ObjectList
		{ get { return objectList; } }

		public PdfArray()
		{
			TypeOfPdfObject = PdfObjectType.Array;
			objectList = new List<PdfObject>();
		}

		/// <summary>
		/// Reads from beginIndex until a ']' or the end of the data, skipping spaces and letting
		/// PdfObject.CreateObject parse each element. Each element advances the position by its own
		/// length plus one. charLength counts every character consumed, including the closing ']'.
		/// </summary>
		public static PdfArray CreateArray(char[] cData, int beginIndex, out int charLength)
		{
			PdfArray array = new PdfArray();
			int i = beginIndex;
			for (; i < cData.Length; ++i)
			{
				int length;
				char c = cData[i];
				if (c == ' ')
					continue;
				if (c == ']')
				{
					i++;
					break;
				}
				else
				{
					PdfObject pdfObject = PdfObject.CreateObject(cData, i, out length);
					i += length;
					array.objectList.Add(pdfObject);
				}
			}
			charLength = i - beginIndex;
			return array;
		}
	}
}
