/*
 * Holds one cubic Bézier segment of a path as its two control points and its end point, while the
 * start point comes from whatever precedes the segment and is passed to GetShape. GetShape
 * combines that start point with the stored points into a four-point IxtadorBezierPath, and
 * SetShape reads such a path back through Init, taking points 1 to 3 and the second connection
 * mode. The move, rotate and scale methods apply the same change to all three stored points.
 * Serialize and Deserialize write and read the base data, then each point behind a presence flag,
 * then the end connection mode from version 1 on.
 */
using Ixtador.Framework.Serialize;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Ixtador.Framework.Shapes
{
    [Serializable]
    public class BezierSubpath : Subpath
    {
        /// <summary>
        /// First control point; p2 is the second control point and p3 the end point, which
        /// SubpathEndPoint returns.
        /// </summary>
        private IxtadorPoint p1;

        private IxtadorPoint p2;

        private IxtadorPoint p3;

        /// <summary>
        /// Connection mode at the segment's end; GetShape writes it into both connection entries
        /// and Init reads it back from the second.
        /// </summary>
        public BezierConnectionMode EndConnectionMode
        {
            get;
            set;
        }

        public override IxtadorPoint SubpathEndPoint
        {
            get
            {
                return this.p3;
            }
        }

        /// <summary>
        /// Fresh points are needed because Deserialize reads into the existing instances rather
        /// than creating new ones.
        /// </summary>
        public BezierSubpath() : base(SubpathType.BezierPath)
        {
            this.p1 = new IxtadorPoint();
            this.p2 = new IxtadorPoint();
            this.p3 = new IxtadorPoint();
        }

        /// <summary>
        /// Clones the last three arguments, so later changes to the caller's points do not reach
        /// this subpath; the segment's start is supplied later to GetShape.
        /// </summary>
        public BezierSubpath(IxtadorPoint controlPoint0, IxtadorPoint controlPoint1, IxtadorPoint controlPoint2, IxtadorPoint controlPoint3) : base(SubpathType.BezierPath)
        {
            this.p1 = controlPoint1.Clone();
            this.p2 = controlPoint2.Clone();
            this.p3 = controlPoint3.Clone();
        }

        /// <summary>
        /// Points are created before Init because Init replaces them only when the path has at
        /// least four points.
        /// </summary>
        public BezierSubpath(IxtadorBezierPath bezierPath) : base(SubpathType.BezierPath)
        {
            this.p1 = new IxtadorPoint();
            this.p2 = new IxtadorPoint();
            this.p3 = new IxtadorPoint();
            this.Init(bezierPath);
        }

        /// <summary>
        /// Deep copy: each point is cloned, so moving the copy leaves this subpath unchanged.
        /// </summary>
        public override Subpath Clone()
        {
            BezierSubpath bezierSubpath = new BezierSubpath();
            Subpath.Copy(bezierSubpath, this);
            bezierSubpath.p1 = this.p1.Clone();
            bezierSubpath.p2 = this.p2.Clone();
            bezierSubpath.p3 = this.p3.Clone();
            bezierSubpath.EndConnectionMode = this.EndConnectionMode;
            return bezierSubpath;
        }

        /// <summary>
        /// Reading order must match Serialize. A true flag reads into the point instance already
        /// present; a false flag leaves the point null. Data below version 1 carries no connection
        /// mode, so EndConnectionMode keeps its current value.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            if (!reader.ReadBoolean())
            {
                this.p1 = null;
            }
            else
            {
                this.p1.Deserialize(reader);
            }
            if (!reader.ReadBoolean())
            {
                this.p2 = null;
            }
            else
            {
                this.p2.Deserialize(reader);
            }
            if (!reader.ReadBoolean())
            {
                this.p3 = null;
            }
            else
            {
                this.p3.Deserialize(reader);
            }
            if (deserializeVersion >= 1f)
            {
                this.EndConnectionMode = (BezierConnectionMode)reader.ReadInt32();
            }
        }

        private void Init(IxtadorBezierPath bezierPath)
        {
            // Point 0 is the start, which belongs to the preceding subpath, so only points 1 to 3
            // are copied; a shorter path leaves the current points in place.
            if (bezierPath.Points.Count >= 4)
            {
                this.p1 = bezierPath.Points[1].Clone();
                this.p2 = bezierPath.Points[2].Clone();
                this.p3 = bezierPath.Points[3].Clone();
            }
            if (bezierPath.ConnectionModes.Count > 1)
            {
                // Only the second connection mode, that of point 3, is taken; GetShape writes the
                // end mode there.
                this.EndConnectionMode = bezierPath.ConnectionModes[1];
            }
        }

        /// <summary>
        /// Every point is a clone, so changes to the returned shape alter neither this subpath nor
        /// startPoint.
        /// </summary>
        public override IxtadorShape GetShape(IxtadorPoint startPoint)
        {
            IxtadorBezierPath bezierPath = (IxtadorBezierPath)Factory.ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            IList<IxtadorPoint> points = bezierPath.Points;
            IList<BezierConnectionMode> connections = bezierPath.ConnectionModes;
            IxtadorPoint start = startPoint.Clone();
            IxtadorPoint control1 = this.p1.Clone();
            IxtadorPoint control2 = this.p2.Clone();
            IxtadorPoint end = this.p3.Clone();
            // All four points take the start point's Zc, so a start at Zc 5 puts the whole curve
            // at height 5 whatever Zc the stored points had.
            start.Zc = startPoint.Zc;
            control1.Zc = startPoint.Zc;
            control2.Zc = startPoint.Zc;
            end.Zc = startPoint.Zc;
            points.Add(start);
            points.Add(control1);
            points.Add(control2);
            points.Add(end);
            // Two entries are added, both the end mode; Init reads index 1 back.
            connections.Add(this.EndConnectionMode);
            connections.Add(this.EndConnectionMode);
            return bezierPath;
        }

        public override void SetShape(IxtadorShape shape)
        {
            // Other shape types are ignored and leave the subpath as it was.
            if (shape.ShapeType == IxtadorShapeType.BezierPath)
            {
                this.Init((IxtadorBezierPath)shape);
            }
        }

        public override float GetTangentDirectionAtEndPoint(IxtadorPoint startPoint)
        {
            // A cubic Bézier leaves its end point along the line from the second control point, so
            // the direction from p2 to p3 gives the end tangent and startPoint is not needed.
            return this.p2.GetAngle(this.p3);
        }

        public override void Move(float dx, float dy)
        {
            // Only the three stored points move; the start point belongs to the preceding subpath.
            this.p1.Move(dx, dy);
            this.p2.Move(dx, dy);
            this.p3.Move(dx, dy);
        }

        public override void Rotate(float angle)
        {
            this.p1.Rotate(angle);
            this.p2.Rotate(angle);
            this.p3.Rotate(angle);
        }

        public override void Rotate(float angle, IxtadorPoint refPoint)
        {
            this.p1.Rotate(angle, refPoint);
            this.p2.Rotate(angle, refPoint);
            this.p3.Rotate(angle, refPoint);
        }

        public override void Scale(float scaleFactor)
        {
            this.p1.Scale(scaleFactor);
            this.p2.Scale(scaleFactor);
            this.p3.Scale(scaleFactor);
        }

        public override void Scale(float scaleX, float scaleY)
        {
            this.p1.Scale(scaleX, scaleY);
            this.p2.Scale(scaleX, scaleY);
            this.p3.Scale(scaleX, scaleY);
        }

        public override void Scale(float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            this.p1.Scale(scaleX, scaleY, refPoint);
            this.p2.Scale(scaleX, scaleY, refPoint);
            this.p3.Scale(scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// Layout: base data, then for each of p1, p2, p3 a bool flag followed by the point when
        /// present, then EndConnectionMode as an Int32 when the version is 1 or more.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            if (this.p1 == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                this.p1.Serialize(writer);
            }
            if (this.p2 == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                this.p2.Serialize(writer);
            }
            if (this.p3 == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                this.p3.Serialize(writer);
            }
            if (serializeVersion >= 1f)
            {
                writer.Write((int)this.EndConnectionMode);
            }
        }
    }
}
