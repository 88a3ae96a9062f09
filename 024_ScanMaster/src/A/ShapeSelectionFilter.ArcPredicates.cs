/*
 * Tests one IxtadorShape or IxtadorLayer at a time against values held in small predicate objects
 * nested in ShapeSelectionFilter: a shape type, a layer name, or a float threshold paired with the
 * tolerance bpd read from the owning filter. Callers first fill a predicate object's public
 * fields, then call its methods, each of which takes one argument and returns bool. The arc tests
 * run WBK.A or WBK.E on the shape before casting it to IxtadorEllipticalArc to read MajorLength,
 * CenterPoint, StartAngle or SweepAngle, and shapes rejected by that check get a result from an
 * ROK.A value. Many comparisons turn a bool into 0 or 1 and compare it with an ROK.A value, so
 * whether they match or reject is set by ROK.A and not by the operator alone. Every method passes
 * any exception, together with itself and its argument, to QPK.D and then rethrows it.
 */
using Ixtador.Framework.Shapes;
using System;
namespace A
{
    internal partial class ShapeSelectionFilter
    {
        private sealed partial class TextPredicates
        {
            /// <summary>
            /// Only shapes whose ShapeType equals ejd reach the real test. That test calls ejb.A
            /// with ejc, the shape and a flag taken from ROK.A(168573) != 0, turns the bool into 0
            /// or 1 and compares it with ROK.A(168577). For example, if ejb.A returns true, H is
            /// true only when ROK.A(168577) returns 1. Any other shape type gets ROK.A(168585) !=
            /// 0.
            /// </summary>
            internal bool H(IxtadorShape shape)
            {
                try
                {
                    // Reading ShapeType on a null shape throws NullReferenceException here, and
                    // the catch block below hands it on.
                    if (shape.ShapeType == ejd)
                    {
                        if (shape.ShapeType == ejd)
                        {
                            return ((ejb.A(ejc, shape, ROK.A(168573) != 0) ? 1 : 0) == ROK.A(168577));
                        }
                        return ROK.A(168581) != 0;
                    }
                    return ROK.A(168585) != 0;
                }
                catch (Exception ex)
                {
                    // QPK.D receives the exception, this predicate object and the argument. The
                    // bare throw that follows rethrows the same exception object with its original
                    // stack trace, so the caller still sees the failure after QPK.D returns.
                    QPK.D(ex, this, shape);
                    throw;
                }
            }
        }

        /// <summary>
        /// Compares a shape's ShapeType with eje. eje is public and is set from outside, and until
        /// it is assigned it holds the default value of IxtadorShapeType, so both methods compare
        /// against that default.
        /// </summary>
        private sealed class ShapeTypePredicates
        {
            /// <summary>
            /// eje is the only state here. Neither method writes it, so one instance can test any
            /// number of shapes in turn.
            /// </summary>
            public IxtadorShapeType eje;

            /// <summary>
            /// The equality becomes 0 or 1 and is compared with ROK.A(168589), so depending on that
            /// value A accepts either the same shapes as B or the others. For example, a shape
            /// whose type equals eje gives 1, and A is then true only if ROK.A(168589) returns 1.
            /// </summary>
            internal bool A(IxtadorShape shape)
            {
                try
                {
                    return ((shape.ShapeType == eje) ? 1 : 0) == ROK.A(168589);
                }
                catch (Exception ex)
                {
                    // A null shape fails on its ShapeType read and ends up here before the
                    // exception is rethrown.
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Plain equality: true exactly when shape.ShapeType equals eje, with no ROK.A value
            /// involved, unlike A.
            /// </summary>
            internal bool B(IxtadorShape shape)
            {
                try
                {
                    return shape.ShapeType == eje;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }
        }

        /// <summary>
        /// Matches layers by their LayerName against ejg, through ejf.A or through ordinal string
        /// equality and Contains. E is the exact negation of B, while D and F compare the results
        /// of A and C with ROK.A values.
        /// </summary>
        private sealed class LayerNamePredicates
        {
            /// <summary>
            /// Only A and D read ejf. It may stay null when only B, C, E or F are used, but A and D
            /// then throw NullReferenceException, which passes through QPK.D and is rethrown.
            /// </summary>
            public ShapeSelectionFilter ejf;

            /// <summary>
            /// ejg is the name, or the name fragment, to look for. The == and != in B and E accept
            /// a null ejg, while Contains in C and F throws ArgumentNullException for it.
            /// </summary>
            public string ejg;

            /// <summary>
            /// Passes ejg first and the layer name second to ejf.A. D uses the same argument order,
            /// so the two stay consistent if this call is changed.
            /// </summary>
            internal bool A(IxtadorLayer layer)
            {
                try
                {
                    // A null layer throws on the LayerName read before ejf.A is reached.
                    return ejf.A(ejg, layer.LayerName);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, layer);
                    throw;
                }
            }

            /// <summary>
            /// In C#, string == compares ordinally and is case-sensitive, so ejg "Layer1" does not
            /// match "layer1". Two null strings compare equal, so a null name and a null ejg return
            /// true.
            /// </summary>
            internal bool B(IxtadorLayer layer)
            {
                try
                {
                    return layer.LayerName == ejg;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, layer);
                    throw;
                }
            }

            /// <summary>
            /// string.Contains(string) does an ordinal, case-sensitive search. With ejg "Cut", the
            /// names "Cut_Outer" and "PreCut" match and "cut_outer" does not. A null LayerName
            /// throws NullReferenceException.
            /// </summary>
            internal bool C(IxtadorLayer layer)
            {
                try
                {
                    return layer.LayerName.Contains(ejg);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, layer);
                    throw;
                }
            }

            /// <summary>
            /// Makes the same ejf.A call as A, but the bool becomes 0 or 1 and is compared with
            /// ROK.A(168593). When ejf.A returns true, D is true only if ROK.A(168593) returns 1.
            /// </summary>
            internal bool D(IxtadorLayer layer)
            {
                try
                {
                    return ((ejf.A(ejg, layer.LayerName) ? 1 : 0) == ROK.A(168593));
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, layer);
                    throw;
                }
            }

            /// <summary>
            /// The exact negation of B: true whenever the two strings differ ordinally, including
            /// when only one of them is null.
            /// </summary>
            internal bool E(IxtadorLayer layer)
            {
                try
                {
                    return layer.LayerName != ejg;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, layer);
                    throw;
                }
            }

            /// <summary>
            /// Runs the same search as C, and compares its 0 or 1 result with ROK.A(168597). A null
            /// ejg still throws ArgumentNullException in Contains before that comparison is
            /// reached.
            /// </summary>
            internal bool F(IxtadorLayer layer)
            {
                try
                {
                    return ((layer.LayerName.Contains(ejg) ? 1 : 0) == ROK.A(168597));
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, layer);
                    throw;
                }
            }
        }

        /// <summary>
        /// Filters shapes accepted by WBK.A by major length or centre coordinate against the
        /// threshold ejh. The tolerance comes from eji.bpd. The WBK.A check must come before each
        /// cast to IxtadorEllipticalArc. Without it, a shape of another type throws
        /// InvalidCastException, which is logged and rethrown instead of filtering the shape out.
        /// </summary>
        private sealed class ArcLengthAndCenterPredicates
        {
            /// <summary>
            /// ejh is a float and is widened to double for every comparison. Widening adds no
            /// error, but a float keeps only about seven significant digits, so a threshold of 0.1f
            /// becomes 0.10000000149011612 as a double.
            /// </summary>
            public float ejh;

            /// <summary>
            /// Only E, J, O, T, Y and DB read eji, and they take the tolerance from eji.bpd. All
            /// other methods work with eji left null, and even those six touch it only for shapes
            /// that pass WBK.A.
            /// </summary>
            public ShapeSelectionFilter eji;

            /// <summary>
            /// Strict test: with ejh 5, a MajorLength of 5 gives false and 5.001 gives true. Shapes
            /// rejected by WBK.A get ROK.A(168601) != 0.
            /// </summary>
            internal bool A(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).MajorLength > (double)ejh;
                    }
                    return ROK.A(168601) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// !(x &gt;= ejh) equals x &lt; ejh except when x is NaN, where it is true. That 0 or 1
            /// is then compared with ROK.A(168605). For example, MajorLength 4 with ejh 5 gives 1,
            /// so B is true only if ROK.A(168605) returns 1.
            /// </summary>
            internal bool B(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).MajorLength >= (double)ejh)) ? 1 : 0) == ROK.A(168605));
                    }
                    return ROK.A(168609) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict less-than. A NaN MajorLength gives false here but 1 in the negated form used
            /// by B.
            /// </summary>
            internal bool C(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).MajorLength < (double)ejh;
                    }
                    return ROK.A(168613) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// !(x &lt;= ejh) is 1 for x above ejh or NaN. With ejh 5, MajorLength 5 gives 0 and 6
            /// gives 1, and that value is then compared with ROK.A(168617).
            /// </summary>
            internal bool D(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).MajorLength <= (double)ejh)) ? 1 : 0) == ROK.A(168617));
                    }
                    return ROK.A(168621) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Two-sided tolerance: |MajorLength − ejh| &lt; eji.bpd. With ejh 5 and bpd 0.5,
            /// lengths of 5.25 and 4.75 pass, but 5.5 fails because the test is strict. A bpd of
            /// zero or less lets no shape pass.
            /// </summary>
            internal bool E(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return System.Math.Abs(((IxtadorEllipticalArc)shape).MajorLength - (double)ejh) < (double)eji.bpd;
                    }
                    return ROK.A(168625) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Compares the centre's X coordinate with the same ejh that the length tests use. The
            /// test is strict, so an X equal to ejh gives false.
            /// </summary>
            internal bool F(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).CenterPoint.X > (double)ejh;
                    }
                    return ROK.A(168629) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The negated &gt;= on CenterPoint.X gives 1 when X is below ejh or is NaN, and that
            /// value is compared with ROK.A(168633).
            /// </summary>
            internal bool G(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).CenterPoint.X >= (double)ejh)) ? 1 : 0) == ROK.A(168633));
                    }
                    return ROK.A(168637) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict X &lt; ejh. Shapes rejected by WBK.A get ROK.A(168641) != 0.
            /// </summary>
            internal bool H(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).CenterPoint.X < (double)ejh;
                    }
                    return ROK.A(168641) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Gives 1 when X is above ejh or is NaN. With ejh 10, X 10 gives 0, and the result is
            /// compared with ROK.A(168645).
            /// </summary>
            internal bool I(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).CenterPoint.X <= (double)ejh)) ? 1 : 0) == ROK.A(168645));
                    }
                    return ROK.A(168649) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The same two-sided rule as E, applied to X. With ejh 10 and bpd 0.5, X 10.25 passes
            /// and 9.5 fails.
            /// </summary>
            internal bool J(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return System.Math.Abs(((IxtadorEllipticalArc)shape).CenterPoint.X - (double)ejh) < (double)eji.bpd;
                    }
                    return ROK.A(168653) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The Y version of F: strict CenterPoint.Y &gt; ejh.
            /// </summary>
            internal bool K(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).CenterPoint.Y > (double)ejh;
                    }
                    return ROK.A(168657) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The Y version of G: 1 when Y is below ejh or is NaN, compared with ROK.A(168661).
            /// </summary>
            internal bool L(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).CenterPoint.Y >= (double)ejh)) ? 1 : 0) == ROK.A(168661));
                    }
                    return ROK.A(168665) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict CenterPoint.Y &lt; ejh. An arc whose Y equals ejh gives false.
            /// </summary>
            internal bool M(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).CenterPoint.Y < (double)ejh;
                    }
                    return ROK.A(168669) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The Y version of I: 1 when Y is above ejh or is NaN, compared with ROK.A(168673).
            /// </summary>
            internal bool N(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).CenterPoint.Y <= (double)ejh)) ? 1 : 0) == ROK.A(168673));
                    }
                    return ROK.A(168677) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Two-sided tolerance on Y. For arcs it reads eji.bpd, so a null eji throws
            /// NullReferenceException here, while non-arc shapes never reach eji.
            /// </summary>
            internal bool O(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        return System.Math.Abs(((IxtadorEllipticalArc)shape).CenterPoint.Y - (double)ejh) < (double)eji.bpd;
                    }
                    return ROK.A(168681) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// P through DB each run WBK.A twice and have three exits: the comparison, an ROK.A
            /// value when the inner check fails, and another ROK.A value when the outer check
            /// fails. P's comparison matches D's: 1 when MajorLength is above ejh or NaN, compared
            /// with ROK.A(168685).
            /// </summary>
            internal bool P(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return (((!(((IxtadorEllipticalArc)shape).MajorLength <= (double)ejh)) ? 1 : 0) == ROK.A(168685));
                        }
                        return ROK.A(168689) != 0;
                    }
                    return ROK.A(168693) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The comparison is the strict MajorLength &lt; ejh of C, with its own fallback values
            /// ROK.A(168697) and ROK.A(168701).
            /// </summary>
            internal bool Q(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return ((IxtadorEllipticalArc)shape).MajorLength < (double)ejh;
                        }
                        return ROK.A(168697) != 0;
                    }
                    return ROK.A(168701) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The comparison matches B's: 1 when MajorLength is below ejh or NaN, compared with
            /// ROK.A(168705).
            /// </summary>
            internal bool R(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return (((!(((IxtadorEllipticalArc)shape).MajorLength >= (double)ejh)) ? 1 : 0) == ROK.A(168705));
                        }
                        return ROK.A(168709) != 0;
                    }
                    return ROK.A(168713) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The strict MajorLength &gt; ejh of A, behind the double WBK.A check.
            /// </summary>
            internal bool S(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return ((IxtadorEllipticalArc)shape).MajorLength > (double)ejh;
                        }
                        return ROK.A(168717) != 0;
                    }
                    return ROK.A(168721) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// One-sided, unlike E: only a MajorLength above ejh by more than eji.bpd passes. With
            /// ejh 5 and bpd 0.5, 5.75 passes, while 4.25 fails even though it is 0.75 away.
            /// </summary>
            internal bool T(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return ((IxtadorEllipticalArc)shape).MajorLength - (double)ejh > (double)eji.bpd;
                        }
                        return ROK.A(168725) != 0;
                    }
                    return ROK.A(168729) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The comparison matches I's on CenterPoint.X, against ROK.A(168733).
            /// </summary>
            internal bool U(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return (((!(((IxtadorEllipticalArc)shape).CenterPoint.X <= (double)ejh)) ? 1 : 0) == ROK.A(168733));
                        }
                        return ROK.A(168737) != 0;
                    }
                    return ROK.A(168741) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The strict X &lt; ejh of H.
            /// </summary>
            internal bool V(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return ((IxtadorEllipticalArc)shape).CenterPoint.X < (double)ejh;
                        }
                        return ROK.A(168745) != 0;
                    }
                    return ROK.A(168749) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The comparison matches G's: 1 when X is below ejh or NaN, compared with
            /// ROK.A(168753).
            /// </summary>
            internal bool W(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return (((!(((IxtadorEllipticalArc)shape).CenterPoint.X >= (double)ejh)) ? 1 : 0) == ROK.A(168753));
                        }
                        return ROK.A(168757) != 0;
                    }
                    return ROK.A(168761) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The strict X &gt; ejh of F.
            /// </summary>
            internal bool X(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return ((IxtadorEllipticalArc)shape).CenterPoint.X > (double)ejh;
                        }
                        return ROK.A(168765) != 0;
                    }
                    return ROK.A(168769) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// One-sided tolerance on X. With ejh 10 and bpd 0.5, X 10.75 passes, but 10.5 fails
            /// because the difference must be strictly greater than bpd.
            /// </summary>
            internal bool Y(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return ((IxtadorEllipticalArc)shape).CenterPoint.X - (double)ejh > (double)eji.bpd;
                        }
                        return ROK.A(168773) != 0;
                    }
                    return ROK.A(168777) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The comparison matches N's on CenterPoint.Y, against ROK.A(168781).
            /// </summary>
            internal bool Z(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return (((!(((IxtadorEllipticalArc)shape).CenterPoint.Y <= (double)ejh)) ? 1 : 0) == ROK.A(168781));
                        }
                        return ROK.A(168785) != 0;
                    }
                    return ROK.A(168789) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict Y &lt; ejh, as in M.
            /// </summary>
            internal bool AB(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return ((IxtadorEllipticalArc)shape).CenterPoint.Y < (double)ejh;
                        }
                        return ROK.A(168793) != 0;
                    }
                    return ROK.A(168797) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The comparison matches L's: 1 when Y is below ejh or NaN, compared with
            /// ROK.A(168801).
            /// </summary>
            internal bool BB(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return (((!(((IxtadorEllipticalArc)shape).CenterPoint.Y >= (double)ejh)) ? 1 : 0) == ROK.A(168801));
                        }
                        return ROK.A(168805) != 0;
                    }
                    return ROK.A(168809) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict Y &gt; ejh, as in K.
            /// </summary>
            internal bool CB(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return ((IxtadorEllipticalArc)shape).CenterPoint.Y > (double)ejh;
                        }
                        return ROK.A(168813) != 0;
                    }
                    return ROK.A(168817) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// One-sided tolerance on Y: a centre below ejh never passes, however far below it
            /// lies, and one above passes only when it exceeds ejh by more than eji.bpd.
            /// </summary>
            internal bool DB(IxtadorShape shape)
            {
                try
                {
                    if (WBK.A(shape))
                    {
                        if (WBK.A(shape))
                        {
                            return ((IxtadorEllipticalArc)shape).CenterPoint.Y - (double)ejh > (double)eji.bpd;
                        }
                        return ROK.A(168821) != 0;
                    }
                    return ROK.A(168825) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }
        }

        private sealed partial class ArcSizePredicates
        {
            /// <summary>
            /// Threshold for ArcSizePredicates. Length and centre tests use it as a plain float, while the angle
            /// tests pass it through WBK.A first. Any change to that conversion moves every angle
            /// filter.
            /// </summary>
            public float ejj;

            /// <summary>
            /// Only E, J, O, T and Y read ejk, for the tolerance bpd. The length, centre and angle
            /// comparisons without a tolerance never touch it.
            /// </summary>
            public ShapeSelectionFilter ejk;

            /// <summary>
            /// Strict MajorLength &gt; ejj. Shapes that fail WBK.E get ROK.A(168829) != 0.
            /// </summary>
            internal bool A(IxtadorShape shape)
            {
                try
                {
                    // ArcSizePredicates guards with WBK.E instead of WBK.A. The shape must still be castable to
                    // IxtadorEllipticalArc, or the cast throws and the exception is logged and
                    // rethrown.
                    if (WBK.E(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).MajorLength > (double)ejj;
                    }
                    return ROK.A(168829) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// 1 when MajorLength is below ejj or NaN, compared with ROK.A(168833).
            /// </summary>
            internal bool B(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).MajorLength >= (double)ejj)) ? 1 : 0) == ROK.A(168833));
                    }
                    return ROK.A(168837) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict MajorLength &lt; ejj. A length equal to ejj gives false.
            /// </summary>
            internal bool C(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).MajorLength < (double)ejj;
                    }
                    return ROK.A(168841) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// 1 when MajorLength is above ejj or NaN. With ejj 2, a length of 2 gives 0, and the
            /// result is compared with ROK.A(168845).
            /// </summary>
            internal bool D(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).MajorLength <= (double)ejj)) ? 1 : 0) == ROK.A(168845));
                    }
                    return ROK.A(168849) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// |MajorLength − ejj| &lt; ejk.bpd. The test is strict, so a difference exactly equal
            /// to bpd fails.
            /// </summary>
            internal bool E(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return System.Math.Abs(((IxtadorEllipticalArc)shape).MajorLength - (double)ejj) < (double)ejk.bpd;
                    }
                    return ROK.A(168853) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict CenterPoint.X &gt; ejj.
            /// </summary>
            internal bool F(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).CenterPoint.X > (double)ejj;
                    }
                    return ROK.A(168857) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// 1 when X is below ejj or NaN, compared with ROK.A(168861).
            /// </summary>
            internal bool G(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).CenterPoint.X >= (double)ejj)) ? 1 : 0) == ROK.A(168861));
                    }
                    return ROK.A(168865) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict CenterPoint.X &lt; ejj.
            /// </summary>
            internal bool H(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).CenterPoint.X < (double)ejj;
                    }
                    return ROK.A(168869) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// 1 when X is above ejj or NaN, compared with ROK.A(168873).
            /// </summary>
            internal bool I(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).CenterPoint.X <= (double)ejj)) ? 1 : 0) == ROK.A(168873));
                    }
                    return ROK.A(168877) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Two-sided tolerance on X. With ejj 3 and bpd 0.25, X 3.125 passes and 3.25 fails.
            /// </summary>
            internal bool J(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return System.Math.Abs(((IxtadorEllipticalArc)shape).CenterPoint.X - (double)ejj) < (double)ejk.bpd;
                    }
                    return ROK.A(168881) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict CenterPoint.Y &gt; ejj.
            /// </summary>
            internal bool K(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).CenterPoint.Y > (double)ejj;
                    }
                    return ROK.A(168885) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// 1 when Y is below ejj or NaN, compared with ROK.A(168889).
            /// </summary>
            internal bool L(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).CenterPoint.Y >= (double)ejj)) ? 1 : 0) == ROK.A(168889));
                    }
                    return ROK.A(168893) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict CenterPoint.Y &lt; ejj.
            /// </summary>
            internal bool M(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).CenterPoint.Y < (double)ejj;
                    }
                    return ROK.A(168897) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// 1 when Y is above ejj or NaN, compared with ROK.A(168901).
            /// </summary>
            internal bool N(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).CenterPoint.Y <= (double)ejj)) ? 1 : 0) == ROK.A(168901));
                    }
                    return ROK.A(168905) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Two-sided tolerance on Y, read from ejk.bpd only for shapes that pass WBK.E.
            /// </summary>
            internal bool O(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return System.Math.Abs(((IxtadorEllipticalArc)shape).CenterPoint.Y - (double)ejj) < (double)ejk.bpd;
                    }
                    return ROK.A(168909) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// StartAngle is compared with WBK.A(ejj) cast to double, not with ejj itself.
            /// WBK.A(ejj) is called again on every call of this method, so it is evaluated once for
            /// each shape tested.
            /// </summary>
            internal bool P(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).StartAngle > (double)WBK.A(ejj);
                    }
                    return ROK.A(168913) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// 1 when StartAngle is below the converted threshold or is NaN, compared with
            /// ROK.A(168917).
            /// </summary>
            internal bool Q(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).StartAngle >= (double)WBK.A(ejj))) ? 1 : 0) == ROK.A(168917));
                    }
                    return ROK.A(168921) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict StartAngle &lt; WBK.A(ejj).
            /// </summary>
            internal bool R(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).StartAngle < (double)WBK.A(ejj);
                    }
                    return ROK.A(168925) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// 1 when StartAngle is above the converted threshold or is NaN, compared with
            /// ROK.A(168929).
            /// </summary>
            internal bool S(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).StartAngle <= (double)WBK.A(ejj))) ? 1 : 0) == ROK.A(168929));
                    }
                    return ROK.A(168933) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The tolerance applies to the difference after conversion, so bpd must be in the
            /// units of StartAngle rather than those of ejj. The difference is a plain subtraction,
            /// so two angles that differ by a whole turn count as far apart.
            /// </summary>
            internal bool T(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return System.Math.Abs(((IxtadorEllipticalArc)shape).StartAngle - (double)WBK.A(ejj)) < (double)ejk.bpd;
                    }
                    return ROK.A(168937) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict SweepAngle &gt; WBK.A(ejj).
            /// </summary>
            internal bool U(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).SweepAngle > (double)WBK.A(ejj);
                    }
                    return ROK.A(168941) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// 1 when SweepAngle is below the converted threshold or is NaN, compared with
            /// ROK.A(168945).
            /// </summary>
            internal bool V(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).SweepAngle >= (double)WBK.A(ejj))) ? 1 : 0) == ROK.A(168945));
                    }
                    return ROK.A(168949) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict SweepAngle &lt; WBK.A(ejj).
            /// </summary>
            internal bool W(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return ((IxtadorEllipticalArc)shape).SweepAngle < (double)WBK.A(ejj);
                    }
                    return ROK.A(168953) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// 1 when SweepAngle is above the converted threshold or is NaN, compared with
            /// ROK.A(168957).
            /// </summary>
            internal bool X(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return (((!(((IxtadorEllipticalArc)shape).SweepAngle <= (double)WBK.A(ejj))) ? 1 : 0) == ROK.A(168957));
                    }
                    return ROK.A(168961) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Two-sided tolerance on SweepAngle, with bpd in the units of SweepAngle, as in T.
            /// </summary>
            internal bool Y(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        return System.Math.Abs(((IxtadorEllipticalArc)shape).SweepAngle - (double)WBK.A(ejj)) < (double)ejk.bpd;
                    }
                    return ROK.A(168965) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Runs WBK.E twice, with separate ROK.A fallbacks for each check. The comparison
            /// matches D's: 1 when MajorLength is above ejj or NaN, compared with ROK.A(168969).
            /// </summary>
            internal bool Z(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        if (WBK.E(shape))
                        {
                            return (((!(((IxtadorEllipticalArc)shape).MajorLength <= (double)ejj)) ? 1 : 0) == ROK.A(168969));
                        }
                        return ROK.A(168973) != 0;
                    }
                    return ROK.A(168977) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict MajorLength &lt; ejj behind the double WBK.E check, as in C.
            /// </summary>
            internal bool AB(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        if (WBK.E(shape))
                        {
                            return ((IxtadorEllipticalArc)shape).MajorLength < (double)ejj;
                        }
                        return ROK.A(168981) != 0;
                    }
                    return ROK.A(168985) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The comparison matches B's: 1 when MajorLength is below ejj or NaN, compared with
            /// ROK.A(168989).
            /// </summary>
            internal bool BB(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        if (WBK.E(shape))
                        {
                            return (((!(((IxtadorEllipticalArc)shape).MajorLength >= (double)ejj)) ? 1 : 0) == ROK.A(168989));
                        }
                        return ROK.A(168993) != 0;
                    }
                    return ROK.A(168997) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict MajorLength &gt; ejj behind the double WBK.E check, as in A, with fallbacks
            /// ROK.A(169001) and ROK.A(169005).
            /// </summary>
            internal bool CB(IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                    {
                        if (WBK.E(shape))
                        {
                            return ((IxtadorEllipticalArc)shape).MajorLength > (double)ejj;
                        }
                        return ROK.A(169001) != 0;
                    }
                    return ROK.A(169005) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }
        }
    }

}
