namespace A
{
    using System.Collections.Generic;
    using System.Globalization;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// One item of the code view's image script (ImageScriptBuilder): the lines it writes, each
    /// with the indent change that follows it. A definition (an exploded shape, a group, a dynamic
    /// text or barcode) is written as a script function under its name, which the builder's run
    /// line "#name" calls; a command is written as one "$Command arguments" line, in the form of the
    /// builder's own setting lines. Numbers are written in the invariant culture.
    /// </summary>
    internal abstract class ScriptItem
    {
        private const int BlockIndent = 2;

        private readonly List<ScriptLine> lines = new List<ScriptLine>();

        /// <summary>
        /// The item's lines, in order.
        /// </summary>
        public virtual IList<ScriptLine> ScriptLines
        {
            get { return lines; }
        }

        protected void AddLine(string text)
        {
            lines.Add(new ScriptLine(text, 0));
        }

        /// <summary>
        /// "$name arg1 arg2 ..."
        /// </summary>
        protected void AddCommand(string name, params object[] arguments)
        {
            List<object> parts = new List<object> { "$" + name };
            parts.AddRange(arguments);
            AddValues(parts.ToArray());
        }

        /// <summary>
        /// The values, separated by spaces.
        /// </summary>
        protected void AddValues(params object[] values)
        {
            List<string> parts = new List<string>();
            foreach (object value in values)
            {
                parts.Add(string.Format(CultureInfo.InvariantCulture, "{0}", value));
            }
            AddLine(string.Join(" ", parts));
        }

        /// <summary>
        /// Opens the function that the run line "#name" calls; the lines added after it are
        /// indented until EndDefinition.
        /// </summary>
        protected void BeginDefinition(string name)
        {
            lines.Add(new ScriptLine(string.Format(CultureInfo.InvariantCulture, "function {0}()", name), BlockIndent));
        }

        protected void EndDefinition()
        {
            lines.Add(new ScriptLine("end", -BlockIndent));
        }

        /// <summary>
        /// Writes the shape as the polylines and dots it explodes into.
        /// </summary>
        protected void AddExplodedGeometry(IxtadorShape shape)
        {
            ShapeExplodeResult result = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, 0.01f);
            if (result == null)
            {
                return;
            }
            foreach (IxtadorShape part in result.ResultShapes)
            {
                IxtadorPolyline polyline = part as IxtadorPolyline;
                if (polyline != null)
                {
                    lines.AddRange(new PolylineItem(polyline.Vertices, polyline.Closed).ScriptLines);
                    continue;
                }
                IxtadorDot dot = part as IxtadorDot;
                if (dot != null)
                {
                    lines.AddRange(new DotItem(dot.X, dot.Y, 0, null).ScriptLines);
                }
            }
        }
    }

    /// <summary>
    /// One line of a script item: its text (A) and the indent change after it (IndentChange()).
    /// </summary>
    internal sealed class ScriptLine
    {
        public ScriptLine()
        {
        }

        public ScriptLine(string text)
        {
            A = text;
        }

        public ScriptLine(string text, int indent)
        {
            A = text;
            Indent = indent;
        }

        public string A { get; set; }

        internal int Indent { get; private set; }
    }

    /// <summary>
    /// The indent change of a script line: a positive value indents the lines after it, a negative
    /// one takes the indent back before the line itself.
    /// </summary>
    internal static class ScriptLineIndent
    {
        public static int IndentChange(this ScriptLine line)
        {
            return line.Indent;
        }
    }

    /// <summary>
    /// A laser setting: "$name value".
    /// </summary>
    internal sealed class ScriptParameter : ScriptItem
    {
        public ScriptParameter(string name, float value)
        {
            AddCommand(name, value);
        }

        public ScriptParameter(string name, bool value)
        {
            AddCommand(name, value);
        }
    }
}
