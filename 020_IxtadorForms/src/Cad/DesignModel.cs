/*
 * Declares the enumerations that name a CAD canvas's cursor shapes, dialog kinds, editing
 * operations, selection behaviours and grid styles. It holds no logic: other code uses these
 * values to choose what the canvas shows or does. Only CanvasSelectionMethods gives its members
 * explicit values, as bit flags. Every other enum numbers its members from zero in declaration
 * order.
 */
using System;

namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// Members have no explicit values, so they number from 0 in declaration order.
    /// default(CanvasCursorType) is therefore Inserting, and adding a member in the middle shifts
    /// the value of every later one.
    /// </summary>
    public enum CanvasCursorType { 
            
        Inserting, 
        
        Selecting,

        Panning, 
        
        Moving,

        SizeNS,

        SizeEW,

        OpenHand,

        ClosedHand
    }

    /// <summary>
    /// Values are implicit, so they run from 0 for SymmetricPolylineNoOfSides upward in the order
    /// written.
    /// </summary>
    public enum CanvasDialogType {
        
        /// <summary>対称多角形の辺の数ダイアログ。</summary>
        SymmetricPolylineNoOfSides,
            
        /// <summary>対称多角形の配置状態のダイアログ。</summary>
        SymmetricPolylineInserting,

        /// <summary>ハッチング配置状態のダイアログ。</summary>
        HatchingInserting,

        /// <summary>ハッチング編集状態のダイアログ。</summary>
        HatchingEditing,

        /// <summary>文字配置状態のダイアログ。</summary>
        TextInserting,

        /// <summary>文字編集状態のダイアログ。</summary>
        TextEditing,

        /// <summary>配置率ダイアログ。</summary>
        ScaleFactor,

        /// <summary>アレイ作成のダイアログ。</summary>
        ArrayCreating,

        /// <summary>四角のアレイ編集ダイアログ。</summary>
        RectangularArrayEditing,

        /// <summary>フィレット半径の指定ダイアログ。</summary>
        FilletRadius,

        /// <summary>SimpleTextの作成ダイアログ。</summary>
        SimpleText,

        /// <summary>多角形編集(多角形までくずす)のトレランス指定ダイアログ。</summary>
        SimplifyPolylinesTolerance,

        /// <summary>形状結合のトレランス指定ダイアログ。</summary>
        JoiningTolerance,

        /// <summary>オーバーラップ除去のトレランス指定ダイアログ。</summary>
        OverlapRemoving,

        /// <summary>鏡像のダイアログ。</summary>
        Mirroring,

        /// <summary>プリミティブを分割指示状態のダイアログ。</summary>
        Divide,

        /// <summary>ポーラアレイ編集指示状態のダイアログ。</summary>
        PolarArrayEditing,

        /// <summary>シーケンス編集指示状態のダイアログ。</summary>
        SequenceEdit,

        /// <summary>線フィッティング指示状態のダイアログ。</summary>
        CurveFitting,

        /// <summary>パステキスト編集状態のダイアログ。</summary>
        PathTextEditing,

        /// <summary>バーコード編集状態のダイアログ。</summary>
        BarcodeEditing,

        SpiralEditing,

        BezierPathFreehandSmoothness,

        LayerSelect,
        MoveToLayer,
        PointLocation,
        CutterCompensation,
        LILOPropertyEditor,
        /// <summary>
        /// Others closes the list, so it holds the highest value, 28 in the present order.
        /// </summary>
        Others
    }

    /// <summary>
    /// Several names here, such as CurveFitting, Divide, SequenceEdit and CutterCompensation, also
    /// appear in CanvasDialogType, but with unrelated numbers. CurveFitting is 0 here and 18 there,
    /// so a numeric cast between the two enums does not match like-named members.
    /// </summary>
    public enum CanvasOperation {

        CurveFitting,												// 線フィッティング
        Paste,

        Offset, 

        Stroke,

        Skew,

        Trim,

        Fillet,

        Rotate,

        Scale,

        Mirror,
        MirrorOnXAxis,
        MirrorOnYAxis,
        MirrorOnGivenAxis,

        FlipHorizontal,

        FlipVertical,

        Explode,
        ExplodeToPrimitives,

        Break,

        Join,

        Chamfer,

        Extend,

        RectangularArray,

        PolarArray,

        MakeSameSize,

        MakeSameHeight,

        MakeSameWidth,

        Group,
        
        Hatch,
        HatchLine,
        HatchOffset,
        HatchOffsetInOut,
        HatchHelix,

        LinearLengthMeasurement,
        AngularLengthMeasurement,
        AngleMeasurement,
        AreaMeasurement,

        Pan,
        LineParallelAssociation,
        MoveToOrigin,

        AlignLeftEdge,
        AlignRightEdge,
        AlignTopEdge,
        AlignBottomEdge,
        AlignCentersHorizontal,
        AlignCentersVertical,
        AlignCentersHorizontalAndVertical,
        DistributeRightEdgesHorizontally,
        DistributeLeftEdgesHorizontally,
        DistributeCenterHorizontally,
        DistributeHorizontally,
        DistributeTopEdgesVertically,
        DistributeBottomEdgesVertically,
        DistributeCenterVertically,
        DistributeVertically,

        Divide,

        Move,

        RemoveOverlaps,

        SimplifyPolylines,

        SequenceEdit,						    // シーケンス編集

        Clone,

        Bridge,

        Deform,

        Union,
     
        Difference,

        Intersection,

        ShapeBoundaryBoxEdit,                    // 形状｜境界形状編集

        Selection,

        Select,

        ZoomSelection,

        PathOptimization,

        CutterCompensation,

        DirectionalOptimize,

        LeadInLeadOut,

        PercOptimize,

        NickOptimize,

        MarkingQuality,

        MoveToLayer,

        MoveToImage
    }
      
    /// <summary>
    /// Each member is a distinct power of two, so settings combine with bitwise OR and are tested
    /// with AND. For example, ClickOnTheShape | ShiftToToggle is 1 | 16 = 17, and 17 &amp;
    /// CrossingWindow is 0, so crossing selection is not part of that combination.
    /// </summary>
    [Flags]
    public enum CanvasSelectionMethods {

        /// <summary>
        /// Zero sets no bit, so it is also the default value, and HasFlag(None) returns true for
        /// any value. Test for it by comparing with equality.
        /// </summary>
        None = 0,

        ClickOnTheShape = 1,

        CrossingWindow = 2,

        ClickInsideTheShape = 4,

        NoMultipleSelection = 8,

        ShiftToToggle = 16,

        ShiftToRemove = 32,

        ClearSelectionWhenNothingSelected = 64,

        /// <summary>
        /// Selects the shapes inside a polygon drawn point by point; it goes with neither
        /// CrossingWindow nor ShiftToRemove.
        /// </summary>
        PolygonalWindow = 128
    }

    /// <summary>
    /// None is first and so is 0, the value a GridStyle field holds until it is set.
    /// </summary>
    public enum GridStyle
    {
        None,
        Line,
        Dot
    }
}
