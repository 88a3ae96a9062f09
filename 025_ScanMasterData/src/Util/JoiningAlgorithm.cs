/*
 * Joins pairs of open shapes end to end and tracks where elevation and laser settings disagree
 * across each join. JoinTwoShapes handles null operands and dispatches on the first shape's type.
 * JoinPolylineWithShape dispatches again on the second shape's type, and the polyline-polyline
 * case builds a new vertex list from both inputs. All helpers share one JoinConflictDataInfo.
 * UpdateCurrentJoiningInfo (or its self-join variant) fills the per-end laser properties of the
 * two operands, UpdateConflictedLaserInfo reads them to set the result's ends and record a
 * conflict, and UpdateResultedData and AddResultedData fold the per-join lists and ref flags into
 * the final conflict info and the result list.
 */
using Ixtador.Framework.Algorithms; 


using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Laser;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScanMaster.Data.Util
{
    public sealed partial class JoiningAlgorithm
    {
        /// <summary>
        /// Private constructor, so the class cannot be instantiated; every member in this part is
        /// static and works on the state passed in.
        /// </summary>
        private JoiningAlgorithm()
        { 
        }

        /// <summary>
        /// Copies the elevation and laser settings chosen in the final conflict info back onto the
        /// current one, so the next join starts from the decided values.
        /// </summary>
        private static void UpdateCurrentShapeElevationAndLaserInfo(JoinConflictDataInfo currentConflictDataInfo, JoinConflictDataInfo finalConflictDataInfo)
        {
            currentConflictDataInfo.ElevationInfo.OverrideElevation = finalConflictDataInfo.ElevationInfo.OverrideElevation;
            currentConflictDataInfo.ElevationInfo.Elevation = finalConflictDataInfo.ElevationInfo.Elevation;
            currentConflictDataInfo.LaserInfo.CanCheckForParentLaserProperties = finalConflictDataInfo.LaserInfo.CanCheckForParentLaserProperties;
            // Only CommonLaserProperties goes through Clone; the override value and the scan image
            // below are assigned directly.
            currentConflictDataInfo.LaserInfo.CommonLaserProperties = finalConflictDataInfo.LaserInfo.CommonLaserProperties.Clone();
             currentConflictDataInfo.LaserInfo.OverrideLaserProperties = finalConflictDataInfo.LaserInfo.OverrideLaserProperties;
            currentConflictDataInfo.LaserInfo.ScanImage = finalConflictDataInfo.LaserInfo.ScanImage;
        }

        /// <summary>
        /// Clears the four per-join lists only; elevation values, laser settings and the joining
        /// infos are left as they are, so this must not be used to forget a previous result shape.
        /// </summary>
        private static void ResetCurrentConflictDataInfo(JoinConflictDataInfo currentConflictDataInfo)
        {
            currentConflictDataInfo.ConflictedIntersectionPointList.Clear();
            currentConflictDataInfo.ConflictedShapeEdgeList.Clear();
            currentConflictDataInfo.ElevationInfo.CurrentElevationList.Clear();
            currentConflictDataInfo.LaserInfo.CurrentLaserPropertyList.Clear();
        }

        /// <summary>
        /// Wraps one finished shape with the conflict flags gathered for it and appends it to the
        /// caller's list. The flags are read before ResetResultedData clears them through ref, so
        /// the next result shape starts unconflicted.
        /// </summary>
        private static void AddResultedData
            (
             IxtadorShape resultedShape,
             ref bool elevationConfictedInResultShape,
             ref bool laserConfictedInResultShape,
             IList<JoinResultShapeData> resultDataList
            )
        {
            JoinResultShapeData currentResultData = new JoinResultShapeData(resultedShape);
            currentResultData.IsElevationConflicted = elevationConfictedInResultShape;
            currentResultData.IsLaserPropertyConflicted = laserConfictedInResultShape;
            resultDataList.Add(currentResultData);
            ResetResultedData(ref elevationConfictedInResultShape, ref laserConfictedInResultShape);
        }

        /// <summary>
        /// Merges the per-join conflict state into the final conflict info. The flags are only ever
        /// raised here, never cleared. The final lists keep just the first conflicting value ever
        /// seen. For example, current elevations [5, 7] with an empty final list leave the final
        /// list as [5], and a later call with [9] leaves it at [5].
        /// </summary>
        private static void UpdateResultedData
            (
             JoinConflictDataInfo currentConflictDataInfo,
             ref bool elevationConfictedInResultShape,
             ref bool laserConfictedInResultShape,
             JoinConflictDataInfo finalElevationInfo
             )
        {
            if (currentConflictDataInfo.ElevationInfo.CurrentElevationList.Count > 0)
            {
                elevationConfictedInResultShape = true;
                if (finalElevationInfo.ElevationInfo.CurrentElevationList.Count == 0)
                {
                    finalElevationInfo.ElevationInfo.CurrentElevationList.Add(currentConflictDataInfo.ElevationInfo.CurrentElevationList[0]);
                }
            }
            if (currentConflictDataInfo.LaserInfo.CurrentLaserPropertyList.Count > 0)
            {
                laserConfictedInResultShape = true;
                if (finalElevationInfo.LaserInfo.CurrentLaserPropertyList.Count == 0)
                {
                    finalElevationInfo.LaserInfo.CurrentLaserPropertyList.Add(currentConflictDataInfo.LaserInfo.CurrentLaserPropertyList[0]);
                }
            }
            
            // Edges and intersection points are carried over only when this join produced an
            // elevation or laser conflict; otherwise the current lists are dropped without being
            // merged.
            if (currentConflictDataInfo.ElevationInfo.CurrentElevationList.Count > 0 ||
                currentConflictDataInfo.LaserInfo.CurrentLaserPropertyList.Count >0)
            {
                finalElevationInfo.ConflictedShapeEdgeList.AddRange(currentConflictDataInfo.ConflictedShapeEdgeList);
                finalElevationInfo.ConflictedIntersectionPointList.AddRange(currentConflictDataInfo.ConflictedIntersectionPointList);
            }
        }

        /// <summary>
        /// Clears both ref flags; shared by AddResultedData and ResetResultJoiningInfo.
        /// </summary>
        private static void ResetResultedData(ref bool elevationConfictedInResultShape,
                                                               ref bool laserConfictedInResultShape)
        {
            elevationConfictedInResultShape = false;
            laserConfictedInResultShape = false;
        }

        /// <summary>
        /// Marks the result joining info as absent, so the next UpdateCurrentJoiningInfo takes the
        /// first shape's own laser properties instead of the previous result's per-end info, and
        /// clears both flags.
        /// </summary>
        private static void ResetResultJoiningInfo
            (
             JoinConflictDataInfo conflictDataInfo,
             ref bool elevationConfictedInResultShape,
             ref bool laserConfictedInResultShape
            )
        {
            conflictDataInfo.ResultJoiningInfo.IsShapeInfoExist = false;
            ResetResultedData(ref elevationConfictedInResultShape, ref laserConfictedInResultShape);
        }

        /// <summary>
        /// Sets the per-end info of the joined shape and checks the laser properties of the two
        /// ends that met. A null result shape changes nothing.
        /// </summary>
        private static void UpdateConflictedLaserInfo(IxtadorShape resultShape,
                                                                        JoinConflictDataInfo conflictDataInfo,
                                                                        ShapesClosestType shape1ToShape2ClosestType,
                                                                        bool needToConsiderLaserPropertyValues)
        {
            if (resultShape != null)
            {
                LaserProperties resultShapeStartPointLaserProperties = null;
                LaserProperties resultShapeEndPointLaserProperties = null;
                // In each branch the result's start and end copy the two far ends (the ends not
                // involved in the join), and the properties compared are those of the meeting
                // ends. For StartStart, the result runs from the end of shape 1 to the end of
                // shape 2, and the two start properties are compared.
                if (shape1ToShape2ClosestType == ShapesClosestType.StartStart)
                {
                    conflictDataInfo.ResultJoiningInfo.IsShapeInfoExist = true;
                    conflictDataInfo.ResultJoiningInfo.StartEndInfo.Copy(conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.EndEndInfo);
                    conflictDataInfo.ResultJoiningInfo.EndEndInfo.Copy(conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.EndEndInfo);
                    resultShapeStartPointLaserProperties = conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.StartEndInfo.ShapeLaserProperties;
                    resultShapeEndPointLaserProperties = conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.StartEndInfo.ShapeLaserProperties;
                }
                else if (shape1ToShape2ClosestType == ShapesClosestType.StartEnd)
                {
                    conflictDataInfo.ResultJoiningInfo.IsShapeInfoExist = true;
                    conflictDataInfo.ResultJoiningInfo.StartEndInfo.Copy(conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.EndEndInfo);
                    conflictDataInfo.ResultJoiningInfo.EndEndInfo.Copy(conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.StartEndInfo);
                    resultShapeStartPointLaserProperties = conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.StartEndInfo.ShapeLaserProperties;
                    resultShapeEndPointLaserProperties = conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.EndEndInfo.ShapeLaserProperties;
                }
                else if (shape1ToShape2ClosestType == ShapesClosestType.EndStart)
                {
                    conflictDataInfo.ResultJoiningInfo.IsShapeInfoExist = true;
                    conflictDataInfo.ResultJoiningInfo.StartEndInfo.Copy(conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.StartEndInfo);
                    conflictDataInfo.ResultJoiningInfo.EndEndInfo.Copy(conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.EndEndInfo);
                    resultShapeStartPointLaserProperties = conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.EndEndInfo.ShapeLaserProperties;
                    resultShapeEndPointLaserProperties = conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.StartEndInfo.ShapeLaserProperties;
                }
                else if (shape1ToShape2ClosestType == ShapesClosestType.EndEnd)
                {
                    conflictDataInfo.ResultJoiningInfo.IsShapeInfoExist = true;
                    conflictDataInfo.ResultJoiningInfo.StartEndInfo.Copy(conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.StartEndInfo);
                    conflictDataInfo.ResultJoiningInfo.EndEndInfo.Copy(conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.StartEndInfo);
                    resultShapeStartPointLaserProperties = conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.EndEndInfo.ShapeLaserProperties;
                    resultShapeEndPointLaserProperties = conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.EndEndInfo.ShapeLaserProperties;
                }
                // For a closest type outside the four cases, both meeting-end properties stay
                // null, IsShapeInfoExist is not set, and null is passed to SetLaserProperties.
                JoinCloserLaserInfo joinCloserLaserInfo = conflictDataInfo.LaserInfo;
                bool isSameLaserPropertiesChecked = false;
                // If either meeting end has no properties, the pair counts as different. A
                // non-null first-shape value is then still recorded as a conflict.
                if (resultShapeStartPointLaserProperties != null && resultShapeEndPointLaserProperties != null)
                {
                    isSameLaserPropertiesChecked = resultShapeStartPointLaserProperties.AreEqualLaserProperties(resultShapeEndPointLaserProperties);
                }
                LaserProperties resultedLaserPropertyForLaserInfo = resultShapeStartPointLaserProperties;

                // Only the first conflict is recorded, as a clone of the first shape's meeting-end
                // properties, and only while the list is still empty.
                if (!isSameLaserPropertiesChecked && resultedLaserPropertyForLaserInfo != null && joinCloserLaserInfo.CurrentLaserPropertyList.Count == 0)
                {
                    joinCloserLaserInfo.CurrentLaserPropertyList.Add(resultedLaserPropertyForLaserInfo.Clone());
                }
                // The result shape always takes the first shape's meeting-end properties, whether
                // or not they matched the second shape's.
                SetLaserProperties(resultShape, resultedLaserPropertyForLaserInfo, needToConsiderLaserPropertyValues);
            }
        }

        /// <summary>
        /// Returns a new joined shape, a clone of the non-null operand, or null if both are null.
        /// The closest type is passed by ref because the polyline path may reverse it.
        /// </summary>
        private static IxtadorShape JoinTwoShapes(IxtadorShape shape1, IxtadorShape shape2,
                                                           bool shape1InOriginalShapeList,
                                                           ref ShapesClosestType shape1ToShape2ClosestType,
                                                           float closingTolerance,
                                                           ClosingOption option,
                                                           JoinConflictDataInfo conflictDataInfo)
        {
            if (shape1 == null && shape2 == null)
            {
                return null;
            }
            if (shape1 == null)
            {
                return shape2.Clone();
            }
            if (shape2 == null)
            {
                return shape1.Clone();
            }
            IxtadorShape joinedShape = null;
            // Only the first shape's type selects the routine; for any type not listed,
            // joinedShape stays null and null is returned. The Bezier path routine is not given
            // the closing tolerance.
            switch (shape1.ShapeType)
            {

                case IxtadorShapeType.Line:
                    joinedShape = JoinLineWithShape((IxtadorLine)shape1, shape2, shape1ToShape2ClosestType, closingTolerance, option, conflictDataInfo);
                    break;
                case IxtadorShapeType.Polyline:
                    joinedShape = JoinPolylineWithShape((IxtadorPolyline)shape1, shape2, ref shape1ToShape2ClosestType, closingTolerance, option, conflictDataInfo);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    joinedShape = JoinEllipticalArcWithShape((IxtadorEllipticalArc)shape1, shape2, shape1ToShape2ClosestType, closingTolerance, option, conflictDataInfo);
                    break;
                case IxtadorShapeType.BezierPath:
                    joinedShape = JoinBezierpathWithShape((IxtadorBezierPath)shape1, shape2, shape1ToShape2ClosestType, option, conflictDataInfo);
                    break;
                case IxtadorShapeType.Path:
                    joinedShape = JoinPathWithShape((IxtadorPath)shape1, shape2, shape1ToShape2ClosestType, closingTolerance, option, conflictDataInfo);
                    break;
            }
            // Two open shapes join into an open one; a polyline from the factory starts closed.
            if (joinedShape is IxtadorPolyline joinedPolyline)
            {
                joinedPolyline.Closed = false;
            }
            return joinedShape;
        }

        /// <summary>
        /// Decides for a whole list whether laser values must be considered. An empty list gives
        /// false, and a first shape with its own laser properties gives true.
        /// </summary>
        private static bool IsNeedToConsiderLaserProperties
            (
              IList<IxtadorShape> shapeList,
              JoinCloserLaserInfo laserinfo
            )
        {
            bool needToConsiderLaserProperties = false;
            if (shapeList.Count > 0)
            {
                IxtadorShape shape = shapeList[0];
                if (!IsShapeSpecificLaserExist(shape))
                {
                    ShapeCompositeIndexSearcher shapeCompositeIndexSearcher = new ShapeCompositeIndexSearcher(laserinfo.ScanImage.ShapeDocument);
                    CompositeIndex compositeIndex = shapeCompositeIndexSearcher.FindShapeIndex(shape);
                    // If the first shape is not found in the document, the answer is false without
                    // looking at the other shapes.
                    if (compositeIndex != null)
                    {
                        int layerIndex = compositeIndex.LayerIndex;
                        // The loop also visits the first shape. Any shape with its own laser
                        // properties, or any found shape on a different layer, gives true. Shapes
                        // not found in the document are skipped. For example, layers 0, 0, 1 with
                        // no shape-level properties stop at the third shape with true.
                        foreach (IxtadorShape otherShape in shapeList)
                        {
                            if (!IsShapeSpecificLaserExist(otherShape))
                            {
                                CompositeIndex otherCompositeIndex = shapeCompositeIndexSearcher.FindShapeIndex(otherShape);
                                if (otherCompositeIndex != null)
                                {
                                    int otherLayerIndex = otherCompositeIndex.LayerIndex;
                                    // Unlike the two-shape overload, a layer difference alone is
                                    // enough here; layer laser settings are not checked.
                                    if (layerIndex != otherLayerIndex)
                                    {
                                        needToConsiderLaserProperties = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                needToConsiderLaserProperties = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    needToConsiderLaserProperties = true;
                }
            }
            return needToConsiderLaserProperties;
        }

        /// <summary>
        /// Pairwise variant that can only raise the ref flag, never lower it, so calling it for
        /// successive pairs accumulates the answer.
        /// </summary>
        private static void IsNeedToConsiderLaserProperties(ref bool needToConsiderLaserPropertyValues, IxtadorShape shape1, IxtadorShape shape2, JoinCloserLaserInfo laserinfo)
        {
            if (needToConsiderLaserPropertyValues == false)
            {
                // A shape-level laser setting on either shape decides at once. Otherwise layers
                // are compared only when parent checks are allowed and a scan image is present.
                if (!IsShapeSpecificLaserExist(shape1) && !IsShapeSpecificLaserExist(shape2))
                {
                    if (laserinfo.CanCheckForParentLaserProperties && laserinfo.ScanImage != null)
                    {
                        ShapeCompositeIndexSearcher shapeCompositeIndexSearcher = new ShapeCompositeIndexSearcher(laserinfo.ScanImage.ShapeDocument);
                        CompositeIndex compositeIndex = shapeCompositeIndexSearcher.FindShapeIndex(shape1);
                        CompositeIndex otherCompositeIndex = shapeCompositeIndexSearcher.FindShapeIndex(shape2);

                        // True only when both shapes are found, sit on different layers, and at
                        // least one of those two layers has its own laser properties registered.
                        if (compositeIndex != null && otherCompositeIndex != null && compositeIndex.LayerIndex != otherCompositeIndex.LayerIndex && (IsLayerSpecificLaserExist(compositeIndex.LayerIndex, laserinfo) || IsLayerSpecificLaserExist(otherCompositeIndex.LayerIndex, laserinfo)))
                        {
                            needToConsiderLaserPropertyValues = true;
                        }
                    }
                }
                else
                {
                    needToConsiderLaserPropertyValues = true;
                }
            }
        }

        /// <summary>
        /// A shape has its own laser settings when its Extender exists and has the LaserProperties
        /// property name registered.
        /// </summary>
        private static bool IsShapeSpecificLaserExist(IxtadorShape shape)
        {
            if (shape.Extender != null && shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same test for a layer, taken from the scan image's document by the index that
        /// ShapeCompositeIndexSearcher returned.
        /// </summary>
        private static bool IsLayerSpecificLaserExist(int layerIndex, JoinCloserLaserInfo laserinfo)
        {
            IxtadorLayer layer = laserinfo.ScanImage.ShapeDocument.LayerList[layerIndex];
            if (layer.Extender != null && layer.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prepares the first and second operand infos that UpdateConflictedLaserInfo reads after
        /// the join.
        /// </summary>
        private static void UpdateCurrentJoiningInfo(IxtadorShape shape1, IxtadorShape shape2,
                                                                    bool shape1InOriginalShapeList,
                                                                    JoinConflictDataInfo conflictDataInfo)
        {
            // When shape 1 is an intermediate result and the previous join left result info, its
            // per-end info is reused. This keeps different start and end properties along a chain
            // of joins.
            if (shape1InOriginalShapeList == false && conflictDataInfo.ResultJoiningInfo.IsShapeInfoExist)
            {
                conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.Copy(conflictDataInfo.ResultJoiningInfo);
            }
            else
            {
                // Otherwise both ends of shape 1 share one cloned instance of the shape's laser
                // properties.
                LaserProperties laserPropertyOfShape1 = GetShapeLaserProperties(shape1, conflictDataInfo.LaserInfo).Clone();
                conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.StartEndInfo.ShapeLaserProperties = laserPropertyOfShape1;
                conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.EndEndInfo.ShapeLaserProperties = laserPropertyOfShape1;
            }
            // Shape 2 always gets its own properties on both ends, since it is never an earlier
            // result here.
            LaserProperties laserPropertyOfShape2 = GetShapeLaserProperties(shape2, conflictDataInfo.LaserInfo).Clone();
            conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.StartEndInfo.ShapeLaserProperties = laserPropertyOfShape2;
            conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.EndEndInfo.ShapeLaserProperties = laserPropertyOfShape2;
        }

        /// <summary>
        /// Sets the joining info for a shape joined to itself, so both operand infos describe the
        /// same shape.
        /// </summary>
        private static void UpdateCurrentJoiningInfoForSelfJoin
            (
             IxtadorShape shape,
             bool shapeInOriginalShapeList,
             ClosingOption option,
             JoinConflictDataInfo conflictDataInfo
            )
        {
            // Only ExtendAndTrim fills real properties. For every other option all four ends are
            // set to null, so UpdateConflictedLaserInfo records no conflict and passes null to
            // SetLaserProperties.
            if (option == ClosingOption.ExtendAndTrim)
            {
                if (shapeInOriginalShapeList == false && conflictDataInfo.ResultJoiningInfo.IsShapeInfoExist)
                {
                    conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.Copy(conflictDataInfo.ResultJoiningInfo);
                    conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.Copy(conflictDataInfo.ResultJoiningInfo);
                }
                else
                {
                    LaserProperties shape1LaserProperty = GetShapeLaserProperties(shape, conflictDataInfo.LaserInfo).Clone();
                    conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.StartEndInfo.ShapeLaserProperties = shape1LaserProperty;
                    conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.EndEndInfo.ShapeLaserProperties = shape1LaserProperty;
                    conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.StartEndInfo.ShapeLaserProperties = shape1LaserProperty;
                    conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.EndEndInfo.ShapeLaserProperties = shape1LaserProperty;
                }
            }
            else
            {
                conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.StartEndInfo.ShapeLaserProperties = null;
                conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.EndEndInfo.ShapeLaserProperties = null;
                conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.StartEndInfo.ShapeLaserProperties = null;
                conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.EndEndInfo.ShapeLaserProperties = null;
            }
        }

        /// <summary>
        /// Swaps the first and second operand infos. The backup is needed because Copy overwrites
        /// the target in place, so the first info would otherwise be lost before it reached the
        /// second.
        /// </summary>
        private static void ReverseCurrentJoiningInfo(JoinConflictDataInfo conflictDataInfo)
        {
            ResultShapeInfo backupResultShapeInfo = new ResultShapeInfo();
            backupResultShapeInfo.Copy(conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo);
            conflictDataInfo.CurrentJoiningInfo.FirstShapeInfo.Copy(conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo);
            conflictDataInfo.CurrentJoiningInfo.SecondShapeInfo.Copy(backupResultShapeInfo);
        }

        private static IxtadorShape JoinPolylineWithShape
            (
              IxtadorPolyline polyline,
              IxtadorShape shape,
              ref ShapesClosestType polylineToShapeClosestType,
              float closingTolerance,
              ClosingOption option,
              JoinConflictDataInfo conflictDataInfo
            )
        {
            IxtadorShape joinedshape = null;
            // Dispatches on the second shape's type; a type not listed returns null.
            switch (shape.ShapeType)
            {
                // A line second operand is handled by the line-first routine. Both the joining
                // infos and the closest type are swapped first so they match the new operand
                // order. The reversed type is written back through ref to JoinTwoShapes.
                case IxtadorShapeType.Line:
                        ReverseCurrentJoiningInfo(conflictDataInfo);
                        polylineToShapeClosestType = GetReversedTypeOfTheShapeClosestType(polylineToShapeClosestType);
                        joinedshape = JoinLineWithPolyline((IxtadorLine)shape, polyline, polylineToShapeClosestType, closingTolerance, option, conflictDataInfo);
                    break;
                case IxtadorShapeType.Polyline:
                    joinedshape = JoinPolylineWithPolyline(polyline, (IxtadorPolyline)shape, polylineToShapeClosestType, closingTolerance, option, conflictDataInfo);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    joinedshape = JoinPolylineWithEllipticalArc(polyline, (IxtadorEllipticalArc)shape, polylineToShapeClosestType, closingTolerance, option, conflictDataInfo);
                    break;
                case IxtadorShapeType.BezierPath:
                    joinedshape = JoinPolylineWithBezierPath(polyline,(IxtadorBezierPath)shape, polylineToShapeClosestType, option, conflictDataInfo);
                    break;
                case IxtadorShapeType.Path:
                    joinedshape = JoinPolylineWithPath(polyline,(IxtadorPath) shape, polylineToShapeClosestType, closingTolerance, option, conflictDataInfo);
                    break;
            }
            return joinedshape;
        }

        /// <summary>
        /// Builds one polyline from two open polylines, each with at least two vertices; any other
        /// input returns null. The input vertex lists are never modified, because Reverse and
        /// RemoveAt act only on the new polyline's list.
        /// </summary>
        private static IxtadorShape JoinPolylineWithPolyline
            (
              IxtadorPolyline polyline1, 
              IxtadorPolyline polyline2, 
              ShapesClosestType polyline1ToPolyline2ClosestType,
              float closingTolerance,
              ClosingOption option,
              JoinConflictDataInfo conflictDataInfo
             )
        {
            if (polyline1.Vertices.Count > 1 && polyline2.Vertices.Count > 1 && !polyline1.Closed && !polyline2.Closed)
            {
                IxtadorPoint polyline1StartVertex = polyline1.Vertices[0];
                IxtadorPoint polyline1EndVertex = polyline1.Vertices[polyline1.Vertices.Count - 1];
                IxtadorPoint polyline2StartVertex = polyline2.Vertices[0];
                IxtadorPoint polyline2EndVertex = polyline2.Vertices[polyline2.Vertices.Count - 1];
                // All four end distances are computed, but each branch reads only the one for its
                // own meeting pair.
                float distanceOfPolyline1StartVertexFromPoly2StartVertex = polyline1StartVertex.DistanceTo(polyline2StartVertex);
                float distanceOfPolyline1StartVertexFromPoly2EndVertex = polyline1StartVertex.DistanceTo(polyline2EndVertex);
                float distanceOfPolyline1EndVertexFromPoly2StartVertex = polyline1EndVertex.DistanceTo(polyline2StartVertex);
                float distanceOfPolyline1EndVertexFromPoly2EndVertex = polyline1EndVertex.DistanceTo(polyline2EndVertex);

                IxtadorPolyline polylineShape = null;

                if (polyline1ToPolyline2ClosestType == ShapesClosestType.StartStart)
                {

                    // ExtendAndTrim first tries the helper. If it returns null, the code falls
                    // through to the discontinuous construction below.
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        polylineShape = FindPolylineShapeOfPolylinePolylineExtendTrimOption(polyline1, polyline2, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.StartStart);
                    }
                    // Discontinuous joins keep both meeting vertices and bridge the gap with a
                    // segment. A vertex is dropped only when the distance is exactly zero, so a
                    // tiny float gap keeps both. Example: [A,B,C] and [D,E] with a gap give
                    // [C,B,A,D,E].
                    if (option == ClosingOption.MakeItDiscontinuous || (polylineShape == null && option == ClosingOption.ExtendAndTrim))
                    {
                        polylineShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline1.Vertices));
                        polylineShape.Vertices.Reverse();
                        if (distanceOfPolyline1StartVertexFromPoly2StartVertex == 0)
                        {
                            polylineShape.Vertices.RemoveAt(polylineShape.Vertices.Count - 1);
                        }
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline2.Vertices));
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        // Continuous joins always drop polyline 1's start vertex, so polyline 2's
                        // start takes its place and closes the gap. [A,B,C] and [D,E] give
                        // [C,B,D,E].
                        polylineShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline1.Vertices));
                        polylineShape.Vertices.Reverse();
                        polylineShape.Vertices.RemoveAt(polylineShape.Vertices.Count - 1);
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline2.Vertices));

                    }

                }
                else if (polyline1ToPolyline2ClosestType == ShapesClosestType.StartEnd)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        polylineShape = FindPolylineShapeOfPolylinePolylineExtendTrimOption(polyline1, polyline2, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.StartEnd);
                    }
                    // Polyline 1's start meets polyline 2's end, so both lists are reversed.
                    // [A,B,C] and [D,E] give [C,B,A,E,D], and the result runs from polyline 1's
                    // end to polyline 2's start.
                    if (option == ClosingOption.MakeItDiscontinuous || (polylineShape == null && option == ClosingOption.ExtendAndTrim))
                    {
                        polylineShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline1.Vertices));
                        polylineShape.Vertices.Reverse();
                        if (distanceOfPolyline1StartVertexFromPoly2EndVertex == 0)
                        {
                            polylineShape.Vertices.RemoveAt(polylineShape.Vertices.Count - 1);
                        }
                        List<IxtadorPoint> vertices = PointUtil.CreateClone(polyline2.Vertices);
                        vertices.Reverse();
                        polylineShape.Vertices.AddRange(vertices);
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        // Same order as the discontinuous case, but A is always removed, giving
                        // [C,B,E,D].
                        polylineShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline1.Vertices));
                        polylineShape.Vertices.Reverse();
                        polylineShape.Vertices.RemoveAt(polylineShape.Vertices.Count - 1);
                        List<IxtadorPoint> vertices = PointUtil.CreateClone(polyline2.Vertices);
                        vertices.Reverse();
                        polylineShape.Vertices.AddRange(vertices);
                    }
                }
                else if (polyline1ToPolyline2ClosestType == ShapesClosestType.EndStart)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        polylineShape = FindPolylineShapeOfPolylinePolylineExtendTrimOption(polyline1, polyline2, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndStart);
                    }
                    // End to start needs no reversal: [A,B,C] and [D,E] give [A,B,C,D,E], dropping
                    // C only when C and D coincide exactly.
                    if (option == ClosingOption.MakeItDiscontinuous || (polylineShape == null && option == ClosingOption.ExtendAndTrim))
                    {
                        polylineShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline1.Vertices));
                        if (distanceOfPolyline1EndVertexFromPoly2StartVertex == 0)
                        {
                            polylineShape.Vertices.RemoveAt(polylineShape.Vertices.Count - 1);
                        }
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline2.Vertices));
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        polylineShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline1.Vertices));
                        // Continuous end to start always drops C, giving [A,B,D,E].
                        polylineShape.Vertices.RemoveAt(polylineShape.Vertices.Count - 1);
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline2.Vertices));
                    }
                }
                else if (polyline1ToPolyline2ClosestType == ShapesClosestType.EndEnd)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        polylineShape = FindPolylineShapeOfPolylinePolylineExtendTrimOption(polyline1, polyline2, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndEnd);
                    }
                    // End to end reverses polyline 1, so its end vertex sits at index 0. Polyline
                    // 2 is then inserted in front, so the result runs from polyline 2's start to
                    // polyline 1's start.
                    if (option == ClosingOption.MakeItDiscontinuous || (polylineShape == null && option == ClosingOption.ExtendAndTrim))
                    {
                        polylineShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline1.Vertices));
                        polylineShape.Vertices.Reverse();
                        if (distanceOfPolyline1EndVertexFromPoly2EndVertex == 0)
                        {
                            // Index 0 is polyline 1's end vertex after the reversal, removed only
                            // on an exact zero distance. [A,B,C] and [D,E] give [D,E,C,B,A] with a
                            // gap, or [D,E,B,A] without one.
                            polylineShape.Vertices.RemoveAt(0);
                        }
                        polylineShape.Vertices.InsertRange(0, PointUtil.CreateClone(polyline2.Vertices));
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        polylineShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polylineShape.Vertices.AddRange(PointUtil.CreateClone(polyline1.Vertices));
                        polylineShape.Vertices.Reverse();
                        // Continuous end to end always removes C, giving [D,E,B,A].
                        polylineShape.Vertices.RemoveAt(0);
                        polylineShape.Vertices.InsertRange(0, PointUtil.CreateClone(polyline2.Vertices));
                    }
                }

                // For an option other than the three handled, polylineShape stays null and null is
                // returned.
                return polylineShape;
            }
            return null;
        }
    }
}
