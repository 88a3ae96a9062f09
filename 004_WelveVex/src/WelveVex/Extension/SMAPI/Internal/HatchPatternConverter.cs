/*
 * Converts hatch pattern settings between the scan device types and the Ixtador framework types,
 * and provides a few plane-geometry helpers for points and angles. Each converter reads the
 * pattern's style, casts the object to the matching concrete type, and builds a new object on the
 * other side. It copies fields one by one and casts enums by their numeric values. Angles are
 * converted to degrees only when going to the framework; the reverse direction copies them
 * unchanged. Styles with no matching case give null rather than throwing.
 */
using System;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Internal
{
	/// <summary>
	/// Geometric helper functions.
	/// </summary>
	internal sealed class GeometryHelper
	{
		/// <summary>
		/// All members are static, so the private constructor keeps callers from creating
		/// instances.
		/// </summary>
		private GeometryHelper()
		{
		}

		/// <summary>
		/// Gets a point on a rotated ellipse.
		/// </summary>
		public static Point3D GetEllipsePoint(float angle, float rotation, float radiusX, float radiusY, Point3D center)
		{
			// Uses the parametric ellipse (radiusX·cos a, radiusY·sin a) rotated by `rotation` and
			// then moved to `center`; both angles are in radians. Example: angle 0, rotation π/2,
			// radii 2 and 1, center (0,0) gives (≈0, 2), so the X radius now points along +Y. Only
			// X and Y are set; Z is not taken from `center`.
			Point3D point = new Point3D();
			point.X = center.X + radiusX * (float)Math.Cos(angle) * (float)Math.Cos(rotation) - radiusY * (float)Math.Sin(angle) * (float)Math.Sin(rotation);
			point.Y = center.Y + radiusX * (float)Math.Cos(angle) * (float)Math.Sin(rotation) + radiusY * (float)Math.Sin(angle) * (float)Math.Cos(rotation);
			return point;
		}

		/// <summary>
		/// Gets a point on a circle.
		/// </summary>
		public static Point3D GetCirclePoint(float angle, float radius, Point3D center)
		{
			// Same as the ellipse with equal radii and no rotation. Example: angle π, radius 3,
			// center (1,1) gives (−2, ≈1).
			Point3D point = new Point3D();
			point.X = center.X + radius * (float)Math.Cos(angle);
			point.Y = center.Y + radius * (float)Math.Sin(angle);
			return point;
		}

		/// <summary>
		/// Gets the angle of a point relative to the origin.
		/// </summary>
		public static double GetAngle(Point3D point)
		{
			// Atan2 returns radians in the range −π to π, measured from the origin rather than
			// from any shape center. (0,1) gives π/2 and (−1,0) gives π; (0,0) gives 0.
			float x = point.X;
			return Math.Atan2(point.Y, x);
		}
	}

	/// <summary>
	/// Converts hatch patterns between the scan device and the framework.
	/// </summary>
	internal static class HatchPatternConverter
	{
		/// <summary>
		/// Returns the input unchanged when both units match or for any pair other than
		/// degrees↔radians. Example: π/2 radians becomes 90 degrees, and 90 degrees becomes about
		/// 1.5707964 radians.
		/// </summary>
		private static float ConvertAngle(AngleUnit from, AngleUnit to, float angle)
		{
			float result = angle;
			if (from != to)
			{
				if (from == AngleUnit.Degrees && to == AngleUnit.Radians)
				{
					result = angle * (float)Math.PI / 180f;
				}
				else if (from == AngleUnit.Radians && to == AngleUnit.Degrees)
				{
					// The multiplication is done in double because Math.PI is double, and the
					// result is then narrowed back to float.
					result = Convert.ToSingle(angle * 180f / Math.PI);
				}
			}
			return result;
		}

		/// <summary>
		/// Extension method on the scan pattern. A null pattern throws on the first property read,
		/// and the result is a new framework object that does not reference the source.
		/// </summary>
		public static Ixtador.Framework.Hatch.HatchPattern ToIxtadorHatchPattern(this WelveVex.ScanDevice.Base.HatchPattern pattern)
		{
			WelveVex.ScanDevice.Base.HatchingStyle hatchingStyle = pattern.HatchingStyle;
			// The style value decides the target type. Each case uses `as`, so the object's
			// runtime type must match its style. A mismatch gives null, and the next property read
			// throws NullReferenceException.
			switch (hatchingStyle)
			{
				case WelveVex.ScanDevice.Base.HatchingStyle.Line:
					WelveVex.ScanDevice.Base.HatchPatternLine scanLine = pattern as WelveVex.ScanDevice.Base.HatchPatternLine;
					Ixtador.Framework.Hatch.HatchPatternLine line = new Ixtador.Framework.Hatch.HatchPatternLine();
					// The framework side has no angle unit, so every angle is normalised to
					// degrees using the source pattern's AngleUnit.
					line.Angle = ConvertAngle(scanLine.AngleUnit, AngleUnit.Degrees, scanLine.Angle);
					line.LineSpacing = scanLine.LineSpacing;
					line.BorderGap = scanLine.BorderGap;
					line.LineExtension = scanLine.LineExtension;
					// Enum casts map by numeric value, so the scan and framework enums must keep
					// identical member values. A gap would silently pick another member or an
					// undefined value.
					line.BorderGapDirection = (Ixtador.Framework.Hatch.HatchLineBorderGapDirection)scanLine.BorderGapDirection;
					line.CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)scanLine.CornerStyle;
					line.LineStyle = (Ixtador.Framework.Hatch.HatchLineStyle)scanLine.LineStyle;
					line.Offset = scanLine.Offset;
					line.Bidirectional = scanLine.Bidirectional;
					line.OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)scanLine.OffsetAlgorithm;
					line.Enabled = scanLine.Enabled;
					line.RepeatCount = scanLine.RepeatCount;
					line.AutoRotate = scanLine.AutoRotate;
					// The rotation and maximum rotation angles use the same AngleUnit as Angle and
					// get the same conversion.
					line.RotationAngle = ConvertAngle(scanLine.AngleUnit, AngleUnit.Degrees, scanLine.RotationAngle);
					line.MaxRotationAngle = ConvertAngle(scanLine.AngleUnit, AngleUnit.Degrees, scanLine.MaxRotationAngle);
					line.PassCount = scanLine.PassCount;
					return line;
				// Offset patterns carry no angles, so their values are copied directly.
				case WelveVex.ScanDevice.Base.HatchingStyle.Offset:
					WelveVex.ScanDevice.Base.HatchPatternOffset scanOffset = pattern as WelveVex.ScanDevice.Base.HatchPatternOffset;
					Ixtador.Framework.Hatch.HatchPatternOffset offset = new Ixtador.Framework.Hatch.HatchPatternOffset();
					offset.Offset = scanOffset.Offset;
					offset.CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)scanOffset.CornerStyle;
					offset.OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)scanOffset.OffsetAlgorithm;
					offset.OffsetStyle = (Ixtador.Framework.Hatch.HatchOffsetStyle)scanOffset.OffsetStyle;
					offset.Enabled = scanOffset.Enabled;
					offset.RepeatCount = scanOffset.RepeatCount;
					return offset;
				// In-out offsets add pitch, loop count and border offset to the common offset
				// fields.
				case WelveVex.ScanDevice.Base.HatchingStyle.OffsetInOut:
					WelveVex.ScanDevice.Base.HatchPatternOffsetInOut scanOffsetInOut = pattern as WelveVex.ScanDevice.Base.HatchPatternOffsetInOut;
					Ixtador.Framework.Hatch.HatchPatternOffsetInOut offsetInOut = new Ixtador.Framework.Hatch.HatchPatternOffsetInOut();
					offsetInOut.Pitch = scanOffsetInOut.Pitch;
					offsetInOut.Offset = scanOffsetInOut.Offset;
					offsetInOut.LoopCount = scanOffsetInOut.LoopCount;
					offsetInOut.BorderOffset = scanOffsetInOut.BorderOffset;
					offsetInOut.CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)scanOffsetInOut.CornerStyle;
					offsetInOut.OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)scanOffsetInOut.OffsetAlgorithm;
					offsetInOut.Enabled = scanOffsetInOut.Enabled;
					offsetInOut.RepeatCount = scanOffsetInOut.RepeatCount;
					return offsetInOut;
				case WelveVex.ScanDevice.Base.HatchingStyle.Helix:
					WelveVex.ScanDevice.Base.HatchPatternHelix scanHelix = pattern as WelveVex.ScanDevice.Base.HatchPatternHelix;
					Ixtador.Framework.Hatch.HatchPatternHelix helix = new Ixtador.Framework.Hatch.HatchPatternHelix();
					helix.Pitch = scanHelix.Pitch;
					helix.CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)scanHelix.CornerStyle;
					helix.OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)scanHelix.OffsetAlgorithm;
					helix.HelixStyle = (Ixtador.Framework.Hatch.HelixStyle)scanHelix.HelixStyle;
					helix.Enabled = scanHelix.Enabled;
					helix.RepeatCount = scanHelix.RepeatCount;
					return helix;
				// Rect-line patterns carry the same field set as Line and use the same degree
				// conversion for all three angles.
				case WelveVex.ScanDevice.Base.HatchingStyle.RectLine:
					WelveVex.ScanDevice.Base.HatchPatternRectLine scanRectLine = pattern as WelveVex.ScanDevice.Base.HatchPatternRectLine;
					Ixtador.Framework.Hatch.HatchPatternRectLine rectLine = new Ixtador.Framework.Hatch.HatchPatternRectLine();
					rectLine.Angle = ConvertAngle(scanRectLine.AngleUnit, AngleUnit.Degrees, scanRectLine.Angle);
					rectLine.LineSpacing = scanRectLine.LineSpacing;
					rectLine.BorderGap = scanRectLine.BorderGap;
					rectLine.LineExtension = scanRectLine.LineExtension;
					rectLine.BorderGapDirection = (Ixtador.Framework.Hatch.HatchLineBorderGapDirection)scanRectLine.BorderGapDirection;
					rectLine.CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)scanRectLine.CornerStyle;
					rectLine.LineStyle = (Ixtador.Framework.Hatch.HatchLineStyle)scanRectLine.LineStyle;
					rectLine.Offset = scanRectLine.Offset;
					rectLine.Bidirectional = scanRectLine.Bidirectional;
					rectLine.OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)scanRectLine.OffsetAlgorithm;
					rectLine.Enabled = scanRectLine.Enabled;
					rectLine.RepeatCount = scanRectLine.RepeatCount;
					rectLine.AutoRotate = scanRectLine.AutoRotate;
					rectLine.RotationAngle = ConvertAngle(scanRectLine.AngleUnit, AngleUnit.Degrees, scanRectLine.RotationAngle);
					rectLine.MaxRotationAngle = ConvertAngle(scanRectLine.AngleUnit, AngleUnit.Degrees, scanRectLine.MaxRotationAngle);
					rectLine.PassCount = scanRectLine.PassCount;
					return rectLine;
				// Any style without a case returns null, so callers must check the result.
				default:
					return null;
			}
		}

		/// <summary>
		/// Not declared as an extension method, so it must be called through the class name. Like
		/// the forward direction, it throws on a null pattern and on a style/type mismatch.
		/// </summary>
		public static WelveVex.ScanDevice.Base.HatchPattern ToScanHatchPattern(Ixtador.Framework.Hatch.HatchPattern pattern)
		{
			Ixtador.Framework.Hatch.HatchingStyle hatchingStyle = pattern.HatchingStyle;
			// Styles without a case here give null.
			switch (hatchingStyle)
			{
				case Ixtador.Framework.Hatch.HatchingStyle.Line:
					Ixtador.Framework.Hatch.HatchPatternLine ixtadorLine = pattern as Ixtador.Framework.Hatch.HatchPatternLine;
					WelveVex.ScanDevice.Base.HatchPatternLine line = new WelveVex.ScanDevice.Base.HatchPatternLine();
					// Angles are copied as stored on the framework side, with no unit conversion
					// and no AngleUnit assignment on the new scan object.
					line.Angle = ixtadorLine.Angle;
					line.LineSpacing = ixtadorLine.LineSpacing;
					line.BorderGap = ixtadorLine.BorderGap;
					line.LineExtension = ixtadorLine.LineExtension;
					line.BorderGapDirection = (WelveVex.ScanDevice.Base.HatchLineBorderGapDirection)ixtadorLine.BorderGapDirection;
					line.CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)ixtadorLine.CornerStyle;
					line.LineStyle = (WelveVex.ScanDevice.Base.HatchLineStyle)ixtadorLine.LineStyle;
					line.Offset = ixtadorLine.Offset;
					line.Bidirectional = ixtadorLine.Bidirectional;
					line.OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)ixtadorLine.OffsetAlgorithm;
					line.Enabled = ixtadorLine.Enabled;
					line.RepeatCount = ixtadorLine.RepeatCount;
					line.AutoRotate = ixtadorLine.AutoRotate;
					// RotationAngle and MaxRotationAngle are copied raw as well.
					line.RotationAngle = ixtadorLine.RotationAngle;
					line.MaxRotationAngle = ixtadorLine.MaxRotationAngle;
					line.PassCount = ixtadorLine.PassCount;
					return line;
				case Ixtador.Framework.Hatch.HatchingStyle.Offset:
					Ixtador.Framework.Hatch.HatchPatternOffset ixtadorOffset = pattern as Ixtador.Framework.Hatch.HatchPatternOffset;
					WelveVex.ScanDevice.Base.HatchPatternOffset offset = new WelveVex.ScanDevice.Base.HatchPatternOffset();
					offset.Offset = ixtadorOffset.Offset;
					offset.CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)ixtadorOffset.CornerStyle;
					offset.OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)ixtadorOffset.OffsetAlgorithm;
					offset.OffsetStyle = (WelveVex.ScanDevice.Base.HatchOffsetStyle)ixtadorOffset.OffsetStyle;
					offset.Enabled = ixtadorOffset.Enabled;
					offset.RepeatCount = ixtadorOffset.RepeatCount;
					return offset;
				case Ixtador.Framework.Hatch.HatchingStyle.OffsetInOut:
					Ixtador.Framework.Hatch.HatchPatternOffsetInOut ixtadorOffsetInOut = pattern as Ixtador.Framework.Hatch.HatchPatternOffsetInOut;
					WelveVex.ScanDevice.Base.HatchPatternOffsetInOut offsetInOut = new WelveVex.ScanDevice.Base.HatchPatternOffsetInOut();
					// The assignment order differs from the forward conversion, but the properties
					// are independent of each other.
					offsetInOut.LoopCount = ixtadorOffsetInOut.LoopCount;
					offsetInOut.Pitch = ixtadorOffsetInOut.Pitch;
					offsetInOut.Offset = ixtadorOffsetInOut.Offset;
					offsetInOut.BorderOffset = ixtadorOffsetInOut.BorderOffset;
					offsetInOut.CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)ixtadorOffsetInOut.CornerStyle;
					offsetInOut.OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)ixtadorOffsetInOut.OffsetAlgorithm;
					offsetInOut.Enabled = ixtadorOffsetInOut.Enabled;
					offsetInOut.RepeatCount = ixtadorOffsetInOut.RepeatCount;
					return offsetInOut;
				case Ixtador.Framework.Hatch.HatchingStyle.Helix:
					Ixtador.Framework.Hatch.HatchPatternHelix ixtadorHelix = pattern as Ixtador.Framework.Hatch.HatchPatternHelix;
					WelveVex.ScanDevice.Base.HatchPatternHelix helix = new WelveVex.ScanDevice.Base.HatchPatternHelix();
					helix.Pitch = ixtadorHelix.Pitch;
					helix.CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)ixtadorHelix.CornerStyle;
					helix.OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)ixtadorHelix.OffsetAlgorithm;
					helix.HelixStyle = (WelveVex.ScanDevice.Base.HelixStyle)ixtadorHelix.HelixStyle;
					helix.Enabled = ixtadorHelix.Enabled;
					helix.RepeatCount = ixtadorHelix.RepeatCount;
					return helix;
				// Same field set as the Line case; only the concrete types differ.
				case Ixtador.Framework.Hatch.HatchingStyle.RectLine:
					Ixtador.Framework.Hatch.HatchPatternRectLine ixtadorRectLine = pattern as Ixtador.Framework.Hatch.HatchPatternRectLine;
					WelveVex.ScanDevice.Base.HatchPatternRectLine rectLine = new WelveVex.ScanDevice.Base.HatchPatternRectLine();
					rectLine.Angle = ixtadorRectLine.Angle;
					rectLine.LineSpacing = ixtadorRectLine.LineSpacing;
					rectLine.BorderGap = ixtadorRectLine.BorderGap;
					rectLine.LineExtension = ixtadorRectLine.LineExtension;
					rectLine.BorderGapDirection = (WelveVex.ScanDevice.Base.HatchLineBorderGapDirection)ixtadorRectLine.BorderGapDirection;
					rectLine.CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)ixtadorRectLine.CornerStyle;
					rectLine.LineStyle = (WelveVex.ScanDevice.Base.HatchLineStyle)ixtadorRectLine.LineStyle;
					rectLine.Offset = ixtadorRectLine.Offset;
					rectLine.Bidirectional = ixtadorRectLine.Bidirectional;
					rectLine.OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)ixtadorRectLine.OffsetAlgorithm;
					rectLine.Enabled = ixtadorRectLine.Enabled;
					rectLine.RepeatCount = ixtadorRectLine.RepeatCount;
					rectLine.AutoRotate = ixtadorRectLine.AutoRotate;
					rectLine.RotationAngle = ixtadorRectLine.RotationAngle;
					rectLine.MaxRotationAngle = ixtadorRectLine.MaxRotationAngle;
					rectLine.PassCount = ixtadorRectLine.PassCount;
					return rectLine;
				default:
					return null;
			}
		}

		/// <summary>
		/// Converts only from the scan device to the framework; there is no reverse barcode
		/// conversion here. It switches on PatternType and follows the same `as`-cast precondition
		/// as the hatch converters.
		/// </summary>
		public static Ixtador.Framework.Barcode.BarcodeHatchPattern ToIxtadorBarcodeHatchPattern(this WelveVex.ScanDevice.BarcodeHatchPattern pattern)
		{
			switch (pattern.PatternType)
			{
				case WelveVex.ScanDevice.BarcodeHatchPatternType.Solid:
					// Solid patterns have no settings to copy, so a fresh framework instance is
					// enough.
					return new Ixtador.Framework.Barcode.SolidBarcodeHatchPattern();
				case WelveVex.ScanDevice.BarcodeHatchPatternType.Helix:
					WelveVex.ScanDevice.HelixBarcodeHatchPattern scanHelix = pattern as WelveVex.ScanDevice.HelixBarcodeHatchPattern;
					Ixtador.Framework.Barcode.HelixBarcodeHatchPattern helix = new Ixtador.Framework.Barcode.HelixBarcodeHatchPattern();
					helix.Pitch = scanHelix.Pitch;
					return helix;
				case WelveVex.ScanDevice.BarcodeHatchPatternType.Line:
					WelveVex.ScanDevice.LineBarcodeHatchPattern scanLine = pattern as WelveVex.ScanDevice.LineBarcodeHatchPattern;
					Ixtador.Framework.Barcode.LineBarcodeHatchPattern line = new Ixtador.Framework.Barcode.LineBarcodeHatchPattern();
					// Unlike the hatch line pattern, the barcode line angle is copied without any
					// unit conversion.
					line.Angle = scanLine.Angle;
					line.LineSpacing = scanLine.LineSpacing;
					line.Offset = scanLine.Offset;
					return line;
				case WelveVex.ScanDevice.BarcodeHatchPatternType.Circle:
					WelveVex.ScanDevice.CircleBarcodeHatchPattern scanCircle = pattern as WelveVex.ScanDevice.CircleBarcodeHatchPattern;
					Ixtador.Framework.Barcode.CircleBarcodeHatchPattern circle = new Ixtador.Framework.Barcode.CircleBarcodeHatchPattern();
					circle.Pitch = scanCircle.Pitch;
					return circle;
				// Dot-circle patterns copy both DotSize and Pitch; the plain circle pattern copies
				// only Pitch.
				case WelveVex.ScanDevice.BarcodeHatchPatternType.DotCircle:
					WelveVex.ScanDevice.DotCircleBarcodeHatchPattern scanDotCircle = pattern as WelveVex.ScanDevice.DotCircleBarcodeHatchPattern;
					Ixtador.Framework.Barcode.DotCircleBarcodeHatchPattern dotCircle = new Ixtador.Framework.Barcode.DotCircleBarcodeHatchPattern();
					dotCircle.DotSize = scanDotCircle.DotSize;
					dotCircle.Pitch = scanDotCircle.Pitch;
					return dotCircle;
				// Pattern types without a case return null.
				default:
					return null;
			}
		}
	}
}
