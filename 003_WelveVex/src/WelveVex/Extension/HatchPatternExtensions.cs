/*
 * Scales, clones and converts scanner-device barcode hatch patterns by switching on each pattern's
 * Type value and casting to the matching subclass. Scale changes the given pattern in place, while
 * Copy builds a new instance of the same kind with the same settings, so callers can copy first
 * when the original must stay as it is. ToFrameworkPattern builds the Ixtador framework
 * counterpart of a pattern. On failure each method passes the exception, its arguments and its
 * locals to a QJ method, then rethrows the same exception.
 */
using System;
using WelveVex.ScanDevice;
using FrameworkBarcode = Ixtador.Framework.Barcode;

namespace WelveVex.Extension
{
    internal static class HatchPatternExtensions
    {
        public static void Scale(this BarcodeHatchPattern pattern, float factor)
        {
            // Declared outside the try so the catch can pass it on; if reading Type throws, as it
            // does for a null pattern, this keeps the enum's default value.
            BarcodeHatchPatternType type = default(BarcodeHatchPatternType);
            try
            {
                type = pattern.Type;
                // Each case casts with as, which yields null when Type names a kind the object is
                // not; the property access then throws NullReferenceException, and the catch
                // rethrows it.
                switch (type)
                {
                // Example: a Spacing of 0.5 with factor 2 becomes 1.0. The factor is applied as
                // given, so a factor of 1 leaves the value unchanged.
                case BarcodeHatchPatternType.Line:
                    (pattern as LineBarcodeHatchPattern).Spacing *= factor;
                    return;
                case BarcodeHatchPatternType.Helix:
                    (pattern as HelixBarcodeHatchPattern).Pitch *= factor;
                    return;
                // Dot patterns leave the switch without any change to the pattern.
                case BarcodeHatchPatternType.Dot:
                    break;
                case BarcodeHatchPatternType.Circle:
                    (pattern as CircleBarcodeHatchPattern).Spacing *= factor;
                    return;
                // Only Spacing is scaled here; DotDuration and DotSpacing keep their values.
                case BarcodeHatchPatternType.DotCircle:
                    (pattern as DotCircleBarcodeHatchPattern).Spacing *= factor;
                    return;
                // Kinds not listed above are left unchanged, and no error is raised.
                default:
                    return;
                }
            }
            catch (Exception ex)
            {
                QJ.B(ex,  pattern,  factor,  type);
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        public static BarcodeHatchPattern Copy(this BarcodeHatchPattern pattern)
        {
            // These locals sit outside the try so the catch can hand them to QJ.D; any that the
            // chosen case did not assign are still null at that point.
            DotBarcodeHatchPattern dot = default(DotBarcodeHatchPattern);
            HelixBarcodeHatchPattern helix = default(HelixBarcodeHatchPattern);
            LineBarcodeHatchPattern line = default(LineBarcodeHatchPattern);
            CircleBarcodeHatchPattern circle = default(CircleBarcodeHatchPattern);
            DotCircleBarcodeHatchPattern dotCircle = default(DotCircleBarcodeHatchPattern);
            BarcodeHatchPatternType type = default(BarcodeHatchPatternType);
            try
            {
                type = pattern.Type;
                switch (type)
                {
                case BarcodeHatchPatternType.Dot:
                    dot = (pattern as DotBarcodeHatchPattern);
                    // Only DotDuration is carried over. The result is a separate object, so a
                    // later Scale call on it leaves the source untouched.
                    DotBarcodeHatchPattern dotCopy = new DotBarcodeHatchPattern();
                    dotCopy.DotDuration = dot.DotDuration;
                    return dotCopy;
                case BarcodeHatchPatternType.Helix:
                {
                    helix = (pattern as HelixBarcodeHatchPattern);
                    HelixBarcodeHatchPattern helixCopy = new HelixBarcodeHatchPattern();
                    helixCopy.Pitch = helix.Pitch;
                    return helixCopy;
                }
                case BarcodeHatchPatternType.Line:
                {
                    line = (pattern as LineBarcodeHatchPattern);
                    // Spacing, Angle and Bidirectional are copied, which is every line setting
                    // this method reads.
                    LineBarcodeHatchPattern lineCopy = new LineBarcodeHatchPattern();
                    lineCopy.Spacing = line.Spacing;
                    lineCopy.Angle = line.Angle;
                    lineCopy.Bidirectional = line.Bidirectional;
                    return lineCopy;
                }
                case BarcodeHatchPatternType.Circle:
                {
                    circle = (pattern as CircleBarcodeHatchPattern);
                    CircleBarcodeHatchPattern circleCopy = new CircleBarcodeHatchPattern();
                    circleCopy.Spacing = circle.Spacing;
                    return circleCopy;
                }
                case BarcodeHatchPatternType.DotCircle:
                    dotCircle = (pattern as DotCircleBarcodeHatchPattern);
                    // All three dot-circle settings are copied, including DotSpacing, which Scale
                    // leaves alone.
                    DotCircleBarcodeHatchPattern dotCircleCopy = new DotCircleBarcodeHatchPattern();
                    dotCircleCopy.Spacing = dotCircle.Spacing;
                    dotCircleCopy.DotDuration = dotCircle.DotDuration;
                    dotCircleCopy.DotSpacing = dotCircle.DotSpacing;
                    return dotCircleCopy;
                // Unknown kinds give null rather than a copy, so callers must check the result
                // before using it.
                default:
                    return null;
                }
            }
            catch (Exception ex)
            {
                QJ.D(ex,  pattern,  dot,  helix,  line,  circle,  dotCircle,  type);
                throw;
            }
        }

        /// <summary>
        /// Builds the matching Ixtador framework pattern from the scanner-device pattern. Unknown
        /// kinds return null, and a mismatch between Type and class throws in the same way as
        /// Scale.
        /// </summary>
        public static FrameworkBarcode.BarcodeHatchPattern ToFrameworkPattern(this BarcodeHatchPattern pattern)
        {
            HelixBarcodeHatchPattern helix = default(HelixBarcodeHatchPattern);
            LineBarcodeHatchPattern line = default(LineBarcodeHatchPattern);
            CircleBarcodeHatchPattern circle = default(CircleBarcodeHatchPattern);
            DotCircleBarcodeHatchPattern dotCircle = default(DotCircleBarcodeHatchPattern);
            BarcodeHatchPatternType type = default(BarcodeHatchPatternType);
            try
            {
                type = pattern.Type;
                switch (type)
                {
                case BarcodeHatchPatternType.Dot:
                    // The framework dot pattern keeps its own defaults; the source's DotDuration
                    // is not passed on.
                    return new FrameworkBarcode.DotBarcodeHatchPattern();
                case BarcodeHatchPatternType.Helix:
                {
                    helix = (pattern as HelixBarcodeHatchPattern);
                    FrameworkBarcode.HelixBarcodeHatchPattern helixResult = new FrameworkBarcode.HelixBarcodeHatchPattern();
                    helixResult.Pitch = helix.Pitch;
                    return helixResult;
                }
                case BarcodeHatchPatternType.Line:
                {
                    line = (pattern as LineBarcodeHatchPattern);
                    FrameworkBarcode.LineBarcodeHatchPattern lineResult = new FrameworkBarcode.LineBarcodeHatchPattern();
                    lineResult.Spacing = line.Spacing;
                    lineResult.Angle = line.Angle;
                    lineResult.Bidirectional = line.Bidirectional;
                    return lineResult;
                }
                case BarcodeHatchPatternType.Circle:
                {
                    circle = (pattern as CircleBarcodeHatchPattern);
                    FrameworkBarcode.CircleBarcodeHatchPattern circleResult = new FrameworkBarcode.CircleBarcodeHatchPattern();
                    circleResult.Spacing = circle.Spacing;
                    return circleResult;
                }
                // Spacing and DotDuration are set on the framework object; the source's DotSpacing
                // is not set here.
                case BarcodeHatchPatternType.DotCircle:
                    dotCircle = (pattern as DotCircleBarcodeHatchPattern);
                    FrameworkBarcode.DotCircleBarcodeHatchPattern dotCircleResult = new FrameworkBarcode.DotCircleBarcodeHatchPattern();
                    dotCircleResult.Spacing = dotCircle.Spacing;
                    dotCircleResult.DotDuration = dotCircle.DotDuration;
                    return dotCircleResult;
                default:
                    // As in Copy, an unknown kind yields null instead of throwing.
                    return null;
                }
            }
            catch (Exception ex)
            {
                // The locals go to QJ.F, null where the chosen case did not assign them, before
                // the exception is rethrown unchanged.
                QJ.F(ex,  pattern,  helix,  line,  circle,  dotCircle,  type);
                throw;
            }
        }
    }
}
