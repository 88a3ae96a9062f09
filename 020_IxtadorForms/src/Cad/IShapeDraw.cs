/*
 * Declares the drawing surface that shapes, actions and custom shapes paint through: primitives,
 * hotspot markers, fills, and shape lists drawn with either the current colour or each shape's own
 * colours. Drawing state (colour, thickness, dash mode, dot size) is set beforehand and can be
 * saved and restored around a change. IShapeDrawCustom lets a host take over drawing for shapes it
 * supports.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad
{
    public interface IShapeDraw
    {
        void DrawDot(float x, float y);
        void DrawDotWithoutStyle(float x, float y);
        /// <summary>
        /// Dot size is given in pixels, while the hotspot sizes below are given in real units, per
        /// their parameter names.
        /// </summary>
        void ChangeDotSize(float dotSizeInPixels);
        void DrawDot(IxtadorDot dot);
        void DrawCircle(float centerX, float centerY, float radius);
        /// <summary>
        /// The minor axis is given as a ratio of the major one, e.g. majorLength 10 with
        /// ratioMinorMajor 0.5 means a minor length of 5.
        /// </summary>
        void DrawEllipticalArc(float centerX,
                               float centerY,
                               float majorLength,
                               float ratioMinorMajor,
                               float axisAngle,
                               float startAngle,
                               float sweepAngle);
        void DrawEllipticalArc(IxtadorEllipticalArc ellipticalArc);
        void DrawHatch(IxtadorHatch hatch);
        void DrawImage(IxtadorImage image);
        void DrawImage(Bitmap bitmap, float x, float y);
        void DrawLine(float x1, float y1, float x2, float y2);
        void DrawLine(IxtadorPoint startPoint, IxtadorPoint endPoint);
        void DrawLine(IxtadorLine line);
        /// <summary>
        /// dashDistance and spaceDistance set the length of each dash and of each gap.
        /// </summary>
        void DrawDashLine(float x1, float y1, float x2, float y2, float dashDistance, float spaceDistance);
        void DrawDashLine(IxtadorPoint startPoint, IxtadorPoint endPoint, float dashDistance, float spaceDistance);
        void DrawDashLine(IxtadorLine line);
        void DrawPath(IxtadorPath path);
        /// <summary>
        /// x and y are parallel arrays, so x[i] and y[i] form vertex i and both need the same
        /// length.
        /// </summary>
        void DrawPolyline(float[] x, float[] y, bool closed);
        void DrawPolyline(IxtadorPolyline polyline);
        void DrawPolyline(IxtadorPoint[] vertices, bool closed);
        /// <summary>
        /// closed comes first in the params overloads because a params array must be the last
        /// parameter.
        /// </summary>
        void DrawPolyline(bool closed, params IxtadorPoint[] vertices);
        void DrawPolyline(bool closed, params float[] vertices);
        void DrawBezierPath(IxtadorBezierPath bezierPath);
        /// <summary>
        /// Four control points give one cubic segment; the array overload takes the control points
        /// as one list.
        /// </summary>
        void DrawBezier(IxtadorPoint controlPoint1, IxtadorPoint controlPoint2, IxtadorPoint controlPoint3, IxtadorPoint controlPoint4);
        void DrawBezier(IxtadorPoint[] controlPointArray);
        void DrawRectangle(IxtadorRectangle rect);
        void DrawRectangle(IxtadorPoint lowerLeftPoint, IxtadorPoint upperRightPoint);
        void DrawRectangle(float minX, float minY, float maxX, float maxY);
        void DrawShapes(IEnumerable<IxtadorShape> shapeList);
        void DrawShapes(IxtadorShape shape);
        /// <summary>
        /// The WithShapeColors forms beside DrawShapes let a caller choose between each shape's own
        /// colours and the colour set through SetDrawingColor.
        /// </summary>
        void DrawShapesWithShapeColors(IEnumerable<IxtadorShape> shapeList);
        void DrawShapesWithShapeColors(IxtadorShape shape);
        void DrawText(string fontFaceName,
                      FontStyle fontStyle,
                      float x,
                      float y,
                      float height,
                      float angle,
                      string text);

        /// <summary>
        /// Colours across these methods are plain ints, like the one SetDrawingColor takes.
        /// </summary>
        void DrawBorder(Control control, int color);
        void DrawDashedRectangle(float minX, float minY, float maxX, float maxY, int borderColor, int backgroundColor);
        void DrawNonDashedRectangle(float minX, float minY, float maxX, float maxY, int borderColor, int backgroundColor);
        void DrawEditableHotspot(float x, float y, float hotspotRealSize, int color);
        void DrawEditableHotspot(IxtadorPoint point, float hotspotRealSize, int color);
        void DrawHotspotArrow(IxtadorPoint point, float direction, float hotspotRealSize, int color);
        void DrawHotspotArrow(float x, float y, float direction, float hotspotRealSize, int color);
        void DrawNonEditableHotspot(float x, float y, float hotspotRealSize, int color);
        void DrawHotspot(float x, float y, float hotspotRealSize, int color);
        void DrawHotspot(IxtadorPoint point, float hotspotRealSize, int color);
        void DrawShape(IxtadorShape shape);
        void FillRectangle(float minX, float minY, float maxX, float maxY);
        void FillPolygon(float[] x, float[] y);
        void FillPolygon(IxtadorPolyline polyline);
        void FillPolygon(params IxtadorPoint[] vertices);
        void FillRegion(IEnumerable<IxtadorPoint[]> contourCollection);
        void SetDrawingColor(int drawingColor);
        void SetLineThickness(float thickness);
        void EnableDashMode();
        void DisableDashMode();
        /// <summary>
        /// SaveLineStyle keeps the colour, thickness and dash mode; RestoreLineStyle puts back the
        /// last saved ones.
        /// </summary>
        void SaveLineStyle();
        void RestoreLineStyle();
        /// <summary>
        /// Allocation and deallocation come as a pair per IxtadorImage, so each allocation should
        /// be released for the same image once it is no longer drawn.
        /// </summary>
        void AllocateResourceForRasterImage(IxtadorImage image);
        void DeallocateResourceForRasterImage(IxtadorImage image);

        float ClippingRectangleTop { get; }
        float ClippingRectangleBottom { get; }
        float ClippingRectangleLeft { get; }
        float ClippingRectangleRight { get; }

        IxtadorPoint ToPixel(float realX, float realY);
        IxtadorPoint ToReal(float pixelX, float pixelY);
        float DistanceToPixel(float realDistance);
        float DistanceToReal(float pixelDistance);
        /// <summary>
        /// A System.Drawing.Drawing2D Matrix is passed alongside the points for transforming them.
        /// </summary>
        void DrawPoints(IEnumerable<IxtadorPoint> pointCollection, Matrix matrix);

    }

    /// <summary>
    /// A host implements this to take over drawing: CustomDrawSupported answers per shape, and both
    /// draw methods receive the drawing mode and the IShapeDraw to paint with.
    /// </summary>
    public interface IShapeDrawCustom
    {
        bool CustomDrawSupported(IxtadorShape shape);
        void DrawShapeWithShapeColors(IxtadorShape shape, Enums.CanvasDrawingMode drawingMode, IShapeDraw graphics);
        void DrawShape(IxtadorShape shape, Enums.CanvasDrawingMode drawingMode, IShapeDraw graphics);
    }
}
