/*
 * Keeps a set of boundary shapes and an ordered list of hatch patterns, and turns them into a
 * fill. GetExtractPattern builds a framework hatch from both lists. Its flat point array then
 * drives the geometry queries: hit tests, distance and bounding box. Adding methods only append to
 * the two lists. Move and rotate act on the boundary shapes. Scale also resizes the pattern gaps.
 * Serialize and Deserialize write and read the same layout: base data, the boundary block, then
 * the pattern block, so both sides must keep that order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using WelveVex.Extension.Algorithm;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.Extension.Util;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.Shapes;

public class Hatch : ShapeBase
{
	/// <summary>
	/// 生成填充參數指定的填充參數列表
	/// Generate filled parameters specified filling parameter list
	/// </summary>
	public ReadOnlyCollection<HatchPattern> HatchPatternList => _listHatchPattern.ToList().AsReadOnly();

	/// <summary>
	/// 參與填充的外部Shape列表
	/// External shape list for filling
	/// </summary>
	public ReadOnlyCollection<ShapeBase> BoundaryShapeList => _listShape.ToList().AsReadOnly();
		
	/// <summary>
	/// Reassigned by CopyShape and appended to by the Add methods and DeserializePatternList; order
	/// is kept and is the order passed to the framework hatch.
	/// </summary>
	private IList<HatchPattern> _listHatchPattern;
		
	private IList<ShapeBase> _listShape;
		
	public Hatch()
	{
		_listHatchPattern = new List<HatchPattern>();
		_listShape = new List<ShapeBase>();
	}

	/// <summary>
	/// Rebuilt from scratch on every call, so each geometry query reflects the current lists. All
	/// boundary shapes go into one loop; a shape whose ToIxtadorShape returns null is dropped from
	/// it. Patterns are converted in list order.
	/// </summary>
	private Ixtador.Framework.Shapes.IxtadorHatch GetExtractPattern()
	{
		Ixtador.Framework.Shapes.IxtadorHatch pattern = Ixtador.Framework.Shapes.IxtadorShape.CreateNew(Ixtador.Framework.Shapes.IxtadorShapeType.Hatch) as Ixtador.Framework.Shapes.IxtadorHatch;
		List<Ixtador.Framework.Shapes.IxtadorShape> loopList = new List<Ixtador.Framework.Shapes.IxtadorShape>();
		foreach (ShapeBase shape in BoundaryShapeList) {
			Ixtador.Framework.Shapes.IxtadorShape ixtadorShape = shape.ToIxtadorShape();
			if (ixtadorShape != null)
				loopList.Add(ixtadorShape);
		}
		pattern.AddLoop(loopList);
		var ixtadorHatchPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
		foreach (WelveVex.ScanDevice.Base.HatchPattern hatchPattern in this._listHatchPattern)
		{
			ixtadorHatchPatternList.Add(hatchPattern.ToIxtadorHatchPattern());
		}
		pattern.HatchPatterns = ixtadorHatchPatternList;
		return pattern;
	}

	/// <summary>
	/// Flat float array that CrossesRectangle, InsideRectangle, ShortestDistanceFromPoint and
	/// Boundary all walk as typed records.
	/// </summary>
	internal float[] GetPointArray()
	{
		return GetExtractPattern().GetPointArray();
	}

	internal List<ShapeBase> ExplodeToPolylines(Ixtador.Framework.Algorithms.ExplodeOption option, float tolerance)
	{
		// 获取扩展图案轮廓线；Acquire extension pattern outline;
		// 按照图元拆分选项拆分轮廓线；Split the outline according to the primitive splitting options;
		// 并以此生成图元列表；Generate primitive list
		var LIST2 = new List<ShapeBase>();
		// Explodes the freshly built framework hatch, then keeps only polyline results, copying
		// each vertex into a Point3D and carrying the closed flag over; any other result type is
		// left out of the returned list.
		var list3 = GetExtractPattern().Explode(option, false, tolerance).ToList();
		for (int i = 0; i < list3.Count; i++)
		{
			Ixtador.Framework.Shapes.IxtadorShape shape = list3[i];
			if (shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline)
			{
				Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)shape;
				IList<Ixtador.Framework.Shapes.IxtadorPoint> vertices = ixtadorPolyline.Vertices;
				List<WelveVex.ScanDevice.Base.Point3D> list4 = new List<WelveVex.ScanDevice.Base.Point3D>();
				for (int j = 0; j < vertices.Count; j++)
				{
					Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint = vertices[j];
					list4.Add(new WelveVex.ScanDevice.Base.Point3D(ixtadorPoint.X, ixtadorPoint.Y, ixtadorPoint.Z));
				}
				Polyline item = new Polyline();
				item.AddPoints(list4);
				item.IsClosed = ixtadorPolyline.Closed;
				LIST2.Add(item);

			}
		}

		return LIST2;
	}

	/// <summary>
	/// 添加自定義填充操作
	/// </summary>
	public void AddHatchPattern(HatchPattern hatchPattern)
	{
		_listHatchPattern.Add(hatchPattern);
	}

	/// <summary>
	/// 添加芯格參數
	/// </summary>
	public void AddHatchPatternLine(float borderGap, HatchLineBorderGapDirection borderGapDirection, float lineGap, float lineAngle, float baseX, float baseY, HatchLineStyle hatchStyle, bool withOffset, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
	{
		// Each Add…Pattern method refuses the VATTI algorithm by throwing before anything is
		// added, so the list never receives a pattern using it through these methods.
		if (algorithm == HatchOffsetAlgorithm.VATTI)
		{
			throw new Exception("HatchPatternLineMustUseOffsetAlgorithmAngular");
		}
		// The pattern is appended after any existing ones; nothing checks gaps or angles for zero
		// or negative values.
		HatchPatternLine hatchPattern = new HatchPatternLine();
		hatchPattern.BorderGap = borderGap;
		hatchPattern.BorderGapDirection = borderGapDirection;
		hatchPattern.LineGap = lineGap;
		hatchPattern.LineAngle = lineAngle;
		hatchPattern.BaseX = baseX;
		hatchPattern.BaseY = baseY;
		hatchPattern.LineStyle = hatchStyle;
		hatchPattern.WithOffset = withOffset;
		hatchPattern.Algorithm = algorithm;
		hatchPattern.CornerStyle = cornerStyle;
		_listHatchPattern.Add(hatchPattern);
	}

	/// <summary>
	/// 添加偏置參數
	/// </summary>
	public void AddHatchPatternOffsetFilling(float offsetGap, HatchOffsetStyle style, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
	{
		if (algorithm == HatchOffsetAlgorithm.VATTI)
		{
			throw new Exception("HatchPatternLineMustUseOffsetAlgorithmAngular");
		}
		var hatchPattern = new HatchPatternOffset();
		hatchPattern.OffsetGap = offsetGap;
		hatchPattern.OffsetStyle = style;
		hatchPattern.Algorithm = algorithm;
		hatchPattern.CornerStyle = cornerStyle;
		_listHatchPattern.Add(hatchPattern);
	}

	/// <summary>
	/// 添加芯中偏置參數
	/// Core bias parameter
	/// </summary>
	public void AddHatchPatternOffsetInOut(float insideOffsetGap, int insideOffsetCount, float outsideOffsetGap, int outsideOffsetCount, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
	{
		if (algorithm == HatchOffsetAlgorithm.VATTI)
		{
			throw new Exception("HatchPatternLineMustUseOffsetAlgorithmAngular");
		}
		var hatchPattern = new HatchPatternOffsetInOut();
		hatchPattern.InsideGap = insideOffsetGap;
		hatchPattern.InsideCount = insideOffsetCount;
		hatchPattern.OutsideGap = outsideOffsetGap;
		hatchPattern.OutsideCount = outsideOffsetCount;
		hatchPattern.Algorithm = algorithm;
		hatchPattern.CornerStyle = cornerStyle;
		_listHatchPattern.Add(hatchPattern);
	}

	/// <summary>
	/// 添加螺旋參數
	/// Add helix parameters
	/// </summary>
	public void AddHatchPatternHelixFilling(float helixGap, HelixStyle style, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
	{
		if (algorithm == HatchOffsetAlgorithm.VATTI)
		{
			throw new Exception("HatchPatternLineMustUseOffsetAlgorithmAngular");
		}
		var hatchPattern = new HatchPatternHelix();
		hatchPattern.HelixGap = helixGap;
		hatchPattern.HelixStyle = style;
		hatchPattern.Algorithm = algorithm;
		hatchPattern.CornerStyle = cornerStyle;
		_listHatchPattern.Add(hatchPattern);
	}

	/// <summary>
	/// 添加參與自定義填充的外部輪廓圖元
	/// Add an external contour shape for custom filling
	/// </summary>
	public void AddShape(ShapeBase shape)
	{
		// The shape is stored as given, not cloned, so later edits to the caller's object also
		// change this hatch.
		_listShape.Add(shape);
	}

	public void AddLine(float startX, float startY, float startZ, float endX, float endY, float endZ)
	{
		var line = new Line();
		line.StartPoint.X = startX;
		line.StartPoint.Y = startY;
		line.StartPoint.Z = startZ;
		line.EndPoint.X = endX;
		line.EndPoint.Y = endY;
		line.EndPoint.Z = endZ;
		_listShape.Add(line);
	}

	public void AddCircle(float centerX, float centerY, float centerZ, float radius)
	{
		var circle = new Circle();
		circle.Center.X = centerX;
		circle.Center.Y = centerY;
		circle.Center.Z = centerZ;
		circle.Radius = radius;
		_listShape.Add(circle);
	}

	public void AddArc(float centerX, float centerY, float centerZ, float radius, float startAngle, float sweepAngle)
	{
		var arc = new Arc();
		arc.Center.X = centerX;
		arc.Center.Y = centerY;
		arc.Center.Z = centerZ;
		arc.Radius = radius;
		arc.StartAngle = startAngle;
		arc.SweepAngle = sweepAngle;
		_listShape.Add(arc);
	}

	public void AddRectangle(float lowerLeftX, float lowerLeftY, float upperRightX, float upperRightY, float angle, float elevation)
	{
		// Corners are added lower-left, lower-right, upper-right, upper-left and the outline is
		// closed, then the whole polyline is rotated by angle about the lower-left corner; all
		// four points share the elevation as Z.
		Polyline polyline = new Polyline();
		Point3D pointLL = new Point3D(lowerLeftX, lowerLeftY, elevation);
		Point3D p2 = new Point3D(upperRightX, lowerLeftY, elevation);
		Point3D p0 = new Point3D(upperRightX, upperRightY, elevation);
		Point3D p4 = new Point3D(lowerLeftX, upperRightY, elevation);
		polyline.Vertices.Add(pointLL);
		polyline.Vertices.Add(p2);
		polyline.Vertices.Add(p0);
		polyline.Vertices.Add(p4);
		polyline.IsClosed = true;
		polyline.Rotate(angle, pointLL.X, pointLL.Y);
		_listShape.Add(polyline);
	}

	public void AddPolyline(IEnumerable<Point3D> vertices)
	{
		// Each point is copied so the caller's points are not shared; the polyline is left open
		// and an empty sequence still adds an empty polyline.
		Polyline item = new Polyline();
		foreach (Point3D current in vertices)
		{
			item.Vertices.Add(new Point3D(current.X, current.Y, current.Z));
		}

		_listShape.Add(item);
	}

	public override ShapeType ShapeType => ShapeType.Hatch;

	/// <summary>
	/// 拷貝一個Shape對象
	/// </summary>
	protected override void CopyShape(ShapeBase sourceShape)
	{
		// Each pattern and boundary shape is cloned, so moving, scaling or editing the copy
		// leaves the source as it is.
		Hatch hatch = (Hatch)sourceShape;
		// The cast throws if the source is not a Hatch, and both lists are replaced rather than
		// merged.
		_listHatchPattern = hatch.HatchPatternList.Select(pattern => pattern.Clone()).ToList();
		_listShape = hatch.BoundaryShapeList.Select(shape => shape.Clone()).ToList();
	}

	/// <summary>
	/// 克隆shape對象
	/// </summary>
	public override ShapeBase Clone()
	{
		var hatch = new Hatch();
		// A new Hatch starts with empty lists, which CopyFrom then fills from this one.
		hatch.CopyFrom(this);
		return hatch;
	}

	/// <summary>
	/// 繪製該Shape對象
	/// </summary>
	public override void Draw(ICanvasDraw graphics)
	{
		graphics.DrawHatch(this);
	}

	public override void Move(float dx, float dy, float dz)
	{
		// The snapshot holds the same shape objects, so moving them moves the hatch; the patterns
		// are not touched.
		ShapeUtil.MoveShapes(BoundaryShapeList, dx, dy, dz);
	}

	public override void Rotate(float angle)
	{
		ShapeUtil.RotateShapes(BoundaryShapeList, angle);
	}

	public override void Rotate(float angle, float refPointX, float refPointY)
	{
		ShapeUtil.RotateShapes(BoundaryShapeList, angle, refPointX, refPointY);
	}

	/// <summary>
	/// 按比例縮放
	/// </summary>
	public override void Scale(float scaleFactor)
	{
		// Boundary shapes are scaled first, then each pattern's distances are multiplied; for
		// example a LineGap of 0.1 with factor 2 becomes 0.2. Counts, angles and styles are left
		// as they are, and pattern types outside the four cases are skipped.
		Hatch hatch = this;
		ShapeUtil.ScaleShapes(BoundaryShapeList, scaleFactor);
		foreach (WelveVex.ScanDevice.Base.HatchPattern current in hatch._listHatchPattern)
		{
			switch (current.Type)
			{
				case WelveVex.ScanDevice.Base.HatchingStyle.Line:
					WelveVex.ScanDevice.Base.HatchPatternLine hatchPatternLine = (WelveVex.ScanDevice.Base.HatchPatternLine)current;
					hatchPatternLine.LineGap *= scaleFactor;
					hatchPatternLine.BorderGap *= scaleFactor;
					hatchPatternLine.BaseX *= scaleFactor;
					hatchPatternLine.BaseY *= scaleFactor;
					break;
				case WelveVex.ScanDevice.Base.HatchingStyle.Offset:
					WelveVex.ScanDevice.Base.HatchPatternOffset hatchPatternOffset = (WelveVex.ScanDevice.Base.HatchPatternOffset)current;
					hatchPatternOffset.OffsetGap *= scaleFactor;
					break;
				case WelveVex.ScanDevice.Base.HatchingStyle.OffsetInOut:
					WelveVex.ScanDevice.Base.HatchPatternOffsetInOut hatchPatternOffsetInOut = (WelveVex.ScanDevice.Base.HatchPatternOffsetInOut)current;
					hatchPatternOffsetInOut.InsideGap *= scaleFactor;
					hatchPatternOffsetInOut.OutsideGap *= scaleFactor;
					break;
				case WelveVex.ScanDevice.Base.HatchingStyle.Helix:
					WelveVex.ScanDevice.Base.HatchPatternHelix hatchPatternHelix = (WelveVex.ScanDevice.Base.HatchPatternHelix)current;
					hatchPatternHelix.HelixGap *= scaleFactor;
					break;
			}
		}
	}

	/// <summary>
	/// 判斷图形是否與矩形相交
	/// </summary>
	public override bool CrossesRectangle(BoundingBox rect)
	{
		// The array is read as records that start with a type code; a move or line-to record is
		// three floats. An arc record uses its seven following floats, and with the extra advance
		// of 7 plus the loop's 3 it spans ten floats in total. The cursor starts at 10000000 on
		// each axis and every record adds its offsets to it.
		float[] array = GetPointArray();
		float startx = 10000000f;
		float starty = 10000000f;
		float endx = 0f;
		float endy = 0f;
		float num4;
		for (long i = 0L; i < array.Length; i += 3)
		{
			// A PointMove record is treated as a drawn segment from the cursor to cursor plus
			// offset and is tested against the rectangle; PointLineTo only shifts the cursor
			// without testing.
			if (array[i] == ShapePointType.PointMove)
			{
				endx = startx + array[i + 1L];
				endy = starty + array[i + 2L];
				if (LineIntersectsRectangle(startx, starty, endx, endy, rect))
				{
					return true;
				}
				startx = endx;
				starty = endy;
			}
			else if (array[i] == ShapePointType.PointLineTo)
			{
				startx = startx + array[i + 1L];
				starty = starty + array[i + 2L];
			}
			else if (array[i] == ShapePointType.PointArcTo)
			{
				// The arc is built from the cursor and four record values before the cursor is
				// advanced by the arc's own end offsets. A null arc is skipped, but the cursor
				// still moves.
				Arc arc = ShapeUtil.CreateArc(startx, starty, array[i + 1L], array[i + 2L], array[i + 3L], array[i + 4L]);
				List<Point3D> list = new List<Point3D>();
				startx = startx + array[i + 5L];
				starty = starty + array[i + 6L];
				if (arc != null)
				{
					// The sweep is split into ten equal steps, giving eleven sample points from
					// start to end angle; the ten chords between them are tested in turn, so an
					// arc that only grazes the rectangle between samples can be missed.
					num4 = arc.SweepAngle / 10f;
					double num5 = arc.Center.X + (double)arc.Radius * Math.Cos(arc.StartAngle);
					double num6 = arc.Center.Y + (double)arc.Radius * Math.Sin(arc.StartAngle);
					list.Add(new Point3D((float)num5, (float)num6, 0f));
					for (int j = 1; j < 10; j++)
					{
						num5 = arc.Center.X + (double)arc.Radius * Math.Cos(arc.StartAngle + (float)j * num4);
						num6 = arc.Center.Y + (double)arc.Radius * Math.Sin(arc.StartAngle + (float)j * num4);
						list.Add(new Point3D((float)num5, (float)num6, 0f));
					}
					num5 = arc.Center.X + (double)arc.Radius * Math.Cos(arc.StartAngle + arc.SweepAngle);
					num6 = arc.Center.Y + (double)arc.Radius * Math.Sin(arc.StartAngle + arc.SweepAngle);
					list.Add(new Point3D((float)num5, (float)num6, 0f));
					for (int k = 1; k < list.Count; k++)
					{
						if (LineIntersectsRectangle(list[k - 1].X, list[k - 1].Y, list[k].X, list[k].Y, rect))
						{
							return true;
						}
					}
				}
				// Together with the loop's own step of 3 this moves past the ten floats of the arc
				// record.
				i += 7L;
			}
		}
		return false;
	}



	/// <summary>
	/// 判斷圖形是否在矩形內部
	/// </summary>
	public override bool InsideRectangle(BoundingBox rect)
	{
		// Uses the same record layout and cursor as CrossesRectangle, but every drawn segment must
		// have both ends inside the rectangle, bounds inclusive, and the first one that does not
		// ends the walk with false.
		float[] array = GetPointArray();
		float startx = 10000000f;
		float starty = 10000000f;
		float endx = 0f;
		float endy = 0f;

		bool startPointIsInside = true;
		bool endPointIsInside = true;

		if (array.Length != 0)
		{
			for (long i = 0L; i < array.Length; i += 3)
			{
				if (array[i] == ShapePointType.PointMove)
				{
					endx = startx + array[i + 1];
					endy = starty + array[i + 2];

					startPointIsInside = false;
					endPointIsInside = false;
					if (startx >= rect.Min.X && startx <= rect.Max.X && starty >= rect.Min.Y && starty <= rect.Max.Y)
					{
						startPointIsInside = true;
					}
					if (endx >= rect.Min.X && endx <= rect.Max.X && endy >= rect.Min.Y && endy <= rect.Max.Y)
					{
						endPointIsInside = true;
					}
					if (!startPointIsInside || !endPointIsInside)
					{
						return false;
					}
					startx = endx;
					starty = endy;
				}
				else if (array[i] == ShapePointType.PointLineTo)
				{
					startx = startx + array[i + 1];
					starty = starty + array[i + 2];
				}
				else if (array[i] == ShapePointType.PointArcTo)
				{
					// For arcs the whole bounding box of the arc must fit in the rectangle; a null
					// arc is not checked and only moves the cursor.
					Arc arc = ShapeUtil.CreateArc(startx, starty, array[i + 1], array[i + 2], array[i + 3], array[i + 4]);
					if (arc != null)
					{
						BoundingBox boundingBox = new BoundingBox();
						arc.Boundary(boundingBox);
						if (!(boundingBox.Min.X >= rect.Min.X && boundingBox.Min.X <= rect.Max.X && boundingBox.Min.Y >= rect.Min.Y && boundingBox.Min.Y <= rect.Max.Y && boundingBox.Max.X >= rect.Min.X && boundingBox.Max.X <= rect.Max.X && boundingBox.Max.Y >= rect.Min.Y && boundingBox.Max.Y <= rect.Max.Y))
						{
							return false;
						}
					}
					startx = startx + array[i + 5];
					starty = starty + array[i + 6];
					i += 7;
				}
			}
			return true;

		}
		// An empty point array counts as not inside, so an empty hatch is never selected by a
		// window.
		return false;
	}

	/// <summary>
	/// 判斷圖形是否與矩形相交，或者在在矩形內部
	/// </summary>
	public override bool CrossesOrInsideRectangle(BoundingBox rect)
	{
		// The crossing test runs first; the containment walk runs only when no segment crosses, so
		// the result is true if either holds.
		Hatch hatch = this;
		if (!hatch.CrossesRectangle(rect))
		{
			return hatch.InsideRectangle(rect);
		}
		return true;
	}

	/// <summary>
	/// 求圖形與點的最短距離
	/// </summary>
	public override float ShortestDistanceFromPoint(Point3D point)
	{
		// Walks the same records but measures only PointMove segments; other record types, line-to
		// included, only shift the cursor or advance three floats. The smallest squared distance
		// is kept and the square root taken once at the end.
		float[] array = GetPointArray();
		float startx = 10000000f;
		float starty = 10000000f;
		float num = point.X;
		float num2 = point.Y;
		float num3 = 1E+15f;
		float num4 = 0f;
		for (long i = 0L; i < array.Length; i += 3)
		{
			if (array[i] == ShapePointType.PointMove)
			{
				float num5 = startx + array[i + 1L];
				float num6 = starty + array[i + 2L];
				float num7 = num5 - startx;
				float num8 = num6 - starty;
				// Dot product of the segment direction with the vector to the point; zero or
				// negative means the point projects before the start, so the distance is to the
				// start point. A zero-length segment also lands here.
				float num9 = num7 * (num - startx) + num8 * (num2 - starty);
				if (num9 <= 0f)
				{
					num4 = (num - startx) * (num - startx) + (num2 - starty) * (num2 - starty);
				}
				else
				{
					float num10 = num7 * num7 + num8 * num8;
					// A dot product at or past the squared length means the projection lies beyond
					// the end, so the end point is used.
					if (num10 <= num9)
					{
						num4 = (num - num5) * (num - num5) + (num2 - num6) * (num2 - num6);
					}
					else
					{
						// Otherwise the projection factor t lies between 0 and 1; for a segment
						// (0,0)-(10,0) and point (5,3), dot is 50, squared length 100, t is 0.5,
						// the foot is (5,0) and the squared distance 9, giving 3.
						float num11 = num9 / num10;
						num4 = (num11 * num7 + startx - num) * (num11 * num7 + startx - num) + (num11 * num8 + starty - num2) * (num11 * num8 + starty - num2);
					}
				}
				if (num4 < num3)
				{
					num3 = num4;
				}
				startx = num5;
				starty = num6;
			}
			else if (array[i] == ShapePointType.PointLineTo)
			{
				startx += array[i + 1L];
				starty += array[i + 2L];
			}
		}
		// With no measured segment the sentinel stays unchanged and the method returns 0 rather
		// than a huge distance.
		if (num3 == 1E+15f)
		{
			num3 = 0f;
		}
		return (float)Math.Sqrt(num3);
	}

	/// <summary>
	/// 求Shape的包围盒
	/// </summary>
	public override bool Boundary(BoundingBox shapeBoundary)
	{
		// The box covers the start and end of every PointMove segment; line-to records only shift
		// the cursor, and arc records add no points.
		float[] array = GetPointArray();
		float startx = 10000000f;
		float starty = 10000000f;
		float endx = 0f;
		float endy = 0f;
		float num = float.MaxValue;
		float num2 = float.MaxValue;
		float num3 = float.MinValue;
		float num4 = float.MinValue;
		bool isEmpty = true;
		for (long i = 0L; i < array.Length; i += 3)
		{
			if (array[i] == ShapePointType.PointMove)
			{
				endx = startx + array[i + 1];
				endy = starty + array[i + 2];
				if (isEmpty)
				{
					isEmpty = false;
				}
				if (startx < num)
				{
					num = startx;
				}
				if (starty < num2)
				{
					num2 = starty;
				}
				if (startx > num3)
				{
					num3 = startx;
				}
				if (starty > num4)
				{
					num4 = starty;
				}
				if (endx < num)
				{
					num = endx;
				}
				if (endy < num2)
				{
					num2 = endy;
				}
				if (endx > num3)
				{
					num3 = endx;
				}
				if (endy > num4)
				{
					num4 = endy;
				}
				startx = endx;
				starty = endy;
			}
			else if (array[i] == ShapePointType.PointLineTo)
			{
				startx += array[i + 1];
				starty += array[i + 2];
			}
		}
		shapeBoundary.Min.X = num;
		shapeBoundary.Min.Y = num2;
		shapeBoundary.Max.X = num3;
		shapeBoundary.Max.Y = num4;
		// When no segment was found the box keeps float.MaxValue minimums and float.MinValue
		// maximums, and false tells the caller not to use it.
		return !isEmpty;
	}

	/// <summary>
	/// 将图形转换为普通图元列表
	/// </summary>
	public override void Explode(IList<ShapeBase> explodedShapeList)
	{
		explodedShapeList.Add(ExplodePolyline());
	}

	/// <summary>
	/// 序列化图形
	/// </summary>
	public override void Serialize(BinaryWriter writer, float serializeVersion)
	{
		// Layout after the base data: a presence flag, a count, then for each non-null shape its
		// type code and its own data. Deserialize reads in exactly this order.
		base.Serialize(writer, serializeVersion);
		if (_listShape == null)
		{
			writer.Write(false);
		}
		else
		{
			writer.Write(true);
			writer.Write(_listShape.Count);
			for (int i = 0; i < _listShape.Count; i++)
			{
				ShapeBase shapeBase = _listShape[i];
				if (shapeBase != null)
				{
					writer.Write((int)shapeBase.ShapeType);
					// The child gets the same version value so its layout matches what its
					// Deserialize will expect.
					shapeBase.Serialize(writer, serializeVersion);
				}
			}
		}
		SerializePatternList(writer, serializeVersion);
	}

	/// <summary>
	/// 反序列化圖形
	/// </summary>
	public override void Deserialize(BinaryReader reader, float deserializeVersion)
	{
		base.Deserialize(reader, deserializeVersion);
		// Shapes are appended to the existing list, so this is meant for a fresh instance; a type
		// code ShapeCreator does not handle yields null and its data is not read.
		if (reader.ReadBoolean())
		{
			int num = reader.ReadInt32();
			for (int i = 0; i < num; i++)
			{
				ShapeBase shapeBase = ShapeCreator.Create((ShapeType)reader.ReadInt32());
				if (shapeBase != null)
				{
					shapeBase.Deserialize(reader, deserializeVersion);
					_listShape.Add(shapeBase);
				}
			}
		}
		DeserializePatternList(reader, deserializeVersion);
	}

	protected void SerializePatternList(BinaryWriter writer, float serializeVersion)
	{
		// Each entry carries its own presence flag, so null patterns are written as a single false
		// and come back as null entries in the same position.
		if (_listHatchPattern == null)
		{
			writer.Write(false);
		}
		else
		{
			writer.Write(true);
			writer.Write(_listHatchPattern.Count);
			for (int i = 0; i < _listHatchPattern.Count; i++)
			{
				if (_listHatchPattern[i] == null)
				{
					writer.Write(false);
					continue;
				}
				writer.Write(true);
				writer.Write((int)_listHatchPattern[i].Type);
				_listHatchPattern[i].Serialize(writer, serializeVersion);
			}
		}
	}

	protected void DeserializePatternList(BinaryReader reader, float deserializeVersion)
	{
		if (reader.ReadBoolean())
		{
			int num = reader.ReadInt32();
			for (int i = 0; i < num; i++)
			{
				if (reader.ReadBoolean())
				{
					// HatchPattern.Create picks the concrete type from the stored style code
					// before its fields are read; entries are appended in stream order, keeping
					// the pattern order that was written.
					WelveVex.ScanDevice.Base.HatchPattern hatchPattern = HatchPattern.Create((WelveVex.ScanDevice.Base.HatchingStyle)reader.ReadInt32());
					hatchPattern.Deserialize(reader, deserializeVersion);
					_listHatchPattern.Add(hatchPattern);
					continue;
				}
				_listHatchPattern.Add(null);
			}
		}
	}
}
