/*
 * Converts a scan-device drawing model (layers of ScanShape subtypes, with hatch patterns, text
 * characters and barcode data) into Ixtador framework shapes, and converts some Ixtador outlines
 * back into a HatchShape. The main path runs from GetIxtadorCollection to ToIxtadorLayer, then to
 * the ToIxtadorShape dispatcher, which hands each shape type to a converter such as ToIxtadorText,
 * ToIxtadorBarcode or ToIxtadorImage. Hatch conversion calls ToIxtadorShape again for its
 * children, so nested hatches become nested IxtadorHatch objects. AddShapes goes the other way and
 * turns Ixtador polylines, arcs, Beziers and lines into HatchShape calls. Other helpers locate
 * reference points on layer bounds, map reference-position enums, build a text transform matrix,
 * and copy or compare LaserParameters field by field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using WelveVex.Extension.Algorithm;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using IxtadorHatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using ScanHatchPattern = WelveVex.ScanDevice.Base.HatchPattern;
using Point3D = WelveVex.ScanDevice.Base.Point3D;

namespace WelveVex.Extension.Algorithm.ScanDevice
{
    /// <summary>
    /// CopyTo and IsEqual are extension methods on LaserParameters, and GetRadius is one on
    /// IxtadorShape. All the other methods are called as plain static methods. Apart from reading
    /// FieldSettings.Scale in GetMatrix, no method keeps or shares state between calls, and each
    /// conversion builds new target objects.
    /// </summary>
    internal static class ScanDeviceExtensions
	{
		/// <summary>
		/// Picks one of nine anchor points on a bounding box. X comes from BottomLeft, Center or
		/// TopRight, and Y and Z come from the same source as each other. Example: with BottomLeft
		/// (0,0,0), TopRight (10,4,0) and Center (5,2,0), LowerRight gives (10,0,0) and UpperCenter
		/// gives (5,4,0).
		/// </summary>
		private static IxtadorPoint GetReferencePosition(ReferencePositionType type, IxtadorRectangle bounds)
		{
			IxtadorPoint point = new IxtadorPoint();
			// An enum value not listed below falls through, and the default-constructed point is
			// returned rather than null.
			switch (type)
			{
				case ReferencePositionType.Center:
					point = new IxtadorPoint(bounds.Center.X, bounds.Center.Y, bounds.Center.Z);
					break;
				case ReferencePositionType.Left:
					// Left and Right sit on the vertical middle of the box, so they take their Y
					// and Z from Center and only their X from a corner.
					point = new IxtadorPoint(bounds.BottomLeft.X, bounds.Center.Y, bounds.Center.Z);
					break;
				case ReferencePositionType.Right:
					point = new IxtadorPoint(bounds.TopRight.X, bounds.Center.Y, bounds.Center.Z);
					break;
				case ReferencePositionType.BottomLeft:
					point = new IxtadorPoint(bounds.BottomLeft.X, bounds.BottomLeft.Y, bounds.BottomLeft.Z);
					break;
				case ReferencePositionType.LowerCenter:
					point = new IxtadorPoint(bounds.Center.X, bounds.BottomLeft.Y, bounds.BottomLeft.Z);
					break;
				case ReferencePositionType.LowerRight:
					point = new IxtadorPoint(bounds.TopRight.X, bounds.BottomLeft.Y, bounds.BottomLeft.Z);
					break;
				case ReferencePositionType.TopLeft:
					point = new IxtadorPoint(bounds.BottomLeft.X, bounds.TopRight.Y, bounds.TopRight.Z);
					break;
				case ReferencePositionType.UpperCenter:
					point = new IxtadorPoint(bounds.Center.X, bounds.TopRight.Y, bounds.TopRight.Z);
					break;
				case ReferencePositionType.UpperRight:
					point = new IxtadorPoint(bounds.TopRight.X, bounds.TopRight.Y, bounds.TopRight.Z);
					break;
			}
			return point;
		}

		/// <summary>
		/// Closes an open Bezier point list by appending a closing segment that runs from the last
		/// point back to the first. The list is indexed at [1] and [Count - 2], so it needs at
		/// least two points.
		/// </summary>
		private static void ClosePath(IxtadorBezierPath path)
		{
			// A path that is already closed is left untouched, so calling this twice adds no
			// second closing segment.
			if (!path.Closed)
			{
				IList<IxtadorPoint> points = path.Points;
				IxtadorPoint startControl = new IxtadorPoint();
				IxtadorPoint endControl = new IxtadorPoint();
				// The start control point sits at the first point, offset by the length of the
				// first segment in the direction that GeometryHelper.Angle returns for points[1]
				// to points[0]. Math.Cos and Math.Sin treat that angle as radians.
				float distance = GeometryHelper.Distance(points[0], points[1]);
				float angle = GeometryHelper.Angle(points[1], points[0]);
				IxtadorPoint start = new IxtadorPoint(points[0]);
				startControl.X = (float)(start.X + distance * Math.Cos(angle));
				startControl.Y = (float)(start.Y + distance * Math.Sin(angle));
				// The end control is built the same way from the last two points, so both handles
				// are as long as the segment next to them.
				distance = GeometryHelper.Distance(points[points.Count - 1], points[points.Count - 2]);
				angle = GeometryHelper.Angle(points[points.Count - 2], points[points.Count - 1]);
				IxtadorPoint end = new IxtadorPoint(points[points.Count - 1]);
				endControl.X = (float)(end.X + distance * Math.Cos(angle));
				endControl.Y = (float)(end.Y + distance * Math.Sin(angle));
				// The points are appended as end control, then start control, then a copy of the
				// start, so the list ends where it began. For example, a 4-point path grows to 7
				// points.
				path.Points.Add(new IxtadorPoint(endControl));
				path.Points.Add(new IxtadorPoint(startControl));
				path.Points.Add(new IxtadorPoint(start));
			}
		}

		/// <summary>
		/// Copies every spiral parameter one to one. The center is rebuilt as a new IxtadorPoint
		/// from its X, Y and Z values.
		/// </summary>
		private static IxtadorSpiral ToIxtadorSpiral(SpiralShape value)
		{
			IxtadorSpiral ixtadorSpiral = IxtadorShapeFactory.CreateShape(IxtadorShapeType.Spiral) as IxtadorSpiral;
			ixtadorSpiral.Angle = value.Angle;
			ixtadorSpiral.Center = new IxtadorPoint(value.Center.X, value.Center.Y, value.Center.Z);
			ixtadorSpiral.Clockwise = value.Clockwise;
			ixtadorSpiral.InnerRadius = value.InnerRadius;
			ixtadorSpiral.OuterRadius = value.OuterRadius;
			ixtadorSpiral.RadiusIncrement = value.RadiusIncrement;
			ixtadorSpiral.RotationAngle = value.RotationAngle;
			ixtadorSpiral.Segments = value.Segments;
			ixtadorSpiral.Turns = value.Turns;
			ixtadorSpiral.Pitch = value.Pitch;
			return ixtadorSpiral;
		}

		/// <summary>
		/// Barcode converters split their values between two targets. ShowTextAbove, ShowTextBelow,
		/// Height and Start go on the barcode shape, and the symbology values go on the settings
		/// object held in Option. The hatch pattern and human-readable text pass through their own
		/// conversion extensions.
		/// </summary>
		private static IxtadorBarcode ToIxtadorBarcode(LinearBarcodeShape value)
		{
			IxtadorBarcode ixtadorBarcode = IxtadorShapeFactory.CreateShape(IxtadorShapeType.LinearBarcode) as IxtadorBarcode;
			// The settings object is attached to Option first and then filled through the local
			// reference.
			LinearBarcodeSettings option = new LinearBarcodeSettings();
			ixtadorBarcode.Option = option;
			option.Data = value.Data;
			option.BarcodeType = value.BarcodeType;
			option.ModuleSize = value.ModuleSize;
			option.BarHeight = value.BarHeight;
			option.ReverseColor = value.ReverseColor;
			option.ShowLabelText = value.ShowLabelText;
			option.ModuleSize = value.ModuleSize;
			option.QuietZoneX = value.QuietZoneX;
			ixtadorBarcode.ShowTextAbove = value.ShowTextAbove;
			ixtadorBarcode.ShowTextBelow = value.ShowTextBelow;
			ixtadorBarcode.Height = value.Height;
			option.MarkingOrder = value.MarkingOrder;
			option.Hatch = value.BarcodeHatchPattern.ToIxtadorBarcodeHatchPattern();
			ixtadorBarcode.Start = new IxtadorPoint(value.Start.X, value.Start.Y, value.Start.Z);
			option.HumanReadableText = value.HumanReadableText.ToIxtadorHumanReadableText();
			return ixtadorBarcode;
		}

		/// <summary>
		/// Follows the linear barcode mapping, but uses QuietZone instead of QuietZoneX. It adds
		/// DataMatrixFormat and Angle, and it has no bar height or human-readable text.
		/// </summary>
		private static IxtadorBarcode ToIxtadorBarcode(DataMatrixBarcodeShape value)
		{
			IxtadorBarcode ixtadorBarcode = IxtadorShapeFactory.CreateShape(IxtadorShapeType.DataMatrix) as IxtadorBarcode;
			DataMatrixSettings option = new DataMatrixSettings();
			ixtadorBarcode.Option = option;
			option.Data = value.Data;
			option.ModuleSize = value.ModuleSize;
			option.ReverseColor = value.ReverseColor;
			option.ShowLabelText = value.ShowLabelText;
			option.ModuleSize = value.ModuleSize;
			option.QuietZone = value.QuietZone;
			ixtadorBarcode.ShowTextAbove = value.ShowTextAbove;
			ixtadorBarcode.ShowTextBelow = value.ShowTextBelow;
			ixtadorBarcode.Height = value.Height;
			option.MarkingOrder = value.MarkingOrder;
			option.Hatch = value.BarcodeHatchPattern.ToIxtadorBarcodeHatchPattern();
			ixtadorBarcode.Start = new IxtadorPoint(value.Start.X, value.Start.Y, value.Start.Z);
			option.DataMatrixFormat = value.DataMatrixFormat;
			option.Angle = value.Angle;
			return ixtadorBarcode;
		}

		/// <summary>
		/// Same shared fields as the other 2D codes, plus the QR-specific error correction level,
		/// the GS1 FNC1 flag, the encoding mode and the mask pattern.
		/// </summary>
		private static IxtadorBarcode ToIxtadorBarcode(QRCodeBarcodeShape value)
		{
			IxtadorShape ixtadorShape = IxtadorShapeFactory.CreateShape(IxtadorShapeType.QRCode);
			IxtadorBarcode ixtadorBarcode = ixtadorShape as IxtadorBarcode;
			QRCodeSettings option = new QRCodeSettings();
			ixtadorBarcode.Option = option;
			option.Data = value.Data;
			option.ModuleSize = value.ModuleSize;
			option.ReverseColor = value.ReverseColor;
			option.ShowLabelText = value.ShowLabelText;
			option.ModuleSize = value.ModuleSize;
			option.QuietZone = value.QuietZone;
			ixtadorBarcode.ShowTextAbove = value.ShowTextAbove;
			ixtadorBarcode.ShowTextBelow = value.ShowTextBelow;
			ixtadorBarcode.Height = value.Height;
			option.MarkingOrder = value.MarkingOrder;
			option.Hatch = value.BarcodeHatchPattern.ToIxtadorBarcodeHatchPattern();
			ixtadorBarcode.Start = new IxtadorPoint(value.Start.X, value.Start.Y, value.Start.Z);
			option.ErrorCorrectionLevel = value.ErrorCorrectionLevel;
			option.UseGS1FNC1Symbol = value.UseGS1FNC1Symbol;
			option.EncodingMode = value.EncodingMode;
			option.MaskPattern = value.MaskPattern;
			return ixtadorBarcode;
		}

		/// <summary>
		/// Micro QR carries no quiet zone. It adds UseEcc, EccLevel, Size, BarSize and MaskPattern.
		/// </summary>
		private static IxtadorBarcode ToIxtadorBarcode(MicroQRCodeBarcodeShape value)
		{
			IxtadorBarcode ixtadorBarcode = IxtadorShapeFactory.CreateShape(IxtadorShapeType.MicroQRCode) as IxtadorBarcode;
			MicroQRCodeSettings option = new MicroQRCodeSettings();
			ixtadorBarcode.Option = option;
			option.Data = value.Data;
			option.ModuleSize = value.ModuleSize;
			option.ReverseColor = value.ReverseColor;
			option.ShowLabelText = value.ShowLabelText;
			option.ModuleSize = value.ModuleSize;
			option.UseEcc = value.UseEcc;
			ixtadorBarcode.ShowTextAbove = value.ShowTextAbove;
			ixtadorBarcode.ShowTextBelow = value.ShowTextBelow;
			ixtadorBarcode.Height = value.Height;
			option.MarkingOrder = value.MarkingOrder;
			option.Hatch = value.BarcodeHatchPattern.ToIxtadorBarcodeHatchPattern();
			ixtadorBarcode.Start = new IxtadorPoint(value.Start.X, value.Start.Y, value.Start.Z);
			option.EccLevel = value.EccLevel;
			option.Size = value.Size;
			option.BarSize = value.BarSize;
			option.MaskPattern = value.MaskPattern;
			return ixtadorBarcode;
		}

		/// <summary>
		/// PDF417 adds BarSize, ShowTextClockwise, CompactionMode, ErrorCorrectionLevel,
		/// AspectRatio and Angle to the shared barcode fields.
		/// </summary>
		private static IxtadorBarcode ToIxtadorBarcode(PdfBarcodeShape value)
		{
			IxtadorShape ixtadorShape = IxtadorShapeFactory.CreateShape(IxtadorShapeType.Pdf417);
			IxtadorBarcode ixtadorBarcode = ixtadorShape as IxtadorBarcode;
			PDF417BarcodeSetting option = new PDF417BarcodeSetting();
			ixtadorBarcode.Option = option;
			option.Data = value.Data;
			option.ModuleSize = value.ModuleSize;
			option.BarSize = value.BarSize;
			option.ReverseColor = value.ReverseColor;
			option.ShowLabelText = value.ShowLabelText;
			option.ModuleSize = value.ModuleSize;
			option.ShowTextClockwise = value.ShowTextClockwise;
			ixtadorBarcode.ShowTextAbove = value.ShowTextAbove;
			ixtadorBarcode.ShowTextBelow = value.ShowTextBelow;
			ixtadorBarcode.Height = value.Height;
			option.MarkingOrder = value.MarkingOrder;
			option.Hatch = value.BarcodeHatchPattern.ToIxtadorBarcodeHatchPattern();
			ixtadorBarcode.Start = new IxtadorPoint(value.Start.X, value.Start.Y, value.Start.Z);
			option.CompactionMode = value.CompactionMode;
			option.ErrorCorrectionLevel = value.ErrorCorrectionLevel;
			option.AspectRatio = value.AspectRatio;
			option.Angle = value.Angle;
			return ixtadorBarcode;
		}

		/// <summary>
		/// Mirrors the PDF417 mapping, except that ColumnCount is copied where the plain PDF417
		/// copies AspectRatio.
		/// </summary>
		private static IxtadorBarcode ToIxtadorBarcode(MacroPdfBarcodeShape value)
		{
			IxtadorBarcode ixtadorBarcode = IxtadorShapeFactory.CreateShape(IxtadorShapeType.MacroPdf417) as IxtadorBarcode;
			MacroPDF417BarcodeSetting option = new MacroPDF417BarcodeSetting();
			ixtadorBarcode.Option = option;
			option.Data = value.Data;
			option.ModuleSize = value.ModuleSize;
			option.BarSize = value.BarSize;
			option.ReverseColor = value.ReverseColor;
			option.ShowLabelText = value.ShowLabelText;
			option.ModuleSize = value.ModuleSize;
			option.ShowTextClockwise = value.ShowTextClockwise;
			ixtadorBarcode.ShowTextAbove = value.ShowTextAbove;
			ixtadorBarcode.ShowTextBelow = value.ShowTextBelow;
			ixtadorBarcode.Height = value.Height;
			option.MarkingOrder = value.MarkingOrder;
			option.Hatch = value.BarcodeHatchPattern.ToIxtadorBarcodeHatchPattern();
			ixtadorBarcode.Start = new IxtadorPoint(value.Start.X, value.Start.Y, value.Start.Z);
			option.CompactionMode = value.CompactionMode;
			option.ErrorCorrectionLevel = value.ErrorCorrectionLevel;
			option.ColumnCount = value.ColumnCount;
			option.Angle = value.Angle;
			return ixtadorBarcode;
		}

		/// <summary>
		/// Converts children recursively through ToIxtadorShape, so nested hatches become nested
		/// IxtadorHatch shapes. Children that convert to null are dropped.
		/// </summary>
		private static IxtadorHatch ToIxtadorHatch(HatchShape value)
		{
			IxtadorHatch ixtadorHatch = IxtadorShapeFactory.CreateShape(IxtadorShapeType.Hatch) as IxtadorHatch;
			List<IxtadorShape> list = new List<IxtadorShape>();
			foreach (ScanShape current in value.Shapes)
			{
				IxtadorShape ixtadorShape = ToIxtadorShape(current);
				if (ixtadorShape != null)
				{
					list.Add(ixtadorShape);
				}
			}
			ixtadorHatch.ShapeDataCollection.AddRange(list);
			// Patterns are added after the child shapes, each converted by ToIxtadorHatchPattern
			// and kept in source order.
			foreach (ScanHatchPattern hatchPattern in value.HatchPatterns)
			{
				ixtadorHatch.HatchPatterns.Add(hatchPattern.ToIxtadorHatchPattern());
			}
			return ixtadorHatch;
		}

		/// <summary>
		/// Builds an image shape and its processing settings. Placement (center, angle, mirror,
		/// matrix) goes on the shape, and every filter option is copied into one
		/// ImageProcessSettings that is applied last.
		/// </summary>
		private static IxtadorImage ToIxtadorImage(RasterImageShape value)
		{
			IxtadorImage ixtadorImage = IxtadorShapeFactory.CreateShape(IxtadorShapeType.Image) as IxtadorImage;
			ixtadorImage.Center = new IxtadorPoint(value.Center.X, value.Center.Y, value.Center.Z);
			ixtadorImage.Angle = value.Angle;
			ixtadorImage.Mirror = value.Mirror;
			ixtadorImage.Matrix = value.Matrix;
			// The source image is converted with ToMagickImage and cast to MagickImage. The cast
			// throws InvalidCastException if the result is some other type.
			ixtadorImage.Image = (ImageMagick.MagickImage)value.Image.ToMagickImage();
			ImageProcessSettings settings = new ImageProcessSettings();
			settings.GrayscaleThreshold = value.GrayscaleThreshold;
			settings.InvertColor = value.InvertColor;
			settings.AutoRemoveOutsideColor = value.AutoRemoveOutsideColor;
			settings.OutsideColorTolerance = value.OutsideColorTolerance;
			settings.ImageMedianFilter = value.ImageMedianFilter;
			settings.ImageEdgeSharpening = value.ImageEdgeSharpening;
			settings.UseOdmBilevelMethod = value.UseOdmBilevelMethod;
			settings.SharpenBilevelImage = value.SharpenBilevelImage;
			settings.RemoveSmallDots = value.RemoveSmallDots;
			settings.RemoveSmallDotsSizeX = value.RemoveSmallDotsSizeX;
			settings.RemoveSmallDotsSizeY = value.RemoveSmallDotsSizeY;
			settings.SmoothContour = value.SmoothContour;
			settings.DotSizeX = value.DotSizeX;
			settings.DotSizeY = value.DotSizeY;
			settings.BrightnessContrastFactor = value.BrightnessContrastFactor;
			settings.UseBayerCorrection = value.UseBayerCorrection;
			settings.EnableImageRotation = value.EnableImageRotation;
			settings.ImageRotationAngle = value.ImageRotationAngle;
			settings.ImageRotationCenterType = value.ImageRotationCenterType;
			settings.UseClearImageBefore = value.UseClearImageBefore;
			// Clearing first means the list holds only the ranges copied below. Each range is
			// copied into a new SkippingColorRange, so the settings hold their own range objects.
			// A null source leaves the list empty.
			settings.SkippingColorRanges.Clear();
			settings.UseClearImageAfter = value.UseClearImageAfter;
			ICollection<SkippingColorRange> skippingColorRanges = value.SkippingColorRanges;
			if (skippingColorRanges != null)
			{
				foreach (SkippingColorRange skippingColorRange in skippingColorRanges)
				{
					SkippingColorRange range = new SkippingColorRange();
					range.StartColor = skippingColorRange.StartColor;
					range.EndColor = skippingColorRange.EndColor;
					settings.SkippingColorRanges.Add(range);
				}
			}
			// The corners come from the image's Location, Width and Height as they read after
			// Center and Image were assigned above. They are ordered around the rectangle.
			// Example: Location (1,2,0), Width 10 and Height 5 give (1,2), (11,2), (11,7) and
			// (1,7), all at Z 0.
			float x = ixtadorImage.Location.X;
			float y = ixtadorImage.Location.Y;
			float z = ixtadorImage.Location.Z;
			Point3D point = new Point3D(x, y, z);
			settings.Corners[0] = point;
			point = new Point3D(x + ixtadorImage.Width, y, z);
			settings.Corners[1] = point;
			point = new Point3D(x + ixtadorImage.Width, y + ixtadorImage.Height, z);
			settings.Corners[2] = point;
			point = new Point3D(x, y + ixtadorImage.Height, z);
			settings.Corners[3] = point;
			settings.DisterbuteImage = value.DisterbuteImage;
			// The settings are handed over only after every field and corner has been filled in.
			ixtadorImage.SetProcessSettings(settings);
			return ixtadorImage;
		}

		/// <summary>
		/// Prefers a radius stored under RadiusKey in the shape's PropertyExtender. Otherwise it
		/// uses half the diagonal of the shape's bounds. AddShapes passes this value along with
		/// each arc.
		/// </summary>
		private static float GetRadius(this IxtadorShape shape)
		{
			if (shape.PropertyExtender != null && shape.PropertyExtender.HasProperty(IxtadorExtensions.RadiusKey))
			{
				return shape.PropertyExtender.GetProperty<float>(IxtadorExtensions.RadiusKey);
			}
			IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
			shape.GetBounds(ixtadorRectangle);
			// Example: bounds 6 wide and 8 high give a diagonal of sqrt(36 + 64) = 10, so the
			// radius is 5.
			return (float)Math.Sqrt(ixtadorRectangle.Width * ixtadorRectangle.Width + ixtadorRectangle.Height * ixtadorRectangle.Height) / 2f;
		}

		/// <summary>
		/// Builds the framework's per-character setting from a Character. Some members are set
		/// directly, and others are read or written by name through PropertyAccessor, using names
		/// fetched from StringTable.
		/// </summary>
		private static CharacterSetting ToCharacterSetting(Character value)
		{
			PropertyAccessor valueAccessor = new PropertyAccessor(value);
			CharacterSetting characterSetting = new CharacterSetting();
			PropertyAccessor settingAccessor = new PropertyAccessor(characterSetting);
			characterSetting.Mirror = value.Mirror;
			characterSetting.Code = value.Code;
			characterSetting.Width = value.Width;
			characterSetting.Height = value.Height;
			characterSetting.AdvanceX = value.AdvanceX;
			characterSetting.AdvanceY = value.AdvanceY;
			characterSetting.FontName = value.FontName;
			// Index is written through the accessor instead of a direct property assignment.
			settingAccessor.SetValue(StringTable.Get(3641), value.Index);
			object obj = valueAccessor.GetValue(StringTable.Get(3660));
			// Patterns are cloned so the setting owns its own pattern objects. If the member is
			// not a List of IxtadorHatchPattern, HatchPatterns keeps its default.
			List<IxtadorHatchPattern> list = obj as List<IxtadorHatchPattern>;
			if (list != null)
			{
				List<IxtadorHatchPattern> list2 = new List<IxtadorHatchPattern>();
				foreach (IxtadorHatchPattern hatchPattern in list)
				{
					list2.Add(hatchPattern.Clone());
				}
				characterSetting.HatchPatterns = list2;
			}
			characterSetting.LinePitch = value.LinePitch;
			// These casts unbox the object the accessor returns, so the stored value must be
			// exactly TextScript or float. Any other boxed type throws InvalidCastException, and
			// null throws NullReferenceException.
			characterSetting.TextScript = (TextScript)valueAccessor.GetValue(StringTable.Get(3709));
			characterSetting.BackgroundTransparency = (float)valueAccessor.GetValue(StringTable.Get(3730));
			characterSetting.OutterThickness = (float)valueAccessor.GetValue(StringTable.Get(3771));
			characterSetting.InnerThickness = (float)valueAccessor.GetValue(StringTable.Get(3800));
			characterSetting.Italic = (float)valueAccessor.GetValue(StringTable.Get(3845));
			characterSetting.FontSize = value.FontSize;
			characterSetting.FontStyle = value.FontStyle;
			characterSetting.MarkingOrder = value.MarkingOrder;
			return characterSetting;
		}

		/// <summary>
		/// Returns null when the layers report no bounds through GetBounds. Otherwise it returns
		/// the anchor point that the private overload picks on those bounds.
		/// </summary>
		public static IxtadorPoint GetReferencePosition(ReferencePositionType type, IList<ScanLayer> layers)
		{
			IxtadorPoint result = null;
			IxtadorRectangle bounds = new IxtadorRectangle();
			if (layers.GetBounds(bounds))
			{
				result = GetReferencePosition(type, bounds);
			}
			return result;
		}

		/// <summary>
		/// Turns Ixtador outlines back into HatchShape geometry. Polyline, EllipticalArc,
		/// BezierPath and Line are handled, and any other shape type in the collection is skipped
		/// without error.
		/// </summary>
		public static void AddShapes(HatchShape value, IReadOnlyCollection<IxtadorShape> ixtadorShapes)
		{
			foreach (IxtadorShape ixtadorShape in ixtadorShapes)
			{
				switch (ixtadorShape.ShapeType)
				{
					case IxtadorShapeType.Polyline:
					{
						IxtadorPolyline ixtadorPolyline = ixtadorShape as IxtadorPolyline;
						// Points is cast to IList of IxtadorPoint so that the ToPoint3D extension
						// applies. A closed polyline becomes a polygon, and an open one stays a
						// polyline.
						IList<Point3D> points = ((IList<IxtadorPoint>)ixtadorPolyline.Points).ToPoint3D();
						if (ixtadorPolyline.Closed)
						{
							value.AddPolygon(points);
						}
						else
						{
							value.AddPolyline(points);
						}
						break;
					}
					case IxtadorShapeType.EllipticalArc:
					{
						IxtadorEllipticalArc ixtadorEllipticalArc = ixtadorShape as IxtadorEllipticalArc;
						// The radius from GetRadius is passed as the last argument of every arc
						// call below. It may be a stored property rather than the arc's own
						// Radius.
						float shapeRadius = GetRadius(ixtadorEllipticalArc);
						// The arc kind decides which call is made: Circle and Arc get their own
						// calls, and every other kind (ellipse, elliptical arc) goes to
						// AddEllipticalArc with the ratio and rotation.
						if (ixtadorEllipticalArc.ArcType.ToManipulatorType() == IxtadorManipulatorType.Circle)
						{
							value.AddCircle(ixtadorEllipticalArc.Center.X, ixtadorEllipticalArc.Center.Y, ixtadorEllipticalArc.Center.Z, ixtadorEllipticalArc.Radius, shapeRadius);
						}
						else if (ixtadorEllipticalArc.ArcType.ToManipulatorType() == IxtadorManipulatorType.Arc)
						{
							value.AddArc(ixtadorEllipticalArc.Center.X, ixtadorEllipticalArc.Center.Y, ixtadorEllipticalArc.Center.Z, ixtadorEllipticalArc.Radius, ixtadorEllipticalArc.StartAngle, ixtadorEllipticalArc.SweepAngle, shapeRadius);
						}
						else
						{
							value.AddEllipticalArc(ixtadorEllipticalArc.Center.X, ixtadorEllipticalArc.Center.Y, ixtadorEllipticalArc.Center.Z, ixtadorEllipticalArc.Radius, ixtadorEllipticalArc.Ratio, ixtadorEllipticalArc.RotationAngle, ixtadorEllipticalArc.StartAngle, ixtadorEllipticalArc.SweepAngle, shapeRadius);
						}
						break;
					}
					case IxtadorShapeType.BezierPath:
					{
						IList<Point3D> bezierPoints = (ixtadorShape as IxtadorBezierPath).Points.ToPoint3D();
						value.AddBezier(bezierPoints);
						break;
					}
					case IxtadorShapeType.Line:
					{
						IxtadorLine ixtadorLine = ixtadorShape as IxtadorLine;
						// Only X and Y are passed, so the line's Z values are not carried into the
						// hatch.
						value.AddLine(ixtadorLine.Start.X, ixtadorLine.Start.Y, ixtadorLine.End.X, ixtadorLine.End.Y);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Writes into an existing IxtadorPoint instead of creating one, so references that callers
		/// already hold to that point see the new values.
		/// </summary>
		public static void CopyToIxtadorPoint(Point3D point3D, IxtadorPoint ixtadorPoint)
		{
			ixtadorPoint.X = point3D.X;
			ixtadorPoint.Y = point3D.Y;
			ixtadorPoint.Z = point3D.Z;
		}

		/// <summary>
		/// Returns a new list of cloned layers in the same order. Changing the list does not affect
		/// the input list, and how deep each clone goes depends on ScanLayer.Clone.
		/// </summary>
		public static IList<ScanLayer> GetScanLayers(IList<ScanLayer> scanLayers)
		{
			List<ScanLayer> list = new List<ScanLayer>();
			foreach (ScanLayer scanLayer in scanLayers)
			{
				list.Add(scanLayer.Clone());
			}
			return list;
		}

		/// <summary>
		/// Maps the position enum to the style enum one to one by name, with Center mapping to
		/// MainShape. Any unlisted value also yields MainShape, because that is the starting value.
		/// </summary>
		public static ReferencePositionStyle GetData(ReferencePositionType referencePositionType)
		{
			ReferencePositionStyle result = ReferencePositionStyle.MainShape;
			switch (referencePositionType)
			{
				case ReferencePositionType.Center:
					result = ReferencePositionStyle.MainShape;
					break;
				case ReferencePositionType.Left:
					result = ReferencePositionStyle.MiddleLeft;
					break;
				case ReferencePositionType.Right:
					result = ReferencePositionStyle.MiddleRight;
					break;
				case ReferencePositionType.BottomLeft:
					result = ReferencePositionStyle.BottomLeft;
					break;
				case ReferencePositionType.LowerCenter:
					result = ReferencePositionStyle.BottomMiddle;
					break;
				case ReferencePositionType.LowerRight:
					result = ReferencePositionStyle.BottomRight;
					break;
				case ReferencePositionType.TopLeft:
					result = ReferencePositionStyle.TopLeft;
					break;
				case ReferencePositionType.UpperCenter:
					result = ReferencePositionStyle.TopMiddle;
					break;
				case ReferencePositionType.UpperRight:
					result = ReferencePositionStyle.TopRight;
					break;
			}
			return result;
		}

        internal static Bitmap GetBitmap(IxtadorImage value)
        {
            return value.ToBitmap();
        }

        /// <summary>
        /// Builds a new MagickImage from the bitmap. The result is a new IDisposable object that
        /// the caller owns.
        /// </summary>
        internal static ImageMagick.MagickImage GetMagickImage(Bitmap value)
        {
            return new ImageMagick.MagickImage(value);
        }

        /// <summary>
        /// The transforms are appended in order, so a point is scaled, then rotated, then moved to
        /// the text start. Example: with FieldSettings.Scale at 100 and Angle at 60, the scale
        /// factor is 0.5, the rotation is 50 degrees, and the result is then translated by Start.X
        /// and Start.Y.
        /// </summary>
        public static System.Drawing.Drawing2D.Matrix GetMatrix(TextShape textShape)
		{
			System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
			matrix.Scale(50f / FieldSettings.Scale, 50f / FieldSettings.Scale, MatrixOrder.Append);
			matrix.Rotate(textShape.Angle * 10f / 12f, MatrixOrder.Append);
			matrix.Translate(textShape.Start.X, textShape.Start.Y, MatrixOrder.Append);
			return matrix;
		}

		/// <summary>
		/// Geometry and layout flags go straight onto the text shape. The characters, with their
		/// fonts and hatch patterns, are carried only in RTF built from one CharacterSetting per
		/// Character.
		/// </summary>
		public static IxtadorText ToIxtadorText(TextShape textShape)
		{
			IxtadorShape ixtadorShape = IxtadorShapeFactory.CreateShape(IxtadorShapeType.Text);
			IxtadorText ixtadorText = ixtadorShape as IxtadorText;
			// Here a new PropertyExtender always replaces whatever the factory created. The
			// dynamic text builders create one only when none exists.
			ixtadorText.PropertyExtender = new PropertyExtender();
			ixtadorText.Center = new IxtadorPoint(textShape.Start.X, textShape.Start.Y, textShape.Start.Z);
			ixtadorText.Angle = textShape.Angle;
			ixtadorText.Width = textShape.Width;
			ixtadorText.Height = textShape.Height;
			ixtadorText.Mirror = textShape.Mirror;
			ixtadorText.Italic = textShape.Italic;
			ixtadorText.Bold = textShape.Bold;
			ixtadorText.LineSpacing = textShape.LineSpacing;
			ixtadorText.LineSpaceStyle = textShape.LineSpaceStyle;
			ixtadorText.HorizontalAlign = textShape.HorizontalAlign;
			ixtadorText.VerticalAlign = textShape.VerticalAlign;
			ixtadorText.WordWrap = textShape.WordWrap;
			List<CharacterSetting> list = new List<CharacterSetting>();
			// The text-level patterns are converted once, and the same pattern objects are
			// appended to every character after any patterns that ToCharacterSetting copied from
			// the character itself.
			List<IxtadorHatchPattern> list2 = new List<IxtadorHatchPattern>();
			foreach (ScanHatchPattern hatchPattern in textShape.HatchPatterns)
			{
				list2.Add(hatchPattern.ToIxtadorHatchPattern());
			}
			foreach (Character current in textShape.Characters)
			{
				CharacterSetting characterSetting = ToCharacterSetting(current);
				// The text's ReverseColor overrides the per-character value for every character.
				characterSetting.ReverseColor = textShape.ReverseColor;
				characterSetting.HatchPatterns.AddRange(list2);
				list.Add(characterSetting);
			}
			RtfGenerator rtfGenerator = new RtfGenerator();
			ixtadorText.RtfText = rtfGenerator.GenerateByRtf(list);
			return ixtadorText;
		}

		/// <summary>
		/// Builds one CharacterSetting per char of Data, holding that char, with the same font, size,
		/// pitch and order. An empty Data gives an empty list, and a null Data throws.
		/// </summary>
		public static IxtadorText GetDynamicTextShape(DynamicTextShape dynamicTextShape)
		{
			IxtadorText ixtadorText = IxtadorShapeFactory.CreateShape(IxtadorShapeType.Text) as IxtadorText;
			// Creates an extender only when the factory left none, so an existing one is kept.
			if (ixtadorText.PropertyExtender == null)
			{
				ixtadorText.PropertyExtender = new PropertyExtender();
			}
			// Start maps to Center here as in ToIxtadorText. Width, alignment and hatch patterns
			// are not set for dynamic text.
			ixtadorText.Center = new IxtadorPoint(dynamicTextShape.Start.X, dynamicTextShape.Start.Y, dynamicTextShape.Start.Z);
			ixtadorText.Angle = dynamicTextShape.Angle;
			ixtadorText.Height = dynamicTextShape.Height;
			ixtadorText.Mirror = dynamicTextShape.Mirror;
			List<CharacterSetting> list = new List<CharacterSetting>();
			char[] array = dynamicTextShape.Data.ToCharArray();
			for (int i = 0; i < array.Length; i++)
			{
				CharacterSetting characterSetting = new CharacterSetting();
				characterSetting.FontSize = dynamicTextShape.FontSize;
				characterSetting.FontName = dynamicTextShape.FontName;
				characterSetting.LinePitch = dynamicTextShape.LinePitch;
				characterSetting.MarkingOrder = dynamicTextShape.MarkingOrder;
				characterSetting.Code = array[i];
				list.Add(characterSetting);
			}
			RtfGenerator rtfGenerator = new RtfGenerator();
			ixtadorText.RtfText = rtfGenerator.GenerateByRtf(list);
			return ixtadorText;
		}

		/// <summary>
		/// Converts the patterns first and the shapes second, dropping shapes that convert to null.
		/// It returns the hatch that received them. Unlike the ToIxtadorShape path, the result does
		/// not get the source's DataValueDictinary properties.
		/// </summary>
		public static IxtadorHatch CreateIxtadorHatch(HatchShape hatchShape)
		{
			IxtadorHatch ixtadorHatch = IxtadorShapeFactory.CreateShape(IxtadorShapeType.Hatch) as IxtadorHatch;
			IxtadorHatch innerHatch = IxtadorShapeFactory.CreateShape(IxtadorShapeType.Hatch) as IxtadorHatch;
			List<IxtadorHatchPattern> list = new List<IxtadorHatchPattern>();
			foreach (ScanHatchPattern hatchPattern in hatchShape.HatchPatterns)
			{
				list.Add(hatchPattern.ToIxtadorHatchPattern());
			}
			innerHatch.HatchPatterns.AddRange(list);
			List<IxtadorShape> list2 = new List<IxtadorShape>();
			foreach (ScanShape scanShape in hatchShape.Shapes)
			{
				IxtadorShape ixtadorShape = ToIxtadorShape(scanShape);
				if (ixtadorShape != null)
				{
					list2.Add(ixtadorShape);
				}
			}
			innerHatch.ShapeDataCollection.AddRange(list2);
			return innerHatch;
		}

		/// <summary>
		/// Lays plain characters along a circular arc. Ratio 1 makes the ellipse a circle, the
		/// radius, center and sweep come from the shape, and StartAngle keeps whatever the factory
		/// set. A null Data throws, and an empty Data gives empty RTF content.
		/// </summary>
		public static IxtadorPathText GetDynamicArcTextShape(DynamicArcTextShape dynamicArcTextShape)
		{
			IxtadorPathText ixtadorPathText = IxtadorShapeFactory.CreateShape(IxtadorShapeType.PathText) as IxtadorPathText;
			if (ixtadorPathText.PropertyExtender == null)
			{
				ixtadorPathText.PropertyExtender = new PropertyExtender();
			}
			IxtadorEllipticalArc ixtadorEllipticalArc = IxtadorShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
			ixtadorEllipticalArc.ArcType = IxtadorManipulatorType.Arc.ToArcType();
			ixtadorEllipticalArc.Radius = dynamicArcTextShape.Radius;
			ixtadorEllipticalArc.Center.Set(dynamicArcTextShape.Center.X, dynamicArcTextShape.Center.Y, dynamicArcTextShape.Center.Z);
			ixtadorEllipticalArc.Ratio = 1f;
			ixtadorEllipticalArc.SweepAngle = dynamicArcTextShape.ArcAngle;
			ixtadorPathText.PathShape = ixtadorEllipticalArc;
			List<CharacterSetting> list = new List<CharacterSetting>();
			char[] array = dynamicArcTextShape.Data.ToCharArray();
			for (int i = 0; i < array.Length; i++)
			{
				CharacterSetting characterSetting = new CharacterSetting();
				characterSetting.FontSize = dynamicArcTextShape.FontSize;
				characterSetting.FontName = dynamicArcTextShape.FontName;
				characterSetting.LinePitch = dynamicArcTextShape.LinePitch;
				characterSetting.MarkingOrder = dynamicArcTextShape.MarkingOrder;
				characterSetting.Code = array[i];
				list.Add(characterSetting);
			}
			RtfGenerator rtfGenerator = new RtfGenerator();
			ixtadorPathText.RtfText = rtfGenerator.GenerateByRtf(list);
			return ixtadorPathText;
		}

		/// <summary>
		/// Works like the dynamic arc text, but it fixes StartAngle at 0 and copies Index, a text
		/// direction, gradient settings and hatch patterns. Characters are converted in full
		/// through ToCharacterSetting.
		/// </summary>
		public static IxtadorPathText GetArcTextShape(ArcTextShape arcTextShape)
		{
			IxtadorPathText ixtadorPathText = IxtadorShapeFactory.CreateShape(IxtadorShapeType.PathText) as IxtadorPathText;
			if (ixtadorPathText.PropertyExtender == null)
			{
				ixtadorPathText.PropertyExtender = new PropertyExtender();
			}
			IxtadorEllipticalArc ixtadorEllipticalArc = IxtadorShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
			ixtadorEllipticalArc.ArcType = IxtadorManipulatorType.Arc.ToArcType();
			ixtadorEllipticalArc.Radius = arcTextShape.Radius;
			ixtadorEllipticalArc.Center.Set(arcTextShape.Center.X, arcTextShape.Center.Y, arcTextShape.Center.Z);
			ixtadorEllipticalArc.Ratio = 1f;
			ixtadorEllipticalArc.SweepAngle = arcTextShape.ArcAngle;
			ixtadorEllipticalArc.StartAngle = 0f;
			ixtadorPathText.PathShape = ixtadorEllipticalArc;
			ixtadorPathText.Index = arcTextShape.Index;
			// The direction is Forward when the Clockwise flag agrees with a negative sweep.
			// Example: Clockwise with ArcAngle -90 gives Forward, and Clockwise with 90 gives
			// Reverse. Counter-clockwise with 90 gives Forward, and with -90 gives Reverse. A
			// sweep of 0 counts as non-negative.
			bool flag = ixtadorEllipticalArc.SweepAngle < 0f;
			if (arcTextShape.Clockwise)
			{
				if (flag)
				{
					ixtadorPathText.TextDirection = PathTextDirection.Forward;
				}
				else
				{
					ixtadorPathText.TextDirection = PathTextDirection.Reverse;
				}
			}
			else if (!flag)
			{
				ixtadorPathText.TextDirection = PathTextDirection.Forward;
			}
			else
			{
                ixtadorPathText.TextDirection = PathTextDirection.Reverse;
			}
			List<IxtadorHatchPattern> list = new List<IxtadorHatchPattern>();
			foreach (ScanHatchPattern hatchPattern in arcTextShape.HatchPatterns)
			{
				list.Add(hatchPattern.ToIxtadorHatchPattern());
			}
			ixtadorPathText.GradientString = arcTextShape.GradientString;
			ixtadorPathText.GradientStyle = arcTextShape.GradientStyle;
			ixtadorPathText.GradientRatio = arcTextShape.GradientRatio;
			// GradientColor is stored as its 32-bit ARGB integer from Color.ToArgb.
			ixtadorPathText.GradientColor = arcTextShape.GradientColor.ToArgb();
			List<CharacterSetting> list2 = new List<CharacterSetting>();
			// Each character gets the shape's ReverseColor and the shared converted patterns, the
			// same way as in ToIxtadorText.
			foreach (Character current in arcTextShape.Characters)
			{
				CharacterSetting characterSetting = ToCharacterSetting(current);
				characterSetting.ReverseColor = arcTextShape.ReverseColor;
				characterSetting.HatchPatterns.AddRange(list);
				list2.Add(characterSetting);
			}
			RtfGenerator rtfGenerator = new RtfGenerator();
			ixtadorPathText.RtfText = rtfGenerator.GenerateByRtf(list2);
			return ixtadorPathText;
		}

		/// <summary>
		/// Returns null for UnKnow and for any type not listed. Callers decide whether to keep
		/// nulls: the hatch conversion drops them, and ToIxtadorLayer keeps them.
		/// </summary>
		public static IxtadorShape ToIxtadorShape(ScanShape shape)
		{
			// Each case casts with as and then reads members, so ShapeType must match the object's
			// runtime type. A mismatch gives a null cast and then a NullReferenceException.
			IxtadorShape ixtadorShape = null;
			switch (shape.ShapeType)
			{
				case ScanShapeType.Dot:
				{
					DotShape dotShape = shape as DotShape;
					IxtadorDot ixtadorDot = IxtadorShapeFactory.CreateShape(IxtadorShapeType.Dot) as IxtadorDot;
					// Start is assigned as is, without ToIxtadorPoint. The dot's power is kept as
					// a property under PowerKey.
					ixtadorDot.Start = dotShape.Start;
					ixtadorDot.DotSize = dotShape.DotSize;
					ixtadorDot.MarkingOrder = dotShape.MarkingOrder;
					ixtadorShape = ixtadorDot;
					ixtadorShape.SetProperty(IxtadorExtensions.PowerKey, dotShape.Power);
					break;
				}
				case ScanShapeType.Line:
				{
					LineShape lineShape = shape as LineShape;
					IxtadorLine ixtadorLine = IxtadorShapeFactory.CreateShape(IxtadorShapeType.Line) as IxtadorLine;
					ixtadorLine.Start = lineShape.Start.ToIxtadorPoint();
					ixtadorLine.End = lineShape.End.ToIxtadorPoint();
					ixtadorShape = ixtadorLine;
					break;
				}
				case ScanShapeType.Polyline:
				{
					PolylineShape polylineShape = shape as PolylineShape;
					IxtadorPolyline ixtadorPolyline = IxtadorShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
					ixtadorPolyline.Closed = polylineShape.Closed;
					foreach (Point3D item in polylineShape.Points)
					{
						ixtadorPolyline.Points.Add(item.ToIxtadorPoint());
					}
					ixtadorShape = ixtadorPolyline;
					break;
				}
				case ScanShapeType.Arc:
				{
					ArcShape arcShape = shape as ArcShape;
					IxtadorEllipticalArc ixtadorEllipticalArc = IxtadorShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
					// Ratio 1 turns the elliptical arc into a circular arc with the given start
					// and sweep.
					ixtadorEllipticalArc.ArcType = IxtadorManipulatorType.Arc.ToArcType();
					ixtadorEllipticalArc.Center = arcShape.Center.ToIxtadorPoint();
					ixtadorEllipticalArc.Radius = arcShape.Radius;
					ixtadorEllipticalArc.Ratio = 1f;
					ixtadorEllipticalArc.StartAngle = arcShape.StartAngle;
					ixtadorEllipticalArc.SweepAngle = arcShape.SweepAngle;
					ixtadorShape = ixtadorEllipticalArc;
					break;
				}
				case ScanShapeType.Circle:
				{
					CircleShape circleShape = shape as CircleShape;
					// A circle is set up with StartAngle 0, and SweepAngle keeps the factory's
					// value.
					IxtadorEllipticalArc ixtadorEllipticalArc2 = IxtadorShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
					ixtadorEllipticalArc2.ArcType = IxtadorManipulatorType.Circle.ToArcType();
					ixtadorEllipticalArc2.Center = circleShape.Center.ToIxtadorPoint();
					ixtadorEllipticalArc2.Radius = circleShape.Radius;
					ixtadorEllipticalArc2.Ratio = 1f;
					ixtadorEllipticalArc2.StartAngle = 0f;
					ixtadorShape = ixtadorEllipticalArc2;
					break;
				}
				case ScanShapeType.Ellipse:
				{
					EllipseShape ellipseShape = shape as EllipseShape;
					IxtadorEllipticalArc ixtadorEllipticalArc3 = IxtadorShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
					// An ellipse starts at 0 but copies its own sweep, ratio and rotation. The
					// elliptical-arc case below also copies its start angle.
					ixtadorEllipticalArc3.ArcType = IxtadorManipulatorType.Ellipse.ToArcType();
					ixtadorEllipticalArc3.Center = ellipseShape.Center.ToIxtadorPoint();
					ixtadorEllipticalArc3.Radius = ellipseShape.Radius;
					ixtadorEllipticalArc3.Ratio = ellipseShape.Ratio;
					ixtadorEllipticalArc3.RotationAngle = ellipseShape.RotationAngle;
					ixtadorEllipticalArc3.StartAngle = 0f;
					ixtadorEllipticalArc3.SweepAngle = ellipseShape.SweepAngle;
					ixtadorShape = ixtadorEllipticalArc3;
					break;
				}
				case ScanShapeType.EllipticalArc:
				{
					EllipticalArcShape ellipticalArcShape = shape as EllipticalArcShape;
					IxtadorEllipticalArc ixtadorEllipticalArc4 = IxtadorShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
					ixtadorEllipticalArc4.ArcType = IxtadorManipulatorType.EllipticalArc.ToArcType();
					ixtadorEllipticalArc4.Center = ellipticalArcShape.Center.ToIxtadorPoint();
					ixtadorEllipticalArc4.Radius = ellipticalArcShape.Radius;
					ixtadorEllipticalArc4.Ratio = ellipticalArcShape.Ratio;
					ixtadorEllipticalArc4.RotationAngle = ellipticalArcShape.RotationAngle;
					ixtadorEllipticalArc4.StartAngle = ellipticalArcShape.StartAngle;
					ixtadorEllipticalArc4.SweepAngle = ellipticalArcShape.SweepAngle;
					ixtadorShape = ixtadorEllipticalArc4;
					break;
				}
				case ScanShapeType.Degree3Bezier:
				{
					Degree3BezierShape degree3BezierShape = shape as Degree3BezierShape;
					IxtadorBezierPath ixtadorBezierPath = IxtadorShapeFactory.CreateShape(IxtadorShapeType.BezierPath) as IxtadorBezierPath;
					foreach (Point3D item2 in degree3BezierShape.Points)
					{
						ixtadorBezierPath.Points.Add(item2.ToIxtadorPoint());
					}
					// A closed source path gets the closing segment appended by ClosePath. An open
					// one is used with its points as they are.
					if (degree3BezierShape.Closed)
					{
						ClosePath(ixtadorBezierPath);
					}
					ixtadorShape = ixtadorBezierPath;
					break;
				}
				case ScanShapeType.DynamicText:
					ixtadorShape = GetDynamicTextShape(shape as DynamicTextShape);
					break;
				case ScanShapeType.DynamicArcText:
					ixtadorShape = GetDynamicArcTextShape(shape as DynamicArcTextShape);
					break;
				case ScanShapeType.Text:
					ixtadorShape = ToIxtadorText(shape as TextShape);
					break;
				case ScanShapeType.ArcText:
					ixtadorShape = GetArcTextShape(shape as ArcTextShape);
					break;
				case ScanShapeType.Spiral:
					ixtadorShape = ToIxtadorSpiral(shape as SpiralShape);
					break;
				case ScanShapeType.DataMatrixBarcodeShape:
					ixtadorShape = ToIxtadorBarcode(shape as DataMatrixBarcodeShape);
					break;
				case ScanShapeType.LinearBarcode:
					ixtadorShape = ToIxtadorBarcode(shape as LinearBarcodeShape);
					break;
				case ScanShapeType.QRCodeBarcode:
					ixtadorShape = ToIxtadorBarcode(shape as QRCodeBarcodeShape);
					break;
				case ScanShapeType.MicroQRCodedBarcodeShape:
					ixtadorShape = ToIxtadorBarcode(shape as MicroQRCodeBarcodeShape);
					break;
				case ScanShapeType.PdfBarcode:
					ixtadorShape = ToIxtadorBarcode(shape as PdfBarcodeShape);
					break;
				case ScanShapeType.MacroPdfBarcode:
					ixtadorShape = ToIxtadorBarcode(shape as MacroPdfBarcodeShape);
					break;
				case ScanShapeType.Hatch:
					ixtadorShape = ToIxtadorHatch(shape as HatchShape);
					break;
				case ScanShapeType.RasterImage:
					ixtadorShape = ToIxtadorImage(shape as RasterImageShape);
					break;
				case ScanShapeType.UnKnow:
					break;
			}
			// Custom data is added after conversion to every non-null result. That includes
			// children inside hatches, because ToIxtadorHatch converts them through this same
			// method.
			if (ixtadorShape != null && shape.DataValueDictinary != null)
			{
				ixtadorShape.AddProperties(shape.DataValueDictinary);
			}
			return ixtadorShape;
		}

		/// <summary>
		/// Keeps layer order. Each layer converts through ToIxtadorLayer.
		/// </summary>
		public static IList<IxtadorLayer> GetIxtadorCollection(IList<ScanLayer> scanLayers)
		{
			List<IxtadorLayer> list = new List<IxtadorLayer>();
			foreach (ScanLayer scanLayer in scanLayers)
			{
				list.Add(ToIxtadorLayer(scanLayer));
			}
			return list;
		}

		/// <summary>
		/// Shapes keep their order. A shape that converts to null is still added, so the layer's
		/// Shapes list can hold null entries.
		/// </summary>
		public static IxtadorLayer ToIxtadorLayer(ScanLayer scanLayer)
		{
			IxtadorLayer ixtadorLayer = CreateIxtadorLayer(scanLayer);
			foreach (ScanShape scanShape in scanLayer.Shapes)
			{
				IxtadorShape item = ToIxtadorShape(scanShape);
				ixtadorLayer.Shapes.Add(item);
			}
			return ixtadorLayer;
		}

		/// <summary>
		/// Only the UseProcessTemplate flag is carried over, and shapes are added by the caller.
		/// </summary>
		public static IxtadorLayer CreateIxtadorLayer(ScanLayer scanLayer)
		{
			IxtadorLayer result = new IxtadorLayer();
			result.SetUseProcessTemplate(scanLayer.UseProcessTemplate);
			return result;
		}

		/// <summary>
		/// Copies 21 fields from parameters into laserParameters. The call does nothing if either
		/// argument is null, and the target keeps its identity.
		/// </summary>
		public static void CopyTo(this LaserParameters parameters, LaserParameters laserParameters)
		{
			if (parameters != null)
			{
				if (laserParameters != null)
				{
					laserParameters.Enable = parameters.Enable;
					laserParameters.Power = parameters.Power;
					laserParameters.FocalLengthCompensation = parameters.FocalLengthCompensation;
					laserParameters.SpotSize = parameters.SpotSize;
					laserParameters.SpotDistance = parameters.SpotDistance;
					laserParameters.LaserOnDelay = parameters.LaserOnDelay;
					laserParameters.LaserOffDelay = parameters.LaserOffDelay;
					laserParameters.TimerLaserOnShift = parameters.TimerLaserOnShift;
					laserParameters.TimerLaserOffShift = parameters.TimerLaserOffShift;
					laserParameters.TimerPolyDelay = parameters.TimerPolyDelay;
					laserParameters.TimerJumpDelay = parameters.TimerJumpDelay;
					laserParameters.TimerMarkDelay = parameters.TimerMarkDelay;
					laserParameters.QswOn = parameters.QswOn;
					laserParameters.QswOnDelay = parameters.QswOnDelay;
					laserParameters.QswStartDelay = parameters.QswStartDelay;
					laserParameters.QswEndDelay = parameters.QswEndDelay;
					laserParameters.QswOffDelay = parameters.QswOffDelay;
					laserParameters.QswFrequency = parameters.QswFrequency;
					laserParameters.QswPulseWidth = parameters.QswPulseWidth;
					laserParameters.QswLevel = parameters.QswLevel;
					laserParameters.EnableRepeat = parameters.EnableRepeat;
				}
			}
		}

		/// <summary>
		/// Compares with == the same 21 fields that CopyTo copies, so a target filled by CopyTo
		/// compares equal to its source. A null argument throws NullReferenceException when its
		/// first field is read.
		/// </summary>
		public static bool IsEqual(this LaserParameters laserParameters1, LaserParameters laserParameters2)
		{
			bool result;
			if (laserParameters1.FocalLengthCompensation == laserParameters2.FocalLengthCompensation && laserParameters1.Power == laserParameters2.Power && laserParameters1.Enable == laserParameters2.Enable && laserParameters1.SpotSize == laserParameters2.SpotSize && laserParameters1.SpotDistance == laserParameters2.SpotDistance && laserParameters1.LaserOnDelay == laserParameters2.LaserOnDelay && laserParameters1.LaserOffDelay == laserParameters2.LaserOffDelay && laserParameters1.TimerLaserOnShift == laserParameters2.TimerLaserOnShift && laserParameters1.TimerLaserOffShift == laserParameters2.TimerLaserOffShift && laserParameters1.TimerPolyDelay == laserParameters2.TimerPolyDelay && laserParameters1.TimerJumpDelay == laserParameters2.TimerJumpDelay && laserParameters1.TimerMarkDelay == laserParameters2.TimerMarkDelay && laserParameters1.QswOn == laserParameters2.QswOn && laserParameters1.QswOnDelay == laserParameters2.QswOnDelay && laserParameters1.QswEndDelay == laserParameters2.QswEndDelay && laserParameters1.QswStartDelay == laserParameters2.QswStartDelay && laserParameters1.QswOffDelay == laserParameters2.QswOffDelay && laserParameters1.QswFrequency == laserParameters2.QswFrequency && laserParameters1.QswPulseWidth == laserParameters2.QswPulseWidth && laserParameters1.QswLevel == laserParameters2.QswLevel && laserParameters1.EnableRepeat == laserParameters2.EnableRepeat)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
	}
}
