/*
 * Joins one open shape onto another to form a single path, either by merging the touching ends of
 * polylines and elliptical arcs or by bridging the gap with a straight segment. The path-level
 * ExtendBy takes the last subpath of the moving shape and dispatches it by type to the polyline or
 * arc overload. Those overloads pick the target's first or last subpath according to
 * ClosingDirection, extend against it through further overloads and splice the result into a copy
 * of the target. The path-level method then splices that copy back in place of the shape's last
 * subpath. ExtendArcBy merges two arcs with equal radii and turning direction by angle arithmetic,
 * the angle-based ExtendBy re-anchors an arc, and GetCartesianAngle measures a point's angle in an
 * arc's rotated frame. Null means no join was made, and the edits shown are made on clones rather
 * than on the parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace WelveVex.Extension.SMAPI
{
    /// <summary>
    /// Shape extensions which support 'closing' shapes (spatial path based union / accrue).
    /// </summary>
    internal sealed partial class ClosingExtensions
    {
        /// <summary>
        /// Selects which ends of the two pieces are matched. In the polyline and arc overloads,
        /// Both and Tail work on the target's first subpath while Head and None work on its last.
        /// In ExtendArcBy each value picks a different pair of endpoints to compare.
        /// </summary>
        private enum ClosingDirection
        {
            None = 0x0,
            Head = 0x1,
            Tail = 0x2,
            /// <summary>
            /// Both is Head | Tail, that is 3. Every test in this class compares with ==, so the
            /// values act as four separate cases rather than as bit flags.
            /// </summary>
            Both = Head |Tail
        }
        #region Methods

        #region Path-Extend

        /// <summary>
        /// Extends a polyline against a path target and returns a new path built from a clone of
        /// the target. It returns null when the target is empty, when the chosen target subpath is
        /// neither a polyline nor an elliptical arc, or when the inner extension fails. The inner
        /// polyline and arc overloads do the geometry; this method only chooses the target subpath,
        /// calls them and splices their result into the clone.
        /// </summary>
        private static IxtadorPath ExtendBy(IxtadorPolyline shape, IxtadorPath target, float tolerance, Units units, ClosingDirection closingDirection)
        {
            IxtadorPath rval = null;
            var targetSubpaths = target.GetSubpaths();

            // An empty target has nothing to join to, so rval stays null.
            if (targetSubpaths.Count > 0)
            {
                if (closingDirection == ClosingDirection.Both)
                {
                    // Both works on the target's first subpath; any subpath type other than
                    // polyline or elliptical arc leaves rval null.
                    if (targetSubpaths[0].GetSubpathType() == SubpathType.Polyline)
                    {
                        var targetPolyline = (IxtadorPolyline)target.GetSubpath(0);

                        //extend the moving polyline (shape) by the head segment of the polyline target
                        var movingExtended = ExtendBy(shape, targetPolyline, tolerance, units);

                        // A null result, or one with fewer than two points, counts as no join,
                        // because only a polyline with at least one segment is written back.
                        if (movingExtended != null && movingExtended.GetPoints().Count > 1)
                        {
                            //result is the target path with moving polyline starting at its first point
                            rval = (IxtadorPath)target.Clone();
                            // The first subpath now begins at the extended polyline's first point,
                            // so the path's StartPoint must move with it or the path would start
                            // away from its first segment.
                            rval.StartPoint = new IxtadorPoint(movingExtended.GetPoints()[0]);
                            rval.GetSubpaths()[0].Update(movingExtended);
                        }
                    }
                    else if (targetSubpaths[0].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var targetArc = (IxtadorEllipticalArc)target.GetSubpath(0);

                        //extend the moving polyline (shape) by the arc target
                        var movingExtended = ExtendBy(shape, targetArc, tolerance);

                        if (movingExtended != null)
                        {
                            //result is the target path with its first subpath replaced by the extension
                            rval = (IxtadorPath)target.Clone();
                            // The arc extension comes back as a path that can hold several
                            // subpaths, so the old first subpath is removed and all of the new
                            // ones are inserted at index 0. Example: target [arc, polyline P] and
                            // extension [line L, arc A'] give [L, A', P].
                            rval.GetSubpaths().RemoveAt(0);
                            rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            rval.InsertSubpaths(0, movingExtended.GetSubpaths());
                        }
                    }
                }
                else if (closingDirection == ClosingDirection.Head)
                {
                    // Head works on the target's last subpath instead of its first.
                    if (targetSubpaths[targetSubpaths.Count - 1].GetSubpathType() == SubpathType.Polyline)
                    {
                        var targetPolyline = (IxtadorPolyline)target.GetSubpath(targetSubpaths.Count - 1);
                        var movingExtended = ExtendBy(shape, targetPolyline, tolerance, units, ClosingDirection.Head);
                        if (movingExtended != null && movingExtended.GetPoints().Count > 1)
                        {
                            var clone = CloneShape(target);
                            // StartPoint belongs to the first subpath, so it is replaced only when
                            // the last subpath is also the first. Otherwise the untouched first
                            // subpath still starts at the old point.
                            if (targetSubpaths.Count == 1)
                            {
                                clone.StartPoint = new IxtadorPoint(movingExtended.GetPoints()[0]);
                            }
                            // Indexing the clone with the target's count relies on the clone
                            // holding the same number of subpaths as the target.
                            clone.GetSubpaths()[targetSubpaths.Count - 1].Update(movingExtended);
                            rval = clone;
                        }
                    }
                    else if (targetSubpaths[targetSubpaths.Count - 1].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var targetArc = (IxtadorEllipticalArc)target.GetSubpath(targetSubpaths.Count - 1);
                        var movingExtended = ExtendBy(shape, targetArc, tolerance, ClosingDirection.Head);
                        if (movingExtended != null)
                        {
                            rval = (IxtadorPath)CloneShape(target);
                            if (targetSubpaths.Count == 1)
                            {
                                rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            }
                            // Removing and then inserting at the same index swaps the last subpath
                            // for all subpaths of the extension. Example: target [P, Q, arc] with
                            // extension [X, Y] becomes [P, Q, X, Y].
                            rval.GetSubpaths().RemoveAt(targetSubpaths.Count - 1);
                            rval.InsertSubpaths(targetSubpaths.Count - 1, movingExtended.GetSubpaths());
                        }
                    }
                }
                else if (closingDirection == ClosingDirection.Tail)
                {
                    // Tail edits the target's first subpath just as Both does, resetting
                    // StartPoint every time since the first subpath always changes.
                    if (targetSubpaths[0].GetSubpathType() == SubpathType.Polyline)
                    {
                        var targetPolyline = (IxtadorPolyline)target.GetSubpath(0);

                        //extend the moving polyline (shape) by the head segment of the polyline target
                        var movingExtended = ExtendBy(shape, targetPolyline, tolerance, units, ClosingDirection.Head);

                        if (movingExtended != null && movingExtended.GetPoints().Count > 1)
                        {
                            //result is the target path with moving polyline starting at its first point 
                            var clone = (IxtadorPath)target.Clone();
                            clone.StartPoint = new IxtadorPoint(movingExtended.GetPoints()[0]);
                            clone.GetSubpaths()[0].Update(movingExtended);
                            rval = clone;
                        }
                    }
                    else if (targetSubpaths[0].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var targetArc = (IxtadorEllipticalArc)target.GetSubpath(0);

                        //extend the moving polyline (shape) by the arc target
                        var movingExtended = ExtendBy(shape, targetArc, tolerance, ClosingDirection.Head);

                        if (movingExtended != null)
                        {
                            //result is the target path with its first subpath replaced by the extension
                            rval = (IxtadorPath)target.Clone();
                            rval.GetSubpaths().RemoveAt(0);
                            rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            rval.InsertSubpaths(0, movingExtended.GetSubpaths());
                        }
                    }
                }
                else if (closingDirection == ClosingDirection.None)
                {
                    // None edits the last subpath like Head and passes None on to the inner
                    // extension.
                    if (targetSubpaths[targetSubpaths.Count - 1].GetSubpathType() == SubpathType.Polyline)
                    {
                        var targetPolyline = (IxtadorPolyline)target.GetSubpath(targetSubpaths.Count - 1);
                        var movingExtended = ExtendBy(shape, targetPolyline, tolerance, units, ClosingDirection.None);
                        if (movingExtended != null && movingExtended.GetPoints().Count > 1)
                        {
                            //result is the target path with moving polyline starting at its first point
                            var clone = CloneShape(target);
                            if (targetSubpaths.Count == 1)
                            {
                                clone.StartPoint = new IxtadorPoint(movingExtended.GetPoints()[0]);
                            }
                            clone.GetSubpaths()[targetSubpaths.Count - 1].Update(movingExtended);
                            rval = clone;
                        }
                    }
                    else if (targetSubpaths[targetSubpaths.Count - 1].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var targetArc = (IxtadorEllipticalArc)target.GetSubpath(targetSubpaths.Count - 1);
                        var movingExtended = ExtendBy(shape, targetArc, tolerance, ClosingDirection.None);
                        if (movingExtended != null)
                        {
                            rval = (IxtadorPath)CloneShape(target);
                            if (targetSubpaths.Count == 1)
                            {
                                rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            }
                            rval.GetSubpaths().RemoveAt(targetSubpaths.Count - 1);
                            rval.InsertSubpaths(targetSubpaths.Count - 1, movingExtended.GetSubpaths());
                        }
                    }
                }
            }

            // Stays null when no branch matched, including a ClosingDirection value outside the
            // four named ones.
            return rval;
        }

        /// <summary>
        /// Arc counterpart of the polyline overload: extends an elliptical arc against a path
        /// target and returns a new path from a clone of the target. It returns null when the
        /// target is empty, the chosen subpath is neither a polyline nor an elliptical arc, or the
        /// inner extension returns null. Both and Tail use the target's first subpath; Head and
        /// None use its last.
        /// </summary>
        private static IxtadorPath ExtendBy(IxtadorEllipticalArc shape, IxtadorPath target, float tolerance, ClosingDirection closingDirection)
        {
            IxtadorPath rval = null;

            var targetSubpaths = target.GetSubpaths();

            if (targetSubpaths.Count > 0)
            {
                if (closingDirection == ClosingDirection.Both)
                {
                    if (targetSubpaths[0].GetSubpathType() == SubpathType.Polyline)
                    {
                        // With a polyline target the polyline is passed first and the arc second.
                        // The call returns a path whose subpaths replace the target's first one.
                        var targetPolyline = (IxtadorPolyline)target.GetSubpath(0);

                        //extend the moving arc (shape) by the polyline target
                        var movingExtended = ExtendBy(targetPolyline, shape, tolerance);
                        if (movingExtended != null)
                        {
                            // The splice uses the CloneShape result rather than the returned path
                            // object itself.
                            movingExtended = CloneShape(movingExtended);

                            rval = (IxtadorPath)target.Clone();
                            rval.GetSubpaths().RemoveAt(0);
                            rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            rval.InsertSubpaths(0, movingExtended.GetSubpaths());
                        }
                    }
                    else if (targetSubpaths[0].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var targetArc = (IxtadorEllipticalArc)target.GetSubpath(0);

                        //extend the moving arc (shape) by the target arc
                        var movingExtended = ExtendBy(shape, targetArc, tolerance);
                        if (movingExtended != null)
                        {
                            rval = (IxtadorPath)target.Clone();
                            rval.GetSubpaths().RemoveAt(0);
                            rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            rval.InsertSubpaths(0, movingExtended.GetSubpaths());
                        }
                    }
                }
                else if (closingDirection == ClosingDirection.Head)
                {
                    if (targetSubpaths[targetSubpaths.Count - 1].GetSubpathType() == SubpathType.Polyline)
                    {
                        var targetPolyline = (IxtadorPolyline)target.GetSubpath(targetSubpaths.Count - 1);
                        // In this Head branch both inner calls are given ClosingDirection.None;
                        // the Head choice shows only in which target subpath is used.
                        var movingExtended = ExtendBy(targetPolyline, shape, tolerance, ClosingDirection.None);

                        if (movingExtended != null)
                        {
                            movingExtended = CloneShape(movingExtended);
                            rval = (IxtadorPath)CloneShape(target);
                            // The last subpath is removed before StartPoint is set. With a single
                            // subpath the list is briefly empty, and the new start comes from the
                            // extension.
                            rval.GetSubpaths().RemoveAt(targetSubpaths.Count - 1);
                            if (targetSubpaths.Count == 1)
                            {
                                rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            }
                            rval.InsertSubpaths(targetSubpaths.Count - 1, movingExtended.GetSubpaths());
                        }
                    }
                    else if (targetSubpaths[targetSubpaths.Count - 1].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var targetArc = (IxtadorEllipticalArc)target.GetSubpath(targetSubpaths.Count - 1);

                        var movingExtended = ExtendBy(shape, targetArc, tolerance, ClosingDirection.None);

                        if (movingExtended != null)
                        {
                            rval = (IxtadorPath)CloneShape(target);
                            rval.GetSubpaths().RemoveAt(targetSubpaths.Count - 1);
                            if (targetSubpaths.Count == 1)
                            {
                                rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            }
                            rval.InsertSubpaths(targetSubpaths.Count - 1, movingExtended.GetSubpaths());
                        }
                    }
                }
                else if (closingDirection == ClosingDirection.Tail)
                {
                    // Tail takes the target's first subpath and uses the same three-argument calls
                    // as Both, following exactly the same steps.
                    if (targetSubpaths[0].GetSubpathType() == SubpathType.Polyline)
                    {
                        var targetPolyline = (IxtadorPolyline)target.GetSubpath(0);

                        //extend the moving arc (shape) by the polyline target
                        var movingExtended = ExtendBy(targetPolyline, shape, tolerance);

                        if (movingExtended != null)
                        {
                            movingExtended = CloneShape(movingExtended);

                            rval = (IxtadorPath)target.Clone();
                            rval.GetSubpaths().RemoveAt(0);
                            rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            rval.InsertSubpaths(0, movingExtended.GetSubpaths());
                        }
                    }
                    else if (targetSubpaths[0].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var targetArc = (IxtadorEllipticalArc)target.GetSubpath(0);

                        //extend the moving arc (shape) by the target arc
                        var movingExtended = ExtendBy(shape, targetArc, tolerance);

                        if (movingExtended != null)
                        {
                            rval = (IxtadorPath)target.Clone();
                            rval.GetSubpaths().RemoveAt(0);
                            rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            rval.InsertSubpaths(0, movingExtended.GetSubpaths());
                        }
                    }
                }
                else if (closingDirection == ClosingDirection.None)
                {
                    // None takes the target's last subpath and forwards None to the inner calls.
                    if (targetSubpaths[targetSubpaths.Count - 1].GetSubpathType() == SubpathType.Polyline)
                    {
                        var targetPolyline = (IxtadorPolyline)target.GetSubpath(targetSubpaths.Count - 1);

                        //extend the moving arc (shape) by the polyline target
                        var movingExtended = ExtendBy(targetPolyline, shape, tolerance, closingDirection);

                        if (movingExtended != null)
                        {
                            movingExtended = CloneShape(movingExtended);

                            rval = (IxtadorPath)CloneShape(target);
                            rval.GetSubpaths().RemoveAt(targetSubpaths.Count - 1);
                            if (targetSubpaths.Count == 1)
                            {
                                rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            }
                            rval.InsertSubpaths(targetSubpaths.Count - 1, movingExtended.GetSubpaths());
                        }
                    }
                    else if (targetSubpaths[targetSubpaths.Count - 1].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var targetArc = (IxtadorEllipticalArc)target.GetSubpath(targetSubpaths.Count - 1);

                        //extend the moving arc (shape) by the target arc
                        var movingExtended = ExtendBy(shape, targetArc, tolerance, closingDirection);

                        if (movingExtended != null)
                        {
                            rval = (IxtadorPath)CloneShape(target);
                            rval.GetSubpaths().RemoveAt(targetSubpaths.Count - 1);
                            if (targetSubpaths.Count == 1)
                            {
                                rval.StartPoint = new IxtadorPoint(movingExtended.StartPoint);
                            }
                            rval.InsertSubpaths(targetSubpaths.Count - 1, movingExtended.GetSubpaths());
                        }
                    }
                }
            }

            return rval;
        }

        /// <summary>
        /// Extends a whole path against a target path by letting only the shape's last subpath meet
        /// the target. That subpath is dispatched by type to the polyline or arc overload with the
        /// same ClosingDirection, and the path it returns replaces the last subpath in a copy of
        /// the shape. Returns null if either path has no subpaths, if the last subpath is neither a
        /// polyline nor an elliptical arc, or if the overload returns null.
        /// </summary>
        private static IxtadorPath ExtendBy(IxtadorPath shape, IxtadorPath target, float tolerance, Units units, ClosingDirection closingDirection)
        {
            IxtadorPath rval = null;
            if (shape.GetSubpaths().Count > 0 && target.GetSubpaths().Count > 0)
            {
                IxtadorPath shapeClone;
                IList<Subpath> shapeSubpaths;

                if (closingDirection == ClosingDirection.Both)
                {
                    // Both and Head copy the shape with CloneShape, while Tail and None use Clone.
                    // In each case the pieces handed on come from this copy, not from shape.
                    shapeClone = CloneShape(shape);
                    shapeSubpaths = shapeClone.GetSubpaths();
                    if (shapeSubpaths[shapeSubpaths.Count - 1].GetSubpathType() == SubpathType.Polyline)
                    {
                        var shapePolyline = (IxtadorPolyline)shapeClone.GetSubpath(shapeSubpaths.Count - 1);
                        // The result is the whole target path with its first or last subpath
                        // replaced, not just the extended piece.
                        var result = ExtendBy(shapePolyline, target, tolerance, units, ClosingDirection.Both);
                        if (result != null)
                        {
                            // The result's subpaths replace the shape's last subpath. Example:
                            // shape [A, B] and result [C, D, E] give [A, C, D, E]. StartPoint
                            // stays that of the shape copy; result.StartPoint is not read.
                            rval = (IxtadorPath)shapeClone.Clone();
                            rval.GetSubpaths().RemoveAt(shapeSubpaths.Count - 1);
                            rval.InsertSubpaths(shapeSubpaths.Count - 1, result.GetSubpaths());
                        }
                    }
                    else if (shapeSubpaths[shapeSubpaths.Count - 1].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var shapeArc = (IxtadorEllipticalArc)shapeClone.GetSubpath(shapeSubpaths.Count - 1);
                        var result = ExtendBy(shapeArc, target, tolerance, ClosingDirection.Both);
                        if (result != null)
                        {
                            rval = (IxtadorPath)shapeClone.Clone();
                            rval.GetSubpaths().RemoveAt(shapeSubpaths.Count - 1);
                            rval.InsertSubpaths(shapeSubpaths.Count - 1, result.GetSubpaths());
                        }
                    }
                }
                else if (closingDirection == ClosingDirection.Head)
                {
                    shapeClone = CloneShape(shape);
                    shapeSubpaths = shapeClone.GetSubpaths();
                    if (shapeSubpaths[shapeSubpaths.Count - 1].GetSubpathType() == SubpathType.Polyline)
                    {
                        var shapePolyline = (IxtadorPolyline)shapeClone.GetSubpath(shapeSubpaths.Count - 1);
                        var result = ExtendBy(shapePolyline, target, tolerance, units, ClosingDirection.Head);
                        if (result != null)
                        {
                            rval = (IxtadorPath)shapeClone.Clone();
                            rval.GetSubpaths().RemoveAt(shapeSubpaths.Count - 1);
                            rval.InsertSubpaths(shapeSubpaths.Count - 1, result.GetSubpaths());
                        }
                    }
                    else if (shapeSubpaths[shapeSubpaths.Count - 1].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var shapeArc = (IxtadorEllipticalArc)shapeClone.GetSubpath(shapeSubpaths.Count - 1);
                        var result = ExtendBy(shapeArc, target, tolerance, ClosingDirection.Head);
                        if (result != null)
                        {
                            rval = (IxtadorPath)shapeClone.Clone();
                            rval.GetSubpaths().RemoveAt(shapeSubpaths.Count - 1);
                            rval.InsertSubpaths(shapeSubpaths.Count - 1, result.GetSubpaths());
                        }
                    }
                }
                else if (closingDirection == ClosingDirection.Tail)
                {
                    // Tail and None follow the same steps as Both and Head, differing only in the
                    // direction passed down and in using Clone for the copy.
                    shapeClone = (IxtadorPath)shape.Clone();
                    shapeSubpaths = shapeClone.GetSubpaths();
                    if (shapeSubpaths[shapeSubpaths.Count - 1].GetSubpathType() == SubpathType.Polyline)
                    {
                        var shapePolyline = (IxtadorPolyline)shapeClone.GetSubpath(shapeSubpaths.Count - 1);
                        var result = ExtendBy(shapePolyline, target, tolerance, units, ClosingDirection.Tail);
                        if (result != null)
                        {
                            rval = (IxtadorPath)shapeClone.Clone();
                            rval.GetSubpaths().RemoveAt(shapeSubpaths.Count - 1);
                            rval.InsertSubpaths(shapeSubpaths.Count - 1, result.GetSubpaths());
                        }
                    }
                    else if (shapeSubpaths[shapeSubpaths.Count - 1].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var shapeArc = (IxtadorEllipticalArc)shapeClone.GetSubpath(shapeSubpaths.Count - 1);
                        var result = ExtendBy(shapeArc, target, tolerance, ClosingDirection.Tail);
                        if (result != null)
                        {
                            rval = (IxtadorPath)shapeClone.Clone();
                            rval.GetSubpaths().RemoveAt(shapeSubpaths.Count - 1);
                            rval.InsertSubpaths(shapeSubpaths.Count - 1, result.GetSubpaths());
                        }
                    }
                }
                else if (closingDirection == ClosingDirection.None)
                {
                    shapeClone = (IxtadorPath)shape.Clone();
                    shapeSubpaths = shapeClone.GetSubpaths();
                    if (shapeSubpaths[shapeSubpaths.Count - 1].GetSubpathType() == SubpathType.Polyline)
                    {
                        var shapePolyline = (IxtadorPolyline)shapeClone.GetSubpath(shapeSubpaths.Count - 1);
                        var result = ExtendBy(shapePolyline, target, tolerance, units, ClosingDirection.None);
                        if (result != null)
                        {
                            rval = (IxtadorPath)shapeClone.Clone();
                            rval.GetSubpaths().RemoveAt(shapeSubpaths.Count - 1);
                            rval.InsertSubpaths(shapeSubpaths.Count - 1, result.GetSubpaths());
                        }
                    }
                    else if (shapeSubpaths[shapeSubpaths.Count - 1].GetSubpathType() == SubpathType.EllipticalArc)
                    {
                        var shapeArc = (IxtadorEllipticalArc)shapeClone.GetSubpath(shapeSubpaths.Count - 1);
                        var result = ExtendBy(shapeArc, target, tolerance, ClosingDirection.None);
                        if (result != null)
                        {
                            rval = (IxtadorPath)shapeClone.Clone();
                            rval.GetSubpaths().RemoveAt(shapeSubpaths.Count - 1);
                            rval.InsertSubpaths(shapeSubpaths.Count - 1, result.GetSubpaths());
                        }
                    }
                }
            }

            return rval;
        }

        /// <summary>
        /// Concatenates shape and target into one new path. Where either end is a polyline, the
        /// shape's last subpath is fused with the target's first; otherwise the two are bridged
        /// with a two-point polyline. Only HeadToTail, TailToHead and HeadToHead are handled, all
        /// by the same steps; any other option returns null.
        /// </summary>
        private static IxtadorPath ExtendBy(IxtadorPath shape, IxtadorPath target, ClosingOption closingOption)
        {
            IxtadorPath rval = null;

            // All edits below go to these CloneShape copies and to their subpath lists.
            shape = (IxtadorPath)CloneShape(shape);
            target = (IxtadorPath)CloneShape(target);
            var shapeSubpaths = shape.GetSubpaths();
            var targetSubpaths = target.GetSubpaths();
            // path is used only by the bridging branch; subPaths collects the final subpath order.
            var path = new List<IxtadorPoint>();
            var subPaths = new List<Subpath>();

            if (closingOption == ClosingOption.HeadToTail || closingOption == ClosingOption.TailToHead
                || closingOption == ClosingOption.HeadToHead)
            {
                // Indexing with Count - 1 and 0 assumes both paths have at least one subpath; this
                // method does not check the counts.
                if (shapeSubpaths[shapeSubpaths.Count - 1].GetSubpathType() == SubpathType.Polyline
                    && targetSubpaths[0].GetSubpathType() == SubpathType.Polyline)
                {
                    // merge the last polyline of the shape with the first polyline of the target
                    var shapePolyline = (IxtadorPolyline)shape.GetSubpath(shapeSubpaths.Count - 1);
                    var targetPolyline = (IxtadorPolyline)target.GetSubpath(0);
                    // ToList takes the target's points as a separate list before they are appended
                    // to the shape polyline. Example: shape points (0,0),(1,0) and target points
                    // (3,0),(4,0) become (0,0),(1,0),(3,0),(4,0), with the gap closed by the new
                    // segment (1,0)-(3,0).
                    shapePolyline.GetPoints().AddRange(targetPolyline.GetPoints().ToList());
                    shapeSubpaths[shapeSubpaths.Count - 1].Update(shapePolyline);
                    // The target's first polyline is removed because its points now sit in the
                    // shape polyline; keeping it would draw them twice.
                    targetSubpaths.RemoveAt(0);
                    subPaths.AddRange(shapeSubpaths);
                    subPaths.AddRange(targetSubpaths);

                    // The joined path is a fresh factory path whose StartPoint is a copy of the
                    // shape's, since the shape's subpaths come first.
                    rval = (IxtadorPath)IxtadorShapeFactory.Create(IxtadorShapeType.Path);
                    rval.StartPoint = new IxtadorPoint(shape.StartPoint);
                    rval.SetSubpaths(subPaths);
                }
                else if (shapeSubpaths[shapeSubpaths.Count - 1].GetSubpathType() == SubpathType.Polyline)
                {
                    // append the start of the target to the last polyline of the shape
                    var shapePolyline = (IxtadorPolyline)shape.GetSubpath(shapeSubpaths.Count - 1);
                    // Only the target's start point is added, giving one straight segment from the
                    // shape's end to the target. All of the target's subpaths follow unchanged.
                    shapePolyline.GetPoints().Add(new IxtadorPoint(target.StartPoint));
                    shapeSubpaths[shapeSubpaths.Count - 1].Update(shapePolyline);
                    subPaths.AddRange(shapeSubpaths);
                    subPaths.AddRange(targetSubpaths);

                    rval = (IxtadorPath)IxtadorShapeFactory.Create(IxtadorShapeType.Path);
                    rval.StartPoint = new IxtadorPoint(shape.StartPoint);
                    rval.SetSubpaths(subPaths);
                }
                else if (targetSubpaths[0].GetSubpathType() == SubpathType.Polyline)
                {
                    // prepend the end of the shape to the first polyline of the target
                    var targetPolyline = (IxtadorPolyline)target.GetSubpath(0);
                    // The shape's end point becomes the target polyline's new first vertex, so
                    // that polyline opens with a segment from the shape's end.
                    targetPolyline.GetPoints().Insert(0, new IxtadorPoint(shapeSubpaths[shapeSubpaths.Count - 1].EndPoint));
                    targetSubpaths[0].Update(targetPolyline);
                    subPaths.AddRange(shapeSubpaths);
                    subPaths.AddRange(targetSubpaths);

                    rval = (IxtadorPath)IxtadorShapeFactory.Create(IxtadorShapeType.Path);
                    rval.StartPoint = new IxtadorPoint(shape.StartPoint);
                    rval.SetSubpaths(subPaths);
                }
                else
                {
                    // bridge the shape and the target with a connecting line
                    path.Add(new IxtadorPoint(shapeSubpaths[shapeSubpaths.Count - 1].EndPoint));
                    path.Add(new IxtadorPoint(target.StartPoint));
                    // With neither end a polyline, a new two-point polyline from the shape's end
                    // to the target's start is placed between the two subpath lists.
                    var pline = new PolylineSubpath(path);
                    subPaths.AddRange(shapeSubpaths);
                    subPaths.Add(pline);
                    subPaths.AddRange(targetSubpaths);

                    rval = (IxtadorPath)IxtadorShapeFactory.Create(IxtadorShapeType.Path);
                    rval.StartPoint = new IxtadorPoint(shape.StartPoint);
                    rval.SetSubpaths(subPaths);
                }
            }

            // Stays null for options not accepted above.
            return rval;
        }

        /// <summary>
        /// Merges two elliptical arcs into one when they have equal radii, turn the same way, and
        /// meet within tolerance at the ends chosen by closingDirection. It returns a clone of
        /// shape with new start and sweep angles, or null when any check fails. The code treats a
        /// full turn as 360.
        /// </summary>
        private static IxtadorEllipticalArc ExtendArcBy(IxtadorEllipticalArc shape, IxtadorEllipticalArc target, float tolerance,
            ClosingDirection closingDirection)
        {
            IxtadorEllipticalArc rval = null;

            var shapeStartAngle = shape.StartAngle;
            var targetStartAngle = target.StartAngle;
            // targetAngle is the angle at which the target arc ends; only the Both case uses it.
            var targetAngle = target.StartAngle + target.SweepAngle;

            // first check for identity
            if (shape.Manipulator.ManipulatorType == target.Manipulator.ManipulatorType &&
                shape.MajorRadius == target.MajorRadius &&
                shape.MinorRadius == target.MinorRadius)
            {
                // The guard above compares manipulator type and both radii with exact float
                // equality and does not compare centers or rotations. Location enters only through
                // the endpoint distances below, which come from GetPointAtAngle at StartAngle and
                // at StartAngle + SweepAngle. Arcs failing the guard always yield null.
                var shapeStartPoint = GetPointAtAngle(shape, shape.StartAngle);
                var targetStartPoint = GetPointAtAngle(target, target.StartAngle);
                var shapeEndPoint = GetPointAtAngle(shape, shape.StartAngle + shape.SweepAngle);
                var targetEndPoint = GetPointAtAngle(target, target.StartAngle + target.SweepAngle);
                // diff holds the distance between whichever pair of endpoints the chosen direction
                // compares.
                var diff = 0.0f;
                // Both compares the two start points and requires opposite sweep signs. The result
                // starts at the target end angle with sweep shape - target. Example: shape +30
                // and target -20 give a sweep of 50.
                if (closingDirection == ClosingDirection.Both)
                {
                    diff = shapeStartPoint.DistanceFrom(targetStartPoint);
                    // A zero sweep on either arc makes the sign product 0, which fails both the <
                    // 0 and > 0 tests, so no merge happens.
                    if (MathUtilities.IsWithinTolerance(diff, 0f, tolerance) && shape.SweepAngle * target.SweepAngle < 0)
                    {
                        rval = (IxtadorEllipticalArc)shape.Clone();
                        rval.StartAngle = targetAngle;
                        rval.SweepAngle = shape.SweepAngle - target.SweepAngle;
                    }
                }
                else if (closingDirection == ClosingDirection.Head)
                {
                    // Head requires the shape's start to meet the target's end with sweeps of the
                    // same sign, so the target runs first. Example: target start 10, sweep 40 ends
                    // at 50; shape start 50, sweep 30 gives start 10, sweep 70.
                    diff = shapeStartPoint.DistanceFrom(targetEndPoint);
                    if (MathUtilities.IsWithinTolerance(diff, 0f, tolerance) && shape.SweepAngle * target.SweepAngle > 0)
                    {
                        rval = (IxtadorEllipticalArc)shape.Clone();
                        rval.StartAngle = targetStartAngle;
                        rval.SweepAngle = target.SweepAngle + shape.SweepAngle;
                    }
                }
                else if (closingDirection == ClosingDirection.Tail)
                {
                    // Tail requires the shape's end to meet the target's start with sweeps of the
                    // same sign, so the shape runs first. Example: shape start 0, sweep 30 and
                    // target start 30, sweep 20 give start 0, sweep 50.
                    diff = shapeEndPoint.DistanceFrom(targetStartPoint);
                    if (MathUtilities.IsWithinTolerance(diff, 0f, tolerance) && shape.SweepAngle * target.SweepAngle > 0)
                    {
                        rval = (IxtadorEllipticalArc)shape.Clone();
                        rval.StartAngle = shapeStartAngle;
                        rval.SweepAngle = shape.SweepAngle + target.SweepAngle;
                    }
                }
                else if (closingDirection == ClosingDirection.None)
                {
                    // None requires the two end points to meet with opposite sweeps, so the target
                    // is reversed onto the shape. Example: shape start 0, sweep 30 ends at 30;
                    // target start 50, sweep -20 also ends at 30; the result is start 0, sweep 30
                    // - (-20) = 50.
                    diff = shapeEndPoint.DistanceFrom(targetEndPoint);
                    if (MathUtilities.IsWithinTolerance(diff, 0f, tolerance) && shape.SweepAngle * target.SweepAngle < 0)
                    {
                        rval = (IxtadorEllipticalArc)shape.Clone();
                        rval.StartAngle = shapeStartAngle;
                        rval.SweepAngle = shape.SweepAngle - target.SweepAngle;
                    }
                }

                if (rval != null)
                {
                    //make sure that new sweep is not > 360
                    if (Math.Abs(rval.SweepAngle) > 360.0)
                    {
                        // A merged sweep beyond a full turn is kept only if its end lands within
                        // tolerance of the point one full turn from the start. Example: start 0,
                        // sweep 360.5 compares the points at 360.5 and 360. A sweep of exactly 360
                        // is not checked.
                        var pt1 = GetPointAtAngle(rval, rval.StartAngle + rval.SweepAngle);
                        var pt2 = GetPointAtAngle(rval, (float)(rval.StartAngle + 360.0));
                        var dist = pt1.DistanceFrom(pt2);
                        if (MathUtilities.IsWithinTolerance(dist, 0f, tolerance))
                        {
                            // consider as 360 if fits with in noise
                            rval.SweepAngle = 0f;
                            // Only Clockwise and CounterClockwise are swapped; any other
                            // manipulator type is left as it is.
                            if (rval.Manipulator.ManipulatorType == IxtadorManipulatorType.CounterClockwise)
                            {
                                rval.Manipulator = IxtadorManipulatorFactory.Create(IxtadorManipulatorType.Clockwise);
                            }
                            else if (rval.Manipulator.ManipulatorType == IxtadorManipulatorType.Clockwise)
                            {
                                rval.Manipulator = IxtadorManipulatorFactory.Create(IxtadorManipulatorType.CounterClockwise);
                            }
                        }
                        else
                        {
                            // An overlap past a full turn that does not close within tolerance is
                            // rejected.
                            rval = null;
                        }
                    }
                }
            }

            return rval;
        }

        /// <summary>
        /// Returns a copy of the arc with its start moved to newAngle and its sweep recomputed.
        /// With start true the arc still ends where it did; with start false it ends at its old
        /// start angle. The sign of the old sweep fixes the sign of the new one: a positive sweep
        /// yields a value in [0, 360), any other sweep a value in (-360, 0].
        /// </summary>
        private static IxtadorEllipticalArc ExtendBy(IxtadorEllipticalArc shape, float newAngle, bool start)
        {
            var rval = (IxtadorEllipticalArc)shape.Clone();
            bool clockwise = false;
            float endAngle;
            float startAngle;
            if (start)
            {
                // Both branches take the turning sense from the old sweep's sign; zero counts as
                // not clockwise.
                clockwise = rval.SweepAngle > 0.0f ? true : false;
                startAngle = MathUtilities.NormalizeAngle360(newAngle);
                endAngle = MathUtilities.NormalizeAngle360(rval.StartAngle + rval.SweepAngle);
            }
            else
            {
                clockwise = rval.SweepAngle > 0.0f ? true : false;
                startAngle = MathUtilities.NormalizeAngle360(newAngle);
                // With start false the old start angle becomes the end, so the result runs from
                // newAngle to where the arc used to begin.
                endAngle = MathUtilities.NormalizeAngle360(rval.StartAngle);
            }

            // take care of clockwise sweeps as comparison involves 
            // transition of 360 vs. 0;
            if (clockwise)
            {
                // Stepping down until end ≤ start and then up until end ≥ start leaves end in
                // [start, start + 360). Example: start 350, end 20 becomes 380, sweep 30; start
                // and end both 90 give sweep 0.
                while (endAngle > startAngle)
                {
                    endAngle -= 360.0f;
                }

                while (endAngle < startAngle)
                {
                    endAngle += 360.0f;
                }
            }
            else
            {
                // Mirror of the clockwise case: end finishes in (start - 360, start]. Example:
                // start 20, end 350 becomes -10, sweep -30.
                while (endAngle < startAngle)
                {
                    endAngle += 360.0f;
                }

                while (endAngle > startAngle)
                {
                    endAngle -= 360.0f;
                }
            }

            rval.StartAngle = startAngle;
            rval.SweepAngle = endAngle - startAngle;
            return rval;
        }

        /// <summary>
        /// Returns the angle of location as seen from the arc's center in a frame rotated by
        /// arc.Rotation. The value is in radians in [-π, π], straight from Math.Atan2, with no
        /// conversion to degrees.
        /// </summary>
        private static float GetCartesianAngle(IxtadorEllipticalArc arc, IxtadorPoint location)
        {
            float angle = 0.0f;
            // Math.Cos and Math.Sin read Rotation as radians.
            float cosTh = ((float)Math.Cos(arc.Rotation));
            float sinTh = ((float)Math.Sin(arc.Rotation));
            // x and y are the center-relative offsets rotated by Rotation, with the X offset
            // negated in the first component.
            var x = -(location.X - arc.Center.X) * cosTh + (location.Y - arc.Center.Y) * sinTh;
            var y = (location.X - arc.Center.X) * sinTh + (location.Y - arc.Center.Y) * cosTh;
            // Atan2 gets x as its first argument and y as its second, so the angle is measured
            // from the +y axis of this frame. Example: with Rotation 0, offset (0, 1) gives x 0, y
            // 1, angle 0; offset (1, 0) gives x -1, y 0, angle -π/2.
            angle = (float)Math.Atan2(x, y);
            return angle;
        }

        #endregion

        #endregion
    }
}
