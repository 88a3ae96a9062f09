/*
 * Tests which kind of shape an IxtadorShape is, and checks one numeric property of a shape against
 * a value using an operator; both the property and the operator are picked by strings from
 * ShapeSelectionConstants. Every test first requires a Geometry shape of the expected class, then
 * reads its manipulator type as an IBase_6Values and compares it with one value; anything else
 * gives false or 0. The line matcher reads properties directly from vertices. The barcode matcher
 * takes the first three vertices, finds the centre of the circle through them with
 * IntersectionPoint and measures distances from that centre. ShapeSelectionVM separately holds
 * message and error-log text in a store-backed view model.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMasterDesigner.Framework.Wpf;
using System;

namespace ScanMaster.Customize.ShapeSelection
{
    /// <summary>
    /// Both properties go through the base class's GetFromStore and SetToStore with a lambda that
    /// names the property itself, so there are no backing fields.
    /// </summary>
    class ShapeSelectionVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Assigns through the property setters, so the initial values go into the same store as
        /// later changes.
        /// </summary>
        public ShapeSelectionVM(string message, string errorLog)
        {
            Message = message;
            ErrorLog = errorLog;
        }

        public string Message
        {
            get { return GetFromStore<string>(() => Message); }
            set { SetToStore<string>(() => Message, value); }
        }

        public string ErrorLog
        {
            get { return GetFromStore<string>(() => ErrorLog); }
            set { SetToStore<string>(() => ErrorLog, value); }
        }
    }

    static class ShapeSelectionMath
    {
        #region Shape Type Checkings

        /// <summary>
        /// Returns true only for geometry shapes whose manipulator is the arc manipulator. A geometry
        /// shape of another class returns false. A null shape throws at once.
        /// </summary>
        public static bool IsShapeArc(IxtadorShape shape)
        {
            bool bRV = false;
            if (shape.ShapeType == IxtadorEnums.ShapesType.Geometry)
            {
                // IxtadorEllipticalArc objects serve both this test and IsShapeEllipticalArc; only
                // the manipulator value tells a circular arc from an elliptical one.
                if (shape is IxtadorEllipticalArc && ((IxtadorEnums.IBase_6Values)((IxtadorEllipticalArc)shape).Manipulator.ManipulatorType) == IxtadorEnums.IBase_6Values.IIxtadorArcManipulator)
                {
                    bRV = true;
                }
            }
            return bRV;
        }
        /// <summary>
        /// Barcode and dot share one manipulator value, so this test cannot tell them apart. A
        /// geometry shape of another class returns false.
        /// </summary>
        public static bool IsShapeBarcodeOrDot(IxtadorShape shape)
        {
            bool bRV = false;
            if (shape.ShapeType == IxtadorEnums.ShapesType.Geometry)
            {
                if (shape is IxtadorPolyline && ((IxtadorEnums.IBase_6Values)((IxtadorPolyline)shape).Manipulator.ManipulatorType) == IxtadorEnums.IBase_6Values.IIxtadorBarcodeManipulator)
                {
                    bRV = true;
                }
            }
            return bRV;
        }
        /// <summary>
        /// This test and the ellipse, polyline and rectangle tests below all take IxtadorPolyline
        /// objects and differ only in the manipulator value they require.
        /// </summary>
        public static bool IsShapeBezier(IxtadorShape shape)
        {
            bool bRV = false;
            if (shape.ShapeType == IxtadorEnums.ShapesType.Geometry)
            {
                if (shape is IxtadorPolyline && ((IxtadorEnums.IBase_6Values)((IxtadorPolyline)shape).Manipulator.ManipulatorType) == IxtadorEnums.IBase_6Values.IIxtadorBezierManipulator)
                {
                    bRV = true;
                }
            }
            return bRV;
        }
        public static bool IsShapeEllipse(IxtadorShape shape)
        {
            bool bRV = false;
            if (shape.ShapeType == IxtadorEnums.ShapesType.Geometry)
            {
                if (shape is IxtadorPolyline && ((IxtadorEnums.IBase_6Values)((IxtadorPolyline)shape).Manipulator.ManipulatorType) == IxtadorEnums.IBase_6Values.IIxtadorEllipseManipulator)
                {
                    bRV = true;
                }
            }
            return bRV;
        }
        public static bool IsShapeEllipticalArc(IxtadorShape shape)
        {
            bool bRV = false;
            if (shape.ShapeType == IxtadorEnums.ShapesType.Geometry)
            {
                if (shape is IxtadorEllipticalArc && ((IxtadorEnums.IBase_6Values)((IxtadorEllipticalArc)shape).Manipulator.ManipulatorType) == IxtadorEnums.IBase_6Values.IIxtadorEllipticalArcManipulator)
                {
                    bRV = true;
                }
            }
            return bRV;
        }
        public static bool IsShapePolyline(IxtadorShape shape)
        {
            bool bRV = false;
            if (shape.ShapeType == IxtadorEnums.ShapesType.Geometry)
            {
                if (shape is IxtadorPolyline && ((IxtadorEnums.IBase_6Values)((IxtadorPolyline)shape).Manipulator.ManipulatorType) == IxtadorEnums.IBase_6Values.IIxtadorPolylineManipulator)
                {
                    bRV = true;
                }
            }
            return bRV;
        }
        public static bool IsShapeRectangle(IxtadorShape shape)
        {
            bool bRV = false;
            if (shape.ShapeType == IxtadorEnums.ShapesType.Geometry)
            {
                if (shape is IxtadorPolyline && ((IxtadorEnums.IBase_6Values)((IxtadorPolyline)shape).Manipulator.ManipulatorType) == IxtadorEnums.IBase_6Values.IIxtadorRectManipulator)
                {
                    bRV = true;
                }
            }
            return bRV;
        }
        #endregion

        #region Line Functions

        /// <summary>
        /// Multiplies by 0.0393701, the number of inches in one millimetre, in double precision and
        /// narrows the result to float; 25.4 gives about 1.0 and 0 gives 0.
        /// </summary>
        public static float ConvertMMToInch(float mm)
        {
            try
            {
                return Convert.ToSingle(0.0393701 * mm);
            }
            catch { throw; }
        }

        /// <summary>
        /// Return distance between a point (A) and intersection point of two lines 
        /// </summary>
        public static float DistancePointToLineIntersection(IxtadorPoint sPointA, IxtadorPoint sPointB, IxtadorPoint sPointC)
        {
            // The intersection is the centre of the circle through A, B and C, so the result is
            // that circle's radius. For A(0,0), B(1,1), C(2,0) the centre is (1,0) and the result
            // is 1.
            IxtadorPoint sIntersection = ShapeSelectionMath.IntersectionPoint(sPointA, sPointB, sPointC);

            return Convert.ToSingle(Math.Sqrt(Math.Pow((sIntersection.X - sPointA.X), 2) + Math.Pow((sIntersection.Y - sPointA.Y), 2)));
        }

        /// <summary>
        /// Return distance between intersection point of two lines and center of (A,B) vector.
        /// </summary>
        public static float DistancePointCenterOfVector(IxtadorPoint sPointA, IxtadorPoint sPointB, IxtadorPoint sPointC)
        {
            IxtadorPoint sIntersection = ShapeSelectionMath.IntersectionPoint(sPointA, sPointB, sPointC);
            // This is the midpoint of A and B. For A(0,0), B(1,1), C(2,0) the result is the
            // distance from (0.5,0.5) to the centre (1,0), about 0.707.
            IxtadorPoint sVectorCenter = new IxtadorPoint((sPointA.X + sPointB.X) / 2, (sPointA.Y + sPointB.Y) / 2);

            return Convert.ToSingle(Math.Sqrt(Math.Pow((sIntersection.X - sVectorCenter.X), 2) + Math.Pow((sIntersection.Y - sVectorCenter.Y), 2)));
        }

        /// <summary>
        /// Intersects the perpendicular bisectors of AB and BC, which meet at the point equally far
        /// from A, B and C. All arithmetic is in float, so a horizontal AB or BC, a repeated point,
        /// or three points on one line gives infinite or NaN coordinates instead of an exception.
        /// </summary>
        public static IxtadorPoint IntersectionPoint(IxtadorPoint sPointA, IxtadorPoint sPointB, IxtadorPoint sPointC)
        {
            float slope1 = (sPointB.Y - sPointA.Y) / (sPointB.X - sPointA.X);
            float slope1_90 = -1 / (slope1);
            float center1X = (sPointB.X + sPointA.X) / 2;
            float center1Y = (sPointB.Y + sPointA.Y) / 2;
            // b1 is the y-intercept of AB's perpendicular bisector, the line through AB's midpoint
            // with slope slope1_90.
            float b1 = center1Y - slope1_90 * center1X;

            float slope2 = (sPointC.Y - sPointB.Y) / (sPointC.X - sPointB.X);
            float slope2_90 = -1 / (slope2);
            float center2X = (sPointC.X + sPointB.X) / 2;
            float center2Y = (sPointC.Y + sPointB.Y) / 2;

            // Sets the two bisector equations y = slope * x + intercept equal to each other, with
            // the second intercept written inline as center2Y - slope2_90 * center2X. Trace with
            // A(0,0), B(1,1), C(2,0): slope1_90 = -1, b1 = 1, slope2_90 = 1, so x = (0.5 - 1.5 -
            // 1) / (-2) = 1 and y = -1 * 1 + 1 = 0.
            float intersectionX = (center2Y - slope2_90 * center2X - b1) / (slope1_90 - slope2_90);
            float intersectionY = slope1_90 * intersectionX + b1;

            return new IxtadorPoint(intersectionX, intersectionY);
        }
        #endregion

        #region Shape Property Finders
        /// <summary>
        /// Only Geometry polylines with the line manipulator produce an angle. Every other shape
        /// returns 0, so a result of 0 alone does not show that the shape was a line.
        /// </summary>
        public static float ShapeAngle(IxtadorShape shape)
        {
            float angle = 0;

            if (shape.ShapeType == IxtadorEnums.ShapesType.Geometry)
            {
                if (shape is IxtadorPolyline && ((IxtadorEnums.IBase_6Values)((IxtadorPolyline)shape).Manipulator.ManipulatorType) == IxtadorEnums.IBase_6Values.IIxtadorLineManipulator)
                {
                    // When PolylineUtil.IsReverse reports the line as reversed, the direction runs
                    // from vertex 3 to vertex 1 instead of from 0 to 1, so such a line must have
                    // at least four vertices.
                    if (PolylineUtil.IsReverse((IxtadorPolyline)shape) == false)
                    {
                        angle = ((IxtadorPolyline)shape).Vertices[0].DirectionAngleTo(((IxtadorPolyline)shape).Vertices[1]);
                    }
                    else
                    {
                        angle = ((IxtadorPolyline)shape).Vertices[3].DirectionAngleTo(((IxtadorPolyline)shape).Vertices[1]);
                    }
                }
            }
            return angle;
        }

        public static float ShapeAxisAngle(IxtadorShape shape)
        {
            float angle = 0;
            if (shape.ShapeType == IxtadorEnums.ShapesType.Geometry)
            {
                if (shape is IxtadorEllipticalArc && ((IxtadorEnums.IBase_6Values)((IxtadorEllipticalArc)shape).Manipulator.ManipulatorType) == IxtadorEnums.IBase_6Values.IIxtadorEllipticalArcManipulator)
                {
                    // The result is the product of RatioMinorMajor and MajorLength, so 0.5 and 10
                    // give 5. Shapes that are not elliptical-arc-manipulated keep the initial 0.
                    angle = ((IxtadorEllipticalArc)shape).RatioMinorMajor * ((IxtadorEllipticalArc)shape).MajorLength;
                }
            }

            return angle;
        }
        #endregion

        #region Checking Shape Algorythms

        /// <summary>
        /// Compares one property of a line-manipulator polyline with actualValue. Other shapes
        /// return false without any property being read. Every handled property needs vertices 0
        /// and 1.
        /// </summary>
        public static bool ShapePropertyMatchValue(IxtadorShape shape, string propertyType, float actualValue, string operatorType, float epsilon)
        {
            bool bRV = false;
            if (shape.ShapeType == IxtadorEnums.ShapesType.Geometry)
            {
                if (shape is IxtadorPolyline && ((IxtadorEnums.IBase_6Values)((IxtadorPolyline)shape).Manipulator.ManipulatorType) == IxtadorEnums.IBase_6Values.IIxtadorLineManipulator)
                {
                    // This stays 0 when propertyType matches no case, and the operator switch
                    // still runs on it; an unknown property with ">" and actualValue -1 therefore
                    // returns true.
                    float propertyTypeValue = 0f;

                    switch (propertyType)
                    {
                        case ShapeSelectionConstants.PropertyTypeLocationX:
                            // LocationX and LocationY are the coordinates of vertex 0, the line's
                            // first point.
                            propertyTypeValue = ((IxtadorPolyline)shape).Vertices[0].X;
                            break;
                        case ShapeSelectionConstants.PropertyTypeLocationY:
                            propertyTypeValue = ((IxtadorPolyline)shape).Vertices[0].Y;
                            break;
                        case ShapeSelectionConstants.PropertyTypeWidth:
                            // Computed from the difference of the X coordinates of vertices 0 and
                            // 1. For X values 3 and 4 it gives 1.
                            propertyTypeValue = Convert.ToSingle(Math.Abs(((IxtadorPolyline)shape).Vertices[1].X - ((IxtadorPolyline)shape).Vertices[0].X));
                            break;
                        case ShapeSelectionConstants.PropertyTypeHeight:
                            // This is the vertical extent, so vertices (0,2) and (5,-1) give 3.
                            propertyTypeValue = Convert.ToSingle(Math.Abs(((IxtadorPolyline)shape).Vertices[1].Y - ((IxtadorPolyline)shape).Vertices[0].Y));
                            break;
                        case ShapeSelectionConstants.PropertyTypeLength:
                            // This case takes the distance between vertices 0 and 1 and turns the
                            // compared value from millimetres into inches. Both sides of the
                            // comparison change here.
                            propertyTypeValue = Convert.ToSingle(Math.Sqrt(Math.Pow(((IxtadorPolyline)shape).Vertices[1].X - ((IxtadorPolyline)shape).Vertices[0].X, 2) + Math.Pow(((IxtadorPolyline)shape).Vertices[1].Y - ((IxtadorPolyline)shape).Vertices[0].Y, 2)));
                            // With actualValue 25.4 the compared value becomes about 1.0, so a
                            // line whose end points are 1 apart matches "==" with epsilon 0.001.
                            actualValue = ConvertMMToInch(actualValue);
                            break;
                    }

                    // Any operator outside these five, including the direction and text operators,
                    // leaves bRV false.
                    switch (operatorType)
                    {
                        case ShapeSelectionConstants.OperatorTypeGreaterThan:
                            if (propertyTypeValue > actualValue)
                            {
                                bRV = true;
                            }
                            break;
                        case ShapeSelectionConstants.OperatorTypeGreaterThanEq:
                            if (propertyTypeValue >= actualValue)
                            {
                                bRV = true;
                            }
                            break;
                        case ShapeSelectionConstants.OperatorTypeSmallerThan:
                            if (propertyTypeValue < actualValue)
                            {
                                bRV = true;
                            }
                            break;
                        case ShapeSelectionConstants.OperatorTypeSmallerThanEq:
                            if (propertyTypeValue <= actualValue)
                            {
                                bRV = true;
                            }
                            break;
                        case ShapeSelectionConstants.OperatorTypeEqual:
                            // The difference must be strictly below epsilon, so epsilon 0 never
                            // matches and a difference exactly equal to epsilon does not match.
                            if (Math.Abs(propertyTypeValue - actualValue) < epsilon)
                            {
                                bRV = true;
                            }
                            break;
                    }
                }
            }
            return bRV;
        }

        /// <summary>
        /// Same comparisons for barcode or dot shapes. The first three vertices are read before the
        /// switch only when the shape has at least three vertices.
        /// </summary>
        public static bool ShapePropertyMatchValueBarcode(IxtadorShape shape, string propertyType, float actuelValue, string operatorType, float epsilon)
        {
            bool bRV = false;
            if (shape.ShapeType == IxtadorEnums.ShapesType.Geometry)
            {
                if (shape is IxtadorPolyline && ((IxtadorEnums.IBase_6Values)((IxtadorPolyline)shape).Manipulator.ManipulatorType) == IxtadorEnums.IBase_6Values.IIxtadorBarcodeManipulator)
                {
                    float propertyTypeValue = 0;
                    // The three points are used only by the centre and radius cases; Vertex Count
                    // reads Count directly and works with any number of vertices.
                    IxtadorPoint sPointA = ((IxtadorPolyline)shape).Vertices.Count > 2 ? ((IxtadorPolyline)shape).Vertices[0] : default(IxtadorPoint);
                    IxtadorPoint sPointB = ((IxtadorPolyline)shape).Vertices.Count > 2 ? ((IxtadorPolyline)shape).Vertices[1] : default(IxtadorPoint);
                    IxtadorPoint sPointC = ((IxtadorPolyline)shape).Vertices.Count > 2 ? ((IxtadorPolyline)shape).Vertices[2] : default(IxtadorPoint);
                    switch (propertyType)
                    {
                        // For vertices (0,0), (1,1), (2,0), CenterX is 1 and CenterY is 0; each is
                        // taken from its own IntersectionPoint call.
                        case ShapeSelectionConstants.PropertyTypeCenterX:
                            propertyTypeValue = IntersectionPoint(sPointA, sPointB, sPointC).X;
                            break;
                        case ShapeSelectionConstants.PropertyTypeCenterY:
                            propertyTypeValue = IntersectionPoint(sPointA, sPointB, sPointC).Y;
                            break;
                        // This is the distance from the centre to the midpoint of vertices 0 and
                        // 1, about 0.707 for the same three points, while Radius gives 1.
                        case ShapeSelectionConstants.PropertyTypeRadiusPitch:
                            propertyTypeValue = DistancePointCenterOfVector(sPointA, sPointB, sPointC);
                            break;
                        case ShapeSelectionConstants.PropertyTypeRadius:
                            propertyTypeValue = DistancePointToLineIntersection(sPointA, sPointB, sPointC);
                            break;
                        case ShapeSelectionConstants.PropertyTypeVertexCount:
                            // The count is widened to float, so "==" with epsilon 0.5 and value 12
                            // matches exactly 12 vertices.
                            propertyTypeValue = (((IxtadorPolyline)shape).Vertices.Count);
                            break;
                    }

                    // Uses the same five operators and rules as ShapePropertyMatchValue, but
                    // actuelValue is never converted here, whatever the property.
                    switch (operatorType)
                    {
                        case ShapeSelectionConstants.OperatorTypeGreaterThan:
                            if (propertyTypeValue > actuelValue)
                            {
                                bRV = true;
                            }
                            break;
                        case ShapeSelectionConstants.OperatorTypeGreaterThanEq:
                            if (propertyTypeValue >= actuelValue)
                            {
                                bRV = true;
                            }
                            break;
                        case ShapeSelectionConstants.OperatorTypeSmallerThan:
                            if (propertyTypeValue < actuelValue)
                            {
                                bRV = true;
                            }
                            break;
                        case ShapeSelectionConstants.OperatorTypeSmallerThanEq:
                            if (propertyTypeValue <= actuelValue)
                            {
                                bRV = true;
                            }
                            break;
                        case ShapeSelectionConstants.OperatorTypeEqual:
                            if (Math.Abs(propertyTypeValue - actuelValue) < epsilon)
                            {
                                bRV = true;
                            }
                            break;
                    }
                }
            }
            return bRV;
        }

        #endregion
    }
}
