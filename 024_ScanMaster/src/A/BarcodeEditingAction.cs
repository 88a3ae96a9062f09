/*
 * Lets the user edit one barcode shape on a canvas: move it, rotate it, resize it from corner and
 * edge handles, and open its property dialog with a double click. Mouse and key handlers drive a
 * small state machine kept in editState. A handle drag hands pointer tracking to a point-getting
 * action: Draw previews the new size on previewBarcode each frame, and OnPointAcquired commits it
 * through an Apply* helper that copies previewBarcode into barcode. All geometry comes from the
 * four vertices returned by GetOutline, and anchorPoint holds the fixed corner or edge midpoint
 * opposite the dragged handle. The multi-selection paths store the chosen handle as the int value
 * of an EditState and replay the same draw and apply helpers from a drag offset, and each
 * committed change goes on the undo stack as a before/after command.
 */
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.SerialNumber;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ScanMaster.ViewModel;

namespace A
{
	/// <summary>
	/// Holds two barcode objects. barcode is the shape in the document, and edits are written into
	/// it. previewBarcode is a working clone: previews and resize steps are built on it, and
	/// barcode.Copy(previewBarcode) then commits the result. Callers refresh the clone from barcode
	/// when a rotation, move, hotspot drag, hotspot selection or group-move preview begins, so each
	/// preview starts from the current shape.
	/// </summary>
	internal class BarcodeEditingAction : ShapeEditingAction
	{
		/// <summary>
		/// Interaction states. The resize members also serve as hotspot ids. AddHotspot and
		/// ToggleHotspot receive the int value of a state, and the multi-selection methods cast
		/// HotspotId back to EditState. The numbering follows declaration order: Idle is 0,
		/// ResizeCorner0 is 1, ResizeEdge3 is 2, ResizeCorner1 is 3, and so on. Both directions of
		/// that mapping use this one enum.
		/// </summary>
		private enum EditState
		{
			Idle,
			/// <summary>
			/// Corner states are named after the outline vertex being dragged. Edge state i is
			/// named after the edge from vertex i to vertex (i + 1) % 4. The anchor for corner i is
			/// vertex (i + 2) % 4, and the anchor for edge i is the midpoint of the opposite edge,
			/// as StartHotspotDrag and the selection methods assign it.
			/// </summary>
			ResizeCorner0,
			ResizeEdge3,
			ResizeCorner1,
			ResizeEdge0,
			ResizeCorner2,
			ResizeEdge1,
			ResizeCorner3,
			ResizeEdge2,
			/// <summary>
			/// Set by MouseDown on a rotation handle. Draw has no case for this state, and
			/// RotationCompleted returns to Idle.
			/// </summary>
			Rotating,
			/// <summary>
			/// A whole-shape drag between MouseDown and MouseUp, tracked through moveStartPoint and
			/// moveCurrentPoint.
			/// </summary>
			Moving,
			/// <summary>
			/// Entered after a successful hotspot resize. The next MouseDown, or a MouseMove with
			/// no button held, returns to Idle.
			/// </summary>
			Completed
		}

		/// <summary>
		/// Result of GetResizeMode. The draw and apply helpers only branch on Normal and
		/// TextLimited. Any other value leaves previewBarcode as it was, so the shape keeps its
		/// previous size for that pointer position.
		/// </summary>
		private enum ResizeMode
		{
			/// <summary>
			/// The size follows the pointer's distance from the sides through the anchor.
			/// </summary>
			Normal,
			Unchanged,
			/// <summary>
			/// For linear barcodes, ApplyTextLimitedSize sets a fixed height. For other types the
			/// preview stays unchanged, because that helper only acts on LinearBarcodeSettings.
			/// </summary>
			TextLimited,
			Inverted
		}

		/// <summary>
		/// Project context. It is read only after the property dialog closes, to reach the active
		/// editor for the undo command and the serialization update.
		/// </summary>
		private IScanProjectContext host;

		private IxtadorBarcode barcode;

		/// <summary>
		/// Working clone that previews and Apply* helpers modify before it is copied into barcode.
		/// Size changes written here are absolute for most types, but linear barcodes fold the
		/// current ratios into the new size, so it matters that the clone starts from the current
		/// shape.
		/// </summary>
		private IxtadorBarcode previewBarcode;

		private EditState editState = EditState.Idle;

		/// <summary>
		/// Child action pushed during a handle drag. Draw reads its AcquiredPoint as the live
		/// pointer position, and OnPointAcquired reads it as the final point. It is only meaningful
		/// while editState is one of the resize states, which is also when KeyDown and Terminate
		/// call its Terminate.
		/// </summary>
		private PointGettingAction pointGettingAction;

		/// <summary>
		/// Canvas position of the MouseDown that started a move. MouseUp measures the total delta
		/// from this point.
		/// </summary>
		private IxtadorPoint moveStartPoint;

		/// <summary>
		/// Latest pointer position during a move. MouseMove updates it and DrawMovePreview reads
		/// it.
		/// </summary>
		private IxtadorPoint moveCurrentPoint;

		/// <summary>
		/// Fixed point opposite the dragged handle, set whenever a hotspot is hit, added or
		/// toggled. GetResizeMode compares the pointer's Y with it, and the edge Apply methods
		/// refuse a pointer that lies on its projection. MoveSelectedHotspots relies on the value
		/// left by the selection methods.
		/// </summary>
		private IxtadorPoint anchorPoint;

		/// <summary>
		/// Outline vertices, cached by Initialize and refreshed on each OnHotspots call.
		/// </summary>
		private IxtadorPoint[] hotspotVertices;

		/// <summary>
		/// Serves as the epsilon for float comparisons. ApplySize also uses it as the near-zero
		/// height a linear barcode receives when it is dragged inside its text height.
		/// </summary>
		private const float Tolerance = 1E-05f;

		/// <summary>
		/// Rotation already applied to previewBarcode. DrawRotation rotates only by the difference
		/// from this value, so successive calls add up to the current angle. MouseDown resets it to
		/// 0 when a rotation starts.
		/// </summary>
		private float previousRotationAngle;

		/// <summary>
		/// Both rotation properties return the barcode's BasePoint. RotationCompleted passes this
		/// property to barcode.Rotate, so interactive rotation turns the shape about that point.
		/// </summary>
		protected override IxtadorPoint RotationRefPoint
		{
			get
			{
				// The catch hands the exception and the method's state to QPK and rethrows with
				// throw;, which keeps the original stack trace. Most members follow this pattern
				// and declare their locals before the try so the catch can pass their last values.
				try
				{
					return barcode.BasePoint.ToIxtadorPoint();
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Same point as RotationRefPoint, exposed publicly.
		/// </summary>
		public override IxtadorPoint RotationPoint
		{
			get
			{
				try
				{
					return barcode.BasePoint.ToIxtadorPoint();
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Returns true unconditionally. RotateShape still checks it before rotating a group
		/// selection.
		/// </summary>
		public override bool ShapeRotatable
		{
			get
			{
				try
				{
					return true;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Keeps references to the shape and the context, and clones the shape so the preview
		/// object exists before any gesture replaces it. Unlike most members, it has no try/catch
		/// wrapper.
		/// </summary>
		public BarcodeEditingAction(IxtadorBarcode shape, IScanProjectContext owner)
		{
			host = owner;
			barcode = shape;
			previewBarcode = (IxtadorBarcode)barcode.Clone();
		}

		/// <summary>
		/// Finds the handle under the pointer, sets the matching resize state and anchor, and hands
		/// the drag to a new point-getting action. Handles are tested in the order vertex 0,
		/// midpoint of edge 0, vertex 1, midpoint of edge 1, and so on, and the first hit wins.
		/// Midpoints are skipped for square barcode types, which resize from corners only. When
		/// nothing is hit, the state and the event are left as they were.
		/// </summary>
		private void StartHotspotDrag(CanvasMouseEventArgs mouseEventArgs, IxtadorPoint[] vertices)
		{
			// Declared before the try so the catch can log them. found, hotspot and midPoint carry
			// the search result out of the loop.
			bool found = default(bool);
			IxtadorPoint hotspot = default(IxtadorPoint);
			int i = default(int);
			IxtadorPoint midPoint = default(IxtadorPoint);
			try
			{
				found = false;
				hotspot = new IxtadorPoint();
				for (i = 0; i < vertices.Length; i++)
				{
					if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, vertices[i]))
					{
						switch (i)
						{
						case 0:
							editState = EditState.ResizeCorner0;
							anchorPoint = vertices[2].Clone2D();
							break;
						case 1:
							editState = EditState.ResizeCorner1;
							anchorPoint = vertices[3].Clone2D();
							break;
						case 2:
							editState = EditState.ResizeCorner2;
							anchorPoint = vertices[0].Clone2D();
							break;
						case 3:
							editState = EditState.ResizeCorner3;
							anchorPoint = vertices[1].Clone2D();
							break;
						}
						found = true;
						// hotspot records the exact handle position rather than the click
						// position.
						hotspot.Copy(vertices[i]);
						break;
					}
					// Midpoint of edge i. The modulo wraps edge 3 back to vertex 0.
					midPoint = PointUtil.MidPoint(vertices[i], vertices[(i + 1) % vertices.Length]);
					if (!IsSquareBarcode(barcode.BarcodeSettings.BarcodeType) && OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, midPoint))
					{
						switch (i)
						{
						case 0:
							editState = EditState.ResizeEdge0;
							anchorPoint = PointUtil.MidPoint(vertices[2], vertices[3]);
							break;
						case 1:
							editState = EditState.ResizeEdge1;
							anchorPoint = PointUtil.MidPoint(vertices[3], vertices[0]);
							break;
						case 2:
							editState = EditState.ResizeEdge2;
							anchorPoint = PointUtil.MidPoint(vertices[0], vertices[1]);
							break;
						case 3:
							editState = EditState.ResizeEdge3;
							anchorPoint = PointUtil.MidPoint(vertices[1], vertices[2]);
							break;
						}
						found = true;
						hotspot.Copy(midPoint);
						break;
					}
				}
				if (found)
				{
					// The new point-getting action tracks the pointer from here on.
					// OnPointAcquired is subscribed so it receives the final point and commits the
					// resize.
					pointGettingAction = IActionReceiver.CreatePointGettingAction();
					pointGettingAction.ActionCompleted += OnPointAcquired;
					// The preview is reset so the resize frames start from the current shape.
					previewBarcode = (IxtadorBarcode)barcode.Clone();
					IActionReceiver.PushAction(pointGettingAction);
					pointGettingAction.Initialize(IActionReceiver);
					// AcquiredPoint is seeded with the handle position and the cursor is moved
					// onto it. The first preview frame then starts exactly on the handle, not at
					// the offset where the click landed inside the hotspot area.
					pointGettingAction.AcquiredPoint.Copy(hotspot);
					IActionReceiver.SetCursorPosition(hotspot.X, hotspot.Y);
					mouseEventArgs.Handled = true;
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, mouseEventArgs, vertices, found, hotspot, i, midPoint);
				throw;
			}
		}

		/// <summary>
		/// Builds the barcode's bounding quadrilateral. It starts as a rectangle with vertex 0 at
		/// the origin, vertex 1 at (width, 0), vertex 2 at (width, height) and vertex 3 at (0,
		/// height). It is then rotated by the barcode's Angle and moved by Location. This numbering
		/// is what the corner and edge indices across the class refer to. Example: width 20, height
		/// 10, angle 0 and Location (5, 5) give (5,5), (25,5), (25,15) and (5,15).
		/// </summary>
		private static IxtadorPolyline GetOutline(IxtadorBarcode shape)
		{
			float height = default(float);
			float width = default(float);
			try
			{
				IxtadorPolyline outline = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
				outline.Vertices.Add(new IxtadorPoint());
				outline.Vertices.Add(new IxtadorPoint());
				outline.Vertices.Add(new IxtadorPoint());
				outline.Vertices.Add(new IxtadorPoint());
				// Width and height are read from the type-specific settings class. MaximaQRCode
				// settings are read through DataMatrixSettings, and any type not listed is read as
				// LinearBarcodeSettings.
				if (shape.BarcodeSettings.BarcodeType == BarcodeType.DataMatrix)
				{
					height = (shape.BarcodeSettings as DataMatrixSettings).Height;
					width = (shape.BarcodeSettings as DataMatrixSettings).Width;
				}
				else if (shape.BarcodeSettings.BarcodeType == BarcodeType.MaximaQRCode)
				{
					height = (shape.BarcodeSettings as DataMatrixSettings).Height;
					width = (shape.BarcodeSettings as DataMatrixSettings).Width;
				}
				else if (shape.BarcodeSettings.BarcodeType == BarcodeType.QRCode)
				{
					height = (shape.BarcodeSettings as QRCodeSettings).Height;
					width = (shape.BarcodeSettings as QRCodeSettings).Width;
				}
				else if (shape.BarcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
				{
					height = (shape.BarcodeSettings as MicroQRCodeSettings).Height;
					width = (shape.BarcodeSettings as MicroQRCodeSettings).Width;
				}
				else if (shape.BarcodeSettings.BarcodeType == BarcodeType.PDF417)
				{
					height = (shape.BarcodeSettings as PDF417BarcodeSetting).Height;
					width = (shape.BarcodeSettings as PDF417BarcodeSetting).Width;
				}
				else if (shape.BarcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
				{
					height = (shape.BarcodeSettings as MacroPDF417BarcodeSetting).Height;
					width = (shape.BarcodeSettings as MacroPDF417BarcodeSetting).Width;
				}
				else
				{
					height = (shape.BarcodeSettings as LinearBarcodeSettings).Height;
					width = (shape.BarcodeSettings as LinearBarcodeSettings).Width;
				}
				outline.Vertices[1].Move(width, 0f);
				outline.Vertices[2].Move(width, height);
				outline.Vertices[3].Move(0f, height);
				outline.Closed = true;
				outline.Rotate(shape.Angle);
				outline.Move(shape.Location.X, shape.Location.Y);
				return outline;
			}
			catch (Exception ex)
			{
				QPK.B(ex, shape, height, width);
				throw;
			}
		}

		/// <summary>
		/// Draws the outline as four separate segments, the last one closing from fourth back to
		/// first. The callers pass GetOutline vertices in index order.
		/// </summary>
		private static void DrawQuadrilateral(IShapeDraw graphics, IxtadorPoint first, IxtadorPoint second, IxtadorPoint third, IxtadorPoint fourth)
		{
			try
			{
				graphics.DrawLine(first, second);
				graphics.DrawLine(second, third);
				graphics.DrawLine(third, fourth);
				graphics.DrawLine(fourth, first);
			}
			catch (Exception ex)
			{
				QPK.C(ex, graphics, first, second, third, fourth);
				throw;
			}
		}

		/// <summary>
		/// Each frame resets the preview's Location from barcode and then offsets it by the total
		/// drag, so offsets from earlier frames do not accumulate. Example: a start of (10,10) and
		/// a current point of (14,7) draw the preview shifted by (4,-3) from the barcode's own
		/// location.
		/// </summary>
		private void DrawMovePreview(IShapeDraw graphics)
		{
			float dx = default(float);
			float dy = default(float);
			try
			{
				previewBarcode.Location.Copy(barcode.Location);
				dx = moveCurrentPoint.X - moveStartPoint.X;
				dy = moveCurrentPoint.Y - moveStartPoint.Y;
				previewBarcode.Move(dx, dy);
				graphics.DrawShapes(previewBarcode);
			}
			catch (Exception ex)
			{
				QPK.E(ex, this, graphics, dx, dy);
				throw;
			}
		}

		private void DrawCorner0Resize(IShapeDraw graphics, IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			IxtadorPoint[] outline = default(IxtadorPoint[]);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex2, vertex3, point);
					width = DistanceToLine(vertex1, vertex2, point);
					// Only changes the height of square barcode types, keeping it at least the
					// width scaled by the current aspect. For other types the measured height
					// passes through.
					height = AdjustSquareSize(height, width);
					location = GetCorner0Location(point, vertex0, vertex1, vertex2, vertex3, height);
					// ApplySize writes the location and size into previewBarcode only. barcode
					// stays untouched until an Apply method commits.
					ApplySize(previewBarcode, location, height, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					// In TextLimited mode the fixed text-limited height is used only to place the
					// location. Example: OnscreenValueBoxesMaxValue 40 gives 40 / 2 + 30 = 50. The
					// size itself comes from ApplyTextLimitedSize.
					height = IActionReceiver.Environment.OnscreenValueBoxesMaxValue / 2f + 30f;
					location = GetCorner0Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				graphics.DrawShapes(previewBarcode);
				graphics.EnableDashMode();
				// The dashed outline is recomputed from barcode, not from the preview, so it shows
				// the size from before the drag.
				outline = GetOutline(barcode).Vertices.ToArray();
				DrawQuadrilateral(graphics, outline[0], outline[1], outline[2], outline[3]);
				graphics.DisableDashMode();
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, graphics, point, state, mode, height, width, location, vertex0, vertex1, vertex2, vertex3, outline });
				throw;
			}
		}

		private void DrawCorner3Resize(IShapeDraw graphics, IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			IxtadorPoint[] outline = default(IxtadorPoint[]);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex0, vertex1, point);
					width = DistanceToLine(vertex1, vertex2, point);
					height = AdjustSquareSize(height, width);
					location = GetCorner3Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplySize(previewBarcode, location, height, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					height = IActionReceiver.Environment.OnscreenValueBoxesMaxValue / 2f + 30f;
					location = GetCorner3Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				graphics.DrawShapes(previewBarcode);
				graphics.EnableDashMode();
				outline = GetOutline(barcode).Vertices.ToArray();
				DrawQuadrilateral(graphics, outline[0], outline[1], outline[2], outline[3]);
				graphics.DisableDashMode();
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, graphics, point, state, mode, height, width, location, vertex0, vertex1, vertex2, vertex3, outline });
				throw;
			}
		}

		private void DrawCorner2Resize(IShapeDraw graphics, IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			IxtadorPoint[] outline = default(IxtadorPoint[]);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex0, vertex1, point);
					width = DistanceToLine(vertex0, vertex3, point);
					height = AdjustSquareSize(height, width);
					location = GetCorner2Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplySize(previewBarcode, location, height, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					height = IActionReceiver.Environment.OnscreenValueBoxesMaxValue / 2f + 30f;
					location = GetCorner2Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				graphics.DrawShapes(previewBarcode);
				graphics.EnableDashMode();
				outline = GetOutline(barcode).Vertices.ToArray();
				DrawQuadrilateral(graphics, outline[0], outline[1], outline[2], outline[3]);
				graphics.DisableDashMode();
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, graphics, point, state, mode, height, width, location, vertex0, vertex1, vertex2, vertex3, outline });
				throw;
			}
		}

		private void DrawCorner1Resize(IShapeDraw graphics, IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			IxtadorPoint[] outline = default(IxtadorPoint[]);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex3, vertex2, point);
					width = DistanceToLine(vertex3, vertex0, point);
					height = AdjustSquareSize(height, width);
					location = GetCorner1Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplySize(previewBarcode, location, height, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					height = IActionReceiver.Environment.OnscreenValueBoxesMaxValue / 2f + 30f;
					location = GetCorner1Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				graphics.DrawShapes(previewBarcode);
				graphics.EnableDashMode();
				outline = GetOutline(barcode).Vertices.ToArray();
				DrawQuadrilateral(graphics, outline[0], outline[1], outline[2], outline[3]);
				graphics.DisableDashMode();
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, graphics, point, state, mode, height, width, location, vertex0, vertex1, vertex2, vertex3, outline });
				throw;
			}
		}

		private void DrawEdge3Resize(IShapeDraw graphics, IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			IxtadorPoint[] outline = default(IxtadorPoint[]);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					// Unlike the other previews, this branch re-clones barcode on every frame
					// before changing the width, so each frame starts from the committed shape.
					previewBarcode = barcode.Clone() as IxtadorBarcode;
					width = DistanceToLine(vertex2, vertex1, point);
					location = GetEdge3Location(point, vertex0, vertex1, vertex2, vertex3);
					previewBarcode.Location.Copy(location);
					ApplyWidth(previewBarcode, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					location = GetEdge3Location(point, vertex0, vertex1, vertex2, vertex3);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				graphics.DrawShapes(previewBarcode);
				graphics.EnableDashMode();
				outline = GetOutline(barcode).Vertices.ToArray();
				DrawQuadrilateral(graphics, outline[0], outline[1], outline[2], outline[3]);
				graphics.DisableDashMode();
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, graphics, point, state, mode, width, location, vertex0, vertex1, vertex2, vertex3, outline });
				throw;
			}
		}

		private void DrawEdge2Resize(IShapeDraw graphics, IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			IxtadorPoint[] outline = default(IxtadorPoint[]);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex0, vertex1, point);
					location = GetEdge2Location(point, vertex0, vertex1, vertex2, vertex3);
					previewBarcode.Location.Copy(location);
					ApplyHeight(previewBarcode, height);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					location = GetEdge2Location(point, vertex0, vertex1, vertex2, vertex3);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				graphics.DrawShapes(previewBarcode);
				graphics.EnableDashMode();
				outline = GetOutline(barcode).Vertices.ToArray();
				DrawQuadrilateral(graphics, outline[0], outline[1], outline[2], outline[3]);
				graphics.DisableDashMode();
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, graphics, point, state, mode, height, location, vertex0, vertex1, vertex2, vertex3, outline });
				throw;
			}
		}

		private void DrawEdge1Resize(IShapeDraw graphics, IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					width = DistanceToLine(vertex0, vertex3, point);
					location = GetEdge1Location(point, vertex0, vertex1, vertex2, vertex3);
					previewBarcode.Location.Copy(location);
					ApplyWidth(previewBarcode, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					location = GetEdge1Location(point, vertex0, vertex1, vertex2, vertex3);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				graphics.DrawShapes(previewBarcode);
				graphics.EnableDashMode();
				// The dashed outline reuses the vertex clones taken above instead of building a
				// second outline. The geometry is the same.
				DrawQuadrilateral(graphics, vertex0, vertex1, vertex2, vertex3);
				graphics.DisableDashMode();
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, graphics, point, state, mode, width, location, vertex0, vertex1, vertex2, vertex3 });
				throw;
			}
		}

		private void DrawEdge0Resize(IShapeDraw graphics, IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex3, vertex2, point);
					location = GetEdge0Location(point, vertex0, vertex1, vertex2, vertex3);
					// Here the computed point object itself becomes previewBarcode.Location, where
					// the other edge previews copy into the existing Location.
					previewBarcode.Location = location;
					ApplyHeight(previewBarcode, height);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					location = GetEdge0Location(point, vertex0, vertex1, vertex2, vertex3);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				graphics.DrawShapes(previewBarcode);
				graphics.EnableDashMode();
				DrawQuadrilateral(graphics, vertex0, vertex1, vertex2, vertex3);
				graphics.DisableDashMode();
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, graphics, point, state, mode, height, location, vertex0, vertex1, vertex2, vertex3 });
				throw;
			}
		}

		/// <summary>
		/// Commit counterpart of DrawCorner0Resize. It computes the same size and location on
		/// previewBarcode and then copies the preview into barcode instead of drawing. It returns
		/// true whenever it does not throw; only the edge Apply methods can refuse a point.
		/// </summary>
		private bool ApplyCorner0Resize(IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex2, vertex3, point);
					width = DistanceToLine(vertex1, vertex2, point);
					height = AdjustSquareSize(height, width);
					location = GetCorner0Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplySize(previewBarcode, location, height, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					height = IActionReceiver.Environment.OnscreenValueBoxesMaxValue / 2f + 30f;
					location = GetCorner0Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				// In any mode other than Normal or TextLimited, the preview is copied unchanged,
				// so barcode keeps the state the preview held.
				barcode.Copy(previewBarcode);
				return true;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, point, state, mode, height, width, location, vertex0, vertex1, vertex2, vertex3 });
				throw;
			}
		}

		/// <summary>
		/// Commit counterpart of DrawCorner1Resize, with the same measurements against the sides
		/// through vertex 3.
		/// </summary>
		private bool ApplyCorner1Resize(IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex3, vertex2, point);
					width = DistanceToLine(vertex3, vertex0, point);
					height = AdjustSquareSize(height, width);
					location = GetCorner1Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplySize(previewBarcode, location, height, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					height = IActionReceiver.Environment.OnscreenValueBoxesMaxValue / 2f + 30f;
					location = GetCorner1Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				barcode.Copy(previewBarcode);
				return true;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, point, state, mode, height, width, location, vertex0, vertex1, vertex2, vertex3 });
				throw;
			}
		}

		/// <summary>
		/// Commit counterpart of DrawCorner2Resize, with the measurements against the sides through
		/// vertex 0.
		/// </summary>
		private bool ApplyCorner2Resize(IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex0, vertex1, point);
					width = DistanceToLine(vertex0, vertex3, point);
					height = AdjustSquareSize(height, width);
					location = GetCorner2Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplySize(previewBarcode, location, height, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					width = DistanceToLine(vertex0, vertex3, point);
					location = GetCorner2Location(point, vertex0, vertex1, vertex2, vertex3, width);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				barcode.Copy(previewBarcode);
				return true;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, point, state, mode, height, width, location, vertex0, vertex1, vertex2, vertex3 });
				throw;
			}
		}

		/// <summary>
		/// Commit counterpart of DrawCorner3Resize, with the measurements against the sides through
		/// vertex 1.
		/// </summary>
		private bool ApplyCorner3Resize(IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			try
			{
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex0, vertex1, point);
					width = DistanceToLine(vertex1, vertex2, point);
					height = AdjustSquareSize(height, width);
					location = GetCorner3Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplySize(previewBarcode, location, height, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					height = IActionReceiver.Environment.OnscreenValueBoxesMaxValue / 2f + 30f;
					location = GetCorner3Location(point, vertex0, vertex1, vertex2, vertex3, height);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				barcode.Copy(previewBarcode);
				return true;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, point, state, mode, height, width, location, vertex0, vertex1, vertex2, vertex3 });
				throw;
			}
		}

		/// <summary>
		/// Commits an edge 0-1 drag. It returns false without touching either shape when
		/// PointUtil.DistanceToProjection(anchorPoint, barcode.Angle, point) is zero within
		/// Tolerance. OnPointAcquired then pushes a new point-getting action instead of finishing.
		/// Edges 0 and 2 test along the barcode angle, and edges 1 and 3 along the angle plus 90.
		/// </summary>
		private bool ApplyEdge0Resize(IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			try
			{
				if (MathUtil.FloatEq(PointUtil.DistanceToProjection(anchorPoint, barcode.Angle, point), 0f, Tolerance))
				{
					return false;
				}
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex3, vertex2, point);
					location = GetEdge0Location(point, vertex0, vertex1, vertex2, vertex3);
					previewBarcode.Location.Copy(location);
					ApplyHeight(previewBarcode, height);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					location = GetEdge0Location(point, vertex0, vertex1, vertex2, vertex3);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				barcode.Copy(previewBarcode);
				return true;
			}
			catch (Exception ex)
			{
				QPK.H(ex, this, point, state, mode, height, location, vertex0, vertex1, vertex2, vertex3);
				throw;
			}
		}

		private bool ApplyEdge1Resize(IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			try
			{
				if (MathUtil.FloatEq(PointUtil.DistanceToProjection(anchorPoint, barcode.Angle + 90f, point), 0f, Tolerance))
				{
					return false;
				}
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					width = DistanceToLine(vertex0, vertex3, point);
					location = GetEdge1Location(point, vertex0, vertex1, vertex2, vertex3);
					previewBarcode.Location.Copy(location);
					ApplyWidth(previewBarcode, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					location = GetEdge1Location(point, vertex0, vertex1, vertex2, vertex3);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				barcode.Copy(previewBarcode);
				return true;
			}
			catch (Exception ex)
			{
				QPK.H(ex, this, point, state, mode, width, location, vertex0, vertex1, vertex2, vertex3);
				throw;
			}
		}

		private bool ApplyEdge2Resize(IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float height = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			try
			{
				if (MathUtil.FloatEq(PointUtil.DistanceToProjection(anchorPoint, barcode.Angle, point), 0f, Tolerance))
				{
					return false;
				}
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					height = DistanceToLine(vertex0, vertex1, point);
					location = GetEdge2Location(point, vertex0, vertex1, vertex2, vertex3);
					previewBarcode.Location.Copy(location);
					ApplyHeight(previewBarcode, height);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					location = GetEdge2Location(point, vertex0, vertex1, vertex2, vertex3);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				barcode.Copy(previewBarcode);
				return true;
			}
			catch (Exception ex)
			{
				QPK.H(ex, this, point, state, mode, height, location, vertex0, vertex1, vertex2, vertex3);
				throw;
			}
		}

		private bool ApplyEdge3Resize(IxtadorPoint point, EditState state)
		{
			ResizeMode mode = default(ResizeMode);
			float width = default(float);
			IxtadorPoint location = default(IxtadorPoint);
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			try
			{
				if (MathUtil.FloatEq(PointUtil.DistanceToProjection(anchorPoint, barcode.Angle + 90f, point), 0f, Tolerance))
				{
					return false;
				}
				mode = GetResizeMode(barcode, point, anchorPoint, state);
				location = null;
				IxtadorPoint[] vertices = GetOutline(barcode).Vertices.ToArray();
				vertex0 = vertices[0].Clone();
				vertex1 = vertices[1].Clone();
				vertex2 = vertices[2].Clone();
				vertex3 = vertices[3].Clone();
				if (mode == ResizeMode.Normal)
				{
					width = DistanceToLine(vertex2, vertex1, point);
					location = GetEdge3Location(point, vertex0, vertex1, vertex2, vertex3);
					previewBarcode.Location.Copy(location);
					ApplyWidth(previewBarcode, width);
				}
				else if (mode == ResizeMode.TextLimited)
				{
					location = GetEdge3Location(point, vertex0, vertex1, vertex2, vertex3);
					ApplyTextLimitedSize(previewBarcode, location);
				}
				barcode.Copy(previewBarcode);
				return true;
			}
			catch (Exception ex)
			{
				QPK.H(ex, this, point, state, mode, width, location, vertex0, vertex1, vertex2, vertex3);
				throw;
			}
		}

		/// <summary>
		/// Decides how a pointer position resizes the shape. A special band applies only to linear
		/// barcodes with a custom text height, and only to handles that change height (all four
		/// corners and edges 0 and 2). Inside that band, a pointer whose vertical offset from the
		/// anchor is within the scaled text height gives TextLimited or Inverted instead of Normal.
		/// Every other barcode type is Normal unless the pointer sits on the anchor.
		/// </summary>
		private static ResizeMode GetResizeMode(IxtadorBarcode shape, IxtadorPoint point, IxtadorPoint anchor, EditState state)
		{
			ResizeMode mode = ResizeMode.Normal;
			LinearBarcodeSettings linearSettings = null;
			float textHeight = 0f;
			float offset = 0f;
			try
			{
				mode = ResizeMode.Normal;
				linearSettings = shape.BarcodeSettings as LinearBarcodeSettings;
				if (linearSettings != null)
				{
					// Edges 1 and 3 change only the width, so they never enter the text-height
					// band.
					if (state == EditState.ResizeCorner0 || state == EditState.ResizeCorner1 || state == EditState.ResizeEdge0 || state == EditState.ResizeCorner2 || state == EditState.ResizeCorner3 || state == EditState.ResizeEdge2)
					{
						// The band half-width is HumanReadableTextHeight multiplied by Math.Cos of
						// the barcode angle. Example at angle 0, where the cosine is 1: text
						// height 2, anchor.Y 10 and pointer.Y 9 give offset 1, which is inside the
						// band, so corner 0 gets TextLimited. A pointer.Y of 11 gives offset -1
						// and Inverted. For corners 2 and 3 and edge 2 the signs are swapped.
						textHeight = (float)((double)linearSettings.HumanReadableTextData.HumanReadableTextHeight * Math.Cos(shape.Angle));
						if (!linearSettings.HumanReadableTextData.UseDefaultTextHeight)
						{
							// Only the canvas Y difference is compared; the X coordinates play no
							// part.
							offset = anchor.Y - point.Y;
							if (Math.Abs(offset) < textHeight + Tolerance)
							{
								if (state == EditState.ResizeCorner2 || state == EditState.ResizeCorner3 || state == EditState.ResizeEdge2)
								{
									mode = ((offset < 0f) ? ResizeMode.TextLimited : ResizeMode.Inverted);
								}
								else if (offset < 0f)
								{
									mode = ResizeMode.Inverted;
								}
								else
								{
									mode = ResizeMode.TextLimited;
								}
							}
						}
					}
				}
				else if (point.EqualXY(anchor, Tolerance))
				{
					// For non-linear types, a pointer on the anchor gives TextLimited, and since
					// ApplyTextLimitedSize ignores non-linear settings, that pointer leaves the
					// preview unchanged.
					mode = ResizeMode.TextLimited;
				}
				return mode;
			}
			catch (Exception ex)
			{
				QPK.G(ex, shape, point, anchor, state, mode, linearSettings, textHeight, offset);
				throw;
			}
		}

		/// <summary>
		/// Collapses a linear barcode to a fixed height and moves it to location.
		/// </summary>
		private void ApplyTextLimitedSize(IxtadorBarcode target, IxtadorPoint location)
		{
			LinearBarcodeSettings linearSettings = null;
			float width = default(float);
			float widthRatio = default(float);
			double scaledWidth = default(double);
			try
			{
				// Settings are read from previewBarcode, not from target. Every caller passes
				// previewBarcode, so both refer to the same object.
				linearSettings = previewBarcode.BarcodeSettings as LinearBarcodeSettings;
				if (linearSettings != null)
				{
					target.Location = location;
					// The fixed height is OnscreenValueBoxesMaxValue / 2 + 30, so a value of 40
					// gives 50. HeightRatio is set to 1 so that height is used unscaled.
					linearSettings.Height = IActionReceiver.Environment.OnscreenValueBoxesMaxValue / 2f + 30f;
					linearSettings.HeightRatio = 1f;
					width = linearSettings.Width;
					widthRatio = linearSettings.WidthRatio;
					// The width ratio is folded into Width so the product is kept while the ratio
					// returns to 1. Example: width 20 with ratio 1.5 becomes width 30 with ratio
					// 1. Math.Abs drops a negative product's sign.
					scaledWidth = Math.Abs(width * widthRatio);
					linearSettings.Width = (float)scaledWidth;
					linearSettings.WidthRatio = 1f;
					// Dependent dimensions are recomputed after the direct edits to Height and
					// Width, as the other linear branches also do.
					BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(linearSettings);
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, target, location, linearSettings, width, widthRatio, scaledWidth);
				throw;
			}
		}

		private IxtadorPoint GetCorner0Location(IxtadorPoint point, IxtadorPoint vertex0, IxtadorPoint vertex1, IxtadorPoint vertex2, IxtadorPoint vertex3, float height)
		{
			IxtadorPoint result = default(IxtadorPoint);
			bool secondSide = default(bool);
			int sideCase = default(int);
			IxtadorPoint squarePoint = default(IxtadorPoint);
			try
			{
				// Example: with the unrotated 20 x 10 outline at the origin, the pointer (-5, -2)
				// lies on the inner side of both lines, which is case 0, so (-5, -2) becomes the
				// location.
				result = new IxtadorPoint(0f, 0f);
				bool firstSide = AreOnSameSide(vertex1, vertex2, vertex3, point);
				secondSide = AreOnSameSide(vertex2, vertex3, vertex1, point);
				sideCase = GetSideCase(firstSide, secondSide);
				if (IsSquareBarcode(barcode.BarcodeSettings.BarcodeType))
				{
					// Square types replace the pointer with a point on the diagonal from vertex 2
					// toward vertex 0. Its distance is the diagonal length times the new height
					// over the current height, which keeps the aspect. Example: diagonal 10,
					// current height 5 and new height 6 put it 12 from vertex 2, that is 2 beyond
					// vertex 0.
					squarePoint = PointAlongLine(vertex2, vertex0, ScaledDistance(vertex2, vertex0, height / GetHeight(barcode.BarcodeSettings)));
					switch (sideCase)
					{
					case 0:
						result = squarePoint;
						break;
					case 1:
						result = ProjectOntoLine(vertex1, vertex2, squarePoint);
						break;
					case 2:
						result = vertex2;
						break;
					case 3:
						result = ProjectOntoLine(vertex2, vertex3, squarePoint);
						break;
					}
				}
				else
				{
					switch (sideCase)
					{
					case 0:
						result = point;
						break;
					case 1:
						result = ProjectOntoLine(vertex1, vertex2, point);
						break;
					case 2:
						result = vertex2;
						break;
					case 3:
						result = ProjectOntoLine(vertex2, vertex3, point);
						break;
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, point, vertex0, vertex1, vertex2, vertex3, height, result, secondSide, sideCase, squarePoint });
				throw;
			}
		}

		private IxtadorPoint GetCorner3Location(IxtadorPoint point, IxtadorPoint vertex0, IxtadorPoint vertex1, IxtadorPoint vertex2, IxtadorPoint vertex3, float height)
		{
			IxtadorPoint result = default(IxtadorPoint);
			bool secondSide = default(bool);
			int sideCase = default(int);
			IxtadorPoint squarePoint = default(IxtadorPoint);
			try
			{
				result = new IxtadorPoint(0f, 0f);
				bool firstSide = AreOnSameSide(vertex0, vertex1, vertex2, point);
				secondSide = AreOnSameSide(vertex1, vertex2, vertex0, point);
				sideCase = GetSideCase(firstSide, secondSide);
				if (IsSquareBarcode(barcode.BarcodeSettings.BarcodeType))
				{
					squarePoint = PointAlongLine(vertex1, vertex3, ScaledDistance(vertex1, vertex3, height / GetHeight(barcode.BarcodeSettings)));
					switch (sideCase)
					{
					case 0:
						result = ProjectOntoLine(vertex0, vertex1, squarePoint);
						break;
					case 1:
						result = ReflectAcrossLine(vertex0, vertex1, squarePoint);
						break;
					case 2:
						result = ProjectOntoLine(vertex1, vertex2, ReflectAcrossLine(vertex0, vertex1, squarePoint));
						break;
					case 3:
						result = vertex1;
						break;
					}
				}
				else
				{
					switch (sideCase)
					{
					case 0:
						result = ProjectOntoLine(vertex0, vertex1, point);
						break;
					case 1:
						result = point;
						break;
					case 2:
						result = ProjectOntoLine(vertex1, vertex2, point);
						break;
					case 3:
						result = vertex1;
						break;
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, point, vertex0, vertex1, vertex2, vertex3, height, result, secondSide, sideCase, squarePoint });
				throw;
			}
		}

		private IxtadorPoint GetCorner2Location(IxtadorPoint point, IxtadorPoint vertex0, IxtadorPoint vertex1, IxtadorPoint vertex2, IxtadorPoint vertex3, float height)
		{
			IxtadorPoint result = default(IxtadorPoint);
			bool secondSide = default(bool);
			int sideCase = default(int);
			IxtadorPoint squarePoint = default(IxtadorPoint);
			try
			{
				result = new IxtadorPoint(0f, 0f);
				bool firstSide = AreOnSameSide(vertex0, vertex3, vertex1, point);
				secondSide = AreOnSameSide(vertex0, vertex1, vertex3, point);
				sideCase = GetSideCase(firstSide, secondSide);
				if (IsSquareBarcode(barcode.BarcodeSettings.BarcodeType))
				{
					squarePoint = PointAlongLine(vertex0, vertex2, ScaledDistance(vertex0, vertex2, height / GetHeight(barcode.BarcodeSettings)));
					switch (sideCase)
					{
					case 0:
						result = vertex0;
						break;
					case 1:
						result = ProjectOntoLine(vertex0, vertex1, ReflectAcrossLine(vertex0, vertex3, squarePoint));
						break;
					case 2:
						result = ReflectAcrossLine(vertex0, vertex1, ReflectAcrossLine(vertex0, vertex3, squarePoint));
						break;
					case 3:
						result = ProjectOntoLine(vertex0, vertex3, ReflectAcrossLine(vertex0, vertex1, squarePoint));
						break;
					}
				}
				else
				{
					switch (sideCase)
					{
					case 0:
						result = vertex0;
						break;
					case 1:
						result = ProjectOntoLine(vertex0, vertex1, point);
						break;
					case 2:
						result = point;
						break;
					case 3:
						result = ProjectOntoLine(vertex0, vertex3, point);
						break;
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, point, vertex0, vertex1, vertex2, vertex3, height, result, secondSide, sideCase, squarePoint });
				throw;
			}
		}

		private IxtadorPoint GetCorner1Location(IxtadorPoint point, IxtadorPoint vertex0, IxtadorPoint vertex1, IxtadorPoint vertex2, IxtadorPoint vertex3, float height)
		{
			IxtadorPoint result = default(IxtadorPoint);
			bool secondSide = default(bool);
			int sideCase = default(int);
			IxtadorPoint squarePoint = default(IxtadorPoint);
			try
			{
				result = new IxtadorPoint(0f, 0f);
				bool firstSide = AreOnSameSide(vertex3, vertex2, vertex0, point);
				secondSide = AreOnSameSide(vertex0, vertex3, vertex2, point);
				sideCase = GetSideCase(firstSide, secondSide);
				if (IsSquareBarcode(barcode.BarcodeSettings.BarcodeType))
				{
					squarePoint = PointAlongLine(vertex3, vertex1, ScaledDistance(vertex3, vertex1, height / GetHeight(barcode.BarcodeSettings)));
					switch (sideCase)
					{
					case 0:
						result = ProjectOntoLine(vertex0, vertex3, squarePoint);
						break;
					case 1:
						result = vertex3;
						break;
					case 2:
						result = ProjectOntoLine(vertex2, vertex3, ReflectAcrossLine(vertex0, vertex3, squarePoint));
						break;
					case 3:
						result = ReflectAcrossLine(vertex0, vertex3, squarePoint);
						break;
					}
				}
				else
				{
					switch (sideCase)
					{
					case 0:
						result = ProjectOntoLine(vertex0, vertex3, point);
						break;
					case 1:
						result = vertex3;
						break;
					case 2:
						result = ProjectOntoLine(vertex2, vertex3, point);
						break;
					case 3:
						result = point;
						break;
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, point, vertex0, vertex1, vertex2, vertex3, height, result, secondSide, sideCase, squarePoint });
				throw;
			}
		}

		/// <summary>
		/// New Location for a drag of edge 3-0. If the pointer is on the same side of edge 1-2
		/// as vertex 3, the location is where a line through the pointer, parallel to edge 1-2,
		/// meets the line through vertices 0 and 1. Otherwise the location snaps to vertex 1.
		/// </summary>
		private static IxtadorPoint GetEdge3Location(IxtadorPoint point, IxtadorPoint vertex0, IxtadorPoint vertex1, IxtadorPoint vertex2, IxtadorPoint vertex3)
		{
			IxtadorPoint result = default(IxtadorPoint);
			float slope1 = default(float);
			float factor1 = default(float);
			float offset1 = default(float);
			float slope2 = default(float);
			float factor2 = default(float);
			float offset2 = default(float);
			try
			{
				result = new IxtadorPoint(0f, 0f);
				if (AreOnSameSide(vertex1, vertex2, vertex3, point))
				{
					if (vertex2.X - vertex1.X == 0f)
					{
						slope1 = 1f;
						factor1 = 0f;
						offset1 = 0f - point.X;
					}
					else
					{
						slope1 = (vertex2.Y - vertex1.Y) / (vertex2.X - vertex1.X);
						factor1 = 1f;
						// For a sloped edge the coefficients are (slope, 1, offset), where offset
						// is built from the pointer as point.Y - point.X * slope. All four edge
						// location methods build their lines this way.
						offset1 = point.Y - point.X * slope1;
					}
					if (vertex0.X - vertex1.X == 0f)
					{
						slope2 = 1f;
						factor2 = 0f;
						offset2 = 0f - vertex0.X;
					}
					else
					{
						slope2 = (vertex0.Y - vertex1.Y) / (vertex0.X - vertex1.X);
						factor2 = 1f;
						offset2 = vertex0.Y - slope2 * vertex0.X;
					}
					result = IntersectLines(slope1, factor1, offset1, slope2, factor2, offset2);
				}
				else
				{
					result = vertex1;
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { point, vertex0, vertex1, vertex2, vertex3, result, slope1, factor1, offset1, slope2, factor2, offset2 });
				throw;
			}
		}

		/// <summary>
		/// New Location for a drag of edge 1-2. If the pointer has not crossed edge 0-3, the location
		/// stays vertex 0. Otherwise it is where a line through the pointer, parallel to edge 0-3,
		/// meets line 0-1.
		/// </summary>
		private static IxtadorPoint GetEdge1Location(IxtadorPoint point, IxtadorPoint vertex0, IxtadorPoint vertex1, IxtadorPoint vertex2, IxtadorPoint vertex3)
		{
			IxtadorPoint result = default(IxtadorPoint);
			float slope1 = default(float);
			float factor1 = default(float);
			float offset1 = default(float);
			float slope2 = default(float);
			float factor2 = default(float);
			float offset2 = default(float);
			try
			{
				result = new IxtadorPoint(0f, 0f);
				if (AreOnSameSide(vertex0, vertex3, vertex2, point))
				{
					result = vertex0;
				}
				else
				{
					if (vertex3.X - vertex0.X == 0f)
					{
						slope1 = 1f;
						factor1 = 0f;
						offset1 = 0f - point.X;
					}
					else
					{
						slope1 = (vertex0.Y - vertex3.Y) / (vertex0.X - vertex3.X);
						factor1 = 1f;
						// The same coefficient layout as in GetEdge3Location. The slope is taken
						// from edge 0-3, and offset1 is built from the pointer's coordinates.
						offset1 = point.Y - slope1 * point.X;
					}
					if (vertex0.X - vertex1.X == 0f)
					{
						slope2 = 1f;
						factor2 = 0f;
						offset2 = 0f - vertex0.X;
					}
					else
					{
						slope2 = (vertex0.Y - vertex1.Y) / (vertex0.X - vertex1.X);
						factor2 = 1f;
						offset2 = vertex0.Y - slope2 * vertex0.X;
					}
					result = IntersectLines(slope1, factor1, offset1, slope2, factor2, offset2);
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { point, vertex0, vertex1, vertex2, vertex3, result, slope1, factor1, offset1, slope2, factor2, offset2 });
				throw;
			}
		}

		/// <summary>
		/// New Location for a drag of edge 2-3. If the pointer has not crossed edge 0-1, the location
		/// stays vertex 0. Otherwise it is where a line through the pointer, parallel to edge 0-1,
		/// meets line 0-3.
		/// </summary>
		private static IxtadorPoint GetEdge2Location(IxtadorPoint point, IxtadorPoint vertex0, IxtadorPoint vertex1, IxtadorPoint vertex2, IxtadorPoint vertex3)
		{
			IxtadorPoint result = default(IxtadorPoint);
			float slope1 = default(float);
			float factor1 = default(float);
			float offset1 = default(float);
			float slope2 = default(float);
			float factor2 = default(float);
			float offset2 = default(float);
			try
			{
				result = new IxtadorPoint(0f, 0f);
				if (AreOnSameSide(vertex0, vertex1, vertex2, point))
				{
					result = vertex0;
				}
				else
				{
					if (vertex0.X - vertex1.X == 0f)
					{
						slope1 = 1f;
						factor1 = 0f;
						offset1 = 0f - point.X;
					}
					else
					{
						slope1 = (vertex1.Y - vertex0.Y) / (vertex1.X - vertex0.X);
						factor1 = 1f;
						offset1 = point.Y - slope1 * point.X;
					}
					if (vertex0.X - vertex3.X == 0f)
					{
						slope2 = 1f;
						factor2 = 0f;
						offset2 = 0f - vertex0.X;
					}
					else
					{
						slope2 = (vertex0.Y - vertex3.Y) / (vertex0.X - vertex3.X);
						factor2 = 1f;
						offset2 = vertex0.Y - slope2 * vertex0.X;
					}
					result = IntersectLines(slope1, factor1, offset1, slope2, factor2, offset2);
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { point, vertex0, vertex1, vertex2, vertex3, result, slope1, factor1, offset1, slope2, factor2, offset2 });
				throw;
			}
		}

		/// <summary>
		/// New Location for a drag of edge 0-1. If the pointer is on vertex 1's side of edge 2-3,
		/// the location is where a line through the pointer, parallel to edge 2-3, meets line 0-3.
		/// Otherwise it is vertex 3.
		/// </summary>
		private static IxtadorPoint GetEdge0Location(IxtadorPoint point, IxtadorPoint vertex0, IxtadorPoint vertex1, IxtadorPoint vertex2, IxtadorPoint vertex3)
		{
			IxtadorPoint result = default(IxtadorPoint);
			float slope1 = default(float);
			float factor1 = default(float);
			float offset1 = default(float);
			float slope2 = default(float);
			float factor2 = default(float);
			float offset2 = default(float);
			try
			{
				result = new IxtadorPoint(0f, 0f);
				if (AreOnSameSide(vertex2, vertex3, vertex1, point))
				{
					if (vertex3.X - vertex2.X == 0f)
					{
						slope1 = 1f;
						factor1 = 0f;
						offset1 = 0f - point.X;
					}
					else
					{
						slope1 = (vertex2.Y - vertex3.Y) / (vertex2.X - vertex3.X);
						factor1 = 1f;
						offset1 = point.Y - slope1 * point.X;
					}
					if (vertex0.X - vertex3.X == 0f)
					{
						slope2 = 1f;
						factor2 = 0f;
						offset2 = 0f - vertex0.X;
					}
					else
					{
						slope2 = (vertex0.Y - vertex3.Y) / (vertex0.X - vertex3.X);
						factor2 = 1f;
						offset2 = vertex0.Y - slope2 * vertex0.X;
					}
					result = IntersectLines(slope1, factor1, offset1, slope2, factor2, offset2);
				}
				else
				{
					result = vertex3;
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { point, vertex0, vertex1, vertex2, vertex3, result, slope1, factor1, offset1, slope2, factor2, offset2 });
				throw;
			}
		}

		/// <summary>
		/// Turns the two side tests into the case numbers used by the GetCorner*Location switches:
		/// both true gives 0, only the first gives 1, neither gives 2, only the second gives 3.
		/// Exactly one of the four conditions holds for any pair of inputs, so exactly one of them
		/// overwrites the initial 0. Example: (false, true) gives 3.
		/// </summary>
		private static int GetSideCase(bool first, bool second)
		{
			int sideCase = default(int);
			try
			{
				sideCase = 0;
				if (first && second)
				{
					sideCase = 0;
				}
				if (!first && second)
				{
					sideCase = 3;
				}
				if (first && !second)
				{
					sideCase = 1;
				}
				if (!first && !second)
				{
					sideCase = 2;
				}
				return sideCase;
			}
			catch (Exception ex)
			{
				QPK.B(ex, first, second, sideCase);
				throw;
			}
		}

		/// <summary>
		/// For square types only, keeps the height from falling below the width scaled by the
		/// current height/width aspect. Example: with a current size of 10 x 10, a measured height
		/// of 6 and width of 8 give 10 * 8 / 10 = 8, so the height becomes 8. A measured height of
		/// 9 with width 8 is not below the width and passes unchanged, as does every value for
		/// non-square types.
		/// </summary>
		private float AdjustSquareSize(float height, float width)
		{
			float scaledHeight = default(float);
			try
			{
				if (IsSquareBarcode(barcode.BarcodeSettings.BarcodeType))
				{
					if (height < width)
					{
						scaledHeight = GetHeight(barcode.BarcodeSettings) * width / GetWidth(barcode.BarcodeSettings);
						if (scaledHeight > height)
						{
							height = scaledHeight;
						}
					}
				}
				return height;
			}
			catch (Exception ex)
			{
				QPK.E(ex, this, height, width, scaledHeight);
				throw;
			}
		}

		/// <summary>
		/// Writes location and a new size into the shape's settings, with a different rule per
		/// type. DataMatrix, QRCode and MicroQRCode take only the height. PDF417 and MacroPDF417
		/// take both the height and the width. MaximaQRCode only gets the location. Every other
		/// type is treated as a linear barcode, with ratio folding and a text-height floor.
		/// </summary>
		private static void ApplySize(IxtadorBarcode shape, IxtadorPoint location, float height, float width)
		{
			float textHeight = default(float);
			float currentHeight = default(float);
			float heightRatio = default(float);
			double heightDelta = default(double);
			double newHeight = default(double);
			float currentWidth = default(float);
			float widthRatio = default(float);
			double widthDelta = default(double);
			double newWidth = default(double);
			try
			{
				// The location is copied into the existing Location object before any size change.
				shape.Location.Copy(location);
				if (shape.BarcodeSettings.BarcodeType == BarcodeType.DataMatrix)
				{
					(shape.BarcodeSettings as DataMatrixSettings).Height = height;
				}
				else if (shape.BarcodeSettings.BarcodeType != BarcodeType.MaximaQRCode)
				{
					if (shape.BarcodeSettings.BarcodeType == BarcodeType.QRCode)
					{
						(shape.BarcodeSettings as QRCodeSettings).Height = height;
					}
					else if (shape.BarcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
					{
						(shape.BarcodeSettings as MicroQRCodeSettings).Height = height;
					}
					else if (shape.BarcodeSettings.BarcodeType == BarcodeType.PDF417)
					{
						(shape.BarcodeSettings as PDF417BarcodeSetting).Height = height;
						(shape.BarcodeSettings as PDF417BarcodeSetting).Width = width;
					}
					else if (shape.BarcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
					{
						(shape.BarcodeSettings as MacroPDF417BarcodeSetting).Height = height;
						(shape.BarcodeSettings as MacroPDF417BarcodeSetting).Width = width;
					}
					else
					{
						// A requested height that is not above the human-readable text height
						// (scaled by the cosine of the angle) plus Tolerance is replaced by
						// Tolerance. Example: a text height of 2 and a requested height of 1.5
						// give 0.00001.
						textHeight = (float)((double)(shape.BarcodeSettings as LinearBarcodeSettings).HumanReadableTextData.HumanReadableTextHeight * Math.Cos(shape.Angle));
						if (height < textHeight + Tolerance)
						{
							height = Tolerance;
						}
						currentHeight = (shape.BarcodeSettings as LinearBarcodeSettings).Height;
						heightRatio = (shape.BarcodeSettings as LinearBarcodeSettings).HeightRatio;
						heightDelta = (double)height - (double)currentHeight;
						// The stored height becomes the ratio-scaled current height plus the
						// requested change, and the ratio is then reset to 1. Example: height 10,
						// ratio 2, request 15 gives |10 * 2 + (15 - 10)| = 25. With ratio 1 the
						// result equals the request, here 15.
						newHeight = Math.Abs((double)currentHeight * (double)heightRatio + heightDelta);
						(shape.BarcodeSettings as LinearBarcodeSettings).Height = (float)newHeight;
						(shape.BarcodeSettings as LinearBarcodeSettings).HeightRatio = 1f;
						currentWidth = (shape.BarcodeSettings as LinearBarcodeSettings).Width;
						widthRatio = (shape.BarcodeSettings as LinearBarcodeSettings).WidthRatio;
						widthDelta = (double)width - (double)currentWidth;
						// Width follows the same rule. Example: width 40, ratio 1, request 30
						// gives |40 + (30 - 40)| = 30.
						newWidth = Math.Abs((double)currentWidth * (double)widthRatio + widthDelta);
						(shape.BarcodeSettings as LinearBarcodeSettings).Width = (float)newWidth;
						(shape.BarcodeSettings as LinearBarcodeSettings).WidthRatio = 1f;
						// Recomputes the dependent dimensions now that both ratios are 1.
						BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(shape.BarcodeSettings);
					}
				}
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { shape, location, height, width, textHeight, currentHeight, heightRatio, heightDelta, newHeight, currentWidth, widthRatio, widthDelta, newWidth });
				throw;
			}
		}

		/// <summary>
		/// Height-only counterpart of ApplySize, used by edge 0 and 2 drags. It does not touch
		/// Location, which callers copy in beforehand. Unlike ApplySize, it has no text-height
		/// floor. PDF417 types and the three single-dimension types take the raw height, and
		/// MaximaQRCode is left unchanged.
		/// </summary>
		private static void ApplyHeight(IxtadorBarcode shape, float height)
		{
			float currentHeight = default(float);
			float heightRatio = default(float);
			double heightDelta = default(double);
			double newHeight = default(double);
			float widthRatio = default(float);
			double newWidth = default(double);
			try
			{
				if (shape.BarcodeSettings.BarcodeType == BarcodeType.DataMatrix)
				{
					(shape.BarcodeSettings as DataMatrixSettings).Height = height;
				}
				else if (shape.BarcodeSettings.BarcodeType != BarcodeType.MaximaQRCode)
				{
					if (shape.BarcodeSettings.BarcodeType == BarcodeType.QRCode)
					{
						(shape.BarcodeSettings as QRCodeSettings).Height = height;
					}
					else if (shape.BarcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
					{
						(shape.BarcodeSettings as MicroQRCodeSettings).Height = height;
					}
					else if (shape.BarcodeSettings.BarcodeType == BarcodeType.PDF417)
					{
						(shape.BarcodeSettings as PDF417BarcodeSetting).Height = height;
					}
					else if (shape.BarcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
					{
						(shape.BarcodeSettings as MacroPDF417BarcodeSetting).Height = height;
					}
					else
					{
						currentHeight = (shape.BarcodeSettings as LinearBarcodeSettings).Height;
						heightRatio = (shape.BarcodeSettings as LinearBarcodeSettings).HeightRatio;
						heightDelta = (double)height - (double)currentHeight;
						newHeight = Math.Abs((double)currentHeight * (double)heightRatio + heightDelta);
						(shape.BarcodeSettings as LinearBarcodeSettings).Height = (float)newHeight;
						(shape.BarcodeSettings as LinearBarcodeSettings).HeightRatio = 1f;
						// The width keeps its current scaled value; only its ratio is folded in,
						// so both ratios end at 1 before the dimensions update.
						float currentWidth = (shape.BarcodeSettings as LinearBarcodeSettings).Width;
						widthRatio = (shape.BarcodeSettings as LinearBarcodeSettings).WidthRatio;
						newWidth = Math.Abs((double)currentWidth * (double)widthRatio);
						(shape.BarcodeSettings as LinearBarcodeSettings).Width = (float)newWidth;
						(shape.BarcodeSettings as LinearBarcodeSettings).WidthRatio = 1f;
						BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(shape.BarcodeSettings);
					}
				}
			}
			catch (Exception ex)
			{
				QPK.G(ex, shape, height, currentHeight, heightRatio, heightDelta, newHeight, widthRatio, newWidth);
				throw;
			}
		}

		/// <summary>
		/// Width-only counterpart, used by edge 1 and 3 drags. DataMatrix, MaximaQRCode, QRCode and
		/// MicroQRCode are skipped entirely, so a width drag leaves them as they were. The PDF417
		/// types take the raw width and return early, before the linear update.
		/// </summary>
		private static void ApplyWidth(IxtadorBarcode shape, float width)
		{
			float currentWidth = default(float);
			float widthRatio = default(float);
			double widthDelta = default(double);
			double newWidth = default(double);
			float heightRatio = default(float);
			double newHeight = default(double);
			try
			{
				if (shape.BarcodeSettings.BarcodeType != BarcodeType.DataMatrix && shape.BarcodeSettings.BarcodeType != BarcodeType.MaximaQRCode && shape.BarcodeSettings.BarcodeType != BarcodeType.QRCode && shape.BarcodeSettings.BarcodeType != BarcodeType.MicroQRCode)
				{
					if (shape.BarcodeSettings.BarcodeType == BarcodeType.PDF417)
					{
						(shape.BarcodeSettings as PDF417BarcodeSetting).Width = width;
						return;
					}
					if (shape.BarcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
					{
						(shape.BarcodeSettings as MacroPDF417BarcodeSetting).Width = width;
						return;
					}
					currentWidth = (shape.BarcodeSettings as LinearBarcodeSettings).Width;
					widthRatio = (shape.BarcodeSettings as LinearBarcodeSettings).WidthRatio;
					widthDelta = (double)width - (double)currentWidth;
					newWidth = Math.Abs((double)currentWidth * (double)widthRatio + widthDelta);
					(shape.BarcodeSettings as LinearBarcodeSettings).Width = (float)newWidth;
					(shape.BarcodeSettings as LinearBarcodeSettings).WidthRatio = 1f;
					// The height's ratio is folded in the same way as in ApplyHeight's width step,
					// so both ratios end at 1.
					float currentHeight = (shape.BarcodeSettings as LinearBarcodeSettings).Height;
					heightRatio = (shape.BarcodeSettings as LinearBarcodeSettings).HeightRatio;
					newHeight = Math.Abs((double)currentHeight * (double)heightRatio);
					(shape.BarcodeSettings as LinearBarcodeSettings).Height = (float)newHeight;
					(shape.BarcodeSettings as LinearBarcodeSettings).HeightRatio = 1f;
					BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(shape.BarcodeSettings);
				}
			}
			catch (Exception ex)
			{
				QPK.G(ex, shape, width, currentWidth, widthRatio, widthDelta, newWidth, heightRatio, newHeight);
				throw;
			}
		}

		/// <summary>
		/// Draws the resize handles at the given outline vertices: four corner handles, plus four
		/// edge-midpoint handles for types that are not square. For QRCode barcodes this method
		/// draws no handles.
		/// </summary>
		private void DrawBarcodeHotspots(IShapeDraw graphics, IxtadorPoint[] vertices)
		{
			IxtadorPoint vertex0 = default(IxtadorPoint);
			IxtadorPoint vertex1 = default(IxtadorPoint);
			IxtadorPoint vertex2 = default(IxtadorPoint);
			IxtadorPoint vertex3 = default(IxtadorPoint);
			int editableHotspotColor = default(int);
			float size = default(float);
			try
			{
				if (barcode.BarcodeSettings.BarcodeType != BarcodeType.QRCode)
				{
					vertex0 = vertices[0];
					vertex1 = vertices[1];
					vertex2 = vertices[2];
					vertex3 = vertices[3];
					editableHotspotColor = IActionReceiver.Environment.EditableHotspotColor;
					// The hotspot pixel size is converted to real canvas units so handles keep a
					// constant screen size when zooming.
					size = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
					graphics.DrawEditableHotspot(vertex0, size, editableHotspotColor);
					graphics.DrawEditableHotspot(vertex1, size, editableHotspotColor);
					graphics.DrawEditableHotspot(vertex2, size, editableHotspotColor);
					graphics.DrawEditableHotspot(vertex3, size, editableHotspotColor);
					if (!IsSquareBarcode(barcode.BarcodeSettings.BarcodeType))
					{
						graphics.DrawEditableHotspot((vertex0.X + vertex1.X) / 2f, (vertex0.Y + vertex1.Y) / 2f, size, editableHotspotColor);
						graphics.DrawEditableHotspot((vertex1.X + vertex2.X) / 2f, (vertex1.Y + vertex2.Y) / 2f, size, editableHotspotColor);
						graphics.DrawEditableHotspot((vertex2.X + vertex3.X) / 2f, (vertex2.Y + vertex3.Y) / 2f, size, editableHotspotColor);
						graphics.DrawEditableHotspot((vertex3.X + vertex0.X) / 2f, (vertex3.Y + vertex0.Y) / 2f, size, editableHotspotColor);
					}
				}
			}
			catch (Exception ex)
			{
				QPK.E(ex, this, graphics, vertices, vertex0, vertex1, vertex2, vertex3, editableHotspotColor, size);
				throw;
			}
		}

		/// <summary>
		/// Tests whether first and second lie strictly on the same side of the line, using the
		/// sign of the line equation at each point. A point exactly on the line makes the product 0
		/// and gives false. Example: for the line y = 0 and the points (0,1) and (0,-1), the
		/// product is -1 and the result is false.
		/// </summary>
		private static bool AreOnSameSide(IxtadorPoint lineStart, IxtadorPoint lineEnd, IxtadorPoint first, IxtadorPoint second)
		{
			float product = default(float);
			float slope = default(float);
			float intercept = default(float);
			try
			{
				if (lineStart.X - lineEnd.X == 0f)
				{
					// For a vertical line only the X offsets matter: the product is positive when
					// both points lie on the same side of x = lineStart.X.
					product = (first.X - lineStart.X) * (second.X - lineStart.X);
				}
				else
				{
					slope = (lineStart.Y - lineEnd.Y) / (lineStart.X - lineEnd.X);
					intercept = slope * lineStart.X - lineStart.Y;
					product = (slope * first.X - first.Y - intercept) * (slope * second.X - second.Y - intercept);
				}
				return product > 0f;
			}
			catch (Exception ex)
			{
				QPK.D(ex, lineStart, lineEnd, first, second, product, slope, intercept);
				throw;
			}
		}

		/// <summary>
		/// Perpendicular distance from point to the infinite line through lineStart and lineEnd. It
		/// is computed as |m*x - y - c| / sqrt(m^2 + 1), where c = m*lineStart.X - lineStart.Y.
		/// Example: for the line through (0,0) and (4,4) and the point (4,0), m is 1 and c is 0,
		/// giving 4 / sqrt 2 ≈ 2.83. A vertical line uses the X difference directly.
		/// </summary>
		private static float DistanceToLine(IxtadorPoint lineStart, IxtadorPoint lineEnd, IxtadorPoint point)
		{
			float intercept = default(float);
			float norm = default(float);
			try
			{
				if (lineStart.X == lineEnd.X)
				{
					return Math.Abs(point.X - lineStart.X);
				}
				float slope = (lineStart.Y - lineEnd.Y) / (lineStart.X - lineEnd.X);
				intercept = slope * lineStart.X - lineStart.Y;
				norm = (float)Math.Sqrt(slope * slope + 1f);
				return Math.Abs((slope * point.X - point.Y - intercept) / norm);
			}
			catch (Exception ex)
			{
				QPK.C(ex, lineStart, lineEnd, point, intercept, norm);
				throw;
			}
		}

		/// <summary>
		/// Returns the foot of the perpendicular from point to the line slope*x + factor*y + offset
		/// = 0, moving point along (slope, factor) by scale. For a vertical segment the
		/// coefficients are (1, 0, -lineStart.X). Example: lineStart (5,0) and point (2,3) give
		/// scale 3 and the result (5,3). Otherwise the coefficients are (slope, 1, lineStart.Y -
		/// lineStart.X * slope).
		/// </summary>
		private static IxtadorPoint ProjectOntoLine(IxtadorPoint lineStart, IxtadorPoint lineEnd, IxtadorPoint point)
		{
			float slope = 0f;
			float factor = 0f;
			float offset = 0f;
			float scale = 0f;
			try
			{
				slope = 0f;
				factor = 1f;
				offset = 0f;
				if (lineStart.X == lineEnd.X)
				{
					slope = 1f;
					offset = 0f - lineStart.X;
					factor = 0f;
				}
				else
				{
					slope = (lineStart.Y - lineEnd.Y) / (lineStart.X - lineEnd.X);
					factor = 1f;
					offset = lineStart.Y - lineStart.X * slope;
				}
				// The denominator is never zero, because factor is 1 for sloped lines and slope is
				// 1 for vertical ones.
				scale = -1f * (slope * point.X + factor * point.Y + offset) / (slope * slope + factor * factor);
				return new IxtadorPoint(point.X + slope * scale, point.Y + factor * scale);
			}
			catch (Exception ex)
			{
				QPK.D(ex, lineStart, lineEnd, point, slope, factor, offset, scale);
				throw;
			}
		}

		/// <summary>
		/// Intersects a1*x + b1*y + c1 = 0 with a2*x + b2*y + c2 = 0 by Cramer's rule, with
		/// determinant a1*b2 - a2*b1. Example: (1, 0, -3) for x = 3 and (0, 1, 0) for y = 0 give
		/// (3, 0).
		/// </summary>
		private static IxtadorPoint IntersectLines(float a1, float b1, float c1, float a2, float b2, float c2)
		{
			float y = 0f;
			try
			{
				// Parallel coefficient pairs make the determinant 0. Float division then yields
				// infinite or NaN coordinates rather than an exception.
				float x = (c2 * b1 - c1 * b2) / (a1 * b2 - a2 * b1);
				y = 0f - (a1 * c2 - a2 * c1) / (a1 * b2 - a2 * b1);
				return new IxtadorPoint(x, y);
			}
			catch (Exception ex)
			{
				QPK.D(ex, a1, b1, c1, a2, b2, c2, y);
				throw;
			}
		}

		/// <summary>
		/// Point at the given distance from start in the direction of end, computed as start + (end
		/// - start) * distance / length. Distances longer than the segment land past end. Example:
		/// start (0,0), end (3,4), length 5 and distance 10 give (6,8). If start equals end, length
		/// is 0 and the coordinates come out NaN.
		/// </summary>
		private static IxtadorPoint PointAlongLine(IxtadorPoint start, IxtadorPoint end, float distance)
		{
			float length = 0f;
			float y = default(float);
			try
			{
				length = (float)Math.Sqrt((start.X - end.X) * (start.X - end.X) + (start.Y - end.Y) * (start.Y - end.Y));
				float x = (end.X * distance - start.X * (distance - length)) / length;
				y = (end.Y * distance - start.Y * (distance - length)) / length;
				return new IxtadorPoint(x, y);
			}
			catch (Exception ex)
			{
				QPK.C(ex, start, end, distance, length, y);
				throw;
			}
		}

		/// <summary>
		/// Euclidean distance between the two points multiplied by factor. The corner location code
		/// uses it to stretch a diagonal by the new height over the current height.
		/// </summary>
		private static float ScaledDistance(IxtadorPoint first, IxtadorPoint second, float factor)
		{
			try
			{
				return (float)Math.Sqrt((first.X - second.X) * (first.X - second.X) + (first.Y - second.Y) * (first.Y - second.Y)) * factor;
			}
			catch (Exception ex)
			{
				QPK.B(ex, first, second, factor);
				throw;
			}
		}

		/// <summary>
		/// Mirror image of point in the line slope*x + factor*y + offset = 0, divided by slope^2 +
		/// factor^2. For a vertical segment the coefficients are (1, 0, -lineStart.X), giving
		/// (2*lineStart.X - point.X, point.Y). Otherwise they are (slope, 1, lineStart.Y -
		/// slope*lineStart.X).
		/// </summary>
		private static IxtadorPoint ReflectAcrossLine(IxtadorPoint lineStart, IxtadorPoint lineEnd, IxtadorPoint point)
		{
			float slope = 0f;
			float factor = 0f;
			float offset = 0f;
			try
			{
				if (lineStart.X - lineEnd.X == 0f)
				{
					slope = 1f;
					factor = 0f;
					offset = 0f - lineStart.X;
				}
				else
				{
					slope = (lineStart.Y - lineEnd.Y) / (lineStart.X - lineEnd.X);
					factor = 1f;
					offset = lineStart.Y - slope * lineStart.X;
				}
				return new IxtadorPoint
				{
					X = ((factor * factor - slope * slope) * point.X - 2f * slope * factor * point.Y - 2f * slope * offset) / (slope * slope + factor * factor),
					Y = ((slope * slope - factor * factor) * point.Y - 2f * slope * factor * point.X - 2f * factor * offset) / (slope * slope + factor * factor)
				};
			}
			catch (Exception ex)
			{
				QPK.F(ex, lineStart, lineEnd, point, slope, factor, offset);
				throw;
			}
		}

		/// <summary>
		/// True only when both height and width are positive for the barcode's type. MouseDown
		/// checks it before a rotation, a handle drag, the dialog and a move, and the
		/// multi-selection methods check it before using a selected hotspot. A barcode with a zero
		/// or negative dimension therefore cannot start those gestures, though its click is still
		/// reported as handled.
		/// </summary>
		private bool HasValidSize()
		{
			bool result = false;
			try
			{
				result = false;
				if (barcode.BarcodeSettings.BarcodeType == BarcodeType.DataMatrix)
				{
					if ((barcode.BarcodeSettings as DataMatrixSettings).Height > 0f && (barcode.BarcodeSettings as DataMatrixSettings).Width > 0f)
					{
						result = true;
					}
				}
				else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MaximaQRCode)
				{
					if ((barcode.BarcodeSettings as DataMatrixSettings).Height > 0f && (barcode.BarcodeSettings as DataMatrixSettings).Width > 0f)
					{
						result = true;
					}
				}
				else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.QRCode)
				{
					if ((barcode.BarcodeSettings as QRCodeSettings).Height > 0f && (barcode.BarcodeSettings as QRCodeSettings).Width > 0f)
					{
						result = true;
					}
				}
				else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
				{
					if ((barcode.BarcodeSettings as MicroQRCodeSettings).Height > 0f && (barcode.BarcodeSettings as MicroQRCodeSettings).Width > 0f)
					{
						result = true;
					}
				}
				else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.PDF417)
				{
					if ((barcode.BarcodeSettings as PDF417BarcodeSetting).Height > 0f && (barcode.BarcodeSettings as PDF417BarcodeSetting).Width > 0f)
					{
						result = true;
					}
				}
				else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
				{
					if ((barcode.BarcodeSettings as MacroPDF417BarcodeSetting).Height > 0f && (barcode.BarcodeSettings as MacroPDF417BarcodeSetting).Width > 0f)
					{
						result = true;
					}
				}
				else if ((barcode.BarcodeSettings as LinearBarcodeSettings).Height > 0f && (barcode.BarcodeSettings as LinearBarcodeSettings).Width > 0f)
				{
					result = true;
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, result);
				throw;
			}
		}

		/// <summary>
		/// Adds the handle under the pointer to the base class's selected hotspots, using the
		/// resize state's int value as the id. It sets anchorPoint for the later
		/// MoveSelectedHotspots. The handle order and the midpoint rule for square types match
		/// StartHotspotDrag.
		/// </summary>
		public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
		{
			bool result = false;
			IxtadorPoint[] vertices = default(IxtadorPoint[]);
			int i = default(int);
			IxtadorPoint midPoint = default(IxtadorPoint);
			try
			{
				result = false;
				if (IsShapeEditable(barcode))
				{
					vertices = GetOutline(barcode).Vertices.ToArray();
					for (i = 0; i < vertices.Length; i++)
					{
						if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, vertices[i]))
						{
							switch (i)
							{
							case 0:
								AddHotspot((int)EditState.ResizeCorner0);
								anchorPoint = vertices[2].Clone2D();
								break;
							case 1:
								AddHotspot((int)EditState.ResizeCorner1);
								anchorPoint = vertices[3].Clone2D();
								break;
							case 2:
								AddHotspot((int)EditState.ResizeCorner2);
								anchorPoint = vertices[0].Clone2D();
								break;
							case 3:
								AddHotspot((int)EditState.ResizeCorner3);
								anchorPoint = vertices[1].Clone2D();
								break;
							}
							result = true;
							break;
						}
						midPoint = PointUtil.MidPoint(vertices[i], vertices[(i + 1) % vertices.Length]);
						if (!IsSquareBarcode(barcode.BarcodeSettings.BarcodeType) && OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, midPoint))
						{
							switch (i)
							{
							case 0:
								AddHotspot((int)EditState.ResizeEdge0);
								anchorPoint = PointUtil.MidPoint(vertices[2], vertices[3]);
								break;
							case 1:
								AddHotspot((int)EditState.ResizeEdge1);
								anchorPoint = PointUtil.MidPoint(vertices[3], vertices[0]);
								break;
							case 2:
								AddHotspot((int)EditState.ResizeEdge2);
								anchorPoint = PointUtil.MidPoint(vertices[0], vertices[1]);
								break;
							case 3:
								AddHotspot((int)EditState.ResizeEdge3);
								anchorPoint = PointUtil.MidPoint(vertices[1], vertices[2]);
								break;
							}
							result = true;
							break;
						}
					}
					// Entries are removed from the end until SelectedHotspotCount is at most one.
					// The multi-selection draw and move code only read the entry at index 0.
					while (SelectedHotspotCount > 1)
					{
						SelectedHotspots.RemoveAt(SelectedHotspots.Count - 1);
					}
				}
				if (result)
				{
					// The preview is reset only when a handle was hit, so later previews start
					// from the current shape.
					previewBarcode = (IxtadorBarcode)barcode.Clone();
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.F(ex, this, mouseEventArgs, result, vertices, i, midPoint);
				throw;
			}
		}

		/// <summary>
		/// Preview for this shape when it moves as part of a group. It takes a fresh clone and
		/// offsets it by (dx, dy), so (dx, dy) is the total drag, not a per-frame step.
		/// </summary>
		public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
		{
			try
			{
				if (IsShapeEditable(barcode))
				{
					graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
					previewBarcode = (IxtadorBarcode)barcode.Clone();
					previewBarcode.Move(dx, dy);
					graphics.DrawShapes(previewBarcode);
				}
			}
			catch (Exception ex)
			{
				QPK.E(ex, this, graphics, dx, dy);
				throw;
			}
		}

		/// <summary>
		/// Adds no barcode-specific items beyond the base menu.
		/// </summary>
		public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
			try
			{
				base.AppendToContextMenu(menus);
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, menus);
				throw;
			}
		}

		/// <summary>
		/// Renders according to editState. Resize states draw the preview plus the dashed old
		/// outline, Moving draws the moved preview, Completed shows only the rotation handles, and
		/// Idle shows the full editing view. Rotating has no case here, so Draw renders nothing in
		/// that state.
		/// </summary>
		public override void Draw(IShapeDraw graphics)
		{
			IxtadorPoint[] outline = default(IxtadorPoint[]);
			EditState state = default(EditState);
			try
			{
				graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
				state = editState;
				switch (state)
				{
				case EditState.ResizeCorner0:
					// The helpers receive a clone of AcquiredPoint, so nothing they do can alter
					// the point the point-getting action is tracking.
					DrawCorner0Resize(graphics, pointGettingAction.AcquiredPoint.Clone(), editState);
					break;
				case EditState.ResizeCorner3:
					DrawCorner3Resize(graphics, pointGettingAction.AcquiredPoint.Clone(), editState);
					break;
				case EditState.ResizeCorner2:
					DrawCorner2Resize(graphics, pointGettingAction.AcquiredPoint.Clone(), editState);
					break;
				case EditState.ResizeCorner1:
					DrawCorner1Resize(graphics, pointGettingAction.AcquiredPoint.Clone(), editState);
					break;
				case EditState.ResizeEdge3:
					DrawEdge3Resize(graphics, pointGettingAction.AcquiredPoint.Clone(), editState);
					break;
				case EditState.ResizeEdge2:
					DrawEdge2Resize(graphics, pointGettingAction.AcquiredPoint.Clone(), editState);
					break;
				case EditState.ResizeEdge1:
					DrawEdge1Resize(graphics, pointGettingAction.AcquiredPoint.Clone(), editState);
					break;
				case EditState.ResizeEdge0:
					DrawEdge0Resize(graphics, pointGettingAction.AcquiredPoint.Clone(), editState);
					break;
				case EditState.Moving:
					DrawMovePreview(graphics);
					break;
				case EditState.Completed:
					DrawRotationSupportedHotspots(graphics, true);
					break;
				// Idle draws the shape, its dashed outline, the resize handles, the rotation
				// handles and the editing boundary, in that order.
				case EditState.Idle:
					graphics.DrawShapes(barcode);
					graphics.EnableDashMode();
					outline = GetOutline(barcode).Vertices.ToArray();
					DrawQuadrilateral(graphics, outline[0], outline[1], outline[2], outline[3]);
					graphics.DisableDashMode();
					DrawBarcodeHotspots(graphics, outline);
					DrawRotationSupportedHotspots(graphics, true);
					DrawEditingShapeBoundary(graphics, barcode);
					break;
				}
			}
			catch (Exception ex)
			{
				QPK.E(ex, this, graphics, outline, state);
				throw;
			}
		}

		/// <summary>
		/// Preview for a group drag of the single selected handle. The handle's position on the
		/// current outline is shifted by (dx, dy) and passed as the pointer to the Draw*Resize
		/// helper a direct drag would use. With no selection or an invalid size, state stays
		/// Completed and none of the branches draws.
		/// </summary>
		public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
		{
			IxtadorPoint[] vertices = default(IxtadorPoint[]);
			IxtadorPoint hotspot = default(IxtadorPoint);
			EditState state = default(EditState);
			int index = default(int);
			try
			{
				vertices = GetOutline(barcode).Vertices.ToArray();
				hotspot = new IxtadorPoint();
				if (vertices.Length >= 4)
				{
					state = EditState.Completed;
					if (SelectedHotspots.Count > 0 && HasValidSize())
					{
						index = 0;
						// HotspotId holds the int value stored by AddHotspot or ToggleHotspot,
						// cast back to the resize state. The preview is re-cloned so each call
						// starts from the committed shape.
						state = (EditState)SelectedHotspots[index].HotspotId;
						previewBarcode = (IxtadorBarcode)barcode.Clone();
					}
					if (state == EditState.ResizeCorner0)
					{
						hotspot.Copy(vertices[0]);
						hotspot.X += dx;
						hotspot.Y += dy;
						DrawCorner0Resize(graphics, hotspot, state);
					}
					else if (state == EditState.ResizeCorner1)
					{
						hotspot.Copy(vertices[1]);
						hotspot.X += dx;
						hotspot.Y += dy;
						DrawCorner1Resize(graphics, hotspot, state);
					}
					else if (state == EditState.ResizeCorner2)
					{
						hotspot.Copy(vertices[2]);
						hotspot.X += dx;
						hotspot.Y += dy;
						DrawCorner2Resize(graphics, hotspot, state);
					}
					else if (state == EditState.ResizeCorner3)
					{
						hotspot.Copy(vertices[3]);
						hotspot.X += dx;
						hotspot.Y += dy;
						DrawCorner3Resize(graphics, hotspot, state);
					}
					else if (state == EditState.ResizeEdge0)
					{
						hotspot.Copy(PointUtil.MidPoint(vertices[0], vertices[1]));
						hotspot.X += dx;
						hotspot.Y += dy;
						DrawEdge0Resize(graphics, hotspot, state);
					}
					else if (state == EditState.ResizeEdge1)
					{
						hotspot.Copy(PointUtil.MidPoint(vertices[1], vertices[2]));
						hotspot.X += dx;
						hotspot.Y += dy;
						DrawEdge1Resize(graphics, hotspot, state);
					}
					else if (state == EditState.ResizeEdge2)
					{
						hotspot.Copy(PointUtil.MidPoint(vertices[2], vertices[3]));
						hotspot.X += dx;
						hotspot.Y += dy;
						DrawEdge2Resize(graphics, hotspot, state);
					}
					else if (state == EditState.ResizeEdge3)
					{
						hotspot.Copy(PointUtil.MidPoint(vertices[3], vertices[0]));
						hotspot.X += dx;
						hotspot.Y += dy;
						DrawEdge3Resize(graphics, hotspot, state);
					}
				}
			}
			catch (Exception ex)
			{
				QPK.G(ex, this, graphics, dx, dy, vertices, hotspot, state, index);
				throw;
			}
		}

		/// <summary>
		/// Highlights the selected handle in the selected-hotspot color. With no selection or an
		/// invalid size, state stays Idle and nothing is drawn.
		/// </summary>
		public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
		{
			int color = default(int);
			float size = default(float);
			IxtadorPoint[] vertices = default(IxtadorPoint[]);
			EditState state = default(EditState);
			int index = default(int);
			try
			{
				color = IActionReceiver.Environment.EditingSelectedHotspotColor;
				size = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
				vertices = GetOutline(barcode).Vertices.ToArray();
				if (vertices.Length >= 4)
				{
					state = EditState.Idle;
					if (SelectedHotspots.Count > 0 && HasValidSize())
					{
						index = 0;
						state = (EditState)SelectedHotspots[index].HotspotId;
					}
					if (state == EditState.ResizeCorner0)
					{
						graphics.DrawEditableHotspot(vertices[0], size, color);
					}
					else if (state == EditState.ResizeCorner1)
					{
						graphics.DrawEditableHotspot(vertices[1], size, color);
					}
					else if (state == EditState.ResizeCorner2)
					{
						graphics.DrawEditableHotspot(vertices[2], size, color);
					}
					else if (state == EditState.ResizeCorner3)
					{
						graphics.DrawEditableHotspot(vertices[3], size, color);
					}
					else if (state == EditState.ResizeEdge0)
					{
						graphics.DrawEditableHotspot(PointUtil.MidPoint(vertices[0], vertices[1]), size, color);
					}
					else if (state == EditState.ResizeEdge1)
					{
						graphics.DrawEditableHotspot(PointUtil.MidPoint(vertices[1], vertices[2]), size, color);
					}
					else if (state == EditState.ResizeEdge2)
					{
						graphics.DrawEditableHotspot(PointUtil.MidPoint(vertices[2], vertices[3]), size, color);
					}
					else if (state == EditState.ResizeEdge3)
					{
						graphics.DrawEditableHotspot(PointUtil.MidPoint(vertices[3], vertices[0]), size, color);
					}
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, graphics, color, size, vertices, state, index);
				throw;
			}
		}

		/// <summary>
		/// Escape abandons the current gesture. A running point-getting action is terminated,
		/// completion is reported with ActionResultEventArgs(true), the state returns to Idle and
		/// the cursor becomes the arrow. Every other key goes to Nudge with the barcode.
		/// </summary>
		public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			try
			{
				if (keyEventArgs.KeyCode == Keys.Escape)
				{
					if (editState == EditState.ResizeCorner0 || editState == EditState.ResizeCorner3 || editState == EditState.ResizeCorner2 || editState == EditState.ResizeCorner1 || editState == EditState.ResizeEdge3 || editState == EditState.ResizeEdge2 || editState == EditState.ResizeEdge1 || editState == EditState.ResizeEdge0)
					{
						pointGettingAction.Terminate();
					}
					PerformActionCompleted(new ActionResultEventArgs(true));
					// Handled is computed before editState is reset, so Escape is consumed only
					// when some gesture or the Completed state was active.
					keyEventArgs.Handled = editState != EditState.Idle;
					editState = EditState.Idle;
					IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Arrow);
				}
				else
				{
					Nudge(keyEventArgs, barcode);
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, keyEventArgs);
				throw;
			}
		}

		/// <summary>
		/// Key releases are not acted on.
		/// </summary>
		public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
			try
			{
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, keyEventArgs);
				throw;
			}
		}

		/// <summary>
		/// On a left click in Idle, tries in order: a rotation handle, a resize handle, then the
		/// shape body. On the body, a double click opens the property dialog and a single click
		/// without Ctrl starts a move. Each matched branch marks the event handled even when
		/// HasValidSize then rejects the gesture. In Completed, a click only returns to Idle.
		/// base.MouseDown runs after all of these.
		/// </summary>
		public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			int dataResult = default(int);
			bool handled = default(bool);
			IxtadorPoint[] vertices = default(IxtadorPoint[]);
			BarcodeDialogVM dialog = default(BarcodeDialogVM);
			bool? dialogResult = default(bool?);
			ActionToken token = default(ActionToken);
			IxtadorBarcode original = default(IxtadorBarcode);
			BarcodeSettings settings = default(BarcodeSettings);
			BarcodeProperties properties = default(BarcodeProperties);
			ScanImageVM editor = default(ScanImageVM);
			ICommand cmd = default(ICommand);
			try
			{
				dataResult = 0;
				if (editState == EditState.Idle && mouseEventArgs.Button == MouseButtons.Left)
				{
					handled = false;
					if (IsShapeEditable(barcode))
					{
						if (CanRotate(mouseEventArgs))
						{
							handled = true;
							if (HasValidSize())
							{
								editState = EditState.Rotating;
								previousRotationAngle = 0f;
								previewBarcode = (IxtadorBarcode)barcode.Clone();
								mouseEventArgs.Handled = true;
							}
						}
						else if (OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
						{
							handled = true;
							if (HasValidSize())
							{
								vertices = GetOutline(barcode).Vertices.ToArray();
								StartHotspotDrag(mouseEventArgs, vertices);
							}
						}
						else if (OnShape(mouseEventArgs.X, mouseEventArgs.Y))
						{
							// The double click is checked before the Ctrl test, so a double click
							// opens the dialog whether or not Ctrl is held.
							if (mouseEventArgs.Clicks == 2)
							{
								handled = true;
								if (HasValidSize())
								{
									dialog = (BarcodeDialogVM)IActionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.BarcodePropertyDialog);
									dialog.WE(IActionReceiver.Document.Units, barcode);
									dialogResult = WindowHelper.ShowDialog(new BarcodeInsertWindow(dialog));
									if (dialogResult.Value)
									{
										// The token is issued and the shape cloned before any
										// setting changes, so the undo command records the state
										// from before the dialog.
										token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, EMJ.UndoRedoToken_BarcodeEditingAction_BarcodePropertyChange);
										original = (IxtadorBarcode)barcode.Clone();
										settings = dialog.GetBarcodeSettings();
										BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(settings);
										// The new settings are applied only when they produce
										// non-empty barcode data. Otherwise completion is reported
										// and the old settings stay, while the angle, flips and
										// properties below are still written.
										if (settings.GetBarcodeData(out dataResult).FilledData.Length != 0)
										{
											barcode.BarcodeSettings = settings;
										}
										else
										{
											PerformActionCompleted();
										}
										barcode.Angle = dialog.Angle;
										barcode.FlipHorizontally = dialog.FlipHorizontally;
										barcode.FlipVertically = dialog.FlipVertically;
										properties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
										dialog.WE(properties);
										properties.DotDuration = dialog.HatchDotDuration;
										properties.IsDynamic = dialog.IsDynamic;
										properties.VariableName = dialog.VariableName;
										properties.IsSerializationSupport = dialog.IsSerializationEnabled;
										// The serialization variable and the newline option are
										// written only for dynamic barcodes with serialization
										// enabled. The variable id is written only when one is
										// selected.
										if (properties.IsDynamic && dialog.IsSerializationEnabled)
										{
											if (dialog.SelectedSerializationVariable != null)
											{
												properties.SerializationVariableId = ((Variable)dialog.SelectedSerializationVariable).VariableId;
											}
											properties.IsIgnoreNewLineInSerailizationText = dialog.IsIgnoreNewLineInSerailizationText;
										}
										IActionReceiver.InvalidateView(InvalidateViewLevels.All);
										IActionReceiver.ShapePropertyChanged(barcode);
										PerformActionCompleted();
										// The undo command is added only when the active editor is
										// a ScanImageVM. The token is returned in either case.
										editor = host.ProjectEditorVM.ActiveEditor as ScanImageVM;
										if (editor != null)
										{
											editor.CanvasHelper.SerialNumberServices.UpdateSerializationVariableStates();
											cmd = editor.CanvasHelper.XE(original, barcode);
											token.AddCommand(cmd);
										}
										IActionReceiver.UndoRedoStack.ReturnToken(token);
									}
								}
								IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Arrow);
							}
							else if ((Control.ModifierKeys & Keys.Control) == 0)
							{
								handled = true;
								if (HasValidSize())
								{
									editState = EditState.Moving;
									// The start and current points begin equal, so the first
									// preview frame shows no offset.
									moveStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
									moveCurrentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
									previewBarcode = (IxtadorBarcode)barcode.Clone();
									mouseEventArgs.Handled = true;
									IActionReceiver.InvalidateView(InvalidateViewLevels.HotspotsOnly);
								}
							}
						}
					}
					if (handled)
					{
						mouseEventArgs.Handled = true;
					}
				}
				else if (editState == EditState.Completed)
				{
					editState = EditState.Idle;
					mouseEventArgs.Handled = true;
				}
				base.MouseDown(mouseEventArgs);
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, mouseEventArgs, dataResult, handled, vertices, dialog, dialogResult, token, original, settings, properties, editor, cmd });
				throw;
			}
		}

		/// <summary>
		/// Tracks the pointer during a move and picks the cursor. The Move cursor shows while
		/// dragging, or while hovering over the shape body away from any handle with editing
		/// allowed; the arrow shows otherwise. The event is always marked handled and a
		/// hotspot-level redraw is requested.
		/// </summary>
		public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			try
			{
				// Completed ends as soon as the pointer moves with no button held.
				if (editState == EditState.Completed && mouseEventArgs.Button == MouseButtons.None)
				{
					editState = EditState.Idle;
				}
				if (editState == EditState.Moving)
				{
					moveCurrentPoint.Copy(mouseEventArgs.X, mouseEventArgs.Y);
				}
				if (editState == EditState.Moving || (editState == EditState.Idle && IActionReceiver.Environment.AllowEditing && OnShape(mouseEventArgs.X, mouseEventArgs.Y) && !OnHotspots(mouseEventArgs.X, mouseEventArgs.Y)))
				{
					IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Move);
				}
				else
				{
					IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Arrow);
				}
				mouseEventArgs.Handled = true;
				IActionReceiver.InvalidateView(InvalidateViewLevels.HotspotsOnly);
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, mouseEventArgs);
				throw;
			}
		}

		/// <summary>
		/// Commits a move. The delta is taken from the MouseUp position, not from moveCurrentPoint.
		/// A zero delta records nothing and only returns to Idle. Example: a press at (10,10) and a
		/// release at (12,15) move the barcode by (2,5) and add one undo command.
		/// </summary>
		public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
			float dx = default(float);
			float dy = default(float);
			IxtadorShape original = default(IxtadorShape);
			ActionToken token = default(ActionToken);
			ICommand cmd = default(ICommand);
			try
			{
				if (editState == EditState.Moving)
				{
					editState = EditState.Idle;
					dx = mouseEventArgs.X - moveStartPoint.X;
					dy = mouseEventArgs.Y - moveStartPoint.Y;
					if (dx != 0f || dy != 0f)
					{
						// The clone is taken before Move so the undo command holds the shape from
						// before the move.
						original = barcode.Clone();
						token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, EMJ.UndoRedoToken_BarcodeEditingAction_BarcodeMove);
						barcode.Move(dx, dy);
						IActionReceiver.InvalidateView(InvalidateViewLevels.ImagesAndShapes);
						PerformActionCompleted();
						IActionReceiver.ShapePropertyChanged(barcode);
						cmd = CreateShapePropertyChangedCmd(original, barcode);
						token.AddCommand(cmd);
						IActionReceiver.UndoRedoStack.ReturnToken(token);
					}
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, mouseEventArgs, dx, dy, original, token, cmd);
				throw;
			}
		}

		public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
			try
			{
				base.MouseWheel(mouseEventArgs);
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, mouseEventArgs);
				throw;
			}
		}

		/// <summary>
		/// Commit counterpart of DrawMultipleEditing. The selected handle, shifted by (dx, dy), is
		/// passed to the matching Apply* helper, which changes previewBarcode and copies it into
		/// barcode. previewBarcode is not re-cloned here, so it holds whatever the last
		/// DrawMultipleEditing or selection call left. anchorPoint must already have been set by
		/// AddHotspotsSelections or ToggleHotspotsSelections.
		/// </summary>
		public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
		{
			IxtadorPoint[] vertices = default(IxtadorPoint[]);
			IxtadorPoint hotspot = default(IxtadorPoint);
			IxtadorShape original = default(IxtadorShape);
			EditState state = default(EditState);
			ICommand cmd = default(ICommand);
			int index = default(int);
			try
			{
				vertices = GetOutline(barcode).Vertices.ToArray();
				hotspot = new IxtadorPoint();
				if (vertices.Length >= 4)
				{
					original = barcode.Clone();
					state = EditState.Completed;
					if (SelectedHotspots.Count > 0 && HasValidSize())
					{
						index = 0;
						state = (EditState)SelectedHotspots[index].HotspotId;
					}
					if (state == EditState.ResizeCorner0)
					{
						hotspot.Copy(vertices[0]);
						hotspot.X += dx;
						hotspot.Y += dy;
						ApplyCorner0Resize(hotspot, state);
					}
					else if (state == EditState.ResizeCorner1)
					{
						hotspot.Copy(vertices[1]);
						hotspot.X += dx;
						hotspot.Y += dy;
						ApplyCorner1Resize(hotspot, state);
					}
					else if (state == EditState.ResizeCorner2)
					{
						hotspot.Copy(vertices[2]);
						hotspot.X += dx;
						hotspot.Y += dy;
						ApplyCorner2Resize(hotspot, state);
					}
					else if (state == EditState.ResizeCorner3)
					{
						hotspot.Copy(vertices[3]);
						hotspot.X += dx;
						hotspot.Y += dy;
						ApplyCorner3Resize(hotspot, state);
					}
					else if (state == EditState.ResizeEdge0)
					{
						hotspot.Copy(PointUtil.MidPoint(vertices[0], vertices[1]));
						hotspot.X += dx;
						hotspot.Y += dy;
						ApplyEdge0Resize(hotspot, state);
					}
					else if (state == EditState.ResizeEdge1)
					{
						hotspot.Copy(PointUtil.MidPoint(vertices[1], vertices[2]));
						hotspot.X += dx;
						hotspot.Y += dy;
						ApplyEdge1Resize(hotspot, state);
					}
					else if (state == EditState.ResizeEdge2)
					{
						hotspot.Copy(PointUtil.MidPoint(vertices[2], vertices[3]));
						hotspot.X += dx;
						hotspot.Y += dy;
						ApplyEdge2Resize(hotspot, state);
					}
					else if (state == EditState.ResizeEdge3)
					{
						hotspot.Copy(PointUtil.MidPoint(vertices[3], vertices[0]));
						hotspot.X += dx;
						hotspot.Y += dy;
						ApplyEdge3Resize(hotspot, state);
					}
					// The command is appended even when no hotspot matched or an edge Apply
					// returned false, in which case original and barcode describe the same shape.
					cmd = CreateShapePropertyChangedCmd(original, barcode);
					undoCommands.Add(cmd);
				}
			}
			catch (Exception ex)
			{
				QPK.H(ex, this, dx, dy, undoCommands, vertices, hotspot, original, state, cmd, index);
				throw;
			}
		}

		/// <summary>
		/// Group move. It shifts the barcode and appends one before/after command. A barcode that
		/// is not editable adds nothing.
		/// </summary>
		public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
		{
			IxtadorShape original = default(IxtadorShape);
			ICommand cmd = default(ICommand);
			try
			{
				if (IsShapeEditable(barcode))
				{
					original = barcode.Clone();
					barcode.Move(dx, dy);
					cmd = CreateShapePropertyChangedCmd(original, barcode);
					undoCommands.Add(cmd);
				}
			}
			catch (Exception ex)
			{
				QPK.F(ex, this, dx, dy, undoCommands, original, cmd);
				throw;
			}
		}

		/// <summary>
		/// Hit test for any resize handle, using the same corner-then-midpoint order and the same
		/// square-type rule as StartHotspotDrag. It only reports whether a handle was hit and sets
		/// no state beyond refreshing the cached vertices.
		/// </summary>
		public override bool OnHotspots(float x, float y)
		{
			bool result = false;
			int i = default(int);
			IxtadorPoint midPoint = default(IxtadorPoint);
			try
			{
				hotspotVertices = GetOutline(barcode).Vertices.ToArray();
				result = false;
				for (i = 0; i < hotspotVertices.Length; i++)
				{
					if (OnHotspot(x, y, hotspotVertices[i]))
					{
						result = true;
						break;
					}
					if (!IsSquareBarcode(barcode.BarcodeSettings.BarcodeType))
					{
						midPoint = PointUtil.MidPoint(hotspotVertices[i], hotspotVertices[(i + 1) % hotspotVertices.Length]);
						if (OnHotspot(x, y, midPoint))
						{
							result = true;
							break;
						}
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.F(ex, this, x, y, result, i, midPoint);
				throw;
			}
		}

		/// <summary>
		/// True when the pointer lies within half the selection distance of the barcode, with that
		/// distance converted from pixels to real units. Example: a selection distance that
		/// converts to 2 units accepts points up to 1 unit away.
		/// </summary>
		public override bool OnShape(float x, float y)
		{
			try
			{
				IxtadorPoint point = new IxtadorPoint(x, y);
				if (barcode.ShortestDistanceFromPoint(point) <= IActionReceiver.DistanceToReal(IActionReceiver.Environment.SelectionPixelDistance) / 2f)
				{
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, x, y);
				throw;
			}
		}

		/// <summary>
		/// Ends the action from outside. It stops a running point-getting action, returns to Idle
		/// with the arrow cursor and reports completion with ActionResultEventArgs(true, false).
		/// </summary>
		public override void Terminate()
		{
			try
			{
				if (editState == EditState.ResizeCorner0 || editState == EditState.ResizeCorner3 || editState == EditState.ResizeCorner2 || editState == EditState.ResizeCorner1 || editState == EditState.ResizeEdge3 || editState == EditState.ResizeEdge2 || editState == EditState.ResizeEdge1 || editState == EditState.ResizeEdge0)
				{
					pointGettingAction.Terminate();
				}
				editState = EditState.Idle;
				IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Arrow);
				PerformActionCompleted(new ActionResultEventArgs(true, false));
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Runs the same handle search as AddHotspotsSelections but toggles the hit handle's
		/// selection. anchorPoint is set even when the toggle removes the handle from the
		/// selection.
		/// </summary>
		public override bool ToggleHotspotsSelections(float x, float y)
		{
			bool result = false;
			IxtadorPoint[] vertices = default(IxtadorPoint[]);
			int i = default(int);
			IxtadorPoint midPoint = default(IxtadorPoint);
			try
			{
				result = false;
				if (IsShapeEditable(barcode))
				{
					vertices = GetOutline(barcode).Vertices.ToArray();
					for (i = 0; i < vertices.Length; i++)
					{
						if (OnHotspot(x, y, vertices[i]))
						{
							switch (i)
							{
							case 0:
								ToggleHotspot((int)EditState.ResizeCorner0);
								anchorPoint = vertices[2].Clone2D();
								break;
							case 1:
								ToggleHotspot((int)EditState.ResizeCorner1);
								anchorPoint = vertices[3].Clone2D();
								break;
							case 2:
								ToggleHotspot((int)EditState.ResizeCorner2);
								anchorPoint = vertices[0].Clone2D();
								break;
							case 3:
								ToggleHotspot((int)EditState.ResizeCorner3);
								anchorPoint = vertices[1].Clone2D();
								break;
							}
							result = true;
							break;
						}
						midPoint = PointUtil.MidPoint(vertices[i], vertices[(i + 1) % vertices.Length]);
						if (!IsSquareBarcode(barcode.BarcodeSettings.BarcodeType) && OnHotspot(x, y, midPoint))
						{
							switch (i)
							{
							case 0:
								ToggleHotspot((int)EditState.ResizeEdge0);
								anchorPoint = PointUtil.MidPoint(vertices[2], vertices[3]);
								break;
							case 1:
								ToggleHotspot((int)EditState.ResizeEdge1);
								anchorPoint = PointUtil.MidPoint(vertices[3], vertices[0]);
								break;
							case 2:
								ToggleHotspot((int)EditState.ResizeEdge2);
								anchorPoint = PointUtil.MidPoint(vertices[0], vertices[1]);
								break;
							case 3:
								ToggleHotspot((int)EditState.ResizeEdge3);
								anchorPoint = PointUtil.MidPoint(vertices[1], vertices[2]);
								break;
							}
							result = true;
							break;
						}
					}
					// As in AddHotspotsSelections, only the first selected hotspot is kept.
					while (SelectedHotspotCount > 1)
					{
						SelectedHotspots.RemoveAt(SelectedHotspots.Count - 1);
					}
				}
				if (result)
				{
					previewBarcode = (IxtadorBarcode)barcode.Clone();
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, x, y, result, vertices, i, midPoint);
				throw;
			}
		}

		/// <summary>
		/// Types resized with a locked aspect and no edge handles: MaximaQRCode, QRCode and
		/// MicroQRCode. DataMatrix is not in this set, so it gets edge handles and free corner
		/// sizing.
		/// </summary>
		private static bool IsSquareBarcode(BarcodeType type)
		{
			try
			{
				if (type != BarcodeType.MaximaQRCode && type != BarcodeType.QRCode && type != BarcodeType.MicroQRCode)
				{
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				QPK.A(ex, type);
				throw;
			}
		}

		/// <summary>
		/// Branches on the edited barcode's type, not on the argument's, so the settings passed in
		/// must belong to that barcode. MaximaQRCode settings are read as DataMatrixSettings, as in
		/// GetOutline.
		/// </summary>
		private float GetHeight(BarcodeSettings settings)
		{
			try
			{
				if (barcode.BarcodeSettings.BarcodeType == BarcodeType.DataMatrix || barcode.BarcodeSettings.BarcodeType == BarcodeType.MaximaQRCode)
				{
					return (settings as DataMatrixSettings).Height;
				}
				if (barcode.BarcodeSettings.BarcodeType == BarcodeType.QRCode)
				{
					return (settings as QRCodeSettings).Height;
				}
				if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
				{
					return (settings as MicroQRCodeSettings).Height;
				}
				if (barcode.BarcodeSettings.BarcodeType == BarcodeType.PDF417)
				{
					return (settings as PDF417BarcodeSetting).Height;
				}
				if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
				{
					return (settings as MacroPDF417BarcodeSetting).Height;
				}
				return (settings as LinearBarcodeSettings).Height;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, settings);
				throw;
			}
		}

		/// <summary>
		/// Width counterpart of GetHeight. It branches the same way on the edited barcode's type
		/// and reads MaximaQRCode settings as DataMatrixSettings.
		/// </summary>
		private float GetWidth(BarcodeSettings settings)
		{
			try
			{
				if (barcode.BarcodeSettings.BarcodeType == BarcodeType.DataMatrix || barcode.BarcodeSettings.BarcodeType == BarcodeType.MaximaQRCode)
				{
					return (settings as DataMatrixSettings).Width;
				}
				if (barcode.BarcodeSettings.BarcodeType == BarcodeType.QRCode)
				{
					return (settings as QRCodeSettings).Width;
				}
				if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
				{
					return (settings as MicroQRCodeSettings).Width;
				}
				if (barcode.BarcodeSettings.BarcodeType == BarcodeType.PDF417)
				{
					return (settings as PDF417BarcodeSetting).Width;
				}
				if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
				{
					return (settings as MacroPDF417BarcodeSetting).Width;
				}
				return (settings as LinearBarcodeSettings).Width;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, settings);
				throw;
			}
		}

		/// <summary>
		/// Runs when the point-getting action ends. If the action was terminated, it only removes
		/// the action. Otherwise, under a new undo token, it applies the resize for the current
		/// state at the final point. A refused edge resize pushes a fresh point-getting action and
		/// keeps the resize state, so dragging continues. A successful resize moves to Completed,
		/// redraws and reports completion. In both cases a before/after command is added and the
		/// token is returned.
		/// </summary>
		private void OnPointAcquired(object sender, ActionResultEventArgs e)
		{
			bool succeeded = default(bool);
			IxtadorShape original = default(IxtadorShape);
			ActionToken token = default(ActionToken);
			ICommand cmd = default(ICommand);
			EditState state = default(EditState);
			try
			{
				IActionReceiver.RemoveAction(pointGettingAction);
				succeeded = true;
				// The clone is taken before any Apply call, so the undo command holds the shape
				// from before the resize.
				original = barcode.Clone();
				if (!e.TerminationOccurred)
				{
					token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, EMJ.UndoRedoToken_BarcodeEditingAction_BarcodePropertyChange);
					state = editState;
					switch (state)
					{
					case EditState.ResizeCorner0:
						succeeded = ApplyCorner0Resize(pointGettingAction.AcquiredPoint, editState);
						break;
					case EditState.ResizeCorner3:
						succeeded = ApplyCorner3Resize(pointGettingAction.AcquiredPoint, editState);
						break;
					case EditState.ResizeCorner2:
						succeeded = ApplyCorner2Resize(pointGettingAction.AcquiredPoint, editState);
						break;
					case EditState.ResizeCorner1:
						succeeded = ApplyCorner1Resize(pointGettingAction.AcquiredPoint, editState);
						break;
					case EditState.ResizeEdge3:
						succeeded = ApplyEdge3Resize(pointGettingAction.AcquiredPoint, editState);
						break;
					case EditState.ResizeEdge2:
						succeeded = ApplyEdge2Resize(pointGettingAction.AcquiredPoint, editState);
						break;
					case EditState.ResizeEdge1:
						succeeded = ApplyEdge1Resize(pointGettingAction.AcquiredPoint, editState);
						break;
					case EditState.ResizeEdge0:
						succeeded = ApplyEdge0Resize(pointGettingAction.AcquiredPoint, editState);
						break;
					}
					// Only the edge Apply methods can return false, when the final point lies on
					// the anchor's projection.
					if (!succeeded)
					{
						pointGettingAction = IActionReceiver.CreatePointGettingAction();
						pointGettingAction.ActionCompleted += OnPointAcquired;
						IActionReceiver.PushAction(pointGettingAction);
						pointGettingAction.Initialize(IActionReceiver);
						pointGettingAction.AcquiredPoint.Copy(pointGettingAction.AcquiredPoint);
					}
					else
					{
						editState = EditState.Completed;
						IActionReceiver.InvalidateView(InvalidateViewLevels.All);
						PerformActionCompleted(new ActionResultEventArgs(true, false));
						IActionReceiver.ShapePropertyChanged(barcode);
					}
					cmd = CreateShapePropertyChangedCmd(original, barcode);
					token.AddCommand(cmd);
					IActionReceiver.UndoRedoStack.ReturnToken(token);
					IActionReceiver.InvalidateView(InvalidateViewLevels.ImagesAndShapes);
				}
			}
			catch (Exception ex)
			{
				QPK.G(ex, this, sender, e, succeeded, original, token, cmd, state);
				throw;
			}
		}

		/// <summary>
		/// Runs base.Initialize first, then caches the outline for hotspot tests and starts in
		/// Idle.
		/// </summary>
		public override void Initialize(IActionReceiver actReceiver)
		{
			try
			{
				base.Initialize(actReceiver);
				hotspotVertices = GetOutline(barcode).Vertices.ToArray();
				editState = EditState.Idle;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, actReceiver);
				throw;
			}
		}

		/// <summary>
		/// Commits an interactive rotation about RotationRefPoint with its own undo token.
		/// editState returns to Idle before the shape changes.
		/// </summary>
		protected override void RotationCompleted(float rotationAngle)
		{
			ActionToken token = default(ActionToken);
			IxtadorShape original = default(IxtadorShape);
			ICommand cmd = default(ICommand);
			try
			{
				editState = EditState.Idle;
				token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, EMJ.UndoRedoAction_ShapeRotation);
				original = barcode.Clone();
				barcode.Rotate(rotationAngle, RotationRefPoint);
				IActionReceiver.InvalidateView(InvalidateViewLevels.AllExceptImages);
				PerformActionCompleted();
				IActionReceiver.ShapePropertyChanged(barcode);
				cmd = CreateShapePropertyChangedCmd(original, barcode);
				token.AddCommand(cmd);
				IActionReceiver.UndoRedoStack.ReturnToken(token);
			}
			catch (Exception ex)
			{
				QPK.C(ex, this, rotationAngle, token, original, cmd);
				throw;
			}
		}

		/// <summary>
		/// Rotates previewBarcode only by the change since the previous call. This relies on
		/// MouseDown having made a fresh clone and reset previousRotationAngle to 0 when the
		/// rotation started. Example: calls with 10 and then 25 rotate the preview by 10 and then
		/// by 15, 25 in total.
		/// </summary>
		public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
		{
			int editingShapeColor = default(int);
			try
			{
				editingShapeColor = IActionReceiver.Environment.EditingShapeColor;
				previewBarcode.Rotate(rotationAngle - previousRotationAngle, rotationRefPoint);
				graphics.SetDrawingColor(editingShapeColor);
				graphics.DrawShapes(previewBarcode);
				previousRotationAngle = rotationAngle;
			}
			catch (Exception ex)
			{
				QPK.C(ex, this, graphics, rotationAngle, rotationRefPoint, editingShapeColor);
				throw;
			}
		}

		/// <summary>
		/// Group rotation about the supplied point. It appends one before/after command when the
		/// barcode is editable and ShapeRotatable is true.
		/// </summary>
		public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
		{
			IxtadorShape original = default(IxtadorShape);
			ICommand cmd = default(ICommand);
			try
			{
				if (IsShapeEditable(barcode))
				{
					if (ShapeRotatable)
					{
						original = barcode.Clone();
						barcode.Rotate(rotationAngle, rotationRefPoint);
						cmd = CreateShapePropertyChangedCmd(original, barcode);
						undoCommands.Add(cmd);
					}
				}
			}
			catch (Exception ex)
			{
				QPK.F(ex, this, rotationAngle, rotationRefPoint, undoCommands, original, cmd);
				throw;
			}
		}
	}
}
