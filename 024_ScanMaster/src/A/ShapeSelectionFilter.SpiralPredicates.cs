/*
 * Answers yes or no for a single shape, using two nested predicate sets of ShapeSelectionFilter.
 * ArcSweepAnglePredicates tests the sweep, start and axis angles of elliptical arcs.
 * SpiralPredicates tests a spiral's centre coordinates, radii, pitch, rotation counts and angle.
 * Each method first gates the shape: arcs go through WBK.F, and spirals must have a ShapeType
 * equal to ejp. Only a shape that passes the gate is cast and compared with a stored threshold;
 * any other shape gets a result derived from ROK.A. Arc thresholds come from WBK.A(ejn) with the
 * tolerance ejo.bpd. Spiral thresholds come from ejq, passed through WBK.A only for the Angle
 * tests, with the tolerance taken from the owning filter ejr. Every exception goes to QPK.D
 * together with the predicate and the shape, and is then rethrown.
 */
using System;

namespace A
{
    internal partial class ShapeSelectionFilter
    {
        private sealed partial class ArcSweepAnglePredicates
        {
            /// <summary>
            /// Passes the shape to WBK.F before casting, so the IxtadorEllipticalArc cast only runs on
            /// shapes that WBK.F accepts. Other shapes get the fixed answer from ROK.A.
            /// </summary>
            internal bool DC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (!WBK.F(shape))
                        return ROK.A(169985) != 0;
                    if (WBK.F(shape))
                        return (!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).SweepAngle <= WBK.A(this.ejn)) ? 1 : 0) == ROK.A(169977);
                    return ROK.A(169981) != 0;
                }
                catch (Exception ex)
                {
                    // QPK.D receives the exception, this predicate object and the shape. The bare
                    // throw then rethrows the same exception with its original stack trace, so a
                    // failed cast still surfaces to the caller instead of turning into a false
                    // answer.
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict below-limit test on SweepAngle: an arc whose sweep equals WBK.A(ejn) returns
            /// false. Shapes that WBK.F rejects get ROK.A(169993) != 0 and are never cast.
            /// </summary>
            internal bool EC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (!WBK.F(shape))
                        return ROK.A(169993) != 0;
                    if (WBK.F(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).SweepAngle < WBK.A(this.ejn);
                    return ROK.A(169989) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Lower-side counterpart of DC: the left side is 1 when SweepAngle is below the limit.
            /// So ROK.A(169997) yielding 1 keeps sweeps strictly below the limit, and yielding 0
            /// keeps sweeps at or above it. A sweep of 90 against a limit of 90 puts 0 on the left.
            /// </summary>
            internal bool FC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (!WBK.F(shape))
                        return ROK.A(170005) != 0;
                    if (WBK.F(shape))
                        return (!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).SweepAngle >= WBK.A(this.ejn)) ? 1 : 0) == ROK.A(169997);
                    return ROK.A(170001) != 0;
                }
                catch (Exception ex)
                {
                    // This is the same log-and-rethrow path as the other predicates, so a cast or
                    // property failure is reported with the shape that caused it rather than being
                    // swallowed.
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// True only for arcs whose SweepAngle is strictly above WBK.A(ejn). A sweep exactly at
            /// the limit fails here, while it passes the 0 branch of DC.
            /// </summary>
            internal bool GC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (!WBK.F(shape))
                        return ROK.A(170013) != 0;
                    if (WBK.F(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).SweepAngle > WBK.A(this.ejn);
                    return ROK.A(170009) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// One-sided margin test: true only when SweepAngle exceeds the WBK.A(ejn) limit by
            /// more than ejo.bpd. There is no Math.Abs, so a sweep below the limit gives a negative
            /// difference. With a limit of 90 and bpd 5, a sweep of 100 gives 10 &gt; 5 and passes,
            /// a sweep of 93 gives 3 &gt; 5 and fails, and a sweep of 80 gives -10 and fails.
            /// </summary>
            internal bool HC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.F(shape))
                        return WBK.F(shape) ? ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).SweepAngle - WBK.A(this.ejn) > this.ejo.bpd : ROK.A(170017) != 0;
                    return ROK.A(170021) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// StartAngle counterpart of DC. When ROK.A(170025) yields 1, arcs starting strictly
            /// after the WBK.A(ejn) limit pass; when it yields 0, arcs starting at or before the
            /// limit pass. A StartAngle of 30 against a limit of 45 puts 0 on the left.
            /// </summary>
            internal bool IC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    // Arcs rejected by WBK.F are answered by ROK.A(170033) != 0. Each predicate
                    // passes its own key to ROK.A, so editing this key changes only this test's
                    // answer for rejected shapes.
                    if (!WBK.F(shape))
                        return ROK.A(170033) != 0;
                    if (WBK.F(shape))
                        return (!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).StartAngle <= WBK.A(this.ejn)) ? 1 : 0) == ROK.A(170025);
                    return ROK.A(170029) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict below-limit test on StartAngle; a start angle equal to WBK.A(ejn) returns
            /// false.
            /// </summary>
            internal bool JC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (!WBK.F(shape))
                        return ROK.A(170041) != 0;
                    if (WBK.F(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).StartAngle < WBK.A(this.ejn);
                    return ROK.A(170037) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// StartAngle counterpart of FC: the left side is 1 when StartAngle is below
            /// WBK.A(ejn). ROK.A(170045) therefore chooses between strictly below (1) and at or
            /// above (0).
            /// </summary>
            internal bool KC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (!WBK.F(shape))
                        return ROK.A(170053) != 0;
                    if (WBK.F(shape))
                        return (!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).StartAngle >= WBK.A(this.ejn)) ? 1 : 0) == ROK.A(170045);
                    return ROK.A(170049) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict above-limit test on StartAngle: a start of 45 against a limit of 45 returns
            /// false, and a start of 46 returns true.
            /// </summary>
            internal bool LC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (!WBK.F(shape))
                        return ROK.A(170061) != 0;
                    if (WBK.F(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).StartAngle > WBK.A(this.ejn);
                    return ROK.A(170057) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// One-sided margin test on StartAngle: true only when it exceeds the limit by more
            /// than ejo.bpd. With a limit of 45 and bpd 2, a start of 50 gives 5 &gt; 2 and passes.
            /// A start of 40 gives -5, so starts below the limit fail whenever bpd is zero or more.
            /// </summary>
            internal bool MC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.F(shape))
                        return WBK.F(shape) ? ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).StartAngle - WBK.A(this.ejn) > this.ejo.bpd : ROK.A(170065) != 0;
                    return ROK.A(170069) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// AxisAngle counterpart of DC. With ROK.A(170073) at 1, the arc passes when AxisAngle
            /// is strictly above WBK.A(ejn); at 0, it passes when AxisAngle is at or below that
            /// limit.
            /// </summary>
            internal bool NC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (!WBK.F(shape))
                        return ROK.A(170081) != 0;
                    if (WBK.F(shape))
                        return (!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).AxisAngle <= WBK.A(this.ejn)) ? 1 : 0) == ROK.A(170073);
                    return ROK.A(170077) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict below-limit test on AxisAngle; equality with WBK.A(ejn) fails.
            /// </summary>
            internal bool OC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (!WBK.F(shape))
                        return ROK.A(170089) != 0;
                    if (WBK.F(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).AxisAngle < WBK.A(this.ejn);
                    return ROK.A(170085) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// AxisAngle counterpart of FC: ROK.A(170093) at 1 selects AxisAngle strictly below the
            /// limit, and at 0 selects AxisAngle at or above it.
            /// </summary>
            internal bool PC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (!WBK.F(shape))
                        return ROK.A(170101) != 0;
                    if (WBK.F(shape))
                        return (!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).AxisAngle >= WBK.A(this.ejn)) ? 1 : 0) == ROK.A(170093);
                    return ROK.A(170097) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict above-limit test on AxisAngle; equality with WBK.A(ejn) fails.
            /// </summary>
            internal bool QC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (!WBK.F(shape))
                        return ROK.A(170109) != 0;
                    if (WBK.F(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).AxisAngle > WBK.A(this.ejn);
                    return ROK.A(170105) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// AxisAngle margin test: AxisAngle minus WBK.A(ejn) must be strictly greater than
            /// ejo.bpd. An axis angle of 10 against a limit of 0 with bpd 10 fails, because 10 &gt;
            /// 10 is false.
            /// </summary>
            internal bool RC(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.F(shape))
                        return WBK.F(shape) ? ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).AxisAngle - WBK.A(this.ejn) > this.ejo.bpd : ROK.A(170113) != 0;
                    return ROK.A(170117) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }
        }

        private sealed partial class SpiralPredicates
        {
            /// <summary>
            /// The shape type a shape must have before it is cast to IxtadorSpiral. Every test in this
            /// class compares against it first.
            /// </summary>
            public Ixtador.Framework.Shapes.IxtadorShapeType ejp;
            /// <summary>
            /// The threshold the spiral tests compare with. It is read directly for the centre,
            /// radius, pitch and rotation tests, and passed through WBK.A for the Angle tests JB to
            /// NB.
            /// </summary>
            public float ejq;
            /// <summary>
            /// The owning filter. Only its bpd is read here, as the tolerance in E, J, O, T, Y, DB,
            /// IB, NB and SB.
            /// </summary>
            public ShapeSelectionFilter ejr;

            /// <summary>
            /// True when the spiral's CenterPoint.X is strictly greater than ejq. A shape of
            /// another type returns ROK.A(170121) != 0 without being cast.
            /// </summary>
            internal bool A(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    // A null shape throws NullReferenceException here, and the catch below logs it
                    // and rethrows. If ejp matches a type that is not IxtadorSpiral, the cast throws
                    // InvalidCastException instead.
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.X > this.ejq;
                    return ROK.A(170121) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 when CenterPoint.X is below ejq, so ROK.A(170125) yielding 1
            /// keeps X strictly below and yielding 0 keeps X at or above. If ejq is NaN, every
            /// ordered comparison is false, so the negation makes the left side 1; the plain
            /// comparisons in A and C would simply return false.
            /// </summary>
            internal bool B(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.X >= this.ejq) ? 1 : 0) == ROK.A(170125);
                    return ROK.A(170129) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict below test on CenterPoint.X. Equality with ejq counts only in the 0 branches
            /// of B and D.
            /// </summary>
            internal bool C(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.X < this.ejq;
                    return ROK.A(170133) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 when CenterPoint.X is above ejq. ROK.A(170137) at 1 selects X
            /// strictly above, and at 0 selects X at or below. X 7 with ejq 7 gives 0 on the left.
            /// </summary>
            internal bool D(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.X <= this.ejq) ? 1 : 0) == ROK.A(170137);
                    return ROK.A(170141) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Two-sided tolerance that excludes its edge: true when CenterPoint.X lies within
            /// ejr.bpd of ejq. With ejq 10 and bpd 0.5, X 9.7 gives 0.3 &lt; 0.5 and passes, while
            /// X 10.5 gives 0.5 &lt; 0.5 and fails. A bpd of zero or less fails for any X.
            /// </summary>
            internal bool E(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return Math.Abs(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.X - this.ejq) < this.ejr.bpd;
                    return ROK.A(170145) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Y-axis counterpart of A: CenterPoint.Y strictly greater than ejq.
            /// </summary>
            internal bool F(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.Y > this.ejq;
                    return ROK.A(170149) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Y-axis counterpart of B: ROK.A(170153) at 1 keeps Y below ejq, and at 0 keeps Y at
            /// or above it. Y 4 with ejq 6 puts 1 on the left.
            /// </summary>
            internal bool G(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.Y >= this.ejq) ? 1 : 0) == ROK.A(170153);
                    return ROK.A(170157) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Strict below test on CenterPoint.Y; Y equal to ejq fails.
            /// </summary>
            internal bool H(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.Y < this.ejq;
                    return ROK.A(170161) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Y-axis counterpart of D: the left side is 1 for Y above ejq, and ROK.A(170165) picks
            /// above (1) or at-or-below (0).
            /// </summary>
            internal bool I(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.Y <= this.ejq) ? 1 : 0) == ROK.A(170165);
                    return ROK.A(170169) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Tolerance test on CenterPoint.Y. With ejq 0 and bpd 1, Y -0.9 gives 0.9 &lt; 1 and
            /// passes; Y -1 fails because the bound is strict.
            /// </summary>
            internal bool J(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return Math.Abs(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.Y - this.ejq) < this.ejr.bpd;
                    return ROK.A(170173) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// InnerRadius strictly greater than ejq. Shapes whose type differs from ejp fall
            /// through to ROK.A(170177).
            /// </summary>
            internal bool K(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).InnerRadius > this.ejq;
                    return ROK.A(170177) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for InnerRadius below ejq. ROK.A(170181) at 1 selects strictly
            /// smaller radii, and at 0 selects radii at or above ejq.
            /// </summary>
            internal bool L(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).InnerRadius >= this.ejq) ? 1 : 0) == ROK.A(170181);
                    return ROK.A(170185) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// InnerRadius strictly below ejq; a radius equal to the threshold fails.
            /// </summary>
            internal bool M(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).InnerRadius < this.ejq;
                    return ROK.A(170189) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for InnerRadius above ejq. ROK.A(170193) picks strictly above (1)
            /// or at-or-below (0).
            /// </summary>
            internal bool N(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).InnerRadius <= this.ejq) ? 1 : 0) == ROK.A(170193);
                    return ROK.A(170197) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// InnerRadius within ejr.bpd of ejq. With ejq 5 and bpd 0.25, a radius of 5.2 passes
            /// and a radius of 5.3 fails.
            /// </summary>
            internal bool O(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return Math.Abs(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).InnerRadius - this.ejq) < this.ejr.bpd;
                    return ROK.A(170201) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// OuterRadius strictly greater than ejq.
            /// </summary>
            internal bool P(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).OuterRadius > this.ejq;
                    return ROK.A(170205) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for OuterRadius below ejq. ROK.A(170209) at 1 means strictly
            /// below, and at 0 means at or above.
            /// </summary>
            internal bool Q(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).OuterRadius >= this.ejq) ? 1 : 0) == ROK.A(170209);
                    return ROK.A(170213) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// OuterRadius strictly below ejq.
            /// </summary>
            internal bool R(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).OuterRadius < this.ejq;
                    return ROK.A(170217) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for OuterRadius above ejq. ROK.A(170221) at 1 means strictly
            /// above, and at 0 means at or below.
            /// </summary>
            internal bool S(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).OuterRadius <= this.ejq) ? 1 : 0) == ROK.A(170221);
                    return ROK.A(170225) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// OuterRadius within ejr.bpd of ejq, with the edge excluded. With ejq 20 and bpd 1, an
            /// OuterRadius of 21 gives 1 &lt; 1 and fails.
            /// </summary>
            internal bool T(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return Math.Abs(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).OuterRadius - this.ejq) < this.ejr.bpd;
                    return ROK.A(170229) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Pitch strictly greater than ejq.
            /// </summary>
            internal bool U(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).Pitch > this.ejq;
                    return ROK.A(170233) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for Pitch below ejq. ROK.A(170237) chooses strictly below (1) or
            /// at-or-above (0).
            /// </summary>
            internal bool V(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).Pitch >= this.ejq) ? 1 : 0) == ROK.A(170237);
                    return ROK.A(170241) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Pitch strictly below ejq.
            /// </summary>
            internal bool W(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).Pitch < this.ejq;
                    return ROK.A(170245) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for Pitch above ejq. ROK.A(170249) chooses strictly above (1) or
            /// at-or-below (0).
            /// </summary>
            internal bool X(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).Pitch <= this.ejq) ? 1 : 0) == ROK.A(170249);
                    return ROK.A(170253) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Pitch within ejr.bpd of ejq. With ejq 2 and bpd 0.1, a pitch of 2.05 passes.
            /// </summary>
            internal bool Y(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return Math.Abs(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).Pitch - this.ejq) < this.ejr.bpd;
                    return ROK.A(170257) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// InnerRotations strictly greater than the float threshold ejq.
            /// </summary>
            internal bool Z(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).InnerRotations > this.ejq;
                    return ROK.A(170261) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for InnerRotations below ejq. ROK.A(170265) picks strictly below
            /// (1) or at-or-above (0).
            /// </summary>
            internal bool AB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).InnerRotations >= this.ejq) ? 1 : 0) == ROK.A(170265);
                    return ROK.A(170269) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// InnerRotations strictly below ejq.
            /// </summary>
            internal bool BB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).InnerRotations < this.ejq;
                    return ROK.A(170273) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for InnerRotations above ejq. ROK.A(170277) picks strictly above
            /// (1) or at-or-below (0).
            /// </summary>
            internal bool CB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).InnerRotations <= this.ejq) ? 1 : 0) == ROK.A(170277);
                    return ROK.A(170281) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// InnerRotations within ejr.bpd of ejq. With ejq 3 and bpd 0.5, a value of 3 gives 0
            /// &lt; 0.5 and passes.
            /// </summary>
            internal bool DB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return Math.Abs(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).InnerRotations - this.ejq) < this.ejr.bpd;
                    return ROK.A(170285) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// OuterRotations strictly greater than ejq.
            /// </summary>
            internal bool EB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).OuterRotations > this.ejq;
                    return ROK.A(170289) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for OuterRotations below ejq. ROK.A(170293) picks strictly below
            /// (1) or at-or-above (0).
            /// </summary>
            internal bool FB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).OuterRotations >= this.ejq) ? 1 : 0) == ROK.A(170293);
                    return ROK.A(170297) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// OuterRotations strictly below ejq.
            /// </summary>
            internal bool GB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).OuterRotations < this.ejq;
                    return ROK.A(170301) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for OuterRotations above ejq. ROK.A(170305) picks strictly above
            /// (1) or at-or-below (0).
            /// </summary>
            internal bool HB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).OuterRotations <= this.ejq) ? 1 : 0) == ROK.A(170305);
                    return ROK.A(170309) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// OuterRotations within ejr.bpd of ejq, with the edge excluded.
            /// </summary>
            internal bool IB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return Math.Abs(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).OuterRotations - this.ejq) < this.ejr.bpd;
                    return ROK.A(170313) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Unlike the other spiral tests, Angle is compared with WBK.A(ejq) rather than with
            /// ejq itself. Here the result is true when Angle is strictly greater.
            /// </summary>
            internal bool JB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).Angle > WBK.A(this.ejq);
                    return ROK.A(170317) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for Angle below WBK.A(ejq). ROK.A(170321) picks strictly below
            /// (1) or at-or-above (0).
            /// </summary>
            internal bool KB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).Angle >= WBK.A(this.ejq)) ? 1 : 0) == ROK.A(170321);
                    return ROK.A(170325) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Angle strictly below WBK.A(ejq).
            /// </summary>
            internal bool LB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).Angle < WBK.A(this.ejq);
                    return ROK.A(170329) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The left side is 1 for Angle above WBK.A(ejq). ROK.A(170333) picks strictly above
            /// (1) or at-or-below (0).
            /// </summary>
            internal bool MB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).Angle <= WBK.A(this.ejq)) ? 1 : 0) == ROK.A(170333);
                    return ROK.A(170337) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// The difference is taken after WBK.A is applied to ejq. ejr.bpd is therefore compared
            /// with a gap in Angle's own scale, not with a gap in raw ejq.
            /// </summary>
            internal bool NB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return Math.Abs(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).Angle - WBK.A(this.ejq)) < this.ejr.bpd;
                    return ROK.A(170341) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Same comparison as D on CenterPoint.X, answered through its own keys ROK.A(170345)
            /// and ROK.A(170353).
            /// </summary>
            internal bool OB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.X <= this.ejq) ? 1 : 0) == ROK.A(170345);
                    return ROK.A(170353) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Same strict below test on CenterPoint.X as C, with ROK.A(170361) for shapes of
            /// another type.
            /// </summary>
            internal bool PB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.X < this.ejq;
                    return ROK.A(170361) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Same comparison as B, using ROK.A(170365) to choose between below (1) and
            /// at-or-above (0).
            /// </summary>
            internal bool QB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.X >= this.ejq) ? 1 : 0) == ROK.A(170365);
                    return ROK.A(170373) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Same strict above test on CenterPoint.X as A, with ROK.A(170381) for non-matching
            /// shapes.
            /// </summary>
            internal bool RB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.X > this.ejq;
                    return ROK.A(170381) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// One-sided margin on CenterPoint.X, unlike the two-sided E: true only when X exceeds
            /// ejq by more than ejr.bpd. With ejq 10 and bpd 1, X 12 passes, while X 8 gives -2 and
            /// fails.
            /// </summary>
            internal bool SB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.X - this.ejq > this.ejr.bpd;
                    return ROK.A(170389) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool TB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.Y <= this.ejq) ? 1 : 0) == ROK.A(170393);
                    return ROK.A(170401) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Same strict below test on CenterPoint.Y as H.
            /// </summary>
            internal bool UB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.Y < this.ejq;
                    return ROK.A(170409) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Same comparison as G on CenterPoint.Y, keyed by ROK.A(170413).
            /// </summary>
            internal bool VB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return (!(((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.Y >= this.ejq) ? 1 : 0) == ROK.A(170413);
                    return ROK.A(170421) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            /// <summary>
            /// Same strict above test on CenterPoint.Y as F, with ROK.A(170429) for shapes of
            /// another type.
            /// </summary>
            internal bool WB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == this.ejp)
                        return ((Ixtador.Framework.Shapes.IxtadorSpiral)shape).CenterPoint.Y > this.ejq;
                    return ROK.A(170429) != 0;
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
