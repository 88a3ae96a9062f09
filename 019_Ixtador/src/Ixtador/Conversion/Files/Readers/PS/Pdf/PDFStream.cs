using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Filters;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
	/// <summary>
	/// This represents a stream in a pdf document.
	/// </summary>
	internal sealed class PdfStream : PdfObject
	{
		#region Private Fields
		/// <summary>
		/// Dictionary in the pdf stream.
		/// </summary>
		private PdfDictionary baseDictionary;

		/// <summary>
		/// In contrary to what the name indicates, this is just array of bytes.
		/// </summary>
		private byte[] byteArray;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfStream"/> class.
		/// </summary>
		public PdfStream(byte[] byteArray, PdfDictionary baseDictionary)
			: base(PdfObjectType.Stream)
		{
			this.baseDictionary = baseDictionary;
			this.byteArray = byteArray;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the base dictionary.
		/// </summary>
		/// <value>The base dictionary.</value>
		public PdfDictionary BaseDictionary
		{
			get
			{
				return baseDictionary;
			}
		}

		/// <summary>
		/// Gets the byte array.
		/// </summary>
		/// <value>The byte array.</value>
		public byte[] ByteArray
		{
			get
			{
				return byteArray;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets the decoded stream.
		/// </summary>
		/// <returns>MemoryStream.</returns>
		public MemoryStream GetDecodedStream()
		{
			// Each filter decodes the output of the one before it, in the order the Filter entry
			// lists them; with no Filter entry the raw bytes are copied into a fresh stream
			// unchanged.
			var inArray = byteArray;
			MemoryStream decodedStream = null;

			// Null means the dictionary has no Filter entry; a list that comes back empty leaves
			// the loop unrun and the method returns null.
			var filters = CreateFilterList();
			if (filters != null)
			{
				for (var count = 0; count < filters.Count; count++)
				{
					decodedStream = filters[count].Decode(inArray);

					// With a single filter there is no next stage, so copying the decoded stream
					// back into a byte array is skipped.
					if (filters.Count != 1)
					{
						inArray = decodedStream.ToArray();
					}

				}
			}
			else
			{
				decodedStream = new MemoryStream();
				decodedStream.Write(byteArray, 0, byteArray.Length);
			}
			return decodedStream;
		}

		/// <summary>
		/// Gets the decoded stream array.
		/// </summary>
		/// <returns>System.Byte[].</returns>
		public byte[] GetDecodedStreamArray()
		{
			var stream = GetDecodedStream();
			// ToArray copies only the decoded data, up to the stream's length.
			return (stream != null) ? stream.ToArray() : byteArray;
		}

		/// <summary>
		/// Gets the CMAP name.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <returns>System.String.</returns>
		public static string GetCMAPName(string file)
		{
			var mapName = string.Empty;
			// The map name is taken as the text between the first '/' after "CMapName" and the
			// next "def", then trimmed; with no "CMapName" the result is the empty string.
			var index = file.IndexOf("CMapName", System.StringComparison.Ordinal);
			if (index != -1)
			{
				var end = file.IndexOf("def", index, System.StringComparison.Ordinal);
				index = file.IndexOf("/", index, System.StringComparison.Ordinal) + 1;
				mapName = file.Substring(index, end - index);
				mapName = mapName.Trim();
			}
			return mapName;
		}

		/// <summary>
		/// Gets the characters.
		/// </summary>
		/// <param name="val">The val.</param>
		/// <param name="noOfBytesInCmapTable">The no of bytes in cmap table.</param>
		/// <param name="isIdentityMap">if set to <c>true</c> [is identity map].</param>
		/// <returns>Hashtable.</returns>
		public static Hashtable GetCharacters(byte[] val, out int noOfBytesInCmapTable,
		                                      out bool isIdentityMap)
		{
			var file = string.Empty;
			// Each byte is widened to one char, so the CMap text keeps one char per byte and the
			// string offsets below match the byte offsets.
			for (var loop = 0; loop < val.Length; loop++)
			{
				file = file + (char)val[loop];
			}
			var cmapName = GetCMAPName(file);
			isIdentityMap = cmapName.Contains("Identity");

			var result = new Hashtable();
			var index = 0;

			index = file.IndexOf("begincodespacerange", index, System.StringComparison.Ordinal);
			// The key width counts hex digits, not bytes: two digits for one-byte codes and four
			// for two-byte codes, with two as the default when no code space range is found.
			noOfBytesInCmapTable = 2;
			if (index != -1)
			{
				int end = file.IndexOf("endcodespacerange", index, System.StringComparison.Ordinal);
				string range = file.Substring(index, end - index);

				if (range.Contains("<00>"))
				{
					noOfBytesInCmapTable = 2;
				}
				else if (range.Contains("<0000>"))
				{
					noOfBytesInCmapTable = 4;
				}
			}
			while (true)
			{
				index = file.IndexOf("beginbfchar", index, System.StringComparison.Ordinal);
				if (index == -1)
				{
					break;
				}
				// GetCMapping moves index past the block it read, so the next search finds the
				// following beginbfchar block.
				foreach (DictionaryEntry mapping in GetCMapping(file, ref index))
				{
					// Hashtable.Add throws on a repeated key, so a code mapped twice across blocks
					// stops the whole read.
					result.Add(mapping.Key, mapping.Value);
				}
			}

			// The bfrange blocks are searched again from the start of the text, because the bfchar
			// scan has moved index elsewhere.
			index = 0;
			while (true)
			{
				index = file.IndexOf("beginbfrange", index, System.StringComparison.Ordinal);
				if(index == -1)
				{
					break;
				}

				var theResult = GetCMappingRange(file, ref index, noOfBytesInCmapTable);
				// An empty result from a range block ends the scan, so later beginbfrange blocks
				// are not read.
				if(theResult.Count == 0)
				{
					break;
				}

				foreach (DictionaryEntry mapping in theResult)
				{
					result.Add(mapping.Key, mapping.Value);
				}	
			}
			return result;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Gets the CMAP mapping range.
		/// </summary>
		/// <param name="val">The val.</param>
		/// <param name="startIndex">The start index.</param>
		/// <param name="noOfBytesInCmapTable">The no of bytes in cmap table.</param>
		/// <returns>Hashtable.</returns>
		private static Hashtable GetCMappingRange(string val, ref int startIndex, int noOfBytesInCmapTable)
		{
			int index;

			// This skips the keyword and one separator character so the split below starts on the
			// first range line.
			startIndex = startIndex + ("beginbfrange".Length + 1);
			var endIndex = val.IndexOf("endbfrange", startIndex, System.StringComparison.Ordinal);
			var charDefs = val.Substring(startIndex, endIndex - startIndex).Split(new[] { '\n' });
			var result = new Hashtable();

			foreach (var charDef in charDefs)
			{
				// A line without '[' has the form <lo> <hi> <dst>: each code from lo to hi maps to
				// dst, dst + 1 and so on. The first two hex values are the bounds and the third is
				// the start.
				if (!charDef.Contains("["))
				{
					var strNums = charDef.Split(new[] { '<', '>' });

					index = 0;
					var firstIndex = 0;
					var lastIndex = 0;
					var srcList = new List<int>();

					foreach (var strNum in strNums)
					{
						if (!string.IsNullOrEmpty(strNum.Trim()))
						{
							index++;
							var intValue = System.Convert.ToInt32(strNum.Trim(), 16);
							if (index == 1)
							{
								firstIndex = intValue;
							}
							else if (index == 2)
							{
								lastIndex = intValue;
							}
							else
							{
								srcList.Add(intValue);
								break;
							}
						}
					}

					if (srcList.Count > 0 && IsCodeRange(firstIndex, lastIndex))
					{
						var srcIndex = srcList[0];
						for (var loop = firstIndex; loop <= lastIndex; loop++)
						{
							// Keys are uppercase hex, left-padded with zeros to the key width. For
							// example, code 0x1F with width 4 gives "001F".
							var hex = loop.ToString("X", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

							while (noOfBytesInCmapTable > hex.Length)
							{
								hex = "0" + hex;
							}

							char chCode = (char)srcIndex;
							result.Add(hex, chCode.ToString());
							srcIndex++;
						}
					}
				}
				else
				{
					// A line with '[' has the form <lo> <hi> [<d0> <d1> ...]: code lo + i maps to
					// the i-th array entry, and codes beyond the array's length are left out.
					var strNumsTemp = charDef.Split(new[] { '[', ']' });

					var firstString = string.Empty;
					var secondString = string.Empty;

					index = 0;
					foreach (var strNumTemp in strNumsTemp)
					{
						if (!string.IsNullOrEmpty(strNumTemp.Trim()))
						{
							index++;
							if (index == 1)
							{
								firstString = strNumTemp;
							}
							else if (index == 2)
							{
								secondString = strNumTemp;
							}
						}
					}

					var firstStrings = firstString.Split(new[] { '<', '>' });
					int firstIndex = 0;
					int lastIndex = 0;
					index = 0;
					foreach (var strNumTemp in firstStrings)
					{
						if (!string.IsNullOrEmpty(strNumTemp.Trim()))
						{
							index++;

							var intValue = System.Convert.ToInt32(strNumTemp.Trim(), 16);
							if (index == 1)
							{
								firstIndex = intValue;
							}
							if (index == 2)
							{

								lastIndex = intValue;
							}
						}
					}

					var secondStrings = secondString.Split(new[] { '<', '>' });
					var secondRealStrings = new List<string>();
					foreach (var strNumTemp in secondStrings)
					{
						if (!string.IsNullOrEmpty(strNumTemp.Trim()))
						{
							secondRealStrings.Add(strNumTemp);
						}
					}

					if (!IsCodeRange(firstIndex, lastIndex))
					{
						continue;
					}

					for (var loop = firstIndex; loop <= lastIndex && loop - firstIndex < secondRealStrings.Count; loop++)
					{
						var hex = loop.ToString("X", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

						while (noOfBytesInCmapTable > hex.Length)
						{
							hex = "0" + hex;
						}
						var temp = secondRealStrings[loop - firstIndex];
						string value = string.Empty;
						// Each array entry is read in four-digit groups, one UTF-16 unit per
						// group; a leftover of fewer than four digits is dropped. For example,
						// "00410042" gives "AB".
						for (index = 0; index + 4 <= temp.Length; index += 4)
						{
							var newval = System.Convert.ToInt32(temp.Substring(index, 4), 16);
							value += ((char)newval);
						}
						result.Add(hex, value);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Determines whether the bounds describe a range of one or two byte character codes.
		/// </summary>
		/// <param name="firstIndex">The first code of the range.</param>
		/// <param name="lastIndex">The last code of the range.</param>
		/// <returns><c>true</c> if the range lies within the two byte code space.</returns>
		private static bool IsCodeRange(int firstIndex, int lastIndex)
		{
			// Bounds outside 0..0xFFFF or in reverse order are skipped, so the loops over the
			// range cannot run away.
			return firstIndex >= 0 && firstIndex <= lastIndex && lastIndex <= ushort.MaxValue;
		}

		/// <summary>
		/// Gets the CMAP mapping.
		/// </summary>
		/// <param name="val">The val.</param>
		/// <param name="startIndex">The start index.</param>
		/// <returns>Hashtable.</returns>
		private static Hashtable GetCMapping(string val, ref int startIndex)
		{
			var endIndex = val.IndexOf("endbfchar", startIndex, System.StringComparison.Ordinal);
			var arr = new List<string>();
			// Every <...> token up to endbfchar is collected in order, and the tokens are then
			// paired as source code and destination.
			while (startIndex < endIndex)
			{
				var beginIndex = val.IndexOf('<', startIndex) + 1;
				if (beginIndex == 0 || beginIndex > endIndex)
				{
					// The caller's next search starts past this block's end.
					startIndex = System.Math.Max(startIndex, endIndex);
					break;
				}
				int lastIndex = val.IndexOf('>', beginIndex) - 1;

				var str = val.Substring(beginIndex, lastIndex - beginIndex + 1);
				arr.Add(str);
				// startIndex is left past the last token read, which lets the caller continue its
				// search from there.
				startIndex = lastIndex + 1;
			}

			var result = new Hashtable();
			for (var loop = 0; loop < arr.Count - 1; loop += 2)
			{
				var thisVal = arr[loop + 1];
				// A four-digit destination is one code point; any other length is read as hex
				// bytes and passed to the big-endian UTF-16 decoder.
				if (thisVal.Length == 4)
				{
					var key = System.Char.ConvertFromUtf32(System.Convert.ToInt32(thisVal, 16));
					result.Add(arr[loop], key);
				}
				else
				{
					var hexVal = thisVal.PadLeft((thisVal.Length + 3) / 4 * 4, '0');
					var asc = new byte[hexVal.Length / 2];
					for (var pos = 0; pos < asc.Length; pos++)
					{
						asc[pos] = System.Convert.ToByte(hexVal.Substring(pos * 2, 2), 16);
					}
					var unicodeChar = Encoding.BigEndianUnicode.GetChars(asc);
					var key = string.Empty;
					foreach (char value in unicodeChar)
					{
						key = key + value;
					}
					result.Add(arr[loop], key);
				}
			}
			return result;
		}

		/// <summary>
		/// Creates the filter list.
		/// </summary>
		/// <returns>IList{IPdfFilter}.</returns>
		private IList<IPdfFilter> CreateFilterList()
		{
			List<IPdfFilter> filterList = null;
			IPdfFilter filter = null;

			var filterRef = baseDictionary.ObjectList["Filter"];

			if (filterRef != null)
			{
				filterList = new List<IPdfFilter>();

				var filterObject = ((PdfDictionaryNode)filterRef).Object;
				var type = filterObject.TypeOfPdfObject;

				switch (type)
				{
					case PdfObjectType.Name:
						filter = GetTheFilter(filterObject);
						if (filter != null)
						{
							filterList.Add(filter);
						}

						break;

					case PdfObjectType.Array:
						var array = (PdfArray)filterObject;

						for (var count = 0; count < array.ObjectList.Count; count++)
						{
							filter = GetTheFilter(array.ObjectList[count]);
							// Array entries whose filter name is not recognised are skipped, as in
							// the single-name case.
							if (filter != null)
							{
								filterList.Add(filter);
							}
						}
						break;
				}
			}

			return filterList;
		}

		/// <summary>
		/// Gets the filter.
		/// </summary>
		/// <param name="pdfObject">The object to PDF.</param>
		/// <returns>IPdfFilter.</returns>
		private static IPdfFilter GetTheFilter(PdfObject pdfObject)
		{
			// The cast throws if an array entry is not a PdfName.
			return CreateFilterByName((PdfName)pdfObject);
		}

		/// <summary>
		/// Creates the filter by name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>IPdfFilter.</returns>
		private static IPdfFilter CreateFilterByName(PdfName name)
		{
			var filterName = name.ToString();
			IPdfFilter filter = null;

			// Any filter name not listed here yields null.
			switch (filterName)
			{
				case "ASCIIHexDecode":

					filter = new AsciiHexDecode();
					break;

				case "ASCII85Decode":

					filter = new Ascii85Decode();
					break;

				case "LZWDecode":

					filter = new LzwDecode();
					break;

			    case "FlateDecode":
			        filter = new FlateDecode();
			        break;
			}

			return filter;
		}
		#endregion
	}
}
