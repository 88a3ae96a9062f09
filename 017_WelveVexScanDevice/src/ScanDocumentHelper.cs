/*
 * Turns scan shapes into drawing calls on a vector image, with laser settings applied first.
 * AddShapes walks a list and hands each shape to AddShape. AddShape picks the shape's own
 * LaserParameters if it has them, or else the layer's, and pushes them through
 * AssignLaserParameters. Only then does AddShapeToVectorImage dispatch the shape by its ShapeType,
 * so the settings reach the image before the shape's geometry does. The dynamic-text and arc-text
 * cases, and AddShape itself, expect the VectorBase passed in to be a VectorImage.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
namespace WelveVex.ScanDevice
{
	internal static class ScanDocumentHelper
	{
		/// <summary>
		/// Casts the shape to the concrete class that matches its ShapeType and calls the matching
		/// Add method on the image. A cast with a direct (T) form throws InvalidCastException if
		/// ShapeType and the runtime class disagree. ShapeType values with no case, and the four
		/// listed at the end, add nothing.
		/// </summary>
		public static void AddShapeToVectorImage(ScanShape shape, VectorBase vectorImage)
		{
			// This stays 0, so the Dot, Line and Hatch cases pass Z values through unchanged; for
			// example, a dot at Z 2.5 is added at 2.5.
			float zOffset = 0f;
			switch (shape.ShapeType)
			{
			case ScanShapeType.DrillShape:
			{
				DrillShape drillShape = (DrillShape)shape;
				vectorImage.AddDrill(drillShape);
				break;
			}
			case ScanShapeType.Dot:
			{
				DotShape dotShape = (DotShape)shape;
				vectorImage.AddDot(dotShape.X, dotShape.Y, dotShape.Z + zOffset, dotShape.DotDuration);
				break;
			}
			case ScanShapeType.Line:
			{
				LineShape lineShape = (LineShape)shape;
				vectorImage.AddLine(lineShape.StartPoint.X, lineShape.StartPoint.Y, lineShape.StartPoint.Z + zOffset, lineShape.EndPoint.X, lineShape.EndPoint.Y, lineShape.EndPoint.Z + zOffset);
				break;
			}
			case ScanShapeType.Arc:
			{
				ArcShape arcShape = (ArcShape)shape;
				vectorImage.AddArc(arcShape);
				break;
			}
			case ScanShapeType.Circle:
			{
				CircleShape circleShape = (CircleShape)shape;
				vectorImage.AddCircle(circleShape);
				break;
			}
			case ScanShapeType.Ellipse:
			{
				EllipseShape ellipseShape = (EllipseShape)shape;
				vectorImage.AddEllipse(ellipseShape);
				break;
			}
			case ScanShapeType.EllipticalArc:
			{
				EllipticalArcShape ellipticalArcShape = (EllipticalArcShape)shape;
				vectorImage.AddEllipticalArc(ellipticalArcShape);
				break;
			}
			case ScanShapeType.Polyline:
			{
				PolylineShape polylineShape = (PolylineShape)shape;
				vectorImage.AddPolyline(polylineShape);
				break;
			}
			case ScanShapeType.Hatch:
			{
				HatchShape hatchShape = (HatchShape)shape;
				vectorImage.AddHatch(hatchShape, zOffset);
				break;
			}
			case ScanShapeType.Text:
			{
				TextShape textShape = (TextShape)shape;
				// Text and spiral calls pass the shape's own segmentation tolerance. It is read
				// through the interface because ScanShape implements it explicitly, and a new
				// shape defaults to 0.0001.
				vectorImage.AddText(textShape, ((IScanShape)textShape).MaximumSegmentationError);
				break;
			}
			case ScanShapeType.DynamicText:
			{
				// Dynamic text, dynamic arc text and arc text need methods that only VectorImage
				// has, so the image is cast down here; any other VectorBase subclass makes this
				// cast throw.
				DynamicTextShape dynamicTextShape = (DynamicTextShape)shape;
				((VectorImage)(object)vectorImage).AddDynamicText(dynamicTextShape);
				break;
			}
			case ScanShapeType.DynamicArcText:
			{
				DynamicArcTextShape dynamicArcTextShape = (DynamicArcTextShape)shape;
				((VectorImage)(object)vectorImage).AddDynamicArcText(dynamicArcTextShape);
				break;
			}
			case ScanShapeType.DataMatrix:
			{
				DataMatrixBarcodeShape dataMatrixShape = (DataMatrixBarcodeShape)shape;
				// All six barcode kinds share AddBarcode, and the cast before each call still
				// fails early if the shape's class does not match its type code.
				vectorImage.AddBarcode(dataMatrixShape);
				break;
			}
			case ScanShapeType.QRBarcode:
			{
				QRCodeBarcodeShape qrCodeShape = (QRCodeBarcodeShape)shape;
				vectorImage.AddBarcode(qrCodeShape);
				break;
			}
			case ScanShapeType.MicroQRBarcode:
			{
				MicroQRCodeBarcodeShape microQrCodeShape = (MicroQRCodeBarcodeShape)shape;
				vectorImage.AddBarcode(microQrCodeShape);
				break;
			}
			case ScanShapeType.PdfBarcode:
			{
				PdfBarcodeShape pdfShape = (PdfBarcodeShape)shape;
				vectorImage.AddBarcode(pdfShape);
				break;
			}
			case ScanShapeType.MacroPDFBarcode:
			{
				MacroPdfBarcodeShape macroPdfShape = (MacroPdfBarcodeShape)shape;
				vectorImage.AddBarcode(macroPdfShape);
				break;
			}
			case ScanShapeType.LinearBarcode:
			{
				LinearBarcodeShape linearBarcodeShape = (LinearBarcodeShape)shape;
				vectorImage.AddBarcode(linearBarcodeShape);
				break;
			}
			case ScanShapeType.BezierPath:
			{
				Degree3BezierShape degree3BezierShape = (Degree3BezierShape)shape;
				vectorImage.AddDeg3BezierPath(degree3BezierShape);
				break;
			}
			case ScanShapeType.Spiral:
			{
				SpiralShape spiralShape = shape as SpiralShape;
				vectorImage.AddSpiral(spiralShape, ((IScanShape)spiralShape).MaximumSegmentationError);
				break;
			}
			case ScanShapeType.RasterImage:
			{
				RasterImageShape rasterImageShape = shape as RasterImageShape;
				vectorImage.AddRasterImage(rasterImageShape);
				break;
			}
			case ScanShapeType.ArcText:
			{
				ArcTextShape arcTextShape = (ArcTextShape)shape;
				((VectorImage)(object)vectorImage).AddArcText(arcTextShape);
				break;
			}
			case ScanShapeType.GroupShape:
			{
				GroupShape groupShape = (GroupShape)shape;
				vectorImage.AddGroup(groupShape);
				break;
			}
			// These control and dash-line entries are accepted, but they draw nothing on the
			// image.
			case ScanShapeType.Delay:
			case ScanShapeType.WaitForIO:
			case ScanShapeType.WritePort:
			case ScanShapeType.DashLine:
				break;
			}
		}

		/// <summary>
		/// Shapes are handled in list order, so settings and geometry reach the image interleaved:
		/// settings for shape 1, then shape 1, then settings for shape 2, and so on. An empty list
		/// adds nothing.
		/// </summary>
		public static void AddShapes(IList<ScanShape> shapeList, LaserParameters layerLaserParameters, VectorBase vectorImage)
		{
			foreach (ScanShape shape in shapeList)
			{
				AddShape(shape, layerLaserParameters, vectorImage);
			}
		}

		/// <summary>
		/// A shape's own parameters win, and a null on the shape falls back to the layer's. If both
		/// are null, nothing is assigned and the image keeps whatever settings the previous shape
		/// left.
		/// </summary>
		public static void AddShape(ScanShape shape, LaserParameters layerLaserParameters, VectorBase vectorImage)
		{
			LaserParameters laserParameters = layerLaserParameters;
			if (shape.LaserParameters != null)
			{
				laserParameters = shape.LaserParameters;
			}
			// The as-cast yields null for a VectorBase that is not a VectorImage, and
			// AssignLaserParameters then fails on its first member access unless the parameters
			// are null.
			AssignLaserParameters(laserParameters, vectorImage as VectorImage);
			AddShapeToVectorImage(shape, vectorImage);
		}

		/// <summary>
		/// Null parameters do nothing. A null or empty Name sends each value through a setter on
		/// the image. A non-empty Name first selects a laser property variable by that name and
		/// then writes the same values into LaserProperties.
		/// </summary>
		public static void AssignLaserParameters(LaserParameters laserParameters, VectorImage vectorImage)
		{
			if (laserParameters == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(laserParameters.Name))
			{
				vectorImage.SetMarkSpeed(laserParameters.MarkingSpeed);
				vectorImage.SetJumpSpeed(laserParameters.JumpSpeed);
				vectorImage.SetLaserPowerPercentage(laserParameters.MarkingPowerPercentage);
				vectorImage.SetJumpDelay(laserParameters.JumpDelay);
				vectorImage.SetLaserOnDelay(laserParameters.LaserOnDelay);
				vectorImage.SetLaserOffDelay(laserParameters.LaserOffDelay);
				vectorImage.SetMarkDelay(laserParameters.MarkDelay);
				vectorImage.SetPolyDelay(laserParameters.PolyDelay);
				vectorImage.SetPipelineDelay(laserParameters.PipelineDelay);
				vectorImage.SetVelocityCompensationMode(laserParameters.VelocityCompensationMode, laserParameters.VelocityCompensationLimit, laserParameters.VelocityCompensationAggressiveness);
				vectorImage.SetRepeatCount(laserParameters.RepeatCount);
				vectorImage.SetModulationFrequency(laserParameters.ModulationFrequency);
				vectorImage.SetMaxRadialError(laserParameters.MaxRadialError);
				vectorImage.SetBreakAngle(laserParameters.BreakAngle);
				vectorImage.SetPulseWaveform(laserParameters.PulseWaveform);
				vectorImage.SetChannelOneDutyCycle(laserParameters.ChannelOneDutyCycle);
				vectorImage.SetChannelTwoDutyCycle(laserParameters.ChannelTwoDutyCycle);
				// A thickness above 0 turns wobble on with the given overlap and thickness, while
				// 0 or a negative value turns it off. The pattern is applied next in either case.
				if (laserParameters.WobbleThickness > 0f)
				{
					vectorImage.EnableWobble(laserParameters.WobbleOverlapPercentage, laserParameters.WobbleThickness);
				}
				else
				{
					vectorImage.DisableWobble();
				}
				vectorImage.EnableWobble(laserParameters.WobblePattern);
			}
			else
			{
				vectorImage.SetLaserPropertyVariable(laserParameters.Name);
				vectorImage.LaserProperties.MarkingSpeed = laserParameters.MarkingSpeed;
				vectorImage.LaserProperties.JumpSpeed = laserParameters.JumpSpeed;
				vectorImage.LaserProperties.MarkingPowerPercentage = laserParameters.MarkingPowerPercentage;
				vectorImage.LaserProperties.JumpDelay = laserParameters.JumpDelay;
				vectorImage.LaserProperties.LaserOnDelay = laserParameters.LaserOnDelay;
				vectorImage.LaserProperties.LaserOffDelay = laserParameters.LaserOffDelay;
				vectorImage.LaserProperties.MarkDelay = laserParameters.MarkDelay;
				vectorImage.LaserProperties.PolyDelay = laserParameters.PolyDelay;
				vectorImage.LaserProperties.PipelineDelay = laserParameters.PipelineDelay;
				vectorImage.LaserProperties.VelocityCompensationMode = laserParameters.VelocityCompensationMode;
				vectorImage.LaserProperties.VelocityCompensationLimit = laserParameters.VelocityCompensationLimit;
				vectorImage.LaserProperties.VelocityCompensationAggressiveness = laserParameters.VelocityCompensationAggressiveness;
				vectorImage.LaserProperties.RepeatCount = laserParameters.RepeatCount;
				vectorImage.LaserProperties.ModulationFrequency = laserParameters.ModulationFrequency;
				vectorImage.LaserProperties.MaxRadialError = laserParameters.MaxRadialError;
				vectorImage.LaserProperties.BreakAngle = laserParameters.BreakAngle;
				vectorImage.LaserProperties.PulseWaveform = laserParameters.PulseWaveform;
				vectorImage.LaserProperties.ChannelOneDutyCycle = laserParameters.ChannelOneDutyCycle;
				vectorImage.LaserProperties.ChannelTwoDutyCycle = laserParameters.ChannelTwoDutyCycle;
				// Same rule as the unnamed branch: a positive thickness stores overlap and
				// thickness, otherwise thickness is reset to 0. The pattern is then assigned from
				// the parameters.
				if (laserParameters.WobbleThickness > 0f)
				{
					vectorImage.LaserProperties.WobbleOverlapPercentage = laserParameters.WobbleOverlapPercentage;
					vectorImage.LaserProperties.WobbleThickness = laserParameters.WobbleThickness;
				}
				else
				{
					vectorImage.LaserProperties.WobbleThickness = 0f;
					vectorImage.LaserProperties.WobblePattern = null;
				}
				vectorImage.LaserProperties.WobblePattern = laserParameters.WobblePattern;
			}
		}
	}
}
