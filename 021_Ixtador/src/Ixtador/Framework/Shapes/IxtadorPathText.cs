/*
 * Keeps a piece of text laid out along another shape (a line, polyline, path, elliptical arc or
 * Bezier path) and serializes it in a versioned binary layout. Most properties are plain stores.
 * The setters for the start offset, spacing, line spacing, line style, em size and horizontal
 * align mark a cached layout as stale. The cached layout is an integer array built by
 * PictTextUtil.ByteStreamToPictFormat, together with its bounding corners. It is rebuilt only when
 * UpdateLoadedData runs while stale, which GetLoadedData, the corner properties and OutlineShapes
 * all trigger. A forward transformation matrix and its inverse are kept as a pair through the
 * TransformationMatrix setter. Serialize and Deserialize must write and read the same fields in
 * the same order for each version.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// パス文字列を表す形状クラスです。
    /// </summary>
    public class IxtadorPathText : IxtadorShape, IBinarySerializable
    {
        /// <summary>
        /// The shape the text runs along, or null when the text has no path. GetPathFromBasicShape
        /// reads its type without a null check, so callers test IsPathTextShapeNull first.
        /// </summary>
        private IxtadorShape pathShape;
        private string text;
        private float textAngle;
        private float scaleX;
        private float scaleY;
        private float italicAngle;
        private PathTextAlign textAlign;
        private bool pathTextDeform;
        private bool pathTextReverse;
        private float pathTextSpace;
        private PathTextDirection textDirection;
        private float startOffset;
        private TextHorizontalAlign horizontalAlign;
        private float lineSpace;
        private TextLineSpaceStyle lineSpaceStyle;
        /// <summary>
        /// The cached layout from the text converter. It is valid only while isLoadedDataDirty is
        /// false, and it stays null until the first UpdateLoadedData.
        /// </summary>
        private int[] loadedData;
        private bool isLoadedDataDirty;
        /// <summary>
        /// lowerLeft and upperRight are overwritten by each layout rebuild, and both become null
        /// when LogoUtil.Boundary reports no bounds for the layout.
        /// </summary>
        private IxtadorPoint lowerLeft;
        private IxtadorPoint upperRight;
        /// <summary>
        /// transformationMatrix and inverseTransformationMatrix are meant to stay a matched pair.
        /// Only the TransformationMatrix setter and the constructor assign the inverse.
        /// </summary>
        private Matrix transformationMatrix;
        private bool associativity;
        private Matrix inverseTransformationMatrix;
        private MarkingOrder markingOrder;
        private TtfConversionMode textDataConversionMode;

        /// <summary>
        /// <see cref="IxtadorPathText"/>クラスのインスタンスを初期化します。
        /// </summary>
        public IxtadorPathText()
        {
            Manipulator = new PathTextManipulator();
            Text = String.Empty;
            Path = null;
            // This clear does not last. The LineSpace and LineSpaceStyle setters below call
            // HandleValueChanged, so a new instance ends construction marked stale and its first
            // read builds a layout.
            isLoadedDataDirty = false;
            scaleX = 1.0f;
            scaleY = 1.0f;
            textAlign = PathTextAlign.Left;
            lowerLeft = new IxtadorPoint();
            upperRight = new IxtadorPoint();
            // Going through the property also computes an inverse. The next line then replaces
            // that inverse with a separate identity matrix, which has the same values.
            TransformationMatrix = new Matrix();
            InverseTransformationMatrix = new Matrix();
            SetReferencePointStyle(ReferencePositionStyle.Automatic, false);
            MarkingOrder = MarkingOrder.Order1;
            TextDataConversionMode = TtfConversionMode.GlyphContour;
            HorizontalAlign = TextHorizontalAlign.Left;
            LineSpace = 0;
            LineSpaceStyle = TextLineSpaceStyle.HalfSpace;
        }

        #region public プロパティ

        /// <summary>
        /// パス形状オブジェクトを取得または設定します。
        /// </summary>
        /// <value>
        /// パス形状オブジェクト。パス形状オブジェクトがない場合は、
        /// <see langword="null"/>を設定します。
        /// </value>
        public IxtadorShape Path
        {
            get { return this.pathShape; }
            set { this.pathShape = value; }
        }

        /// <summary>
        /// <see cref="IxtadorPathText"/>のインスタンスを表す列挙値を取得します。
        /// </summary>
        /// <value>
        /// <see cref="IxtadorPathText"/>のインスタンスを表す列挙値
        /// </value>
        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.PathText; }
        }

        /// <summary>
        /// パス文字列形状が持つ文字列を取得または設定します。
        /// </summary>
        /// <value>
        /// パス文字列形状が持つ文字列。指定可能な値は画像PCTファイルのテキスト形状で扱える範囲の文字列です。
        /// <para>
        /// 文字列の中に<see langword='char.MinValue'/>（<see langword=''\0''/>）の
        /// 文字が含まれていた場合は、文字列が分割され、以降の文字列は無視されます。
        /// </para>
        /// </value>
        public string Text
        {
            get { return this.text; }
            // Unlike StartOffset or PathTextSpace, setting the text does not mark the layout
            // stale. The same holds for the angle, scale, align, direction, deform and reverse
            // setters. After changing any of these, call ReCompute, Update or
            // InvalidateLoadedData, or the bounds and loaded data keep describing the old layout.
            set { this.text = value; }
        }

        /// <summary>
        /// パス上の文字列の描画角度を表す<see cref="Single"/>値を取得または設定します。
        /// </summary>
        /// <value>
        /// 文字列の角度（0度から360度の増加角度, 単位:度）を表す<see cref="Single"/>値
        /// </value>
        public float TextAngle
        {
            get { return this.textAngle; }
            set { this.textAngle = value; }
        }

        /// <summary>
        /// パス上の文字列X方向の描画比率を表す<see cref="Single"/>値を取得または設定します。
        /// </summary>
        /// <value>
        /// パス上の文字列X方向の描画比率を表す<see cref="Single"/>値
        /// </value>
        public float ScaleX
        {
            get { return this.scaleX; }
            set { this.scaleX = value; }
        }

        /// <summary>
        /// パス上の文字列Y方向の描画比率を表す<see cref="Single"/>値を取得または設定します。
        /// </summary>
        /// <value>
        /// パス上の文字列Y方向の描画比率を表す<see cref="Single"/>値
        /// </value>
        public float ScaleY
        {
            get { return this.scaleY; }
            set { this.scaleY = value; }
        }

        /// <summary>
        /// パス上の文字列の描画方法を取得または設定します。
        /// </summary>
        /// <value>
        /// パス上の文字列の描画方法を表す<see cref="PathTextAlign "/>値のいずれか
        /// </value>
        public PathTextAlign TextAlign
        {
            get { return this.textAlign; }
            set { this.textAlign = value; }
        }

        /// <summary>
        /// パス上の文字列の回転方向を取得または設定します。
        /// </summary>
        /// <value>
        /// パス上の文字列の回転方向を表す<see cref="PathTextDirection"/>値のいずれか
        /// </value>
        public PathTextDirection TextDirection
        {
            get { return this.textDirection; }
            set { this.textDirection = value; }
        }

        /// <summary>
        /// パス上の文字列の描画方法を表す<see cref="Boolean"/>値
        /// </summary>
        public bool PathTextDeform
        {
            get { return this.pathTextDeform; }
            set { this.pathTextDeform = value; }
        }

        /// <summary>
        /// パス上の文字列の描画方向反転を表す<see cref="Boolean"/>値を取得または設定します。
        /// </summary>
        /// <value>
        /// パス上の文字列の描画方向反転を表す<see cref="Boolean"/>値
        /// </value>
        public bool PathTextReverse
        {
            get { return this.pathTextReverse; }
            set { this.pathTextReverse = value; }
        }

        /// <summary>
        /// パス上の文字列の開始位置のオフセット量を表す<see cref="Single"/>値を取得または設定します。
        /// </summary>
        /// <value>
        /// パス上の文字列の開始位置のオフセット量を表す<see cref="Single"/>値（単位:文字高さに対する比率）
        /// </value>
        public float StartOffset
        {
            get { return this.startOffset; }
            set
            {
                this.startOffset = value;
                // Marks the cached layout stale so the next bounds or data read lays the text out
                // again with the new offset.
                this.HandleValueChanged();
            }
        }

        /// <summary>
        /// パス文字列形状の文字塗りのないサイズ（余白サイズ）を表す<see cref="Single"/>値を取得または設定します。
        /// </summary>
        /// <value>
        /// パス文字列形状の文字塗りのないサイズ（余白サイズ）を表す<see cref="Single"/>値（単位:文字高さに対する比率）
        /// </value>
        public float PathTextSpace
        {
            get { return this.pathTextSpace; }
            set
            {
                this.pathTextSpace = value;
                this.HandleValueChanged();
            }
        }

        /// <summary>
        /// パス文字列を囲む外接矩形の左下座標を取得します。
        /// </summary>
        /// <value>
        /// パス文字列を囲む外接矩形の左下座標を表す<see cref="IxtadorPoint"/>オブジェクトを表す<see cref="IxtadorPointReadOnly" />オブジェクト
        /// </value>
        public IxtadorPointReadOnly CbnLowerLeft
        {
            get
            {
                // The layout is refreshed before the corner is read, so the result always reflects
                // the current settings. A null return means the last layout produced no bounds.
                this.UpdateLoadedData();
                if (this.lowerLeft != null)
                    return this.lowerLeft.ToReadOnly();
                return null;
            }
        }

        /// <summary>
        /// パス文字列を囲む外接矩形の⼤右座標を取得します。
        /// </summary>
        /// <value>
        /// パス文字列を囲む外接矩形の⼤右座標を表す<see cref="IxtadorPoint"/>オブジェクトを表す<see cref="IxtadorPointReadOnly" />オブジェクト
        /// </value>
        public IxtadorPointReadOnly CbnUpperRight
        {
            get
            {
                this.UpdateLoadedData();
                if (this.upperRight != null)
                    return this.upperRight.ToReadOnly();
                return null;
            }
        }

        /// <summary>
        /// 文字列の文字傾斜角度を表す<see cref="Single"/>値を取得または設定します。
        /// </summary>
        /// <value>
        /// 文字列の文字傾斜角度を表す<see cref="Single"/>値（単位:度）
        /// </value>
        public float ItalicAngle
        {
            get { return this.italicAngle; }
            set { this.italicAngle = value; }
        }

        /// <summary>
        /// 連想性を表す<see cref="Boolean"/>値を取得または設定します。
        /// </summary>
        /// <value>
        /// 連想性を表す<see cref="Boolean"/>値
        /// </value>
        public bool Associativity
        {
            get { return this.associativity; }
            set { this.associativity = value; }
        }

        /// <summary>
        /// 変形情報を表す変換行列を取得または設定します。
        /// </summary>
        /// <value>
        /// 変形情報を表す変換行列を表す<see cref="Matrix"/>オブジェクト
        /// </value>
        public Matrix TransformationMatrix
        {
            get { return this.transformationMatrix; }
            set
            {
                // The caller's matrix object is stored, not copied, and it must not be null. The
                // inverse is computed from a clone, so the stored matrix keeps its values. If the
                // stored matrix is later changed in place, the inverse is not refreshed; assigning
                // a matrix again re-derives it.
                this.transformationMatrix = value;
                Matrix inverseMatrix = this.transformationMatrix.Clone();
                inverseMatrix.Invert();
                this.InverseTransformationMatrix = inverseMatrix;
            }
        }

        /// <summary>
        /// 逆変換情報を表す変換行列を取得または設定します。
        /// </summary>
        /// <value>
        /// 変形情報を表す変換行列を表す<see cref="Matrix"/>オブジェクト
        /// </value>
        public Matrix InverseTransformationMatrix
        {
            get { return this.inverseTransformationMatrix; }
            private set { this.inverseTransformationMatrix = value; }
        }

        /// <summary>
        /// マーキング順序を表す列挙値を取得または設定します。
        /// </summary>
        /// <value>
        /// マーキング順序を表す<see cref="MarkingOrder"/>列挙値
        /// </value>
        public MarkingOrder MarkingOrder
        {
            get { return this.markingOrder; }
            set { this.markingOrder = value; }
        }

        /// <summary>
        /// パス文字列の文字列分解モードを表す列挙値を取得または設定します。
        /// </summary>
        /// <value>
        /// パス文字列の文字列分解モードを表す<see cref="TtfConversionMode" />列挙値
        /// </value>
        public TtfConversionMode TextDataConversionMode
        {
            get { return this.textDataConversionMode; }
            set { this.textDataConversionMode = value; }
        }

        /// <summary>
        /// パス文字列の揃えの方向（水平方向）を表す列挙値を取得または設定します。
        /// </summary>
        /// <value>
        /// パス文字列の揃えの方向（水平方向）を表す<see cref="TextHorizontalAlign" />列挙値
        /// </value>
        public TextHorizontalAlign HorizontalAlign
        {
            get { return this.horizontalAlign; }
            set
            {
                // Only a real change marks the layout stale. Assigning the same value, as
                // Deserialize may do, leaves a valid cache untouched.
                if (this.horizontalAlign != value)
                {
                    this.horizontalAlign = value;
                    this.HandleValueChanged();
                }
            }
        }

        /// <summary>
        /// パス文字列の改行スタイルを表す列挙値を取得または設定します。
        /// </summary>
        /// <value>
        /// パス文字列の改行スタイルを表す<see cref="TextLineSpaceStyle" />列挙値
        /// </value>
        public TextLineSpaceStyle LineSpaceStyle
        {
            get { return this.lineSpaceStyle; }
            set
            {
                this.lineSpaceStyle = value;
                this.HandleValueChanged();
            }
        }

        /// <summary>
        /// パス文字列の改行幅を表す<see cref="float"/>値を取得または設定します。
        /// </summary>
        /// <value>
        /// パス文字列の改行幅を表す<see cref="float"/>値（単位: 文字高さに対する比率）
        /// </value>
        public float LineSpace
        {
            get { return this.lineSpace; }
            set
            {
                this.lineSpace = value;
                this.HandleValueChanged();
            }
        }

        #endregion

        #region members the manipulators use

        /// <summary>
        /// The path text under the names the path text manipulator gives it: the text has no
        /// shape to lay out when it has no path; recomputing marks the layout stale, so the next
        /// read lays it out again; the laid-out text is placed by TransformationMatrix (handed out
        /// as a copy the caller disposes) and the inverse takes drawing points into the text's
        /// own space; the oblique angle is the italic angle; the scales are ScaleX and ScaleY in
        /// units of the text engine's integer scale; the bounds are the layout's.
        /// </summary>
        public bool IsPathTextShapeNull() { return Path == null; }
        /// <summary>
        /// Recomputing here only marks the cache stale. The actual layout happens lazily on the
        /// next read of the bounds, the loaded data or OutlineShapes.
        /// </summary>
        public void ReCompute() { InvalidateLoadedData(); }
        /// <summary>
        /// A new clone is returned on each call, so the caller owns it and may change or dispose it
        /// without touching this shape's matrix.
        /// </summary>
        public Matrix ShapeMatrixTransformWithoutOwner() { return TransformationMatrix.Clone(); }
        /// <summary>
        /// This returns the inverse matrix, not the forward one, so it maps drawing coordinates
        /// into the text's own space.
        /// </summary>
        public Matrix Transformation { get { return InverseTransformationMatrix; } }
        public float ObliqueAngle { get { return ItalicAngle; } set { ItalicAngle = value; } }
        public float HorizontalScale { get { return ScaleX; } }
        public float VerticalScale { get { return ScaleY; } }
        /// <summary>
        /// This is the same static integer scale from the native text methods for every instance.
        /// HorizontalScale and VerticalScale are expressed in its units.
        /// </summary>
        public static float ScaleBase { get { return Native.TextNativeMethods.IntegerScale; } }
        public float LineSpacing { get { return LineSpace; } set { LineSpace = value; } }
        public float LetterSpacing { get { return PathTextSpace; } set { PathTextSpace = value; } }
        public IxtadorPointReadOnly LowerLeftBoundaryCorner { get { return CbnLowerLeft; } }
        public IxtadorPointReadOnly UpperRightBoundaryCorner { get { return CbnUpperRight; } }

        /// <summary>
        /// The em size the manipulator scales: the vertical scale the layout gives the glyphs
        /// (ScaleY, which multiplies the heights the text's own rtf gives).
        /// </summary>
        public float FontEmSize { get { return ScaleY; } set { ScaleY = value; HandleValueChanged(); } }

        /// <summary>
        /// The path text as its undo commands name it: whether it follows a live path (its
        /// associativity), the shape it runs along (its path), its type, and updating it, which
        /// marks its layout stale; the flag the commands clear is held as it is set.
        /// </summary>
        public bool IsSelected { get { return Associativity; } set { Associativity = value; } }
        /// <summary>
        /// Assigning the path here, as with Path itself, does not mark the layout stale.
        /// </summary>
        public IxtadorShape ReferenceCell { get { return Path; } set { Path = value; } }
        public IxtadorShapeType GetShapeType() { return ShapeType; }
        public void Update() { InvalidateLoadedData(); }
        public void InvalidateMyRenderableComponent() { InvalidateLoadedData(); }
        public static bool EnableForcePathtextallentireUpdating { get; set; }

        #endregion

        /// <summary>
        /// パス形状オブジェクトを<see cref="IxtadorPath"/>オブジェクトとして取得します。
        /// </summary>
        /// <param name="resultPath">生成した<see cref="IxtadorPath"/>オブジェクト</param>
        /// <returns>パス形状情報取得の成否</returns>
        private bool GetPathFromBasicShape(ref IxtadorPath resultPath)
        {
            bool validGet = false;
            // Path must be non-null here. A shape type not listed below leaves resultPath as
            // passed in and returns false.
            IxtadorShapeType shapeType = this.pathShape.ShapeType;
            switch (shapeType)
            {
                // 基本図形に直線が指定されている場合
                case IxtadorShapeType.Line:
                    validGet = ConvertToPath((IxtadorLine)this.pathShape, ref resultPath);
                    break;

                // 基本図形にポリラインが指定されている場合
                case IxtadorShapeType.Polyline:
                    validGet = ConvertToPath((IxtadorPolyline)this.pathShape, ref resultPath);
                    break;

                // 基本図形にパスが指定されている場合
                case IxtadorShapeType.Path:
                    // For a path, success means the source path is closed. The clone lets the
                    // caller reopen or edit the result without changing the shape the text
                    // follows.
                    validGet = ((IxtadorPath)this.pathShape).Closed;
                    resultPath = (IxtadorPath)this.pathShape.Clone();
                    break;

                // 基本図形に楕円弧が指定されている場合
                case IxtadorShapeType.EllipticalArc:
                    validGet = ConvertToPath((IxtadorEllipticalArc)this.pathShape, ref resultPath);
                    break;

                // 基本図形にベジエパスが指定されている場合
                case IxtadorShapeType.BezierPath:
                    validGet = ConvertToPath((IxtadorBezierPath)this.pathShape, ref resultPath);
                    break;
            }
            return validGet;
        }

        /// <summary>
        /// 直線で構成されたパスを<see cref="IxtadorPath"/>オブジェクトとして取得します。
        /// </summary>
        /// <param name="line">構成情報を持つ<see cref="IxtadorLine"/></param>
        /// <param name="resultPath">生成した<see cref="IxtadorPath"/>オブジェクト</param>
        private static bool ConvertToPath(IxtadorLine line, ref IxtadorPath resultPath)
        {
            bool validGet = true;
            // A line becomes a path whose start point and single two-point polyline subpath both
            // begin at the line's start. This case always reports success.
            resultPath = (IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.Path);
            resultPath.StartPoint = new IxtadorPoint(line.StartPoint);
            List<IxtadorPoint> points = new List<IxtadorPoint>();
            points.Add(new IxtadorPoint(line.StartPoint));
            points.Add(new IxtadorPoint(line.EndPoint));
            resultPath.SubpathList.Add(new PolylineSubpath(points));
            return validGet;
        }

        /// <summary>
        /// ポリラインをGsiPathクラスの形状として変換した形状情報を取得します。
        /// </summary>
        /// <param name="polyline">ポリライン情報</param>
        /// <param name="resultPath">変換したパス情報</param>
        /// <returns>ポリライン形状情報取得の成否</returns>
        private static bool ConvertToPath(IxtadorPolyline polyline, ref IxtadorPath resultPath)
        {
            // The result reports whether the polyline is closed. With one vertex or none,
            // resultPath is left unchanged even when the result is true, so callers must also
            // check resultPath for null.
            bool validGet = polyline.IsClosed;
            if (polyline.Vertices.Count > 1)
            {
                resultPath = (IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.Path);

                List<IxtadorPoint> points = IxtadorPoint.CloneList(polyline.Vertices);
                if (polyline.IsClosed)
                {
                    // A closed polyline is turned into an explicit ring by repeating the first
                    // vertex. For example, a closed triangle A, B, C becomes the points A, B, C,
                    // A.
                    points.Add(new IxtadorPoint(polyline.Vertices[0]));
                }
                resultPath.StartPoint = new IxtadorPoint(polyline.Vertices[0]);
                resultPath.SubpathList.Add(new PolylineSubpath(points));
            }
            return validGet;
        }

        /// <summary>
        /// 楕円弧をGsiPathクラスの形状として変換した形状情報を取得します。
        /// </summary>
        /// <param name="ellipticalArc">楕円弧情報</param>
        /// <param name="resultPath">変換したパス情報</param>
        /// <returns>楕円弧形状情報取得の成否</returns>
        private static bool ConvertToPath(IxtadorEllipticalArc ellipticalArc, ref IxtadorPath resultPath)
        {
            bool validGet = false;
            // Arcs whose manipulator is a circle or an ellipse take the closed conversion, which
            // appends a closing point. Every other arc is converted as an open run of points.
            if (ellipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle
                || ellipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
            {
                validGet = ConvertClosedArcToPath(ellipticalArc, ref resultPath);
            }
            else
            {
                validGet = ConvertOpenArcToPath(ellipticalArc, ref resultPath);
            }
            return validGet;
        }

        /// <summary>
        /// ベジエパスをGsiPathクラスの形状として変換した形状情報を取得します。
        /// </summary>
        /// <param name="bezierPath">ベジエパス情報</param>
        /// <param name="resultPath">変換したパス情報</param>
        /// <returns>ベジエパス形状情報取得の成否</returns>
        private static bool ConvertToPath(IxtadorBezierPath bezierPath, ref IxtadorPath resultPath)
        {
            // Closure is tested before the point count is checked, so the Bezier path needs at
            // least one point or IsClosedBezierPath fails on index 0.
            bool validGet = IsClosedBezierPath(bezierPath);
            float availableError = 20.0f;
            if (bezierPath.Points.Count > 1)
            {
                // The curve is flattened with a tolerance of 20.0. Only the polyline pieces of the
                // result are kept, and their vertices are joined in result order into one point
                // list.
                ShapeExplodeResult explodedShapes = ShapeExploder.ExplodeShapes(bezierPath, ExplodeOption.PreserveLine, false, availableError);
                List<IxtadorPoint> points = new List<IxtadorPoint>();
                for (int i = 0; i < explodedShapes.ResultShapes.Count; i++)
                {
                    if (explodedShapes.ResultShapes[i].ShapeType == IxtadorShapeType.Polyline)
                    {
                        points.AddRange(((IxtadorPolyline)explodedShapes.ResultShapes[i]).Vertices);
                    }
                }
                if (points.Count > 1)
                {
                    if (validGet)
                    {
                        // When the first and last Bezier points coincide, the first flattened
                        // point is appended to close the ring explicitly.
                        points.Add(new IxtadorPoint(points[0]));
                    }

                    resultPath = (IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    resultPath.StartPoint = new IxtadorPoint(points[0]);
                    resultPath.SubpathList.Add(new PolylineSubpath(points));
                }
            }
            return validGet;
        }

        /// <summary>
        /// 楕円弧をGsiPathクラスの形状として変換した形状情報を取得します。
        /// </summary>
        /// <param name="ellipticalArc">楕円弧情報</param>
        /// <param name="resultPath">変換したパス情報</param>
        /// <returns>楕円弧形状情報取得の成否</returns>
        private static bool ConvertClosedArcToPath(IxtadorEllipticalArc ellipticalArc, ref IxtadorPath resultPath)
        {
            bool validGet = false;
            float availableError = 20.0f;
            // A sweep of exactly 360 skips conversion, so resultPath is left as passed in.
            if (ellipticalArc.SweepAngle != 360.0f)
            {
                ShapeExplodeResult explodedShapes = ShapeExploder.ExplodeShapes(ellipticalArc, ExplodeOption.PreserveLine, false, availableError);
                List<IxtadorPoint> points = new List<IxtadorPoint>();
                for (int i = 0; i < explodedShapes.ResultShapes.Count; i++)
                {
                    if (explodedShapes.ResultShapes[i].ShapeType == IxtadorShapeType.Polyline)
                    {
                        points.AddRange(((IxtadorPolyline)explodedShapes.ResultShapes[i]).Vertices);
                    }
                }
                if (points.Count > 1)
                {
                    // The first flattened point is appended so the arc's points form a ring.
                    points.Add(new IxtadorPoint(points[0]));
                    resultPath = (IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    resultPath.StartPoint = new IxtadorPoint(points[0]);
                    resultPath.SubpathList.Add(new PolylineSubpath(points));
                }
            }
            // validGet is never set after its initial false, so this method returns false in every
            // case. FindPathShapeAsIxtadorPathShapeType therefore leaves the Closed flag of an
            // arc's path as the factory created it.
            return validGet;
        }

        private static bool ConvertOpenArcToPath(IxtadorEllipticalArc ellipticalArc, ref IxtadorPath resultPath)
        {
            bool validGet = false;
            float availableError = 20.0f;
            // As in the closed case, a sweep of exactly 360 produces no path. No closing point is
            // added, and the result is false in every case.
            if (ellipticalArc.SweepAngle != 360.0f)
            {
                ShapeExplodeResult explodedShapes = ShapeExploder.ExplodeShapes(ellipticalArc, ExplodeOption.PreserveLine, false, availableError);
                List<IxtadorPoint> points = new List<IxtadorPoint>();
                for (int i = 0; i < explodedShapes.ResultShapes.Count; i++)
                {
                    if (explodedShapes.ResultShapes[i].ShapeType == IxtadorShapeType.Polyline)
                    {
                        points.AddRange(((IxtadorPolyline)explodedShapes.ResultShapes[i]).Vertices);
                    }
                }
                if (points.Count > 1)
                {
                    resultPath = (IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    resultPath.StartPoint = new IxtadorPoint(points[0]);
                    resultPath.SubpathList.Add(new PolylineSubpath(points));
                }
            }
            return validGet;
        }

        private static bool IsClosedBezierPath(IxtadorBezierPath bezierPath)
        {
            IList<IxtadorPoint> bezierPathPoints = bezierPath.Points;
            bool validGet = false;
            // The path counts as closed when its last point equals its first under PointEquals.
            if (bezierPathPoints[0].PointEquals(bezierPathPoints[bezierPathPoints.Count - 1]))
            {
                validGet = true;
            }
            return validGet;
        }

        private void ReadLegacyData(BinaryReader reader, float version)
        {
            // This layout is used for versions up to 8.0. Each field is read in exactly the order
            // WriteLegacyData writes it.
            if (version <= 8.0f)
            {
                base.Deserialize(reader, version);
                this.associativity = reader.ReadBoolean();
                // The path is stored as a presence flag, then the shape type as an Int32, then the
                // shape's own data. The factory uses the type to create the right subclass before
                // it reads.
                if (reader.ReadBoolean())
                {
                    IxtadorShapeType shapeType = (IxtadorShapeType)reader.ReadInt32();
                    this.pathShape = Ixtador.Framework.Factory.ShapeFactory.CreateShape(shapeType);
                    this.pathShape.Deserialize(reader, version);
                }
                else
                {
                    this.pathShape = null;
                }
                // A null text is written with only a false flag and comes back as an empty string,
                // so null does not survive a round trip.
                if (reader.ReadBoolean())
                {
                    this.text = reader.ReadString();
                }
                else
                {
                    this.text = String.Empty;
                }
                this.textAngle = reader.ReadSingle();
                this.italicAngle = reader.ReadSingle();
                this.scaleX = reader.ReadSingle();
                this.scaleY = reader.ReadSingle();

                this.textAlign = (PathTextAlign)reader.ReadInt32();
                // A stored boolean that keeps the layout aligned. It is read and discarded, and
                // WriteLegacyData always writes false in its place.
                var dummy = reader.ReadBoolean();
                this.pathTextDeform = reader.ReadBoolean();
                this.pathTextSpace = reader.ReadSingle();
                this.textDirection = (PathTextDirection)reader.ReadInt32();
                this.startOffset = reader.ReadSingle();
                // The layout is not stored, so it is rebuilt from the restored settings on the
                // next read.
                this.isLoadedDataDirty = true;
            }
        }

        private void WriteLegacyData(BinaryWriter writer, float version)
        {
            if (version <= 8.0f)
            {
                // Mirrors ReadLegacyData field for field. Any change here must be made there in
                // the same position.
                base.Serialize(writer, version);
                writer.Write(this.associativity);
                if (this.pathShape == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write((Int32)this.pathShape.ShapeType);
                    this.pathShape.Serialize(writer, version);
                }
                if (this.text == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write(this.text);
                }
                writer.Write(this.textAngle);
                writer.Write(this.italicAngle);
                writer.Write(this.scaleX);
                writer.Write(this.scaleY);

                writer.Write((int)this.textAlign);
                writer.Write(false);
                writer.Write(this.pathTextDeform);
                writer.Write(this.pathTextSpace);
                writer.Write((int)this.textDirection);
                writer.Write(this.startOffset);
            }
        }
        /// <summary>
        /// ソース図形インスタンスから派生情報をコピーします。
        /// </summary>
        /// <param name="sourceShape">
        /// 派生情報をコピーするソース図形インスタンス
        /// </param>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            // sourceShape must be an IxtadorPathText, or the cast throws.
            IxtadorPathText pathText = (IxtadorPathText)sourceShape;
            // A missing path stays null. Otherwise the clone keeps the two shapes from sharing
            // one path object.
            this.Path = pathText.Path == null ? null : pathText.Path.Clone();
            this.Text = pathText.Text;
            this.TextAngle = pathText.TextAngle;
            this.ScaleX = pathText.ScaleX;
            this.ScaleY = pathText.ScaleY;
            this.ItalicAngle = pathText.ItalicAngle;
            this.TextAlign = pathText.TextAlign;
            this.PathTextDeform = pathText.PathTextDeform;
            this.PathTextReverse = pathText.PathTextReverse;
            this.PathTextSpace = pathText.PathTextSpace;
            this.TextDirection = pathText.TextDirection;
            this.StartOffset = pathText.StartOffset;
            this.MarkingOrder = pathText.MarkingOrder;
            this.TextDataConversionMode = pathText.TextDataConversionMode;
            this.HorizontalAlign = pathText.HorizontalAlign;
            // The line style and line space are copied straight into the fields. The cache is
            // marked stale at the end anyway, so skipping their setters changes nothing.
            this.lineSpaceStyle = pathText.lineSpaceStyle;
            this.lineSpace = pathText.lineSpace;
            // The copy gets its own matrix, and the setter derives a fresh inverse from it. Later
            // edits to either shape's matrix therefore do not reach the other.
            this.TransformationMatrix = pathText.TransformationMatrix.Clone();
            // A copy never starts out associative, whatever the source's setting.
            this.Associativity = false;
            // Forces a layout rebuild for the copy, since its cached data and bounds were not
            // copied.
            this.isLoadedDataDirty = true;
        }

        /// <summary>
        /// 図形の側で持つ読み込み情報を無効にします。
        /// </summary>
        private void HandleValueChanged() { InvalidateLoadedData(); }

        public void InvalidateLoadedData()
        {
            // Marking stale is cheap and can be repeated; the work happens in UpdateLoadedData.
            this.isLoadedDataDirty = true;
        }

        /// <summary>
        /// 図形の側で持つ読み込み情報を更新します。
        /// </summary>
        public void UpdateLoadedData()
        {
            // Nothing is recomputed while the cache is valid, so repeated reads cost nothing until
            // a setter or ReCompute marks it stale again.
            if (this.isLoadedDataDirty)
            {
                // A six-element buffer handed to the converter. Its contents are not read
                // afterwards in this class.
                float[] coordinatesList = new float[6];
                float pathlength;
                // The x components and the total length of the path, both computed from this
                // shape, feed the layout below.
                float[] xComponentOfPath = PathTextUtil.GetXComponentOfPath(this, out pathlength);
                // Most settings are passed as they stand, together with the path measurements. The
                // fifth argument is fixed at false, and ScaleY is passed last as the height scale.
                this.loadedData = PictTextUtil.ByteStreamToPictFormat(
                    this.text,
                    this.pathShape,
                    this.textAlign,
                    this.horizontalAlign,
                    false,
                    this.pathTextDeform,
                    this.pathTextSpace,
                    xComponentOfPath,
                    pathlength,
                    this.MarkingOrder,
                    this.LineSpace,
                    this.LineSpaceStyle,
                    this.TextDataConversionMode,
                    coordinatesList,
                    this.ScaleY);
                IxtadorPoint lowerLeftPoint = new IxtadorPoint();
                IxtadorPoint upperRightPoint = new IxtadorPoint();
                // The corners are replaced only when the boundary call succeeds. Otherwise both
                // become null, and CbnLowerLeft and CbnUpperRight return null.
                if (LogoUtil.Boundary(this.loadedData, lowerLeftPoint, upperRightPoint))
                {
                    this.lowerLeft = lowerLeftPoint;
                    this.upperRight = upperRightPoint;
                }
                else
                {
                    this.lowerLeft = null;
                    this.upperRight = null;
                }
                // The flag is cleared only after the data and bounds are stored.
                this.isLoadedDataDirty = false;
            }
        }

        /// <summary>
        /// Places the text from world data, keeping its own transformation matrix: the direction,
        /// and, on an arc path, the start offset of the world line from the arc centre (x0, y0)
        /// to the text's start (x1, y1), taken back through the matrix into the arc's plane as
        /// angle times radius; on other paths the given offset.
        /// </summary>
        public void SetWorldTextDataExcludingTransformationMatrix(Matrix matrix, float offset, PathTextDirection direction, float x0, float y0, float x1, float y1)
        {
            this.TextDirection = direction;
            // When the path is not an elliptical arc, the given offset is used as it is and the
            // points are ignored.
            IxtadorEllipticalArc arc = this.Path as IxtadorEllipticalArc;
            if (arc == null)
            {
                this.StartOffset = offset;
                return;
            }
            // The inverse is taken from a clone, so the caller's matrix is left unchanged, and the
            // temporary matrix is disposed once the two points are mapped.
            Matrix inverse = matrix.Clone();
            inverse.Invert();
            System.Drawing.PointF[] points = { new System.Drawing.PointF(x0, y0), new System.Drawing.PointF(x1, y1) };
            inverse.TransformPoints(points);
            inverse.Dispose();
            // The angle of the line from the mapped centre to the mapped start, in radians, is
            // multiplied by the arc's MajorLength. For example, with an identity matrix, centre
            // (0,0), start (0,5) and MajorLength 10, atan2(5,0) gives about 1.5708, so the offset
            // is about 15.708. This sets StartOffset, which marks the layout stale.
            this.StartOffset = (float)Math.Atan2(points[1].Y - points[0].Y, points[1].X - points[0].X) * arc.MajorLength;
        }

        /// <summary>
        /// The outline shapes of the loaded data through the text's matrix, as the exploder
        /// makes them.
        /// </summary>
        public List<IxtadorShape> OutlineShapes { get { return Ixtador.Framework.Util.TextUtil.ConvertTextDataToShapes(GetLoadedData(), TransformationMatrix, this); } }

        /// <summary>
        /// 図形の側で持つ読み込み情報を取得します。
        /// </summary>
        public int[] GetLoadedData()
        {
            // The layout is refreshed first, so callers get data for the current settings. The
            // returned array is the cached one itself.
            this.UpdateLoadedData();
            return this.loadedData;
        }

        /// <summary>
        /// パス文字列で使用されているパスを画像PCTファイルの形状として返します。
        /// </summary>
        /// <returns>
        /// 元が直線の場合は画像PCTのパス形状、元がポリラインの場合は画像PCTのポリライン形状、
        /// 元がパスの場合は画像PCTのパス形状、
        /// 元が楕円弧の場合は画像PCTのパス形状に変換し戻り値で返却します。
        /// ベジエパスの場合はベジエ曲線を分割し戻り値で返却します。
        /// </returns>
        public IxtadorPath FindPathShapeAsIxtadorPathShapeType()
        {
            IxtadorPath path = null;
            // Path must be non-null here. When no conversion applies, the result is null.
            bool geted = GetPathFromBasicShape(ref path);
            if (path != null && geted)
            {
                // On success the closing point is already in the point list, where the shape is
                // closed, so the flag is cleared to keep the ring from being closed a second time.
                // For example, a closed polyline A, B, C comes back as the open point list A, B,
                // C, A.
                path.Closed = false;
            }
            return path;
        }

        /// <summary>
        /// パス文字列をバイナリシリアライズを行います。
        /// </summary>
        /// <param name="writer">書込先のストリームクラス</param>
        /// <param name="serializeVersion">機種情報のバージョン</param>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Versions up to 8.0 use the legacy layout. None of the blocks below from 8.2 upward
            // apply to those versions.
            if (serializeVersion <= 8.0f)
            {
                this.WriteLegacyData(writer, serializeVersion);
            }
            else if (serializeVersion >= 8.1f)
            {
                // 機種データバージョン8.1以降
                base.Serialize(writer, serializeVersion);
                // From 8.1 on, the fields follow the legacy order. The exceptions are that the
                // text has no presence flag and the placeholder boolean is dropped from 15.4 on.
                writer.Write(this.associativity);

                if (this.pathShape == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write((Int32)this.pathShape.ShapeType);
                    this.pathShape.Serialize(writer, serializeVersion);
                }
                // The text must not be null here, since BinaryWriter.Write(string) does not accept
                // null.
                writer.Write(this.text);

                writer.Write(this.textAngle);
                writer.Write(this.italicAngle);
                writer.Write(this.scaleX);
                writer.Write(this.scaleY);

                writer.Write((int)this.textAlign);
                // The placeholder boolean exists only in versions below 15.4. Deserialize applies
                // the same test, so both sides agree on the field offsets.
                if (serializeVersion < 15.4f)
                {
                    writer.Write(false);
                }
                writer.Write(this.pathTextDeform);
                writer.Write(this.pathTextSpace);
                writer.Write((int)this.textDirection);
                writer.Write(this.startOffset);
            }

            if (serializeVersion >= 8.2f)
            {
                // The six elements are written in Matrix.Elements order: m11, m12, m21, m22, dx,
                // dy. Deserialize passes them back to the Matrix constructor in that order.
                writer.Write(this.TransformationMatrix.Elements[0]);
                writer.Write(this.TransformationMatrix.Elements[1]);
                writer.Write(this.TransformationMatrix.Elements[2]);
                writer.Write(this.TransformationMatrix.Elements[3]);
                writer.Write(this.TransformationMatrix.Elements[4]);
                writer.Write(this.TransformationMatrix.Elements[5]);
            }

            if (serializeVersion >= 8.3f)
            {
                // Each version block below appends fields after the earlier ones. For example, a
                // version 8.4 stream ends after MarkingOrder.
                writer.Write((int)this.MarkingOrder);
            }

            if (serializeVersion >= 8.5f)
            {
                // These four fields are written only from 8.5 on. Older streams leave the defaults
                // set by the constructor.
                writer.Write((int)this.TextDataConversionMode);
                writer.Write((int)this.HorizontalAlign);
                writer.Write((int)this.LineSpaceStyle);
                writer.Write(this.LineSpace);
            }

            if (serializeVersion >= 8.6f)
            {
                // From 8.6 on, the reverse flag is the last field.
                writer.Write(this.pathTextReverse);
            }
        }

        /// <summary>
        /// パス文字列をバイナリデシリアライズを行います。
        /// </summary>
        /// <param name="reader">読込先のストリームクラス</param>
        /// <param name="deserializeVersion">機種情報のバージョン</param>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Reading mirrors Serialize block for block. A field added to one side must be added
            // to the other at the same version and position.
            if (deserializeVersion <= 8.0f)
            {
                this.ReadLegacyData(reader, deserializeVersion);
            }
            else if (deserializeVersion >= 8.1f)
            {
                // 機種データバージョン8.1以降
                base.Deserialize(reader, deserializeVersion);
                this.associativity = reader.ReadBoolean();

                if (reader.ReadBoolean())
                {
                    IxtadorShapeType shapeType = (IxtadorShapeType)reader.ReadInt32();
                    this.pathShape = Ixtador.Framework.Factory.ShapeFactory.CreateShape(shapeType);
                    this.pathShape.Deserialize(reader, deserializeVersion);
                }
                else
                {
                    this.pathShape = null;
                }
                // From 8.1 on, the text is read directly with no presence flag.
                this.text = reader.ReadString();

                this.textAngle = reader.ReadSingle();
                this.italicAngle = reader.ReadSingle();
                this.scaleX = reader.ReadSingle();
                this.scaleY = reader.ReadSingle();

                this.textAlign = (PathTextAlign)reader.ReadInt32();
                // The placeholder boolean is consumed and discarded only for versions below 15.4,
                // matching the writer.
                if (deserializeVersion < 15.4f)
                {
                    var dummy = reader.ReadBoolean();
                }
                this.pathTextDeform = reader.ReadBoolean();
                this.pathTextSpace = reader.ReadSingle();
                this.textDirection = (PathTextDirection)reader.ReadInt32();
                this.startOffset = reader.ReadSingle();
                this.isLoadedDataDirty = true;
            }


            if (deserializeVersion >= 8.2f)
            {
                // This first assignment is replaced once the six stored elements are read, and
                // each assignment also derives the inverse.
                this.TransformationMatrix = new Matrix();
                float e0 = reader.ReadSingle();
                float e1 = reader.ReadSingle();
                float e2 = reader.ReadSingle();
                float e3 = reader.ReadSingle();
                float e4 = reader.ReadSingle();
                float e5 = reader.ReadSingle();

                this.TransformationMatrix = new Matrix(e0, e1, e2, e3, e4, e5);
            }

            if (deserializeVersion >= 8.3f)
            {
                this.MarkingOrder = (MarkingOrder)reader.ReadInt32();
            }

            if (deserializeVersion >= 8.5f)
            {
                this.TextDataConversionMode = (TtfConversionMode)reader.ReadInt32();
                // The horizontal align goes through its setter, which marks the layout stale only
                // when the value differs. The line style and line space go straight into their
                // fields.
                this.HorizontalAlign = (TextHorizontalAlign)reader.ReadInt32();
                this.lineSpaceStyle = (TextLineSpaceStyle)reader.ReadInt32();
                this.lineSpace = reader.ReadSingle();
            }

            if (deserializeVersion >= 8.6f)
            {
                // Streams older than 8.6 leave the reverse flag as it was before reading.
                this.pathTextReverse = reader.ReadBoolean();
            }
        }
    }
}
