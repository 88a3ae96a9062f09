/*
 * Turns one text object's properties into a block of script text lines. The constructor stores the
 * scale, font-size and opacity values, takes the variable name from the TextProperties object and
 * calls Refresh, so Lines is filled on construction. Refresh builds a new list: a header line, a
 * Tags line, and property assignments read from both the stored fields and the TextProperties
 * object. After those come a hatch-pattern step handed to DUJ.A, an AddText call and a closing
 * line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ScanMaster.Data.Shapes;

namespace A
{
    /// <summary>
    /// 
    /// </summary>
    internal class DynamicTextItem : ScriptItem
    {
        #region Private Fields

        /// <summary>
        /// Refresh reads this object again on every call, so changes made to it after construction
        /// show up in the next generated block. The variable name, though, is captured once in
        /// m_Variable.
        /// </summary>
        private TextProperties m_TextProperties = null;
        private IList<ScriptLine> m_Lines = null;
        private string m_Variable = null;
        private float m_MaxFontSize;
        private float m_MinFontSize;
        private float m_Xscale;
        private float m_Yscale;
        private float m_TextOpacity;
        private float m_OutlineOpacity;
        #endregion Private Fields

        #region Internal Constructors

        /// <summary>
        /// Callers passing positional arguments must follow this order, in which yscale comes last
        /// after the two opacities rather than next to xscale.
        /// </summary>
        internal DynamicTextItem(TextProperties textProperties, float maxFontSize, float minFontSize, float xscale, float textOpacity, float outlineOpacity, float yscale)
        {
            this.m_TextProperties = textProperties;
            this.m_MaxFontSize = maxFontSize;
            this.m_MinFontSize = minFontSize;
            this.m_Xscale = xscale;
            this.m_Yscale = yscale;
            this.m_TextOpacity = textOpacity;
            this.m_OutlineOpacity = outlineOpacity;
            this.m_Variable = string.Format(CultureInfo.InvariantCulture, "{0}", textProperties.VariableName);
            this.Refresh();
        }

        #endregion Internal Constructors

        #region Public Properties

        /// <summary>
        /// 
        /// </summary>
        public IList<ScriptLine> Lines
        {
            get
            {
                try
                {

                    return this.m_Lines;
                }
                catch (Exception exc)
                {
                    QPK.A(exc, this);
                    throw;
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// 
        /// </summary>
        public void Refresh()
        {
            // Generates the script block for one text object. As in DynamicQRCodeItem, m_Lines is replaced by a
            // new list on every call.
            ScriptLine first = default, last = default;
            // One scratch value holds first the character gap and then the text height, so on
            // failure QPK.C receives whichever was read last.
            float number = default;
            bool evtags = default;
            try
            {
                this.m_Lines = new List<ScriptLine>();
                first = new ScriptLine();
                first.Text = String.Format(CultureInfo.InvariantCulture, "{0} {1}", ScriptItem.VariableText, this.m_Variable);
                this.m_Lines.Add(first);
                // The tag uses the same constant as the horizontal-line hatch as its fourth field,
                // the place where DynamicQRCodeItem writes a field name.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "Tags('{0}', '{1}', '{2}', '{3}')", StringVariableInformation.StringVariable, m_TextProperties.VariableName, "Text", ScriptItem.HorizonalLineText)));
                // Width takes the x scale and Height the y scale, each written with the invariant
                // culture, so 1.5 never becomes 1,5.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.Width = {1}", m_Variable, m_Xscale.ToString(CultureInfo.InvariantCulture))));
                number = m_TextProperties.HorizontalCharacterGap;
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.HorizontalCharacterGap = {1}", m_Variable, number.ToString(CultureInfo.InvariantCulture))));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.Height = {1}", m_Variable, m_Yscale.ToString(CultureInfo.InvariantCulture))));
                evtags = m_TextProperties.EvaluateVariableTags;
                // EvaluateVariableTags is written in lower case as true or false.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.EvaluateVariableTags = {1}", m_Variable, evtags.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture))));
                // FontName and Text are wrapped in double quotes, and inner quotes are
                // escaped with a backslash so the script string stays whole.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.FontName = {1}{2}{1}", m_Variable, "\"", m_TextProperties.FontName?.Replace("\"", "\\\""))));
                number = m_TextProperties.TextHeight;
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.TextHeight = {1}", m_Variable, number.ToString(CultureInfo.InvariantCulture))));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.MaxFontSize = {1}", m_Variable, this.m_MaxFontSize.ToString(CultureInfo.InvariantCulture))));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.MinFontSize = {1}", m_Variable, this.m_MinFontSize.ToString(CultureInfo.InvariantCulture))));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.TextOpacity = {1}", m_Variable, this.m_TextOpacity.ToString(CultureInfo.InvariantCulture))));
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.OutlineOpacity = {1}", m_Variable, this.m_OutlineOpacity.ToString(CultureInfo.InvariantCulture))));
                // A null Text makes the ?. expression null, which String.Format writes as empty,
                // giving a pair of empty quotes. For example, the text say "hi" is written as "say
                // \"hi\"".
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "{0}.Text = {1}{2}{1}", m_Variable, "\"", m_TextProperties.Text?.Replace("\"", "\\\""))));
                // Lines returns m_Lines itself, so the hatch-pattern list, the variable name and
                // this same list go to DUJ.A. Any lines appended there fall between the Text line
                // and the AddText line.
                DUJ.A(m_TextProperties.HatchPatternList, m_TextProperties.VariableName, this.Lines);
                // AddText and the Tags line use VariableName as read now, while the header and
                // property lines use m_Variable captured in the constructor. The two match unless
                // VariableName changes after construction.
                this.m_Lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "DocumentShapeData.TextGroup.AddText({0})", m_TextProperties.VariableName)));
                last = new ScriptLine();
                last.Text = String.Format(CultureInfo.InvariantCulture, "{0} '", ScriptItem.VariableText);
                this.m_Lines.Add(last);
            }
            catch (Exception exc)
            {
                QPK.C(exc, this, first, last, number, evtags);
                throw;
            }
        }
        /// <summary>
        /// Returns the name captured in the constructor; Refresh does not update it.
        /// </summary>
        public string Variable
        {
            get
            {
                try
                {

                    return this.m_Variable;
                }
                catch (Exception exc)
                {
                    QPK.A(exc, this);
                    throw;
                }
            }
        }

        #endregion Public Methods
    }
}
