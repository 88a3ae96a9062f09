using Ixtador.Framework.Barcode;
using Ixtador.Framework;
using Ixtador.Framework.Interfaces;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using SysDraw2D = global::System.Drawing.Drawing2D;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;


namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Provide a helper for exploding shapes into primitives
    /// </summary>
    public sealed partial class ShapeExploder
    {
        
        #region Explode methods
        
        /// <summary>
        /// Explode barcode shape
        /// </summary>
        /// <param name="barcode">Shape to explode</param>
        /// <param name="parentTransformationMatrix">Parent transformation matrix</param>
        /// <param name="result">Result where to store generated primitives</param>
        /// <returns>Boolean, True if exploded</returns>
        private static bool ExplodeBarcodeShape( IxtadorBarcode barcode,
                                                 Matrix     parentTransformationMatrix,
                                                 ShapeExplodeResult result )
        {
            // Barcodes are exploded from prepared dot data. DataWith gives the dot size used for
            // hexagon arcs.
            bool lExpSuccess = true;

            int lDataSize;
            var lBarcodeData = barcode.PrepareData( out lDataSize );
            
            var lDotData = lBarcodeData.PrepareMatrix( barcode.FilledDataSide );

            var lDataSide = lBarcodeData.DataWith();

            lExpSuccess = ExplodeMatrix( barcode.Position.Z,
                                         lDataSide,
                                         lDotData,
                                         lBarcodeData.DataType,
                                         parentTransformationMatrix,
                                         result );

            return lExpSuccess;
        }

        /// <summary>
        /// Explode barcode dots according to the filled data type
        /// </summary>
        /// <param name="zValue">Z coordinate of the generated primitives</param>
        /// <param name="dotSize">Size of a single barcode dot</param>
        /// <param name="drawnDots">Flat list of x-y coordinates</param>
        /// <param name="lineType">Filled data type</param>
        /// <param name="parentTransformationMatrix">Parent transformation matrix</param>
        /// <param name="result">Result where to store generated primitives</param>
        /// <returns>Bool if success</returns>
        private static bool ExplodeMatrix( float                 zValue,
                                           float                 dotSize,
                                           IList<float>          drawnDots,
                                           BarcodeFilledDataType lineType,
                                           SysDraw2D.Matrix      parentTransformationMatrix,
                                           ShapeExplodeResult    result )
        {
            bool lRet = true;

            #region Converting x-y array to point List

            var points = new List<PointF>();

            // This reads the flat list two floats at a time, so it needs an even count. An odd
            // count would read past the end. No null check is made here, unlike the overload
            // below.
            for (var i = 0; i < drawnDots.Count; i += 2)
            {
                points.Add(new PointF((float) drawnDots[i], (float) drawnDots[i + 1]));
            }
            var lPnts = new PointF[points.Count];
            points.CopyTo(lPnts);

            #endregion

            if (lPnts.Length > 0)
            {
                // Points are transformed by the parent matrix in place, before any shapes are
                // built, so every primitive is emitted in parent coordinates. Z is not transformed
                // and comes from zValue.
                parentTransformationMatrix.TransformPoints( lPnts );
                lRet = true;
                switch (lineType)
                {
                    case BarcodeFilledDataType.AsteriskEnabled:
                    case BarcodeFilledDataType.SlashEnabled:

                        // Asterisk and slash data emit one dot for every second transformed point.
                        for (var i = 0;
                             i < lPnts.Length;
                             i += 2 // Adding two dots to the already read
                        )
                        {
                            var v3PointValue = (IxtadorDot)IxtadorShape.Instantiate( IxtadorShapeType.Dot );

                            v3PointValue.X = lPnts[i].X;
                            v3PointValue.Y = lPnts[i].Y;
                            v3PointValue.Z = zValue;

                            result.Shapes.Add(v3PointValue);
                        }
                        break;

                    case BarcodeFilledDataType.HexagonEnabled:

                        lRet = true;

                        // Hexagon data take every sixth point as the centre of a circle with
                        // diameter dotSize. Half the dot size is passed as the tolerance, so even
                        // small dots are cut into only a few segments.
                        for (var i = 0;
                             i < lPnts.Length;
                             i += 6)
                        {

                            var v3Arc = (IxtadorEllipticalArc)IxtadorShape.Instantiate( IxtadorShapeType.EllipticalArc );

                            v3Arc.SetManipulator( IxtadorManipulator.Create( IxtadorManipulatorType.EllipticalArc ) );

                            v3Arc.Center.AssignFrom( lPnts[i].X,
                                                     lPnts[i].Y,
                                                     zValue );

                            v3Arc.MajorAxisLength = dotSize;

                            v3Arc.MinorAxisLengthRatio = 1;

                            float lAngle;

                            // A zero dot size gives a zero tolerance, so the arc uses the
                            // one-degree step in ExplodeArc.
                            if( v3Arc.MajorAxisLength != 0 )
                            {
                                lAngle = v3Arc.MajorAxisLength / 2;
                            }
                            else
                            {
                                lAngle = 0;
                            }

                            // The success flag of each arc is ignored, and the method still
                            // returns true.
                            var lSuccess = ExplodeSingleShape( v3Arc,
                                                               result,
                                                               lAngle,
                                                               true );
                        }
                        break;

                    default:

                        // By default, consecutive pairs of points form one line each. The points
                        // are not chained, so with an odd point count the last point is dropped.
                        for (var i = 1;
                             i < lPnts.Length;
                             i += 2 // Adding two dots to the already read
                        )
                        {
                            var v3Line = (IxtadorLine)IxtadorShape.Instantiate( IxtadorShapeType.Line );

                            v3Line.Start.AssignFrom( lPnts[i - 1].X,
                                                     lPnts[i - 1].Y,
                                                     zValue );
                            v3Line.End.AssignFrom( lPnts[i].X,
                                                   lPnts[i].Y,
                                                   zValue );

                            result.Shapes.Add( v3Line );
                        }
                        break;
                }
            }
            
            return lRet;
        }

        /// <summary>
        /// QR data are always drawn as lines, whatever the barcode's filled data type.
        /// </summary>
        private static bool ExplodeQRCodeShape( IxtadorBarcode barcode,
                                                Matrix     parentTransformationMatrix,
                                                ShapeExplodeResult result )
        {
            int lSqrtToSize;
            var lBarcodeData = barcode.PrepareData( out lSqrtToSize );

            var lDataDots = lBarcodeData.TransformMatrix( barcode.FilledDataSide );

            bool lRet = ExplodeMatrix( barcode.Position.Z,
                                       lBarcodeData.DataWith(),
                                       lDataDots,
                                       BarcodeFilledDataType.LineEnabled,
                                       parentTransformationMatrix,
                                       result );

            return lRet;
        }

        private static bool ExplodeMicroQRCodeShape( IxtadorBarcode barcode,
                                                     Matrix     parentTransformationMatrix,
                                                     ShapeExplodeResult result )
        {
            int lSqrtToSize;

            IList<float> lDataDots = barcode.PrepareData( out lSqrtToSize )
                                            .ComposeMatrix( barcode.FilledDataSide );
            
            var lRet = ExplodeMatrix( barcode.Position.Z,
                                      lDataDots,
                                      parentTransformationMatrix,
                                      result );
            return lRet;
        }
        
        /// <summary>
        /// Explode barcode shape using its transformed data
        /// </summary>
        /// <param name="barcode">Shape to explode</param>
        /// <param name="parentTransformationMatrix">Parent transformation matrix</param>
        /// <param name="result">Result where to store generated primitives</param>
        /// <returns>Bool if success</returns>
        private static bool ExplodeImage2DBarcodeShape(IxtadorBarcode barcode,
                                                       Matrix     parentTransformationMatrix,
                                                       ShapeExplodeResult result)
        {
            bool lExpSuccess;
            
            int lDataSize;
            var lDotList = barcode.PrepareData( out lDataSize )
                                  .TransformData( barcode.FilledDataSide );

            lExpSuccess = ExplodeMatrix( barcode.Position.Z,
                                         lDotList,
                                         parentTransformationMatrix,
                                         result );
            return lExpSuccess;
        }

        /// <summary>
        /// Explode matrix
        /// </summary>
        /// <param name="zValue">Z coordinate of the generated lines</param>
        /// <param name="drawnDots">Flat list of x-y coordinates, two points per line</param>
        /// <param name="parentTransformationMatrix">Parent transformation matrix</param>
        /// <param name="result">Result where to store generated primitives</param>
        /// <returns>Bool if success</returns>
        private static bool ExplodeMatrix( float            zValue,
                                           IList<float>      drawnDots,
                                           Matrix           parentTransformationMatrix,
                                           ShapeExplodeResult result)
        {
            bool lRet = true;

            PointF[] lPnts = null;

            if (drawnDots != null)
            {
                // Fewer than two floats give no point. A null list or a short list gives no shapes
                // and returns true.
                if( drawnDots.Count > 1 )
                {
                    var points = new List<PointF>();
                                        
                    for (var i = 0; i < drawnDots.Count; i += 2)
                    {
                        points.Add(new PointF((float) drawnDots[i],
                                              (float) drawnDots[i + 1]));
                    }
                    lPnts = new PointF[points.Count];
                    points.CopyTo(lPnts);

                    if ( lPnts.Length > 0)
                    {

                        parentTransformationMatrix.TransformPoints( lPnts );

                        lRet = true;

                        // Each pair of transformed points becomes an independent line. These lines
                        // are added as Line shapes and are not converted to polylines here.
                        for (var i = 1;
                             i < lPnts.Length;
                             i += 2 // Adding two dots to the already read
                        ) 
                        {
                            var v3Line = (IxtadorLine)IxtadorShape.Instantiate( IxtadorShapeType.Line );

                            v3Line.Start.AssignFrom( lPnts[i - 1].X,
                                                     lPnts[i - 1].Y,
                                                     zValue );
                            
                            v3Line.End.AssignFrom( lPnts[i].X,
                                                   lPnts[i].Y,
                                                   zValue );

                            result.Shapes.Add( v3Line );
                        }
                    }
                }
            }

            return lRet;
        }

        /// <summary>
        /// Compute the points of a spiral as a flat list of x-y coordinates
        /// </summary>
        /// <param name="spiral">Spiral to compute</param>
        /// <param name="estimatedEllipseElementLenght">Tolerance used to approximate the curve</param>
        /// <returns>List of x-y coordinates</returns>
        private static List<float> ComputeSpiralPoints( IxtadorSpiral spiral,
                                                        float     estimatedEllipseElementLenght )
        {
            // For a spiral drawn from the outside in, the rotation sense is reversed so the path
            // still turns the requested way.
            bool lClockwise = spiral.StartsFromInside ? spiral.Clockwise : !spiral.Clockwise;

            // Turns are radii divided by pitch. Example: inner radius 2 and pitch 0.5 give start
            // turn 4. A zero pitch would make these turns, and every step based on them, infinite
            // or NaN.
            float lStartTurn = spiral.InnerRadius / spiral.Pitch;
            float lEndTurn = spiral.OuterRadius / spiral.Pitch;

            var lCoordinates = new List<float>();

            int lDirection = lClockwise ? -1 : 1;

            float lCosRadius = spiral.OuterRadius * (float)Math.Cos( spiral.StartAngle );
            // This Atan2 gives the start angle mirrored by the direction and reduced to the range
            // -π to π. Dividing both arguments by OuterRadius does not change the angle, but a
            // zero outer radius makes both arguments NaN.
            float lPhase = (float)Math.Atan2( lDirection * spiral.OuterRadius * (float)Math.Sin( spiral.StartAngle ) / spiral.OuterRadius,
                                              lCosRadius / spiral.OuterRadius );

            // The phase is shifted back by the turn that is drawn first, inner or outer. That turn
            // then lands on StartAngle.
            if( spiral.StartsFromInside )
            {
                lPhase -= (float)( 2 * Math.PI * lStartTurn );
            }
            else
            {
                lPhase -= (float)( 2 * Math.PI * lEndTurn );
            }

            float lTurn = lStartTurn;
            float lX, lY;
            // The tolerance is capped at half the pitch. Segments can then never cut across to the
            // neighbouring turn.
            float lTolerance = Math.Min( estimatedEllipseElementLenght, spiral.Pitch / 2 );
            float lTurnStep;

            if( spiral.InnerTurns > 0 )
            {
                if( spiral.InnerRadius > 0 )
                {
                    float lRadius = spiral.InnerRadius;
                    float lAngleStep = SpiralAngleStep( estimatedEllipseElementLenght, spiral.Pitch, lRadius, lDirection );
                    int lBackDirection = -lDirection;
                    // The inner circle is drawn backwards from the spiral's start angle by
                    // InnerTurns full turns. It ends exactly where the spiral begins, so the path
                    // is continuous.
                    float lSpiralStartAngle = lDirection * ( 2 * (float)Math.PI * lStartTurn + lPhase );
                    float lArcStart = lSpiralStartAngle + 2 * (float)Math.PI * lBackDirection * spiral.InnerTurns;
                    float lArcEnd = lSpiralStartAngle;
                    float lAngle = lArcStart + lAngleStep;
                    int lStepCount = 1;

                    AddCirclePoint( spiral.Center, lRadius, lArcStart, lCoordinates );

                    // With a clockwise direction the step is negative, so the loop condition is
                    // flipped for each sense. Each angle is recomputed from the arc start times
                    // the step count, so float errors do not add up over many steps.
                    while( lClockwise && lAngle > lArcEnd || !lClockwise && lAngle < lArcEnd )
                    {
                        AddCirclePoint( spiral.Center, lRadius, lAngle, lCoordinates );
                        lStepCount += 1;
                        lAngle = lArcStart + lAngleStep * lStepCount;
                    }

                    // The exact end angle is always added, even when the last step landed close to
                    // it. This can leave a very short final segment.
                    AddCirclePoint( spiral.Center, lRadius, lArcEnd, lCoordinates );
                }
            }

            lTurnStep = 0.01f * (float)Math.Pow( lTolerance / spiral.Pitch, 0.5 );

            while( true )
            {
                lX = spiral.Pitch * lTurn * (float)Math.Cos( 2 * Math.PI * lTurn + lPhase ) + spiral.Center.X;
                lY = lDirection * spiral.Pitch * lTurn * (float)Math.Sin( 2 * Math.PI * lTurn + lPhase ) + spiral.Center.Y;

                lCoordinates.Add( lX );
                lCoordinates.Add( lY );

                // The loop ends only when the turn equals lEndTurn exactly. This relies on the
                // clamp below setting lTurn to lEndTurn once it overshoots.
                if( lTurn == lEndTurn )
                {
                    break;
                }

                // Near the centre, or within the first turn, the radius is too small for the
                // sagitta formula. Instead the step is found by trial: it is doubled until the
                // midpoint deviates from the chord by at least half the tolerance.
                if( lTurn < lTolerance / 2 / spiral.Pitch || lTurn < 1 )
                {
                    float lNextTurn = lTurn;
                    double lDeviation = 0;

                    while( lDeviation < lTolerance / 2 )
                    {
                        lNextTurn = lTurn + lTurnStep;

                        float lMidTurn = lTurn + ( lNextTurn - lTurn ) / 2;

                        float lX1 = spiral.Pitch * lTurn * (float)Math.Cos( 2 * Math.PI * lTurn );
                        float lY1 = spiral.Pitch * lTurn * (float)Math.Sin( 2 * Math.PI * lTurn );
                        float lX2 = spiral.Pitch * lNextTurn * (float)Math.Cos( 2 * Math.PI * lNextTurn );
                        float lY2 = spiral.Pitch * lNextTurn * (float)Math.Sin( 2 * Math.PI * lNextTurn );
                        float lXm = spiral.Pitch * lMidTurn * (float)Math.Cos( 2 * Math.PI * lMidTurn );
                        float lYm = spiral.Pitch * lMidTurn * (float)Math.Sin( 2 * Math.PI * lMidTurn );

                        lDeviation = MathUtilities.PointToLineDistance( lX1,
                                                                        lY1,
                                                                        (float)Math.Atan( ( lY2 - lY1 ) / ( lX2 - lX1 ) ),
                                                                        lXm,
                                                                        lYm );
                        lTurnStep *= 2;
                    }

                    // The last doubling overshot the tolerance, so the step is halved before the
                    // next point. The adapted step carries over to later iterations.
                    lTurnStep /= 2;

                    // An advance is capped at 0.1 turn, so a large trial step near the centre
                    // cannot skip a whole part of the curve.
                    if( lNextTurn - lTurn > 0.1 )
                    {
                        lTurn += 0.1f;
                    }
                    else
                    {
                        lTurn = lNextTurn;
                    }
                }
                else
                {
                    // In the outer part of the spiral, the step in turns comes from the chord
                    // sagitta formula, so the straight segment stays within the tolerance of the
                    // curve. Example: tolerance 0.05, pitch 1, turn 2 gives acos(1 - 0.025) ≈
                    // 0.224 rad, divided by π ≈ 0.071 turns per step.
                    float lHalfStep = (float)Math.Acos( 1 - lTolerance / spiral.Pitch / lTurn ) / (float)Math.PI;
                    lTurn = Math.Max( lHalfStep, -lHalfStep ) + lTurn;
                }

                if( lTurn > lEndTurn )
                {
                    lTurn = lEndTurn;
                }
            }

            if( spiral.OuterTurns > 0 )
            {
                float lRadius = spiral.OuterRadius;
                int lLastIndex = lCoordinates.Count - 1;
                float lLastY = 0;
                float lLastX = 0;

                if( lCoordinates.Count > 1 )
                {
                    lLastY = lCoordinates[lLastIndex];
                    lLastX = lCoordinates[lLastIndex - 1];
                }

                // The outer circle starts at the angle of the last spiral point. With no points
                // yet, it starts from (0, 0) relative to the origin, not from the centre.
                float lArcStart = (float)Math.Atan2( lLastY - spiral.Center.Y, lLastX - spiral.Center.X ) % ( 2 * (float)Math.PI );
                float lAngleStep = SpiralAngleStep( estimatedEllipseElementLenght, spiral.Pitch, lRadius, lDirection );
                float lAngle = lArcStart + lAngleStep;
                int lStepCount = 1;
                float lArcEnd = lArcStart + 2 * (float)Math.PI * lDirection * spiral.OuterTurns;

                AddCirclePoint( spiral.Center, lRadius, lArcStart, lCoordinates );

                while( lClockwise && lAngle > lArcEnd || !lClockwise && lAngle < lArcEnd )
                {
                    AddCirclePoint( spiral.Center, lRadius, lAngle, lCoordinates );
                    lStepCount += 1;
                    lAngle = lArcStart + lAngleStep * lStepCount;
                }

                AddCirclePoint( spiral.Center, lRadius, lArcEnd, lCoordinates );
            }

            return lCoordinates;
        }

        /// <summary>
        /// Add the coordinates of a point on a circle
        /// </summary>
        /// <param name="center">Circle center</param>
        /// <param name="radius">Circle radius</param>
        /// <param name="angle">Angle of the point</param>
        /// <param name="coordinates">List where to add the x-y coordinates</param>
        private static void AddCirclePoint( IxtadorPoint    center,
                                            float       radius,
                                            float       angle,
                                            List<float> coordinates )
        {
            float lX = (float)( center.X + radius * Math.Cos( angle ) );
            float lY = (float)( center.Y + radius * Math.Sin( angle ) );

            coordinates.Add( lX );
            coordinates.Add( lY );
        }

        /// <summary>
        /// Compute the angular step for approximating a circle with the given tolerance
        /// </summary>
        /// <param name="tolerance">Approximation tolerance</param>
        /// <param name="pitch">Spiral pitch</param>
        /// <param name="radius">Circle radius</param>
        /// <param name="direction">Direction of rotation</param>
        /// <returns>Angular step</returns>
        private static float SpiralAngleStep( float tolerance,
                                              float pitch,
                                              float radius,
                                              int   direction )
        {
            float lStep = 0;

            // If the tolerance is larger than half the pitch, the pitch limits the sagitta
            // instead. Example with tolerance ≤ half pitch: tolerance 0.1 and radius 5 give
            // 2·acos(0.98) ≈ 0.40 rad. If the tolerance is at least twice the radius, the Acos
            // argument would be -1 or less, so a fixed quarter turn is used.
            if( tolerance > pitch / 2 )
            {
                // When half the pitch is more than twice the radius, the Acos argument falls below
                // -1 and the result is NaN.
                lStep = 2 * (float)Math.Acos( 1 - pitch / 2 / radius ) * direction;
            }
            else if( tolerance < 2.0 * radius )
            {
                lStep = 2 * (float)Math.Acos( 1 - tolerance / radius ) * direction;
            }
            else
            {
                lStep = (float)Math.PI / 2 * direction;
            }

            return lStep;
        }


        /// <summary>
        /// Explode the specified shape into shape primitives
        /// </summary>
        /// <param name="shapeToExplode">Shape to explode</param>
        /// <param name="result">Result where to store generated shapes</param>
        /// <param name="estimatedEllipseElementLenght">Tolerance used to approximate curves</param>
        /// <param name="exportEnginraveShapes">Whether unexploded shapes are exported too</param>
        /// <returns>Bool. If success</returns>
        private static bool ExplodeShape( IxtadorShape shapeToExplode,
                                          ShapeExplodeResult result,
                                          float estimatedEllipseElementLenght,
                                          bool exportEnginraveShapes )
        {
            // Points and dots at the top level produce no output but count as exploded.
            // ExplodeElement, used for children, copies dots instead.
            IxtadorShapeType lType = shapeToExplode.Type();

            switch ( lType )
            {
                case IxtadorShapeType.Point:
                case IxtadorShapeType.Dot:
                    return true;

                case IxtadorShapeType.EllipticalArc:

                    return ExplodeArc( (IxtadorEllipticalArc)shapeToExplode,
                                       result.Shapes,
                                       estimatedEllipseElementLenght );

                case IxtadorShapeType.Line:
                    ExplodeLine( (IxtadorLine)shapeToExplode,
                                 result.Shapes );

                    return true;

                case IxtadorShapeType.Group:

                    return ExplodeGroup( (IxtadorGroup)shapeToExplode,
                                         result,
                                         estimatedEllipseElementLenght,
                                         exportEnginraveShapes );

                case IxtadorShapeType.RectangularArray :

                    return ExplodeRectangularArray( (IxtadorRectangularArray)shapeToExplode,
                                                    result,
                                                    estimatedEllipseElementLenght,
                                                    exportEnginraveShapes );

                case IxtadorShapeType.PolarArray:

                    return ExplodePolarArray( (IxtadorPolarArray)shapeToExplode,
                                              result,
                                              estimatedEllipseElementLenght,
                                              exportEnginraveShapes );

                case IxtadorShapeType.Hatch:

                    return ExplodeHachure( (IxtadorHatch)shapeToExplode,
                                           result,
                                           estimatedEllipseElementLenght );
                    
                case IxtadorShapeType.SimpleText:

                    return ExplodeSimpleText( (IxtadorSimpleText)shapeToExplode,
                                              result,
                                              estimatedEllipseElementLenght );

                case IxtadorShapeType.BezierPath:

                    return ExplodeBezierPath( (IxtadorBezierPath)shapeToExplode,
                                              result.Shapes,
                                              estimatedEllipseElementLenght );

                case IxtadorShapeType.Path:

                    return ExplodePath( (IxtadorPath)shapeToExplode,
                                        result,
                                        estimatedEllipseElementLenght,
                                        exportEnginraveShapes );

                case IxtadorShapeType.Logo:

                    return ExplodeLogo( (IxtadorLogo)shapeToExplode,
                                        result,
                                        estimatedEllipseElementLenght );

                case IxtadorShapeType.Text:

                    return ExplodeText( (IxtadorText)shapeToExplode,
                                        result,
                                        estimatedEllipseElementLenght );

                case IxtadorShapeType.PathText:

                    return ExplodePathText( (IxtadorPathText)shapeToExplode,
                                            result,
                                            estimatedEllipseElementLenght );

                case IxtadorShapeType.Spiral:

                    return ExplodeSpiral( (IxtadorSpiral)shapeToExplode,
                                          result,
                                          estimatedEllipseElementLenght );

                case IxtadorShapeType.Barcode:

                    return ExplodeBarcode( (IxtadorBarcode)shapeToExplode,
                                           result );

                // Types not listed here are handed to ExplodeCustomShape when ano is set.
                // Otherwise they are skipped and count as exploded.
                default:

                    if( ano != null )
                    {
                        return ano.ExplodeCustomShape( shapeToExplode,
                                                       anp,
                                                       result,
                                                       estimatedEllipseElementLenght );
                    }

                    return true;
            }
            

        }

        /// <summary>
        /// Explode the specified shape into shape primitives
        /// </summary>
        /// <param name="shapeToExplode">Shape to explode</param>
        /// <param name="result">Result where to store generated shapes</param>
        /// <param name="estimatedEllipseElementLenght">Tolerance used to approximate curves</param>
        /// <param name="exportEnginraveShapes">Whether unexploded shapes are exported too</param>
        /// <returns>Bool. If success</returns>
        private static bool ExplodeElement( IxtadorShape           shapeToExplode,
                                            ShapeExplodeResult result,
                                            float              estimatedEllipseElementLenght,
                                            bool               exportEnginraveShapes )
        {
            IxtadorShapeType lType = shapeToExplode.Type();

            switch ( lType )
            {
                case IxtadorShapeType.Line:
                    ExplodeLine( (IxtadorLine)shapeToExplode,
                                 result.Shapes );
                    return true;

                case IxtadorShapeType.EllipticalArc:
                    return ExplodeArc( (IxtadorEllipticalArc)shapeToExplode,
                                       result.Shapes,
                                       estimatedEllipseElementLenght );

                // A child dot is kept as a cloned copy, so later changes to the result do not
                // alter the source shape.
                case IxtadorShapeType.Dot:
                    
                    result.Shapes.Add( shapeToExplode.ClonedShape() );
                    return true;

                case IxtadorShapeType.Group:

                    return ExplodeGroup( (IxtadorGroup)shapeToExplode,
                                         result,
                                         estimatedEllipseElementLenght,
                                         exportEnginraveShapes );

                case IxtadorShapeType.RectangularArray :

                    return ExplodeRectangularArray( (IxtadorRectangularArray)shapeToExplode,
                                                    result,
                                                    estimatedEllipseElementLenght,
                                                    exportEnginraveShapes );

                case IxtadorShapeType.PolarArray:

                    return ExplodePolarArray( (IxtadorPolarArray)shapeToExplode,
                                              result,
                                              estimatedEllipseElementLenght,
                                              exportEnginraveShapes );

                case IxtadorShapeType.Hatch:

                    return ExplodeHachure( (IxtadorHatch)shapeToExplode,
                                           result,
                                           estimatedEllipseElementLenght );
                    
                case IxtadorShapeType.SimpleText:

                    return ExplodeSimpleText( (IxtadorSimpleText)shapeToExplode,
                                              result,
                                              estimatedEllipseElementLenght );

                case IxtadorShapeType.BezierPath:

                    return ExplodeBezierPath( (IxtadorBezierPath)shapeToExplode,
                                              result.Shapes,
                                              estimatedEllipseElementLenght );

                case IxtadorShapeType.Path:

                    return ExplodePath( (IxtadorPath)shapeToExplode,
                                        result,
                                        estimatedEllipseElementLenght,
                                        exportEnginraveShapes );

                case IxtadorShapeType.Logo:

                    return ExplodeLogo( (IxtadorLogo)shapeToExplode,
                                        result,
                                        estimatedEllipseElementLenght );

                case IxtadorShapeType.Text:

                    return ExplodeText( (IxtadorText)shapeToExplode,
                                        result,
                                        estimatedEllipseElementLenght );

                case IxtadorShapeType.PathText:

                    return ExplodePathText( (IxtadorPathText)shapeToExplode,
                                            result,
                                            estimatedEllipseElementLenght );

                case IxtadorShapeType.Spiral:

                    return ExplodeSpiral( (IxtadorSpiral)shapeToExplode,
                                          result,
                                          estimatedEllipseElementLenght );

                case IxtadorShapeType.Barcode:

                    return ExplodeBarcode( (IxtadorBarcode)shapeToExplode,
                                           result );

                default:

                    if( ano != null )
                    {
                        return ano.ExplodeCustomShape( shapeToExplode,
                                                       anp,
                                                       result,
                                                       estimatedEllipseElementLenght );
                    }

                    return true;
            }
            

        }
        
        /// <summary>
        /// Even a single line is emitted as an open two-point polyline, so consumers see only
        /// polylines. Cloned end points keep the source line untouched.
        /// </summary>
        private static void ExplodeLine( IxtadorLine                       lineToExplode,
                                         IList<IxtadorShape> explodedShapesAppender )
        {
            var v3Polyline = (IxtadorPolyline)IxtadorShape.Instantiate( IxtadorShapeType.Polyline );
            v3Polyline.Points.Add( lineToExplode.Start.Cloned() );
            v3Polyline.Points.Add( lineToExplode.End.Cloned() );

            v3Polyline.Closed = false;

            explodedShapesAppender.Add( v3Polyline );
        }

        private static bool ExplodeArc( IxtadorEllipticalArc       arcToExplode,
                                        IList<IxtadorShape> explodedShapesAppender,
                                        float                       estimatedEllipseElementLenght )
        {
            // The Cos term always uses MajorAxisLength and the Sin term uses MajorAxisLength times
            // the ratio, whichever of the two is larger. The Min and Max below are only for the
            // step calculation.
            var lMinSideLen = arcToExplode.MajorAxisLength;
            var lMaxSideLen = arcToExplode.MajorAxisLength * arcToExplode.MinorAxisLengthRatio;

            var lMaxSideLen4Calc = Math.Max(lMinSideLen, lMaxSideLen);
            var lMinSideLen4Calc = Math.Min(lMinSideLen, lMaxSideLen);

            float lAngleDelta;

            // The angular step is based on the larger semi-axis, where the curve deviates most
            // from its chords. Example: tolerance 0.1 and axis 10 give 2·acos(0.99) ≈ 0.283 rad.
            // When the tolerance reaches twice the smaller axis, the arc is cut into quarters of
            // its total angle. The tolerance is also clamped to that value for
            // FixMaxLinearTolerance.
            if (estimatedEllipseElementLenght < 2 * lMinSideLen4Calc)
            {
                lAngleDelta = 2 * (float)Math.Acos(1 - estimatedEllipseElementLenght / lMaxSideLen4Calc);
            }
            else
            {
                estimatedEllipseElementLenght = 2 * lMinSideLen4Calc;
                lAngleDelta = Math.Abs(arcToExplode.TotalAngle) / 4;
            }

            // A zero step would never advance the sampling loop. One degree is used instead.
            if (lAngleDelta == 0)
            {
                lAngleDelta = (float)Math.PI * 2 / 360;
            }

            var lStartAngle = arcToExplode.StartAngle;
            int k = 0;
            var lAng = lStartAngle;

            Ixtador.Framework.Shapes.IxtadorPoint lTmpP;

            var lList = new List<IxtadorPoint>();
            var lClosed = false;
            float lEndAngle;
            
            if (arcToExplode.TotalAngle > 0)
            {
                lEndAngle = arcToExplode.StartAngle + arcToExplode.TotalAngle;

                while (lAng < lEndAngle)
                {
                    lTmpP = IxtadorPoint.Create( lMinSideLen * (float)Math.Cos( lAng ),
                                             lMaxSideLen * (float)Math.Sin( lAng ),
                                             arcToExplode.Center.Z );

                    lTmpP.Rotate( arcToExplode.RotationAngle );
                    lTmpP.Offset( arcToExplode.Center.X, arcToExplode.Center.Y );

                    lList.Add( lTmpP );

                    k += 1;
                    lAng = lStartAngle + k * lAngleDelta;
                }

                // End point of arc

                if (arcToExplode.TotalAngle != 2 * (float)Math.PI)
                {
                    lTmpP = IxtadorPoint.Create( lMinSideLen * (float)Math.Cos( lEndAngle ),
                                             lMaxSideLen * (float)Math.Sin( lEndAngle ),
                                             arcToExplode.Center.Z );

                    lTmpP.Rotate( arcToExplode.RotationAngle );
                    lTmpP.Offset( arcToExplode.Center.X, arcToExplode.Center.Y );

                    lList.Add( lTmpP );
                }
                else
                {
                    lClosed = true;
                }
            }
            else
            {
                lEndAngle = arcToExplode.StartAngle + arcToExplode.TotalAngle;

                while (lAng > lEndAngle)
                {
                    lTmpP = IxtadorPoint.Create( lMinSideLen * (float)Math.Cos( lAng ),
                                             lMaxSideLen * (float)Math.Sin( lAng ),
                                             arcToExplode.Center.Z );

                    lTmpP.Rotate( arcToExplode.RotationAngle );
                    lTmpP.Offset( arcToExplode.Center.X, arcToExplode.Center.Y );

                    lList.Add( lTmpP );

                    k += 1;
                    lAng = lStartAngle - k * lAngleDelta;
                }

                // End point of arc

                if (arcToExplode.TotalAngle != -2 * (float)Math.PI)
                {
                    lTmpP = IxtadorPoint.Create( lMinSideLen * (float)Math.Cos( lEndAngle ),
                                             lMaxSideLen * (float)Math.Sin( lEndAngle ),
                                             arcToExplode.Center.Z );

                    lTmpP.Rotate( arcToExplode.RotationAngle );
                    lTmpP.Offset( arcToExplode.Center.X, arcToExplode.Center.Y );

                    lList.Add( lTmpP );
                }
                else
                {
                    lClosed = true;
                }
            }

            // Trailing points that coincide with the first point are removed and the polyline is
            // marked closed. This prevents a duplicate closing vertex. At least two points are
            // always kept.
            while (lList.Count > 2 && lList[0].IsEqualTo(lList[lList.Count - 1]))
            {
                lList.RemoveAt(lList.Count - 1);
                lClosed = true;
            }

            lList.FixMaxLinearTolerance(estimatedEllipseElementLenght);

            // Arcs that give fewer than two points produce no shape. The method still returns
            // true.
            if (lList.Count >= 2)
            {
                var v3Polyline = (IxtadorPolyline)IxtadorShape.Instantiate( IxtadorShapeType.Polyline );
                v3Polyline.Points.AddRange( lList );

                explodedShapesAppender.Add( v3Polyline );

                v3Polyline.Closed = lClosed;
            }
            
            return true;
        }
#if DUPLICATE_MEMBER // declared in ShapeExploder.cs
        private static bool ExplodeGroup(IxtadorGroup groupToExplode,
                                         ShapeExplodeResult result,
                                         float estimatedEllipseElementLenght,
                                         bool exportEnginraveShapes )
        {
            foreach (IxtadorShape shape in groupToExplode.Elements())
            {
                // A child that fails to explode is kept as a clone in Elements. It is also added
                // to Shapes when exportEnginraveShapes is set. The group as a whole always reports
                // success.
                if( !ExplodeElement( shape,
                                     result,
                                     estimatedEllipseElementLenght,
                                     exportEnginraveShapes ) )
                {
                    result.Elements.Add( shape.ClonedShape() );

                    if (exportEnginraveShapes)
                    {
                        result.Shapes.Add(shape.ClonedShape());
                    }
                }
            }
            
            return true;
        }
#endif
#if DUPLICATE_MEMBER // declared in ShapeExploder.cs
        private static bool ExplodeRectangularArray(IxtadorRectangularArray rectangularArrayToExplode,
                                                    ShapeExplodeResult result,
                                                    float estimatedEllipseElementLenght,
                                                    bool exportEnginraveShapes )
        {
            foreach (IxtadorShape shape in rectangularArrayToExplode.Elements())
            {
                // Array children follow the same fallback as group children: failures are cloned
                // into Elements, and into Shapes when exporting.
                if( !ExplodeElement( shape,
                                     result,
                                     estimatedEllipseElementLenght,
                                     exportEnginraveShapes ) )
                {
                    result.Elements.Add( shape.ClonedShape() );

                    if (exportEnginraveShapes)
                    {
                        result.Shapes.Add(shape.ClonedShape());
                    }
                }
            }

            return true;
        }
#endif
#if DUPLICATE_MEMBER // declared in ShapeExploder.cs
        private static bool ExplodePolarArray(IxtadorPolarArray polarArrayToExplode,
                                              ShapeExplodeResult result,
                                              float estimatedEllipseElementLenght,
                                              bool exportEnginraveShapes )
        {
            foreach (IxtadorShape shape in polarArrayToExplode.Elements())
            {
                // Polar array children follow the same fallback, and the method always reports
                // success.
                if( !ExplodeElement( shape,
                                     result,
                                     estimatedEllipseElementLenght,
                                     exportEnginraveShapes ) )
                {
                    result.Elements.Add( shape.ClonedShape() );

                    if (exportEnginraveShapes)
                    {
                        result.Shapes.Add(shape.ClonedShape());
                    }
                }
            }

            return true;
        }
#endif
        
        private static bool ExplodeHachure(IxtadorHatch hachureToExplode,
                                           ShapeExplodeResult result,
                                           float estimatedEllipseElementLenght )
        {
            // Hatch paths are a flat float stream of marker-led records. The tolerance is passed
            // on but not used by the point list decoder.
            ExplodePointList( hachureToExplode.Paths(),
                              result.Shapes,
                              estimatedEllipseElementLenght );
            
            return true;
        }

        private static void ExplodePointList( float[] explodedPoints,
                                              IList<IxtadorShape> explodedShapesAppender,
                                              float estimatedEllipseElementLenght )
        {
            var lstartX = 0f;
            var lstartY = 0f;
            var lstartZ = 0f;

            var lZeroX = 0f;
            var lZeroY = 0f;
            var lZeroZ = 0f;

            IxtadorPolyline lCurrentPolyline = null;

            int k;

            for (k = 0;
                 k < explodedPoints.Length;
                 k += 4)
            {

                // The first float of each record is compared exactly against fixed marker values,
                // which the existing comments mark as move, polyline point and arc. Move and
                // polyline records are four floats long: the marker plus X, Y and Z offsets. Every
                // offset is added to the running position, so all coordinates in the stream are
                // relative to the previous record.
                if (explodedPoints[k] == 87.33f)
                {
                    // Move command

                    lstartX = lstartX + explodedPoints[k + 1];
                    lstartY = lstartY + explodedPoints[k + 2];
                    lstartZ = lstartZ + explodedPoints[k + 3];

                    // This reads the marker and first value of the next record without a bounds
                    // check, so a move record must be followed by at least two more floats. The
                    // open polyline is only flushed when the next record is not a polyline point
                    // followed by that exact value. Otherwise the move is kept inside the current
                    // polyline.
                    if (lCurrentPolyline != null &&
                        (explodedPoints[k + 4] != 87.34f || explodedPoints[k + 5] != 87.35f))
                    {
                        explodedShapesAppender.Add(lCurrentPolyline);

                        lCurrentPolyline = null;
                    }
                }
                else if (explodedPoints[k] == 87.34f) // Polyline point on path
                {
                    lstartX = lstartX + explodedPoints[k + 1];
                    lstartY = lstartY + explodedPoints[k + 2];
                    lstartZ = lstartZ + explodedPoints[k + 3];

                    if (lCurrentPolyline == null)
                    {
                        lCurrentPolyline = (IxtadorPolyline)IxtadorShape.Instantiate( IxtadorShapeType.Polyline );

                        // A new polyline starts at the position held before this record's offset
                        // was applied. That way the segment begins where the previous move or
                        // point left the pen.
                        lCurrentPolyline.Points.Add( IxtadorPoint.Create( lZeroX, lZeroY, lZeroZ ) );
                    }


                    lCurrentPolyline.Points.Add( IxtadorPoint.Create( lstartX, lstartY, lstartZ ) );
                }
                else if (explodedPoints[k] == 87.35f)
                {
                    // Arc command

                    if (lCurrentPolyline != null)
                    {
                        // Adding current polyline
                        explodedShapesAppender.Add(lCurrentPolyline);

                        lCurrentPolyline = null;
                    }

                    var v3Arc = IxtadorEllipticalArc.Create( lstartX,
                                                         lstartY,
                                                         lstartZ,
                                                         explodedPoints[k + 1],
                                                         explodedPoints[k + 2],
                                                         explodedPoints[k + 3],
                                                         explodedPoints[k + 4],
                                                         explodedPoints[k + 5] );

                    lstartX = lstartX + explodedPoints[k + 6];
                    lstartY = lstartY + explodedPoints[k + 7];
                    lstartZ = lstartZ + explodedPoints[k + 8];

                    if (v3Arc != null)
                    {
                        // The hatch arc is always split into six equal angular steps plus its
                        // exact end point, giving seven points regardless of the tolerance. Only
                        // MajorAxisLength is used, so the points lie on a circle.
                        var lStep = v3Arc.TotalAngle / 6;

                        double lXX;
                        double lYY;
                        float lZZ = v3Arc.Center.Z;

                        var lPointList = new List<IxtadorPoint>();

                        for (int m = 0;
                             m < 6;
                             m += 1
                        )
                        {
                            lXX = v3Arc.Center.X + v3Arc.MajorAxisLength * Math.Cos(v3Arc.StartAngle + m * lStep);
                            lYY = v3Arc.Center.Y + v3Arc.MajorAxisLength * Math.Sin(v3Arc.StartAngle + m * lStep);

                            lPointList.Add( IxtadorPoint.Create( (float)lXX, (float)lYY, lZZ ) );
                        }

                        lXX = v3Arc.Center.X + v3Arc.MajorAxisLength * Math.Cos(v3Arc.StartAngle + v3Arc.TotalAngle);
                        lYY = v3Arc.Center.Y + v3Arc.MajorAxisLength * Math.Sin(v3Arc.StartAngle + v3Arc.TotalAngle);

                        lPointList.Add( IxtadorPoint.Create( (float)lXX, (float)lYY, lZZ ) );

                        var v3Polyline = (IxtadorPolyline)IxtadorShape.Instantiate( IxtadorShapeType.Polyline );
                        v3Polyline.SetPoints( lPointList );

                        explodedShapesAppender.Add( v3Polyline );
                    }

                    // Arc records are nine floats long: the marker, five arc parameters and three
                    // offsets. The loop already adds 4, so adding 5 here moves k to the start of
                    // the next record. If the record lengths change, both numbers must change
                    // together.
                    k += 5;
                }

                // The start position saved for the next record is updated after every record type,
                // including arcs. The next polyline point therefore connects from the arc's end
                // offset.
                lZeroX = lstartX;
                lZeroY = lstartY;
                lZeroZ = lstartZ;
            }

            // A polyline still open at the end of the stream is flushed here. Without this the
            // last run of points would be lost.
            if (lCurrentPolyline != null)
            {
                // Adding current polyline
                explodedShapesAppender.Add(lCurrentPolyline);
            }
        }

        #endregion
    }
}
