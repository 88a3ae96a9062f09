/*
 * Holds a lazily loaded byte table with length-prefixed string lookup, an arc shape, an event-args
 * type for exception reports, and a rectangle described by two corner points.
 * EncryptedStrings.data is filled once by its static constructor, and GetString reads a length
 * prefix from it before handing the following bytes to RYD.A and GIE.A. Arc answers geometry
 * queries against BoundingBox, and its Boundary method writes the arc's extent into a
 * caller-supplied BoundingBox. Nearly every property and method wraps its body in try, passes the
 * exception with its arguments and locals to a QJ method, and rethrows with throw; so the original
 * stack trace is kept.
 */
using A;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace A
{
    /// <summary>
    /// Static holder for a byte table and an offset-based reader that turns a length-prefixed slice
    /// of it into a string.
    /// </summary>
    internal class EncryptedStrings
    {
        /// <summary>
        /// Shared by every GetString call and assigned once, by the static constructor, before any
        /// static member is used.
        /// </summary>
        internal static readonly byte[] data;

        /// <summary>
        /// Builds the table from the literal through LWD.A and RYD.A, opens a stream with JQC.A,
        /// and reads it with PI.A; the runtime runs this once, before the first access to data or
        /// GetString.
        /// </summary>
        static EncryptedStrings()
        {
            if (EncryptedStrings.data == null)
            {
                string text = "Q3RpLkhhcmR3YXJlLkV4dGVuc2lvbiQ=";
                byte[] array = LWD.A(text);
                text = RYD.A(MWD.A(), array, 0, array.Length);
                Stream stream = JQC.A(FL.A(), text);
                EncryptedStrings.data = PI.A(0, stream);
            }
        }

        public EncryptedStrings()
        {
        }

        /// <summary>
        /// Reads a big-endian length prefix at offset, then passes that many following bytes to
        /// RYD.A and the result to GIE.A; offset must point at the start of a prefix.
        /// </summary>
        internal static string GetString(int offset)
        {
            int num = 0;
            string text = null;
            try
            {
                num = 0;
                // Top bit clear means a one-byte length from 0 to 127, e.g. byte 0x05 gives length
                // 5 and moves offset by 1.
                if ((EncryptedStrings.data[offset] & 128) == 0)
                {
                    num = (int)EncryptedStrings.data[offset];
                    offset++;
                }
                else if ((EncryptedStrings.data[offset] & 64) == 0)
                {
                    // Bits 10 give a 14-bit length over two bytes: 0x81 0x02 yields (0x01 << 8) |
                    // 0x02 = 258, and offset moves by 2.
                    num = (int)((EncryptedStrings.data[offset] & 127) << 8);
                    num |= (int)EncryptedStrings.data[offset + 1];
                    offset += 2;
                }
                else
                {
                    // Bits 11 give a 30-bit length over four bytes, masking the top two flag bits
                    // of the first byte, and offset moves by 4.
                    num = (int)((EncryptedStrings.data[offset] & 63) << 24);
                    num |= EncryptedStrings.data[offset + 1] << 16;
                    num |= EncryptedStrings.data[offset + 2] << 8;
                    num |= (int)EncryptedStrings.data[offset + 3];
                    offset += 4;
                }
                // A zero length returns string.Empty without touching RYD.A, so an empty entry
                // needs only its prefix byte.
                if (num < 1)
                {
                    return string.Empty;
                }
                // offset now points past the prefix, so the slice holds only the string bytes, not
                // the length.
                text = RYD.A(FUB.A(), EncryptedStrings.data, offset, num);
                return GIE.A(text);
            }
            catch (Exception ex)
            {
                // Reports the offset as advanced so far, the length read and any intermediate text
                // before rethrowing.
                QJ.B(ex, offset, num, text);
                throw;
            }
        }
    }
}
namespace WelveVex.Extension.Shapes
{
    /// <summary>
    /// Arc shape held as a center point, a start angle, a sweep angle and a radius, implementing
    /// the ShapeBase operations; the debugger summary shows CenterPoint and Radius.
    /// </summary>
    [DebuggerDisplay("center = {CenterPoint}, Radius = {Radius}")]
    public class Arc : ShapeBase
    {
        /// <summary>
        /// Sets the center through SUB.A with a fresh Point3D, so it is not null after
        /// construction, and sets a value through TTB.B from an RI.eiu entry.
        /// </summary>
        public Arc()
        {
            SUB.A(this, new Point3D());
            TTB.B(this, RI.eiu(2932));
        }

        public Point3D CenterPoint
        {
            get
            {
                Arc arc = this;
                try
                {
                    return this.centerPoint;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, arc);
                    throw;
                }
            }
            set
            {
                Arc arc = this;
                try
                {
                    this.centerPoint = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, arc, value);
                    throw;
                }
            }
        }

        private Point3D centerPoint;

        private float startAngle;

        public float StartAngle
        {
            get
            {
                Arc arc = this;
                try
                {
                    return this.startAngle;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, arc);
                    throw;
                }
            }
            set
            {
                Arc arc = this;
                try
                {
                    this.startAngle = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, arc, value);
                    throw;
                }
            }
        }

        private float sweepAngle;

        public float SweepAngle
        {
            get
            {
                Arc arc = this;
                try
                {
                    return this.sweepAngle;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, arc);
                    throw;
                }
            }
            set
            {
                Arc arc = this;
                try
                {
                    this.sweepAngle = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, arc, value);
                    throw;
                }
            }
        }

        private float radius;

        public float Radius
        {
            get
            {
                Arc arc = this;
                try
                {
                    return this.radius;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, arc);
                    throw;
                }
            }
            set
            {
                Arc arc = this;
                try
                {
                    this.radius = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, arc, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The shape kind comes from an RI.A entry cast to ShapeType, not from a literal enum
        /// member.
        /// </summary>
        public override ShapeType ShapeType
        {
            get
            {
                Arc arc = this;
                try
                {
                    return (ShapeType)RI.A(2660);
                }
                catch (Exception ex)
                {
                    QJ.A(ex, arc);
                    throw;
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException when sourceShape is another ShapeBase type; three
        /// scalar values are copied through STB, RTB and TTB, and the center goes through VTB.A
        /// with both instances' MK values.
        /// </summary>
        protected override void CopyShape(ShapeBase sourceShape)
        {
            Arc arc = this;
            Arc arc2 = null;
            try
            {
                arc2 = (Arc)sourceShape;
                STB.B(this, FTB.A(arc2));
                RTB.B(this, ETB.A(arc2));
                TTB.B(this, LK.A(arc2));
                VTB.A(MK.B(this), MK.A(arc2));
            }
            catch (Exception ex)
            {
                QJ.B(ex, arc, sourceShape, arc2);
                throw;
            }
        }

        /// <summary>
        /// Makes a new Arc via UTB.A and fills it from this one with TUB.A, so the copy goes
        /// through that helper rather than a member-wise clone.
        /// </summary>
        public override ShapeBase Clone()
        {
            Arc arc = this;
            Arc arc2 = null;
            try
            {
                arc2 = this;
                Arc arc3 = UTB.A();
                TUB.A(arc3, arc2);
                return arc3;
            }
            catch (Exception ex)
            {
                QJ.D(ex, arc, arc2);
                throw;
            }
        }

        /// <summary>
        /// Only the point from MK.B is shifted; the scalar values are left alone, since moving does
        /// not change an arc's angles or size.
        /// </summary>
        public override void Move(float dx, float dy, float dz)
        {
            Arc arc = this;
            try
            {
                USB.A(MK.B(this), dx, dy, dz);
            }
            catch (Exception ex)
            {
                QJ.E(ex, arc, dx, dy, dz);
                throw;
            }
        }

        /// <summary>
        /// Turns the MK.B point about the given reference, then adds the same angle to the value
        /// read by FTB.B and written by STB.B, so both stay in step.
        /// </summary>
        public override void Rotate(float angle, float refPointX, float refPointY)
        {
            Arc arc = this;
            try
            {
                VSB.A(MK.B(this), angle, refPointX, refPointY);
                STB.B(this, FTB.B(this) + angle);
            }
            catch (Exception ex)
            {
                QJ.E(ex, arc, angle, refPointX, refPointY);
                throw;
            }
        }

        /// <summary>
        /// Same two steps as the overload above, with VSB.A replaced by UUB.A and no reference
        /// point passed.
        /// </summary>
        public override void Rotate(float angle)
        {
            Arc arc = this;
            try
            {
                UUB.A(MK.B(this), angle);
                STB.B(this, FTB.B(this) + angle);
            }
            catch (Exception ex)
            {
                QJ.D(ex, arc, angle);
                throw;
            }
        }

        /// <summary>
        /// Scales the MK.B point by the factor, then multiplies the LK value by the same factor so
        /// the two stay consistent.
        /// </summary>
        public override void Scale(float scaleFactor)
        {
            Arc arc = this;
            try
            {
                VUB.A(MK.B(this), scaleFactor);
                TTB.B(this, LK.B(this) * scaleFactor);
            }
            catch (Exception ex)
            {
                QJ.D(ex, arc, scaleFactor);
                throw;
            }
        }

        /// <summary>
        /// Works on a copy of point from JBB.A, shifted by values read from the MK.B point, so the
        /// caller's point is not changed.
        /// </summary>
        public override float ShortestDistanceFromPoint(Point3D point)
        {
            Arc arc = this;
            float num = 0f;
            Point3D point3D = null;
            float num2 = 0f;
            float num3 = 0f;
            try
            {
                num = LK.B(this);
                point3D = JBB.A(point);
                USB.A(point3D, -HK.A(MK.B(this)), -FK.A(MK.B(this)), FK.A(MK.B(this)));
                // When the ZN.A result of the ETB value reaches the RI.eiv threshold, the answer
                // is the ZN.A of a distance from the shifted point minus num.
                if (ZN.A(ETB.B(this)) >= RI.eiv(2664))
                {
                    return (float)ZN.A(MBB.A(point3D, RI.eiu(2672), RI.eiu(2676)) - num);
                }
                // When WUB.A accepts the XUB.A result for the range given by the FTB and ETB
                // values, the same distance-minus-num form is used.
                if (WUB.A(XUB.A(RI.eiu(2680), RI.eiu(2684), point3D), FTB.B(this), ETB.B(this)))
                {
                    return ZN.A(MBB.A(point3D, RI.eiu(2688), RI.eiu(2692)) - num);
                }
                // Otherwise num2 and num3 are the distances to the two points built from num with
                // DK and EK at the FTB value and at the FTB value plus the ETB value.
                num2 = (float)MBB.A(point3D, (float)((double)num * DK.A(FTB.B(this))), (float)((double)num * EK.A(FTB.B(this))));
                num3 = (float)MBB.A(point3D, (float)((double)num * DK.A(FTB.B(this) + ETB.B(this))), (float)((double)num * EK.A(FTB.B(this) + ETB.B(this))));
                // Returns num2 when num2 <= num3; ties, and any NaN comparison, also return num2.
                if (!(num2 > num3))
                {
                    return num2;
                }
                return num3;
            }
            catch (Exception ex)
            {
                QJ.F(ex, arc, point, num, point3D, num2, num3);
                throw;
            }
        }

        /// <summary>
        /// All drawing is delegated to YUB.A with the canvas and this arc.
        /// </summary>
        public override void Draw(ICanvasDraw graphics)
        {
            Arc arc = this;
            try
            {
                YUB.A(graphics, this);
            }
            catch (Exception ex)
            {
                QJ.D(ex, arc, graphics);
                throw;
            }
        }

        /// <summary>
        /// Tests the four rectangle edges in turn, two candidate parameters per edge, and returns
        /// on the first one that AVB and ZUB both accept.
        /// </summary>
        public override bool CrossesRectangle(BoundingBox rect)
        {
            float num = 0f;
            float num2 = 0f;
            float num3 = 0f;
            float num4 = 0f;
            float num5 = 0f;
            float num6 = 0f;
            float num7 = 0f;
            float num8 = 0f;
            float num9 = 0f;
            float num10 = 0f;
            float num11 = 0f;
            float num12 = 0f;
            float num13 = 0f;
            try
            {
                num = LK.B(this);
                num2 = LK.B(this);
                num3 = HK.A(MK.B(this));
                num4 = FK.A(MK.B(this));
                num5 = RI.eiu(2696);
                num6 = FTB.B(this);
                num7 = ETB.B(this);
                num8 = HK.A(SBB.A(rect));
                num9 = FK.A(SBB.A(rect));
                num10 = HK.A(TBB.A(rect));
                num11 = FK.A(TBB.A(rect));
                // For the edge at num8, num12 is the WSB.A of the x offset over num and num13 is
                // its negation, giving two candidates per edge.
                num12 = (float)WSB.A((num8 - num3) / num);
                num13 = (float)(-WSB.A((num8 - num3) / num));
                // A candidate counts only if, shifted by num5, AVB places it within num6 and num7,
                // and ZUB places the other coordinate within num9 and num11.
                if (AVB.A(num12 - num5, num6, num7))
                {
                    if (ZUB.A(num4 + num2 * (float)EK.A(num12), num9, num11))
                    {
                        return RI.A(2700) != 0;
                    }
                }
                if (AVB.A(num13 - num5, num6, num7) && ZUB.A(num4 + num2 * (float)EK.A(num13), num9, num11))
                {
                    return RI.A(2704) != 0;
                }
                // Repeats the same pair of tests for the edge at num10.
                num12 = (float)WSB.A((num10 - num3) / num);
                num13 = (float)(-WSB.A((num10 - num3) / num));
                if (AVB.A(num12 - num5, num6, num7) && ZUB.A(num4 + num2 * (float)EK.A(num12), num9, num11))
                {
                    return RI.A(2708) != 0;
                }
                if (AVB.A(num13 - num5, num6, num7) && ZUB.A(num4 + num2 * (float)EK.A(num13), num9, num11))
                {
                    return RI.A(2712) != 0;
                }
                // The edges at num9 and num11 use BVB.A of the y offset over num2, and the second
                // candidate is an RI.eiv value minus the first.
                num12 = (float)BVB.A((num9 - num4) / num2);
                num13 = (float)(RI.eiv(2716) - BVB.A((num9 - num4) / num2));
                if (AVB.A(num12 - num5, num6, num7) && ZUB.A(num3 + num * (float)DK.A(num12), num8, num10))
                {
                    return RI.A(2724) != 0;
                }
                if (AVB.A(num13 - num5, num6, num7) && ZUB.A(num3 + num * (float)DK.A(num13), num8, num10))
                {
                    return RI.A(2728) != 0;
                }
                num12 = (float)BVB.A((num11 - num4) / num2);
                num13 = (float)(RI.eiv(2732) - BVB.A((num11 - num4) / num2));
                if (AVB.A(num12 - num5, num6, num7) && ZUB.A(num3 + num * (float)DK.A(num12), num8, num10))
                {
                    return RI.A(2740) != 0;
                }
                if (AVB.A(num13 - num5, num6, num7) && ZUB.A(num3 + num * (float)DK.A(num13), num8, num10))
                {
                    return RI.A(2744) != 0;
                }
                // Reached only when none of the eight candidates passes, and returns the flag from
                // RI.A(2748).
                return RI.A(2748) != 0;
            }
            catch (Exception ex)
            {
                // Every local is packed into the array, so the report shows how far the edge tests
                // had got when the failure happened.
                object[] values = new object[RI.A(2752)];
                values[RI.A(2756)] = this;
                values[RI.A(2760)] = rect;
                values[RI.A(2764)] = num;
                values[RI.A(2768)] = num2;
                values[RI.A(2772)] = num3;
                values[RI.A(2776)] = num4;
                values[RI.A(2780)] = num5;
                values[RI.A(2784)] = num6;
                values[RI.A(2788)] = num7;
                values[RI.A(2792)] = num8;
                values[RI.A(2796)] = num9;
                values[RI.A(2800)] = num10;
                values[RI.A(2804)] = num11;
                values[RI.A(2808)] = num12;
                values[RI.A(2812)] = num13;
                QJ.A(ex, values);
                throw;
            }
        }

        /// <summary>
        /// Fills a fresh box from XTB.A through WTB.A, then compares both of its corners with the x
        /// and y ranges of rect.
        /// </summary>
        public override bool InsideRectangle(BoundingBox rect)
        {
            Arc arc = this;
            BoundingBox boundingBox = null;
            try
            {
                boundingBox = XTB.A();
                bool b = WTB.A(this, boundingBox);
                // All the bounds are inclusive, so a box touching an edge of rect still passes
                // these checks.
                if (HK.A(SBB.A(boundingBox)) >= HK.A(SBB.A(rect)) && HK.A(SBB.A(boundingBox)) <= HK.A(TBB.A(rect)) && FK.A(SBB.A(boundingBox)) >= FK.A(SBB.A(rect)) && FK.A(SBB.A(boundingBox)) <= FK.A(TBB.A(rect)) && HK.A(TBB.A(boundingBox)) >= HK.A(SBB.A(rect)) && HK.A(TBB.A(boundingBox)) <= HK.A(TBB.A(rect)) && FK.A(TBB.A(boundingBox)) >= FK.A(SBB.A(rect)))
                {
                    // The last y check is turned into 0 or 1 and compared with RI.A(2816) instead
                    // of being returned directly.
                    return (FK.A(TBB.A(boundingBox)) <= FK.A(TBB.A(rect)) ? 0 : 1) == RI.A(2816);
                }
                return RI.A(2820) != 0;
            }
            catch (Exception ex)
            {
                QJ.B(ex, arc, rect, boundingBox);
                throw;
            }
        }

        /// <summary>
        /// CVB.A is called only when DVB.A rejects the rectangle; otherwise the flag from
        /// RI.A(2824) is returned without calling it.
        /// </summary>
        public override bool CrossesOrInsideRectangle(BoundingBox rect)
        {
            Arc arc = this;
            Arc arc2 = null;
            try
            {
                arc2 = this;
                if (!DVB.A(arc2, rect))
                {
                    return CVB.A(arc2, rect);
                }
                return RI.A(2824) != 0;
            }
            catch (Exception ex)
            {
                QJ.B(ex, arc, rect, arc2);
                throw;
            }
        }

        /// <summary>
        /// Writes this arc's extent into shapeBoundary: it starts from the two end points, then
        /// widens the box with up to four more candidates accepted by AVB.
        /// </summary>
        public override bool Boundary(BoundingBox shapeBoundary)
        {
            Arc arc2 = null;
            float num = 0f;
            float num2 = 0f;
            float num3 = 0f;
            double num4 = 0.0;
            double num5 = 0.0;
            double num6 = 0.0;
            double num7 = 0.0;
            double num8 = 0.0;
            float num9 = 0f;
            float num10 = 0f;
            try
            {
                arc2 = this;
                num = LK.A(arc2);
                // num and num2 hold the same value, so the x and y formulas below use equal
                // factors.
                num2 = num;
                num3 = RI.eiu(2828);
                // num4 and num5 are x values at the FTB angle plus num3 and at that angle plus
                // ETB; num6 and num7 are the matching y values.
                num4 = (double)HK.A(MK.A(arc2)) + (double)num * DK.A((double)(FTB.A(arc2) + num3));
                num5 = (double)HK.A(MK.A(arc2)) + (double)num * DK.A((double)(FTB.A(arc2) + num3 + ETB.A(arc2)));
                num6 = (double)FK.A(MK.A(arc2)) + (double)num2 * EK.A((double)(FTB.A(arc2) + num3));
                num7 = (double)FK.A(MK.A(arc2)) + (double)num2 * EK.A((double)(FTB.A(arc2) + num3 + ETB.A(arc2)));
                // The box is seeded with the FVB.A results of each pair in the SBB corner and the
                // EVB.A results in the TBB corner, so later steps only move those bounds outward
                // through XSB and YSB.
                GK.A(SBB.A(shapeBoundary), (float)FVB.A(num4, num5));
                CK.A(SBB.A(shapeBoundary), (float)FVB.A(num6, num7));
                GK.A(TBB.A(shapeBoundary), (float)EVB.A(num4, num5));
                CK.A(TBB.A(shapeBoundary), (float)EVB.A(num6, num7));
                // num8 is the JK.A angle for a y candidate, and it is used only when AVB places it
                // within the arc's own range.
                num8 = JK.A(num2 * DK.A(num3), num * EK.A(num3));
                if (AVB.A((float)num8, FTB.A(arc2), ETB.A(arc2)))
                {
                    num10 = (float)((double)FK.A(MK.A(arc2)) + (double)num * DK.A(num8) * EK.A(num3) + (double)num2 * EK.A(num8) * DK.A(num3));
                    CK.A(SBB.A(shapeBoundary), XSB.A(FK.A(SBB.A(shapeBoundary)), num10));
                    CK.A(TBB.A(shapeBoundary), YSB.A(FK.A(TBB.A(shapeBoundary)), num10));
                }
                // Shifts num8 by an RI.eiv amount modulo another to test the second y candidate;
                // C# % on doubles keeps the sign of num8, so a negative angle stays negative.
                num8 = (num8 + (double)RI.eiv(2832)) % (double)RI.eiv(2840);
                if (AVB.A((float)num8, FTB.A(arc2), ETB.A(arc2)))
                {
                    num10 = (float)((double)FK.A(MK.A(arc2)) + (double)num * DK.A(num8) * EK.A(num3) + (double)num2 * EK.A(num8) * DK.A(num3));
                    CK.A(SBB.A(shapeBoundary), XSB.A(FK.A(SBB.A(shapeBoundary)), num10));
                    CK.A(TBB.A(shapeBoundary), YSB.A(FK.A(TBB.A(shapeBoundary)), num10));
                }
                // The same two-step test is repeated for the x bounds, with a new JK.A angle.
                num8 = JK.A(-num2 * EK.A(num3), num * DK.A(num3));
                if (AVB.A((float)num8, FTB.A(arc2), ETB.A(arc2)))
                {
                    num9 = (float)((double)HK.A(MK.A(arc2)) + (double)num * DK.A(num8) * DK.A(num3) - (double)num2 * EK.A(num8) * EK.A(num3));
                    GK.A(SBB.A(shapeBoundary), XSB.A(HK.A(SBB.A(shapeBoundary)), num9));
                    GK.A(TBB.A(shapeBoundary), YSB.A(HK.A(TBB.A(shapeBoundary)), num9));
                }
                num8 = (num8 + (double)RI.eiv(2848)) % (double)RI.eiv(2856);
                if (AVB.A((float)num8, FTB.A(arc2), ETB.A(arc2)))
                {
                    num9 = (float)((double)HK.A(MK.A(arc2)) + (double)num * DK.A(num8) * DK.A(num3) - (double)num2 * EK.A(num8) * EK.A(num3));
                    GK.A(SBB.A(shapeBoundary), XSB.A(HK.A(SBB.A(shapeBoundary)), num9));
                    GK.A(TBB.A(shapeBoundary), YSB.A(HK.A(TBB.A(shapeBoundary)), num9));
                }
                // The return value is always the flag from RI.A(2864); the result is in
                // shapeBoundary.
                return RI.A(2864) != 0;
            }
            catch (Exception ex)
            {
                // The report array holds the arguments and every intermediate, including the last
                // candidate angle and the coordinates tried.
                object[] values = new object[RI.A(2868)];
                values[RI.A(2872)] = this;
                values[RI.A(2876)] = shapeBoundary;
                values[RI.A(2880)] = arc2;
                values[RI.A(2884)] = num;
                values[RI.A(2888)] = num2;
                values[RI.A(2892)] = num3;
                values[RI.A(2896)] = num4;
                values[RI.A(2900)] = num5;
                values[RI.A(2904)] = num6;
                values[RI.A(2908)] = num7;
                values[RI.A(2912)] = num8;
                values[RI.A(2916)] = num9;
                values[RI.A(2920)] = num10;
                QJ.A(ex, values);
                throw;
            }
        }

        /// <summary>
        /// Appends the ATB.A result for this arc to the caller's list, without clearing it first.
        /// </summary>
        public override void Explode(IList<ShapeBase> explodedShapeList)
        {
            Arc arc = this;
            try
            {
                NSB.A(explodedShapeList, ATB.A(this));
            }
            catch (Exception ex)
            {
                QJ.D(ex, arc, explodedShapeList);
                throw;
            }
        }

        /// <summary>
        /// Writes the base data through JVB.A, a presence flag, the MK.B point only when present,
        /// then three floats; Deserialize must read these in the same order.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            Arc arc = this;
            try
            {
                JVB.A(this, writer, serializeVersion);
                // The flag before the point lets a null center be written and read back as null.
                if (MK.B(this) == null)
                {
                    IVB.A(writer, RI.A(2924) != 0);
                }
                else
                {
                    IVB.A(writer, RI.A(2928) != 0);
                    HVB.A(MK.B(this), writer);
                }
                // The order of the values from FTB, ETB and LK fixes the file layout, so changing
                // it breaks existing data.
                GVB.A(writer, FTB.B(this));
                GVB.A(writer, ETB.B(this));
                GVB.A(writer, LK.B(this));
            }
            catch (Exception ex)
            {
                QJ.B(ex, arc, writer, serializeVersion);
                throw;
            }
        }

        /// <summary>
        /// Mirrors Serialize: base data through NVB.A, then the flag, the optional point, and three
        /// floats read in write order.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            Arc arc = this;
            try
            {
                NVB.A(this, reader, deserializeVersion);
                // When the flag is set, LVB.A fills the current MK.B point; when clear, SUB.A sets
                // it to null.
                if (MVB.A(reader))
                {
                    LVB.A(MK.B(this), reader);
                }
                else
                {
                    SUB.A(this, null);
                }
                // Reads go to STB, RTB and TTB in that order, matching the FTB, ETB, LK write
                // order in Serialize.
                STB.B(this, KVB.A(reader));
                RTB.B(this, KVB.A(reader));
                TTB.B(this, KVB.A(reader));
            }
            catch (Exception ex)
            {
                QJ.B(ex, arc, reader, deserializeVersion);
                throw;
            }
        }
    }
}
namespace A
{
    /// <summary>
    /// Event data holding a reported exception and an NE report; Report and ReportedException
    /// expose only these two fields.
    /// </summary>
    internal class ExceptionReportEventArgs : EventArgs
    {
        internal Exception reportedException;

        internal NE report;

        /// <summary>
        /// The two timestamp fields are internal and are read directly, since no property exposes
        /// them.
        /// </summary>
        internal DateTime firstTimestamp;

        internal DateTime secondTimestamp;

        internal ExceptionReportEventArgs()
        {
        }

        public NE Report
        {
            get
            {
                ExceptionReportEventArgs args = this;
                try
                {
                    return this.report;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, args);
                    throw;
                }
            }
        }

        public Exception ReportedException
        {
            get
            {
                ExceptionReportEventArgs args = this;
                try
                {
                    return this.reportedException;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, args);
                    throw;
                }
            }
        }
    }
}
namespace WelveVex.Extension.Shapes
{
    /// <summary>
    /// Rectangle kept as a lower-left and an upper-right Point3D; the x and y range checks below
    /// assume the first corner's values are not larger than the second's.
    /// </summary>
    public class BoundingBox
    {
        private Point3D lowerLeftPoint;

        private Point3D upperRightPoint;

        /// <summary>
        /// Sets both corners through PVB.A and OVB.A to fresh points, so neither is null.
        /// </summary>
        public BoundingBox()
        {
            PVB.A(this, new Point3D());
            OVB.A(this, new Point3D());
        }

        /// <summary>
        /// Orders each pair so the smaller value goes to the SBB corner: x1 = 5, x2 = 2 puts 2
        /// there and 5 in the TBB corner; equal values land the same either way.
        /// </summary>
        public BoundingBox(float x1, float x2, float y1, float y2)
            : this()
        {
            if (x1 < x2)
            {
                GK.A(SBB.B(this), x1);
                GK.A(TBB.B(this), x2);
            }
            else
            {
                GK.A(SBB.B(this), x2);
                GK.A(TBB.B(this), x1);
            }
            if (y1 < y2)
            {
                CK.A(SBB.B(this), y1);
                CK.A(TBB.B(this), y2);
            }
            else
            {
                CK.A(SBB.B(this), y2);
                CK.A(TBB.B(this), y1);
            }
        }

        /// <summary>
        /// Stores JBB.A results of the given corners without reordering them, unlike the float
        /// constructor, so the caller must pass them in the right order.
        /// </summary>
        public BoundingBox(Point3D lowerLeft, Point3D upperRight)
        {
            OVB.A(this, JBB.A(lowerLeft));
            PVB.A(this, JBB.A(upperRight));
        }

        public Point3D LowerLeftPoint
        {
            get
            {
                BoundingBox boundingBox = this;
                try
                {
                    return this.lowerLeftPoint;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, boundingBox);
                    throw;
                }
            }
            set
            {
                BoundingBox boundingBox = this;
                try
                {
                    this.lowerLeftPoint = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, boundingBox, value);
                    throw;
                }
            }
        }

        public Point3D UpperRightPoint
        {
            get
            {
                BoundingBox boundingBox = this;
                try
                {
                    return this.upperRightPoint;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, boundingBox);
                    throw;
                }
            }
            set
            {
                BoundingBox boundingBox = this;
                try
                {
                    this.upperRightPoint = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, boundingBox, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Width and Height subtract SBB values from TBB values, so they come out negative if the
        /// corners are swapped.
        /// </summary>
        public float Width
        {
            get
            {
                BoundingBox boundingBox = this;
                try
                {
                    return HK.A(TBB.B(this)) - HK.A(SBB.B(this));
                }
                catch (Exception ex)
                {
                    QJ.A(ex, boundingBox);
                    throw;
                }
            }
        }

        public float Height
        {
            get
            {
                BoundingBox boundingBox = this;
                try
                {
                    return FK.A(TBB.B(this)) - FK.A(SBB.B(this));
                }
                catch (Exception ex)
                {
                    QJ.A(ex, boundingBox);
                    throw;
                }
            }
        }

        /// <summary>
        /// The center comes from QVB.A applied to both corners.
        /// </summary>
        public Point3D Center
        {
            get
            {
                BoundingBox boundingBox = this;
                try
                {
                    return QVB.A(SBB.B(this), TBB.B(this));
                }
                catch (Exception ex)
                {
                    QJ.A(ex, boundingBox);
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a region code: one x value when the point is left of or right of the box, plus
        /// one y value when it is above or below.
        /// </summary>
        private byte ComputeRegionCode(float x, float y)
        {
            BoundingBox boundingBox = this;
            byte b = 0;
            try
            {
                b = (byte)RI.A(2936);
                // Strict comparisons mean a point on an edge counts as inside along that axis.
                if (HK.A(SBB.B(this)) > x)
                {
                    b = (byte)RI.A(2940);
                }
                else if (HK.A(TBB.B(this)) < x)
                {
                    b = (byte)RI.A(2944);
                }
                // The y part is added to the x part instead of replacing it, so a corner region
                // carries both.
                if (FK.A(TBB.B(this)) < y)
                {
                    b = (byte)(b + RI.A(2948));
                }
                else if (FK.A(SBB.B(this)) > y)
                {
                    b = (byte)(b + RI.A(2952));
                }
                return b;
            }
            catch (Exception ex)
            {
                QJ.E(ex, boundingBox, x, y, b);
                throw;
            }
        }

        /// <summary>
        /// Exact float equality on all four bounds, so tiny rounding differences make the boxes
        /// unequal.
        /// </summary>
        public bool Equals(float minimumX, float minimumY, float maximumX, float maximumY)
        {
            BoundingBox boundingBox = this;
            try
            {
                if (HK.A(SBB.B(this)) == minimumX && FK.A(SBB.B(this)) == minimumY && HK.A(TBB.B(this)) == maximumX)
                {
                    return FK.A(TBB.B(this)) == maximumY;
                }
                return RI.A(2956) != 0;
            }
            catch (Exception ex)
            {
                QJ.C(ex, boundingBox, minimumX, minimumY, maximumX, maximumY);
                throw;
            }
        }

        public bool Equals(BoundingBox rect)
        {
            BoundingBox boundingBox = this;
            try
            {
                if (HK.A(SBB.A(rect)) == HK.A(SBB.B(this)) && FK.A(SBB.A(rect)) == FK.A(SBB.B(this)) && HK.A(TBB.A(rect)) == HK.A(TBB.B(this)))
                {
                    return FK.A(TBB.A(rect)) == FK.A(TBB.B(this));
                }
                return RI.A(2960) != 0;
            }
            catch (Exception ex)
            {
                QJ.D(ex, boundingBox, rect);
                throw;
            }
        }

        /// <summary>
        /// All comparisons are strict, so a point on the border does not count as inside.
        /// </summary>
        public bool PointIsInside(float x, float y)
        {
            BoundingBox boundingBox = this;
            try
            {
                if (x > HK.A(SBB.B(this)) && x < HK.A(TBB.B(this)) && y > FK.A(SBB.B(this)) && y < FK.A(TBB.B(this)))
                {
                    return RI.A(2964) != 0;
                }
                return RI.A(2968) != 0;
            }
            catch (Exception ex)
            {
                QJ.B(ex, boundingBox, x, y);
                throw;
            }
        }

        /// <summary>
        /// Clips the segment against the box with region codes, moving one outside endpoint onto an
        /// edge line each pass until both codes are zero or they share a region.
        /// </summary>
        public bool CrossesLine(float x1, float y1, float x2, float y2)
        {
            BoundingBox boundingBox = this;
            byte b = 0;
            byte b2 = 0;
            byte b3 = 0;
            float num = 0f;
            float num2 = 0f;
            try
            {
                b3 = (byte)RI.A(2972);
                num = RI.eiu(2976);
                num2 = RI.eiu(2980);
                b = this.ComputeRegionCode(x1, y1);
                b2 = this.ComputeRegionCode(x2, y2);
                // Both endpoints inside returns at once, before the loop runs.
                if (b == 0 && b2 == 0)
                {
                    return RI.A(2984) != 0;
                }
                while (b != 0 || b2 != 0)
                {
                    // A shared bit means both ends lie beyond the same edge, so the segment cannot
                    // reach the box.
                    if ((b & b2) != 0)
                    {
                        return RI.A(2988) != 0;
                    }
                    // Picks the endpoint to move: the start when its code exceeds RI.A(2992),
                    // otherwise the end.
                    b3 = ((b > RI.A(2992)) ? b : b2);
                    // Each branch intersects the line with one edge; for x = 5 on the segment
                    // (0,0) to (10,10), num2 = 0 + (5 - 0) * 10 / 10 = 5.
                    if ((b3 & RI.A(2996)) == RI.A(3000))
                    {
                        num = HK.A(SBB.B(this));
                        num2 = y1 + (num - x1) * (y2 - y1) / (x2 - x1);
                    }
                    else if ((b3 & RI.A(3004)) == RI.A(3008))
                    {
                        num = HK.A(TBB.B(this));
                        num2 = y1 + (num - x1) * (y2 - y1) / (x2 - x1);
                    }
                    else if ((b3 & RI.A(3012)) == RI.A(3016))
                    {
                        num2 = FK.A(TBB.B(this));
                        num = x1 + (num2 - y1) * (x2 - x1) / (y2 - y1);
                    }
                    else if ((b3 & RI.A(3020)) == RI.A(3024))
                    {
                        num2 = FK.A(SBB.B(this));
                        num = x1 + (num2 - y1) * (x2 - x1) / (y2 - y1);
                    }
                    // The moved endpoint is replaced in the local copies and its code recomputed;
                    // the caller's values are unchanged because floats pass by value.
                    if (b3 == b)
                    {
                        x1 = num;
                        y1 = num2;
                        b = this.ComputeRegionCode(num, num2);
                    }
                    else
                    {
                        x2 = num;
                        y2 = num2;
                        b2 = this.ComputeRegionCode(num, num2);
                    }
                }
                // Reached once both codes are zero, meaning part of the segment lies inside the
                // box.
                return RI.A(3028) != 0;
            }
            catch (Exception ex)
            {
                // The report gets the clipped coordinates and codes as they stood at the failure,
                // not the original arguments.
                QJ.H(ex, boundingBox, x1, y1, x2, y2, b, b2, b3, num, num2);
                throw;
            }
        }
    }
}
