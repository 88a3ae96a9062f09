/*
 * Turns a scan project's vector shape documents into black-on-white bitmaps, and copies an image
 * shape's settings into a RasterImageShape. The bitmap path runs from GetBitmap, which finds the
 * scan image and pads its boundary, to CreateBitmap, which sizes and clears the bitmap. DrawShapes
 * then sets a Y-flipped transform centred on the boundary, and DrawShape draws each shape in it:
 * groups recurse, images and drill points are drawn directly, and all else is exploded into lines
 * and dots. All shapes share one Graphics, pen and brush, and the caller's shape enumerator is
 * used up by the drawing. The trim helpers crop border rows and columns from a finished bitmap.
 */
namespace A
{
    using WelveVex.ScanDevice;
    using WelveVex.ScanDevice.Base;

    using Ixtador.Framework;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Util;

    using ScanMaster.Data.Image2D;

    using ScanMasterDesigner.Framework.Extensions;

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Linq;
    using System.Windows;

    using IxtadorPoint = Ixtador.Framework.Shapes.IxtadorPoint;
    using Point3D = WelveVex.ScanDevice.Base.Point3D;
    using PointF = System.Drawing.PointF;

    /// <summary>
    /// All members are static, so the only state a call has is what it passes down: the Graphics
    /// with its current transform, the pen, the brush and the shape enumerator.
    /// </summary>
    internal static class ShapeImageUtil
    {
        /// <summary>
        /// Renders the scan image whose DocumentName equals blockName. It pads the shapes' boundary
        /// by a margin, then returns the padded size and centre in the document's units, so that
        /// bitmap pixels can be mapped back to document coordinates. It returns null and sets
        /// errorMessage when the name is empty or no boundary is found. On success, errorMessage is
        /// cleared to empty by CreateBitmap.
        /// </summary>
        public static System.Drawing.Bitmap GetBitmap(
          IScanProjectContext project,
          string blockName,
          float resolution,
          int lineWidth,
          bool antiAlias,
          out System.Windows.Point center,
          out System.Windows.Size size,
          ref string errorMessage)
        {
            // The matcher carries the name into the predicate passed to Enumerable.First below.
            ShapeImageUtil.DocumentNameMatcher matcher = new ShapeImageUtil.DocumentNameMatcher();
            matcher.documentName = blockName;
            System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)null;
            // Both out values are given defaults first, so they hold zero size and the origin on
            // every failing path.
            size = new System.Windows.Size();
            center = new System.Windows.Point();
            if (!string.IsNullOrEmpty(matcher.documentName))
            {
                // Enumerable.First throws InvalidOperationException when no scan image has this
                // document name; that case is not turned into an error message.
                ScanImage scanImage = System.Linq.Enumerable.First<ScanImage>((IEnumerable<ScanImage>)project.ScanProject.ScanImageList, new System.Func<ScanImage, bool>(matcher.Matches));
                // The enumerator is taken here but only advanced inside DrawShapes, which walks it
                // once to the end.
                System.Collections.Generic.IEnumerator<IxtadorShape> enumerator = scanImage.ShapeDocument.GetEnumerator();
                IxtadorRectangle boundary = new IxtadorRectangle();
                // Boundary fills the rectangle in place. When it returns false, no bitmap is made
                // and errorMessage names the block.
                if (ShapeUtil.Boundary(scanImage.ShapeDocument, boundary))
                {
                    // The margin is 2.5% of the larger side and is added on all four sides. For
                    // example, a 100 by 40 boundary gets a margin of 2.5 and becomes 105 by 45.
                    float margin = System.Math.Max(boundary.Width * 0.025f, boundary.Height * 0.025f);
                    boundary.LowerLeftPoint.X -= margin;
                    boundary.LowerLeftPoint.Y -= margin;
                    boundary.UpperRightPoint.X += margin;
                    boundary.UpperRightPoint.Y += margin;
                    float width = boundary.Width;
                    float height = boundary.Height;
                    // The centre is the midpoint of the padded rectangle. Each shape is drawn
                    // relative to it, so it lands in the middle of the bitmap.
                    IxtadorPoint centerPoint = new IxtadorPoint((boundary.UpperRightPoint.X + boundary.LowerLeftPoint.X) / 2f, (boundary.UpperRightPoint.Y + boundary.LowerLeftPoint.Y) / 2f);
                    // The project's maximum segmentation error is converted from the project's
                    // default unit into the document's units before it is used to explode curves.
                    float segmentationError = Ixtador.Framework.Unit.ConvertToUnits(project.ScanProject.ProjectSettings.DefaultUnit, scanImage.ShapeDocument.Units, project.ScanProject.ProjectSettings.MaximumSegmentationError);
                    bitmap = ShapeImageUtil.CreateBitmap(enumerator, width, height, centerPoint, scanImage.ShapeDocument.Units, segmentationError, resolution, antiAlias, lineWidth, ref errorMessage);
                    // The size and centre reported are the padded values, matching the area the
                    // bitmap covers.
                    size.Width = (double)width;
                    size.Height = (double)height;
                    center.X = (double)centerPoint.X;
                    center.Y = (double)centerPoint.Y;
                }
                else
                    errorMessage = System.String.Format((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture, "블록내에 벡터쉐입이 없어 변환 불가 입니다: {0}", (object)matcher.documentName);
            }
            else
                errorMessage = System.String.Format((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture, "블록 정의가 잘못되었습니다.", new object[0]);
            return bitmap;
        }

        /// <summary>
        /// Convenience overload for callers that only need the bitmap; the centre and size are
        /// computed and discarded.
        /// </summary>
        public static System.Drawing.Bitmap GetBitmap(
          IScanProjectContext project,
          string blockName,
          float resolution,
          int lineWidth,
          bool antiAlias,
          ref string errorMessage)
        {
            System.Windows.Point center;
            System.Windows.Size size;
            return ShapeImageUtil.GetBitmap(project, blockName, resolution, lineWidth, antiAlias, out center, out size, ref errorMessage);
        }

        /// <summary>
        /// Renders shapes inside a boundary the caller supplies. No margin is added here, unlike
        /// the name-based overload. The enumerator is advanced to its end while drawing, so each
        /// call needs a fresh one.
        /// </summary>
        public static System.Drawing.Bitmap GetBitmap(
          System.Collections.Generic.IEnumerator<IxtadorShape> shapes,
          IxtadorRectangle boundary,
          Ixtador.Framework.Unit unit,
          float segmentationError,
          float resolution,
          bool antiAlias,
          int lineWidth,
          ref string errorMessage)
        {
            // The bitmap centre is the midpoint of the given boundary's corners.
            IxtadorPoint center = new IxtadorPoint((boundary.UpperRightPoint.X + boundary.LowerLeftPoint.X) / 2f, (boundary.UpperRightPoint.Y + boundary.LowerLeftPoint.Y) / 2f);
            return ShapeImageUtil.CreateBitmap(shapes, boundary.Width, boundary.Height, center, unit, segmentationError, resolution, antiAlias, lineWidth, ref errorMessage);
        }

        /// <summary>
        /// Copies an image shape's geometry and its ImageProperties settings into a new
        /// RasterImageShape. It returns null when a requested raster profile cannot be applied.
        /// When silent is false, that failure is also reported in a message box.
        /// </summary>
        public static RasterImageShape GetRasterImageShape(
          IxtadorImage image,
          ScanMaster.Data.Laser.LaserProperties laserProperties,
          float zOffset,
          Ixtador.Framework.Unit unit,
          bool silent)
        {
            RasterImageShape rasterImageShape = new RasterImageShape();
            // The location is a corner picked by GetImageLocation from the signs of the image's
            // width and height, not always the image's stored location.
            rasterImageShape.Location = ShapeImageUtil.GetImageLocation(image);
            // Only Z is shifted by zOffset; X and Y come straight from the corner calculation.
            rasterImageShape.Location.Z += zOffset;
            // Width and height are stored as magnitudes. Any mirroring that a negative sign
            // encoded has already been used to choose the location corner above.
            rasterImageShape.Width = System.Math.Abs(image.ImageWidth);
            rasterImageShape.Height = System.Math.Abs(image.ImageHeight);
            rasterImageShape.Angle = image.ImageAngle;
            rasterImageShape.MagickImageData = image.ImageMagickImageData;
            ScanMaster.Data.Shapes.ImageProperties property = ((IxtadorShape)image).Extender.GetProperty<ScanMaster.Data.Shapes.ImageProperties>(ScanMaster.Data.Shapes.ImageProperties.ImagePropertiesPropertyName);
            rasterImageShape.VariableName = property.VariableName;
            // Both DPI values pass through the framework's unit conversion between inches and the
            // given unit, so the shape gets dots per length in that unit.
            rasterImageShape.DotsPerUnitLengthHorizontal = Ixtador.Framework.Unit.ConvertToUnits(unit, Ixtador.Framework.Unit.Inches, property.DpiHorizontal);
            rasterImageShape.DotsPerUnitLengthVertical = Ixtador.Framework.Unit.ConvertToUnits(unit, Ixtador.Framework.Unit.Inches, property.DpiVertical);
            rasterImageShape.LaserOnTime = property.LaserOnTime;
            // The period is derived from the laser's modulation frequency: 20 gives 1000 / 20 = 50.
            rasterImageShape.PulsePeriod = 1000f / laserProperties.ModulationFrequency;
            rasterImageShape.RasterScanningDirection = property.RasterScanningDirection;
            rasterImageShape.PixelScanningDirection = property.PixelScanningDirection;
            rasterImageShape.Port = property.Port;
            rasterImageShape.LeadIn = property.LeadIn;
            rasterImageShape.LeadOut = property.LeadOut;
            rasterImageShape.SettlingTime = property.SettlingTime;
            rasterImageShape.FunctionName = property.BeforeRasterLineFunctionName;
            rasterImageShape.EnableNonProgressiveMode = property.IncrementPosition;
            rasterImageShape.LineCount = property.IncrementCount;
            rasterImageShape.LaserOffDelay = property.LaserOffDelay;
            rasterImageShape.InterpolationAlgorithm = property.InterpolationAlgorithm;
            rasterImageShape.OverrideSourceImageResolution = property.OverrideSourceImageResolution;
            rasterImageShape.OutputImageColorDepth = property.OutputImageColorDepth;
            rasterImageShape.AdjustPercPixelAlignment = property.AdjustPercPixelAlignment;
            // Only EnergyProfileOne is read; its energy values and its skipping colour ranges both
            // come from that one profile.
            float[] energyValues = property.EnergyProfileOne.GetEnergyValues();
            rasterImageShape.SetEnergyProfile(energyValues);
            // The list is emptied before copying, so the shape holds only the ranges from this
            // profile. It stays empty when the helper returns null.
            rasterImageShape.SkippingColorRanges.Clear();
            System.Collections.Generic.ICollection<SkippingColorRange> skippingColorRanges = ScanMaster.Data.Util.PixelEnergyProfileEditingHelper.GetSkippingColorRanges(property.EnergyProfileOne);
            if (skippingColorRanges != null)
            {
                System.Collections.Generic.IEnumerator<SkippingColorRange> enumerator = skippingColorRanges.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        SkippingColorRange current = enumerator.Current;
                        rasterImageShape.SkippingColorRanges.Add(current);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            rasterImageShape.PixelModulation = property.PixelModulation;
            // Millimeter maps to Millimeters and every other unit type maps to Inches, so the
            // starting value Unknown is always replaced.
            WelveVex.ScanDevice.Base.DistanceUnit pDistanceUnit = WelveVex.ScanDevice.Base.DistanceUnit.Unknown;
            if (unit.UnitType == Ixtador.Framework.UnitType.Millimeter)
                pDistanceUnit = WelveVex.ScanDevice.Base.DistanceUnit.Millimeters;
            else
                pDistanceUnit = WelveVex.ScanDevice.Base.DistanceUnit.Inches;
            // A raster profile is applied only when the flag is set and a name is given; otherwise
            // the property values copied above stand.
            if (property.UseRasterProfile && !string.IsNullOrEmpty(property.RasterProfileName))
            {
                try
                {
                    rasterImageShape.SetRasterProperties(property.RasterProfileName, pDistanceUnit);
                }
                catch (System.Exception exception)
                {
                    // When silent, the error is swallowed without any message and the null return
                    // is the only sign of failure.
                    if (!silent)
                    {
                        string shapeName = ((IxtadorShape)image).GetName();
                        // An unnamed shape is shown with a fixed placeholder text instead of an
                        // empty name.
                        if (string.IsNullOrEmpty(shapeName))
                            shapeName = "이름 미지정";
                        string errorText = string.Format("레스터 프로파일 설정이 잘못되어 변환 할수 없습니다: {0}\r\n - 도형이름: {1}", (object)property.RasterProfileName, (object)shapeName) + "\r\n - 오류 내용: " + exception.Message;
                        string abortText = string.Format("변환을 포기합니다 : {0}", (object)shapeName);
                        MessageBoxUtil.ShowError(errorText + "\r\n\r\n" + abortText);
                    }
                    // Any exception from SetRasterProperties discards the whole shape, including
                    // the properties already copied.
                    rasterImageShape = (RasterImageShape)null;
                }
            }
            return rasterImageShape;
        }

        /// <summary>
        /// Crops border rows first and then border columns. The column pass counts on the image
        /// that the row pass returned.
        /// </summary>
        public static System.Drawing.Bitmap TripOtherPart(System.Drawing.Bitmap bitmap)
        {
            return ShapeImageUtil.TrimLeftAndRight(ShapeImageUtil.TrimTopAndBottom(bitmap));
        }

        /// <summary>
        /// Returns the input bitmap itself when every row counts as empty, because top plus bottom
        /// then equals or exceeds the height. Otherwise it returns a new bitmap and leaves the
        /// input undisposed.
        /// </summary>
        private static System.Drawing.Bitmap TrimTopAndBottom(System.Drawing.Bitmap image)
        {
            int width = image.Width;
            int height = image.Height;
            System.Drawing.Bitmap bitmap = image;
            int topRows = ShapeImageUtil.CountEmptyRowsFromTop(image);
            int bottomRows = ShapeImageUtil.CountEmptyRowsFromBottom(image);
            // For a height of 10 with 3 empty rows at the top and 2 at the bottom, the new height
            // is 10 - 3 - 2 = 5, copied from source row 3.
            if (height > topRows + bottomRows)
            {
                bitmap = new System.Drawing.Bitmap(width, height - topRows - bottomRows);
                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage((System.Drawing.Image)bitmap);
                try
                {
                    // The kept band is copied pixel for pixel to the top-left of the new bitmap
                    // using the given source rectangle.
                    graphics.DrawImage((System.Drawing.Image)image, 0, 0, new System.Drawing.Rectangle(0, topRows, width, height - topRows - bottomRows), System.Drawing.GraphicsUnit.Pixel);
                }
                finally
                {
                    if (graphics != null)
                        ((System.IDisposable)graphics).Dispose();
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Counts rows from the top until one holds a pixel whose R, G and B are all non-zero. Such
        /// a pixel ends the scan, and that row is not counted. When no such pixel is found, the
        /// count equals the height.
        /// </summary>
        private static int CountEmptyRowsFromTop(System.Drawing.Bitmap image)
        {
            int width = image.Width;
            int height = image.Height;
            int count = 0;
            bool found = false;
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    System.Drawing.Color pixel = image.GetPixel(column, row);
                    // A pixel with any channel at zero does not end the scan; alpha is ignored.
                    if ((int)pixel.R != 0 && (int)pixel.G != 0 && (int)pixel.B != 0)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                    break;
                ++count;
            }
            return count;
        }

        /// <summary>
        /// Mirror of CountEmptyRowsFromTop, scanning upward from the last row with the same pixel
        /// test.
        /// </summary>
        private static int CountEmptyRowsFromBottom(System.Drawing.Bitmap image)
        {
            int width = image.Width;
            int height = image.Height;
            int count = 0;
            bool found = false;
            for (int row = height - 1; row > -1; --row)
            {
                for (int column = 0; column < width; ++column)
                {
                    System.Drawing.Color pixel = image.GetPixel(column, row);
                    if ((int)pixel.R != 0 && (int)pixel.G != 0 && (int)pixel.B != 0)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                    break;
                ++count;
            }
            return count;
        }

        /// <summary>
        /// Same pattern as TrimTopAndBottom, applied to columns. It returns the input bitmap when
        /// every column counts as empty.
        /// </summary>
        private static System.Drawing.Bitmap TrimLeftAndRight(System.Drawing.Bitmap img)
        {
            int width = img.Width;
            int height = img.Height;
            System.Drawing.Bitmap bitmap = img;
            int leftColumns = ShapeImageUtil.CountEmptyColumnsFromLeft(img);
            int rightColumns = ShapeImageUtil.CountEmptyColumnsFromRight(img);
            // For a width of 20 with 4 empty columns on the left and 6 on the right, a
            // 10-pixel-wide bitmap is made from source column 4.
            if (width > leftColumns + rightColumns)
            {
                bitmap = new System.Drawing.Bitmap(width - leftColumns - rightColumns, height);
                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage((System.Drawing.Image)bitmap);
                try
                {
                    graphics.DrawImage((System.Drawing.Image)img, 0, 0, new System.Drawing.Rectangle(leftColumns, 0, width - leftColumns - rightColumns, height), System.Drawing.GraphicsUnit.Pixel);
                }
                finally
                {
                    if (graphics != null)
                        ((System.IDisposable)graphics).Dispose();
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Counts columns from the left, top to bottom within each column, until a pixel with all
        /// three colour channels non-zero is found.
        /// </summary>
        private static int CountEmptyColumnsFromLeft(System.Drawing.Bitmap image)
        {
            int width = image.Width;
            int height = image.Height;
            int count = 0;
            bool found = false;
            for (int column = 0; column < width; ++column)
            {
                for (int row = 0; row < height; ++row)
                {
                    System.Drawing.Color pixel = image.GetPixel(column, row);
                    if ((int)pixel.R != 0 && (int)pixel.G != 0 && (int)pixel.B != 0)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                    break;
                ++count;
            }
            return count;
        }

        /// <summary>
        /// Mirror of CountEmptyColumnsFromLeft, scanning from the last column toward the first.
        /// </summary>
        private static int CountEmptyColumnsFromRight(System.Drawing.Bitmap image)
        {
            int width = image.Width;
            int height = image.Height;
            int count = 0;
            bool found = false;
            for (int column = width - 1; column > -1; --column)
            {
                for (int row = 0; row < height; ++row)
                {
                    System.Drawing.Color pixel = image.GetPixel(column, row);
                    if ((int)pixel.R != 0 && (int)pixel.G != 0 && (int)pixel.B != 0)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                    break;
                ++count;
            }
            return count;
        }

        /// <summary>
        /// Allocates a white 32-bit ARGB bitmap covering width by height document units at the
        /// given resolution, then draws the shapes into it. It returns null, with errorMessage set,
        /// only when allocation throws OutOfMemoryException.
        /// </summary>
        private static System.Drawing.Bitmap CreateBitmap(
          System.Collections.Generic.IEnumerator<IxtadorShape> shapes,
          float width,
          float height,
          IxtadorPoint center,
          Ixtador.Framework.Unit unit,
          float segmentationError,
          float resolution,
          bool antiAlias,
          int lineWidth,
          ref string errorMessage)
        {
            bool failed = false;
            System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)null;
            // errorMessage is reset on every call, so a successful render clears any earlier
            // message.
            errorMessage = string.Empty;
            // For example, a scale of 20 pixels per unit on a 10 by 4 area gives 200 by 80 pixels
            // before rounding.
            float scale = ShapeImageUtil.GetPixelsPerUnit(resolution, unit);
            float pixelHeight = height * scale;
            float pixelWidth = width * scale;
            if (!failed)
            {
                try
                {
                    // One pixel is added to each rounded side, so the example becomes 201 by 81.
                    // Drawing that touches the far edge then still falls inside the bitmap.
                    bitmap = new System.Drawing.Bitmap((int)System.Math.Round((double)pixelWidth) + 1, (int)System.Math.Round((double)pixelHeight) + 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                }
                catch (System.OutOfMemoryException)
                {
                    errorMessage = "생성할 이미지 크기가 너무 큽니다. Magick.NET 처리 기능으로 변환해 주십시오.";
                    failed = true;
                }
                if (!failed)
                {
                    System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage((System.Drawing.Image)bitmap);
                    // The background is filled white first, because the shapes are drawn only in
                    // black.
                    graphics.Clear(System.Drawing.Color.White);
                    // HighSpeed is the default; AntiAlias replaces it only when requested.
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                    if (antiAlias)
                        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
                    // DrawShapes changes this Graphics' transform, so the Graphics is disposed
                    // right after and never reused.
                    ShapeImageUtil.DrawShapes(graphics, scale, lineWidth, shapes, segmentationError, width, height, center);
                    graphics.Dispose();
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Maps document coordinates relative to the centre onto bitmap pixels, then draws every
        /// shape left in the enumerator with one pen and one brush.
        /// </summary>
        private static void DrawShapes(
          System.Drawing.Graphics graphics,
          float scale,
          int lineWidth,
          System.Collections.Generic.IEnumerator<IxtadorShape> shapes,
          float segmentationError,
          float width,
          float height,
          IxtadorPoint center)
        {
            // The negative Y scale flips the axis, so document Y that grows upward draws upward in
            // the image, whose pixel Y grows downward.
            graphics.ScaleTransform(scale, -scale);
            // The translation is applied before the scale. A relative point p therefore lands at
            // ((p.X + width/2) * scale, (height/2 - p.Y) * scale). With width 10, height 4 and
            // scale 20, (-5, 2) maps to pixel (0, 0) and (5, -2) maps to (200, 80).
            graphics.TranslateTransform(width / 2f, -height / 2f);
            System.Drawing.Color black = System.Drawing.Color.Black;
            // Pen width is set in world units: dividing lineWidth by the scale makes strokes
            // lineWidth pixels wide after the transform.
            System.Drawing.Pen pen = new System.Drawing.Pen(black, (float)lineWidth / System.Math.Max(scale, scale));
            System.Drawing.Brush brush = (System.Drawing.Brush)new System.Drawing.SolidBrush(black);
            // Every shape is drawn in the same transform; DrawShape restores it after any local
            // change.
            while (shapes.MoveNext())
                ShapeImageUtil.DrawShape(shapes.Current, graphics, pen, brush, center, scale, scale, segmentationError);
            brush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Draws one shape by its type: images as bitmaps, groups by recursion, and drill shapes as
        /// one small square per point. Any other shape is exploded into lines and dots. All
        /// coordinates are made relative to center, matching the transform set in DrawShapes.
        /// </summary>
        private static void DrawShape(
          IxtadorShape shape,
          System.Drawing.Graphics graphics,
          System.Drawing.Pen pen,
          System.Drawing.Brush brush,
          IxtadorPoint center,
          float scaleX,
          float scaleY,
          float segmentationError)
        {
            // Image shapes are drawn from their bitmap; when ImageUtil returns null, the image is
            // skipped with no error.
            if (shape.ShapeType == IxtadorShapeType.Image)
            {
                IxtadorImage ixtadorImage = shape as IxtadorImage;
                System.Drawing.Bitmap bitmap = ImageUtil.GetBitmap(ixtadorImage);
                if (bitmap != null)
                {
                    // GetImageOrigin may flip or rotate this bitmap in place to undo the global Y
                    // flip and any mirroring encoded by negative sizes. It also returns the corner
                    // where drawing must start.
                    System.Drawing.PointF pointF = ShapeImageUtil.ToRelativePoint(ShapeImageUtil.GetImageOrigin(bitmap, (float)ixtadorImage.ImageWidth, (float)ixtadorImage.ImageHeight, (float)ixtadorImage.ImageAngle, ixtadorImage.Location), center);
                    float x = pointF.X;
                    float y = pointF.Y;
                    // ImageAngle is in radians and RotateTransform takes degrees. For example,
                    // pi/2 becomes 90.
                    float angle = (float)ixtadorImage.ImageAngle * 180f / (float)System.Math.PI;
                    // The transform is saved here and put back after drawing, so the local
                    // translate and rotate do not leak into later shapes.
                    System.Drawing.Drawing2D.Matrix transform = graphics.Transform;
                    graphics.TranslateTransform(x, y);
                    graphics.RotateTransform(angle);
                    graphics.DrawImage((System.Drawing.Image)bitmap, 0.0f, 0.0f, (float)System.Math.Abs(ixtadorImage.ImageWidth), (float)System.Math.Abs(ixtadorImage.ImageHeight));
                    graphics.Transform = transform;
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Group)
            {
                // Group children are drawn with the same pen, brush, centre and scale, so nested
                // groups are flattened by recursion.
                if (shape is IxtadorGroup ixtadorGroup)
                {
                    System.Collections.Generic.IEnumerator<IxtadorShape> enumerator = ixtadorGroup.ShapeList.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                            ShapeImageUtil.DrawShape(enumerator.Current, graphics, pen, brush, center, scaleX, scaleY, segmentationError);
                    }
                    finally
                    {
                        if (enumerator != null)
                            enumerator.Dispose();
                    }
                }
            }
            else if (shape.ShapeType == ScanMaster.Data.Shapes.DrillShape.DrillShapeType)
            {
                if (shape is ScanMaster.Data.Shapes.DrillShape drillShape)
                {
                    // The drill shape's own matrix is applied to each point by hand. The six
                    // elements are m11, m12, m21, m22, dx and dy, in System.Drawing.Matrix order.
                    System.Drawing.Drawing2D.Matrix transformationMatrix = ScanMaster.Misc.DrillShapeUtil.GetTransformationMatrix(drillShape);
                    float m11 = transformationMatrix.Elements[0];
                    float m12 = transformationMatrix.Elements[1];
                    float m21 = transformationMatrix.Elements[2];
                    float m22 = transformationMatrix.Elements[3];
                    float offsetX = transformationMatrix.Elements[4];
                    float offsetY = transformationMatrix.Elements[5];
                    System.Collections.Generic.IEnumerator<ScanMaster.Data.Shapes.DrillPoint> enumerator = drillShape.DrillPointList.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            ScanMaster.Data.Shapes.DrillPoint current = enumerator.Current;
                            // The point is treated as a row vector: x' = x*m11 + y*m21 + dx and y'
                            // = x*m12 + y*m22 + dy. This is the same mapping
                            // Matrix.TransformPoints uses.
                            float transformedX = current.X * m11 + current.Y * m21 + offsetX;
                            float transformedY = current.X * m12 + current.Y * m22 + offsetY;
                            float x = transformedX - center.X;
                            float y = transformedY - center.Y;
                            // Each point becomes a square 2.5 pixels on a side: 2.5 divided by the
                            // scale in world units. Its corner, not its centre, sits on the point.
                            graphics.FillRectangle(brush, x, y, 2.5f / System.Math.Max(scaleY, scaleX), 2.5f / System.Math.Max(scaleY, scaleX));
                        }
                    }
                    finally
                    {
                        if (enumerator != null)
                            enumerator.Dispose();
                    }
                    transformationMatrix.Dispose();
                }
            }
            else
            {
                // The segmentation error is adjusted for the shape's unit before curves are broken
                // into straight pieces. Only Line and Dot results are drawn; other result types
                // are passed over.
                System.Collections.Generic.IEnumerable<IxtadorShape> resultShapes = ShapeExploder.ExplodeShapes(shape, ExplodeOption.EXPLODE_ALL, true, ScanMaster.PropertyViewer.LaserPropertiesUtilityFunctions.GetSegmentationErrorBasedOnUnit(shape, segmentationError)).ResultShapes;
                System.Collections.Generic.IEnumerator<IxtadorShape> enumerator = resultShapes.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        IxtadorShape current = enumerator.Current;
                        if (current.ShapeType == IxtadorShapeType.Line)
                        {
                            IxtadorLine line = current as IxtadorLine;
                            PointF startPoint = ShapeImageUtil.ToRelativePoint(line.StartPoint, center);
                            PointF endPoint = ShapeImageUtil.ToRelativePoint(line.EndPoint, center);
                            if (line != null)
                            {
                                // Dash-patterned lines are drawn piece by piece with the settings'
                                // dash and space lengths, then the loop moves on so the solid line
                                // below is not also drawn.
                                if (line.PatternType == StrokePatternType.Dash)
                                {
                                    DashStrokeSettings lineStrokeSettings = line.LineStrokeSettings as DashStrokeSettings;
                                    ShapeImageUtil.DrawDashedLine(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y, lineStrokeSettings.DashDistance, lineStrokeSettings.SpaceDistance, graphics, pen);
                                    continue;
                                }
                            }
                            graphics.DrawLine(pen, startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
                        }
                        else if (current.ShapeType == IxtadorShapeType.Dot)
                        {
                            // A dot is drawn like a drill point: a square of 2.5 pixels with its
                            // corner at the dot.
                            IxtadorDot dot = current as IxtadorDot;
                            PointF dotPoint = ShapeImageUtil.ToRelativePoint(new IxtadorPoint(dot.X, dot.Y), center);
                            graphics.FillRectangle(brush, dotPoint.X, dotPoint.Y, 2.5f / System.Math.Max(scaleY, scaleX), 2.5f / System.Math.Max(scaleY, scaleX));
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                        enumerator.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws whole dash-plus-gap periods from the start point, then one last piece in the
        /// leftover length. For a length of 10, dash 3 and space 1, the period is 4. That gives 2
        /// dashes, over 0 to 3 and 4 to 7, with 2 left over.
        /// </summary>
        private static void DrawDashedLine(
          float startX,
          float startY,
          float endX,
          float endY,
          float dashLength,
          float spaceLength,
          System.Drawing.Graphics graphics,
          System.Drawing.Pen pen)
        {
            double length = System.Math.Sqrt((double)((endX - startX) * (endX - startX) + (endY - startY) * (endY - startY)));
            int dashCount = (int)(length / ((double)dashLength + (double)spaceLength));
            double remainder = length % ((double)dashLength + (double)spaceLength);
            // Offsets per dash and per period along the line direction, scaled from the unit
            // vector of the segment.
            double dashX = (double)dashLength * ((double)endX - (double)startX) / length;
            double dashY = (double)dashLength * ((double)endY - (double)startY) / length;
            double stepX = ((double)dashLength + (double)spaceLength) * ((double)endX - (double)startX) / length;
            double stepY = ((double)dashLength + (double)spaceLength) * ((double)endY - (double)startY) / length;
            for (int index = 0; index < dashCount; ++index)
            {
                float x1 = (float)((double)startX + (double)index * stepX);
                float y1 = (float)((double)startY + (double)index * stepY);
                float x2 = (float)((double)x1 + dashX);
                float y2 = (float)((double)y1 + dashY);
                graphics.DrawLine(pen, x1, y1, x2, y2);
            }
            // This value is the smallest positive single, so only an exactly zero remainder skips
            // the final piece. A zero-length line has a zero remainder and draws nothing.
            if (remainder <= 1.4012984643248171E-45)
                return;
            float x = (float)((double)startX + (double)dashCount * stepX);
            float y = (float)((double)startY + (double)dashCount * stepY);
            float lastX;
            float lastY;
            // If the leftover holds a whole dash, only a dash is drawn. For length 11.5 the
            // leftover is 3.5, so 8 to 11 is drawn. Otherwise the piece runs to the end point; for
            // length 10 that is 8 to 10.
            if (remainder >= (double)dashLength)
            {
                lastX = (float)((double)x + dashX);
                lastY = (float)((double)y + dashY);
            }
            else
            {
                lastX = endX;
                lastY = endY;
            }
            graphics.DrawLine(pen, x, y, lastX, lastY);
        }

        /// <summary>
        /// Pixels per document unit are resolution divided by CustomUnitsPerInch. For example, 300
        /// with a value of 0.5 gives 600.
        /// </summary>
        private static float GetPixelsPerUnit(float resolution, Ixtador.Framework.Unit unit)
        {
            float unitsPerInch = 1f / unit.CustomUnitsPerInch;
            return resolution * unitsPerInch;
        }

        /// <summary>
        /// Subtracts the bitmap centre, giving coordinates in the frame DrawShapes translates into
        /// place.
        /// </summary>
        private static PointF ToRelativePoint(IxtadorPoint point, IxtadorPoint center)
        {
            return new PointF(point.X - center.X, point.Y - center.Y);
        }

        /// <summary>
        /// Picks the corner from which the bitmap is drawn, and flips or rotates the bitmap itself
        /// to match, from the signs of width and height. Because RotateFlip changes the passed
        /// bitmap in place, the same bitmap is altered for the caller.
        /// </summary>
        private static IxtadorPoint GetImageOrigin(
          System.Drawing.Bitmap bitmap,
          float width,
          float height,
          float angle,
          IxtadorPoint location)
        {
            IxtadorPoint origin = new IxtadorPoint(location.X, location.Y);
            // With both sizes non-negative, only a vertical flip is needed to cancel the Y-up
            // transform, and drawing starts at the location.
            if (width >= 0f && height >= 0f)
            {
                bitmap.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipY);
            }
            else if (width < 0f && height >= 0f)
            {
                bitmap.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipY);
                // A negative width moves the start back by |width| along the rotated X direction,
                // from (location) to (location - |w|(cos a, sin a)).
                origin = new IxtadorPoint(location.X - System.Math.Abs(width) * (float)System.Math.Cos((double)angle), location.Y - System.Math.Abs(width) * (float)System.Math.Sin((double)angle));
            }
            else if (width >= 0f && height < 0f)
            {
                // A negative height needs no flip here, because the mirroring already cancels the
                // global flip. The start moves by |height| against the rotated Y direction, adding
                // (|h| sin a, -|h| cos a).
                origin = new IxtadorPoint(location.X + System.Math.Abs(height) * (float)System.Math.Sin((double)angle), location.Y - System.Math.Abs(height) * (float)System.Math.Cos((double)angle));
            }
            else if (width < 0f && height < 0f)
            {
                // With both negative, a 180-degree rotation equals flipping both axes. The start
                // moves back by the rotated (|w|, |h|) vector.
                bitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                float x = System.Math.Abs(width) * (float)System.Math.Cos((double)angle) - System.Math.Abs(height) * (float)System.Math.Sin((double)angle);
                float y = System.Math.Abs(width) * (float)System.Math.Sin((double)angle) + System.Math.Abs(height) * (float)System.Math.Cos((double)angle);
                origin = new IxtadorPoint(location.X - x, location.Y - y);
            }
            return origin;
        }

        /// <summary>
        /// Builds the image's outline as a polyline with corners (w, 0), (w, h), (0, h) and (0, 0),
        /// rotates it by the image angle and moves it to the image's location. It then returns the
        /// corner picked by the size signs, keeping the image's Z.
        /// </summary>
        private static Point3D GetImageLocation(IxtadorImage image)
        {
            IxtadorPolyline ixtadorPolyline = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
            ixtadorPolyline.Vertices.Add(new IxtadorPoint());
            ixtadorPolyline.Vertices.Add(new IxtadorPoint());
            ixtadorPolyline.Vertices.Add(new IxtadorPoint());
            ixtadorPolyline.Vertices.Add(new IxtadorPoint());
            // The fourth vertex is left at the origin. Only the first three are moved, since they
            // are the only ones the returns read.
            ixtadorPolyline.Vertices[0].Move((float)image.ImageWidth, 0.0f);
            ixtadorPolyline.Vertices[1].Move((float)image.ImageWidth, (float)image.ImageHeight);
            ixtadorPolyline.Vertices[2].Move(0.0f, (float)image.ImageHeight);
            ixtadorPolyline.Closed = true;
            ((IxtadorShape)ixtadorPolyline).Rotate(image.ImageAngle);
            ((IxtadorShape)ixtadorPolyline).Move(image.Location.X, image.Location.Y);
            // Negative width with positive height returns vertex 0; positive width with negative
            // height returns vertex 2.
            if ((double)image.ImageWidth < 0.0 && (double)image.ImageHeight > 0.0)
                return new Point3D((float)ixtadorPolyline.Vertices[0].X, (float)ixtadorPolyline.Vertices[0].Y, (float)image.Location.Z);
            if ((double)image.ImageWidth > 0.0 && (double)image.ImageHeight < 0.0)
                return new Point3D((float)ixtadorPolyline.Vertices[2].X, (float)ixtadorPolyline.Vertices[2].Y, (float)image.Location.Z);
            // When both sizes are negative, X is read from vertex 1 and Y from vertex 2. Any zero
            // size falls through to the image's own location.
            return (double)image.ImageWidth < 0.0 && (double)image.ImageHeight < 0.0 ? new Point3D((float)ixtadorPolyline.Vertices[1].X, (float)ixtadorPolyline.Vertices[2].Y, (float)image.Location.Z) : new Point3D((float)image.Location.X, (float)image.Location.Y, (float)image.Location.Z);
        }

        /// <summary>
        /// Holds the name to look for, so that Matches can be passed as a Func to Enumerable.First.
        /// </summary>
        private sealed class DocumentNameMatcher
        {
            public string documentName;

            public DocumentNameMatcher()
            {
            }

            internal bool Matches(ScanImage scanImage)
            {
                // Uses string equality, which is ordinal and case-sensitive, so names must match
                // exactly.
                return scanImage.DocumentName == this.documentName;
            }
        }
    }
}
