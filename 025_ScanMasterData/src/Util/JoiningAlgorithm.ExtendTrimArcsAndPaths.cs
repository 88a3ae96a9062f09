/*
 * Joins a pair of shapes by extending or trimming them to where they intersect, for the pairs arc
 * and arc, line and path, and polyline and path, and returns the joined result as a path, or null
 * when no acceptable join exists. The arc and arc routine intersects the two arcs and keeps only
 * intersection points that lie within the closing tolerance of both endpoints chosen by the
 * closing type. It rebuilds both arcs to meet at each such point and keeps the candidate with the
 * smallest total length change, among those whose sweep changes stay within a quarter turn. The
 * line and path and the polyline and path routines use the path's first subpath for StartStart and
 * EndStart, or its last subpath for StartEnd and EndEnd. They hand the join of that one subpath to
 * the matching line or polyline helper and splice the result into a clone or a reversed copy of
 * the path. ChangedLengthOfShapes and EllipticalArcModificationCanBeAccepted are the scoring and
 * filtering steps used by the arc and arc routine.
 */
using Ixtador.Framework.Shapes;

using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// The JoiningAlgorithm class can be used in order to join two objects together.
    /// The join operation is performed by intersecting the two objects with the Intersection Algorithm
    /// and changing the stating points or end points of the objects according to the intersection points.
    /// If the two objects have common starting or ending point no changes are 
    /// made to either of the object parameters passed in to the function.
    /// If they don't have any common points, the operation basically extends the ends of the 
    ///	given two objects until they meet.
    /// These two objects should be a polyline, line or an elliptical arc.
    /// </summary>
    /// 
    public sealed partial class JoiningAlgorithm
    {
        #region Helper Functions for Joining Shapes

        #region Functions for Two Elliptical Arcs

        /// <summary>
        /// Finds the joined path of two Elliptical Arcs when user selects to extend them in order for them to form a closed shape if possible.
        /// </summary>
        /// <param name="ellipticalArc1">First Elliptical Arc to be considered</param>
        /// <param name="ellipticalArc2">Second Elliptical Arc to be considered</param>
        /// <param name="closingTolerance">If the gap can be closed, this function checks if the gap between end points of two elliptical arcs is less than this parameter</param>
        /// <param name="closingType">Parameter which will be passed into the intersection function if the gap is closable</param>
        /// <returns>The path shape containing two elliptical arcs if the closing operation is available and successful, null otherwise</returns>
        private static IxtadorPath FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(IxtadorEllipticalArc ellipticalArc1, IxtadorEllipticalArc ellipticalArc2, float closingTolerance, GapClosingTypeOfLineArc closingType)
        {
            // Collects the intersection parameters, which the loop below reads as angles on
            // ellipticalArc1; when the arcs do not intersect the list stays empty, the loop never
            // runs and the method returns null.
            List<float> intersectionParameterListEllipticalArc1 = new List<float>();
            // The intersection routine fills the list in place. When two entries give equal length
            // changes, the earlier entry wins, because the comparison further down is strict.
            EllipticalArcEllipticalArcIntersection(ellipticalArc1, ellipticalArc2, intersectionParameterListEllipticalArc1);

            //Initializing distance variables with 0 values 
            float distanceEllipticalArc1StartSelectPoint = 0f;
            // Holds whichever endpoint of the first arc the closing type selects: its start for
            // StartStart and StartEnd, and its end (StartAngle + SweepAngle) for EndStart and
            // EndEnd.
            IxtadorPoint ellipticalArc1Start = null;
            // Holds the endpoint of the second arc that the closing type selects: its start for
            // StartStart and EndStart, and its end (StartAngle + SweepAngle) for StartEnd and
            // EndEnd.
            IxtadorPoint selectedPointOnEllipticalArc2 = null;

            IxtadorEllipticalArc updatedEllipticalArc1 = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            IxtadorEllipticalArc updatedEllipticalArc2 = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);

            IxtadorEllipticalArc selectedEllipticalArc1WithoutTrim = null;
            IxtadorEllipticalArc modifiedEllipticalArc2WithoutTrim = null;

            IxtadorPath modifiedPathShape = null;
            // Best candidate found so far; it stays null unless some intersection passes both
            // tolerance tests and both quarter-turn checks, so null is the method's failure
            // result.
            IxtadorPath selectedModifiedWellCoupledPathShape = null;
            // Starts at float.MaxValue so the first accepted candidate always replaces it; every
            // later candidate must have a strictly smaller total length change.
            float chosenPathMinimumChangePerLength = float.MaxValue;

            // Each intersection is tried on its own: a fresh path is built for each one that
            // passes the tolerance tests, and only a clone of the best one is stored.
            for (int i = 0; i < intersectionParameterListEllipticalArc1.Count; i++)
            {
                float ellipticalArc1SelectedAngle = intersectionParameterListEllipticalArc1[i];
                // Coordinates of the intersection, evaluated on the first arc at its intersection
                // angle.
                IxtadorPoint selectedPointOnEllipticalArc1 = GetPointOfEllipticalArc(ellipticalArc1, ellipticalArc1SelectedAngle);

                // Angle of the same point measured on the second arc; the second arc is rebuilt at
                // this angle rather than at the first arc's angle.
                float closestPointOnBlueLineArc = GetAngleOfPointOfArc(ellipticalArc2, selectedPointOnEllipticalArc1);


                // The four branches differ only in which endpoints they compare with the
                // intersection and in the flag passed to GetUpdatedArc: true where that arc joins
                // at its start, false where it joins at its end. A closingType outside these four
                // builds nothing and leads to null.
                if (closingType == GapClosingTypeOfLineArc.StartStart)
                {
                    ellipticalArc1Start = GetPointOfEllipticalArc(ellipticalArc1, ellipticalArc1.StartAngle);
                    selectedPointOnEllipticalArc2 = GetPointOfEllipticalArc(ellipticalArc2, ellipticalArc2.StartAngle);

                    distanceEllipticalArc1StartSelectPoint = selectedPointOnEllipticalArc1.DistanceTo(ellipticalArc1Start);

                    // Both tests must pass: the intersection must lie within closingTolerance of
                    // the selected endpoint of the second arc and of the selected endpoint of the
                    // first arc. For example, with a tolerance of 0.5, distances of 0.3 and 0.4
                    // pass, while 0.3 and 0.6 skip this intersection.
                    if (selectedPointOnEllipticalArc1.DistanceTo(selectedPointOnEllipticalArc2) < closingTolerance && distanceEllipticalArc1StartSelectPoint < closingTolerance)
                    {
                        // A new path object is created for each passing intersection, so subpaths
                        // from an earlier candidate never accumulate in it.
                        modifiedPathShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);

                        // Rebuilds the first arc at the intersection angle; true is the flag these
                        // branches pass when the first arc joins at its start.
                        selectedEllipticalArc1WithoutTrim = GetUpdatedArc(ellipticalArc1, ellipticalArc1SelectedAngle, true);
                        updatedEllipticalArc1 = (IxtadorEllipticalArc)selectedEllipticalArc1WithoutTrim.Clone();
                        // The rebuilt arc is reversed by starting at its old end angle and
                        // negating the sweep; for example, start 0.5 with sweep 1.2 becomes start
                        // 1.7 with sweep -1.2, so the same curve is traversed the other way.
                        updatedEllipticalArc1.StartAngle = selectedEllipticalArc1WithoutTrim.StartAngle + selectedEllipticalArc1WithoutTrim.SweepAngle;
                        updatedEllipticalArc1.SweepAngle = -selectedEllipticalArc1WithoutTrim.SweepAngle;

                        // The path start point must match where the first subpath begins, so it is
                        // evaluated on the reversed arc at its new StartAngle.
                        modifiedPathShape.StartPointOfPath = GetPointOfEllipticalArc(updatedEllipticalArc1, updatedEllipticalArc1.StartAngle).Clone();

                        EllipticalArcSubpath ellipticalArcSubpath1 = new EllipticalArcSubpath(updatedEllipticalArc1);
                        // The first arc is added before the second, so the path runs along arc 1
                        // and then along arc 2.
                        modifiedPathShape.SubpathList.Add(ellipticalArcSubpath1);

                        // The second arc is not reversed; it is rebuilt at the angle found on it
                        // for the intersection point, with true because it joins at its start
                        // here.
                        modifiedEllipticalArc2WithoutTrim = GetUpdatedArc(ellipticalArc2, closestPointOnBlueLineArc, true);
                        updatedEllipticalArc2 = modifiedEllipticalArc2WithoutTrim;

                        EllipticalArcSubpath ellipticalArcSubpath2 = new EllipticalArcSubpath(updatedEllipticalArc2);
                        modifiedPathShape.SubpathList.Add(ellipticalArcSubpath2);

                        // Sum of the absolute length changes of both arcs against the originals; a
                        // smaller value means the join disturbed the shapes less.
                        float lengthChangePerTotalLength = ChangedLengthOfShapes(ellipticalArc1, ellipticalArc2, updatedEllipticalArc1, updatedEllipticalArc2);

                        // A candidate is kept only if neither arc's sweep moved by more than a
                        // quarter turn and its change beats the best so far. The first arc is
                        // compared in its reversed form, which the opposite-sign branch of
                        // EllipticalArcModificationCanBeAccepted is there to measure.
                        if (EllipticalArcModificationCanBeAccepted(ellipticalArc1, updatedEllipticalArc1) && EllipticalArcModificationCanBeAccepted(ellipticalArc2, updatedEllipticalArc2) && lengthChangePerTotalLength < chosenPathMinimumChangePerLength)
                        {
                            chosenPathMinimumChangePerLength = lengthChangePerTotalLength;
                            // Stores a clone, so the kept candidate is a separate object from the
                            // working path that the next iteration replaces.
                            selectedModifiedWellCoupledPathShape = (IxtadorPath)modifiedPathShape.Clone();
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.EndStart)
                {
                    // EndStart: the first arc joins at its end, computed as StartAngle +
                    // SweepAngle, and the second arc joins at its start.
                    ellipticalArc1Start = GetPointOfEllipticalArc(ellipticalArc1, ellipticalArc1.StartAngle + ellipticalArc1.SweepAngle);
                    selectedPointOnEllipticalArc2 = GetPointOfEllipticalArc(ellipticalArc2, ellipticalArc2.StartAngle);

                    distanceEllipticalArc1StartSelectPoint = selectedPointOnEllipticalArc1.DistanceTo(ellipticalArc1Start);

                    if (selectedPointOnEllipticalArc1.DistanceTo(selectedPointOnEllipticalArc2) < closingTolerance && distanceEllipticalArc1StartSelectPoint < closingTolerance)
                    {
                        modifiedPathShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);

                        // false, because here the first arc joins at its end side; the reversal
                        // that follows is the same as in the other branches.
                        selectedEllipticalArc1WithoutTrim = GetUpdatedArc(ellipticalArc1, ellipticalArc1SelectedAngle, false);
                        updatedEllipticalArc1 = (IxtadorEllipticalArc)selectedEllipticalArc1WithoutTrim.Clone();
                        updatedEllipticalArc1.StartAngle = selectedEllipticalArc1WithoutTrim.StartAngle + selectedEllipticalArc1WithoutTrim.SweepAngle;
                        updatedEllipticalArc1.SweepAngle = -selectedEllipticalArc1WithoutTrim.SweepAngle;

                        modifiedPathShape.StartPointOfPath = GetPointOfEllipticalArc(updatedEllipticalArc1, updatedEllipticalArc1.StartAngle).Clone();

                        EllipticalArcSubpath ellipticalArcSubpath1 = new EllipticalArcSubpath(updatedEllipticalArc1);
                        modifiedPathShape.SubpathList.Add(ellipticalArcSubpath1);

                        // The second arc still joins at its start, so true is passed.
                        modifiedEllipticalArc2WithoutTrim = GetUpdatedArc(ellipticalArc2, closestPointOnBlueLineArc, true);
                        updatedEllipticalArc2 = modifiedEllipticalArc2WithoutTrim;

                        EllipticalArcSubpath ellipticalArcSubpath2 = new EllipticalArcSubpath(updatedEllipticalArc2);
                        modifiedPathShape.SubpathList.Add(ellipticalArcSubpath2);

                        float lengthChangePerTotalLength = ChangedLengthOfShapes(ellipticalArc1, ellipticalArc2, updatedEllipticalArc1, updatedEllipticalArc2);

                        // Same acceptance rule as the StartStart branch: both quarter-turn checks
                        // and a strictly smaller length change.
                        if (EllipticalArcModificationCanBeAccepted(ellipticalArc1, updatedEllipticalArc1) && EllipticalArcModificationCanBeAccepted(ellipticalArc2, updatedEllipticalArc2) && lengthChangePerTotalLength < chosenPathMinimumChangePerLength)
                        {
                            chosenPathMinimumChangePerLength = lengthChangePerTotalLength;
                            selectedModifiedWellCoupledPathShape = (IxtadorPath)modifiedPathShape.Clone();
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.StartEnd)
                {
                    // StartEnd: the first arc joins at its start and the second arc at its end.
                    ellipticalArc1Start = GetPointOfEllipticalArc(ellipticalArc1, ellipticalArc1.StartAngle);
                    selectedPointOnEllipticalArc2 = GetPointOfEllipticalArc(ellipticalArc2, ellipticalArc2.StartAngle + ellipticalArc2.SweepAngle);

                    distanceEllipticalArc1StartSelectPoint = selectedPointOnEllipticalArc1.DistanceTo(ellipticalArc1Start);

                    if (selectedPointOnEllipticalArc1.DistanceTo(selectedPointOnEllipticalArc2) < closingTolerance && distanceEllipticalArc1StartSelectPoint < closingTolerance)
                    {
                        modifiedPathShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);

                        // true, because the first arc joins at its start side.
                        selectedEllipticalArc1WithoutTrim = GetUpdatedArc(ellipticalArc1, ellipticalArc1SelectedAngle, true);
                        updatedEllipticalArc1 = (IxtadorEllipticalArc)selectedEllipticalArc1WithoutTrim.Clone();
                        updatedEllipticalArc1.StartAngle = selectedEllipticalArc1WithoutTrim.StartAngle + selectedEllipticalArc1WithoutTrim.SweepAngle;
                        updatedEllipticalArc1.SweepAngle = -selectedEllipticalArc1WithoutTrim.SweepAngle;

                        modifiedPathShape.StartPointOfPath = GetPointOfEllipticalArc(updatedEllipticalArc1, updatedEllipticalArc1.StartAngle).Clone();

                        EllipticalArcSubpath ellipticalArcSubpath1 = new EllipticalArcSubpath(updatedEllipticalArc1);
                        modifiedPathShape.SubpathList.Add(ellipticalArcSubpath1);

                        // false, because the second arc joins at its end (StartAngle +
                        // SweepAngle).
                        modifiedEllipticalArc2WithoutTrim = GetUpdatedArc(ellipticalArc2, closestPointOnBlueLineArc, false);
                        updatedEllipticalArc2 = modifiedEllipticalArc2WithoutTrim;

                        EllipticalArcSubpath ellipticalArcSubpath2 = new EllipticalArcSubpath(updatedEllipticalArc2);
                        modifiedPathShape.SubpathList.Add(ellipticalArcSubpath2);

                        // The same score as in the other branches, held under a different local
                        // name.
                        float changeRateOfTotalLength = ChangedLengthOfShapes(ellipticalArc1, ellipticalArc2, updatedEllipticalArc1, updatedEllipticalArc2);

                        if (EllipticalArcModificationCanBeAccepted(ellipticalArc1, updatedEllipticalArc1) && EllipticalArcModificationCanBeAccepted(ellipticalArc2, updatedEllipticalArc2) && changeRateOfTotalLength < chosenPathMinimumChangePerLength)
                        {
                            chosenPathMinimumChangePerLength = changeRateOfTotalLength;
                            selectedModifiedWellCoupledPathShape = (IxtadorPath)modifiedPathShape.Clone();
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.EndEnd)
                {
                    // EndEnd: both arcs join at their ends.
                    ellipticalArc1Start = GetPointOfEllipticalArc(ellipticalArc1, ellipticalArc1.StartAngle + ellipticalArc1.SweepAngle);
                    selectedPointOnEllipticalArc2 = GetPointOfEllipticalArc(ellipticalArc2, ellipticalArc2.StartAngle + ellipticalArc2.SweepAngle);

                    distanceEllipticalArc1StartSelectPoint = selectedPointOnEllipticalArc1.DistanceTo(ellipticalArc1Start);

                    if (selectedPointOnEllipticalArc1.DistanceTo(selectedPointOnEllipticalArc2) < closingTolerance && distanceEllipticalArc1StartSelectPoint < closingTolerance)
                    {
                        modifiedPathShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);

                        // false, because the first arc joins at its end side.
                        selectedEllipticalArc1WithoutTrim = GetUpdatedArc(ellipticalArc1, ellipticalArc1SelectedAngle, false);
                        updatedEllipticalArc1 = (IxtadorEllipticalArc)selectedEllipticalArc1WithoutTrim.Clone();
                        updatedEllipticalArc1.StartAngle = selectedEllipticalArc1WithoutTrim.StartAngle + selectedEllipticalArc1WithoutTrim.SweepAngle;
                        updatedEllipticalArc1.SweepAngle = -selectedEllipticalArc1WithoutTrim.SweepAngle;

                        modifiedPathShape.StartPointOfPath = GetPointOfEllipticalArc(updatedEllipticalArc1, updatedEllipticalArc1.StartAngle).Clone();

                        EllipticalArcSubpath ellipticalArcSubpath1 = new EllipticalArcSubpath(updatedEllipticalArc1);
                        modifiedPathShape.SubpathList.Add(ellipticalArcSubpath1);

                        // false again, because the second arc also joins at its end side.
                        modifiedEllipticalArc2WithoutTrim = GetUpdatedArc(ellipticalArc2, closestPointOnBlueLineArc, false);
                        updatedEllipticalArc2 = modifiedEllipticalArc2WithoutTrim;

                        EllipticalArcSubpath ellipticalArcSubpath2 = new EllipticalArcSubpath(updatedEllipticalArc2);
                        modifiedPathShape.SubpathList.Add(ellipticalArcSubpath2);

                        float lengthChangePerTotalLength = ChangedLengthOfShapes(ellipticalArc1, ellipticalArc2, updatedEllipticalArc1, updatedEllipticalArc2);

                        if (EllipticalArcModificationCanBeAccepted(ellipticalArc1, updatedEllipticalArc1) && EllipticalArcModificationCanBeAccepted(ellipticalArc2, updatedEllipticalArc2) && lengthChangePerTotalLength < chosenPathMinimumChangePerLength)
                        {
                            chosenPathMinimumChangePerLength = lengthChangePerTotalLength;
                            selectedModifiedWellCoupledPathShape = (IxtadorPath)modifiedPathShape.Clone();
                        }
                    }
                }
            }

            // Null when the arcs did not intersect, when no intersection lay within tolerance of
            // both selected endpoints, when every candidate failed a quarter-turn check, or when
            // closingType matched no branch.
            return selectedModifiedWellCoupledPathShape;
        }

        /// <summary>
        /// Calculates the total change in length of the two shapes compared to their original lengths.
        /// </summary>
        /// <param name="shape1">Original first shape</param>
        /// <param name="shape2">Original second shape</param>
        /// <param name="modifiedShape1">Changed first shape</param>
        /// <param name="modifiedShape2">Changed second shape</param>
        /// <returns>
        /// The sum of the absolute length changes of the two shapes
        /// </returns>
        private static float ChangedLengthOfShapes(IxtadorShape shape1, IxtadorShape shape2, IxtadorShape modifiedShape1, IxtadorShape modifiedShape2)
        {
            // The parameters are typed as IxtadorShape and each length comes from the framework's
            // length helper, so the comparison is not written for arcs alone.
            float shape1TotalLength = Ixtador.Framework.Util.PathTextUtil.FindLengthOfShape(shape1);
            float modifiedShape1TotalLength = Ixtador.Framework.Util.PathTextUtil.FindLengthOfShape(modifiedShape1);
            float shape2TotalLength = Ixtador.Framework.Util.PathTextUtil.FindLengthOfShape(shape2);
            float modifiedShape2TotalLength = Ixtador.Framework.Util.PathTextUtil.FindLengthOfShape(modifiedShape2);

            // Absolute values stop a trim on one shape from cancelling an extension on the other:
            // arc 1 going from 10 to 12 and arc 2 from 8 to 7 gives 2 + 1 = 3, not 2 - 1 = 1. The
            // result is a length, not divided by any total.
            return Math.Abs(shape1TotalLength - modifiedShape1TotalLength) + Math.Abs(shape2TotalLength - modifiedShape2TotalLength);
        }

        /// <summary>
        /// If the change between the selected elliptical arc and the modified version of it is more than the quarter of of circle, the change should be disregarded (not accepted)
        /// </summary>
        /// <param name="ellipticalArc">Original elliptical arc</param>
        /// <param name="modifiedEllipticalArc">Modified elliptical arc</param>
        /// <returns>
        /// Returns true if the change is less than or equal to quarter of the circle, false otherwise
        /// </returns>
        private static bool EllipticalArcModificationCanBeAccepted(IxtadorEllipticalArc ellipticalArc, IxtadorEllipticalArc modifiedEllipticalArc)
        {
            // Starts as accepted; only the single threshold test below can reject the change.
            bool canBeAccepted = true;
            float difference = 0f;

            // Same sign, with zero counted as positive: both sweeps run the same way and their
            // plain difference is the change; for example, 1.0 becoming 1.4 gives 0.4.
            if ((ellipticalArc.SweepAngle >= 0 && modifiedEllipticalArc.SweepAngle >= 0) || (ellipticalArc.SweepAngle < 0 && modifiedEllipticalArc.SweepAngle < 0))
            {
                difference = modifiedEllipticalArc.SweepAngle - ellipticalArc.SweepAngle;
            }
            else
            {
                // Opposite signs: the modified arc runs the other way, as the reversed first arc
                // does in the arc and arc join, so adding the sweeps compares their magnitudes.
                // For example, an original 1.0 against a modified -1.2 gives -0.2, a change of
                // 0.2.
                difference = modifiedEllipticalArc.SweepAngle + ellipticalArc.SweepAngle;
            }

            // The threshold is Math.PI / 2 and only a strictly larger change rejects, so a change
            // of exactly a quarter turn is accepted; for example, 1.0 becoming 2.8 gives 1.8,
            // which is above 1.5708 and is rejected.
            if (Math.Abs(difference) > Math.PI / 2)
            {
                canBeAccepted = false;
            }

            return canBeAccepted;
        }
        #endregion

        #region Functions for Line with Other Shape Types

        /// <summary>
        /// Finds the joined path of a Line and a Path when user selects to extend them in order for them to form a closed shape if possible.
        /// </summary>
        /// <param name="line">Line which is one of the shapes of the operation</param>
        /// <param name="path">Path which is one of the shapes of the operation</param>
        /// <param name="closingTolerance">If the gap can be closed, this function checks if the gap between end points of line and firsts subpath of the path is less than this parameter</param>
        /// <param name="conflictDataInfo">Parameter which is used in Joining Operation if the gap can not be closed, containing the new points to be changed on the passed shapes</param>
        /// <param name="closingType">Parameter which will be passed into the intersection function if the gap is closable</param>
        /// <returns>The path shape containing line and path if the closing operation is available and successful, null otherwise</returns>
        private static IxtadorPath FindPathShapeOfLinePathExtendTrimOption(IxtadorLine line, IxtadorPath path, float closingTolerance, JoinConflictDataInfo conflictDataInfo, GapClosingTypeOfLineArc closingType)
        {
            // Stays null unless the chosen end subpath is a polyline or an elliptical arc and the
            // delegated join succeeds; an empty path or any other subpath type also gives null.
            IxtadorPath pathWithNewFirstSubPath = null;
            // Only read from the input path; every change below is applied to the object returned
            // by path.Clone() or GetReversedPath(path).
            IList<Subpath> subPaths = path.SubpathList;

            // Guards the index 0 and Count - 1 reads below against a path with no subpaths.
            if (subPaths.Count > 0)
            {
                // StartStart and EndStart join at the path's start, so they work on the first
                // subpath; StartEnd and EndEnd join at its end and work on the last subpath.
                if (closingType == GapClosingTypeOfLineArc.StartStart)
                {
                    if (subPaths[0].SubpathType == SubpathType.Polyline)
                    {
                        // The subpath is taken out as a standalone polyline so that the line and
                        // polyline routine can do the join; the closing type is passed on
                        // unchanged.
                        IxtadorPolyline polylineSubPath = (IxtadorPolyline)FindShapeOfSubPath(path, 0);

                        IxtadorPolyline polylineShape = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polylineSubPath, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.StartStart);

                        // A result without vertices counts as failure, because the new path start
                        // point is read from its first vertex.
                        if (polylineShape != null && polylineShape.Vertices.Count > 0)
                        {
                            pathWithNewFirstSubPath = (IxtadorPath)path.Clone();
                            // The path start is reset to the joined polyline's first vertex so
                            // that it agrees with the replaced first subpath.
                            pathWithNewFirstSubPath.StartPointOfPath = polylineShape.Vertices[0].Clone();
                            // Only the shape of the first subpath is swapped; the other subpaths
                            // keep their order.
                            pathWithNewFirstSubPath.SubpathList[0].SetShape(polylineShape);
                        }
                    }
                    else if (subPaths[0].SubpathType == SubpathType.EllipticalArc)
                    {
                        // For an elliptical arc subpath, the line and arc routine returns a whole
                        // path instead of a single shape, and conflictDataInfo is not passed to
                        // it.
                        IxtadorEllipticalArc ellipticalArcSubPath = (IxtadorEllipticalArc)FindShapeOfSubPath(path, 0);
                        IxtadorPath pathShape = FindPathShapeOfLineEllipticalArcExtendTrimOption(line, ellipticalArcSubPath, closingTolerance, GapClosingTypeOfLineArc.StartStart);

                        if (pathShape != null)
                        {
                            pathWithNewFirstSubPath = (IxtadorPath)path.Clone();

                            // The original first subpath is removed and replaced by every subpath
                            // of the joined path, so the count can grow; for example, a path of 3
                            // subpaths whose joined result holds 2 ends up with 4.
                            pathWithNewFirstSubPath.SubpathList.RemoveAt(0);

                            // The start point comes from the joined path, because its first
                            // subpath now leads the combined path.
                            pathWithNewFirstSubPath.StartPointOfPath = pathShape.StartPointOfPath.Clone();
                            pathWithNewFirstSubPath.InsertSubpaths(0, pathShape.SubpathList);
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.StartEnd)
                {
                    // StartEnd works on the last subpath, where the path ends.
                    if (subPaths[subPaths.Count - 1].SubpathType == SubpathType.Polyline)
                    {
                        IxtadorPolyline polylineSubPath = (IxtadorPolyline)FindShapeOfSubPath(path, subPaths.Count - 1);

                        // Same polyline join as above, with StartEnd passed on so the helper uses
                        // the matching endpoints.
                        IxtadorPolyline polylineShape = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polylineSubPath, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.StartEnd);

                        if (polylineShape != null && polylineShape.Vertices.Count > 0)
                        {
                            // The path is reversed before splicing; the code then writes the
                            // joined shape into index 0, so the former last subpath takes the
                            // place of the first one.
                            pathWithNewFirstSubPath = GetReversedPath(path);

                            pathWithNewFirstSubPath.StartPointOfPath = polylineShape.Vertices[0].Clone();
                            pathWithNewFirstSubPath.SubpathList[0].SetShape(polylineShape);
                        }
                    }
                    else if (subPaths[subPaths.Count - 1].SubpathType == SubpathType.EllipticalArc)
                    {
                        IxtadorEllipticalArc ellipticalArcSubPath = (IxtadorEllipticalArc)FindShapeOfSubPath(path, subPaths.Count - 1);
                        // Same line and arc join, on the path's last subpath, with StartEnd passed
                        // on.
                        IxtadorPath pathShape = FindPathShapeOfLineEllipticalArcExtendTrimOption(line, ellipticalArcSubPath, closingTolerance, GapClosingTypeOfLineArc.StartEnd);

                        if (pathShape != null)
                        {
                            pathWithNewFirstSubPath = GetReversedPath(path);

                            // Setting the start point before or after RemoveAt gives the same
                            // result, because the two steps touch different members.
                            pathWithNewFirstSubPath.StartPointOfPath = pathShape.StartPointOfPath.Clone();

                            // Removes index 0 of the reversed copy and inserts every subpath of
                            // the joined path in its place.
                            pathWithNewFirstSubPath.SubpathList.RemoveAt(0);
                            pathWithNewFirstSubPath.InsertSubpaths(0, pathShape.SubpathList);
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.EndStart)
                {
                    // EndStart is handled like StartStart on the first subpath and a clone of the
                    // path; only the closing type passed on differs.
                    if (subPaths[0].SubpathType == SubpathType.Polyline)
                    {
                        IxtadorPolyline polylineSubPath = (IxtadorPolyline)FindShapeOfSubPath(path, 0);

                        IxtadorPolyline polylineShape = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polylineSubPath, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndStart);

                        if (polylineShape != null && polylineShape.Vertices.Count > 0)
                        {
                            pathWithNewFirstSubPath = (IxtadorPath)path.Clone();
                            pathWithNewFirstSubPath.StartPointOfPath = polylineShape.Vertices[0].Clone();
                            pathWithNewFirstSubPath.SubpathList[0].SetShape(polylineShape);
                        }
                    }
                    else if (subPaths[0].SubpathType == SubpathType.EllipticalArc)
                    {
                        IxtadorEllipticalArc ellipticalArcSubPath = (IxtadorEllipticalArc)FindShapeOfSubPath(path, 0);
                        IxtadorPath pathShape = FindPathShapeOfLineEllipticalArcExtendTrimOption(line, ellipticalArcSubPath, closingTolerance, GapClosingTypeOfLineArc.EndStart);

                        if (pathShape != null)
                        {
                            // A clone, not a reversed copy, because the join is at the path's
                            // start, where the first subpath already sits.
                            pathWithNewFirstSubPath = (IxtadorPath)path.Clone();

                            pathWithNewFirstSubPath.SubpathList.RemoveAt(0);

                            pathWithNewFirstSubPath.StartPointOfPath = pathShape.StartPointOfPath.Clone();
                            pathWithNewFirstSubPath.InsertSubpaths(0, pathShape.SubpathList);
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.EndEnd)
                {
                    // EndEnd mirrors StartEnd: it works on the last subpath and splices into a
                    // reversed copy.
                    if (subPaths[subPaths.Count - 1].SubpathType == SubpathType.Polyline)
                    {
                        IxtadorPolyline polylineSubPath = (IxtadorPolyline)FindShapeOfSubPath(path, subPaths.Count - 1);

                        IxtadorPolyline polylineShape = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polylineSubPath, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndEnd);

                        if (polylineShape != null && polylineShape.Vertices.Count > 0)
                        {
                            // Reversed so that the joined subpath can be written at index 0, as in
                            // the StartEnd branch.
                            pathWithNewFirstSubPath = GetReversedPath(path);

                            pathWithNewFirstSubPath.StartPointOfPath = polylineShape.Vertices[0].Clone();
                            pathWithNewFirstSubPath.SubpathList[0].SetShape(polylineShape);
                        }
                    }
                    else if (subPaths[subPaths.Count - 1].SubpathType == SubpathType.EllipticalArc)
                    {
                        IxtadorEllipticalArc ellipticalArcSubPath = (IxtadorEllipticalArc)FindShapeOfSubPath(path, subPaths.Count - 1);
                        IxtadorPath pathShape = FindPathShapeOfLineEllipticalArcExtendTrimOption(line, ellipticalArcSubPath, closingTolerance, GapClosingTypeOfLineArc.EndEnd);

                        if (pathShape != null)
                        {
                            // The reversed copy gets the joined path's start point, and its index
                            // 0 is replaced by the joined subpaths.
                            pathWithNewFirstSubPath = GetReversedPath(path);

                            pathWithNewFirstSubPath.StartPointOfPath = pathShape.StartPointOfPath.Clone();

                            pathWithNewFirstSubPath.SubpathList.RemoveAt(0);
                            pathWithNewFirstSubPath.InsertSubpaths(0, pathShape.SubpathList);
                        }
                    }
                }
            }

            // Null means that no join was made at the selected end of the path.
            return pathWithNewFirstSubPath;
        }

        /// <summary>
        /// Finds the joined path of a polyline and a path when user selects to extend them in order for them to form a closed shape if possible.
        /// </summary>
        /// <param name="polyline">Polyline which is one of the shapes of the operation</param>
        /// <param name="path">Path which is one of the shapes of the operation</param>
        /// <param name="closingTolerance">If the gap can be closed, this function checks if the gap between end points of polyline and firsts subpath of the path is less than this parameter</param>
        /// <param name="conflictDataInfo">Parameter which is used in Joining Operation if the gap can not be closed, containing the new points to be changed on the passed shapes</param>
        /// <param name="closingType">Parameter which will be passed into the intersection function if the gap is closable</param>
        /// <returns>The path shape containing polyline and path if the closing operation is available and successful, null otherwise</returns>
        private static IxtadorPath FindPathShapeOfPolylinePathExtendTrimOption(IxtadorPolyline polyline, IxtadorPath path, float closingTolerance, JoinConflictDataInfo conflictDataInfo, GapClosingTypeOfLineArc closingType)
        {
            // Same structure as the line and path routine, with the polyline and polyline and the
            // polyline and arc helpers in place of the line ones.
            IxtadorPath pathWithNewFirstSubPath = null;
            IList<Subpath> subPaths = path.SubpathList;

            // An empty path skips every branch and returns null.
            if (subPaths.Count > 0)
            {
                if (closingType == GapClosingTypeOfLineArc.StartStart)
                {
                    if (subPaths[0].SubpathType == SubpathType.Polyline)
                    {
                        IxtadorPolyline polylineSubPath = (IxtadorPolyline)FindShapeOfSubPath(path, 0);

                        // The subpath is joined with the polyline by the polyline and polyline
                        // routine, which receives conflictDataInfo and the closing type.
                        IxtadorPolyline polylineShape = FindPolylineShapeOfPolylinePolylineExtendTrimOption(polyline, polylineSubPath, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.StartStart);

                        // A result without vertices counts as failure, because the new start point
                        // is read from its first vertex.
                        if (polylineShape != null && polylineShape.Vertices.Count > 0)
                        {
                            pathWithNewFirstSubPath = (IxtadorPath)path.Clone();
                            pathWithNewFirstSubPath.StartPointOfPath = polylineShape.Vertices[0].Clone();
                            pathWithNewFirstSubPath.SubpathList[0].SetShape(polylineShape);
                        }
                    }
                    else if (subPaths[0].SubpathType == SubpathType.EllipticalArc)
                    {
                        IxtadorEllipticalArc ellipticalArcSubPath = (IxtadorEllipticalArc)FindShapeOfSubPath(path, 0);
                        // For an arc subpath, the polyline and arc routine returns a whole path,
                        // and conflictDataInfo is not passed on.
                        IxtadorPath pathShape = FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, ellipticalArcSubPath, closingTolerance, GapClosingTypeOfLineArc.StartStart);

                        if (pathShape != null)
                        {
                            pathWithNewFirstSubPath = (IxtadorPath)path.Clone();

                            // The original first subpath is removed so the joined path's subpaths
                            // can be inserted in its place at index 0.
                            pathWithNewFirstSubPath.SubpathList.RemoveAt(0);

                            pathWithNewFirstSubPath.StartPointOfPath = pathShape.StartPointOfPath.Clone();
                            pathWithNewFirstSubPath.InsertSubpaths(0, pathShape.SubpathList);
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.StartEnd)
                {
                    // StartEnd works on the last subpath, where the path ends.
                    if (subPaths[subPaths.Count - 1].SubpathType == SubpathType.Polyline)
                    {
                        IxtadorPolyline polylineSubPath = (IxtadorPolyline)FindShapeOfSubPath(path, subPaths.Count - 1);

                        IxtadorPolyline polylineShape = FindPolylineShapeOfPolylinePolylineExtendTrimOption(polyline, polylineSubPath, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.StartEnd);

                        if (polylineShape != null && polylineShape.Vertices.Count > 0)
                        {
                            // Reversed so that the joined polyline can be written at index 0, in
                            // the place of the former last subpath.
                            pathWithNewFirstSubPath = GetReversedPath(path);
                            pathWithNewFirstSubPath.StartPointOfPath = polylineShape.Vertices[0].Clone();
                            pathWithNewFirstSubPath.SubpathList[0].SetShape(polylineShape);
                        }
                    }
                    else if (subPaths[subPaths.Count - 1].SubpathType == SubpathType.EllipticalArc)
                    {
                        IxtadorEllipticalArc ellipticalArcSubPath = (IxtadorEllipticalArc)FindShapeOfSubPath(path, subPaths.Count - 1);
                        IxtadorPath pathShape = FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, ellipticalArcSubPath, closingTolerance, GapClosingTypeOfLineArc.StartEnd);

                        if (pathShape != null)
                        {
                            // Same reversed splice for an elliptical arc last subpath.
                            pathWithNewFirstSubPath = GetReversedPath(path);

                            pathWithNewFirstSubPath.StartPointOfPath = pathShape.StartPointOfPath.Clone();

                            pathWithNewFirstSubPath.SubpathList.RemoveAt(0);
                            pathWithNewFirstSubPath.InsertSubpaths(0, pathShape.SubpathList);
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.EndStart)
                {
                    // EndStart uses the first subpath and a plain clone, like StartStart; only the
                    // closing type passed on differs.
                    if (subPaths[0].SubpathType == SubpathType.Polyline)
                    {
                        IxtadorPolyline polylineSubPath = (IxtadorPolyline)FindShapeOfSubPath(path, 0);

                        IxtadorPolyline polylineShape = FindPolylineShapeOfPolylinePolylineExtendTrimOption(polyline, polylineSubPath, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndStart);

                        if (polylineShape != null && polylineShape.Vertices.Count > 0)
                        {
                            pathWithNewFirstSubPath = (IxtadorPath)path.Clone();
                            pathWithNewFirstSubPath.StartPointOfPath = polylineShape.Vertices[0].Clone();
                            pathWithNewFirstSubPath.SubpathList[0].SetShape(polylineShape);
                        }
                    }
                    else if (subPaths[0].SubpathType == SubpathType.EllipticalArc)
                    {
                        IxtadorEllipticalArc ellipticalArcSubPath = (IxtadorEllipticalArc)FindShapeOfSubPath(path, 0);
                        IxtadorPath pathShape = FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, ellipticalArcSubPath, closingTolerance, GapClosingTypeOfLineArc.EndStart);

                        if (pathShape != null)
                        {
                            // A plain clone, because the join is at the path's start.
                            pathWithNewFirstSubPath = (IxtadorPath)path.Clone();

                            pathWithNewFirstSubPath.SubpathList.RemoveAt(0);

                            pathWithNewFirstSubPath.StartPointOfPath = pathShape.StartPointOfPath.Clone();
                            pathWithNewFirstSubPath.InsertSubpaths(0, pathShape.SubpathList);
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.EndEnd)
                {
                    // EndEnd works on the last subpath through a reversed copy, like StartEnd.
                    if (subPaths[subPaths.Count - 1].SubpathType == SubpathType.Polyline)
                    {
                        IxtadorPolyline polylineSubPath = (IxtadorPolyline)FindShapeOfSubPath(path, subPaths.Count - 1);

                        IxtadorPolyline polylineShape = FindPolylineShapeOfPolylinePolylineExtendTrimOption(polyline, polylineSubPath, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndEnd);

                        if (polylineShape != null && polylineShape.Vertices.Count > 0)
                        {
                            // The reversed copy's index 0 receives the joined polyline, and the
                            // start point follows its first vertex.
                            pathWithNewFirstSubPath = GetReversedPath(path);
                            pathWithNewFirstSubPath.StartPointOfPath = polylineShape.Vertices[0].Clone();
                            pathWithNewFirstSubPath.SubpathList[0].SetShape(polylineShape);
                        }
                    }
                    else if (subPaths[subPaths.Count - 1].SubpathType == SubpathType.EllipticalArc)
                    {
                        IxtadorEllipticalArc ellipticalArcSubPath = (IxtadorEllipticalArc)FindShapeOfSubPath(path, subPaths.Count - 1);
                        IxtadorPath pathShape = FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, ellipticalArcSubPath, closingTolerance, GapClosingTypeOfLineArc.EndEnd);

                        if (pathShape != null)
                        {
                            // The reversed copy gets the joined path's start point before its
                            // index 0 is replaced.
                            pathWithNewFirstSubPath = GetReversedPath(path);

                            pathWithNewFirstSubPath.StartPointOfPath = pathShape.StartPointOfPath.Clone();

                            pathWithNewFirstSubPath.SubpathList.RemoveAt(0);
                            pathWithNewFirstSubPath.InsertSubpaths(0, pathShape.SubpathList);
                        }
                    }
                }
            }

            // Null when the path is empty, the selected subpath is neither a polyline nor an
            // elliptical arc, or the delegated join failed.
            return pathWithNewFirstSubPath;
        }
        #endregion
        #endregion
    }
}
