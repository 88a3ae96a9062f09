/*
 * Predicates for filtering shapes. Each method takes one IxtadorShape and checks whether its
 * ShapeType equals a stored type field. Only when it does is the shape cast to IxtadorSpiral or
 * IxtadorImage and one property compared with a stored threshold: center Y, radii, pitch, rotation
 * counts, angle, image width or height. Shapes of any other type skip the comparison and get
 * ROK.A's result for a per-method constant. Angle thresholds pass through WBK.A first, while
 * linear thresholds are used as stored. Tolerance tests read bpd from ejr or from the filter held
 * in eju, and every method hands an exception, itself and the shape to QPK.D before rethrowing.
 */
using System;
using Ixtador.Framework.Shapes;


namespace A
{
    internal partial class ShapeSelectionFilter
    {
        private sealed partial class SpiralPredicates
        {
            /// <summary>
            /// True for a spiral only when its CenterPoint.Y lies above ejq by strictly more than
            /// ejr.bpd. The difference is not wrapped in Math.Abs, so a center below ejq by any
            /// amount gives false. With ejq 10 and bpd 0.5, Y 10.6 gives 0.6 &gt; 0.5, true, while
            /// Y 9 gives -1 &gt; 0.5, false.
            /// </summary>
            internal bool XB(IxtadorShape shape)
            {
                try
                {
                    // The cast to IxtadorSpiral is guarded only by this ShapeType match. A shape that
                    // reports ejp but is another class throws InvalidCastException, which the
                    // catch below reports and rethrows.
                    if (shape.ShapeType == ejp)
                    {
                        return ((IxtadorSpiral)shape).CenterPoint.Y - ejq > ejr.bpd;
                    }
                    // A shape whose ShapeType is not ejp never reaches the cast. Its result comes
                    // only from ROK.A for this method's constant, tested against zero, and does
                    // not read the shape.
                    return ROK.A(170437) != 0;
                }
                catch (Exception ex)
                {
                    // A null shape also lands here, because reading shape.ShapeType throws
                    // NullReferenceException before any check. The bare throw rethrows the same
                    // exception object with its original stack trace after QPK.D has received it.
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool YB(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // The comparison becomes the integer 1 or 0 and is matched against ROK.A's
                        // value. If ROK.A yields 1, the method returns whether InnerRadius exceeds
                        // ejq; if it yields 0, it returns the opposite; any other value makes it
                        // false for every spiral. For floating values, a NaN on either side also
                        // produces 1, because the <= test fails.
                        return (!(((IxtadorSpiral)shape).InnerRadius <= ejq) ? 1 : 0) == ROK.A(170441);
                    }
                    return ROK.A(170449) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool ZB(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Strict test, so a spiral whose InnerRadius equals ejq exactly returns
                        // false here and in BC.
                        return ((IxtadorSpiral)shape).InnerRadius < ejq;
                    }
                    return ROK.A(170457) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool AC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Mirror of YB. The integer is 1 when the >= test fails (InnerRadius below
                        // ejq, or a NaN) and 0 otherwise, and ROK.A's value decides which of the
                        // two the method accepts.
                        return (!(((IxtadorSpiral)shape).InnerRadius >= ejq) ? 1 : 0) == ROK.A(170461);
                    }
                    return ROK.A(170469) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool BC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Strict greater-than with no tolerance. An InnerRadius that exceeds ejq
                        // only by rounding noise still counts, unlike CC, which needs a margin.
                        return ((IxtadorSpiral)shape).InnerRadius > ejq;
                    }
                    return ROK.A(170477) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool CC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Same one-sided margin as XB. InnerRadius 4 with ejq 3 and bpd 0.5 gives
                        // 1 > 0.5, true, while InnerRadius 2 gives -1, false however far below ejq
                        // it sits.
                        return ((IxtadorSpiral)shape).InnerRadius - ejq > ejr.bpd;
                    }
                    return ROK.A(170485) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool DC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // OuterRadius uses the same integer scheme. The ROK.A constant here
                        // differs from the one on the non-spiral branch, so the two outcomes come
                        // from separate calls.
                        return (!(((IxtadorSpiral)shape).OuterRadius <= ejq) ? 1 : 0) == ROK.A(170489);
                    }
                    return ROK.A(170497) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool EC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Plain strict comparison. An OuterRadius equal to ejq fails both this
                        // test and GC.
                        return ((IxtadorSpiral)shape).OuterRadius < ejq;
                    }
                    return ROK.A(170505) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool FC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Integer is 1 when OuterRadius >= ejq fails, then compared with ROK.A's
                        // value as in AC.
                        return (!(((IxtadorSpiral)shape).OuterRadius >= ejq) ? 1 : 0) == ROK.A(170509);
                    }
                    return ROK.A(170517) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool GC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        return ((IxtadorSpiral)shape).OuterRadius > ejq;
                    }
                    return ROK.A(170525) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool HC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Only excess above ejq counts. An OuterRadius within bpd above ejq, or
                        // anywhere below it, returns false.
                        return ((IxtadorSpiral)shape).OuterRadius - ejq > ejr.bpd;
                    }
                    return ROK.A(170533) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool IC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Pitch follows the radius pattern. Here the integer is 1 exactly when
                        // !(Pitch <= ejq) holds.
                        return (!(((IxtadorSpiral)shape).Pitch <= ejq) ? 1 : 0) == ROK.A(170537);
                    }
                    return ROK.A(170545) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool JC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Strict; a Pitch equal to ejq is rejected here and in LC.
                        return ((IxtadorSpiral)shape).Pitch < ejq;
                    }
                    return ROK.A(170553) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool KC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Same 0/1 matching as FC, applied to Pitch.
                        return (!(((IxtadorSpiral)shape).Pitch >= ejq) ? 1 : 0) == ROK.A(170557);
                    }
                    return ROK.A(170565) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool LC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        return ((IxtadorSpiral)shape).Pitch > ejq;
                    }
                    return ROK.A(170573) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool MC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // With ejq 2 and ejr.bpd 0.25, Pitch 2.3 gives 0.3 > 0.25, true; Pitch 2.2
                        // gives 0.2, false; and Pitch 1 gives -1, false.
                        return ((IxtadorSpiral)shape).Pitch - ejq > ejr.bpd;
                    }
                    return ROK.A(170581) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool NC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // InnerRotations is read through the same cast and integer comparison as
                        // the radius tests, using ejq directly without conversion.
                        return (!(((IxtadorSpiral)shape).InnerRotations <= ejq) ? 1 : 0) == ROK.A(170585);
                    }
                    return ROK.A(170593) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool OC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Strict test; equality with ejq is excluded.
                        return ((IxtadorSpiral)shape).InnerRotations < ejq;
                    }
                    return ROK.A(170601) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool PC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Integer is 1 when InnerRotations >= ejq fails, then matched against
                        // ROK.A's value.
                        return (!(((IxtadorSpiral)shape).InnerRotations >= ejq) ? 1 : 0) == ROK.A(170605);
                    }
                    return ROK.A(170613) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool QC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        return ((IxtadorSpiral)shape).InnerRotations > ejq;
                    }
                    return ROK.A(170621) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool RC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // One-sided margin. With ejq 3 and bpd 0.1, InnerRotations 3.2 passes at
                        // 0.2 > 0.1, while 3.05 and any value below 3 fail.
                        return ((IxtadorSpiral)shape).InnerRotations - ejq > ejr.bpd;
                    }
                    return ROK.A(170629) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool SC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // OuterRotations repeats the rotation pattern, with its own ROK.A
                        // constants.
                        return (!(((IxtadorSpiral)shape).OuterRotations <= ejq) ? 1 : 0) == ROK.A(170633);
                    }
                    return ROK.A(170641) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool TC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        return ((IxtadorSpiral)shape).OuterRotations < ejq;
                    }
                    return ROK.A(170649) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool UC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Integer is 1 when OuterRotations >= ejq fails, then compared with
                        // ROK.A's value.
                        return (!(((IxtadorSpiral)shape).OuterRotations >= ejq) ? 1 : 0) == ROK.A(170653);
                    }
                    return ROK.A(170661) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool VC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        return ((IxtadorSpiral)shape).OuterRotations > ejq;
                    }
                    return ROK.A(170669) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool WC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Passes only when OuterRotations is above ejq by more than ejr.bpd;
                        // values below ejq never pass.
                        return ((IxtadorSpiral)shape).OuterRotations - ejq > ejr.bpd;
                    }
                    return ROK.A(170677) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool XC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Here ejq passes through WBK.A on every call before it is compared with
                        // Angle. The radius, pitch and rotation tests use ejq unconverted.
                        return (!(((IxtadorSpiral)shape).Angle <= WBK.A(ejq)) ? 1 : 0) == ROK.A(170681);
                    }
                    return ROK.A(170689) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool YC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Strict less-than against the converted threshold; equal values fail.
                        return ((IxtadorSpiral)shape).Angle < WBK.A(ejq);
                    }
                    return ROK.A(170697) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool ZC(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Integer is 1 when Angle >= WBK.A(ejq) fails, then matched against
                        // ROK.A's value.
                        return (!(((IxtadorSpiral)shape).Angle >= WBK.A(ejq)) ? 1 : 0) == ROK.A(170701);
                    }
                    return ROK.A(170709) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool AD(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Strict greater-than against the converted threshold, with no tolerance.
                        return ((IxtadorSpiral)shape).Angle > WBK.A(ejq);
                    }
                    return ROK.A(170717) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool BD(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejp)
                    {
                        // Unlike the one-sided margins such as CC and WC, Math.Abs makes this
                        // two-sided. It is true when Angle differs from WBK.A(ejq) by more than
                        // ejr.bpd in either direction, and false inside the band, including the
                        // exact value.
                        return Math.Abs(((IxtadorSpiral)shape).Angle - WBK.A(ejq)) > ejr.bpd;
                    }
                    return ROK.A(170725) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }
        } // class end

        private sealed partial class ImagePredicates
        {
            /// <summary>
            /// Shape type an image must report before any comparison runs; any other type takes the
            /// ROK.A branch.
            /// </summary>
            public IxtadorShapeType ejs;
            /// <summary>
            /// Threshold compared directly with ImageWidth and ImageHeight, and with ImageAngle
            /// only after WBK.A.
            /// </summary>
            public float ejt;
            /// <summary>
            /// Filter whose bpd serves as the tolerance in E, F, G, H, M, R, W and X. If it is
            /// null, those methods throw NullReferenceException on a matching image, which the
            /// catch reports and rethrows.
            /// </summary>
            public ShapeSelectionFilter eju;

            /// <summary>
            /// A and V evaluate the same expression, ImageAngle &gt; WBK.A(ejt). They differ only
            /// in the constant handed to ROK.A for other shape types.
            /// </summary>
            internal bool A(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        return ((IxtadorImage)shape).ImageAngle > WBK.A(ejt);
                    }
                    return ROK.A(170729) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool B(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Integer is 1 when ImageAngle >= WBK.A(ejt) fails (smaller, or a NaN) and
                        // 0 otherwise, and the method returns whether it equals ROK.A's value. U
                        // uses the same expression.
                        return (!(((IxtadorImage)shape).ImageAngle >= WBK.A(ejt)) ? 1 : 0) == ROK.A(170733);
                    }
                    return ROK.A(170737) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool C(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Strict less-than, identical to T apart from the ROK.A constant on the
                        // other branch.
                        return ((IxtadorImage)shape).ImageAngle < WBK.A(ejt);
                    }
                    return ROK.A(170741) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool D(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Integer is 1 when ImageAngle <= WBK.A(ejt) fails, then compared with
                        // ROK.A's value; S repeats this expression.
                        return (!(((IxtadorImage)shape).ImageAngle <= WBK.A(ejt)) ? 1 : 0) == ROK.A(170745);
                    }
                    return ROK.A(170749) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool E(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Near-equality test: true when ImageAngle is strictly within eju.bpd of
                        // the converted threshold on either side. With bpd 0.01, differences of
                        // 0.005 and -0.005 pass, but a difference of exactly 0.01 does not.
                        return Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ejt)) < eju.bpd;
                    }
                    return ROK.A(170753) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool F(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Three reference values come from ROK.esw, each passed through WBK.A. An
                        // angle within bpd of either of the first two stops the chain and returns
                        // the ROK.A result on the inner branch, without testing the third.
                        if (!(Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170757))) < eju.bpd) && !(Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170761))) < eju.bpd))
                        {
                            // This check adds rather than subtracts, so it matches angles near the
                            // negation of the third converted value. With converted value v, it
                            // accepts angles strictly between -v - bpd and -v + bpd.
                            return Math.Abs(((IxtadorImage)shape).ImageAngle + WBK.A(ROK.esw(170765))) < eju.bpd;
                        }
                        return ROK.A(170769) != 0;
                    }
                    return ROK.A(170773) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool G(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Same structure as F with its own ROK.esw constants. The angles it
                        // accepts depend entirely on what ROK.esw returns for them.
                        if (!(Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170777))) < eju.bpd) && !(Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170781))) < eju.bpd))
                        {
                            return Math.Abs(((IxtadorImage)shape).ImageAngle + WBK.A(ROK.esw(170785))) < eju.bpd;
                        }
                        return ROK.A(170789) != 0;
                    }
                    return ROK.A(170793) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool H(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // The && chain short-circuits. As soon as ImageAngle is within bpd of one
                        // reference value, the remaining distances are skipped. The third value is
                        // added, so closeness to its negation counts. Only an angle farther than
                        // bpd from all five values reaches the sixth comparison, which is also
                        // added.
                        if (Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170797))) > eju.bpd && Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170801))) > eju.bpd && Math.Abs(((IxtadorImage)shape).ImageAngle + WBK.A(ROK.esw(170805))) > eju.bpd && Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170809))) > eju.bpd && Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170813))) > eju.bpd)
                        {
                            return Math.Abs(((IxtadorImage)shape).ImageAngle + WBK.A(ROK.esw(170817))) > eju.bpd;
                        }
                        // Reached when one of the five distances is bpd or less; the shape is not
                        // examined further.
                        return ROK.A(170821) != 0;
                    }
                    return ROK.A(170825) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool I(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Width tests use ejt as stored, with no WBK.A conversion and no
                        // tolerance.
                        return ((IxtadorImage)shape).ImageWidth > ejt;
                    }
                    return ROK.A(170829) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool J(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Integer is 1 when ImageWidth >= ejt fails, then matched against ROK.A's
                        // value.
                        return (!(((IxtadorImage)shape).ImageWidth >= ejt) ? 1 : 0) == ROK.A(170833);
                    }
                    return ROK.A(170837) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool K(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Strict; a width equal to ejt is rejected here and in I.
                        return ((IxtadorImage)shape).ImageWidth < ejt;
                    }
                    return ROK.A(170841) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool L(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Integer is 1 when ImageWidth <= ejt fails, compared with ROK.A's value.
                        return (!(((IxtadorImage)shape).ImageWidth <= ejt) ? 1 : 0) == ROK.A(170845);
                    }
                    return ROK.A(170849) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool M(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Two-sided difference test on width: true when ImageWidth and ejt differ
                        // by more than eju.bpd. With ejt 100 and bpd 0.5, widths 99.4 and 100.6
                        // pass, while 99.8 fails.
                        return Math.Abs(((IxtadorImage)shape).ImageWidth - ejt) > eju.bpd;
                    }
                    return ROK.A(170853) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool N(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Height tests repeat the width set with the same raw ejt threshold.
                        return ((IxtadorImage)shape).ImageHeight > ejt;
                    }
                    return ROK.A(170857) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool O(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Integer is 1 when ImageHeight >= ejt fails, then matched against ROK.A's
                        // value.
                        return (!(((IxtadorImage)shape).ImageHeight >= ejt) ? 1 : 0) == ROK.A(170861);
                    }
                    return ROK.A(170865) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool P(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Strict less-than on height; equality fails.
                        return ((IxtadorImage)shape).ImageHeight < ejt;
                    }
                    return ROK.A(170869) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool Q(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Integer is 1 when ImageHeight <= ejt fails, compared with ROK.A's value.
                        return (!(((IxtadorImage)shape).ImageHeight <= ejt) ? 1 : 0) == ROK.A(170873);
                    }
                    return ROK.A(170877) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool R(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Opposite sense to M: the height must lie strictly within eju.bpd of ejt.
                        // With ejt 50 and bpd 0.5, a height of 50.3 passes, while 50.5 and 49.5
                        // fail.
                        return Math.Abs(((IxtadorImage)shape).ImageHeight - ejt) < eju.bpd;
                    }
                    return ROK.A(170881) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool S(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Same expression as D; the two differ only in the ROK.A constants on each
                        // branch.
                        return (!(((IxtadorImage)shape).ImageAngle <= WBK.A(ejt)) ? 1 : 0) == ROK.A(170885);
                    }
                    return ROK.A(170893) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool T(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Same test as C, strict less-than against the converted threshold.
                        return ((IxtadorImage)shape).ImageAngle < WBK.A(ejt);
                    }
                    return ROK.A(170901) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool U(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Same expression as B; only the constants passed to ROK.A differ.
                        return (!(((IxtadorImage)shape).ImageAngle >= WBK.A(ejt)) ? 1 : 0) == ROK.A(170905);
                    }
                    return ROK.A(170913) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool V(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Duplicate of A's comparison with separate ROK.A constants.
                        return ((IxtadorImage)shape).ImageAngle > WBK.A(ejt);
                    }
                    return ROK.A(170921) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool W(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Inverse of E except at the boundary: a difference of exactly bpd fails
                        // both E and W, since both comparisons are strict.
                        return Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ejt)) > eju.bpd;
                    }
                    return ROK.A(170929) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }

            internal bool X(IxtadorShape shape)
            {
                try
                {
                    if (shape.ShapeType == ejs)
                    {
                        // Three-value form of H's pattern. The angle must be farther than bpd from
                        // the first two converted values; being close to either of them returns
                        // the ROK.A result below instead.
                        if (Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170933))) > eju.bpd && Math.Abs(((IxtadorImage)shape).ImageAngle - WBK.A(ROK.esw(170937))) > eju.bpd)
                        {
                            // The third value is added, so the final test measures distance from
                            // its negation; an angle within bpd of that point returns false.
                            return Math.Abs(((IxtadorImage)shape).ImageAngle + WBK.A(ROK.esw(170941))) > eju.bpd;
                        }
                        return ROK.A(170945) != 0;
                    }
                    return ROK.A(170949) != 0;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, shape);
                    throw;
                }
            }
        } // class end
    }
}
