/*
 * Applies separate X and Y scale factors to scan shapes, choosing a method by shape type. Scale is
 * the entry point: shapes implementing IScanShapeManipulator scale themselves, arcs and circles
 * come back as new objects, groups and hatches are rebuilt with their children passed back through
 * Scale, and most other types are changed in place by ScaleShape and its per-type helpers. The
 * ellipse-family helpers share one calculation that finds the scaled curve's principal axes from a
 * pair of conjugate semi-diameters. Barcode, text and image helpers instead scale a few reference
 * points and read angle, width and height back from them, while hatch and character spacings take
 * one scalar.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using BarcodeHatchPattern = WelveVex.ScanDevice.BarcodeHatchPattern;

namespace WelveVex.Extension.SMAPI
{
    /// <summary>
    /// Every member is static and keeps no state of its own; each call works only on the shape
    /// passed in and the objects reachable from it.
    /// </summary>
    internal static class ShapeScaler
    {
        /// <summary>
        /// Treats the circular arc as an ellipse whose two semi-axes both equal Radius with
        /// rotation zero, runs the shared axis calculation, and returns an EllipticalArcShape when
        /// the factor magnitudes differ or a scaled Clone of the ArcShape when they are equal. The
        /// elliptical branch builds its centre from a new Point3D; the other branch changes the
        /// clone.
        /// </summary>
        private static ScanShape ScaleArc(ArcShape arc, float scaleX, float scaleY)
        {
            ScanShape result = null;
            float radius = arc.Radius;
            float ratio = 1.0f;
            float rotation = 0.0f;
            // With ratio 1 and rotation 0 these seed values make semiMinor equal semiMajor and
            // angle zero, so the general ellipse formulas below reduce to the circle case.
            double semiMajor = radius;
            double semiMinor = semiMajor * ratio;
            double angle = rotation;
            // u and v are the coefficients that, together with the squared factors, give tan(2t)
            // for the parameter t at which the stretched curve's distance from its centre is
            // extreme. With angle 0 they are -r² and r².
            double u = semiMinor * semiMinor - (semiMinor * semiMinor + semiMajor * semiMajor) * Math.Pow(Math.Cos(angle), 2.0);
            double v = semiMinor * semiMinor - (semiMinor * semiMinor + semiMajor * semiMajor) * Math.Pow(Math.Sin(angle), 2.0);
            // For a circle input Sin(2·0) is zero, so numerator is always 0 and denominator is
            // r²·(scaleY² - scaleX²).
            double numerator = semiMajor * semiMinor * Math.Sin(2.0 * angle) * (Math.Pow(scaleX, 2.0) - Math.Pow(scaleY, 2.0));
            double denominator = u * Math.Pow(scaleX, 2.0) + v * Math.Pow(scaleY, 2.0);
            double axisAngle;
            // Both terms are zero when the stretched curve is itself a circle (here equal factor
            // magnitudes, or a zero radius); every direction is then an axis, 0 is taken and Atan
            // of 0/0 is avoided. Otherwise the zero numerator also yields an axis parameter of 0.
            if (numerator != 0.0 || denominator != 0.0)
            {
                axisAngle = Math.Atan(numerator / denominator) / 2.0;
            }
            else
            {
                axisAngle = 0.0;
            }

            // majorX/majorY is the ellipse point at parameter axisAngle, P(t) = (a cos t cos φ - b
            // sin t sin φ, a cos t sin φ + b sin t cos φ), multiplied by the factors; its length
            // is the new semi-axis along that direction. Radius 2 with scaleX 3, scaleY 1 gives
            // (6, 0), so newSemiMajor is 6.
            double majorX = (semiMajor * Math.Cos(axisAngle) * Math.Cos(angle) - semiMinor * Math.Sin(axisAngle) * Math.Sin(angle)) * scaleX;
            double majorY = (semiMajor * Math.Cos(axisAngle) * Math.Sin(angle) + semiMinor * Math.Sin(axisAngle) * Math.Cos(angle)) * scaleY;
            double newSemiMajor = Math.Sqrt(majorX * majorX + majorY * majorY);
            // minorX/minorY is the point a quarter turn further, t + π/2, also stretched. The two
            // stretched points are conjugate semi-diameters and at the extreme parameter they are
            // perpendicular, so their lengths are the two semi-axes. In the example minor is (0,
            // 2), giving ratio 2/6 = 1/3.
            double minorX = (semiMajor * Math.Cos(axisAngle + Math.PI / 2.0) * Math.Cos(angle) - semiMinor * Math.Sin(axisAngle + Math.PI / 2.0) * Math.Sin(angle)) * scaleX;
            double minorY = (semiMajor * Math.Cos(axisAngle + Math.PI / 2.0) * Math.Sin(angle) + semiMinor * Math.Sin(axisAngle + Math.PI / 2.0) * Math.Cos(angle)) * scaleY;
            // Ratio is the minor length over the axis taken as major, so it exceeds 1 when the
            // stretched X extent is the shorter one: radius 2, scaleX 1, scaleY 3 gives SemiMajor
            // 2 and Ratio 3. newSemiMajor is the divisor and must be non-zero for a finite ratio.
            ratio = (float)(Math.Sqrt(minorX * minorX + minorY * minorY) / newSemiMajor);
            // Because rotation started at 0, rotationDelta equals the new rotation: 0 for positive
            // scaleX and ±π for negative scaleX, where the major vector points along -X.
            float rotationDelta = (float)Math.Atan2(majorY, majorX) - rotation;
            rotation = (float)Math.Atan2(majorY, majorX);

            float startAngle = arc.StartAngle;
            float sweepAngle = arc.SweepAngle;

            // Re-bases the start on the new axis parameter, which is 0 for a circle input. A
            // reflection in exactly one axis reverses the direction of travel, so start and sweep
            // are negated; two negative factors form a half turn and keep the direction.
            if (scaleX < 0f && scaleY < 0f)
            {
                startAngle = (float)(startAngle - axisAngle);
            }
            else if (scaleX < 0f)
            {
                startAngle = (float)(-(startAngle - axisAngle));
                sweepAngle = -sweepAngle;
            }
            else if (scaleY < 0f)
            {
                startAngle = (float)(-(startAngle - axisAngle));
                sweepAngle = -sweepAngle;
            }
            else
            {
                startAngle = (float)(startAngle - axisAngle);
            }

            radius = (float)newSemiMajor;
            // sizeScale is the absolute value of the larger signed factor, not the larger
            // magnitude: scaleX -3 with scaleY 2 gives 2.
            float sizeScale = Math.Abs(Math.Max(scaleX, scaleY));
            // Unequal magnitudes make the circle a true ellipse; equal magnitudes, including
            // mirrored ones such as (-2, 2), keep a circular arc.
            if (Math.Abs(scaleX) != Math.Abs(scaleY))
            {
                var ellipticalArc = new EllipticalArcShape();
                ellipticalArc.CenterPoint = new Point3D(arc.CenterPoint.X, arc.CenterPoint.Y, arc.CenterPoint.Z);
                ellipticalArc.CenterPoint.Scale(scaleX, scaleY);
                // Only centre, shape parameters, pen and start mark are set here on the new
                // EllipticalArcShape.
                ellipticalArc.Ratio = ratio;
                ellipticalArc.Rotation = rotation;
                ellipticalArc.SemiMajor = radius;
                ellipticalArc.StartAngle = startAngle;
                ellipticalArc.SweepAngle = sweepAngle;
                ellipticalArc.Pen = arc.Pen;
                ellipticalArc.StartMarkSize = arc.StartMarkSize * sizeScale;
                result = ellipticalArc;
            }
            else
            {
                // The clone's centre is scaled and its radius becomes |scaleX|·r, which in this
                // branch equals |scaleY|·r.
                var scaledArc = (ArcShape)arc.Clone();
                scaledArc.CenterPoint.Scale(scaleX, scaleY);
                scaledArc.Radius = radius;
                scaledArc.StartAngle = startAngle;
                scaledArc.SweepAngle = sweepAngle;
                // Subtracting rotationDelta returns rotation to 0, so the two additions below
                // together add rotationDelta once. For (-1, -1) the start gains π; for (-1, 1) a
                // start θ ends as π - θ; for (1, -1) it ends as -θ.
                rotation -= rotationDelta;
                scaledArc.StartAngle = scaledArc.StartAngle + rotationDelta;
                scaledArc.StartAngle = scaledArc.StartAngle + rotation;
                scaledArc.StartMarkSize = arc.StartMarkSize * sizeScale;
                result = scaledArc;
            }

            return result;
        }

        /// <summary>
        /// Same seeded axis calculation as ScaleArc, returning an EllipseShape for unequal factor
        /// magnitudes and a scaled Clone of the circle otherwise. Unlike ScaleArc, StartAngle is
        /// not negated for reflections: the ellipse copies it unchanged and the clone only shifts
        /// it by rotationDelta.
        /// </summary>
        private static ScanShape ScaleCircle(CircleShape circle, float scaleX, float scaleY)
        {
            ScanShape result = null;
            float radius = circle.Radius;
            float ratio = 1.0f;
            float rotation = 0.0f;
            double semiMajor = radius;
            double semiMinor = semiMajor * ratio;
            double angle = rotation;
            double u = semiMinor * semiMinor - (semiMinor * semiMinor + semiMajor * semiMajor) * Math.Pow(Math.Cos(angle), 2.0);
            double v = semiMinor * semiMinor - (semiMinor * semiMinor + semiMajor * semiMajor) * Math.Pow(Math.Sin(angle), 2.0);
            double numerator = semiMajor * semiMinor * Math.Sin(2.0 * angle) * (Math.Pow(scaleX, 2.0) - Math.Pow(scaleY, 2.0));
            double denominator = u * Math.Pow(scaleX, 2.0) + v * Math.Pow(scaleY, 2.0);
            double axisAngle;
            // For a circle input both terms vanish exactly when the factor magnitudes match or the
            // radius is 0, and axisAngle is 0 in either branch.
            if (numerator != 0.0 || denominator != 0.0)
            {
                axisAngle = Math.Atan(numerator / denominator) / 2.0;
            }
            else
            {
                axisAngle = 0.0;
            }

            double majorX = (semiMajor * Math.Cos(axisAngle) * Math.Cos(angle) - semiMinor * Math.Sin(axisAngle) * Math.Sin(angle)) * scaleX;
            double majorY = (semiMajor * Math.Cos(axisAngle) * Math.Sin(angle) + semiMinor * Math.Sin(axisAngle) * Math.Cos(angle)) * scaleY;
            double newSemiMajor = Math.Sqrt(majorX * majorX + majorY * majorY);
            double minorX = (semiMajor * Math.Cos(axisAngle + Math.PI / 2.0) * Math.Cos(angle) - semiMinor * Math.Sin(axisAngle + Math.PI / 2.0) * Math.Sin(angle)) * scaleX;
            double minorY = (semiMajor * Math.Cos(axisAngle + Math.PI / 2.0) * Math.Sin(angle) + semiMinor * Math.Sin(axisAngle + Math.PI / 2.0) * Math.Cos(angle)) * scaleY;
            // Worked case: radius 5, scaleX 2, scaleY 1 gives major (10, 0) and minor about (0,
            // 5), so SemiMajor 10, Ratio 0.5, Rotation 0.
            ratio = (float)(Math.Sqrt(minorX * minorX + minorY * minorY) / newSemiMajor);
            float rotationDelta = (float)Math.Atan2(majorY, majorX) - rotation;
            rotation = (float)Math.Atan2(majorY, majorX);
            radius = (float)newSemiMajor;

            float sizeScale = Math.Abs(Math.Max(scaleX, scaleY));
            // The EllipseShape takes the circle's StartAngle as it is, so a mirrored circle keeps
            // the same start parameter.
            if (Math.Abs(scaleX) != Math.Abs(scaleY))
            {
                var ellipse = new EllipseShape();
                ellipse.CenterPoint = new Point3D(circle.CenterPoint.X, circle.CenterPoint.Y, circle.CenterPoint.Z);
                ellipse.CenterPoint.Scale(scaleX, scaleY);
                ellipse.Ratio = ratio;
                ellipse.Rotation = rotation;
                ellipse.SemiMajor = radius;
                ellipse.StartAngle = circle.StartAngle;
                ellipse.Pen = circle.Pen;
                ellipse.StartMarkSize = circle.StartMarkSize * sizeScale;
                result = ellipse;
            }
            else
            {
                var scaledCircle = (CircleShape)circle.Clone();
                scaledCircle.CenterPoint.Scale(scaleX, scaleY);
                scaledCircle.Radius = radius;
                // As in ScaleArc, rotation returns to 0 and the net change is StartAngle +=
                // rotationDelta: π or -π when scaleX is negative, 0 otherwise.
                rotation -= rotationDelta;
                scaledCircle.StartAngle = scaledCircle.StartAngle + rotationDelta;
                scaledCircle.StartAngle = scaledCircle.StartAngle + rotation;
                scaledCircle.StartMarkSize = circle.StartMarkSize * sizeScale;
                result = scaledCircle;
            }

            return result;
        }

        /// <summary>
        /// Scales an existing ellipse in place. The shared calculation finds the parameter where
        /// the stretched ellipse is farthest from or nearest to its centre; the stretched points
        /// there and a quarter turn on give the new semi-axes, and the first one's direction gives
        /// Rotation. StartAngle is not changed.
        /// </summary>
        private static void ScaleEllipse(EllipseShape ellipse, float scaleX, float scaleY)
        {
            // semiMinor is rebuilt from Ratio, and angle is the current Rotation in radians.
            double semiMajor = ellipse.SemiMajor;
            double semiMinor = semiMajor * ellipse.Ratio;
            double angle = ellipse.Rotation;
            // These terms come from setting the derivative of |S·P(t)|² to zero, with S the
            // diagonal scale and P(t) the unscaled ellipse point, which gives tan(2t) = numerator
            // / denominator.
            double u = semiMinor * semiMinor - (semiMinor * semiMinor + semiMajor * semiMajor) * Math.Pow(Math.Cos(angle), 2.0);
            double v = semiMinor * semiMinor - (semiMinor * semiMinor + semiMajor * semiMajor) * Math.Pow(Math.Sin(angle), 2.0);
            double numerator = semiMajor * semiMinor * Math.Sin(2.0 * angle) * (Math.Pow(scaleX, 2.0) - Math.Pow(scaleY, 2.0));
            double denominator = u * Math.Pow(scaleX, 2.0) + v * Math.Pow(scaleY, 2.0);
            double axisAngle;
            // 0/0 happens when the stretched ellipse is a circle. SemiMajor 4, Ratio 0.5, Rotation
            // 0 with scaleX 1, scaleY 2 gives u = -16, v = 4, numerator 0, denominator -16 + 4·4 =
            // 0, so axisAngle is 0 and the result is SemiMajor 4, Ratio 1.
            if (numerator != 0.0 || denominator != 0.0)
            {
                // Atan returns a principal value, so t lies in (-π/4, π/4); it can land on the
                // shorter axis, in which case Ratio comes out above 1 and Rotation follows that
                // shorter axis.
                axisAngle = Math.Atan(numerator / denominator) / 2.0;
            }
            else
            {
                axisAngle = 0.0;
            }

            double majorX = (semiMajor * Math.Cos(axisAngle) * Math.Cos(angle) - semiMinor * Math.Sin(axisAngle) * Math.Sin(angle)) * scaleX;
            double majorY = (semiMajor * Math.Cos(axisAngle) * Math.Sin(angle) + semiMinor * Math.Sin(axisAngle) * Math.Cos(angle)) * scaleY;
            double newSemiMajor = Math.Sqrt(majorX * majorX + majorY * majorY);
            double minorX = (semiMajor * Math.Cos(axisAngle + Math.PI / 2.0) * Math.Cos(angle) - semiMinor * Math.Sin(axisAngle + Math.PI / 2.0) * Math.Sin(angle)) * scaleX;
            double minorY = (semiMajor * Math.Cos(axisAngle + Math.PI / 2.0) * Math.Sin(angle) + semiMinor * Math.Sin(axisAngle + Math.PI / 2.0) * Math.Cos(angle)) * scaleY;
            double newSemiMinor = Math.Sqrt(minorX * minorX + minorY * minorY);

            ellipse.CenterPoint.Scale(scaleX, scaleY);
            ellipse.Ratio = (float)(newSemiMinor / newSemiMajor);
            ellipse.Rotation = (float)Math.Atan2(majorY, majorX);
            // Start mark grows by the absolute value of the larger signed factor, as in the other
            // curve helpers.
            float sizeScale = Math.Abs(Math.Max(scaleX, scaleY));
            ellipse.StartMarkSize = ellipse.StartMarkSize * sizeScale;
            ellipse.SemiMajor = (float)newSemiMajor;
        }

        /// <summary>
        /// In-place version of the ellipse calculation for arcs. Besides axes and rotation it
        /// re-bases StartAngle on the new axis parameter and, for a single-axis reflection, negates
        /// start and sweep so travel runs the mirrored way.
        /// </summary>
        private static void ScaleEllipticalArc(EllipticalArcShape ellipticalArc, float scaleX, float scaleY)
        {
            double semiMajor = ellipticalArc.SemiMajor;
            double semiMinor = semiMajor * ellipticalArc.Ratio;
            double angle = ellipticalArc.Rotation;
            double u = semiMinor * semiMinor - (semiMinor * semiMinor + semiMajor * semiMajor) * Math.Pow(Math.Cos(angle), 2.0);
            double v = semiMinor * semiMinor - (semiMinor * semiMinor + semiMajor * semiMajor) * Math.Pow(Math.Sin(angle), 2.0);
            double numerator = semiMajor * semiMinor * Math.Sin(2.0 * angle) * (Math.Pow(scaleX, 2.0) - Math.Pow(scaleY, 2.0));
            double denominator = u * Math.Pow(scaleX, 2.0) + v * Math.Pow(scaleY, 2.0);
            double axisAngle;
            if (numerator != 0.0 || denominator != 0.0)
            {
                axisAngle = Math.Atan(numerator / denominator) / 2.0;
            }
            else
            {
                axisAngle = 0.0;
            }

            double majorX = (semiMajor * Math.Cos(axisAngle) * Math.Cos(angle) - semiMinor * Math.Sin(axisAngle) * Math.Sin(angle)) * scaleX;
            double majorY = (semiMajor * Math.Cos(axisAngle) * Math.Sin(angle) + semiMinor * Math.Sin(axisAngle) * Math.Cos(angle)) * scaleY;
            double newSemiMajor = Math.Sqrt(majorX * majorX + majorY * majorY);
            double minorX = (semiMajor * Math.Cos(axisAngle + Math.PI / 2.0) * Math.Cos(angle) - semiMinor * Math.Sin(axisAngle + Math.PI / 2.0) * Math.Sin(angle)) * scaleX;
            double minorY = (semiMajor * Math.Cos(axisAngle + Math.PI / 2.0) * Math.Sin(angle) + semiMinor * Math.Sin(axisAngle + Math.PI / 2.0) * Math.Cos(angle)) * scaleY;
            double newSemiMinor = Math.Sqrt(minorX * minorX + minorY * minorY);

            ellipticalArc.CenterPoint.Scale(scaleX, scaleY);
            ellipticalArc.Ratio = (float)(newSemiMinor / newSemiMajor);
            ellipticalArc.Rotation = (float)Math.Atan2(majorY, majorX);
            // Two negative factors form a half turn and keep the travel direction; exactly one
            // negative factor reverses it. Start 0.5, sweep 1, axisAngle 0 and scaleX -1 give
            // start -0.5 and sweep -1, read against the new Rotation of π.
            if (scaleX < 0f && scaleY < 0f)
            {
                ellipticalArc.StartAngle = (float)(ellipticalArc.StartAngle - axisAngle);
                ellipticalArc.SweepAngle = ellipticalArc.SweepAngle;
            }
            else if (scaleX < 0f)
            {
                ellipticalArc.StartAngle = (float)(-(ellipticalArc.StartAngle - axisAngle));
                ellipticalArc.SweepAngle = -ellipticalArc.SweepAngle;
            }
            else if (scaleY < 0f)
            {
                ellipticalArc.StartAngle = (float)(-(ellipticalArc.StartAngle - axisAngle));
                ellipticalArc.SweepAngle = -ellipticalArc.SweepAngle;
            }
            else
            {
                ellipticalArc.StartAngle = (float)(ellipticalArc.StartAngle - axisAngle);
                ellipticalArc.SweepAngle = ellipticalArc.SweepAngle;
            }

            ellipticalArc.SemiMajor = (float)newSemiMajor;
            float sizeScale = Math.Abs(Math.Max(scaleX, scaleY));
            ellipticalArc.StartMarkSize = ellipticalArc.StartMarkSize * sizeScale;
        }

        /// <summary>
        /// Scales a spiral in place and keeps it circular: one magnitude sizes radii, thickness and
        /// both centre coordinates. Reflections are expressed by changing StartThetaOffset and
        /// toggling IsReversed rather than by changing the geometry.
        /// </summary>
        private static void ScaleSpiral(SpiralShape spiral, float scaleX, float scaleY)
        {
            // A half turn subtracts π from the offset. C# % keeps the sign of the dividend, so a
            // negative result stays negative: an offset of 1 becomes about -2.14, not 4.14.
            if (scaleX < 0f && scaleY < 0f)
            {
                spiral.StartThetaOffset = spiral.StartThetaOffset - (float)Math.PI;
                spiral.StartThetaOffset = spiral.StartThetaOffset % (float)(2.0 * Math.PI);
            }
            else if (scaleX < 0f)
            {
                // A mirror in X reverses the winding and maps offset θ to π - θ; the next branch,
                // a mirror in Y, also reverses it and maps θ to 2π - θ.
                spiral.IsReversed = !spiral.IsReversed;
                spiral.StartThetaOffset = (float)Math.PI - spiral.StartThetaOffset;
                spiral.StartThetaOffset = spiral.StartThetaOffset % (float)(2.0 * Math.PI);
            }
            else if (scaleY < 0f)
            {
                spiral.IsReversed = !spiral.IsReversed;
                spiral.StartThetaOffset = (float)(2.0 * Math.PI) - spiral.StartThetaOffset;
                spiral.StartThetaOffset = spiral.StartThetaOffset % (float)(2.0 * Math.PI);
            }

            // When exactly one factor is zero it is replaced by the other: scaleX 0 with scaleY 2
            // becomes 2 and 2. The sign test on a zero value is false, so the copied factor keeps
            // its own sign. With both zero nothing is replaced and the sizes below become zero.
            if (Math.Abs(scaleY) == 0f)
            {
                if (Math.Abs(scaleX) != 0f)
                {
                    scaleY = (scaleY < 0f ? -1f : 1f) * scaleX;
                }
            }
            if (Math.Abs(scaleX) == 0f)
            {
                if (Math.Abs(scaleY) != 0f)
                {
                    scaleX = (scaleX < 0f ? -1f : 1f) * scaleY;
                }
            }
            // Only |scaleX| sizes the spiral, so scaleY matters here only if scaleX was 0: scaleX
            // 2 with scaleY 5 doubles MaxRadius, MinRadius and Thickness. The centre is scaled by
            // scaleX on both axes, sign included.
            spiral.MaxRadius = spiral.MaxRadius * Math.Abs(scaleX);
            spiral.MinRadius = spiral.MinRadius * Math.Abs(scaleX);
            spiral.Thickness = spiral.Thickness * Math.Abs(scaleX);
            spiral.CenterPoint.Scale(scaleX, scaleX);
        }

        /// <summary>
        /// Turns the barcode rectangle into three points (top-left corner, far end of the top edge,
        /// opposite corner), scales them with origin passed to each point's Scale, and measures the
        /// new angle, width and height back from them. Square symbologies keep one Size, which
        /// takes the measured height. Hatch spacing, and for linear codes the human-readable
        /// layout, scale by new height over old height.
        /// </summary>
        private static void ScaleBarcode(ScanShape shape, float scaleX, float scaleY, IxtadorPoint origin)
        {
            float width = 0f;
            float height = 0f;
            Point3D topLeft = null;
            float rotation = 0f;

            // Only the six barcode types set topLeft; any other ShapeType leaves it null for the
            // dereference below, so ScaleShape routes just these types here.
            switch (shape.ShapeType)
            {
                case ScanShapeType.ScanShapeType_DataMatrix:
                    {
                        var dataMatrix = shape as DataMatrixBarcodeShape;
                        height = dataMatrix.Size;
                        width = dataMatrix.Size;
                        topLeft = dataMatrix.TopLeft;
                        rotation = dataMatrix.Angle;
                        break;
                    }
                case ScanShapeType.ScanShapeType_Linear:
                    {
                        var linear = shape as LinearBarcodeShape;
                        height = linear.Height;
                        width = linear.Width;
                        topLeft = linear.TopLeft;
                        rotation = linear.Angle;
                        break;
                    }
                case ScanShapeType.ScanShapeType_QRCode:
                    {
                        var qrCode = shape as QRCodeBarcodeShape;
                        height = qrCode.Size;
                        width = qrCode.Size;
                        topLeft = qrCode.TopLeft;
                        rotation = qrCode.Angle;
                        break;
                    }
                case ScanShapeType.ScanShapeType_MicroQRCode:
                    {
                        var microQrCode = shape as MicroQRCodeBarcodeShape;
                        height = microQrCode.Size;
                        width = microQrCode.Size;
                        topLeft = microQrCode.TopLeft;
                        rotation = microQrCode.Angle;
                        break;
                    }
                case ScanShapeType.ScanShapeType_PDF:
                    {
                        var pdf = shape as PdfBarcodeShape;
                        height = pdf.Height;
                        width = pdf.Width;
                        topLeft = pdf.TopLeft;
                        rotation = pdf.Angle;
                        break;
                    }
                case ScanShapeType.ScanShapeType_MacroPDF:
                    {
                        var macroPdf = shape as MacroPdfBarcodeShape;
                        height = macroPdf.Height;
                        width = macroPdf.Width;
                        topLeft = macroPdf.TopLeft;
                        rotation = macroPdf.Angle;
                        break;
                    }
            }

            // All measuring is done on IxtadorPoint copies built from TopLeft; the shape's TopLeft
            // is replaced with a new Point3D only in the final switch.
            var location = new IxtadorPoint(topLeft.X, topLeft.Y, topLeft.Z);
            IxtadorPoint corner = location.Clone();
            IxtadorPoint widthPoint = location.Clone();
            // widthPoint is the far end of the top edge and heightPoint the diagonally opposite
            // corner, both rotated about the corner by the current angle so they sit where the
            // symbol lies. TopLeft (0,0), Size 10, Angle 0 gives (10,0) and (10,10).
            widthPoint.Offset(width, 0f);
            widthPoint.Rotate(rotation, corner);
            IxtadorPoint heightPoint = location.Clone();
            heightPoint.Offset(width, height);
            heightPoint.Rotate(rotation, corner);

            // Under unequal factors the rectangle can become a parallelogram, so width is read
            // along the scaled top edge and height from the far corner measured against a line at
            // the new rotation.
            corner.Scale(scaleX, scaleY, origin);
            widthPoint.Scale(scaleX, scaleY, origin);
            heightPoint.Scale(scaleX, scaleY, origin);

            // A negative width or height marks a mirrored layout; the signs are recorded before
            // the values are replaced so the measured magnitudes get them back, and with negative
            // width the angle is read from widthPoint toward the corner.
            bool widthNegative = width < 0f;
            bool heightNegative = height < 0f;
            if (width < 0f)
            {
                rotation = widthPoint.AngleTo(corner);
            }
            else
            {
                rotation = corner.AngleTo(widthPoint);
            }

            if (widthNegative)
            {
                width = -corner.DistanceTo(widthPoint);
            }
            else
            {
                width = corner.DistanceTo(widthPoint);
            }

            // Height is measured only after rotation has its new value, since the perpendicular
            // distance uses that direction. With scaleX 2, scaleY 1 the example points become
            // (0,0), (20,0) and (20,10): the top edge is 20 long and the far corner lies 10 from
            // it.
            if (heightNegative)
            {
                height = -corner.PerpendicularDistanceTo(rotation, heightPoint);
            }
            else
            {
                height = corner.PerpendicularDistanceTo(rotation, heightPoint);
            }

            // newAngle repeats the rotation measurement with width now carrying its final sign.
            float newAngle = 0f;
            if (width < 0f)
            {
                newAngle = widthPoint.AngleTo(corner);
            }
            else
            {
                newAngle = corner.AngleTo(widthPoint);
            }

            // Each hatch spacing is scaled before Size or Height is overwritten, because the ratio
            // height / old value needs the old value; an old value of 0 gives an infinite or NaN
            // float ratio. In the 2×1 example a square code keeps Size 10 and ratio 1, while a
            // linear code gets Width 20, Height 10.
            switch (shape.ShapeType)
            {
                case ScanShapeType.ScanShapeType_DataMatrix:
                    {
                        var dataMatrix = shape as DataMatrixBarcodeShape;
                        ScaleBarcodePattern(dataMatrix.HatchPattern, height / dataMatrix.Size);
                        dataMatrix.TopLeft = new Point3D(corner.X, corner.Y, corner.Z);
                        dataMatrix.Angle = newAngle;
                        dataMatrix.Size = height;
                        break;
                    }
                case ScanShapeType.ScanShapeType_Linear:
                    {
                        var linear = shape as LinearBarcodeShape;
                        ScaleBarcodePattern(linear.HatchPattern, height / linear.Height);
                        ScaleHumanReadableData(linear.HumanReadableData, height / linear.Height);
                        linear.TopLeft = new Point3D(corner.X, corner.Y, corner.Z);
                        linear.Angle = newAngle;
                        linear.Height = height;
                        linear.Width = width;
                        break;
                    }
                case ScanShapeType.ScanShapeType_QRCode:
                    {
                        var qrCode = shape as QRCodeBarcodeShape;
                        ScaleBarcodePattern(qrCode.HatchPattern, height / qrCode.Size);
                        qrCode.TopLeft = new Point3D(corner.X, corner.Y, corner.Z);
                        qrCode.Angle = newAngle;
                        qrCode.Size = height;
                        break;
                    }
                case ScanShapeType.ScanShapeType_MicroQRCode:
                    {
                        var microQrCode = shape as MicroQRCodeBarcodeShape;
                        ScaleBarcodePattern(microQrCode.HatchPattern, height / microQrCode.Size);
                        microQrCode.TopLeft = new Point3D(corner.X, corner.Y, corner.Z);
                        microQrCode.Angle = newAngle;
                        microQrCode.Size = height;
                        break;
                    }
                case ScanShapeType.ScanShapeType_PDF:
                    {
                        var pdf = shape as PdfBarcodeShape;
                        ScaleBarcodePattern(pdf.HatchPattern, height / pdf.Height);
                        pdf.TopLeft = new Point3D(corner.X, corner.Y, corner.Z);
                        pdf.Angle = newAngle;
                        pdf.Height = height;
                        pdf.Width = width;
                        break;
                    }
                case ScanShapeType.ScanShapeType_MacroPDF:
                    {
                        var macroPdf = shape as MacroPdfBarcodeShape;
                        ScaleBarcodePattern(macroPdf.HatchPattern, height / macroPdf.Height);
                        macroPdf.TopLeft = new Point3D(corner.X, corner.Y, corner.Z);
                        macroPdf.Angle = newAngle;
                        macroPdf.Height = height;
                        macroPdf.Width = width;
                        break;
                    }
            }
        }

        /// <summary>
        /// Pushes the local unit vectors (1,0) and (0,1) through the text's Transform, scales them
        /// and the location, and reads the new Angle and Slant as directions from the scaled
        /// location. Equal factors scale all sizes by |scaleX|; unequal ones go to ScaleTextSize,
        /// which picks one factor and sets Height or Width from the measured stretched size.
        /// </summary>
        private static void ScaleText(TextShape text, float scaleX, float scaleY)
        {
            var baselinePoint = new IxtadorPoint(1f, 0f);
            var upPoint = new IxtadorPoint(0f, 1f);
            Matrix transform = text.Transform;
            baselinePoint.Transform(transform);
            upPoint.Transform(transform);
            baselinePoint.Scale(scaleX, scaleY);
            upPoint.Scale(scaleX, scaleY);
            var location = new IxtadorPoint(text.Location.X, text.Location.Y, text.Location.Z);
            // text.Location is scaled in place, while a separate copy scaled the same way serves
            // as the reference point for the distances and angles below.
            text.Location.Scale(scaleX, scaleY);
            location.Scale(scaleX, scaleY);

            float scale = scaleX;
            // The test compares signed factors, so a pure mirror such as (-1, 1) takes the unequal
            // path.
            if (scaleX != scaleY)
            {
                // widthSize and heightSize are the stretched distances to the baseline and up
                // points times the unit factor; heightSize is further multiplied by Cos(Slant).
                float widthSize = location.DistanceTo(baselinePoint) * MathUtils.GetUnitFactor();
                float heightSize = location.DistanceTo(upPoint) * MathUtils.GetUnitFactor() * (float)Math.Cos(text.Slant);
                scale = ScaleTextSize(text, scaleX, scaleY, widthSize, heightSize);
            }
            else
            {
                // Equal factors: characters, centred box width, character spacing and line spacing
                // all grow by |scaleX|; Height and Width are not touched in this branch.
                scale = Math.Abs(scaleX);
                ScaleCharacters(text.Characters, scale);
                if (text.Alignment == TextAlignment.TextAlignment_Center)
                {
                    text.BoxWidth = text.BoxWidth * scale;
                }
                text.CharacterSpacing = text.CharacterSpacing * scale;
                text.LineSpacing = text.LineSpacing * scale;
            }

            // Hatch patterns use whichever scale was chosen above, never a negative one.
            foreach (HatchPattern pattern in text.HatchPatterns)
            {
                ScalePattern(pattern, scale);
            }

            // Slant is Angle + π/2 - upAngle, normalised to [0, 2π): it is 0 when the up direction
            // sits exactly a quarter turn from the baseline and 0.1 when it falls 0.1 rad short of
            // that.
            text.Angle = location.AngleTo(baselinePoint);
            float upAngle = location.AngleTo(upPoint);
            float slant = NormalizeAngle((float)(text.Angle + Math.PI / 2.0 - upAngle));
            text.Slant = slant;
        }

        /// <param name="angle">range -π to π</param>
        /// <returns>range 0 to 2π</returns>
        private static float NormalizeAngle(float angle)
        {
            // Adds whole turns until the value is non-negative, then reduces modulo 2π, so -π/2
            // becomes 3π/2 and 7 becomes about 0.717. The loop runs once per turn below zero.
            while (angle < 0f)
            {
                angle += (float)(2.0 * Math.PI);
            }
            return (float)(angle % (2.0 * Math.PI));
        }

        /// <summary>
        /// Rebuilds the text's placement matrix from WidthFactor, HeightFactor, Angle and Location,
        /// uses it to find the baseline point one local unit along the text, and scales that point
        /// and the location. Unequal factors pick one magnitude for Height and Spacing and reset
        /// Angle from the scaled baseline; equal factors keep Angle and use |scaleX|.
        /// </summary>
        private static void ScaleDynamicText(DynamicTextShape text, float scaleX, float scaleY)
        {
            var baselinePoint = new IxtadorPoint(1f, 0f);
            var transform = new Matrix();
            // Operations are appended, so a point is scaled first, then rotated, then translated.
            // Matrix.Rotate takes degrees, hence the radian-to-degree conversion of Angle.
            transform.Scale(text.WidthFactor / MathUtils.GetUnitFactor(), text.HeightFactor / MathUtils.GetUnitFactor(), MatrixOrder.Append);
            transform.Rotate(text.Angle * 180f / (float)Math.PI, MatrixOrder.Append);
            transform.Translate(text.Location.X, text.Location.Y, MatrixOrder.Append);

            baselinePoint.Transform(transform);
            baselinePoint.Scale(scaleX, scaleY);

            var location = new IxtadorPoint(text.Location.X, text.Location.Y, text.Location.Z);
            location.Scale(scaleX, scaleY);
            // Only X and Y are copied back; Location.Z keeps its value.
            text.Location.X = location.X;
            text.Location.Y = location.Y;

            float scale = scaleX;
            if (scaleX != scaleY)
            {
                // The factor farther from 1 wins: (2, 0.9) picks 2, (1.1, 0.5) picks 0.5, and a
                // tie picks |scaleY|.
                if (Math.Abs(scaleX - 1f) > Math.Abs(scaleY - 1f))
                {
                    scale = Math.Abs(scaleX);
                }
                else
                {
                    scale = Math.Abs(scaleY);
                }
                // Angle is recomputed only here, so under equal factors, including (-1, -1), the
                // stored angle is kept.
                text.Angle = location.AngleTo(baselinePoint);
            }
            else
            {
                scale = Math.Abs(scaleX);
            }

            text.Height = text.Height * scale;
            text.Spacing = text.Spacing * scale;

            foreach (HatchPattern pattern in text.HatchPatterns)
            {
                ScalePattern(pattern, scale);
            }
        }

        /// <summary>
        /// Arc text stays circular: one magnitude, the factor farther from 1, scales Radius, both
        /// centre coordinates, Height, Spacing and hatch spacing. Being non-negative, it scales the
        /// centre by the same value on both axes, and the factors' signs have no other effect.
        /// </summary>
        private static void ScaleDynamicArcText(DynamicArcTextShape text, float scaleX, float scaleY)
        {
            // This first value is always replaced by one of the two branches below.
            float scale = Math.Abs(scaleX);
            if (Math.Abs(scaleX - 1f) > Math.Abs(scaleY - 1f))
            {
                scale = Math.Abs(scaleX);
            }
            else
            {
                scale = Math.Abs(scaleY);
            }

            text.Radius = text.Radius * scale;
            text.CenterPoint.Scale(scale, scale);

            float absoluteScale = Math.Abs(scale);
            text.Height = text.Height * absoluteScale;
            text.Spacing = text.Spacing * absoluteScale;

            foreach (HatchPattern pattern in text.HatchPatterns)
            {
                ScalePattern(pattern, absoluteScale);
            }
        }

        /// <summary>
        /// Same single-magnitude rule as ScaleDynamicArcText, but text size is carried by each
        /// character's Width and Spacing instead of Height and Spacing.
        /// </summary>
        private static void ScaleArcText(ArcTextShape text, float scaleX, float scaleY)
        {
            float scale = Math.Abs(scaleX);
            if (Math.Abs(scaleX - 1f) > Math.Abs(scaleY - 1f))
            {
                scale = Math.Abs(scaleX);
            }
            else
            {
                scale = Math.Abs(scaleY);
            }

            text.Radius = text.Radius * scale;
            text.CenterPoint.Scale(scale, scale);

            float absoluteScale = Math.Abs(scale);
            ScaleCharacters(text.Characters, absoluteScale);

            foreach (HatchPattern pattern in text.HatchPatterns)
            {
                ScalePattern(pattern, absoluteScale);
            }
        }

        /// <summary>
        /// Uses the same three-point method as ScaleBarcode, without an explicit origin, then
        /// applies the factors' signs: a negative scaleX negates Width and turns Angle by π, a
        /// negative scaleY negates Height.
        /// </summary>
        private static void ScaleRasterImage(RasterImageShape image, float scaleX, float scaleY)
        {
            var position = new IxtadorPoint(image.Position.X, image.Position.Y, image.Position.Z);
            // skew is fixed at 0, so Tan(skew) is 0 and heightPoint is offset straight along the
            // height before rotation.
            float skew = 0f;
            IxtadorPoint corner = position.Clone();
            IxtadorPoint widthPoint = position.Clone();
            widthPoint.Offset(image.Width, 0f);
            widthPoint.Rotate(image.Angle, corner);
            IxtadorPoint heightPoint = position.Clone();
            heightPoint.Offset((float)(image.Height * Math.Tan(skew)), image.Height);
            heightPoint.Rotate(image.Angle, corner);

            corner.Scale(scaleX, scaleY);
            widthPoint.Scale(scaleX, scaleY);
            heightPoint.Scale(scaleX, scaleY);

            bool widthNegative = image.Width < 0f;
            bool heightNegative = image.Height < 0f;

            // Angle is replaced before Height is measured, since the perpendicular distance uses
            // the new Angle.
            if (image.Width < 0f)
            {
                image.Angle = widthPoint.AngleTo(corner);
            }
            else
            {
                image.Angle = corner.AngleTo(widthPoint);
            }

            if (widthNegative)
            {
                image.Width = -corner.DistanceTo(widthPoint);
            }
            else
            {
                image.Width = corner.DistanceTo(widthPoint);
            }

            if (heightNegative)
            {
                image.Height = -corner.PerpendicularDistanceTo(image.Angle, heightPoint);
            }
            else
            {
                image.Height = corner.PerpendicularDistanceTo(image.Angle, heightPoint);
            }

            // These steps run after Width and Height have been given back their original signs, so
            // each negative factor adds one more sign change on top of them.
            if (scaleX < 0f)
            {
                image.Width = -image.Width;
                image.Angle = image.Angle + (float)Math.PI;
            }

            if (scaleY < 0f)
            {
                image.Height = -image.Height;
            }
        }

        /// <summary>
        /// Multiplies the single spacing each barcode hatch type has by scale; hatching types not
        /// listed keep their values.
        /// </summary>
        private static void ScaleBarcodePattern(BarcodeHatchPattern pattern, float scale)
        {
            switch (pattern.HatchingType)
            {
                case BarcodeHatchPatternType.BarcodeHatchPatternType_Line:
                    {
                        var line = pattern as LineBarcodeHatchPattern;
                        line.PerpendicularSpacing = line.PerpendicularSpacing * scale;
                        break;
                    }
                case BarcodeHatchPatternType.BarcodeHatchPatternType_Helix:
                    {
                        var helix = pattern as HelixBarcodeHatchPattern;
                        helix.PerimeterSpacing = helix.PerimeterSpacing * scale;
                        break;
                    }
                case BarcodeHatchPatternType.BarcodeHatchPatternType_Circle:
                    {
                        var circle = pattern as CircleBarcodeHatchPattern;
                        circle.ArcSpacing = circle.ArcSpacing * scale;
                        break;
                    }
                case BarcodeHatchPatternType.BarcodeHatchPatternType_DotCircle:
                    {
                        var dotCircle = pattern as DotCircleBarcodeHatchPattern;
                        dotCircle.ArcSpacing = dotCircle.ArcSpacing * scale;
                        break;
                    }
            }
        }

        /// <summary>
        /// Multiplies the two outer margins and each side of TextMargin by the same scale.
        /// </summary>
        private static void ScaleHumanReadableData(BarcodeHumanReadableData data, float scale)
        {
            data.MarginLeft = data.MarginLeft * scale;
            data.MarginTop = data.MarginTop * scale;

            BarcodeHumanReadableTextMargin leftMargin = data.TextMargin;
            leftMargin.Left = leftMargin.Left * scale;

            BarcodeHumanReadableTextMargin rightMargin = data.TextMargin;
            rightMargin.Right = rightMargin.Right * scale;

            BarcodeHumanReadableTextMargin topMargin = data.TextMargin;
            topMargin.Top = topMargin.Top * scale;

            BarcodeHumanReadableTextMargin bottomMargin = data.TextMargin;
            bottomMargin.Bottom = bottomMargin.Bottom * scale;
        }

        /// <summary>
        /// Handles unequal factors for TextShape. The factor farther from 1 becomes scale;
        /// characters, centred box width and spacings grow by it, then Height (X wins) or Width (Y
        /// wins) is set to the measured stretched size divided by scale. Returns scale so the
        /// caller sizes hatch patterns with it.
        /// </summary>
        private static float ScaleTextSize(TextShape text, float scaleX, float scaleY, float widthSize, float heightSize)
        {
            float scale = Math.Abs(scaleX);
            // scaleX 2, scaleY 1 gives 1 > 0, so scale 2 and Height = heightSize / 2; scaleY /
            // scaleX is then 0.5, below the threshold, so Height is multiplied by 1.5. A tie goes
            // to the Y branch.
            if (Math.Abs(scaleX - 1f) > Math.Abs(scaleY - 1f))
            {
                scale = Math.Abs(scaleX);
                ScaleCharacters(text.Characters, scale);
                if (text.Alignment == TextAlignment.TextAlignment_Center)
                {
                    text.BoxWidth = text.BoxWidth * scale;
                }
                text.CharacterSpacing = text.CharacterSpacing * scale;
                text.LineSpacing = text.LineSpacing * scale;
                text.Height = heightSize / scale;
                // The threshold compares the signed quotient, so any pair of opposite signs, such
                // as (-1, 1), also satisfies it.
                if (scaleY / scaleX < 0.8333333333333334f)
                {
                    text.Height = text.Height * 1.5f;
                }
            }
            else
            {
                scale = Math.Abs(scaleY);
                ScaleCharacters(text.Characters, scale);
                if (text.Alignment == TextAlignment.TextAlignment_Center)
                {
                    text.BoxWidth = text.BoxWidth * scale;
                }
                text.CharacterSpacing = text.CharacterSpacing * scale;
                text.LineSpacing = text.LineSpacing * scale;
                text.Width = widthSize / scale;
                // In the Y branch Width takes the measured value and the same quotient test
                // applies to Height: scaleX 1, scaleY 0.5 gives scale 0.5, Width = widthSize / 0.5
                // and Height times 1.5.
                if (scaleY / scaleX < 0.8333333333333334f)
                {
                    text.Height = text.Height * 1.5f;
                }
            }
            return scale;
        }

        private static void ScaleCharacters(IList<Character> characters, float scale)
        {
            // Each character's Width and Spacing take the absolute factor, so a negative factor
            // cannot make them negative; an empty list is left as it is.
            float absoluteScale = Math.Abs(scale);
            for (int index = 0; index < characters.Count; index++)
            {
                characters[index].Width = characters[index].Width * absoluteScale;
                characters[index].Spacing = characters[index].Spacing * absoluteScale;
            }
        }

        /// <summary>
        /// Multiplies the length values of each hatch style (spacings, offsets, exclusion spacing
        /// and, for rectangle lines, rectangle size and margin) by scale; styles not listed keep
        /// their values. Text callers pass a non-negative scale, while Scale's hatch case passes
        /// scaleX when both factors are equal.
        /// </summary>
        private static void ScalePattern(HatchPattern pattern, float scale)
        {
            switch (pattern.Style)
            {
                case HatchingStyle.HatchingStyle_Line:
                    {
                        var line = pattern as HatchPatternLine;
                        line.PerpendicularSpacing = line.PerpendicularSpacing * scale;
                        line.OffsetX = line.OffsetX * scale;
                        line.OffsetY = line.OffsetY * scale;
                        line.ExcludeSpacing = line.ExcludeSpacing * scale;
                        break;
                    }
                case HatchingStyle.HatchingStyle_Helix:
                    {
                        var helix = pattern as HatchPatternHelix;
                        helix.PerimeterSpacing = helix.PerimeterSpacing * scale;
                        break;
                    }
                case HatchingStyle.HatchingStyle_Offset:
                    {
                        var offset = pattern as HatchPatternOffset;
                        offset.PerpendicularSpacing = offset.PerpendicularSpacing * scale;
                        break;
                    }
                case HatchingStyle.HatchingStyle_OffsetInOut:
                    {
                        var offsetInOut = pattern as HatchPatternOffsetInOut;
                        offsetInOut.PerpendicularSpacing = offsetInOut.PerpendicularSpacing * scale;
                        offsetInOut.TransitionSpacing = offsetInOut.TransitionSpacing * scale;
                        break;
                    }
                case HatchingStyle.HatchingStyle_RectLine:
                    {
                        var rectLine = pattern as HatchPatternRectLine;
                        rectLine.PerpendicularSpacing = rectLine.PerpendicularSpacing * scale;
                        rectLine.OffsetX = rectLine.OffsetX * scale;
                        rectLine.OffsetY = rectLine.OffsetY * scale;
                        rectLine.ExcludeSpacing = rectLine.ExcludeSpacing * scale;
                        rectLine.RectWidth = rectLine.RectWidth * scale;
                        rectLine.RectHeight = rectLine.RectHeight * scale;
                        rectLine.Margin = rectLine.Margin * scale;
                        break;
                    }
            }
        }

        private static void ScaleShape(ScanShape shape, float scaleX, float scaleY)
        {
            // Types without a case here fall through unchanged; Scale sends only the in-place
            // types and returns the same object afterwards.
            switch (shape.ShapeType)
            {
                case ScanShapeType.ScanShapeType_Dot:
                    {
                        // A dot is moved by multiplying its coordinates directly.
                        var dot = shape as DotShape;
                        dot.X = dot.X * scaleX;
                        dot.Y = dot.Y * scaleY;
                        break;
                    }
                case ScanShapeType.ScanShapeType_Polyline:
                    {
                        var polyline = shape as PolylineShape;
                        // Points are scaled in place inside the polyline's own list; the start
                        // mark uses the absolute value of the larger signed factor.
                        foreach (Point3D point in polyline.Points)
                        {
                            point.Scale(scaleX, scaleY);
                        }

                        float sizeScale = Math.Abs(Math.Max(scaleX, scaleY));
                        polyline.StartMarkSize = polyline.StartMarkSize * sizeScale;
                        break;
                    }
                case ScanShapeType.ScanShapeType_Ellipse:
                    {
                        ScaleEllipse(shape as EllipseShape, scaleX, scaleY);
                        break;
                    }
                case ScanShapeType.ScanShapeType_EllipticalArc:
                    {
                        ScaleEllipticalArc(shape as EllipticalArcShape, scaleX, scaleY);
                        break;
                    }
                case ScanShapeType.ScanShapeType_Line:
                    {
                        var line = shape as LineShape;
                        line.StartPoint.Scale(scaleX, scaleY);
                        line.EndPoint.Scale(scaleX, scaleY);
                        break;
                    }
                case ScanShapeType.ScanShapeType_Degree3Bezier:
                    {
                        var bezier = shape as Degree3BezierShape;
                        foreach (Point3D point in bezier.ControlPoints)
                        {
                            point.Scale(scaleX, scaleY);
                        }

                        float sizeScale = Math.Abs(Math.Max(scaleX, scaleY));
                        bezier.StartMarkSize = bezier.StartMarkSize * sizeScale;
                        break;
                    }
                case ScanShapeType.ScanShapeType_Spiral:
                    {
                        ScaleSpiral(shape as SpiralShape, scaleX, scaleY);
                        break;
                    }
                case ScanShapeType.ScanShapeType_DataMatrix:
                case ScanShapeType.ScanShapeType_Linear:
                case ScanShapeType.ScanShapeType_QRCode:
                case ScanShapeType.ScanShapeType_MicroQRCode:
                case ScanShapeType.ScanShapeType_PDF:
                case ScanShapeType.ScanShapeType_MacroPDF:
                    {
                        // Barcodes are scaled relative to the point (0, 0, 0).
                        ScaleBarcode(shape, scaleX, scaleY, new IxtadorPoint(0f, 0f, 0f));
                        break;
                    }
                case ScanShapeType.ScanShapeType_Text:
                    {
                        ScaleText(shape as TextShape, scaleX, scaleY);
                        break;
                    }
                case ScanShapeType.ScanShapeType_DynamicText:
                    {
                        ScaleDynamicText(shape as DynamicTextShape, scaleX, scaleY);
                        break;
                    }
                case ScanShapeType.ScanShapeType_DynamicArcText:
                    {
                        ScaleDynamicArcText(shape as DynamicArcTextShape, scaleX, scaleY);
                        break;
                    }
                case ScanShapeType.ScanShapeType_RaserImage:
                    {
                        ScaleRasterImage(shape as RasterImageShape, scaleX, scaleY);
                        break;
                    }
                // Drill shapes apply the factors through their own Scale method.
                case ScanShapeType.ScanShapeType_Drill:
                    {
                        (shape as DrillShape).Scale(scaleX, scaleY);
                        break;
                    }
                case ScanShapeType.ScanShapeType_DashLine:
                    {
                        var dashLine = (DashLineShape)shape;
                        dashLine.StartPoint.Scale(scaleX, scaleY);
                        dashLine.EndPoint.Scale(scaleX, scaleY);

                        // Endpoints always move; DashSize and GapSize change only under equal
                        // factors, and this return simply leaves the method with them as they
                        // were.
                        if (scaleX != scaleY)
                        {
                            return;
                        }

                        float scale = scaleX;
                        dashLine.DashSize = dashLine.DashSize * scale;
                        dashLine.GapSize = dashLine.GapSize * scale;
                        break;
                    }
                case ScanShapeType.ScanShapeType_ArcText:
                    {
                        ScaleArcText(shape as ArcTextShape, scaleX, scaleY);
                        break;
                    }
            }
        }

        /// <summary>
        /// Passes each boundary shape of source through Scale and adds the result to target as a
        /// polygon, polyline, circle, arc, elliptical arc, ellipse, Bezier or line. In-place types
        /// come back as the same objects, so the source hatch's own boundary shapes of those types
        /// are changed too. Scaled shapes of any other type are not added.
        /// </summary>
        private static void ScaleHatchGeometry(HatchShape source, HatchShape target, float scaleX, float scaleY)
        {
            foreach (ScanShape shape in source.Shapes)
            {
                ScanShape scaled = Scale(shape, scaleX, scaleY);
                if (scaled != null)
                {
                    switch (scaled.ShapeType)
                    {
                        case ScanShapeType.ScanShapeType_Polyline:
                            {
                                var polyline = scaled as PolylineShape;
                                IList<Point3D> points = polyline.Points;
                                if (polyline.IsClosed)
                                {
                                    // Closed polylines become polygons, open ones polylines.
                                    target.AddPolygon(points);
                                }
                                else
                                {
                                    target.AddPolyline(points);
                                }
                                break;
                            }
                        case ScanShapeType.ScanShapeType_Circle:
                            {
                                var circle = scaled as CircleShape;
                                float resolution = circle.Resolution;
                                // Circles and arcs reach these cases only under equal factor
                                // magnitudes; otherwise Scale has already turned them into
                                // ellipses or elliptical arcs.
                                target.AddCircle(circle.CenterPoint.X, circle.CenterPoint.Y, circle.CenterPoint.Z, circle.Radius, resolution);
                                break;
                            }
                        case ScanShapeType.ScanShapeType_Arc:
                            {
                                var arc = scaled as ArcShape;
                                float resolution = arc.Resolution;
                                target.AddArc(arc.CenterPoint.X, arc.CenterPoint.Y, arc.CenterPoint.Z, arc.Radius, arc.StartAngle, arc.SweepAngle, resolution);
                                break;
                            }
                        case ScanShapeType.ScanShapeType_EllipticalArc:
                            {
                                var ellipticalArc = scaled as EllipticalArcShape;
                                float resolution = ellipticalArc.Resolution;
                                target.AddEllipticalArc(ellipticalArc.CenterPoint.X, ellipticalArc.CenterPoint.Y, ellipticalArc.CenterPoint.Z, ellipticalArc.SemiMajor, ellipticalArc.Rotation, ellipticalArc.Ratio, ellipticalArc.StartAngle, ellipticalArc.SweepAngle, resolution);
                                break;
                            }
                        case ScanShapeType.ScanShapeType_Ellipse:
                            {
                                var ellipse = scaled as EllipseShape;
                                float resolution = ellipse.Resolution;
                                target.AddEllipse(ellipse.CenterPoint.X, ellipse.CenterPoint.Y, ellipse.CenterPoint.Z, ellipse.SemiMajor, ellipse.Rotation, ellipse.Ratio, resolution);
                                break;
                            }
                        case ScanShapeType.ScanShapeType_Degree3Bezier:
                            {
                                var bezier = scaled as Degree3BezierShape;
                                target.AddDegree3Bezier(bezier.ControlPoints);
                                break;
                            }
                        case ScanShapeType.ScanShapeType_Line:
                            {
                                var line = scaled as LineShape;
                                // Only X and Y of each endpoint are passed on.
                                target.AddLine(line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, line.EndPoint.Y);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the shape to use after scaling: a new object for arcs, circles, groups and
        /// hatches, and the input itself, already changed, for manipulator shapes and in-place
        /// types.
        /// </summary>
        public static ScanShape Scale(ScanShape shape, float scaleX, float scaleY)
        {
            ScanShape result = null;
            // Shapes implementing IScanShapeManipulator take precedence over the type switch and
            // scale themselves.
            var manipulator = shape as IScanShapeManipulator;
            if (manipulator != null)
            {
                manipulator.Scale(scaleX, scaleY);
                result = shape;
            }
            else
            {
                switch (shape.ShapeType)
                {
                    case ScanShapeType.ScanShapeType_Arc:
                        result = ScaleArc(shape as ArcShape, scaleX, scaleY);
                        break;

                    case ScanShapeType.ScanShapeType_Circle:
                        result = ScaleCircle(shape as CircleShape, scaleX, scaleY);
                        break;

                    case ScanShapeType.ScanShapeType_Group:
                        {
                            var group = shape as GroupShape;
                            // The new group receives each child's scaled result; for in-place
                            // types these are the original group's child objects, already changed.
                            result = new GroupShape();
                            foreach (ScanShape child in group.Shapes)
                            {
                                ((GroupShape)result).Add(Scale(child, scaleX, scaleY));
                            }
                            break;
                        }

                    case ScanShapeType.ScanShapeType_Hatch:
                        {
                            var hatch = shape as HatchShape;
                            var scaledHatch = new HatchShape();
                            ScaleHatchGeometry(hatch, scaledHatch, scaleX, scaleY);
                            // Patterns are copied only under equal factors, so with unequal ones
                            // the new hatch has geometry but no hatch patterns. Each pattern's
                            // Clone result is scaled and added.
                            if (scaleX == scaleY)
                            {
                                float scale = scaleX;
                                foreach (HatchPattern pattern in hatch.HatchPatterns)
                                {
                                    HatchPattern scaledPattern = pattern.Clone();
                                    ScalePattern(scaledPattern, scale);
                                    if (scaledPattern != null)
                                    {
                                        scaledHatch.AddHatchPattern(scaledPattern);
                                    }
                                }
                            }
                            result = scaledHatch;
                            break;
                        }

                    case ScanShapeType.ScanShapeType_Dot:
                    case ScanShapeType.ScanShapeType_Polyline:
                    case ScanShapeType.ScanShapeType_Ellipse:
                    case ScanShapeType.ScanShapeType_EllipticalArc:
                    case ScanShapeType.ScanShapeType_Line:
                    case ScanShapeType.ScanShapeType_Degree3Bezier:
                    case ScanShapeType.ScanShapeType_DynamicText:
                    case ScanShapeType.ScanShapeType_DynamicArcText:
                    case ScanShapeType.ScanShapeType_Text:
                    case ScanShapeType.ScanShapeType_Spiral:
                    case ScanShapeType.ScanShapeType_DataMatrix:
                    case ScanShapeType.ScanShapeType_Linear:
                    case ScanShapeType.ScanShapeType_QRCode:
                    case ScanShapeType.ScanShapeType_MicroQRCode:
                    case ScanShapeType.ScanShapeType_PDF:
                    case ScanShapeType.ScanShapeType_MacroPDF:
                    case ScanShapeType.ScanShapeType_Drill:
                    case ScanShapeType.ScanShapeType_RaserImage:
                    case ScanShapeType.ScanShapeType_DashLine:
                    case ScanShapeType.ScanShapeType_ArcText:
                        ScaleShape(shape, scaleX, scaleY);
                        result = shape;
                        break;

                    default:
                        // Any type not listed comes back as it was, unscaled.
                        result = shape;
                        break;
                }
            }

            return result;
        }
    }
}
