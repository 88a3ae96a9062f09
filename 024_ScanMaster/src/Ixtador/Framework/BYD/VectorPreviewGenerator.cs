/*
 * Turns a vector file into a blue line drawing on a bitmap of the size the caller asks for.
 * Generate stores that size in _width and _height, builds a GBK from the path and reverse flag,
 * subscribes OnReadCompleted to its event A and calls C. Stop runs first against any reader still
 * held. OnReadCompleted picks an outcome from the reader's context and document. On success,
 * CreatePreview shrinks oversized documents, records unit and size, and draws through CreateImage,
 * DrawDocument and DrawShape. On error it sets ErrorMessage and assigns null to PreviewImage; on
 * cancellation it leaves both unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Runtime.CompilerServices;
using Ixtador.Conversion.Files;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Util;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework;
using Ixtador.Conversion.Files.Readers;

namespace Ixtador.Framework.BYD {
    /// <summary>
    /// Builds a preview bitmap from a vector document that GBK reads in the background. Generate starts a
    /// read, and OnReadCompleted publishes the result through PreviewImage.
    /// </summary>
    internal sealed class VectorPreviewGenerator : IPreviewGenerator, IDisposable {
        /// <summary>
        /// Held from Generate until OnReadCompleted clears it, so Stop and Dispose reach the reader
        /// only while it is held.
        /// </summary>
        private GBK _fileReaderAsync;
        private Image _image;
        /// <summary>
        /// Set by Generate before the reader is created, and read later by CreatePreview as the
        /// bitmap size.
        /// </summary>
        private Int32 _width;
        private Int32 _height;
        private Boolean _disposed;
        private EventHandler _imageChanged;
        private String _errorMessage;
        /// <summary>
        /// Reset by every OnReadCompleted, and filled from the document only when CreatePreview
        /// runs, so failed or cancelled reads leave the defaults set at its start.
        /// </summary>
        private Unit _currentFileUnit;
        private Single _currentFileWidth;
        private Single _currentFileHeight;
        public VectorPreviewGenerator() {
        }
#region Public Methods
        public event EventHandler PreviewImageChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _imageChanged = (EventHandler)Delegate.Combine(_imageChanged, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _imageChanged = (EventHandler)Delegate.Remove(_imageChanged, value); }
        }
        public String ErrorMessage {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
        /// <summary>
        /// Every assignment raises PreviewImageChanged, including assignments of null on failure, so listeners must
        /// handle a null image.
        /// </summary>
        public Image PreviewImage {
            get { return _image; }
            set {
                _image = value;
                if(_imageChanged != null) {
                    _imageChanged(this, EventArgs.Empty); } } }
        public Unit CurrentFileUnit {
            get { return _currentFileUnit; }
            private set { _currentFileUnit = value; } }
        public Single CurrentFileWidth {
            get { return _currentFileWidth; }
            private set { _currentFileWidth = value; }
        }
        public Single CurrentFileHeight {
            get { return _currentFileHeight; }
            private set { _currentFileHeight = value; }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// 作成された分割シェイプツリーの分割シェイプを取得
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnReadCompleted(Object sender, EventArgs args) {
            var reader = sender as GBK;
            var succeeded = true;
            // These defaults stay in place whenever no preview is built, including cancellation.
            CurrentFileUnit = new Unit(UnitType.IU, 0.000001, Constants.DEFAULT_WAEVELENGTH);
            CurrentFileWidth = 0;
            CurrentFileHeight = 0;
            try {
                if(reader.FileReaderAsyncContext != null) {
                    if(reader.FileReaderAsyncContext.Error != null) {
                        // A FileReadingException keeps succeeded true, so its own message survives
                        // and is not replaced by the generic one below.
                        if(reader.FileReaderAsyncContext.Error is FileReadingException) {
                            ErrorMessage = (reader.FileReaderAsyncContext.Error as FileReadingException).Message;
                            PreviewImage = null;
                        } else {
                            // Clearing succeeded makes the check after the branches overwrite this
                            // message with MJJ.PreviewCreator_CouldNotCreatePreview.
                            succeeded = false;
                            ErrorMessage = reader.FileReaderAsyncContext.Error.Message;
                            PreviewImage = null;
                        }
                    } else if(reader.FileReaderAsyncContext.IsCanceled == false) {
                        if(reader.Document != null) {
                            CreatePreview(reader);
                        } else {
                            ErrorMessage = MJJ.PreviewCreator_CouldNotCreatePreview;
                            PreviewImage = null;
                        }
                    }
                } else {
                    // Without a context the document alone decides between a preview and the
                    // generic error.
                    if(reader.Document != null) {
                        CreatePreview(reader);
                    } else {
                        ErrorMessage = MJJ.PreviewCreator_CouldNotCreatePreview;
                        PreviewImage = null;
                    }
                }
                if(succeeded != true) {
                    ErrorMessage = MJJ.PreviewCreator_CouldNotCreatePreview;
                    PreviewImage = null;
                }
            } catch(Exception Ex) {
                // Prefers the inner exception's message when one exists, so wrapped failures,
                // including a zero or negative size rejected by the Bitmap constructor, report the
                // underlying cause.
                ErrorMessage = (Ex.InnerException ?? Ex).Message;
                PreviewImage = null;
            }
            // The reader reference is dropped here, so a later Stop() has nothing to stop.
            _fileReaderAsync = null;
        }
        /// <summary>
        /// 指定されたファイルリーダーのドキュメントからプレビュー画像を作成する
        /// </summary>
        /// <param name="reader">読み込みが完了したファイルリーダー</param>
        private void CreatePreview(GBK reader) {
            IxtadorRectangle bounds = reader.Document.DocumentBoundingBox; // ドキュメント外形矩形（座標補正なし）
            var size = Math.Max(bounds.Width, bounds.Height);
            // Only documents whose larger side exceeds MAXIMUM_CONVERSION_PLAY_SIZE are scaled, by
            // FLOAT_CONST_15_15 divided by that side.
            if(size > Constants.MAXIMUM_CONVERSION_PLAY_SIZE) {
#pragma warning disable
                size = size == 0 ? MathConstants.DOUBLE_CONST_0000000_999999 : size;
#pragma warning restore
                var scale = MathConstants.FLOAT_CONST_15_15 / size;
                ShapeUtil.Scale(reader.Document.CreateEnumerable(), scale);
            }

            // Cleared before drawing so that a message DrawDocument sets for missing bounds is
            // kept.
            ErrorMessage = String.Empty;

            CurrentFileUnit = reader.Document.Units;
            // The bounding box is read again after any scaling, so the reported width and height
            // describe the shapes as drawn.
            IxtadorRectangle scaledBounds = reader.Document.DocumentBoundingBox;
            CurrentFileWidth = (Single)scaledBounds.Width;
            CurrentFileHeight = (Single)scaledBounds.Height;

            PreviewImage = CreateImage(reader.Document, _width, _height);
        }
        /// <summary>
        /// The bitmap size comes from the width and height passed to Generate. The caller owns the
        /// returned image.
        /// </summary>
        private Image CreateImage(ShapeDocument document, Int32 width, Int32 height) {
            // The Graphics is disposed after drawing while the bitmap is returned.
            var bitmap = new Bitmap(width, height);
            var graphics = Graphics.FromImage(bitmap);
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.InterpolationMode = InterpolationMode.Bicubic;
            graphics.CompositingQuality = CompositingQuality.HighQuality;

            DrawDocument(bitmap, graphics, document);

            graphics.Dispose();
            return bitmap;
        }
        private void DrawDocument(Bitmap bitmap, Graphics graphics, ShapeDocument document) {
            var units = document.Units;
            var unitType = units.UnitType;
            var bounds = document.DocumentBoundingBox;
            if(bounds != null) {
#pragma warning disable
                var size = Math.Max(bounds.Width, bounds.Height) * MathConstants.DOUBLE_CONST_0978_1000 / MathConstants.DOUBLE_CONST_10000000000_0000;
                var center = new IxtadorPoint((bounds.UpperRightPoint.X + bounds.LowerLeftPoint.X) / MathConstants.DOUBLE_CONST_2,
                    (bounds.UpperRightPoint.Y + bounds.LowerLeftPoint.Y) / MathConstants.DOUBLE_CONST_2);
#pragma warning restore
                // A zero extent falls back to 10000 so the divisions below never divide by zero.
                size = size == 0 ? 10000 : size;
                // The negative Y scale flips the drawing so the document's upward Y points up in
                // the image.
                Single scaleX = (Single)(bitmap.Width / size),
                    scaleY = (Single)(bitmap.Height / size) * -1;
                graphics.ScaleTransform(scaleX, scaleY);
                // TranslateTransform prepends by default, so shapes already centred on the offset
                // land mid-bitmap. With a 200 by 100 bitmap and size 50, scaleX is 4, scaleY is
                // -2, and the centre point goes to (25·4, −25·−2) = (100, 50).
                graphics.TranslateTransform((Single)size / 2.0f, (Single)size / -2.0f);

                // Because scaleY is negative, Math.Max picks scaleX, and the pen becomes 1.5
                // device pixels wide horizontally; with scaleX 4 it is 0.375 document units.
                var pen = new Pen(Color.Blue, 1.5f / (Single)Math.Max(scaleY, scaleX));
                var brush = new SolidBrush(Color.Blue);
                // Layers flagged ShouldPlotLabel or Invisible are skipped, as are shapes flagged
                // Grayed or Invisible.
                foreach(var layer in document.LayerList) {
                    //レイヤーフラグの以下の判定はSFXファイル形式の定義にもあるが、
                    //ブラックホールの生成の際に使われているフラグなのでこのフラグを持つレイヤーは存在していないと思われる。
                    //スキャンスタジオ4ではプレビューから取り除いて表示している。
                    if((layer.LayerFlag & LayerFlags.ShouldPlotLabel) > 0) continue;

                    if((layer.LayerFlag & LayerFlags.Invisible) > 0) continue;
                    foreach(var shape in layer.ShapeList) {
                        if((shape.ShapeFlag & ShapeFlags.Grayed) > 0) continue;
                        if((shape.ShapeFlag & ShapeFlags.Invisible) > 0) continue;
                        // The dot size uses the same Math.Max as the pen, so a dot spans about 2
                        // pixels horizontally.
                        DrawShape(shape, graphics, pen, brush, center, 2.0f / Math.Max(scaleX, scaleY), unitType);
                    }
                }

                brush.Dispose();
                pen.Dispose();
            } else {
                // When bounds are null nothing is drawn, and the blank bitmap is still returned
                // and published by CreatePreview.
                ErrorMessage = MJJ.PreviewCreator_BoundaryNullOrZero;
            }
        }
        private static void DrawShape(IxtadorShape shape, Graphics graphics, Pen pen, Brush brush, IxtadorPoint offset, Single dotSize, UnitType unitType) {
            var shapeType = shape.ShapeType;
            switch(shapeType) {
                case IxtadorShapeType.Polyline: {
                        var polyline = shape as IxtadorPolyline;
                        var points = new List<PointF>();
                        foreach(var vertex in polyline.Vertices) {
                            points.Add(ToPointF((Single)vertex.X, (Single)vertex.Y, offset));
                        }

                        // Closed polylines repeat the first vertex so DrawLines also draws the
                        // closing edge.
                        if(polyline.Closed) {
                            points.Add(ToPointF(polyline.Vertices[0], offset));
                        }

                        if(points.Count > 0) {
                            var pointArray = new PointF[points.Count];
                            points.CopyTo(pointArray);
                            graphics.DrawLines(pen, pointArray);
                        }
                    }
                    break;
                case IxtadorShapeType.Line: {
                        var line = shape as IxtadorLine;
                        var start = ToPointF(line.StartPoint, offset);
                        var end = ToPointF(line.EndPoint, offset);
                        graphics.DrawLine(pen, start.X, start.Y, end.X, end.Y);
                    }
                    break;
                case IxtadorShapeType.Dot: {
                        var dot = shape as IxtadorDot;
                        var position = ToPointF((Single)dot.X, (Single)dot.Y, offset);
                        graphics.FillRectangle(brush, position.X, position.Y, dotSize, dotSize);
                    }
                    break;
                default: {
                        // Any other shape type is split with ShapeExploder using
                        // ExplodeOption.OnlyExplodeArc and a tolerance tied to the document's unit
                        // type. Each resulting shape is drawn by recursing into this method.
                        var segmentationError = LaserPropertyUtil.GetSegmentationErrorBasedOnUnit(unitType);
                        foreach(var exploded in ShapeExploder.ExplodeShapes(shape, ExplodeOption.OnlyExplodeArc, false, segmentationError).ResultShapes) {
                            DrawShape(exploded, graphics, pen, brush, offset, dotSize, unitType);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Subtracts in double and then converts, whereas the Single overload converts the offset
        /// before subtracting, so for large coordinates the two can round slightly differently.
        /// </summary>
        private static PointF ToPointF(IxtadorPoint point, IxtadorPoint offset) {
            return new PointF(
                (Single)(point.X - offset.X),
                (Single)(point.Y - offset.Y));
        }
        private static PointF ToPointF(Single x, Single y, IxtadorPoint offset) {
            return new PointF(
                (Single)x - (Single)offset.X,
                (Single)y - (Single)offset.Y);
        }
#endregion
        public void Stop() {
            // Does nothing when no reader is held, for example after OnReadCompleted has cleared
            // it.
            if(_fileReaderAsync != null) {
                _fileReaderAsync.E();
            }
        }
        /// <summary>
        /// The reverse flag goes only to the GBK constructor and is not used in drawing.
        /// </summary>
        public void Generate(String filePath, Int32 width, Int32 height, Boolean reverse) {
            Stop();
            this._width = width;
            this._height = height;
            _fileReaderAsync = new GBK(filePath, true, true, reverse);
            // The handler is attached before C is called.
            _fileReaderAsync.A += new EventHandler(OnReadCompleted);
            _fileReaderAsync.C();
        }
        public void Dispose() {
            if(_disposed != true) {
                // Only the reader is disposed here; the current PreviewImage is left as it is.
                if(_fileReaderAsync != null) {
                    _fileReaderAsync.Dispose();
                }
            }
            _disposed = true;
            GC.SuppressFinalize(this);
        }
    }
}
