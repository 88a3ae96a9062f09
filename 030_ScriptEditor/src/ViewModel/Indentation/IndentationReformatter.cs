using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Linq;

namespace ScriptEditor.ViewModel.Indentation
{
    /// <summary>
    /// Re-indents lines by counting block keywords. Only currentIndentCount and the
    /// block-comment/string flags carry between lines; the Block struct is reset but never read.
    /// </summary>
    sealed class IndentationReformatter
    {
        /// <summary>
        /// State of the current code block.
        /// </summary>
        struct Block
        {
            /// <summary>
            /// The indentation and extra text outside of the brackets
            /// </summary>
            public string OuterIndent;

            /// <summary>
            /// The indentation and extra texzt inside of the brackets
            /// </summary>
            public string InnerIndent;

            /// <summary>
            /// The last word in line.
            /// </summary>
            public string LastWord;

            /// <summary>
            /// The outer bracket of the block.
            /// </summary>
            public char Bracket;


            /// <summary>
            /// If true we are in a bracket that does not have { }'s in it's body
            /// </summary>
            public bool Continuation;

            /// <summary>
            /// This is used if we're in a bracket that does not have { }'s in it's body in case the body has 2 brackets.
            /// </summary>
            public int OneLineBlock;
            public int PreviousOneLineBlock;

            /// <summary>
            /// This is the start line of the block.
            /// </summary>
            public int StartLine;

            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture,
                                     "[Block StartLine={0}, LastWord='{1}', Continuation={2}, OneLineBlock={3}, PreviousOneLineBlock={4}]",
                                     StartLine, LastWord, Continuation, OneLineBlock, PreviousOneLineBlock);
            }
        }


        #region Private    
        /// <summary>
        /// '&lt;', '&gt;' and '=' appear twice; duplicates make no difference to the Any lookup.
        /// </summary>
        private List<Char> operators = new List<Char>()
            {
                '+', '-', '*', '/', '%', '^', '#',
                '=', '~', '<', '>', '<', '>', '=',
                '(', ')', '{', '}', '[', ']',
                ';', ':', ',',
                '.'
            };

        /// <summary>
        /// These raise the level of the following lines only. For example, "if x then" stays at the
        /// current level and the next line goes one deeper.
        /// </summary>
        private List<string> selfNotIndentNextLineIndentKeywords = new List<string>() { "function", "if", "for", "while" };
        /// <summary>
        /// These are written one level out, and the level after them is unchanged, so the following
        /// lines stay indented.
        /// </summary>
        private List<string> selfRemoveIndentNextLineIndentKeywords = new List<string>() { "else", "elseif" };
        /// <summary>
        /// "end" is written one level out and also lowers the level for the following lines.
        /// </summary>
        private List<string> selfRemoveIndentNextLineRemoveIndentKeyword = new List<string>() { "end" };

        /// <summary>
        /// Current code block.
        /// </summary>
        Block block;

        /// <summary>
        /// If we are inside a block comment that spans lines ( --[[ ... ]] )
        /// </summary>
        bool inBlockComment;

        /// <summary>
        /// If we are inside a block string that spans lines ( [[ ... ]] )
        /// </summary>
        bool inBlockString;

        /// <summary>
        /// The indentation level carried over to the following lines.
        /// </summary>

        int currentIndentCount;
        #endregion
        /// <summary>
        /// This is the main reindent loop.  It's used to loop through the selected text and
        /// use ReformatLine to do the reindenting.
        /// Note : The text numbering starts at one
        /// </summary>
        public int Reformat(ICSharpCode.AvalonEdit.Indentation.CSharp.IDocumentAccessor documentAccessor, IndentationSettings settings)
        {
            // Resets state so block keywords in earlier text are not counted.
            Init();
            int newIndendetCount = 0;
            // Loop through the lines in the current view
            while (documentAccessor.MoveNext())
            {
                // Only the last line's written indent count is returned; callers use it for the
                // caret column.
                newIndendetCount = ReformatLine(documentAccessor, settings);
            }
            return newIndendetCount;
        }

        /// <summary>
        /// This function removes and then regenerates the indent for the current line.
        /// This function uses the current value of the indentCount.
        /// </summary>
        /// <param name="documentAccessor">The document positioned on the current line</param>
        /// <param name="settings">The indentation settings</param>
        /// <returns>The indentation count written to the line</returns>
        int ReformatLine(ICSharpCode.AvalonEdit.Indentation.CSharp.IDocumentAccessor documentAccessor, IndentationSettings settings)
        {
            var text = documentAccessor.Text;

            if (settings.LeaveEmptyLines && text.Length == 0)
                return 0;

            // An empty array of trim characters makes TrimStart remove all leading whitespace.
            text = text.TrimStart(new char[] { });

            var word = new StringBuilder();
            // Indent for this line starts at the carried level; keywords on the line adjust the
            // two counters separately.
            int bufferWritingCount = this.currentIndentCount;
            bool checkWord = false;
            bool ignore = false;
            for (int i = 0; i < text.Length; i++)
            {
                if (this.inBlockComment || this.inBlockString)
                {
                    // Continues a multi-line --[[ or [[ from an earlier line. If "]]" is not
                    // found, the rest of the line is skipped.
                    var end = FindBlockEnd(text, i, "]]");
                    if (end < 0)
                    {
                        break;
                    }
                    // The step on to the character after "]]" can run past the end. For "]]" as
                    // the last two characters, i becomes text.Length.
                    i = end + 1; // Skip over the trailing ]]
                    this.inBlockComment = false;
                    this.inBlockString = false;
                }

                var c = text[i];

                #region Do one step
                if (c == '-') // If comment
                {
                    // "--" marks a comment. Words after it are ignored, but the word just before
                    // it is still checked.
                    if (i + 1 < text.Length && text[i + 1] == '-') // Line comment
                    {
                        if (i + 3 < text.Length && text[i + 2] == '[' && text[i + 3] == '[') // Block comment
                        {
                            var end = FindBlockEnd(text, i + 4, "]]");
                            if (end >= 0)
                            {
                                // The block comment closes on the same line; scanning resumes at
                                // the "]]".
                                i = end;
                            }
                            else
                            {
                                this.inBlockComment = true;
                                ignore = true;
                            }
                        }
                        else
                        {
                            ignore = true;
                        }
                    }
                    checkWord = true;
                }
                else if (c == '\'' || c == '"') // If String
                {
                    char ch = c;

                    // Finds the closing quote without handling escapes, so an escaped quote ends
                    // the string early.
                    var end = FindBlockEnd(text, i + 1, ch.ToString());
                    if (end >= 0)
                    {
                        i = end;
                    }
                    else
                    {
                        ignore = true;
                    }
                    checkWord = true;
                }
                else if (c == '[') // Block string
                {
                    if (i + 1 < text.Length && text[i + 1] == '[')
                    {
                        var end = FindBlockEnd(text, i + 2, "]]");
                        if (end >= 0)
                        {
                            i = end;
                        }
                        else
                        {
                            this.inBlockString = true;
                            ignore = true;
                        }
                    }
                    checkWord = true;
                }
                else if (operators.Any(e => e == c) || Char.IsWhiteSpace(c))
                {
                    checkWord = true;
                }
                else if (i == text.Length - 1)
                {
                    word.Append(c);
                    checkWord = true;
                }
                else
                {
                    word.Append(c);
                }
                #endregion
                if (checkWord)
                {
                    string collectedString = word.ToString();
                    word.Clear();
                    checkWord = false;

                    // Matching is case-insensitive, so "END" also unindents.
                    if (selfNotIndentNextLineIndentKeywords.Any(e => string.Compare(e, collectedString, StringComparison.OrdinalIgnoreCase) == 0))//Keywords that indent
                    {
                        currentIndentCount++;
                    }
                    else if (selfRemoveIndentNextLineIndentKeywords.Any(e => string.Compare(e, collectedString, StringComparison.OrdinalIgnoreCase) == 0))//Keywords that indent then one unindent
                    {
                        bufferWritingCount--;
                    }
                    else if (selfRemoveIndentNextLineRemoveIndentKeyword.Any(e => string.Compare(e, collectedString, StringComparison.OrdinalIgnoreCase) == 0))//Keyword that unindent
                    {
                        bufferWritingCount--;
                        currentIndentCount--;
                    }
                    if (ignore)
                    {
                        break;
                    }
                }
            }

            // Clamped so stray "end" lines never produce a negative indent; currentIndentCount
            // itself may still go below zero.
            bufferWritingCount = bufferWritingCount >= 0 ? bufferWritingCount : 0;
            documentAccessor.Text = PrependIndent(text, settings.IndentString, bufferWritingCount);
            return bufferWritingCount;
        }


        #region Helper Methods    
        /// <summary>
        /// Finds a block end before the end of the string.
        /// </summary>
        /// <param name="line">The text in the string</param>
        /// <param name="startIndex">The current index in the string</param>
        /// <param name="blockEndPattern">The block Pattern we are checking</param>
        /// <returns></returns>
        static int FindBlockEnd(string line, int startIndex, string blockEndPattern)
        {
            // A start at or past the end returns -1, so a pattern opening at the end of the line
            // counts as unterminated.
            if (startIndex < line.Length)
            {
                var blockEnd = line.Substring(startIndex, line.Length - startIndex).IndexOf(blockEndPattern, StringComparison.OrdinalIgnoreCase);
                if (blockEnd >= 0)
                {
                    return startIndex + blockEnd;
                }
            }
            return -1;
        }


        /// <summary>
        /// inBlockString is not reset here; it only starts false because each Reformat call uses a
        /// new instance.
        /// </summary>
        public void Init()
        {
            this.block.InnerIndent = String.Empty;
            this.block.OuterIndent = String.Empty;
            this.block.Bracket = '{';
            this.block.Continuation = false;
            this.block.LastWord = String.Empty;
            this.block.OneLineBlock = 0;
            this.block.PreviousOneLineBlock = 0;
            this.block.StartLine = 0;
            this.inBlockComment = false;
        }

        /// <summary>
        /// Count 0 or 1 skips the StringBuilder. Count 3 with "\t" gives "\t\t\t" before the text.
        /// </summary>
        static string PrependIndent(string rawString, string indentString, int count)
        {
            if (count == 0)
            {
                return rawString;
            }
            if (count == 1)
            {
                return indentString + rawString;
            }
            var sb = new StringBuilder(indentString.Length * count);
            for (int i = 0; i < count; i++)
            {
                sb.Append(indentString);
            }
            sb.Append(rawString);
            return sb.ToString();
        }
        #endregion
    }
}
