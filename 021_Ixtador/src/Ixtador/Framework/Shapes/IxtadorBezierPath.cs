/*
 * Stores a Bézier path as a flat list of control points plus a separate list of connection modes,
 * with a BezierPathManipulator attached at construction. Point2DList regroups the control points
 * into four-point cubic segments that share end points, and GetPoint hands the whole path to
 * BezierUtil to evaluate a parameter. Copying and binary serialization treat the two lists
 * independently, and nothing here ties the number of modes to the number of segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Framework.Shapes
{
    public class IxtadorBezierPath : IxtadorShape, IBinarySerializable
    {
        #region members

        /// <summary>
        /// Segments share points, so n segments use 3n + 1 entries. Entries may be null, and
        /// serialization preserves them as null.
        /// </summary>
        List<IxtadorPoint> _controlPoints;
        List<BezierConnectionMode> _connectionModes;
        #endregion

        public IxtadorBezierPath()
            : base()
        {
            this.Manipulator = new BezierPathManipulator();
            _controlPoints = new List<IxtadorPoint>();
            _connectionModes = new List<BezierConnectionMode>();
        }

        /// <summary>
        /// List of control points.
        /// </summary>
        public IList<IxtadorPoint> ControlPoints
        {
            get { return _controlPoints; }
        }

        /// <summary>
        /// Alias of ControlPoints that returns the same live list.
        /// </summary>
        public IList<IxtadorPoint> Points { get { return ControlPoints; } }

        /// <summary>
        /// The control points four to a segment, each segment's end repeated as the next one's
        /// start, as IntersectionUtil walks them.
        /// </summary>
        public List<IxtadorPoint> Point2DList
        {
            get
            {
                List<IxtadorPoint> points = new List<IxtadorPoint>();
                // Stepping by 3 reuses each segment's last point as the next one's first. Example:
                // 7 points give i = 0 (points 0–3) and i = 3 (points 3–6), 8 entries in all. 5
                // points give one segment and leave point 4 out, and fewer than 4 give an empty
                // list.
                for (int i = 0; i + 3 < ControlPoints.Count; i += 3)
                {
                    points.AddRange(new[] { ControlPoints[i], ControlPoints[i + 1], ControlPoints[i + 2], ControlPoints[i + 3] });
                }
                return points;
            }
        }

        public IxtadorPoint GetPoint(Ixtador.Framework.Util.BezierParameter parameter) { return Ixtador.Framework.Util.BezierUtil.FindPointOnABezierPath(parameter, this); }

        /// <summary>
        /// List of connection modes.
        /// </summary>
        public IList<BezierConnectionMode> ConnectionModes
        {
            get { return _connectionModes; }
        }

        /// <summary>
        /// Alias of ConnectionModes that returns the same live list.
        /// </summary>
        public IList<BezierConnectionMode> BezierModeList { get { return ConnectionModes; } }

        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.BezierPath; }
        }

        #region Operations
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorBezierPath bezierPathSrc = (IxtadorBezierPath)sourceShape;
            // Both lists are cleared and refilled with the source's entries. IxtadorPoint is a
            // reference type, so the copy holds the same point objects as the source, and changing
            // a point's coordinates through one path changes it in the other.
            ControlPoints.Clear();
            foreach (IxtadorPoint point in bezierPathSrc.ControlPoints)
            {
                this.ControlPoints.Add(point);
            }
            this.ConnectionModes.Clear();
            foreach (BezierConnectionMode mode in bezierPathSrc.ConnectionModes)
            {
                this.ConnectionModes.Add(mode);
            }
        }

        public override string ToString()
        {
            // Shows the two list sizes; for example, 7 control points and 2 modes give "(7,2)".
            return String.Join("", new string[]{
                "(",
                ControlPoints.Count.ToString(ElreTecLocalizationHelper.NumberFormat),
                ",",
                ConnectionModes.Count.ToString(ElreTecLocalizationHelper.NumberFormat),
                ")"
                });
        }

        #endregion

        #region Serialization

        public override void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            if (_controlPoints != null)
            {
                writer.Write(true);
                // Each point is preceded by a presence flag, so null entries come back as null and
                // the count stays exact.
                writer.Write(_controlPoints.Count);
                for (int i = 0; i < _controlPoints.Count; ++i)
                {
                    var point = _controlPoints[i];
                    if (point != null)
                    {
                        writer.Write(true);
                        point.Serialize(writer);
                    }
                    else
                    {
                        writer.Write(false);
                    }
                }
            }
            else
            {
                writer.Write(false);
            }
            if (_connectionModes != null)
            {
                writer.Write(true);
                writer.Write(_connectionModes.Count);
                for (int i = 0; i < _connectionModes.Count; ++i)
                {
                    // Modes are stored as their integer values.
                    writer.Write((int)_connectionModes[i]);
                }
            }
            else
            {
                writer.Write(false);
            }
        }
        public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);

            // Read in the same order as Serialize, points first and then modes. Entries are
            // appended to the lists the constructor created.
            if (reader.ReadBoolean())
            {
                int controlNum = reader.ReadInt32();
                for (int i = 0; i < controlNum; ++i)
                {
                    if (reader.ReadBoolean())
                    {
                        IxtadorPoint point = new IxtadorPoint();
                        point.Deserialize(reader);
                        _controlPoints.Add(point);
                    }
                    else
                    {
                        _controlPoints.Add(null);
                    }
                }
            }
            else
            {
                // A false flag replaces the list with null, and ControlPoints then returns null.
                _controlPoints = null;
            }
            if (reader.ReadBoolean())
            {
                int controlModeNum = reader.ReadInt32();
                for (int i = 0; i < controlModeNum; ++i)
                {
                    // The integer is cast without a range check, so unknown values are kept as
                    // they are.
                    BezierConnectionMode mode = (BezierConnectionMode)reader.ReadInt32();
                    _connectionModes.Add(mode);
                }
            }
            else
            {
                _connectionModes = null;
            }
        }
        #endregion
    }
}
