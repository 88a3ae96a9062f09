/*
 * Turns named values, six coefficients and point lists into single text lines for a shader script,
 * and measures how much a line changes nesting. Each definition class stores its constructor
 * arguments and calls BuildLines at once, so Lines holds a one-element list of ShaderLine right
 * after construction. Every number and boolean is formatted with the invariant culture, so the
 * output does not change with the machine's locale. ShaderLine holds the text, and GetNestingDelta
 * weighs it by counting regular-expression matches.
 */
using A;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ScanMaster.Acquire.Definition.DistortionShader
{
    internal class ShaderValueDefinition : ScriptItem
    {
        private string name;
        private string value;
        private IList<ShaderLine> lines;
        internal ShaderValueDefinition(string name, float value)
        {
            this.name = name;
            // Invariant formatting keeps a period as the decimal separator, so 0.5f becomes "0.5"
            // even where the current culture would write "0,5".
            this.value = value.ToString(CultureInfo.InvariantCulture);
            BuildLines();
        }
        internal ShaderValueDefinition(string name, bool value)
        {
            this.name = name;
            // bool.ToString yields "True" or "False"; lowercasing gives "true" or "false".
            this.value = value.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            BuildLines();
        }
        public IList<ShaderLine> Lines
        {
            get
            {
                try
                {
                    return lines;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Each call replaces lines with a new list, so calling it again after construction
        /// rebuilds the text from the current fields rather than appending to it.
        /// </summary>
        public void BuildLines()
        {
            ShaderLine line = default(ShaderLine);
            try
            {
                lines = new List<ShaderLine>();
                line = new ShaderLine();
                // The format string takes a second looked-up string as argument 0, followed by the
                // name and the preformatted value.
                line.Text = string.Format(CultureInfo.InvariantCulture, QOK.A(195882), QOK.A(198970), name, value);
                lines.Add(line);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, line);
                throw;
            }
        }
    }
    internal class ShaderCoefficientsDefinition : ScriptItem
    {
        private IList<ShaderLine> lines;
        private float coefficient1;
        private float coefficient2;
        private float coefficient3;
        private float coefficient4;
        private float coefficient5;
        private float coefficient6;
        internal ShaderCoefficientsDefinition(float coefficient1, float coefficient2, float coefficient3, float coefficient4, float coefficient5, float coefficient6)
        {
            this.coefficient1 = coefficient1;
            this.coefficient4 = coefficient4;
            this.coefficient3 = coefficient3;
            this.coefficient2 = coefficient2;
            this.coefficient5 = coefficient5;
            this.coefficient6 = coefficient6;
            BuildLines();
        }
        public IList<ShaderLine> Lines
        {
            get
            {
                try
                {
                    return lines;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public void BuildLines()
        {
            ShaderLine line = default(ShaderLine);
            try
            {
                lines = new List<ShaderLine>();
                line = new ShaderLine();
                // Two looked-up strings fill arguments 0 and 1, and the six floats follow in order
                // as arguments 2 to 7; the invariant provider also governs how those floats are
                // written.
                line.Text = string.Format(CultureInfo.InvariantCulture, QOK.A(198360), QOK.A(91195), QOK.A(198435), coefficient1, coefficient2, coefficient3, coefficient4, coefficient5, coefficient6);
                lines.Add(line);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, line);
                throw;
            }
        }
    }
    internal class ShaderPointsDefinition : ScriptItem
    {
        private IList<ShaderLine> lines;
        private IList<IxtadorPoint> points;
        private bool option;
        internal ShaderPointsDefinition(IList<IxtadorPoint> points, bool option)
        {
            this.points = points;
            this.option = option;
            BuildLines();
        }
        public IList<ShaderLine> Lines
        {
            get
            {
                try
                {
                    return lines;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Flattens every point into one string of X, Y, Z values and wraps it, together with the
        /// lowercased option, into a single line.
        /// </summary>
        public void BuildLines()
        {
            ShaderLine line = default(ShaderLine);
            string text = default(string);
            IEnumerator<IxtadorPoint> enumerator = default(IEnumerator<IxtadorPoint>);
            IxtadorPoint current = default(IxtadorPoint);
            float num = default(float);
            try
            {
                lines = new List<ShaderLine>();
                line = new ShaderLine();
                // Starting empty means an empty point list yields an empty value string; a null
                // list throws when the enumerator is requested.
                text = string.Empty;
                enumerator = this.points.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        num = current.X;
                        // The separator goes before each value, so the string starts with a
                        // separator and has none at the end; points (1,2,3) and (4,5,6) give six
                        // values, each preceded by one separator.
                        text = text + QOK.A(161436) + num.ToString(CultureInfo.InvariantCulture);
                        num = current.Y;
                        text = text + QOK.A(161436) + num.ToString(CultureInfo.InvariantCulture);
                        num = current.Z;
                        text = text + QOK.A(161436) + num.ToString(CultureInfo.InvariantCulture);
                    }
                }
                finally
                {
                    // Disposing in finally releases the enumerator even when formatting a
                    // coordinate throws.
                    enumerator?.Dispose();
                }
                // option is lowercased the same way as the boolean value definition, giving "true"
                // or "false".
                line.Text = string.Format(CultureInfo.InvariantCulture, QOK.A(198981), QOK.A(91195), QOK.A(198626), option.ToString(CultureInfo.InvariantCulture).ToLowerInvariant(), text);
                lines.Add(line);
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, line, text, enumerator, current, num);
                throw;
            }
        }
    }
    internal class ShaderLine
    {
        private string text;
        /// <summary>
        /// This constructor leaves text null until Text is set, and GetNestingDelta then fails
        /// because Regex.Matches rejects a null input.
        /// </summary>
        internal ShaderLine()
        {
        }
        internal ShaderLine(string text)
        {
            this.text = text;
        }
        public string Text
        {
            get
            {
                try
                {
                    return text;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    text = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Adds the match counts of three patterns and subtracts the count of a fourth, so a
        /// positive result means the line opens more than it closes.
        /// </summary>
        internal int GetNestingDelta()
        {
            int result = default(int);
            try
            {
                int count = Regex.Matches(text, QOK.A(199012)).Count;
                count += Regex.Matches(text, QOK.A(199027)).Count;
                count += Regex.Matches(text, QOK.A(199052)).Count;
                // result is reused to hold the fourth pattern's count; with counts 2, 1 and 0 for
                // the first three and 1 for this one, the method returns 3 − 1 = 2.
                result = Regex.Matches(text, QOK.A(199065)).Count;
                return count - result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, result);
                throw;
            }
        }
    }
}
