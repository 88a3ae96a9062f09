using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.CustomShape;

using System;
using System.Collections.Generic;

using System.Windows;

using ScanMaster.Automation.Tiling;
using ScanMaster.Extender;

using ScanMaster.Data.Shapes;
using ScanMaster.GUI;






using Ixtador.Framework.Util;
using Ixtador.Framework.Shapes;
using Ixtador.Framework;

using System.Drawing.Imaging;
using System.CodeDom;
using Ixtador.Framework.Algorithms;
using ScanMaster.Data;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace A
{
	/// <summary>
	/// Custom shape that draws direction indications on the reference layout shapes in Connect HD Images style.
	/// </summary>
	class TilingViewOverlayShape : ICustomShape
	{

		PartSizeTilingPanelVM doc;

		// Flag indicating if this controller was initialized.
		private bool _isInitialized;

		// Action receiver
		private IActionReceiver _actionReceiver;

		// HDI scan and Connect HD Images project service
		private IScanProjectContext service;


        // In Connect HD images style ,it will be true
		private bool IsApplyLayoutTo2DImageEnable
		{
			get
			{
				// A failure is passed to QPK.A along with this instance and then rethrown, so
				// callers still see the exception. Every method in this class follows the same
				// pattern.
				try
				{
					return service.TwoDScanProjectService.Ribbon2DManager.IsConnectHDImagesStyle;
				}
				catch (Exception e)
				{
					QPK.A(e, this);
					throw;
				}
			}
		}


		// In HDI scan and Connect HD images style ,the ScanImages will NOT be syncronized with DxfFile in Stitch2BOutput folder
		private bool IsSynchronizedWithDXFFileNotNeeds
		{
			get
			{
				try
				{
					return doc.IsSynchronizedWithScanImagesNeed;
				}
				catch (Exception e)
				{
					QPK.A(e, this);
					throw;
				}
			}
		}


		public TilingViewOverlayShape(PartSizeTilingPanelVM document, IScanProjectContext service)
        {
            doc = document;
            this.service = service;
            _isInitialized = true;
        }

        /// <summary>
        /// Draws an arrow head at the middle of a segment, pointing along its direction.
        /// </summary>
        /// <param name="graphics">The current graphics device.</param>
        /// <param name="x1">The x-coord of the segment start.</param>
        /// <param name="y1">The y-coord of the segment start.</param>
        /// <param name="x2">The x-coord of the segment end.</param>
        /// <param name="y2">The y-coord of the segment end.</param>
        private void DrawHalfArc(IShapeDraw graphics, float x1, float y1, float x2, float y2)
        {
            try
            {
                IxtadorPoint midPoint = PointUtil.MidPoint(x1, y1, x2, y2);

                float sweepAngle = PointUtil.DirectionAngleTo(x1, y1, x2, y2);

                // The arrow size is the hotspot pixel size converted to drawing units, so the
                // marks keep the same on-screen size at any zoom.
                float arrowSize = _actionReceiver.DistanceToReal(_actionReceiver.Environment.HotspotPixelSize);

                // The two barb ends sit one arrowSize behind the midpoint and arrowSize / 1.5 to
                // each side, before rotation. Example: arrowSize 3 gives offsets (-3, ±2).
                IxtadorPoint startPoint1 = new IxtadorPoint(midPoint.X - arrowSize, midPoint.Y + arrowSize / 1.5f);

                IxtadorPoint startPoint2 = new IxtadorPoint(midPoint.X - arrowSize, midPoint.Y - arrowSize / 1.5f);


                startPoint1.Rotate(sweepAngle, midPoint);

                startPoint2.Rotate(sweepAngle, midPoint);

                graphics.DrawLine(startPoint1, midPoint);

                graphics.DrawLine(startPoint2, midPoint);
            }
            catch (Exception e)
            {
                QPK.A(e, new object[] { this, graphics, x1, y1, x2, y2 });
                throw;
            }
        }


		/// <summary>
		/// Restructure the reselected shape and draw it.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="shape"></param>
		/// <param name="drawReselectEntityArrow"></param>
		private void DrawIndicationsForSelectedShape(IShapeDraw graphics, IxtadorShape shape,bool drawReselectEntityArrow)
		{
			try
			{
				float graphCorrect = 1.0f;


				// Shape types not listed here draw no indication.
				switch (shape.ShapeType)
				{
					case IxtadorShapeType.Polyline:
						IxtadorPolyline resubmitdLine = shape as IxtadorPolyline;
						DrawIndicationsForSelectedShape(graphics, resubmitdLine, drawReselectEntityArrow);
						break;
					case IxtadorShapeType.EllipticalArc:
						IxtadorEllipticalArc resubmitdCircle = shape as IxtadorEllipticalArc;
						DrawIndicationsForSelectedShape(graphics, resubmitdCircle, drawReselectEntityArrow);
						break;
					case IxtadorShapeType.Line:
						IxtadorLine resbmitdMixLine = shape as IxtadorLine;

						DrawIndicationsForSelectedShape(graphics, resbmitdMixLine, drawReselectEntityArrow);

						break;

	               case  IxtadorShapeType.Group:
						var groupShape = (shape as IxtadorGroup).ShapeList;

						foreach (var glShape in groupShape)
						{
							// Each child of a group receives the caller's flag unchanged, so every
							// child of a marked group may draw its own start circle.
							DrawIndicationsForSelectedShape(graphics, glShape, drawReselectEntityArrow);
						}


						break;
					case IxtadorShapeType.Text:
					case IxtadorShapeType.Point:
					case IxtadorShapeType.Ellipse:
					case IxtadorShapeType.Freehand:
					case IxtadorShapeType.Rectangle:
					case IxtadorShapeType.BezierCurve:
						// These shape types are exploded into lines and elliptical arcs. The list
						// overload is then used, so the exploded pieces share one start circle.
						var explodedShapes = ShapeExploder.ExplodeShapes(shape,
							ExplodeOption.EllipticalArcExplodeToLines, true,
							graphCorrect);
						DrawIndicationsForSelectedShape(graphics, explodedShapes.ResultShapes, drawReselectEntityArrow);
						break;
					case IxtadorShapeType.CutterCompensation:
						var compoundShapes = (shape as CutterCompensatedShape).ResultedCutterShapeList;

						DrawIndicationsForSelectedShape(graphics, compoundShapes, drawReselectEntityArrow);
						break;
				}
			}
			catch (Exception e)
			{
				QPK.A(e, new object[] { this, graphics, shape, drawReselectEntityArrow });
				throw;
			}
		}

		/// <summary>
		/// Draw the indication for the reselected shapeList.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="shapeList"></param>
		/// <param name="drawReselectEntityArrow"></param>
		private void DrawIndicationsForSelectedShape(IShapeDraw graphics, IList<IxtadorShape> shapeList, bool drawReselectEntityArrow)
		{
			try
			{
				graphics.SetDrawingColor(IxtadorColor.Red);

				if (drawReselectEntityArrow)
				{

					int i = 0;

					while (i < shapeList.Count)
					{
						IxtadorPoint startPoint = new IxtadorPoint();
						IxtadorPoint endPoint = new IxtadorPoint();


						// Only the first shape for which ShapeGeometryUtil.GetShapeEndPoints returns true gets the start circle.
						// The break stops the search there, so a list never gets more than one
						// circle.
						if (ShapeGeometryUtil.GetShapeEndPoints(shapeList[i], _actionReceiver.Document.Units, startPoint, endPoint))
						{

							float arrowSize = _actionReceiver.DistanceToReal(_actionReceiver.Environment.HotspotPixelSize);


							// The start circle is a full 360° arc with radius arrowSize * 5.
							// Example: if the hotspot maps to 0.2 units, the radius is 1.0.
							graphics.DrawEllipticalArc(startPoint.X, startPoint.Y,
											arrowSize * 5, 0,
											0, 360, 0);

							break;
						}

						i = i + 1;
					}
				}


				// Each shape is drawn with false so that it adds arrows only. The single start
				// circle for the list was handled above.
				foreach (IxtadorShape shape in shapeList)
				{
					DrawIndicationsForSelectedShape(graphics, shape, false);
				}
			}
			catch (Exception e)
			{
				QPK.A(e, new object[] { this, graphics, shapeList, drawReselectEntityArrow });
				throw;
			}
		}


		private void DrawIndicationsForShapeDocuments(IShapeDraw graphics)
		{
			try
			{
				bool drawReselectEntityArrow = false;

				// Which reference layer is marked depends on this property and on the tiling view
				// mode. Every branch that fetches a layer also sets drawReselectEntityArrow to
				// true.
				if (IsSynchronizedWithDXFFileNotNeeds)
				{


					drawReselectEntityArrow = false;


					if (doc.TilingViewMode == TilingViewMode.InTilingCorrectedSpace)
					{
						drawReselectEntityArrow = true;

						List<IxtadorShape> stitch2BDxfIxtadorShapeList = new List<IxtadorShape>();

						ShapeDocument tempShapeDocument = TilingUtil.GetFixedCameraGuideReferenceLayerAsShapeDocument(doc, stitch2BDxfIxtadorShapeList);

						if (stitch2BDxfIxtadorShapeList.Count > 0)
						{

							foreach (var ixtadorShape in stitch2BDxfIxtadorShapeList)
							{
								// Invisible shapes and shapes flagged IgnoreHitTest are skipped,
								// so only visible shapes that can be hit get indications.
								if ((ixtadorShape.ShapeFlag & ShapeFlags.Invisible) == ShapeFlags.None)
								{
									if ((ixtadorShape.ShapeFlag & ShapeFlags.IgnoreHitTest) == ShapeFlags.None)
									{
										DrawIndicationsForSelectedShape(graphics, ixtadorShape, drawReselectEntityArrow);

									}
								}

							}
						}
					}

				}
				else
				{
					if (doc.TilingViewMode == TilingViewMode.InTilingCorrectedSpace)
					{
						drawReselectEntityArrow = true;

						List<IxtadorShape> stitch2BDxfIxtadorShapeList = new List<IxtadorShape>();
						ShapeDocument tempShapeDocument = TilingUtil.GetStitch2BDxfPatternAsShapeDocument(doc, stitch2BDxfIxtadorShapeList);

						if (stitch2BDxfIxtadorShapeList.Count > 0)
						{
							foreach (var ixtadorShape in stitch2BDxfIxtadorShapeList)
							{
								if ((ixtadorShape.ShapeFlag & ShapeFlags.Invisible) == ShapeFlags.None)
								{
									if ((ixtadorShape.ShapeFlag & ShapeFlags.IgnoreHitTest) == ShapeFlags.None)
									{

										DrawIndicationsForSelectedShape(graphics, ixtadorShape, drawReselectEntityArrow);

									}
								}

							}
						}
					}
					else if (doc.TilingViewMode == TilingViewMode.InTilingUncorrectedSpace)
					{
						drawReselectEntityArrow = true;
						List<IxtadorShape> stitch2BDxfIxtadorShapeList = new List<IxtadorShape>();
						ShapeDocument tempShapeDocument2 = TilingUtil.Get2DProcessScribeDXFLayerAsShapeDocument(doc, stitch2BDxfIxtadorShapeList);

						if (stitch2BDxfIxtadorShapeList.Count > 0)
						{
							foreach (var ixtadorShape in stitch2BDxfIxtadorShapeList)
							{

								if ((ixtadorShape.ShapeFlag & ShapeFlags.Invisible) == ShapeFlags.None)
								{
									if ((ixtadorShape.ShapeFlag & ShapeFlags.IgnoreHitTest) == ShapeFlags.None)
									{

										DrawIndicationsForSelectedShape(graphics, ixtadorShape, drawReselectEntityArrow);

									}
								}

							}
						}
					}

				}


				// Tiling and Keep original DXF
				if (drawReselectEntityArrow == false)
				{

					IList<ShapeDocument> shapeDocList = TilingUtil.GetKeepOriginalDxfLayerAsShapeDocumentList(doc);

					foreach (var shapeDoc in shapeDocList)
					{

						List<IxtadorShape> sShapeList = TilingUtil.GetFilteredShapeDocumentAsIxtadorShapeList(shapeDoc);

						if (sShapeList.Count > 0)
						{
							foreach (var ixtadorShape in sShapeList)
							{

								if ((ixtadorShape.ShapeFlag & ShapeFlags.Invisible) == ShapeFlags.None)
								{
									if ((ixtadorShape.ShapeFlag & ShapeFlags.IgnoreHitTest) == ShapeFlags.None)
									{

										DrawIndicationsForSelectedShape(graphics, ixtadorShape, drawReselectEntityArrow);

									}
								}

							}
						}
					}
				}
			}
			catch (Exception e)
			{
				QPK.A(e, new object[] { this, graphics });
				throw;
			}
		}



		#region Points editing

		private void DrawHalfArc(IShapeDraw graphics, IxtadorPoint highlightedPoint, float rotateAngle)
		{
			try
			{
				// The point editing indication size.
				float size = _actionReceiver.DistanceToReal(_actionReceiver.Environment.HotspotPixelSize);

				// Draw an arrow head at the point in the given direction.
				IxtadorPoint p1 = new IxtadorPoint(highlightedPoint.X - size, highlightedPoint.Y + size / 3.0f);

				IxtadorPoint p2 = new IxtadorPoint(highlightedPoint.X - size, highlightedPoint.Y - size / 3.0f);

				p1.Rotate(rotateAngle, highlightedPoint);

				p2.Rotate(rotateAngle, highlightedPoint);

				graphics.SetDrawingColor(IxtadorColor.Red);

				graphics.DrawLine(p1, highlightedPoint);

				graphics.DrawLine(p2, highlightedPoint);
			}
			catch (Exception ex)
			{
				QPK.A(ex, new object[] { this, graphics, highlightedPoint, rotateAngle });
				throw;

			}
		}




		#endregion





		#region Line Editing

		/// <summary>
		/// Draws a line indicating for reselecting.
		/// </summary>
		/// <param name="graphics">The current graphics device.</param>
		/// <param name="mixLine">The line at editting.</param>
		/// <param name="drawReselectEntityArrow">Whether to mark the start point.</param>
		private void DrawIndicationsForSelectedShape(IShapeDraw graphics, IxtadorLine mixLine, bool drawReselectEntityArrow)
		{
			try
			{
				int highlightedAppearanceColor = _actionReceiver.Environment.EditableHotspotColor;

				float arrowSize = _actionReceiver.DistanceToReal(_actionReceiver.Environment.HotspotPixelSize);

				// The end points are cloned so that computing the midpoint and angle never touches
				// the line itself.
				IxtadorPoint startPt = mixLine.StartPoint.Clone();

				IxtadorPoint endPt = mixLine.EndPoint.Clone();

				IxtadorPoint midPt = new IxtadorPoint((startPt.X / 2.0f + endPt.X / 2.0f), (startPt.Y / 2.0f + endPt.Y / 2.0f));

				// The arrow at the midpoint points from the start toward the end of the line.
				float directionAngle = PointUtil.DirectionAngleTo(startPt.X, startPt.Y, endPt);

				graphics.SetDrawingColor(IxtadorColor.Red);

				if (drawReselectEntityArrow)
				{

					{
						graphics.DrawEllipticalArc(startPt.X, startPt.Y, arrowSize * 5, 0f, 0f, 360, 0);
					}
				}


				this.DrawHalfArc(graphics, midPt, directionAngle);



			}
			catch (Exception e)
			{
				QPK.A(e, new object[] { this, graphics, mixLine, drawReselectEntityArrow });
				throw;
			}
		}


		#endregion


		#region Polyline Editting


		/// <summary>
		/// Draws a line indicating for reselecting.
		/// </summary>
		/// <param name="graphics">The current graphics device.</param>
		/// <param name="mixPolyline">The polyline at editting.</param>
		/// <param name="drawReselectEntityArrow">Whether to mark the start point.</param>
		private void DrawIndicationsForSelectedShape(IShapeDraw graphics, IxtadorPolyline mixPolyline, bool drawReselectEntityArrow)
		{
			try
			{
				int highlightedAppearanceColor = _actionReceiver.Environment.EditableHotspotColor;

				float arrowSize = _actionReceiver.DistanceToReal(_actionReceiver.Environment.HotspotPixelSize);


				if (!mixPolyline.Closed)
				{
					// An open polyline gets one arrow per segment, so N vertices give N - 1
					// arrows. The start circle is drawn only on the first segment.
					for (int i = 0; i < mixPolyline.Vertices.Count - 1; i += 1)
					{
						IxtadorPoint startOfMixLine = mixPolyline.Vertices[i].Clone();
						IxtadorPoint endOfMixLine = mixPolyline.Vertices[i + 1].Clone();

						IxtadorPoint midPtOfMixLine = new IxtadorPoint((startOfMixLine.X / 2.0f + endOfMixLine.X / 2.0f), (startOfMixLine.Y / 2.0f + endOfMixLine.Y / 2.0f));

						float directionAngle = PointUtil.DirectionAngleTo(startOfMixLine.X, startOfMixLine.Y, endOfMixLine);



						graphics.SetDrawingColor(IxtadorColor.Red);

						if (i == 0 && drawReselectEntityArrow)
						{
							graphics.DrawEllipticalArc(startOfMixLine.X, startOfMixLine.Y,
							arrowSize * 5, // radiusOrMinor, 
							0f, // majorAxisIfEllipse, 
							0f, // startAngle, 
							360, // sweepAngle, 
							0); // axisAngle);
						}

						this.DrawHalfArc(graphics,
							midPtOfMixLine, directionAngle);
					}



					return;
				}


				if (mixPolyline.Closed)
				{

					// For a closed polyline this loop covers the segments from vertex i to i + 1
					// for every i below Count - 2. The closing segment is drawn after the loop.
					for (int i = 0; i < mixPolyline.Vertices.Count - 2; i += 1)
					{
						IxtadorPoint startOfMixLine = mixPolyline.Vertices[i].Clone();
						IxtadorPoint endOfMixLine = mixPolyline.Vertices[i + 1].Clone();

						IxtadorPoint midPtOfMixLine = new IxtadorPoint((startOfMixLine.X / 2.0f + endOfMixLine.X / 2.0f), (startOfMixLine.Y / 2.0f + endOfMixLine.Y / 2.0f));

						float directionAngle = PointUtil.DirectionAngleTo(startOfMixLine.X, startOfMixLine.Y, endOfMixLine);

						graphics.SetDrawingColor(IxtadorColor.Red);

						if (i == 0 && drawReselectEntityArrow)
						{
							if (drawReselectEntityArrow)
							{
								graphics.DrawEllipticalArc(startOfMixLine.X, startOfMixLine.Y,
							arrowSize * 5, // radiusOrMinor, 
							0f, // majorAxisIfEllipse, 
							0f, // startAngle, 
							360, // sweepAngle, 
							0); // axisAngle);
							}
						}

						this.DrawHalfArc(graphics, midPtOfMixLine, directionAngle);

					}



					// The closing segment runs from the second-last vertex back to vertex 0. The
					// loop above stops one segment earlier, so it does not draw this segment.
					int indexSecondLast = mixPolyline.Vertices.Count - 2;

					IxtadorPoint startPtOfLastMixLine = mixPolyline.Vertices[indexSecondLast].Clone();
					IxtadorPoint endPtOfLastMixLine = mixPolyline.Vertices[0].Clone();

					IxtadorPoint midPtOfLastMixLine = new IxtadorPoint((startPtOfLastMixLine.X + endPtOfLastMixLine.X) / 2.0f, (startPtOfLastMixLine.Y + endPtOfLastMixLine.Y) / 2.0f);

					float directionAngleOfLastMixLine = PointUtil.DirectionAngleTo(startPtOfLastMixLine.X, startPtOfLastMixLine.Y, endPtOfLastMixLine);

					this.DrawHalfArc(graphics, midPtOfLastMixLine, directionAngleOfLastMixLine);
				}


			}
			catch (Exception e)
			{
				QPK.A(e, new object[] { this, graphics, mixPolyline, drawReselectEntityArrow });
				throw;
			}
		}



		#endregion

		#region Arc Editing


        /// <summary>
        /// Draw an indicating mark for selected ellipse arc.
        /// </summary>
        /// <param name="graphics">The current graphics device.</param>
        /// <param name="ellipArc">The ellipse arc.</param>
        /// <param name="drawReselectEntityArrow">Whether to mark the start point.</param>
        private void DrawIndicationsForSelectedShape(IShapeDraw graphics, IxtadorEllipticalArc ellipArc, bool drawReselectEntityArrow)
		{
			try
			{
				int highlightedAppearanceColor = _actionReceiver.Environment.EditableHotspotColor;

				float arrowSize = _actionReceiver.DistanceToReal(_actionReceiver.Environment.HotspotPixelSize);

				// The start, end and middle points are found from the start angle, the start plus
				// the sweep, and the start plus half the sweep. The minor axis length is the ratio
				// times the major length.
				IxtadorPoint startPoint = EllipseUtil.FindPointOnEllipticalArc(ellipArc.StartAngle, ellipArc.AxisAngle, ellipArc.MajorLength, ellipArc.RatioMinorMajor * ellipArc.MajorLength, ellipArc.CenterPoint);

				IxtadorPoint endPoint = EllipseUtil.FindPointOnEllipticalArc(ellipArc.StartAngle + ellipArc.SweepAngle, ellipArc.AxisAngle, ellipArc.MajorLength, ellipArc.RatioMinorMajor * ellipArc.MajorLength, ellipArc.CenterPoint);




				IxtadorPoint midPoint = EllipseUtil.FindPointOnEllipticalArc(ellipArc.StartAngle + ellipArc.SweepAngle / 2f, ellipArc.AxisAngle, ellipArc.MajorLength, ellipArc.RatioMinorMajor * ellipArc.MajorLength, ellipArc.CenterPoint);



				//  Mark the direction with arrow. 

				int smallArcCount = (int)((ellipArc.SweepAngle / System.Math.PI) * 8.0f);

				for (int j = 0; j < System.Math.Abs(smallArcCount); j += 1)
				{
					float smallArcMidStartAngle = 0, smallArcMidEndAngle = 0;


					// With a negative count the step SweepAngle / smallArcCount is positive, so it
					// is multiplied by -j and -(j + 1) to keep the sub-arcs walking the same way
					// as the sweep. Example: a sweep of -π gives a count of -8, and sub-arc j
					// spans StartAngle - jπ/8 to StartAngle - (j + 1)π/8.
					if (smallArcCount < 0)
					{
						smallArcMidStartAngle = ellipArc.StartAngle + ellipArc.SweepAngle / smallArcCount * (-j);

						smallArcMidEndAngle = ellipArc.StartAngle + ellipArc.SweepAngle / smallArcCount * -1.0f * (j + 1);
					}
					else
					{
						smallArcMidStartAngle = ellipArc.StartAngle + ellipArc.SweepAngle / smallArcCount * (j);

						smallArcMidEndAngle = ellipArc.StartAngle + ellipArc.SweepAngle / smallArcCount * (j + 1);

					}



					IxtadorPoint smallArcStart = EllipseUtil.FindPointOnEllipticalArc(smallArcMidStartAngle, ellipArc.AxisAngle, ellipArc.MajorLength, ellipArc.RatioMinorMajor * ellipArc.MajorLength, ellipArc.CenterPoint);

					IxtadorPoint smallArcEnd = EllipseUtil.FindPointOnEllipticalArc(smallArcMidEndAngle, ellipArc.AxisAngle, ellipArc.MajorLength, ellipArc.RatioMinorMajor * ellipArc.MajorLength, ellipArc.CenterPoint);

					IxtadorPoint smallArcMid = EllipseUtil.FindPointOnEllipticalArc((smallArcMidStartAngle + smallArcMidEndAngle) / 2.0f, ellipArc.AxisAngle, ellipArc.MajorLength, ellipArc.RatioMinorMajor * ellipArc.MajorLength, ellipArc.CenterPoint);




					// The direction is taken from the chord of the sub-arc rather than from the
					// tangent, so the arrow follows the sweep direction whichever way the arc
					// turns.
					float direction = PointUtil.DirectionAngleTo(smallArcStart.X, smallArcStart.Y, smallArcEnd);




					this.DrawHalfArc(graphics, smallArcMid, direction);

				}


				graphics.SetDrawingColor(IxtadorColor.Red);
				if (drawReselectEntityArrow)
				{

					if (drawReselectEntityArrow)
					{
						graphics.DrawEllipticalArc(startPoint.X, startPoint.Y, arrowSize * 5, // size, 
						0f, // majorAxisIfEllipse, 
						0f, // startAngle, 
						360, // sweepAngle, 
						0); // axisAngle); 
					}
				}


				// Short arcs, with four or fewer sub-arc arrows (and none at all when the sweep is
				// below π/8), also get one arrow at the arc's angular midpoint. This arrow points
				// along the chord from the start to the end of the whole arc, so every arc gets at
				// least one mark.
				if (System.Math.Abs(smallArcCount) <= 4)
				{
					float direction = PointUtil.DirectionAngleTo(startPoint.X, startPoint.Y, endPoint);

					this.DrawHalfArc(graphics, midPoint, direction);
				}



			}

			catch (Exception e)
			{
				QPK.A(e, new object[] { this, graphics, ellipArc, drawReselectEntityArrow });
				throw;
			}
		}
		

		#endregion



		/// <summary>
		/// Marks the controller as initialized.
		/// </summary>
		public void Initialize()
		{
			try
			{
				_isInitialized = true;
			}
			catch (Exception e)
			{
				QPK.A(e, this);
				throw;
			}
		}


		/// <summary>
		/// Initializes the <see cref="ICustomShape">ICustomShape</see>.
		/// </summary>
		/// <param name="actReceiver">The action receiver.</param>
		public void Initialize(IActionReceiver actReceiver)
		{
			try
			{
				_actionReceiver = actReceiver;
			}
			catch (Exception e)
			{
				QPK.D(e, this, actReceiver);
				throw;
			}
		}


		/// <summary>
		/// Draws on the objects after drawn.
		/// </summary>
		/// <param name="graphics">The current graphics device.</param>
		public void DrawOnTopOfSnapping(IShapeDraw graphics)
		{
			try
			{

			}
			catch (Exception e)
			{
				QPK.D(e, this, graphics);
				throw;
			}
		}

		/// <summary>
		/// Draws on the objects after drawn.
		/// </summary>
		/// <param name="graphics">The current graphics device.</param>
		public void DrawOnTopOfActions(IShapeDraw graphics)
		{
			try
			{

			}
			catch (Exception e)
			{
				QPK.D(e, this, graphics);
				throw;
			}
		}

		/// <summary>
		/// Draws on the objects after drawn.
		/// </summary>
		/// <param name="graphics">The current graphics device.</param>
		public void DrawOnTopOfShapes(IShapeDraw graphics)
		{
			try
			{
				// Indications are drawn only in Connect HD Images style. Otherwise this layer
				// draws nothing.
				if (IsApplyLayoutTo2DImageEnable)
				{
					DrawIndicationsForShapeDocuments(graphics);
				}

			}
			catch (Exception e)
			{
				QPK.D(e, this, graphics);
				throw;
			}
		}

		/// <summary>
		/// Draws on the objects after drawn.
		/// </summary>
		/// <param name="graphics">The current graphics device.</param>
		public void DrawOnTopOfAxis(IShapeDraw graphics)
		{
			try
			{

			}
			catch (Exception e)
			{
				QPK.D(e, this, graphics);
				throw;
			}
		}

		/// <summary>
		/// Draws on the objects after drawn.
		/// </summary>
		/// <param name="graphics">The current graphics device.</param>
		public void DrawOnTopOfGrid(IShapeDraw graphics)
		{
			try
			{

			}
			catch (Exception e)
			{
				QPK.D(e, this, graphics);
				throw;
			}
		}

		/// <summary>
		/// Draws on the bottom, no other objects are drawn afterwards.
		/// </summary>
		/// <param name="graphics"></param>
		public void DrawOnBottom(IShapeDraw graphics)
		{
			try
			{

			}
			catch (Exception e)
			{
				QPK.D(e, this, graphics);
				throw;
			}
		}
		/// <summary>
		/// Returns the editing action instance if there is an action being editted.
		/// </summary>
		/// <returns>The editing action instance if there is one, default is null.</returns>
		public IAction GetEditingAction()
		{
			try
			{
				// Return null to in order to skip the Fix shape method to be invoked.
				return null;
			}
			catch (Exception e)
			{
				QPK.A(e, this);
				throw;
			}
		}

		/// <summary>
		/// Selects the shape under the point.
		/// </summary>
		/// <param name="point">The point user clicks at.</param>
		/// <returns>
		/// True if hit at least one shape, false otherwise.
		/// </returns>
		public bool SelectShape(IxtadorPoint point)
		{
			try
			{
				// Return true here to the actReceiver.Shape remain valid for calling IXProvider Update method
				return true;
			}
			catch (Exception e)
			{
				QPK.D(e, this, point);
				throw;
			}
		}

		
    }
}
