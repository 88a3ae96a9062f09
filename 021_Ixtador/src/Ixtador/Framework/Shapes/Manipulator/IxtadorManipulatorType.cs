namespace Ixtador.Framework.Shapes.Manipulator
{
	/// <summary>
	/// Manipulator kinds. This enum has members that the shape type enum lacks, such as Circle and
	/// Rectangle, so the two cannot be converted by value.
	/// </summary>
	public enum IxtadorManipulatorType
	{
		None,
		Dot,
		Barcode,
		BezierPath,
		Circle,
		CircularArc,
		ConstructionLine,
		Ellipse,
		EllipticalArc,
		SymmetricPolygon,
		Group,
		Hatch,
		Image,
		Line,
		Logo,
		Path,
		PathText,
		Polyline,
		Rectangle,
		Text,
		SimpleText,
		RectangularArray,
		PolarArray,
		Spiral,
		TreeDFace,
		HeightMap,
		Delay,
		WaitForIO,
		WritePort,
		/// <summary>
		/// The kinds EllipseUtil.CreateCircularArc gives a fixed half-turn sweep; no manipulator
		/// here reports them.
		/// </summary>
		ManipulatorNeg,
		ManipulatorRadius,
		/// <summary>
		/// The polylines the object snapper offers a centre point for; no manipulator here
		/// reports it.
		/// </summary>
		GroundManipulator,
		/// <summary>
		/// The arc states the path text tool clamps a picked point to the arc's ends in; no
		/// manipulator here reports them.
		/// </summary>
		StartMoving,
		EndMoving,
		DrillShape,
		CuttererCompensatedShape
	}
}
