/*
 * Declares what a canvas must offer for drawing: lines, dots, polylines and filled rectangles,
 * plus whole shapes such as text, barcodes, arcs, circles, hatches and groups, with setters for
 * color and dash mode and a hotspot marker.
 */
using System.Collections.Generic;
using WelveVex.Extension.Shapes;
using WelveVex.ScanDevice.Base;
using System.Drawing;

namespace WelveVex.Extension.Controls.Canvas
{
    /// <summary>
    /// All drawing primitives are defined in this file
    /// </summary>
    public interface ICanvasDraw
	{
		/// <summary>
		/// One overload takes Point3D ends. The other takes only X and Y floats, so it carries no
		/// Z.
		/// </summary>
		void DrawLine(Point3D startPoint, Point3D endPoint);
        void DrawLine(float startPointX, float startPointY, float endPointX, float endPointY);
        void DrawDot(float x, float y, float z);
		void DrawDot(float x, float y, float z, float crossHeight);
		void DrawPolyline(IList<Point3D> verticeList, bool closed);
        void DrawText(HorizontalText text);
        void DrawQRCode(QRCodeBarcode qrcode);
        void DrawDataMatrix(DataMatrixBarcode dataMatrix);
        void DrawShape(ShapeBase shape);
        void DrawShapes(IList<ShapeBase> shapeList);
        void DrawGroup(IList<ShapeBase> shapeList);
        void DrawLinearBarcode(LinearBarcode barcode);
        void DrawArc(Arc arc);
        void DrawCircle(Circle circle);
        void DrawHatch(Hatch hatch);
        void SetColor(Color color);
        /// <summary>
        /// Both rectangle methods share one parameter list: the min and max corner bounds, a fill
        /// Brush and a boundary Color. Only the method name differs.
        /// </summary>
        void DrawNonDashedFilledRectangle(float minX, float minY, float maxX, float maxY, Brush fillBrush, Color boundaryColor);
        void DrawDashedFilledRectangle(float minX, float minY, float maxX, float maxY, Brush fillBrush, Color boundaryColor);
        /// <summary>
        /// EnableDashMode and DisableDashMode take no arguments, so the dash setting must be kept
        /// by the implementing object between calls.
        /// </summary>
        void EnableDashMode();
        void DisableDashMode();

        // Hotspot
        float HotspotRealSize { get; }
        void DrawHotspot(Point3D point, float hotspotSize, Color hotspotColor);
    }
}
