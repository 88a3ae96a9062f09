using System.IO;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Drill shape marking mode.
    /// </summary>
    [ComVisible(true)]
    public enum DrillShapeMarkingMode
    {
        /// <summary>
        /// Normal trigger and timing mode, as described in GEO
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Jump and drill mode, it shall be used in the places where frequent
        /// jump (or idle) is done in the job, e.g., drilling holes on a PCB.
        /// </summary>
        JumpAndDrill = 1
    }

    /// <summary>
    /// Defines the Scanning Document Data Types
    /// </summary>
    [ComVisible(true)]
    public enum ScanDocumentDataType
    {
        /// <summary>
        /// Api type data
        /// </summary>
        ApiData = 0,
        /// <summary>
        /// Device type independent raw data
        /// </summary>
        DeviceTypeIndependentRawData = 1,
        /// <summary>
        /// Device type specific raw data
        /// </summary>
        DeviceTypeSpecificRawData = 2,
    }

    /// <summary>
    /// This interface declares limited operations to draw
    /// IxtadorShapes on an image.
    /// Implementing this interface makes it possible to
    /// do priview drawing in memory before and while actual
    /// scanning by use of the concrete classes implementing it.
    /// </summary>
    public interface IDraw
    {

        /// <summary>
        /// Draw a line from the given start point to the given end point.
        /// The application should keep the pen jump or pen down status 
        /// between calls of each drawing function. Therefore, the line 
        /// may be disconnected and this function is to draw only one line. 
        /// If a polygon is to be drawed, use function DrawPolyline 
        /// because it sets the pen down when it starts and keeps the pen 
        /// down until the end of it.
        /// </summary>
        /// <param name="startPoint">The start point of the line</param>
        /// <param name="endPoint">The end point of the line</param>
        void DrawLine(Base.Point3D startPoint, Base.Point3D endPoint);

        /// <summary>
        /// Draw a line from the given start point to the given end point.
        /// The application should keep the pen jump or pen down status 
        /// between calls of each drawing function. Therefore, the line 
        /// may be disconnected and this function is to draw only one line. 
        /// If a polygon is to be drawed, use function DrawPolyline 
        /// because it sets the pen down when it starts and keeps the pen 
        /// down until the end of it. This function lets you specify the 
        /// points in 2D coordinate.
        /// </summary>
        /// <param name="startPointX">The X coordinate of the start point of the line</param>
        /// <param name="startPointY">The Y coordinate of the start point of the line</param>
        /// <param name="endPointX">The X coordinate of the end point of the line</param>
        /// <param name="endPointY">The Y coordinate of the end point of the line</param>
        void DrawLine(float startPointX, float startPointY, float endPointX, float endPointY);

        /// <summary>
        /// Draw a dot (Currently only 2D coordinate is supported.)
        /// the given coordinate. Z will be ignored.
        /// </summary>
        /// <param name="x">The X coordinate of the dot</param>
        /// <param name="y">The Y coordinate of the dot</param>
        /// <param name="z">This will be ignored. (Currently not supported)</param>
        void DrawDot(float x, float y, float z);
        
        /// <summary>
        /// Draw a dot (Currently only 2D coordinate is supported.)
        /// the given coordinate. Z and crossHeight will be ignored.
        /// For 3D coordinate, please use another overload of DrawDot
        /// method. This method gives you two dimensional coordinate 
        /// only.
        /// </summary>
        /// <param name="x">The X coordinate of the dot</param>
        /// <param name="y">The Y coordinate of the dot</param>
        /// <param name="z">This will be ignored. (Currently not supported)</param>
        /// <param name="crossHeight">This will be ignored. (Currently not supported)</param>
        void DrawDot(float x, float y, float z, float crossHeight);

        /// <summary>
        /// Draws a poly line. This method sets the pen down when it starts 
        /// and keeps the pen down until the end of operation, so that you
        /// can draw a closed figure at once, on the contrary to DrawLine 
        /// method. This method is useful to draw a closed or incomplete 
        /// polyline, because you could call DashModeOn before calling this
        /// method for disabling dash, or could call DashModeOff for 
        /// eanbling dash.
        /// </summary>
        /// <param name="verticeList">
        /// The list of vertice objects that defines the shape. The first one of
        /// the list gives the start point, and the last one give the end point 
        /// of the polyline.
        /// </param>
        /// <param name="closed">Explicitly definition of the polyline has to be closed</param>
        void DrawPolyline(IList<Base.Point3D> verticeList, bool closed);

        /// <summary>
        /// Draw a shape object on a preview image.
        /// </summary>
        /// <param name="shape">Shape to be drawed on the bitmap.</param>
        void DrawShape(ScanShape shape);

        /// <summary>
        /// Draw a list of shape objects on a preview image.
        /// </summary>
        /// <param name="shapeList">List of shapes to be drawed on the bitmap.</param>
        void DrawShapes(IList<ScanShape> shapeList);

        /// <summary>
        /// Draw a list of shape objects on a preview image.
        /// </summary>
        /// <param name="shapeList">List of shapes to be drawed on the bitmap.</param>
        void DrawGroup(IList<ScanShape> shapeList);

        /// <summary>
        /// Draw an arc on the default drawing page (can be an image)
        /// Note: Lasing is ON during the drawing.
        /// </summary>
        /// <param name="arc">ArcShape paramaters.</param>
        void DrawArc(ArcShape arc);

        /// <summary>
        /// Draw a circle on the default drawing page.
        /// This method requires the radius of the circle in double type,
        /// therefore if you are to use float variable to give the value,
        /// then it must be casted: circle.Radius = (float)10.0;
        /// </summary>
        /// <param name="circle">CircleShape paramaters.</param>
        void DrawCircle(CircleShape circle);

        /// <summary>
        /// Set the color of the pen. Draw functions that will be called 
        /// after this function is called will be drawn in this color.
        /// The application needs to call this function only when it
        /// needs to change the drawing color.
        /// Note: The color values in HTML colors are inversed to .NET
        /// colors, i.e., ".NET Color.Red" is "#0000FF" in HTML colors.
        /// </summary>
        /// <param name="color">The color of the pen</param>
        /// <remarks>
        /// .NET Color class has KnownColor property which returns 
        /// Color type value. You can use the property to get
        /// commonly used color constant values in .NET Framework.
        /// For example,
        /// <code>SetColor(Color.Red)</code>
        /// sets the current drawing color to Red.
        /// </remarks>
        void SetColor(Color color);

        /// <summary>
        /// Draws a filled rectangle using the specified color.
        /// </summary>
        /// <param name="minX">X coordinate of the top left corner of the rectangle</param>
        /// <param name="minY">Y coordinate of the top left corner of the rectangle</param>
        /// <param name="maxX">X coordinate of the bottom right corner of the rectangle</param>
        /// <param name="maxY">Y coordinate of the bottom right corner of the rectangle</param>
        /// <param name="fillBrush">fill brush used to fill rectangle</param>
        /// <param name="boundaryColor">boundary color used to draw a boundary of the rectangle</param>
        void DrawNonDashedFilledRectangle(float minX, float minY, float maxX, float maxY, Brush fillBrush, Color boundaryColor);

        /// <summary>
        /// Draws a filled polygon that is specified in the given list of vertices.
        /// The last vertex is connected to the first vertex by a straight line.
        /// When both dash and fill modes are ON, the vertices for filling region will be 
        /// created first, then followed by the boundary using dashin.
        /// </summary>
        /// <param name="verticeList">A list of vertices</param>
        /// <param name="fillBrush">fill brush used to fill polygon</param>
        void DrawFilledRectangle(IList<Base.Point3D> verticeList, Brush fillBrush);

        /// <summary>
        /// Draws a filled rectangle using dashed or dotted lines. Dash mode is used.
        /// </summary>
        /// <param name="minX">X coordinate of the top left corner of the rectangle</param>
        /// <param name="minY">Y coordinate of the top left corner of the rectangle</param>
        /// <param name="maxX">X coordinate of the bottom right corner of the rectangle</param>
        /// <param name="maxY">Y coordinate of the bottom right corner of the rectangle</param>
        /// <param name="fillBrush">fill brush used to fill rectangle</param>
        /// <param name="boundaryColor">boundary color used to draw a boundary of the rectangle</param>
        void DrawDashedFilledRectangle(float minX, float minY, float maxX, float maxY, Brush fillBrush, Color boundaryColor);

        /// <summary>
        /// Request to enable dash mode. Once it is enabled, it stays during drawing process,
        /// and no restoration is needed. If dash mode is enabled, the following methods consider
        /// dash settings (DashingDiagram and DashingOffset) to draw dashed lines: DrawLine,
        /// DrawPolyline, DrawPolygon, DrawNonDashedFilledRectangle, DrawFilledRectangle,
        /// DrawDashedFilledRectangle
        /// </summary>
        void EnableDashMode();

        /// <summary>
        /// Request to disable dash mode. Once it is disabled, it stays during drawing process,
        /// and no restoration is needed. After disabling dash mode, the following methods consider
        /// no dash settings are used in drawing: DrawLine, DrawPolyline, DrawPolygon,
        /// DrawNonDashedFilledRectangle, DrawFilledRectangle, DrawDashedFilledRectangle
        /// </summary>
        void DisableDashMode();

        /// <summary>
        /// Gets the size of the hotspot in the actual unit used when drawing.
        /// </summary>
        float HotspotRealSize { get; }

        /// <summary>
        /// Draws a hotspot as an indicator. This method is useful to draw a little circle (not filled)
        /// as an indicator of a position or so.
        /// </summary>
        /// <param name="point"> is the point of the hotspot.</param>
        /// <param name="hotspotSize">is the size of the hotspot is circle diameter. The real size is computed using the
        /// HotspotRealSize property where its value is used to compute the radious.</param>
        /// <param name="hotspotColor">is the color of the hotspot</param>
        void DrawHotspot(Base.Point3D point, float hotspotSize, Color hotspotColor);

        /// <summary>
        /// Each shape type has its own draw method, so adding a shape type means adding a method
        /// here and in every implementation.
        /// </summary>
        void DrawText(TextShape text);

        /// <summary>
        /// Takes the concrete barcode shape, so implementations can read its module data directly.
        /// </summary>
        void DrawQRCode(QRCodeBarcodeShape qrcode);

        void DrawDataMatrix(DataMatrixBarcodeShape dataMatrix);

        void DrawLinearBarcode(LinearBarcodeShape barcode);

        /// <summary>
        /// Draws a standalone hatch shape, which is separate from the hatch patterns attached to
        /// text.
        /// </summary>
        void DrawHatch(HatchShape hatch);

        void DrawMicroQRCode(MicroQRCodeBarcodeShape microQRcode);

        void DrawPdfBarcode(PdfBarcodeShape pdfBarcodeShape);

        void DrawMacroPdfBarcode(MacroPdfBarcodeShape macroPdfBarcodeShape);

        void DrawEllipse(EllipseShape ellipse);

        void DrawEllipticalArc(EllipticalArcShape ellipticalArc);

        void DrawSpiral(SpiralShape spiral);

        void DrawBezierPath(Degree3BezierShape bezierShape);

        void DrawDynamicText(DynamicTextShape dynamicTextShape);

        void DrawDynamicArcText(DynamicArcTextShape dynamicArcTextShape);

        /// <summary>
        /// Raster images go through their own path, separate from the vector drawing calls.
        /// </summary>
        void DrawRasterImage(RasterImageShape rasterImageShape);

        void DrawDashLine(DashLineShape dashLineShape);

        void DrawDrill(DrillShape drillShape);

        void DrawArcText(ArcTextShape arcTextShape);

        /// <summary>
        /// Covers the SemiT70516Barcode shape type.
        /// </summary>
        void DrawSemiT70516(SemiT70516BarcodeShape semiT70516BarcodeShape);
    }

    /// <summary>
    /// Both methods take a version number so that data written in an older layout can still be
    /// read. Writer and reader must handle fields in the same order for the same version.
    /// </summary>
    public interface IBinarySerializable
    {
        /// <summary>
        /// The version picks the layout that is written; it must match the value the reader later
        /// passes to Deserialize.
        /// </summary>
        void Serialize(BinaryWriter writer, float serializeVersion);

        /// <summary>
        /// Must read fields in exactly the order Serialize wrote them for the given version, or
        /// every field after the first mismatch is read wrongly.
        /// </summary>
        void Deserialize(BinaryReader reader, float deserializeVersion);
    }

    /// <summary>
    /// Defines the common properties of a scan shape.
    /// </summary>
    public interface IScanShape
    {
        /// <summary>
        /// Gets/sets whether the shape is marked.
        /// </summary>
        bool Markable { get; set; }

        /// <summary>
        /// Gets/sets whether the shape is visible.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Gets/sets the color of the shape.
        /// </summary>
        Color Color { get; set; }

        /// <summary>
        /// Gets the customized properties of the shape.
        /// </summary>
        Dictionary<string, IPropertyExtender> CustomizedProperties { get; }

        /// <summary>
        /// Gets/sets the maximum segmentation error.
        /// </summary>
        float MaximumSegmentationError { get; set; }

        /// <summary>
        /// Gets/sets the name of the shape.
        /// </summary>
        string ShapeName { get; set; }

        /// <summary>
        /// Same versioned serialization contract as IBinarySerializable; writer and reader must use
        /// the same field order.
        /// </summary>
        void Serialize(BinaryWriter writer, float serializeVersion);

        /// <summary>
        /// The version passed here selects which layout is expected in the stream.
        /// </summary>
        void Deserialize(BinaryReader reader, float deserializeVersion);
    }

    /// <summary>
    /// Defines the scanning operations. Each ScanShape object  
    /// should implement this interface.
    /// </summary>
    public interface IScanShapeManipulator
    {
        /// <summary>
        /// Gets the shape type.
        /// </summary>
        ScanShapeType ShapeType { get; }

        /// <summary>
        /// Gets the name of the shape type.
        /// </summary>
        string ShapeTypeName { get; }

        /// <summary>
        /// Creates a clon object for the shape.
        /// Every ScanShape objects should be able to clone itself.
        /// </summary>
        /// <returns>The cloned ScanShape object.</returns>
        ScanShape Clone();

        /// <summary>
        /// Moves the shape on the x- and y-axis.
        /// </summary>
        /// <param name="dx">Moving distance along x-axis.</param>
        /// <param name="dy">Moving distance along y-axis.</param>
        void Move(float dx, float dy);

        /// <summary>
        /// Rotates the shape by the attribute angle in clockwise.
        /// </summary>
        /// <param name="angle">Rotation angle in clockwise.</param>
        /// <param name="refPointX">The rotation reference point in real unit.</param>
        /// <param name="refPointY">The rotation reference point in real unit.</param>
        void Rotate(float angle, float refPointX, float refPointY);

        /// <summary>
        /// Rotates the shape by the attribute angle in clockwise,
        /// around the center of its bounding box.
        /// </summary>
        /// <param name="angle">Rotation angle in clockwise.</param>
        void Rotate(float angle);

        /// <summary>
        /// Scales the shape. Horizontal and vertical scale percentage values  
        /// could be give to be applied on the width and height respectively  
        /// of its associated bounding box.
        /// </summary>
        /// <param name="scaleX">Horizontal scala percentage.
        /// A value of 1 will not make any scaling effect. A value of 2  
        /// will result in twice of the size of the original and a value  
        /// of 0.5 will make the shape half.</param>
        /// <param name="scaleY">Vertical scala percentage.
        /// A value of 1 will not make any scaling effect. A value of 2  
        /// will result in twice of the size of the original and a value  
        /// of 0.5 will make the shape half.</param>
        void Scale(float scaleX, float scaleY);

        /// <summary>
        /// Gets the Closest distance to the given point from any point in
        /// this shape.
        /// </summary>
        /// <param name="point">Given point location to which to measure distance from this shape.</param>
        /// <returns>The shouterst distance between the given point and the closest point of the shape.</returns>
        float ShortestDistanceFromPoint(Base.Point3D point);

        /// <summary>
        /// Draws the current shape on a preview image.
        /// </summary>
        /// <param name="graphics"><see cref="WelveVex.ScanDevice.IDraw"/>
        /// Interface where all the drawings will take place. 
        /// </param>
        /// <remarks>
        /// For each attribute of ScanDocument to which it
        /// will apply to, we might have some attribute that 
        /// will not applied to the preview image drawing. 
        /// If this is the case, the overloaded class should
        /// override the virtual method right.
        /// </remarks>
        void Draw(IDraw graphics);


        /// <summary>
        /// Checks if the current shape crosses a rect area.
        /// </summary>
        /// <param name="rect">Area rectangle</param>
        /// <returns>true if the current shape crosses, otherwise false.</returns>
        bool CrossesRectangle(BoundingBox rect);

        /// <summary>
        /// Checks if the current shape is inside a given rectangle.
        /// </summary>
        /// <param name="rect">The Given rectangle.</param>
        /// <returns>true if the current shape is inside, otherwise false.</returns>
        bool InsideRectangle(BoundingBox rect);

        /// <summary>
        /// Checks if the current shape is crossing of inside the given
        /// rectangle.
        /// </summary>
        /// <param name="rect">The Given rectangle.</param>
        /// <returns>true if the current shape crossed of inside, otherwise false.</returns>
        bool CrossesOrInsideRectangle(BoundingBox rect);

        /// <summary>
        /// Takes the bounding box as an argument to be filled in. The bool result indicates whether
        /// a boundary exists.
        /// </summary>
        bool Boundary(BoundingBox shapeBoundary);

        /// <summary>
        /// Adds the component shapes to the caller's list instead of returning a new one.
        /// </summary>
        void Explode(IList<ScanShape> explodedShapeList);

        /// <summary>
        /// The version selects the binary layout that is written.
        /// </summary>
        void Serialize(BinaryWriter writer, float serializeVersion);

        /// <summary>
        /// Must mirror Serialize for the same version.
        /// </summary>
        void Deserialize(BinaryReader reader, float deserializeVersion);
    }

}
