/*
 * Converts hatch pattern settings to and from XML child elements, so that a pattern's properties
 * can be written under one parent element and rebuilt later from it. Each SaveHatch overload
 * appends one child element per property, using culture-invariant text for floats and XmlConvert
 * text for integers, booleans and enums, which are stored as their integer values. Each Read
 * method creates a new pattern and walks the node's children, matching each child's name against
 * the same numeric keys the savers use. Keys 9720, 9743, 9762 and 9791 carry corner style, offset
 * algorithm, smoothing and repeat count for every pattern kind. Children with unmatched names are
 * skipped, and properties with no child keep the constructor's defaults.
 */
using System;
using System.Xml.Serialization;
using DevComponents.DotNetBar;
using Ixtador.Forms;
using ScanMaster.Extender;
using Ixtador.Framework.Hatch;
using Ixtador.Framework;
using System.Xml;
using System.Globalization;
using System.Xml.XPath;
using System.Diagnostics.CodeAnalysis;

namespace ScanMasterDesigner.Framework
{
    public partial class ApplicationPreference
    {
        /// <summary>
        /// Writes the twelve line-hatch properties as child elements in a fixed order. The readers
        /// match elements by name, so this order is not needed for reading. These twelve keys are
        /// the first twelve that ReadRectHatch recognises, so ReadRectHatch can read this output
        /// into a HatchPatternRectLine with its remaining four properties left at their defaults.
        /// Existing children of parentNode are kept. Calling this twice on the same parent
        /// therefore duplicates every element, and a reader then keeps the last value it meets.
        /// </summary>
        private void SaveHatch(XmlElement parentNode, XmlDocument doc, HatchPatternLine h)
        {
            try
            {
                XmlElement ss = doc.CreateElement(A.HDL.A(9560));
                // Invariant culture writes 1.5 as "1.5" even under a locale that uses a decimal
                // comma. XmlConvert.ToSingle on the read side only accepts the invariant form, so
                // "1,5" would raise a FormatException there.
                ss.InnerText = h.Spacing.ToString(CultureInfo.InvariantCulture);
                var g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9583));
                // The enum is stored as its underlying integer, so a member with value 2 is
                // written as "2". The reader casts the number straight back, and C# lets a number
                // with no named member cast without error.
                ss.InnerText = XmlConvert.ToString((int)h.LineStyle);
                parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9602));
                ss.InnerText = h.Angle.ToString(CultureInfo.InvariantCulture);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9621));
                ss.InnerText = h.BaseX.ToString(CultureInfo.InvariantCulture);
                parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9632));
                ss.InnerText = h.BaseY.ToString(CultureInfo.InvariantCulture);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9643));
                ss.InnerText = h.BorderGap.ToString(CultureInfo.InvariantCulture);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9662));
                ss.InnerText = XmlConvert.ToString((int)h.BorderGapDirection);
                parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9699));
                // XmlConvert writes booleans as lowercase "true" or "false", which
                // XmlConvert.ToBoolean reads back. That reader also accepts "1" and "0".
                ss.InnerText = XmlConvert.ToString(h.WithOffset);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9720));
                ss.InnerText = XmlConvert.ToString((int)h.CornerStyle);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9743));
                ss.InnerText = XmlConvert.ToString((int)h.OffsetAlgorithm);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9762));
                ss.InnerText = XmlConvert.ToString(h.ApplySmoothing);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9791));
                // XmlConvert writes the integer with invariant digits and sign, so -3 becomes
                // "-3".
                ss.InnerText = XmlConvert.ToString(h.IndividualHatchLineRepeatCount);
                g = parentNode.AppendChild(ss);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The result starts as a fresh HatchPatternRectLine, so any property with no matching
        /// child keeps its constructor default. The pattern is returned through the base
        /// HatchPattern type.
        /// </summary>
        private static Ixtador.Framework.Hatch.HatchPattern ReadRectHatch(XmlNode node)
        {
            HatchPatternRectLine rectHatch = new HatchPatternRectLine();
            // ChildNodes also yields text, comment or whitespace nodes. Their names start with '#'
            // and match no key, so they fall through the switch untouched.
            foreach (XmlNode g in node.ChildNodes)
            {
                string vs = g.Name;
                switch (vs)
                {
                    // The keys are computed at run time and so cannot be constant case labels.
                    // That is why each case uses a when guard. Guards are tested top to bottom and
                    // the first match wins. With no default branch, an unknown element name is
                    // ignored.
                    case var _ when vs == A.HDL.A(9560):
                        // ToSingle throws FormatException on empty or non-numeric text. The
                        // exception leaves this method, so one bad element stops the whole read
                        // and no partially filled pattern is returned.
                        rectHatch.Spacing = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9583):
                        rectHatch.LineStyle = (HatchLineStyle)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9602):
                        rectHatch.Angle = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9621):
                        rectHatch.BaseX = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9632):
                        rectHatch.BaseY = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9643):
                        rectHatch.BorderGap = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9662):
                        rectHatch.BorderGapDirection = (HatchLineBorderGapDirection)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9699):
                        rectHatch.WithOffset = XmlConvert.ToBoolean(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9720):
                        rectHatch.CornerStyle = (HatchCornerStyle)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9743):
                        rectHatch.OffsetAlgorithm = (HatchOffsetAlgorithm)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9762):
                        rectHatch.ApplySmoothing = XmlConvert.ToBoolean(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9791):
                        rectHatch.IndividualHatchLineRepeatCount = XmlConvert.ToInt32(g.InnerText);
                        break;
                    // Only the rect-line saver writes these four keys. Output from the line saver
                    // leaves StartOffset, EndOffset, LineReduction and EqualizeDistance at their
                    // defaults.
                    case var _ when vs == A.HDL.A(9852):
                        rectHatch.StartOffset = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9875):
                        rectHatch.EndOffset = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9894):
                        rectHatch.LineReduction = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9921):
                        rectHatch.EqualizeDistance = XmlConvert.ToBoolean(g.InnerText);
                        break;
                }
            }

            return rectHatch;
        }

        /// <summary>
        /// Writes the same twelve keys, in the same order, as the line saver, then four rect-only
        /// keys. This gives sixteen children that match the sixteen cases of ReadRectHatch one to
        /// one.
        /// </summary>
        private void SaveHatch(XmlElement parentNode, XmlDocument doc, HatchPatternRectLine h)
        {
            try
            {
                XmlElement ss = doc.CreateElement(A.HDL.A(9560));
                ss.InnerText = h.Spacing.ToString(CultureInfo.InvariantCulture);
                var g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9583));
                ss.InnerText = XmlConvert.ToString((int)h.LineStyle);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9602));
                ss.InnerText = h.Angle.ToString(CultureInfo.InvariantCulture);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9621));
                ss.InnerText = h.BaseX.ToString(CultureInfo.InvariantCulture);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9632));
                ss.InnerText = h.BaseY.ToString(CultureInfo.InvariantCulture);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9643));
                ss.InnerText = h.BorderGap.ToString(CultureInfo.InvariantCulture);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9662));
                ss.InnerText = XmlConvert.ToString((int)h.BorderGapDirection);
                parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9699));
                ss.InnerText = XmlConvert.ToString(h.WithOffset);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9720));
                ss.InnerText = XmlConvert.ToString((int)h.CornerStyle);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9743));
                ss.InnerText = XmlConvert.ToString((int)h.OffsetAlgorithm);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9762));
                ss.InnerText = XmlConvert.ToString(h.ApplySmoothing);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9791));
                ss.InnerText = XmlConvert.ToString(h.IndividualHatchLineRepeatCount);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9852));
                // XmlConvert.ToString is used here for floats instead of ToString with the
                // invariant culture. Both produce culture-independent text that
                // XmlConvert.ToSingle parses, so either form reads back the same way for ordinary
                // numbers.
                ss.InnerText = XmlConvert.ToString(h.StartOffset);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9875));
                ss.InnerText = XmlConvert.ToString(h.EndOffset);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9894));
                ss.InnerText = XmlConvert.ToString(h.LineReduction);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9921));
                ss.InnerText = XmlConvert.ToString(h.EqualizeDistance);
                g = parentNode.AppendChild(ss);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a HatchPatternOffset from six possible children. Two keys, 9954 and 9973, are
        /// specific to this pattern kind, and the other four are the shared keys.
        /// </summary>
        private static Ixtador.Framework.Hatch.HatchPattern ReadScallopProfileHatch(XmlNode node)
        {
            HatchPatternOffset hatch = new HatchPatternOffset();

            foreach (XmlNode g in node.ChildNodes)
            {
                string vs = g.Name;
                switch (vs)
                {
                    case var _ when vs == A.HDL.A(9954):
                        hatch.OffsetGap = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9973):
                        hatch.OffsetStyle = (HatchOffsetStyle)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9720):
                        hatch.CornerStyle = (HatchCornerStyle)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9743):
                        hatch.OffsetAlgorithm = (HatchOffsetAlgorithm)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9762):
                        hatch.ApplySmoothing = XmlConvert.ToBoolean(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9791):
                        // Only NotImplementedException is caught here. If the assignment throws
                        // it, the repeat count stays at its default and the loop continues. A
                        // FormatException from malformed text is not caught and still ends the
                        // read.
                        try
                        {
                            hatch.IndividualHatchLineRepeatCount = XmlConvert.ToInt32(g.InnerText);
                        }
                        catch (NotImplementedException) { }
                        break;
                }
            }
            return hatch;
        }

        /// <summary>
        /// Writes six children in the same key order that ReadScallopProfileHatch lists its cases.
        /// Writing in a different order would still read back correctly, because matching is by
        /// name.
        /// </summary>
        private void SaveHatch(XmlElement parentNode, XmlDocument doc, HatchPatternOffset h)
        {
            try
            {
                XmlElement ss = doc.CreateElement(A.HDL.A(9954));
                ss.InnerText = h.OffsetGap.ToString(CultureInfo.InvariantCulture);
                var g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9973));
                ss.InnerText = XmlConvert.ToString((int)h.OffsetStyle);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9720));
                ss.InnerText = XmlConvert.ToString((int)h.CornerStyle);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9743));
                ss.InnerText = XmlConvert.ToString((int)h.OffsetAlgorithm);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9762));
                ss.InnerText = XmlConvert.ToString(h.ApplySmoothing);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9791));
                ss.InnerText = XmlConvert.ToString(h.IndividualHatchLineRepeatCount);
                g = parentNode.AppendChild(ss);

                // AppendChild removes a node from its current parent before appending it, so this
                // moves parentNode to become the last child of the document's root element.
                // Preconditions: parentNode must belong to doc, the document must have a root
                // element, and parentNode must not be that root or one of its ancestors. If any of
                // these fails, AppendChild or the DocumentElement access throws, and the rethrow
                // passes the exception on.
                parentNode = (XmlElement)doc.DocumentElement.AppendChild(parentNode);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a HatchPatternHelix. Keys 9996 and 10013 carry the helix gap and helix style, and
        /// the remaining four are the shared keys. Absent children again leave the constructor
        /// defaults.
        /// </summary>
        private static Ixtador.Framework.Hatch.HatchPattern ReadHelixHatch(XmlNode node)
        {
            HatchPatternHelix hatch = new HatchPatternHelix();

            foreach (XmlNode g in node.ChildNodes)
            {
                string vs = g.Name;
                switch (vs)
                {
                    case var _ when vs == A.HDL.A(9996):
                        hatch.HelixGap = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(10013):
                        hatch.HelixStyle = (HelixStyle)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9720):
                        hatch.CornerStyle = (HatchCornerStyle)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9743):
                        hatch.OffsetAlgorithm = (HatchOffsetAlgorithm)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9762):
                        hatch.ApplySmoothing = XmlConvert.ToBoolean(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9791):
                        // As in the scallop-profile reader, only NotImplementedException from the
                        // repeat-count assignment is absorbed. Parse errors still propagate to the
                        // caller.
                        try
                        {
                            hatch.IndividualHatchLineRepeatCount = XmlConvert.ToInt32(g.InnerText);
                        }
                        catch (NotImplementedException) { }
                        break;
                }
            }
            return hatch;
        }

        /// <summary>
        /// Writes the six helix properties in the order ReadHelixHatch lists them, using the same
        /// text conventions as the other savers.
        /// </summary>
        private void SaveHatch(XmlElement parentNode, XmlDocument doc, HatchPatternHelix h)
        {
            try
            {
                XmlElement ss = doc.CreateElement(A.HDL.A(9996));
                ss.InnerText = h.HelixGap.ToString(CultureInfo.InvariantCulture);
                var g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(10013));
                ss.InnerText = XmlConvert.ToString((int)h.HelixStyle);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9720));
                ss.InnerText = XmlConvert.ToString((int)h.CornerStyle);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9743));
                ss.InnerText = XmlConvert.ToString((int)h.OffsetAlgorithm);
                g = parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9762));
                ss.InnerText = XmlConvert.ToString(h.ApplySmoothing);
                parentNode.AppendChild(ss);

                ss = doc.CreateElement(A.HDL.A(9791));
                ss.InnerText = XmlConvert.ToString(h.IndividualHatchLineRepeatCount);
                g = parentNode.AppendChild(ss);

                // This is the same move as in the offset saver: parentNode is detached from
                // wherever it sits and appended last under the document's root element. The same
                // preconditions apply.
                parentNode = (XmlElement)doc.DocumentElement.AppendChild(parentNode);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a HatchPatternOffsetInOut. It reads separate gap and count values for the inside
        /// and outside offsets, plus the four shared keys.
        /// </summary>
        private static Ixtador.Framework.Hatch.HatchPattern ReadInOutOffsetHatch(XmlNode node)
        {
            HatchPatternOffsetInOut hatch = new HatchPatternOffsetInOut();

            foreach (XmlNode g in node.ChildNodes)
            {
                string vs = g.Name;
                switch (vs)
                {
                    // Gaps are parsed as floats and counts as integers. Text such as "2.5" under a
                    // count key would therefore throw FormatException and end the read.
                    case var _ when vs == A.HDL.A(10034):
                        hatch.InsideOffsetGap = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(10065):
                        hatch.InsideOffsetCount = XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(10100):
                        hatch.OutsideOffsetGap = XmlConvert.ToSingle(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(10133):
                        hatch.OutsideOffsetCount = XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9720):
                        hatch.CornerStyle = (HatchCornerStyle)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9743):
                        hatch.OffsetAlgorithm = (HatchOffsetAlgorithm)XmlConvert.ToInt32(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9762):
                        hatch.ApplySmoothing = XmlConvert.ToBoolean(g.InnerText);
                        break;
                    case var _ when vs == A.HDL.A(9791):
                        // Unlike the other readers, this bare catch swallows every exception from
                        // parsing or assigning the repeat count. For example, text "abc" leaves
                        // the count at its default instead of aborting the read.
                        try
                        {
                            hatch.IndividualHatchLineRepeatCount = XmlConvert.ToInt32(g.InnerText);
                        }
                        catch { }
                        break;
                }
            }
            return hatch;
        }
    }
}
