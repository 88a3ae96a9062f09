/*
 * Lists the shape kinds, from Dot and Line to groups, arrays, text, hatches and port or delay
 * items; None is the zero default. Values are implicit, so inserting a member shifts every later
 * number.
 */
namespace Ixtador.Framework.Shapes
{
	public enum IxtadorShapeType
	{
		None,
		Dot,
		Polyline,
		EllipticalArc,
		Line,
		Image,
		Path,
		BezierPath,
		Spline,
		Group,
		Text,
		PathText,
		Spiral,
		ConstructionLine,
		Logo,
		Barcode,
		Hatch,
		RectangularArray,
		PolarArray,
		SimpleText,
		ThreeDFace,
		HeightMap,
		Delay,
		WaitForIO,
		WritePort,
		DashLine,
		ClipRgn,
		DynamicTag,
		StateTag,
		HatchDot,
		HatchResultLine,
		HatchResultPolyline,
		PolyBezier3,
		Polydoun,
		PathDoun,
		Polytri,
		SpiralContour,
		Polygon,
		Raster,
		Rectangle,
		SuperEllipse,
		Region,
		Dimension,
		Leader,
	}
}
