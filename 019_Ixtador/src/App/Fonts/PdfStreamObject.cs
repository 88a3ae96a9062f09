/*
 * Wraps the raw bytes of a PDF stream together with its stream dictionary and decodes them by
 * chaining the converters named in the dictionary's Filter entry. The static helpers turn CMap
 * text into a Hashtable from hex code strings to Unicode text. ParseCMapMappings widens the bytes
 * to a string, picks the key width from the header, then merges the entries of every bfrange block
 * followed by every bfchar block. Each block is parsed by its own helper, which moves the shared
 * search index past the block it handled. The static helpers use neither the bytes nor the
 * dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace App.Fonts
{
	internal sealed class PdfStreamObject : PdfObject
	{
		private PdfDictionary _streamDictionary;
		private byte[] _edStreamValue;

		public PdfStreamObject(byte[] value, PdfDictionary streamDictionary)
			: base(PdfObjectType.Stream)
		{
			this._streamDictionary = streamDictionary;
			this._edStreamValue = value;
		}

		public PdfDictionary StreamDictionary
		{
			get { return _streamDictionary; }
		}

		public byte[] StreamValue
		{
			get { return _edStreamValue; }
		}

		/// <summary>
		/// This methods sends the strem as MemoryStream.
		/// </summary>
		/// <returns></returns>
		public MemoryStream Decode()
		{
			// Filters run in list order; with more than one, each output is turned back into bytes
			// as input for the next, while a single filter's output stream is returned as it is.
			byte[] streamValue = _edStreamValue;
			MemoryStream dStream=null;
			IList<IStreamConverter> filterList = GetFilters();
			// When the Filter entry exists but names no recognized filter, the list is empty, the
			// loop does nothing and null is returned; GetData then falls back to the raw bytes.
			if (filterList != null)
			{
				for (int i = 0; i < filterList.Count; i++)
				{
					IStreamConverter decompressFilter = filterList[i];
					dStream = decompressFilter.ConvertToStream(streamValue);
					if (filterList.Count != 1)
					{
						streamValue = dStream.ToArray();
					}
				}
			}
			else
			{
				//If no filters are found then it the original stream is sent
				dStream = new MemoryStream();
				// Write leaves the position at the end; callers here copy the data with ToArray or
				// GetBuffer, which ignore the position.
				dStream.Write(_edStreamValue, 0, _edStreamValue.Length);
			}
			return dStream;
		}

		public byte[] GetData()
		{
			// Returns the decoded bytes, or the raw bytes when Decode returned null.
			MemoryStream outStream = Decode();
			if (outStream!=null)
                return outStream.ToArray();
			else
			    return _edStreamValue;
		}

		public static string ExtractToken(string stream)
		{
			// Finds the first "begin", then the first "def" and "pop" after it, and returns the
			// trimmed text from one character past the start of "pop" up to "def"; without "begin"
			// the result is empty.
			string settings = string.Empty;
			int startIndex = stream.IndexOf("begin", StringComparison.Ordinal);
			if (startIndex != -1)
			{
				int endIndex = stream.IndexOf("def", startIndex, StringComparison.Ordinal);
				startIndex = stream.IndexOf("pop", startIndex, StringComparison.Ordinal) + 1;
				settings = stream.Substring(startIndex, (endIndex - startIndex));
				settings = settings.Trim();
			}
			return settings;
		}

		public static Hashtable ParseCMapMappings(byte[] fontArray, out int unitLength, out bool is16UintEncoding)
		{
			// Each byte becomes one char, so byte values map straight to code units without any
			// text decoding.
			string stream = string.Empty;
			int index;
			for (index = 0; index < fontArray.Length; index++)
			{
				stream = stream + (char)fontArray[index];
			}
			string encoding = ExtractToken(stream);
			is16UintEncoding = encoding.Contains("2BytesEncoding");
			Hashtable curfontUnicodeTable = new Hashtable();
			int startIndex = 0;
			startIndex = stream.IndexOf("/CIDInit", startIndex, StringComparison.Ordinal);
			// unitLength is the number of hex digits that bfchar-block keys are padded to: 2, or 4
			// when the header between /CIDInit and the next "begin" mentions 2BytesEncoding, so
			// code 0x41 becomes "0041".
			unitLength = 2;
			if (startIndex != -1)
			{
				int endIndex = stream.IndexOf("begin", startIndex, StringComparison.Ordinal);
				string headerString = stream.Substring(startIndex, (endIndex - startIndex));
				if (headerString.Contains("1BytesEncoding"))
				{
					unitLength = 2;
				}
				else if (headerString.Contains("2BytesEncoding"))
				{
					unitLength = 4;
				}
			}
			else
			{
				startIndex = 0;
			}
			// All bfrange blocks are merged first and then all bfchar blocks; Hashtable.Add throws
			// if the same key comes from more than one entry.
			while (true)
			{
				startIndex = stream.IndexOf("beginbfrange", startIndex, StringComparison.Ordinal);
				if (startIndex == -1)
					break;
				Hashtable values = GetEncodingTableFromBlock(stream, ref startIndex);
				foreach (DictionaryEntry entry in values)
				{
					curfontUnicodeTable.Add(entry.Key, entry.Value);
				}
			}
			startIndex = 0;
			while (true)
			{
				startIndex = stream.IndexOf("beginbfchar", startIndex, StringComparison.Ordinal);
				if (startIndex == -1)
					break;
				Hashtable values = GetEncodingTableFromBlockforBfChar(stream, ref startIndex, unitLength);
				// A bfchar block that yields no entries stops the search for further ones.
				if (values.Count == 0)
					break;
				else
				{
					foreach (DictionaryEntry entry in values)
					{
						curfontUnicodeTable.Add(entry.Key, entry.Value);
					}
				}
			}
			return curfontUnicodeTable;
		}

		private static Hashtable GetEncodingTableFromBlockforBfChar(string stream, ref int startIndex, int padunitLegth)
		{
			// Parses the text after startIndex up to "endbfchar" line by line and moves startIndex
			// past the keyword so the caller's next search finds the following block; an
			// out-of-range start or a missing end marker gives an empty table.
			string prevchar = string.Empty;
			int index = startIndex - 1;
			while (true)
			{
				if (index >= 0 && index < stream.Length && stream[index] != '\n')
				{
					prevchar = prevchar + stream[index];
					index--;
				}
				else
					break;
			}
			startIndex = startIndex + ("beginbfchar".Length + 1);
			Hashtable outtable = new Hashtable();
			if (startIndex > stream.Length)
			{
				return outtable;
			}
			int endIndex = stream.IndexOf("endbfchar", startIndex, StringComparison.Ordinal);
			if (endIndex == -1)
			{
				return outtable;
			}
			string tableText = stream.Substring(startIndex, endIndex - startIndex);
			string[] values = tableText.Split('\n');
			foreach (string value in values)
			{
				// A line without '[' is read as three hex tokens: first code, last code and the
				// value of the first code, with later codes getting consecutive values; <0020>
				// <0022> <0041> at width 4 maps "0020", "0021" and "0022" to "A", "B" and "C".
				if (!value.Contains("["))
				{
					string[] chars = value.Split(new char[] { '<', '>' });
					int k = 0;
					int fromData = 0;
					int toData = 0;

					List<int> mapdata = new List<int>();
					foreach (string charvalue in chars)
					{
						if (!string.IsNullOrEmpty(charvalue.Trim()))
						{
							k++;
							int tempnumber = Convert.ToInt32(charvalue.Trim(), 16);
							if (k == 1)
							{
								fromData = tempnumber;
							}
							else if (k == 2)
							{
								toData = tempnumber;
							}
							else
							{
								mapdata.Add(tempnumber);

								break;
							}

						}
					}
					// A line with fewer than three tokens adds nothing.
					if (mapdata.Count > 0)
					{
						var val = mapdata[0];
						// a range covers codes that differ only in their last byte
						int lastCode = Math.Min(toData, fromData | 0xFF);
						// For a range from 0x01F0 to 0x0205 the loop stops at 0x01FF.
						for (var Val = fromData; Val >= fromData && Val <= lastCode; Val++)
						{
							// Keys are uppercase hex, padded with zeros to the unit width.
							string newString = Val.ToString("X", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							while (padunitLegth > newString.Length)
							{
								newString = "0" + newString;
							}
							var charval = (char)val;
							outtable.Add(newString, charval.ToString());
							val = val + 1;
						}
					}
				}

				else
				{
					// A line with '[' is split on the brackets: the first group holds the first
					// and last code, the second the array of values.
					string[] datagroups = value.Split(new char[] { '[', ']' });
					string fromCharData = string.Empty;
					string toCharData = string.Empty;
					int k = 0;
					foreach (string chardata in datagroups)
					{
						if (!string.IsNullOrEmpty(chardata.Trim()))
						{
							k++;
							if (k == 1)
							{
								fromCharData = chardata;
							}
							else if (k == 2)
							{
								toCharData = chardata;
							}


						}
					}
					string data = fromCharData;
					string[] actFromChar = data.Split(new char[] { '<', '>' });
					int actual_start = 0;
					int actual_end = 0;
					k = 0;
					foreach (string val in actFromChar)
					{
						if (!string.IsNullOrEmpty(val.Trim()))
						{
							k++;
							int valData = Convert.ToInt32(val.Trim(), 16);
							if (k == 1)
							{
								actual_start = valData;
							}
							if (k == 2)
							{
								actual_end = valData;
							}

						}
					}

					data = toCharData;
					string[] actToChar = data.Split(new char[] { '<', '>' });
					List<string> finalString = new List<string>();
					foreach (string val in actToChar)
					{
						if (!string.IsNullOrEmpty(val.Trim()))
						{
							finalString.Add(val);
						}
					}

					// a range covers codes that differ only in their last byte, one array entry per code
					int lastArrayCode = Math.Min(actual_end, Math.Min(actual_start | 0xFF, actual_start + finalString.Count - 1));
					// Codes are mapped to array entries in order, so <0010> <0012> [<0041> <0042>]
					// maps only "0010" and "0011", since the array has two entries.
					for (var Val = actual_start; Val >= actual_start && Val <= lastArrayCode; Val++)
					{
						string newString = Val.ToString("X", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
						while (padunitLegth > newString.Length)
						{
							newString = "0" + newString;
						}
						string mapValue = finalString[Val - actual_start];
						string decodedmap = string.Empty;
						int i = 0;
						// Each array entry is read four hex digits at a time as UTF-16 units, so
						// <00410042> gives "AB"; trailing digits that do not fill a group of four
						// are dropped.
						while (i + 4 <= mapValue.Length)
						{
							string val = mapValue.Substring(i, 4);
							int valCode = Convert.ToInt32(val, 16);
							decodedmap = decodedmap + ((char)valCode);
							i = i + 4;
						}
						outtable.Add(newString, decodedmap);

					}

				}
			}
			return outtable;
		}

		private static Hashtable GetEncodingTableFromBlock(string stream, ref int startIndex)
		{
			// Collects every <...> hex string from startIndex up to "endbfrange" and pairs them in
			// order, the first of each pair as the key, kept as written, and the second as its
			// value.
			string prevchar = string.Empty;
			int index = startIndex - 1;
			while (true)
			{
				if (index >= 0 && index < stream.Length && stream[index] != '\n')
				{
					prevchar = prevchar + stream[index];
					index--;
				}
				else
					break;
			}
			int blockStart = startIndex;
			int endIndex = stream.IndexOf("endbfrange", startIndex, StringComparison.Ordinal);
			List<String> hexValues = new List<string>();
			int value_start;
			int value_end;
			string hexStringValue;
			while (startIndex < endIndex)
			{
				value_start = stream.IndexOf('<', startIndex) + 1;
				if (value_start == 0)
				{
					break;
				}
				value_end = stream.IndexOf('>', value_start) - 1;
				if (value_end < 0)
				{
					break;
				}
				hexStringValue = stream.Substring(value_start, value_end - value_start + 1);
				hexValues.Add(hexStringValue);
				startIndex = value_end + 1;
			}
			// If scanning did not move startIndex forward, it is moved one past the block start so
			// the caller's IndexOf loop cannot find the same block again.
			if (startIndex <= blockStart)
			{
				startIndex = blockStart + 1;
			}
			Hashtable keyValuePair = new Hashtable();
			int j = 0;
			// A trailing string without a partner is ignored.
			while (j < hexValues.Count - 1)
			{
				string value = hexValues[j + 1];
				// A four-digit value is read as one code point, so "0041" gives "A"; any other
				// length takes the hex characters themselves as ASCII bytes and reads them as
				// big-endian UTF-16.
				if (value.Length == 4)
				{
					int valueInt = Convert.ToInt32(value, 16);
					string valueStr = char.ConvertFromUtf32(valueInt);
					keyValuePair.Add(hexValues[j], valueStr);
				}
				else
				{
					System.Text.ASCIIEncoding newencoding = new System.Text.ASCIIEncoding();
					Byte[] bytevaluesInBlock = newencoding.GetBytes(value);
					Encoding encoder = System.Text.Encoding.BigEndianUnicode;
					char[] encodedvaluesInblock = encoder.GetChars(bytevaluesInBlock);
					string finalvalue = string.Empty;
					foreach (char val in encodedvaluesInblock)
					{
						finalvalue = finalvalue + val;
					}
					keyValuePair.Add(hexValues[j], finalvalue);

				}
                j = j + 2;
			}
			return keyValuePair;
		}

		private IList<IStreamConverter> GetFilters()
		{
			// Returns null when the dictionary has no Filter entry, which Decode treats as
			// unfiltered data; a single name or an array of names is mapped through GetFilter,
			// unrecognized names are dropped, and any other entry type yields an empty list.
			List<IStreamConverter> filterList = null;
			IStreamConverter filter = null;
			object filterType = _streamDictionary.ObjectList["Filter"];
			if (filterType != null)
			{
				filterList = new List<IStreamConverter>();
				PdfObject filterObject = ((PdfDictionaryEntry)filterType).CurrentPdfObject;
				switch (filterObject.TypeOfPdfObject)
				{
					case PdfObjectType.Array:
						PdfArray filterArray = (PdfArray)filterObject;
						for (int i = 0; i < filterArray.Items.Count; i++)
						{
							filter = GetFilter(filterArray.Items[i]);
							if (filter != null)
							{
								filterList.Add(filter);
							}
						}
						break;
					case PdfObjectType.Name:
						filter = GetFilter(filterObject);
						if (filter != null)
						{
							filterList.Add(filter);
						}
						break;
				}
			}
			return filterList;
		}
		private static IStreamConverter GetFilter(PdfObject pdfObject)
		{
			// The cast assumes a name; any other object type throws InvalidCastException.
			IStreamConverter filter = GetFilter((PdfName)pdfObject);
			return filter;
		}

		private static IStreamConverter GetFilter(PdfName filterName)
		{
			string name = filterName.ToString();
			IStreamConverter filter = null;
			// The name is compared against four strings from StringTable; one of them maps to
			// UnsupportedFilter, and any other name returns null.
			if (name == StringTable.GetString(13583))
			{
				filter = new UnsupportedFilter();
			}
			else if (name == StringTable.GetString(13612))
			{
				filter = new Ascii85Decoder();
			}
			else if (name == StringTable.GetString(13639))
			{
				filter = new LzwDecoder();
			}
			else if (name == StringTable.GetString(13658))
			{
				filter = new FlateDecoder();
			}
			return filter;
		}
	}
}
