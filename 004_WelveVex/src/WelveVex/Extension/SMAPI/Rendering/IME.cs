/*
 * Draws arrowhead-shaped direction marks for the internal shapes of the canvas document, in two
 * modes that DrawImeAsPath can run together. In path mode, UpdatePointList walks every layer's
 * shapes in order while carrying a pen position, and stores each jump from the pen to a shape's
 * entry point as a pair in ptsOnCanvas_. DrawImeAsPath then draws each pair as a line with an
 * arrowhead at its end. In fine mode, DrawAsPixcel(IDraw) walks the document again on every call
 * and puts an arrowhead at the middle of each stroke, plus control points and start markers. The
 * pair list is rebuilt only after ResetRenderingShapesList has set isShapesUpdated_.
 * travelDistance_ is refreshed at the start of DrawImeAsPath, and the fine-mode helpers size their
 * control points and markers from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using WelveVex.Extension.SMAPI.Algorithm;
using WelveVex.Extension.SMAPI.Controls;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Barcode;

// ReSharper disable ImpureMethodCallOnReadonlyValueField

namespace WelveVex.Extension.SMAPI.Rendering
{
	/// <summary>
	///     キャンバスでのIME描画クラスです。
	/// </summary>
	internal class IME
	{
		#region -- Member Variabal(s) --
		/// <summary>
		///     キャンバスコントロール上の座標リストです。
		/// </summary>
		private List<PointF> ptsOnCanvas_;

		/// <summary>
		///     キャンバスコントロール上の座標リストの更新フラグです。
		/// </summary>
		private bool isShapesUpdated_;

		/// <summary>
		///     メジャーIME描画するかの有無です。
		/// </summary>
		private bool enableIme_;

		/// <summary>
		///     マイナーIME描画を行うかの有無です。
		/// </summary>
		private bool enableFineIme_;

		/// <summary>
		///     描画先の CanvasControl のインスタンスです。
		/// </summary>
		private CanvasControl canvas_;

		/// <summary>
		///     画面調整済みの描画サイズです。
		/// </summary>
		private float travelDistance_;

		/// <summary>
		///     メジャーIMEの描画色。
		/// </summary>
		private Color colorIimeMajor;
		#endregion

		#region -- Constructor(s) --
		/// <summary>
		///     <see cref="IME"/>の新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="canvas"><see cref="canvas_"/> のインスタンス</param>
		public IME(CanvasControl canvas)
		{
			// 参照を保持しておく
			canvas_ = canvas;
			// The list starts empty, so path mode draws no travel lines until UpdatePointList has
			// filled it after a reset request.
			ptsOnCanvas_ = new List<PointF>();

			// メジャー IME の色を決定
			colorIimeMajor = Color.FromArgb(255, 255, 0, 0);
		}
		#endregion

		#region -- Public Property(s) --
		/// <summary>
		/// IME描画の有無を設定もしくは取得します。
		/// </summary>
		public bool EnableIme
		{
			get
			{
				return enableIme_;
			}
			set
			{
				// Setting this does not rebuild the travel list; ResetRenderingShapesList must be
				// called while it is true, otherwise isShapesUpdated_ stays false and the old list
				// keeps being drawn.
				enableIme_ = value;
			}
		}

		/// <summary>
		/// マイナーIME描画の有無を設定もしくは取得します。
		/// </summary>
		public bool EnableFineIme
		{
			get
			{
				return enableFineIme_;
			}
			set
			{
				// Enabling fine mode needs no rebuild request, because DrawAsPixcel(IDraw) reads
				// the document directly on every DrawImeAsPath call.
				enableFineIme_ = value;
			}
		}
		#endregion

		#region -- Private Method --
		#region -- Private Method: DrawMajorDivideLine  --
		/// <summary>
		/// メジャー IME の目盛り線描画を行います。
		/// </summary>
		/// <param name="g">描画先</param>
		/// <param name="x1">始点X</param>
		/// <param name="y1">始点Y</param>
		/// <param name="x2">終点X</param>
		/// <param name="y2">終点Y</param>
		private void DrawMajorDivideLine(IDraw g, float x1, float y1, float x2, float y2)
		{
			// xyz is the tip the two wings are drawn to, and rt is the rotation applied to them;
			// both are derived from the segment endpoints by Point3DExtensions helpers.
			Point3D xyz = Point3DExtensions.ToPoint3D(x1, y1, x2, y2);
			float rt = Point3DExtensions.ToPoint3DAngle(x1, y1, x2, y2);
			// The arm length comes from a canvas control-point setting, not from the
			// screen-adjusted length that the fine-mode marks use.
			float len = ControlPointExtensions.GetControlPointSize(canvas_, MajorIMEHandlerPropertyNames.MajorIMELength);

			// Before rotation, each wing starts len behind the tip on X and len / AspectRatio
			// above or below it; with len 10 and an AspectRatio of 2 the offsets are (-10, +5) and
			// (-10, -5), and rotating them by rt about the tip turns the chevron.
			Point3D p1 = new Point3D(xyz.GetX() - len, xyz.GetY() + len / MajorIME.AspectRatio, 0f);
			Point3D p2 = new Point3D(xyz.GetX() - len, xyz.GetY() - len / MajorIME.AspectRatio, 0f);
			p1.RotateAt(rt, xyz.GetX(), xyz.GetY());
			p2.RotateAt(rt, xyz.GetX(), xyz.GetY());
			g.DrawLine(p1, xyz);
			g.DrawLine(p2, xyz);
		}
		#endregion

		#region -- Private Method: DrawGlyph  --
		/// <summary>
		/// 指定された法線ベクトル座標配列をもとに描画を行います。
		/// </summary>
		/// <param name="d">法線ベクトル座標配列</param>
		/// <param name="t">変換行列</param>
		/// <param name="parent">現在のディジタイザー位置</param>
		private void DrawGlyph(int[] d, Matrix t, Point3D parent)
		{
			// (x, y) is the pen position in untransformed glyph space; init and vertical are
			// reused for every block instead of being allocated per stroke.
			float x = 0;
			float y = 0;
			Point3D vertical = Point3DExtensions.Origin();
			Point3D init = Point3DExtensions.Origin();

			// The array is read in fixed-size blocks whose first element is the block kind; a
			// block of any other kind is skipped but still advances j by the block size.
			for (int j = 0; j < d.Length; j += GlyphConstants.VectorBlockSize)
			{
				if (d[j] == GlyphConstants.LineBlock)
				{
					init.SetX(x);
					init.SetY(y);
					// Both stroke ends are mapped through t into canvas space, while x and y keep
					// accumulating in glyph space.
					init.ApplyTransformMatrix(t);
					vertical.SetX(x + d[j + GlyphConstants.LineXPosition]);
					vertical.SetY(y + d[j + GlyphConstants.LineYPosition]);
					vertical.ApplyTransformMatrix(t);
					// Only the jump from the pen to init is recorded; DrawTrajectory then moves
					// parent to vertical, so the next stroke's jump is measured from this stroke's
					// end.
					DrawTrajectory(init, vertical, parent);
					// The pen advances by the block's length fields, not by its line offset, so
					// the next stroke can start away from where this one ended.
					x += d[j + GlyphConstants.LineXLength];
					y += d[j + GlyphConstants.LineYLength];
				}
				else if (d[j] == GlyphConstants.SpaceBlock)
				{
					x += d[j + GlyphConstants.SpaceXLength];
					y += d[j + GlyphConstants.SpaceYLength];
				}
			}
		}

		/// <summary>
		/// 指定された法線ベクトル座標配列をもとに描画を行います。
		/// </summary>
		/// <param name="d">法線ベクトル座標配列</param>
		/// <param name="parent">現在のディジタイザー位置</param>
		private void DrawGlyph(float[] d, Point3D parent)
		{
			// This is the same block walk with relative float data and no matrix, using the
			// Relative block-size and offset constants.
			float x = 0;
			float y = 0;
			Point3D vertical = Point3DExtensions.Origin();
			Point3D init = Point3DExtensions.Origin();

			for (int j = 0; j < d.Length; j += GlyphConstants.RelativeVectorBlockSize)
			{
				if (d[j] == GlyphConstants.RelativeLineBlock)
				{
					init.SetX(x);
					init.SetY(y);
					vertical.SetX(x + d[j + GlyphConstants.RelativeLineXPosition]);
					vertical.SetY(y + d[j + GlyphConstants.RelativeLineYPosition]);
					DrawTrajectory(init, vertical, parent);
					// The pen moves to the line's end, so consecutive line blocks chain: from pen
					// (0,0), a block with offsets (3,4) records the stroke (0,0)→(3,4), and the
					// next stroke starts at (3,4).
					x = vertical.GetX();
					y = vertical.GetY();
				}
				else if (d[j] == GlyphConstants.RelativeSpaceBlock)
				{
					x += d[j + GlyphConstants.RelativeSpaceXLength];
					y += d[j + GlyphConstants.RelativeSpaceYLength];
				}
			}
		}

		/// <summary>
		/// 指定された <see cref="BarcodeData"/> から法線ベクトル座標配列を取得し、描画に必要な情報を作成し描画リストに追加します。
		/// </summary>
		/// <param name="Barcode">描画対象</param>
		/// <param name="Transform">回転行列</param>
		/// <param name="parent">現在のディジタイザー位置</param>
		private void DrawGlyph(BarcodeData Barcode, Matrix Transform, Point3D parent)
		{
			// The array holds flat x,y pairs, so it is expected to have an even length.
			float[] GlyphPositions = Barcode.GetLocationVerticalGlyph();

			List<PointF> points = new List<PointF>();
			for (int i = 0; i < GlyphPositions.Length; i += 2)
			{
				points.Add(new PointF((float)GlyphPositions[i], (float)GlyphPositions[i + 1]));
			}
			// The points are copied into an array because Matrix.TransformPoints rewrites the
			// array it is given in place.
			PointF[] GlyphPositionsAtRelative = new PointF[points.Count];
			points.CopyTo(GlyphPositionsAtRelative);

			if (points.Count > 0)
			{
				Transform.TransformPoints(GlyphPositionsAtRelative);
			}

			// Transform is disposed once the points have been mapped; it is not touched again in
			// this method.
			Transform.Dispose();

			// For the two gap symbol kinds, every eighth point is both entry and exit, so only the
			// pen's jumps to those points are recorded. Every other kind enters at point i-1 and
			// leaves at point i, for i = 1, 9, 17 and so on.
			switch (Barcode.Symbol)
			{
				case ModuleType.EightWideBarElementGap:
				{
					for (int i = 0; i < GlyphPositionsAtRelative.Length; i += 8)
					{
						DrawTrajectory(GlyphPositionsAtRelative[i].ToPoint3D(), GlyphPositionsAtRelative[i].ToPoint3D(), parent);
					}
					break;
				}
				case ModuleType.FiveWideBarSpaceGap:
				{
					for (int i = 0; i < GlyphPositionsAtRelative.Length; i += 8)
					{
						DrawTrajectory(GlyphPositionsAtRelative[i].ToPoint3D(), GlyphPositionsAtRelative[i].ToPoint3D(), parent);
					}
					break;
				}
				default:
				{
					if (GlyphPositionsAtRelative.Length > 0)
					{
						// With 16 transformed points, this handles the pairs (0,1) and (8,9); the
						// other points never affect the path.
						for (int i = 1; i < GlyphPositionsAtRelative.Length; i += 8)
						{
							DrawTrajectory(GlyphPositionsAtRelative[i - 1].ToPoint3D(), GlyphPositionsAtRelative[i].ToPoint3D(), parent);
						}
					}
					break;
				}
			}
		}
		#endregion

		#region -- Private Method: DrawTrajectory  --
		/// <summary>
		/// 指定された形状をもとに描画を行います。
		/// </summary>
		/// <param name="Shape">形状定義 <see cref="ScanShape"/></param>
		/// <param name="currentPos">現在のディジタイザーの座標を示す <see cref="Point3D"/> の位置</param>
		private void DrawTrajectory(ScanShape Shape, Point3D currentPos)
		{
			// start and end default to the origin, so a polyline with fewer than two points
			// reports a jump to the origin and leaves the pen there.
			Point3D start = Point3DExtensions.Origin();
			Point3D end = Point3DExtensions.Origin();

			// Each simple shape is reduced to one entry and one exit point; DrawTrajectory(start,
			// end, currentPos) records the jump to the entry and moves the pen to the exit. Text,
			// hatch and barcode shapes instead record one jump per stroke.
			switch (Shape.ToScanShapeType())
			{
				// 線
				case ScanShapeType.Line:
					LineShape Line = Shape as LineShape;
					start.SetXY(Line.Start);
					end.SetXY(Line.End);
					DrawTrajectory(start, end, currentPos);
					break;
				
				// 円弧
				case ScanShapeType.Arc:
					ArcShape Arc = Shape as ArcShape;
					// The entry and exit are the points at StartAngle and StartAngle + LengthAngle
					// around Center, in radians. With radius 2, start 0 and length π/2, they are
					// (2,0) and (0,2) before the offset. Z is set too, but DrawTrajectory compares
					// only XY.
					start.SetXYZ(Arc.Radius * (float)Math.Cos(Arc.StartAngle), Arc.Radius * (float)Math.Sin(Arc.StartAngle), BarcodeConstants.HALF_PI);
					end.SetXYZ(Arc.Radius * (float)Math.Cos(Arc.StartAngle + Arc.LengthAngle), Arc.Radius * (float)Math.Sin(Arc.StartAngle + Arc.LengthAngle), BarcodeConstants.THREE_HALF_PI);
					start.Offset(Arc.Center.GetX(), Arc.Center.GetY(), Arc.Center.GetZ());
					end.Offset(Arc.Center.GetX(), Arc.Center.GetY(), Arc.Center.GetZ());
					DrawTrajectory(start, end, currentPos);
					break;

				// 円
				case ScanShapeType.Circle:
					CircleShape Circle = Shape as CircleShape;
					// A circle enters and leaves at the same point, RadiusX to the right of its
					// center, so the pen ends where it entered.
					start.SetXYZ(Circle.RadiusX, 0, BarcodeConstants.HALF_PI);
					end.SetXYZ(Circle.RadiusX, 0, BarcodeConstants.THREE_HALF_PI);
					start.Offset(Circle.Center.GetX(), Circle.Center.GetY(), Circle.Center.GetZ());
					end.Offset(Circle.Center.GetX(), Circle.Center.GetY(), Circle.Center.GetZ());
					DrawTrajectory(start, end, currentPos);
					break;

				// ドット
				case ScanShapeType.Dot:
					DotShape Dot = Shape as DotShape;
					// A dot is both entry and exit, so it only records the jump to it.
					start.SetXYZ(Dot.X, Dot.Y, Dot.Z);
					end.SetXYZ(Dot.X, Dot.Y, Dot.Z);
					DrawTrajectory(start, end, currentPos);
					break;

				// 折れ線
				case ScanShapeType.Polyline:
					PolylineShape Polyline = Shape as PolylineShape;
					if (Polyline.Points.Count > 1)
					{
						start.SetXY(Polyline.Points[0]);
						// A closed polyline returns to its first point, so the exit equals the
						// entry.
						if (Polyline.IsClosed)
							end.SetXY(Polyline.Points[0]);
						else
							end.SetXY(Polyline.Points[Polyline.Points.Count - 1]);
					}
					DrawTrajectory(start, end, currentPos);
					break;

				// ハッチング
				case ScanShapeType.Hatch:
					HatchShape Hatch = Shape as HatchShape;
					// Hatches produce relative float glyph data with no matrix, so they use the
					// float overload.
					this.DrawGlyph(Hatch.ToGlyph(), currentPos);
					break;

				// 文字列
				case ScanShapeType.Text:
					{
						Matrix t;
						int[] tg = (Shape as TextShape).ToGlyph(out t);
						// The matrix comes back through the out parameter and is disposed once the
						// strokes are recorded.
						this.DrawGlyph(tg, t, currentPos);
						t.Dispose();
						break;
					}

				// 1 次元バーコード
				case ScanShapeType.LinearBarcode:
					{
						LinearBarcodeShape Linear = Shape as LinearBarcodeShape;
						Matrix t = Linear.ToBarcodeTransform();

						// When no transform is available the shape is skipped entirely: nothing is
						// recorded and the pen does not move.
						if (t != null)
						{
							this.DrawGlyph(Linear.ToBarcodeData(), t, currentPos);
							t.Dispose();
						}
						break;
					}

				// QR コード
				case ScanShapeType.QRCodeBarcode:
					{
						Matrix t;
						BarcodeData data = (Shape as QRCodeBarcodeShape).ToBarcodeData(out t);

						// In path mode, all the two-dimensional barcode kinds are guarded on the
						// returned matrix being non-null.
						if (t != null)
						{
							this.DrawGlyph(data, t, currentPos);
							t.Dispose();
						}
						break;
					}

				// Data Matrix
				case ScanShapeType.DataMatrixBarcode:
					{
						Matrix t;
						BarcodeData data = (Shape as DataMatrixBarcodeShape).ToBarcodeData(out t);

						if (t != null)
						{
							this.DrawGlyph(data, t, currentPos);
							t.Dispose();
						}
						break;
					}

				// Micro QR Code
				case ScanShapeType.MicroQRCodeBarcode:
					{
						Matrix t;
						BarcodeData data = (Shape as MicroQRCodeBarcodeShape).ToBarcodeData(out t);

						if (t != null)
						{
							this.DrawGlyph(data, t, currentPos);
							t.Dispose();
						}
						break;
					}

				// PDF 417
				case ScanShapeType.PdfBarcode:
					{
						Matrix t;
						BarcodeData data = (Shape as PdfBarcodeShape).ToBarcodeData(out t);

						if (t != null)
						{
							this.DrawGlyph(data, t, currentPos);
							t.Dispose();
						}
						break;
					}

				// マクロPDF 417
				case ScanShapeType.MacroPdfBarcode:
					{
						Matrix t;
						BarcodeData data = (Shape as MacroPdfBarcodeShape).ToBarcodeData(out t);

						if (t != null)
						{
							this.DrawGlyph(data, t, currentPos);
							t.Dispose();
						}
						break;
					}

				// 動的文字列図形
				case ScanShapeType.DynamicText:
					{
						Matrix t;
						int[] dt = (Shape as DynamicTextShape).ToGlyph(out t);
						this.DrawGlyph(dt, t, currentPos);
						t.Dispose();
						break;
					}

				// 円弧動的文字列図形
				case ScanShapeType.DynamicArcText:
					{
						Matrix t;
						int[] at = (Shape as DynamicArcTextShape).ToGlyph(out t);
						this.DrawGlyph(at, t, currentPos);
						t.Dispose();
						break;
					}

				default:
					break;
			}
		}

		/// <summary>
		///  各図形のポインタリストを更新します。
		/// </summary>
		private void UpdatePointList()
		{
			// The list is rebuilt from scratch with the pen at the origin. Shapes are visited
			// layer by layer in list order, and shapes that are not internal are skipped without
			// moving the pen, so reordering shapes changes the traced path.
			ptsOnCanvas_.Clear();

			Point3D CurrentPosition = Point3DExtensions.Origin();
			IList<ScanLayer> LayerList = canvas_.Document.Layers;
			for (int i = 0; i < LayerList.Count; i++)
			{
				IList<ScanShape> Shapes = LayerList[i].Shapes;
				for (int j = 0; j < Shapes.Count; j++)
				{
					ScanShape Shape = Shapes[j];
					if (Shape.IsInternal())
					{
						this.DrawTrajectory(Shape, CurrentPosition);
					}
				}
			}
		}

		/// <summary>
		/// 現在位置から始点までの移動を描画リストに追加し、現在位置を終点に更新します。
		/// </summary>
		/// <param name="start">始点</param>
		/// <param name="end">終点</param>
		/// <param name="currentPos">現在ディジタイザー位置</param>
		private void DrawTrajectory(Point3D start, Point3D end, Point3D currentPos)
		{
			// A jump is recorded only when the entry differs in XY from the pen. With the pen at
			// (5,5), a line from (5,5) to (9,9) adds nothing and moves the pen to (9,9); a line
			// starting at (0,0) adds the pair (5,5),(0,0).
			if (!currentPos.EqualXY(start.GetX(), start.GetY()))
			{
				ptsOnCanvas_.Add(currentPos.ToPointF());
				ptsOnCanvas_.Add(start.ToPointF());
			}
			// The caller's Point3D is changed in place, which is how the position carries from one
			// shape to the next in UpdatePointList.
			currentPos.SetXY(end);
		}
		#endregion
		#endregion

		#region -- Public Method --
		/// <summary>
		/// 描画先に迂直IMEを描画を行います。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		public void DrawAsPixcel(IDraw g)
		{
			// The blue brush is set once here, but every arrowhead sets the brush to red before
			// drawing, so later marks are drawn in red.
			g.SetBrush(Brushes.Blue);
			IList<ScanLayer> LayerList = canvas_.Document.Layers;
			for (int i = 0; i < LayerList.Count; i++)
			{
				IList<ScanShape> Shapes = LayerList[i].Shapes;
				for (int j = 0; j < Shapes.Count; ++j)
				{
					ScanShape Shape = Shapes[j];
					this.DrawAsPixcel(g, Shape);
				}
			}
		}

		/// <summary>
		/// 描画先に迂直IMEを描画を行います。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		/// <param name="Shape">迂直IMEを描画する図形</param>
		private void DrawAsPixcel(IDraw g, ScanShape Shape)
		{
			// 内部の点列を列挙
			if (Shape.IsInternal())
			{
				// Each shape is sent to the helper for its geometry: straight segments, an
				// elliptical sweep, glyph strokes, or barcode point pairs. Dots draw nothing.
				switch (Shape.ToScanShapeType())
				{
					case ScanShapeType.Line:
						LineShape Line = Shape as LineShape;
						this.DrawAsPixcel(g, Line, true);
						break;

					case ScanShapeType.Polyline:
						PolylineShape Polyline = Shape as PolylineShape;
						this.DrawAsPixcel(g, Polyline, true);
						break;

					case ScanShapeType.Arc:
						ArcShape Arc = Shape as ArcShape;
						// An arc passes its Radius as both radii with HALF_PI as the base angle; a
						// circle passes a full TWO_PI sweep from 0 with PI as the base angle.
						this.DrawAsPixcel(g, Arc.StartAngle, Arc.LengthAngle, BarcodeConstants.HALF_PI, Arc.Radius, Arc.Radius, Arc.Center, true);
						break;

					case ScanShapeType.Circle:
						CircleShape Circle = Shape as CircleShape;
						this.DrawAsPixcel(g, 0, BarcodeConstants.TWO_PI, BarcodeConstants.PI, Circle.RadiusX, Circle.RadiusX, Circle.Center, true);
						break;

					case ScanShapeType.Dot:
						break;

					case ScanShapeType.Text:
						TextShape Text = Shape as TextShape;
						DrawHatchAsPixcel(g, Text);
						break;

					case ScanShapeType.Hatch:
						HatchShape Hatch = Shape as HatchShape;
						DrawHatchAsPixcel(g, Hatch);
						break;
					
					case ScanShapeType.LinearBarcode:
						{
							LinearBarcodeShape Linear = Shape as LinearBarcodeShape;
							Matrix t = Linear.ToBarcodeTransform();
							if (t != null)
							{
								// Linear barcodes are guarded on the transform, while the other
								// barcode kinds below are guarded on the returned data.
								DrawAsPixcel(g, Linear.ToBarcodeData(), t);
								t.Dispose();
							}
							break;
						}

					case ScanShapeType.QRCodeBarcode:
						{
							Matrix t;
							BarcodeData data = (Shape as QRCodeBarcodeShape).ToBarcodeData(out t);
							// This guard tests data rather than t, unlike the path-mode branch for
							// the same shape.
							if (data != null)
							{
								DrawAsPixcel(g, data, t);
								t.Dispose();
							}
							break;
						}

					case ScanShapeType.DataMatrixBarcode:
						{
							Matrix t;
							BarcodeData data = (Shape as DataMatrixBarcodeShape).ToBarcodeData(out t);
							if (data != null)
							{
								DrawAsPixcel(g, data, t);
								t.Dispose();
							}
							break;
						}

					case ScanShapeType.MicroQRCodeBarcode:
						{
							Matrix t;
							BarcodeData data = (Shape as MicroQRCodeBarcodeShape).ToBarcodeData(out t);
							if (data != null)
							{
								DrawAsPixcel(g, data, t);
								t.Dispose();
							}
							break;
						}

					case ScanShapeType.PdfBarcode:
						{
							Matrix t;
							BarcodeData data = (Shape as PdfBarcodeShape).ToBarcodeData(out t);
							if (data != null)
							{
								DrawAsPixcel(g, data, t);
								t.Dispose();
							}
							break;
						}

					case ScanShapeType.MacroPdfBarcode:
						{
							Matrix t;
							BarcodeData data = (Shape as MacroPdfBarcodeShape).ToBarcodeData(out t);
							if (data != null)
							{
								DrawAsPixcel(g, data, t);
								t.Dispose();
							}
							break;
						}

					case ScanShapeType.DynamicText:
						DynamicTextShape DynamicText = Shape as DynamicTextShape;
						DrawHatchAsPixcel(g, DynamicText);
						break;

					case ScanShapeType.DynamicArcText:
						DynamicArcTextShape DynamicArcText = Shape as DynamicArcTextShape;
						DrawHatchAsPixcel(g, DynamicArcText);
						break;

					default:
						break;
				}
			}
		}

		/// <summary>
		/// 描画先に迂直IMEを描画を行います。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		/// <param name="Barcode">描画対象</param>
		/// <param name="Transform">回転行列<see cref="Matrix"/></param>
		private static void DrawAsPixcel(IDraw g, BarcodeData Barcode, Matrix Transform)
		{
			// The flat x,y pairs are converted and transformed exactly as in the path-mode barcode
			// overload.
			float[] GlyphPositions = Barcode.GetLocationVerticalGlyph();

			var points = new List<PointF>();
			for (int i = 0; i < GlyphPositions.Length; i += 2)
			{
				points.Add(new PointF((float)GlyphPositions[i], (float)GlyphPositions[i + 1]));
			}
			PointF[] GlyphPositionsAtRelative = new PointF[points.Count];
			points.CopyTo(GlyphPositionsAtRelative);

			if (points.Count > 0)
			{
				Transform.TransformPoints(GlyphPositionsAtRelative);
			}

			Transform.Dispose();

			// The two gap symbol kinds draw nothing here. Every other kind gets one arrowhead per
			// point pair (i-1, i) for i = 1, 9, 17 and so on, which are the same pairs path mode
			// uses.
			if (Barcode.Symbol != ModuleType.EightWideBarElementGap)
			{
				if (Barcode.Symbol != ModuleType.FiveWideBarSpaceGap && GlyphPositionsAtRelative.Length != 0)
				{
					for (int i = 1; i < GlyphPositionsAtRelative.Length; i += 8)
					{
						IME.DrawAsPixcel(g, WelveVex.Extension.SMAPI.Algorithm.Point3DExtensions.ToPoint3D(GlyphPositionsAtRelative[i - 1]), WelveVex.Extension.SMAPI.Algorithm.Point3DExtensions.ToPoint3D(GlyphPositionsAtRelative[i]));
					}
				}
			}
		}

		/// <summary>
		/// 描画先に迂直IMEを描画を行います。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		/// <param name="start">始点</param>
		/// <param name="end">終点</param>
		private static void DrawAsPixcel(IDraw g, Point3D start, Point3D end)
		{
			// The arrowhead tip sits at the segment's midpoint and is rotated by the angle from
			// start to end.
			Point3D Center = MathExtensions.Center(start, end);
			float rt = start.RelativeAngle(end);
			IME.DrawAsPixcel(g, Center, rt);
		}

		/// <summary>
		/// 指定されたハッチングをもとに描画を行います。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		/// <param name="Pattern">描画対象<see cref="HatchShape"/></param>
		private static void DrawHatchAsPixcel(IDraw g, HatchShape Pattern)
		{
			// This uses the same relative block walk as the float DrawGlyph, but it draws an
			// arrowhead at each stroke's midpoint instead of recording jumps.
			float[] Glyph = Pattern.ToGlyph();

			float x = 0;
			float y = 0;
			Point3D vertical = Point3DExtensions.Origin();
			Point3D init = Point3DExtensions.Origin();

			for (int j = 0; j < Glyph.Length; j += GlyphConstants.RelativeVectorBlockSize)
			{
				if (Glyph[j] == GlyphConstants.RelativeLineBlock)
				{
					init.SetX(x);
					init.SetY(y);
					vertical.SetX(x + Glyph[j + GlyphConstants.RelativeLineXPosition]);
					vertical.SetY(y + Glyph[j + GlyphConstants.RelativeLineYPosition]);
					DrawAsPixcel(g, init, vertical);
					x = vertical.GetX();
					y = vertical.GetY();
				}
				else if (Glyph[j] == GlyphConstants.RelativeSpaceBlock)
				{
					x += Glyph[j + GlyphConstants.RelativeSpaceXLength];
					y += Glyph[j + GlyphConstants.RelativeSpaceYLength];
				}
			}
		}

		/// <summary>
		/// 指定された文字列をもとに描画を行います。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		/// <param name="Text">描画対象<see cref="TextShape"/></param>
		private static void DrawHatchAsPixcel(IDraw g, TextShape Text)
		{
			Matrix t;
			// Text glyphs use the integer block format with a matrix, so they go through the
			// shared integer walk.
			int[] tg = Text.ToGlyph(out t);
			IME.DrawGlyphAsPixcel(g, tg, t);
		}

		/// <summary>
		/// 指定された法線ベクトル座標配列をもとに描画を行います。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		/// <param name="tg">法線ベクトル座標配列</param>
		/// <param name="t">変換行列</param>
		private static void DrawGlyphAsPixcel(IDraw g, int[] tg, Matrix t)
		{
			// This is the same integer block walk as in path mode; both stroke ends are mapped
			// through t before the midpoint and angle are taken.
			float x = 0;
			float y = 0;
			Point3D vertical = Point3DExtensions.Origin();
			Point3D init = Point3DExtensions.Origin();

			for (int j = 0; j < tg.Length; j += GlyphConstants.VectorBlockSize)
			{
				if (tg[j] == GlyphConstants.LineBlock)
				{
					init.SetX(x);
					init.SetY(y);
					init.ApplyTransformMatrix(t);
					vertical.SetX(x + tg[j + GlyphConstants.LineXPosition]);
					vertical.SetY(y + tg[j + GlyphConstants.LineYPosition]);
					vertical.ApplyTransformMatrix(t);
					DrawAsPixcel(g, init, vertical);
					x += tg[j + GlyphConstants.LineXLength];
					y += tg[j + GlyphConstants.LineYLength];
				}
				else if (tg[j] == GlyphConstants.SpaceBlock)
				{
					x += tg[j + GlyphConstants.SpaceXLength];
					y += tg[j + GlyphConstants.SpaceYLength];
				}
			}
		}

		/// <summary>
		/// 描画先に迂直IMEを描画を行います。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		/// <param name="parent">中点<see cref="Point3D"/></param>
		/// <param name="rt">回転角度</param>
		private static void DrawAsPixcel(IDraw g, Point3D parent, float rt)
		{
			// The arm length is taken from g, the same value DrawImeAsPath stores in
			// travelDistance_. A wing offset works like the major mark: size behind the tip and
			// size / AspectRatio to each side.
			float size = g.CalculateScreenAdjustmentLength();
			Point3D p1 = new Point3D(parent.GetX() - size, parent.GetY() + size / MajorIME.AspectRatio, 0f);
			p1.RotateAt(rt, parent.GetX(), parent.GetY());
			Point3D p2 = new Point3D(parent.GetX() - size, parent.GetY() - size / MajorIME.AspectRatio, 0f);
			p2.RotateAt(rt, parent.GetX(), parent.GetY());

			// The brush is set to red for every mark, so it is left red after any arrowhead is
			// drawn.
			g.SetBrush(Brushes.Red);
			g.DrawLine(p1, parent);
			g.DrawLine(p2, parent);
		}

		/// <summary>
		/// 始点を示す円を描画します。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		/// <param name="x">中心X</param>
		/// <param name="y">中心Y</param>
		/// <param name="z">中心Z</param>
		private void DrawStartMarker(IDraw g, float x, float y, float z)
		{
			g.SetBrush(Brushes.Red);
			// The marker is a full-turn arc whose radius is half of travelDistance_, so it relies
			// on DrawImeAsPath having set that value first; for example, 8 gives a radius of 4.
			ArcShape marker = new ArcShape();
			marker.Center.SetXYZ(x, y, z);
			marker.Radius = travelDistance_ * 0.5f;
			marker.StartAngle = 0f;
			marker.LengthAngle = (float)(Math.PI * 2);
			g.DrawArc(marker);
		}

		/// <summary>
		/// 線の迂直IMEを描画します。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		/// <param name="Line">描画対象<see cref="LineShape"/></param>
		/// <param name="drawStart">始点を描画するかの有無</param>
		private void DrawAsPixcel(IDraw g, LineShape Line, bool drawStart)
		{
			// A line gets control points at both ends, an optional start marker, and one arrowhead
			// at its midpoint.
			Point3D start = new Point3D(Line.Start);
			Point3D end = new Point3D(Line.End);
			Point3D center = MathExtensions.Center(start, end);
			// The angle is measured from start toward end, so the arrowhead follows the drawing
			// direction.
			float rt = MathExtensions.Angle(start.GetX(), start.GetY(), end);
			g.DrawControlPoint(start, travelDistance_, colorIimeMajor);
			g.DrawControlPoint(end, travelDistance_, colorIimeMajor);
			if (drawStart)
			{
				this.DrawStartMarker(g, start.GetX(), start.GetY(), 0f);
			}
			IME.DrawAsPixcel(g, center, rt);
		}

		/// <summary>
		/// 折れ線の迂直IMEを描画します。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		/// <param name="Polyline">描画対象<see cref="PolylineShape"/></param>
		/// <param name="drawStart">始点を描画するかの有無</param>
		private void DrawAsPixcel(IDraw g, PolylineShape Polyline, bool drawStart)
		{
			// An open polyline with n points gets n-1 arrowheads, one per consecutive pair. The
			// first vertex may get a start marker, and the last vertex gets a control point after
			// the loop.
			if (!Polyline.IsClosed)
			{
				Point3D next = null;
				int i = 0;
				while (i < Polyline.Points.Count - 1)
				{
					Point3D current = new Point3D(Polyline.Points[i]);
					next = new Point3D(Polyline.Points[i + 1]);
					// The midpoint is built by halving each coordinate, and its Z is forced to 0.
					Point3D center = new Point3D(current.GetX() / 2 + next.GetX() / 2, current.GetY() / 2 + next.GetY() / 2, 0f);
					float rt = MathExtensions.Angle(current.GetX(), current.GetY(), next);
					if (i == 0)
					{
						if (drawStart)
						{
							this.DrawStartMarker(g, current.GetX(), current.GetY(), 0f);
						}
						g.DrawControlPoint(current, travelDistance_, colorIimeMajor);
					}
					g.DrawControlPoint(current, travelDistance_, colorIimeMajor);
					IME.DrawAsPixcel(g, center, rt);
					i++;
				}
				g.DrawControlPoint(next, travelDistance_, colorIimeMajor);
				return;
			}

			// A closed polyline adds a closing segment from the last vertex back to the first, so
			// n points give n arrowheads. The first vertex's control point is drawn regardless of
			// drawStart, but the other vertices' control points only when drawStart is true.
			if (Polyline.IsClosed)
			{
				int i = 0;
				while (i < Polyline.Points.Count - 1)
				{
					Point3D current = new Point3D(Polyline.Points[i]);
					Point3D next = new Point3D(Polyline.Points[i + 1]);
					Point3D center = new Point3D(current.GetX() / 2 + next.GetX() / 2, current.GetY() / 2 + next.GetY() / 2, 0f);
					float rt = MathExtensions.Angle(current.GetX(), current.GetY(), next);
					if (i == 0)
					{
						if (drawStart)
						{
							this.DrawStartMarker(g, current.GetX(), current.GetY(), current.GetZ());
						}
						g.DrawControlPoint(current, travelDistance_, colorIimeMajor);
					}
					if (drawStart)
					{
						g.DrawControlPoint(current, travelDistance_, colorIimeMajor);
					}
					IME.DrawAsPixcel(g, center, rt);
					i++;
				}

				// 終点から始点へ戻る区間
				int lastIndex = Polyline.Points.Count - 1;
				// The closing segment runs from tail to head, so its arrowhead points back toward
				// the first vertex.
				Point3D tail = new Point3D(Polyline.Points[lastIndex]);
				Point3D head = new Point3D(Polyline.Points[0]);
				Point3D closing = new Point3D((tail.GetX() + head.GetX()) / 2, (tail.GetY() + head.GetY()) / 2, 0f);
				float closingAngle = MathExtensions.Angle(tail.GetX(), tail.GetY(), head);
				if (drawStart)
				{
					g.DrawControlPoint(tail, travelDistance_, colorIimeMajor);
				}
				IME.DrawAsPixcel(g, closing, closingAngle);
			}
		}

		/// <summary>
		/// 円弧の迂直IMEを描画します。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		/// <param name="trigangle">開始角度</param>
		/// <param name="linegangle">角度長</param>
		/// <param name="startrt">基準角度</param>
		/// <param name="length_x">X半径</param>
		/// <param name="length_y">Y半径</param>
		/// <param name="rt">中心</param>
		/// <param name="drawStart">始点を描画するかの有無</param>
		private void DrawAsPixcel(IDraw g, float trigangle, float linegangle, float startrt, float length_x, float length_y, Point3D rt, bool drawStart)
		{
			// cp, ep and mp are the sweep's start, end and half-way points, computed with the same
			// base angle, radii and center.
			Point3D cp = Point3DExtensions.FromExellipse(trigangle, startrt, length_x, length_y, rt);

			//終点座標を計算
			Point3D ep = Point3DExtensions.FromExellipse(trigangle + linegangle, startrt, length_x, length_y, rt);
			Point3D mp = Point3DExtensions.FromExellipse(trigangle + linegangle / 2, startrt, length_x, length_y, rt);
			// The sweep is divided into sub-arcs at 30 per full turn, truncated toward zero. A π
			// sweep gives 15, π/2 gives 7 (7.5 truncated), and a full circle gives 30; a negative
			// sweep gives a negative count.
			int dot = (int)(linegangle / BarcodeConstants.TWO_PI * 30);
			for (int i = 0; i < Math.Abs(dot); i++)
			{
				float value_1;
				float value_2;
				if (dot < 0)
				{
					// When the sweep is negative, dot is also negative, so linegangle / dot is a
					// positive step and the -i factor walks the angles downward. For a -π sweep
					// with dot -15, value_1 is trigangle - i·π/15.
					value_1 = trigangle + linegangle / dot * -i;
					value_2 = trigangle + linegangle / dot * -(i + 1);
				}
				else
				{
					// When the sweep is positive, the step is linegangle / dot, for example π/15
					// for a half turn split into 15.
					value_1 = trigangle + linegangle / dot * i;
					value_2 = trigangle + linegangle / dot * (i + 1);
				}
				Point3D zp_1 = Point3DExtensions.FromExellipse(value_1, startrt, length_x, length_y, rt);
				Point3D zp_2 = Point3DExtensions.FromExellipse(value_2, startrt, length_x, length_y, rt);
				Point3D zp_c = Point3DExtensions.FromExellipse((value_1 + value_2) / 2, startrt, length_x, length_y, rt);
				// Each sub-arc's arrowhead sits at its middle angle and points along the chord
				// from zp_1 to zp_2.
				float rt_1 = MathExtensions.Angle(zp_1.GetX(), zp_1.GetY(), zp_2);

				IME.DrawAsPixcel(g, zp_c, rt_1);
			}

			g.DrawControlPoint(cp, travelDistance_, colorIimeMajor);
			if (drawStart)
			{
				this.DrawStartMarker(g, cp.GetX(), cp.GetY(), cp.GetZ());
			}
			g.DrawControlPoint(ep, travelDistance_, colorIimeMajor);

			// When |dot| is 0 the loop never runs and never divides by dot, so this mark along the
			// chord cp→ep is the only one. When |dot| is 1 it is added to the loop's single mark.
			if (Math.Abs(dot) <= 1)
			{
				float rt_1 = MathExtensions.Angle(cp.GetX(), cp.GetY(), ep);
				IME.DrawAsPixcel(g, mp, rt_1);
			}
		}

		/// <summary>
		/// Dynamic text produces integer glyph blocks with a matrix, so it shares the text walk.
		/// </summary>
		private static void DrawHatchAsPixcel(IDraw g, DynamicTextShape DynamicText)
		{
			Matrix t;
			int[] tg = DynamicText.ToGlyph(out t);
			IME.DrawGlyphAsPixcel(g, tg, t);
		}

		/// <summary>
		/// Arc-shaped dynamic text is handled the same way; its matrix comes from ToGlyph.
		/// </summary>
		private static void DrawHatchAsPixcel(IDraw g, DynamicArcTextShape DynamicArcText)
		{
			Matrix t;
			int[] tg = DynamicArcText.ToGlyph(out t);
			IME.DrawGlyphAsPixcel(g, tg, t);
		}

		/// <summary>
		/// 描画リストの再生成を要求します。
		/// </summary>
		public void ResetRenderingShapesList()
		{
			// The request is recorded only while EnableIme is true. A request made while disabled
			// is dropped, so enabling path mode later draws the old list until another reset.
			if (enableIme_)
			{
				isShapesUpdated_ = true;
			}
		}

		/// <summary>
		/// 描画先に迂直IMEを描画を行います。
		/// </summary>
		/// <param name="g">描画先<see cref="IDraw"/></param>
		public void DrawImeAsPath(IDraw g)
		{
			// travelDistance_ is refreshed before anything is drawn, even when both modes are off,
			// so the control points and markers match the current view.
			travelDistance_ = g.CalculateScreenAdjustmentLength();

			if (enableIme_ || enableFineIme_)
			{
				// IME Shapesの更新が必要なら
				if (isShapesUpdated_)
				{
					// The list is rebuilt at most once per request; clearing the flag keeps later
					// frames from walking the document again.
					this.UpdatePointList();
					isShapesUpdated_ = false;// 次回に更新が無ければ図形を再生成する必要はない
				}

				if (enableIme_)
				{
					g.SaveState();
					g.SetBrush(Brushes.Red);
					g.RestoreState();

					// The list is read in pairs. DrawTrajectory always appends two entries at
					// once, so i + 1 stays in range.
					for (int i = 0; i < ptsOnCanvas_.Count; i += 2)
					{
						g.SaveState();
						g.DrawLine(ptsOnCanvas_[i].X, ptsOnCanvas_[i].Y, ptsOnCanvas_[i + 1].X, ptsOnCanvas_[i + 1].Y);
						g.RestoreState();
						// Each travel line gets an arrowhead at its end point.
						this.DrawMajorDivideLine(g, ptsOnCanvas_[i].X, ptsOnCanvas_[i].Y, ptsOnCanvas_[i + 1].X, ptsOnCanvas_[i + 1].Y);
					}
				}
				if (enableFineIme_)
				{
					// Fine mode walks the whole document on every call; unlike path mode, nothing
					// from it is cached.
					this.DrawAsPixcel(g);
				}
			}
		}
		#endregion
	}
}
