using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;

namespace A
{
    internal sealed class QJC
    {
        internal static IxtadorPoint A(IxtadorEllipticalArc arc)
        {
            return arc.CenterPoint;
        }
    }

    internal sealed class KXD
    {
        internal static void A(IxtadorEllipticalArc arc, IxtadorPoint center)
        {
            arc.CenterPoint = center;
        }
    }

    internal sealed class IKC
    {
        internal static float A(IxtadorEllipticalArc arc)
        {
            return arc.AxisAngle;
        }
    }

    internal sealed class WUD
    {
        internal static void A(IxtadorEllipticalArc arc, float angle)
        {
            arc.AxisAngle = angle;
        }
    }

    internal sealed class SJC
    {
        internal static float A(IxtadorEllipticalArc arc)
        {
            return arc.MajorLength;
        }
    }

    internal sealed class YUD
    {
        internal static void A(IxtadorEllipticalArc arc, float length)
        {
            arc.MajorLength = length;
        }
    }

    internal sealed class RJC
    {
        internal static float A(IxtadorEllipticalArc arc)
        {
            return arc.RatioMinorMajor;
        }
    }

    internal sealed class XUD
    {
        internal static void A(IxtadorEllipticalArc arc, float ratio)
        {
            arc.RatioMinorMajor = ratio;
        }
    }

    internal sealed class FJC
    {
        internal static float A(IxtadorEllipticalArc arc)
        {
            return arc.StartAngle;
        }
    }

    internal sealed class WSD
    {
        internal static void A(IxtadorEllipticalArc arc, float angle)
        {
            arc.StartAngle = angle;
        }
    }

    internal sealed class CHC
    {
        internal static float A(IxtadorEllipticalArc arc)
        {
            return arc.SweepAngle;
        }
    }

    internal sealed class VSD
    {
        internal static void A(IxtadorEllipticalArc arc, float angle)
        {
            arc.SweepAngle = angle;
        }
    }

    internal sealed class RSD
    {
        internal static IShapeManipulator A(IxtadorManipulatorType manipulatorType)
        {
            return ShapeFactory.GetManipulator(manipulatorType);
        }
    }

    internal sealed class VUD
    {
        internal static void A(IxtadorShape shape, IShapeManipulator manipulator)
        {
            shape.Manipulator = manipulator;
        }
    }

    internal sealed class IOD
    {
        internal static IShapeManipulator A(IxtadorShape shape)
        {
            return shape.Manipulator;
        }
    }

    internal sealed class HOD
    {
        internal static IxtadorManipulatorType A(IShapeManipulator manipulator)
        {
            return manipulator.ManipulatorType;
        }
    }

    internal sealed class KS
    {
        internal static IxtadorShape A(IxtadorShapeType shapeType)
        {
            return ShapeFactory.CreateShape(shapeType);
        }
    }

    internal sealed class LKC
    {
        internal static IxtadorShape A(IxtadorShape shape)
        {
            return shape.Clone();
        }
    }

    internal sealed class XR
    {
        internal static IxtadorShapeType A(IxtadorShape shape)
        {
            return shape.ShapeType;
        }
    }

    internal sealed class WKC
    {
        internal static int A(IxtadorShape shape)
        {
            return shape.Id;
        }
    }

    internal sealed class DLC
    {
        internal static void A(IxtadorShape shape, float dx, float dy)
        {
            shape.Move(dx, dy);
        }
    }

    internal sealed class KKC
    {
        internal static void A(IxtadorShape shape, float angle)
        {
            shape.Rotate(angle);
        }
    }

    internal sealed class ELC
    {
        internal static void A(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            shape.Rotate(angle, refPoint);
        }
    }

    internal sealed class KOF
    {
        internal static void A(IxtadorShape shape, float scaleX, float scaleY)
        {
            shape.Scale(scaleX, scaleY);
        }
    }

    internal sealed class TZC
    {
        internal static float A(IxtadorShape shape, IxtadorPoint point)
        {
            return shape.ShortestDistanceFromPoint(point);
        }
    }

    internal sealed class JZD
    {
        internal static bool A(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            return shape.Boundary(shapeBoundary);
        }
    }

    internal sealed class JS
    {
        internal static IxtadorPoint A(IxtadorLine line)
        {
            return line.StartPoint;
        }
    }

    internal sealed class GS
    {
        internal static IxtadorPoint A(IxtadorLine line)
        {
            return line.EndPoint;
        }
    }

    internal sealed class JTD
    {
        internal static void A(IxtadorLine line, IxtadorPoint point)
        {
            line.StartPoint = point;
        }
    }

    internal sealed class ITD
    {
        internal static void A(IxtadorLine line, IxtadorPoint point)
        {
            line.EndPoint = point;
        }
    }

    internal sealed class GKC
    {
        internal static List<IxtadorPoint> A(IxtadorPolyline polyline)
        {
            return polyline.Vertices;
        }
    }

    internal sealed class HZD
    {
        internal static void A(IxtadorPolyline polyline, List<IxtadorPoint> vertices)
        {
            polyline.Vertices = vertices;
        }
    }

    internal sealed class FKC
    {
        internal static bool A(IxtadorPolyline polyline)
        {
            return polyline.Closed;
        }
    }

    internal sealed class PBE
    {
        internal static void A(IxtadorPolyline polyline, bool closed)
        {
            polyline.Closed = closed;
        }
    }

    internal sealed class THE
    {
        internal static PolylineParameter A(IxtadorPolyline polyline, IxtadorPoint point)
        {
            return PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(polyline, point);
        }
    }

    internal sealed class MKF
    {
        internal static IxtadorPoint A(IxtadorPolyline polyline, PolylineParameter parameter)
        {
            return polyline.GetPoint(parameter);
        }
    }

    internal sealed class NKF
    {
        internal static void A(LineEquation lineEquation, IxtadorPolyline polyline, bool findIntersectionOnlyOnShape, IList<PolylineParameter> parameters)
        {
            IntersectionUtil.FindLineIntersectionsWithPolyline(lineEquation, polyline, findIntersectionOnlyOnShape, parameters);
        }
    }

    internal sealed class LKF
    {
        internal static void A(LineEquation lineEquation, IxtadorEllipticalArc arc, bool findIntersectionOnlyOnShape, IList<float> angles)
        {
            IntersectionUtil.FindLineIntersectionsWithEllipticalArc(lineEquation, arc, findIntersectionOnlyOnShape, angles);
        }
    }

    internal sealed class AJF
    {
        internal static void A(LineEquation lineEquation, IxtadorBezierPath bezierPath, bool findIntersectionOnlyOnShape, IList<BezierParameter> parameters)
        {
            IntersectionUtil.FindLineIntersectionsWithBezierPath(lineEquation, bezierPath, findIntersectionOnlyOnShape, parameters);
        }
    }

    internal sealed class IKF
    {
        internal static void A(LineEquation lineEquation, IxtadorPath path, bool findIntersectionOnlyOnShape, IList<PathParameter> parameters)
        {
            IntersectionUtil.FindLineIntersectionsWithPath(lineEquation, path, findIntersectionOnlyOnShape, parameters);
        }
    }

    internal sealed class AKC
    {
        internal static IList<IxtadorPoint> A(IxtadorBezierPath bezierPath)
        {
            return bezierPath.ControlPoints;
        }
    }

    internal sealed class EVD
    {
        internal static IList<BezierConnectionMode> A(IxtadorBezierPath bezierPath)
        {
            return bezierPath.ConnectionModes;
        }
    }

    internal sealed class PIF
    {
        internal static IxtadorPoint A(BezierParameter parameter, IxtadorBezierPath bezierPath)
        {
            return bezierPath.GetPoint(parameter);
        }
    }

    internal sealed class XIF
    {
        internal static BezierParameter A(IxtadorPoint point, IxtadorBezierPath bezierPath)
        {
            return BezierUtil.FindParameterOfPointOnBezierPath(point, bezierPath);
        }
    }

    internal sealed class DSD
    {
        internal static bool A(IxtadorBezierPath bezierPath)
        {
            return BezierUtil.IsBezierClosed(bezierPath);
        }
    }

    internal sealed class APF
    {
        internal static void A(IxtadorBezierPath bezierPath, BezierConnectionMode mode)
        {
            bezierPath.ConnectionModes.Add(mode);
        }
    }

    internal sealed class UKC
    {
        internal static IList<Subpath> A(IxtadorPath path)
        {
            return path.SubpathList;
        }
    }

    internal sealed class VOC
    {
        internal static IxtadorPoint A(IxtadorPath path)
        {
            return path.StartPointOfPath;
        }
    }

    internal sealed class CAE
    {
        internal static void A(IxtadorPath path, IxtadorPoint point)
        {
            path.StartPointOfPath = point;
        }
    }

    internal sealed class TKC
    {
        internal static bool A(IxtadorPath path)
        {
            return path.Closed;
        }
    }

    internal sealed class MHE
    {
        internal static void A(IxtadorPath path, bool closed)
        {
            path.Closed = closed;
        }
    }

    internal sealed class RKC
    {
        internal static IxtadorShape A(IxtadorPath path, int subpathIndex)
        {
            return PathUtil.FindSubShapeOfPath(path, subpathIndex);
        }
    }

    internal sealed class BAE
    {
        internal static void A(IxtadorPath path, IEnumerable<Subpath> subpaths)
        {
            path.AddSubpaths(subpaths);
        }
    }

    internal sealed class SIF
    {
        internal static IxtadorPoint A(IxtadorPath path, PathParameter parameter)
        {
            return path.GetPoint(parameter);
        }
    }

    internal sealed class DKF
    {
        internal static PathParameter A(IxtadorPoint point, IxtadorPath path)
        {
            return PathUtil.FindParameterOfPointOnPath(point, path);
        }
    }

    internal sealed class YOC
    {
        internal static IxtadorShape A(Subpath subpath, IxtadorPoint startPoint)
        {
            return subpath.GetShape(startPoint);
        }
    }

    internal sealed class WOC
    {
        internal static IxtadorPoint A(Subpath subpath)
        {
            return subpath.SubpathEndPoint;
        }
    }

    internal sealed class XZD
    {
        internal static PolylineSubpath A(IEnumerable<IxtadorPoint> vertices)
        {
            return new PolylineSubpath(vertices);
        }
    }

    internal sealed class KMF
    {
        internal static PolylineSubpath A(IxtadorPolyline polyline)
        {
            return new PolylineSubpath(polyline);
        }
    }

    internal sealed class IAE
    {
        internal static BezierSubpath A(IxtadorPoint controlPoint0, IxtadorPoint controlPoint1, IxtadorPoint controlPoint2, IxtadorPoint controlPoint3)
        {
            return new BezierSubpath(controlPoint0, controlPoint1, controlPoint2, controlPoint3);
        }
    }

    internal sealed class QHE
    {
        internal static BezierSubpath A(IxtadorBezierPath bezierPath)
        {
            return new BezierSubpath(bezierPath);
        }
    }

    internal sealed class RHE
    {
        internal static EllipticalArcSubpath A(IxtadorEllipticalArc arc)
        {
            return new EllipticalArcSubpath(arc);
        }
    }

    internal sealed class UZD
    {
        internal static EllipticalArcSubpath A(float startAngle, float sweepAngle, IxtadorPoint center, float arcAxisAngle, float majorLength, float ratioMinorMajor)
        {
            return new EllipticalArcSubpath(startAngle, sweepAngle, center, arcAxisAngle, majorLength, ratioMinorMajor);
        }
    }

    internal sealed class QIF
    {
        internal static int A(ref BezierParameter parameter, BezierParameter other)
        {
            return parameter.CompareTo(other);
        }
    }

    internal sealed class NJC
    {
        internal static int A(ref BezierParameter parameter)
        {
            return parameter.Segment;
        }
    }

    internal sealed class LJC
    {
        internal static double A(ref BezierParameter parameter)
        {
            return parameter.U;
        }
    }

    internal sealed class BJF
    {
        internal static int A(ref PathParameter parameter, PathParameter other)
        {
            return parameter.CompareTo(other);
        }
    }

    internal sealed class KKF
    {
        internal static SubpathType A(ref PathParameter parameter)
        {
            return parameter.SubpathType;
        }
    }

    internal sealed class CKF
    {
        internal static int A(ref PathParameter parameter)
        {
            return parameter.SubpathIndex;
        }
    }

    internal sealed class HKF
    {
        internal static int A(ref PathParameter parameter)
        {
            return parameter.SegmentIndex;
        }
    }

    internal sealed class GKF
    {
        internal static double A(ref PathParameter parameter)
        {
            return parameter.Parameter;
        }
    }

    internal sealed class KJF
    {
        internal static int A(ref PolylineParameter parameter, PolylineParameter other)
        {
            return parameter.CompareTo(other);
        }
    }

    internal sealed class DJC
    {
        internal static int A(ref PolylineParameter parameter)
        {
            return parameter.Segment;
        }
    }

    internal sealed class EW
    {
        internal static IxtadorRectangle A()
        {
            return new IxtadorRectangle();
        }
    }

    internal sealed class AX
    {
        internal static IxtadorRectangle A(float left, float bottom, float right, float top)
        {
            return new IxtadorRectangle(left, bottom, right, top);
        }
    }

    internal sealed class KM
    {
        internal static IxtadorPoint A(IxtadorRectangle rectangle)
        {
            return rectangle.P1;
        }
    }

    internal sealed class LM
    {
        internal static IxtadorPoint A(IxtadorRectangle rectangle)
        {
            return rectangle.P2;
        }
    }

    internal sealed class AW
    {
        internal static float A(IxtadorRectangle rectangle)
        {
            return rectangle.Width;
        }
    }

    internal sealed class ZV
    {
        internal static float A(IxtadorRectangle rectangle)
        {
            return rectangle.Height;
        }
    }

    internal sealed class UL
    {
        internal static bool A(IxtadorRectangle rectangle, float x, float y)
        {
            return rectangle.Contains(x, y);
        }
    }

    internal sealed class RTD
    {
        internal static bool A(IxtadorRectangle rectangle, IxtadorPoint point)
        {
            return rectangle.Contains(point);
        }
    }

    internal sealed class CW
    {
        internal static bool A(IEnumerable<IxtadorShape> shapes, IxtadorRectangle shapeBoundary)
        {
            return ShapeUtil.Boundary(shapes, shapeBoundary);
        }
    }

    internal sealed class SOF
    {
        internal static bool A(IEnumerable<IxtadorShape> shapes, IxtadorPoint lowerLeftCorner)
        {
            return ShapeUtil.BoundaryLowerLeftCorner(shapes, lowerLeftCorner);
        }
    }

    internal sealed class ROF
    {
        internal static bool A(IEnumerable<IxtadorShape> shapes, IxtadorPoint upperRightCorner)
        {
            return ShapeUtil.BoundaryUpperRightCorner(shapes, upperRightCorner);
        }
    }

    internal sealed class MPC
    {
        internal static float A(IxtadorDot dot)
        {
            return dot.X;
        }
    }

    internal sealed class LPC
    {
        internal static float A(IxtadorDot dot)
        {
            return dot.Y;
        }
    }

    internal sealed class ZWD
    {
        internal static void A(IxtadorDot dot, float x)
        {
            dot.X = x;
        }
    }

    internal sealed class YWD
    {
        internal static void A(IxtadorDot dot, float y)
        {
            dot.Y = y;
        }
    }

    internal sealed class IRC
    {
        internal static IxtadorPoint A(IxtadorSpiral spiral)
        {
            return spiral.CenterPoint;
        }
    }

    internal sealed class MRC
    {
        internal static float A(IxtadorSpiral spiral)
        {
            return spiral.Pitch;
        }
    }

    internal sealed class HRC
    {
        internal static float A(IxtadorSpiral spiral)
        {
            return spiral.InnerRadius;
        }
    }

    internal sealed class KRC
    {
        internal static float A(IxtadorSpiral spiral)
        {
            return spiral.OuterRadius;
        }
    }

    internal sealed class PRC
    {
        internal static float A(IxtadorSpiral spiral)
        {
            return spiral.Angle;
        }
    }

    internal sealed class QRC
    {
        internal static bool A(IxtadorSpiral spiral)
        {
            return spiral.Clockwise;
        }
    }

    internal sealed class HSD
    {
        internal static IxtadorPointReadOnly A(IxtadorText text)
        {
            return text.CbnLowerLeft;
        }
    }

    internal sealed class GSD
    {
        internal static IxtadorPointReadOnly A(IxtadorText text)
        {
            return text.CbnUpperRight;
        }
    }

    internal sealed class ISD
    {
        internal static IxtadorPoint A(IxtadorPointReadOnly point)
        {
            return new IxtadorPoint(point);
        }
    }

    internal sealed class URC
    {
        internal static float A(IxtadorPointReadOnly point)
        {
            return point.X;
        }
    }

    internal sealed class SRC
    {
        internal static float A(IxtadorPointReadOnly point)
        {
            return point.Y;
        }
    }

    internal sealed class UPC
    {
        internal static Matrix A(IxtadorText text)
        {
            return text.GetTransformationMatrix();
        }
    }

    internal sealed class NSD
    {
        internal static CursorPosition[] A(IxtadorText text)
        {
            return text.GetCursorPositionData();
        }
    }

    internal sealed class ECD
    {
        internal static float A(ref CursorPosition position)
        {
            return position.StartX;
        }
    }

    internal sealed class UED
    {
        internal static float A(ref CursorPosition position)
        {
            return position.BaselineY;
        }
    }

    internal sealed class VED
    {
        internal static bool A(ref CursorPosition position)
        {
            return position.StartOfNewLine;
        }
    }

    internal sealed class EHC
    {
        internal static bool A(IxtadorHatch hatch)
        {
            return hatch.Associativity;
        }
    }

    internal sealed class JGE
    {
        internal static void A(IxtadorHatch hatch, bool associativity)
        {
            hatch.Associativity = associativity;
        }
    }

    internal sealed class XFE
    {
        internal static IEnumerable<IxtadorShape> A(IxtadorHatch hatch)
        {
            return hatch.BoundaryShapeList;
        }
    }

    internal sealed class IGE
    {
        internal static void A(IxtadorHatch hatch)
        {
            hatch.ClearBoundaryShapes();
        }
    }

    internal sealed class HGE
    {
        internal static void A(IxtadorHatch hatch, IEnumerable<IxtadorShape> shapes)
        {
            hatch.AddBoundaryShapes(shapes);
        }
    }

    internal sealed class MHF
    {
        internal static void A(IxtadorRectangularArray array, IEnumerable<IxtadorShape> shapes)
        {
            array.AddBasicShapes(shapes);
        }
    }

    internal sealed class BIF
    {
        internal static void A(IxtadorPolarArray array, IEnumerable<IxtadorShape> shapes)
        {
            array.AddBasicShapes(shapes);
        }
    }

    internal sealed class POC
    {
        internal static IList<IxtadorShape> A(IxtadorPolarArray array)
        {
            return array.BasicShapeList;
        }
    }

    internal sealed class DT
    {
        internal static int A(CompositeIndex index)
        {
            return index.ShapeIndex;
        }
    }

    internal sealed class CT
    {
        internal static int A(CompositeIndex index)
        {
            return index.LayerIndex;
        }
    }

    internal sealed class BHF
    {
        internal static IxtadorShape A(ShapeArrangeDetails details)
        {
            return details.Shape;
        }
    }

    internal sealed class AHF
    {
        internal static float A(ShapeArrangeDetails details)
        {
            return details.Dx;
        }
    }

    internal sealed class ZGF
    {
        internal static float A(ShapeArrangeDetails details)
        {
            return details.Dy;
        }
    }

    internal sealed class CHF
    {
        internal static ShapeDetailType A(ShapeArrangeDetails details)
        {
            return details.DetailType;
        }
    }

    internal sealed class DLF
    {
        internal static void A(IList<IxtadorShape> shapeList, DistributeStyle distributeStyle, IList<ShapeArrangeDetails> shapeDetails)
        {
            ShapeArrangeUtil.Distribute(shapeList, distributeStyle, shapeDetails);
        }
    }

    internal sealed class ZU
    {
        internal static IFormatProvider A()
        {
            return CultureInfo.InvariantCulture;
        }
    }

    internal sealed class TDB
    {
        internal static string A(ref int value, IFormatProvider provider)
        {
            return value.ToString(provider);
        }
    }

    internal sealed class ODB
    {
        internal static string A(ref float value, string format, IFormatProvider provider)
        {
            return value.ToString(format, provider);
        }
    }

    internal sealed class YEB
    {
        internal static string A(string first, string second, string third)
        {
            return string.Concat(first, second, third);
        }
    }

    internal sealed class QOF
    {
        internal static ShapeExplodeResult A(IxtadorShape shape, ExplodeOption option, bool forceToExplode, float minimumSegmentSize)
        {
            return ShapeExploder.ExplodeShapes(shape, option, forceToExplode, minimumSegmentSize);
        }
    }

    internal sealed class DGF
    {
        internal static IList<IxtadorShape> A(ShapeExplodeResult result)
        {
            return result.ResultShapes;
        }
    }

    internal sealed class TIF
    {
        internal static PolylineSubpath A(IxtadorShape closingLine)
        {
            return new PolylineSubpath((IxtadorPolyline)closingLine);
        }
    }

    internal sealed class ZLC
    {
        internal static BezierConnectionMode A()
        {
            return new BezierConnectionMode();
        }
    }

    internal sealed class LOF
    {
        internal static void A(Matrix transformationMatrix, Matrix inverseTransformationMatrix, float x0, float y0, float x1, float y1)
        {
            TextUtil.UpdateMirrorMatrix(transformationMatrix, inverseTransformationMatrix, x0, y0, x1, y1);
        }
    }

    internal sealed class NOF
    {
        internal static Matrix A(IxtadorText text)
        {
            return text.TransformationMatrix;
        }
    }

    internal sealed class MOF
    {
        internal static Matrix A(IxtadorText text)
        {
            return text.InverseTransformationMatrix;
        }
    }

    internal sealed class POF
    {
        internal static Matrix A(IxtadorPathText pathText)
        {
            return pathText.TransformationMatrix;
        }
    }

    internal sealed class OOF
    {
        internal static Matrix A(IxtadorPathText pathText)
        {
            return pathText.InverseTransformationMatrix;
        }
    }
}
