/*
 * Two predicate sets nested in ShapeSelectionFilter each test one IxtadorShape against a single
 * stored limit. ArcSizePredicates compares an elliptical arc's center, major length, sweep angle
 * and start angle with ejj. ArcCenterAndAxisPredicates compares the center, major length, axis
 * angle and the value of WBK.fdy with ejl. Every method first asks a WBK gate whether the shape
 * should be measured: WBK.E in the first set, and WBK.G (plus WBK.F for the later tests) in the
 * second; a rejected shape gets the answer of ROK.A for a constant that differs per call site.
 * Measured shapes go through a strict comparison, a negated comparison matched against ROK.A, a
 * one-sided tolerance (value minus limit above bpd) or a two-sided tolerance (absolute difference
 * below bpd), with bpd read through ejk or ejm. Any exception goes to QPK.D with the predicate and
 * the shape and is then rethrown; no method writes a field, so the tests can run in any order.
 */
using System;
using Ixtador.Framework.Shapes;

namespace A
{
    internal partial class ShapeSelectionFilter
    {
        private sealed partial class ArcSizePredicates
        {
            /// <summary>
            /// Each test in this class checks a shape only when WBK.E accepts it. Otherwise the
            /// result comes from ROK.A, and WBK.E is called before any cast to IxtadorEllipticalArc.
            /// This test is one-sided: MajorLength must be above ejj by more than the tolerance
            /// ejk.bpd. With MajorLength 10.5, ejj 10 and bpd 0.2, the difference is 0.5 and the
            /// result is true. A shape shorter than ejj never passes, however small bpd is.
            /// </summary>
            internal bool DB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    // The cast relies on WBK.E accepting only shapes that can be cast to
                    // IxtadorEllipticalArc. Checking a shape the other way round would throw
                    // InvalidCastException, which the catch block reports and then rethrows.
                    if (WBK.E(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).MajorLength - this.ejj > this.ejk.bpd;
                    // ROK.A yields an integer here, and any nonzero value counts as a match. A
                    // shape the gate rejects is therefore accepted or refused by that value alone,
                    // never by its geometry.
                    return ROK.A(169009) != 0;

                }
                catch (Exception ex)
                {
                    // QPK.D gets the exception, this predicate instance and the shape being
                    // tested, so the failure can be tied to both the test and the input that
                    // raised it.
                    QPK.D(ex, (object)this, (object)shape);
                    // A bare throw rethrows the same exception object with its original stack
                    // trace, so after QPK.D runs the caller sees the failure as if no catch were
                    // here. Every method in both classes ends this way.
                    throw;
                }
            }
            /// <summary>
            /// Tests whether the center X is above ejj through a negated form: !(X &lt;= ejj)
            /// becomes 1 or 0, and that number is compared with ROK.A(169017). With X 12 and ejj 10
            /// the left side is 1, so the method returns true only when ROK.A returns 1. A ROK.A
            /// value other than 0 or 1 makes every measured shape fail.
            /// </summary>
            internal bool EB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X <= (double)this.ejj) ? 1 : 0) == ROK.A(169017)));
                    // This fallback uses a different ROK.A constant from the comparison above, so
                    // rejected and measured shapes are decided by separate ROK.A results.
                    return ROK.A(169021) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Strict test: X must be below ejj, so a center exactly at ejj fails, and ejk.bpd
            /// plays no part.
            /// </summary>
            internal bool FB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X < (double)this.ejj;
                    return ROK.A(169029) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Negated form of X &gt;= ejj. With X 8 and ejj 10, !(8 &gt;= 10) gives 1, which must
            /// then equal ROK.A(169037) for the method to return true.
            /// </summary>
            internal bool GB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X >= (double)this.ejj) ? 1 : 0) == ROK.A(169037)));
                    return ROK.A(169041) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Strict upper test with no tolerance: X 10.01 passes against ejj 10, whereas IB also
            /// needs the excess to be larger than ejk.bpd.
            /// </summary>
            internal bool HB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X > (double)this.ejj;
                    return ROK.A(169049) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// One-sided tolerance on X, like DB on MajorLength. With X 13, ejj 10 and bpd 2 the
            /// excess of 3 passes, while X 11 gives 1 and fails. An excess exactly equal to bpd
            /// also fails, because the test is strict.
            /// </summary>
            internal bool IB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X - (double)this.ejj > this.ejk.bpd;
                    return ROK.A(169057) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Y counterpart of EB: !(Y &lt;= ejj), as 0 or 1, must equal ROK.A(169065).
            /// </summary>
            internal bool JB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y <= (double)this.ejj) ? 1 : 0) == ROK.A(169065)));
                    return ROK.A(169069) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Y counterpart of FB; a center exactly at ejj in Y fails.
            /// </summary>
            internal bool KB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y < (double)this.ejj;
                    return ROK.A(169077) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Y counterpart of GB, matching !(Y &gt;= ejj) against ROK.A(169085).
            /// </summary>
            internal bool LB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y >= (double)this.ejj) ? 1 : 0) == ROK.A(169085)));
                    return ROK.A(169089) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Y counterpart of HB, strict and without tolerance.
            /// </summary>
            internal bool MB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y > (double)this.ejj;
                    return ROK.A(169097) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Y counterpart of IB: Y must exceed ejj by more than ejk.bpd. With ejj 0 and bpd 0.5,
            /// a Y of 0.4 fails and 0.6 passes.
            /// </summary>
            internal bool NB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y - (double)this.ejj > this.ejk.bpd;
                    return ROK.A(169105) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// The sweep and start angle tests compare against WBK.A(ejj), not ejj itself, and call
            /// WBK.A again on every call. Here !(SweepAngle &lt;= WBK.A(ejj)), as 0 or 1, must
            /// equal ROK.A(169113).
            /// </summary>
            internal bool OB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).SweepAngle <= (double)WBK.A(this.ejj)) ? 1 : 0) == ROK.A(169113)));
                    return ROK.A(169117) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Strict: SweepAngle must be below the converted limit, and equality fails.
            /// </summary>
            internal bool PB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).SweepAngle < (double)WBK.A(this.ejj);
                    return ROK.A(169125) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Negated form of SweepAngle &gt;= WBK.A(ejj). A sweep below the converted limit
            /// yields 1, which is then matched against ROK.A(169133).
            /// </summary>
            internal bool QB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).SweepAngle >= (double)WBK.A(this.ejj)) ? 1 : 0) == ROK.A(169133)));
                    return ROK.A(169137) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Strict upper test on the sweep angle, without tolerance.
            /// </summary>
            internal bool RB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).SweepAngle > (double)WBK.A(this.ejj);
                    return ROK.A(169145) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// One-sided tolerance on the sweep. The difference is taken after WBK.A converts ejj,
            /// so ejk.bpd measures the gap in the same unit as SweepAngle.
            /// </summary>
            internal bool SB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return (double)((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).SweepAngle - (double)WBK.A(this.ejj) > this.ejk.bpd;
                    return ROK.A(169153) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Start angle versions of OB to SB follow. This one matches !(StartAngle &lt;=
            /// WBK.A(ejj)), as 0 or 1, against ROK.A(169161).
            /// </summary>
            internal bool TB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).StartAngle <= (double)WBK.A(this.ejj)) ? 1 : 0) == ROK.A(169161)));
                    return ROK.A(169165) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Strict: the start angle must be below the converted limit.
            /// </summary>
            internal bool UB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).StartAngle < (double)WBK.A(this.ejj);
                    return ROK.A(169173) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Negated form of StartAngle &gt;= WBK.A(ejj), matched against ROK.A(169181).
            /// </summary>
            internal bool VB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).StartAngle >= (double)WBK.A(this.ejj)) ? 1 : 0) == ROK.A(169181)));
                    return ROK.A(169185) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Strict upper test on the start angle, without tolerance.
            /// </summary>
            internal bool WB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).StartAngle > (double)WBK.A(this.ejj);
                    return ROK.A(169193) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// One-sided tolerance on the start angle: it must exceed WBK.A(ejj) by more than
            /// ejk.bpd, and an excess equal to bpd fails.
            /// </summary>
            internal bool XB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.E(shape))
                        return (double)((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).StartAngle - (double)WBK.A(this.ejj) > this.ejk.bpd;
                    return ROK.A(169201) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
        }

        private sealed partial class ArcCenterAndAxisPredicates
        {
            /// <summary>
            /// The value every test in ArcCenterAndAxisPredicates compares against. It is a float, so it is widened to
            /// double for each comparison.
            /// </summary>
            public float ejl;
            /// <summary>
            /// The filter whose bpd is the tolerance for E, J, O, T, Y, DB, IB and NB. If it is
            /// null when one of those tests measures a shape, reading bpd throws
            /// NullReferenceException, which the catch reports and rethrows.
            /// </summary>
            public ShapeSelectionFilter ejm;
            /// <summary>
            /// Tests in this class gate on WBK.G, and from Z onward also on WBK.F. The cast relies
            /// on WBK.G accepting only shapes that are IxtadorEllipticalArc. Here the center X must
            /// be strictly above ejl.
            /// </summary>
            internal bool A(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X > (double)this.ejl;
                    return ROK.A(169209) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Negated form of X &gt;= ejl: a center left of ejl gives 1, which must equal
            /// ROK.A(169213).
            /// </summary>
            internal bool B(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X >= (double)this.ejl) ? 1 : 0) == ROK.A(169213)));
                    return ROK.A(169217) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Strict: X must be below ejl, and equality fails.
            /// </summary>
            internal bool C(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X < (double)this.ejl;
                    return ROK.A(169221) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Negated form of X &lt;= ejl, matched against ROK.A(169225).
            /// </summary>
            internal bool D(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X <= (double)this.ejl) ? 1 : 0) == ROK.A(169225)));
                    return ROK.A(169229) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Two-sided tolerance: the difference is narrowed to float before Math.Abs and must be
            /// strictly below ejm.bpd. With ejl 5 and bpd 1, X 5.5 gives 0.5 and passes, X 3 gives
            /// 2 and fails, and X 6 gives exactly 1 and fails.
            /// </summary>
            internal bool E(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (double)Math.Abs((float)(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X - (double)this.ejl)) < (double)this.ejm.bpd;
                    return ROK.A(169233) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// F to J repeat A to E on CenterPoint.Y.
            /// </summary>
            internal bool F(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y > (double)this.ejl;
                    return ROK.A(169237) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool G(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y >= (double)this.ejl) ? 1 : 0) == ROK.A(169241)));
                    return ROK.A(169245) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool H(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y < (double)this.ejl;
                    return ROK.A(169249) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool I(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y <= (double)this.ejl) ? 1 : 0) == ROK.A(169253)));
                    return ROK.A(169257) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Two-sided tolerance on Y. With ejl -2 and bpd 0.5, Y -2.25 passes on either side of
            /// the limit, and Y -1 fails.
            /// </summary>
            internal bool J(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (double)Math.Abs((float)(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y - (double)this.ejl)) < (double)this.ejm.bpd;
                    return ROK.A(169261) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// K to O repeat the same five forms on MajorLength.
            /// </summary>
            internal bool K(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).MajorLength > (double)this.ejl;
                    return ROK.A(169265) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool L(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).MajorLength >= (double)this.ejl) ? 1 : 0) == ROK.A(169269)));
                    return ROK.A(169273) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool M(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).MajorLength < (double)this.ejl;
                    return ROK.A(169277) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool N(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).MajorLength <= (double)this.ejl) ? 1 : 0) == ROK.A(169281)));
                    return ROK.A(169285) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Two-sided tolerance on the major length. An arc slightly shorter than ejl can pass
            /// here, unlike the one-sided DB of ArcSizePredicates.
            /// </summary>
            internal bool O(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (double)Math.Abs((float)(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).MajorLength - (double)this.ejl)) < (double)this.ejm.bpd;
                    return ROK.A(169289) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// These tests compare the float that WBK.fdy returns for the shape, not a
            /// IxtadorEllipticalArc property, so they need no cast.
            /// </summary>
            internal bool P(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (double)WBK.fdy(shape) > (double)this.ejl;
                    return ROK.A(169293) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// WBK.fdy is evaluated anew in each of P to T, so tests share no result. Here !(fdy
            /// &gt;= ejl), as 0 or 1, must equal ROK.A(169297).
            /// </summary>
            internal bool Q(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (((!((double)WBK.fdy(shape) >= (double)this.ejl) ? 1 : 0) == ROK.A(169297)));
                    return ROK.A(169301) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Strict: the fdy value must be below ejl.
            /// </summary>
            internal bool R(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (double)WBK.fdy(shape) < (double)this.ejl;
                    return ROK.A(169305) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Negated form of fdy &lt;= ejl, matched against ROK.A(169309).
            /// </summary>
            internal bool S(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (((!((double)WBK.fdy(shape) <= (double)this.ejl) ? 1 : 0) == ROK.A(169309)));
                    return ROK.A(169313) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Both fdy and ejl are float, so the subtraction and Math.Abs run in float, and the
            /// result is widened only for the comparison with ejm.bpd.
            /// </summary>
            internal bool T(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (double)Math.Abs(WBK.fdy(shape) - (float)this.ejl) < (double)this.ejm.bpd;
                    return ROK.A(169317) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// The AxisAngle tests convert ejl through WBK.A, just as ArcSizePredicates does for its angle
            /// limits.
            /// </summary>
            internal bool U(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).AxisAngle > (double)WBK.A(this.ejl);
                    return ROK.A(169321) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Negated form of AxisAngle &gt;= WBK.A(ejl), matched against ROK.A(169325).
            /// </summary>
            internal bool V(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).AxisAngle >= (double)WBK.A(this.ejl)) ? 1 : 0) == ROK.A(169325)));
                    return ROK.A(169329) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Strict: AxisAngle must be below the converted limit.
            /// </summary>
            internal bool W(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).AxisAngle < (double)WBK.A(this.ejl);
                    return ROK.A(169333) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Negated form of AxisAngle &lt;= WBK.A(ejl), matched against ROK.A(169337).
            /// </summary>
            internal bool X(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).AxisAngle <= (double)WBK.A(this.ejl)) ? 1 : 0) == ROK.A(169337)));
                    return ROK.A(169341) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Two-sided tolerance on AxisAngle. WBK.A is applied before the subtraction, so bpd is
            /// a gap in AxisAngle's unit.
            /// </summary>
            internal bool Y(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                        return (double)Math.Abs((float)(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).AxisAngle - (double)WBK.A(this.ejl))) < (double)this.ejm.bpd;
                    return ROK.A(169345) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// From here on both gates apply, giving three outcomes. If WBK.G rejects the shape,
            /// ROK.A(169357) decides. If G accepts but F rejects, ROK.A(169353) decides. If both
            /// accept, the negated X comparison is matched against ROK.A(169349).
            /// </summary>
            internal bool Z(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        // WBK.F is only asked after WBK.G has accepted the shape, so F never sees
                        // a shape that G rejected.
                        if (WBK.F(shape))
                            return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X <= (double)this.ejl) ? 1 : 0) == ROK.A(169349)));
                        return ROK.A(169353) != 0;
                    }
                    return ROK.A(169357) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Under both gates, X must be strictly below ejl.
            /// </summary>
            internal bool AB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X < (double)this.ejl;
                        return ROK.A(169361) != 0;
                    }
                    return ROK.A(169365) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Under both gates, !(X &gt;= ejl), as 0 or 1, must equal ROK.A(169369).
            /// </summary>
            internal bool BB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X >= (double)this.ejl) ? 1 : 0) == ROK.A(169369)));
                        return ROK.A(169373) != 0;
                    }
                    return ROK.A(169377) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// Under both gates, X must be strictly above ejl.
            /// </summary>
            internal bool CB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X > (double)this.ejl;
                        return ROK.A(169381) != 0;
                    }
                    return ROK.A(169385) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// One-sided tolerance on X using ejm.bpd. It shares its name with ArcSizePredicates.DB
            /// but measures a different property against a different limit field.
            /// </summary>
            internal bool DB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return (double)((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.X - (double)this.ejl > this.ejm.bpd;
                        return ROK.A(169389) != 0;
                    }
                    return ROK.A(169393) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// EB to IB repeat Z to DB on CenterPoint.Y, under the same two gates.
            /// </summary>
            internal bool EB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y <= (double)this.ejl) ? 1 : 0) == ROK.A(169397)));
                        return ROK.A(169401) != 0;
                    }
                    return ROK.A(169405) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool FB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y < (double)this.ejl;
                        return ROK.A(169409) != 0;
                    }
                    return ROK.A(169413) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool GB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y >= (double)this.ejl) ? 1 : 0) == ROK.A(169417)));
                        return ROK.A(169421) != 0;
                    }
                    return ROK.A(169425) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool HB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y > (double)this.ejl;
                        return ROK.A(169429) != 0;
                    }
                    return ROK.A(169433) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool IB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return (double)((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).CenterPoint.Y - (double)this.ejl > this.ejm.bpd;
                        return ROK.A(169437) != 0;
                    }
                    return ROK.A(169441) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// JB to NB repeat the same forms on MajorLength.
            /// </summary>
            internal bool JB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).MajorLength <= (double)this.ejl) ? 1 : 0) == ROK.A(169445)));
                        return ROK.A(169449) != 0;
                    }
                    return ROK.A(169453) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool KB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).MajorLength < (double)this.ejl;
                        return ROK.A(169457) != 0;
                    }
                    return ROK.A(169461) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool LB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return (((!(((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).MajorLength >= (double)this.ejl) ? 1 : 0) == ROK.A(169465)));
                        return ROK.A(169469) != 0;
                    }
                    return ROK.A(169473) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            internal bool MB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return ((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).MajorLength > (double)this.ejl;
                        return ROK.A(169477) != 0;
                    }
                    return ROK.A(169481) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// One-sided tolerance on the major length. With ejl 4 and bpd 1, a length of 5.5
            /// passes and 4.8 fails.
            /// </summary>
            internal bool NB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return (double)((Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape).MajorLength - (double)this.ejl > this.ejm.bpd;
                        return ROK.A(169485) != 0;
                    }
                    return ROK.A(169489) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
            /// <summary>
            /// The fdy value needs no cast, yet this test still requires WBK.F as well as WBK.G.
            /// The value !(fdy &lt;= ejl), as 0 or 1, must equal ROK.A(169493).
            /// </summary>
            internal bool OB(Ixtador.Framework.Shapes.IxtadorShape shape)
            {
                try
                {
                    if (WBK.G(shape))
                    {
                        if (WBK.F(shape))
                            return (((!((double)WBK.fdy(shape) <= (double)this.ejl) ? 1 : 0) == ROK.A(169493)));
                        return ROK.A(169497) != 0;
                    }
                    return ROK.A(169501) != 0;

                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)shape);
                    throw;
                }
            }
        }
        
    }
}
