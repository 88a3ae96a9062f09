/*
 * Holds a hatch fill as two independent, ordered lists plus one flag. One list holds fill patterns
 * and the other holds the boundary shapes that enclose the area to fill; the flag chooses where
 * the path is generated. Most Add methods build one pattern or one boundary shape from plain
 * numbers, set its fields and append it, so both lists grow in call order and are never reordered
 * or trimmed by this class. Pattern overloads that take laser parameters store a clone of them,
 * whereas AddHatchPattern, AddHatchPatterns and AddBoundaryShape store the caller's instances by
 * reference. Readers get a fresh read-only snapshot of either list, and Clone builds a new shape
 * whose lists hold clones of every stored pattern and boundary shape.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;
using ImageMagick;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// フィリングパターンを表す図形型のクラスです。
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class HatchShape : ScanShape
    {
        /// <summary>
        /// フィリングパターン
        /// </summary>
        private IList<HatchPattern> patternList = null;

        /// <summary>
        /// 境界を表す図形
        /// </summary>
        private List<ScanShape> boundaryShapeList = null;

        /// <summary>
        /// HatchShapeClassのインスタンスを生成します。
        /// </summary>
        public HatchShape()
            : base()
        {
            // Both lists start empty rather than null, so the Add methods and CopyShape can append
            // straight away. For a freshly built shape, the read-only properties return empty
            // collections instead of throwing.
            patternList = new List<HatchPattern>();  // フィリングパターン
            boundaryShapeList = new List<ScanShape>();  // 境界リスト

            // New shapes start with the flag off. CopyShape later overwrites it with the source's
            // value, so a clone keeps whatever the original had.
            GenerateInScanDevice = false;  // ScanDeviceでの生成フラグ

            ((IScanShape)this).ShapeName = @"Hatch";
        }

        /// <summary>
        /// 図形の種類を取得します。
        /// </summary>
        /// <remarks>
        /// <para>本図形では、<see cref="ScanShapeType.Hatch"/>を返却します。</para>
        /// </remarks>
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get
            {
                // The result is a constant and does not depend on the patterns or boundaries held,
                // so a hatch with empty lists still reports itself as a hatch.
                return ScanShapeType.Hatch;
            }
        }

        /// <summary>
        /// このインスタンスの複製を生成します。
        /// </summary>
        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            // A brand-new instance is used because its constructor leaves both lists empty.
            // CopyShape only appends, so an empty target is what makes the clone's lists match the
            // source's lists entry for entry instead of adding to older contents.
            HatchShape imageShape = new HatchShape();

            // Copy is inherited; the documentation on CopyShape in this class names it as Copy's
            // internal step. CopyShape is where the patterns, boundary shapes and generation flag
            // are brought across.
            imageShape.Copy(this);

            // The clone is typed as ScanShape to match the override, so callers who need the
            // hatch-specific Add methods must cast it back to HatchShape.
            return imageShape;
        }

        /// <summary>
        /// <see cref="Copy"/>メソッドの内部処理を行います。
        /// </summary>
        /// <param name="sourceShape">コピー元の図形</param>
        /// <exception cref="InvalidCastException">
        /// <para>自インスタンスを同種別の<see cref="ScanShapeType"/>の図形としてキャストできない場合の例外</para>
        /// </exception>
        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // The cast throws InvalidCastException when the source is another shape type. This
            // happens before anything is appended, so a failed copy leaves this instance's lists
            // exactly as they were.
            HatchShape srcShape = (HatchShape)sourceShape;  // コピー元図形

            //
            // フィリングパターンをコピー
            //
            foreach (HatchPattern pattern in srcShape.HatchPatternList)
            {
                // Each pattern is cloned rather than shared, so the copy holds its own pattern
                // objects. The loop walks HatchPatternList, which is a snapshot, so appending to
                // this list never disturbs the enumeration, even if the source is this same
                // instance. A null entry, which AddHatchPattern accepts, makes this call throw
                // NullReferenceException part-way, with earlier clones already appended.
                this.patternList.Add(pattern.Clone());
            }

            //
            // 境界をコピー
            //
            foreach (ScanShape shape in srcShape.BoundaryShapeList)
            {
                // Boundary shapes are cloned one by one in their stored order, so the copy keeps
                // the same sequence of edges and contours. Because this appends instead of
                // assigning, the result is only equal to the source when the target starts empty,
                // as it does in Clone.
                this.boundaryShapeList.Add(shape.Clone());
            }

            //
            // ScanDeviceでの生成フラグをコピー
            //
            this.GenerateInScanDevice = srcShape.GenerateInScanDevice;
        }


        #region プロパティ

        /// <summary>
        /// フィリングパターンのリスト
        /// </summary>
        /// <remarks>
        /// <para>このプロパティを読み出すたびに、新しいインスタンスが返却されます。</para>
        /// </remarks>
        /// <returns>
        /// フィリングパターンのリスト
        /// </returns>
        [ComVisible(false)]
        public ReadOnlyCollection<HatchPattern> HatchPatternList
        {
            get
            {
                // Each read copies the private list into a new List before wrapping it. The
                // returned collection therefore does not change when patterns are added later, and
                // it cannot be used to add or remove entries. Only the references are copied: the
                // pattern objects are the ones stored here, so setting a property on an element
                // changes this shape's pattern too.
                return new List<HatchPattern>(this.patternList).AsReadOnly();
            }
        }


        /// <summary>
        /// 輪郭を示す図形のリスト
        /// </summary>
        /// <returns>
        /// 輪郭を示す図形のリスト
        /// </returns>
        [ComVisible(false)]
        public ReadOnlyCollection<ScanShape> BoundaryShapeList
        {
            get
            {
                // Follows the same snapshot rule as HatchPatternList: a new list on every read,
                // fixed at the moment of the call. The boundary shape objects themselves are
                // shared with this instance. The order is the order in which the Add methods were
                // called.
                return new List<ScanShape>(this.boundaryShapeList).AsReadOnly();
            }
        }


        /// <summary>
        /// ScanDeviceでパス生成を行うフラグ(true:ScanDeviceでPath生成 false:Scannerで生成)
        /// </summary>
        /// <value>
        /// パス生成フラグ
        /// </value>
        [SmapiCppIncluded]
        public bool GenerateInScanDevice
        {
            // A plain auto-property with no validation. The constructor sets it to false and
            // CopyShape copies it across; besides the two lists, it is the only state this class
            // declares.
            get;
            set;
        }
        #endregion

        #region HatchPatternの追加

        /// <summary>
        /// ハッチング・パターン・ライン型の情報を加えます。
        /// </summary>
        /// <param name="borderGap">境界線からハッチングラインまでの距離</param>
        /// <param name="borderGapDirection">境界線から境界線からハッチラインまでの距離の向き</param>
        /// <param name="lineGap">ハッチング間隔</param>
        /// <param name="lineAngle">角度</param>
        /// <param name="baseX">基準座標X</param>
        /// <param name="baseY">基準座標Y</param>
        /// <param name="hatchStyle">ハッチング形状</param>
        /// <param name="withOffset">オフセットあり・なし</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        [SmapiCppIncluded]
        public void AddHatchPatternLine(
            float borderGap,
            HatchLineBorderGapDirection borderGapDirection,
            float lineGap,
            float lineAngle,
            float baseX,
            float baseY,
            HatchLineStyle hatchStyle,
            bool withOffset,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // The check runs before the pattern object is created, so when the algorithm is
                // rejected nothing is added and the pattern list stays exactly as before. Each
                // overload that builds a pattern from parameters performs this same check first.
                // AddHatchPattern and AddHatchPatterns do not look at the algorithm of the
                // patterns passed to them.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            // Creates a line pattern. Fields not assigned below, such as ApplySmoothing and
            // LaserParameters, keep whatever values the pattern's constructor gives them.
            HatchPatternLine pattern = new HatchPatternLine();  // 線タイプ

            pattern.BorderGap = borderGap;
            pattern.BorderGapDirection = borderGapDirection;
            // The parameter lineGap is stored as Spacing and lineAngle as Angle. Every other
            // argument lands on a property of the same name, one to one.
            pattern.Spacing = lineGap;
            pattern.Angle = lineAngle;
            // BaseX and BaseY are stored exactly as given; no rotation, scaling or offset is
            // applied to the base point here.
            pattern.BaseX = baseX;
            pattern.BaseY = baseY;
            pattern.LineStyle = hatchStyle;
            // WithOffset, OffsetAlgorithm and CornerStyle are all stored even when WithOffset is
            // false. This method does not tie them together or clear the algorithm for a pattern
            // without offset.
            pattern.WithOffset = withOffset;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;

            // Patterns are appended at the end, so the order of the Add calls is the order in
            // which HatchPatternList later returns them.
            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・ライン型の情報を加えます。
        /// (パターン形状固有レーザパラメータを指定可能なバージョン)
        /// </summary>
        /// <param name="borderGap">境界線からハッチングラインまでの距離</param>
        /// <param name="borderGapDirection">境界線から境界線からハッチラインまでの距離の向き</param>
        /// <param name="lineGap">ハッチング間隔</param>
        /// <param name="lineAngle">角度</param>
        /// <param name="baseX">基準座標X</param>
        /// <param name="baseY">基準座標Y</param>
        /// <param name="hatchStyle">ハッチング形状</param>
        /// <param name="withOffset">オフセットあり・なし</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="laserParameters">パターン形状固有レーザパラメータ</param>
        public void AddHatchPatternLine(
            float borderGap,
            HatchLineBorderGapDirection borderGapDirection,
            float lineGap,
            float lineAngle,
            float baseX,
            float baseY,
            HatchLineStyle hatchStyle,
            bool withOffset,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            LaserParameters laserParameters)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // The rejection happens before laserParameters is touched. When the algorithm is
                // rejected, a null laserParameters therefore goes unnoticed, and the exception
                // seen is NotImplementedException.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            // The pattern is built the same way as in the overload without laser parameters; the
            // only addition is the laser parameters assigned below.
            HatchPatternLine pattern = new HatchPatternLine();  // 線タイプ

            pattern.BorderGap = borderGap;
            pattern.BorderGapDirection = borderGapDirection;
            pattern.Spacing = lineGap;
            pattern.Angle = lineAngle;
            pattern.BaseX = baseX;
            pattern.BaseY = baseY;
            pattern.LineStyle = hatchStyle;
            pattern.WithOffset = withOffset;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;

            // The pattern stores the result of Clone, not the instance the caller passed in. A
            // null argument throws NullReferenceException here, after the pattern is built but
            // before it is appended, so the list is unchanged.
            pattern.LaserParameters = laserParameters.Clone();

            // The append comes last, after the clone succeeded, so a failure in any earlier step
            // leaves the list without a half-built entry.
            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・offset型の情報を加えます。
        /// </summary>
        /// <param name="offsetGap">オフセット間隔</param>
        /// <param name="style">オフセットスタイル</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetFilling(
            float offsetGap,
            HatchOffsetStyle style,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // Offset patterns go through the same up-front rejection of the interference-index
                // algorithm as line patterns, before any object is allocated.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            // An offset-filling pattern needs only a gap, a style, an algorithm and a corner
            // style. Unlike a line pattern, it has no angle, base point or border gap.
            HatchPatternOffset pattern = new HatchPatternOffset();  // オフセットタイプ

            // offsetGap is stored as given; no check against zero or negative values happens in
            // this class.
            pattern.OffsetGap = offsetGap;
            pattern.OffsetStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;

            // The pattern is appended only after all four fields are set, so the list never holds
            // a partly filled offset pattern.
            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・offset型の情報を加えます。
        /// (パターン形状固有レーザパラメータを指定可能なバージョン)
        /// </summary>
        /// <param name="offsetGap">オフセット間隔</param>
        /// <param name="style">オフセットスタイル</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="laserParameters">パターン形状固有レーザパラメータ</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetFilling(
            float offsetGap,
            HatchOffsetStyle style,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            LaserParameters laserParameters)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // As in every builder overload, the exception is raised before allocation, leaving
                // the pattern list untouched.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            HatchPatternOffset pattern = new HatchPatternOffset();  // オフセットタイプ

            pattern.OffsetGap = offsetGap;
            pattern.OffsetStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            // The clone is taken before the append on the next line, so a null laserParameters
            // throws without adding the pattern.
            pattern.LaserParameters = laserParameters.Clone();

            this.patternList.Add(pattern);
        }


        /// <summary>
        /// ハッチング・パターン・offsetInOut型の情報を加えます。
        /// </summary>
        /// <param name="insideOffsetGap">内側オフセットの間隔</param>
        /// <param name="insideOffsetCount">内側オフセットの本数</param>
        /// <param name="outsideOffsetGap">外側オフセットの間隔</param>
        /// <param name="outsideOffsetCount">外側オフセットの本数</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetInOut(
            float insideOffsetGap,
            int insideOffsetCount,
            float outsideOffsetGap,
            int outsideOffsetCount,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // The inside/outside offset overloads reject the same algorithm value before any
                // gap or count is stored.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            // One pattern carries both sides. The inside gap and count and the outside gap and
            // count are two independent pairs, each stored exactly as passed.
            HatchPatternOffsetInOut pattern = new HatchPatternOffsetInOut();  // 内外オフセット

            pattern.InsideOffsetGap = insideOffsetGap;
            // Counts are plain ints stored as given. Zero or negative values are not rejected
            // here, so their effect is decided wherever the pattern is read.
            pattern.InsideOffsetCount = insideOffsetCount;
            pattern.OutsideOffsetGap = outsideOffsetGap;
            pattern.OutsideOffsetCount = outsideOffsetCount;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;

            // The pattern is appended at the end of the list in call order, like every other
            // pattern.
            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・offsetInOut型の情報を加えます。
        /// (パターン形状固有レーザパラメータを指定可能なバージョン)
        /// </summary>
        /// <param name="insideOffsetGap">内側オフセットの間隔</param>
        /// <param name="insideOffsetCount">内側オフセットの本数</param>
        /// <param name="outsideOffsetGap">外側オフセットの間隔</param>
        /// <param name="outsideOffsetCount">外側オフセットの本数</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="laserParameters">パターン形状固有レーザパラメータ</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetInOut(
            float insideOffsetGap,
            int insideOffsetCount,
            float outsideOffsetGap,
            int outsideOffsetCount,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            LaserParameters laserParameters)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // The algorithm is rejected before laserParameters is dereferenced, so the
                // algorithm check always takes precedence over a null argument.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            HatchPatternOffsetInOut pattern = new HatchPatternOffsetInOut();  // 内外オフセット

            pattern.InsideOffsetGap = insideOffsetGap;
            pattern.InsideOffsetCount = insideOffsetCount;
            pattern.OutsideOffsetGap = outsideOffsetGap;
            pattern.OutsideOffsetCount = outsideOffsetCount;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;

            // The clone is stored instead of the caller's object, following the same rule as every
            // other overload that takes LaserParameters.
            pattern.LaserParameters = laserParameters.Clone();

            this.patternList.Add(pattern);
        }


        /// <summary>
        /// ハッチング・パターン・Helix型の情報を加えます。
        /// </summary>
        /// <param name="helixGap">ヘリックスの生成間隔</param>
        /// <param name="style">ヘリックスの生成方向</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        [SmapiCppIncluded]
        public void AddHatchPatternHelixFilling(
            float helixGap,
            HelixStyle style,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // Helix patterns share the same rejection of the interference-index algorithm,
                // even though they carry no offset gap of their own.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            // A helix pattern stores a gap and a direction style where the offset-filling pattern
            // stores an offset gap and an offset style.
            HatchPatternHelix pattern = new HatchPatternHelix();  // ヘリックスタイプ

            pattern.HelixGap = helixGap;
            pattern.HelixStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;

            // Appended last, keeping the call-order rule of the pattern list.
            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・Helix型の情報を加えます。
        /// (パターン形状固有レーザパラメータを指定可能なバージョン)
        /// </summary>
        /// <param name="helixGap">ヘリックスの生成間隔</param>
        /// <param name="style">ヘリックスの生成方向</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="laserParameters">パターン形状固有レーザパラメータ</param>
        [SmapiCppIncluded]
        public void AddHatchPatternHelixFilling(
            float helixGap,
            HelixStyle style,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            LaserParameters laserParameters)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // The check precedes both allocation and the laser parameter clone.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            HatchPatternHelix pattern = new HatchPatternHelix();  // ヘリックスタイプ

            pattern.HelixGap = helixGap;
            pattern.HelixStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;

            // The clone is taken after the four plain fields are set; if it throws, the filled
            // pattern is discarded and never reaches the list.
            pattern.LaserParameters = laserParameters.Clone();

            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・ライン型の情報を加えます。
        /// (Zコート平滑化機能の六面走査ON/OFFを指定可能なバージョン)
        /// </summary>
        /// <param name="borderGap">境界線からハッチングラインまでの距離</param>
        /// <param name="borderGapDirection">境界線から境界線からハッチラインまでの距離の向き</param>
        /// <param name="lineGap">ハッチング間隔</param>
        /// <param name="lineAngle">角度</param>
        /// <param name="baseX">基準座標X</param>
        /// <param name="baseY">基準座標Y</param>
        /// <param name="hatchStyle">ハッチング形状</param>
        /// <param name="withOffset">オフセットあり・なし</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="applySmoothing">Zコート平滑化機能の六面走査ON/OFF</param>
        [SmapiCppIncluded]
        public void AddHatchPatternLine(
            float borderGap,
            HatchLineBorderGapDirection borderGapDirection,
            float lineGap,
            float lineAngle,
            float baseX,
            float baseY,
            HatchLineStyle hatchStyle,
            bool withOffset,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            bool applySmoothing)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // This overload differs from the earlier line overloads only in setting
                // ApplySmoothing, and it rejects the algorithm in the same place.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            HatchPatternLine pattern = new HatchPatternLine();  // 線タイプ

            pattern.BorderGap = borderGap;
            pattern.BorderGapDirection = borderGapDirection;
            pattern.Spacing = lineGap;
            pattern.Angle = lineAngle;
            pattern.BaseX = baseX;
            pattern.BaseY = baseY;
            pattern.LineStyle = hatchStyle;
            pattern.WithOffset = withOffset;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            // Only overloads that have an applySmoothing parameter assign this property; the
            // others leave it at the value the new pattern starts with.
            pattern.ApplySmoothing = applySmoothing;

            // Appended after ApplySmoothing is set, so the stored pattern always carries the flag
            // given in this call.
            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・ライン型の情報を加えます。
        /// (パターン形状固有レーザパラメータとZコート平滑化機能の六面走査ON/OFFを指定可能なバージョン)
        /// </summary>
        /// <param name="borderGap">境界線からハッチングラインまでの距離</param>
        /// <param name="borderGapDirection">境界線から境界線からハッチラインまでの距離の向き</param>
        /// <param name="lineGap">ハッチング間隔</param>
        /// <param name="lineAngle">角度</param>
        /// <param name="baseX">基準座標X</param>
        /// <param name="baseY">基準座標Y</param>
        /// <param name="hatchStyle">ハッチング形状</param>
        /// <param name="withOffset">オフセットあり・なし</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="applySmoothing">Zコート平滑化機能の六面走査ON/OFF</param>
        /// <param name="laserParameters">パターン形状固有レーザパラメータ</param>
        [SmapiCppIncluded]
        public void AddHatchPatternLine(
            float borderGap,
            HatchLineBorderGapDirection borderGapDirection,
            float lineGap,
            float lineAngle,
            float baseX,
            float baseY,
            HatchLineStyle hatchStyle,
            bool withOffset,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            bool applySmoothing,
            LaserParameters laserParameters)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // This overload is the union of the laser-parameter and smoothing variants, and it
                // keeps the same early rejection.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            HatchPatternLine pattern = new HatchPatternLine();  // 線タイプ

            pattern.BorderGap = borderGap;
            pattern.BorderGapDirection = borderGapDirection;
            pattern.Spacing = lineGap;
            pattern.Angle = lineAngle;
            pattern.BaseX = baseX;
            pattern.BaseY = baseY;
            pattern.LineStyle = hatchStyle;
            pattern.WithOffset = withOffset;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            // The smoothing flag is set before the laser parameters are cloned, but neither change
            // is visible to anyone until the append below.
            pattern.ApplySmoothing = applySmoothing;

            // The stored laser parameters are a clone; a null argument throws here and the pattern
            // is not added.
            pattern.LaserParameters = laserParameters.Clone();

            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・offset型の情報を加えます。
        /// (Zコート平滑化機能の六面走査ON/OFFを指定可能なバージョン)
        /// </summary>
        /// <param name="offsetGap">オフセット間隔</param>
        /// <param name="style">オフセットスタイル</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="applySmoothing">Zコート平滑化機能の六面走査ON/OFF</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetFilling(
            float offsetGap,
            HatchOffsetStyle style,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            bool applySmoothing)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // Offset-filling with smoothing is rejected under the same condition, before
                // allocation.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            HatchPatternOffset pattern = new HatchPatternOffset();  // オフセットタイプ

            pattern.OffsetGap = offsetGap;
            pattern.OffsetStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            // The smoothing flag is stored as given, with no dependency on the offset style.
            pattern.ApplySmoothing = applySmoothing;

            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・offset型の情報を加えます。
        /// (パターン形状固有レーザパラメータとZコート平滑化機能の六面走査ON/OFFを指定可能なバージョン)
        /// </summary>
        /// <param name="offsetGap">オフセット間隔</param>
        /// <param name="style">オフセットスタイル</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="applySmoothing">Zコート平滑化機能の六面走査ON/OFF</param>
        /// <param name="laserParameters">パターン形状固有レーザパラメータ</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetFilling(
            float offsetGap,
            HatchOffsetStyle style,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            bool applySmoothing,
            LaserParameters laserParameters)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // The same early exit as the other builders applies, so a null laserParameters is
                // irrelevant when the algorithm is rejected.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            HatchPatternOffset pattern = new HatchPatternOffset();  // オフセットタイプ

            pattern.OffsetGap = offsetGap;
            pattern.OffsetStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            pattern.ApplySmoothing = applySmoothing;
            // The clone comes last among the assignments, so the pattern is complete when it
            // reaches the list.
            pattern.LaserParameters = laserParameters.Clone();

            this.patternList.Add(pattern);
        }


        /// <summary>
        /// ハッチング・パターン・offsetInOut型の情報を加えます。
        /// (Zコート平滑化機能の六面走査ON/OFFを指定可能なバージョン)
        /// </summary>
        /// <param name="insideOffsetGap">内側オフセットの間隔</param>
        /// <param name="insideOffsetCount">内側オフセットの本数</param>
        /// <param name="outsideOffsetGap">外側オフセットの間隔</param>
        /// <param name="outsideOffsetCount">外側オフセットの本数</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="applySmoothing">Zコート平滑化機能の六面走査ON/OFF</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetInOut(
            float insideOffsetGap,
            int insideOffsetCount,
            float outsideOffsetGap,
            int outsideOffsetCount,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            bool applySmoothing)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // The inside/outside variant with smoothing rejects the interference-index
                // algorithm before storing anything.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            HatchPatternOffsetInOut pattern = new HatchPatternOffsetInOut();  // 内外オフセット

            pattern.InsideOffsetGap = insideOffsetGap;
            pattern.InsideOffsetCount = insideOffsetCount;
            pattern.OutsideOffsetGap = outsideOffsetGap;
            pattern.OutsideOffsetCount = outsideOffsetCount;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            // ApplySmoothing is set on the combined inside/outside pattern as a single flag, not
            // per side.
            pattern.ApplySmoothing = applySmoothing;

            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・offsetInOut型の情報を加えます。
        /// (パターン形状固有レーザパラメータとZコート平滑化機能の六面走査ON/OFFを指定可能なバージョン)
        /// </summary>
        /// <param name="insideOffsetGap">内側オフセットの間隔</param>
        /// <param name="insideOffsetCount">内側オフセットの本数</param>
        /// <param name="outsideOffsetGap">外側オフセットの間隔</param>
        /// <param name="outsideOffsetCount">外側オフセットの本数</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="applySmoothing">Zコート平滑化機能の六面走査ON/OFF</param>
        /// <param name="laserParameters">パターン形状固有レーザパラメータ</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetInOut(
            float insideOffsetGap,
            int insideOffsetCount,
            float outsideOffsetGap,
            int outsideOffsetCount,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            bool applySmoothing,
            LaserParameters laserParameters)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // The algorithm check happens first, exactly as in the other inside/outside
                // overloads.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            HatchPatternOffsetInOut pattern = new HatchPatternOffsetInOut();  // 内外オフセット

            pattern.InsideOffsetGap = insideOffsetGap;
            pattern.InsideOffsetCount = insideOffsetCount;
            pattern.OutsideOffsetGap = outsideOffsetGap;
            pattern.OutsideOffsetCount = outsideOffsetCount;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            // The smoothing flag is stored before the laser parameters are cloned; an exception
            // from the clone discards both.
            pattern.ApplySmoothing = applySmoothing;

            // The stored laser parameters are a clone, which is not the caller's instance.
            pattern.LaserParameters = laserParameters.Clone();

            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・Helix型の情報を加えます。
        /// (Zコート平滑化機能の六面走査ON/OFFを指定可能なバージョン)
        /// </summary>
        /// <param name="helixGap">ヘリックスの生成間隔</param>
        /// <param name="style">ヘリックスの生成方向</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="applySmoothing">Zコート平滑化機能の六面走査ON/OFF</param>
        [SmapiCppIncluded]
        public void AddHatchPatternHelixFilling(
            float helixGap,
            HelixStyle style,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            bool applySmoothing)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // The helix variant with smoothing keeps the same up-front rejection.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            HatchPatternHelix pattern = new HatchPatternHelix();  // ヘリックスタイプ

            pattern.HelixGap = helixGap;
            pattern.HelixStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            // The smoothing flag is the only difference from the four-argument helix overload.
            pattern.ApplySmoothing = applySmoothing;

            this.patternList.Add(pattern);
        }

        /// <summary>
        /// ハッチング・パターン・Helix型の情報を加えます。
        /// (パターン形状固有レーザパラメータとZコート平滑化機能の六面走査ON/OFFを指定可能なバージョン)
        /// </summary>
        /// <param name="helixGap">ヘリックスの生成間隔</param>
        /// <param name="style">ヘリックスの生成方向</param>
        /// <param name="algorithm">輪郭ハッチパターン生成時にオフセットアーク図形の干渉が発生した場合の処理アルゴリズム</param>
        /// <param name="cornerStyle">オフセットのコーナー部の処理スタイル</param>
        /// <param name="applySmoothing">Zコート平滑化機能の六面走査ON/OFF</param>
        /// <param name="laserParameters">パターン形状固有レーザパラメータ</param>
        [SmapiCppIncluded]
        public void AddHatchPatternHelixFilling(
            float helixGap,
            HelixStyle style,
            HatchOffsetAlgorithm algorithm,
            HatchCornerStyle cornerStyle,
            bool applySmoothing,
            LaserParameters laserParameters)
        {
            //indexは今後拡張するかもしれないので、実装及びAPIフラグはあるが、
            //処理は落とすことにする(事前にWarningダイアログとか出る可能性あるので)
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                // The check still comes before allocation, so nothing is appended when the
                // algorithm is rejected.
                throw new NotImplementedException(LocalizingResources
                    .ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }
            HatchPatternHelix pattern = new HatchPatternHelix();  // ヘリックスタイプ

            pattern.HelixGap = helixGap;
            pattern.HelixStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            pattern.ApplySmoothing = applySmoothing;
            // The laser parameters are cloned right before the append, so a null argument leaves
            // the list unchanged.
            pattern.LaserParameters = laserParameters.Clone();

            this.patternList.Add(pattern);
        }


        /// <summary>
        /// 指定された情報を追加します。
        /// </summary>
        /// <remarks>
        /// <para>追加される情報はコピーではなく、参照されます。
        /// 後でユーザーによる編集が行われる可能性に備えて、
        /// 引数のインスタンスのディープコピーを渡してください。</para>
        /// </remarks>
        [ComVisible(true)]
        public void AddHatchPattern(HatchPattern hatchPattern)
        {
            // The argument is stored by reference without cloning or a null check. Later edits to
            // that object change this shape's pattern, and a null is accepted here and only fails
            // when CopyShape tries to clone it. The builder overloads' rejection of the
            // interference-index algorithm is not applied to patterns added this way.
            this.patternList.Add(hatchPattern);
        }

        /// <summary>
        /// 指定された情報の列を追加します。
        /// </summary>
        /// <remarks>
        /// <para>追加される情報はコピーではなく、参照されます。
        /// 後でユーザーによる編集が行われる可能性に備えて、
        /// 引数のインスタンスたちのディープコピーを渡してください。</para>
        /// </remarks>
        [ComVisible(false)]
        public void AddHatchPatterns(IList<HatchPattern> hatchPatternList)
        {
            // A null list throws NullReferenceException at the loop before anything is added.
            // Otherwise the entries are appended in the list's order, each by reference, as in
            // AddHatchPattern.
            foreach (HatchPattern pattern in hatchPatternList)
            {
                // Each entry is appended without a null check or algorithm check, just as a single
                // AddHatchPattern call would do.
                this.patternList.Add(pattern);
            }
        }
        #endregion

        #region 境界図形の追加

        /// <summary>
        /// 線分図形を「境界図形のリスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddLine(
            float startX,
            float startY,
            float startZ,
            float endX,
            float endY,
            float endZ)
        {
            // The line's coordinates are written one by one into the points the new LineShape
            // already holds; no Point3D is created here.
            LineShape lineShape = new LineShape();  // 線分図形

            lineShape.StartPoint.X = startX;
            lineShape.StartPoint.Y = startY;
            lineShape.StartPoint.Z = startZ;

            lineShape.EndPoint.X = endX;
            lineShape.EndPoint.Y = endY;
            lineShape.EndPoint.Z = endZ;

            // Boundary shapes are appended in call order, and this class does not check that
            // consecutive shapes meet end to end or form a closed outline.
            this.boundaryShapeList.Add(lineShape);
        }

        /// <summary>
        /// 線分図形を「境界図形のリスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddLine2D(
            float startX,
            float startY,
            float endX,
            float endY)
        {
            // The 2D variant writes only X and Y; the Z of both points stays at the value the new
            // LineShape starts with.
            LineShape lineShape = new LineShape();  // 線分図形

            lineShape.StartPoint.X = startX;
            lineShape.StartPoint.Y = startY;

            lineShape.EndPoint.X = endX;
            lineShape.EndPoint.Y = endY;

            this.boundaryShapeList.Add(lineShape);
        }
        #endregion

        #region 境界図形の追加(真円図形)

        /// <summary>
        /// 真円図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddCircle(float centerX, float centerY, float centerZ, float radius)
        {
            // The circle is built from a centre and a radius; the radius is stored without any
            // check for zero or negative values.
            CircleShape circleShape = new CircleShape();  // 真円図形

            circleShape.CenterPoint.X = centerX;
            circleShape.CenterPoint.Y = centerY;
            circleShape.CenterPoint.Z = centerZ;

            circleShape.Radius = radius;
            // The direction is forced to counter-clockwise here, and none of the AddCircle
            // overloads takes a direction argument.
            circleShape.Clockwise = false;

            // Appended as a single closed boundary; no segmentation error is set in this overload,
            // so the circle keeps its initial value.
            this.boundaryShapeList.Add(circleShape);
        }

        /// <summary>
        /// 真円図形を「境界図形リスト」に登録します。
        /// </summary>
        /// <remarks>
        /// <para>Z軸に0（アキシス・プログレッション軸の平面上の図形）を指定したのと同じになります。</para>
        /// </remarks>
        [SmapiCppIncluded]
        public void AddCircle2D(float centerX, float centerY, float radius)
        {
            // The 2D circle writes only X and Y of the centre; Z stays at the CircleShape's
            // initial value.
            CircleShape circleShape = new CircleShape();  // 真円図形

            circleShape.CenterPoint.X = centerX;
            circleShape.CenterPoint.Y = centerY;

            circleShape.Radius = radius;
            circleShape.Clockwise = false;

            this.boundaryShapeList.Add(circleShape);
        }

        /// <summary>
        /// 真円図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddCircle(float centerX, float centerY, float centerZ, float radius, float maximumSegmentationError)
        {
            // This overload adds the maximum segmentation error on top of AddCircle; everything
            // else is set identically.
            CircleShape circleShape = new CircleShape();  // 真円図形

            circleShape.CenterPoint.X = centerX;
            circleShape.CenterPoint.Y = centerY;
            circleShape.CenterPoint.Z = centerZ;

            circleShape.Radius = radius;
            circleShape.Clockwise = false;

            // The value is set through the IScanShape helper rather than a CircleShape property.
            // Overloads without this parameter leave the value untouched, unlike the ellipse
            // overloads, which write 0 explicitly.
            SetMaximumSegmentationError(circleShape, maximumSegmentationError);

            this.boundaryShapeList.Add(circleShape);
        }

        /// <summary>
        /// 真円図形を「境界図形リスト」に登録します。
        /// </summary>
        /// <remarks>
        /// <para>Z軸に0（アキシス・プログレッション軸の平面上の図形）を指定したのと同じになります。</para>
        /// </remarks>
        [SmapiCppIncluded]
        public void AddCircle2D(float centerX, float centerY, float radius, float maximumSegmentationError)
        {
            // The 2D circle with a segmentation error combines the two variations above.
            CircleShape circleShape = new CircleShape();  // 真円図形

            circleShape.CenterPoint.X = centerX;
            circleShape.CenterPoint.Y = centerY;

            circleShape.Radius = radius;
            circleShape.Clockwise = false;

            // The same helper applies, so the value reaches the circle through IScanShape.
            SetMaximumSegmentationError(circleShape, maximumSegmentationError);

            this.boundaryShapeList.Add(circleShape);
        }
        #endregion

        #region 境界図形の追加(真円弧図形)

        /// <summary>
        /// 真円弧図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddArc(float centerX, float centerY, float centerZ, float radius, float startAngle, float sweepAngle)
        {
            // Start and sweep are stored exactly as given, with no normalisation, so a negative
            // sweep or one larger than a full turn passes through unchanged.
            ArcShape arcShape = new ArcShape();  // 真円弧図形

            arcShape.CenterPoint.X = centerX;
            arcShape.CenterPoint.Y = centerY;
            arcShape.CenterPoint.Z = centerZ;

            arcShape.Radius = radius;
            // Nothing here relates StartAngle to the circle's direction; unlike AddCircle, the
            // arc's Clockwise is not assigned.
            arcShape.StartAngle = startAngle;
            arcShape.SweepAngle = sweepAngle;

            // The arc is appended as an open piece of boundary, to be joined with neighbouring
            // shapes by whatever reads the list.
            this.boundaryShapeList.Add(arcShape);
        }

        /// <summary>
        /// 真円弧図形を「境界図形リスト」に登録します。
        /// </summary>
        /// <remarks>
        /// <para>Z軸に0（アキシス・プログレッション軸の平面上の図形）を指定したのと同じになります。</para>
        /// </remarks>
        [SmapiCppIncluded]
        public void AddArc2D(float centerX, float centerY, float radius, float startAngle, float sweepAngle)
        {
            // The 2D arc leaves the centre's Z at its initial value and otherwise matches AddArc.
            ArcShape arcShape = new ArcShape();  // 真円弧図形

            arcShape.CenterPoint.X = centerX;
            arcShape.CenterPoint.Y = centerY;

            arcShape.Radius = radius;
            arcShape.StartAngle = startAngle;
            arcShape.SweepAngle = sweepAngle;

            this.boundaryShapeList.Add(arcShape);
        }

        /// <summary>
        /// 真円弧図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddArc(float centerX, float centerY, float centerZ, float radius, float startAngle, float sweepAngle, float maximumSegmentationError)
        {
            // This overload adds the segmentation error to AddArc, with all other fields set the
            // same way.
            ArcShape arcShape = new ArcShape();  // 真円弧図形

            arcShape.CenterPoint.X = centerX;
            arcShape.CenterPoint.Y = centerY;
            arcShape.CenterPoint.Z = centerZ;

            arcShape.Radius = radius;
            arcShape.StartAngle = startAngle;
            arcShape.SweepAngle = sweepAngle;

            // Arcs use the IScanShape helper to set the segmentation error, like circles and
            // Bézier curves.
            SetMaximumSegmentationError(arcShape, maximumSegmentationError);

            this.boundaryShapeList.Add(arcShape);
        }

        /// <summary>
        /// 真円弧図形を「境界図形リスト」に登録します。
        /// </summary>
        /// <remarks>
        /// <para>Z軸に0（アキシス・プログレッション軸の平面上の図形）を指定したのと同じになります。</para>
        /// </remarks>
        [SmapiCppIncluded]
        public void AddArc2D(float centerX, float centerY, float radius, float startAngle, float sweepAngle, float maximumSegmentationError)
        {
            // The 2D arc with a segmentation error writes X, Y, radius and angles, then sets the
            // error.
            ArcShape arcShape = new ArcShape();  // 真円弧図形

            arcShape.CenterPoint.X = centerX;
            arcShape.CenterPoint.Y = centerY;

            arcShape.Radius = radius;
            arcShape.StartAngle = startAngle;
            arcShape.SweepAngle = sweepAngle;

            // The error is set before the append, so the stored arc already carries it.
            SetMaximumSegmentationError(arcShape, maximumSegmentationError);

            this.boundaryShapeList.Add(arcShape);
        }
        #endregion

        #region 境界図形の追加(楕円図形)

        /// <summary>
        /// 楕円図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddEllipse(
            float centerX,
            float centerY,
            float centerZ,
            float majorAxisLength,
            float majorAxisAngle,
            float ratioMinorMajor)
        {
            // A full ellipse is represented as an elliptical arc that starts at 0 and sweeps a
            // whole turn, so ellipses and elliptical arcs share one shape type.
            EllipticalArcShape ellipse = new EllipticalArcShape();  // 楕円図形

            ellipse.CenterPoint.X = centerX;
            ellipse.CenterPoint.Y = centerY;
            ellipse.CenterPoint.Z = centerZ;

            ellipse.MajorLength = majorAxisLength;
            ellipse.MajorAxisAngle = majorAxisAngle;
            // The start is fixed at 0, so, together with the full sweep below, the arc ends where
            // it begins.
            ellipse.StartAngle = 0;
            ellipse.RatioMinorMajor = ratioMinorMajor;
            // 2 × 2 × asin(1) = 4 × (π/2) = 2π, about 6.2831855 once cast to float, which makes
            // the sweep exactly one revolution in radians.
            ellipse.SweepAngle = (float)(2.0 * 2.0 * Math.Asin(1.0));
            // Without a segmentation-error argument the value is written as 0 explicitly, unlike
            // the circle and arc overloads, which leave theirs untouched.
            ellipse.MaximumSegmentationError = 0;

            this.boundaryShapeList.Add(ellipse);
        }

        /// <summary>
        /// 楕円図形を「境界図形リスト」に登録します。
        /// </summary>
        /// <remarks>
        /// <para>Z軸に0（アキシス・プログレッション軸の平面上の図形）を指定したのと同じになります。</para>
        /// </remarks>
        [SmapiCppIncluded]
        public void AddEllipse2D(float centerX, float centerY, float majorAxisLength, float majorAxisAngle, float ratioMinorMajor)
        {
            // The 2D ellipse sets only X and Y of the centre, and otherwise builds the same
            // full-turn arc as AddEllipse.
            EllipticalArcShape ellipse = new EllipticalArcShape();  // 楕円図形

            ellipse.CenterPoint.X = centerX;
            ellipse.CenterPoint.Y = centerY;

            ellipse.MajorLength = majorAxisLength;
            ellipse.MajorAxisAngle = majorAxisAngle;
            ellipse.StartAngle = 0;
            ellipse.RatioMinorMajor = ratioMinorMajor;
            // This is the same 2π sweep as in AddEllipse, so the 2D and 3D ellipses differ only in
            // the centre's Z.
            ellipse.SweepAngle = (float)(2.0 * 2.0 * Math.Asin(1.0));
            ellipse.MaximumSegmentationError = 0;

            this.boundaryShapeList.Add(ellipse);
        }

        /// <summary>
        /// 楕円図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddEllipse(
            float centerX,
            float centerY,
            float centerZ,
            float majorAxisLength,
            float majorAxisAngle,
            float ratioMinorMajor,
            float maximumSegmentationError)
        {
            // This overload takes the segmentation error instead of writing 0.
            EllipticalArcShape ellipse = new EllipticalArcShape();  // 楕円図形

            ellipse.CenterPoint.X = centerX;
            ellipse.CenterPoint.Y = centerY;
            ellipse.CenterPoint.Z = centerZ;

            ellipse.MajorLength = majorAxisLength;
            ellipse.MajorAxisAngle = majorAxisAngle;
            ellipse.StartAngle = 0;
            ellipse.RatioMinorMajor = ratioMinorMajor;
            ellipse.SweepAngle = (float)(2.0 * 2.0 * Math.Asin(1.0));
            // The error is assigned through the ellipse's own property, whereas circles, arcs and
            // Bézier curves go through SetMaximumSegmentationError.
            ellipse.MaximumSegmentationError = maximumSegmentationError;

            this.boundaryShapeList.Add(ellipse);
        }

        /// <summary>
        /// 楕円図形を「境界図形リスト」に登録します。
        /// </summary>
        /// <remarks>
        /// <para>Z軸に0（アキシス・プログレッション軸の平面上の図形）を指定したのと同じになります。</para>
        /// </remarks>
        [SmapiCppIncluded]
        public void AddEllipse2D(float centerX, float centerY, float majorAxisLength, float majorAxisAngle, float ratioMinorMajor, float maximumSegmentationError)
        {
            // The 2D full ellipse with a caller-chosen segmentation error.
            EllipticalArcShape ellipse = new EllipticalArcShape();  // 楕円図形

            ellipse.CenterPoint.X = centerX;
            ellipse.CenterPoint.Y = centerY;

            ellipse.MajorLength = majorAxisLength;
            ellipse.MajorAxisAngle = majorAxisAngle;
            ellipse.StartAngle = 0;
            ellipse.RatioMinorMajor = ratioMinorMajor;
            ellipse.SweepAngle = (float)(2.0 * 2.0 * Math.Asin(1.0));
            // The error is stored as given, so passing 0 gives the same shape AddEllipse2D
            // produces.
            ellipse.MaximumSegmentationError = maximumSegmentationError;

            this.boundaryShapeList.Add(ellipse);
        }
        #endregion

        #region 境界図形の追加(楕円弧図形)

        /// <summary>
        /// 楕円弧図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddEllipticalArc(
            float centerX,
            float centerY,
            float centerZ,
            float majorAxisLength,
            float majorAxisAngle,
            float ratioMinorMajor,
            float startAngle,
            float sweepAngle)
        {
            // Unlike AddEllipse, the start and sweep come from the caller, so a start of 0 and a
            // sweep of 2π here give the same shape AddEllipse builds.
            EllipticalArcShape ellipticalArc = new EllipticalArcShape();  // 楕円弧図形

            ellipticalArc.CenterPoint.X = centerX;
            ellipticalArc.CenterPoint.Y = centerY;
            ellipticalArc.CenterPoint.Z = centerZ;

            ellipticalArc.MajorLength = majorAxisLength;
            ellipticalArc.MajorAxisAngle = majorAxisAngle;
            ellipticalArc.RatioMinorMajor = ratioMinorMajor;


            // Both angles are stored raw, without wrapping into one turn or checking the sign.
            ellipticalArc.StartAngle = startAngle;
            ellipticalArc.SweepAngle = sweepAngle;
            // The error is 0 when no segmentation error is given, matching the full-ellipse
            // overloads.
            ellipticalArc.MaximumSegmentationError = 0;

            this.boundaryShapeList.Add(ellipticalArc);
        }

        /// <summary>
        /// 楕円弧図形を「境界図形リスト」に登録します。
        /// </summary>
        /// <remarks>
        /// <para>Z軸に0（アキシス・プログレッション軸の平面上の図形）を指定したのと同じになります。</para>
        /// </remarks>
        [SmapiCppIncluded]
        public void AddEllipticalArc2D(
            float centerX,
            float centerY,
            float majorAxisLength,
            float majorAxisAngle,
            float ratioMinorMajor,
            float startAngle,
            float sweepAngle)
        {
            // The 2D elliptical arc leaves the centre's Z at its initial value.
            EllipticalArcShape ellipticalArc = new EllipticalArcShape();  // 楕円弧図形

            ellipticalArc.CenterPoint.X = centerX;
            ellipticalArc.CenterPoint.Y = centerY;

            ellipticalArc.MajorLength = majorAxisLength;
            ellipticalArc.MajorAxisAngle = majorAxisAngle;
            ellipticalArc.RatioMinorMajor = ratioMinorMajor;


            ellipticalArc.StartAngle = startAngle;
            ellipticalArc.SweepAngle = sweepAngle;
            // The error is again written as 0 explicitly, matching the other overloads without an
            // error argument.
            ellipticalArc.MaximumSegmentationError = 0;

            this.boundaryShapeList.Add(ellipticalArc);
        }

        /// <summary>
        /// 楕円弧図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddEllipticalArc(
            float centerX,
            float centerY,
            float centerZ,
            float majorAxisLength,
            float majorAxisAngle,
            float ratioMinorMajor,
            float startAngle,
            float sweepAngle,
            float maximumSegmentationError)
        {
            //
            // 楕円弧図形を生成
            //
            EllipticalArcShape ellipticalArc = new EllipticalArcShape();

            // This sets the same fields as the overload without a segmentation error; only the
            // error value below differs.
            ellipticalArc.CenterPoint.X = centerX;
            ellipticalArc.CenterPoint.Y = centerY;
            ellipticalArc.CenterPoint.Z = centerZ;

            ellipticalArc.MajorLength = majorAxisLength;
            ellipticalArc.MajorAxisAngle = majorAxisAngle;
            ellipticalArc.RatioMinorMajor = ratioMinorMajor;


            ellipticalArc.StartAngle = startAngle;
            ellipticalArc.SweepAngle = sweepAngle;
            // The caller's error is written directly to the ellipse property, with no check for
            // zero or negative values.
            ellipticalArc.MaximumSegmentationError = maximumSegmentationError;

            this.boundaryShapeList.Add(ellipticalArc);
        }

        /// <summary>
        /// 楕円弧図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddEllipticalArc2D(
            float centerX,
            float centerY,
            float majorAxisLength,
            float majorAxisAngle,
            float ratioMinorMajor,
            float startAngle,
            float sweepAngle,
            float maximumSegmentationError)
        {
            // The 2D elliptical arc with an error argument, built field by field like the 3D
            // version.
            EllipticalArcShape ellipticalArc = new EllipticalArcShape();  // 楕円弧図形

            ellipticalArc.CenterPoint.X = centerX;
            ellipticalArc.CenterPoint.Y = centerY;

            ellipticalArc.MajorLength = majorAxisLength;
            ellipticalArc.MajorAxisAngle = majorAxisAngle;
            ellipticalArc.RatioMinorMajor = ratioMinorMajor;


            ellipticalArc.StartAngle = startAngle;
            ellipticalArc.SweepAngle = sweepAngle;
            // The error is set last, before the append.
            ellipticalArc.MaximumSegmentationError = maximumSegmentationError;

            this.boundaryShapeList.Add(ellipticalArc);
        }
        #endregion

        #region 境界図形の追加(矩形図形)

        /// <summary>
        /// 矩形図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddRectangle(
            float lowerLeftX,
            float lowerLeftY,
            float upperRightX,
            float upperRightY,
            float angle,
            float elevation)
        {
            // The rectangle is stored as a closed four-vertex PolylineShape, the same type
            // AddPolygon produces, rather than as a separate rectangle type.
            PolylineShape rectangle = new PolylineShape();  // 矩形

            // All four corners share the elevation as their Z value, so the rectangle lies in a
            // plane parallel to XY at that height.
            Point3D previousPoint = new Point3D(lowerLeftX, lowerLeftY, elevation);
            // Corners run lower-left, lower-right, upper-right, upper-left: with (0,0) and (10,5)
            // that is (0,0), (10,0), (10,5), (0,5), counter-clockwise. If the upper-right value is
            // smaller on exactly one axis, the order turns clockwise; for example, (10,0) and
            // (0,5) give (10,0), (0,0), (0,5), (10,5).
            Point3D nextPoint0 = new Point3D(upperRightX, lowerLeftY, elevation);
            Point3D nextPoint1 = new Point3D(upperRightX, upperRightY, elevation);
            Point3D nextPoint2 = new Point3D(lowerLeftX, upperRightY, elevation);

            // The other three corners are turned by angle about the lower-left corner, which does
            // not move, so the rectangle pivots on that corner rather than its centre. The return
            // value of Rotate is not used, so the call is relied on to change each point itself.
            nextPoint0.Rotate(angle, previousPoint);
            nextPoint1.Rotate(angle, previousPoint);
            nextPoint2.Rotate(angle, previousPoint);

            // Vertices are added in the corner order above, and the first point is not repeated at
            // the end because Closed is set below.
            rectangle.AddVertex(previousPoint);
            rectangle.AddVertex(nextPoint0);
            rectangle.AddVertex(nextPoint1);
            rectangle.AddVertex(nextPoint2);

            // Closing joins the last corner back to the first, which supplies the rectangle's
            // fourth edge.
            rectangle.Closed = true;

            // The rectangle is appended as one boundary shape; its points are not merged with any
            // other shape's points.
            this.boundaryShapeList.Add(rectangle);
        }

        /// <summary>
        /// 矩形図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        public void AddRectangle2D(
            float lowerLeftX,
            float lowerLeftY,
            float upperRightX,
            float upperRightY,
            float angle)
        {
            // This is the same construction as AddRectangle, with the elevation fixed at 0.
            PolylineShape rectangle = new PolylineShape();  // 矩形

            // Every corner gets Z = 0, so this matches calling AddRectangle with an elevation of
            // 0.
            Point3D previousPoint = new Point3D(lowerLeftX, lowerLeftY, 0);
            Point3D nextPoint0 = new Point3D(upperRightX, lowerLeftY, 0);
            Point3D nextPoint1 = new Point3D(upperRightX, upperRightY, 0);
            Point3D nextPoint2 = new Point3D(lowerLeftX, upperRightY, 0);

            // The pivot is again the lower-left corner, which stays where it was given.
            nextPoint0.Rotate(angle, previousPoint);
            nextPoint1.Rotate(angle, previousPoint);
            nextPoint2.Rotate(angle, previousPoint);

            rectangle.AddVertex(previousPoint);
            rectangle.AddVertex(nextPoint0);
            rectangle.AddVertex(nextPoint1);
            rectangle.AddVertex(nextPoint2);

            rectangle.Closed = true;

            this.boundaryShapeList.Add(rectangle);
        }
        #endregion

        #region 境界図形の追加(折線図形)

        /// <summary>
        /// 折線図形をを「境界図形リスト」に登録します。
        /// </summary>
        /// <param name="vertices">折線の各頂点</param>
        [SmapiCppIncluded]
        [ComVisible(false)]
        public void AddPolyline(IEnumerable<Point3D> vertices)
        {
            // This builds an open outline: Closed is not set here, unlike AddPolygon, so the shape
            // keeps the value a new PolylineShape starts with.
            PolylineShape polyline = new PolylineShape();  // 折線図形

            // Vertices are added in enumeration order after a single pass. A null vertices throws
            // at the loop before any shape is stored. An empty sequence still appends a polyline
            // with no vertices.
            foreach (Point3D vertex in vertices)
            {
                polyline.AddVertex(vertex);
            }

            // The polyline is appended even if it received fewer than two vertices; no count check
            // happens here.
            this.boundaryShapeList.Add(polyline);
        }

        /// <summary>
        /// 閉じた折線図形を「境界図形リスト」に登録します。
        /// </summary>
        /// <param name="vertices">折線の各頂点</param>
        [SmapiCppIncluded]
        [ComVisible(false)]
        public void AddPolygon(IEnumerable<Point3D> vertices)
        {
            // This is the same as AddPolyline except that the outline is marked closed.
            PolylineShape polyline = new PolylineShape();  // 折線図形

            foreach (Point3D vertex in vertices)
            {
                polyline.AddVertex(vertex);
            }

            // Because the outline is closed, the first vertex need not be repeated at the end; the
            // last vertex is joined back to the first.
            polyline.Closed = true;

            this.boundaryShapeList.Add(polyline);
        }
        #endregion


        #region 境界図形の追加(三次ベジエ 図形)

        /// <summary>
        /// 三次ベジエ図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        [ComVisible(false)]
        public void AddDeg3Bezier(IEnumerable<Point3D> vertices)
        {
            // The points become control points in the order given; their number is not checked
            // here, and an empty sequence still appends a curve.
            Degree3BezierShape bezierCurve = new Degree3BezierShape();  // 三次ベジエ曲線図形

            foreach (Point3D vertex in vertices)
            {
                // Each point is passed as a control point, not as an on-curve vertex.
                bezierCurve.AddControlPoint(vertex);
            }

            this.boundaryShapeList.Add(bezierCurve);
        }

        /// <summary>
        /// <see cref="Degree3BezierShape.MaximumSegmentationError"/>が指定可能な、三次ベジエ図形を「境界図形リスト」に登録します。
        /// </summary>
        [SmapiCppIncluded]
        [ComVisible(false)]
        public void AddDeg3Bezier(IEnumerable<Point3D> vertices,float maximumSegmentationError)
        {
            // This overload also takes a segmentation error, applied after all control points are
            // added.
            Degree3BezierShape bezierCurve = new Degree3BezierShape();  // 三次ベジエ曲線図形

            foreach (Point3D vertex in vertices)
            {
                bezierCurve.AddControlPoint(vertex);
            }

            // The value is set through the same IScanShape helper that circles and arcs use.
            SetMaximumSegmentationError(bezierCurve, maximumSegmentationError);

            this.boundaryShapeList.Add(bezierCurve);
        }
        #endregion


        #region 境界図形の追加(境界図形型を直接指定)
        /// <summary>
        /// 境界図形型を直接指定して、境界図形を追加します。
        /// </summary>
        /// <remarks>
        /// <para>指定するインスタンスは直接登録されるので、生成後は編集しないでください。</para>
        /// </remarks>
        [ComVisible(false)]
        internal void AddBoundaryShape(ScanShape shape)
        {
            // This internal entry point stores the caller's shape by reference, with no cloning,
            // null check or type check. Any ScanShape, including another HatchShape, can therefore
            // become a boundary, and later edits to it show through here.
            this.boundaryShapeList.Add(shape);
        }
        #endregion

        /// <summary>
        /// 図形の最大分割誤差を<see cref="IScanShape"/>経由で設定します。
        /// </summary>
        private static void SetMaximumSegmentationError(ScanShape shape,float maximumSegmentationError)
        {
            ((IScanShape)shape).MaximumSegmentationError = maximumSegmentationError;
        }
    }
}
