/*
 * Keeps the Gcm reader's drawing state in static fields that every caller shares: four position
 * points, two angles, scales, text height, arc and ring flags, text mode and per-font slant
 * angles, plus ring-text alignment in RingText. Constructing a GcmSettings resets most of this
 * shared state. UpdateAbsPosition sets an origin and clears both angles. UpdateRelativePosition
 * places the relative point from that origin, and UpdateCurrentPosition then steps on from the
 * previous point. The last two rotate their offset by RelativeAngle in degrees, so set angles
 * before the moves that should use them.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;

namespace Ixtador.Conversion.Files.Readers.Gcm
{
    /// <summary>
    /// Ring-text alignment lives in static fields, so every copy of this struct and every caller
    /// sees the same values; Innitialize restores Left and 360.
    /// </summary>
    struct RingText
    {
        static RingTextAlignment ringTestAllignment;
        static float allignmentAngle;

        public static RingTextAlignment RingTestAllignment
        {
            get
            {
                return RingText.ringTestAllignment;
            }

            set
            {
                RingText.ringTestAllignment = value;
            }
        }

        public static float AllignmentAngle
        {
            get
            {
                return RingText.allignmentAngle;
            }

            set
            {
                RingText.allignmentAngle = value;
            }
        }

        public static void Innitialize()
        {
            RingText.ringTestAllignment = RingTextAlignment.Left;
            RingText.allignmentAngle = 360;
        }

    }

    class GcmSettings
    {
        static IxtadorPoint relativePoint;
        static IxtadorPoint absPoint;
        static IxtadorPoint currentPoint;
        static IxtadorPoint prevPoint;
        static float xScale;
        static float yScale;
        static float relativeAngle;
        static float absAngle;
        static float height;
        static bool longArc;
        static float radius;
        static bool ccwRingMarking;
        static GcmTextMode gcmTextMode;
        static List<SlantAngleNode> slantAngleList;
        /// <summary>
        /// This instance constructor writes only static fields. Each new GcmSettings swaps the four
        /// points for fresh objects, so references taken earlier from the point getters stop
        /// tracking the settings. It also sets both scales and the height to 1, the text mode to
        /// Normal, empties the slant list and resets RingText. The angles, LongArc, Radius and
        /// CcwRingMarking are left as they were.
        /// </summary>
        public GcmSettings()
        {
            relativePoint = new IxtadorPoint();
            absPoint = new IxtadorPoint();
            currentPoint = new IxtadorPoint();
            prevPoint = new IxtadorPoint();
            xScale = 1;
            yScale = 1;
            height = 1f;
            gcmTextMode = GcmTextMode.Normal;
            slantAngleList = new List<SlantAngleNode>();
            RingText.Innitialize();
        }

        /// <summary>
        /// The point getters return the shared objects themselves, and callers move a position by
        /// writing X and Y on them.
        /// </summary>
        public static IxtadorPoint RelativePoint
        {
            get
            {
                return relativePoint;
            }
        }

        public static IxtadorPoint AbsPoint
        {
            get
            {
                return absPoint;
            }
        }

        public static IxtadorPoint CurrentPoint
        {
            get
            {
                return currentPoint;
            }
        }

        public static IxtadorPoint PrevPoint
        {
            get
            {
                return prevPoint;
            }
        }

        public static float XScale
        {
            get
            {
                return xScale;
            }

            set
            {
                xScale = value;
            }
        }

        public static float YScale
        {
            get
            {
                return yScale;
            }

            set
            {
                yScale = value;
            }
        }

        public static float RelativeAngle
        {
            get
            {
                return relativeAngle;
            }

            set
            {
                relativeAngle = value;
            }
        }

        public static float AbsAngle
        {
            get
            {
                return absAngle;
            }

            set
            {
                absAngle = value;
            }
        }

        public static float Height
        {
            get
            {
                return height;
            }

            set
            {
                height = value;
            }
        }

        public static bool LongArc
        {
            get
            {
                return longArc;
            }

            set
            {
                longArc = value;
            }
        }

        public static float Radius
        {
            get
            {
                return radius;
            }

            set
            {
                radius = value;
            }
        }

        public static GcmTextMode GcmTextMode
        {
            get
            {
                return gcmTextMode;
            }

            set
            {
                gcmTextMode = value;
            }
        }

        /*
         * slant angle list for various font 
         */
        public static List<SlantAngleNode> SlantAngleList
        {
            get
            {
                return GcmSettings.slantAngleList;
            }
        }

        public static bool CcwRingMarking
        {
            get
            {
                return ccwRingMarking;
            }

            set
            {
                ccwRingMarking = value;
            }
        }

        /// <summary>
        /// Makes (absX, absY) the new origin: all four points move there and both angles go to
        /// zero, so the next relative or current move starts from an unrotated frame.
        /// </summary>
        public static void UpdateAbsPosition(double absX, double absY)
        {
            AbsPoint.X = (float)absX;
            AbsPoint.Y = (float)absY;
            RelativePoint.X = (float)absX;
            RelativePoint.Y = (float)absY;
            CurrentPoint.X = (float)absX;
            CurrentPoint.Y = (float)absY;
            PrevPoint.X = (float)absX; ;
            PrevPoint.Y = (float)absY;
            RelativeAngle = 0;
            AbsAngle = 0;
        }

        /*
         * rotate the pointToRotate about the aboutPoint
         */
        static void Rotate(ref IxtadorPoint pointToRotate, IxtadorPoint aboutPoint)
        {
            // With a zero angle the method returns early and the caller's point object stays in
            // place. Otherwise the point is shifted so aboutPoint sits at the origin, rotated, and
            // shifted back, and the ref argument ends up referring to a new object.
            if (RelativeAngle == 0)
            {
                return;
            }

            Translate(ref pointToRotate, new IxtadorPoint(-aboutPoint.X, -aboutPoint.Y));
            Rotate(ref pointToRotate);
            Translate(ref pointToRotate, aboutPoint);
        }

        /// <summary>
        /// Rotates about the origin by RelativeAngle degrees, using x' = x·cos + y·sin and y' =
        /// −x·sin + y·cos. With y pointing up this turns clockwise for positive angles; at 90°, (1,
        /// 0) becomes (0, −1).
        /// </summary>
        static void Rotate(ref IxtadorPoint pointToRotate)
        {
            double angle = 0;
            IxtadorPoint rotatedPoint = new IxtadorPoint();
            angle = (RelativeAngle * Math.PI) / 180;
            rotatedPoint.X = (float)((pointToRotate.X * Math.Cos(angle)) + (pointToRotate.Y * Math.Sin(angle)));
            rotatedPoint.Y = (float)((-pointToRotate.X * Math.Sin(angle)) + (pointToRotate.Y * Math.Cos(angle)));
            pointToRotate = rotatedPoint;
        }

        /// <summary>
        /// Adds distancePoint and replaces the ref target with a new object instead of writing into
        /// the existing one.
        /// </summary>
        static void Translate(ref IxtadorPoint pointToTranslate, IxtadorPoint distancePoint)
        {
            IxtadorPoint translatedPoint = new IxtadorPoint();
            translatedPoint.X = pointToTranslate.X + distancePoint.X;
            translatedPoint.Y = pointToTranslate.Y + distancePoint.Y;
            pointToTranslate = translatedPoint;
        }

        /// <summary>
        /// Sets both angles at once; UpdateRelativePosition later copies AbsAngle back into
        /// RelativeAngle.
        /// </summary>
        public static void UpdateAbstractAngle(double angle)
        {
            AbsAngle = (float)angle;
            RelativeAngle = (float)angle;
        }

        /*
         * updates the point elements: RelativePoint, CurrentPoint and PrevPoint
         */
        public static void UpdateRelativePosition(double xValue, double yValue)
        {
            // Any increment made by UpdateRelativeAngle is dropped here, so the offset is rotated
            // by AbsAngle alone.
            RelativeAngle = AbsAngle;
            RelativePoint.X = AbsPoint.X + (float)xValue;
            RelativePoint.Y = AbsPoint.Y + (float)yValue;
            // The field is passed by ref, so relativePoint may become a new object, and a
            // reference taken earlier from RelativePoint keeps the unrotated values. Current and
            // previous are copied from the result, so the next current move starts here.
            Rotate(ref relativePoint, AbsPoint);
            CurrentPoint.X = RelativePoint.X;
            CurrentPoint.Y = RelativePoint.Y;
            PrevPoint.X = CurrentPoint.X;
            PrevPoint.Y = CurrentPoint.Y;
        }

        /// <summary>
        /// Adds to RelativeAngle, which UpdateCurrentPosition uses until the next
        /// UpdateRelativePosition or angle reset.
        /// </summary>
        public static void UpdateRelativeAngle(double incrementAngle)
        {
            RelativeAngle += (float)incrementAngle;
        }

        /// <summary>
        /// Example: previous (10, 0), offset (5, 0) and angle 90 give (15, 0), which is (5, 0)
        /// relative to previous and rotates to (0, −5). Current and previous both become (10, −5).
        /// </summary>
        public static void UpdateCurrentPosition(double xValue, double yValue)
        {
            CurrentPoint.X += (float)xValue;
            CurrentPoint.Y += (float)yValue;
            Rotate(ref currentPoint, PrevPoint);
            PrevPoint.X = CurrentPoint.X;
            PrevPoint.Y = CurrentPoint.Y;
        }

        public static void UpdateCurrentPosition(IxtadorPoint distancePoint)
        {
            UpdateCurrentPosition(distancePoint.X, distancePoint.Y);
        }

        /// <summary>
        /// Copies X and Y into a new point, so later writes to the shared settings points do not
        /// reach the copy.
        /// </summary>
        public static IxtadorPoint ClonePoint(IxtadorPoint pointToClone)
        {
            IxtadorPoint clonePoint = new IxtadorPoint();
            clonePoint.X = pointToClone.X;
            clonePoint.Y = pointToClone.Y;
            return clonePoint;
        }
    }
}
