/*
 * Builds and draws an overlay of jump segments, the moves between the end of one shape and the
 * start of the next, on top of the shapes in a CAD canvas. DrawOnTopOfShapes drives everything: it
 * reads the ShowJumps setting, and when needsRebuild is set it calls RebuildJumps to refill
 * jumpPoints before drawing. RebuildJumps walks either the selected shapes or the whole shape
 * document, and it threads one shared lastPoint through CollectJumps and its helpers so that each
 * shape is measured against where the previous one ended. Every jump is stored as two consecutive
 * PointF entries and drawn as a red dashed line with an arrowhead at its midpoint. Initialize must
 * run before any drawing, because the collection and arrowhead code dereferences actionReceiver.
 */
namespace A
{
/// <summary>
/// Implements ICustomShape. Of the draw hooks, only DrawOnTopOfShapes draws anything; the others
/// have empty bodies. The overlay exposes no editing action, and its SelectShape returns a
/// ROK-derived value.
/// </summary>
internal class JumpPathOverlay : Ixtador.Forms.Cad.CustomShape.ICustomShape
{
	/// <summary>
	/// Stores the view model and project service, and starts with an empty jump list.
	/// actionReceiver stays unset until Initialize is called.
	/// </summary>
	public JumpPathOverlay(ScanMaster.ViewModel.ScanImageVM mainView, ITwoDScanProjectService mainForm)
	{
		this.mainView = mainView;
		this.mainForm = mainForm;
		this.jumpPoints = new global::System.Collections.Generic.List<global::System.Drawing.PointF>();
		// The starting value of the rebuild flag comes from ROK.A, so whether the first draw
		// rebuilds depends on that value.
		this.needsRebuild = ROK.A(91511) != 0;
	}

	/// <summary>
	/// Gates all drawing in DrawOnTopOfShapes. Its value is read live from the ribbon's
	/// ImageOptimizeEnabled on every draw, so toggling that ribbon setting shows or hides the
	/// overlay without needing a rebuild request.
	/// </summary>
	private bool ShowJumps
	{
		get
		{
			bool result;
			try
			{
				result = this.mainForm.Ribbon2DManager.ImageOptimizeEnabled;
			}
			catch (global::System.Exception ex)
			{
				global::A.QPK.A(ex, this);
				throw;
			}
			return result;
		}
	}

	/// <summary>
	/// Draws a two-stroke arrowhead at the midpoint of the segment (x1,y1)-(x2,y2), not at its end.
	/// Its size is one hotspot pixel converted into real document units, so the arrow keeps a
	/// constant on-screen size at any zoom level.
	/// </summary>
	private void DrawArrowHead(global::Ixtador.Forms.Cad.IShapeDraw draw, float x1, float y1, float x2, float y2)
	{
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		float num = default(float);
		float num2 = default(float);
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint2 = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint3 = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		try
		{
			ixtadorPoint = global::Ixtador.Framework.Util.PointUtil.MidPoint(x1, y1, x2, y2);
			num = global::Ixtador.Framework.Util.PointUtil.DirectionAngleTo(x1, y1, x2, y2);
			// num2 is the arrow length in document units. It comes from converting the
			// environment's HotspotPixelSize through DistanceToReal, which is why this needs
			// actionReceiver to be set by Initialize first.
			num2 = this.actionReceiver.DistanceToReal(this.actionReceiver.Environment.HotspotPixelSize);
			// Both wings start at mid.X - s, where s is num2. One is shifted up by s divided by a
			// ROK value and the other down by the same amount, so before rotation the arrow points
			// along +X with its tip at the midpoint.
			ixtadorPoint2 = new global::Ixtador.Framework.Shapes.IxtadorPoint(ixtadorPoint.X - num2, ixtadorPoint.Y + num2 / ROK.esw(91015));
			ixtadorPoint3 = new global::Ixtador.Framework.Shapes.IxtadorPoint(ixtadorPoint.X - num2, ixtadorPoint.Y - num2 / ROK.esw(91019));
			// Each wing is rotated about the midpoint by the segment's direction angle, which
			// turns the +X arrow to face from (x1,y1) toward (x2,y2).
			ixtadorPoint2.Rotate(num, ixtadorPoint);
			ixtadorPoint3.Rotate(num, ixtadorPoint);
			// Each wing is joined to the midpoint, so the two strokes meet at the tip.
			draw.DrawLine(ixtadorPoint2, ixtadorPoint);
			draw.DrawLine(ixtadorPoint3, ixtadorPoint);
		}
		catch (global::System.Exception ex)
		{
			// The same catch pattern is used throughout the class. The locals are declared before
			// the try so that the catch can hand them to a QPK method together with the exception,
			// and the bare throw rethrows while keeping the original stack trace.
			global::System.Exception ex2 = ex;
			object[] array = new object[ROK.A(91023)];
			array[ROK.A(91027)] = this;
			array[ROK.A(91031)] = draw;
			array[ROK.A(91035)] = x1;
			array[ROK.A(91039)] = y1;
			array[ROK.A(91043)] = x2;
			array[ROK.A(91047)] = y2;
			array[ROK.A(91051)] = ixtadorPoint;
			array[ROK.A(91055)] = num;
			array[ROK.A(91059)] = num2;
			array[ROK.A(91063)] = ixtadorPoint2;
			array[ROK.A(91067)] = ixtadorPoint3;
			global::A.QPK.A(ex2, array);
			throw;
		}
	}

	/// <summary>
	/// Dispatches one shape. When the project's ShowJumpsInsideShapes option is on, the shape's
	/// internal parts are examined; otherwise the shape is treated as a single stroke from its
	/// start point to its end point. lastPoint is updated in place, so the next shape continues
	/// from here.
	/// </summary>
	private void CollectJumps(global::Ixtador.Framework.Shapes.IxtadorShape shape, global::Ixtador.Framework.Shapes.IxtadorPoint lastPoint)
	{
		bool value;
		try
		{
			value = this.mainView.ScanProjectVM.ShowJumpsInsideShapes;
			if (value)
			{
				this.CollectInnerShapeJumps(shape, lastPoint, this.actionReceiver.Document.Units);
			}
			else
			{
				this.CollectShapeJump(shape, lastPoint, this.actionReceiver.Document.Units);
			}
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.B(ex, this, shape, lastPoint);
			throw;
		}
	}

	/// <summary>
	/// ShapeGeometryUtil.GetShapeEndPoints fills the two fresh points with the shape's start and end. When it returns false, the
	/// shape adds no jump and lastPoint is left unchanged.
	/// </summary>
	private void CollectShapeJump(global::Ixtador.Framework.Shapes.IxtadorShape shape, global::Ixtador.Framework.Shapes.IxtadorPoint lastPoint, global::Ixtador.Framework.Unit unit)
	{
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint2 = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		try
		{
			ixtadorPoint = new global::Ixtador.Framework.Shapes.IxtadorPoint();
			ixtadorPoint2 = new global::Ixtador.Framework.Shapes.IxtadorPoint();
			if (ShapeGeometryUtil.GetShapeEndPoints(shape, this.actionReceiver.Document.Units, ixtadorPoint, ixtadorPoint2))
			{
				this.AddJump(ixtadorPoint, ixtadorPoint2, lastPoint);
			}
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.F(ex, this, shape, lastPoint, unit, ixtadorPoint, ixtadorPoint2);
			throw;
		}
	}

	/// <summary>
	/// A shape is collected only when none of the bits in a ROK-supplied mask are set in its
	/// ShapeFlag. Shapes carrying any of those bits add no jumps and leave lastPoint unchanged.
	/// </summary>
	private void CollectVisibleShapeJumps(global::Ixtador.Framework.Shapes.IxtadorShape shape, global::Ixtador.Framework.Shapes.IxtadorPoint lastPoint)
	{
		try
		{
			if ((shape.ShapeFlag & (global::Ixtador.Framework.Shapes.IxtadorShapeFlags)ROK.A(91071)) == 0)
			{
				this.CollectJumps(shape, lastPoint);
			}
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.B(ex, this, shape, lastPoint);
			throw;
		}
	}

	/// <summary>
	/// Recomputes jumpPoints from scratch. A single lastPoint object is shared across all shapes in
	/// enumeration order, so the jump list reflects the order of the collection being walked.
	/// </summary>
	private void RebuildJumps()
	{
		global::Ixtador.Framework.Shapes.IxtadorPoint point = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		global::System.Collections.Generic.IEnumerator<global::Ixtador.Framework.Shapes.IxtadorShape> enumerator = default(global::System.Collections.Generic.IEnumerator<global::Ixtador.Framework.Shapes.IxtadorShape>);
		global::Ixtador.Framework.Shapes.IxtadorShape item = default(global::Ixtador.Framework.Shapes.IxtadorShape);
		global::Ixtador.Framework.Shapes.IxtadorShape item2 = default(global::Ixtador.Framework.Shapes.IxtadorShape);
		try
		{
			// The list is cleared first so that a rebuild never appends to jumps from an earlier
			// pass.
			this.jumpPoints.Clear();
			// This is a fresh point with default coordinates. The first shape's start is compared
			// against it, so the first jump runs from this point.
			point = new global::Ixtador.Framework.Shapes.IxtadorPoint();
			// Once the selection count exceeds a ROK-supplied threshold, only the selected shapes
			// are walked; otherwise every shape in the scan image's ShapeDocument is walked.
			if (ROK.A(91075) < this.mainView.Canvas.SelectedShapes.Count)
			{
				enumerator = this.mainView.Canvas.SelectedShapes.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						item = enumerator.Current;
						this.CollectVisibleShapeJumps(item, point);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			else
			{
				enumerator = this.mainView.ScanImage.ShapeDocument.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						item2 = enumerator.Current;
						this.CollectVisibleShapeJumps(item2, point);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.C(ex, this, point, enumerator, item, item2);
			throw;
		}
	}

	/// <summary>
	/// This is the core rule for recording a jump. When the previous end (lastPoint) is not within
	/// a ROK-supplied tolerance of this stroke's start, the pair lastPoint→start is appended. For
	/// example, with lastPoint (0,0) and a stroke from (10,0) to (20,0), the points (0,0) and
	/// (10,0) are added and lastPoint becomes (20,0); a following stroke that starts at (20,0) then
	/// adds nothing.
	/// </summary>
	private void AddJump(global::Ixtador.Framework.Shapes.IxtadorPoint start, global::Ixtador.Framework.Shapes.IxtadorPoint end, global::Ixtador.Framework.Shapes.IxtadorPoint lastPoint)
	{
		try
		{
			// Each call adds either zero or two entries, so jumpPoints always holds whole pairs,
			// which is what the drawing loop indexes.
			if (!lastPoint.EqualXY(start, ROK.esw(91079)))
			{
				this.jumpPoints.Add(lastPoint.ToPointF());
				this.jumpPoints.Add(start.ToPointF());
			}
			// lastPoint is moved to the stroke's end even when no jump was added, so that the next
			// shape is measured from here.
			lastPoint.Copy(end);
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.E(ex, this, start, end, lastPoint);
			throw;
		}
	}

	/// <summary>
	/// Collects jumps between the shots of a drill shape. The drill points are mapped through the
	/// shape's transformation matrix into document coordinates, and then either each shot is
	/// treated as a single point, or circle or spiral pattern strokes are generated and chained
	/// through AddJump.
	/// </summary>
	private void CollectDrillJumps(global::ScanMaster.Data.Shapes.DrillShape drillShape, global::Ixtador.Framework.Shapes.IxtadorPoint lastPoint, global::Ixtador.Framework.Unit unit)
	{
		global::Ixtador.Framework.Algorithms.PagedList<global::ScanMaster.Data.Shapes.DrillPoint> pagedList = default(global::Ixtador.Framework.Algorithms.PagedList<global::ScanMaster.Data.Shapes.DrillPoint>);
		global::System.Drawing.Drawing2D.Matrix matrix = default(global::System.Drawing.Drawing2D.Matrix);
		global::System.Collections.Generic.IList<global::ScanMaster.Data.Drill.DrillPassRecipe> list = default(global::System.Collections.Generic.IList<global::ScanMaster.Data.Drill.DrillPassRecipe>);
		global::ScanMaster.Data.Drill.DrillPattern drillPattern = default(global::ScanMaster.Data.Drill.DrillPattern);
		bool flag = default(bool);
		int num = default(int);
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		global::System.Collections.Generic.List<global::Ixtador.Framework.Shapes.IxtadorPoint> list2 = default(global::System.Collections.Generic.List<global::Ixtador.Framework.Shapes.IxtadorPoint>);
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint2 = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint3 = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		global::ScanMaster.Data.Drill.CircleDrillPattern circleDrillPattern = default(global::ScanMaster.Data.Drill.CircleDrillPattern);
		global::ScanMaster.Data.Drill.SpiralDrillPattern spiralDrillPattern = default(global::ScanMaster.Data.Drill.SpiralDrillPattern);
		int num2 = default(int);
		try
		{
			pagedList = drillShape.DrillPointList;
			// Nothing happens, and no matrix is created, unless the drill point count exceeds a
			// ROK-supplied threshold.
			if (ROK.A(91083) < pagedList.Count)
			{
				matrix = global::ScanMaster.Data.Util.DrillShapeSupportiveFunctions.GetTransformationMatrix(drillShape);
				list = new global::System.Collections.Generic.List<global::ScanMaster.Data.Drill.DrillPassRecipe>();
				drillPattern = null;
				// The recipe loader fills the pass recipe list and supplies the drill pattern
				// through the ref argument. When it leaves drillPattern null, no jumps are added
				// for this shape.
				global::ScanMaster.PropertyViewer.DrillShapePropertyUtil.UpdatePassRecipeAndDrillPatternWithLoadingDrillRecipe(drillShape, list, ref drillPattern, unit.UnitType);
				if (drillPattern != null)
				{
					// flag is true when the ShowCircleDrillPatternFullContent preference, taken as
					// 0 or 1, equals a ROK value. flag selects the per-point path over the pattern
					// path.
					flag = ((ScanMasterDesigner.Framework.ApplicationPreference.Instance.ShowCircleDrillPatternFullContent ? 1 : 0) == ROK.A(91087));
					// For PointAndShoot, and for one more ROK-selected pattern type, when flag is
					// false it is set from another ROK value. This can force the per-point path
					// whatever the preference says.
					if (!flag && (drillPattern.DrillingType == global::ScanMaster.Data.Drill.DrillPatternType.PointAndShoot || drillPattern.DrillingType == (global::ScanMaster.Data.Drill.DrillPatternType)ROK.A(91091)))
					{
						flag = (ROK.A(91095) != 0);
					}
					if (flag)
					{
						num = ROK.A(91099);
						while (num < pagedList.Count)
						{
							// Transform is applied to a clone, so the point held in the drill list
							// is not the one that gets transformed.
							ixtadorPoint = ((global::Ixtador.Framework.Shapes.IxtadorPoint)pagedList[num]).Clone();
							ixtadorPoint.Transform(matrix);
							// Passing the same point as both start and end makes each shot a
							// zero-length stroke. A jump is added when the shot lies away from the
							// previous end, and lastPoint then moves onto the shot.
							this.AddJump(ixtadorPoint, ixtadorPoint, lastPoint);
							num += ROK.A(91103);
						}
					}
					else
					{
						// Circle and spiral patterns fill list2 with stroke end-point pairs. For
						// any other pattern type list2 stays empty, and the loop below adds
						// nothing.
						list2 = new global::System.Collections.Generic.List<global::Ixtador.Framework.Shapes.IxtadorPoint>();
						if (drillPattern.DrillingType == (global::ScanMaster.Data.Drill.DrillPatternType)ROK.A(91107))
						{
							circleDrillPattern = (global::ScanMaster.Data.Drill.CircleDrillPattern)drillPattern;
							this.CollectCirclePatternPoints(drillShape, circleDrillPattern, matrix, list2);
						}
						else if (drillPattern.DrillingType == (global::ScanMaster.Data.Drill.DrillPatternType)ROK.A(91111))
						{
							spiralDrillPattern = (global::ScanMaster.Data.Drill.SpiralDrillPattern)drillPattern;
							this.CollectSpiralPatternPoints(drillShape, spiralDrillPattern, matrix, list2);
						}
						ixtadorPoint2 = new global::Ixtador.Framework.Shapes.IxtadorPoint();
						ixtadorPoint3 = new global::Ixtador.Framework.Shapes.IxtadorPoint();
						// list2 is read from a ROK start index up to Count minus a ROK value,
						// using a ROK step and offset. Each entry and its partner are passed to
						// AddJump as start and end.
						num2 = ROK.A(91115);
						while (num2 < list2.Count - ROK.A(91127))
						{
							ixtadorPoint2 = list2[num2];
							ixtadorPoint3 = list2[num2 + ROK.A(91119)];
							this.AddJump(ixtadorPoint2, ixtadorPoint3, lastPoint);
							num2 += ROK.A(91123);
						}
					}
				}
				// The matrix is disposed here, inside the branch that created it, after the
				// pattern has been processed or skipped.
				matrix.Dispose();
			}
		}
		catch (global::System.Exception ex)
		{
			global::System.Exception ex2 = ex;
			object[] array = new object[ROK.A(91131)];
			array[ROK.A(91135)] = this;
			array[ROK.A(91139)] = drillShape;
			array[ROK.A(91143)] = lastPoint;
			array[ROK.A(91147)] = unit;
			array[ROK.A(91151)] = pagedList;
			array[ROK.A(91155)] = matrix;
			array[ROK.A(91159)] = list;
			array[ROK.A(91163)] = drillPattern;
			array[ROK.A(91167)] = flag;
			array[ROK.A(91171)] = num;
			array[ROK.A(91175)] = ixtadorPoint;
			array[ROK.A(91179)] = list2;
			array[ROK.A(91183)] = ixtadorPoint2;
			array[ROK.A(91187)] = ixtadorPoint3;
			array[ROK.A(91191)] = circleDrillPattern;
			array[ROK.A(91195)] = spiralDrillPattern;
			array[ROK.A(91199)] = num2;
			global::A.QPK.A(ex2, array);
			throw;
		}
	}

	/// <summary>
	/// Generates a circle-pattern stroke point for every drill point. The matrix's linear
	/// coefficients and offsets are read once, and each point is transformed by hand. With
	/// coefficients a=2, b=0, offset 5, a point at X=3, Y=4 gives x = 2*3 + 0*4 + 5 = 11.
	/// </summary>
	private void CollectCirclePatternPoints(global::ScanMaster.Data.Shapes.DrillShape drillShape, global::ScanMaster.Data.Drill.CircleDrillPattern pattern, global::System.Drawing.Drawing2D.Matrix matrix, global::System.Collections.Generic.List<global::Ixtador.Framework.Shapes.IxtadorPoint> points)
	{
		float num = default(float);
		float num2 = default(float);
		float num3 = default(float);
		float num4 = default(float);
		float num5 = default(float);
		float num6 = default(float);
		global::System.Collections.Generic.IEnumerator<global::ScanMaster.Data.Shapes.DrillPoint> enumerator = default(global::System.Collections.Generic.IEnumerator<global::ScanMaster.Data.Shapes.DrillPoint>);
		global::ScanMaster.Data.Shapes.DrillPoint drillPoint = default(global::ScanMaster.Data.Shapes.DrillPoint);
		float num7 = default(float);
		float num8 = default(float);
		float radius = default(float);
		global::ScanMaster.Data.Shapes.DrillPoint drillPoint2 = default(global::ScanMaster.Data.Shapes.DrillPoint);
		float num9 = default(float);
		float num10 = default(float);
		float maxRadius = default(float);
		global::ScanMaster.Data.Shapes.DrillPoint drillPoint3 = default(global::ScanMaster.Data.Shapes.DrillPoint);
		float num11 = default(float);
		float num12 = default(float);
		float radius2 = default(float);
		global::ScanMaster.Data.Shapes.DrillPoint drillPoint4 = default(global::ScanMaster.Data.Shapes.DrillPoint);
		float num13 = default(float);
		float num14 = default(float);
		float maxRadius2 = default(float);
		try
		{
			// The four coefficients come from Matrix.Elements at ROK indices. They pair with
			// OffsetX and OffsetY in the two affine formulas used in every loop below.
			num = matrix.Elements[ROK.A(91203)];
			num2 = matrix.Elements[ROK.A(91207)];
			num3 = matrix.Elements[ROK.A(91211)];
			num4 = matrix.Elements[ROK.A(91215)];
			num5 = matrix.OffsetX;
			num6 = matrix.OffsetY;
			// There are four branches. Concentric circles go through AddConcentricCirclePoints,
			// while single circles add points directly. Within each kind, the radius is either the
			// drill point's own Radius or the pattern's MaxRadius.
			if (pattern.IsConcentricCirclesEnabled)
			{
				if (pattern.UsePointRadiusAsMaxRadius)
				{
					enumerator = drillShape.DrillPointList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							drillPoint = enumerator.Current;
							// Z is not transformed; it is passed through from the drill point
							// unchanged.
							num7 = num * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint).X + num2 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint).Y + num5;
							num8 = num3 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint).X + num4 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint).Y + num6;
							radius = drillPoint.Radius;
							this.AddConcentricCirclePoints(num7, num8, ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint).Z, pattern.MinRadius, pattern.DeltaRadius, radius, points);
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				else
				{
					enumerator = drillShape.DrillPointList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							drillPoint2 = enumerator.Current;
							num9 = num * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint2).X + num2 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint2).Y + num5;
							num10 = num3 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint2).X + num4 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint2).Y + num6;
							maxRadius = pattern.MaxRadius;
							this.AddConcentricCirclePoints(num9, num10, ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint2).Z, pattern.MinRadius, pattern.DeltaRadius, maxRadius, points);
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
			}
			else if (pattern.UsePointRadiusAsMaxRadius)
			{
				enumerator = drillShape.DrillPointList.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						drillPoint3 = enumerator.Current;
						num11 = num * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint3).X + num2 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint3).Y + num5;
						num12 = num3 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint3).X + num4 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint3).Y + num6;
						radius2 = drillPoint3.Radius;
						// Two points at (x + r, y, z) are added on the transformed center's +X
						// side. For example, a center at (11, 7) with r = 3 gives (14, 7).
						points.Add(new global::Ixtador.Framework.Shapes.IxtadorPoint(num11 + radius2, num12, ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint3).Z));
						points.Add(new global::Ixtador.Framework.Shapes.IxtadorPoint(num11 + radius2, num12, ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint3).Z));
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			else
			{
				enumerator = drillShape.DrillPointList.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						drillPoint4 = enumerator.Current;
						num13 = num * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint4).X + num2 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint4).Y + num5;
						num14 = num3 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint4).X + num4 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint4).Y + num6;
						maxRadius2 = pattern.MaxRadius;
						points.Add(new global::Ixtador.Framework.Shapes.IxtadorPoint(num13 + maxRadius2, num14, ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint4).Z));
						points.Add(new global::Ixtador.Framework.Shapes.IxtadorPoint(num13 + maxRadius2, num14, ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint4).Z));
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
		}
		catch (global::System.Exception ex)
		{
			global::System.Exception ex2 = ex;
			object[] array = new object[ROK.A(91219)];
			array[ROK.A(91223)] = this;
			array[ROK.A(91227)] = drillShape;
			array[ROK.A(91231)] = pattern;
			array[ROK.A(91235)] = matrix;
			array[ROK.A(91239)] = points;
			array[ROK.A(91243)] = num;
			array[ROK.A(91247)] = num2;
			array[ROK.A(91251)] = num3;
			array[ROK.A(91255)] = num4;
			array[ROK.A(91259)] = num5;
			array[ROK.A(91263)] = num6;
			array[ROK.A(91267)] = enumerator;
			array[ROK.A(91271)] = drillPoint;
			array[ROK.A(91275)] = num7;
			array[ROK.A(91279)] = num8;
			array[ROK.A(91283)] = radius;
			array[ROK.A(91287)] = drillPoint2;
			array[ROK.A(91291)] = num9;
			array[ROK.A(91295)] = num10;
			array[ROK.A(91299)] = maxRadius;
			array[ROK.A(91303)] = drillPoint3;
			array[ROK.A(91307)] = num11;
			array[ROK.A(91311)] = num12;
			array[ROK.A(91315)] = radius2;
			array[ROK.A(91319)] = drillPoint4;
			array[ROK.A(91323)] = num13;
			array[ROK.A(91327)] = num14;
			array[ROK.A(91331)] = maxRadius2;
			global::A.QPK.A(ex2, array);
			throw;
		}
	}

	/// <summary>
	/// Appends two points at (x + maxRadius, y, z) to points. minRadius and deltaRadius are
	/// received but do not affect the output.
	/// </summary>
	private void AddConcentricCirclePoints(float x, float y, float z, float minRadius, float deltaRadius, float maxRadius, global::System.Collections.Generic.List<global::Ixtador.Framework.Shapes.IxtadorPoint> points)
	{
		float num = default(float);
		try
		{
			// With x = 11, y = 7 and maxRadius = 3, both points added are (14, 7, z).
			num = maxRadius;
			points.Add(new global::Ixtador.Framework.Shapes.IxtadorPoint(x + num, y, z));
			points.Add(new global::Ixtador.Framework.Shapes.IxtadorPoint(x + num, y, z));
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.E(ex, this, x, y, z, minRadius, deltaRadius, maxRadius, points, num);
			throw;
		}
	}

	/// <summary>
	/// Builds one spiral shape configured from the pattern, then moves its center to each
	/// transformed drill point and records that spiral's start and end points. A drill point whose
	/// end points cannot be obtained adds nothing.
	/// </summary>
	private void CollectSpiralPatternPoints(global::ScanMaster.Data.Shapes.DrillShape drillShape, global::ScanMaster.Data.Drill.SpiralDrillPattern pattern, global::System.Drawing.Drawing2D.Matrix matrix, global::System.Collections.Generic.List<global::Ixtador.Framework.Shapes.IxtadorPoint> points)
	{
		float num = default(float);
		float num2 = default(float);
		float num3 = default(float);
		float num4 = default(float);
		float num5 = default(float);
		float num6 = default(float);
		global::Ixtador.Framework.Shapes.IxtadorSpiral ixtadorSpiral = default(global::Ixtador.Framework.Shapes.IxtadorSpiral);
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint2 = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		global::System.Collections.Generic.IEnumerator<global::ScanMaster.Data.Shapes.DrillPoint> enumerator = default(global::System.Collections.Generic.IEnumerator<global::ScanMaster.Data.Shapes.DrillPoint>);
		global::ScanMaster.Data.Shapes.DrillPoint drillPoint = default(global::ScanMaster.Data.Shapes.DrillPoint);
		float num7 = default(float);
		float num8 = default(float);
		try
		{
			num = matrix.Elements[ROK.A(91335)];
			num2 = matrix.Elements[ROK.A(91339)];
			num3 = matrix.Elements[ROK.A(91343)];
			num4 = matrix.Elements[ROK.A(91347)];
			num5 = matrix.OffsetX;
			num6 = matrix.OffsetY;
			// The shape type passed to the factory is a ROK value, and the result is cast to
			// IxtadorSpiral. The pattern's pitch, radii, rotations, direction and angle are copied
			// onto it once for all points.
			ixtadorSpiral = (global::Ixtador.Framework.Shapes.IxtadorSpiral)global::Ixtador.Framework.Factory.ShapeFactory.CreateShape((global::Ixtador.Framework.Shapes.IxtadorShapeType)ROK.A(91351));
			ixtadorSpiral.Pitch = pattern.Pitch;
			ixtadorSpiral.InnerRadius = pattern.InnerRadius;
			ixtadorSpiral.OuterRadius = pattern.OuterRadius;
			ixtadorSpiral.InnerRotations = pattern.InnerRotations;
			ixtadorSpiral.OuterRotations = pattern.OuterRotations;
			ixtadorSpiral.Clockwise = pattern.Clockwise;
			ixtadorSpiral.Outwards = pattern.Outwards;
			ixtadorSpiral.ReturnToStart = pattern.ReturnToStart;
			ixtadorSpiral.Angle = pattern.Angle;
			// These two points are overwritten by ShapeGeometryUtil.GetShapeEndPoints on every iteration, so clones are stored
			// instead of the objects themselves.
			ixtadorPoint = new global::Ixtador.Framework.Shapes.IxtadorPoint();
			ixtadorPoint2 = new global::Ixtador.Framework.Shapes.IxtadorPoint();
			enumerator = drillShape.DrillPointList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					drillPoint = enumerator.Current;
					num7 = num * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint).X + num2 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint).Y + num5;
					num8 = num3 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint).X + num4 * ((global::Ixtador.Framework.Shapes.IxtadorPoint)drillPoint).Y + num6;
					// Only the center changes between drill points, so every spiral shares the
					// pattern geometry and differs only in position.
					ixtadorSpiral.CenterPoint.X = num7;
					ixtadorSpiral.CenterPoint.Y = num8;
					if (ShapeGeometryUtil.GetShapeEndPoints(ixtadorSpiral, this.actionReceiver.Document.Units, ixtadorPoint, ixtadorPoint2))
					{
						points.Add(ixtadorPoint.Clone());
						points.Add(ixtadorPoint2.Clone());
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}
		catch (global::System.Exception ex)
		{
			global::System.Exception ex2 = ex;
			object[] array = new object[ROK.A(91355)];
			array[ROK.A(91359)] = this;
			array[ROK.A(91363)] = drillShape;
			array[ROK.A(91367)] = pattern;
			array[ROK.A(91371)] = matrix;
			array[ROK.A(91375)] = points;
			array[ROK.A(91379)] = num;
			array[ROK.A(91383)] = num2;
			array[ROK.A(91387)] = num3;
			array[ROK.A(91391)] = num4;
			array[ROK.A(91395)] = num5;
			array[ROK.A(91399)] = num6;
			array[ROK.A(91403)] = ixtadorSpiral;
			array[ROK.A(91407)] = ixtadorPoint;
			array[ROK.A(91411)] = ixtadorPoint2;
			array[ROK.A(91415)] = enumerator;
			array[ROK.A(91419)] = drillPoint;
			array[ROK.A(91423)] = num7;
			array[ROK.A(91427)] = num8;
			global::A.QPK.A(ex2, array);
			throw;
		}
	}

	/// <summary>
	/// Collects jumps between the parts of a composite shape, as used when ShowJumpsInsideShapes is
	/// on. Groups, arrays and exploded shapes contribute one start/end stroke per child, and text,
	/// path text and barcodes are exploded and dispatched again.
	/// </summary>
	private void CollectInnerShapeJumps(global::Ixtador.Framework.Shapes.IxtadorShape shape, global::Ixtador.Framework.Shapes.IxtadorPoint lastPoint, global::Ixtador.Framework.Unit unit)
	{
		float num = default(float);
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		global::Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint2 = default(global::Ixtador.Framework.Shapes.IxtadorPoint);
		global::Ixtador.Framework.Shapes.IxtadorShapeType ixtadorShapeType = default(global::Ixtador.Framework.Shapes.IxtadorShapeType);
		global::System.Collections.Generic.IEnumerator<global::Ixtador.Framework.Shapes.IxtadorShape> enumerator = default(global::System.Collections.Generic.IEnumerator<global::Ixtador.Framework.Shapes.IxtadorShape>);
		try
		{
			// num is a ROK-supplied value, used as the last argument to
			// ShapeExploder.ExplodeShapes in case 7.
			num = ROK.esw(91431);
			bool showInside = this.mainView.ScanProjectVM.ShowJumpsInsideShapes;
			ixtadorPoint = new global::Ixtador.Framework.Shapes.IxtadorPoint();
			ixtadorPoint2 = new global::Ixtador.Framework.Shapes.IxtadorPoint();
			if (showInside)
			{
				ixtadorShapeType = shape.ShapeType;
				bool collectWholeShape = false;
				// Shape types are mapped onto cases by subtracting a ROK base value. The case
				// order must stay in step with the IxtadorShapeType values.
				switch ((int)ixtadorShapeType - ROK.A(91435))
				{
				// Group children are examined only by their own end points, with no further
				// descent into nested content.
				case 0:
					enumerator = ((global::Ixtador.Framework.Shapes.IxtadorGroup)shape).ShapeList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							if (ShapeGeometryUtil.GetShapeEndPoints(enumerator.Current, this.actionReceiver.Document.Units, ixtadorPoint, ixtadorPoint2))
							{
								this.AddJump(ixtadorPoint, ixtadorPoint2, lastPoint);
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
					break;
				// Text, path text and barcode each have their own helper, which explodes the shape
				// into parts and sends each part back through CollectJumps.
				case 1:
					this.CollectTextJumps((global::Ixtador.Framework.Shapes.IxtadorText)shape, lastPoint, unit);
					break;
				case 2:
					this.CollectPathTextJumps((global::Ixtador.Framework.Shapes.IxtadorPathText)shape, lastPoint, unit);
					break;
				// These types, together with any default type that is not a drill, are treated as
				// one stroke through collectWholeShape after the switch.
				case 3:
				case 4:
				case 5:
					collectWholeShape = true;
					break;
				case 6:
					this.CollectBarcodeJumps((global::Ixtador.Framework.Shapes.IxtadorBarcode)shape, lastPoint, unit);
					break;
				case 7:
					// The exploded results are cast to IxtadorPolyline, so the explode option must
					// keep producing polylines.
					enumerator = global::Ixtador.Framework.Algorithms.ShapeExploder.ExplodeShapes(shape, (global::Ixtador.Framework.Algorithms.ExplodeOption)ROK.A(91443), ROK.A(91447) != 0, num).ResultShapes.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							if (ShapeGeometryUtil.GetShapeEndPoints((global::Ixtador.Framework.Shapes.IxtadorPolyline)enumerator.Current, this.actionReceiver.Document.Units, ixtadorPoint, ixtadorPoint2))
							{
								this.AddJump(ixtadorPoint, ixtadorPoint2, lastPoint);
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
					break;
				case 8:
					// Rectangular and polar arrays use their ExplodedArrayShapes, so each array
					// copy is chained in enumeration order.
					enumerator = ((global::Ixtador.Framework.Shapes.IxtadorRectangularArray)shape).ExplodedArrayShapes.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							if (ShapeGeometryUtil.GetShapeEndPoints(enumerator.Current, this.actionReceiver.Document.Units, ixtadorPoint, ixtadorPoint2))
							{
								this.AddJump(ixtadorPoint, ixtadorPoint2, lastPoint);
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
					break;
				case 9:
					enumerator = ((global::Ixtador.Framework.Shapes.IxtadorPolarArray)shape).ExplodedArrayShapes.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							if (ShapeGeometryUtil.GetShapeEndPoints(enumerator.Current, this.actionReceiver.Document.Units, ixtadorPoint, ixtadorPoint2))
							{
								this.AddJump(ixtadorPoint, ixtadorPoint2, lastPoint);
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
					break;
				// Drill shapes are matched against a separate ROK value outside the subtracted
				// range and go to CollectDrillJumps.
				default:
					if ((int)ixtadorShapeType == ROK.A(91439))
					{
						this.CollectDrillJumps((global::ScanMaster.Data.Shapes.DrillShape)shape, lastPoint, unit);
					}
					else
					{
						collectWholeShape = true;
					}
					break;
				}
				// The whole-shape fallback runs after the switch, so that the cases above only
				// need to set the flag.
				if (collectWholeShape && ShapeGeometryUtil.GetShapeEndPoints(shape, this.actionReceiver.Document.Units, ixtadorPoint, ixtadorPoint2))
				{
					this.AddJump(ixtadorPoint, ixtadorPoint2, lastPoint);
				}
			}
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.E(ex, this, shape, lastPoint, unit, num, ixtadorPoint, ixtadorPoint2, ixtadorShapeType, enumerator);
			throw;
		}
	}

	/// <summary>
	/// Explodes the text into parts, using the text's own maximum segmentation error as the
	/// tolerance. Each part goes through CollectJumps, so parts are dispatched by their own type
	/// with the same shared lastPoint.
	/// </summary>
	private void CollectTextJumps(global::Ixtador.Framework.Shapes.IxtadorText text, global::Ixtador.Framework.Shapes.IxtadorPoint lastPoint, global::Ixtador.Framework.Unit unit)
	{
		float maximumSegmentationError = default(float);
		global::System.Collections.Generic.IEnumerator<global::Ixtador.Framework.Shapes.IxtadorShape> enumerator = default(global::System.Collections.Generic.IEnumerator<global::Ixtador.Framework.Shapes.IxtadorShape>);
		global::Ixtador.Framework.Shapes.IxtadorShape part = default(global::Ixtador.Framework.Shapes.IxtadorShape);
		try
		{
			maximumSegmentationError = global::ScanMaster.Data.Util.ShapeSupportiveExtensions.GetMaximumSegmentationError(text);
			enumerator = global::Ixtador.Framework.Algorithms.ShapeExploder.ExplodeShapes(text, (global::Ixtador.Framework.Algorithms.ExplodeOption)ROK.A(91451), ROK.A(91455) != 0, maximumSegmentationError).ResultShapes.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					part = enumerator.Current;
					// This recursion means each exploded part is handled according to the current
					// ShowJumpsInsideShapes setting.
					this.CollectJumps(part, lastPoint);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.D(ex, this, text, lastPoint, unit, maximumSegmentationError, enumerator, part);
			throw;
		}
	}

	/// <summary>
	/// Path text is handled the same way as plain text: it is exploded with its own segmentation
	/// error and each part is re-dispatched.
	/// </summary>
	private void CollectPathTextJumps(global::Ixtador.Framework.Shapes.IxtadorPathText pathText, global::Ixtador.Framework.Shapes.IxtadorPoint lastPoint, global::Ixtador.Framework.Unit unit)
	{
		global::System.Collections.Generic.IEnumerator<global::Ixtador.Framework.Shapes.IxtadorShape> enumerator = default(global::System.Collections.Generic.IEnumerator<global::Ixtador.Framework.Shapes.IxtadorShape>);
		global::Ixtador.Framework.Shapes.IxtadorShape part = default(global::Ixtador.Framework.Shapes.IxtadorShape);
		try
		{
			enumerator = global::Ixtador.Framework.Algorithms.ShapeExploder.ExplodeShapes(pathText, (global::Ixtador.Framework.Algorithms.ExplodeOption)ROK.A(91459), ROK.A(91463) != 0, global::ScanMaster.Data.Util.ShapeSupportiveExtensions.GetMaximumSegmentationError(pathText)).ResultShapes.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					part = enumerator.Current;
					this.CollectJumps(part, lastPoint);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.F(ex, this, pathText, lastPoint, unit, enumerator, part);
			throw;
		}
	}

	/// <summary>
	/// Barcodes are exploded into parts with their own segmentation error, and each part goes
	/// through CollectJumps in order, so gaps between bars become jumps.
	/// </summary>
	private void CollectBarcodeJumps(global::Ixtador.Framework.Shapes.IxtadorBarcode barcode, global::Ixtador.Framework.Shapes.IxtadorPoint lastPoint, global::Ixtador.Framework.Unit unit)
	{
		global::System.Collections.Generic.IEnumerator<global::Ixtador.Framework.Shapes.IxtadorShape> enumerator = default(global::System.Collections.Generic.IEnumerator<global::Ixtador.Framework.Shapes.IxtadorShape>);
		global::Ixtador.Framework.Shapes.IxtadorShape part = default(global::Ixtador.Framework.Shapes.IxtadorShape);
		try
		{
			enumerator = global::Ixtador.Framework.Algorithms.ShapeExploder.ExplodeShapes(barcode, (global::Ixtador.Framework.Algorithms.ExplodeOption)ROK.A(91467), ROK.A(91471) != 0, global::ScanMaster.Data.Util.ShapeSupportiveExtensions.GetMaximumSegmentationError(barcode)).ResultShapes.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					part = enumerator.Current;
					this.CollectJumps(part, lastPoint);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.F(ex, this, barcode, lastPoint, unit, enumerator, part);
			throw;
		}
	}

	/// <summary>
	/// This is the only public way to mark the cached jumps as stale. It stores a ROK-derived flag,
	/// which the next DrawOnTopOfShapes reads before drawing.
	/// </summary>
	public void RequestRebuild()
	{
		try
		{
			this.needsRebuild = (ROK.A(91475) != 0);
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.A(ex, this);
			throw;
		}
	}

	/// <summary>
	/// Supplies the action receiver used for unit conversion, document units and arrow sizing. This
	/// must run before the first draw.
	/// </summary>
	public void Initialize(global::Ixtador.Forms.Cad.IActionReceiver actReceiver)
	{
		try
		{
			this.actionReceiver = actReceiver;
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.D(ex, this, actReceiver);
			throw;
		}
	}

	/// <summary>
	/// Left empty, so nothing is drawn in this layer.
	/// </summary>
	public void DrawOnTopOfSnapping(global::Ixtador.Forms.Cad.IShapeDraw graphics)
	{
		try
		{
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.D(ex, this, graphics);
			throw;
		}
	}

	public void DrawOnTopOfActions(global::Ixtador.Forms.Cad.IShapeDraw graphics)
	{
		try
		{
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.D(ex, this, graphics);
			throw;
		}
	}

	/// <summary>
	/// Draws the jump pairs in red dashed lines, rebuilding them first when needsRebuild is set.
	/// The rebuild happens lazily here, so the cost of collecting is paid on the next draw after
	/// RequestRebuild rather than at request time.
	/// </summary>
	public void DrawOnTopOfShapes(global::Ixtador.Forms.Cad.IShapeDraw graphics)
	{
		int num = default(int);
		global::System.Drawing.PointF pointF = default(global::System.Drawing.PointF);
		try
		{
			// When ShowJumps is false, nothing is drawn and no rebuild happens, so a pending
			// rebuild waits until jumps are shown again.
			if (this.ShowJumps)
			{
				// After rebuilding, the flag is assigned again from a ROK value.
				if (this.needsRebuild)
				{
					this.RebuildJumps();
					this.needsRebuild = (ROK.A(91479) != 0);
				}
				// Dash mode is switched on before the loop and off after it, so that the dashed
				// style does not leak into later drawing.
				graphics.EnableDashMode();
				graphics.SetDrawingColor(global::Ixtador.Framework.IxtadorColor.Red);
				// Each step reads an entry and its partner at ROK offsets, draws the line between
				// them, and then places an arrowhead at that line's midpoint.
				for (num = ROK.A(91483); num < this.jumpPoints.Count; num += ROK.A(91503))
				{
					global::Ixtador.Forms.Cad.IShapeDraw shapeDraw = graphics;
					pointF = this.jumpPoints[num];
					float x = pointF.X;
					pointF = this.jumpPoints[num];
					float y = pointF.Y;
					pointF = this.jumpPoints[num + ROK.A(91487)];
					float x2 = pointF.X;
					pointF = this.jumpPoints[num + ROK.A(91491)];
					shapeDraw.DrawLine(x, y, x2, pointF.Y);
					global::Ixtador.Forms.Cad.IShapeDraw shapeDraw2 = graphics;
					pointF = this.jumpPoints[num];
					float x3 = pointF.X;
					pointF = this.jumpPoints[num];
					float y2 = pointF.Y;
					pointF = this.jumpPoints[num + ROK.A(91495)];
					float x4 = pointF.X;
					pointF = this.jumpPoints[num + ROK.A(91499)];
					// The arrowhead uses the same two points as the line, so it points from the
					// previous end toward the next start.
					this.DrawArrowHead(shapeDraw2, x3, y2, x4, pointF.Y);
				}
				// If drawing throws, this line is skipped and dash mode stays enabled on graphics.
				graphics.DisableDashMode();
			}
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.E(ex, this, graphics, num, pointF);
			throw;
		}
	}

	public void DrawOnTopOfAxis(global::Ixtador.Forms.Cad.IShapeDraw graphics)
	{
		try
		{
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.D(ex, this, graphics);
			throw;
		}
	}

	public void DrawOnTopOfGrid(global::Ixtador.Forms.Cad.IShapeDraw graphics)
	{
		try
		{
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.D(ex, this, graphics);
			throw;
		}
	}

	public void DrawOnBottom(global::Ixtador.Forms.Cad.IShapeDraw graphics)
	{
		try
		{
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.D(ex, this, graphics);
			throw;
		}
	}

	/// <summary>
	/// The overlay offers no editing action, so null is returned.
	/// </summary>
	public global::Ixtador.Forms.Cad.IAction GetEditingAction()
	{
		global::Ixtador.Forms.Cad.IAction result;
		try
		{
			result = null;
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.A(ex, this);
			throw;
		}
		return result;
	}

	/// <summary>
	/// Returns a value derived from ROK for any point; the point itself is not examined.
	/// </summary>
	public bool SelectShape(global::Ixtador.Framework.Shapes.IxtadorPoint point)
	{
		bool result;
		try
		{
			result = (ROK.A(91507) != 0);
		}
		catch (global::System.Exception ex)
		{
			global::A.QPK.D(ex, this, point);
			throw;
		}
		return result;
	}

	/// <summary>
	/// Supplies the canvas selection, the ShapeDocument that is walked, and the
	/// ShowJumpsInsideShapes setting.
	/// </summary>
	private ScanMaster.ViewModel.ScanImageVM mainView;

	/// <summary>
	/// This is the cached output of RebuildJumps. Entries come in pairs of previous end and next
	/// start, in document coordinates.
	/// </summary>
	private global::System.Collections.Generic.List<global::System.Drawing.PointF> jumpPoints;

	/// <summary>
	/// When true, the next DrawOnTopOfShapes will rebuild jumpPoints before drawing.
	/// </summary>
	private bool needsRebuild;

	/// <summary>
	/// Null until Initialize is called. It provides document units and distance conversion.
	/// </summary>
	private global::Ixtador.Forms.Cad.IActionReceiver actionReceiver;

	/// <summary>
	/// Read only by ShowJumps, for the ribbon setting that turns the overlay on.
	/// </summary>
	private global::A.ITwoDScanProjectService mainForm;
}
}
