/*
 * Converts a list of hatch patterns between plain line hatching and rectangular line hatching,
 * depending on whether the target is a rectangle hatch. Each pattern of the style being replaced
 * is swapped for a fresh pattern of the other style from HatchUtil, and its line settings are
 * copied across. Patterns of any other style are passed through as the same instances. The input
 * list is only read, and a new list is returned in the same order.
 */
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Util;
using System.Collections.Generic;
namespace ScanMaster.Misc
{
    public class HatchProfileHelper
    {
        public HatchProfileHelper()
        {
        }

        /// <summary>
        /// isRectHatch picks the direction: true turns Line patterns into RectLine, and false turns
        /// RectLine patterns into Line. For example, [Line, X] with true gives [RectLine, X], while
        /// the same input with false comes back unchanged as [Line, X].
        /// </summary>
        public static IList<HatchPattern> GetCorrectedPatterns(IList<HatchPattern> patternList, bool isRectHatch, Ixtador.Framework.Unit unit)
        {
            IList<HatchPattern> list = new List<HatchPattern>();
            if (isRectHatch)
            {
                foreach (HatchPattern hatchPattern in patternList)
                {
                    if (hatchPattern.Style == HatchingStyle.Line)
                    {
                        // The replacement starts as a new pattern from HatchUtil. When that
                        // returns null, the source pattern is left out of the result entirely, so
                        // the output can be shorter than the input.
                        HatchPattern item = HatchUtil.GetHatchPattern(HatchingStyle.RectLine, ApplicationInformation.ApplicationDefaultUnit, unit);
                        if (item != null)
                        {
                            // Both casts depend on HatchUtil returning a HatchPatternRectLine for
                            // the RectLine style, and on every Line-style pattern being a
                            // HatchPatternLine. Any other type throws InvalidCastException here.
                            HatchPatternRectLine rectLine = (HatchPatternRectLine)item;
                            HatchPatternLine source = (HatchPatternLine)hatchPattern;
                            // The same sixteen properties are copied in both directions, so
                            // converting back and forth carries the same settings. Properties not
                            // listed keep the defaults of the newly created pattern.
                            rectLine.Angle = source.Angle;
                            rectLine.BaseX = source.BaseX;
                            rectLine.BaseY = source.BaseY;
                            rectLine.BorderGap = source.BorderGap;
                            rectLine.BorderGapDirection = source.BorderGapDirection;
                            rectLine.CornerStyle = source.CornerStyle;
                            rectLine.LineStyle = source.LineStyle;
                            rectLine.OffsetAlgorithm = source.OffsetAlgorithm;
                            rectLine.Spacing = source.Spacing;
                            rectLine.WithOffset = source.WithOffset;
                            rectLine.ApplySmoothing = source.ApplySmoothing;
                            rectLine.IndividualHatchLineRepeatCount = source.IndividualHatchLineRepeatCount;
                            rectLine.IsIncrementalRotationEnabled = source.IsIncrementalRotationEnabled;
                            rectLine.IncrementalStepAngle = source.IncrementalStepAngle;
                            rectLine.IncrementalStartAngle = source.IncrementalStartAngle;
                            rectLine.IncrementalStepCount = source.IncrementalStepCount;
                            list.Add(rectLine);
                        }
                    }
                    else
                    {
                        list.Add(hatchPattern);
                    }
                }
                return list;
            }

            // This is reached only when isRectHatch is false, and it mirrors the loop above with
            // the styles reversed.
            foreach (HatchPattern hatchPattern in patternList)
            {
                if (hatchPattern.Style == HatchingStyle.RectLine)
                {
                    // As in the other branch, a null result from HatchUtil drops this RectLine
                    // pattern from the output.
                    HatchPattern linePattern = HatchUtil.GetHatchPattern(HatchingStyle.Line, ApplicationInformation.ApplicationDefaultUnit, unit);
                    if (linePattern != null)
                    {
                        HatchPatternLine new_hatch_profile = (HatchPatternLine)linePattern;
                        HatchPatternRectLine rect_hatch_profile = (HatchPatternRectLine)hatchPattern;
                        new_hatch_profile.Angle = rect_hatch_profile.Angle;
                        new_hatch_profile.BaseX = rect_hatch_profile.BaseX;
                        new_hatch_profile.BaseY = rect_hatch_profile.BaseY;
                        new_hatch_profile.BorderGap = rect_hatch_profile.BorderGap;
                        new_hatch_profile.BorderGapDirection = rect_hatch_profile.BorderGapDirection;
                        new_hatch_profile.CornerStyle = rect_hatch_profile.CornerStyle;
                        new_hatch_profile.LineStyle = rect_hatch_profile.LineStyle;
                        new_hatch_profile.OffsetAlgorithm = rect_hatch_profile.OffsetAlgorithm;
                        new_hatch_profile.Spacing = rect_hatch_profile.Spacing;
                        new_hatch_profile.WithOffset = rect_hatch_profile.WithOffset;
                        new_hatch_profile.ApplySmoothing = rect_hatch_profile.ApplySmoothing;
                        new_hatch_profile.IndividualHatchLineRepeatCount = rect_hatch_profile.IndividualHatchLineRepeatCount;
                        new_hatch_profile.IsIncrementalRotationEnabled = rect_hatch_profile.IsIncrementalRotationEnabled;
                        new_hatch_profile.IncrementalStepAngle = rect_hatch_profile.IncrementalStepAngle;
                        new_hatch_profile.IncrementalStartAngle = rect_hatch_profile.IncrementalStartAngle;
                        new_hatch_profile.IncrementalStepCount = rect_hatch_profile.IncrementalStepCount;
                        list.Add(new_hatch_profile);
                    }
                }
                else
                {
                    // Line patterns and any other non-RectLine styles are reused unchanged, not
                    // copied.
                    list.Add(hatchPattern);
                }
            }
            return list;
        }
    }
}
