namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
	/// <summary>
	/// This represents a string in a PDF file.
	/// </summary>
	internal sealed class PdfString : PdfObject
	{
		private string stringData;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfString"/> class.
		/// </summary>
		public PdfString(string stringValue) : base(PdfObjectType.String) { stringData = stringValue; }

		/// <summary>
		/// Creates the string.
		/// </summary>
		/// <param name="cData">The c data.</param>
		/// <param name="beginIndex">The begin index.</param>
		/// <param name="charLength">Length of the char.</param>
		/// <returns>PdfString.</returns>
		public static PdfString CreateString(char[] cData, int beginIndex, out int charLength)
		{
			// The scan drops the opening '(' or '<' and stops at the ')' that balances it, or at a
			// '>' outside parentheses; escaped characters are kept as written. The string is
			// built from the characters in between, and charLength is the offset of the closing
			// character from beginIndex.
			PdfString str = null;
			var objStr = string.Empty;
			var length = 0;
			var counter = beginIndex;
			var depth = 0;
			var escaped = false;
			for (; counter < cData.Length; counter++)
			{
				var thisChar = cData[counter];
				if (escaped)
				{
					escaped = false;
					objStr = objStr + thisChar;
					continue;
				}
				if (depth > 0 && thisChar == '\\')
				{
					escaped = true;
					objStr = objStr + thisChar;
					continue;
				}
				switch(thisChar)
				{
					case '(': 
						depth++;
						if (depth > 1) break;
						continue;
					case '<': 
						if (depth > 0) break;
						continue;
					case '>':
						if (depth > 0) break;
						length = counter - beginIndex;
						// Pushing the counter past the array's end is what ends the for loop.
						counter += cData.Length + 10;
						continue;
					case ')':
						depth--;
						if (depth > 0) break;
						length = counter - beginIndex;
						counter += cData.Length + 10;
						continue;
				}
				
				objStr = objStr + thisChar;
			}
			// With empty content null is returned, while charLength still reports how far the scan
			// went.
			if (!string.IsNullOrEmpty(objStr))
			{
				str = new PdfString(objStr);
			}
			// When no closing character is found, charLength stays 0.
			charLength = length;
			return str;
		}

		/// <summary>Returns a string that represents the current object.</summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return stringData.ToString();
		}
	}
}
