/*
 * Reads an RTF-like string one character at a time and turns it into events: appended text,
 * appended variable names, and text-state changes such as font style, color, alignment, pictures
 * and hatch patterns. ParseRtf walks the string and buffers plain characters in mText. It hands
 * each control word to FindToken and HandleToken. AppendCharacterText flushes the buffered text
 * whenever a token, brace or hex escape interrupts it. Each brace group saves a copy of the
 * ParserState on mStack and restores it at the closing brace, raising the restored values. Color
 * and hatch tables collected in mColors and mPatterns are looked up by later tokens.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using Ixtador.Framework.Util;
using System.Drawing;
using Ixtador.Framework.Hatch;
using FontStyle = System.Drawing.FontStyle;

namespace Ixtador.Framework.Text
{
    /// <summary>
    /// RTF parsing object.
    /// </summary>
    public class RtfParser
    {
        /// <summary>
        /// Document defined colors.
        /// </summary>
        Hashtable mColors;

        /// <summary>
        /// Document defined hatch patterns.
        /// </summary>
        Hashtable mPatterns;

        /// <summary>
        /// The RTF text to parse.
        /// </summary>
        string mRtf;

        /// <summary>
        /// The current location in the rtf text.
        /// </summary>
        int mLocation;

        /// <summary>
        /// Flag indicating whether the next new-paragraph command should be appended to the text.
        /// </summary>
        bool mAppendNewParagraph;

        /// <summary>
        /// The saved parser states of the enclosing groups.
        /// </summary>
        Stack<ParserState> mStack;

        /// <summary>
        /// The character text collected since the last token.
        /// </summary>
        StringBuilder mText;

        /// <summary>
        /// The parser state of the current group.
        /// </summary>
        ParserState mState;

        /// <summary>
        /// The code page used to decode hex encoded characters.
        /// </summary>
        int mCodePage;

        /// <summary>
        /// Colors, patterns and the code page are set only here and not in ParseRtf, so they carry
        /// over when one instance parses several strings. The color and pattern tables are keyed by
        /// the int index held in the group state. A key that was never filled reads back as null.
        /// </summary>
        public RtfParser()
        {
            mStack = new Stack<ParserState>();
            mColors = new Hashtable();
            mPatterns = new Hashtable();
            mText = new StringBuilder();
            // Code page 1252 decodes \' hex escapes until a code page token replaces it. The value
            // lives for the whole parser and is not saved or restored with groups.
            mCodePage = 1252;
        }

        /// <summary>
        /// Fired when the text state (font/color/etc) changes.
        /// </summary>
        public event EventHandler<TextStateChangeEventArgs> TextStateChanged;

        /// <summary>
        /// Fired when the text has appended additional display character(s).
        /// </summary>
        public event EventHandler<TextAppendEventArgs> TextAppended;

        /// <summary>
        /// Fired when the text has appended a variable field.
        /// </summary>
        public event EventHandler<VariableAppendEventArgs> VariableAppended;

        /// <summary>
        /// These three events forward add and remove to the events declared above, so a handler
        /// attached through either name receives the same notifications.
        /// </summary>
        public event EventHandler<TextStateChangeEventArgs> OnTextStateChange { add { TextStateChanged += value; } remove { TextStateChanged -= value; } }
        public event EventHandler<TextAppendEventArgs> OnTextAppend { add { TextAppended += value; } remove { TextAppended -= value; } }
        public event EventHandler<VariableAppendEventArgs> OnVariableAppend { add { VariableAppended += value; } remove { VariableAppended -= value; } }
        /// <summary>
        /// CreateInstance and Parse wrap the constructor and ParseRtf with no extra work.
        /// </summary>
        public static RtfParser CreateInstance() { return new RtfParser(); }
        public void Parse(string rtfText) { ParseRtf(rtfText); }

        /// <summary>
        /// Fire the TextStateChanged event.
        /// </summary>
        /// <param name="prop">The property that changed.</param>
        /// <param name="val">The property's value that changed.</param>
        void RaiseTextStateChanged(TextStateProperty prop, object val)
        {
            // The raise helpers do nothing when no handler is attached, so parsing works the same
            // with or without listeners.
            if(TextStateChanged != null)
            {
                TextStateChanged(this, new TextStateChangeEventArgs(prop, val));
            }
        }

        /// <summary>
        /// Fire the TextAppended event.
        /// </summary>
        /// <param name="text">The newly appended text.</param>
        void RaiseTextAppended(string text)
        {
            if(TextAppended != null)
            {
                TextAppended(this, new TextAppendEventArgs(text));
            }
        }

        /// <summary>
        /// Fire the VariableAppended event.
        /// </summary>
        /// <param name="name">The name of the appended variable.</param>
        void RaiseVariableAppended(string name)
        {
            if(VariableAppended != null)
            {
                VariableAppended(this, new VariableAppendEventArgs(name));
            }
        }

        /// <summary>
        /// Compare character settings and raise the appropriate events.
        /// </summary>
        /// <param name="before">The previous character settings.</param>
        /// <param name="after">The new (after a RTF token) character settings.</param>
        void RaiseCSTextStateChanges(CharacterSetting before, CharacterSetting after)
        {
            // Called at a closing brace, with before as the restored outer settings and after as
            // the inner group's settings. Every property that differs is raised with the before
            // value, so listeners return to the enclosing group's formatting. HandleToken stores
            // only FontStyle, FontColor, LineSpacing and ScriptSize in mState.Characters, so
            // tokens that only raise events, such as underline or alignment, are not seen by this
            // comparison.
            if(before.FontFace != after.FontFace)
            {
                RaiseTextStateChanged(TextStateProperty.FontFace, before.FontFace);
            }

            if(before.FontStyle != after.FontStyle)
            {
                RaiseTextStateChanged(TextStateProperty.FontStyle, before.FontStyle);
            }

            if(before.TextHeight != after.TextHeight)
            {
                RaiseTextStateChanged(TextStateProperty.TextHeight, before.TextHeight);
            }

            if(before.Indent != after.Indent)
            {
                RaiseTextStateChanged(TextStateProperty.Indent, before.Indent);
            }

            if(before.SpaceAfter != after.SpaceAfter)
            {
                RaiseTextStateChanged(TextStateProperty.SpaceAfter, before.SpaceAfter);
            }

            if(before.SpaceBefore != after.SpaceBefore)
            {
                RaiseTextStateChanged(TextStateProperty.SpaceBefore, before.SpaceBefore);
            }

            if(before.LineSpacing != after.LineSpacing)
            {
                RaiseTextStateChanged(TextStateProperty.LineSpacing, before.LineSpacing);
            }

            if(before.HorizontalAlign != after.HorizontalAlign)
            {
                RaiseTextStateChanged(TextStateProperty.HorizontalAlign, before.HorizontalAlign);
            }

            if(before.LocalVerticalAlign != after.LocalVerticalAlign)
            {
                RaiseTextStateChanged(TextStateProperty.LocalVerticalAlign, before.LocalVerticalAlign);
            }

            if(before.KerningThreshold != after.KerningThreshold)
            {
                RaiseTextStateChanged(TextStateProperty.KerningThreshold, before.KerningThreshold);
            }

            if(before.FontColor != after.FontColor)
            {
                RaiseTextStateChanged(TextStateProperty.FontColor, before.FontColor);
            }

            if(before.IsSubscript != after.IsSubscript)
            {
                RaiseTextStateChanged(TextStateProperty.IsSubscript, before.IsSubscript);
            }

            if(before.IsSuperscript != after.IsSuperscript)
            {
                RaiseTextStateChanged(TextStateProperty.IsSuperscript, before.IsSuperscript);
            }

            if(before.Underline != after.Underline)
            {
                RaiseTextStateChanged(TextStateProperty.Underline, before.Underline);
            }

            if(before.Overline != after.Overline)
            {
                RaiseTextStateChanged(TextStateProperty.Overline, before.Overline);
            }

            if(before.ScriptOffset != after.ScriptOffset)
            {
                RaiseTextStateChanged(TextStateProperty.ScriptOffset, before.ScriptOffset);
            }

            if(before.ScriptSize != after.ScriptSize)
            {
                RaiseTextStateChanged(TextStateProperty.ScriptSize, before.ScriptSize);
            }

            // The static object.Equals compares the back colors by value and accepts null on
            // either side.
            if(!Equals(before.BackColor, after.BackColor))
            {
                RaiseTextStateChanged(TextStateProperty.BackColor, before.BackColor);
            }

            if(!Equals(before.TextBackColor, after.TextBackColor))
            {
                // A text back color change is raised as two events: TextBackColor cleared with
                // null, then HighlightTextBackColor carrying the restored value.
                RaiseTextStateChanged(TextStateProperty.TextBackColor, null);
                RaiseTextStateChanged(TextStateProperty.HighlightTextBackColor, before.TextBackColor);
            }
        }

        /// <summary>
        /// Determines whether the text sorts after any of the reference values.
        /// </summary>
        /// <param name="s">The text to check.</param>
        /// <returns>True if the text sorts after one of the reference values.</returns>
        static bool IsAVersion(string s)
        {
            // Together the three checks mean s sorts at or before "5". In that case the answer is
            // whether s sorts after "4"; otherwise it is true. So the result is true exactly when
            // s sorts after "4" ordinally, ignoring case: "4" and "255,0,0" give false, while "40"
            // and "red" give true.
            if (String.Compare(s, "7", StringComparison.OrdinalIgnoreCase) <= 0
                && String.Compare(s, "6", StringComparison.OrdinalIgnoreCase) <= 0
                && String.Compare(s, "5", StringComparison.OrdinalIgnoreCase) <= 0)
                return String.Compare(s, "4", StringComparison.OrdinalIgnoreCase) > 0;

            return true;
        }

        /// <summary>
        /// Handle the parsing of character text (not rtf tokens) that should be arbitrarily appended to the current text stream.
        /// </summary>
        /// <param name="text"></param>
        void AppendCharacterText(StringBuilder text)
        {
            // Flushes the buffer according to the current section. Only ColorTable, Picture,
            // VariableName and Body use the text, and the buffer is emptied at the end in every
            // section. Text in font tables, style sheets, info, hatch, ignored or unknown sections
            // is therefore dropped.
            if (RtfSectionTypes.ColorTable == mState.SectionType)
            {
                if (text.Length > 0)
                {
                    // BitsPerPix holds the index set by the last color index or stripe token in
                    // this group, 0 if none. A negative index stores nothing.
                    if (mState.BitsPerPix >= 0)
                    {
                        // The entry is created empty and then overwritten with the final string
                        // below, so a later entry for the same index replaces the earlier one.
                        if (mColors.ContainsKey(mState.BitsPerPix) == false)
                            mColors.Add(mState.BitsPerPix, string.Empty);

                        string cssAerostr2 = text.ToString();
                        // Trailing semicolons are trimmed, so "255,0,0;" is stored as "255,0,0".
                        string cssAerostr = cssAerostr2.TrimEnd(new char[] { ';' });

                        // Only values that sort after "4" are validated. An entry starting with a
                        // digit below 4, or with a symbol such as '#', is stored as it stands.
                        if (IsAVersion(cssAerostr))
                        {
                            // A value that fails IsAColor is replaced by the message text, and
                            // that message becomes the color stored for this index.
                            if (UtilString.IsAColor(cssAerostr) == false)
                            {
                                object[] fmtParams2 = { Environment.NewLine, cssAerostr };
                                cssAerostr = String.Format(CultureInfo.CurrentCulture, "Invalid Color Format:{0}{1}", fmtParams2);
                            }
                            else if (UtilString.IsAnRGBColor(cssAerostr) == false)
                            {
                                // A value that passes IsAColor but not IsAnRGBColor is run through
                                // ResultsFromRGBColor with the message prefix. The formatted
                                // string replaces the value only if it itself passes IsAnRGBColor;
                                // otherwise the trimmed value is kept.
                                string resultsColor = String.Format(CultureInfo.CurrentCulture, "Invalid Color Format:{0}{1}", Environment.NewLine, UtilString.ResultsFromRGBColor(cssAerostr));
                                if (UtilString.IsAnRGBColor(resultsColor) == true)
                                    cssAerostr = resultsColor;
                            }
                        }

                        // Stored as a string. The color index token and the closing-brace restore
                        // both read it back with a string cast.
                        mColors[mState.BitsPerPix] = cssAerostr;
                    }
                }
            }
            else if (RtfSectionTypes.Picture == mState.SectionType)
            {
                // Each pair of buffered characters is one hex byte, so the buffer needs an even
                // number of hex digits: "0A1F" gives bytes 10 and 31.
                byte[] byteVals = new byte[text.Length / 2];
                for (int i = 0; i < text.Length; i += 2)
                {
                    string val = string.Format(CultureInfo.CurrentCulture, "{0}{1}", text[i], text[i + 1]);
                    byteVals[i / 2] = (byte)Int32.Parse(val, NumberStyles.AllowHexSpecifier, CultureInfo.CurrentCulture);
                }

                // The bytes are read as a PropertyExtender in the Version1007 layout and raised as
                // the Extender property. The parser keeps none of it.
                MemoryStream mem = new MemoryStream(byteVals);
                System.IO.BinaryReader reader = new System.IO.BinaryReader(mem);
                Ixtador.Framework.Shapes.IPropertyExtender pictureExt = new Ixtador.Framework.Shapes.PropertyExtender();
                ((Ixtador.Framework.Shapes.PropertyExtender)pictureExt).Deserialize(reader, Ixtador.Framework.IxtadorVersion.Version1007);
                this.RaiseTextStateChanged(TextStateProperty.Extender, pictureExt);
            }
            else if (RtfSectionTypes.VariableName == mState.SectionType)
            {
                if (text.Length > 0)
                {
                    // A paragraph break left pending by the new-paragraph token is raised as its
                    // own newline before the variable. The flag is cleared so the break is written
                    // only once.
                    if (mAppendNewParagraph)
                    {
                        this.RaiseTextAppended(Ixtador.Framework.Util.Constants.NewLine);
                        mAppendNewParagraph = false;

                        RaiseVariableAppended(text.ToString());
                    }
                    else
                    {
                        RaiseVariableAppended(text.ToString());
                    }
                }
            }
            else if (RtfSectionTypes.Body == mState.SectionType)
            {
                if (text.Length > 0)
                {
                    if (mAppendNewParagraph)
                    {
                        // For body text the pending newline is prefixed to the text in a single
                        // append event, so "Hi" after a paragraph token is raised as NewLine plus
                        // "Hi".
                        this.RaiseTextAppended(Ixtador.Framework.Util.Constants.NewLine + text.ToString());
                        mAppendNewParagraph = false;
                    }
                    else
                    {
                        this.RaiseTextAppended(text.ToString());
                    }
                }
            }
            // Clearing here is what lets every caller flush and then reuse mText. Without it, the
            // same characters would be raised again at the next flush.
            text.Remove(0, text.Length);
        }

        /// <summary>
        /// Locate and parse the intended token at the current location.
        /// </summary>
        void ParseText()
        {
            // Called with mLocation on a backslash. FindToken leaves mLocation one before the next
            // unread character, because ParseRtf's loop adds one after each step.
            string token = string.Empty;
            string param = string.Empty;
            this.FindToken(ref token, ref param);
            this.HandleToken(token, param);
        }

        /// <summary>
        /// Find the Token at the current location.
        /// </summary>
        /// <param name="token">The token at the mLocation.</param>
        /// <param name="param">The parameter for the token at the mLocation.</param>
        void FindToken(ref string token, ref string param)
        {
            // The token string keeps its leading backslash, since it is cut from start. For "\b
            // Hi" the token is "\b", ParseParam returns an empty parameter and consumes the space,
            // and the main loop resumes at 'H'.
            int start = mLocation;
            mLocation += 1; //skip past \

            //get the token
            while (true)
            {
                char c = mRtf.Chr(mLocation);
                // A further backslash is stepped over and becomes part of the token text, because
                // the substring runs from start.
                if (c == '\\') //should not occur
                {
                    mLocation += 1;
                }
                else
                {
                    // Stopping at Constants.EscBrace returns without stepping back, so the main
                    // loop's increment passes over that character.
                    if (c == Constants.EscBrace)
                    {
                        token = mRtf.Substring(start, mLocation - start);
                        return;
                    }
                    if (c == ' ' || c.IsNumberOrMinus())
                    {
                        token = mRtf.Substring(start, mLocation - start);
                        param = this.ParseParam();
                        // ParseParam leaves mLocation on the delimiter or, after a space, just
                        // past it. Stepping back one lets the main loop's increment land there.
                        mLocation -= 1; //skip the delimiter
                        return;
                    }
                    if (char.IsLetterOrDigit(c) == false) //other characters
                    {
                        token = mRtf.Substring(start, mLocation - start);
                        // Any other character that is not a letter or digit, such as a semicolon,
                        // ends the token with no parameter. Stepping back makes the main loop
                        // handle that character next.
                        mLocation -= 1; //skip the delimiter
                        return;
                    }
                }
                mLocation += 1;
            }
        }

        /// <summary>
        /// Take information from parsed token and set it accordingly.
        /// </summary>
        /// <param name="token">The parsed token.</param>
        /// <param name="param">The parameter for the parsed token.</param>
        void HandleToken(string token, string param)
        {
            // Matching is on the exact token text cut by FindToken, backslash included. Anything
            // no case matches goes to HandleHatchToken and then to the ignore check.
            switch (token)
            {
                //text formatting per line
                case Constants.BoldStart:
                    // No parameter or the on value sets bold, and the off value clears it. Any
                    // other parameter leaves the style unchanged, yet the event is still raised
                    // with the current style.
                    if (string.IsNullOrEmpty(param) || String.Compare(param, Constants.ToggleOn) == 0)
                    {
                        mState.Characters.FontStyle |= FontStyle.Bold;
                    }
                    else if (String.Compare(param, Constants.ToggleOff) == 0)
                    {
                        mState.Characters.FontStyle &= ~FontStyle.Bold;
                    }
                    this.RaiseTextStateChanged(TextStateProperty.FontStyle, mState.Characters.FontStyle);
                    break;
                case Constants.ItalicStart:
                    if (string.IsNullOrEmpty(param) || String.Compare(param, Constants.ToggleOn) == 0)
                    {
                        mState.Characters.FontStyle |= FontStyle.Italic;
                    }
                    else if (String.Compare(param, Constants.ToggleOff) == 0)
                    {
                        mState.Characters.FontStyle &= ~FontStyle.Italic;
                    }

                    this.RaiseTextStateChanged(TextStateProperty.FontStyle, mState.Characters.FontStyle);
                    break;
                case Constants.ColorIndex:
                    int colorIdx;
                    // The index is remembered in BitsPerPix in every section. In the color table
                    // it picks the entry that the next text fills; elsewhere it also sets the font
                    // color. An index not yet in the table gives a null color.
                    if (string.IsNullOrEmpty(param) == false
                        && Int32.TryParse(param, out colorIdx) == true)
                    {
                        mState.BitsPerPix = colorIdx;
                        mState.Characters.FontColor = (string)mColors[colorIdx];
                        // Only the body announces the new color. Other sections update the state
                        // silently.
                        if (RtfSectionTypes.Body == mState.SectionType)
                        {
                            this.RaiseTextStateChanged(TextStateProperty.FontColor, mColors[colorIdx]);
                        }
                    }
                    break;
                case Constants.LineSpacingExact:
                    // The parameter is eight hex digits holding a float, decoded by GetFloat.
                    float exactSpacing = GetFloat(param);
                    mState.Characters.LineSpacing = exactSpacing;
                    this.RaiseTextStateChanged(TextStateProperty.LineSpacing, exactSpacing);
                    break;
                case Constants.LineSpacing:
                    int ls;
                    bool found = Int32.TryParse(param, out ls);
                    // The parameter is divided by 20 and then by 240, so 480 becomes 0.1. An
                    // unparsable parameter gives 0.
                    mState.Characters.LineSpacing = ls / 20f / 240f;
                    this.RaiseTextStateChanged(TextStateProperty.LineSpacing, ls / 20f / 240f);
                    break;
                case Constants.NewParagraph:
                    // A break still pending is an empty line, so it is written before this one waits.
                    if (mAppendNewParagraph)
                        this.RaiseTextAppended(Constants.NewLine);
                    // The break is held back and emitted with the next body text or variable. A
                    // break still pending when parsing stops raises no event.
                    mAppendNewParagraph = true;
                    break;
                case Constants.MarkingOrderId:
                    this.RaiseTextStateChanged(TextStateProperty.MarkingOrderIdProps, null);
                    break;
                case Constants.FontTable:
                    // Section tokens change only the current group's state, so the enclosing
                    // section comes back when the closing brace restores the saved state.
                    mState.SectionType = RtfSectionTypes.FontTable;
                    break;
                case Constants.Stripe:
                    int tag;

                    // The stripe parameter shares BitsPerPix with the color index, so it also
                    // picks which color table entry the next text fills. An unparsable parameter
                    // leaves the index unchanged.
                    if (Int32.TryParse(param, out tag) == true)
                        mState.BitsPerPix = tag;

                    break;
                case Constants.ColorTable:
                    mState.SectionType = RtfSectionTypes.ColorTable;
                    break;
                case Constants.StyleSheet:
                    mState.SectionType = RtfSectionTypes.StyleSheet;
                    break;
                case Constants.Info:
                    mState.SectionType = RtfSectionTypes.Info;
                    break;
                case Constants.PictureTag:
                    mState.SectionType = RtfSectionTypes.Picture;
                    break;
                case Constants.ScaleSize:
                    int sc;
                    bool t5 = Int32.TryParse(param, out sc);

                    // Percent becomes a fraction, so 150 gives 1.5. An unparsable parameter gives
                    // 0.
                    this.RaiseTextStateChanged(TextStateProperty.ScaleProp, sc / 100f);
                    break;
                case Constants.NewTab:
                    // The tab is raised directly and ignores a pending paragraph break, so a tab
                    // right after the paragraph token is raised before that break.
                    this.RaiseTextAppended(Constants.Tab);
                    break;
                case Constants.AlignLeft:
                    // Alignment tokens only raise events and are not stored in mState.Characters,
                    // so a closing brace does not revert them.
                    this.RaiseTextStateChanged(TextStateProperty.HorizontalAlign, Ixtador.Framework.Util.TextHorizontalAlign.Left);
                    break;
                case Constants.AlignCenter:
                    this.RaiseTextStateChanged(TextStateProperty.HorizontalAlign, Ixtador.Framework.Util.TextHorizontalAlign.Center);
                    break;
                case Constants.AlignRight:
                    this.RaiseTextStateChanged(TextStateProperty.HorizontalAlign, Ixtador.Framework.Util.TextHorizontalAlign.Right);
                    break;
                case Constants.TopLocAlign:
                    this.RaiseTextStateChanged(TextStateProperty.LocalVerticalAlign, Ixtador.Framework.Util.TextVerticalAlign.Top);
                    break;
                case Constants.BottomLocAlign:
                    this.RaiseTextStateChanged(TextStateProperty.LocalVerticalAlign, Ixtador.Framework.Util.TextVerticalAlign.Bottom);
                    break;
                case Constants.MidLocAlign:
                    this.RaiseTextStateChanged(TextStateProperty.LocalVerticalAlign, Ixtador.Framework.Util.TextVerticalAlign.Center);
                    break;
                case Constants.OffSetX:
                    int x;
                    bool t6 = Int32.TryParse(param, out x);
                    // Offsets are divided by 65536 and then by 100, so 6553600 gives 1.0. An
                    // unparsable parameter gives 0.
                    this.RaiseTextStateChanged(TextStateProperty.OffsetX, x / 65536f / 100f);
                    break;
                case Constants.OffSetY:
                    int y;
                    Int32.TryParse(param, out y);

                    this.RaiseTextStateChanged(TextStateProperty.OffsetY, y / 65536f / 100f);
                    break;
                case Constants.Rotation:
                    // The rotation is a hex-encoded float decoded by GetFloat, and the raw value
                    // is raised as it stands.
                    float r = GetFloat(param);

                    this.RaiseTextStateChanged(TextStateProperty.CharacterRotation, r);
                    break;
                case Constants.Underline:
                    // Same toggle rule as bold. However, a parameter that is neither on nor off
                    // raises nothing here.
                    if (String.Compare(param, Constants.ToggleOn) == 0 || string.IsNullOrEmpty(param))
                    {
                        this.RaiseTextStateChanged(TextStateProperty.Underline, true);
                    }
                    else if (String.Compare(param, Constants.ToggleOff) == 0)
                    {
                        this.RaiseTextStateChanged(TextStateProperty.Underline, false);
                    }
                    break;
                case Constants.SpaceAfter:
                    float af = GetFloat(param);
                    this.RaiseTextStateChanged(TextStateProperty.SpaceAfter, af);
                    break;
                case Constants.SpaceBefore:
                    float bf = GetFloat(param);
                    this.RaiseTextStateChanged(TextStateProperty.SpaceBefore, bf);
                    break;
                case Constants.IndentFirst:
                    float frstLn = GetFloat(param);
                    this.RaiseTextStateChanged(TextStateProperty.Indent, frstLn);
                    break;
                case Constants.KernPoints:
                    float kern = GetFloat(param);
                    this.RaiseTextStateChanged(TextStateProperty.KerningThreshold, kern);
                    break;
                case Constants.Overline:
                    if (String.Compare(param, Constants.ToggleOn) == 0 || string.IsNullOrEmpty(param))
                    {
                        this.RaiseTextStateChanged(TextStateProperty.Overline, true);
                    }
                    else if (String.Compare(param, Constants.ToggleOff) == 0)
                    {
                        this.RaiseTextStateChanged(TextStateProperty.Overline, false);
                    }
                    break;
                case Constants.Mirror:
                    int mirror;
                    bool t7 = Int32.TryParse(param, out mirror);
                    // Zero or an unparsable parameter turns mirroring off. Any other number turns
                    // it on.
                    if (mirror == 0)
                    {
                        this.RaiseTextStateChanged(TextStateProperty.Mirror, false);
                    }
                    else
                    {
                        this.RaiseTextStateChanged(TextStateProperty.Mirror, true);
                    }
                    break;
                case Constants.ScriptSize:
                    int so;
                    bool t2 = Int32.TryParse(param, out so);

                    // This token and the next both set subscript and raise the parsed offset,
                    // scaled like the X and Y offsets, before the script size.
                    mState.Characters.ScriptSize = TextScript.Subscript;
                    this.RaiseTextStateChanged(TextStateProperty.ScriptOffset, so / 65536f / 100f);
                    this.RaiseTextStateChanged(TextStateProperty.ScriptSize, TextScript.Subscript);
                    break;
                case Constants.Subscript:
                    int b2;
                    bool t3 = Int32.TryParse(param, out b2);

                    mState.Characters.ScriptSize = TextScript.Subscript;
                    this.RaiseTextStateChanged(TextStateProperty.ScriptOffset, b2 / 65536f / 100f);
                    this.RaiseTextStateChanged(TextStateProperty.ScriptSize, TextScript.Subscript);
                    break;
                case Constants.Superscript:
                    // Superscript raises no offset, so the listener keeps whatever offset was last
                    // raised.
                    mState.Characters.ScriptSize = TextScript.Superscript;
                    this.RaiseTextStateChanged(TextStateProperty.ScriptSize, TextScript.Superscript);
                    break;
                case Constants.SubscriptOn:
                    mState.Characters.ScriptSize = TextScript.Subscript;
                    this.RaiseTextStateChanged(TextStateProperty.ScriptSize, TextScript.Subscript);
                    break;
                case Constants.NoScript:
                    mState.Characters.ScriptSize = TextScript.NoScript;
                    this.RaiseTextStateChanged(TextStateProperty.ScriptSize, TextScript.NoScript);
                    break;

                case Constants.ScaleX:
                    // The scale tokens all take hex-encoded floats and only raise events, storing
                    // nothing in the group state.
                    this.RaiseTextStateChanged(TextStateProperty.CharacterScaleX, GetFloat(param));
                    break;
                case Constants.ScaleY:
                    this.RaiseTextStateChanged(TextStateProperty.CharacterScaleY, GetFloat(param));
                    break;

                case Constants.ScaleW:
                    this.RaiseTextStateChanged(TextStateProperty.ScaleWidth, GetFloat(param));
                    break;
                case Constants.ScaleH:
                    this.RaiseTextStateChanged(TextStateProperty.ScaleHeight, GetFloat(param));
                    break;
                case Constants.VariableTag:
                    // Text in this group is raised through VariableAppended instead of as display
                    // text.
                    mState.SectionType = RtfSectionTypes.VariableName;
                    break;
                case Constants.MarkingOrderStates:
                    if (String.Compare(param, Constants.ToggleOn) == 0 || string.IsNullOrEmpty(param))
                    {
                        this.RaiseTextStateChanged(TextStateProperty.MarkingOrderStateProps, MarkingOrder.Forward);
                    }
                    else if (String.Compare(param, Constants.ToggleOff) == 0)
                    {
                        this.RaiseTextStateChanged(TextStateProperty.MarkingOrderStateProps, MarkingOrder.Reverse);
                    }
                    break;
                case Constants.MarkingOrderName:
                    // Only the single character after the first is used as the enum name, parsed
                    // ignoring case. Enum.Parse throws ArgumentException when that text names no
                    // MarkingOrder member.
                    if (param.StartsWith(Constants.MarkingOrderPrefix))
                    {
                        string orderName = param.Substring(1, 1);
                        object order = Enum.Parse(typeof(MarkingOrder), orderName, true);
                        if (order is MarkingOrder)
                        {
                            this.RaiseTextStateChanged(TextStateProperty.MarkingOrderStateProps, (MarkingOrder)order);
                        }
                    }
                    break;
                case Constants.RtfHeader:
                    // A new ParserState starts as Unknown, so all text is dropped until this token
                    // switches the section to Body.
                    mState.SectionType = RtfSectionTypes.Body;
                    break;
                case Constants.UnicodeToken:
                    if (param != null)
                    {
                        // The parameter is the decimal code of the character. Int32.Parse throws
                        // FormatException on an empty or non-numeric parameter. The character
                        // joins the buffered text without a flush.
                        char unicodeChar = (char)Int32.Parse(param, NumberStyles.Integer, CultureInfo.CurrentCulture);
                        mText.Append(unicodeChar);
                        // This skips the fallback characters counted by Tag, and Max and Min keep
                        // the jump between zero and the end of the string. Because mLocation sits
                        // one before the next unread character, a count of 1 moves onto the first
                        // fallback character, and the main loop's increment passes it.
                        mLocation += Math.Max(0, Math.Min(mState.Tag, mRtf.Length - mLocation));
                    }
                    break;
                case Constants.UnicodeSkip:
                    if (param != null)
                    {
                        int skip;
                        // Only non-negative counts are kept. The count belongs to the group state
                        // and ends with the group. A new ParserState starts at 0, so nothing is
                        // skipped until this token appears.
                        if (Int32.TryParse(param, NumberStyles.Integer, CultureInfo.CurrentCulture, out skip) && skip >= 0)
                            mState.Tag = skip;
                    }
                    break;
                case Constants.CodePage:
                    int codePage;
                    // The code page is parser-wide, not per group, and applies to the next \'
                    // escape. A negative or unparsable value is ignored.
                    if (Int32.TryParse(param, out codePage) == true && codePage >= 0)
                        mCodePage = codePage;
                    break;
                default:
                    // Hatch tokens are tried first. A token that is neither a hatch token nor the
                    // ignore token has no effect.
                    if (!HandleHatchToken(token, param))
                    {
                        if (String.Equals(token, Constants.IgnoreToken, StringComparison.OrdinalIgnoreCase))
                        {
                            // Setting Ignore discards text for the rest of this group and its
                            // nested groups.
                            mState.SectionType = RtfSectionTypes.Ignore;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Handle Tokens for parsing the hatch definitions & their parameters.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        bool HandleHatchToken(string token, string param)
        {
            // Returns false only from the default case, which tells HandleToken to go on to the
            // ignore check.
            bool handled = true;

            switch (token)
            {
                case Constants.HatchList:
                    mState.SectionType = RtfSectionTypes.HatchTable;
                    break;

                case Constants.Definition:
                    int definition;
                    // The definition number becomes the key under which the next pattern token
                    // stores its pattern, and which the parameter tokens after it edit.
                    if (string.IsNullOrEmpty(param) == false && Int32.TryParse(param, out definition) == true)
                        mState.HatchType = definition;
                    break;

                case Constants.StripeHatch:
                    // Creating a pattern replaces any earlier one under the same key. The
                    // parameter tokens below cast the stored entry to the line type, so this token
                    // must come first for the same definition or those casts fail.
                    HatchPattern linePattern = (HatchPatternLine)Ixtador.Framework.Factory.HatchPatternFactory.Create(Ixtador.Framework.Hatch.HatchingStyle.Line);

                    if (mPatterns.ContainsKey(mState.HatchType))
                        mPatterns[mState.HatchType] = linePattern;
                    else
                        mPatterns.Add(mState.HatchType, linePattern);
                    break;

                case Constants.StripeHatchType:
                    // The base type is used here, so this parameter applies to any pattern kind.
                    // The integer comes from GetIntParam, which gives 0 for text it cannot parse.
                    HatchPattern pattern = mPatterns[mState.HatchType] as HatchPattern;
                    pattern.ApplyParam(GetIntParam(param));
                    break;

                // Float parameters in this switch are eight hex digits read by GetFloat. Integer
                // parameters use GetIntParam.
                case Constants.HatchOffsetX:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).OffsetX = GetFloat(param);
                    break;

                case Constants.HatchOffsetY:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).OffsetY = GetFloat(param);
                    break;

                case Constants.HatchOffsetStartX:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).OffsetStartX = GetFloat(param);
                    break;

                case Constants.HatchOffsetStartY:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).OffsetStartY = GetFloat(param);
                    break;

                // The integer is cast straight to the enum. C# allows casting any int to an enum,
                // so an undefined number still becomes a value.
                case Constants.HatchGapDirection:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).BorderGapDirection = (HatchLineBorderGapDirection)GetIntParam(param);
                    break;

                case Constants.HatchLineStyle:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).LineStyle = (HatchLineStyle)GetIntParam(param);
                    break;

                case Constants.HatchCornerStyle:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).CornerStyle = (HatchCornerStyle)GetIntParam(param);
                    break;

                case Constants.HatchOffsetAlgorithm:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).OffsetAlgorithm = (HatchOffsetAlgorithm)GetIntParam(param);
                    break;

                case Constants.HatchGap:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).BorderGap = GetFloat(param);
                    break;

                case Constants.HatchBackgroundType:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).OffsetTo = GetIntParam(param);
                    break;

                case Constants.HatchDrawUnits:
                    // Zero, and therefore also an unparsable parameter, sets DrawUsingPixels to
                    // true. Any other number sets it to false.
                    int val1 = GetIntParam(param);
                    if (val1 == 0)
                        ((HatchPatternLine)mPatterns[mState.HatchType]).DrawUsingPixels = true;
                    else
                        ((HatchPatternLine)mPatterns[mState.HatchType]).DrawUsingPixels = false;
                    break;

                case Constants.HatchDrawFillBorder:
                    // As with draw units, zero or unparsable text sets DrawBorder to true and any
                    // other number sets it to false.
                    int val2 = GetIntParam(param);
                    if (val2 == 0)
                        ((HatchPatternLine)mPatterns[mState.HatchType]).DrawBorder = true;
                    else
                        ((HatchPatternLine)mPatterns[mState.HatchType]).DrawBorder = false;
                    break;

                case Constants.HatchSpacing:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).Spacing = GetFloat(param);
                    break;

                case Constants.HatchAngle:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).Angle = GetFloat(param);
                    break;

                case Constants.HatchLineCount:
                    ((HatchPatternLine)mPatterns[mState.HatchType]).LineCount = GetIntParam(param);
                    break;

                case Constants.OffsetHatch:
                    // Offset patterns follow the same order: this token must precede the offset
                    // parameter tokens for the same definition, whose casts expect this type.
                    HatchPattern patternOffset = (HatchPatternOffset)Ixtador.Framework.Factory.HatchPatternFactory.Create(Ixtador.Framework.Hatch.HatchingStyle.Offset);
                    if (mPatterns.ContainsKey(mState.HatchType))
                        mPatterns[mState.HatchType] = patternOffset;
                    else
                        mPatterns.Add(mState.HatchType, patternOffset);
                    break;

                case Constants.HatchOffsetFillAlgorithm:
                    ((HatchPatternOffset)mPatterns[mState.HatchType]).OffsetAlgorithm = (HatchOffsetAlgorithm)GetIntParam(param);
                    break;

                case Constants.HatchOffsetFillCornerStyle:
                    ((HatchPatternOffset)mPatterns[mState.HatchType]).CornerStyle = (HatchCornerStyle)GetIntParam(param);
                    break;

                case Constants.HatchOffsetFillStyle:
                    ((HatchPatternOffset)mPatterns[mState.HatchType]).OffsetStyle = (HatchOffsetStyle)GetIntParam(param);
                    break;

                case Constants.HatchOffsetValue:
                    ((HatchPatternOffset)mPatterns[mState.HatchType]).OffsetGap = GetFloat(param);
                    break;

                case Constants.HatchOffsetBackgroundType:
                    ((HatchPatternOffset)mPatterns[mState.HatchType]).OffsetTo = GetIntParam(param);
                    break;

                case Constants.HatchOffsetInward:
                    // Zero or unparsable text makes the offset inward. Any other number makes it
                    // outward.
                    int val3 = GetIntParam(param);
                    if (val3 == 0)
                        ((HatchPatternOffset)mPatterns[mState.HatchType]).Inward = true;
                    else
                        ((HatchPatternOffset)mPatterns[mState.HatchType]).Inward = false;
                    break;

                case Constants.HelixScale:
                    // Helix parameter tokens cast to the helix type, so this token must come first
                    // for the same definition.
                    HatchPattern helix = (HatchPatternHelix)Ixtador.Framework.Factory.HatchPatternFactory.Create(Ixtador.Framework.Hatch.HatchingStyle.Helix);
                    if (mPatterns.ContainsKey(mState.HatchType))
                        mPatterns[mState.HatchType] = helix;
                    else
                        mPatterns.Add(mState.HatchType, helix);
                    break;

                case Constants.HatchHelixAlgorithm:
                    ((HatchPatternHelix)mPatterns[mState.HatchType]).OffsetAlgorithm = (HatchOffsetAlgorithm)GetIntParam(param);
                    break;

                case Constants.HatchHelixCornerStyle:
                    ((HatchPatternHelix)mPatterns[mState.HatchType]).CornerStyle = (HatchCornerStyle)GetIntParam(param);
                    break;

                case Constants.HatchHelixStyle:
                    ((HatchPatternHelix)mPatterns[mState.HatchType]).HelixStyle = (HelixStyle)GetIntParam(param);
                    break;

                case Constants.HatchHelixValue:
                    ((HatchPatternHelix)mPatterns[mState.HatchType]).HelixGap = GetFloat(param);
                    break;

                case Constants.HatchHelixBackgroundType:
                    ((HatchPatternHelix)mPatterns[mState.HatchType]).OffsetTo = GetIntParam(param);
                    break;

                case Constants.HelixReverse:
                    bool bol = false;
                    // Any nonzero parameter passes true to ReversePatternDirection. Zero or
                    // unparsable text passes false.
                    if (GetIntParam(param) != 0)
                        bol = true;

                    HatchManager.ReversePatternDirection((HatchPattern)mPatterns[mState.HatchType], bol);
                    break;

                case Constants.OffsetInOut:
                    // The in-out parameter tokens below cast to this type, so this token must come
                    // first for the same definition.
                    HatchPattern patternOffsetInOut = (HatchPatternOffsetInOut)Ixtador.Framework.Factory.HatchPatternFactory.Create(Ixtador.Framework.Hatch.HatchingStyle.OffsetInOut);
                    if (mPatterns.ContainsKey(mState.HatchType))
                        mPatterns[mState.HatchType] = patternOffsetInOut;
                    else
                        mPatterns.Add(mState.HatchType, patternOffsetInOut);
                    break;

                case Constants.HatchOffsetInOutAlgorithm:
                    ((HatchPatternOffsetInOut)mPatterns[mState.HatchType]).OffsetAlgorithm = (HatchOffsetAlgorithm)GetIntParam(param);
                    break;

                case Constants.HatchOffsetInOutCornerStyle:
                    ((HatchPatternOffsetInOut)mPatterns[mState.HatchType]).CornerStyle = (HatchCornerStyle)GetIntParam(param);
                    break;

                case Constants.HatchOffsetInOutRecurse:
                    ((HatchPatternOffsetInOut)mPatterns[mState.HatchType]).Recurse = GetIntParam(param);
                    break;

                case Constants.HatchOffsetInOutMinSize:
                    ((HatchPatternOffsetInOut)mPatterns[mState.HatchType]).MinSize = GetFloat(param);
                    break;

                // The angle is read here as an integer, unlike the float angle of line patterns.
                case Constants.HatchOffsetInOutAngle:
                    ((HatchPatternOffsetInOut)mPatterns[mState.HatchType]).Angle = GetIntParam(param);
                    break;

                case Constants.HatchOffsetInOutScale:
                    ((HatchPatternOffsetInOut)mPatterns[mState.HatchType]).ScaleFactor = GetFloat(param);
                    break;

                case Constants.HatchOffsetInOutBackgroundType:
                    ((HatchPatternOffsetInOut)mPatterns[mState.HatchType]).OffsetTo = GetIntParam(param);
                    break;

                case Constants.NoHatchTag:
                    // Raises a clear with no value. Definitions already stored in mPatterns are
                    // kept.
                    this.RaiseTextStateChanged(TextStateProperty.HatchPatternClear, null);
                    break;

                case Constants.HatchArray:
                    var patterns = new List<HatchPattern>();
                    int hatchDefId = 0;
                    // The parameter is read as two-character decimal ids, so "0103" selects
                    // definitions 1 and 3. A pair that does not parse is skipped. The length must
                    // be even or the last Substring runs past the end.
                    for (int i = 0; i < param.Length; i += 2)
                    {
                        if (Int32.TryParse(param.Substring(i, 2), out hatchDefId) == true)
                        {
                            // Each selected id must already be in mPatterns, and the pattern's
                            // Clone is what gets raised.
                            patterns.Add(((HatchPattern)mPatterns[hatchDefId]).Clone());
                        }
                    }

                    // The list is raised even when no id was selected.
                    this.RaiseTextStateChanged(TextStateProperty.HatchPatterns, patterns);
                    break;

                default:
                    handled = false;
                    break;
            }
            return handled;
        }

        private static int GetIntParam(string param) 
        {
            // Int32.TryParse leaves 0 on failure, so null, empty or non-numeric parameters all
            // give 0.
            int val=0;
            bool t1 = Int32.TryParse(param, out val);
            return val;
        }

        private static float GetFloat(string param) 
        {
            // Four hex pairs from the first eight characters become bytes in the order written,
            // and BinaryReader.ReadSingle reads them as a little-endian IEEE float: "0000803F"
            // gives 1.0. The parameter needs at least eight characters or Substring throws. A pair
            // that does not parse becomes byte 0.
            byte[] bytes = new byte[4];
            int dest = 0;

            //extract 2 character pairs
            for (int dex = 0; dex < 4; dex += 1)
            {
                bool parsed = Int32.TryParse(param.Substring(dex * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out dest);
                bytes[dex] = (byte)dest;
            }

            var stream = new MemoryStream(bytes);
            var reader = new BinaryReader(stream);

            var result = reader.ReadSingle();

            stream.Close();
            reader.Close();

            return result;
        }

        /// <summary>
        /// Parse the token parameter.
        /// </summary>
        /// <returns>The token parameter if one is present.</returns>
        string ParseParam()
        {
            // Called with mLocation on the first parameter character. Letters are accepted as well
            // as digits, which lets hex parameters such as "0000803F" through. A leading minus is
            // stepped over once and kept in the result.
            int start = mLocation;
            string param = string.Empty;

            if (mRtf.Chr(mLocation) == '-') //possible negative value
                mLocation += 1;

            while (true)
            {
                char c = mRtf.Chr(mLocation);
                // A space ends the parameter and is consumed with it. Any other character that is
                // not a letter or digit ends the parameter but is left for the caller.
                if (c == ' ') //delimiter belongs to the token
                {
                    param = mRtf.Substring(start, mLocation - start);
                    mLocation += 1;
                    break;
                }
                else if (char.IsLetterOrDigit(c) == false)
                {
                    param = mRtf.Substring(start, mLocation - start);
                    break;
                }
                mLocation += 1;
            }

            return param;
        }

        /// <summary>
        /// Parse the rtf text and raise the events for its text and formatting.
        /// </summary>
        /// <param name="rtfText">The rtf text to parse.</param>
        public void ParseRtf(string rtfText)
        {
            // A null or empty string raises nothing and changes no state.
            if (string.IsNullOrEmpty(rtfText))
                return;

            // Only the group state, the string and the position are reset. Colors, patterns, code
            // page, stack, the pending-paragraph flag and any unflushed text carry over from an
            // earlier call.
            mState = new ParserState();
            mRtf = rtfText;
            mLocation = 0;

            // The loop runs while a group is open, so it stops after the brace that closes the
            // outermost group, or at the end of the string. The text is expected to start with
            // '{'; otherwise the stack is empty after the first character and only that character
            // is read.
            do
            {
                char c = rtfText.Chr(mLocation);
                if (c == '\\')
                {
                    char next = rtfText.Chr(mLocation + 1);
                    if (next == '\'') //hex encoded character
                    {
                        string hex = string.Format(CultureInfo.CurrentCulture, "{0}{1}", rtfText.Chr(mLocation + 2), rtfText.Chr(mLocation + 3));
                        // The two characters after \' form the byte. A pair equal to
                        // Constants.IgnoredHexChar is dropped, though its characters are still
                        // skipped.
                        if (!String.Equals(hex, Constants.IgnoredHexChar, StringComparison.OrdinalIgnoreCase))
                        {
                            // Pending text is flushed first, so the decoded character starts a
                            // fresh buffer and goes out with the next flush.
                            AppendCharacterText(mText);
                            // With code page 1252, \'e9 gives byte 0xE9, which decodes to 'é'.
                            // Convert.ToByte accepts the 0x prefix and throws FormatException when
                            // the pair is not hex.
                            Encoding encoding = Encoding.GetEncoding(mCodePage);
                            string hexValue = "0x" + hex;
                            byte[] bytes = new byte[1];
                            bytes[0] = Convert.ToByte(hexValue, 16);
                            string decoded = encoding.GetString(bytes);
                            byte[] unicodeBytes = Encoding.Unicode.GetBytes(decoded);
                            char[] chars = Encoding.Unicode.GetChars(unicodeBytes);
                            mText.Append(chars);
                        }
                        // Together with the increment at the bottom, this consumes four
                        // characters: the backslash, the quote and two hex digits.
                        mLocation += 3;
                    }
                    else if (next == '\\' || next == '{' || next == '}' || next == '~'
                        || next == '-' || next == '_' || next == ':') //escaped character
                    {
                        // The character after the backslash is appended as it stands, so \~ adds
                        // '~' and \{ adds '{'.
                        mLocation += 1;
                        mText.Append(rtfText.Chr(mLocation));
                    }
                    else
                    {
                        // Buffered text goes out under the current section before the token can
                        // change that section or the formatting.
                        AppendCharacterText(mText);
                        ParseText();
                    }
                }
                else if (c == '{')
                {
                    // Text before the brace is flushed under the outer state. The pushed copy is
                    // what the closing brace restores, while mState carries on with the same
                    // values inside the group.
                    AppendCharacterText(mText);
                    mStack.Push(mState.Clone());
                }
                else if (c == '}')
                {
                    // Stack.Pop throws InvalidOperationException if a closing brace arrives with
                    // no group open.
                    AppendCharacterText(mText);
                    ParserState previous = mStack.Pop();
                    // The restored color is looked up again by the saved index, so a table entry
                    // filled after the group opened is used. A missing index gives null.
                    previous.Characters.FontColor = (string)mColors[previous.BitsPerPix];
                    // The changes are raised while both the inner and the outer copies are still
                    // available, before mState is replaced.
                    RaiseCSTextStateChanges(previous.Characters, mState.Characters);
                    mState = previous;
                }
                else if (c != '\r' && c != '\n')
                {
                    // CR and LF never reach the text. Paragraph breaks come only from the
                    // new-paragraph token.
                    mText.Append(c);
                }

                mLocation += 1;
                // Stopping at the end of the string leaves any still-open groups on mStack and any
                // text after the last flush in mText.
                if (mLocation >= rtfText.Length)
                    break;
            } while (mStack.Count > 0);
        }

        /// <summary>
        /// Parser state that is saved and restored with each RTF group.
        /// </summary>
        private class ParserState
        {
            /// <summary>
            /// A fresh state has Tag, HatchType and BitsPerPix at 0 and the section Unknown.
            /// </summary>
            public ParserState()
            {
                SectionType = RtfSectionTypes.Unknown;
                Characters = new CharacterSetting();
            }

            /// <summary>
            /// Tag is the Unicode fallback skip count, HatchType the key of the hatch definition
            /// being edited, and BitsPerPix the color table index. All three are saved and restored
            /// per group.
            /// </summary>
            public int Tag { get; set; }
            public int HatchType { get; set; }
            public int BitsPerPix { get; set; }

            public RtfSectionTypes SectionType { get; set; }
            public CharacterSetting Characters { get; set; }

            /// <summary>
            /// Return a copy of this object.
            /// </summary>
            /// <returns></returns>
            public ParserState Clone()
            {
                // Characters goes through CharacterSetting.Clone instead of being assigned,
                // because HandleToken edits mState.Characters in place. A shared object would let
                // the inner group change the saved copy as well.
                var copy = new ParserState() { Tag = this.Tag };
                copy.Characters = this.Characters.Clone();
                copy.HatchType = HatchType;
                copy.BitsPerPix = BitsPerPix;
                copy.SectionType = SectionType;

                return copy;
            }
        }

        /// <summary>
        /// The kind of RTF section the parser is in.
        /// </summary>
        private enum RtfSectionTypes
        {
            /// <summary>
            /// Only Body, ColorTable, Picture and VariableName make AppendCharacterText use the
            /// buffered text. Text buffered in any other section is discarded.
            /// </summary>
            Body,
            ColorTable,
            FontTable,
            StyleSheet,
            Info,
            Picture,
            VariableName,
            HatchTable,
            Ignore,
            Unknown,
        }
    } //end class RtfParser
} //end namespace
