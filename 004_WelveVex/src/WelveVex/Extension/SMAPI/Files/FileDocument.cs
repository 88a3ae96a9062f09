/*
 * Holds a drawing as an ordered list of layers of scan shapes in one distance unit, and hands the
 * shapes out in layer order as one flat sequence. The bounding-box code walks every shape and
 * widens a lower-left and upper-right corner pair, handling each shape kind in its own way.
 * GetTransformedScannableObject uses that box to build a matrix that fits the drawing into a
 * target box. The matrix and the flattened shape list then go into a ShapeListScannable together
 * with the dot duration and unit. If no valid box is found, the shapes are passed on
 * untransformed.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace WelveVex.Extension.SMAPI.Files
{
	public class FileDocument : IEnumerable<ScanShape>
	{
		DistanceUnit distanceUnit;
		/// <summary>
		/// Layer order here sets the order in which shapes are enumerated and scanned.
		/// </summary>
		List<ScanLayer> layers;

		public FileDocument()
		{
			layers = new List<ScanLayer>();
		}

		public DistanceUnit DistanceUnit
		{
			get { return distanceUnit; }
			set { distanceUnit = value; }
		}

		/// <summary>
		/// Returns the live list, so callers add or remove layers directly rather than through this
		/// class.
		/// </summary>
		public IList<ScanLayer> Layers
		{
			get { return layers; }
		}

		public IEnumerator<ScanShape> GetEnumerator()
		{
			return CreateEnumerable().GetEnumerator();
		}

		/// <summary>
		/// Lazy iterator: shapes are read when enumerated, not copied. Changing Layers or a
		/// ShapeList during enumeration makes the List enumerator throw InvalidOperationException.
		/// </summary>
		public IEnumerable<ScanShape> CreateEnumerable()
		{
			foreach (var layer in Layers)
			{
				foreach (var shape in layer.ShapeList)
					yield return shape;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (this as IEnumerable<ScanShape>).GetEnumerator();
		}

		#region BoundingBox

		static void Compare(IxtadorPoint point, Point3D lowerLeftPoint, Point3D upperRightPoint)
		{
			FileDocument.Compare(point.X, point.Y, lowerLeftPoint, upperRightPoint);
		}

		static void Compare(Point3D point, Point3D lowerLeftPoint, Point3D upperRightPoint)
		{
			FileDocument.Compare(point.X, point.Y, lowerLeftPoint, upperRightPoint);
		}

		/// <summary>
		/// Widens the running box in X and Y only. Starting from +infinity/-infinity, the first
		/// point becomes both corners; a later point (5, -2) lowers Y of the lower-left corner to
		/// -2 if it was higher.
		/// </summary>
		static void Compare(float x, float y, Point3D lowerLeftPoint, Point3D upperRightPoint)
		{
			lowerLeftPoint.X = Math.Min(lowerLeftPoint.X, x);
			lowerLeftPoint.Y = Math.Min(lowerLeftPoint.Y, y);
			upperRightPoint.X = Math.Max(upperRightPoint.X, x);
			upperRightPoint.Y = Math.Max(upperRightPoint.Y, y);
		}

		static bool IsInitialized(Point3D point)
		{
			if (!IsInitialized(point.X))
				return false;
			if (!IsInitialized(point.Y))
				return false;
			return IsInitialized(point.Z);
		}

		/// <summary>
		/// A coordinate counts as set only if it is finite and not NaN, so a corner left at its
		/// infinite start value fails.
		/// </summary>
		static bool IsInitialized(float value)
		{
			if (float.IsInfinity(value))
				return false;
			return float.IsNaN(value) != true;
		}

		/// <summary>
		/// Starts at 25400 and divides by 25.4 when the source is millimeters, then multiplies by
		/// 25.4 when the target is millimeters. Millimeters to inches gives 1000; inches to inches
		/// gives 25400; a source that is neither keeps 25400.
		/// </summary>
		static float GetUnitFactor(DistanceUnit from, DistanceUnit to)
		{
			// From
			var inMils = 25400.0f;
			if (from == DistanceUnit.Inches)
				inMils = 25400.0f;
			else if (from == DistanceUnit.Millimeters)
				inMils /= 25.4f;

			// To
			if (to == DistanceUnit.Millimeters)
				inMils *= 25.4f;

			return inMils;
		}

		[SmapiCppIncluded]
		public bool GetBoundingRectangle(out Point3D lowerLeftPoint, out Point3D upperRightPoint)
		{
			lowerLeftPoint = new Point3D(Single.PositiveInfinity, Single.PositiveInfinity, Single.PositiveInfinity);
			upperRightPoint = new Point3D(Single.NegativeInfinity, Single.NegativeInfinity, Single.NegativeInfinity);

			foreach (var layer in layers)
			{
				foreach (var shape in layer.ShapeList)
					Compare(shape, lowerLeftPoint, upperRightPoint);
			}

			if (IsInitialized(lowerLeftPoint))
			{
				if (IsInitialized(upperRightPoint))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Adds one shape's extent to the box; shape types with no case here are skipped. Circles
		/// use center plus or minus radius. Arcs and text fill a BoundingBox through Boundary, and
		/// its corners are then merged. Hatches recurse into their boundary shapes.
		/// </summary>
		void Compare(ScanShape shape, Point3D lowerLeftPoint, Point3D upperRightPoint)
		{
			switch (shape.ShapeType)
			{
				case ScanShapeType.Dot:
					DotShape dotShape = shape as DotShape;
					Compare(dotShape.X, dotShape.Y, lowerLeftPoint, upperRightPoint);
					break;

				case ScanShapeType.Line:
					LineShape lineShape = shape as LineShape;
					Compare(lineShape.StartPoint, lowerLeftPoint, upperRightPoint);
					Compare(lineShape.EndPoint, lowerLeftPoint, upperRightPoint);
					break;

				case ScanShapeType.Polyline:
					foreach (var point in (shape as PolylineShape).VerticeList)
						Compare(point, lowerLeftPoint, upperRightPoint);
					break;

				case ScanShapeType.Arc:
					ArcShape arcShape = shape as ArcShape;
					var box = new BoundingBox();

					arcShape.Boundary(box);
					Compare(box.LowerLeftPoint, lowerLeftPoint, upperRightPoint);
					Compare(box.UpperRightPoint, lowerLeftPoint, upperRightPoint);
					break;

				case ScanShapeType.Circle:
					CircleShape circleShape = shape as CircleShape;
					Compare(circleShape.CenterPoint.X - circleShape.Radius, circleShape.CenterPoint.Y - circleShape.Radius, lowerLeftPoint, upperRightPoint);
					Compare(circleShape.CenterPoint.X + circleShape.Radius, circleShape.CenterPoint.Y + circleShape.Radius, lowerLeftPoint, upperRightPoint);
					break;

				case ScanShapeType.Text:
					TextShape textShape = shape as TextShape;
					box = new BoundingBox();

					textShape.Boundary(box);
					Compare(box.LowerLeftPoint, lowerLeftPoint, upperRightPoint);
					Compare(box.UpperRightPoint, lowerLeftPoint, upperRightPoint);
					break;

				case ScanShapeType.DynamicText:
					DynamicTextShape dynamicTextShape = shape as DynamicTextShape;
					box = new BoundingBox();

					dynamicTextShape.Boundary(box);
					Compare(box.LowerLeftPoint, lowerLeftPoint, upperRightPoint);
					Compare(box.UpperRightPoint, lowerLeftPoint, upperRightPoint);
					break;

				case ScanShapeType.Hatch:
					foreach (ScanShape s in (shape as HatchShape).BoundaryShapeList)
						Compare(s, lowerLeftPoint, upperRightPoint);

					break;

				case ScanShapeType.DynamicArcText:
					DynamicArcTextShape dynamicArcTextShape = shape as DynamicArcTextShape;
					box = new BoundingBox();

					dynamicArcTextShape.Boundary(box);
					Compare(box.LowerLeftPoint, lowerLeftPoint, upperRightPoint);
					Compare(box.UpperRightPoint, lowerLeftPoint, upperRightPoint);
					break;
			}
		}

		[SmapiCppIncluded]
		public IScannable GetScannableObject(int dotDuration)
		{
			List<ScanShape> shapes = new List<ScanShape>();

			foreach (var layer in Layers)
			{
				foreach (var shape in layer.ShapeList)
					shapes.Add(shape);
			}

			return new Rendering.ShapeListScannable(shapes, new Matrix(), dotDuration, distanceUnit);
		}

		public IScannable GetTransformedScannableObject(Matrix matrix, int dotDuration)
		{
			List<ScanShape> shapes = new List<ScanShape>();

			foreach (var layer in Layers)
			{
				foreach (var shape in layer.ShapeList)
					shapes.Add(shape);
			}

			return new Rendering.ShapeListScannable(shapes, matrix, dotDuration, distanceUnit);
		}

		[SmapiCppIncluded]
		public IScannable GetTransformedScannableObject(DistanceUnit fitBoxUnit, float fitBoxX, float fitBoxY, float fitBoxWidth, float fitBoxHeight, int dotDuration)
		{
			Point3D lowerLeftPoint;
			Point3D upperRightPoint;
            IScannable scannable;
			if (GetBoundingRectangle(out lowerLeftPoint, out upperRightPoint))
			{
				// Create a matrix to work with
				Matrix matrix = new Matrix();

				// Tranform the shapes so we have a new 0,0-point to work with
				float absoluteFileSizeX = upperRightPoint.X - lowerLeftPoint.X;
				float absoluteFileSizeY = upperRightPoint.Y - lowerLeftPoint.Y;

				float fitToPointsFactor = GetUnitFactor(fitBoxUnit, distanceUnit);

				// Each Append step applies after the previous ones, in this order: move the
				// lower-left corner to 0,0, scale, center, offset to fitBoxX/fitBoxY, then unit
				// factor.
				matrix.Translate(-lowerLeftPoint.X, -lowerLeftPoint.Y, MatrixOrder.Append);

				if (((absoluteFileSizeX / fitBoxWidth) < (absoluteFileSizeY / fitBoxHeight)))
				{
					matrix.Scale(fitBoxHeight / absoluteFileSizeY, fitBoxHeight / absoluteFileSizeY, MatrixOrder.Append);
					matrix.Translate((fitBoxWidth - absoluteFileSizeX * fitBoxHeight / absoluteFileSizeY) / 2, 0.0f, MatrixOrder.Append);
				}
				else
				{
					matrix.Scale(fitBoxWidth / absoluteFileSizeX, fitBoxWidth / absoluteFileSizeX, MatrixOrder.Append);
					matrix.Translate(0.0f, (fitBoxHeight - absoluteFileSizeY * fitBoxWidth / absoluteFileSizeX) / 2, MatrixOrder.Append);
				}

				// Move the stuff to fit box coordinates
				matrix.Translate(fitBoxX, fitBoxY, MatrixOrder.Append);

				// Transform to printer units
				matrix.Scale(fitToPointsFactor, fitToPointsFactor, MatrixOrder.Append);

				scannable = GetTransformedScannableObject(matrix, dotDuration);

				return scannable;
			}

			// Matrix is initialized to identity matrix
			scannable = GetScannableObject(dotDuration);

			return scannable;
		}

		#endregion BoundingBox
	}
}
