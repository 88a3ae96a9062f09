/*
 * Groups drawing shapes by their endpoints so that nearby ends can be matched and shapes whose
 * ends nearly meet can be replaced. CreateTree puts the two ends of each eligible shape into a
 * TwoDTree as a linked pair of EndPoint records and sorts every shape into one of two lists.
 * GetNextUnvisitedShape and FindNearest then walk that tree, and the visited flag is always set on
 * both ends of a shape together. The Simplify overloads turn an elliptical arc or Bezier path
 * whose start and end lie closer than maxError into a replacement shape, or return null to keep
 * the input. ApplyLaserParameters copies the source shape's laser parameters onto the shape that
 * replaces it.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace A
{
    internal sealed partial class ClosePolylinePreprocessor
    {
        /// <summary>
        /// Walks the list in index order and adds each visited entry to path.SubPaths, so the path
        /// keeps the list's sequence.
        /// </summary>
        private static void AddSubpaths(IxtadorPath path, IList<Subpath> subpaths)
        {
            for (int i = JNE.A(17844); i < subpaths.Count; i += JNE.A(17848))
            {
                path.SubPaths.Add(subpaths[i]);
            }
        }

        /// <summary>
        /// Returns a replacement for an arc whose ends meet within maxError, or null when the arc
        /// does not qualify, so the caller can keep the original. Both endpoints come from
        /// evaluating the arc at its start angle and at start plus sweep; for example, start 30 and
        /// sweep 300 puts the end at angle 330.
        /// </summary>
        private static IxtadorShape Simplify(IxtadorEllipticalArc arc, float maxError, ClosingOption closingOption, TKE settings)
        {
            IxtadorEllipticalArc newArc = null;
            IxtadorPoint startPoint = A(arc, arc.StartAngle);
            IxtadorPoint endPoint = A(arc, arc.StartAngle + arc.SweepAngle);
            // Only arcs whose sweep passes this ESE.A check go on to the distance test; all others
            // end in null.
            if (ESE.A(arc.SweepAngle) > JNE.dtf(17852))
            {
                if (BKF.A(startPoint, endPoint) < maxError)
                {
                    // When closingOption equals the first constant, a second constant fixes the
                    // outcome; otherwise the outcome is true only for the other option value. If
                    // this branch is taken but the arc's manipulator type matches neither case
                    // below, the method returns null and the path branch is never tried.
                    if ((int)closingOption == JNE.A(17856) ? JNE.A(17864) != 0 : (int)closingOption == JNE.A(17860))
                    {
                        if ((int)XSF.A(YSF.A(arc)) == JNE.A(17868))
                        {
                            // Works on a clone so the input arc keeps its angles and manipulator;
                            // the manipulator is replaced before the angles are set.
                            newArc = (IxtadorEllipticalArc)arc.Clone();
                            SXF.A(newArc, TXF.A((IxtadorManipulatorType)JNE.A(17872)));
                            newArc.EndAngle = JNE.dtf(17876);
                            newArc.SweepAngle = JNE.dtf(17880);
                            return newArc;
                        }
                        if ((int)XSF.A(YSF.A(arc)) == JNE.A(17884))
                        {
                            newArc = (IxtadorEllipticalArc)arc.Clone();
                            SXF.A(newArc, TXF.A((IxtadorManipulatorType)JNE.A(17888)));
                            newArc.EndAngle = JNE.dtf(17892);
                            newArc.SweepAngle = JNE.dtf(17896);
                            return newArc;
                        }
                    }
                    else if ((int)closingOption == JNE.A(17900))
                    {
                        startPoint = A(arc, arc.StartAngle);
                        endPoint = A(arc, arc.StartAngle + arc.SweepAngle);
                        // The cast requires the factory to return an IxtadorPath for this shape
                        // type; anything else throws InvalidCastException.
                        IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape((IxtadorShapeType)JNE.A(17904));
                        // The clone, not the input arc, is turned into the single subpath of the
                        // new path.
                        EllipticalArcSubpath subpath = ((IxtadorEllipticalArc)arc.Clone()).CloneAsSubarc();
                        path.SubPaths.Add(subpath);
                        path.StartPoint = startPoint.Clone();
                        path.IgnoreArcShapeAngle = JNE.A(17908) != 0;
                        return path;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same contract for a Bezier path: null unless its point list passes the count check and
        /// its first and last points lie within maxError. One group of closing options rebuilds the
        /// shape as an IxtadorPath from subpaths made from a clone. The other option passes the
        /// clone's last and first points to KJH.A and returns that clone, so both branches work on
        /// copies, not on bezierPath.
        /// </summary>
        private static IxtadorShape Simplify(IxtadorBezierPath bezierPath, float maxError, ClosingOption closingOption, TKE settings)
        {
            // The count check comes before any point is read by index; the last point is read at
            // the count minus a constant.
            if ((ZJF.A(TSE.A(bezierPath)) < JNE.A(17912) ? 1 : 0) == JNE.A(17916))
            {
                IxtadorPoint startPoint = YJF.A(TSE.A(bezierPath), JNE.A(17920));
                IxtadorPoint endPoint = YJF.A(TSE.A(bezierPath), ZJF.A(TSE.A(bezierPath)) - JNE.A(17924));
                if (BKF.A(startPoint, endPoint) < maxError)
                {
                    if ((int)closingOption == JNE.A(17928) ? JNE.A(17936) != 0 : (int)closingOption == JNE.A(17932))
                    {
                        IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape((IxtadorShapeType)JNE.A(17940));
                        // A builds the subpath list from a clone, EJH.A attaches it to the new
                        // path, and the path starts at the Bezier's first point.
                        List<Subpath> subpaths = A((IxtadorBezierPath)bezierPath.Clone());
                        EJH.A(path, subpaths);
                        path.StartPoint = YJF.A(TSE.A(bezierPath), JNE.A(17944)).Clone();
                        path.IgnoreArcShapeAngle = JNE.A(17948) != 0;
                        return path;
                    }
                    if ((int)closingOption == JNE.A(17952))
                    {
                        if (BKF.A(YJF.A(TSE.A(bezierPath), JNE.A(17956)), YJF.A(TSE.A(bezierPath), ZJF.A(TSE.A(bezierPath)) - JNE.A(17960))) < maxError)
                        {
                            IxtadorBezierPath newBezierPath = (IxtadorBezierPath)bezierPath.Clone();
                            KJH.A(YJF.A(TSE.A(newBezierPath), ZJF.A(TSE.A(newBezierPath)) - JNE.A(17964)), YJF.A(TSE.A(newBezierPath), JNE.A(17968)));
                            return newBezierPath;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the shape of the next EndPoint whose Visited flag passes the test, and marks
        /// that end and its partner in the same step so the shape's other end is not offered later.
        /// The enumerator is not reset between calls, so each call resumes where the last stopped.
        /// On reaching the end it is reset and scanned again from the start, and reaching the end a
        /// second time returns null.
        /// </summary>
        private static IxtadorShape GetNextUnvisitedShape(IEnumerator<ITwoDTreeElement> enumerator)
        {
            bool restarted = JNE.A(17972) != 0;
            IxtadorShape shape = null;
            while (true)
            {
                if (enumerator.MoveNext())
                {
                    if ((((EndPoint)enumerator.Current).Visited ? 1 : 0) == JNE.A(17976))
                    {
                        shape = ((EndPoint)enumerator.Current).Shape;
                        ((EndPoint)enumerator.Current).Visited = JNE.A(17980) != 0;
                        ((EndPoint)enumerator.Current).Other.Visited = JNE.A(17984) != 0;
                        break;
                    }
                }
                else
                {
                    if (restarted)
                    {
                        shape = null;
                        break;
                    }
                    // The enumerator must support Reset; enumerators produced by C# iterator
                    // blocks throw NotSupportedException here.
                    enumerator.Reset();
                    restarted = JNE.A(17988) != 0;
                }
            }
            return shape;
        }

        /// <summary>
        /// Builds the endpoint tree and splits the shapes into two lists: which list a shape joins
        /// depends on whether it was added to the tree. Shapes that fail IsValidToSimplify, or for
        /// which TKH.A returns false, are never in the tree.
        /// </summary>
        private static TwoDTree CreateTree(IEnumerable<IxtadorShape> shapes, IList<IxtadorShape> firstShapes, IList<IxtadorShape> secondShapes)
        {
            TwoDTree tree = new TwoDTree();
            // These two points are reused for every shape; TKH.A writes into them and each
            // EndPoint copies X and Y in its constructor, so reuse does not move endpoints already
            // in the tree.
            IxtadorPoint firstPoint = new IxtadorPoint();
            IxtadorPoint secondPoint = new IxtadorPoint();
            bool addedToTree = JNE.A(17996) != 0;
            foreach (IxtadorShape shape in shapes)
            {
                // Reset for each shape so the flag describes only the current one.
                addedToTree = JNE.A(18000) != 0;
                if (IsValidToSimplify(shape))
                {
                    if (TKH.A(shape, firstPoint, secondPoint))
                    {
                        EndPoint first = new EndPoint(firstPoint, shape, (EndPointKind)JNE.A(18004));
                        EndPoint second = new EndPoint(secondPoint, shape, (EndPointKind)JNE.A(18008));
                        // Each end links to its partner so that reaching one end also reaches the
                        // other.
                        first.Other = second;
                        second.Other = first;
                        tree.AddElement(first);
                        tree.AddElement(second);
                        addedToTree = JNE.A(18012) != 0;
                    }
                }
                if ((addedToTree ? 1 : 0) == JNE.A(18016))
                {
                    APE.A(firstShapes, shape);
                }
                else
                {
                    APE.A(secondShapes, shape);
                }
            }
            return tree;
        }

        /// <summary>
        /// Picks the check by ShapeType offset by a constant: one case gives a fixed answer,
        /// polylines go through MDF.A, arcs through their manipulator type, Bezier paths through
        /// PSE.A and paths through VKH.A. Any other shape type keeps the initial value. The direct
        /// casts throw if ShapeType disagrees with the object's class, while the arc case uses as
        /// and gets null instead.
        /// </summary>
        private static bool IsValidToSimplify(IxtadorShape shape)
        {
            bool isValid = JNE.A(18020) != 0;
            IxtadorEllipticalArc arc;
            switch ((int)shape.ShapeType - JNE.A(18024))
            {
                case 2:
                    isValid = JNE.A(18028) != 0;
                    break;
                case 0:
                    isValid = (MDF.A((IxtadorPolyline)shape) ? 1 : 0) == JNE.A(18032);
                    break;
                case 1:
                    arc = shape as IxtadorEllipticalArc;
                    isValid = (int)XSF.A(YSF.A(arc)) == JNE.A(18036) ? JNE.A(18044) != 0 : (int)XSF.A(YSF.A(arc)) == JNE.A(18040);
                    break;
                case 5:
                    isValid = (PSE.A((IxtadorBezierPath)shape) ? 1 : 0) == JNE.A(18048);
                    break;
                case 4:
                    isValid = (VKH.A((IxtadorPath)shape) ? 1 : 0) == JNE.A(18052);
                    break;
            }
            return isValid;
        }

        /// <summary>
        /// Asks the tree for neighbors within maxDistance and keeps the one with the smallest WKH.A
        /// distance among those whose Visited flag passes; strict less-than keeps the first of
        /// equal distances. The result is default(Connection), with IsValid false and null shapes,
        /// unless the test below accepts the match. The type then comes from kind and the found
        /// end's Kind, taken from the first of four tests that holds, and stays at its initial
        /// value when none does.
        /// </summary>
        private static Connection FindNearest(TwoDTree tree, IxtadorShape shape, IxtadorPoint point, EndPointKind kind, float maxDistance)
        {
            Connection connection = default(Connection);
            IxtadorShape nearestShape = null;
            EndPoint nearestEndPoint = null;
            float distance;
            // minDistance starts at this constant, so a neighbor is picked only when it is closer
            // than that.
            float minDistance = JNE.dtf(18056);
            ITwoDTreeElement[] neighbors = tree.KNearestNeighbor(point.X, point.Y, maxDistance);
            for (int i = JNE.A(18060); i < neighbors.Length; i += JNE.A(18068))
            {
                EndPoint endPoint = (EndPoint)neighbors[i];
                if ((endPoint.Visited ? 1 : 0) == JNE.A(18064))
                {
                    distance = WKH.A(point, endPoint.X, endPoint.Y);
                    if (distance < minDistance)
                    {
                        nearestEndPoint = endPoint;
                        nearestShape = endPoint.Shape;
                        minDistance = distance;
                    }
                }
            }
            // When a neighbor was picked it must also be strictly closer than maxDistance, on top
            // of the radius given to the tree query.
            if (nearestShape == null ? JNE.A(18072) != 0 : minDistance < maxDistance)
            {
                ConnectionType type = (ConnectionType)JNE.A(18076);
                if ((int)kind != 0 ? JNE.A(18084) != 0 : (int)nearestEndPoint.Kind == JNE.A(18080))
                {
                    type = (ConnectionType)JNE.A(18088);
                }
                else if ((int)kind != 0 ? JNE.A(18096) != 0 : (int)nearestEndPoint.Kind == JNE.A(18092))
                {
                    type = (ConnectionType)JNE.A(18100);
                }
                else if ((int)kind != JNE.A(18104) ? JNE.A(18112) != 0 : (int)nearestEndPoint.Kind == JNE.A(18108))
                {
                    type = (ConnectionType)JNE.A(18116);
                }
                else if ((int)kind != JNE.A(18120) ? JNE.A(18128) != 0 : (int)nearestEndPoint.Kind == JNE.A(18124))
                {
                    type = (ConnectionType)JNE.A(18132);
                }
                // The connection stores the found end, which is the form MarkVisited takes.
                connection = new Connection(shape, nearestShape, nearestEndPoint, type, minDistance, JNE.A(18136) != 0);
            }
            return connection;
        }

        /// <summary>
        /// Gives the end and its partner the same flag value, keeping the pair in step.
        /// </summary>
        private static void MarkVisited(EndPoint endPoint)
        {
            endPoint.Visited = JNE.A(18140) != 0;
            endPoint.Other.Visited = JNE.A(18144) != 0;
        }

        /// <summary>
        /// Prefers the parameters duc returns for the shape itself. Only when that gives null and
        /// context passes its check does it look the shape up through a composite index and derive
        /// parameters from it; null means neither source had any.
        /// </summary>
        private static LaserParameters GetLaserParameters(IxtadorShape shape, RKE context)
        {
            LaserParameters parameters = duc(shape);
            if (parameters == null)
            {
                if (!IHH.A(context) ? JNE.A(18152) != 0 : CHH.A(context) != null)
                {
                    ShapeCompositeIndexSearcher searcher = MIH.A(NIH.A(CHH.A(context)));
                    CompositeIndex index = ShapeCompositeIndexSearcher.FindIndex(searcher, shape);
                    if (index != null)
                    {
                        parameters = A(JCF.A(LDH.A(NIH.A(CHH.A(context))), KIH.A(index)), CHH.A(context));
                    }
                }
            }
            return parameters;
        }

        /// <summary>
        /// Stores the parameters under one fixed property key and creates the property collection
        /// when the shape has none; nothing happens when copyParameters is false or parameters is
        /// null.
        /// </summary>
        private static void SetLaserParameters(IxtadorShape shape, LaserParameters parameters, bool copyParameters)
        {
            if (copyParameters)
            {
                if (parameters != null)
                {
                    if (shape.AutoCADEntityProperties == null)
                    {
                        shape.AutoCADEntityProperties = new AutoCADEntityProperties();
                    }
                    // The key check chooses between replacing the stored value and adding a new
                    // entry, so the key is never added twice.
                    if (shape.AutoCADEntityProperties.ContainsKey(INE.A(3005)))
                    {
                        WBF.A(shape.AutoCADEntityProperties, INE.A(3005), HOE.A(parameters));
                    }
                    else
                    {
                        shape.AutoCADEntityProperties.Add(INE.A(3005), HOE.A(parameters));
                    }
                }
            }
        }

        private static void ApplyLaserParameters(IxtadorShape shape, IxtadorShape sourceShape, RKE context, bool copyParameters)
        {
            // The non-short-circuit & evaluates both operands, which are plain values here.
            // Parameters are read from sourceShape and written to shape.
            if (shape != null & copyParameters)
            {
                LaserParameters parameters = GetLaserParameters(sourceShape, context);
                if (parameters == null)
                {
                    // Nothing is written when the source has none, so the new shape keeps the
                    // parameters it inherits.
                    return;
                }
                SetLaserParameters(shape, parameters, copyParameters);
            }
        }

        /// <summary>
        /// Tree element for one end of a shape. It holds copied coordinates, the owning shape,
        /// which end it is and a visited flag kept in step with its partner.
        /// </summary>
        private class EndPoint : ITwoDTreeElement
        {
            private IxtadorShape _shape;
            /// <summary>
            /// Set by CreateTree after construction and null until then.
            /// </summary>
            private EndPoint _other;
            private EndPointKind _kind;
            private float _x;
            private float _y;
            private bool _visited;

            public EndPoint(IxtadorPoint point, IxtadorShape shape, EndPointKind kind)
            {
                _x = point.X;
                _y = point.Y;
                _shape = shape;
                _kind = kind;
            }

            public EndPoint Other
            {
                get
                {
                    return _other;
                }
                set
                {
                    _other = value;
                }
            }

            public IxtadorShape Shape
            {
                get
                {
                    return _shape;
                }
            }

            public EndPointKind Kind
            {
                get
                {
                    return _kind;
                }
            }

            public bool Visited
            {
                get
                {
                    return _visited;
                }
                set
                {
                    _visited = value;
                }
            }

            public float X
            {
                get
                {
                    return _x;
                }
            }

            public float Y
            {
                get
                {
                    return _y;
                }
            }
        }

        /// <summary>
        /// Result of FindNearest: the shape being extended, the shape found, its endpoint, how the
        /// two ends meet and the distance between them.
        /// </summary>
        private struct Connection
        {
            private IxtadorShape _shape;
            private IxtadorShape _otherShape;
            private ConnectionType _type;
            private bool _isValid;
            private float _distance;
            private EndPoint _endPoint;

            public Connection(IxtadorShape shape, IxtadorShape otherShape, EndPoint endPoint, ConnectionType type, float distance, bool isValid)
            {
                _shape = shape;
                _otherShape = otherShape;
                _type = type;
                _isValid = isValid;
                _distance = distance;
                _endPoint = endPoint;
            }

            public IxtadorShape Shape
            {
                get
                {
                    return _shape;
                }
            }

            public IxtadorShape OtherShape
            {
                get
                {
                    return _otherShape;
                }
            }

            public ConnectionType Type
            {
                get
                {
                    return _type;
                }
            }

            public bool IsValid
            {
                get
                {
                    return _isValid;
                }
            }

            public float Distance
            {
                get
                {
                    return _distance;
                }
            }

            public EndPoint EndPoint
            {
                get
                {
                    return _endPoint;
                }
            }
        }

        private enum JoinOrder
        {
            First = 0,
            Second = 1,
            Third = 2,
            Fourth = 3,
        }

        /// <summary>
        /// Pairs the kinds of the two ends being joined, as chosen in FindNearest.
        /// </summary>
        private enum ConnectionType
        {
            FirstToFirst = 0,
            FirstToSecond = 1,
            SecondToFirst = 2,
            SecondToSecond = 3,
        }

        /// <summary>
        /// Marks the two ends created for each shape in CreateTree.
        /// </summary>
        private enum EndPointKind
        {
            First = 0,
            Second = 1,
        }

        private enum JoinState
        {
            First = 0,
            Second = 1,
            Third = 2,
        }
    }
}
