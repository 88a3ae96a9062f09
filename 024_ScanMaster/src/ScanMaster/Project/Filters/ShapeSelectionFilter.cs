/*
 * Evaluates ShapeSelectionFilter conditions on one IxtadorShape at a time: text matches, X or Y
 * location, and angle, each as a separate bool predicate. Each method first compares the shape's
 * kind with a gate value. On a match it casts the shape to IxtadorBarcode or IxtadorText and
 * either compares a coordinate or angle with a threshold or passes the text test to the owning
 * filter's MatchesText. On a mismatch it returns a fixed answer read from ConstantPool.
 * TextCondition and TextPredicates read filter, text, shapeType and value from public fields, so
 * filter must be assigned before any text or tolerance check runs. Every method reports an
 * exception through ErrorReporter and then rethrows it.
 */
using A;
namespace ScanMaster.Project.Filters
{
    using System;
    using Ixtador.Framework.Shapes;

    internal partial class ShapeSelectionFilter
    {
        private sealed partial class BarcodePredicates
        {
            /// <summary>
            /// Every check in this class has the same shape. If the shape kind equals eiu, the
            /// shape is cast to IxtadorBarcode and tested. Any other kind gets a fixed answer read from
            /// ConstantPool. The kind test must come before the cast, because a shape of another
            /// class would otherwise throw InvalidCastException.
            /// </summary>
            internal bool AngleBelow(IxtadorShape shape)
            {
                try
                {
                    // A null shape fails right here on the ShapeType read. The resulting
                    // NullReferenceException is reported with a null shape and rethrown, not
                    // turned into a false result.
                    if (shape.ShapeType == eiu)
                    {
                        // The comparison is strict, so an angle exactly equal to the converted eiv
                        // gives false. eiv is converted with AngleConverter.ToRadians before the
                        // comparison, while the X and Y checks below compare eiv raw.
                        return ((IxtadorBarcode)shape).Angle < AngleConverter.ToRadians(eiv);
                    }
                    // Any nonzero pool value counts as true. Each predicate reads its own pool
                    // entry, so shapes of another kind can get different answers from different
                    // predicates.
                    return ConstantPool.Get(168001) != 0;
                }
                catch (Exception ex)
                {
                    // Passes the exception together with this predicate object and the shape being
                    // tested, so the report can tie the failure to both.
                    ErrorReporter.Report(ex, this, shape);
                    // A bare throw rethrows the same exception with its original stack trace, so
                    // the caller sees the failure instead of a made-up true or false.
                    throw;
                }
            }

            /// <summary>
            /// Unlike AngleBelow, this result is not the comparison itself but the comparison's 0
            /// or 1 matched against a pool value.
            /// </summary>
            internal bool AngleAtMost(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // The negated test !(Angle <= limit) becomes 1 when the angle is above the
                        // limit and 0 otherwise, and the result is true only when that digit
                        // equals pool entry 168005. If the pool holds a value other than 0 or 1,
                        // this branch returns false for every barcode.
                        return (!(((IxtadorBarcode)shape).Angle <= AngleConverter.ToRadians(eiv)) ? 1 : 0) == ConstantPool.Get(168005);
                    }
                    // This fallback entry is separate from the one used in the comparison above,
                    // so changing one has no effect on the other.
                    return ConstantPool.Get(168009) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Tests closeness within eiw.tolerance rather than exact equality, which avoids
            /// rounding noise in angles.
            /// </summary>
            internal bool AngleEqual(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // Example: an angle of 0.50 rad, a converted eiv of 0.52 and a tolerance
                        // of 0.05 give a difference of 0.02, which is below 0.05, so the result is
                        // true. A difference exactly equal to the tolerance is false here and also
                        // false in NotAngleEqual, because both tests are strict.
                        return Math.Abs(((IxtadorBarcode)shape).Angle - AngleConverter.ToRadians(eiv)) < eiw.tolerance;
                    }
                    return ConstantPool.Get(168013) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Position checks on barcodes compare Location against eiv with no unit conversion,
            /// unlike the angle checks.
            /// </summary>
            internal bool NotXAbove(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // !(X <= eiv) is 1 when X is greater than eiv. The result is true only
                        // when that digit equals pool entry 168017, so which side of eiv passes
                        // depends on that entry.
                        return (!(((IxtadorBarcode)shape).Location.X <= eiv) ? 1 : 0) == ConstantPool.Get(168017);
                    }
                    // The fallback reads a different entry (168025) from the comparison digit
                    // above.
                    return ConstantPool.Get(168025) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// On a barcode the answer comes straight from the comparison with no pool lookup. The
            /// pool is read only for other shape kinds.
            /// </summary>
            internal bool NotXAtLeast(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // Strict: X equal to eiv gives false. Example: X = 9 and eiv = 10 give
                        // true; X = 10 gives false.
                        return ((IxtadorBarcode)shape).Location.X < eiv;
                    }
                    return ConstantPool.Get(168033) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Mirror of NotXAbove with the inequality reversed.
            /// </summary>
            internal bool NotXBelow(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // !(X >= eiv) is 1 when X is below eiv, and that digit is compared with
                        // pool entry 168037. A pool value other than 0 or 1 makes every barcode
                        // fail.
                        return (!(((IxtadorBarcode)shape).Location.X >= eiv) ? 1 : 0) == ConstantPool.Get(168037);
                    }
                    return ConstantPool.Get(168045) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Returns the plain strict comparison for barcodes. Like NotXAtLeast, it reads the
            /// pool only in the fallback.
            /// </summary>
            internal bool NotXAtMost(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // Example: X = 11 and eiv = 10 give true; X = 10 gives false.
                        return ((IxtadorBarcode)shape).Location.X > eiv;
                    }
                    return ConstantPool.Get(168053) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Passes when X lies farther than eiw.tolerance from eiv on either side.
            /// </summary>
            internal bool NotXEqual(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // Example: X = 12, eiv = 10 and a tolerance of 2 give a difference of
                        // exactly 2. That is not greater than 2, so this returns false, and
                        // AngleEqual-style closeness tests also use a strict comparison.
                        return Math.Abs(((IxtadorBarcode)shape).Location.X - eiv) > eiw.tolerance;
                    }
                    return ConstantPool.Get(168061) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The Y predicates below repeat the X predicates above, reading Location.Y and their
            /// own pool entries.
            /// </summary>
            internal bool NotYAbove(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // !(Y <= eiv) gives 1 when Y is above eiv. True only when that digit
                        // equals pool entry 168065.
                        return (!(((IxtadorBarcode)shape).Location.Y <= eiv) ? 1 : 0) == ConstantPool.Get(168065);
                    }
                    return ConstantPool.Get(168073) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotYAtLeast(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // Strict: a Y equal to eiv gives false, with no pool lookup for barcodes.
                        return ((IxtadorBarcode)shape).Location.Y < eiv;
                    }
                    return ConstantPool.Get(168081) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotYBelow(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // !(Y >= eiv) gives 1 when Y is below eiv. The outcome depends on pool
                        // entry 168085.
                        return (!(((IxtadorBarcode)shape).Location.Y >= eiv) ? 1 : 0) == ConstantPool.Get(168085);
                    }
                    return ConstantPool.Get(168093) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotYAtMost(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // Strict: Y must exceed eiv. A Y equal to eiv gives false.
                        return ((IxtadorBarcode)shape).Location.Y > eiv;
                    }
                    return ConstantPool.Get(168101) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotYEqual(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // Absolute distance from eiv, so Y values the same distance above or below
                        // eiv give the same answer. A distance exactly equal to the tolerance is
                        // false.
                        return Math.Abs(((IxtadorBarcode)shape).Location.Y - eiv) > eiw.tolerance;
                    }
                    return ConstantPool.Get(168109) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The negated angle predicates repeat the position pattern but convert eiv with
            /// AngleConverter.ToRadians first.
            /// </summary>
            internal bool NotAngleAbove(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // !(Angle <= limit) gives 1 when the angle exceeds the converted eiv. True
                        // only when that digit equals pool entry 168113.
                        return (!(((IxtadorBarcode)shape).Angle <= AngleConverter.ToRadians(eiv)) ? 1 : 0) == ConstantPool.Get(168113);
                    }
                    return ConstantPool.Get(168121) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotAngleAtLeast(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // Same comparison as AngleBelow, but its fallback reads entry 168129
                        // instead of 168001, so the two can differ only for non-barcode shapes.
                        return ((IxtadorBarcode)shape).Angle < AngleConverter.ToRadians(eiv);
                    }
                    return ConstantPool.Get(168129) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotAngleBelow(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // !(Angle >= limit) gives 1 when the angle is below the converted eiv, and
                        // that digit is matched against pool entry 168133.
                        return (!(((IxtadorBarcode)shape).Angle >= AngleConverter.ToRadians(eiv)) ? 1 : 0) == ConstantPool.Get(168133);
                    }
                    return ConstantPool.Get(168137) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotAngleAtMost(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // Strict: an angle exactly equal to the converted eiv gives false.
                        return ((IxtadorBarcode)shape).Angle > AngleConverter.ToRadians(eiv);
                    }
                    return ConstantPool.Get(168145) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotAngleEqual(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == eiu)
                    {
                        // Example: an angle of 0.60 rad, a converted eiv of 0.52 and a tolerance
                        // of 0.05 give a difference of 0.08, which is above 0.05, so the result is
                        // true. A difference of exactly 0.05 makes both this and AngleEqual false.
                        return Math.Abs(((IxtadorBarcode)shape).Angle - AngleConverter.ToRadians(eiv)) > eiw.tolerance;
                    }
                    return ConstantPool.Get(168157) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }
        }

        /// <summary>
        /// Holds one configured condition for text shapes. The caller fills the public fields, and
        /// each predicate reads them on every call, so changing a field changes every later result.
        /// </summary>
        private sealed class TextCondition
        {
            /// <summary>
            /// The owning filter, which supplies MatchesText and tolerance. If it is null, any text
            /// or Equal predicate throws, and the exception is reported and rethrown.
            /// </summary>
            public ShapeSelectionFilter filter;
            /// <summary>
            /// The pattern passed unchanged to filter.MatchesText. This class never inspects it.
            /// </summary>
            public string text;
            /// <summary>
            /// Gate kind used from XAbove onward. It is not used by the four MatchText methods,
            /// which gate on a pool value instead.
            /// </summary>
            public IxtadorShapeType shapeType;
            /// <summary>
            /// Threshold for X, Y and angle tests. Positions compare it raw, while angle tests
            /// convert it with AngleConverter.ToRadians first.
            /// </summary>
            public float value;

            internal bool MatchText(IxtadorShape shape)
            {
                try
                {
                    // Compares the enum's integer value with a pool entry, not with the shapeType
                    // field, so this predicate passes or fails the same way whatever shapeType is
                    // set to.
                    if ((int)shape.ShapeType == ConstantPool.Get(168161))
                    {
                        // No cast happens here. The shape is passed as IxtadorShape and
                        // MatchesText decides how to read it.
                        return filter.MatchesText(text, shape);
                    }
                    return ConstantPool.Get(168165) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool MatchTextFlagged(IxtadorShape shape)
            {
                try
                {
                    if ((int)shape.ShapeType == ConstantPool.Get(168169))
                    {
                        // Uses the three-argument MatchesText overload. The extra flag is true
                        // when pool entry 168173 is nonzero.
                        return filter.MatchesText(text, shape, ConstantPool.Get(168173) != 0);
                    }
                    return ConstantPool.Get(168177) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool MatchTextOther(IxtadorShape shape)
            {
                try
                {
                    if ((int)shape.ShapeType == ConstantPool.Get(168181))
                    {
                        // The body matches MatchText except for the pool entries it reads (168181
                        // and 168185).
                        return filter.MatchesText(text, shape);
                    }
                    return ConstantPool.Get(168185) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool MatchTextFlaggedOther(IxtadorShape shape)
            {
                try
                {
                    if ((int)shape.ShapeType == ConstantPool.Get(168189))
                    {
                        // The body matches MatchTextFlagged, but both the gate and the flag come
                        // from different pool entries (168189 and 168193).
                        return filter.MatchesText(text, shape, ConstantPool.Get(168193) != 0);
                    }
                    return ConstantPool.Get(168197) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool XAbove(IxtadorShape shape)
            {
                try
                {
                    // The remaining checks gate on the configured shapeType and then cast to
                    // IxtadorText. If shapeType names a kind whose shapes are not IxtadorText, the cast
                    // throws, and the exception is reported and rethrown.
                    if (shape.ShapeType == shapeType)
                    {
                        return ((IxtadorText)shape).Location.X > value;
                    }
                    return ConstantPool.Get(168201) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool XAtLeast(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(X >= value) gives 1 when X is below value, and the result is true only
                        // when that digit equals pool entry 168205.
                        return (!(((IxtadorText)shape).Location.X >= value) ? 1 : 0) == ConstantPool.Get(168205);
                    }
                    return ConstantPool.Get(168209) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool XBelow(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // Strict: an X equal to value gives false. If value is NaN, every float
                        // comparison is false, so this returns false.
                        return ((IxtadorText)shape).Location.X < value;
                    }
                    return ConstantPool.Get(168213) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool XAtMost(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(X <= value) gives 1 when X exceeds value, and the outcome depends on
                        // pool entry 168217.
                        return (!(((IxtadorText)shape).Location.X <= value) ? 1 : 0) == ConstantPool.Get(168217);
                    }
                    return ConstantPool.Get(168221) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool XEqual(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // Example: X = 10.0, value = 10.3 and filter.tolerance = 0.5 give a
                        // difference of 0.3, which is below 0.5, so the result is true. If value
                        // is NaN, the difference is NaN and both this and NotXEqual return false.
                        return Math.Abs(((IxtadorText)shape).Location.X - value) < filter.tolerance;
                    }
                    return ConstantPool.Get(168225) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool YAbove(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // Strict: Y must exceed value. With a NaN value the result is false.
                        return ((IxtadorText)shape).Location.Y > value;
                    }
                    return ConstantPool.Get(168229) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool YAtLeast(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(Y >= value) gives 1 when Y is below value, and that digit is matched
                        // against pool entry 168233.
                        return (!(((IxtadorText)shape).Location.Y >= value) ? 1 : 0) == ConstantPool.Get(168233);
                    }
                    return ConstantPool.Get(168237) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool YBelow(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        return ((IxtadorText)shape).Location.Y < value;
                    }
                    return ConstantPool.Get(168241) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool YAtMost(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(Y <= value) gives 1 when Y exceeds value, and that digit is matched
                        // against pool entry 168245.
                        return (!(((IxtadorText)shape).Location.Y <= value) ? 1 : 0) == ConstantPool.Get(168245);
                    }
                    return ConstantPool.Get(168249) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool YEqual(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // A distance exactly equal to filter.tolerance gives false here and also
                        // in NotYEqual.
                        return Math.Abs(((IxtadorText)shape).Location.Y - value) < filter.tolerance;
                    }
                    return ConstantPool.Get(168253) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool AngleAbove(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // TextAngle is compared with value after ToRadians, so the same value
                        // field serves as a raw coordinate in the position tests and as a
                        // converted angle here.
                        return ((IxtadorText)shape).TextAngle > AngleConverter.ToRadians(value);
                    }
                    return ConstantPool.Get(168257) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool AngleAtLeast(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(TextAngle >= limit) gives 1 when the angle is below the converted
                        // value. True only when that digit equals pool entry 168261.
                        return (!(((IxtadorText)shape).TextAngle >= AngleConverter.ToRadians(value)) ? 1 : 0) == ConstantPool.Get(168261);
                    }
                    return ConstantPool.Get(168265) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool AngleBelow(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        return ((IxtadorText)shape).TextAngle < AngleConverter.ToRadians(value);
                    }
                    return ConstantPool.Get(168269) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool AngleAtMost(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(TextAngle <= limit) gives 1 when the angle is above the converted
                        // value, and the outcome depends on pool entry 168273.
                        return (!(((IxtadorText)shape).TextAngle <= AngleConverter.ToRadians(value)) ? 1 : 0) == ConstantPool.Get(168273);
                    }
                    return ConstantPool.Get(168277) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool AngleEqual(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // Example: a TextAngle of 1.00 rad, a converted value of 0.98 and a
                        // tolerance of 0.05 give a difference of 0.02, so the result is true.
                        return Math.Abs(((IxtadorText)shape).TextAngle - AngleConverter.ToRadians(value)) < filter.tolerance;
                    }
                    return ConstantPool.Get(168281) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotMatchText(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // Unlike MatchText, this gates on the shapeType field. The MatchesText
                        // result becomes 0 or 1 and is compared with pool entry 168285, so a pool
                        // value other than 0 or 1 makes every gated shape fail.
                        return (filter.MatchesText(text, shape) ? 1 : 0) == ConstantPool.Get(168285);
                    }
                    return ConstantPool.Get(168293) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotMatchTextFlagged(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // Two separate pool reads: 168297 chooses the flag passed to MatchesText,
                        // and 168301 is the digit the match result must equal.
                        return (filter.MatchesText(text, shape, ConstantPool.Get(168297) != 0) ? 1 : 0) == ConstantPool.Get(168301);
                    }
                    return ConstantPool.Get(168309) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotMatchTextOther(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // Same shape as NotMatchText, but it reads its own comparison entry
                        // (168313) and fallback entry (168321).
                        return (filter.MatchesText(text, shape) ? 1 : 0) == ConstantPool.Get(168313);
                    }
                    return ConstantPool.Get(168321) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotMatchTextFlaggedOther(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // The flag comes from 168325 and the comparison digit from 168329. Neither
                        // is shared with NotMatchTextFlagged.
                        return (filter.MatchesText(text, shape, ConstantPool.Get(168325) != 0) ? 1 : 0) == ConstantPool.Get(168329);
                    }
                    return ConstantPool.Get(168337) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotXAbove(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(X <= value) gives 1 when X exceeds value, and that digit is compared
                        // with pool entry 168341.
                        return (!(((IxtadorText)shape).Location.X <= value) ? 1 : 0) == ConstantPool.Get(168341);
                    }
                    return ConstantPool.Get(168349) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotXAtLeast(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // Plain strict comparison for a matching kind. The pool is read only for
                        // shapes of another kind.
                        return ((IxtadorText)shape).Location.X < value;
                    }
                    return ConstantPool.Get(168357) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotXBelow(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(X >= value) gives 1 when X is below value, and the outcome depends on
                        // pool entry 168361.
                        return (!(((IxtadorText)shape).Location.X >= value) ? 1 : 0) == ConstantPool.Get(168361);
                    }
                    return ConstantPool.Get(168369) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotXAtMost(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // Strict: an X equal to value gives false.
                        return ((IxtadorText)shape).Location.X > value;
                    }
                    return ConstantPool.Get(168377) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotXEqual(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // This is an absolute difference, so X below the threshold is treated the
                        // same as X the same distance above it.
                        return Math.Abs(((IxtadorText)shape).Location.X - value) > filter.tolerance;
                    }
                    return ConstantPool.Get(168385) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotYAbove(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(Y <= value) gives 1 when Y exceeds value, and that digit is matched
                        // against pool entry 168389.
                        return (!(((IxtadorText)shape).Location.Y <= value) ? 1 : 0) == ConstantPool.Get(168389);
                    }
                    return ConstantPool.Get(168397) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotYAtLeast(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // Strict: Y must be below value. A Y equal to value gives false.
                        return ((IxtadorText)shape).Location.Y < value;
                    }
                    return ConstantPool.Get(168405) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotYBelow(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(Y >= value) gives 1 when Y is below value, and that digit is compared
                        // with pool entry 168409.
                        return (!(((IxtadorText)shape).Location.Y >= value) ? 1 : 0) == ConstantPool.Get(168409);
                    }
                    return ConstantPool.Get(168417) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotYAtMost(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        return ((IxtadorText)shape).Location.Y > value;
                    }
                    return ConstantPool.Get(168425) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotYEqual(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // Example: Y = 5, value = 2 and a tolerance of 1 give a distance of 3,
                        // which is above 1, so the result is true. Y = 3 gives a distance of
                        // exactly 1, so the result is false.
                        return Math.Abs(((IxtadorText)shape).Location.Y - value) > filter.tolerance;
                    }
                    return ConstantPool.Get(168433) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotAngleAbove(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(TextAngle <= limit) gives 1 when the angle exceeds the converted
                        // value, and the outcome depends on pool entry 168437.
                        return (!(((IxtadorText)shape).TextAngle <= AngleConverter.ToRadians(value)) ? 1 : 0) == ConstantPool.Get(168437);
                    }
                    return ConstantPool.Get(168445) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotAngleAtLeast(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        return ((IxtadorText)shape).TextAngle < AngleConverter.ToRadians(value);
                    }
                    return ConstantPool.Get(168453) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotAngleBelow(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // !(TextAngle >= limit) gives 1 when the angle is below the converted
                        // value, and that digit is matched against pool entry 168457.
                        return (!(((IxtadorText)shape).TextAngle >= AngleConverter.ToRadians(value)) ? 1 : 0) == ConstantPool.Get(168457);
                    }
                    return ConstantPool.Get(168461) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotAngleAtMost(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        return ((IxtadorText)shape).TextAngle > AngleConverter.ToRadians(value);
                    }
                    return ConstantPool.Get(168469) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotAngleEqual(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // A difference exactly equal to filter.tolerance makes both this and
                        // AngleEqual return false.
                        return Math.Abs(((IxtadorText)shape).TextAngle - AngleConverter.ToRadians(value)) > filter.tolerance;
                    }
                    return ConstantPool.Get(168481) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }
        }

        private sealed partial class TextPredicates
        {
            /// <summary>
            /// Text-only counterpart of TextCondition. It has no threshold field, so it offers only
            /// text-match predicates.
            /// </summary>
            public ShapeSelectionFilter filter;
            public string text;
            /// <summary>
            /// Used only by the Not predicates below. The MatchText methods gate on pool entries
            /// instead.
            /// </summary>
            public IxtadorShapeType shapeType;

            internal bool MatchText(IxtadorShape shape)
            {
                try
                {
                    // The gate is the enum's integer value against pool entry 168485, independent
                    // of the shapeType field.
                    if ((int)shape.ShapeType == ConstantPool.Get(168485))
                    {
                        return filter.MatchesText(text, shape);
                    }
                    return ConstantPool.Get(168489) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool MatchTextFlagged(IxtadorShape shape)
            {
                try
                {
                    if ((int)shape.ShapeType == ConstantPool.Get(168493))
                    {
                        // The flag passed to MatchesText is true when pool entry 168497 is
                        // nonzero.
                        return filter.MatchesText(text, shape, ConstantPool.Get(168497) != 0);
                    }
                    return ConstantPool.Get(168501) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool MatchTextOther(IxtadorShape shape)
            {
                try
                {
                    if ((int)shape.ShapeType == ConstantPool.Get(168505))
                    {
                        return filter.MatchesText(text, shape);
                    }
                    return ConstantPool.Get(168509) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool MatchTextFlaggedOther(IxtadorShape shape)
            {
                try
                {
                    if ((int)shape.ShapeType == ConstantPool.Get(168513))
                    {
                        // Gate, flag and fallback each read their own pool entries (168513, 168517
                        // and 168521).
                        return filter.MatchesText(text, shape, ConstantPool.Get(168517) != 0);
                    }
                    return ConstantPool.Get(168521) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotMatchText(IxtadorShape shape)
            {
                try
                {
                    // Two gates in a row: the shapeType field first, then the enum's integer
                    // against pool entry 168525. A shape that passes the first gate but fails the
                    // second gets entry 168533, not the outer fallback 168537.
                    if (shape.ShapeType == shapeType)
                    {
                        if ((int)shape.ShapeType == ConstantPool.Get(168525))
                        {
                            // True only when MatchesText's 0 or 1 equals pool entry 168529.
                            return (filter.MatchesText(text, shape) ? 1 : 0) == ConstantPool.Get(168529);
                        }
                        return ConstantPool.Get(168533) != 0;
                    }
                    return ConstantPool.Get(168537) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotMatchTextFlagged(IxtadorShape shape)
            {
                try
                {
                    // Has only the shapeType gate, so any shape of that kind reaches MatchesText
                    // without the second integer check used by NotMatchText.
                    if (shape.ShapeType == shapeType)
                    {
                        // Entry 168541 picks the MatchesText flag, and entry 168545 is the digit
                        // the match result must equal.
                        return (filter.MatchesText(text, shape, ConstantPool.Get(168541) != 0) ? 1 : 0) == ConstantPool.Get(168545);
                    }
                    return ConstantPool.Get(168553) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }

            internal bool NotMatchTextOther(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == shapeType)
                    {
                        // As in NotMatchText, a second integer gate (168557) follows the shapeType
                        // check. Its own fallback (168565) covers shapes that pass the first gate
                        // but fail this one.
                        if ((int)shape.ShapeType == ConstantPool.Get(168557))
                        {
                            return (filter.MatchesText(text, shape) ? 1 : 0) == ConstantPool.Get(168561);
                        }
                        return ConstantPool.Get(168565) != 0;
                    }
                    return ConstantPool.Get(168569) != 0;
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, shape);
                    throw;
                }
            }
        }
    }
}
