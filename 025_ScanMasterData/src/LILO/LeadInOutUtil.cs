using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;
using ScanMaster.Data.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Hatch;
using ScanMaster.Data.Util;

namespace ScanMaster.Data.LILO
{
	/// <summary>
	/// Utility class to have all the lead in and out related actions.
	/// </summary>
	public static class LeadInOutUtil
	{
		/// <summary>
		/// This method is used to create the lead in/outs in the shape depending
		/// on the current lead in/out properties of the shape.
		/// </summary>
		/// <param name="shape">shape to apply lead in/out</param>
		/// <param name="shapeLILOProperties">LILO properties of the current shape</param>
		/// <returns>true if lead in/out is applited, false otherwise</returns>
        public static bool CreateLeadInOut( IxtadorShape shape, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes )
        {
            bool leadInOutCreated = false;
            LILOUserInputInfo userInputShapeInfo = shapeLILOProperties.UserInputData;
            bool exterior = shapeLILOProperties.LeadInOutDirectionMode == LILODirectionMode.Outer;
            bool isShapeAlreadyLilo = true;
            // Stored points are reused only when the user asked to preserve them and a result
            // exists. Otherwise the leads are recomputed from the longest segment.
            if(userInputShapeInfo.PreservePoints && shapeLILOProperties.ResultLeadInOutData != null)
            {
                //user input type changed.
                if(shapeLILOProperties.ResultLeadInOutData.ShapeType != shapeLILOProperties.UserInputData.LeadInOutData.ShapeType)
                {
                    // If the lead kind changed (line vs arc), the old result has the wrong info
                    // type. A fresh info object is seeded from the user input before the ends are
                    // recomputed.
                    shapeLILOProperties.ResultLeadInOutData = CreateShapeInfo(shapeLILOProperties.UserInputData.LeadInOutData.ShapeType);
                    shapeLILOProperties.ResultLeadInOutData.Copy(shapeLILOProperties.UserInputData.LeadInOutData);
                }
                IxtadorPoint startLILOPoint = FindPointOnShape(shape, shapeLILOProperties.StartParameter);
                IxtadorPoint endLILOPoint = FindPointOnShape(shape, shapeLILOProperties.EndParameter);
                // If either stored point no longer lies on the shape, for example after vertices
                // were removed, the code falls back to full recomputation.
                if(startLILOPoint != null && endLILOPoint != null )
                {
                    isShapeAlreadyLilo = false;
                    leadInOutCreated = UpdateLeadInData(shape, shapeLILOProperties, shapeDocumentShapes, exterior);
                    if(leadInOutCreated)
                    {
                        // The lead-out is computed only after the lead-in succeeds. A failed
                        // lead-in leaves the result zeroed below.
                        leadInOutCreated = UpdateLeadOutData(shape, shapeLILOProperties, shapeDocumentShapes, exterior);
                    }                    
                }
            }
            if(isShapeAlreadyLilo)
            {
                leadInOutCreated = CalculateFullResultLeadInOut(shape, shapeLILOProperties, shapeDocumentShapes, exterior);
            }
            if ( !leadInOutCreated )
            {
                // A failure zeroes lengths and angles on the existing result rather than clearing
                // it.
                UpdateInvalidleadInOutData( shapeLILOProperties );
            }
            return leadInOutCreated;
        }

        /// <summary>
        /// This method is used to create the lead in/outs in the shape depending
        /// on the current lead in/out properties of the shape.
        /// </summary>
        /// <param name="shape">shape to apply lead in/out</param>
        /// <param name="shapeLILOProperties">LILO properties of the current shape</param>
        /// <returns>true if lead in/out is applited, false otherwise</returns>
        public static bool CreateLeadInOut( IxtadorShape shape, LILOProperties shapeLILOProperties,IxtadorPoint startLILOPoint, IxtadorPoint endLILOPoint, IList<ShapeOffsetHolder> shapeDocumentShapes )
        {
            bool leadInOutCreated = false;
            LILOUserInputInfo userInputShapeInfo = shapeLILOProperties.UserInputData;
            bool exterior = shapeLILOProperties.LeadInOutDirectionMode == LILODirectionMode.Outer;
            bool isShapeAlreadyLilo = true;
            if (userInputShapeInfo.PreservePoints && shapeLILOProperties.ResultLeadInOutData != null)
            {
                //user input type changed.
                if (shapeLILOProperties.ResultLeadInOutData.ShapeType != shapeLILOProperties.UserInputData.LeadInOutData.ShapeType)
                {
                    shapeLILOProperties.ResultLeadInOutData = CreateShapeInfo(shapeLILOProperties.UserInputData.LeadInOutData.ShapeType);
                    shapeLILOProperties.ResultLeadInOutData.Copy(shapeLILOProperties.UserInputData.LeadInOutData);
                }
                if (startLILOPoint != null && endLILOPoint != null)
                {
                    isShapeAlreadyLilo = false;
                    leadInOutCreated = CalculateLeadInEnd(shape, shapeLILOProperties, shapeDocumentShapes, startLILOPoint, exterior);
                    if (leadInOutCreated)
                    {
                        leadInOutCreated = CalculateLeadOutEnd(shape, shapeLILOProperties, shapeDocumentShapes, endLILOPoint, exterior);
                    }
                }
            }
            if (isShapeAlreadyLilo)
            {
                leadInOutCreated = CalculateFullResultLeadInOut(shape, shapeLILOProperties, shapeDocumentShapes, exterior);
            }
            if (!leadInOutCreated)
            {
                UpdateInvalidleadInOutData(shapeLILOProperties);
            }
            return leadInOutCreated;
        }

        /// <summary>
        /// This method is used to create lead in.
        /// </summary>
        /// <param name="shape">shape to apply lead in/out</param>
        /// <param name="shapeLILOProperties">LILO properties of the current shape</param>
        /// <param name="leadInPoint">lead in point</param>
        /// <returns>true if lead in/out is applited, false otherwise</returns>
        public static bool CreateLeadIn(IxtadorShape shape, LILOProperties shapeLILOProperties, IxtadorPoint leadInPoint, IList<ShapeOffsetHolder> shapeDocumentShapes)
        {
            bool leadInCreated = false;
            LILOUserInputInfo userInputShapeInfo = shapeLILOProperties.UserInputData;
            bool exterior = shapeLILOProperties.LeadInOutDirectionMode == LILODirectionMode.Outer;
            bool isShapeAlreadyLilo = true;
            if (userInputShapeInfo.PreservePoints && shapeLILOProperties.ResultLeadInOutData != null )
            {
                //user input type is consistens with existing one.
                if (shapeLILOProperties.ResultLeadInOutData.ShapeType == shapeLILOProperties.UserInputData.LeadInOutData.ShapeType)
                {
                    IxtadorPoint endLILOPoint = FindPointOnShape(shape, shapeLILOProperties.EndParameter);
                    if (endLILOPoint != null)
                    {
                        isShapeAlreadyLilo = false;
                        leadInCreated = CalculateLeadInEnd(shape, shapeLILOProperties, shapeDocumentShapes, leadInPoint, exterior);
                        if (leadInCreated)
                        {
                            leadInCreated = UpdateLeadOutData(shape, shapeLILOProperties, shapeDocumentShapes, exterior);
                        }
                    }
                }
            }
            if (isShapeAlreadyLilo)
            {
                //first calculate the result lead in position
                leadInCreated = CalculateLeadInEnd(shape, shapeLILOProperties, shapeDocumentShapes, leadInPoint, exterior);
                if (leadInCreated)
                {
                    // update only the lead out part.
                    leadInCreated = CalculateLeadOutData(shape, shapeLILOProperties, shapeDocumentShapes, leadInPoint, exterior);
                }
            }
            if ( !leadInCreated )
            {
                UpdateInvalidleadInOutData( shapeLILOProperties );
            }
            return leadInCreated;
        }

        /// <summary>
        /// This method is used to create lead out.
        /// </summary>
        /// <param name="shape">shape to apply lead in/out</param>
        /// <param name="shapeLILOProperties">LILO properties of the current shape</param>
        /// <param name="leadOutEnd">lead out end point</param>
        /// <returns>true if end of lead out are applited, false otherwise</returns>
        public static bool CreateLeadOut(IxtadorShape shape, LILOProperties shapeLILOProperties, IxtadorPoint leadOutPoint, IList<ShapeOffsetHolder> shapeDocumentShapes)
        {
            bool leadOutCreated = false;
            LILOUserInputInfo userInputShapeInfo = shapeLILOProperties.UserInputData;
            bool exterior = shapeLILOProperties.LeadInOutDirectionMode == LILODirectionMode.Outer;
            bool isShapeAlreadyLilo = true;
            if (userInputShapeInfo.PreservePoints && shapeLILOProperties.ResultLeadInOutData != null )
            {
                //user input type is consistens with existing one.
                if (shapeLILOProperties.ResultLeadInOutData.ShapeType == shapeLILOProperties.UserInputData.LeadInOutData.ShapeType)
                {
                    IxtadorPoint startLILOPoint = FindPointOnShape(shape, shapeLILOProperties.StartParameter);
                    if (startLILOPoint != null)
                    {
                        isShapeAlreadyLilo = false;
                        leadOutCreated = CalculateLeadOutEnd(shape, shapeLILOProperties, shapeDocumentShapes, leadOutPoint, exterior);
                        if (leadOutCreated)
                        {
                            leadOutCreated = UpdateLeadInData(shape, shapeLILOProperties, shapeDocumentShapes, exterior);
                        }
                    }
                }
            }
            if (isShapeAlreadyLilo)
            {
                //first calculate the result lead out position
                leadOutCreated = CalculateLeadOutEnd(shape, shapeLILOProperties, shapeDocumentShapes, leadOutPoint, exterior);
                if (leadOutCreated)
                {
                    // update only the lead out part.
                    leadOutCreated = CalculateLeadInData(shape, shapeLILOProperties, shapeDocumentShapes, leadOutPoint, exterior);
                }
            }
            if ( !leadOutCreated )
            {
                UpdateInvalidleadInOutData( shapeLILOProperties );
            }
            return leadOutCreated;
        }

        /// <summary>
        /// This method is used to create the lead in/outs in the shape depending
        /// on the current lead in/out properties of the shape.
        /// </summary>
        /// <param name="shape">shape to apply lead in/out</param>
        /// <param name="shapeLILOProperties">LILO properties of the current shape</param>
        /// <returns>true if lead in/out is applited, false otherwise</returns>
        public static bool CreateLeadInOut( IxtadorShape shape, LILOProperties shapeLILOProperties,IxtadorPoint leadExtentPoint, bool extentPointIsLeadInStartPoint,IList<ShapeOffsetHolder> shapeDocumentShapes )
        {
            bool exterior = shapeLILOProperties.LeadInOutDirectionMode == LILODirectionMode.Outer;
            bool leadInOutCreated = CalculateFullResultLeadInOut( shape, shapeLILOProperties, leadExtentPoint, extentPointIsLeadInStartPoint, shapeDocumentShapes, exterior );
            if ( !leadInOutCreated )
            {
                UpdateInvalidleadInOutData( shapeLILOProperties );
            }
            return leadInOutCreated;
        }

        /// <summary>
        /// This method is used to find the tangent angle at a point on ellipse.
        /// </summary>
        /// <param name="angleToFindTangent">angle of the point on ellipse</param>
        /// <param name="majorLength">length of the major axis</param>
        /// <param name="minorLength">length of the minor axis</param>
        /// <param name="positiveSweep">true if ccw is on</param>
        /// <returns>calculates the tangent angle at a point on ellipse.</returns>
        public static float FindArcTangentAngle( float angleToFindTangent, float majorLength, float minorLength, bool positiveSweep )
        {
            float tangentAngle;

            if ( positiveSweep )
            {
                // This is the derivative of (a cos θ, b sin θ), namely (-a sin θ, b cos θ). Atan2
                // takes y first, so the arguments are (b cos θ, -a sin θ).
                tangentAngle = (float)Math.Atan2( minorLength*Math.Cos(angleToFindTangent), -majorLength*Math.Sin(angleToFindTangent) );                
            }
            else
            {
                // A negative sweep runs the other way, so the tangent is reversed by adding π.
                tangentAngle = (float)(Math.Atan2( minorLength*Math.Cos(angleToFindTangent), -majorLength*Math.Sin(angleToFindTangent) ) + Math.PI );               
            }

            return tangentAngle;
        }

        /// <summary>
        /// This method uses the path parameter to find the cordinates and return back in IxtadorPoint structure.
        /// </summary>
        /// <param name="shape">input shape to modify</param>
        /// <param name="shapeParameter">path parameters where the first and last practice.</param>
        /// <returns>points on shape</returns>
        public static IxtadorPoint FindPointOnShape( IxtadorShape shape, LILOParameter shapeParameter )
        {
            IxtadorPoint pointOnPath = null;

            if ( shape.ShapeType == IxtadorShapeType.Polyline )
            {
                IxtadorPolyline polyline = (IxtadorPolyline)shape;

                // Only the segment index is range-checked. The parameter value is passed through
                // as is.
                if ( shapeParameter.SegmentIndex < polyline.Vertices.Count )
                {
                    pointOnPath = Ixtador.Framework.Util.PolylineUtil.PointOnPolyline( polyline, new PolylineParameter( shapeParameter.SegmentIndex, shapeParameter.ParameterValue ) );
                }
            }
            else if ( shape.ShapeType == IxtadorShapeType.Path )
            {
                IxtadorPath path = (IxtadorPath)shape;

                // The bound uses <= on purpose, so that the closing-line index Count is accepted.
                if ( shapeParameter.SubpathIndex <= path.SubpathList.Count )
                {
                    IxtadorShape subPath = PathUtil.FindSubShapeOfPath( path, shapeParameter.SubpathIndex );
                    // An index equal to SubpathList.Count denotes the closing line of the path,
                    // which is not in SubpathList. It is treated as a line.
                    SubpathType type = shapeParameter.SubpathIndex == path.SubpathList.Count ? SubpathType.Polyline :path.SubpathList[shapeParameter.SubpathIndex].SubpathType;

                    pointOnPath = PathUtil.FindPointOnPath( path, new PathParameter( type, shapeParameter.SubpathIndex,
                        shapeParameter.SegmentIndex, shapeParameter.ParameterValue, shapeParameter.PositiveSweep ) );

                    if ( type == SubpathType.EllipticalArc )
                    {
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)subPath;
						// start angle needs to be updated.
                        pointOnPath = PathUtil.FindPointOnPath( path, new PathParameter( type, shapeParameter.SubpathIndex,
						    shapeParameter.SegmentIndex, shapeParameter.ParameterValue + arc.StartAngle, shapeParameter.PositiveSweep ) );
                    }
                }
            }
            
            return pointOnPath;
        }

        /// <summary>
        /// This method is used to clip the exteranl part of the lead out if it projects out of the offset shape.
        /// </summary>
        /// <param name="shapeDocumentShapes">the list of shape offsets to detect which of those projects into the send in part</param>
        /// <param name="leadCenter">center point of the polyline or path</param>
        /// <param name="leadEnd">actual start/end point</param>
        public static void TrimExteriorLeadEndByExternalShapes( IList<ShapeOffsetHolder> shapeDocumentShapes,IxtadorPoint leadCenter, ref IxtadorPoint leadEnd, int sourceShapeId, double safetyMargin )
        {
            if ( shapeDocumentShapes != null )
            {
                IxtadorPoint trimmedLeadEnd = null;
                double leadLengthAfterTrim = 0;

                for (int i=0; i < shapeDocumentShapes.Count; i++)
                {
                    ShapeOffsetHolder shapeHolder = shapeDocumentShapes[i];
                    IxtadorShape otherShape = shapeHolder.Shape;

                    //avoid the source shape
                    LeadInLeadOutShape otherLeadInOutShape = otherShape as LeadInLeadOutShape;
                    // The source shape is skipped, and so are lead shapes built from it. Otherwise
                    // the leads would clip against their own outline.
                    if ( otherShape.Id != sourceShapeId && (otherLeadInOutShape == null || otherLeadInOutShape.OriginalShape.Id != sourceShapeId) )
                    {
                        // apply offset
                        IList<IxtadorShape> otherShapeOffsetList = shapeHolder.OffsetList;
                        // The offset outline is computed once per holder and cached on it. Later
                        // calls reuse it, even if called with a different safetyMargin.
                        if ( otherShapeOffsetList == null )
                        {
                            // calculate the offset shape
                            otherShapeOffsetList = GetOffsetPolyline( otherShape, safetyMargin );
                            shapeHolder.SetShapeOffsetList( otherShapeOffsetList );
                        }

                        // Find the intersections b/w lines b'se lead fms polyline
                        foreach (IxtadorShape fSh in otherShapeOffsetList)
                        {
                            if ( fSh.ShapeType == IxtadorShapeType.Polyline )
                            {
                                // convert to polyline
                                IxtadorPolyline fPolyline = (IxtadorPolyline)fSh;

                                List<IxtadorPoint> pList = GetIntersectionList( fPolyline, leadCenter, leadEnd );

                                // Find the point located nearest to leadCenter from the list.
                                foreach (IxtadorPoint intersectPoint in pList)
                                {
                                    double intersectDistance = intersectPoint.DistanceTo( leadCenter );
                                    // The nearest hit along the lead wins. The lead is cut at its
                                    // first crossing of any neighbour's offset outline.
                                    if ( trimmedLeadEnd == null )
                                    {
                                        trimmedLeadEnd = intersectPoint;
                                        leadLengthAfterTrim = intersectDistance;
                                    }
                                    else if ( intersectDistance < leadLengthAfterTrim )
                                    {
                                        trimmedLeadEnd = intersectPoint;
                                        leadLengthAfterTrim = intersectDistance;
                                    }
                                }
                            }
                        }
                    }
                }

                if ( trimmedLeadEnd != null )
                {
                    leadEnd = trimmedLeadEnd;
                }
            }
        }

        /// <summary>
        /// This method is used to validate the distance between the lead and relevant segment is above 
        /// the safety margine defined or not.
        /// </summary>
        /// <param name="leadCenter">the center from which the lead is calculated</param>
        /// <param name="startPoint">start point of the segemnt within the polyline</param>
        /// <param name="endPoint">end point of the segemnt within the polyline</param>
        /// <param name="safetyMargin">a small amount (it is there to handle some special situations)</param>
        public static bool ValidateLeadCenterToSegment( IxtadorPoint leadCenter, IxtadorPoint startPoint, IxtadorPoint endPoint, double safetyMargin )
        {
            bool valid = false;
            // This uses a strict comparison. A centre at exactly the margin distance is invalid.
            if ( PointUtil.ShortestDistance( leadCenter, startPoint, endPoint ) > safetyMargin )
            {
                valid = true;
            }
            return valid;
        }

        /// <summary>
        /// This method is used to get the offset shape holders for the current scan image.
        /// </summary>
        /// <param name="shapeEnumerator">enumator of the current scan image shapes</param>
        /// <returns>list of shapes in and within the group</returns>
        public static List<ShapeOffsetHolder> GetScanImageShapeOffsetHolderList( IEnumerator<IxtadorShape> shapeEnumerator )
        {
            List<ShapeOffsetHolder> shapeOffsetList = new List<ShapeOffsetHolder>();
            while ( shapeEnumerator.MoveNext() )
            {
                AddShapeOffset( shapeEnumerator.Current, shapeOffsetList );
            }

            return shapeOffsetList;
        }

        /// <summary>
        /// Processes the LILO properties of a polyline or path and generates the lead in and lead out shapes.
        /// </summary>
        /// <param name="originalShapeToApplyLILO">the shape to process</param>
        /// <param name="leadInOutProperties">lead in out properties of the shape</param>
        /// <param name="startLeadInShape">created lead in shape</param>
        /// <param name="endLeadOutShape">created lead out shape</param>
        public static void GenerateShapeLILOResults( IxtadorShape originalShapeToApplyLILO, LILOProperties leadInOutProperties,
            out IxtadorShape startLeadInShape, out IxtadorShape endLeadOutShape )
        {
            startLeadInShape = null;
            endLeadOutShape = null;
            if ( originalShapeToApplyLILO.ShapeType == IxtadorShapeType.Polyline )
            {
                GeneratePolylineShapeLILOResults( (IxtadorPolyline)originalShapeToApplyLILO, leadInOutProperties, out startLeadInShape, out endLeadOutShape );
            }
            else if ( originalShapeToApplyLILO.ShapeType == IxtadorShapeType.Path )
            {
                GeneratePathShapeLILOResults( (IxtadorPath)originalShapeToApplyLILO, leadInOutProperties, out startLeadInShape, out endLeadOutShape );
            }
        }

        /// <summary>
        /// This method is used to add a shape and its parent shape in to the shape offset list.
        /// </summary>
        /// <param name="shape">child shape to add</param>
        /// <param name="shapeOffsetList">list of shapes to add offsets</param>
        private static void AddShapeOffset( IxtadorShape shape, List<ShapeOffsetHolder> shapeOffsetList )
        {
            // Groups and arrays are flattened recursively. Only leaf shapes get holders.
            if ( shape.ShapeType == IxtadorShapeType.Group )
            {
                foreach ( IxtadorShape shapeFromGroup in ((IxtadorGroup)shape).ShapeList )
                {
                    AddShapeOffset( shapeFromGroup, shapeOffsetList );
                }
            }
            else if ( shape.ShapeType == IxtadorShapeType.PolarArray )
            {
                foreach ( IxtadorShape shapeFromPolarArray in ((IxtadorPolarArray)shape).BasicShapeList )
                {
                    AddShapeOffset( shapeFromPolarArray, shapeOffsetList );
                }
            }
            else if ( shape.ShapeType == IxtadorShapeType.RectangularArray )
            {
                foreach ( IxtadorShape shapeFromRectangularArray in ((IxtadorRectangularArray)shape).BasicShapeList )
                {
                    AddShapeOffset( shapeFromRectangularArray, shapeOffsetList );
                }
            }
            else
            {
                shapeOffsetList.Add( new ShapeOffsetHolder( shape ) );
            }
        }

        /// <summary>
        /// This method is used to calculate the lead in/out of the polyline.
        /// </summary>
        /// <param name="polyline">polyline on which lead in/out is applied</param>
        /// <param name="shapeLILOProperties">scan properties of the polyline</param>
        /// <param name="shapeDocumentShapes">list of shape offset hoders for overlapping</param>
        /// <param name="exterior">flag to determine the direction of leads</param>
        /// <returns>true if lead in/out for polyline is wound correctly, flse otherwise</returns>
        private static bool CalculateFullResultLeadInOut( IxtadorShape shape, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, bool exterior )
        {
            bool leadInOutCalculated = false;

            if ( shape.ShapeType == IxtadorShapeType.Polyline )
            {
                leadInOutCalculated = CalculateLeadInOutOfPolyline( (IxtadorPolyline)shape, shapeLILOProperties, shapeDocumentShapes, exterior );
            }
            else if ( shape.ShapeType == IxtadorShapeType.Path )
            {
                leadInOutCalculated = LeadInOutPathHelper.CreateLeadInOut( (IxtadorPath)shape, shapeLILOProperties, shapeDocumentShapes, exterior );
            }
            return leadInOutCalculated;
        }

        /// <summary>
        /// This method is used to calculate the lead in/out of the polyline.
        /// </summary>
        /// <param name="polyline">polyline on which lead in/out is applied</param>
        /// <param name="shapeLILOProperties">scan properties of the polyline</param>
        /// <param name="shapeDocumentShapes">list of shape offset hoders for overlapping</param>
        /// <param name="exterior">flag to determine the direction of leads</param>
        /// <returns>true if lead in/out for polyline is wound correctly, flse otherwise</returns>
        private static bool CalculateFullResultLeadInOut( IxtadorShape shape, LILOProperties shapeLILOProperties, IxtadorPoint leadExtentPoint,bool extentPointIsLeadInStartPoint,
            IList<ShapeOffsetHolder> shapeDocumentShapes, bool exterior )
        {
            bool leadInOutCalculated = false;
            // The overlap is taken from the previously stored start and end parameters, measured
            // along the shape's text-direction polyline. It is not taken from the user input's
            // OverlapDistance.
            float overlapDistance = GetOverlapDistance( shape, shapeLILOProperties );
            if ( shape.ShapeType == IxtadorShapeType.Polyline )
            {
                IxtadorPolyline polyline = (IxtadorPolyline)shape;
                PolylineParameter polylineParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline( polyline, leadExtentPoint );
                // These are provisional values. The overlap branch of the callee overwrites them
                // with exact parameters. They stay only when there is no overlap.
                shapeLILOProperties.StartParameter.ParameterValue = (float)polylineParameter.T;
                shapeLILOProperties.StartParameter.SegmentIndex = polylineParameter.Segment;
                shapeLILOProperties.EndParameter.ParameterValue = (float)polylineParameter.T;
                shapeLILOProperties.EndParameter.SegmentIndex = polylineParameter.Segment;
                leadInOutCalculated = CalculateLeadInOutOfPolyline( polyline, shapeLILOProperties, leadExtentPoint, overlapDistance, extentPointIsLeadInStartPoint, polylineParameter.Segment, shapeDocumentShapes, exterior );
            }
            else if ( shape.ShapeType == IxtadorShapeType.Path )
            {
                leadInOutCalculated = LeadInOutPathHelper.CreateLeadInOut( (IxtadorPath)shape, shapeLILOProperties, leadExtentPoint, overlapDistance, extentPointIsLeadInStartPoint,
                    shapeDocumentShapes, exterior );
            }
            return leadInOutCalculated;
        }

        /// <summary>
        /// This method is used to calculate overlap distance of the lead in/out
        /// </summary>
        /// <param name="shape">shape to get overlap on</param>
        /// <param name="shapeLILOProperties">LILO properties of the shape</param>
        /// <returns>overlap value</returns>
        private static float GetOverlapDistance( IxtadorShape shape, LILOProperties shapeLILOProperties )
        {
            float totalOverlap = 0;
            float toBeAddedOverlap = 0;

            IxtadorPoint startPoint = FindPointOnShape( shape, shapeLILOProperties.StartParameter );
            IxtadorPoint endPoint = FindPointOnShape( shape, shapeLILOProperties.EndParameter );

            IxtadorPolyline linesAlongText = PathTextUtil.FindPolylineOfTheShapeAlongTextDirection( shape, PathTextDirection.StartToEnd );
            List<IxtadorPoint> lineAlongTextPointList = linesAlongText.Vertices;

            float direction;

            int startPolylineIndex = PathTextUtil.FindProjectedPointSegment( linesAlongText, startPoint );
            int endPolylineIndex = PathTextUtil.FindProjectedPointSegment( linesAlongText, endPoint );

            // FindProjectedPointSegment returns -1 when a point does not project onto the
            // polyline. The overlap then stays 0.
            if ( startPolylineIndex > -1 && startPolylineIndex < lineAlongTextPointList.Count && endPolylineIndex > -1 && endPolylineIndex < lineAlongTextPointList.Count )
            {
                bool shouldCalculateEntireOverlap = true;
                if ( startPolylineIndex == endPolylineIndex )
                {
                    PolylineParameter selectedParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline( linesAlongText, startPoint );
                    PolylineParameter seperatedParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline( linesAlongText, endPoint );
                    // When both points fall on the same segment and the end is not before the
                    // start, the overlap is the straight distance between them. Otherwise the path
                    // wraps around the whole shape.
                    if ( seperatedParameter.T >= selectedParameter.T )
                    {
                        totalOverlap = startPoint.DistanceTo( endPoint );
                        shouldCalculateEntireOverlap = false;
                    }
                }

                if ( shouldCalculateEntireOverlap )
                {
                    //start point
                    direction = lineAlongTextPointList[startPolylineIndex % lineAlongTextPointList.Count].DirectionAngleTo( lineAlongTextPointList[(startPolylineIndex + 1) % lineAlongTextPointList.Count] );
                    IxtadorPoint startProj = PointUtil.ProjectedPointOnGivenLine( lineAlongTextPointList[startPolylineIndex % lineAlongTextPointList.Count], direction, startPoint );

                    // This is the remaining part of the start segment: the start projection to the
                    // segment's far vertex.
                    toBeAddedOverlap = startProj.DistanceTo( lineAlongTextPointList[(startPolylineIndex + 1) % lineAlongTextPointList.Count] );
                    totalOverlap += toBeAddedOverlap;

                    //middle point
                    int grater = linesAlongText.Closed ? lineAlongTextPointList.Count : lineAlongTextPointList.Count - 1;
                    // This loop sums full segments between start and end. When the end precedes
                    // the start, it runs to the last vertex (or wraps for closed polylines), and
                    // the loop below continues from vertex 0.
                    for ( int i = startPolylineIndex + 2; i <= ((startPolylineIndex < endPolylineIndex) ? endPolylineIndex : grater); i++ )
                    {
                        toBeAddedOverlap = lineAlongTextPointList[(i - 1) % lineAlongTextPointList.Count].DistanceTo( lineAlongTextPointList[i % lineAlongTextPointList.Count] );
                        totalOverlap += toBeAddedOverlap;
                    }

                    if ( startPolylineIndex >= endPolylineIndex )
                    {
                        for ( int i = 1; i <= endPolylineIndex; i++ )
                        {
                            toBeAddedOverlap = lineAlongTextPointList[(i - 1) % lineAlongTextPointList.Count].DistanceTo( lineAlongTextPointList[i % lineAlongTextPointList.Count] );
                            totalOverlap += toBeAddedOverlap;
                        }
                    }

                    //end point
                    direction = lineAlongTextPointList[endPolylineIndex % lineAlongTextPointList.Count].DirectionAngleTo( lineAlongTextPointList[(endPolylineIndex + 1) % lineAlongTextPointList.Count] );
                    IxtadorPoint endProj = PointUtil.ProjectedPointOnGivenLine( lineAlongTextPointList[endPolylineIndex % lineAlongTextPointList.Count], direction, endPoint );

                    // This adds the portion of the end segment, from its first vertex to the end
                    // projection.
                    toBeAddedOverlap = lineAlongTextPointList[endPolylineIndex % lineAlongTextPointList.Count].DistanceTo( endProj );
                    totalOverlap += toBeAddedOverlap;
                }
            }

            return totalOverlap;
        }

        /// <summary>
        /// This method is used to calculate lead in and out for given polyline.
        /// </summary>
        /// <param name="polyline">polyline to add lead in/out</param>
        /// <param name="shapeLILOProperties">LILO properties for the shape</param>
        /// <param name="shapeDocumentShapes">The list of shape offset holders</param>
        /// <param name="interior">direction of the leads</param>
        /// <returns>True if success or false otherwise</returns>
        private static bool CalculateLeadInEnd( IxtadorShape shape, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, IxtadorPoint leadInPoint, bool exterior )
        {
            bool leadEndCalculated = false;

            if ( shape.ShapeType == IxtadorShapeType.Polyline )
            {
                leadEndCalculated = CalculateLeadInOfPolyline( (IxtadorPolyline)shape, shapeLILOProperties, shapeDocumentShapes, leadInPoint, exterior );
            }
            else if ( shape.ShapeType == IxtadorShapeType.Path )
            {
                leadEndCalculated = LeadInOutPathHelper.CreateLeadIn( (IxtadorPath)shape, shapeLILOProperties, shapeDocumentShapes, leadInPoint, exterior );
            }
            return leadEndCalculated;
        }

        /// <summary>
        /// This method is used to calculate lead in and out for given polyline.
        /// </summary>
        /// <param name="polyline">polyline to add lead in/out</param>
        /// <param name="shapeLILOProperties">LILO properties for the shape</param>
        /// <param name="shapeDocumentShapes">The list of shape offset holders</param>
        /// <param name="interior">direction of the leads</param>
        /// <returns>True if success or false otherwise</returns>
        private static bool CalculateLeadOutEnd( IxtadorShape shape, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, IxtadorPoint leadOutPoint, bool exterior )
        {
            bool leadEndCalculated = false;

            if ( shape.ShapeType == IxtadorShapeType.Polyline )
            {
                leadEndCalculated = CalculateLeadOutOfPolyline( (IxtadorPolyline)shape, shapeLILOProperties, shapeDocumentShapes, leadOutPoint, exterior );
            }
            else if ( shape.ShapeType == IxtadorShapeType.Path )
            {
                leadEndCalculated = LeadInOutPathHelper.CreateLeadOut( (IxtadorPath)shape, shapeLILOProperties, shapeDocumentShapes, leadOutPoint, exterior );
            }
            return leadEndCalculated;
        }

        /// <summary>
        /// This method is used to calculate the lead in data according to lead out !!.
        /// </summary>
        /// <param name="shape">original shape to work on</param>
        /// <param name="shapeLILOProperties">LILO properties of the selected shape</param>
        /// <param name="shapeDocumentShapes">shape offsets for overlapping</param>
        /// <param name="leadOutStart">lead out start point</param>
        /// <param name="exterior">exterior or interior</param>
        /// <returns>true if calculated false otherwise</returns>
        private static bool CalculateLeadInData( IxtadorShape shape, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, IxtadorPoint leadOutStart, bool exterior )
        {
            bool leadEndCalculated = false;
            double overlapDistance = 0;
            if ( shapeLILOProperties != null )
            {
                overlapDistance = shapeLILOProperties.UserInputData.OverlapDistance;
            }
            if ( shape.ShapeType == IxtadorShapeType.Polyline )
            {
                IxtadorPolyline polyline = (IxtadorPolyline)shape;
                PolylineParameter leadOutParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline( polyline, leadOutStart );
                PolylineParameter parameter = LeadInOutPathHelper.FindPointByPolylineCurveLength( polyline, (-overlapDistance), leadOutParameter.Segment, leadOutStart );
                IxtadorPoint leadInPoint = PolylineUtil.PointOnPolyline( polyline, parameter );
                leadEndCalculated = CalculateLeadInEnd( polyline, shapeLILOProperties, shapeDocumentShapes, leadInPoint, exterior );
            }
            else if ( shape.ShapeType == IxtadorShapeType.Path )
            {
                IxtadorPath path = (IxtadorPath)shape;
                IxtadorPoint leadInPoint = null;
                LeadInOutPathHelper.FindPointOnPathCurveLength( path, (-overlapDistance), leadOutStart, out leadInPoint );

                leadEndCalculated = CalculateLeadInEnd( path, shapeLILOProperties, shapeDocumentShapes, leadInPoint, exterior );
            }

            return leadEndCalculated;
        }

        /// <summary>
        /// This method is used to calculate the lead out data according to lead in !!.
        /// </summary>
        /// <param name="shape">original shape to work on</param>
        /// <param name="shapeLILOProperties">LILO properties of the selected shape</param>
        /// <param name="shapeDocumentShapes">shape offsets for overlapping</param>
        /// <param name="leadInStart">lead in start point</param>
        /// <param name="exterior">exterior or interior</param>
        /// <returns>true if calculated false otherwise</returns>
        private static bool CalculateLeadOutData( IxtadorShape shape, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, IxtadorPoint leadInStart, bool exterior )
        {
            bool leadEndCalculated = false;
            double overlapDistance = 0;
            if ( shapeLILOProperties != null )
            {
                overlapDistance = shapeLILOProperties.UserInputData.OverlapDistance;
            }
            if ( shape.ShapeType == IxtadorShapeType.Polyline )
            {
                IxtadorPolyline polyline = (IxtadorPolyline)shape;
                PolylineParameter leadInParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline( polyline, leadInStart );
                PolylineParameter parameter = LeadInOutPathHelper.FindPointByPolylineCurveLength( polyline, (overlapDistance), leadInParameter.Segment, leadInStart );
                IxtadorPoint leadOutPoint = PolylineUtil.PointOnPolyline( polyline, parameter );
                leadEndCalculated = CalculateLeadOutEnd( polyline, shapeLILOProperties, shapeDocumentShapes, leadOutPoint, exterior );
            }
            else if ( shape.ShapeType == IxtadorShapeType.Path )
            {
                IxtadorPath path = (IxtadorPath)shape;
                IxtadorPoint leadOutPoint = null;
                LeadInOutPathHelper.FindPointOnPathCurveLength( path, overlapDistance, leadInStart, out leadOutPoint );

                leadEndCalculated = CalculateLeadOutEnd( path, shapeLILOProperties, shapeDocumentShapes, leadOutPoint, exterior );
            }
            return leadEndCalculated;
        }

        /// <summary>
        /// This method is used to update the lead in data if the lead out data is known
        /// </summary>
        /// <param name="shape">shape to work on</param>
        /// <param name="shapeLILOProperties">shape LILO properties</param>
        /// <returns>retuns true on succes, false otherwise.</returns>
        private static bool UpdateLeadInData( IxtadorShape shape, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, bool exterior )
        {
            bool leadInCalculated = false;
            if ( shapeLILOProperties != null )
            {
                if ( shapeLILOProperties.StartParameter != null )
                {
                    IxtadorPoint leadInStart = FindPointOnShape( shape, shapeLILOProperties.StartParameter );
                    if ( leadInStart != null )
                    {
                        leadInCalculated = CalculateLeadInEnd( shape, shapeLILOProperties, shapeDocumentShapes, leadInStart, exterior );
                    }
                }
            }
            return leadInCalculated;
        }

        /// <summary>
        /// This method is used to update the lead out data if the lead in data is known
        /// </summary>
        /// <param name="shape">shape to work on</param>
        /// <param name="shapeLILOProperties">shape LILO properties</param>
        /// <returns>retuns true on succes, false otherwise.</returns>
        private static bool UpdateLeadOutData( IxtadorShape shape, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, bool exterior )
        {
            bool leadOutCalculated = false;
            if ( shapeLILOProperties != null )
            {
                if ( shapeLILOProperties.EndParameter != null )
                {
                    IxtadorPoint leadOutStart = FindPointOnShape( shape, shapeLILOProperties.EndParameter );
                    if ( leadOutStart != null )
                    {
                        leadOutCalculated = CalculateLeadOutEnd( shape, shapeLILOProperties, shapeDocumentShapes, leadOutStart, exterior );
                    }
                }
            }
            return leadOutCalculated;
        }

        /// <summary>
        /// This method is used to create the lead in/out shape information
        /// depending on the lead in/out type.
        /// </summary>
        /// <param name="type">type of the lead in/out shape to be created</param>
        private static LILOShapeInfo CreateShapeInfo( LILOType type )
        {
            // for the time being create line and arc only.
            LILOShapeInfo shapeInfo = null;
            switch ( type )
            {
                case LILOType.Line:
                    {
                        shapeInfo = new LILOLineInfo();
                        break;
                    }
                case LILOType.Arc:
                    {
                        shapeInfo = new LILOArcInfo();
                        break;
                    }
                default:
                    break;
            }

            return shapeInfo;
        }

        /// <summary>
        /// This method is used to update the invalid lead in out data.
        /// </summary>
        /// <param name="shapeLILOProperties">shape LILO properties</param>
        private static void UpdateInvalidleadInOutData( LILOProperties shapeLILOProperties )
        {
            if ( shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Line )
            {
                // A missing or mismatched result gets a fresh info object. That object is zeroed
                // and then discarded, because it is never stored back.
                LILOLineInfo lineInfo = shapeLILOProperties.ResultLeadInOutData as LILOLineInfo;
                if ( lineInfo == null )
                {
                    lineInfo = new LILOLineInfo();
                }
                lineInfo.StartLILOLength = 0;
                lineInfo.StartPointAngle = 0;
                lineInfo.EndLILOLength = 0;
                lineInfo.EndPointAngle = 0;
            }
            else if ( shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Arc )
            {
                LILOArcInfo lineInfo = shapeLILOProperties.ResultLeadInOutData as LILOArcInfo;
                if ( lineInfo == null )
                {
                    lineInfo = new LILOArcInfo();
                }
                lineInfo.StartLILOLength = 0;
                lineInfo.StartArcRadius = 0;
                lineInfo.EndLILOLength = 0;
                lineInfo.EndArcRadius = 0;
            }
        }

        /// <summary>
        /// This method is used to calculate lead in and out for given polyline.
        /// </summary>
        /// <param name="polyline">polyline to add lead in/out</param>
        /// <param name="shapeLILOProperties">LILO properties for the shape</param>
        /// <param name="shapeDocumentShapes">The list of shape offset holders</param>
        /// <param name="interior">direction of the leads</param>
        /// <returns>True if success or false otherwise</returns>
        private static bool CalculateLeadInOutOfPolyline( IxtadorPolyline polyline, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, bool exterior )
        {
            bool isLineCalculated = false;
            // Leads are generated only for closed polylines. Open ones return false.
            if ( polyline.Closed && shapeLILOProperties != null && shapeLILOProperties.UserInputData.LeadInOutData != null )
            {
                double length = 0.0;
                // With no prior position, the leads are centred on the midpoint of the longest
                // segment.
                int centerIndex = GetMaxSegmentIndexOfPolyline( polyline, out length );
                shapeLILOProperties.StartParameter.ParameterValue = 0.5f;
                shapeLILOProperties.StartParameter.SegmentIndex = centerIndex;
                shapeLILOProperties.EndParameter.ParameterValue = 0.5f;
                shapeLILOProperties.EndParameter.SegmentIndex = centerIndex;

                IxtadorPoint centerPoint = PolylineUtil.PointOnPolyline( polyline, new PolylineParameter( centerIndex, 0.5f ) );
                double overlapDistance = shapeLILOProperties.UserInputData.OverlapDistance;
                isLineCalculated = CalculateLeadInOutOfPolyline( polyline, shapeLILOProperties, centerPoint, overlapDistance, centerIndex, shapeDocumentShapes, exterior );
            }

            return isLineCalculated;
        }

        /// <summary>
        /// This method is used to calculate the extra start and end points from polyline. 
        /// </summary>
        /// <param name="polyline">polyline to calculate</param>
        /// <param name="shapeLILOProperties">the shape LILO properties</param>
        /// <param name="leadCenter">the center point of the polyline for calculation.</param>
        /// <param name="overlapDistance">overlap distance between the leads</param>
        /// <param name="leadCenterIndex">index of the segement which the center is located</param>
        /// <param name="shapeDocumentShapes">list of shape offsets for rule checking</param>
        /// <param name="exterior">lead direction</param>
        private static bool CalculateLeadInOutOfPolyline( IxtadorPolyline polyline, LILOProperties shapeLILOProperties, IxtadorPoint leadCenter, double overlapDistance, int leadCenterIndex, IList<ShapeOffsetHolder> shapeDocumentShapes, bool exterior )
        {
            IxtadorPoint leadInStart = null;
            IxtadorPoint leadOutStart = null;
            int leadInIndex = leadCenterIndex;
            int leadOutIndex = leadCenterIndex;
            if ( overlapDistance > 0 )
            {
                // The overlap is split evenly around the centre. For example, an overlap of 2 puts
                // the lead-in 1 unit before the centre and the lead-out 1 unit after it, along the
                // curve.
                PolylineParameter leadInParameter = LeadInOutPathHelper.FindPointByPolylineCurveLength( polyline, -overlapDistance / 2.0, leadCenterIndex, leadCenter );

                PolylineParameter leadOutParameter = LeadInOutPathHelper.FindPointByPolylineCurveLength( polyline, overlapDistance / 2.0, leadCenterIndex, leadCenter );

                leadInStart = PolylineUtil.PointOnPolyline( polyline, leadInParameter );
                leadOutStart = PolylineUtil.PointOnPolyline( polyline, leadOutParameter );

                leadInIndex = leadInParameter.Segment;
                leadOutIndex = leadOutParameter.Segment;

                shapeLILOProperties.StartParameter.ParameterValue = (float)leadInParameter.T;
                shapeLILOProperties.StartParameter.SegmentIndex = leadInParameter.Segment;
                shapeLILOProperties.EndParameter.ParameterValue = (float)leadOutParameter.T;
                shapeLILOProperties.EndParameter.SegmentIndex = leadOutParameter.Segment;
            }
            else
            {
                // Without overlap, both leads start at the same point. They are cloned so the two
                // ends can be trimmed independently.
                leadInStart = leadCenter.Clone();
                leadOutStart = leadCenter.Clone();
            }

            return CalculateLeadInOutOfPolyline( polyline, shapeLILOProperties, leadInStart, leadOutStart, leadInIndex, leadOutIndex, shapeDocumentShapes, exterior );
        }

        /// <summary>
        /// This method is used to calculate lead in and out for given polyline.
        /// </summary>
        /// <param name="polyline">polyline to calculate</param>
        /// <param name="shapeLILOProperties">the shape LILO properties</param>
        /// <param name="leadInStart">the starting part of lead in </param>
        /// <param name="leadOutStart">the starting part of the lead out</param>
        /// <param name="leadInSegmentIndex">segment index of the lead in</param>
        /// <param name="leadOutSegmentIndex">segment inde of the lead out</param>
        /// <param name="shapeDocumentShapes">list of the shapes in the document</param>
        /// <param name="exterior">exterior lead direction</param>
        private static bool CalculateLeadInOutOfPolyline( IxtadorPolyline polyline, LILOProperties shapeLILOProperties, IxtadorPoint leadInStart, IxtadorPoint leadOutStart,
            int leadInSegmentIndex, int leadOutSegmentIndex, IList<ShapeOffsetHolder> shapeDocumentShapes, bool exterior )
        {

            bool isLineCalculated = false;

            double saftyMargine = shapeLILOProperties.UserInputData.ClipDistance;

            bool clockwise = PolylineUtil.IsReverse( polyline ); //clockwise

            // The lead-in reference is the start vertex of its segment and the lead-out reference
            // is the end vertex of its segment. The two leads therefore point back and forward
            // along the curve.
            IxtadorPoint firstInLeadOne = polyline.Vertices[leadInSegmentIndex];
            int tmp = leadOutSegmentIndex + 1;
            // The lead-out segment may be the closing segment, whose far vertex is vertex 0.
            if ( tmp == polyline.Vertices.Count ) tmp = 0;
            IxtadorPoint tempSecondInLeadOne = polyline.Vertices[tmp];

            if ( shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Line )
            {
                LILOLineInfo lineInfo = (LILOLineInfo)shapeLILOProperties.UserInputData.LeadInOutData;
                float leadInAngle = lineInfo.StartPointAngle;
                float leadOutAngle = lineInfo.EndPointAngle;
                double startLength = lineInfo.StartLILOLength;
                double endLength = lineInfo.EndLILOLength;

                IxtadorPoint leadFms = GetLeadEnd( firstInLeadOne, leadInStart, startLength, leadInAngle, clockwise, exterior );
                // The lead-out is mirrored from the lead-in by flipping the winding flag, so it
                // leaves on the same side of the curve.
                IxtadorPoint leadFme = GetLeadEnd( tempSecondInLeadOne, leadOutStart, endLength, leadOutAngle, !clockwise, exterior );

                tmp = leadInSegmentIndex + 1;
                if ( tmp == polyline.Vertices.Count ) tmp = 0;
                // The angle reference for the lead-in is switched to the segment's end vertex,
                // matching how angles are measured when shapes are rebuilt.
                firstInLeadOne = polyline.Vertices[tmp];


                LILOLineInfo finalLineInfo = TrimEnds( polyline, shapeDocumentShapes, saftyMargine, leadInSegmentIndex, leadInStart, firstInLeadOne, leadOutSegmentIndex,
                    leadOutStart, tempSecondInLeadOne, leadFms, leadFme, exterior );

                if ( finalLineInfo != null )
                {
                    shapeLILOProperties.ResultLeadInOutData = finalLineInfo;
                    isLineCalculated = true;
                }
            }
            else if ( shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Arc )
            {
                LILOArcInfo arcInfo = (LILOArcInfo)shapeLILOProperties.UserInputData.LeadInOutData;

                double startLength = arcInfo.StartLILOLength;
                double endLength = arcInfo.EndLILOLength;
                double startRadius = arcInfo.StartArcRadius;
                double endRadius = arcInfo.EndArcRadius;

               LILOArcInfo resultantLeadInOutData = LeadInOutArcModeHelper.CreateLeadInOutArc(polyline, firstInLeadOne,
                    leadInStart, startLength, startRadius, -1, leadInSegmentIndex,
                    tempSecondInLeadOne, leadOutStart, endLength, endRadius, -1, leadOutSegmentIndex, shapeDocumentShapes, clockwise, exterior, saftyMargine);

                if (resultantLeadInOutData != null)
                {
                    shapeLILOProperties.ResultLeadInOutData = resultantLeadInOutData;
                    isLineCalculated = true;
                }
            }

            return isLineCalculated;
        }


        /// <summary>
        /// This method is used to calculate the extra start and end points from polyline. 
        /// </summary>
        /// <param name="polyline">polyline to calculate</param>
        /// <param name="shapeLILOProperties">the shape LILO properties</param>
        /// <param name="leadCenter">the center point of the polyline for calculation.</param>
        /// <param name="overlapDistance">overlap distance between the leads</param>
        /// <param name="leadCenterIndex">index of the segement which the center is located</param>
        /// <param name="shapeDocumentShapes">list of shape offsets for rule checking</param>
        /// <param name="exterior">lead direction</param>
        private static bool CalculateLeadInOutOfPolyline( IxtadorPolyline polyline, LILOProperties shapeLILOProperties, IxtadorPoint leadExtentPoint,
            double overlapDistance, bool extentPointIsLeadInStartPoint, int leadCenterIndex, IList<ShapeOffsetHolder> shapeDocumentShapes, bool exterior )
        {            
            IxtadorPoint leadInStart = leadExtentPoint.Clone();
            IxtadorPoint leadOutStart = leadExtentPoint.Clone();
            int leadInIndex = leadCenterIndex;
            int leadOutIndex = leadCenterIndex;
            if ( overlapDistance > 0 )
            {
                PolylineParameter leadInParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline( polyline, leadExtentPoint );
                PolylineParameter leadOutParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline( polyline, leadExtentPoint );
                // The given point fixes one end exactly. The other end is placed the full overlap
                // distance away, along the curve in the matching direction.
                if ( extentPointIsLeadInStartPoint )
                {
                    //find lead out start
                    leadOutParameter = LeadInOutPathHelper.FindPointByPolylineCurveLength( polyline, overlapDistance, leadCenterIndex, leadExtentPoint );
                    leadOutStart = PolylineUtil.PointOnPolyline( polyline, leadOutParameter );
                    leadOutIndex = leadOutParameter.Segment;
                }
                else
                {
                    //find lead in start
                    leadInParameter = LeadInOutPathHelper.FindPointByPolylineCurveLength( polyline, -overlapDistance, leadCenterIndex, leadExtentPoint );

                    leadInStart = PolylineUtil.PointOnPolyline( polyline, leadInParameter );
                    leadInIndex = leadInParameter.Segment;
                }

                shapeLILOProperties.StartParameter.ParameterValue = (float)leadInParameter.T;
                shapeLILOProperties.StartParameter.SegmentIndex = leadInParameter.Segment;
                shapeLILOProperties.EndParameter.ParameterValue = (float)leadOutParameter.T;
                shapeLILOProperties.EndParameter.SegmentIndex = leadOutParameter.Segment;
            }
            else
            {
                leadInStart = leadExtentPoint.Clone();
                leadOutStart = leadExtentPoint.Clone();
            }

            return CalculateLeadInOutOfPolyline( polyline, shapeLILOProperties, leadInStart, leadOutStart, leadInIndex, leadOutIndex, shapeDocumentShapes, exterior );
        }

        /// <summary>
        /// This method is used to trim the lead in and lead out polyline segement 
        /// by 'T' having violations.
        /// </summary>
        /// <param name="polyline">selected origininal shape</param>
        /// <param name="shapeDocumentShapes">shape offset list used for overlap</param>
        /// <param name="saftyMargine">saftey margine to trim to</param>
        /// <param name="leadInExcludeIndices">all the segment indices belong to lead in</param>
        /// <param name="leadInStart">start of the lead in</param>
        /// <param name="nextPointLeadInStart">secon point of the lead in line</param>
        /// <param name="leadOutExcludeIndices">all the segment indices belong to lead out</param>
        /// <param name="leadOutStart">start of the lead out</param>
        /// <param name="nextPointLeadOutStart">second point of the lead out line</param>
        /// <param name="leadInEnd">end of the lead in</param>
        /// <param name="leadOutEnd">end of the lead out</param>
        /// <param name="exterior">exterior flag</param>
        /// <returns>line info if success false otherwise</returns>
        private static LILOLineInfo TrimEnds( IxtadorPolyline polyline, IList<ShapeOffsetHolder> shapeDocumentShapes, double saftyMargine,
            List<int> leadInExcludeIndices, IxtadorPoint leadInStart, IxtadorPoint nextPointLeadInStart, List<int> leadOutExcludeIndices,
            IxtadorPoint leadOutStart, IxtadorPoint nextPointLeadOutStart, IxtadorPoint leadInEnd, IxtadorPoint leadOutEnd, bool exterior )
        {
            // Both leads are trimmed against the polyline's own segments first. Only then, for
            // exterior leads, are they trimmed against other shapes' offset outlines.
            bool leadIn = TrimLeadEndDirectDistance( polyline, leadInStart, ref leadInEnd, leadInExcludeIndices, saftyMargine, exterior );
            bool leadOut = TrimLeadEndDirectDistance( polyline, leadOutStart, ref leadOutEnd, leadOutExcludeIndices, saftyMargine, exterior );

            if ( exterior )
            {
                TrimExteriorLeadEndByExternalShapes( shapeDocumentShapes, leadInStart, ref leadInEnd, polyline.Id, saftyMargine );
                TrimExteriorLeadEndByExternalShapes( shapeDocumentShapes, leadOutStart, ref leadOutEnd, polyline.Id, saftyMargine );
            }

            LILOLineInfo resultLineInfo = null;
            
            // The result exists only if neither lead lies within the margin of a non-excluded
            // segment. Trimming by other shapes never fails a lead.
            if ( leadIn && leadOut )
            {
                resultLineInfo = new LILOLineInfo();
                resultLineInfo.StartLILOLength = leadInEnd.DistanceTo( leadInStart );
                // The stored angle is measured from the segment direction (start → next vertex) to
                // the lead. CreateResultedShapes adds it back to the segment's direction angle.
                resultLineInfo.StartPointAngle = PointUtil.ThreePointAngle( leadInStart, nextPointLeadInStart, leadInEnd );
                resultLineInfo.EndLILOLength = leadOutEnd.DistanceTo( leadOutStart );
                resultLineInfo.EndPointAngle = PointUtil.ThreePointAngle( leadOutStart, nextPointLeadOutStart, leadOutEnd );
            }

            return resultLineInfo;
        }

        /// <summary>
        /// This method is used to trim the lead in and lead out polyline segement 
        /// by 'T' having violations.
        /// </summary>
        /// <param name="polyline">selected origininal shape</param>
        /// <param name="shapeDocumentShapes">shape offset list used for overlap</param>
        /// <param name="saftyMargine">saftey margine to trim to</param>
        /// <param name="leadInExcludeIndices">all the segment indices belong to lead in</param>
        /// <param name="leadInStart">start of the lead in</param>
        /// <param name="nextPointLeadInStart">secon point of the lead in line</param>
        /// <param name="leadOutExcludeIndices">all the segment indices belong to lead out</param>
        /// <param name="leadOutStart">start of the lead out</param>
        /// <param name="nextPointLeadOutStart">second point of the lead out line</param>
        /// <param name="leadInEnd">end of the lead in</param>
        /// <param name="leadOutEnd">end of the lead out</param>
        /// <param name="exterior">exterior flag</param>
        /// <returns>line info if success false otherwise</returns>
        private static LILOLineInfo TrimEnds( IxtadorPolyline polyline, IList<ShapeOffsetHolder> shapeDocumentShapes, double saftyMargine,
            int leadInExcludeIndex, IxtadorPoint leadInStart, IxtadorPoint nextPointLeadInStart, int leadOutExcludeIndex,
            IxtadorPoint leadOutStart, IxtadorPoint nextPointLeadOutStart, IxtadorPoint leadInEnd, IxtadorPoint leadOutEnd, bool exterior )
        {
            List<int> leadInExcludeIndices = new List<int>();
            leadInExcludeIndices.Add( leadInExcludeIndex );
            List<int> leadOutExcludeIndices = new List<int>();
            leadOutExcludeIndices.Add( leadOutExcludeIndex );

            return TrimEnds( polyline, shapeDocumentShapes, saftyMargine,
                leadInExcludeIndices, leadInStart, nextPointLeadInStart, leadOutExcludeIndices,
                leadOutStart, nextPointLeadOutStart, leadInEnd, leadOutEnd, exterior );
        }

        /// <summary>
        /// This method is used to calculate lead in for given polyline.
        /// </summary>
        /// <param name="polyline">polyline to add lead in</param>
        /// <param name="shapeLILOProperties">LILO properties for the shape</param>
        /// <param name="shapeDocumentShapes">The list of shape offset holders</param>
        /// <param name="interior">direction of the leads</param>
        /// <returns>True if success or false otherwise</returns>
        private static bool CalculateLeadInOfPolyline( IxtadorPolyline polyline, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, IxtadorPoint leadInStart, bool exterior )
        {
            bool isLineCalculated = false;
            if ( polyline.Closed && shapeLILOProperties != null && shapeLILOProperties.UserInputData.LeadInOutData != null )
            {
                double saftyMargine = shapeLILOProperties.UserInputData.ClipDistance;
                PolylineParameter leadInParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline( polyline, leadInStart );
                int leadInIndex = leadInParameter.Segment;
                // The vertex is cloned so the lead construction does not move the polyline's own
                // vertex.
                IxtadorPoint firstInLeadOne = polyline.Vertices[leadInIndex].Clone();
                bool clockwise = PolylineUtil.IsReverse( polyline ); //getting reverse status

                shapeLILOProperties.StartParameter.ParameterValue = (float)leadInParameter.T;
                shapeLILOProperties.StartParameter.SegmentIndex = leadInParameter.Segment;
                if ( shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Line )
                {
                    LILOLineInfo lineInfo = (LILOLineInfo)shapeLILOProperties.UserInputData.LeadInOutData;
                    float angle = lineInfo.StartPointAngle;
                    double length = lineInfo.StartLILOLength;
                    IxtadorPoint leadOne = GetLeadEnd( firstInLeadOne, leadInStart, length, angle, clockwise, exterior );
                    List<int> leadInExcludeIndces = new List<int>();
                    leadInExcludeIndces.Add( leadInParameter.Segment );
                    isLineCalculated = TrimLeadEndDirectDistance( polyline, leadInStart, ref leadOne, leadInExcludeIndces, saftyMargine, exterior );
                    if ( exterior )
                    {
                        TrimExteriorLeadEndByExternalShapes( shapeDocumentShapes, leadInStart, ref leadOne, polyline.Id, saftyMargine );
                    }
                    if ( isLineCalculated )
                    {
                        // The existing result is updated in place, so its other end stays as it
                        // was. A missing or non-line result is replaced by fresh line info.
                        LILOLineInfo linfo = shapeLILOProperties.ResultLeadInOutData as LILOLineInfo;
                        if ( linfo == null )
                        {
                            linfo = new LILOLineInfo();
                            shapeLILOProperties.ResultLeadInOutData = linfo;
                        }
                        linfo.StartLILOLength = leadOne.DistanceTo( leadInStart );
                        int tmp = leadInIndex + 1;
                        if ( tmp == polyline.Vertices.Count ) tmp = 0;
                        IxtadorPoint firstInLeadTwo = polyline.Vertices[tmp];
                        linfo.StartPointAngle = PointUtil.ThreePointAngle( leadInStart, firstInLeadTwo, leadOne );
                    }
                }

                if ( shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Arc )
                {
                    double leadInAngle = 0;
                    double leadOutAngle = 0;
                    isLineCalculated = LeadInOutArcModeHelper.CreateLeadInArc(polyline, shapeLILOProperties, firstInLeadOne, leadInStart, -1, leadInParameter.Segment, leadOutAngle, leadInAngle, shapeDocumentShapes, clockwise, exterior, shapeLILOProperties.UserInputData.ClipDistance);
                }

            }

            return isLineCalculated;
        }

        /// <summary>
        /// This method is used to calculate the projection point on the polyline and calculate the lead out 
        /// on the polyline.
        /// </summary>
        /// <param name="polyline">origional polyline</param>
        /// <param name="shapeLILOProperties">shape lead in out properties</param>
        /// <param name="leadOutStart">lead out start point</param>
        /// <returns>true</returns>
        private static bool CalculateLeadOutOfPolyline( IxtadorPolyline polyline, LILOProperties shapeLILOProperties, IList<ShapeOffsetHolder> shapeDocumentShapes, IxtadorPoint leadOutStart, bool exterior )
        {
            bool isLineCalculated = false;
            if ( polyline.Closed && shapeLILOProperties != null && shapeLILOProperties.UserInputData.LeadInOutData != null )
            {
                double saftyMargine = shapeLILOProperties.UserInputData.ClipDistance;
                PolylineParameter leadOutParameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline( polyline, leadOutStart );
                bool clockwise = PolylineUtil.IsReverse( polyline ); //getting reverse status
                shapeLILOProperties.EndParameter.ParameterValue = (float)leadOutParameter.T;
                shapeLILOProperties.EndParameter.SegmentIndex = leadOutParameter.Segment;

                int tmp = leadOutParameter.Segment + 1;
                if ( tmp == polyline.Vertices.Count ) tmp = 0;
                IxtadorPoint secondInLeadTwo = polyline.Vertices[tmp].Clone();

                if ( shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Line )
                {
                    LILOLineInfo lineInfo = (LILOLineInfo)shapeLILOProperties.UserInputData.LeadInOutData;
                    float angle = lineInfo.EndPointAngle;
                    double length = lineInfo.EndLILOLength;
                    IxtadorPoint leadTwo = GetLeadEnd( secondInLeadTwo, leadOutStart, length, angle, !clockwise, exterior );
                    List<int> leadOutExcludeIndces = new List<int>();
                    leadOutExcludeIndces.Add( leadOutParameter.Segment );
                    isLineCalculated = TrimLeadEndDirectDistance( polyline, leadOutStart, ref leadTwo, leadOutExcludeIndces, saftyMargine, exterior );
                    if ( exterior )
                    {
                        TrimExteriorLeadEndByExternalShapes( shapeDocumentShapes, leadOutStart, ref leadTwo, polyline.Id, saftyMargine );
                    }
                    if ( isLineCalculated )
                    {
                        LILOLineInfo linfo = shapeLILOProperties.ResultLeadInOutData as LILOLineInfo;
                        if ( linfo == null )
                        {
                            linfo = new LILOLineInfo();
                            shapeLILOProperties.ResultLeadInOutData = linfo;
                        }
                        linfo.EndLILOLength = leadTwo.DistanceTo( leadOutStart );
                        // The same vertex is read again uncloned. Only its position matters for
                        // the angle.
                        secondInLeadTwo = polyline.Vertices[tmp];
                        linfo.EndPointAngle = PointUtil.ThreePointAngle( leadOutStart, secondInLeadTwo, leadTwo );
                    }
                }
                else if ( shapeLILOProperties.UserInputData.LeadInOutData.ShapeType == LILOType.Arc )
                {
                    double leadInAngle = 0;
                    double leadOutAngle = 0;
                    isLineCalculated = LeadInOutArcModeHelper.CreateLeadOutArc(polyline, shapeLILOProperties, secondInLeadTwo, leadOutStart, -1, leadOutParameter.Segment, leadOutAngle, leadInAngle, shapeDocumentShapes, clockwise, exterior, shapeLILOProperties.UserInputData.ClipDistance);
                }
            }

            return isLineCalculated;
        }

        /// <summary>
        /// This method calculates the end point of the leads by using the given angle and lead length
        /// between one of the polyline segemnts and the center of a polyline.
        /// </summary>
        /// <param name="firstPoint">first point of the polyline</param>
        /// <param name="leadCenter">center of the polyline</param>
        /// <param name="leadLength">length of the lead to add</param>
        /// <param name="leadAngle">angle of the lead with the line formed by leadCenter and the line.</param>
        /// <param name="clockwise">direction of the leads</param>
        /// <returns>calculated end point</returns>
        public static IxtadorPoint GetLeadEnd( IxtadorPoint firstPoint, IxtadorPoint leadCenter, double leadLength, double leadAngle, bool clockwise, bool exterior )
        {
            IxtadorPoint edG = firstPoint.Clone(); //this is the endpoint of the line
            edG.Move( -leadCenter.X, -leadCenter.Y ); //move the 'B' 
            bool spacialY = false;
            // A vertical reference direction (X == 0) would divide by excelSin = 0 further down.
            // The vector is rotated by -90 degrees first and rotated back at the end.
            if ( edG.X == 0 )
            {
                float rot = (float)Math.PI / 2; //90 deg
                edG.Rotate( -rot );
                spacialY = true;
            }
            double excelSin = edG.X / Math.Sqrt(edG.X * edG.X + edG.Y * edG.Y);
            double excelCos = edG.Y / Math.Sqrt(edG.X * edG.X + edG.Y * edG.Y);

            // The direction (excelSin, excelCos) is normalised, so A is always -1. That makes the
            // quadratic's leading term negative.
            double A = -excelSin * excelSin - excelCos * excelCos;

            double ang = Math.Sin(leadAngle);
            // The sine of the lead angle changes sign once for winding and once for lead side.
            // Clockwise together with exterior cancels out.
            if ( clockwise ) ang *= -1;
            if ( exterior ) ang *= -1;

            double B = 2 * leadLength * excelCos * ang;

            double C = leadLength * leadLength * (excelSin * excelSin - ang * ang);

            // This solves for the lead end (X,Y), at distance leadLength from the centre, whose
            // cross term with the segment direction gives the requested angle. The two roots are
            // the two candidate ends. F < 0 gives NaN coordinates.
            double F = B * B - 4 * A * C;
            double X = (-B + Math.Sqrt(F)) / (2 * A);
            double Y = (excelCos * X - leadLength * ang) / excelSin;

            // The root that points along the segment, with a positive dot product against -edG, is
            // rejected in favour of the other root. The lead then starts away from the segment's
            // first vertex.
            if ( GetDotProduct( -edG.X, -edG.Y, X, Y ) > 0 )
            {
                X = (-B - Math.Sqrt(F)) / (2 * A);
                Y = (excelCos * X - leadLength * ang) / excelSin;
            }

            IxtadorPoint leadEnd = new IxtadorPoint((float)X, (float)Y );

            if ( spacialY )
            {
                float rot = (float)Math.PI / 2; //90 deg
                leadEnd.Rotate( rot );
            }

            // The solution was computed with leadCenter as the origin, so it is shifted back here.
            leadEnd.Move( leadCenter.X, leadCenter.Y );
            return leadEnd;
        }


        /// <summary>
        /// This method is used to calculate the dot product of given two vectors.
        /// </summary>
        /// <param name="dx1">x value of the first vector</param>
        /// <param name="dy1">y value of the first vector</param>
        /// <param name="dx2">x value of the second vector</param>
        /// <param name="dy2">y value of the second vector</param>
        /// <returns>returns the dot poduct of the vector</returns>
        private static double GetDotProduct( double dx1, double dy1, double dx2, double dy2 )
        {
            return dx1 * dx2 + dy1 * dy2;
        }

        /// <summary>
        /// This method is used to find the max distance between all the segments of a polyline.
        /// </summary>
        /// <param name="polyline">polyline to process.</param>
        /// <param name="length">length of the max segment</param>
        /// <returns>start point index of the line segment where line of largest lenght exist</returns>
        public static int GetMaxSegmentIndexOfPolyline( IxtadorPolyline polyline, out double length )
        {
            double epsilon = 0.0001;

            int maxIndex = -1;
            length = 0;
            // With fewer than two vertices the result is -1 with length 0. Callers index Vertices
            // with the result, so they need at least two vertices.
            if ( polyline.Vertices.Count > 1 )
            {
                IxtadorPoint pt1 = polyline.Vertices[0];
                IxtadorPoint tempPt = polyline.Vertices[1];
                double max = Double.MinValue;
                length = max;
                maxIndex = 0;

                // A closed polyline also measures the closing segment from the last vertex back to
                // vertex 0 (j wraps via modulo).
                int greater = polyline.Closed ? polyline.Vertices.Count : polyline.Vertices.Count - 1;
                for ( int j = 1; j <= greater; j++ )
                {
                    tempPt = polyline.Vertices[j % polyline.Vertices.Count];
                    double fatOBottomX = pt1.X - tempPt.X; //(2,2)-(5,5)= -3
                    double fatSideY = pt1.Y - tempPt.Y; //(7,7)-(3,3)=4
                    double h = Math.Sqrt(fatOBottomX * fatOBottomX + fatSideY * fatSideY);
                    // The epsilon means a later segment must be longer by more than 0.0001 to win.
                    // Near-equal segments therefore keep the earliest index.
                    if ( h > max + epsilon )
                    {
                        max = h;
                        maxIndex = j - 1;
                        length = max;
                    }
                    pt1 = tempPt;
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// This method is used the trimm the lead end fro the polyline if it overlaps other lines.
        /// Segments to trim the lead from  shoul be in the exclude indices given in the parameter.
        /// </summary>
        /// <param name="polyline">polyline to get the offset of</param>
        /// <param name="leadCenter">the lead center from the polyline calculated</param>
        /// <param name="leadEnd">the endpoint of the lead</param>
        /// <param name="excludeIndexes">segments that are nor violated by lead</param>
        /// <param name="safetyMargin">safety margin from where we take 0.5 each for the radius of the circle cast</param>
        /// <param name="exterior">lead direction</param>
        public static bool TrimLeadEndDirectDistance( IxtadorPolyline polyline, IxtadorPoint leadCenter, ref IxtadorPoint leadEnd, List<int> excludeIndexes, double safetyMargin, bool exterior )
        {
            bool isLineCalculated = false;

            List<IxtadorPoint> pointList = polyline.Vertices;
            IxtadorPoint secondPoint = pointList[0];

            // This walks every segment, including the closing one. Segment i-1 runs from
            // pointList[i-1] to pointList[i % Count].
            for ( int i = 1; i <= pointList.Count; i++ )
            {
                IxtadorPoint firstPoint = pointList[i % pointList.Count];
                bool isExclude = false;
                foreach ( int excludeIndex in excludeIndexes )
                {
                    if ( i - 1 == excludeIndex )
                    {
                        isExclude = true;
                        break;
                    }
                }

                if ( !isExclude )
                {
                    // Any non-excluded segment closer to the lead centre than the margin fails the
                    // whole lead, and the loop stops at once. The segments the lead starts on are
                    // excluded, because the centre lies on them at distance 0.
                    isLineCalculated = ValidateLeadCenterToSegment( leadCenter, secondPoint, firstPoint, safetyMargin );
                    if ( !isLineCalculated )
                    {
                        break;
                    }

                    // The trim result is ignored. leadEnd only moves closer, segment by segment,
                    // so later segments test against the already shortened lead.
                    TrimLeadBySegment( polyline, leadCenter, ref leadEnd, secondPoint, firstPoint, safetyMargin, exterior );

                }

                secondPoint = firstPoint;
            }

            // An excluded-only polyline (every index excluded) returns false, because
            // isLineCalculated is never set.
            return isLineCalculated;
        }


        /// <summary>
        /// This method is used to trim a give line by translating the to the lead center as the origin(lead center) of the line,
        /// and calculating the major minor distances and rotate to match X and Y given a start point.
        /// If we need to project the leadCenter Point to 'C' and 'D'. 
        /// </summary>
        /// <param name="polyline">original polyline for exterior/interior working</param>
        /// <param name="leadCenter">center point of the polyline according to lead in</param>
        /// <param name="leadEnd">proposed end point of lead in</param>
        /// <param name="startPoint">the point where the segment is starting</param>
        /// <param name="endPoint">the point where the segment is ending</param>
        /// <param name="saftyMargine">saftety amount given at the UI</param>
        private static bool TrimLeadBySegment( IxtadorPolyline polyline, IxtadorPoint leadCenter, ref IxtadorPoint leadEnd, IxtadorPoint startPoint, IxtadorPoint endPoint, double saftyMargine, bool exterior )
        {
            bool isLineSegmentModified = false;

            // A zero-length segment would make distance 0 below and divide by zero. Such segments
            // are skipped.
            if ( !startPoint.EqualXY( endPoint ) )
            {
                IxtadorPoint tempLeadCenter = leadCenter.Clone(); //leadCenter
                IxtadorPoint tempLeadEndPoint = leadEnd.Clone(); //'G' point


                IxtadorPoint tempStartPoint = startPoint.Clone(); //'C'
                IxtadorPoint tempEndPoint = endPoint.Clone(); //'D';

                // move all points to origin of the line 'D'
                tempLeadEndPoint.Move( -tempStartPoint.X, -tempStartPoint.Y );
                tempLeadCenter.Move( -tempStartPoint.X, -tempStartPoint.Y );
                tempEndPoint.Move( -tempStartPoint.X, -tempStartPoint.Y );
                //now D is at the (0,0)

                //calculate the angle CD and move c, and d to origin.
                double dx = tempEndPoint.X;
                double dy = tempEndPoint.Y;
                double distance = Math.Sqrt(dx * dx + dy * dy);
                double sinVal = dy / distance;
                double cosVal = dx / distance;

                // Rotating by (-sin, cos) of the segment direction lays the segment on the +X
                // axis, from (0,0) to (distance,0). After this, the margin band is just the lines
                // y = ±margin.
                tempLeadEndPoint.Rotate( -(float)sinVal, (float)cosVal );
                tempLeadCenter.Rotate( -(float)sinVal, (float)cosVal );
                tempEndPoint.Rotate( -(float)sinVal, (float)cosVal );

                // After translation and rotation the start point is exactly the origin. It is set
                // directly rather than transformed.
                tempStartPoint.X = 0;
                tempStartPoint.Y = 0;

                //trim for positive radius
                IxtadorPoint tempTrimLeadPoint = TrimLeadSegmentByDistance( polyline, tempLeadCenter, tempLeadEndPoint, tempStartPoint, tempEndPoint, saftyMargine, sinVal, cosVal, startPoint, exterior );

                double valueLeftToBeChanged = 1.0;
                if ( tempTrimLeadPoint != null )
                {
                    valueLeftToBeChanged = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(tempTrimLeadPoint, tempLeadCenter, tempLeadEndPoint);
                }


                //trim from negative radius
                IxtadorPoint tempTrimLeadPointN = TrimLeadSegmentByDistance( polyline, tempLeadCenter, tempLeadEndPoint, tempStartPoint, tempEndPoint, -saftyMargine, sinVal, cosVal, startPoint, exterior );

                double nValueLeftToBeChanged = 1.0;
                if ( tempTrimLeadPointN != null )
                {
                    nValueLeftToBeChanged = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(tempTrimLeadPointN, tempLeadCenter, tempLeadEndPoint);
                }

                IxtadorPoint trimPoint = null;

                // Both bands, y = +margin and y = -margin, are tried. The trim with the smaller
                // parameter along the lead is taken. A band with no hit keeps 1.0, so it loses to
                // any real hit.
                if ( valueLeftToBeChanged < nValueLeftToBeChanged )
                {
                    if ( tempTrimLeadPoint != null )
                    {
                        trimPoint = tempTrimLeadPoint;
                    }
                }
                else if ( tempTrimLeadPointN != null )
                {
                    trimPoint = tempTrimLeadPointN;
                }

                if ( trimPoint != null )
                {
                    // Rotation by (sin, cos) undoes the earlier rotation, and the move undoes the
                    // translation. This restores original coordinates.
                    trimPoint.Rotate( (float)sinVal, (float)cosVal );
                    trimPoint.Move( startPoint.X, startPoint.Y );

                    leadEnd = trimPoint;
                    isLineSegmentModified = true;
                }
            }

            return isLineSegmentModified;
        }

        /// <summary>
        /// This method calculate the TrimmedLeadPoint in transformed system, transform back and return value.
        /// </summary>
        /// <param name="polyline">polyline to get the offset of</param>
        /// <param name="tempLeadCenter">trnsform location of the lead center</param>
        /// <param name="tempLeadEndPoint">transform location of the lead end point</param>
        /// <param name="tempStartPoint">origin start of the segment</param>
        /// <param name="tempEndPoint">end point of the segment</param>
        /// <param name="saftyMargine">saftey amount given at the front end</param>
        /// <param name="sinVal">sin value to rotate B with to move back to the original position</param>
        /// <param name="cosVal">cos value to rotate B with to move back to the original position</param>
        /// <param name="shift">shift B to its original position</param>
        /// <returns>the new end of the line, if it does not have one it returns the oriigonal</returns>
        private static IxtadorPoint TrimLeadSegmentByDistance( IxtadorPolyline polyline, IxtadorPoint lc, IxtadorPoint le, IxtadorPoint st, IxtadorPoint ed, double saftyMargine, double sinVal, double cosVal, IxtadorPoint shift, bool exterior )
        {
            IxtadorPoint trimmedLeadPoint = null;
            double saftyDis = saftyMargine;
            double ptx = lc.X;

            // For a vertical lead in local coordinates, ptx stays at the centre's X. m would be
            // infinite.
            if ( lc.X != le.X )
            {
                double m = (le.Y - lc.Y) / (le.X - lc.X);
                double c = lc.Y - m * lc.X;
                // This is where the lead line crosses the band y = saftyDis. A lead parallel to
                // the segment (m = 0) gives an infinite ptx, which falls through to the end-cap
                // check below.
                ptx = (saftyDis - c) / m;
            }

            // A crossing outside the segment's X extent, [0, ed.X], misses the straight band. The
            // lead is then tested against the circular caps of radius margin around both segment
            // ends instead.
            if ( ptx * ed.X < 0 || Math.Abs( ptx ) > Math.Abs( ed.X ) )
            {
                trimmedLeadPoint = le.Clone();
                bool trim = TrimLeadLineByPoint( polyline, lc, ref trimmedLeadPoint, st, saftyMargine, sinVal, cosVal, shift, exterior );
                bool trimE = TrimLeadLineByPoint( polyline, lc, ref trimmedLeadPoint, ed, saftyMargine, sinVal, cosVal, shift, exterior );
                if ( !( trim || trimE ) )
                {
                    trimmedLeadPoint = null;
                }
            }
            else
            {
                double t = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(new IxtadorPoint((float)ptx, (float)saftyDis), lc, le);
                // A crossing counts only when it lies strictly between the lead centre (t=0) and
                // the lead end (t=1).
                if ( t > 0 && t < 1 )
                {
                    trimmedLeadPoint = new IxtadorPoint((float)ptx, (float)saftyDis );
                }
                else
                {
                    trimmedLeadPoint = le.Clone();
                    bool trim = TrimLeadLineByPoint( polyline, lc, ref trimmedLeadPoint, st, saftyMargine, sinVal, cosVal, shift, exterior );
                    bool trimE = TrimLeadLineByPoint( polyline, lc, ref trimmedLeadPoint, ed, saftyMargine, sinVal, cosVal, shift, exterior );
                    if ( !( trim || trimE ) )
                    {
                        trimmedLeadPoint = null;
                    }
                }
            }

            return trimmedLeadPoint;
        }

        /// <summary>
        /// This method is used calculate the trim distance for the lead end depending on the circle
        /// of safety and the distance from a proposed point to lead end.
        /// </summary>
        /// <param name="polyline">polyline to get the offset of</param>
        /// <param name="leadCenter">polyline center (original) </param>
        /// <param name="leadEnd">polyline end (original) </param>
        /// <param name="saftyMargine">saftey given at the front end</param>
        /// <param name="sinVal">sin value to rotate B with to move back to the original position</param>
        /// <param name="cosVal">cos value to rotate B with to move back to the original position</param>
        /// <param name="shift">shift B to its original position</param>
        private static bool TrimLeadLineByPoint( IxtadorPolyline polyline, IxtadorPoint leadCenter, ref IxtadorPoint leadEnd, IxtadorPoint point, double saftyMargine, double sinVal, double cosVal, IxtadorPoint shift, bool exterior )
        {
            bool isLineSegmentModified = false;

            // A lead parallel to the X axis in local coordinates is not trimmed by the caps.
            if ( leadCenter.Y != leadEnd.Y )
            {
                IxtadorPoint ed = leadEnd.Clone();
                IxtadorPoint lcn = leadCenter.Clone();

                ed.Move( -point.X, -point.Y );
                lcn.Move( -point.X, -point.Y );

                if ( ed.X != lcn.X )
                {
                    double m = (ed.Y - lcn.Y) / (ed.X - lcn.X);
                    double c = ed.Y - m * ed.X;

                    // This intersects the lead line y = m x + c, relative to the cap centre, with
                    // the circle x² + y² = margin². The result is a x² + b x + C = 0. F <= 0 means
                    // the line misses or only touches the circle.
                    double a = 1 + m * m;
                    double b = 2 * m * c;
                    double C = c * c - saftyMargine * saftyMargine;

                    double F = b * b - 4 * a * C;

                    if ( F > 0 )
                    {

                        IxtadorPoint trimCircle1 = new IxtadorPoint();
                        trimCircle1.X = (float)((-b + Math.Sqrt(F)) / (2 * a));
                        trimCircle1.Y = (float)(m * trimCircle1.X + c);

                        // The value 10.0 is a sentinel above any accepted parameter. Only hits
                        // with 0 < t < 1 end up trimming.
                        double minValueOne = 10.0;
                        IxtadorPoint checkingPointOne = trimCircle1.Clone();
                        checkingPointOne.Move( point.X, point.Y );
                        checkingPointOne.Rotate( (float)sinVal, (float)cosVal );
                        checkingPointOne.Move( shift.X, shift.Y );

                        // A circle point counts only if it lies on the lead's own side of the
                        // polyline. Inside for interior leads, outside for exterior leads. The
                        // test is done after mapping back to original coordinates.
                        if ( PolylineUtil.IsPointInsidePolyline( polyline.Vertices.ToArray(), checkingPointOne ) != exterior )
                        {
                            double t = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(trimCircle1, lcn, ed);

                            if ( t > 0 )//Parameter for point between leadEnd and leadCenter should be between 0 and 1
                                minValueOne = t;
                        }


                        IxtadorPoint trimCircle2 = new IxtadorPoint();
                        trimCircle2.X = (float)((-b - Math.Sqrt(((b * b) - 4 * a * C))) / (2 * a));
                        trimCircle2.Y = (float)(m * trimCircle2.X + c);


                        double minValueTwo = 10.0;
                        IxtadorPoint checkingPointTwo = trimCircle2.Clone();
                        checkingPointTwo.Move( point.X, point.Y );
                        checkingPointTwo.Rotate( (float)sinVal, (float)cosVal );
                        checkingPointTwo.Move( shift.X, shift.Y );

                        if ( PolylineUtil.IsPointInsidePolyline( polyline.Vertices.ToArray(), checkingPointTwo ) != exterior )
                        {
                            double t = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(trimCircle2, lcn, ed);

                            if ( t > 0 )// Parameter for point between leadEnd and leadCenter should be between 0 and 1
                                minValueTwo = t;
                        }


                        IxtadorPoint trimPoint = null;
                        if ( minValueOne < minValueTwo )
                        {
                            if ( minValueOne < 1 )
                                trimPoint = trimCircle1;
                        }
                        else if ( minValueTwo < 1 )
                            trimPoint = trimCircle2;

                        if ( trimPoint != null )
                        {

                            // The cap centre offset is removed. The result stays in the rotated
                            // local frame for the caller to transform back.
                            trimPoint.Move( point.X, point.Y );

                            leadEnd = trimPoint;
                            isLineSegmentModified = true;
                        }
                    }
                }
            }

            return isLineSegmentModified;
        }


        /// <summary>
        /// Get the offset polyline. Used in overlap detection in the lead in/lead out trimming.
        /// </summary>
        /// <param name="sourceShape">shape to offset</param>
        /// <param name="safetyMargin">offset gap</param>
        /// <returns>offset shapes</returns>
        public static List<IxtadorShape> GetOffsetPolyline(IxtadorShape sourceShape, double safetyMargin)
        {
            // One outward offset at safetyMargin, with sharp corners and no smoothing. This gives
            // the keep-out outline that other shapes' leads are clipped against.
            HatchPatternOffsetInOut hatchPattern = new HatchPatternOffsetInOut();
            hatchPattern.InsideOffsetCount = 0;
            hatchPattern.OutsideOffsetCount = 1;
            hatchPattern.InsideOffsetGap = (float)safetyMargin;
            hatchPattern.OutsideOffsetGap = (float)safetyMargin;
            hatchPattern.OffsetAlgorithm = HatchOffsetAlgorithm.DirectOffset;
            hatchPattern.CornerStyle = HatchCornerStyle.Sharp;
            hatchPattern.ApplySmoothing = false;

            List<IxtadorShape> shapes = new List<IxtadorShape>();
            shapes.Add(sourceShape);
            List<HatchPattern> offset = new List<HatchPattern>();
            offset.Add(hatchPattern);

            return Ixtador.Framework.Util.LogoUtil.ConvertCbnToShapes(Ixtador.Framework.Util.HatchUtil.GetHatchedData(shapes, offset), new System.Drawing.Drawing2D.Matrix());

        }

        /// <summary>
        /// This method is used to get the list of intersection points between a given infinite line and the lines
        /// that build up the polyline.
        /// </summary>
        /// <param name="polyline">polyline to apply</param>
        /// <param name="p0">first point of the infinite line</param>
        /// <param name="p1">second point of the infinite line</param>
        /// <returns>list of intersecting points</returns>
        private static List<IxtadorPoint> GetIntersectionList(IxtadorPolyline polyline, IxtadorPoint p0, IxtadorPoint p1)
        {
            List<IxtadorPoint> list = new List<IxtadorPoint>();
            LineEquation eq = new LineEquation(p0, p1);
            List<IxtadorPoint> vList = polyline.Vertices;
            IxtadorPoint p = vList[0];
            // This includes the closing edge from the last vertex back to the first, whether or
            // not the offset polyline is flagged closed.
            for (int v = 1; v <= vList.Count; v++)
            {
                IxtadorPoint p2 = vList[v % vList.Count];
                IxtadorPoint intersection = eq.Intersection(p, p2);

                if (intersection != null)
                {
                    double t = PointUtil.FindParametricTOfAPointOnLine(intersection, p0, p1);

                    // Only crossings strictly between p0 and p1 count, so the infinite line is in
                    // effect treated as the lead segment itself.
                    if (t > 0 && t < 1) //---p0---p1---p---p2     or     p--p0---p1---p2
                        list.Add(intersection);
                }

                p = p2;
            }

            return list;
        }
       
        /// <summary>
        /// Processes the polyline LILO properties and generates the shape instances that will be added to the current scan image.
        /// </summary>
        /// <param name="polyline">the selected polyline to process</param>
        /// <param name="polylineLILOProperties">lead in out properties of the polyline</param>
        /// <param name="startLeadInShape">lead in shape to be stored</param>
        /// <param name="endLeadOutShape">lead out shape to be stored</param>
        private static void GeneratePolylineShapeLILOResults(IxtadorPolyline polyline, LILOProperties polylineLILOProperties, 
            out IxtadorShape startLeadInShape, out IxtadorShape endLeadOutShape)
        {
            startLeadInShape = null;
            endLeadOutShape = null;
            float elevation = polyline.GetElevation();
            // if the polyline is not closed we do not need to deal with start and end leads
            if (polylineLILOProperties != null && polyline.Closed && polylineLILOProperties.ResultLeadInOutData != null)
            {
                // Parameters are stored as segment index plus fraction, and are turned back into
                // coordinates here.
                IxtadorPoint startLILOPoint = PolylineUtil.PointOnPolyline(polyline, new PolylineParameter(polylineLILOProperties.StartParameter.SegmentIndex, polylineLILOProperties.StartParameter.ParameterValue));
                IxtadorPoint endLILOPoint = PolylineUtil.PointOnPolyline(polyline, new PolylineParameter(polylineLILOProperties.EndParameter.SegmentIndex, polylineLILOProperties.EndParameter.ParameterValue));

                // The lead angle is relative to the segment direction towards its next vertex.
                // Modulo handles the closing segment.
                IxtadorPoint startLILOSegmentPoint = polyline.Vertices[(polylineLILOProperties.StartParameter.SegmentIndex + 1) % polyline.Vertices.Count];
                IxtadorPoint endLILOSegmentPoint = polyline.Vertices[(polylineLILOProperties.EndParameter.SegmentIndex + 1) % polyline.Vertices.Count];

                if (polylineLILOProperties.ResultLeadInOutData != null)
                {
                    float startLINEPointAngle = startLILOPoint.DirectionAngleTo(startLILOSegmentPoint);
                    float endLINEPointAngle = endLILOPoint.DirectionAngleTo(endLILOSegmentPoint);

                    startLeadInShape = CreateStartLeadInPart(polylineLILOProperties, startLILOPoint, startLINEPointAngle, elevation);
                    endLeadOutShape = CreateEndLeadOutPart(polylineLILOProperties, endLILOPoint, endLINEPointAngle, elevation);
                }
            }
        }

        /// <summary>
        /// Processes the path LILO properties and generates the shape instances that will be added to the current scan image.
        /// </summary>
        /// <param name="path">the selected path to process</param>
        /// <param name="pathLILOProperties">lead in out properties of the path</param>
        /// <param name="startLeadInShape">lead in shape to be stored</param>
        /// <param name="endLeadOutShape">lead out shape to be stored</param>
        private static void GeneratePathShapeLILOResults(IxtadorPath path, LILOProperties pathLILOProperties, 
            out IxtadorShape startLeadInShape, out IxtadorShape endLeadOutShape)
        {
            float elevation = path.GetElevation();
            startLeadInShape = null;
            endLeadOutShape = null;

            // if the path is not closed we do not need to deal with start and end leads
            if (pathLILOProperties != null && path.Closed)
            {
                int startSubPathIndex = pathLILOProperties.StartParameter.SubpathIndex;
                int endSubPathIndex = pathLILOProperties.EndParameter.SubpathIndex;

                // The closing-line index equals SubpathList.Count, as in FindPointOnShape.
                SubpathType startLILOSegmentType = startSubPathIndex == path.SubpathList.Count ? SubpathType.Polyline :path.SubpathList[startSubPathIndex].SubpathType;
                SubpathType endLILOSegmentType = endSubPathIndex == path.SubpathList.Count ? SubpathType.Polyline : path.SubpathList[endSubPathIndex].SubpathType;

                // Parameter 1 is the end of the sub-segment. It is used only as a direction target
                // for the lead angle.
                float firstInParameterValue = 1;
                float firstOutParameterValue = 1;

                IxtadorPoint startLILOFirstInPoint = PathUtil.FindPointOnPath(path, new PathParameter(startLILOSegmentType, startSubPathIndex,
                    pathLILOProperties.StartParameter.SegmentIndex, firstInParameterValue,pathLILOProperties.StartParameter.PositiveSweep ));

                IxtadorPoint endLILOFirstInPoint = PathUtil.FindPointOnPath(path, new PathParameter(endLILOSegmentType, endSubPathIndex, 
                    pathLILOProperties.EndParameter.SegmentIndex, firstOutParameterValue, pathLILOProperties.EndParameter.PositiveSweep ));

                IxtadorPoint startLILOPoint = FindPointOnShape( path, pathLILOProperties.StartParameter );
                IxtadorPoint endLILOPoint = FindPointOnShape( path, pathLILOProperties.EndParameter );

                float startLINEPointAngle = startLILOPoint.DirectionAngleTo(startLILOFirstInPoint);
                float endLINEPointAngle = endLILOPoint.DirectionAngleTo(endLILOFirstInPoint);

                if ( pathLILOProperties.ResultLeadInOutData != null )
                {
                    if ( startLILOSegmentType == SubpathType.Polyline )
                    {
                        startLeadInShape = CreateStartLeadInPart( pathLILOProperties, startLILOPoint, startLINEPointAngle, elevation );
                    }
                    else if ( startLILOSegmentType == SubpathType.EllipticalArc )
                    {
                        IxtadorEllipticalArc arcSegment = (IxtadorEllipticalArc)PathUtil.FindSubShapeOfPath( path, startSubPathIndex );
                        float majorLength = arcSegment.MajorLength;
                        // The minor axis is derived from major times ratio.
                        float minorLength = arcSegment.MajorLength * (arcSegment.RatioMinorMajor);
                        // The axis angle is added together with the start angle, so the tangent
                        // follows the rotated ellipse.
                        startLINEPointAngle = FindArcTangentAngle( (pathLILOProperties.StartParameter.ParameterValue + arcSegment.StartAngle + arcSegment.AxisAngle), majorLength, minorLength, arcSegment.SweepAngle > 0 ? true : false );

                        startLeadInShape = CreateStartLeadInPart( pathLILOProperties, startLILOPoint, startLINEPointAngle, elevation );
                    }
                    else if ( startLILOSegmentType == SubpathType.BezierPath )
                    {
                        IxtadorBezierPath bezierSegment = (IxtadorBezierPath)PathUtil.FindSubShapeOfPath( path, startSubPathIndex );
                        IList<IxtadorPoint> pointlist = bezierSegment.ControlPoints;
                        // A cubic needs four control points. Fewer points produce no lead-in
                        // shape.
                        if ( pointlist.Count > 3 )
                        {
                            IxtadorPoint one = pointlist[0];
                            IxtadorPoint two = pointlist[1];
                            IxtadorPoint three = pointlist[2];
                            IxtadorPoint four = pointlist[3];
                            startLINEPointAngle = BezierUtil.FindDirectionAngleOfAPointOnBezier( one, two, three, four, pathLILOProperties.StartParameter.ParameterValue );
                            startLeadInShape = CreateStartLeadInPart( pathLILOProperties, startLILOPoint, startLINEPointAngle, elevation );
                        }
                    }


                    if ( endLILOSegmentType == SubpathType.Polyline )
                    {
                        endLeadOutShape = CreateEndLeadOutPart( pathLILOProperties, endLILOPoint, endLINEPointAngle, elevation );
                    }
                    else if ( endLILOSegmentType == SubpathType.EllipticalArc )
                    {
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)PathUtil.FindSubShapeOfPath( path, endSubPathIndex );
                        float majorLength = arc.MajorLength;
                        float minorLength = arc.MajorLength * (arc.RatioMinorMajor);
                        endLINEPointAngle = FindArcTangentAngle( pathLILOProperties.EndParameter.ParameterValue + arc.StartAngle + arc.AxisAngle, majorLength, minorLength, arc.SweepAngle > 0 ? true : false );
                        endLeadOutShape = CreateEndLeadOutPart( pathLILOProperties, endLILOPoint, endLINEPointAngle, elevation );
                    }
                    else if ( endLILOSegmentType == SubpathType.BezierPath )
                    {
                        IxtadorBezierPath bezierSegment = (IxtadorBezierPath)PathUtil.FindSubShapeOfPath( path, endSubPathIndex );
                        IList<IxtadorPoint> pointlist = bezierSegment.ControlPoints;
                        if ( pointlist.Count > 3 )
                        {
                            IxtadorPoint one = pointlist[0];
                            IxtadorPoint two = pointlist[1];
                            IxtadorPoint three = pointlist[2];
                            IxtadorPoint four = pointlist[3];
                            endLINEPointAngle = BezierUtil.FindDirectionAngleOfAPointOnBezier( one, two, three, four, pathLILOProperties.EndParameter.ParameterValue );
                            endLeadOutShape = CreateEndLeadOutPart( pathLILOProperties, endLILOPoint, endLINEPointAngle, elevation );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to create the resulted shapes for the create scan image.
        /// Since the LILO processed polyline can break into several sub shapes this method
        /// returns the resulted shape list.
        /// </summary>
        /// <param name="polyline">selected polyline.</param>
        /// <param name="polylineLILOProperties">polyline LILOProperties</param>
        /// <returns>shape list of the result shape of the polyline after LILO at creating scan image</returns>
        public static IList<IxtadorShape> CreateResultedShapes(IxtadorPolyline polyline, LILOProperties polylineLILOProperties, float elevationToAddToExistingElevation)
        {
            List<IxtadorShape> createdShapeList = new List<IxtadorShape>();
            IxtadorPolyline shapePolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            if (polylineLILOProperties != null && polyline.Closed && polylineLILOProperties.ResultLeadInOutData != null)
            {
                List<IxtadorPoint> polylineVertexts = polyline.Vertices;

                IxtadorPoint startLILOPoint = PolylineUtil.PointOnPolyline(polyline, new PolylineParameter(polylineLILOProperties.StartParameter.SegmentIndex, polylineLILOProperties.StartParameter.ParameterValue));
                IxtadorPoint endLILOPoint = PolylineUtil.PointOnPolyline(polyline, new PolylineParameter(polylineLILOProperties.EndParameter.SegmentIndex, polylineLILOProperties.EndParameter.ParameterValue));

                IxtadorPoint startLILOSegmentPoint = polyline.Vertices[(polylineLILOProperties.StartParameter.SegmentIndex + 1) % polyline.Vertices.Count];
                IxtadorPoint endLILOSegmentPoint = polyline.Vertices[(polylineLILOProperties.EndParameter.SegmentIndex + 1) % polyline.Vertices.Count];

                float startLINEPointAngle = startLILOPoint.DirectionAngleTo(startLILOSegmentPoint);
                float endLINEPointAngle = endLILOPoint.DirectionAngleTo(endLILOSegmentPoint);

                {
                    if (polylineLILOProperties.ResultLeadInOutData.ShapeType == LILOType.Line)
                    {
                        LILOLineInfo resultLineInfo = (LILOLineInfo)polylineLILOProperties.ResultLeadInOutData;
                        // The stored angle is relative to the segment. Adding the segment's
                        // absolute direction gives the world angle of the lead.
                        float startLineAngle = resultLineInfo.StartPointAngle + startLINEPointAngle;
                        float endLineAngle = resultLineInfo.EndPointAngle + endLINEPointAngle;

                        IxtadorPoint startLILOEndPoint = new IxtadorPoint();
                        IxtadorPoint endLILOEndPoint = new IxtadorPoint();
                        startLILOEndPoint.X = (float)(startLILOPoint.X + resultLineInfo.StartLILOLength * Math.Cos(startLineAngle));
                        startLILOEndPoint.Y = (float)(startLILOPoint.Y + resultLineInfo.StartLILOLength * Math.Sin(startLineAngle));

                        endLILOEndPoint.X = (float)(endLILOPoint.X + resultLineInfo.EndLILOLength * Math.Cos(endLineAngle));
                        endLILOEndPoint.Y = (float)(endLILOPoint.Y + resultLineInfo.EndLILOLength * Math.Sin(endLineAngle));

                        // The output polyline is ordered lead-in end, then the lead-in point, then
                        // vertices round to the lead-out point, then the lead-out end.
                        AddVertexToPolylineShape(shapePolyline, startLILOEndPoint.X, startLILOEndPoint.Y, startLILOEndPoint.Z + elevationToAddToExistingElevation);
                        AddMiddlePartPolylinePoints(polylineLILOProperties, polylineVertexts, startLILOPoint,
                            endLILOPoint, elevationToAddToExistingElevation, shapePolyline);
                        AddVertexToPolylineShape(shapePolyline, endLILOEndPoint.X, endLILOEndPoint.Y, endLILOEndPoint.Z + elevationToAddToExistingElevation);
                        createdShapeList.Add(shapePolyline);

                    }
                    else if (polylineLILOProperties.ResultLeadInOutData.ShapeType == LILOType.Arc)
                    {
                        AddStartArc(polylineLILOProperties, polylineVertexts,
                            startLILOPoint,elevationToAddToExistingElevation, createdShapeList);

                        AddMiddlePartPolylinePoints(polylineLILOProperties, polylineVertexts, startLILOPoint,
                            endLILOPoint, elevationToAddToExistingElevation, shapePolyline);
                        createdShapeList.Add(shapePolyline);

                        AddEndArc(polylineLILOProperties, polylineVertexts,
                            endLILOPoint, elevationToAddToExistingElevation, createdShapeList);

                    }
                }
            }
            else
            {
                foreach (IxtadorPoint innerPoint in polyline.Vertices)
                {
                    AddVertexToPolylineShape(shapePolyline, innerPoint.X, innerPoint.Y, innerPoint.Z + elevationToAddToExistingElevation);
                }
                shapePolyline.Closed = polyline.Closed;

                CutterCompensationProperties originalCutterCompProperty =
                    polyline.GetCutterCompensationProperty();

                if (originalCutterCompProperty != null)
                {
                    shapePolyline.SetCutterCompensationProperty(originalCutterCompProperty);
                }
                createdShapeList.Add(shapePolyline);
            }
            return createdShapeList;
        }

        /// <summary>
        /// This method is used to create the resulted shapes for the create scan image.
        /// Since the LILO processed path can break into several sub shapes this method
        /// returns the resulted shape list.
        /// </summary>
        /// <param name="path">selected path.</param>
        /// <param name="pathLILOProperties">path LILOProperties</param>
        /// <returns>shape list of the result shape of the path after LILO at creating scan image</returns>
        public static IList<IxtadorShape> CreateResultedShapes(IxtadorPath path, LILOProperties pathLILOProperties, float elevationToAddToExistingElevation)
        {
            List<IxtadorShape> createdShapeList = new List<IxtadorShape>();
            if (pathLILOProperties != null && path.Closed)
            {
                int startSubPathIndex = pathLILOProperties.StartParameter.SubpathIndex;
                int endSubPathIndex = pathLILOProperties.EndParameter.SubpathIndex;

                SubpathType startLILOSegmentType = startSubPathIndex == path.SubpathList.Count ? SubpathType.Polyline : path.SubpathList[startSubPathIndex].SubpathType;
                SubpathType endLILOSegmentType =  endSubPathIndex == path.SubpathList.Count ? SubpathType.Polyline : path.SubpathList[endSubPathIndex].SubpathType;

                float firstInParameterValue = 1;
                float firstOutParameterValue = 1;

                IxtadorPoint startLILOFirstInPoint = PathUtil.FindPointOnPath(path, new PathParameter(startLILOSegmentType, startSubPathIndex,
                    pathLILOProperties.StartParameter.SegmentIndex, firstInParameterValue,pathLILOProperties.StartParameter.PositiveSweep ));

                IxtadorPoint endLILOFirstInPoint = PathUtil.FindPointOnPath(path, new PathParameter(endLILOSegmentType, endSubPathIndex, 
                    pathLILOProperties.EndParameter.SegmentIndex, firstOutParameterValue, pathLILOProperties.EndParameter.PositiveSweep ));

                IxtadorPoint startLILOPoint = FindPointOnShape( path, pathLILOProperties.StartParameter );
                IxtadorPoint endLILOPoint = FindPointOnShape( path, pathLILOProperties.EndParameter );

                float startLINEPointAngle = startLILOPoint.DirectionAngleTo(startLILOFirstInPoint);
                float endLINEPointAngle = endLILOPoint.DirectionAngleTo(endLILOFirstInPoint);

                //create the first part
                if ( pathLILOProperties.ResultLeadInOutData != null )
                {
                    if ( startLILOSegmentType == SubpathType.Polyline )
                    {
                        IxtadorPolyline newPartPolyline = (IxtadorPolyline)ShapeFactory.CreateShape( IxtadorShapeType.Polyline );
                        IxtadorShape startLead = CreateStartLeadInPart( pathLILOProperties, startLILOPoint, startLINEPointAngle, elevationToAddToExistingElevation );
                        if ( startLead.ShapeType == IxtadorShapeType.Polyline )
                        {
                            // A polyline lead is merged into the same part, so it is marked as one
                            // continuous stroke.
                            newPartPolyline.Vertices.AddRange( ((IxtadorPolyline)startLead).Vertices );
                        }
                        else
                        {
                            AddShapeToShapeList( startLead, createdShapeList );
                            newPartPolyline.Vertices.Add( startLILOPoint.Clone() );
                        }

                        List<IxtadorPoint> pointlist = ((IxtadorPolyline)PathUtil.FindSubShapeOfPath( path, startSubPathIndex )).Vertices;
                        // This continues from the vertex after the lead-in segment to the end of
                        // that sub-path.
                        for ( int j = (pathLILOProperties.StartParameter.SegmentIndex + 1); j < pointlist.Count; j++ )
                        {
                            IxtadorPoint add = pointlist[j];
                            AddVertexToPolylineShape( newPartPolyline, add.X, add.Y, add.Z + elevationToAddToExistingElevation );
                        }
                        AddShapeToShapeList( newPartPolyline, createdShapeList );
                    }
                    else if ( startLILOSegmentType == SubpathType.EllipticalArc )
                    {
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)PathUtil.FindSubShapeOfPath( path, startSubPathIndex );
                        float majorLength = arc.MajorLength;
                        float minorLength = arc.MajorLength * (arc.RatioMinorMajor);
                        startLINEPointAngle = FindArcTangentAngle( (pathLILOProperties.StartParameter.ParameterValue + arc.StartAngle + arc.AxisAngle), majorLength, minorLength, arc.SweepAngle > 0 ? true : false );

                        AddShapeToShapeList(CreateStartLeadInPart(pathLILOProperties, startLILOPoint, startLINEPointAngle, elevationToAddToExistingElevation),createdShapeList);

                        float startParameter = pathLILOProperties.StartParameter.ParameterValue;

                        IxtadorEllipticalArc eliparcFirst = (IxtadorEllipticalArc)arc.Clone();
                        // The arc is cut at the stored parameter, keeping the part from the
                        // lead-in point to the arc's end.
                        eliparcFirst.StartAngle = arc.StartAngle + startParameter;
                        eliparcFirst.SweepAngle = arc.SweepAngle - startParameter;
                        AddShapeToShapeList( eliparcFirst, createdShapeList );
                    }
                    else if ( startLILOSegmentType == SubpathType.BezierPath )
                    {
                        IxtadorBezierPath bezierSegment = (IxtadorBezierPath)PathUtil.FindSubShapeOfPath( path, startSubPathIndex );
                        IList<IxtadorPoint> pointlist = bezierSegment.ControlPoints;
                        if ( pointlist.Count > 3 )
                        {
                            IxtadorPoint one = pointlist[0];
                            IxtadorPoint two = pointlist[1];
                            IxtadorPoint three = pointlist[2];
                            IxtadorPoint four = pointlist[3];
                            startLINEPointAngle = BezierUtil.FindDirectionAngleOfAPointOnBezier( one, two, three, four, pathLILOProperties.StartParameter.ParameterValue );
                            AddShapeToShapeList( CreateStartLeadInPart( pathLILOProperties, startLILOPoint, startLINEPointAngle, elevationToAddToExistingElevation ), createdShapeList );
                        }


                        IxtadorBezierPath bezierNext = (IxtadorBezierPath)bezierSegment.Clone();
                        float startParameter = pathLILOProperties.StartParameter.ParameterValue;
                        AddShapeToShapeList( CreateBezierPathFromGivenIndex( bezierNext, startParameter ), createdShapeList );
                    }

                    //create the middle parts
                    for ( int i = pathLILOProperties.StartParameter.SubpathIndex + 1; i <= path.SubpathList.Count; i++ )
                    {
                        AddShapeToShapeList( PathUtil.FindSubShapeOfPath( path, i ), createdShapeList );
                    }
                    for ( int i = 0; i < pathLILOProperties.StartParameter.SubpathIndex; i++ )
                    {
                        AddShapeToShapeList( PathUtil.FindSubShapeOfPath( path, i ), createdShapeList );
                    }
                    // This uses the same wrap rule as for polylines, compared by sub-path, then
                    // segment, then parameter.
                    if ( IsStartParameterGreaterThanEndParameter( pathLILOProperties ) )
                    {
                        for ( int i = pathLILOProperties.StartParameter.SubpathIndex; i <= path.SubpathList.Count; i++ )
                        {
                            AddShapeToShapeList( PathUtil.FindSubShapeOfPath( path, i ), createdShapeList );
                        }
                        for ( int i = 0; i < pathLILOProperties.EndParameter.SubpathIndex; i++ )
                        {
                            AddShapeToShapeList( PathUtil.FindSubShapeOfPath( path, i ), createdShapeList );
                        }
                    }
                    else
                    {
                        for ( int i = (pathLILOProperties.StartParameter.SubpathIndex); i < pathLILOProperties.EndParameter.SubpathIndex; i++ )
                        {
                            AddShapeToShapeList( PathUtil.FindSubShapeOfPath( path, i ), createdShapeList );
                        }
                    }

                    //create the last part
                    if ( endLILOSegmentType == SubpathType.Polyline )
                    {
                        IxtadorPolyline newPartPolyline = (IxtadorPolyline)ShapeFactory.CreateShape( IxtadorShapeType.Polyline );
                        List<IxtadorPoint> pointlist = ((IxtadorPolyline)PathUtil.FindSubShapeOfPath( path, endSubPathIndex )).Vertices;
                        for ( int j = 0; j <= pathLILOProperties.EndParameter.SegmentIndex; j++ )
                        {
                            IxtadorPoint add = pointlist[j];
                            AddVertexToPolylineShape( newPartPolyline, add.X, add.Y, add.Z + elevationToAddToExistingElevation );
                        }

                        IxtadorShape endLead = CreateEndLeadOutPart( pathLILOProperties, endLILOPoint, endLINEPointAngle, elevationToAddToExistingElevation );
                        if ( endLead.ShapeType == IxtadorShapeType.Polyline )
                        {
                            newPartPolyline.Vertices.AddRange( ((IxtadorPolyline)endLead).Vertices );
                            AddShapeToShapeList( newPartPolyline, createdShapeList );
                        }
                        else
                        {
                            newPartPolyline.Vertices.Add( endLILOPoint.Clone() );
                            AddShapeToShapeList( newPartPolyline, createdShapeList );
                            AddShapeToShapeList( endLead, createdShapeList );
                        }

                    }
                    else if ( endLILOSegmentType == SubpathType.EllipticalArc )
                    {
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)PathUtil.FindSubShapeOfPath( path, endSubPathIndex );
                        float majorLength = arc.MajorLength;
                        float minorLength = arc.MajorLength * (arc.RatioMinorMajor);
                        endLINEPointAngle = FindArcTangentAngle( (pathLILOProperties.EndParameter.ParameterValue + arc.StartAngle + arc.AxisAngle), majorLength, minorLength, arc.SweepAngle > 0 ? true : false );

                        float endParameter = pathLILOProperties.EndParameter.ParameterValue;
                        IxtadorEllipticalArc eliparcLast = (IxtadorEllipticalArc)arc.Clone();
                        eliparcLast.StartAngle = arc.StartAngle;
                        // The last arc runs from its start to the stored parameter, so the sweep
                        // equals the parameter.
                        eliparcLast.SweepAngle = endParameter;
                        AddShapeToShapeList( eliparcLast, createdShapeList );

                        AddShapeToShapeList(CreateEndLeadOutPart(pathLILOProperties, endLILOPoint, endLINEPointAngle, elevationToAddToExistingElevation), createdShapeList);
                    }
                    else if ( endLILOSegmentType == SubpathType.BezierPath )
                    {
                        IxtadorBezierPath bezierSegment = (IxtadorBezierPath)PathUtil.FindSubShapeOfPath( path, endSubPathIndex );

                        float endParameter = pathLILOProperties.EndParameter.ParameterValue;
                        IxtadorBezierPath bezierChosen = (IxtadorBezierPath)PathUtil.FindSubShapeOfPath( path, endSubPathIndex );
                        AddShapeToShapeList( CreateBezierPathUpToGivenIndex( bezierChosen, endParameter ), createdShapeList );



                        IList<IxtadorPoint> pointlist = bezierSegment.ControlPoints;
                        if ( pointlist.Count > 3 )
                        {
                            IxtadorPoint one = pointlist[0];
                            IxtadorPoint two = pointlist[1];
                            IxtadorPoint three = pointlist[2];
                            IxtadorPoint four = pointlist[3];
                            endLINEPointAngle = BezierUtil.FindDirectionAngleOfAPointOnBezier( one, two, three, four, pathLILOProperties.EndParameter.ParameterValue );
                            AddShapeToShapeList( CreateEndLeadOutPart( pathLILOProperties, endLILOPoint, endLINEPointAngle, elevationToAddToExistingElevation ), createdShapeList );
                        }

                    }

                }
            }
            return createdShapeList;
        }

        /// <summary>
        /// This method is used to add a vertex with the given coordinates to the polyline.
        /// </summary>
        /// <param name="polyline">polyline to add the vertex to</param>
        /// <param name="x">x coordinate</param>
        /// <param name="y">y coordinate</param>
        /// <param name="z">z coordinate</param>
        private static void AddVertexToPolylineShape(IxtadorPolyline polyline, float x, float y, float z)
        {
            polyline.Vertices.Add(new IxtadorPoint(x, y, z));
        }

        private static void AddMiddlePartPolylinePoints(LILOProperties polylineLILOProperties, List<IxtadorPoint> currentPolylineVerticeList,
            IxtadorPoint startLILOPoint, IxtadorPoint endLILOPoint, float elevationToAddToExistingElevation, IxtadorPolyline createdPolyline)
        {
            AddVertexToPolylineShape(createdPolyline, startLILOPoint.X, startLILOPoint.Y, startLILOPoint.Z + elevationToAddToExistingElevation);

            // Vertices from the start segment's far vertex to the end are followed by 0 through
            // the start segment. Together they are one full lap back to the start segment.
            for (int i = (polylineLILOProperties.StartParameter.SegmentIndex + 1); i < currentPolylineVerticeList.Count; i++)
            {
                IxtadorPoint pointToAdd = currentPolylineVerticeList[i];
                AddVertexToPolylineShape(createdPolyline, pointToAdd.X, pointToAdd.Y, pointToAdd.Z + elevationToAddToExistingElevation);
            }

            for (int i = 0; i <= polylineLILOProperties.StartParameter.SegmentIndex; i++)
            {
                IxtadorPoint pointToAdd = currentPolylineVerticeList[i];
                AddVertexToPolylineShape(createdPolyline, pointToAdd.X, pointToAdd.Y, pointToAdd.Z + elevationToAddToExistingElevation);
            }

            // When the lead-out lies before the lead-in along the vertex order, the traversal
            // wraps past the last vertex to vertex 0 before reaching the end segment.
            if (IsStartParameterGreaterThanEndParameter(polylineLILOProperties))
            {
                for (int i = (polylineLILOProperties.StartParameter.SegmentIndex + 1); i < currentPolylineVerticeList.Count; i++)
                {
                    IxtadorPoint pointToAdd = currentPolylineVerticeList[i];
                    AddVertexToPolylineShape(createdPolyline, pointToAdd.X, pointToAdd.Y, pointToAdd.Z + elevationToAddToExistingElevation);
                }
                for (int i = 0; i <= polylineLILOProperties.EndParameter.SegmentIndex; i++)
                {
                    IxtadorPoint pointToAdd = currentPolylineVerticeList[i];
                    AddVertexToPolylineShape(createdPolyline, pointToAdd.X, pointToAdd.Y, pointToAdd.Z + elevationToAddToExistingElevation);
                }
            }
            else
            {
                for (int i = (polylineLILOProperties.StartParameter.SegmentIndex + 1); i <= polylineLILOProperties.EndParameter.SegmentIndex; i++)
                {
                    // This wraps the index when the end segment is the closing one.
                    if (i == currentPolylineVerticeList.Count)
                        i = 0;
                    IxtadorPoint pointToAdd = currentPolylineVerticeList[i];
                    AddVertexToPolylineShape(createdPolyline, pointToAdd.X, pointToAdd.Y, pointToAdd.Z + elevationToAddToExistingElevation);
                }
            }

            AddVertexToPolylineShape(createdPolyline, endLILOPoint.X, endLILOPoint.Y, endLILOPoint.Z + elevationToAddToExistingElevation);
        }

        /// <summary>
        /// This method is used to create the start arc (lead in) of the polyline resulted shape.
        /// </summary>
        /// <param name="polylineLILOProperties">user selected LILO properties</param>
        /// <param name="currentPolylineVerticeList">vertices of the original polyline</param>
        /// <param name="startLILOPoint">point on the polyline that the lead in is being applied</param>
        private static void AddStartArc(LILOProperties polylineLILOProperties, List<IxtadorPoint> currentPolylineVerticeList,
            IxtadorPoint startLILOPoint, float elevationToAddToExistingElevation, IList<IxtadorShape> createdShapeList)
        {
            LILOArcInfo arcInfo = (LILOArcInfo)polylineLILOProperties.ResultLeadInOutData;
            IxtadorPoint firstInLeadOne = currentPolylineVerticeList[(polylineLILOProperties.StartParameter.SegmentIndex + 1) % currentPolylineVerticeList.Count];
            float firstLineAngle = startLILOPoint.DirectionAngleTo(firstInLeadOne);
            bool exterior = polylineLILOProperties.LeadInOutDirectionMode == LILODirectionMode.Outer;
            IxtadorEllipticalArc startArcShape = CreateStartArc(arcInfo, startLILOPoint, firstLineAngle, exterior, elevationToAddToExistingElevation);
            createdShapeList.Add(startArcShape);
        }

        /// <summary>
        /// This method is used to create the lead out arc of the polyline resulted shape.
        /// </summary>
        /// <param name="polylineLILOProperties">user selected lead in out properties</param>
        /// <param name="currentPolylineVerticeList">original polyline vertices</param>
        /// <param name="endLILOPoint">point on the polyline that lead out is being applied</param>
        private static void AddEndArc(LILOProperties polylineLILOProperties, List<IxtadorPoint> currentPolylineVerticeList,
            IxtadorPoint endLILOPoint, float elevationToAddToExistingElevation, IList<IxtadorShape> createdShapeList)
        {
            LILOArcInfo arcInfo = (LILOArcInfo)polylineLILOProperties.ResultLeadInOutData;
            bool exterior = polylineLILOProperties.LeadInOutDirectionMode == LILODirectionMode.Outer;
            IxtadorPoint secondInLeadTwo = currentPolylineVerticeList[(polylineLILOProperties.EndParameter.SegmentIndex + 1) % currentPolylineVerticeList.Count];
            float endLineAngle = endLILOPoint.DirectionAngleTo(secondInLeadTwo);
            IxtadorEllipticalArc startArcShape = CreateEndArc(arcInfo, endLILOPoint, endLineAngle, exterior, elevationToAddToExistingElevation);
            createdShapeList.Add(startArcShape);
        }

        /// <summary>
        /// This method is used to create the end lead out part according to the lead in/out info 
        /// of the polyline.
        /// </summary>
        /// <param name="shapeLILOProperties">lead in/out properties of the polyline</param>
        /// <param name="endLILOPoint">point on the polyline that the lead in is being applied</param>
        /// <param name="endLineAngle">angle of the polyline at the point that the lead in is being applied</param>
        private static IxtadorShape CreateEndLeadOutPart(LILOProperties shapeLILOProperties, IxtadorPoint endLILOPoint,
            float endLineAngle, float elevationToAddToExistingElevation)
        {
            IxtadorShape createdShape = null;
            if (shapeLILOProperties.ResultLeadInOutData.ShapeType == LILOType.Line)
            {
                LILOLineInfo lineInfo = (LILOLineInfo)shapeLILOProperties.ResultLeadInOutData;


                float endLineAngle2 = lineInfo.EndPointAngle + endLineAngle;
                IxtadorPoint endLILOEndPoint = new IxtadorPoint();
                endLILOEndPoint.X = (float)(endLILOPoint.X + lineInfo.EndLILOLength * Math.Cos(endLineAngle2));
                endLILOEndPoint.Y = (float)(endLILOPoint.Y + lineInfo.EndLILOLength * Math.Sin(endLineAngle2));

                IxtadorLine endLineOutOne = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

                endLineOutOne.StartPoint.Copy( endLILOPoint.X, endLILOPoint.Y, endLILOPoint.Z );
                endLineOutOne.EndPoint.Copy( endLILOEndPoint.X, endLILOEndPoint.Y, endLILOEndPoint.Z );

                createdShape = endLineOutOne;

            }
            else if (shapeLILOProperties.ResultLeadInOutData.ShapeType == LILOType.Arc)
            {
                LILOArcInfo arcInfo = (LILOArcInfo)shapeLILOProperties.ResultLeadInOutData;
                bool exterior = shapeLILOProperties.LeadInOutDirectionMode == LILODirectionMode.Outer;
                createdShape = CreateEndArc(arcInfo, endLILOPoint, endLineAngle, exterior, elevationToAddToExistingElevation);
            }
            return createdShape;
        }

        /// <summary>
        /// This method is used to create the start lead in part according to the lead in/out info 
        /// of the polyline.
        /// </summary>
        /// <param name="shapeLILOProperties">lead in/out properties of the polyline</param>
        /// <param name="startLILOPoint">point on the polyline that the lead in is being applied</param>
        /// <param name="firstLineAngle">angle of the polyline at the point that the lead in is being applied</param>
        private static IxtadorShape CreateStartLeadInPart(LILOProperties shapeLILOProperties, IxtadorPoint startLILOPoint,
            float firstLineAngle, float elevationToAddToExistingElevation)
        {
            IxtadorShape createdShape = null;
            if (shapeLILOProperties.ResultLeadInOutData.ShapeType == LILOType.Line)
            {
                LILOLineInfo lineInfo = (LILOLineInfo)shapeLILOProperties.ResultLeadInOutData;

                float firstLineAngle2 = lineInfo.StartPointAngle + firstLineAngle;
                IxtadorPoint startLILOEndPoint = new IxtadorPoint();
                startLILOEndPoint.X = (float)(startLILOPoint.X + lineInfo.StartLILOLength * Math.Cos(firstLineAngle2));
                startLILOEndPoint.Y = (float)(startLILOPoint.Y + lineInfo.StartLILOLength * Math.Sin(firstLineAngle2));

                IxtadorLine startLineOutOne = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                startLineOutOne.StartPoint.Copy( startLILOEndPoint.X, startLILOEndPoint.Y, startLILOEndPoint.Z );
                startLineOutOne.EndPoint.Copy( startLILOPoint.X, startLILOPoint.Y, startLILOPoint.Z );
                createdShape = startLineOutOne;
            }
            else if (shapeLILOProperties.ResultLeadInOutData.ShapeType == LILOType.Arc)
            {
                LILOArcInfo arcInfo = (LILOArcInfo)shapeLILOProperties.ResultLeadInOutData;
                bool exterior = shapeLILOProperties.LeadInOutDirectionMode == LILODirectionMode.Outer;
                createdShape = CreateStartArc(arcInfo, startLILOPoint, firstLineAngle, exterior, elevationToAddToExistingElevation);
            }
            return createdShape;
        }

        /// <summary>
        /// This method is used to create a new IxtadorEliipticalArc according to the start lead in geometry.
        /// </summary>
        /// <param name="arcInfo">original arc Info</param>
        /// <param name="startLILOPoint">start point of the lead in</param>
        /// <param name="firstLineAngle">angle of the line that the point is located</param>
        /// <param name="elevationToAddToExistingElevation">the offset for elevation</param>
        /// <returns>modified elliptical shape</returns>
        public static IxtadorEllipticalArc CreateStartArc(LILOArcInfo arcInfo, IxtadorPoint startLILOPoint, float firstLineAngle,bool exterior, float elevationToAddToExistingElevation)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            float lineAngle = firstLineAngle;
            // Interior leads reverse the line direction so that the arc centre falls on the inner
            // side.
            if ( !exterior )
            {
                lineAngle = (float)(lineAngle + Math.PI);
            }
            LILOLeadArc leadArc = LeadInOutArcModeHelper.CalculateLeadArc( startLILOPoint, (double)lineAngle, (double)arcInfo.StartArcRadius, (double)arcInfo.StartLILOLength,
                !arcInfo.PositiveSweep, exterior, false );
            float currentAngle = (float)Math.Atan2( (leadArc.LeadBase.Y - leadArc.CenterPoint.Y), (leadArc.LeadBase.X - leadArc.CenterPoint.X) );
            float sweepAngle = (-1) * ((float)leadArc.Sweep);
            // The lead-in arc ends at the lead base, so its start is the base angle minus the
            // sweep.
            float startAngle = currentAngle - sweepAngle;
            arc.MajorLength = ((float)leadArc.Radius);
            arc.RatioMinorMajor = (1);
            arc.AxisAngle = (0);
            arc.StartAngle = (startAngle);
            arc.SweepAngle = (sweepAngle);
            arc.CenterPoint.Copy( leadArc.CenterPoint );
            arc.CenterPoint.Z += elevationToAddToExistingElevation;

            arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);

            return arc;
        }

        /// <summary>
        /// This method is used to create a new IxtadorEllipticalArc according to the end lead out geometry.
        /// </summary>
        /// <param name="arcInfo">original arc Info</param>
        /// <param name="endLILOPoint">start point of the lead out</param>
        /// <param name="endLineAngle">angle of the line that the point is located</param>
        /// <param name="elevationToAddToExistingElevation">the offset for elevation</param>
        /// <returns>modified elliptical shape</returns>
        public static IxtadorEllipticalArc CreateEndArc(LILOArcInfo arcInfo, IxtadorPoint endLILOPoint, float endLineAngle, bool exterior, float elevationToAddToExistingElevation)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            float lineAngle = endLineAngle;
            // The lead-out reverses direction in the exterior case, which is the opposite of the
            // lead-in. The two arcs therefore bend to the same side.
            if ( exterior )
            {
                lineAngle = (float)(lineAngle + Math.PI);
            }
            LILOLeadArc leadArc = LeadInOutArcModeHelper.CalculateLeadArc( endLILOPoint, (double)lineAngle, (double)arcInfo.EndArcRadius, (double)arcInfo.EndLILOLength,
                !arcInfo.PositiveSweep, exterior, true );

            // The lead-out arc starts at the lead base and sweeps away from the curve.
            float startAngle = (float)Math.Atan2( (leadArc.LeadBase.Y - leadArc.CenterPoint.Y), (leadArc.LeadBase.X - leadArc.CenterPoint.X) );
            float sweepAngle = (-1) * ((float)leadArc.Sweep);
            arc.MajorLength = ((float)leadArc.Radius);
            arc.RatioMinorMajor = (1);
            arc.AxisAngle = (0);
            arc.StartAngle = (startAngle);
            arc.SweepAngle = (sweepAngle);
            arc.CenterPoint.Copy( leadArc.CenterPoint );
            arc.CenterPoint.Z += elevationToAddToExistingElevation;

            arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);

            return arc;
        }

        /// <summary>
        /// This method is used to figure out if the start parameter is greater than the end.
        /// </summary>
        /// <param name="shapeLILOProperties">the properties of the current shape</param>
        /// <returns>true if start is greater than end,false otherwise</returns>
        private static bool IsStartParameterGreaterThanEndParameter( LILOProperties shapeLILOProperties )
        {
            bool isStartGraterThanEnd = false;

            if ( shapeLILOProperties.StartParameter.SubpathIndex > shapeLILOProperties.EndParameter.SubpathIndex )
            {
                isStartGraterThanEnd = true;
            }
            else if ( shapeLILOProperties.StartParameter.SubpathIndex == shapeLILOProperties.EndParameter.SubpathIndex )
            {
                if ( shapeLILOProperties.StartParameter.SegmentIndex > shapeLILOProperties.EndParameter.SegmentIndex )
                {
                    isStartGraterThanEnd = true;
                }
                else if ( shapeLILOProperties.StartParameter.SegmentIndex == shapeLILOProperties.EndParameter.SegmentIndex )
                {
                    // Absolute values are compared, so negative arc parameters are ordered by
                    // magnitude.
                    if ( Math.Abs( shapeLILOProperties.StartParameter.ParameterValue ) > Math.Abs( shapeLILOProperties.EndParameter.ParameterValue ) )
                    {
                        isStartGraterThanEnd = true;
                    }
                }
            }

            return isStartGraterThanEnd;
        }

        /// <summary>
        /// This method is used to add a shape to the shape list. This method will try to combine two 
        /// consecutive polylines as one.
        /// </summary>
        /// <param name="shape">shape to add</param>
        /// <param name="shapeList">list of shapes</param>
        private static void AddShapeToShapeList( IxtadorShape shape, List<IxtadorShape>  shapeList )
        {
            // A polyline that starts where the previous one ends is appended to it, dropping the
            // duplicated joint vertex. A polyline that does not touch the previous one is dropped,
            // because it is neither merged nor added.
            if ( shapeList.Count > 0 && shapeList[shapeList.Count - 1].ShapeType == IxtadorShapeType.Polyline && shape.ShapeType == IxtadorShapeType.Polyline )
            {
                IxtadorPolyline existingPolyline = (IxtadorPolyline)shapeList[shapeList.Count - 1];
                IxtadorPolyline shapeToAddPolyline = (IxtadorPolyline)shape;

                List<IxtadorPoint> existingVertexList = existingPolyline.Vertices;
                List<IxtadorPoint> vertexListToAdd = shapeToAddPolyline.Vertices;
                if ( existingVertexList.Count > 0 && vertexListToAdd.Count > 0 && existingVertexList[existingVertexList.Count - 1].EqualXY( vertexListToAdd[0] ) )
                {
                    // This changes the passed-in shape's vertex list.
                    vertexListToAdd.RemoveAt( 0 );
                    existingVertexList.AddRange( vertexListToAdd );
                }
            }
            else
            {
                shapeList.Add( shape );
            }
        }

        /// <summary>
        /// This method is used to break the part of the bezier shape from start to a given index.
        /// </summary>
        /// <param name="u">parameter value to break the bezier</param>
        /// <returns>control point list of the broken part of the bezier</returns>
        private static List<IxtadorPoint> CreateBezierControlPointsUpToGivenIndex( IxtadorBezierPath bezierToSplit, float u )
        {
            IList<IxtadorPoint> controlPoints = bezierToSplit.ControlPoints;
            List<IxtadorPoint> controlPointList = new List<IxtadorPoint>();
            int startListIndex = 0;
            for ( int i = 0; i < startListIndex; i++ )
            {
                controlPointList.Add( controlPoints[i].Clone() );
            }
            // Only the first cubic segment (control points 0..3) is split. The loop above never
            // runs, because startListIndex is 0.
            controlPointList.AddRange( FindDividedCorrectBezierPoints( u, controlPoints[startListIndex], controlPoints[startListIndex + 1], controlPoints[startListIndex + 2], controlPoints[startListIndex + 3], true ) );

            return controlPointList;
        }

        /// <summary>
        /// This method is used to break the part of the bezier shape from start to a given index.
        /// </summary>
        /// <param name="u">parameter value to break the bezier</param>
        /// <returns>bezier shape of the broken part of the bezier</returns>
        private static IxtadorBezierPath CreateBezierPathUpToGivenIndex( IxtadorBezierPath bezierToSplit, float u )
        {
            IxtadorBezierPath copyBezierPath = (IxtadorBezierPath)bezierToSplit.Clone();
            copyBezierPath.ControlPoints.Clear();
            List<IxtadorPoint> controlPointList = CreateBezierControlPointsUpToGivenIndex( bezierToSplit, u );
            AddControlPointsToBezier( copyBezierPath, controlPointList );

            return copyBezierPath;
        }

        /// <summary>
        /// This method is used to find the divide correct control point list required.
        /// </summary>
        /// <param name="u">parameter when diviting</param>
        /// <param name="p0">first pt before breaking</param>
        /// <param name="p1">second pt before breaking</param>
        /// <param name="p2">second pt before breaking</param>
        /// <param name="p3">fourth pt before breaking</param>
        /// <param name="startPartBezier">if split is imaging the start part of the bezier.</param>
        /// <returns>list of IxtadorPoints</returns>
        private static List<IxtadorPoint> FindDividedCorrectBezierPoints( float u, IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, bool startPartBezier )
        {
            List<IxtadorPoint> list = GetBezierSubDividedControlPoints(new List<IxtadorPoint>() { p0, p1, p2, p3 }, u);

            if ( startPartBezier )
            {
                // The start part keeps the first four points, so it drops indices 4..6.
                list.RemoveRange( 4, 3 );
            }
            else
            {
                // The end part drops indices 0..2 and keeps M through P3.
                list.RemoveRange( 0, 3 );
            }

            return list;
        }

        /// <summary>
        /// This method is used to get the subdivided control points according to the decaster's method
        /// and the ratio.
        /// </summary>
        /// <param name="controlPointOfBreakingBezier">control point list</param>
        /// <param name="u">ratio to devide</param>
        /// <returns>new subdivided control point list</returns>
        private static List<IxtadorPoint> GetBezierSubDividedControlPoints( List<IxtadorPoint> controlPointOfBreakingBezier, float u )
        {
            // De Casteljau subdivision of one cubic segment at u. Row i holds 4-i points, each the
            // (1-u)/u blend of neighbours in row i-1, so row 3 holds the single point on the curve
            // at u.
            IxtadorPoint[][] newControlPoints = new IxtadorPoint[4][];
            for ( int i = 0; i < newControlPoints.Length; i++ )
            {
                newControlPoints[i] = new IxtadorPoint[4 - i];

                // Row 0 is filled in the same loop that allocates the rows. This works only
                // because newControlPoints[0] is allocated on the first pass, before any write to
                // it.
                newControlPoints[0][i] = controlPointOfBreakingBezier[i].Clone2D();
            }
            for ( int i = 1; i < 4; i++ )
            {
                for ( int j = 0; j < 4 - i; j++ )
                {
                    newControlPoints[i][j] = new IxtadorPoint();
                    float x = newControlPoints[i - 1][j].X * (1 - u) + newControlPoints[i - 1][j + 1].X * u;
                    float y = newControlPoints[i - 1][j].Y * (1 - u) + newControlPoints[i - 1][j + 1].Y * u;
                    newControlPoints[i][j].Copy( x, y );
                }
            }

            // Seven points in split order. Indices 0..3 are the left half [P0, L1, L2, M], and
            // 3..6 are the right half [M, R1, R2, P3]. Both halves share the split point M at
            // index 3. For example, with u = 0.5 on P0=(0,0), P1=(0,2), P2=(2,2), P3=(2,0), M is
            // (1,1.5).
            List<IxtadorPoint> list = new List<IxtadorPoint>() { newControlPoints[0][0], newControlPoints[1][0], newControlPoints[2][0], newControlPoints[3][0], newControlPoints[2][1], newControlPoints[1][2], newControlPoints[0][3] };

            return list;
        }

        /// <summary>
        /// This method is used to break the bezier part from a given value to the last.
        /// </summary>
        /// <param name="bezierToSplit">bezier to break</param>
        /// <param name="u">parameter value to break.</param>
        /// <returns>bezier shape to the broken part of the bezier</returns>
        public static IxtadorBezierPath CreateBezierPathFromGivenIndex( IxtadorBezierPath bezierToSplit, float u )
        {
            IxtadorBezierPath copyBezierPath = (IxtadorBezierPath)bezierToSplit.Clone();
            copyBezierPath.ControlPoints.Clear();
            List<IxtadorPoint> controlPointList = CreateBezierControlPointsFromGivenIndex( bezierToSplit, u );
            AddControlPointsToBezier( copyBezierPath, controlPointList );

            return copyBezierPath;
        }

        /// <summary>
        /// This method is used to break the part of the bezier shape from a given index to last.
        /// </summary>
        /// <param name="u">parameter value to break the bezier</param>
        /// <returns>control point list of the broken part of the bezier</returns>
        private static List<IxtadorPoint> CreateBezierControlPointsFromGivenIndex( IxtadorBezierPath bezierToSplit, float u )
        {
            IList<IxtadorPoint> controlPoints = bezierToSplit.ControlPoints;
            List<IxtadorPoint> controlPointList = new List<IxtadorPoint>();
            int startListIndex = 0;
            // The split always uses control points 0..3. Any control points after the fourth are
            // copied unchanged after the split-off tail.
            controlPointList.AddRange( FindDividedCorrectBezierPoints( u, controlPoints[startListIndex], controlPoints[startListIndex + 1], controlPoints[startListIndex + 2], controlPoints[startListIndex + 3], false ) );

            for ( int i = startListIndex + 4; i < controlPoints.Count; i++ )
            {
                controlPointList.Add( controlPoints[i].Clone() );
            }

            return controlPointList;
        }

        /// <summary>
        /// This method is used the add the control points to a bezier shape.
        /// </summary>
        /// <param name="bezierPath">bezier shape to add the control points to.</param>
        /// <param name="pointListToAdd">list to add to the bezeirPath</param>
        private static void AddControlPointsToBezier( IxtadorBezierPath bezierPath, IList<IxtadorPoint> pointListToAdd )
        {
            for ( int i = 0; i < pointListToAdd.Count; i++ )
            {
                bezierPath.ControlPoints.Add( pointListToAdd[i] );
            }
        }
    }
}
