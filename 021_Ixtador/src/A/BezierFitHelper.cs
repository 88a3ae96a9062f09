using System.Collections.Generic;

namespace A {
    /// <summary>
    /// Provides cubic Bezier curve helpers used for fitting curves to polylines.
    /// </summary>
    internal sealed class BezierFitHelper {
        private BezierFitHelper() {
        }

        /// <summary>
        /// Evaluates the Bezier curve defined by the polyline's control points at the given parameter.
        /// </summary>
        /// <param name="t">Parameter of the curve.</param>
        /// <param name="polyline">Control points of the curve.</param>
        /// <returns>Point of the curve at parameter t.</returns>
        private static Ixtador.Framework.Shapes.IxtadorPoint PointAt(float t, Ixtador.Framework.Shapes.IxtadorPolyline polyline) {
            // Copies the control points into working arrays so the in-place reduction below leaves
            // the polyline untouched.
            float[] xs = new float[BI.A(JI.A(polyline))];
            float[] ys = new float[BI.A(JI.A(polyline))];
            for (int i = ID.A(67544); i < BI.A(JI.A(polyline)); i += ID.A(67548)) {
                Ixtador.Framework.Shapes.IxtadorPoint point = EI.A(JI.A(polyline), i);
                xs[i] = FI.A(point);
                ys[i] = DI.A(point);
            }

            int count = BI.A(JI.A(polyline));
            // Each pass blends neighbouring entries with weights built from t, shrinking the live
            // part of the arrays by one, so the first slot holds the curve point after the last
            // pass.
            for (int level = ID.A(67552); level < count; level += ID.A(67580)) {
                for (int j = ID.A(67556); j < count - level; j += ID.A(67576)) {
                    xs[j] = (ID.goc(67560) - t) * xs[j] + t * xs[j + ID.A(67564)];
                    ys[j] = (ID.goc(67568) - t) * ys[j] + t * ys[j + ID.A(67572)];
                }
            }
            float x = xs[ID.A(67584)];
            float y = ys[ID.A(67588)];
            return XP.A(x, y);
        }

        /// <summary>
        /// Interpolates a bezier curve of 3rd order: p0 * (1 - t)^3 + p1 * 3 * (1 - t)^2 * t + p2 * 3 * (1 - t) * t^2 + p3 * t^3, where 0 <= t <= 1
        /// </summary>
        /// <param name="polyline">Control points of the curve.</param>
        /// <param name="t">Parameter of bezier curve.</param>
        /// <returns>Point of the curve at parameter t.</returns>
        private static Ixtador.Framework.Shapes.IxtadorPoint CubicPointAt(Ixtador.Framework.Shapes.IxtadorPolyline polyline, float t) {
            // Only a four-point polyline is evaluated; any other size returns a fixed point
            // instead of throwing.
            if (BI.A(JI.A(polyline)) != ID.A(67592)) {
                return XP.A(ID.goc(67596), ID.goc(67600));
            }
            // The four basis weights add up to one for any t, so a result outside the control
            // points' hull points to t leaving the curve range.
            float b0 = BezierFitHelper.Basis0(t);
            float b1 = BezierFitHelper.Basis1(t);
            float b2 = BezierFitHelper.Basis2(t);
            float b3 = BezierFitHelper.Basis3(t);
            float x = b0 * FI.A(EI.A(JI.A(polyline), ID.A(67604))) + b1 * FI.A(EI.A(JI.A(polyline), ID.A(67608))) + b2 * FI.A(EI.A(JI.A(polyline), ID.A(67612))) + b3 * FI.A(EI.A(JI.A(polyline), ID.A(67616)));
            float y = b0 * DI.A(EI.A(JI.A(polyline), ID.A(67620))) + b1 * DI.A(EI.A(JI.A(polyline), ID.A(67624))) + b2 * DI.A(EI.A(JI.A(polyline), ID.A(67628))) + b3 * DI.A(EI.A(JI.A(polyline), ID.A(67632)));
            return XP.A(x, y);
        }

        /// <summary>
        /// Interpolates first derivative of bezier curve of 3rd order.
        /// </summary>
        /// <param name="polyline">Bezier curve to get first derivative from.</param>
        /// <param name="t">Parameter of bezier curve.</param>
        /// <returns>Value of first derivative of cubic Bezier curve at parameter t.</returns>
        private static Ixtador.Framework.Shapes.IxtadorPoint FirstDerivativeAt(Ixtador.Framework.Shapes.IxtadorPolyline polyline, float t) {
            // Coefficients of the curve written as a polynomial in t; the derivative is then cheap
            // to evaluate for many t on the same curve.
            float cubicX = -FI.A(EI.A(JI.A(polyline), ID.A(67636))) + ID.goc(67640) * FI.A(EI.A(JI.A(polyline), ID.A(67644))) - ID.goc(67648) * FI.A(EI.A(JI.A(polyline), ID.A(67652))) + FI.A(EI.A(JI.A(polyline), ID.A(67656)));
            float cubicY = -DI.A(EI.A(JI.A(polyline), ID.A(67660))) + ID.goc(67664) * DI.A(EI.A(JI.A(polyline), ID.A(67668))) - ID.goc(67672) * DI.A(EI.A(JI.A(polyline), ID.A(67676))) + DI.A(EI.A(JI.A(polyline), ID.A(67680)));
            float quadraticX = ID.goc(67684) * FI.A(EI.A(JI.A(polyline), ID.A(67688))) - ID.goc(67692) * FI.A(EI.A(JI.A(polyline), ID.A(67696))) + ID.goc(67700) * FI.A(EI.A(JI.A(polyline), ID.A(67704)));
            float quadraticY = ID.goc(67708) * DI.A(EI.A(JI.A(polyline), ID.A(67712))) - ID.goc(67716) * DI.A(EI.A(JI.A(polyline), ID.A(67720))) + ID.goc(67724) * DI.A(EI.A(JI.A(polyline), ID.A(67728)));
            float linearX = ID.goc(67732) * FI.A(EI.A(JI.A(polyline), ID.A(67736))) + ID.goc(67740) * FI.A(EI.A(JI.A(polyline), ID.A(67744)));
            float linearY = ID.goc(67748) * DI.A(EI.A(JI.A(polyline), ID.A(67752))) + ID.goc(67756) * DI.A(EI.A(JI.A(polyline), ID.A(67760)));

            // Derivative of the polynomial form, so every term here is one degree lower than the
            // curve itself.
            float x = ID.goc(67764) * cubicX * t * t + ID.goc(67768) * quadraticX * t + linearX;
            float y = ID.goc(67772) * cubicY * t * t + ID.goc(67776) * quadraticY * t + linearY;
            return XP.A(x, y);
        }

        /// <summary>
        /// Interpolates second derivative of bezier curve of 3rd order.
        /// </summary>
        /// <param name="polyline">Bezier curve to get second derivative from.</param>
        /// <param name="t">Parameter of bezier curve.</param>
        /// <returns>Value of second derivative of cubic Bezier curve at parameter t.</returns>
        private static Ixtador.Framework.Shapes.IxtadorPoint SecondDerivativeAt(Ixtador.Framework.Shapes.IxtadorPolyline polyline, float t) {
            // Same polynomial coefficients as the first derivative; only the cubic and quadratic
            // terms survive the second differentiation.
            float cubicX = -FI.A(EI.A(JI.A(polyline), ID.A(67780))) + ID.goc(67784) * FI.A(EI.A(JI.A(polyline), ID.A(67788))) - ID.goc(67792) * FI.A(EI.A(JI.A(polyline), ID.A(67796))) + FI.A(EI.A(JI.A(polyline), ID.A(67800)));
            float cubicY = -DI.A(EI.A(JI.A(polyline), ID.A(67804))) + ID.goc(67808) * DI.A(EI.A(JI.A(polyline), ID.A(67812))) - ID.goc(67816) * DI.A(EI.A(JI.A(polyline), ID.A(67820))) + DI.A(EI.A(JI.A(polyline), ID.A(67824)));
            float quadraticX = ID.goc(67828) * FI.A(EI.A(JI.A(polyline), ID.A(67832))) - ID.goc(67836) * FI.A(EI.A(JI.A(polyline), ID.A(67840))) + ID.goc(67844) * FI.A(EI.A(JI.A(polyline), ID.A(67848)));
            float quadraticY = ID.goc(67852) * DI.A(EI.A(JI.A(polyline), ID.A(67856))) - ID.goc(67860) * DI.A(EI.A(JI.A(polyline), ID.A(67864))) + ID.goc(67868) * DI.A(EI.A(JI.A(polyline), ID.A(67872)));

            float x = ID.goc(67876) * cubicX * t + ID.goc(67880) * quadraticX;
            float y = ID.goc(67884) * cubicY * t + ID.goc(67888) * quadraticY;
            return XP.A(x, y);
        }

        /// <summary>
        /// Refines the curve parameter of a point with one Newton step.
        /// </summary>
        /// <param name="polyline">Bezier curve.</param>
        /// <param name="point">Point whose parameter is refined.</param>
        /// <param name="t">Current parameter.</param>
        /// <returns>Refined parameter.</returns>
        private static float RefineParameter(Ixtador.Framework.Shapes.IxtadorPolyline polyline, Ixtador.Framework.Shapes.IxtadorPoint point, float t) {
            // Newton step on the dot product of (curve - point) and the tangent, whose root is the
            // parameter of the nearest curve point.
            Ixtador.Framework.Shapes.IxtadorPoint onCurve = BezierFitHelper.CubicPointAt(polyline, t);
            Ixtador.Framework.Shapes.IxtadorPoint firstDerivative = BezierFitHelper.FirstDerivativeAt(polyline, t);
            Ixtador.Framework.Shapes.IxtadorPoint secondDerivative = BezierFitHelper.SecondDerivativeAt(polyline, t);
            float numerator = (FI.A(onCurve) - FI.A(point)) * FI.A(firstDerivative) + (DI.A(onCurve) - DI.A(point)) * DI.A(firstDerivative);
            float denominator = FI.A(secondDerivative) * (FI.A(onCurve) - FI.A(point)) + FI.A(firstDerivative) * FI.A(firstDerivative) + DI.A(secondDerivative) * (DI.A(onCurve) - DI.A(point)) + DI.A(firstDerivative) * DI.A(firstDerivative);
            // A zero denominator leaves t unchanged rather than dividing by zero; the result is
            // not clamped here.
            if (denominator != ID.goc(67892)) {
                t -= numerator / denominator;
            }
            return t;
        }

        /// <summary>
        /// Interpolates first basis polynom of bezier curve of 3rd order.
        /// </summary>
        /// <param name="t">Parameter of basis polynomial.</param>
        /// <returns>(1 - t)^3</returns>
        public static float Basis0(float t) {
            float rest = ID.goc(67896) - t;
            return rest * rest * rest;
        }

        /// <summary>
        /// Interpolates second basis polynom of bezier curve of 3rd order.
        /// </summary>
        /// <param name="t">Parameter of basis polynomial.</param>
        /// <returns>3 * (1 - t)^2 * t</returns>
        public static float Basis1(float t) {
            float rest = ID.goc(67900) - t;
            return ID.goc(67904) * t * (rest * rest);
        }

        /// <summary>
        /// Interpolates third basis polynom of bezier curve of 3rd order.
        /// </summary>
        /// <param name="t">Parameter of basis polynomial.</param>
        /// <returns>3 * (1 - t) * t^2</returns>
        public static float Basis2(float t) {
            float rest = ID.goc(67908) - t;
            return ID.goc(67912) * t * t * rest;
        }

        /// <summary>
        /// Interpolates fouth basis polynom of bezier curve of 3rd order.
        /// </summary>
        /// <param name="t">Parameter of basis polynomial.</param>
        /// <returns>t^3</returns>
        public static float Basis3(float t) {
            return t * t * t;
        }

        /// <summary>
        /// Gets distance between points.
        /// </summary>
        /// <param name="first">First point.</param>
        /// <param name="second">Second point.</param>
        /// <returns>Distance between points.</returns>
        public static float Distance(Ixtador.Framework.Shapes.IxtadorPoint first, Ixtador.Framework.Shapes.IxtadorPoint second) {
            // A missing point yields a fixed distance instead of an exception, so callers get a
            // number for every pair.
            if (first == null) {
                return ID.goc(67916);
            }

            if (second == null) {
                return ID.goc(67920);
            }

            if (first != null && second != null) {
                return (float)TP.A(IQ.A(FI.A(first) - FI.A(second), ID.god(67924)) + IQ.A(DI.A(first) - DI.A(second), ID.god(67932)));
            }

            return ID.goc(67940);
        }

        /// <summary>
        /// Gets the chord-length parameters of the points between two indices, relative to the total length.
        /// </summary>
        /// <param name="polyline">Points to parameterize.</param>
        /// <param name="first">Index of the first point.</param>
        /// <param name="last">Index of the last point.</param>
        /// <returns>Parameters of the points.</returns>
        public static IList<float> ChordLengthParameters(Ixtador.Framework.Shapes.IxtadorPolyline polyline, int first, int last) {
            // The first parameter is always appended first and another always last, so the list
            // has one entry per point from first to last when last > first.
            List<float> result = VH.A();
            float total = ID.goc(67944);

            // The total chord length is summed only for a valid, non-empty range; otherwise it
            // stays at its start value.
            if (first + ID.A(67948) <= last) {
                if (first >= ID.A(67952)) {
                    for (int i = first + ID.A(67956); i <= last; i += ID.A(67964)) {
                        total += BezierFitHelper.Distance(EI.A(JI.A(polyline), i - ID.A(67960)), EI.A(JI.A(polyline), i));
                    }
                }
            }

            UH.A(result, ID.goc(67968));
            float length = ID.goc(67972);

            for (int i = first + ID.A(67976); i < last; i += ID.A(67992)) {
                length += BezierFitHelper.Distance(EI.A(JI.A(polyline), i - ID.A(67980)), EI.A(JI.A(polyline), i));

                // With zero total length, as when all points coincide, a fixed value is stored
                // instead of dividing by zero.
                if (total != ID.goc(67984)) {
                    UH.A(result, length / total);
                } else {
                    UH.A(result, ID.goc(67988));
                }
            }

            UH.A(result, ID.goc(67996));
            return result;
        }

        /// <summary>
        /// Builds a curve from a polyline by adding two handle points along the direction of its points.
        /// </summary>
        /// <param name="polyline">Polyline to build the curve from. Size of polyline must more than 1.</param>
        /// <returns>Polyline with a start point, two handle points and an end point.</returns>
        public static Ixtador.Framework.Shapes.IxtadorPolyline StraightCurve(Ixtador.Framework.Shapes.IxtadorPolyline polyline) {
            // The direction is divided by this distance, so the two points used must differ or the
            // handles become NaN.
            float distance = BezierFitHelper.Distance(EI.A(JI.A(polyline), ID.A(68000)), EI.A(JI.A(polyline), ID.A(68004)));
            Ixtador.Framework.Shapes.IxtadorPolyline result = IFC.A();
            Ixtador.Framework.Shapes.IxtadorPoint direction = XP.A((FI.A(EI.A(JI.A(polyline), ID.A(68008))) - FI.A(EI.A(JI.A(polyline), ID.A(68012)))) / distance, (DI.A(EI.A(JI.A(polyline), ID.A(68016))) - DI.A(EI.A(JI.A(polyline), ID.A(68020)))) / distance);

            CR.A(JI.A(result), EI.A(JI.A(polyline), ID.A(68024)));

            // The handles sit at fractions of the chord along one shared direction, which keeps
            // the curve straight between its ends.
            distance /= ID.goc(68028);
            Ixtador.Framework.Shapes.IxtadorPoint handle = XP.A(FI.A(EI.A(JI.A(polyline), ID.A(68032))) + FI.A(direction) * distance, DI.A(EI.A(JI.A(polyline), ID.A(68036))) + DI.A(direction) * distance);
            CR.A(JI.A(result), handle);

            handle = XP.A(FI.A(EI.A(JI.A(polyline), ID.A(68040))) + ID.goc(68044) * FI.A(direction) * distance, DI.A(EI.A(JI.A(polyline), ID.A(68048))) + ID.goc(68052) * DI.A(direction) * distance);
            CR.A(JI.A(result), handle);

            // The end point is added through QL.A while the start point is added as is.
            CR.A(JI.A(result), QL.A(EI.A(JI.A(polyline), ID.A(68056))));

            return result;
        }

        /// <summary>
        /// Finds the point farthest from the curve, used to split the polyline.
        /// </summary>
        public static void FindSplitPoint(Ixtador.Framework.Shapes.IxtadorPolyline polyline, int first, int last, Ixtador.Framework.Shapes.IxtadorPolyline curve, IList<float> parameters, ref float maxDistance, ref int splitIndex) {
            // Points are compared with the curve at the parameters from the chord-length list,
            // indexed from first.
            maxDistance = ID.goc(68060);
            splitIndex = (last + first) / ID.A(68064);

            if (first >= ID.A(68068)) {
                if (first + ID.A(68072) <= last) {
                    for (int i = first + ID.A(68076); i < last; i += ID.A(68080)) {
                        Ixtador.Framework.Shapes.IxtadorPoint onCurve = BezierFitHelper.PointAt(QU.A(parameters, i - first), curve);
                        float distance = BezierFitHelper.Distance(EI.A(JI.A(polyline), i), onCurve);

                        // Using <= makes the last of several equally distant points win.
                        if (maxDistance <= distance) {
                            maxDistance = distance;
                            splitIndex = i;
                        }
                    }
                }
            }

            // A split too close to either end falls back to the middle index, so both halves keep
            // enough points to fit again.
            if (splitIndex - first < ID.A(68084) || last - splitIndex < ID.A(68088)) {
                splitIndex = (last + first) / ID.A(68092);
            }
        }

        /// <summary>
        /// Refines the curve parameter of every point and clamps it to the curve's parameter range.
        /// </summary>
        /// <param name="polyline">Points to refine the parameters of.</param>
        /// <param name="first">Index of the first point.</param>
        /// <param name="last">Index of the last point.</param>
        /// <param name="parameters">Current parameters of the points.</param>
        /// <param name="curve">Curve to fit with.</param>
        /// <returns>Refined parameters.</returns>
        public static IList<float> RefineParameters(Ixtador.Framework.Shapes.IxtadorPolyline polyline, int first, int last, IList<float> parameters, Ixtador.Framework.Shapes.IxtadorPolyline curve) {
            List<float> result = VH.A();

            // The parameters list is read at i - first, so it must hold at least last - first + 1
            // entries.
            for (int i = first; i <= last; i += ID.A(68120)) {
                float parameter = BezierFitHelper.RefineParameter(curve, EI.A(JI.A(polyline), i), QU.A(parameters, i - first));

                // Newton steps can leave the curve range; these clamps keep every parameter inside
                // it.
                if (parameter < ID.goc(68104)) {
                    parameter = ID.goc(68108);
                }

                if (parameter > ID.goc(68112)) {
                    parameter = ID.goc(68116);
                }

                UH.A(result, parameter);
            }

            return result;
        }
    }
}
