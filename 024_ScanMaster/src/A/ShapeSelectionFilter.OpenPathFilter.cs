/*
 * Filters a list of shapes by one condition picked in a ShapeSelectionVM: either a text property
 * ("Content") tested with Contains/NotContains, or a numeric Width, Height or X tested with a
 * comparison operator. O handles shapes in general, while P handles only open paths by their
 * "Content" tag. Text shapes are matched on the plain text that an RtfParser extracts, which
 * TextAppended gathers into the shared field bpe. Every result is a deferred LINQ query, so the
 * matching and any regex or null-reference exception happen when the caller enumerates the result,
 * not when O or P returns.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using ScanMaster.CadForms;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace A
{
    partial class ShapeSelectionFilter
    {
        /// <summary>
        /// Builds a lazy query over B from A.PropertyName and A.SelectedOperatorType; D picks
        /// between two sets of matchers. The if statements are independent and not else-chained,
        /// but no two of them test the same property/operator pair, so at most one assigns per
        /// branch. Any pair not listed (for example PropertyName "Y", or operator
        /// "GreaterThanOrEqual") leaves the result null.
        /// </summary>
        public IEnumerable<IxtadorShape> O(ShapeSelectionVM A, IList<IxtadorShape> B, IxtadorShapeType C, bool D)
        {
            string text;
            float num;
            IEnumerable<IxtadorShape> enumerable = null;

            // These values are copied into locals once, and the query lambdas capture the locals,
            // so editing A after O returns does not change an existing query's pattern or number.
            num = A.EnteredFloatValue;
            text = A.EnteredTextValue;

            // With D false, content matches are substring or regex based, and numeric matches go
            // through MatchesLocationAndSize.
            if (!D)
            {
                if (A.PropertyName == "Content" && (A.SelectedOperatorType == "Contains"))
                {
                    if (A.UseRegEx)
                    {
                        // The regex is case-sensitive and is compiled anew for each shape; an
                        // invalid pattern throws ArgumentException during enumeration.
                        enumerable = from IxtadorShape a in B where WBK.I(a) where IsRegexTextMatch(text, a) select a;
                    }
                    else
                    {
                        // Case-insensitive substring test: for text "world", a shape whose parsed
                        // text is "Hello World" is selected because "HELLO WORLD" contains
                        // "WORLD".
                        enumerable = from IxtadorShape a in B where WBK.I(a) where IsTextMatch(text, a, false) select a;
                    }
                }

                if (A.PropertyName == "Content" && A.SelectedOperatorType == "NotContains")
                {
                    if (A.UseRegEx)
                    {
                        // The negation also selects every shape passing WBK.I that is not Text or
                        // PathText, because IsRegexTextMatch returns false for those.
                        enumerable = from IxtadorShape a in B where WBK.I(a) where IsRegexTextMatch(text, a) == false select a;
                    }
                    else
                        enumerable = from IxtadorShape a in B where WBK.I(a) where IsTextMatch(text, a, false) == false select a;
                }

                // The entered number num is compared with the named property; with num 10 and
                // operator "LessThan", a shape is kept only when the property compare reports true
                // for 10.
                if (A.PropertyName == "Width" && A.SelectedOperatorType == "Equals")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "Width", num, "Equals") select a;

                if (A.PropertyName == "Width" && A.SelectedOperatorType == "NotEquals")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "Width", num, "NotEquals") select a;

                if (A.PropertyName == "Width" && A.SelectedOperatorType == "LessThan")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "Width", num, "LessThan") select a;

                if (A.PropertyName == "Width" && A.SelectedOperatorType == "LessThanOrEqual")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "Width", num, "LessThanOrEqual") select a;

                if (A.PropertyName == "Width" && A.SelectedOperatorType == "GreaterThan")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "Width", num, "GreaterThan") select a;

                if (A.PropertyName == "Height" && A.SelectedOperatorType == "Equals")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "Height", num, "Equals") select a;

                if (A.PropertyName == "Height" && A.SelectedOperatorType == "NotEquals")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "Height", num, "NotEquals") select a;

                if (A.PropertyName == "Height" && A.SelectedOperatorType == "LessThan")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "Height", num, "LessThan") select a;

                if (A.PropertyName == "Height" && A.SelectedOperatorType == "LessThanOrEqual")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "Height", num, "LessThanOrEqual") select a;

                if (A.PropertyName == "Height" && A.SelectedOperatorType == "GreaterThan")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "Height", num, "GreaterThan") select a;

                if (A.PropertyName == "X" && A.SelectedOperatorType == "Equals")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "X", num, "Equals") select a;

                if (A.PropertyName == "X" && A.SelectedOperatorType == "NotEquals")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "X", num, "NotEquals") select a;

                if (A.PropertyName == "X" && A.SelectedOperatorType == "LessThan")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "X", num, "LessThan") select a;

                if (A.PropertyName == "X" && A.SelectedOperatorType == "LessThanOrEqual")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "X", num, "LessThanOrEqual") select a;

                if (A.PropertyName == "X" && A.SelectedOperatorType == "GreaterThan")
                    enumerable = from IxtadorShape a in B where MatchesLocationAndSize(a, "X", num, "GreaterThan") select a;
            }
            else
            {
                // With D true, UseRegEx has no effect: both branches use IsTextMatch with exact
                // set, so the whole parsed text must equal the entered text, ignoring case.
                if (A.PropertyName == "Content" && A.SelectedOperatorType == "Contains")
                {
                    if (A.UseRegEx)
                    {
                        enumerable = from IxtadorShape a in B where WBK.I(a) where IsTextMatch(text, a, true) select a;
                    }
                    else
                    {
                        enumerable = from IxtadorShape a in B where WBK.I(a) where IsTextMatch(text, a, true) select a;
                    }
                }

                if (A.PropertyName == "Content" && A.SelectedOperatorType == "NotContains")
                {
                    if (A.UseRegEx)
                    {
                        // NotContains here keeps shapes whose full text differs from the entered
                        // text, plus any shapes that are not Text or PathText.
                        enumerable = from IxtadorShape a in B where WBK.I(a) where IsTextMatch(text, a, true) == false select a;
                    }
                    else
                        enumerable = from IxtadorShape a in B where WBK.I(a) where IsTextMatch(text, a, true) == false select a;
                }

                // The D-true numeric cases differ from the D-false ones only in going through
                // MatchesPathLocationAndSize.
                if (A.PropertyName == "Width" && A.SelectedOperatorType == "Equals")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "Width", num, "Equals") select a;

                if (A.PropertyName == "Width" && A.SelectedOperatorType == "NotEquals")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "Width", num, "NotEquals") select a;

                if (A.PropertyName == "Width" && A.SelectedOperatorType == "LessThan")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "Width", num, "LessThan") select a;

                if (A.PropertyName == "Width" && A.SelectedOperatorType == "LessThanOrEqual")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "Width", num, "LessThanOrEqual") select a;

                if (A.PropertyName == "Width" && A.SelectedOperatorType == "GreaterThan")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "Width", num, "GreaterThan") select a;

                if (A.PropertyName == "Height" && A.SelectedOperatorType == "Equals")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "Height", num, "Equals") select a;

                if (A.PropertyName == "Height" && A.SelectedOperatorType == "NotEquals")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "Height", num, "NotEquals") select a;

                if (A.PropertyName == "Height" && A.SelectedOperatorType == "LessThan")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "Height", num, "LessThan") select a;

                if (A.PropertyName == "Height" && A.SelectedOperatorType == "LessThanOrEqual")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "Height", num, "LessThanOrEqual") select a;

                if (A.PropertyName == "Height" && A.SelectedOperatorType == "GreaterThan")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "Height", num, "GreaterThan") select a;

                if (A.PropertyName == "X" && A.SelectedOperatorType == "Equals")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "X", num, "Equals") select a;

                if (A.PropertyName == "X" && A.SelectedOperatorType == "NotEquals")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "X", num, "NotEquals") select a;

                if (A.PropertyName == "X" && A.SelectedOperatorType == "LessThan")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "X", num, "LessThan") select a;

                if (A.PropertyName == "X" && A.SelectedOperatorType == "LessThanOrEqual")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "X", num, "LessThanOrEqual") select a;

                if (A.PropertyName == "X" && A.SelectedOperatorType == "GreaterThan")
                    enumerable = from IxtadorShape a in B where MatchesPathLocationAndSize(a, "X", num, "GreaterThan") select a;
            }
            // Null when no property/operator pair matched; callers must check for it before
            // enumerating.
            return enumerable;
        }

        /// <summary>
        /// Filters open paths only, meaning IxtadorPath shapes with Closed == false, by their
        /// "Content" tag. Returns null for any property other than Content or any other operator.
        /// </summary>
        public IEnumerable<IxtadorShape> P(ShapeSelectionVM A, IList<IxtadorShape> B, IxtadorShapeType C, bool D)
        {
            IEnumerable<IxtadorShape> enumerable = null;

            string text = A.EnteredTextValue;

            // Every query below first requires WBK.H(a) and then an IxtadorPath whose Closed is
            // false, so closed paths and other shape types are never selected, whether the
            // operator is Contains or NotContains.
            if (!D)
            {
                if (A.PropertyName == "Content" && A.SelectedOperatorType == "Contains")
                {
                    if (A.UseRegEx)
                    {
                        // The tag value is tested against the entered text as a regex pattern.
                        enumerable = from IxtadorShape a in B where WBK.H(a) where a is IxtadorPath path && path.Closed == false where IsRegexMatch(text, WBK.G(a.Tags.GetEntryValue("Content"))) select a;
                    }
                    else
                    {
                        // Example: tag value "Cut-Line-2" and text "line" give
                        // "CUT-LINE-2".Contains("LINE"), so the path is selected; an empty text
                        // matches every open path, because any string contains "".
                        enumerable = from IxtadorShape a in B where WBK.H(a) where a is IxtadorPath path && path.Closed == false where WBK.G(a.Tags.GetEntryValue("Content")).ToUpper().Contains(text.ToUpper()) select a;
                    }
                }

                if (A.PropertyName == "Content" && A.SelectedOperatorType == "NotContains")
                {
                    if (A.UseRegEx)
                    {
                        enumerable = from IxtadorShape a in B where WBK.H(a) where a is IxtadorPath path && path.Closed == false where !IsRegexMatch(text, WBK.G(a.Tags.GetEntryValue("Content"))) select a;
                    }
                    else
                        enumerable = from IxtadorShape a in B where WBK.H(a) where a is IxtadorPath path && path.Closed == false where !WBK.G(a.Tags.GetEntryValue("Content")).ToUpper().Contains(text.ToUpper()) select a;
                }
            }
            else
            {
                // With D true, UseRegEx makes no difference, and the test stays a case-insensitive
                // substring test, the same as the non-regex case when D is false.
                if (A.PropertyName == "Content" && A.SelectedOperatorType == "Contains")
                {
                    if (A.UseRegEx)
                    {
                        enumerable = from IxtadorShape a in B where WBK.H(a) where a is IxtadorPath path && path.Closed == false where WBK.G(a.Tags.GetEntryValue("Content")).ToUpper().Contains(text.ToUpper()) select a;
                    }
                    else
                        enumerable = from IxtadorShape a in B where WBK.H(a) where a is IxtadorPath path && path.Closed == false where WBK.G(a.Tags.GetEntryValue("Content")).ToUpper().Contains(text.ToUpper()) select a;
                }

                if (A.PropertyName == "Content" && A.SelectedOperatorType == "NotContains")
                {
                    if (A.UseRegEx)
                    {
                        enumerable = from IxtadorShape a in B where WBK.H(a) where a is IxtadorPath path && path.Closed == false where !WBK.G(a.Tags.GetEntryValue("Content")).ToUpper().Contains(text.ToUpper()) select a;
                    }
                    else
                        enumerable = from IxtadorShape a in B where WBK.H(a) where a is IxtadorPath path && path.Closed == false where !WBK.G(a.Tags.GetEntryValue("Content")).ToUpper().Contains(text.ToUpper()) select a;
                }
            }
            return enumerable;
        }

        /// <summary>
        /// Returns false for any shape that is not Text or PathText. Otherwise it extracts the
        /// plain text from the shape's RTF into bpe and compares it, ignoring case, either for full
        /// equality (exact) or for containment. A null pattern throws NullReferenceException at
        /// ToUpper.
        /// </summary>
        bool IsTextMatch(string pattern, IxtadorShape shape, bool exact)
        {
            bool flag;

            flag = false;

            if (shape.ShapeType == IxtadorShapeType.Text || shape.ShapeType == IxtadorShapeType.PathText)
            {
                RtfParser rtfParser = new RtfParser();  //reader for pathtext and text
                // bpe must be cleared and the handler attached before ParseRtf; otherwise the
                // previous shape's text would remain in bpe, or chunks would be missed. A new
                // parser per call means the handler hears only this shape's parse.
                bpe = string.Empty;
                rtfParser.TextAppended += TextAppended;
                if (shape.ShapeType == IxtadorShapeType.Text)
                {
                    rtfParser.ParseRtf((shape as IxtadorText).Text);
                }
                else if (shape.ShapeType == IxtadorShapeType.PathText)
                {
                    rtfParser.ParseRtf((shape as IxtadorPathText).Text);
                }

                // bpe holds all the chunks the parser appended for this shape. If parsing appends
                // nothing, bpe is empty.
                if (exact)
                {
                    // For parsed text "Hello World": pattern "hello world" matches when exact is
                    // set, but "world" matches only when exact is not set. ToUpper uses the
                    // current culture.
                    if (bpe.ToUpper().Equals(pattern.ToUpper()))
                    {
                        flag = true;
                    }
                }
                else if (bpe.ToUpper().Contains(pattern.ToUpper()))
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Same extraction into bpe as IsTextMatch, but the entered text is used as a regex pattern
        /// against the whole parsed text; non-text shapes give false.
        /// </summary>
        bool IsRegexTextMatch(string pattern, IxtadorShape shape)
        {
            bool flag;

            flag = false;

            if (shape.ShapeType == IxtadorShapeType.Text || shape.ShapeType == IxtadorShapeType.PathText)
            {
                RtfParser rtfParser = new RtfParser();  //reader for pathtext and text
                bpe = string.Empty;
                rtfParser.TextAppended += TextAppended;
                if (shape.ShapeType == IxtadorShapeType.Text)
                {
                    rtfParser.ParseRtf((shape as IxtadorText).Text);
                }
                else if (shape.ShapeType == IxtadorShapeType.PathText)
                {
                    rtfParser.ParseRtf((shape as IxtadorPathText).Text);
                }

                // No RegexOptions are passed, so matching is case-sensitive, unlike IsTextMatch.
                // An empty pattern matches any text, including an empty bpe.
                if (new Regex(pattern).IsMatch(bpe))
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Compiles the pattern on every call; an invalid pattern throws ArgumentException, and a
        /// null pattern or input throws ArgumentNullException.
        /// </summary>
        private bool IsRegexMatch(string pattern, string input)
        {
            Regex regex = new Regex(pattern);
            return regex.IsMatch(input);
        }

        /// <summary>
        /// Each appended chunk is added to the text kept in bpe.
        /// </summary>
        void TextAppended(object sender, TextAppendEventArgs e)
        {
            // Chunks are joined with nothing between them, so the parser's pieces run together
            // exactly as it emits them.
            bpe += e.Text;
        }

        /// <summary>
        /// Passes the property name and operator string on unchanged, together with bpd, and
        /// returns WBK.I's answer for the shape.
        /// </summary>
        bool MatchesLocationAndSize(IxtadorShape shape, string propertyName, float value, string operatorType)
        {
            return WBK.I(shape, propertyName, value, operatorType, bpd);
        }

        /// <summary>
        /// Same pass-through as MatchesLocationAndSize, but through WBK.H; O uses it when D is
        /// true.
        /// </summary>
        bool MatchesPathLocationAndSize(IxtadorShape shape, string propertyName, float value, string operatorType)
        {
            return WBK.H(shape, propertyName, value, operatorType, bpd);
        }
    }
}
