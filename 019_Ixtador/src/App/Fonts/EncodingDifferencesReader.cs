/*
 * Turns a bracketed array written as a string, such as "[(ab) -120 <0041>]", into three parallel
 * lists: one string per character code or glyph name, the number that follows each entry, and a
 * flag per entry. ParseDifferences first splits the array into string items and numbers with the
 * three scanning helpers, then expands each item. Literal strings go through GetCharacterCodeList,
 * which resolves backslash, octal and '#' escapes, and hex strings go through GetStringArray,
 * which cuts fixed-width chunks and maps them through the shared glyph-name table or to decimal
 * codes. The lists are rebuilt on each call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;

namespace App.Fonts
{
    internal sealed class EncodingDifferencesReader
    {
        
        /// <summary>
        /// One entry per decoded code: a single character for literal strings, and for hex strings
        /// either a glyph name from the table or the chunk's value as decimal text. All three lists
        /// are null until ParseDifferences runs and are replaced by each call.
        /// </summary>
        private List<string> stringArray;
        
        /// <summary>
        /// Parallel to stringArray: 0.0 for every code except the last one of each item, which
        /// carries the number that followed that item in the array.
        /// </summary>
        private List<double> offsetList;
        
        /// <summary>
        /// Parallel to stringArray: false for literal-string codes, true for hex codes stored as
        /// decimal, and for table hits whether the glyph name parses as a double.
        /// </summary>
        private List<bool> isConstrainedStringArray;
        
        /// <summary>
        /// Keyed by hex chunks padded with spaces to bytesPerChar characters; when null, every
        /// chunk is converted as a number.
        /// </summary>
        private System.Collections.Hashtable charCodeToGlyphNameCache;
        
        /// <summary>
        /// Number of hex digits cut per code in GetStringArray, so 2 takes one byte per code and 4
        /// takes two.
        /// </summary>
        private int bytesPerChar;
        
        private bool isSimpleFont;
        
        private bool isHexString;
        
        private PdfFontEncoding encodingForText;
        
        public EncodingDifferencesReader(System.Collections.Hashtable glyphNameCache, int bytesPerChar, bool isSimpleFont, bool isHexString)
        {
            this.bytesPerChar = 2;
            this.charCodeToGlyphNameCache = glyphNameCache;
            this.bytesPerChar = bytesPerChar;
            this.isSimpleFont = isSimpleFont;
            this.isHexString = isHexString;
        }
        
        /// <summary>
        /// Only read when a literal-string character above 127 is decoded again, so it must be set
        /// before ParseDifferences to affect the result; MacRomanEncoding selects the "macintosh"
        /// code page, any other value the encoding from Encoding.GetEncoding(0).
        /// </summary>
        public PdfFontEncoding EncodingForText
        {
            set
            {
                encodingForText = value;
            }
        }
        
        public List<string> StringArray
        {
            get { return stringArray; }
        }
        
        public List<double> OffsetList
        {
            get { return offsetList; }
        }
        
        public List<bool> IsConstrainedStringArray
        {
            get { return isConstrainedStringArray; }
        }
        
        public void ParseDifferences(string stringContent)
        {
            List<string> list = new List<string>();
            List<double> list2 = new List<double>();
            char[] array = stringContent.ToCharArray();
            int i = 0;
            // First pass: each helper leaves i on the last character it consumed (')', '>' or the
            // one before a delimiter), so the i++ below moves to the next unread character. Any
            // character other than a bracket or a string start or end, including a space, starts a
            // number.
            while (i < array.Length)
            {
                char c = array[i];
                if (c != '[')
                {
                    if (c != ']')
                    {
                        if (c == '(')
                        {
                            string item = GetStringWithParenteses(stringContent, ref i);
                            // When a string follows another string with no number between them, a
                            // 0.0 is inserted so that list2[j] stays the number after list[j];
                            // "[(a)(b)]" ends with list2 as [0, 0] after the trailing add.
                            if (list2.Count < list.Count)
                            {
                                list2.Add(0.0);
                            }
                            list.Add(item);
                        }
                        else
                        {
                            if (c == '<')
                            {
                                string item2 = GetStringWithHexValue(stringContent, ref i);
                                if (list2.Count < list.Count)
                                {
                                    list2.Add(0.0);
                                }
                                list.Add(item2);
                            }
                            else
                            {
                                if (c != '>' && c != ')')
                                {
                                    double value = GetOffsetValue(stringContent, ref i);
                                    list2.Add(value);
                                }
                            }
                        }
                    }
                }
                i++;
            }
            // Gives the last string a trailing number of 0.0; together with the padding above,
            // list2 always has at least list.Count entries, so list2[j] below stays in range.
            list2.Add(0.0);
            stringArray = new List<string>();
            offsetList = new List<double>();
            isConstrainedStringArray = new List<bool>();
            // Second pass: each item adds one 0.0 per decoded code, then swaps its last 0.0 for
            // the item's number. For "[(ab) -120 (c)]" this gives stringArray [a, b, c],
            // offsetList [0, -120, 0] and all flags false.
            int j = 0;
            while (j < list.Count)
            {
                string text = list[j];
                // Items starting with '(' are parsed as literal character codes, and all others as
                // hex digit groups.
                if (text.StartsWith("(", StringComparison.Ordinal))
                {
                    // Strips the enclosing delimiters, which every item has because the scanning
                    // helpers include them.
                    string text2 = text.Substring(1, text.Length - 2);
                    IList<char> characterCodeList = GetCharacterCodeList(text2);
                    using (IEnumerator<char> enumerator = characterCodeList.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            char charCode = enumerator.Current;
                            stringArray.Add(charCode.ToString(CultureInfo.InvariantCulture));
                            offsetList.Add(0.0);
                            isConstrainedStringArray.Add(false);
                        }
                    }
                    if (offsetList.Count > 0)
                    {
                        offsetList.RemoveAt(offsetList.Count - 1);
                    }
                }
                else
                {
                    string value2 = text.Substring(1, text.Length - 2);
                    IList<bool> flag;
                    // flag gets one entry for each returned string, so k indexes both lists.
                    IList<string> list3 = GetStringArray(value2, out flag);
                    int k = 0;
                    while (k < list3.Count)
                    {
                        stringArray.Add(list3[k]);
                        double num = 0.0;
                        offsetList.Add(num);
                        isConstrainedStringArray.Add(flag[k]);
                        k++;
                    }
                    if (offsetList.Count > 0)
                    {
                        offsetList.RemoveAt(offsetList.Count - 1);
                    }
                }
                offsetList.Add(list2[j]);
                j++;
            }
        }
        
        /// <summary>
        /// Reads from the '(' at startOffset and returns the string with both parentheses, leaving
        /// startOffset on the closing ')'; the opening '(' is not counted in depth because text is
        /// still empty when it is seen.
        /// </summary>
        private static string GetStringWithParenteses(string stringContent, ref int startOffset)
        {
            string text = string.Empty;
            char c = stringContent[startOffset];
            bool flag = false;
            // Unescaped inner parentheses are counted, so a balanced inner pair passes through
            // and the string ends at the ')' that matches the opening one.
            int depth = 0;
            // A ')' after an unescaped backslash neither ends the string nor changes depth, so for
            // "(a\))" all five characters are returned.
            while (c != ')' || flag || depth > 0)
            {
                if (!flag && c == '(' && text.Length > 0)
                {
                    depth++;
                }
                else if (!flag && c == ')')
                {
                    depth--;
                }
                text += c.ToString(CultureInfo.InvariantCulture);
                if (startOffset + 1 >= stringContent.Length)
                {
                    break;
                }
                // A backslash that is itself escaped clears the flag, so in "\\)" the ')' is not
                // treated as escaped.
                if (flag && c == '\\')
                {
                    flag = false;
                }
                else
                {
                    if (c == '\\')
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                c = stringContent[++startOffset];
            }
            text += c.ToString();
            return text;
        }
        
        /// <summary>
        /// Copies from the '&lt;' at startOffset through the next '&gt;' inclusive and leaves
        /// startOffset on that '&gt;'; the loop has no length check, so the input must contain a
        /// '&gt;' at or after startOffset.
        /// </summary>
        private static string GetStringWithHexValue(string stringContent, ref int startOffset)
        {
            string text = string.Empty;
            char c = stringContent[startOffset];
            for (; c != '>'; c = stringContent[++startOffset])
            {
                text += c.ToString(CultureInfo.InvariantCulture);
            }
            text += c.ToString(CultureInfo.InvariantCulture);
            return text;
        }
        
        private static double GetOffsetValue(string stringContent, ref int startOffset)
        {
            string text = string.Empty;
            char c = stringContent[startOffset];
            char[] separator = new char[]
            {
                ' '
            };
            double result = 0.0;
            // Collects characters up to the next '(', ']' or '<', then steps back one so the
            // caller's i++ lands on that delimiter. Only spaces are trimmed; a blank run yields
            // 0.0, and " -120 " yields -120.
            while (c != '(' && c != ']' && c != '<')
            {
                text += c.ToString(CultureInfo.InvariantCulture);
                c = stringContent[++startOffset];
            }
            startOffset--;
            text = text.Trim(separator);
            if (!string.IsNullOrEmpty(text))
            {
                result = Convert.ToDouble(text, CultureInfo.InvariantCulture);
            }
            return result;
        }
        
        /// <summary>
        /// Decodes the inside of a literal string into characters, one list entry per decoded
        /// character.
        /// </summary>
        private IList<char> GetCharacterCodeList(string charCodeString)
        {
            List<char> list = new List<char>();
            int num = 0;
            bool flag = false;
            int num2 = -1;
            while (num < charCodeString.Length)
            {
                char c = charCodeString[num];
                if (c != '#')
                {
                    if (c == '/')
                    {
                        list.Add(c);
                        num2 = list.Count - 1;
                        flag = true;
                    }
                    else
                    {
                        if (c == '\\')
                        {
                            // Backslash escapes: up to three octal digits give one character, \(,
                            // \) and \\ give the character itself, and any other letter goes
                            // through GetEscapeCharacter.
                            num++;
                            c = charCodeString[num];
                            if (c >= '0' && c <= '7')
                            {
                                int num3 = 0;
                                char item = EncodingDifferencesReader.GetOctalCharacter(charCodeString, num, out num3);
                                list.Add(item);
                                // num3 is one less than the number of digits read, and the num++
                                // at the end of the loop steps past the last one; for "\101" num
                                // moves over all three digits and 'A' is added.
                                num += num3;
                            }
                            else
                            {
                                if (c == ')' || c == '(' || c == '\\')
                                {
                                    list.Add(c);
                                }
                                else
                                {
                                    char escapeCharacter = EncodingDifferencesReader.GetEscapeCharacter(c);
                                    list.Add(escapeCharacter);
                                }
                            }
                        }
                        else
                        {
                            if (c == ' ')
                            {
                                list.Add(c);
                            }
                            else
                            {
                                int num5 = c;
                                // A character above 127 is treated as one byte and decoded again,
                                // through the Mac Roman code page when encodingForText asks for
                                // it.
                                if (num5 > 127)
                                {
                                    byte[] bytes = new byte[]
                                    {
                                        (byte)num5
                                    };
                                    Encoding encoding = Encoding.GetEncoding(0);
                                    if (encodingForText == PdfFontEncoding.MacRomanEncoding)
                                    {
                                        encoding = Encoding.GetEncoding("macintosh");
                                    }
                                    c = char.Parse(encoding.GetString(bytes));
                                }
                                list.Add(c);
                            }
                        }
                    }
                }
                else
                {
                    // '#' stays a literal character when no '/' has been seen, or when the
                    // recorded '/' index equals num - 1; otherwise the pending '/' is dropped and
                    // the digits after '#' are read as hex.
                    if (!flag || (flag && num2 == num - 1))
                    {
                        list.Add(c);
                    }
                    else
                    {
                        if (num2 != -1)
                        {
                            list.RemoveAt(num2);
                        }
                        num2 = -1;
                        num++;
                        int num6 = 0;
                        string text = string.Empty;
                        // Reads at most three characters accepted by char.IsNumber, stopping at
                        // the end of the string, and parses them base 16, so "/a#41" gives 'a'
                        // then 'A'.
                        for (;;)
                        {
                            char c2 = charCodeString[num + num6];
                            if (!char.IsNumber(c2))
                            {
                                break;
                            }
                            if (num6 > 2)
                            {
                                break;
                            }
                            text += c2.ToString(CultureInfo.InvariantCulture);
                            num6++;
                            if (num + num6 >= charCodeString.Length)
                            {
                                break;
                            }
                        }
                        // Leaves num on the last digit so that the shared num++ moves past it.
                        num += num6 - 1;
                        char item2 = (char)Convert.ToInt32(text, 16);
                        list.Add(item2);
                    }
                }
                num++;
            }
            return list;
        }
        
        private IList<string> GetStringArray(string charString, out IList<bool> isConstrainedStringList)
        {
            List<string> list = new List<string>();
            isConstrainedStringList = new List<bool>();
            int num = 0;
            while (num < charString.Length)
            {
                // A short final chunk gets as many '0' characters appended as it already has, so
                // with bytesPerChar 2 the tail "4" becomes "40".
                if (num + bytesPerChar > charString.Length)
                {
                    string rest = charString.Substring(num);
                    int padCount = charString.Length - num;
                    for (int p = 0; p < padCount; p++)
                    {
                        rest += "0";
                    }
                    list.Add(rest);
                    break;
                }
                string item = charString.Substring(num, bytesPerChar);
                list.Add(item);
                num += bytesPerChar;
            }
            List<string> list2 = new List<string>();
            using (List<string>.Enumerator enumerator = list.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    string text = enumerator.Current;
                    // Table keys are padded with spaces to bytesPerChar characters; a full-width
                    // chunk is left unchanged.
                    string key = text.PadRight(bytesPerChar);
                    isSimpleFont = true;
                    // Since isSimpleFont was just set to true, whether the table is used depends
                    // only on isHexString and on the table holding the key.
                    if (isHexString && isSimpleFont && charCodeToGlyphNameCache != null && charCodeToGlyphNameCache.Contains(key))
                    {
                        string text2 = (string)charCodeToGlyphNameCache[key];
                        list2.Add(text2);
                        double num2 = 0.0;
                        // A glyph name counts as constrained only when it parses as a double.
                        isConstrainedStringList.Add(double.TryParse(text2, out num2));
                    }
                    else
                    {
                        if (key != "ship")
                        {
                            // The chunk is read as hexadecimal and stored as decimal text, so
                            // "0041" becomes "65"; a chunk holding non-hex characters makes
                            // Convert.ToInt32 throw a FormatException.
                            int charCode = Convert.ToInt32(text, 16);
                            list2.Add(charCode.ToString(CultureInfo.InvariantCulture));
                            isConstrainedStringList.Add(true);
                        }
                    }
                }
            }
            return list2;
        }
        
        /// <summary>
        /// Reads up to three octal digits from index, stopping at a non-octal character or at the
        /// end of the string, and reports one less than the number read through alreadyParsedCount.
        /// </summary>
        private static char GetOctalCharacter(string charCodeString, int index, out int alreadyParsedCount)
        {
            string text = string.Empty;
            int i = 0;
            while (i < 3)
            {
                char c = charCodeString[index + i];
                if (c < '0' || c > '7')
                {
                    break;
                }
                text += c.ToString(CultureInfo.InvariantCulture);
                i++;
                if (index + i >= charCodeString.Length)
                {
                    break;
                }
            }
            i--;
            alreadyParsedCount = i;
            int num2 = Convert.ToInt32(text, 8);
            char result;
            // Values below 128 map directly; higher ones are cast to one byte, so only the low
            // eight bits of values above 255 remain, and decoded with the Windows code page that
            // .NET reports for encoding 28591.
            if (num2 < 128)
            {
                result = (char)num2;
            }
            else
            {
                byte[] bytes = new byte[]
                {
                    (byte)num2
                };
                int windowsCodePage = Encoding.GetEncoding(28591).WindowsCodePage;
                Encoding encoding = Encoding.GetEncoding(windowsCodePage);
                result = char.Parse(new string(encoding.GetChars(bytes)));
            }
            return result;
        }
        
        /// <summary>
        /// Maps the letter after a backslash to its control character; any letter not listed
        /// becomes a space.
        /// </summary>
        private static char GetEscapeCharacter(char chr)
        {
            char result = ' ';
            if (chr == 't')
            {
                result = '\t';
            }
            else
            {
                if (chr == 'n')
                {
                    result = '\n';
                }
                else
                {
                    if (chr == 'r')
                    {
                        result = '\r';
                    }
                    else
                    {
                        if (chr == 'f')
                        {
                            result = '\f';
                        }
                        else
                        {
                            if (chr == 'b')
                            {
                                result = '\b';
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
