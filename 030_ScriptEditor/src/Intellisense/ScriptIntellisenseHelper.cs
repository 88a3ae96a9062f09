/*
 * Drives code completion for Lua-style script text. Character walks backward and forward from a
 * caret pull out dotted name chains, assignment targets and operands, the enclosing call with its
 * argument count, and comment and string spans, splitting words on shared delimiter tables. The
 * chains come out last segment first; the resolution methods walk them from the root, resolving
 * each name within the previous one across IntellisenseDataBlock sets to give completion items,
 * insight data and return types. FilterAccordingToCaretPos builds a block of the user's variables,
 * tables and functions visible at an offset, taking table fields from assignments in the document.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ICSharpCode.AvalonEdit.Document;

namespace ScriptEditor.Intellisense
{
    internal static class ScriptIntellisenseHelper
    {

        /// <summary>
        /// Characters that end a word in the scans here. The dot is not in it, so scans handle '.'
        /// separately as the link between segments of a chain such as a.b.c; brackets, quotes and
        /// '=' are included, so they end a word too.
        /// </summary>
        private static char[] delimiterCharArray = new char[] { ' ', '\r', '\n', ')', '(', ',', '{', '}', ']', '[', '=', '\t', ';', '\'' };

        /// <summary>
        /// List copy of delimiterCharArray with the same members; the scanning loops call Contains
        /// on it, while CurrentCharIsDelemiter searches the array.
        /// </summary>
        private static List<char> delimiterChars = new List<char>(delimiterCharArray);

        /// <summary>
        /// Visible punctuation that ends a chain: GetFunctionNamespace stops at one of these, such
        /// as the ')' in '(x).', instead of skipping it as it does whitespace. Unlike
        /// delimiterCharArray it holds '!' and no whitespace.
        /// </summary>
        private static char[] seenDelimiterChars = new char[] { ')', '(', ',', '{', '}', ']', '[', '=', ';', '\'', '!' };

        /// <summary>
        /// Whitespace characters only; used where whitespace must be skipped while punctuation
        /// still counts, as in parameter lists and the argument-region scans.
        /// </summary>
        private static char[] unseenDelimiterChars = new char[] { ' ', '\r', '\n', '\t' };

        /// <summary>
        /// Characters a variable name may not contain, including '.' and space; ValidVariableName
        /// rejects a name holding any of them.
        /// </summary>
        private static char[] invalidCharactors = new char[] { '`', '~', '!', '@', '#', '$', '%', '^', '&', '*', ';', '"', '/', ',', '?', '\\', '(', ')', '{', '}', '[', ']', '.', '\'', '"', '<', '>', '+', '-', '=', '|', ':', ' ' };

        /// <summary>
        /// Same set without '.', so ValidFunctionName accepts dotted names such as t.f that declare
        /// a function inside a table.
        /// </summary>
        private static char[] invalidCharactorsWithoutDot = new char[] { '`', '~', '!', '@', '#', '$', '%', '^', '&', '*', ';', '"', '/', ',', '?', '\\', '(', ')', '{', '}', '[', ']', '\'', '"', '<', '>', '+', '-', '=', '|', ':', ' ' };

        #region Intellisense Helper Functions

        #region Get Entities Functions

        /// <summary>
        /// Scans the whole text before the caret, with no lower bound on the backward walk.
        /// </summary>
        internal static Collection<string> GetEntitiesBesideCharactor(string textContent, int caretPos, char charactor)
        {
            return GetEntitiesBesideCharactor(textContent, caretPos, 0, charactor);
        }

        /// <summary>
        /// Returns the chain of names written before a trigger character at the caret, last segment
        /// first: for 'x = a.b.' with '.', it returns ["b", "a"]. Call and index groups are
        /// skipped, so 'f(x).' yields ["f"]. The result is empty when the last non-whitespace
        /// character before the caret is not the trigger; startposition bounds the main backward
        /// walk.
        /// </summary>
        internal static Collection<string> GetEntitiesBesideCharactor(string textContent, int caretPos, int startposition, char charactor)
        {
            // Only text before the caret matters, and trailing whitespace is dropped so a trigger
            // followed by spaces still counts; a caretPos past the text length makes Substring
            // throw.
            textContent = textContent.Substring(0, caretPos);
            textContent = textContent.TrimEnd(new char[] { ' ', '\r', '\n', '\t' });

            List<char> tempString = new List<char>();
            Collection<string> resultSet = new Collection<string>();

            if (textContent.Length > 0 && textContent[textContent.Length - 1] == charactor)
            {
                // breakFlag ends the walk on the next pass; ignoreComaFlag is true while the walk
                // is inside a word and characters are being collected.
                bool breakFlag = false;
                bool ignoreComaFlag = false;
                // Starts one before the trigger itself. Trace for 'x = a.b.': 'b' opens a word,
                // the dot closes it as "b", 'a' opens a word, the space closes it as "a", and the
                // look-behind finds 'x' rather than a dot, so the walk stops.
                for (int index = textContent.Length - 2; index >= startposition; index--)
                {
                    if (breakFlag)
                        break;

                    char charAtIndex = textContent[index];

                    // A closing ')' or ']' jumps back to its matching opener so call arguments and
                    // index expressions are not read as names; the opener is itself a delimiter,
                    // so nothing from the group is collected.
                    if (charAtIndex == ')' || charAtIndex == ']')
                    {
                        index = GetStartIndexOfFunctionMargin(charAtIndex, textContent, index);
                        // With no matching opener the index becomes -1 and the loop ends after the
                        // decrement.
                        if (0 <= index)
                        {
                            charAtIndex = textContent[index];
                        }
                    }

                    // Outside a word, a non-delimiter either starts a new word or, if it is a dot,
                    // means two dots with no name between them ('a..'), which ends the walk.
                    if (!(delimiterChars.Contains(charAtIndex)) && !ignoreComaFlag)
                    {
                        if (charAtIndex == '.')
                        {
                            break;
                        }
                        else
                        {
                            ignoreComaFlag = true;
                        }
                    }
                    else if (ignoreComaFlag && delimiterChars.Contains(charAtIndex))
                    {
                        // A delimiter ends the current word. The look-behind then skips further
                        // delimiters; if the next real character is a dot the chain goes on, as in
                        // 'a .b.', and setting index to that dot lets the outer decrement step
                        // over it. Any other character means the chain has no more segments.
                        ignoreComaFlag = false;

                        resultSet.Add(new string(tempString.ToArray()));
                        tempString.Clear();

                        for (int innerIndex = index - 1; (0 <= innerIndex); innerIndex--)
                        {
                            char innerCharAtIndex = textContent[innerIndex];
                            if (!(delimiterChars.Contains(innerCharAtIndex)))
                            {
                                if (innerCharAtIndex == '.')
                                {
                                    index = innerIndex;
                                    break;
                                }
                                else
                                {
                                    breakFlag = true;
                                    break;
                                }
                            }
                        }
                    }
                    else if (ignoreComaFlag && charAtIndex == '.')
                    {
                        // A dot right after a word closes it without ending the chain.
                        ignoreComaFlag = false;

                        resultSet.Add(new string(tempString.ToArray()));
                        tempString.Clear();
                    }

                    // Characters are prepended because the walk runs right to left.
                    if ((ignoreComaFlag))
                    {
                        tempString.Insert(0, charAtIndex);
                    }
                }

                // Adds the word still open when the walk reaches startposition or the start of the
                // text.
                if (tempString != null && tempString.Count > 0)
                {
                    resultSet.Add(new string(tempString.ToArray()));
                }
            }

            return resultSet;
        }

        /// <summary>
        /// Handles completion asked for without a trigger character: reads the partial word just
        /// before the caret into previousString and, if a dot precedes it (whitespace between them
        /// is allowed), returns that dot's chain via GetEntitiesBesideCharactor. For 'foo.ba'
        /// previousString is "ba" and the result is ["foo"]; for 'x ba' previousString is "ba" and
        /// the result is empty. startPosToSearch must lie between 0 and caretPos or Substring
        /// throws.
        /// </summary>
        internal static Collection<string> GetEntitiesBesideControlSpace(string textContent, int caretPos, int startPosToSearch, ref string previousString)
        {
            textContent = textContent.Substring(startPosToSearch, caretPos - startPosToSearch);

            Collection<string> resultSet = new Collection<string>();
            List<char> tempString = new List<char>();

            if (textContent.Length > 0)
            {
                bool isWhiteSpaceAfterWordFlag = false;
                for (int index = textContent.Length - 1; 0 <= index; index--)
                {
                    char currentChar = textContent[index];
                    // The first delimiter met after the partial word marks it as complete; from
                    // then on only a dot keeps the lookup going.
                    if (delimiterChars.Contains(currentChar))
                    {
                        isWhiteSpaceAfterWordFlag = true;
                    }
                    else
                    {
                        // The text is cut just after the dot so the chain lookup sees that dot as
                        // its trigger at the new caret.
                        if (currentChar == '.')
                        {
                            textContent = textContent.Substring(0, index + 1);

                            previousString = new string(tempString.ToArray());
                            return GetEntitiesBesideCharactor(textContent, textContent.Length, '.');
                        }
                        // A second word before any dot means the partial word is not a member
                        // access, so no chain is returned.
                        if (isWhiteSpaceAfterWordFlag)
                            break;
                        tempString.Insert(0, currentChar);
                    }
                }
            }

            previousString = new string(tempString.ToArray());
            return resultSet; //empty set, if '.' doesnt exist
        }

        /// <summary>
        /// Splits the right side of an assignment into its top-level comma-separated operands, each
        /// a list of names with the last segment first. For 'x = a.b, c' with the '=' at 2 it
        /// returns [["b","a"],["c"]]. Commented text is skipped, a string literal becomes one entry
        /// holding the literal with its quotes, a table constructor becomes the single entry "{}"
        /// and ends the scan, and bracket groups are skipped.
        /// </summary>
        internal static List<List<string>> TokenizeRightSideFromFirstLevelCommas(string textContent, int equalSignPosition, List<NonEvaluatingRegions> nonEvaluatingRegions)
        {
            List<List<string>> tokenizedStringsFromComma = new List<List<string>>();
            List<char> tempString = new List<char>();
            List<string> tokenizedLevelRoot = new List<string>();

            bool breakFlag = false;
            bool isWhiteSpaceAfterWordFlag = false;
            bool nextIsCommaFlag = false;

            bool ignoreComaFlag = true;
            bool ignoreCurlyBracesFlag = false;

            for (int index = equalSignPosition + 1; index < textContent.Length; index++)
            {
                // After a finished operand: store it, then either stop or, when the look-ahead saw
                // a comma, reset and read the next operand.
                if (breakFlag)
                {
                    tokenizedStringsFromComma.Add(tokenizedLevelRoot);
                    tokenizedLevelRoot = new List<string>();
                    if (!nextIsCommaFlag)
                        break;
                    else
                    {
                        nextIsCommaFlag = false;
                        breakFlag = false;
                    }
                }

                char charAtIndex = textContent[index];

                // Inside a table constructor everything is skipped; the first '}' met is appended
                // to make "{}" and ends the scan.
                if (ignoreCurlyBracesFlag)
                {
                    if (charAtIndex == '}')
                    {
                        tempString.Add(charAtIndex);
                        // Clearing the operand list leaves "{}" in tempString as the only text,
                        // which the flush after the loop turns into the operand.
                        tokenizedLevelRoot = new List<string>();
                        ignoreCurlyBracesFlag = false;
                        break;
                    }
                    else
                        continue;
                }

                // Regions are matched only by their start index, so they must come from
                // GetNonEvaluatingRegions on this same text; the scan jumps to the region's end
                // and continues with its last character.
                bool isIndexInsideStringSegment = false;
                for (int segmentCounter = 0; segmentCounter < nonEvaluatingRegions.Count; segmentCounter++)
                {
                    if (nonEvaluatingRegions[segmentCounter].StartIndex == index)
                    {
                        switch (nonEvaluatingRegions[segmentCounter].Type)
                        {
                            // A comment is skipped; its last character, the line break of a line
                            // comment or the ']' of a block comment, is then handled as an
                            // ordinary delimiter.
                            case NonEvaluatingRegionType.CommentSegment:
                                index = nonEvaluatingRegions[segmentCounter].EndIndex;
                                charAtIndex = textContent[index];
                                break;
                            // A string literal replaces whatever the current operand held and
                            // counts as a completed word, so the next delimiter ends the operand.
                            case NonEvaluatingRegionType.StringSegment:
                                tokenizedLevelRoot.Clear();
                                tokenizedLevelRoot.Add(textContent.Substring(nonEvaluatingRegions[segmentCounter].StartIndex, (nonEvaluatingRegions[segmentCounter].EndIndex - nonEvaluatingRegions[segmentCounter].StartIndex) + 1));

                                index = nonEvaluatingRegions[segmentCounter].EndIndex;
                                charAtIndex = textContent[index];

                                isIndexInsideStringSegment = true;
                                break;
                        }
                        break;
                    }
                }

                if (isIndexInsideStringSegment)
                {
                    isIndexInsideStringSegment = false;
                    isWhiteSpaceAfterWordFlag = true;
                    continue;
                }

                // To take first level entities
                if (charAtIndex == '(' || charAtIndex == '[')
                {
                    // Jumps to the matching closer, or to the last character when there is none,
                    // so commas and names inside calls or indexes neither split nor join operands.
                    index = GetEndIndexOfFunctionMargin(charAtIndex, textContent, index);
                    charAtIndex = textContent[index];
                }

                // To interrupt at the next assignment or comparison
                if (ignoreComaFlag && (charAtIndex == '=' || charAtIndex == '~'))
                {
                    break;
                }

                // To add first level's entities to tokenizedLevelRoot
                if (!(delimiterChars.Contains(charAtIndex)) && !isWhiteSpaceAfterWordFlag)
                {
                    // A dot with no word before it cannot start an operand, so the scan ends.
                    if (charAtIndex == '.')
                    {
                        break;
                    }

                    isWhiteSpaceAfterWordFlag = true;
                }
                else if (charAtIndex == '{' && !isWhiteSpaceAfterWordFlag)
                {
                    // A '{' where an operand begins opens a table constructor.
                    tempString.Add(charAtIndex);
                    ignoreCurlyBracesFlag = true;
                }
                else if (isWhiteSpaceAfterWordFlag && delimiterChars.Contains(charAtIndex))
                {
                    // A delimiter ends the word; words go to the front of the list so the last
                    // segment comes first, matching the order of GetEntitiesBesideCharactor.
                    isWhiteSpaceAfterWordFlag = false;
                    if (tempString != null && tempString.Count > 0)
                    {
                        tokenizedLevelRoot.Insert(0, new string(tempString.ToArray()));
                    }
                    tempString.Clear();

                    // The look-ahead starts at the ending delimiter itself and notes any comma
                    // among the delimiters; a following dot continues the chain past whitespace,
                    // and any other character marks the operand as finished.
                    for (int innerIndex = index; innerIndex < textContent.Length; innerIndex++)
                    {
                        char innerCharAtIndex = textContent[innerIndex];
                        if ((delimiterChars.Contains(innerCharAtIndex)))
                        {
                            if (innerCharAtIndex == ',')
                            {
                                nextIsCommaFlag = true;
                            }
                        }
                        else
                        {
                            if (innerCharAtIndex == '.')
                            {
                                index = innerIndex;
                                break;
                            }
                            else
                            {
                                breakFlag = true;
                                break;
                            }
                        }
                    }
                }
                else if (isWhiteSpaceAfterWordFlag && charAtIndex == '.')
                {
                    // A dot right after a word stores it and keeps reading the chain.
                    isWhiteSpaceAfterWordFlag = false;
                    tokenizedLevelRoot.Insert(0, new string(tempString.ToArray()));
                    tempString.Clear();
                }
                if ((isWhiteSpaceAfterWordFlag))
                {
                    tempString.Add(charAtIndex);
                }
            }

            // Flushes a word and an operand still open at the end of the text.
            if (tempString != null && tempString.Count > 0)
            {
                tokenizedLevelRoot.Insert(0, new string(tempString.ToArray()));
            }

            if (tokenizedLevelRoot != null && tokenizedLevelRoot.Count > 0)
            {
                tokenizedStringsFromComma.Add(tokenizedLevelRoot);
                tokenizedLevelRoot = new List<string>();
            }

            return tokenizedStringsFromComma;
        }

        /// <summary>
        /// Splits the left side of an assignment into its comma-separated targets, scanning
        /// backward from the '='; targets keep source order and each lists its names last segment
        /// first. For 'local a.b, c = 1' it returns [["b","a"],["c"]] and sets local to true. local
        /// is true only when the word just before the first target is 'local' or 'for', compared
        /// ignoring case.
        /// </summary>
        internal static List<List<string>> TokenizeLeftSideFromFirstLevelCommas(string textContent, int equalSignPosition, List<NonEvaluatingRegions> nonEvaluatingRegions, ref bool local)
        {
            List<List<string>> tokenizedStringsFromComma = new List<List<string>>();
            List<char> tempString = new List<char>();
            List<string> tokenizedLevelRoot = new List<string>();

            bool breakFlag = false;
            bool isWhiteSpaceAfterWordFlag = false;
            bool nextIsCommaFlag = false;

            // Cleared once a target character is read, so the '=' / '~' stop applies only next to
            // the '=' itself: with equalSignPosition on the second '=' of '==' or the '=' of '~=',
            // the scan stops at once and returns no targets.
            bool ignoreComaFlag = true;

            int index = 0;
            for (index = equalSignPosition - 1; 0 <= index; index--)
            {
                // A finished target is inserted at the front because targets are met right to
                // left.
                if (breakFlag)
                {
                    tokenizedStringsFromComma.Insert(0, tokenizedLevelRoot);
                    tokenizedLevelRoot = new List<string>();
                    if (!nextIsCommaFlag)
                        break;
                    else
                    {
                        nextIsCommaFlag = false;
                        breakFlag = false;
                    }
                }

                char charAtIndex = textContent[index];

                foreach (NonEvaluatingRegions currentSegment in nonEvaluatingRegions)
                {
                    if (currentSegment.StartIndex == index)
                    {
                        index = currentSegment.StartIndex;
                        charAtIndex = textContent[index];
                        break;
                    }
                }

                // To take first level entities
                if (charAtIndex == ')' || charAtIndex == ']')
                {
                    // A call or index group is skipped back to its opener and written as '()' into
                    // the target text, for both ')' and ']', so 'f(x) = 1' yields the target
                    // "f()"; with no opener the index is -1 and the loop ends.
                    index = GetStartIndexOfFunctionMargin(charAtIndex, textContent, index);
                    if (0 <= index)
                    {
                        charAtIndex = textContent[index];
                        tempString.Insert(0, ')');
                        tempString.Insert(0, '(');
                    }
                }

                // To interrupt at the next assignment or comparison
                if (ignoreComaFlag && (charAtIndex == '=' || charAtIndex == '~'))
                {
                    break;
                }

                // To add first level's entities to tokenizedLevelRoot
                if (!(delimiterChars.Contains(charAtIndex)) && !isWhiteSpaceAfterWordFlag)
                {
                    if (charAtIndex == '.')
                    {
                        break;
                    }
                    else
                    {
                        isWhiteSpaceAfterWordFlag = true;
                        ignoreComaFlag = false;
                    }
                }
                else if (isWhiteSpaceAfterWordFlag && delimiterChars.Contains(charAtIndex))
                {
                    // A delimiter ends the word; words are appended, so a target read right to
                    // left lists its last segment first. The look-behind continues the chain at a
                    // dot, notes a comma as the sign of another target, and otherwise ends the
                    // target.
                    isWhiteSpaceAfterWordFlag = false;
                    tokenizedLevelRoot.Add(new string(tempString.ToArray()));
                    tempString.Clear();
                    for (int innerIndex = index; 0 <= innerIndex; innerIndex--)
                    {
                        char innerCharAtIndex = textContent[innerIndex];
                        if ((delimiterChars.Contains(innerCharAtIndex)))
                        {
                            if (innerCharAtIndex == ',')
                            {
                                nextIsCommaFlag = true;
                            }
                        }
                        else
                        {
                            if (innerCharAtIndex == '.')
                            {
                                index = innerIndex;
                                break;
                            }
                            else
                            {
                                breakFlag = true;
                                break;
                            }
                        }
                    }
                }
                else if (isWhiteSpaceAfterWordFlag && charAtIndex == '.')
                {
                    // A dot right after a word stores it and keeps reading the chain leftward.
                    isWhiteSpaceAfterWordFlag = false;
                    tokenizedLevelRoot.Add(new string(tempString.ToArray()));
                    tempString.Clear();
                }
                if ((isWhiteSpaceAfterWordFlag))
                {
                    tempString.Insert(0, charAtIndex);
                }
            }

            if (tempString != null && tempString.Count > 0)
            {
                tokenizedLevelRoot.Add(new string(tempString.ToArray()));
            }

            if (tokenizedLevelRoot != null && tokenizedLevelRoot.Count > 0)
            {
                tokenizedStringsFromComma.Insert(0, tokenizedLevelRoot);
                tokenizedLevelRoot = new List<string>();
            }


            // Reads the first word at or before where the scan stopped, skipping delimiters; when
            // the scan ran past the start of the text index is -1, the word is empty and local
            // becomes false.
            bool whiteSpace = false;
            List<char> leftsideLast = new List<char>();

            for (int indexReverse = index; (0 <= indexReverse); indexReverse--)
            {
                char charAtIndex = textContent[indexReverse];
                if (!(whiteSpace) && !(delimiterChars.Contains(charAtIndex)))
                {
                    whiteSpace = true;
                }
                else if (whiteSpace && delimiterChars.Contains(charAtIndex))
                {
                    break;
                }
                if (whiteSpace)
                {
                    leftsideLast.Insert(0, charAtIndex);
                }

            }
            string leftSideWord = new string(leftsideLast.ToArray());
            if (string.Compare(leftSideWord, "local", StringComparison.OrdinalIgnoreCase) == 0
                    || string.Compare(leftSideWord, "for", StringComparison.OrdinalIgnoreCase) == 0)
                local = true;
            else
                local = false;
            return tokenizedStringsFromComma;
        }

        #endregion // Get Entities Functions

        /// <summary>
        /// Finds the spans code scans must not read as code: Lua-style block comments '--[[ ...
        /// ]]', line comments from '--' up to and including a line break (so a last-line comment
        /// with no line break is not matched), quoted strings from one quote to the next same
        /// quote, and '[[ ... ]]' long strings. Each region runs from its first to its last
        /// character; an unterminated '[[' runs to the text length.
        /// </summary>
        internal static List<NonEvaluatingRegions> GetNonEvaluatingRegions(string textContent)
        {
            Regex commentRegularExpression = new Regex("(--\\[\\[(([^]])|((\\r\\n)|(\\n))|(\\][^]]))*\\]\\])|(--.*((\\r\\n)|(\\n)))");
            MatchCollection commentRegions = commentRegularExpression.Matches(textContent);

            Regex stringRegularExpression = new Regex("(\"[^\"]*\")|('[^']*')");
            MatchCollection singleLineStringRegions = stringRegularExpression.Matches(textContent);

            // Long strings are found first so quotes or '--' inside them are not taken as strings
            // or comments.
            List<int> multilineStringRegions = GetMultilineStringRegions(textContent, commentRegions, singleLineStringRegions);
            List<NonEvaluatingRegions> returnValue = new List<NonEvaluatingRegions>();

            for (int i = 0; i < multilineStringRegions.Count; i += 2)
            {
                returnValue.Add(new NonEvaluatingRegions(NonEvaluatingRegionType.StringSegment, multilineStringRegions[i], multilineStringRegions[i + 1]));
            }

            // A quoted string counts only outside long strings and comments, so the quote in '--
            // it's' is ignored.
            foreach (Match currentMatch in singleLineStringRegions)
            {
                if (!(MatchIsInsideMultilineString(currentMatch.Index, multilineStringRegions) || (InsideInvalidSegments(currentMatch.Index, commentRegions))))
                {
                    returnValue.Add(new NonEvaluatingRegions(NonEvaluatingRegionType.StringSegment, currentMatch.Index, currentMatch.Index + currentMatch.Length - 1));
                }
            }

            // A comment counts only outside long strings and quoted strings, so '--' inside "a--b"
            // is not a comment.
            foreach (Match currentMatch in commentRegions)
            {
                if (!(MatchIsInsideMultilineString(currentMatch.Index, multilineStringRegions) || InsideInvalidSegments(currentMatch.Index, singleLineStringRegions)))
                {
                    returnValue.Add(new NonEvaluatingRegions(NonEvaluatingRegionType.CommentSegment, currentMatch.Index, currentMatch.Index + currentMatch.Length - 1));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the word just before the caret, ignoring trailing whitespace and stopping at any
        /// delimiter or dot: 'obj.name  ' gives "name" and 'f(' gives an empty string. A caret past
        /// the end is clamped to the text length.
        /// </summary>
        internal static string GetLastWord(string textContent, int caretPos)
        {
            if (caretPos > textContent.Length)
            {
                caretPos = textContent.Length;
            }

            textContent = textContent.Substring(0, caretPos);
            textContent = textContent.TrimEnd(new char[] { ' ', '\r', '\n', '\t' });
            string returnValue = string.Empty;

            if (textContent.Length > 0)
            {
                for (int i = textContent.Length - 1; i >= 0; i--)
                {
                    char currentChar = textContent[i];
                    if (CurrentCharIsDelemiter(currentChar) || CurrentCharIsDot(currentChar))
                    {
                        break;
                    }
                    else
                    {
                        returnValue = currentChar.ToString() + returnValue;
                    }
                }
            }
            return returnValue;
        }

        #region Function Name Specific Helpers

        /// <summary>
        /// Finds the call whose argument list encloses the caret, returns its dotted name last
        /// segment first, and adds to argCount the number of the argument being typed; argCount is
        /// added to, not reset, so the caller sets its start value. For 'print(a, b' with the caret
        /// at the end, one depth-zero comma plus one for the open '(' adds 2, and the names are
        /// ["print"]. isDecleration is only ever set to true, when the name follows 'function'.
        /// </summary>
        internal static Collection<string> GetFullNamespaceOfFunction(string textContent, int caretPos, ref int argCount, ref bool isDecleration)
        {
            string returnVal = textContent.Substring(0, caretPos);
            returnVal = returnVal.TrimEnd(new char[] { ' ', '\r', '\n', '\t' });
            int parenthesisCounter = 0;
            int startPosition = 0;
            // Walking backward, ')' lowers and '(' raises the depth, so the first time it turns
            // positive is the '(' still open at the caret; commas inside nested calls are not
            // counted.
            for (int i = returnVal.Length - 1; i >= 0; i--)
            {
                char tempChar = returnVal[i];
                if (tempChar == ')')
                    parenthesisCounter -= 1;
                else if (tempChar == '(')
                    parenthesisCounter += 1;
                else if (tempChar == ',' && parenthesisCounter == 0)
                    argCount += 1;

                if (parenthesisCounter > 0)
                {
                    argCount += 1;
                    startPosition = i;
                    break;
                }
            }

            // With no open '(' startPosition stays 0 and only '.' is parsed, giving an empty name
            // list. The appended dot makes the name end like a member access so
            // GetFunctionNamespace reads it as a chain.
            returnVal = returnVal.Substring(0, startPosition);
            returnVal = returnVal.TrimEnd(new char[] { ' ', '\r', '\n', '\t' });
            returnVal += ('.').ToString();

            return GetFunctionNamespace(returnVal, ref isDecleration);
        }

        /// <summary>
        /// Same lookup on the text as if insertPhrase had already been typed at the caret; the
        /// caret moves past the inserted text.
        /// </summary>
        internal static Collection<string> GetFullNamespaceOfFunction(string textContent, int caretPos, string insertPhrase, ref int argCount, ref bool isDecleration)
        {
            textContent = textContent.Insert(caretPos, insertPhrase);
            caretPos += insertPhrase.Length;

            return GetFullNamespaceOfFunction(textContent, caretPos, ref argCount, ref isDecleration);
        }

        /// <summary>
        /// Returns the start of every case-insensitive occurrence of word; the search resumes one
        /// character after each hit, so overlapping hits count: "aaa" with "aa" gives [0, 1].
        /// </summary>
        internal static Collection<int> GetAllOccurencesOfString(string textContent, string word)
        {
            Collection<int> foundSet = new Collection<int>();
            int index = 0;
            while ((index = textContent.IndexOf(word, index, StringComparison.OrdinalIgnoreCase)) != -1)
            {
                foundSet.Add(index++);
            }

            return foundSet;
        }

        /// <summary>
        /// Parses a user function declaration whose 'function' keyword starts at position into an
        /// overload holding that start, the name read up to '(' and the parameter names up to ')'.
        /// Whitespace in the parameter list is dropped, so 'function t.f( a , b )' yields the name
        /// "t.f" and parameters a and b. Returns null when the name or any parameter holds a
        /// character ValidFunctionName rejects.
        /// </summary>
        internal static ScanScriptFunctionOverload GetUserFunctionOverload(string textContent, int position)
        {
            int startIndex = position;
            position += 8; //'function' length
            // Text after the keyword with leading whitespace removed, so the name starts at index
            // 0.
            string textContentSegment = textContent.Substring(position).TrimStart(new char[] { ' ', '\r', '\n', '\t' });
            bool bracketFlag = false;
            string functionName = string.Empty;
            List<string> parameterNameSet = new List<string>();
            string variableName = string.Empty;
            for (int i = 0; i < textContentSegment.Length; i++)
            {
                char charAtIndex = textContentSegment[i];
                // Only the first '(' switches from name to parameters; a later '(' is appended to
                // the parameter text, which then fails validation and yields null.
                if (charAtIndex == '(' && !bracketFlag)
                {
                    functionName = functionName.Trim();
                    if (ValidFunctionName(functionName))
                    {
                        bracketFlag = true;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    if (!bracketFlag)
                    {
                        functionName += charAtIndex.ToString();
                    }

                    if (bracketFlag)
                    {
                        // The closing ')' validates and stores the last parameter and ends
                        // parsing.
                        if (charAtIndex == ')')
                        {
                            variableName = variableName.Trim();
                            if (ValidFunctionName(variableName))
                            {
                                parameterNameSet.Add(variableName.Clone() as string);
                                variableName = string.Empty;
                            }
                            else
                            {
                                return null;
                            }
                            break;
                        }
                        else if (charAtIndex == ',')
                        {
                            variableName = variableName.Trim();
                            if (ValidFunctionName(variableName))
                            {
                                parameterNameSet.Add(variableName.Clone() as string);
                                variableName = string.Empty;
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else if (!(CurrentCharIsUnseenDelemiter(charAtIndex)))
                        {
                            variableName += charAtIndex.ToString();
                        }
                    }
                }
            }

            // Every parameter gets the same generic descriptions in en-US and tr-TR, and the
            // return type is the fixed text "Varies".
            ScanScriptFunctionOverload returnValue = new ScanScriptFunctionOverload();
            returnValue.StartIndex = startIndex;
            returnValue.MethodSignatureName = functionName;
            returnValue.ParameterList = new Collection<ScanScriptFunctionParameter>();
            foreach (string parameterName in parameterNameSet)
            {
                Collection<Description> descriptions = new Collection<Description>();
                descriptions.Add(new Description("en-US", "User function Argument"));
                descriptions.Add(new Description("tr-TR", "Kullanıcı fonksiyon Argüman"));
                ScanScriptFunctionParameter parameter = new ScanScriptFunctionParameter(parameterName, descriptions, string.Empty);
                returnValue.ParameterList.Add(parameter);
            }

            returnValue.Descriptions.Add(new Description("en-US", "User function"));
            returnValue.Descriptions.Add(new Description("tr-TR", "Kullanıcı fonksiyon"));
            returnValue.ReturnTypes.Add("Varies");
            return returnValue;
        }

        /// <summary>
        /// Accepts a name with none of the invalidCharactors and no leading digit: "count1" passes,
        /// while "1count", "a.b" and "a b" fail. An empty name passes.
        /// </summary>
        internal static bool ValidVariableName(string name)
        {
            if (name.IndexOfAny(invalidCharactors) < 0)
            {
                if (name.Length > 0 && Char.IsNumber(name[0]))
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Finds the argument list enclosing offset and returns positions in it: first the index
        /// just after its open '(', then, for each call at the list's top level, the index of that
        /// call's '(' and the index just after its ')', and last the end position. For 'f(g(x), y)'
        /// with offset 8 it returns [2, 3, 6, 9], 9 being f's closing ')'. An empty result means no
        /// open '(' precedes offset.
        /// </summary>
        internal static Collection<int> GetFunctionRegions(string textContent, int offset)
        {
            Collection<int> startStopIndexSet = new Collection<int>();
            if (textContent.Length > 0)
            {
                int firstBracketIndex = FindFirstBracket(textContent, offset);
                if (firstBracketIndex >= 0)
                {
                    startStopIndexSet.Add(firstBracketIndex);
                    firstBracketIndex = GetActualStartIndex(textContent, firstBracketIndex);
                    bool firstUnseenDelemiterFlag = true;
                    // pCounter goes down at '(' and up at ')', so it is zero at the list's own
                    // level and first turns positive at the ')' closing the list.
                    int pCounter = 0;
                    for (int i = firstBracketIndex; i < textContent.Length; i++)
                    {
                        char charAtIndex = textContent[i];
                        if (charAtIndex == '(')
                        {
                            if (pCounter == 0)
                            {
                                startStopIndexSet.Add(i);
                                firstUnseenDelemiterFlag = false;
                            }
                            pCounter--;
                        }
                        else if (charAtIndex == ')')
                        {
                            pCounter += 1;
                            if (pCounter == 0)
                            {
                                startStopIndexSet.Add(i + 1);
                                firstUnseenDelemiterFlag = true;
                                continue;
                            }

                            if (pCounter > 0)
                            {
                                startStopIndexSet.Add(i);
                                break;
                            }
                        }
                        else
                        {
                            // Top-level whitespace ends the region at the next character unless a
                            // comma is the nearest non-whitespace character on either side, so 'a
                            // , b' stays one region while 'a b' ends after the space.
                            // firstUnseenDelemiterFlag turns this off between a top-level '(' and
                            // its ')'.
                            if (CurrentCharIsUnseenDelemiter(charAtIndex))
                            {
                                if (firstUnseenDelemiterFlag && !(IfPreviousValidWordIsComma(textContent, firstBracketIndex, i)) && !(IfNextValidWordIsComma(textContent, i)))
                                {
                                    startStopIndexSet.Add(i + 1);
                                    break;
                                }
                            }

                            // Reaching the end of the text with the list still open records the
                            // text length as the end.
                            if (i == (textContent.Length - 1))
                            {
                                startStopIndexSet.Add(i + 1);
                            }
                        }
                    }
                }
            }
            return startStopIndexSet;
        }

        /// <summary>
        /// Tells whether offset lies inside a double-quoted string on its own line by counting the
        /// '"' characters between the previous line break and offset; an odd count means inside.
        /// For 'print("ab' with offset at the end there is one quote, so the result is true. Single
        /// quotes are not counted.
        /// </summary>
        internal static bool CurrentPositionInsideStringSegment(int offset, string textContent)
        {
            string tempTextContent = textContent.Substring(0, offset);
            if (tempTextContent.Length > 0)
            {
                bool stringFirstTimeOpenendFlag = false;

                for (int i = offset - 1; i >= 0; i--)
                {
                    char charAtIndex = tempTextContent[i];

                    if (tempTextContent[i] == '"')
                    {
                        stringFirstTimeOpenendFlag = !stringFirstTimeOpenendFlag;
                    }
                    else if (charAtIndex == '\n' || charAtIndex == '\r')
                    {
                        return stringFirstTimeOpenendFlag;
                    }
                }

                return stringFirstTimeOpenendFlag;
            }
            return false;
        }

        /// <summary>
        /// True for the word delimiters in delimiterCharArray, which exclude the dot;
        /// CurrentCharIsDot covers that.
        /// </summary>
        internal static bool CurrentCharIsDelemiter(char currentChar)
        {
            if (Array.IndexOf(delimiterCharArray, currentChar) < 0)
            {
                return false;
            }

            return true;
        }

        internal static bool CurrentCharIsSeenDelemiter(char currentChar)
        {
            if (Array.IndexOf(seenDelimiterChars, currentChar) < 0)
            {
                return false;
            }

            return true;
        }

        internal static bool CurrentCharIsUnseenDelemiter(char currentChar)
        {
            if (Array.IndexOf(unseenDelimiterChars, currentChar) < 0)
            {
                return false;
            }

            return true;
        }

        internal static bool CurrentCharIsInvalidCharactor(char currentChar)
        {
            if (Array.IndexOf(invalidCharactors, currentChar) < 0)
            {
                return false;
            }

            return true;
        }

        internal static bool CurrentCharIsDot(char currentChar)
        {
            if (currentChar == '.')
                return true;
            else
                return false;
        }

        /// <summary>
        /// Tells whether caretPos is inside a comment: either a '--[[' whose last occurrence before
        /// the caret comes after the last ']]', or a '--' anywhere between lineStartOffset and the
        /// caret. A tag counts only when it ends at or before the caret, because each IndexOf
        /// search is limited to text before it. lineStartOffset must not exceed caretPos.
        /// </summary>
        internal static bool InsideComments(string text, int caretPos, int lineStartOffset)
        {
            bool flag = false;
            int startOpenCommentTag = -1;
            int stopCloseCommentTag = -1;

            int tempCaretPos = caretPos;

            int startPosition = 0;
            int stopPosition = 0;

            // Each pass resumes one character after the previous hit of each tag, so after the
            // loop startOpenCommentTag and stopCloseCommentTag hold the last hit of each, or -1.
            while (true)
            {
                int tempOpeningCommentTag = -1;
                int tempClosingCommentTag = -1;

                // The length checks skip a search once fewer characters than the tag's length
                // remain before the caret.
                if ((tempCaretPos - startPosition) >= 4)
                {
                    tempOpeningCommentTag = text.IndexOf("--[[", startPosition, tempCaretPos - startPosition, StringComparison.Ordinal);
                }
                if ((tempCaretPos - stopPosition) >= 2)
                {
                    tempClosingCommentTag = text.IndexOf("]]", stopPosition, tempCaretPos - stopPosition, StringComparison.Ordinal);
                }

                if (tempClosingCommentTag == -1 && tempOpeningCommentTag == -1)
                    break;
                if (tempOpeningCommentTag != -1)
                {
                    startOpenCommentTag = tempOpeningCommentTag;
                    startPosition = tempOpeningCommentTag + 1;
                }
                if (tempClosingCommentTag != -1)
                {
                    stopCloseCommentTag = tempClosingCommentTag;
                    stopPosition = tempClosingCommentTag + 1;
                }
            }

            if (startOpenCommentTag != -1 && startOpenCommentTag > stopCloseCommentTag)
            {
                flag = true;
            }
            else
            {
                // Any '--' on the current line before the caret, including one that opens a block
                // comment, counts as a line comment.
                int singleLineCommentFoundIndex = text.IndexOf("--", lineStartOffset, caretPos - lineStartOffset, StringComparison.Ordinal);
                if (singleLineCommentFoundIndex != -1)
                {
                    flag = true;
                }
            }

            return flag;
        }

        /// <summary>
        /// Toggles once per '"' between startOffset and caretPos, so an odd number of quotes means
        /// inside a string: for 'x = "a" .. "b' from offset 0 there are three quotes and the result
        /// is true.
        /// </summary>
        internal static bool InsideString(string text, int caretPos, int startOffset)
        {
            int foundIndex = -1;
            bool flag = false;

            while (true)
            {
                foundIndex = text.IndexOf("\"", startOffset, caretPos - startOffset, StringComparison.Ordinal);
                if (foundIndex == -1)
                {
                    break;
                }

                flag = !flag;
                startOffset = foundIndex + 1;
            }

            return flag;
        }

        /// <summary>
        /// Builds a new collection on every call, so a caller adding to it does not change one
        /// another function holds.
        /// </summary>
        internal static Collection<Description> GetUserFunctionDescription()
        {
            return new Collection<Description>() { new Description("en-US", "User Function"), new Description("tr-TR", "Kullanıcı Fonksiyon") };
        }

        /// <summary>
        /// Returns the first entity whose name matches ignoring case, or null.
        /// </summary>
        internal static CodeCompletionDataProviderBase GetEntityInEntitySet(IEnumerable<CodeCompletionDataProviderBase> entitySet, string entityName)
        {
            return entitySet.Where(e => (string.Compare(e.Name, entityName, StringComparison.OrdinalIgnoreCase) == 0)).FirstOrDefault();
        }

        /// <summary>
        /// Resolves each return type name of the named function to the object of that name in any
        /// data block's ObjectSet. Returns null when no function has that name, otherwise a list,
        /// possibly empty, that leaves out names with no matching object.
        /// </summary>
        internal static IList<CodeCompletionDataProviderBase> GetReturnTypesOfFunctionInFunctionSet(Collection<ScanScriptFunction> functionSet, string functionName, Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            ScanScriptFunction function = functionSet.Where(e => (string.Compare(e.Name, functionName, StringComparison.OrdinalIgnoreCase) == 0)).FirstOrDefault();
            List<CodeCompletionDataProviderBase> returnObjectSet = new List<CodeCompletionDataProviderBase>();
            if (function != null)
            {
                foreach (string returnType in function.GetReturnTypes())
                {
                    ScanScriptObject foundScriptObject = parentDataBlockSet.SelectMany(e => e.ObjectSet).Where(e => (string.Compare(e.Name, returnType, StringComparison.OrdinalIgnoreCase) == 0)).FirstOrDefault();
                    if (foundScriptObject != null)
                        returnObjectSet.Add(foundScriptObject);
                }

                return returnObjectSet;
            }
            return null;
        }

        /// <summary>
        /// Resolves entityName to the object whose members completion should show. The EntityType
        /// of the first provider decides the branch for the whole list: namespaces, classes, data
        /// types, enums, keywords and objects return the matching provider itself, while functions,
        /// properties and variables are looked up by name and replaced by the object named by their
        /// return type, property type or variable type. An empty list, no match or any other type
        /// gives null.
        /// </summary>
        internal static CodeCompletionDataProviderBase GetEntityInCodeCompletionProviderSet(IEnumerable<CodeCompletionDataProviderBase> dataProviderList, string entityName, Collection<IntellisenseDataBlock> parentDataBlockSet, int returnTypeIndex)
        {
            if (dataProviderList.Any())
            {
                CodeCompletionDataProviderType entityType = dataProviderList.FirstOrDefault().EntityType;
                switch (entityType)
                {
                    case CodeCompletionDataProviderType.Namespace:
                    case CodeCompletionDataProviderType.Class:
                    case CodeCompletionDataProviderType.DataType:
                    case CodeCompletionDataProviderType.Enum:
                    case CodeCompletionDataProviderType.Keyword:
                    case CodeCompletionDataProviderType.Object:
                        return dataProviderList.Where(e => (string.Compare(e.Name, entityName, StringComparison.OrdinalIgnoreCase) == 0)).FirstOrDefault();

                    case CodeCompletionDataProviderType.Function:
                        // For a function, returnTypeIndex picks which return type to follow; an
                        // index past the last one gives null.
                        ScanScriptFunction function = dataProviderList.Where(e => (string.Compare(e.Name, entityName, StringComparison.OrdinalIgnoreCase) == 0)).FirstOrDefault() as ScanScriptFunction;
                        if (function != null)
                        {
                            Collection<string> returnTypeSet = function.GetReturnTypes();
                            if (returnTypeSet.Count > returnTypeIndex)
                            {
                                string functionReturnType = returnTypeSet[returnTypeIndex];
                                return parentDataBlockSet.SelectMany(e => e.ObjectSet).Where(e => (string.Compare(e.Name, functionReturnType, StringComparison.OrdinalIgnoreCase) == 0)).FirstOrDefault();
                            }
                        }
                        return null;

                    case CodeCompletionDataProviderType.Property:
                        ScanScriptProperty property = dataProviderList.Where(e => (string.Compare(e.Name, entityName, StringComparison.OrdinalIgnoreCase) == 0)).FirstOrDefault() as ScanScriptProperty;
                        if (property != null)
                        {
                            string propertyReturnType = property.PropertyType;
                            return parentDataBlockSet.SelectMany(e => e.ObjectSet).Where(e => (string.Compare(e.Name, propertyReturnType, StringComparison.OrdinalIgnoreCase) == 0)).FirstOrDefault();
                        }
                        return null;

                    case CodeCompletionDataProviderType.Variable:
                        ScanScriptVariable var = dataProviderList.Where(e => (string.Compare(e.Name, entityName, StringComparison.OrdinalIgnoreCase) == 0)).FirstOrDefault() as ScanScriptVariable;
                        if (var != null)
                        {
                            string variableReturnType = var.VariableType;
                            return parentDataBlockSet.SelectMany(e => e.ObjectSet).Where(e => (string.Compare(e.Name, variableReturnType, StringComparison.OrdinalIgnoreCase) == 0)).FirstOrDefault();
                        }
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves a chain listed last segment first, as the scan methods produce it, and returns
        /// the completion items of its final segment. The loop starts at the root at the end of the
        /// list: for ["b","a"] it finds "a" among all data blocks, then "b" within "a", and returns
        /// the items of "b". An empty list or any name that fails to resolve gives an empty
        /// collection.
        /// </summary>
        internal static IEnumerable<CodeCompletionData> GetCompletionDataForEntities(Collection<IntellisenseDataBlock> intellisenseDataBlockSet, IList<string> entityList)
        {
            if (entityList.Count > 0)
            {
                CodeCompletionDataProviderBase entityToBeShown = null;

                for (int index = entityList.Count - 1; index >= 0; index--)
                {
                    string currentEntity = entityList[index];
                    entityToBeShown = GetCodeCompletionDataProvider(entityToBeShown, currentEntity, intellisenseDataBlockSet);

                    if (entityToBeShown == null)
                    {
                        break;
                    }
                    else if (index == 0)
                    {
                        return entityToBeShown.GetCompletionData(null, intellisenseDataBlockSet);
                    }
                }
            }
            return new Collection<CodeCompletionData>();

        }

        /// <summary>
        /// Uses return type 0, the first one, when a step is a function.
        /// </summary>
        private static CodeCompletionDataProviderBase GetCodeCompletionDataProvider(CodeCompletionDataProviderBase parentDataProvider, string entityName, Collection<IntellisenseDataBlock> intellisenseDataBlockSet)
        {
            return GetCodeCompletionDataProvider(parentDataProvider, entityName, intellisenseDataBlockSet, 0);
        }

        /// <summary>
        /// With no parent, asks each data block in order and takes the first non-null answer, so
        /// earlier blocks take precedence; with a parent, the lookup goes to that parent's own
        /// members.
        /// </summary>
        private static CodeCompletionDataProviderBase GetCodeCompletionDataProvider(CodeCompletionDataProviderBase parentDataProvider, string entityName, Collection<IntellisenseDataBlock> intellisenseDataBlockSet, int returnTypeIndex)
        {
            if (parentDataProvider == null)
            {
                foreach (IntellisenseDataBlock dataBlock in intellisenseDataBlockSet)
                {
                    CodeCompletionDataProviderBase entityToBeShown = dataBlock.GetCompletionDataProviderForProvidedInformation(entityName, intellisenseDataBlockSet, returnTypeIndex);
                    if (entityToBeShown != null)
                    {
                        return entityToBeShown;
                    }
                }
                return null;
            }
            return parentDataProvider.GetCompletionDataProviderForProvidedInformation(entityName, intellisenseDataBlockSet, returnTypeIndex);
        }

        #endregion // Function Name Specific Helpers

        /// <summary>
        /// Concatenates the completion items of all blocks in block order; a name present in
        /// several blocks appears once per block.
        /// </summary>
        internal static Collection<CodeCompletionData> GetCompletionData(Collection<IntellisenseDataBlock> intellisenseDataBlockSet)
        {
            Collection<CodeCompletionData> returnList = new Collection<CodeCompletionData>();

            foreach (IntellisenseDataBlock dataBlock in intellisenseDataBlockSet)
            {
                foreach (CodeCompletionData data in dataBlock.GetCompletionData())
                {
                    returnList.Add(data);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Returns the insight data of the first block that yields any for the name chain, passing
        /// the blocks a copy of inputNamespace rather than the caller's list. An empty chain or no
        /// answering block gives an empty collection.
        /// </summary>
        internal static Collection<CodeCompletionItemInsightData> GetInsightData(Collection<IntellisenseDataBlock> intellisenseDataBlockSet, IList<string> inputNamespace)
        {
            Collection<CodeCompletionItemInsightData> toolTipDataSet = new Collection<CodeCompletionItemInsightData>();

            if (inputNamespace.Count > 0)
            {
                List<string> namespaceList = new List<string>(inputNamespace);
                foreach (IntellisenseDataBlock dataBlock in intellisenseDataBlockSet)
                {
                    toolTipDataSet = dataBlock.GetInsightData(namespaceList);
                    if (toolTipDataSet.Count > 0)
                    {
                        return toolTipDataSet;
                    }
                }
            }

            return toolTipDataSet;
        }

        /// <summary>
        /// Returns the first non-negative overload number any block reports for the chain and
        /// argCount, in block order, or -1 when the chain is null or empty or no block has one.
        /// </summary>
        internal static int GetDefaultOverloadNumber(Collection<IntellisenseDataBlock> intellisenseDataBlockSet, IList<string> inputNamespace, int argCount)
        {
            int returnValue = -1;
            if (inputNamespace != null && inputNamespace.Count > 0)
            {
                List<string> namespaceList = new List<string>(inputNamespace);

                foreach (IntellisenseDataBlock dataBlock in intellisenseDataBlockSet)
                {
                    returnValue = dataBlock.GetDefaultOverloadNumber(namespaceList, argCount);
                    if (returnValue >= 0)
                    {
                        return returnValue;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Follows the chain like GetCompletionDataForEntities, but the last lookup passes
        /// returnTypeIndex, so a function at the end resolves to its nth return type. Returns that
        /// object's name only when the result is an Object; an unresolved step or any other result
        /// gives an empty string.
        /// </summary>
        internal static string GetReturnType(Collection<IntellisenseDataBlock> intellisenseDataBlockSet, Collection<string> entityList, int returnTypeIndex)
        {
            if (entityList.Count > 0)
            {
                CodeCompletionDataProviderBase entityToBeShown = null;

                for (int index = entityList.Count - 1; index >= 0; index--)
                {
                    string currentEntity = entityList[index];
                    // Intermediate segments follow return type 0; only the final segment uses
                    // returnTypeIndex.
                    if (index > 0)
                    {
                        entityToBeShown = GetCodeCompletionDataProvider(entityToBeShown, currentEntity, intellisenseDataBlockSet);
                        if (entityToBeShown == null)
                            break;
                    }
                    else
                    {
                        entityToBeShown = GetCodeCompletionDataProvider(entityToBeShown, currentEntity, intellisenseDataBlockSet, returnTypeIndex);
                        if (entityToBeShown != null && entityToBeShown.EntityType == CodeCompletionDataProviderType.Object)
                        {
                            return entityToBeShown.Name;
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds a fresh data block of the user's names visible at offset. Tables marked with
        /// StartIndex -1 are merged with the global library of the same name; other variables count
        /// only if they start at or before offset, and locals only while their StopIndex has not
        /// passed it. Dotted functions such as t.f move into the table library t when one was built
        /// here, and other functions keep only the overloads declared at or before offset.
        /// </summary>
        internal static IntellisenseDataBlock FilterAccordingToCaretPos(IntellisenseDataBlock globalIntellisenceDataBlock, ScanScriptVariable[] userVariables, ScanScriptFunction[] userFunctions, int offset, TextDocument textDocument)
        {
            IntellisenseDataBlock returnBlock = new IntellisenseDataBlock();
            if (userVariables != null)
            {
                foreach (ScanScriptVariable var in userVariables)
                {
                    // StartIndex -1 marks a table handled regardless of offset; AddExistingTable
                    // sets the variable's StartIndex to 0, so if the same object is filtered again
                    // it takes the ordinary path below.
                    if (string.Compare(var.VariableType, "Table", StringComparison.OrdinalIgnoreCase) == 0 && var.StartIndex == -1)
                    {
                        AddExistingTable(returnBlock, var, textDocument, globalIntellisenceDataBlock);
                    }
                    else
                    {
                        // The break skips all later entries, so only an array ordered by
                        // StartIndex yields every variable declared before offset.
                        if (var.StartIndex > offset)
                        {
                            break;
                        }

                        // A global stays visible from its start onward; a local only while offset
                        // is not past its StopIndex. Tables become libraries and other variables
                        // stay variables, and a later entry with the same name replaces an earlier
                        // one.
                        if (var.VarScope == Scope.Global)
                        {
                            if (string.Compare(var.VariableType, "Table", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                AddTable(returnBlock, var, textDocument);
                            }
                            else
                            {
                                AddVariable(returnBlock, var);
                            }
                        }
                        else
                        {
                            if (var.StopIndex >= offset)
                            {
                                if (string.Compare(var.VariableType, "Table", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    AddTable(returnBlock, var, textDocument);
                                }
                                else
                                {
                                    AddVariable(returnBlock, var);
                                }
                            }
                        }
                    }
                }
            }

            if (userFunctions != null)
            {
                List<ScanScriptFunction> tempScanScriptFunctionSet = new List<ScanScriptFunction>();
                // Each function is replaced by its DeepCopy result before the renames and moves
                // below.
                foreach (ScanScriptFunction function in userFunctions)
                {
                    tempScanScriptFunctionSet.Add(function.DeepCopy());
                }

                // Runs backward so RemoveAt(i) does not shift entries still to be visited.
                for (int i = tempScanScriptFunctionSet.Count - 1; i >= 0; i--)
                {
                    ScanScriptFunction function = tempScanScriptFunctionSet[i];
                    // Matches names of the form table.function with optional whitespace around the
                    // dot; 'cfg . load' gives tableName cfg and functionName load.
                    Regex myRegex = new Regex(@"(?<tableName>[\w]+)[\s]*[.][\s]*(?<functionName>[\w]+)", RegexOptions.None);
                    Match match = myRegex.Match(function.Name);
                    if (match.Success)
                    {
                        // Only libraries already built in returnBlock from the user's tables are
                        // searched, so a dotted function whose table was not found is dropped
                        // rather than listed.
                        ScanScriptLibrary foundLibrary = returnBlock.LibrarySet.FirstOrDefault(e => string.Compare(e.Name, match.Groups["tableName"].Value, StringComparison.OrdinalIgnoreCase) == 0);
                        if (foundLibrary != null)
                        {
                            ScanScriptFunction tempFunction = foundLibrary.FunctionSet.FirstOrDefault(e => string.Compare(e.Name, match.Groups["functionName"].Value, StringComparison.OrdinalIgnoreCase) == 0);
                            // A new member is added under its short name; a member already present
                            // receives the overloads instead, each renamed to the short name.
                            if (tempFunction == null)
                            {
                                function.ChangeFunctionName(match.Groups["functionName"].Value);
                                foundLibrary.FunctionSet.Add(function);
                            }
                            else
                            {
                                foreach (ScanScriptFunctionOverload func in function.FunctionOverloads)
                                {
                                    func.ChangeFunctionName(match.Groups["functionName"].Value);
                                    tempFunction.FunctionOverloads.Add(func);
                                }
                            }
                        }

                        // Removed in both cases, so dotted names never appear as top-level
                        // functions.
                        tempScanScriptFunctionSet.RemoveAt(i);
                    }
                }

                // Keeps only overloads starting at or before offset, grouped under a new function
                // named after the first kept overload's MethodSignatureName; a function with none
                // is left out.
                foreach (ScanScriptFunction function in tempScanScriptFunctionSet)
                {
                    ScanScriptFunction overloadToBeAdded = null;
                    foreach (ScanScriptFunctionOverload overload in function.FunctionOverloads)
                    {
                        if (overload.StartIndex <= offset)
                        {
                            if (overloadToBeAdded == null)
                            {
                                overloadToBeAdded = new ScanScriptFunction { Name = overload.MethodSignatureName, Descriptions = GetUserFunctionDescription(), ImageKey = ImageType.ScanScriptFunction };
                                overloadToBeAdded.FunctionOverloads.Add(overload);
                            }
                            else
                            {
                                overloadToBeAdded.FunctionOverloads.Add(overload);
                            }
                        }
                    }

                    if (overloadToBeAdded != null)
                    {
                        returnBlock.FunctionSet.Add(overloadToBeAdded);
                    }
                }
            }
            return returnBlock;
        }

        /// <summary>
        /// Returns the text of the description whose Language equals the current culture name, such
        /// as en-US, ignoring case, or null when there is none; no other language is tried.
        /// </summary>
        internal static string GetDescriptionOfUniqueLanguage(Collection<Description> descriptions)
        {
            Description descritpionOfUniqueLanguage = descriptions.Where(e => (String.Compare(e.Language, System.Globalization.CultureInfo.CurrentCulture.Name, StringComparison.OrdinalIgnoreCase) == 0)).FirstOrDefault();
            if (descritpionOfUniqueLanguage != null)
            {
                return descritpionOfUniqueLanguage.Text;
            }

            return null;
        }

        /// <summary>
        /// Like ValidVariableName but allows dots and a leading digit: "t.f" and "2f" pass, "f(x)"
        /// fails, and an empty name passes.
        /// </summary>
        internal static bool ValidFunctionName(string name)
        {
            if (name.IndexOfAny(invalidCharactorsWithoutDot) < 0)
            {
                return true;
            }
            return false;
        }

        #region Private Methods

        /// <summary>
        /// Given a ')' or ']' at charactorIndex, walks back counting only that bracket kind and
        /// returns the index of the matching opener: in 'f(a(b))' the ')' at 6 gives 1. Returns -1
        /// when nothing matches or the character is neither ')' nor ']'.
        /// </summary>
        private static int GetStartIndexOfFunctionMargin(char currentChar, string textContent, int charactorIndex)
        {
            char currentCharToLookFor = currentChar;
            char counterCharToLookFor = '\0';
            switch (currentChar)
            {
                case ')':
                    counterCharToLookFor = '(';
                    break;
                case ']':
                    counterCharToLookFor = '[';
                    break;
            }

            if (counterCharToLookFor != '\0')
            {
                int parenthesisCounter = 1;
                for (int i = charactorIndex - 1; i >= 0; i--)
                {
                    char tempCurrentChar = textContent[i];
                    if (tempCurrentChar == counterCharToLookFor)
                    {
                        parenthesisCounter -= 1;
                    }
                    else if (tempCurrentChar == currentCharToLookFor)
                    {
                        parenthesisCounter += 1;
                    }

                    if (parenthesisCounter == 0)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Forward counterpart for '(' or '[': returns the index of the matching closer, or the
        /// last index of the text when none matches, so callers get an index they can read; -1 only
        /// for other characters.
        /// </summary>
        private static int GetEndIndexOfFunctionMargin(char currentChar, string textContent, int charactorIndex)
        {
            char currentCharToLookFor = currentChar;
            char counterCharToLookFor = '\0';
            switch (currentChar)
            {
                case '(':
                    counterCharToLookFor = ')';
                    break;
                case '[':
                    counterCharToLookFor = ']';
                    break;
            }

            if (counterCharToLookFor != '\0')
            {
                int parenthesisCounter = 1;
                for (int i = charactorIndex + 1; i < textContent.Length; i++)
                {
                    char tempCurrentChar = textContent[i];
                    if (tempCurrentChar == counterCharToLookFor)
                    {
                        parenthesisCounter -= 1;
                    }
                    else if (tempCurrentChar == currentCharToLookFor)
                    {
                        parenthesisCounter += 1;
                    }

                    if (parenthesisCounter == 0)
                    {
                        return i;
                    }
                }
                return (textContent.Length - 1);
            }

            return -1;
        }

        /// <summary>
        /// Returns a flat list of start and end pairs for '[[ ... ]]' long strings that do not
        /// begin inside a comment or quoted string. A nested '[[' raises the count, so
        /// '[[a[[b]]c]]' gives one pair from 0 to 10, the index of its last ']'. An unterminated
        /// '[[' ends at the text length.
        /// </summary>
        private static List<int> GetMultilineStringRegions(string textContent, MatchCollection commentRegions, MatchCollection singleLineStringRegions)
        {
            List<int> returnList = new List<int>();

            int textContentLength = textContent.Length;

            for (int i = 0; i < textContentLength; i++)
            {
                int localI = 0;
                if (i <= (textContentLength - 2) && textContent[i] == '[' && textContent[i + 1] == '[' && !InsideInvalidSegments(i, commentRegions) && !InsideInvalidSegments(i, singleLineStringRegions))
                {
                    int squareBracketCounter = 1;
                    localI = i + 2;
                    for (; localI < (textContentLength); localI++)
                    {
                        if (localI <= (textContentLength - 2) && textContent[localI] == '[' && textContent[localI + 1] == '[')
                        {
                            squareBracketCounter += 1;
                        }
                        else if (localI <= (textContentLength - 2) && textContent[localI] == ']' && textContent[localI + 1] == ']')
                        {
                            squareBracketCounter -= 1;
                        }

                        if (squareBracketCounter == 0)
                        {
                            localI += 1;
                            break;
                        }
                    }
                    returnList.Add(i);
                    returnList.Add(localI);
                }
            }
            return returnList;
        }

        /// <summary>
        /// True when position falls in any match, counting the index just past the match's end: a
        /// match at 3 of length 4 covers 3 through 7.
        /// </summary>
        private static bool InsideInvalidSegments(int position, MatchCollection foundSegment)
        {
            bool flag = false;
            foreach (Match matchIndex in foundSegment)
            {
                if ((position >= matchIndex.Index) && (position <= (matchIndex.Index + matchIndex.Length)))
                {
                    flag = true;
                    break;
                }
            }

            if (flag)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks the flat start and end pairs from GetMultilineStringRegions, both ends inclusive.
        /// </summary>
        private static bool MatchIsInsideMultilineString(int position, List<int> multilineStringSegments)
        {
            for (int i = 0; i < multilineStringSegments.Count; i += 2)
            {
                if (position >= multilineStringSegments[i] && position <= multilineStringSegments[i + 1])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks back from charactorIndex to startIndex for the first character that is neither
        /// whitespace nor inside a double-quoted string; true if it is a comma or sits at
        /// startIndex, the start of the argument list, and false if there is none.
        /// </summary>
        private static bool IfPreviousValidWordIsComma(string textContent, int startIndex, int charactorIndex)
        {
            bool flag = false;
            for (int index = charactorIndex; index >= startIndex; index--)
            {
                if (!(CurrentCharIsUnseenDelemiter(textContent[index])) && !(CurrentPositionInsideStringSegment(index, textContent)))
                {
                    if (textContent[index] != ',' && index != startIndex)
                    {
                        break;
                    }
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Forward counterpart: true only when the first non-whitespace character outside a
        /// double-quoted string is a comma; false when the text ends first.
        /// </summary>
        private static bool IfNextValidWordIsComma(string textContent, int charactorIndex)
        {
            bool flag = false;
            for (int index = charactorIndex; index < textContent.Length; index++)
            {
                if (!(CurrentCharIsUnseenDelemiter(textContent[index])) && !(CurrentPositionInsideStringSegment(index, textContent)))
                {
                    if (textContent[index] != ',')
                    {
                        break;
                    }
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns the first non-whitespace index at or after startIndex, or startIndex itself when
        /// only whitespace follows.
        /// </summary>
        private static int GetActualStartIndex(string textContent, int startIndex)
        {
            int actualStartIndex = startIndex;
            for (int index = startIndex; index < textContent.Length; index++)
            {
                if (!(CurrentCharIsUnseenDelemiter(textContent[index])))
                {
                    actualStartIndex = index;
                    break;
                }
            }
            return actualStartIndex;
        }

        /// <summary>
        /// Walks back from offset - 1 tracking depth, '(' up and ')' down, and returns the index
        /// just after the first '(' still open at offset, or -1. For 'f(g(x), y' with offset at the
        /// end it passes the closed 'g(x)' and returns 2. Positions past the end of the text are
        /// skipped.
        /// </summary>
        private static int FindFirstBracket(string textContent, int offset)
        {
            int startIndex = -1;
            int parenthesisCounter = 0;

            for (int i = offset - 1; i >= 0; i--)
            {
                if (i < textContent.Length)
                {
                    char tempChar = textContent[i];
                    if (tempChar == '(')
                    {
                        parenthesisCounter += 1;
                    }
                    else if (tempChar == ')')
                    {
                        parenthesisCounter -= 1;
                    }

                    if (parenthesisCounter > 0)
                    {
                        startIndex = i + 1;
                        break;
                    }
                }
            }

            return startIndex;
        }

        /// <summary>
        /// Reads a dotted name backward from the end of rawString, which GetFullNamespaceOfFunction
        /// ends with a dot, and returns its segments last first: 'a.b.' gives ["b","a"]. Reading
        /// stops at visible punctuation, at two dots with nothing between, or at the first word
        /// after whitespace not joined by a dot; if that word, read with GetLastWord, is exactly
        /// 'function' (case-sensitive), isDecleration becomes true, as for 'function foo.'.
        /// </summary>
        private static Collection<string> GetFunctionNamespace(string rawString, ref bool isDecleration)
        {
            Collection<string> subNamespaceSet = new Collection<string>();
            if (rawString.Length > 0)
            {
                bool entityOpenedFlag = false;
                bool firstSeenDelimiterFlag = false;
                string subNamespace = string.Empty;
                int namespaceStartPos = -1;
                for (int index = rawString.Length - 1; index >= 0; index--)
                {
                    char charAtIndex = rawString[index];
                    // Once a delimiter has been seen and no segment is open, the next word
                    // character ends the chain; its position bounds the GetLastWord call below.
                    if (firstSeenDelimiterFlag && !entityOpenedFlag && !CurrentCharIsUnseenDelemiter(charAtIndex) && !CurrentCharIsDot(charAtIndex))
                    {
                        namespaceStartPos = index;
                        break;
                    }

                    if (CurrentCharIsDelemiter(charAtIndex))
                    {
                        firstSeenDelimiterFlag = true;
                    }

                    if (!entityOpenedFlag && CurrentCharIsDot(charAtIndex))
                    {
                        entityOpenedFlag = true;
                    }
                    else if (entityOpenedFlag && !CurrentCharIsDelemiter(charAtIndex) && !CurrentCharIsDot(charAtIndex))
                    {
                        subNamespace = charAtIndex.ToString() + subNamespace;
                    }
                    else if (entityOpenedFlag && CurrentCharIsDot(charAtIndex)) // like this .<space> or .<enter>
                    {
                        if (!string.IsNullOrEmpty(subNamespace))
                        {
                            subNamespaceSet.Add(subNamespace.Clone() as string);
                            subNamespace = string.Empty;
                            entityOpenedFlag = false;
                            // Stepping index back up makes the loop revisit this dot, which then
                            // opens the next segment.
                            index += 1;
                            continue;
                        }
                        else
                        {
                            namespaceStartPos = index;
                            break;
                        }
                    }
                    else if (entityOpenedFlag && CurrentCharIsUnseenDelemiter(charAtIndex) && !(string.IsNullOrEmpty(subNamespace)))
                    {
                        // Whitespace ends a segment, but the chain may still continue at a dot
                        // further left.
                        subNamespaceSet.Add(subNamespace.Clone() as string);
                        subNamespace = string.Empty;
                        entityOpenedFlag = false;
                    }
                    else if (entityOpenedFlag && CurrentCharIsSeenDelemiter(charAtIndex)) // like this )<space> or (<space>
                    {
                        if (!string.IsNullOrEmpty(subNamespace))
                        {
                            subNamespaceSet.Add(subNamespace.Clone() as string);
                        }
                        subNamespace = string.Empty;
                        entityOpenedFlag = false;
                        namespaceStartPos = index;
                        break;
                    }
                    // Adds the segment still open when the start of the text is reached.
                    if (entityOpenedFlag && index == 0 && !(string.IsNullOrEmpty(subNamespace)))
                    {
                        subNamespaceSet.Add(subNamespace.Clone() as string);
                    }
                }

                // namespaceStartPos + 1 cuts the text just after the word before the chain; with
                // no such word it is 0 and the word is empty.
                string trueLastWord = GetLastWord(rawString, namespaceStartPos + 1);
                if (string.Compare(trueLastWord, "function", StringComparison.Ordinal) == 0)
                {
                    // declaration of function is found
                    isDecleration = true;
                }
            }
            return subNamespaceSet;
        }

        /// <summary>
        /// Builds the table's library from the whole document, then fills in properties and
        /// functions from the global library of the same name; an entry found in the document keeps
        /// precedence over a global entry of the same name.
        /// </summary>
        private static void AddExistingTable(IntellisenseDataBlock dataBlock, ScanScriptVariable var, TextDocument textDocument, IntellisenseDataBlock globalDataBlock)
        {
            // Setting StartIndex to 0 makes CreateUserLibrary read from the start of the document;
            // the change stays on the passed variable.
            var.StartIndex = 0;
            ScanScriptLibrary createdLibrary = CreateUserLibrary(var, textDocument);
            ScanScriptLibrary chosenGlobalLibrary = globalDataBlock.LibrarySet.FirstOrDefault(e => string.Compare(e.Name, var.Name, StringComparison.OrdinalIgnoreCase) == 0);
            // Add data with full information from global set.
            // Some table fields are only known from the user library, so the user library and the global table are combined.
            if (chosenGlobalLibrary != null)
            {
                foreach (ScanScriptProperty existingProperty in chosenGlobalLibrary.PropertySet)
                {
                    if (createdLibrary.PropertySet.FirstOrDefault(e => string.Compare(e.Name, existingProperty.Name, StringComparison.OrdinalIgnoreCase) == 0) == null)
                    {
                        createdLibrary.PropertySet.Add(existingProperty);
                    }
                }

                foreach (ScanScriptFunction existingFunction in chosenGlobalLibrary.FunctionSet)
                {
                    if (createdLibrary.FunctionSet.FirstOrDefault(e => string.Compare(e.Name, existingFunction.Name, StringComparison.OrdinalIgnoreCase) == 0) == null)
                    {
                        createdLibrary.FunctionSet.Add(existingFunction);
                    }
                }
            }

            dataBlock.LibrarySet.Add(createdLibrary);
        }

        /// <summary>
        /// Replaces a same-named variable or library with a library built from the table's
        /// assignments, or adds one when neither exists, so each name maps to one entry and the
        /// latest declaration wins.
        /// </summary>
        private static void AddTable(IntellisenseDataBlock dataBlock, ScanScriptVariable var, TextDocument textDocument)
        {
            bool existingVarFlag = false;
            for (int i = 0; i < dataBlock.VariableSet.Count; i++)
            {
                ScanScriptVariable existingVar = dataBlock.VariableSet[i];
                if (string.Compare(existingVar.VariableName, var.VariableName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    existingVarFlag = true;
                    dataBlock.VariableSet.RemoveAt(i);
                    ScanScriptLibrary createdLibrary = CreateUserLibrary(var, textDocument);
                    dataBlock.LibrarySet.Add(createdLibrary);
                    break;
                }
            }

            if (!existingVarFlag)
            {
                for (int i = 0; i < dataBlock.LibrarySet.Count; i++)
                {
                    ScanScriptLibrary existingLibrary = dataBlock.LibrarySet[i];
                    if (string.Compare(existingLibrary.Name, var.VariableName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        existingVarFlag = true;
                        dataBlock.LibrarySet.RemoveAt(i);
                        ScanScriptLibrary createdLibrary = CreateUserLibrary(var, textDocument);
                        dataBlock.LibrarySet.Add(createdLibrary);
                        break;
                    }
                }
            }

            if (!existingVarFlag)
            {
                ScanScriptLibrary createdLibrary = CreateUserLibrary(var, textDocument);
                dataBlock.LibrarySet.Add(createdLibrary);
            }
        }

        /// <summary>
        /// Builds a library named after the variable whose properties are the distinct field names
        /// assigned as 'name.field =' within the variable's span, from StartIndex up to StopIndex,
        /// or to the end when StopIndex is negative or past the text. For 't.x = 1 t.y = 2 t.x = 3'
        /// it yields properties x and y.
        /// </summary>
        private static ScanScriptLibrary CreateUserLibrary(ScanScriptVariable var, TextDocument textDocument)
        {
            string fullText = textDocument.Text;
            ScanScriptLibrary returnTable = new ScanScriptLibrary();
            returnTable.Name = var.Name;

            int startIndex = var.StartIndex;
            int variableLength = 0;
            if (var.StopIndex >= 0 && var.StopIndex < fullText.Length)
            {
                variableLength = var.StopIndex - var.StartIndex;
            }
            else
            {
                variableLength = fullText.Length - var.StartIndex;
            }

            string variableText = fullText.Substring(startIndex, variableLength);
            // The variable name is inserted into the pattern as regex text; field names are
            // letters, digits and underscores, and whitespace may surround the dot and precede the
            // '='.
            Regex myRegex = new Regex(string.Format(CultureInfo.InvariantCulture, @"{0}[\s]*[.][\s]*(?<parameter>[A-Za-z0-9_]+)[\s]*=", var.Name), RegexOptions.None);
            MatchCollection matches = myRegex.Matches(variableText);

            foreach (Match matchItem in matches)
            {
                if (matchItem.Success)
                {
                    string paramName = matchItem.Groups["parameter"].Value;
                    // Each field is kept once, compared ignoring case.
                    if (returnTable.PropertySet.FirstOrDefault(e => string.Compare(e.Name, paramName, StringComparison.OrdinalIgnoreCase) == 0) == null)
                    {
                        ScanScriptProperty prop = new ScanScriptProperty();
                        prop.Name = paramName;
                        prop.ImageKey = ImageType.ScanScriptProperty;
                        returnTable.PropertySet.Add(prop);
                    }
                }
            }

            return returnTable;
        }

        /// <summary>
        /// Adds a plain variable, replacing a same-named variable (the new one goes to the end) or
        /// removing a same-named library, so a later non-table declaration hides an earlier table
        /// of that name.
        /// </summary>
        private static void AddVariable(IntellisenseDataBlock dataBlock, ScanScriptVariable var)
        {
            bool existingVarFlag = false;
            for (int i = 0; i < dataBlock.VariableSet.Count; i++)
            {
                ScanScriptVariable existingVar = dataBlock.VariableSet[i];
                if (string.Compare(existingVar.VariableName, var.VariableName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    existingVarFlag = true;
                    dataBlock.VariableSet.RemoveAt(i);
                    dataBlock.VariableSet.Add(var);
                    break;
                }
            }

            if (!existingVarFlag)
            {
                for (int i = 0; i < dataBlock.LibrarySet.Count; i++)
                {
                    ScanScriptLibrary library = dataBlock.LibrarySet[i];
                    if (string.Compare(library.Name, var.VariableName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        existingVarFlag = true;
                        dataBlock.LibrarySet.RemoveAt(i);
                        dataBlock.VariableSet.Add(var);
                        break;
                    }
                }
            }

            if (!existingVarFlag)
            {
                dataBlock.VariableSet.Add(var);
            }
        }

        #endregion

        #endregion
    }
}
