/*
 * Turns a list of hatch pattern objects into flat command strings. Each string is wrapped in a
 * JsonPatternItem and appended to a list the caller supplies. AppendPatterns writes one
 * begin-pattern entry, then for each handled pattern a begin-hatch-chain entry, a set of property
 * entries that depends on the style, and an end-hatch-chain entry, numbering chains from 1. The
 * private helpers turn enum and boolean values into the text those entries carry. Every method
 * passes its arguments and locals to Monitor.LogError and rethrows the same exception when
 * anything fails.
 */
using A;
using Ixtador.Framework.Hatch;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ScanMaster
{
    /// <summary>
    /// Has no fields, so every call works only on its arguments and on the item list it is given.
    /// </summary>
    internal static class HatchPatternJsonWriter
    {
        /// <summary>
        /// Produces the text for a line style by calling ToString on the enum value. The WithOffset
        /// branch computes the name again from the constant, which gives the same text, and stores
        /// that constant in mappedStyle so it appears in the error log. Locals are declared before
        /// the try so the catch block can report whatever they held when the failure happened.
        /// </summary>
        private static string FormatLineStyle(HatchLineStyle lineStyle)
        {
            string name = default;
            HatchLineStyle mappedStyle = default;
            try
            {
                name = lineStyle.ToString();
                if (lineStyle == HatchLineStyle.WithOffset)
                {
                    mappedStyle = HatchLineStyle.WithOffset;
                    name = mappedStyle.ToString();
                }
                return name;
            }
            catch (Exception ex)
            {
                // Passes the input and both locals, which still hold their defaults if the failure
                // came first, then rethrows with throw; so the caller sees the original exception
                // and stack trace.
                Monitor.LogError(ex, new object[] { lineStyle, name, mappedStyle });
                throw;
            }
        }

        /// <summary>
        /// Returns the enum name of an offset style, with one special case: a raw zero value is
        /// written as the Independent name instead of whatever ToString gives for zero. For
        /// example, a value of 0 yields the name of Independent, while CornerArcUnionTangent and
        /// any other value yield their own ToString text.
        /// </summary>
        private static string FormatOffsetStyle(HatchOffsetStyle offsetStyle)
        {
            string name = default;
            try
            {
                name = offsetStyle.ToString();
                if (offsetStyle == HatchOffsetStyle.CornerArcUnionTangent)
                {
                    name = HatchOffsetStyle.CornerArcUnionTangent.ToString();
                }
                else if (offsetStyle == 0)
                {
                    name = HatchOffsetStyle.Independent.ToString();
                }
                return name;
            }
            catch (Exception ex)
            {
                Monitor.LogError(ex, new object[] { offsetStyle, name });
                throw;
            }
        }

        /// <summary>
        /// Maps a boolean to the ON and OFF tokens, so the with-offset entry carries those rather
        /// than the True or False that bool.ToString would give.
        /// </summary>
        private static string FormatOnOff(bool value)
        {
            try
            {
                if (value)
                {
                    return "ON";
                }
                return "OFF";
            }
            catch (Exception ex)
            {
                Monitor.LogError(ex, new object[] { value });
                throw;
            }
        }

        /// <summary>
        /// Appends entries to items in output order without clearing the list, so existing contents
        /// stay ahead of the new ones. Entries added before a failure are not removed, because the
        /// catch block only logs and rethrows. A null patterns list fails only after the
        /// begin-pattern entry has been added.
        /// </summary>
        public static void AppendPatterns(IList<HatchPattern> patterns, string name, IList<JsonPatternItem> items)
        {
            // Chain number used in chain names; it starts at 1 and grows by one only when an
            // end-hatch-chain entry is written.
            int counter = default;
            // Tells the end of the loop body whether the current pattern opened a chain that still
            // needs its end entry; lastChainName holds that chain's name.
            bool chainOpen = default;
            string lastChainName = default;
            HatchPattern pattern = default;
            HatchingStyle style = default;
            try
            {
                counter = 1;
                chainOpen = true;
                lastChainName = string.Empty;
                // Opens the pattern once, before any chain; the name is inserted verbatim, so any
                // spaces inside it are kept.
                items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "begin-pattern {0}", name)));
                foreach (var current in patterns)
                {
                    pattern = current;
                    style = pattern.Style;
                    // Dispatches on the Style property and then casts to the matching subclass. If
                    // an object reports a style that does not match its actual type, the cast
                    // throws InvalidCastException, which is logged and rethrown.
                    if (style == HatchingStyle.Line)
                    {
                        HatchPatternLine hatchLine = (HatchPatternLine)pattern;
                        // Fixed-angle lines write a single angle entry; the other branch writes
                        // start angle, step angle and step count instead. The begin-hatch-chain
                        // entry, the eight entries from line-style to with-offset and the closing
                        // ihl-repeat are the same in both branches.
                        if (!hatchLine.IsIncrementalRotationEnabled)
                        {
                            // Joins the pattern name, the word hat and the counter: name Fill with
                            // counter 2 gives Fill hat #2. Because the chain name contains spaces,
                            // each property entry reads as keyword, then chain name, then value
                            // last.
                            string chainName = string.Format(CultureInfo.InvariantCulture, "{0} hat #{1}", name, counter);
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "begin-hatch-chain {0}", chainName)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "line-style {0} {1}", chainName, FormatLineStyle(hatchLine.LineStyle))));
                            // Numbers are formatted with the invariant culture, so fractional
                            // values use a dot as the decimal separator whatever the machine's
                            // locale.
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "spacing {0} {1}", chainName, hatchLine.Spacing)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "base-x {0} {1}", chainName, hatchLine.BaseX)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "base-y {0} {1}", chainName, hatchLine.BaseY)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "border-gap {0} {1}", chainName, hatchLine.BorderGap)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "border-gap-direction {0} {1}", chainName, hatchLine.BorderGapDirection.ToString())));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "corner-style {0} {1}", chainName, hatchLine.CornerStyle.ToString())));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "with-offset {0} {1}", chainName, FormatOnOff(hatchLine.WithOffset))));
                            // Converts the angle from radians to degrees by multiplying by 180 and
                            // dividing by pi; an Angle of pi/4, about 0.7854, becomes 45, subject
                            // to floating-point rounding.
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "angle {0} {1}", chainName, hatchLine.Angle * 180 / Math.PI)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "ihl-repeat {0} {1}", chainName, hatchLine.IndividualHatchLineRepeatCount)));
                            // Records the chain for the shared closing step after the branches;
                            // every branch sets both values, so that step closes the chain the
                            // branch just opened.
                            lastChainName = chainName;
                            chainOpen = true;
                        }
                        else
                        {
                            string chainName = string.Format(CultureInfo.InvariantCulture, "{0} hat #{1}", name, counter);
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "begin-hatch-chain {0}", chainName)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "line-style {0} {1}", chainName, FormatLineStyle(hatchLine.LineStyle))));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "spacing {0} {1}", chainName, hatchLine.Spacing)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "base-x {0} {1}", chainName, hatchLine.BaseX)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "base-y {0} {1}", chainName, hatchLine.BaseY)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "border-gap {0} {1}", chainName, hatchLine.BorderGap)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "border-gap-direction {0} {1}", chainName, hatchLine.BorderGapDirection.ToString())));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "corner-style {0} {1}", chainName, hatchLine.CornerStyle.ToString())));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "with-offset {0} {1}", chainName, FormatOnOff(hatchLine.WithOffset))));
                            // Both incremental angles use the same radians-to-degrees conversion
                            // as the fixed angle; the step count is written as stored.
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "ir-start-angle {0} {1}", chainName, hatchLine.IncrementalStartAngle * 180 / Math.PI)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "ir-step-angle {0} {1}", chainName, hatchLine.IncrementalStepAngle * 180 / Math.PI)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "ir-step-count {0} {1}", chainName, hatchLine.IncrementalStepCount)));
                            items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "ihl-repeat {0} {1}", chainName, hatchLine.IndividualHatchLineRepeatCount)));
                            lastChainName = chainName;
                            chainOpen = true;
                        }
                    }
                    else if (style == HatchingStyle.Offset)
                    {
                        string chainName = string.Format(CultureInfo.InvariantCulture, "{0} hat #{1}", name, counter);
                        // Offset chains carry no line-style, spacing or angle entries; their
                        // offset-style text comes from FormatOffsetStyle, which rewrites a zero
                        // value.
                        HatchPatternOffset hatchOffset = (HatchPatternOffset)pattern;
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "begin-hatch-chain {0}", chainName)));
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "corner-style {0} {1}", chainName, hatchOffset.CornerStyle.ToString())));
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "offset-gap {0} {1}", chainName, hatchOffset.OffsetGap)));
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "offset-style {0} {1}", chainName, FormatOffsetStyle(hatchOffset.OffsetStyle))));
                        items.Add(new JsonPatternItem(
                            string.Format(CultureInfo.InvariantCulture, "ihl-repeat {0} {1}", chainName, hatchOffset.IndividualHatchLineRepeatCount)));
                        lastChainName = chainName;
                        chainOpen = true;
                    }
                    else if (style == HatchingStyle.InOut)
                    {
                        string chainName = string.Format(CultureInfo.InvariantCulture, "{0} hat #{1}", name, counter);
                        // In-out chains write the inside values before the outside ones, each as a
                        // count followed by a gap.
                        HatchPatternOffsetInOut hatchInOut = (HatchPatternOffsetInOut)pattern;
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "begin-hatch-chain {0}", chainName)));
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "corner-style {0} {1}", chainName, hatchInOut.CornerStyle.ToString())));
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "inner-offset-count {0} {1}", chainName, hatchInOut.InsideOffsetCount)));
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "inner-offset-gap {0} {1}", chainName, hatchInOut.InsideOffsetGap)));
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "outer-offset-count {0} {1}", chainName, hatchInOut.OutsideOffsetCount)));
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "outer-offset-gap {0} {1}", chainName, hatchInOut.OutsideOffsetGap)));
                        items.Add(new JsonPatternItem(
                            string.Format(CultureInfo.InvariantCulture, "ihl-repeat {0} {1}", chainName, hatchInOut.IndividualHatchLineRepeatCount)));
                        lastChainName = chainName;
                        chainOpen = true;
                    }
                    else if (style == HatchingStyle.Helix)
                    {
                        string chainName = string.Format(CultureInfo.InvariantCulture, "{0} hat #{1}", name, counter);
                        // Helix chains carry only corner style, helix gap and the repeat count.
                        HatchPatternHelix hatchHelix = (HatchPatternHelix)pattern;
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "begin-hatch-chain {0}", chainName)));
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "corner-style {0} {1}", chainName, hatchHelix.CornerStyle.ToString())));
                        items.Add(new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "helix-gap {0} {1}", chainName, hatchHelix.HelixGap)));
                        items.Add(new JsonPatternItem(
                            string.Format(CultureInfo.InvariantCulture, "ihl-repeat {0} {1}", chainName, hatchHelix.IndividualHatchLineRepeatCount)));
                        lastChainName = chainName;
                        chainOpen = true;
                    }
                    // Closes the chain that a branch above opened and advances the counter. A
                    // later pattern whose style matches none of the four branches leaves chainOpen
                    // false from the previous pass, so it adds no entries and uses no chain
                    // number.
                    if (chainOpen)
                    {
                        items.Add(
                            new JsonPatternItem(string.Format(CultureInfo.InvariantCulture, "end-hatch-chain {0}", lastChainName))
                        );
                        counter++;
                        chainOpen = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the inputs and the loop state at the moment of failure, including the
                // pattern being processed and its style, then rethrows the exception unchanged.
                Monitor.LogError(ex, new object[] { patterns, name, items, counter, chainOpen, lastChainName, pattern, style });
                throw;
            }
        }
    }
}
