/*
 * Turns a ScanShapeType value into a new shape object with its default settings, using one switch
 * case per supported type. ScanShapeType.None and any value without a case both produce null.
 * Callers must therefore check the result before using it. The method is virtual, so a subclass
 * can change or extend the mapping.
 */
namespace WelveVex.ScanDevice
{
	public class ShapeCreationFactory
	{
		/// <summary>
		/// Each call returns a new instance; no shape is cached or reused. For example,
		/// ScanShapeType.BezierPath produces a Degree3BezierShape, and DrillShape produces a
		/// DrillShape.
		/// </summary>
		public virtual ScanShape CreateShape(ScanShapeType shapeType)
		{
			ScanShape result = null;
			switch (shapeType)
			{
			case ScanShapeType.None:
				result = null;
				break;
			case ScanShapeType.Dot:
				result = new DotShape();
				break;
			case ScanShapeType.Line:
				result = new LineShape();
				break;
			case ScanShapeType.Arc:
				result = new ArcShape();
				break;
			case ScanShapeType.Circle:
				result = new CircleShape();
				break;
			case ScanShapeType.Polyline:
				result = new PolylineShape();
				break;
			case ScanShapeType.LinearBarcode:
				result = new LinearBarcodeShape();
				break;
			case ScanShapeType.DataMatrix:
				result = new DataMatrixBarcodeShape();
				break;
			case ScanShapeType.QRBarcode:
				result = new QRCodeBarcodeShape();
				break;
			case ScanShapeType.MicroQRBarcode:
				result = new MicroQRCodeBarcodeShape();
				break;
			case ScanShapeType.PdfBarcode:
				result = new PdfBarcodeShape();
				break;
			case ScanShapeType.MacroPDFBarcode:
				result = new MacroPdfBarcodeShape();
				break;
			case ScanShapeType.Hatch:
				result = new HatchShape();
				break;
			case ScanShapeType.Text:
				result = new TextShape();
				break;
			case ScanShapeType.Ellipse:
				result = new EllipseShape();
				break;
			case ScanShapeType.EllipticalArc:
				result = new EllipticalArcShape();
				break;
			case ScanShapeType.BezierPath:
				result = new Degree3BezierShape();
				break;
			case ScanShapeType.DynamicText:
				result = new DynamicTextShape();
				break;
			case ScanShapeType.DynamicArcText:
				result = new DynamicArcTextShape();
				break;
			case ScanShapeType.Spiral:
				result = new SpiralShape();
				break;
			case ScanShapeType.DrillShape:
				result = new DrillShape();
				break;
			case ScanShapeType.RasterImage:
				result = new RasterImageShape();
				break;
			case ScanShapeType.Delay:
				result = new DelayShape();
				break;
			case ScanShapeType.WaitForIO:
				result = new WaitForIOShape();
				break;
			case ScanShapeType.WritePort:
				result = new WritePortShape();
				break;
			case ScanShapeType.DashLine:
				result = new DashLineShape();
				break;
			case ScanShapeType.ArcText:
				result = new ArcTextShape();
				break;
			case ScanShapeType.GroupShape:
				result = new GroupShape();
				break;
			}
			// Stays null for None and for any enum value not listed above.
			return result;
		}
	}
}
