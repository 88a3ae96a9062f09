using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Floats;

namespace Ixtador.Framework.Algorithms
{
	/// <summary>
	/// This abstract class defines the operations for a shape, like reverse, etc. 
	/// </summary>
	public abstract class ShapeOperations :ICustomShapeOperations
	{
		#region ICustomShapeOperations Members
		/// <summary>
		/// Reverse the details of a custom shape. Derived classes can override this method to provide custom reverse for their shapes.
		/// Note that a special care is not required to reverse the shape*s parameters, if they are modified as a part of shape*s initialization
		/// Revese details object has a flag that says if the length of the shape is changed during the ReverseCustomShape operation.
		/// If the length of the shape is changed then, framework will use default algorithm to reverse, instead of the custom shape algorithm.
		/// </summary>
		/// <param name="shape">The shape for which the reverse operation is to be performed.</param>
		/// <returns>Reverse details of the shape.</returns>
		public abstract ReverseCustomShapeDetails ReverseCustomShape(IxtadorShape shape);
        #endregion

        #region Reverse shape
        /// <summary>
        /// Picks the default reverse by ShapeType. Any type not listed here (dot, image, text,
        /// group and so on) falls through and the method returns null.
        /// </summary>
        private static IxtadorShape ReverseIxtadorShape(IxtadorShape shape)
        {
            IxtadorShape reverse = null;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    reverse = ReverseIxtadorPolyline((IxtadorPolyline)shape);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    reverse = ReverseIxtadorEllipticalArc((IxtadorEllipticalArc)shape);
                    break;
                case IxtadorShapeType.Line:
                    reverse = ReverseIxtadorLine((IxtadorLine)shape);
                    break;
                case IxtadorShapeType.Path:
                    reverse = ReverseIxtadorPath((IxtadorPath)shape);
                    break;
                case IxtadorShapeType.BezierPath:
                    reverse = ReverseIxtadorBezierPath((IxtadorBezierPath)shape);
                    break;
            }
            return reverse;
        }

        /// <summary>
        /// The reversed arc runs over the same span in the other direction. It starts at ArcLength
        /// + ArcRange and sweeps -ArcRange. For example, ArcLength 30 and ArcRange 90 give a start
        /// of 120 and a range of -90.
        /// </summary>
        private static IxtadorShape ReverseIxtadorEllipticalArc(IxtadorEllipticalArc shape)
        {
            float arcLength = shape.StartAngle;
            float arcRange = shape.SweepAngle;
            // The clone keeps every other arc setting. Only the start angle and the range are
            // rewritten afterwards.
            IxtadorEllipticalArc reverse = (IxtadorEllipticalArc)shape.Clone();
            reverse.StartAngle = arcLength + arcRange;
            reverse.SweepAngle = -arcRange;

            return reverse;
        }
        /// <summary>
        /// Vertices are reversed, and every one of the reversed list is written back.
        /// </summary>
        private static IxtadorShape ReverseIxtadorBezierPath(IxtadorBezierPath shape)
        {
            IxtadorBezierPath reverse = (IxtadorBezierPath)shape.Clone();

            List<IxtadorPoint> vertices = IxtadorPointCollection.Clone(shape.ControlPoints);
            vertices.Reverse();
            reverse.ControlPoints.Clear();
            for (int i = 0; i < vertices.Count; i += 1)
            {
                reverse.ControlPoints.Add(vertices[i]);
            }

            // Connection modes are reversed the same way, so each stays with its point.
            List<BezierConnectionMode> connections = new List<BezierConnectionMode>(shape.ConnectionModes);
            connections.Reverse();
            reverse.ConnectionModes.Clear();
            for (int i = 0; i < connections.Count; i += 1)
            {
                reverse.ConnectionModes.Add(connections[i]);
            }
            return reverse;
        }

        /// <summary>
        /// Assign copies coordinates into the clone's own points. The source shape's points are
        /// only read, never written.
        /// </summary>
        private static IxtadorShape ReverseIxtadorLine(IxtadorLine shape)
        {
            IxtadorLine reverse = (IxtadorLine)shape.Clone();
            reverse.EndPoint.Assign(shape.StartPoint);
            reverse.StartPoint.Assign(shape.EndPoint);
            return reverse;
        }

        /// <summary>
        /// The clone's vertex list is reversed in place. The source polyline keeps its original
        /// order.
        /// </summary>
        private static IxtadorShape ReverseIxtadorPolyline(IxtadorPolyline shape)
        {
            IxtadorPolyline reverse = (IxtadorPolyline)shape.Clone();
            reverse.Vertices.Reverse();
            return reverse;
        }


        /// <summary>
        /// Rebuilds the path from its last subpath to its first, reversing each one. The new path
        /// starts where the old last subpath ended.
        /// </summary>
        private static IxtadorShape ReverseIxtadorPath(IxtadorPath shape)
        {
            IxtadorPath reverse = null;
            IList<Subpath> subpaths = shape.Subpaths;
            List<Subpath> newSubpaths = new List<Subpath>();
            bool isReverseSuccessful = true;

            // reverse subpath collection.
            for (int i = subpaths.Count - 1; i >= 0; i--)
            {
                // Each subpath is turned into a standalone shape anchored at its own start point.
                // Only that kind of shape can be handed to the per-type reverse helpers.
                IxtadorShape clonedSHape = ReverseIxtadorPathSubpath(shape, i);
                // Subpath types other than polyline, elliptical arc and bezier add nothing to
                // newSubpaths and are dropped from the result.
                if (subpaths[i].SubpathType == SubpathType.Polyline)
                {
                    IxtadorShape polyline = ReverseIxtadorPolyline((IxtadorPolyline)clonedSHape);
                    if (polyline != null)
                    {
                        PolylineSubpath newPath = new PolylineSubpath((IxtadorPolyline)polyline);
                        newSubpaths.Add(newPath);
                        isReverseSuccessful = true;
                    }
                }
                else if (subpaths[i].SubpathType == SubpathType.EllipticalArc)
                {
                    IxtadorShape arc = ReverseIxtadorEllipticalArc((IxtadorEllipticalArc)clonedSHape);
                    if (arc != null)
                    {
                        EllipticalArcSubpath newPath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc);
                        newSubpaths.Add(newPath);
                        isReverseSuccessful = true;
                    }
                }
                else if (subpaths[i].SubpathType == SubpathType.BezierPath)
                {
                    IxtadorShape arc = ReverseIxtadorBezierPath((IxtadorBezierPath)clonedSHape);
                    if (arc != null)
                    {
                        BezierSubpath newPath = new BezierSubpath((IxtadorBezierPath)arc);
                        newSubpaths.Add(newPath);
                        isReverseSuccessful = true;
                    }
                }
                // isReverseSuccessful is set to true before the loop and is only ever set to true
                // again, so this break never triggers.
                if (!isReverseSuccessful) break;
            }

            if (isReverseSuccessful)
            {
                reverse = (IxtadorPath)shape.Clone();
                // The old path's final end point becomes the new start point. The path is expected
                // to have at least one subpath; an empty Subpaths list fails here on index -1.
                reverse.StartPoint = Ixtador.Framework.Floats.IxtadorPathSubpathProcessor.CopyPoint(IxtadorPathSubpathProcessor.GetSubpathEndPoint(subpaths[subpaths.Count - 1]));
                reverse.Subpaths.Clear();
                reverse.AddSubpaths(newSubpaths);
            }
            return reverse;
        }

        private static IxtadorShape ReverseIxtadorPathSubpath(IxtadorPath shape, int i)
        {
            IxtadorPoint startPoint = startpoint(shape, i);
            return (IxtadorPathSubpathProcessor.GetSubpath(shape.Subpaths[i], startPoint));
        }


        /// <summary>
        /// Subpath 0 starts at the path's StartPoint. Every later subpath starts at the end of the
        /// subpath before it. A new point is filled each time, so the path's own points are not
        /// shared.
        /// </summary>
        private static IxtadorPoint startpoint(IxtadorPath shape, int i)
        {
            IxtadorPoint sp = IxtadorPointFactory.GetNew();
            if (i == 0)
            {
                sp.Assign(shape.StartPoint);
            }
            else
            {
                sp.Assign(IxtadorPathSubpathProcessor.GetSubpathEndPoint(shape.Subpaths[i - 1]));
            }
            return sp;
        }

        #endregion

        #region ICustomShapeOperations Members

        /// <summary>
        /// The custom handler is always asked first. Only when it reports that no custom reverse
        /// was performed does the built-in per-type reverse run. The result can be null for shape
        /// types the built-in switch does not handle.
        /// </summary>
        public IxtadorShape ReverseShape(IxtadorShape shape)
        {
            ReverseCustomShapeDetails details = ReverseCustomShape(shape);
            IxtadorShape reverse = null;

            if (details.HandleByCustomShapeReverseProcess)
            {
                reverse = details.ReversedShape;
            }
            else
            {
                reverse = ReverseIxtadorShape(shape);
            }
            return reverse;
        }
        #endregion

        /// <summary>
        /// Hands a new shape the manipulator that does its geometry.
        /// </summary>
        public static void SetBaseManipulator(IxtadorShape shape, Ixtador.Framework.Shapes.Manipulator.IShapeManipulator manipulator)
        {
            shape.Manipulator = manipulator;
        }

        /// <summary>
        /// Gives a new shape the default reference position when its reference is measured on its
        /// bounding box; a null shape (a type no factory makes) is left alone.
        /// </summary>
        public static void SetDefaultReferenceMeasurementProperties(IxtadorShape shape, ReferencePositionStyle style, bool hasShapeBoundingBoxReference)
        {
            if (shape != null && hasShapeBoundingBoxReference)
            {
                shape.SetReferencePointStyle(style, false);
            }
        }
    }
}
