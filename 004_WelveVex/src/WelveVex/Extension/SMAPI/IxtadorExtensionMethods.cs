/*
 * Converts Ixtador drawing shapes and layers into the scan device's ScanShape and ScanLayer model,
 * and manages laser parameters, image properties and other values kept in shape and layer metadata
 * dictionaries. ConstructScanPath is the hub. It switches on the shape type and calls the matching
 * ConstructScanShape overload. It then copies metadata onto the result, or, for types it does not
 * build directly and for null results, explodes the shape into simpler pieces and recurses.
 * ContructLayers and ContructShapesFromLayers run that conversion over whole layers. The
 * tool-mapping path resolves a file per layer from its tool name or number, loads laser parameters
 * and hatch patterns from it, and writes them back onto the layers, adding a hatch shape to each
 * layer that receives patterns.
 */
using WelveVex.Extension.SMAPI.Util;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using ImageMagick;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BarcodeHatchPattern = WelveVex.ScanDevice.BarcodeHatchPattern;
using HatchPattern = WelveVex.ScanDevice.Base.HatchPattern;
using ImageProperties = ScanMaster.Data.Shapes.ImageProperties;


namespace WelveVex.Extension.SMAPI
{
	/// <summary>
	/// Public Extension methods for SMAPI.
	/// </summary>
	internal static partial class IxtadorExtensionMethods
	{
		#region Constants.
		/// <summary>
		/// Metadata key under which laser parameters are stored on shapes and layers;
		/// SetMetadataIfExist handles this key specially instead of copying it as a plain entry.
		/// </summary>
		public const string LASER_PARAMETERS = "LaserProperties";
		/// <summary>
		/// Key read by GetDotDuration; SetMetadataIfExist never copies it onto scan shapes.
		/// </summary>
		public const string DOT_DURATION_MS = "DotDurationMs";
		/// <summary>
		/// Key that SetMetadataIfExist skips when carrying metadata over to scan shapes.
		/// </summary>
		public const string MAX_SEGMENTATION_ERROR_MM = "MaximumSegmentationError";
		/// <summary>
		/// Key read by GetImageProperties and written by SetImageProperties; it is also skipped
		/// when metadata is copied onto scan shapes.
		/// </summary>
		public const string IMAGE_PROPERTIES = "ImageProperties";
		public const string NICK_SEGMENT = "IsNickSegment";
		#endregion


		#region Shape Construction methods.

		/// <summary>
		/// Construct a new SpiralShape from supplied IxtadorSpiral.
		/// </summary>
		/// <param name="shape"></param>
		/// <param name="zOffset"></param>
		/// <returns></returns>
		private static SpiralShape ConstructScanShape(IxtadorShape shape, float zOffset)
		{
			// The as-cast yields null for anything that is not a spiral, so callers must pass an
			// IxtadorSpiral; ConstructScanPath only calls this under its Spiral case.
			IxtadorSpiral spiral = shape as IxtadorSpiral;
			
			var spiralShape = new SpiralShape();
			spiralShape.BoundingBox= (IxtadorRectangle.Create(spiral));
			// Only the center's Z is shifted by zOffset; the bounding box and all spiral settings
			// below are copied unchanged.
			spiralShape.Center = (Point3D.Create(spiral.Center.X, spiral.Center.Y, (spiral.Center.Z + zOffset)));
			spiralShape.DwellDelayDurationMs = (spiral.DwellDelayMs);
			spiralShape.DwellDurationMs = (spiral.DwellDurationMs);
			spiralShape.Negative = (spiral.Negative);
			spiralShape.Revolutions = (spiral.Revolutions);
			spiralShape.RingSpacing = (spiral.RingSpacing);
			spiralShape.Start = (spiral.Start);
			spiralShape.Clockwise = (spiral.Clockwise);
			spiralShape.Radius = (spiral.Radius);
			return spiralShape;
		}

		/// <summary>
		/// Construct a new GroupShape from supplied IxtadorGroup.
		/// </summary>
		/// <param name="group"></param>
		/// <param name="zOffset"></param>
		/// <returns></returns>
		private static GroupShape ConstructScanShape(IxtadorGroup group, float zOffset)
		{
			var groupShape = new GroupShape();

			// Each child goes through the full ConstructScanPath dispatch, so nested groups
			// recurse, and a child that explodes into several pieces adds all of them flat into
			// this one GroupShape.
			foreach (var shape in group.Shapes)
			{
				var scanShapes = ConstructScanPath(shape);
				foreach (var scanShape in scanShapes)
					groupShape.Shapes.Add(scanShape);
			}

			return groupShape;
		}

		/// <summary>
		/// Builds a raster image shape whose geometry comes from the image and its transform, while
		/// every print setting comes only from the ImageProperties stored in the image's metadata.
		/// </summary>
		private static RasterImageShape ConstructScanShape(IxtadorImage IxtadorImage, float zOffset)
		{			
			// Create new Raster Image
			var imageShape = new RasterImageShape();

			// A negative width or height means the image is flipped along that axis;
			// GetImagePositionAsPoint picks the matching corner as base, which is why Width and
			// Height are stored below as absolute values.
			imageShape.BasePoint = GetImagePositionAsPoint(IxtadorImage);
			var basePoint = imageShape.BasePoint;
			basePoint.Z = basePoint.Z + zOffset;
			imageShape.Width = Math.Abs(IxtadorImage.Width);
			imageShape.Height = Math.Abs(IxtadorImage.Height);
			imageShape.Transform = IxtadorImage.Transform;
			// The source goes through the default raster conversion and is then cast to
			// MagickImage; an explicit cast of an incompatible result throws InvalidCastException.
			imageShape.Source = (MagickImage)DefaultImageConvertProcessor.ConvertToRasterImage(IxtadorImage.Source);
			// Without stored ImageProperties none of the settings below are assigned, and the new
			// shape keeps its own defaults for all of them.
			var imageProperties = GetImageProperties(IxtadorImage);
			if (imageProperties != null)
			{
				// common properties
				imageShape.Brightness = imageProperties.Brightness;
				imageShape.Cycle = imageProperties.Cycle;
				imageShape.DPI = imageProperties.DPI;
				imageShape.DriveFrequency = imageProperties.DriveFrequency;
				imageShape.EdgeCorrection = imageProperties.EdgeCorrection;
				imageShape.FillDarkness = imageProperties.FillDarkness;
				imageShape.FillDarknessLowerRange = imageProperties.FillDarknessLowerRange;
				imageShape.HatchAngle = imageProperties.HatchAngle;
				// Names differ between the two models here: HatchDirection feeds HatchColumn, and
				// further down StripeSize feeds InfillStripeSize.
				imageShape.HatchColumn = imageProperties.HatchDirection;
				// image properties
				imageShape.AddVectorColorRange = imageProperties.AddVectorColorRange;
				imageShape.Brightness2 = imageProperties.Brightness2;
				imageShape.BufferGap = imageProperties.BufferGap;
				imageShape.Contrast = imageProperties.Contrast;
				imageShape.ContrastOffset = imageProperties.ContrastOffset;
				imageShape.DirectionChangeDelay = imageProperties.DirectionChangeDelay;
				imageShape.DotDistance = imageProperties.DotDistance;
				imageShape.DotRadius = imageProperties.DotRadius;
				imageShape.EdgeCornerEmbossWeight = imageProperties.EdgeCornerEmbossWeight;
				imageShape.EdgeCornerSkipWeight = imageProperties.EdgeCornerSkipWeight;
				imageShape.Gamma = imageProperties.Gamma;
				imageShape.HatchPattern = imageProperties.HatchPattern;
				// The target list is cleared first so only ranges from the properties remain, and
				// each range is copied into a new SkippingColorRange rather than shared; a null
				// source list leaves the target empty.
				imageShape.SkippingRange.Clear();
				if (imageProperties.SkippingRange != null)
				{
					int skippingRangeCount = imageProperties.SkippingRange.Count;
					foreach (var skippingRange in imageProperties.SkippingRange)
					{
						SkippingColorRange skippingRangeToAdd = new SkippingColorRange();
						skippingRangeToAdd.LowerColor = (skippingRange.LowerColor);
						skippingRangeToAdd.UpperColor = (skippingRange.UpperColor);
						imageShape.SkippingRange.Add(skippingRangeToAdd);
					}
				}
				imageShape.TimeGap = imageProperties.TimeGap;
				imageShape.InfillStripeSize = imageProperties.StripeSize;
				imageShape.ImageType = imageProperties.ImageType;
				imageShape.NrcAmplitudeScale = imageProperties.NrcAmplitudeScale;
				imageShape.NrcBlurRadius = imageProperties.NrcBlurRadius;
				imageShape.NrcCorrectionFactor = imageProperties.NrcCorrectionFactor;
				imageShape.NrcIsCartoon = imageProperties.NrcIsCartoon;
				imageShape.NrcOverlayColor = imageProperties.NrcOverlayColor;
				imageShape.NrcOverlayStripeSize = imageProperties.NrcOverlayStripeSize;
				imageShape.NrcSigmoidRange = imageProperties.NrcSigmoidRange;
				imageShape.NrcTransparency = imageProperties.NrcTransparency;
			}
			return imageShape;
		}

		#region barcode Shapes
		/// <summary>
		/// Path text and plain text are both delegated to IxtadorShapeEnncoder, which builds the
		/// scan text shape; a fresh encoder is created for every call.
		/// </summary>
		private static DynamicArcTextShape ConstructScanShape(IxtadorPathText ixtadorShape, float zOffset)
		{
			IxtadorShapeEnncoder encoder = new IxtadorShapeEnncoder();
			return encoder.Encode(ixtadorShape,zOffset);
		}

		private static TextShape ConstructScanShape(IxtadorText ixtadorShape, float zOffset)
		{
			IxtadorShapeEnncoder encoder = new IxtadorShapeEnncoder();
			return encoder.Encode(ixtadorShape,zOffset);
		}

		

		/// <summary>
		/// Copies the control points in order with zOffset added to each Z, keeps the closed flag,
		/// and stores maxSegmentationError on the new shape.
		/// </summary>
		private static Degree3BezierShape ConstructScanShape(IxtadorBezierPath bezierPath, float zOffset, float maxSegmentationError)
		{
			var scanShapeBezierPath = new Degree3BezierShape();
			
			foreach (var point in bezierPath.ControlPoints)
			{
				scanShapeBezierPath.ControlPoints.Add((Point3D.Create(point.X, point.Y, (point.Z + zOffset))));
			}
			scanShapeBezierPath.IsClosed = (bezierPath.IsClosed);
			scanShapeBezierPath.MaximumSegmentationError = maxSegmentationError;


			return scanShapeBezierPath;
		}

		/// <summary>
		/// Dispatches on Settings.Type: the five two-dimensional types get dedicated builders, and
		/// every other type is handled as a linear barcode.
		/// </summary>
		private static ScanShape ConstructScanShape(IxtadorBarcode barcode,  float zOffset)
		{
			ScanShape scanShape = null;

			BarcodeType barcodeType = (barcode.Settings.Type);
			switch (barcodeType)
			{
				case BarcodeType.DataMatrix: scanShape = ConstructScanShapeDataMatrix(barcode, zOffset); break;
				case BarcodeType.QRCode: scanShape = ConstructScanShapeQRCode(barcode, zOffset); break;
				case BarcodeType.MicroQRCode: scanShape = ConstructScanShapeMicroQRCode(barcode, zOffset); break;
				case BarcodeType.PDF417: scanShape = ConstructScanShapePDF417Code(barcode, zOffset); break;
				case BarcodeType.MacroPDF417: scanShape = ConstructScanShapeMacroPDF417Code(barcode, zOffset); break;
				// A type that reaches this default but whose settings are not
				// LinearBarcodeSettings makes the linear builder return null, and
				// ConstructScanPath then falls back to exploding the barcode.
				default: scanShape = ConstructScanShapeLinear(barcode, zOffset); break;
			}
			return scanShape;
		}
		private static LinearBarcodeShape ConstructScanShapeLinear(IxtadorBarcode barcode, float zOffset)
		{
			LinearBarcodeShape barcodeShape = null;
			var BarcodeSettings = barcode.Settings;
			var linearBarcodeSettings = BarcodeSettings as LinearBarcodeSettings;
			// Returns null unless the settings are LinearBarcodeSettings; the shape is only
			// created inside this check.
			if (linearBarcodeSettings != null)
			{
				barcodeShape = new LinearBarcodeShape();
				LinearBarcodeShape linearBarcodeShape = barcodeShape;
				BarcodeType type = (linearBarcodeSettings.Type);
				linearBarcodeShape.BarcodeType = (type);
				LinearBarcodeShape barcodeShape1 = barcodeShape;
				float num = (linearBarcodeSettings.XSize);
				float value = (linearBarcodeSettings.BarXMagnify);
				// Bar width is the module size times the X magnification, e.g. XSize 0.25 with
				// BarXMagnify 2 gives 0.5; the height below is built the same way from YSize and
				// BarYMagnify.
				barcodeShape1.Width = (num * value);
				LinearBarcodeShape linearBarcodeShape1 = barcodeShape;
				float barYMagnify = (linearBarcodeSettings.BarYMagnify);
				linearBarcodeShape1.Height = (barYMagnify * linearBarcodeSettings.YSize);
				LinearBarcodeShape barcodeShape2 = barcodeShape;
				float horizontalMargin = (linearBarcodeSettings.HorizontalMargin);
				barcodeShape2.Margin = (horizontalMargin);
				(barcodeShape).BarcodeData = (linearBarcodeSettings.Data);
				LinearBarcodeShape linearBarcodeShape2 = barcodeShape;
				float value1 = (barcode.Height);
				// YStart takes the barcode shape's own Height rather than a value from the
				// settings.
				linearBarcodeShape2.YStart = (value1);
				LinearBarcodeShape barcodeShape3 = barcodeShape;
				bool smoothEdgeDrawing = (linearBarcodeSettings.SmoothEdgeDrawing);
				barcodeShape3.EdgeCorrection = smoothEdgeDrawing;
				LinearBarcodeShape linearBarcodeShape3 = barcodeShape;
				bool smoothEdgeDrawing2 = (linearBarcodeSettings.SmoothEdgeDrawing2);
				linearBarcodeShape3.EdgeCorrection2 = smoothEdgeDrawing2;
				// The base point is Point0 with zOffset added to Z only; every barcode builder in
				// this file places its shape the same way.
				barcodeShape.BasePoint = (Point3D.Create((barcode.Point0.X), (barcode.Point0.Y), (barcode.Point0.Z + zOffset)));
				barcodeShape.Clockwise = (barcode.Clockwise);
				barcodeShape.ClockwiseFlipY = (barcode.ClockwiseFlipY);
				LinearBarcodeShape barcodeShape4 = barcodeShape;
				MarkingOrder markingOrder = (linearBarcodeSettings.TextPosition);
				barcodeShape4.TextPosition = (markingOrder);
				LinearBarcodeShape linearBarcodeShape4 = barcodeShape;
				HumanReadableTextInfo humanReadableText = (linearBarcodeSettings.HumanReadableText);
				// When the settings carry no human-readable text, the converter returns null and
				// the barcode gets none.
				linearBarcodeShape4.HumanReadableText = (ConstructScanShape(humanReadableText));
				LinearBarcodeShape barcodeShape5 = barcodeShape;
				// Converts the barcode hatch pattern; it is null when the pattern type is not one
				// the converter knows.
				var barcodeHatchPattern = (ConstructScanShape(barcode));
				barcodeShape5.BarcodeHatchPattern = (barcodeHatchPattern);
			}

			return barcodeShape;
		}

		/// <summary>
		/// Expects Settings to be DataMatrixSettings, as chosen by the dispatcher's DataMatrix
		/// case; width comes from XSize and height from the barcode shape's Height.
		/// </summary>
		private static DataMatrixBarcodeShape ConstructScanShapeDataMatrix(IxtadorBarcode ixtadorShape, float zOffset)
		{
			var dataMatrixBarcodeShape = new DataMatrixBarcodeShape();
			var BarcodeSettings = ixtadorShape.Settings;
			var dataMatrixSettings = BarcodeSettings as DataMatrixSettings;
			var data = (dataMatrixSettings.XSize);
			dataMatrixBarcodeShape.BarcodeWidth = (data);
			dataMatrixBarcodeShape.BarcodeData = (dataMatrixSettings.Data);
			dataMatrixBarcodeShape.BarcodeHeight = (ixtadorShape.Height);
			dataMatrixBarcodeShape.EdgeCorrection = (dataMatrixSettings.SmoothEdgeDrawing);
			dataMatrixBarcodeShape.EdgeCorrection2 = (dataMatrixSettings.SmoothEdgeDrawing2);
			var point3D = Point3D.Create((ixtadorShape.Point0.X), (ixtadorShape.Point0.Y), (ixtadorShape.Point0.Z + zOffset));
			dataMatrixBarcodeShape.BasePoint = (point3D);
			dataMatrixBarcodeShape.DataMatrixFormat = (dataMatrixSettings.Format);
			// Symbol supplies the matrix size and Format the Data Matrix format.
			dataMatrixBarcodeShape.DataMatrixSize = (dataMatrixSettings.Symbol);
			dataMatrixBarcodeShape.Clockwise = (ixtadorShape.Clockwise);
			dataMatrixBarcodeShape.ClockwiseFlipY = (ixtadorShape.ClockwiseFlipY);
			dataMatrixBarcodeShape.MarkForegroundOnly = (dataMatrixSettings.MarkForegroundOnly);
			dataMatrixBarcodeShape.MarkingOrder = (dataMatrixSettings.TextPosition);
			dataMatrixBarcodeShape.RowScanDirection = (dataMatrixSettings.RowScanDirection);
			dataMatrixBarcodeShape.ColumnScanDirection = (dataMatrixSettings.ColumnScanDirection);
			dataMatrixBarcodeShape.BarcodeHatchPattern = (ConstructScanShape(ixtadorShape));
			return dataMatrixBarcodeShape;
		}
		/// <summary>
		/// Same layout as the Data Matrix builder, plus QR encoding mode, correction level, mask
		/// pattern, GS1 separator and micro-encoder flags; Settings must be QRCodeSettings.
		/// </summary>
		private static QRCodeBarcodeShape ConstructScanShapeQRCode(IxtadorBarcode ixtadorShape, float zOffset)
		{
			var qrCodeBarcodeShape = new QRCodeBarcodeShape();
			var BarcodeSettings = ixtadorShape.Settings;
			var qrCodeSettings = BarcodeSettings as QRCodeSettings;
			
			qrCodeBarcodeShape.BarcodeWidth=(qrCodeSettings.XSize);
			qrCodeBarcodeShape.BarcodeData=(qrCodeSettings.Data);
			qrCodeBarcodeShape.BarcodeHeight =(ixtadorShape.Height);
			qrCodeBarcodeShape.EdgeCorrection=(qrCodeSettings.SmoothEdgeDrawing);
			qrCodeBarcodeShape.EdgeCorrection2=(qrCodeSettings.SmoothEdgeDrawing2);
			qrCodeBarcodeShape.BasePoint=(Point3D.Create((ixtadorShape.Point0.X), (ixtadorShape.Point0.Y), (ixtadorShape.Point0.Z + zOffset)));
			qrCodeBarcodeShape.QRCodeSize=(qrCodeSettings.Symbol);
			qrCodeBarcodeShape.EncodingMode=(qrCodeSettings.Mode);
			qrCodeBarcodeShape.CorrectionLevel=(qrCodeSettings.CorrectionLevel);
			qrCodeBarcodeShape.MaskPattern=(qrCodeSettings.MaskPattern);
			qrCodeBarcodeShape.Clockwise=(ixtadorShape.Clockwise);
			qrCodeBarcodeShape.ClockwiseFlipY=(ixtadorShape.ClockwiseFlipY);
			qrCodeBarcodeShape.MarkForegroundOnly=(qrCodeSettings.MarkForegroundOnly);
			qrCodeBarcodeShape.MarkingOrder=(qrCodeSettings.TextPosition);
			
			qrCodeBarcodeShape.UseGS1SeparatorIfPossible=(qrCodeSettings.UseGS1SeparatorIfPossible);
			qrCodeBarcodeShape.UseMicroEncoder=(qrCodeSettings.UseMicroEncoder);
			qrCodeBarcodeShape.BarcodeHatchPattern=(ConstructScanShape(ixtadorShape));
			return qrCodeBarcodeShape;
		}
		/// <summary>
		/// Settings must be MicroQRCodeSettings; besides the common fields it copies Version and
		/// the row and column scan directions.
		/// </summary>
		private static MicroQRCodeBarcodeShape ConstructScanShapeMicroQRCode(IxtadorBarcode ixtadorShape, float zOffset)
		{
			var microQRCodeBarcodeShape = new MicroQRCodeBarcodeShape();
			var barcodesettings = (ixtadorShape.Settings) as MicroQRCodeSettings;
			var microQRCodeSettings = barcodesettings;
			microQRCodeBarcodeShape.BarcodeWidth=(microQRCodeSettings.XSize);
			microQRCodeBarcodeShape.BarcodeData=(microQRCodeSettings.Data);
			microQRCodeBarcodeShape.BarcodeHeight=(ixtadorShape.Height);
			microQRCodeBarcodeShape.EdgeCorrection=(microQRCodeSettings.SmoothEdgeDrawing);
			microQRCodeBarcodeShape.EdgeCorrection2=(microQRCodeSettings.SmoothEdgeDrawing2);
			microQRCodeBarcodeShape.Clockwise=(ixtadorShape.Clockwise);
			microQRCodeBarcodeShape.ClockwiseFlipY=(ixtadorShape.ClockwiseFlipY);
			microQRCodeBarcodeShape.BasePoint=(Point3D.Create((ixtadorShape.Point0.X), (ixtadorShape.Point0.Y), ((ixtadorShape.Point0.Z) + zOffset)));
			microQRCodeBarcodeShape.MicroQRCodeSize=(microQRCodeSettings.Symbol);
			microQRCodeBarcodeShape.EncodingMode=(microQRCodeSettings.Mode);
			microQRCodeBarcodeShape.CorrectionLevel=(microQRCodeSettings.CorrectionLevel);
			microQRCodeBarcodeShape.Version=(microQRCodeSettings.Version);
			microQRCodeBarcodeShape.MarkingOrder =(microQRCodeSettings.TextPosition);
			microQRCodeBarcodeShape.BarcodeHatchPattern =(ConstructScanShape(ixtadorShape));
			microQRCodeBarcodeShape.MarkForegroundOnly=(microQRCodeSettings.MarkForegroundOnly);
			microQRCodeBarcodeShape.RowScanDirection=(microQRCodeSettings.RowScanDirection);
			microQRCodeBarcodeShape.ColumnScanDirection=(microQRCodeSettings.ColumnScanDirection);
			
			return microQRCodeBarcodeShape;
		}
		/// <summary>
		/// Settings must be PDF417BarcodeSetting; it copies the PDF417 layout values, namely
		/// automatic security level, correction level, mode, width-to-height ratio, columns and
		/// rows, together with the common fields.
		/// </summary>
		private static PdfBarcodeShape ConstructScanShapePDF417Code(IxtadorBarcode ixtadorShape, float zOffset)
		{
			var barcodesettingsPdf = (ixtadorShape.Settings) as PDF417BarcodeSetting;
			PdfBarcodeShape pdfBarcodeShape = new PdfBarcodeShape();
			var pdf417CodeSettings = barcodesettingsPdf;
			
			pdfBarcodeShape.BarcodeWidth=(pdf417CodeSettings.XSize);
			pdfBarcodeShape.BarcodeData=(pdf417CodeSettings.Data);
			pdfBarcodeShape.BarcodeHeight=(ixtadorShape.Height);
			pdfBarcodeShape.EdgeCorrection=(pdf417CodeSettings.SmoothEdgeDrawing);
			pdfBarcodeShape.EdgeCorrection2=(pdf417CodeSettings.SmoothEdgeDrawing2);
			pdfBarcodeShape.BasePoint=(Point3D.Create(ixtadorShape.Point0.X, (ixtadorShape.Point0.Y), ((ixtadorShape.Point0.Z) + zOffset)));
			pdfBarcodeShape.Clockwise=(ixtadorShape.Clockwise);
			pdfBarcodeShape.ClockwiseFlipY=(ixtadorShape.ClockwiseFlipY);
			pdfBarcodeShape.AutoLevelForSecurity=(pdf417CodeSettings.AutoLevelForSecurity);
			pdfBarcodeShape.CorrectionLevel=(pdf417CodeSettings.CorrectionLevel);
			pdfBarcodeShape.Mode=(pdf417CodeSettings.Mode);
			pdfBarcodeShape.WidthToHeightRatio=(pdf417CodeSettings.WidthToHeightRatio);
			pdfBarcodeShape.Columns=(pdf417CodeSettings.Columns);
			pdfBarcodeShape.Rows=(pdf417CodeSettings.Rows);
			pdfBarcodeShape.MarkingOrder=(pdf417CodeSettings.TextPosition);
			pdfBarcodeShape.RowScanDirection=(pdf417CodeSettings.RowScanDirection);
			pdfBarcodeShape.ColumnScanDirection=(pdf417CodeSettings.ColumnScanDirection);
			pdfBarcodeShape.BarcodeHatchPattern=(ConstructScanShape(ixtadorShape));
			return pdfBarcodeShape;
		}
		/// <summary>
		/// Same field mapping as the PDF417 builder, reading MacroPDF417BarcodeSetting and
		/// producing a MacroPdfBarcodeShape.
		/// </summary>
		private static MacroPdfBarcodeShape ConstructScanShapeMacroPDF417Code(IxtadorBarcode ixtadorShape, float zOffset)
		{
			var barcodesettingsMacroPdf = (ixtadorShape.Settings) as MacroPDF417BarcodeSetting;
			MacroPdfBarcodeShape macroPdfBarcodeShape = new MacroPdfBarcodeShape();
			var macroPdf417CodeSettings = barcodesettingsMacroPdf;
			macroPdfBarcodeShape.BarcodeWidth=(macroPdf417CodeSettings.XSize);
			macroPdfBarcodeShape.BarcodeData=(macroPdf417CodeSettings.Data);
			macroPdfBarcodeShape.BarcodeHeight=(ixtadorShape.Height);
			macroPdfBarcodeShape.EdgeCorrection=(macroPdf417CodeSettings.SmoothEdgeDrawing);
			macroPdfBarcodeShape.EdgeCorrection2=(macroPdf417CodeSettings.SmoothEdgeDrawing2);
			macroPdfBarcodeShape.BasePoint =(Point3D.Create((ixtadorShape.Point0.X), (ixtadorShape.Point0.Y), ((ixtadorShape.Point0.Z) + zOffset)));
			macroPdfBarcodeShape.Clockwise=(ixtadorShape.Clockwise);
			macroPdfBarcodeShape.ClockwiseFlipY=(ixtadorShape.ClockwiseFlipY);
			macroPdfBarcodeShape.AutoLevelForSecurity=(macroPdf417CodeSettings.AutoLevelForSecurity);
			macroPdfBarcodeShape.CorrectionLevel=(macroPdf417CodeSettings.CorrectionLevel);
			macroPdfBarcodeShape.Mode=(macroPdf417CodeSettings.Mode);
			macroPdfBarcodeShape.WidthToHeightRatio=(macroPdf417CodeSettings.WidthToHeightRatio);
			macroPdfBarcodeShape.Columns=(macroPdf417CodeSettings.Columns);
			macroPdfBarcodeShape.Rows=(macroPdf417CodeSettings.Rows);
			macroPdfBarcodeShape.MarkingOrder =(macroPdf417CodeSettings.TextPosition);
			macroPdfBarcodeShape.RowScanDirection=(macroPdf417CodeSettings.RowScanDirection);
			macroPdfBarcodeShape.ColumnScanDirection=(macroPdf417CodeSettings.ColumnScanDirection);
			macroPdfBarcodeShape.BarcodeHatchPattern=(ConstructScanShape(ixtadorShape));
			return macroPdfBarcodeShape;
		}


		/// <summary>
		/// Returns null for null input; otherwise every font, hatch, power, text, visibility, box,
		/// wrap and marking field and all four margins are copied.
		/// </summary>
		private static BarcodeHumanReadableData ConstructScanShape(HumanReadableTextInfo humanReadableText)
		{
			BarcodeHumanReadableData output = null;
			if (humanReadableText != null)
			{
				var human = new BarcodeHumanReadableData();
				output = human;
				human.FontName = (humanReadableText.FontName);
				human.FontSizePt = (humanReadableText.FontSizePt);
				human.FontStyle = (humanReadableText.FontStyle);
				BarcodeHumanReadableData barcodeHumanReadableData = human;
				var hatchType = (humanReadableText.HatchType);
				barcodeHumanReadableData.HatchType = (hatchType);
				BarcodeHumanReadableData barcodeHumanReadableData1 = human;
				float num = (humanReadableText.PowerRatio);
				barcodeHumanReadableData1.PowerRatio= (num);
				human.Text= (humanReadableText.Text);
				BarcodeHumanReadableData barcodeHumanReadableData2 = human;
				bool visibility = (humanReadableText.Visibility);
				barcodeHumanReadableData2.Visibility = (visibility);
				BarcodeHumanReadableData barcodeHumanReadableData3 = human;
				MarkingOrder mark = (humanReadableText.Mark);
				barcodeHumanReadableData3.Mark = (mark);
				BarcodeHumanReadableData barcodeHumanReadableData4 = human;
				bool boxIsVisible = (humanReadableText.BoxIsVisible);
				barcodeHumanReadableData4.BoxIsVisible = (boxIsVisible);
				BarcodeHumanReadableData barcodeHumanReadableData5 = human;
				bool wrapText = (humanReadableText.WrapText);
				barcodeHumanReadableData5.WrapText = (wrapText);
				// The margins are written side by side into the Margin object already held by the
				// new data, not replaced with a new one.
				BarcodeHumanReadableTextMargin target = human.Margin;
				float num1 = (humanReadableText.Margin.Left);
				target.Left = (num1);
				BarcodeHumanReadableTextMargin margin = human.Margin;
				HumanReadableTextMarginInfo marginInfo = (humanReadableText.Margin);
				float top = (marginInfo.Top);
				margin.Top = (top);
				BarcodeHumanReadableTextMargin barcodeHumanReadableTextMargin = human.Margin;
				HumanReadableTextMarginInfo right = (humanReadableText.Margin);
				float value = (right.Right);
				barcodeHumanReadableTextMargin.Right = (value);
				BarcodeHumanReadableTextMargin margin1 = human.Margin;
				HumanReadableTextMarginInfo margin2 = (humanReadableText.Margin);
				float bottom = (margin2.Bottom);
				margin1.Bottom = (bottom);
			}
			return output;
		}

		/// <summary>
		/// Converts the barcode's hatch pattern with a fixed laser power of 32; only the Pattern
		/// and DotCircle variants take that power.
		/// </summary>
		private static BarcodeHatchPattern ConstructScanShape(IxtadorBarcode ixtadorShape)
		{
			var num = (32);
			return IxtadorExtensionMethods.ConstructScanShape((ixtadorShape.Settings.BarcodeHatchPattern), (num));
		}

		private static BarcodeHatchPattern ConstructScanShape(Ixtador.Framework.Barcode.BarcodeHatchPattern hatchPattern, int laserPower)
		{
			#region Barcode hatchis - convert
			// Maps each framework barcode hatch type to the scan device class of the same kind and
			// copies its type-specific values; the as-casts rely on HatchPatternType matching the
			// runtime class. Any other type returns null, leaving the barcode without a hatch
			// pattern.
			switch (hatchPattern.HatchPatternType)
			{
				case BarcodeHatchPatternType.Pattern:
				{
					return new WelveVex.ScanDevice.PatternBarcodeHatchPattern(laserPower);
				}
				case BarcodeHatchPatternType.Helix:
				{
					return new WelveVex.ScanDevice.HelixBarcodeHatchPattern((hatchPattern as Ixtador.Framework.Barcode.HelixBarcodeHatchPattern).IsRandomHelix);
				}
				case BarcodeHatchPatternType.Line:
				{
					var line = hatchPattern as Ixtador.Framework.Barcode.LineBarcodeHatchPattern;
					var xPitch = (hatchPattern as Ixtador.Framework.Barcode.LineBarcodeHatchPattern).XPitch;
					var isRowOdd = (line.IsRowOdd);
					var isRandomLine = (line.IsRandomLine);
					return new WelveVex.ScanDevice.LineBarcodeHatchPattern(xPitch, isRowOdd, isRandomLine);
				}
				case BarcodeHatchPatternType.Circle:
				{
					return new WelveVex.ScanDevice.CircleBarcodeHatchPattern((hatchPattern as Ixtador.Framework.Barcode.CircleBarcodeHatchPattern).IsRandomCircle);
				}
				case BarcodeHatchPatternType.DotCircle:
				{
					var dotCircle = hatchPattern as Ixtador.Framework.Barcode.DotCircleBarcodeHatchPattern;
					var outerMargin = dotCircle.OuterMargin;
					var numberOfDots = (dotCircle.NumberOfDots);
					return new WelveVex.ScanDevice.DotCircleBarcodeHatchPattern(outerMargin, numberOfDots, laserPower);
				}
			}
			#endregion
			return null;
		}

		#endregion


		/// <summary>
		/// Construct a point in 3D space from an IxtadorImage.
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		private static Point3D GetImagePositionAsPoint(IxtadorImage image)
		{
			// Builds the image rectangle as a closed four-point polyline, with points at local
			// (0,0), (width,0), (width,height) and (0,height), then applies the image transform
			// and moves it to the image origin so each corner is in drawing space.
			var poly = IxtadorShape.Create(IxtadorShapeType.Polyline) as IxtadorPolyline;
			poly.Points.Add(new IxtadorPoint());
			poly.Points.Add(new IxtadorPoint());
			poly.Points.Add(new IxtadorPoint());
			poly.Points.Add(new IxtadorPoint());
			poly.Points[1].Set(image.Width, 0f);
			poly.Points[2].Set(image.Width, image.Height);
			poly.Points[3].Set(0f, image.Height);

			poly.IsClosed = (true);
			poly.TransformByMatrix(image.Transform);
			poly.Translate(image.Origin.X, image.Origin.Y);
			// A negative size means the image extends the other way from the origin. With width
			// -10 and height 5 the picture lies between x -10 and 0, so point 1, the local (-10,0)
			// corner after transform and translation, becomes the base.
			if (image.Width < 0
			   && image.Height > 0)
			{
				return Point3D.Create(poly.Points[1].X, poly.Points[1].Y, image.Origin.Z);
			}
			// A positive width with a negative height picks point 3, the local (0,height) corner.
			if (image.Width > 0
				&& image.Height < 0)
			{
				return Point3D.Create(poly.Points[3].X, poly.Points[3].Y, image.Origin.Z);
			}
			if (image.Width < 0
				&& image.Height < 0)
			{
				return Point3D.Create(poly.Points[2].X, poly.Points[3].Y, image.Origin.Z);
			}

			// With positive width and height the origin is used directly, without the transform;
			// in every branch Z is the origin's Z.
			return Point3D.Create(image.Origin.X, image.Origin.Y, image.Origin.Z);
		}
		#endregion

		#region Scan Json Construction methods.
		/// <summary>
		/// Combines the text's reference point, using U and V as X and Y, with the Z of the given
		/// point.
		/// </summary>
		private static IxtadorPoint ConvertToIxtadorPointReference(IxtadorPointReadOnly point, IxtadorText text)
		{
			var x = text.ReferencePoint.U;
			var y = text.ReferencePoint.V;
			var z = point.Z;
			return IxtadorPoint.Create(x, y, z);
		}
		#endregion
		
		/// <summary>
		/// Converts one layer shape and appends the result to output. A Group source is wrapped in
		/// a new GroupShape holding every converted item, so the group stays a single entry, while
		/// any other shape is appended item by item.
		/// </summary>
		private static void KeepPointListInSegmentation(IxtadorShape shape, IList<ScanShape> output)
		{

			IList<ScanShape> shapes = ConstructScanPath(shape);
			if (shapes != null)
			{
				if (shape.Type == IxtadorShapeType.Group)
				{
					GroupShape group = new GroupShape();
					foreach (var item in shapes)
					{
						group.Shapes.Add(item);
					}

					output.Add(group);
					return;
				}

				foreach (var scanShape in shapes)
					output.Add(scanShape);
			}
		}
		/// <summary>
		/// Copies metadata from the source Ixtador shape onto the converted scan shape. Nothing
		/// happens when either shape is null, when the scan shape has no metadata dictionary, or
		/// when the source has none; the scan shape's dictionary is never created here.
		/// </summary>
		private static void SetMetadataIfExist(ScanShape ss, IxtadorShape gShape)
		{
			if (gShape != null)
			{
				if (ss != null)
				{
					var ixtadorMetadata = (ss.Metadata);
					if (ixtadorMetadata != null)
					{
						if ((gShape.Metadata) != null)
						{
							string[] keys = (gShape.Metadata).Keys.ToArray();
							for (int i = 0; i < keys.Length; i++)
							{
								string text = keys[i];
								// Laser parameters are not copied as a dictionary entry: a clone
								// is set through the scan shape's SetLaserParameters, and a stored
								// value that is not LaserParameters is dropped.
								if (text.Equals(LASER_PARAMETERS))
								{
									LaserParameters laserParameters = GetLaserParameters(gShape);
									if (laserParameters != null)
									{
										ss.SetLaserParameters(laserParameters.Clone());
									}
									continue;
								}
								else
								{
									// These three keys are never carried over; dot duration and
									// image properties are consumed during construction through
									// GetDotDuration and GetImageProperties.
									if (text.Equals(DOT_DURATION_MS) || text.Equals(MAX_SEGMENTATION_ERROR_MM) ||
										text.Equals(IMAGE_PROPERTIES))
									{
										continue;
									}
								}

								if ((gShape.Metadata).ContainsKey(text))
								{
									// Only values implementing IPropertyExtender are copied, each
									// as a clone that overwrites or adds the key on the scan
									// shape; values of any other type are left behind.
									if (gShape.Metadata[text] is IPropertyExtender)
									{
										IPropertyExtender value =
											(IPropertyExtender)((IPropertyExtender)(gShape.Metadata)[text]).Clone();
										if (ixtadorMetadata.ContainsKey(text))
										{
											ixtadorMetadata[text] = value;
										}
										else
										{
											ixtadorMetadata.Add(text, value);
										}
									}
								}
							}
						}
					}
				}
			}
		}



		/// <summary>
		/// Returns true if the bounding box of the shape's polylines could be determined into rectangle R.
		/// </summary>
		/// <param name="shape"></param>
		/// <param name="R"></param>
		/// <returns></returns>
		public static bool ShapeIntersectRectangle(IxtadorShape shape, IxtadorRectangle R)
		{
			// Explodes the shape into simple pieces and lets the list's GetBoundingBox fill R; the
			// returned flag reports whether a box could be determined.
			return GetPolylineOfShape(shape, 0, float.MaxValue).GetBoundingBox(R);
		}


		/// <summary>
		/// Break shape to polyline list.
		/// </summary>
		/// <param name="shape"></param>
		/// <returns></returns>
		public static List<IxtadorShape> GetPolylineOfShape(IxtadorShape shape, float param2, float zOffset)
		{
			// Explodes with the NoHatch option and returns the resulting pieces in a new list; the
			// caller's shape is not replaced.
			List<IxtadorShape> list = new List<IxtadorShape>();
			ShapeExplodeResult shapeExplodeResult = shape.Explode(ExplodeOption.NoHatch,
				false, zOffset);
			list.AddRange(shapeExplodeResult.Shapes);
			return list;
		}

		/// <summary>
		/// Sets the bounding box of a polyline into R.
		/// </summary>
		/// <param name="polyline"></param>
		/// <param name="R"></param>
		/// <returns></returns>
		public static bool GetPolylineBoundingBox(IxtadorPolyline polyline, IxtadorRectangle R)
		{
			// Scans every point once; the first point seeds all four extremes, after which num and
			// left track the smallest X and Y and num2 and right the largest. For points (1,4),
			// (3,-2), (0,5) the result is Min (0,-2) and Max (3,5).
			float num = float.MinValue;
			float left = float.MinValue;
			float num2 = float.MaxValue;
			float right = float.MaxValue;
			for (int i = 0; i < polyline.Points.Count; i++)
			{
				if (i == 0)
				{
					right = polyline.Points[i].Y;
					num2 = polyline.Points[i].X;
					num = polyline.Points[i].X;
					left = polyline.Points[i].Y;
				}

				if (right < polyline.Points[i].Y)
				{
					right = polyline.Points[i].Y;
				}

				if (left > polyline.Points[i].Y)
				{
					left = polyline.Points[i].Y;
				}

				if (num2 < polyline.Points[i].X)
				{
					num2 = polyline.Points[i].X;
				}

				if (num > polyline.Points[i].X)
				{
					num = polyline.Points[i].X;
				}
			}

			R.Min.X = num;
			R.Min.Y = left;
			R.Max.X = num2;
			R.Max.Y = right;
			return true;
		}

		#region Shape Laser Metadata.

		/// <summary>
		/// Sets property name in a shape metadata with obj
		/// </summary>
		public static void SetMetadataValue(this IxtadorShape shape, string propertyName, object obj)
		{
			// Creates the dictionary on first use, then overwrites an existing key or adds a new
			// one, so repeated calls with the same name never throw on a duplicate key.
			if (shape.Metadata == null)
			{
				shape.Metadata = new Dictionary<string, object>();
			}
			if (shape.Metadata.ContainsKey(propertyName))
			{
				shape.Metadata[propertyName] = obj;
				return;
			}
			shape.Metadata.Add(propertyName, obj);
		}

		/// <summary>
		/// Sets property name in a layer metadata with obj
		/// </summary>
		public static void SetMetadataValue(this IxtadorLayer layer, string propertyName, object obj)
		{
			// Same lazy creation and overwrite-or-add rule as the shape overload.
			if (layer.Metadata == null)
			{
				layer.Metadata = new Dictionary<string, object>();
			}
			if (layer.Metadata.ContainsKey(propertyName))
			{
				layer.Metadata[propertyName] = obj;
				return;
			}
			layer.Metadata.Add(propertyName, obj);
		}

		/// <summary>
		/// Sets a copy of laserParameters on a layer metadata, overriding an existing laserParameters value.
		/// </summary>
		public static void SetLaserParameters(this IxtadorLayer layer, LaserParameters laserParameters)
		{
			// A null argument is ignored and leaves any existing value; otherwise a clone is
			// stored, so later changes to the caller's object do not reach the layer.
			if (laserParameters != null)
			{
				layer.SetMetadataValue(LASER_PARAMETERS, laserParameters.Clone());
			}
		}

		/// <summary>
		/// Sets a copy of laserParameters on a shape metadata, overriding an existing laserParameters value.
		/// </summary>

		public static void SetLaserParameters(this IxtadorShape shape, LaserParameters laserParameters)
		{
			// Same rule as the layer overload: null is ignored, otherwise a clone replaces any
			// stored parameters.
			if (laserParameters != null)
			{
				shape.SetMetadataValue(LASER_PARAMETERS, laserParameters.Clone());
			}
		}

		/// <summary>
		/// Returns a metadata property on a shape metadata by the name of propertyName.
		/// </summary>
		public static object GetMetadataValue(this IxtadorShape shape, string propertyName)
		{
			// Returns null both when there is no dictionary and when the key is missing, which
			// callers cannot tell apart from a stored null.
			if (shape.Metadata != null)
			{
				if (shape.Metadata.ContainsKey(propertyName))
				{
					return shape.Metadata[propertyName];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the laser parameters on the shape metadata.
		/// </summary>
		public static LaserParameters GetLaserParameters(this IxtadorShape shape)
		{
			LaserParameters output = null;
			if (shape.Metadata != null)
			{
				if (shape.Metadata.ContainsKey(LASER_PARAMETERS))
				{
					// The as-cast gives null when the stored value has another type, the same
					// result as a missing entry.
					output = shape.Metadata[LASER_PARAMETERS] as LaserParameters;
				}
			}
			return output;
		}

		/// <summary>
		/// Returns the laser parameters on the layer metadata.
		/// </summary>
		public static LaserParameters GetLaserParameters(this IxtadorLayer layer)
		{
			LaserParameters output = null;
			if (layer.Metadata != null)
			{
				if (layer.Metadata.ContainsKey(LASER_PARAMETERS))
				{
					output = layer.Metadata[LASER_PARAMETERS] as LaserParameters;
				}
			}
			return output;
		}

		/// <summary>
		/// Returns the dot duration of a dot, if exists.
		/// </summary>
		public static int GetDotDuration(this IxtadorShape shape)
		{
			// Defaults to 1000 when the shape has no metadata or no DotDurationMs entry; otherwise
			// the stored value is read through GetProperty<int>.
			var output = 1000;
			if (shape.Metadata != null)
			{
				if (shape.Metadata.ContainsKey(DOT_DURATION_MS))
				{
					output = shape.Metadata.GetProperty<int>(DOT_DURATION_MS);
				}
			}
			return output;
		}

		/// <summary>
		/// Stores a copy of the image properties on the image metadata.
		/// </summary>
		public static void SetImageProperties(this IxtadorImage shape, ImageProperties imageProperties)
		{
			// Null is ignored; otherwise a clone is stored under the ImageProperties key through
			// the shape overload of SetMetadataValue.
			if (imageProperties != null)
			{
				((IxtadorShape)shape).SetMetadataValue(IMAGE_PROPERTIES, imageProperties.Clone());
			}
		}

		/// <summary>
		/// Returns the image properties on the image metadata.
		/// </summary>
		public static ImageProperties GetImageProperties(this IxtadorImage shape)
		{
			// Null when the entry is missing or of another type; the image builder then leaves all
			// print settings at the scan shape's defaults.
			ImageProperties output = null;
			if (shape.Metadata != null)
			{
				if (shape.Metadata.ContainsKey(IMAGE_PROPERTIES))
				{
					output = shape.Metadata[IMAGE_PROPERTIES] as ImageProperties;
				}
			}
			return output;
		}
		#endregion

		#region List Operations.

		/// <summary>
		///  Converts a list of layers to shapes.
		/// </summary>
		public static IList<IxtadorShape> LayerListToShapeList(IList<IxtadorLayer> layers)
		{
			// Flattens the direct shapes of every layer in layer order; shapes inside groups stay
			// inside their group.
			List<IxtadorShape> list = new List<IxtadorShape>();
			foreach (var layer in layers)
			{
				list.AddRange(layer.Shapes);
			}
			return list;
		}

		/// <summary>
		/// Applies the laser parameters of a shape onto a list of shapes.
		/// </summary>
		public static void CopyLaserParametersToShapes(IxtadorShape shape, List<IxtadorShape> shapes)
		{
			// When the source shape has no laser parameters nothing changes, because
			// SetLaserPropertiesForAllChildren ignores null.
			LaserParameters laserParameters = shape.GetLaserParameters();
			SetLaserPropertiesForAllChildren(shapes, laserParameters);
		}

		/// <summary>
		/// Applies the laser parameters onto all shapes.
		/// </summary>
		public static void SetLaserPropertiesForAllChildren(IList<IxtadorShape> shapes, LaserParameters laserParameters)
		{
			// Each listed shape gets its own clone through SetLaserParameters; a null list or null
			// parameters change nothing, and children of groups in the list are not touched.
			if (shapes != null)
			{
				if (laserParameters != null)
				{
					foreach (var shape in shapes)
					{
						shape.SetLaserParameters(laserParameters);
					}
				}
			}
		}

		/// <summary>
		/// Returns the first laser parameters found on the shapes, or new default laser parameters.
		/// </summary>
		public static LaserParameters GetFirstLaserParameters(IList<IxtadorShape> shapes)
		{
			// Starts with fresh defaults and replaces them with the first non-null parameters in
			// list order. For shapes without parameters, then with A, then with B, the result is A
			// itself, not a copy.
			LaserParameters output = LaserParameters.Create();
			if (shapes != null && shapes.Count > 0)
			{
				LaserParameters found = null;
				for (int i = 0; found == null && i < shapes.Count; i++)
				{
					found = shapes[i].GetLaserParameters();
				}
				if (found != null)
				{
					output = found;
				}
			}
			return output;
		}

		/// <summary>
		/// Sets the bounding box of all layers into rectangle, returns false if none was found.
		/// </summary>
		public static bool GetLayersBoundingBox(IList<IxtadorLayer> layers, IxtadorRectangle rectangle)
		{
			// Unions the bounds of every layer whose shapes yield a box and skips the rest. Boxes
			// (0,0)-(10,5) and (-2,3)-(4,8) give (-2,0)-(10,8). If no layer yields one, the
			// rectangle is left untouched and false is returned.
			float minX = float.MaxValue;
			float minY = float.MaxValue;
			float maxX = float.MinValue;
			float maxY = float.MinValue;
			bool found = false;
			for (int i = 0; i < layers.Count; i++)
			{
				IList<IxtadorShape> shapes = layers[i].Shapes;
				IxtadorRectangle bounds = new IxtadorRectangle();
				if (shapes.GetBoundingBox(bounds))
				{
					found = true;
					if (bounds.Min.X < minX)
					{
						minX = bounds.Min.X;
					}
					if (bounds.Min.Y < minY)
					{
						minY = bounds.Min.Y;
					}
					if (bounds.Max.X > maxX)
					{
						maxX = bounds.Max.X;
					}
					if (bounds.Max.Y > maxY)
					{
						maxY = bounds.Max.Y;
					}
				}
			}
			if (found)
			{
				rectangle.Min.X = minX;
				rectangle.Min.Y = minY;
				rectangle.Max.X = maxX;
				rectangle.Max.Y = maxY;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the reference point of the layers bounding box for the given reference position.
		/// </summary>
		public static IxtadorPointReadOnly GetReferencePoint(ReferencePositionType referencePosition, IList<IxtadorLayer> layers)
		{
			// Null when the layers have no bounding box; otherwise the scan reference position is
			// converted to the Ixtador one and looked up on the combined box.
			IxtadorPointReadOnly output = null;
			IxtadorRectangle bounds = new IxtadorRectangle();
			if (GetLayersBoundingBox(layers, bounds))
			{
				output = bounds.GetReferencePoint(ScanShapeConverter.ToIxtadorReferencePosition(referencePosition));
			}
			return output;
		}
		#endregion


		#region Shape Lasaer Properties.

		/// <summary>
		/// Applies the laser properties onto all layers.
		/// </summary>
		public static void SetLaserPropertiesForAllLayers(IList<IxtadorLayer> layers, LaserParameters laserParameters)
		{
			// Gives each layer a clone and each of its direct shapes a separate clone; a null list
			// or null parameters change nothing.
			if (layers != null)
			{
				if (laserParameters != null)
				{
					foreach (var layer in layers)
					{
						// Set Layer
						layer.SetLaserParameters(laserParameters);
						// Set Child
						SetLaserPropertiesForAllChildren(layer.Shapes, laserParameters);
					}
				}
			}
		}

		public static IxtadorLayer CreateLayer(IxtadorLayer layer)
		{
            // Builds a new layer carrying the given layer's tool, image and laser settings; its
            // shapes are not copied.
            IxtadorLayer temp = IxtadorLayer.Create();  
            SetLayerPropertiesTo(temp, layer);
            return temp;
		}

		/// <summary>
		/// Values flow from the second argument into the first: CreateLayer passes the new layer
		/// first. Laser parameters arrive as a clone, and a source without them leaves the target's
		/// unchanged.
		/// </summary>
		public static void SetLayerPropertiesTo(IxtadorLayer src, IxtadorLayer dest)
		{
			src.ImageDensity = dest.ImageDensity;
			src.ImageBrightness = dest.ImageBrightness;
			src.ImageContrast = dest.ImageContrast;
			src.IncreaseCycles = dest.IncreaseCycles;
			src.ToolName = dest.ToolName;
			src.ToolNumber = dest.ToolNumber;
			src.IncreaseNxCells = dest.IncreaseNxCells;
			
			if (dest != null)
			{
				if (src != null)
				{
					src.SetLaserParameters(dest.GetLaserParameters());
				}
			}
		}


		/// <summary>
		/// apply the default laser properties to all layers that dont contain Laser Properties.
		/// </summary>
		/// <param name="layers">List of layers.</param>
		public static void ApplyDefaultLaserProperties(IList<IxtadorLayer> layers)
		{
			// Layers without laser parameters first receive fresh defaults. Each direct shape
			// lacking parameters then gets a copy of its layer's parameters, whether those already
			// existed or were just created, while shapes that already have parameters keep them.
			for (int i = 0; i < layers.Count; i++)
			{
				IxtadorLayer layer = layers[i];
				// create default LP for layer.
				LaserParameters defaultLp = layer.GetLaserParameters();
				if (defaultLp == null)
				{
					defaultLp = LaserParameters.Create();
					layer.SetLaserParameters(defaultLp);
				}

				//set defaults for all shapes that dont exist.
				for (int j = 0; j < layer.Shapes.Count; j++)
				{
					var shape = layer.Shapes[j];
					if (shape.GetLaserParameters() == null)
					{
						shape.SetLaserParameters(defaultLp.Clone());
					}
				}
			}
		}

		/// <summary>
		/// Apply the LaserToolMapping to each layer.
		/// </summary>
		/// <param name="layerList">List of layers to apply to.</param>
		/// <param name="layerMapping">the Laser tool mapping.</param>
		public static void SetLasertoolMappingForLayerList(IList<IxtadorLayer> layerList, LaserToolMapping layerMapping)
		{
			// default unit is millimeter.
			Unit defaultUnit2 = default(Unit);
			// Millimeter is the unit passed down to both the laser-parameter and hatch-pattern
			// readers.
			defaultUnit2.Set(UnitType.Millimeter);
			// A null mapping changes nothing. The file table is only consulted when
			// LaserParamFilesCollection is non-null; otherwise each layer's key is used directly
			// as the file path.
			if (layerMapping != null)
			{
				LaserToolMapMode mapMode = layerMapping.MapMode;
				var toolMapDetails = layerMapping.LaserParamFilesCollection;
				bool checkOtherTable = false;
				if (toolMapDetails != null)
				{
					checkOtherTable = true;
				}

				// Hatch shapes are added to the layers first, then each layer's laser parameters
				// are loaded; both steps key each layer by tool name or tool number according to
				// MapMode.
				var hatchPatterns = GetLayerHatchPatterns(layerList, checkOtherTable, toolMapDetails, mapMode, defaultUnit2);
				SetLayerToolMapping(layerList, checkOtherTable, toolMapDetails, mapMode, defaultUnit2);
			}
		}

		#endregion


		/// <summary>
		/// Converts a ixtador flip style enum to a scan flip styke.
		/// </summary>
		/// <param name="flipTo"></param>
		/// <returns></returns>
		public static FlipType GetFlipType(FlipStyleFlags flipTo)
		{
			// Both flags give Both, one flag gives that direction and neither gives None; any
			// other flag bits are ignored.
			var num = FlipType.None;
			if ((flipTo & FlipStyleFlags.Horizontal) != 0
				&& (flipTo & FlipStyleFlags.Vertical) != 0)
			{
				num = FlipType.Both;
			}
			else if ((flipTo & FlipStyleFlags.Horizontal) != 0)
			{
				num = FlipType.Horizontal;
			}
			else if ((flipTo & FlipStyleFlags.Vertical) != 0)
			{
				num = FlipType.Vertical;
			}
			return num;
		}

		/// <summary>
		/// synchronize a list of IXTADOR pointss to a list of 3d points.
		/// </summary>
		/// <param name="points">List to convert.</param>
		/// <returns>list of ixtador points.</returns>
		public static IList<Point3D> SynchPointsIxtadorToScanModel(IList<IxtadorPoint> points)
		{
			// Copies X, Y and Z of each point, in order, into a new list.
			List<Point3D> list = new List<Point3D>();
			foreach (var point in points)
				list.Add(Point3D.Create(point.X, point.Y, point.Z));
			return list;
		}
		/// <summary>
		/// Converts a IXTADOR shape to the ScanShape
		/// </summary>
		/// <param name="shape"></param>
		/// <returns></returns>
		public static IList<ScanShape> ConstructScanPath(this IxtadorShape shape)
		{
			// A list is returned because a shape may explode into several pieces; types built
			// directly yield exactly one entry.
			List<ScanShape> output = new List<ScanShape>();
			ScanShape shapeUnit = null;
			var maxErr = 0.01f;
			var dwellDur = 1000f;

			#region Recognize Basic Shpase and convert to now more efficent method.

			switch (shape.Type)
			{
				case IxtadorShapeType.Dot:
				{
					// DwellDurationMs is taken from the dot's DwellDelayMs, and DotDuration comes
					// from the DotDurationMs metadata, defaulting to 1000.
					var dot = (IxtadorDot)shape;
					var scanDot = new DotShape();
					scanDot.Center = (dot.Point0.ToPoint3D());
					scanDot.DwellDurationMs = (dot.DwellDelayMs);
					scanDot.Half = dot.Half;
					scanDot.DotDuration = (shape.GetDotDuration());
					shapeUnit = scanDot;
					break;
				}

				case IxtadorShapeType.EllipticalArc:
				{
					var arc = (IxtadorEllipticalArc)shape;
					// R2 of zero marks a circular arc, EndAngle holds the sweep, and exactly 360
					// means a full figure. With R1 5, R2 0, BeginAngle 30, Rotation 15 and
					// EndAngle 90 the result is an ArcShape with StartAngle 45 and Angle 90, while
					// EndAngle 360 gives a CircleShape of radius 5 that drops both angles.
					if (arc.R2 == 0f)
					{
						if (arc.EndAngle == 360f)
						{
							var circle = new CircleShape();
							circle.BasePoint =(arc.Point0.ToPoint3D());
							circle.Radius= (arc.R1);
							shapeUnit = circle;
							break;
						}
						var arcShape = new ArcShape();
						arcShape.BasePoint= (arc.Point0.ToPoint3D());
						arcShape.Radius=(arc.R1);
						arcShape.StartAngle= (arc.BeginAngle + arc.Rotation);
						arcShape.Angle= (arc.EndAngle);
						shapeUnit = arcShape;
						break;
					}

					// For a true ellipse the rotation is stored apart from StartAngle, and a
					// negative EndAngle marks clockwise travel; only exactly 360 becomes a closed
					// EllipseShape, so -360 stays an elliptical arc.
					if (arc.EndAngle == 360f)
					{
						var Ellipse = new EllipseShape();
						Ellipse.BasePoint= (arc.Point0.ToPoint3D());
						Ellipse.R2= (arc.R2);
						Ellipse.Radius= (arc.R1);
						Ellipse.StartAngle= (arc.BeginAngle);
						Ellipse.IsClockwise= (arc.EndAngle < 0f);
						Ellipse.Rotation= (arc.Rotation);
						shapeUnit = Ellipse;
					}
					else
					{
						var ellipticalArc = new EllipticalArcShape();
						ellipticalArc.BasePoint= (arc.Point0.ToPoint3D());
						ellipticalArc.R2= (arc.R2);
						ellipticalArc.Radius= (arc.R1);
						ellipticalArc.Rotation= (arc.Rotation);
						ellipticalArc.StartAngle= (arc.BeginAngle);
						ellipticalArc.IsClockwise=(arc.EndAngle < 0f);
						ellipticalArc.Angle= (arc.EndAngle);
						shapeUnit = ellipticalArc;
					}

					break;
				}

				case IxtadorShapeType.Hatch:
				{
					var hatch = (IxtadorHatch)shape;
					var hatchshape = new HatchShape();
					// Each pattern is converted to the scan model before SetHatchContent fills the
					// hatch from the source's boundary shapes.
					foreach (var hatchPattern in (hatch.HatchPatterns))
						hatchshape.HatchPatterns.Add(HatchPatternConverter.ToScanHatchPattern(hatchPattern));
					ScanShapeConverter.SetHatchContent(hatchshape, hatch.Shapes, hatchshape.HatchPatterns);
					shapeUnit = hatchshape;
					break;
				}

				case IxtadorShapeType.Line:
				{
					var lineShape = (IxtadorLine)shape;
					// A dashed stroke becomes a DashLineShape with only X and Y assigned on its
					// end points; any other or missing stroke falls through to a plain LineShape.
					if ((lineShape.Stroke) != null)
					{
						var strokeStyle = (lineShape.Stroke) as DashStrokeSettings;
						if (strokeStyle != null)
						{
							var dashLineShape = new DashLineShape();
							dashLineShape.BasePoint.X= (lineShape.Point0.X);
							dashLineShape.BasePoint.Y =(lineShape.Point0.Y);
							dashLineShape.DestinationPoint.X =(lineShape.Point1.X);
							dashLineShape.DestinationPoint.Y= (lineShape.Point1.Y);
							dashLineShape.DashInterval= (strokeStyle.DashInterval);
							dashLineShape.GapInterval = (strokeStyle.GapInterval);
							shapeUnit = dashLineShape;
						}
					}

					if (shapeUnit == null)
					{
						var line = new LineShape();
						line.BasePoint= (lineShape.Point0.ToPoint3D());
						line.DestinationPoint= (lineShape.Point1.ToPoint3D());
						shapeUnit = line;
					}

					break;
				}

				case IxtadorShapeType.Polyline:
				{
					var pl = new PolylineShape();
					var polyline = (IxtadorPolyline)shape;
					// Keeps the closed flag and every point in order.
					pl.IsClosed = (polyline.IsClosed);
					foreach (var ixtadorSPoint in (polyline.Points))
						pl.Points.Add(ixtadorSPoint.ToPoint3D());
					shapeUnit = (pl);
					break;
				}

				case IxtadorShapeType.Barcode:
					shapeUnit = ConstructScanShape((IxtadorBarcode)shape, (maxErr));
					break;
				case IxtadorShapeType.BezierPath:
					shapeUnit = ConstructScanShape((IxtadorBezierPath)shape, (maxErr), (dwellDur));
					break;
				case IxtadorShapeType.Text:
					shapeUnit = ConstructScanShape((IxtadorText)shape, (maxErr));
					break;
				case IxtadorShapeType.PathText:
					IxtadorPathText scanshape = (IxtadorPathText)shape;
					// Path text reads its own maximum segmentation error before encoding.
					maxErr = ScanShapeUtil.GetMaximumSegmentationError(shape as IxtadorPathText);
					shapeUnit = ConstructScanShape(scanshape, (maxErr));
					break;
				case IxtadorShapeType.Spiral:
					shapeUnit = ConstructScanShape((IxtadorShape)(shape as IxtadorSpiral), (maxErr));
					break;
				case IxtadorShapeType.Image:
					shapeUnit = ConstructScanShape((IxtadorImage)shape, (maxErr));
					break;
				case IxtadorShapeType.Group:
					shapeUnit = (ConstructScanShape((IxtadorGroup)shape, (maxErr)));
					break;
				// Path and Rectangle, like any type not listed, leave shapeUnit null and are
				// handled by the explode branch below.
				case IxtadorShapeType.Path:
					break;
				case IxtadorShapeType.Rectangle:
					break;
			}

			#endregion
			// Metadata is copied only onto a directly built shape; each exploded piece gets its
			// own metadata copied when it is converted in its own recursive call.
			if (shapeUnit != null)
			{
				output.Add(shapeUnit);
				SetMetadataIfExist(shapeUnit, shape);
			}
			else
			{
				// Fallback: explode into simpler shapes without hatch, give each piece the
				// source's maximum segmentation error, convert each piece recursively and add all
				// the results flat to the output.
				maxErr = ScanShapeUtil.GetMaximumSegmentationError(shape);
				var explode = (shape.Explode(ExplodeOption.NoHatch, false, 0f));
				var groupShape = new GroupShape();
				foreach (var strokeSeggments in explode.Shapes)
				{
					ScanShapeUtil.SetMaximumSegmentationError(strokeSeggments, maxErr);
					output.AddRange(ConstructScanPath(strokeSeggments));
				}
			}

			return output;
		}


		/// <summary>
		/// Converts a list ot ixtador layers to a list of Scan layers.
		/// </summary>
		/// <param name="layers"></param>
		/// <returns></returns>
		public static IList<ScanLayer> ContructLayers(IList<IxtadorLayer> layers)
		{
			// Each scan layer is named from the tool name and gets a clone of the layer's laser
			// parameters, set while walking its shapes, so a layer without shapes gets none here.
			// Shapes go through KeepPointListInSegmentation, which keeps each group as a single
			// entry.
			var output = new List<ScanLayer>();
			foreach (var layer in layers)
			{
				var scanLayer = new ScanLayer();
				scanLayer.Name = (layer.ToolName);
				foreach (var shape in (layer.Shapes))
				{
					var laserParameters = layer.GetLaserParameters();
					if (laserParameters != null)
					{
						scanLayer.SetLaserParameters(laserParameters.Clone());
					}

					KeepPointListInSegmentation(shape, scanLayer.Shapes);
				}

				output.Add(scanLayer);
			}

			return output;
		}

		/// <summary>
		/// Create a list of Scan Shapes from a list of ixtador layers.
		/// </summary>
		/// <param name="layers"></param>
		/// <returns></returns>
		public static IList<ScanShape> ContructShapesFromLayers(IList<IxtadorLayer> layers)
		{
			// Returns every layer's converted shapes in one flat list in layer order; layer names
			// and layer-level laser parameters are not carried, only what each shape's own
			// metadata provides.
			var output = new List<ScanShape>();

			foreach (var layer in layers)
			{
				foreach (var shape in (layer.Shapes))
				{
					KeepPointListInSegmentation(shape, output);
				}
			}

			return output;
		}


		/// convers a Point to a  Scan point
		public static Point3D ToPoint3D(this IxtadorPoint point)
		{
			return Point3D.Create(point.X, point.Y, point.Z);
		}


		/// convers a Point to a  Scan point
		public static Point3D ToPoint3D(this IxtadorPointReadOnly point)
		{
			// Read-only points expose U and V, which become X and Y.
			return Point3D.Create((point.U), (point.V), (point.Z));
		}

		#region Hatch
		/// <summary>
		/// Sets the laser Tool mapping for each layer.
		/// </summary>
		/// <param name="layers">layers to use.</param>
		/// <param name="checkOtherTable">should second table be check, if cant find one.</param>
		/// <param name="laserToolMapping">mapping dictionary.</param>
		/// <param name="toolMapMode">mode of the mapping.</param>
		/// <param name="unit">global unit.</param>
		private static void SetLayerToolMapping(
			IList<IxtadorLayer> layers, 
			bool checkOtherTable, 
			Dictionary<string, LaserToolMapDetails> laserToolMapping,
			LaserToolMapMode toolMapMode, 
			Unit unit
			)
		{
			// Builds each layer's key from ToolName or ToolNumber depending on the mode and loads
			// parameters for it; when nothing loads, SetLaserParameters ignores the null and the
			// layer keeps what it had.
			for (int i = 0; i < layers.Count; i++)
			{
				string text = string.Empty;
				IxtadorLayer layer = layers[i];
				if (toolMapMode == LaserToolMapMode.ToolName)
				{
					text = layer.ToolName;
				}
				else
				{
					text = ToString(layer.ToolNumber);
				}

				var laserParameters = ReadLaserParametersFromFileWithToolMapping(text, checkOtherTable, laserToolMapping, unit);
				layer.SetLaserParameters(laserParameters);
			}
		}

		/// <summary>
		/// Resolves a file path: with a table, the tool's entry is tried first, then the entry
		/// under key "0"; entries with empty paths count as missing. Without a table the key itself
		/// is the path. If key "7" is absent but "0" is mapped, the "0" file is read. An empty key
		/// or no resolved path yields null.
		/// </summary>
		private static LaserParameters ReadLaserParametersFromFileWithToolMapping(string toolName, bool checkOtherTable, Dictionary<string, LaserToolMapDetails> laserToolMapping, Unit defaultUnit)
		{
			LaserParameters output = null;
			string text = string.Empty;
			if (!string.IsNullOrEmpty(toolName))
			{
				if (checkOtherTable)
				{
					if (laserToolMapping.ContainsKey(toolName))
					{
						string laserParamFilePath = laserToolMapping[toolName].LaserParamFilePath;
						if (!string.IsNullOrEmpty(laserParamFilePath))
						{
							text = laserParamFilePath;
						}
					}

					if (string.IsNullOrEmpty(text))
					{
						string text2 = ToString(0);
						if (laserToolMapping.ContainsKey(text2))
						{
							string laserParamFilePath2 = laserToolMapping[text2].LaserParamFilePath;
							if (!string.IsNullOrEmpty(laserParamFilePath2))
							{
								text = laserParamFilePath2;
							}
						}
					}
				}
				else
				{
					text = toolName;
				}

				if (!string.IsNullOrEmpty(text))
				{
					output = ReadLaserParameters(text, defaultUnit);
				}
			}

			return output;
		}

		/// <summary>
		/// Reads laser parameters from a file.
		/// </summary>
		/// <param name="toolName"> The tool name.</param>
		/// <param name="defaultUnits">The default units.</param>
		/// <returns></returns>
		private static LaserParameters ReadLaserParameters(string toolName, Unit defaultUnits)
		{
			// A missing file or a null path gives null instead of an exception; any other
			// exception from Load reaches the caller.
			LaserParameters laserParameters = null;
			try
			{
				laserParameters = LaserParameters.Load(toolName);
			}
			catch (FileNotFoundException)
			{
			}
			catch (ArgumentNullException)
			{
			}

			return laserParameters;
		}

		/// <summary>
		/// converts an intger to a number as a string.
		/// </summary>
		/// <param name="number">the number.</param>
		/// <returns>the string representaion of the number.</returns>
		private static string ToString(int number)
		{
			// Builds the tool-number keys and the "0" fallback key used by the file lookups.
			return number.ToString();
		}

		/// <summary>
		/// Gets a list of Ixtador hatches and aply them to the layer shapes.
		/// </summary>
		/// <param name="layers">the given layers.</param>
		/// <param name="checkOtherTable">should try another mapping.</param>
		/// <param name="laserToolMapping">the mapping to apply.</param>
		/// <param name="toolMapMode"> the set mode.</param>
		/// <param name="unit"> the global unit.</param>
		/// <returns></returns>
		private static IList<IxtadorHatch> GetLayerHatchPatterns(IList<IxtadorLayer> layers, bool checkOtherTable, Dictionary<string, LaserToolMapDetails> laserToolMapping, LaserToolMapMode toolMapMode, Unit unit)
		{
			// For each layer whose key resolves to a non-empty pattern list, builds one hatch over
			// the layer's shapes, appends it to that layer's shapes and also returns it. The hatch
			// is built before being added, so it never has itself as a boundary.
			List<IxtadorHatch> list = new List<IxtadorHatch>();
			for (int i = 0; i < layers.Count; i++)
			{
				string text = string.Empty;
				IxtadorLayer layer = layers[i];
				if (toolMapMode == LaserToolMapMode.ToolName)
				{
					text = layer.ToolName;
				}
				else
				{
					text = ToString(layer.ToolNumber);
				}

				IList<HatchPattern> list2 = ReadHatchPatternFromFileWithToolMapping(text, checkOtherTable,
					laserToolMapping, unit);
				if (list2 != null && list2.Count != 0)
				{
					var ixtadorHatch = SetHatchPatternForLayer(layer, list2);
					if (ixtadorHatch != null)
					{
						layer.Shapes.Add(ixtadorHatch);
						list.Add(ixtadorHatch);
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Sets a list of hatchpatterns for a given layer.
		/// </summary>
		/// <param name="layer">the given layer.</param>
		/// <param name="hatchPatterns">the given hatchpatterns.</param>
		/// <returns>Ixtador hatch.</returns>
		private static IxtadorHatch SetHatchPatternForLayer(IxtadorLayer layer, IList<HatchPattern> hatchPatterns)
		{
			// Returns null for a missing or empty layer, when no shapes survive the boundary
			// filter, or when no patterns convert.
			IxtadorHatch ixtadorHatch = null;
			if (layer != null && layer.Shapes.Count != 0)
			{
				var shapes = layer.Shapes;
				if (hatchPatterns != null && layer != null)
				{
					if (layer.Shapes.Count > 0)
					{
						List<IxtadorShape> shapesOut = new List<IxtadorShape>();
						// The filtered shapes collected in shapesOut become the hatch boundaries.
						bool success = SynchronizeHatchLayersBounds(shapes, shapesOut);
						if (shapesOut.Count > 0)
						{
							List<Ixtador.Framework.Hatch.HatchPattern> list3 = new List<Ixtador.Framework.Hatch.HatchPattern>();
							foreach (HatchPattern hatchPattern in hatchPatterns)
							{
								// Each scan pattern is converted back to the framework type that
								// the IxtadorHatch stores.
								list3.Add(hatchPattern.ToIxtadorHatch());
							}

							if (list3.Count > 0)
							{
								ixtadorHatch = (IxtadorHatch)IxtadorShape.Create(IxtadorShapeType.Hatch);
								ixtadorHatch.Shapes = shapesOut.ToArray();
								ixtadorHatch.HatchPatterns.AddRange(list3);
								// The hatch is flagged to recompute its bounding box because its
								// shapes and patterns were assigned directly.
								ixtadorHatch.RecalcBoundingBox = true;
							}
						}
					}
				}
			}

			return ixtadorHatch;
		}

		/// <summary>
		/// makes sures the bounds are the same.
		/// </summary>
		/// <param name="inShapes">Input shapes.</param>
		/// <param name="shapesOut"> output shapes.</param>
		/// <returns></returns>
		private static bool SynchronizeHatchLayersBounds(IList<IxtadorShape> inShapes, List<IxtadorShape> shapesOut)
		{
			// Returns the inverse of ExtractShapes, which fills shapesOut from inShapes.
			return !ExtractShapes(inShapes, shapesOut);
		}

		/// <summary>
		/// get the shape vertex list if its a viable shape of its a false.
		/// </summary>
		/// <param name="inShape">the shape.</param>
		/// <param name="resultList">ref to list to hold values.</param>
		/// <returns></returns>
		private static bool getShapeVertexList(IxtadorShape inShape, List<IxtadorShape> resultList)
		{
			bool retVal = true;

			// Images, barcodes and effects are rejected with false and not added; every other
			// shape is added to the list and true is returned.
			switch (inShape.Type)
			{
				case IxtadorShapeType.Image:
				case IxtadorShapeType.Barcode:
				case IxtadorShapeType.Effect:
					retVal = false;
					break;
				default:
					resultList.Add(inShape);
					break;
			}

			return retVal;
		}
		/// <summary>
		/// Reads a hatchpattern from a file given its Id.
		/// </summary>
		/// <param name="toolName"></param>
		/// <param name="checkOtherTable"></param>
		/// <param name="laserToolMapping"></param>
		/// <param name="unit"></param>
		/// <returns></returns>
		private static IList<HatchPattern> ReadHatchPatternFromFileWithToolMapping(string toolName, bool checkOtherTable, Dictionary<string, LaserToolMapDetails> laserToolMapping, Unit unit)
		{
			// Same lookup as the laser-parameter reader, but it reads HatchPatternFilePath: first
			// the tool's own entry, then key "0", or the key itself as the path when there is no
			// table.
			IList<HatchPattern> hatchPattern = null;
			string text = string.Empty;
			if (!string.IsNullOrEmpty(toolName))
			{
				if (checkOtherTable)
				{
					if (laserToolMapping.ContainsKey(toolName))
					{
						string hatchPatternFilePath = laserToolMapping[toolName].HatchPatternFilePath;
						if (!string.IsNullOrEmpty(hatchPatternFilePath))
						{
							text = hatchPatternFilePath;
						}
					}

					if (string.IsNullOrEmpty(text))
					{
						string text2 = ToString(0);
						if (laserToolMapping.ContainsKey(text2))
						{
							string hatchPatternFilePath2 = laserToolMapping[text2].HatchPatternFilePath;
							if (!string.IsNullOrEmpty(hatchPatternFilePath2))
							{
								text = hatchPatternFilePath2;
							}
						}
					}
				}
				else
				{
					text = toolName;
				}

				if (!string.IsNullOrEmpty(text))
				{
					hatchPattern = LoadHatchPatternFromFile(text, unit);
				}
			}

			return hatchPattern;
		}
		/// <summary>
		/// load the hatch pattern from file.
		/// </summary>
		/// <param name="filePath"> the file path</param>
		/// <param name="unit"> the envlosing units</param>
		/// <returns></returns>
		private static IList<HatchPattern> LoadHatchPatternFromFile(string filePath, Unit unit)
		{
			// There is no exception handling here, unlike ReadLaserParameters, so a failure in
			// HatchPatternCollection.Load reaches the caller of SetLasertoolMappingForLayerList.
			return HatchPatternCollection.Load(filePath).Patterns;
		}
		#endregion
	}
}
