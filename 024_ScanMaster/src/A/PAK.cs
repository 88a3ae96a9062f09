/*
 * Explodes the selected, unlocked shapes of a canvas into simpler shapes as one undoable step.
 * Initialize filters out locked shapes and issues an undo token. It then runs ExplodeShapes,
 * deletes the source shapes that were replaced, and returns the token. ExplodeShapes turns drill
 * shapes into dots through their transformation matrix and sends every other shape to
 * ExplodeShape. ExplodeShape picks an explode option from the shape type and the retainComposition
 * flag, then copies appearance, laser properties, order, speed or Z onto the pieces. The pieces
 * are placed through a post-options dialog when all sources share a layer; otherwise they are
 * inserted in runs beside the originals.
 */
using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Laser;
using Ixtador.Framework.Algorithms;
using ScanMaster.Data.Util;
using ScanMaster.Data.Shapes;
using ScanMaster.CadForms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ixtador.Forms;


namespace A
{
	/// <summary>
	/// Action Explode Composite 동작을 구현한다.
	/// </summary>
	class PAK : IAction
	{
		/// <summary>
		/// Set only in Initialize; InsertExplodedShapes and GetShapeIndex read it, so they work
		/// only after Initialize has run.
		/// </summary>
		private IActionReceiver actionReceiver = null;
		private IScanProjectContext indexCache;
		/// <summary>
		/// When true, most shape types explode with ExplodeOption.Tiny instead of Simple, and hatch
		/// boundary splines use Tiny instead of Polyline. It stays false with the one-argument
		/// constructor.
		/// </summary>
		private bool retainComposition;
		public event EventHandler<ActionResultEventArgs> ActionCompleted;

		#region 생성자
		public PAK(IScanProjectContext indexCache)
		{
			this.indexCache = indexCache;
		}
		public PAK(IScanProjectContext indexCache, bool isRetainComposition)
		{
			this.indexCache = indexCache;
			this.retainComposition = isRetainComposition;
		}

		#endregion

		#region 정적 메서드

		/// <summary>
		/// Gives each target its own clone of the source's LaserProperties, creating an extender
		/// and registering the property where missing. Any laser properties the target already had
		/// are overwritten. Nothing happens when the source has no registered laser properties.
		/// </summary>
		static void CopyLaserProperties(IList<IxtadorShape> shapes, IxtadorShape source)
		{
			LaserProperties laserProperties = null;

			if (source.Extender != null && source.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
			{
				laserProperties = source.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
			}

			if (laserProperties != null)
			{
				foreach (IxtadorShape shape in shapes)
				{
					if (shape.Extender == null)
					{
						shape.Extender = new PropertyExtender();
					}
					if (shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName) == false)
					{
						shape.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, null);
					}

					shape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());

				}
			}

		}

		/// <summary>
		/// Works like CopyLaserProperties, but each target keeps its own RepeatCount. For example,
		/// a target with RepeatCount 3 receives a clone of the source's properties with RepeatCount
		/// set back to 3.
		/// </summary>
		static void CopyLaserPropertiesKeepRepeatCount(IList<IxtadorShape> list, IxtadorShape shape)
		{
			LaserProperties laserProperties = null;

			if (shape.Extender != null && shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
			{
				laserProperties = shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
			}

			if (laserProperties != null)
			{
				foreach (IxtadorShape ixtadorShape in list)
				{
					if (ixtadorShape.Extender == null)
					{
						ixtadorShape.Extender = new PropertyExtender();
					}
					if (ixtadorShape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName) == false)
					{
						ixtadorShape.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, null);
					}
					// The count is read from the target before its property is replaced, so the
					// clone can carry it over.
					int count = ixtadorShape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName).RepeatCount;
					LaserProperties clone = laserProperties.Clone();
					clone.RepeatCount = count;
					ixtadorShape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, clone);
				}
			}

		}

		/// <summary>
		/// Bezier curves, polylines, polygons and splines receive LaserOrder. Arcs, circles,
		/// ellipses, elliptical arcs, hatches, lines and rectangles receive MarkingSpeed. Any other
		/// type, such as a dot, is left unchanged.
		/// </summary>
		static void ApplyLaserOrderAndSpeed(IList<IxtadorShape> shapes, int order, float markingSpeed)
		{
			foreach (IxtadorShape shape in shapes)
			{
				if (shape.ShapeType == IxtadorShapeType.CubicBezierCurve ||
					shape.ShapeType == IxtadorShapeType.Polyline ||
					shape.ShapeType == IxtadorShapeType.Polygon ||
					shape.ShapeType == IxtadorShapeType.Spline)
				{
					if (shape.Extender == null)
					{
						shape.Extender = new PropertyExtender();
					}

					if (!shape.Extender.IsPropertyRegistered(IxtadorShapeProperies.LaserOrder))
					{
						shape.Extender.RegisterProperty(IxtadorShapeProperies.LaserOrder, order);
					}

					shape.Extender.SetProperty(IxtadorShapeProperies.LaserOrder, order);
				}

				if (shape.ShapeType == IxtadorShapeType.Arc ||
					shape.ShapeType == IxtadorShapeType.Circle ||
					shape.ShapeType == IxtadorShapeType.Ellipse ||
					shape.ShapeType == IxtadorShapeType.EllipticalArc ||
					shape.ShapeType == IxtadorShapeType.Hatch ||
					shape.ShapeType == IxtadorShapeType.Line ||
					shape.ShapeType == IxtadorShapeType.Rectangle)
				{
					if (shape.Extender == null)
					{
						shape.Extender = new PropertyExtender();
					}

					if (!shape.Extender.IsPropertyRegistered(IxtadorShapeProperies.MarkingSpeed))
					{
						shape.Extender.RegisterProperty(IxtadorShapeProperies.MarkingSpeed, markingSpeed);
					}

					shape.Extender.SetProperty(IxtadorShapeProperies.MarkingSpeed, markingSpeed);
				}
			}
		}

		/// <summary>
		/// Callers pass the source shape's Z value from GetZ here, and every result shape is handed
		/// to ShiftZ with that value.
		/// </summary>
		static void ApplyMarkingSpeed(IList<IxtadorShape> shapes, float markingSpeed)
		{
			for (int i = 0; i < shapes.Count; i = i + 1)
			{
				IxtadorShape shape1 = shapes[i];
				ShapeExtenderExtensions.ShiftZ(shape1, markingSpeed);
			}
		}


		/// <summary>
		/// The replacedShapes list is filled with nothing here. explodedShapes collects the source
		/// shapes that Initialize later deletes. newShapesByIndex maps each position in shapes to
		/// its pieces, and keys are added in ascending order.
		/// </summary>
		void ExplodeShapes(IList<IxtadorShape> shapes, List<IxtadorShape> replacedShapes, List<IxtadorShape> explodedShapes, IScanProjectContext cache, IActionReceiver receiver)
		{
			// Both values carry across iterations. GetMarkingParameters resets the speed on every
			// call, but order keeps the previous shape's value when the next shape has no
			// LaserOrder.
			float maxMarkingSpeed = 1f;
			int order = 1;
			// Reused as scratch space by each Boundary call in GetMarkingParameters.
			IxtadorRectangle boundary = new IxtadorRectangle();
			Dictionary<int, List<IxtadorShape>> newShapesByIndex = new Dictionary<int, List<IxtadorShape>>();
			for (int i = 0; i < shapes.Count; i = i + 1)
			{
				IxtadorShape shape1 = shapes[i];

				List<IxtadorShape> newShapes = new List<IxtadorShape>();
				// Drill shapes are converted here directly into one dot per drill point.
				if (shape1.ShapeType == IxtadorShapeType.Drill)
				{
					DrillShape ds = shape1 as DrillShape;
					Matrix ma = DrillShapeSupportiveFunctions.GetTransformationMatrix(shape1 as DrillShape);

					// Matrix.Elements is ordered m11, m12, m21, m22, dx, dy. Each point maps to x'
					// = x*m11 + y*m21 + dx and y' = x*m12 + y*m22 + dy. For example, with a scale
					// of 2 and an offset of (10, 0), the point (2, 3) becomes (14, 6).
					float m11 = ma.Elements[0];
					float m21 = ma.Elements[2];
					float m12 = ma.Elements[1];
					float m22 = ma.Elements[3];
					float dx = ma.Elements[4];
					float dy = ma.Elements[5];

					foreach (DrillPoint drillPoint1 in ds.DrillPointList)
					{
						IxtadorDot newDot = ShapeFactory.CreateShape(IxtadorShapeType.Dot) as IxtadorDot;

						newDot.X = drillPoint1.X * m11 + drillPoint1.Y * m21 + dx;
						newDot.Y = drillPoint1.X * m12 + drillPoint1.Y * m22 + dy;

						newShapes.Add(newDot);
					}

					// The drill itself is recorded so Initialize removes it once its dots are
					// placed.
					explodedShapes.Add(shape1);
				}
				else
				{
					GetMarkingParameters(ref maxMarkingSpeed, ref order, boundary, shape1);

					ShapeExplodeResult result = ExplodeShape(shape1, order, maxMarkingSpeed, cache);

					newShapes.AddRange(result.ResultShapes);

					explodedShapes.AddRange(result.ExplodedShapes);
				}

				// An entry is added even when no pieces were produced, so Count is positive
				// whenever shapes is non-empty.
				newShapesByIndex.Add(i, newShapes);



			}

			if (newShapesByIndex.Count > 0)
				if (IsSameLayer(shapes, receiver))
					AddShapesWithPostOptions(receiver, shapes, newShapesByIndex);
				else
					this.InsertExplodedShapes(shapes, newShapesByIndex);
		}
		/// <summary>
		/// Groups source shapes whose document indices are consecutive into runs, and inserts each
		/// run at the first shape of the run. For sources at indices 4, 5 and 7: index 4 opens a
		/// run; 5 equals 4 + 1 and joins it; 7 differs from 4 + 2 and opens a new run. Two
		/// insertions result, anchored at 4 and at 7.
		/// </summary>
		void InsertExplodedShapes(IList<IxtadorShape> shapes, Dictionary<int, List<IxtadorShape>> newShapesByIndex)
		{
			IxtadorShape da = null;

			int index = 0;
			int cj1 = 0;
			List<IxtadorShape> explodedShapes = new List<IxtadorShape>();
			bool isFirst = true;
			int increase_num = 0;

			List<MedianShapeWithMasks> list = new List<MedianShapeWithMasks>(); ;
			List<List<IxtadorShape>> runShapes = new List<List<IxtadorShape>>();

			foreach (int i in newShapesByIndex.Keys)
			{
				IxtadorShape shapeWillReplace = shapes[i];
				// Indices are looked up in the document before Initialize deletes anything, so the
				// originals are still present to anchor on.
				cj1 = this.GetShapeIndex(shapeWillReplace);

				if (isFirst)
				{
					index = cj1;
					da = shapeWillReplace;

					isFirst = false;

					List<IxtadorShape> list2 = newShapesByIndex[i];

					foreach (IxtadorShape ixtadorShape1 in list2)
						CopyShapeFlags(list2, shapeWillReplace);

					explodedShapes.AddRange(list2);

					increase_num++;
				}
				else if (index + increase_num != cj1)
				{
					if (explodedShapes.Count > 0 && da != null)
					{
						// list and runShapes grow together, so list[j] and runShapes[j] always
						// describe the same run.
						list.Add(new MedianShapeWithMasks(da, explodedShapes));
						runShapes.Add(explodedShapes);
					}

					// A fresh list is created rather than cleared, because the finished run is
					// still referenced from list and runShapes.
					explodedShapes = new List<IxtadorShape>();

					List<IxtadorShape> ee = newShapesByIndex[i];
					explodedShapes.AddRange(ee);
					increase_num = 1;

					index = cj1;
					da = shapeWillReplace;
				}
				else
				{
					List<IxtadorShape> ff = newShapesByIndex[i];

					foreach (IxtadorShape ixtadorShape2 in ff)
						CopyShapeFlags(ff, shapeWillReplace);

					explodedShapes.AddRange(ff);
					increase_num++;
				}
			}

			// This flushes the last open run. With no entries, da stays null and the list stays
			// empty, so nothing is added.
			if (explodedShapes.Count > 0)
			{
				list.Add(new MedianShapeWithMasks(da, explodedShapes));
				runShapes.Add(explodedShapes);
			}


			for (int j = 0; j < list.Count; j++)
			{
				MedianShapeWithMasks pair = list[j];

				// pair.A is the first original shape of the run, and the run's pieces are inserted
				// relative to it.
				actionReceiver.InsertShapes(pair.A, runShapes[j]);
			}
		}

		private int GetShapeIndex(IxtadorShape shape)
		{
			ShapeCompositeIndexSearcher searcher = new ShapeCompositeIndexSearcher(actionReceiver.Document);

			CompositeIndex compositeIndex = searcher.FindShapeIndex(shape);

			return compositeIndex.ShapeIndex;
		}

		/// <summary>
		/// Shows a modal dialog. Unless it closes with OK, no pieces are added here.
		/// </summary>
		static void AddShapesWithPostOptions(IActionReceiver receiver, IList<IxtadorShape> shapes, Dictionary<int, List<IxtadorShape>> newShapesByIndex)
		{
			PostOptionsVM PostOptionsVM1 = new PostOptionsVM();
			PostOptionsVM1.Initialize(receiver);
			PostOptionsVM1.ShowCancelButton = true;
			if (PostOptionsVM1.ShowFormModal() == System.Windows.Forms.DialogResult.OK)
			{
				if (PostOptionsVM1.NewLayerSelect == true || PostOptionsVM1.ExistingLayerSelect == true)
				{
					// selName stays empty if AddNewLayer returns null, so the layer search below
					// is skipped.
					string selName = string.Empty;
					int layerIndex = 0;
					if (PostOptionsVM1.NewLayerSelect == true)
					{
						IxtadorLayer newLayer = CanvasUtil.AddNewLayer(receiver, PostOptionsVM1.EnteredTextValue);

						if (newLayer != null)
						{
							selName = newLayer.LayerName;
							receiver.InvalidateView(InvalidateViewLevels.Shapes, true);
						}
					}
					else if (PostOptionsVM1.ExistingLayerSelect == true)
						selName = PostOptionsVM1.SelectedLayerName;

					// Takes the first layer whose name matches; later layers with the same name
					// are ignored.
					if (selName != string.Empty)
						for (int i = 0; i < receiver.Document.LayerList.Count; i++)
						{
							if (receiver.Document.LayerList[i].LayerName == selName)
							{
								layerIndex = i;
								break;
							}
						}

					if (layerIndex > 0)
					{
						((ICanvas)(Canvas)receiver).SelectLayer(receiver.Document.LayerList[layerIndex]);

						// The chosen layer has just been selected, so AddNewShapes places each
						// group's pieces on it. Flags are copied from the matching original
						// afterwards.
						foreach (int index in newShapesByIndex.Keys)
						{
							IxtadorShape originalGroupShape = shapes[index];
							List<IxtadorShape> newShapes = newShapesByIndex[index];

							receiver.AddNewShapes(newShapes);

							foreach (IxtadorShape gs2 in newShapes)
								CopyShapeFlags(newShapes, originalGroupShape);
						}
					}
				}
				else
				{
					// With neither layer option chosen, each group's pieces are inserted at their
					// own original shape.
					foreach (int index in newShapesByIndex.Keys)
					{
						IxtadorShape originalGroupShape = shapes[index];
						List<IxtadorShape> newShapes = newShapesByIndex[index];

						receiver.InsertShapes(originalGroupShape, newShapes);

						foreach (IxtadorShape gs2 in newShapes)
							CopyShapeFlags(newShapes, originalGroupShape);
					}
				}
			}
		}

		/// <summary>
		/// Compares each shape's document layer index with the first nonzero index seen, and stops
		/// at the first mismatch. An empty list counts as one layer.
		/// </summary>
		static bool IsSameLayer(IList<IxtadorShape> shapes, IActionReceiver receiver)
		{
			bool isTheSame = true;
			int layerIndex = 0;
			ShapeCompositeIndexSearcher ShapeCompositeIndexSearcher1 = new ShapeCompositeIndexSearcher(receiver.Document);

			foreach (IxtadorShape ixtadorShape1 in shapes)
			{
				CompositeIndex compositeIndex1 = ShapeCompositeIndexSearcher1.FindShapeIndex(ixtadorShape1);
				if (layerIndex == 0)
					layerIndex = compositeIndex1.LayerIndex;
				else if (compositeIndex1.LayerIndex != layerIndex)
				{
					isTheSame = false;
					break;
				}
			}

			return isTheSame;

		}


		/// <summary>
		/// CopyAppearance also copies the shape flags. Laser properties follow, then order and
		/// speed by piece type.
		/// </summary>
		static void ApplyShapeAttributes(ShapeExplodeResult result, IxtadorShape source, int order, float markingSpeed)
		{
			CopyAppearance(result.ResultShapes, source);
			CopyLaserProperties(result.ResultShapes, source);
			ApplyLaserOrderAndSpeed(result.ResultShapes, order, markingSpeed);
		}

		/// <summary>
		/// The source's Z is read before exploding and later applied through ApplyMarkingSpeed in
		/// the Bezier, hatch, rectangle, circle and drill branches. ExplodeShapes handles drills
		/// itself and never calls this method with a Drill.
		/// </summary>
		private ShapeExplodeResult ExplodeShape(IxtadorShape shape, int order, float markingSpeed, IScanProjectContext cache)
		{
			ShapeExplodeResult explodeResult = null;
			float num = ShapeExtenderExtensions.GetZ(shape);

			// Arcs and ellipses always use Tiny, whatever retainComposition is.
			if (shape.ShapeType == IxtadorShapeType.Arc || shape.ShapeType == IxtadorShapeType.Ellipse)
			{
				explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Tiny, true, markingSpeed);
				ApplyShapeAttributes(explodeResult, shape, order, markingSpeed);
			}
			else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
			{
				explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Simple, true, markingSpeed);

				// Polyline pieces are simplified, with the marking speed passed as the
				// simplifier's parameter.
				foreach (IxtadorShape gs2 in explodeResult.ResultShapes)
					if (gs2.ShapeType == IxtadorShapeType.Polyline)
						PolylineSimplifier.SimplifyPolyline(gs2 as IxtadorPolyline, markingSpeed);

				ApplyShapeAttributes(explodeResult, shape, order, markingSpeed);

			}
			else if (shape.ShapeType == IxtadorShapeType.CubicBezierCurve)
			{
				explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Simple, true, markingSpeed);
				foreach (IxtadorShape gs2 in explodeResult.ResultShapes)
					if (gs2.ShapeType == IxtadorShapeType.Polyline)
						PolylineSimplifier.SimplifyPolyline(gs2 as IxtadorPolyline, markingSpeed);

				ApplyMarkingSpeed(explodeResult.ResultShapes, num);
				ApplyShapeAttributes(explodeResult, shape, order, markingSpeed);

			}
			else if (shape.ShapeType == IxtadorShapeType.Hatch)
			{
				// Work is done on a clone so the selected hatch's boundary list stays untouched.
				// The boundaries are copied to b first, because ClearBoundaryShapes empties the
				// list being read.
				IxtadorHatch hatch = shape as IxtadorHatch;

				IxtadorHatch hatch2 = (IxtadorHatch)hatch.Clone();

				List<IxtadorShape> results = new List<IxtadorShape>();

				List<IxtadorShape> b = new List<IxtadorShape>();
				foreach (IxtadorShape s in hatch2.BoundaryShapeList)
				{
					b.Add(s);
				}

				hatch2.ClearBoundaryShapes();

				foreach (IxtadorShape s in b)
				{
					// These boundary types are exploded with their own registered MarkingSpeed.
					// Without that property they are kept unchanged.
					if (s.ShapeType == IxtadorShapeType.Arc || s.ShapeType == IxtadorShapeType.Ellipse || s.ShapeType == IxtadorShapeType.EllipticalArc || s.ShapeType == IxtadorShapeType.Rectangle || s.ShapeType == IxtadorShapeType.Circle || s.ShapeType == IxtadorShapeType.Polyline)
					{
						if (s.Extender != null)
						{
							if (s.Extender.IsPropertyRegistered(IxtadorShapeProperies.MarkingSpeed))
							{
								float speed = s.Extender.GetProperty<float>(IxtadorShapeProperies.MarkingSpeed);

								foreach (IxtadorShape t in ShapeExploder.ExplodeShapes(s, ExplodeOption.Simple, true, speed).ResultShapes)
									results.Add(t);
								continue;
							}

						}

						results.Add(s);
					}
					else if (s.ShapeType == IxtadorShapeType.Spline)
					{
						// Boundary splines explode with their own speed. Elliptical-arc pieces are
						// then given that speed, either by registering the property or by setting
						// it.
						float speed = s.Extender.GetProperty<float>(IxtadorShapeProperies.MarkingSpeed);

						ShapeExplodeResult ex = null;
						if (retainComposition)
							ex = ShapeExploder.ExplodeShapes(s, ExplodeOption.Tiny, true, speed);
						else
							ex = ShapeExploder.ExplodeShapes(s, ExplodeOption.Polyline, true, speed);

						foreach (IxtadorShape shape1 in ex.ResultShapes)
						{
							if (shape1.ShapeType == IxtadorShapeType.EllipticalArc)
							{
								IxtadorEllipticalArc ellipticalArc = shape1 as IxtadorEllipticalArc;

								if (((IxtadorShape)ellipticalArc).Extender == null)
									((IxtadorShape)ellipticalArc).Extender = new PropertyExtender();

								if (!((IxtadorShape)ellipticalArc).Extender.IsPropertyRegistered(IxtadorShapeProperies.MarkingSpeed))
									((IxtadorShape)ellipticalArc).Extender.RegisterProperty(IxtadorShapeProperies.MarkingSpeed, speed);
								else
									((IxtadorShape)ellipticalArc).Extender.SetProperty(IxtadorShapeProperies.MarkingSpeed, speed);
							}

							results.Add(shape1);
						}
					}
					else
					{
						results.Add(s);
					}
				}

				// The clone now holds the rebuilt boundary, made of exploded and unchanged pieces.
				hatch2.AddBoundaryShapes(results, false, false);

				if (retainComposition)
					explodeResult = ShapeExploder.ExplodeShapes(hatch2, ExplodeOption.Tiny, true, order);
				else
					explodeResult = ShapeExploder.ExplodeShapes(hatch2, ExplodeOption.Simple, true, order);

				ApplyMarkingSpeed(explodeResult.ResultShapes, num);
				ApplyShapeAttributes(explodeResult, shape, order, markingSpeed);

				// If the explode reports the clone as exploded, the list is replaced with the
				// selected hatch alone. Initialize can then delete the shape that is actually in
				// the document.
				foreach (IxtadorShape t in explodeResult.ExplodedShapes)
				{
					if (t == hatch2)
					{
						explodeResult.ExplodedShapes.Clear();

						explodeResult.ExplodedShapes.Add(hatch);

						break;
					}
				}
			}
			else if (shape.ShapeType == IxtadorShapeType.Rectangle || shape.ShapeType == IxtadorShapeType.Circle)
			{
				// Rectangles and circles receive only Z and laser properties. No appearance, order
				// or speed is copied onto their pieces.
				if (retainComposition)
					explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Tiny, true, order);
				else
					explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Simple, true, order);

				ApplyMarkingSpeed(explodeResult.ResultShapes, num);
				CopyLaserProperties(explodeResult.ResultShapes, shape);
			}
			else if (shape.ShapeType == IxtadorShapeType.Drill)
			{
				if (retainComposition)
					explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Tiny, true, order);
				else
					explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Simple, true, order);

				// Pieces receive Z and laser properties only when IsPass is registered and false.
				// Drill groups keep each piece's own repeat count.
				if (shape.Extender != null)
				{
					if (shape.Extender.IsPropertyRegistered(ShapeProperties.IsPass))
					{
						if (!shape.Extender.GetProperty<bool>(ShapeProperties.IsPass))
						{
							ApplyMarkingSpeed(explodeResult.ResultShapes, num);

							if (shape.Extender.GetProperty<bool>(ShapeProperties.IsDrillGroup))
							{
								CopyLaserPropertiesKeepRepeatCount(explodeResult.ResultShapes, shape);
							}
							else
							{
								CopyLaserProperties(explodeResult.ResultShapes, shape);
							}

						}
					}
				}
			}
			else if (shape.ShapeType == IxtadorShapeType.Spline)
			{
				if (retainComposition)
					explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Tiny, true, markingSpeed);
				else
					explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Simple, true, markingSpeed);

				ApplyShapeAttributes(explodeResult, shape, order, markingSpeed);
			}
			else
			{
				// Polygons and polylines always use Simple here; other types use Tiny only when
				// retainComposition is set.
				if (shape.ShapeType != IxtadorShapeType.Polygon && shape.ShapeType != IxtadorShapeType.Polyline && retainComposition)
					explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Tiny, true, markingSpeed);
				else
					explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Simple, true, markingSpeed);

				ApplyShapeAttributes(explodeResult, shape, order, markingSpeed);
			}

			return explodeResult;
		}

		/// <summary>
		/// Speed comes from MarkingSpeed and order from LaserOrder; order is left as passed when
		/// that property is absent. A missing or zero speed falls back to the diagonal of the
		/// shape's bounds, for example 3 by 4 gives 5. A zero diagonal gives 100. If Boundary
		/// returns false, the speed stays 0.
		/// </summary>
		static void GetMarkingParameters(ref float markingSpeed, ref int order, IxtadorRectangle boundary, IxtadorShape shape)
		{
			markingSpeed = 0f;

			if (shape.Extender != null)
			{
				if (shape.Extender.IsPropertyRegistered(IxtadorShapeProperies.MarkingSpeed))
				{
					markingSpeed = shape.Extender.GetProperty<float>(IxtadorShapeProperies.MarkingSpeed);
				}

				if (shape.Extender.IsPropertyRegistered(IxtadorShapeProperies.LaserOrder))
				{
					order = shape.Extender.GetProperty<int>(IxtadorShapeProperies.LaserOrder);
				}
			}

			if (markingSpeed == 0f)
			{
				if (shape.Boundary(boundary))
				{
					float num3 = (float)Math.Sqrt((double)((boundary.Width * boundary.Width) + (boundary.Height * boundary.Height)));

					markingSpeed = num3 * 1f;

					markingSpeed = markingSpeed == 0 ? 100 : markingSpeed;


				}
			}
		}
		/// <summary>
		/// Sets every shape's flags to the source's flags. Callers invoke this once per element,
		/// which repeats the same assignment.
		/// </summary>
		private static void CopyShapeFlags(IList<IxtadorShape> shapes, IxtadorShape source)
		{
			foreach (IxtadorShape shape in shapes)
			{
				IxtadorShapeFlags flags = source.ShapeFlag;

				shape.ShapeFlag = flags;
			}
		}
		/// <summary>
		/// Copies color, thickness, flags and reference point style, without redrawing the
		/// reference point.
		/// </summary>
		private static void CopyAppearance(IList<IxtadorShape> shapes, IxtadorShape source)
		{
			foreach (IxtadorShape shape in shapes)
			{
				shape.Color = source.Color;
				shape.Thickness = source.Thickness;
				shape.ShapeFlag = source.ShapeFlag;
				shape.SetReferencePointStyle(source.ReferencePosition, false);
			}
		}

		#endregion

		#region IAction 구현

		/// <summary>
		/// Nothing is drawn, because the whole action finishes inside Initialize.
		/// </summary>
		public void Draw(IShapeDraw graphics)
		{
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		/// <summary>
		/// Does all the work as soon as the action starts. When every selected shape is locked, no
		/// undo token is issued; the event still fires and the shapes are redrawn.
		/// </summary>
		public void Initialize(IActionReceiver actReceiver)
		{
			IList<IxtadorShape> selectedShapes;
			ActionToken token = null;

			actionReceiver = actReceiver;
			selectedShapes = CanvasUtil.FilterLockedShapes(actionReceiver.SelectedShapes, actionReceiver);

			if (selectedShapes.Count > 0)
			{
				token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, Resource.STR_ACTION_EXPLODE_COMPOSITE);
				{
					// Without a document bounding box nothing is exploded, but the completion
					// event, the redraw and the token return still happen.
					if (actionReceiver.Document.DocumentBoundingBox != null)
					{
						List<IxtadorShape> replaceBShapeds = new List<IxtadorShape>();
						List<IxtadorShape> replaceAShapeds = new List<IxtadorShape>();
						ExplodeShapes(selectedShapes, replaceBShapeds, replaceAShapeds, indexCache, actionReceiver);
						// Deletion comes after placement, because InsertShapes and GetShapeIndex
						// need the original shapes to still be in the document.
						actionReceiver.DeleteShapes(replaceAShapeds);

						actionReceiver.ClearSelectedShapes();
					}
					if (ActionCompleted != null)
					{
						ActionCompleted(this, new ActionResultEventArgs());
					}
					actionReceiver.InvalidateView(InvalidateViewLevels.Document);
					// Returning the token closes the undo step opened above, so the explode and
					// the delete undo together.
					actionReceiver.UndoRedoStack.ReturnToken(token);
				}
			}
			else
			{
				if (ActionCompleted != null)
				{
					ActionCompleted(this, new ActionResultEventArgs());
				}
				actionReceiver.InvalidateView(InvalidateViewLevels.Shapes);
			}

		}

		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
		}

		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
		}

		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		/// <summary>
		/// Throws on a null argument. Otherwise it marks the event handled and repaints the shapes.
		/// </summary>
		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException("mouseEventArgs");
			}

			mouseEventArgs.Handled = true;
			actionReceiver.InvalidateView(InvalidateViewLevels.Shapes);
		}

		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void Terminate()
		{
		}

		#endregion
	}
}
