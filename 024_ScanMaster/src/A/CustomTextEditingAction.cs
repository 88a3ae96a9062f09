/*
 * Edits a single IxtadorText on a CAD canvas. The user can move it, scale it by corner and edge
 * handles on its character box, drag it by character anchor points, rotate it, edit it in a dialog
 * or a text-box action, and open a serial-number description. Mouse handlers choose an EditState.
 * During a drag, a PointGettingAction supplies the pointer, Draw renders a scaled clone held in
 * _previewText, and on completion the matching Apply method repeats the same arithmetic on _text
 * itself. Changes are recorded as a before-clone plus the edited text, either in an undo token or
 * in a command list supplied by the caller. Property A must set _text before Initialize, because
 * Initialize builds _vertexPoints and _characterPoints from it.
 */
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMaster.Customize;
using ScanMaster.Data.SerialNumber;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Documents;
using System.Windows.Markup;
using ScanMaster.ViewModel;

namespace A
{
    /// <summary>
    /// 文字列編集オブジェクト
    /// </summary>
    class CustomTextEditingAction : ShapeEditingAction
    {
        #region "列挙型定義"
        /// <summary>
        /// The explicit numbers matter. The class casts looked-up integers to EditState and
        /// compares (int)_editState with looked-up integers. In multi-selection mode, the state
        /// reported by HitTestHandles is stored as a hotspot ID through AddHotspot or ToggleHotspot
        /// and later cast back to EditState. Renumbering members would therefore change what every
        /// stored ID and looked-up comparison means.
        /// </summary>
        private enum EditState
        {
            /// <summary>
            /// 左下ドラッグ中
            /// </summary>
            LowerLeftDragging = 0,
            /// <summary>
            /// 右下ドラッグ中
            /// </summary>
            LowerRightDragging = 1,
            /// <summary>
            /// 右上ドラッグ中
            /// </summary>
            UpperRightDragging = 2,
            /// <summary>
            /// 左上ドラッグ中
            /// </summary>
            UpperLeftDragging = 3,
            /// <summary>
            /// 下辺ドラッグ中
            /// </summary>
            BottomSideDragging = 4,
            /// <summary>
            /// 右辺ドラッグ中
            /// </summary>
            RightSideDragging = 5,
            /// <summary>
            /// 上辺ドラッグ中
            /// </summary>
            TopSideDragging = 6,
            /// <summary>
            /// 左辺ドラッグ中
            /// </summary>
            LeftSideDragging = 7,
            /// <summary>
            /// 構成文字の点ドラッグ中
            /// </summary>
            CharacterPointDragging = 8,
            /// <summary>
            /// 平行移動ドラッグ中
            /// </summary>
            Moving = 9,
            /// <summary>
            /// テキストボックス編集中
            /// </summary>
            TextBoxEditing = 10,
            /// <summary>
            /// テキスト編集ダイアログ表示中
            /// </summary>
            DialogEditing = 11,
            /// <summary>
            /// なし
            /// </summary>
            None = 12,
            /// <summary>
            /// 待機中
            /// </summary>
            Waiting = 13,
            /// <summary>
            /// 回転ハンドルドラッグ中
            /// </summary>
            Rotating = 14
        }
        #endregion

        /// <summary>
        /// 編集中のテキストオブジェクト
        /// </summary>
        Ixtador.Framework.Shapes.IxtadorText _text;
        /// <summary>
        /// 描画用に複製した編集中のテキストオブジェクト
        /// </summary>
        Ixtador.Framework.Shapes.IxtadorText _previewText;
        /// <summary>
        /// 編集状態
        /// </summary>
        EditState _editState;

        #region "移動"
        /// <summary>
        /// 移動開始点
        /// </summary>
        Ixtador.Framework.Shapes.IxtadorPoint _moveStartPoint;
        /// <summary>
        /// 現在のカーソル座標
        /// </summary>
        Ixtador.Framework.Shapes.IxtadorPoint _cursorPoint;
        /// <summary>
        /// 構成文字の点のドラッグ開始点
        /// </summary>
        Ixtador.Framework.Shapes.IxtadorPoint _dragStartPoint;
        #endregion

        #region "ドラッグ"
        /// <summary>
        /// 構成文字の表示枠の頂点座標
        /// </summary>
        Ixtador.Framework.Shapes.IxtadorPoint[] _vertexPoints;
        /// <summary>
        /// ドラッグ先の座標を取得するアクション
        /// </summary>
        PointGettingAction _pointGettingAction;
        /// <summary>
        /// ドラッグ開始時のハンドル座標
        /// </summary>
        Ixtador.Framework.Shapes.IxtadorPoint _hotspotPoint;
        /// <summary>
        /// 座標比較の許容誤差
        /// </summary>
        private const float PointTolerance = 1e-05f;
        #endregion

        #region "マウスダウン時の拡大縮小情報保持用"
        /// <summary>
        /// ドラッグ開始時のX方向拡大率
        /// </summary>
        float _startScaleX = ROK.esw(88195);
        /// <summary>
        /// ドラッグ開始時のY方向拡大率
        /// </summary>
        float _startScaleY = ROK.esw(88199);
        #endregion

        /// <summary>
        /// テキストボックス編集用
        /// </summary>
        Ixtador.Forms.Cad.Edit.TextBoxEditingAction _textBoxEditingAction;

        /// <summary>
        /// ホスト
        /// </summary>
        IScanProjectContext _host;

        #region "コンテキストメニュー"
        /// <summary>
        /// Created lazily on the first AppendToContextMenu call that needs it, then reused. The
        /// same menu item, with its single Click subscription, is handed out each time the menu is
        /// built.
        /// </summary>
        ContextMenuItemInfo _adjustTextBoxMenu;
        /// <summary>
        /// Cached the same way as _adjustTextBoxMenu. It is added only when the text's
        /// TextProperties report serialization support.
        /// </summary>
        ContextMenuItemInfo _SerialNumberDescriptionMenu = null;
        #endregion

        /// <summary>
        /// アクションレシーバー
        /// </summary>
        IActionReceiver _actionReceiver;

        /// <summary>
        /// テキスト編集用画面
        /// </summary>
        ITextEditingDialog _textEditingDialog;

        /// <summary>
        /// 構成文字のボックス座標保存用
        /// </summary>
        List<Ixtador.Framework.Shapes.IxtadorPoint> _characterPoints;

        /// <summary>
        /// 前回描画時の回転角度
        /// </summary>
        float _lastRotationAngle;

        /// <summary>
        /// 文字列編集オブジェクト
        /// </summary>
        /// <param name="A">ホスト</param>
        public CustomTextEditingAction(IScanProjectContext A)
        {
            // Only the host is stored here. The text arrives later through property A, and the
            // action receiver through Initialize. The host supplies the ScanProject searched by
            // the serial-number menu and the active editor used after the text dialog closes.
            _host = A;
        }

        #region "プロパティ"
        /// <summary>
        /// 編集中のテキスト図形オブジェクトを設定します
        /// </summary>
        public Ixtador.Framework.Shapes.IxtadorText A
        {
            set
            {
                try
                {
                    // The shape is edited in place. The Apply methods, MoveShape, RotateShape, the
                    // dialog and the text-box action all change this instance, and undo depends on
                    // clones taken before each change.
                    _text = value;
                    // A working copy used for previews. Most drag starts replace it with a fresh
                    // clone, so a preview does not carry over changes from an earlier drag.
                    // Setting a null value makes this Clone call throw, which the catch below
                    // handles.
                    _previewText = (Ixtador.Framework.Shapes.IxtadorText)_text.Clone();
                }
                catch (Exception ex)
                {
                    // The exception and the arguments are passed to QPK and then rethrown, so the
                    // caller still sees the original failure. Nearly every member below repeats
                    // this catch-and-rethrow shape.
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// 図形の回転中心座標(描画オブジェクトの座標系)を取得します
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                try
                {
                    // Rotation happens about the text's BasePoint. RotationCompleted passes this
                    // property to _text.Rotate, so the committed rotation turns about the same
                    // point.
                    return _text.BasePoint.ToIxtadorPoint();
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// 図形の回転中心座標(ドキュメント座標系)を取得します
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get
            {
                try
                {
                    // Returns the same BasePoint as RotationRefPoint, so the document-side and
                    // drawing-side rotation centres coincide for text.
                    return _text.BasePoint.ToIxtadorPoint();
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// 図形が回転移動可能かを表す値を取得します。
        /// </summary>
        public override bool ShapeRotatable
        {
            get
            {
                try
                {
                    // The answer comes from a fixed lookup and does not depend on _text.
                    // RotateShape checks it and adds neither a rotation nor an undo command when
                    // it is false.
                    return (ROK.A(85563) != 0);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        #endregion

        /// <summary>
        /// Reports whether the text's extender carries TextProperties with IsSerializationSupport
        /// set. AppendToContextMenu shows the serial-number description item only when this returns
        /// true.
        /// </summary>
        private bool _IsSerializationSupported(PropertyExtender extender)
        {
            // The default result comes from a lookup. It is returned unchanged when the extender
            // is null or holds nothing under the key.
            bool isSerializationSupport = (ROK.A(85567) != 0);
            try
            {
                if (extender != null)
                {
                    // The property is fetched twice under the same looked-up key, once to test for
                    // null and once to cast. An object of another type under that key makes the
                    // cast throw InvalidCastException, which is rethrown.
                    if (extender.GetProperty(QOK.A(211506)) != null)
                    {
                        if (((ScanMaster.Data.Shapes.TextProperties)extender.GetProperty(QOK.A(211506))).IsSerializationSupport)
                        {
                            // Only a set IsSerializationSupport flag replaces the default. A clear
                            // flag leaves the looked-up default in place.
                            isSerializationSupport = (ROK.A(85571) != 0);
                        }
                    }
                }
                return isSerializationSupport;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, extender, isSerializationSupport);
                throw;
            }
        }

        /// <summary>
        /// Returns the SerializationVariableId stored in the text's TextProperties, or a looked-up
        /// default when there is no extender or no properties. SerialNumberDescriptionMenu_Click
        /// compares the result with a looked-up bound before searching the project's variables.
        /// </summary>
        private int _GetVariableID(PropertyExtender extender)
        {
            int serializationVariableId = 0;
            ScanMaster.Data.Shapes.TextProperties ssTextProperties = null;
            try
            {
                serializationVariableId = ROK.A(85575);
                if (extender != null)
                {
                    if (extender.GetProperty(QOK.A(211506)) != null)
                    {
                        ssTextProperties = (ScanMaster.Data.Shapes.TextProperties)extender.GetProperty(QOK.A(211506));
                        // The id is copied straight from the properties with no range check here;
                        // filtering happens in the caller.
                        serializationVariableId = ssTextProperties.SerializationVariableId;
                    }
                }

                return serializationVariableId;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, extender, serializationVariableId, ssTextProperties);
                throw;
            }
        }



        #region "描画系処理"

        /// <summary>
        /// 四角形を描画します
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        /// <param name="point1">座標</param>
        /// <param name="point2">座標</param>
        /// <param name="point3">座標</param>
        /// <param name="point4">座標</param>
        private static void DrawRectangle(IShapeDraw graphics, Ixtador.Framework.Shapes.IxtadorPoint point1, Ixtador.Framework.Shapes.IxtadorPoint point2, Ixtador.Framework.Shapes.IxtadorPoint point3, Ixtador.Framework.Shapes.IxtadorPoint point4)
        {
            // Draws the four sides in the order 1-2, 2-3, 3-4, 4-1, so the points must be passed
            // in order around the outline. Draw passes the four _vertexPoints entries and wraps
            // the call in dash mode.
            try
            {
                graphics.DrawLine(point1, point2);
                graphics.DrawLine(point2, point3);
                graphics.DrawLine(point3, point4);
                graphics.DrawLine(point4, point1);
            }
            catch (Exception ex)
            {
                QPK.C(ex, graphics, point1, point2, point3, point4);
                throw;
            }
        }

        /// <summary>
        /// 左下ハンドルドラッグ中の図形と枠を描画します
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        /// <param name="point">座標</param>
        private void DrawLowerLeftDragging(IShapeDraw graphics, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            Ixtador.Framework.Shapes.IxtadorPoint lowerLeft = null;
            Ixtador.Framework.Shapes.IxtadorPoint lowerRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint upperRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint upperLeft = null;
            Ixtador.Framework.Shapes.IxtadorPoint mouse = null;
            Ixtador.Framework.Shapes.IxtadorPoint loc = null;
            float angle = 0.0f;
            try
            {
                // _vertexPoints is null when the text lacks CbnLowerLeft or CbnUpperRight. In that
                // case nothing is drawn for this frame.
                if (_vertexPoints != null)
                {
                    // The corners are cloned because the transforms below rewrite points in place.
                    // _vertexPoints keeps the box from its last refresh, and only _previewText and
                    // the dashed frame reflect the drag.
                    lowerLeft = _vertexPoints[ROK.A(85579)].Clone();
                    lowerRight = _vertexPoints[ROK.A(85583)].Clone();
                    upperRight = _vertexPoints[ROK.A(85587)].Clone();
                    upperLeft = _vertexPoints[ROK.A(85591)].Clone();
                    mouse = point.Clone();
                    // loc is the text's local origin in drawing coordinates. It is rescaled about
                    // the fixed corner below, so the preview grows or shrinks away from that
                    // corner.
                    loc = CenterLocation(_text);
                    // The box's tilt is taken from its bottom edge, lowerLeft to lowerRight. Its
                    // negation is used next to remove that tilt before the size arithmetic.
                    angle = GetAngle(lowerLeft, lowerRight, upperRight);
                    // Shifts each listed point so that lowerLeft becomes the origin, then rotates
                    // by -angle. The arithmetic below treats lowerRight as (w, 0) and upperLeft as
                    // (0, h), with the fixed upperRight at (w, h). lowerLeft itself is not listed
                    // because it only supplies the offset.
                    CoordinateTransform(-lowerLeft.X, -lowerLeft.Y, -angle, lowerRight, upperLeft, mouse, loc);

                    // This keeps the aspect ratio. The diagonal slope h/w is compared with the
                    // slope from the pointer to the fixed corner (w, h), and the pointer is then
                    // snapped onto the diagonal through the origin and (w, h). Example: w = 10, h
                    // = 5, pointer (2, 3). Since 0.5 > 2/8 = 0.25, the Y coordinate is replaced.
                    if (Math.Abs(upperLeft.Y / lowerRight.X) > Math.Abs((upperLeft.Y - mouse.Y) / (lowerRight.X - mouse.X)))
                    {
                        // This simplifies to h * mouse.X / w, the point on the diagonal with the
                        // pointer's X. In the example, mouse becomes (2, 1).
                        mouse.Y = -upperLeft.Y / lowerRight.X * (lowerRight.X - mouse.X) + upperLeft.Y;
                    }
                    else
                    {
                        // Otherwise the pointer's Y is kept and X becomes w * mouse.Y / h, which
                        // is again a point on the diagonal.
                        mouse.X = -lowerRight.X / upperLeft.Y * (upperLeft.Y - mouse.Y) + lowerRight.X;
                    }


                    // Each ratio compares the new side with the box as it was at drag start, then
                    // multiplies the scale saved at that moment, so the scale is absolute rather
                    // than compounded per frame. Example: (10 - 2) / 10 = 0.8 and (5 - 1) / 5 =
                    // 0.8. A starting ScaleX of 2 gives 1.6.
                    _previewText.ScaleX = (lowerRight.X - mouse.X) / lowerRight.X * _startScaleX;
                    _previewText.ScaleY = (upperLeft.Y - mouse.Y) / upperLeft.Y * _startScaleY;


                    // Moves the two corners adjacent to the pointer: lowerRight rises to the
                    // pointer's Y and upperLeft slides to its X. The dashed frame then outlines
                    // the resized box, with upperRight fixed.
                    lowerRight.Y += mouse.Y;
                    upperLeft.X += mouse.X;
                    // Rescales loc's offset from the fixed right and top edges by the same ratios.
                    // With the box above and loc at the origin: X = (0 - 10) * (2 - 10) / (2 - 2 -
                    // 10) + 10 = 2, and Y = (0 - 5) * (1 - 5) / (1 - 1 - 5) + 5 = 1. So loc ends
                    // up where the dragged corner went.
                    loc.X = ((loc.X - lowerRight.X) * (upperLeft.X - lowerRight.X) / (upperLeft.X - mouse.X - lowerRight.X)) + lowerRight.X;
                    loc.Y = ((loc.Y - upperLeft.Y) * (lowerRight.Y - upperLeft.Y) / (lowerRight.Y - mouse.Y - upperLeft.Y)) + upperLeft.Y;


                    // Rotates the same points back and shifts them by the anchor, returning them
                    // to drawing coordinates for the frame and for loc.
                    InverseCoordinateTransform(lowerLeft.X, lowerLeft.Y, angle, lowerRight, upperLeft, mouse, loc);

                    // loc passes through _text's InverseTransformationMatrix before SetLocation.
                    // The location and the two scales written to _previewText together place the
                    // resized preview.
                    loc.Transform(_text.InverseTransformationMatrix);
                    _previewText.SetLocation(loc);


                    // Only the preview is drawn. _text stays unchanged until ApplyLowerLeftDrag
                    // runs on completion.
                    graphics.DrawShapes(_previewText);

                    // The frame uses the snapped pointer as its moved corner, so it shows the
                    // constrained size rather than the raw pointer position.
                    graphics.EnableDashMode();
                    DrawDragFrame(graphics, mouse, lowerRight, upperRight, upperLeft);
                    graphics.DisableDashMode();
                }
            }
            catch (Exception ex)
            {
                QPK.H(ex, this, graphics, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle);
                throw;
            }
        }

        /// <summary>
        /// 右下ハンドルドラッグ中の図形と枠を描画します
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        /// <param name="point">座標</param>
        private void DrawLowerRightDragging(IShapeDraw graphics, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            Ixtador.Framework.Shapes.IxtadorPoint lowerLeft = null;
            Ixtador.Framework.Shapes.IxtadorPoint lowerRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint upperRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint upperLeft = null;
            Ixtador.Framework.Shapes.IxtadorPoint mouse = null;
            Ixtador.Framework.Shapes.IxtadorPoint loc = null;
            float angle = 0.0f;
            try
            {
                if (_vertexPoints != null)
                {
                    lowerLeft = _vertexPoints[ROK.A(85635)].Clone();
                    lowerRight = _vertexPoints[ROK.A(85639)].Clone();
                    upperRight = _vertexPoints[ROK.A(85643)].Clone();
                    upperLeft = _vertexPoints[ROK.A(85647)].Clone();
                    mouse = point.Clone();
                    loc = CenterLocation(_text);
                    angle = GetAngle(lowerLeft, lowerRight, upperRight);
                    // The origin is the dragged lowerRight corner. In this frame lowerLeft is (-w,
                    // 0), upperRight is (0, h), and the fixed opposite corner upperLeft
                    // corresponds to (-w, h).
                    CoordinateTransform(-lowerRight.X, -lowerRight.Y, -angle, lowerLeft, upperRight, mouse, loc);

                    // The same aspect-ratio test as the lower-left case, mirrored: the diagonal
                    // slope h/w is compared with the slope from the pointer to the fixed corner
                    // (-w, h).
                    if (Math.Abs((upperRight.Y - lowerLeft.Y) / (upperRight.X - lowerLeft.X)) > Math.Abs((mouse.Y - upperRight.Y) / (mouse.X - lowerLeft.X)))
                    {
                        // Simplifies to -h * mouse.X / w. Example: w = 10, h = 5, pointer (-2, 3).
                        // Since 0.5 > 2/8, mouse becomes (-2, 1).
                        mouse.Y = -(upperRight.Y - lowerLeft.Y) / (upperRight.X - lowerLeft.X) * (mouse.X - lowerLeft.X) + upperRight.Y;
                    }
                    else
                    {
                        // Keeps the pointer's Y and sets X = -w * mouse.Y / h, on the same
                        // diagonal.
                        mouse.X = -(upperRight.X - lowerLeft.X) / (upperRight.Y - lowerLeft.Y) * (mouse.Y - upperRight.Y) + lowerLeft.X;
                    }


                    // The width ratio is (mouse.X + w) / w and the height ratio is (h - mouse.Y) /
                    // h. The example gives 8/10 = 0.8 and 4/5 = 0.8, each multiplied by the scale
                    // saved at drag start.
                    _previewText.ScaleX = (mouse.X - lowerLeft.X) / (upperRight.X - lowerLeft.X) * _startScaleX;
                    _previewText.ScaleY = (mouse.Y - upperRight.Y) / (lowerLeft.Y - upperRight.Y) * _startScaleY;


                    // lowerLeft takes the pointer's Y and upperRight takes its X. upperLeft is the
                    // fixed corner, and loc is rescaled about it in the same way as in
                    // DrawLowerLeftDragging.
                    lowerLeft.Y += mouse.Y;
                    upperRight.X += mouse.X;
                    loc.X = ((loc.X - lowerLeft.X) * (upperRight.X - lowerLeft.X) / (upperRight.X - mouse.X - lowerLeft.X)) + lowerLeft.X;
                    loc.Y = ((loc.Y - upperRight.Y) * (lowerLeft.Y - upperRight.Y) / (lowerLeft.Y - mouse.Y - upperRight.Y)) + upperRight.Y;


                    InverseCoordinateTransform(lowerRight.X, lowerRight.Y, angle, lowerLeft, upperRight, mouse, loc);

                    loc.Transform(_text.InverseTransformationMatrix);
                    _previewText.SetLocation(loc);


                    graphics.DrawShapes(_previewText);

                    graphics.EnableDashMode();
                    // The corner order lowerLeft, pointer, upperRight, upperLeft keeps
                    // DrawDragFrame walking around the outline, with the pointer in lowerRight's
                    // place.
                    DrawDragFrame(graphics, lowerLeft, mouse, upperRight, upperLeft);
                    graphics.DisableDashMode();
                }
            }
            catch (Exception ex)
            {
                QPK.H(ex, this, graphics, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle);
                throw;
            }
        }

        /// <summary>
        /// 右上ハンドルドラッグ中の図形と枠を描画します
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        /// <param name="point">座標</param>
        private void DrawUpperRightDragging(IShapeDraw graphics, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            Ixtador.Framework.Shapes.IxtadorPoint lowerLeft = null;
            Ixtador.Framework.Shapes.IxtadorPoint lowerRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint upperRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint upperLeft = null;
            Ixtador.Framework.Shapes.IxtadorPoint mouse = null;
            Ixtador.Framework.Shapes.IxtadorPoint loc = null;
            float angle = 0.0f;
            try
            {
                if (_vertexPoints != null)
                {
                    lowerLeft = _vertexPoints[ROK.A(85691)].Clone();
                    lowerRight = _vertexPoints[ROK.A(85695)].Clone();
                    upperRight = _vertexPoints[ROK.A(85699)].Clone();
                    upperLeft = _vertexPoints[ROK.A(85703)].Clone();
                    mouse = point.Clone();
                    loc = CenterLocation(_text);
                    angle = GetAngle(lowerLeft, lowerRight, upperRight);
                    // The origin moves to the dragged upperRight corner. lowerRight becomes (0,
                    // -h), upperLeft becomes (-w, 0), and the fixed lowerLeft corresponds to (-w,
                    // -h).
                    CoordinateTransform(-upperRight.X, -upperRight.Y, -angle, lowerRight, upperLeft, mouse, loc);

                    // Compares h/w with the slope from the pointer to (-w, -h) to decide which
                    // pointer coordinate to keep.
                    if (Math.Abs((upperLeft.Y - lowerRight.Y) / (lowerRight.X - upperLeft.X)) > Math.Abs((mouse.Y - lowerRight.Y) / (mouse.X - upperLeft.X)))
                    {
                        // Simplifies to h * mouse.X / w. Example: w = 10, h = 5, pointer (-2, -3).
                        // Since 0.5 > 2/8, mouse becomes (-2, -1), and both ratios below equal
                        // 0.8: (-2 + 10) / 10 and (-1 + 5) / 5.
                        mouse.Y = (upperLeft.Y - lowerRight.Y) / (lowerRight.X - upperLeft.X) * (mouse.X - upperLeft.X) + lowerRight.Y;
                    }
                    else
                    {
                        // Keeps the pointer's Y and sets X = w * mouse.Y / h.
                        mouse.X = (lowerRight.X - upperLeft.X) / (upperLeft.Y - lowerRight.Y) * (mouse.Y - lowerRight.Y) + upperLeft.X;
                    }


                    _previewText.ScaleX = (mouse.X - upperLeft.X) / (lowerRight.X - upperLeft.X) * _startScaleX;
                    _previewText.ScaleY = (mouse.Y - lowerRight.Y) / (upperLeft.Y - lowerRight.Y) * _startScaleY;


                    // upperLeft follows the pointer's Y and lowerRight follows its X. lowerLeft
                    // stays fixed, and loc is rescaled about it.
                    upperLeft.Y += mouse.Y;
                    lowerRight.X += mouse.X;
                    loc.X = ((loc.X - upperLeft.X) * (lowerRight.X - upperLeft.X) / (lowerRight.X - mouse.X - upperLeft.X)) + upperLeft.X;
                    loc.Y = ((loc.Y - lowerRight.Y) * (upperLeft.Y - lowerRight.Y) / (upperLeft.Y - mouse.Y - lowerRight.Y)) + lowerRight.Y;


                    InverseCoordinateTransform(upperRight.X, upperRight.Y, angle, lowerRight, upperLeft, mouse, loc);

                    loc.Transform(_text.InverseTransformationMatrix);
                    _previewText.SetLocation(loc);


                    graphics.DrawShapes(_previewText);

                    graphics.EnableDashMode();
                    // The pointer takes upperRight's place in the dashed outline.
                    DrawDragFrame(graphics, lowerLeft, lowerRight, mouse, upperLeft);
                    graphics.DisableDashMode();
                }
            }
            catch (Exception ex)
            {
                QPK.H(ex, this, graphics, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle);
                throw;
            }
        }

        /// <summary>
        /// 左上ハンドルドラッグ中の図形と枠を描画します
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        /// <param name="point">座標</param>
        private void DrawUpperLeftDragging(IShapeDraw graphics, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            Ixtador.Framework.Shapes.IxtadorPoint lowerLeft = null;
            Ixtador.Framework.Shapes.IxtadorPoint lowerRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint upperRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint upperLeft = null;
            Ixtador.Framework.Shapes.IxtadorPoint mouse = null;
            Ixtador.Framework.Shapes.IxtadorPoint loc = null;
            float angle = 0.0f;
            try
            {
                if (_vertexPoints != null)
                {
                    lowerLeft = _vertexPoints[ROK.A(85747)].Clone();
                    lowerRight = _vertexPoints[ROK.A(85751)].Clone();
                    upperRight = _vertexPoints[ROK.A(85755)].Clone();
                    upperLeft = _vertexPoints[ROK.A(85759)].Clone();
                    mouse = point.Clone();
                    loc = CenterLocation(_text);
                    angle = GetAngle(lowerLeft, lowerRight, upperRight);
                    // The origin is the dragged upperLeft corner. lowerLeft becomes (0, -h),
                    // upperRight becomes (w, 0), and the fixed lowerRight corresponds to (w, -h).
                    CoordinateTransform(-upperLeft.X, -upperLeft.Y, -angle, lowerLeft, upperRight, mouse, loc);

                    // Compares the diagonal slope h/w with the slope from the pointer to the fixed
                    // corner (w, -h).
                    if (Math.Abs((upperRight.Y - lowerLeft.Y) / (upperRight.X - lowerLeft.X)) > Math.Abs((mouse.Y - lowerLeft.Y) / (mouse.X - upperRight.X)))
                    {
                        // Simplifies to -h * mouse.X / w. Example: w = 10, h = 5, pointer (2, -3).
                        // mouse becomes (2, -1), giving (2 - 10) / (0 - 10) = 0.8 across and (-1 +
                        // 5) / (0 + 5) = 0.8 down.
                        mouse.Y = -(upperRight.Y - lowerLeft.Y) / (upperRight.X - lowerLeft.X) * (mouse.X - upperRight.X) + lowerLeft.Y;
                    }
                    else
                    {
                        // Keeps the pointer's Y and sets X = -w * mouse.Y / h.
                        mouse.X = -(upperRight.X - lowerLeft.X) / (upperRight.Y - lowerLeft.Y) * (mouse.Y - lowerLeft.Y) + upperRight.X;
                    }


                    _previewText.ScaleX = (mouse.X - upperRight.X) / (lowerLeft.X - upperRight.X) * _startScaleX;
                    _previewText.ScaleY = (mouse.Y - lowerLeft.Y) / (upperRight.Y - lowerLeft.Y) * _startScaleY;


                    // upperRight follows the pointer's Y and lowerLeft follows its X, around the
                    // fixed lowerRight corner.
                    upperRight.Y += mouse.Y;
                    lowerLeft.X += mouse.X;
                    loc.X = ((loc.X - upperRight.X) * (lowerLeft.X - upperRight.X) / (lowerLeft.X - mouse.X - upperRight.X)) + upperRight.X;
                    loc.Y = ((loc.Y - lowerLeft.Y) * (upperRight.Y - lowerLeft.Y) / (upperRight.Y - mouse.Y - lowerLeft.Y)) + lowerLeft.Y;


                    InverseCoordinateTransform(upperLeft.X, upperLeft.Y, angle, lowerLeft, upperRight, mouse, loc);

                    loc.Transform(_text.InverseTransformationMatrix);
                    _previewText.SetLocation(loc);


                    graphics.DrawShapes(_previewText);

                    graphics.EnableDashMode();
                    // The pointer stands in for upperLeft as the fourth point of the frame.
                    DrawDragFrame(graphics, lowerLeft, lowerRight, upperRight, mouse);
                    graphics.DisableDashMode();
                }
            }
            catch (Exception ex)
            {
                QPK.H(ex, this, graphics, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle);
                throw;
            }
        }

        /// <summary>
        /// 左辺ハンドルドラッグ中の図形と枠を描画します
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        /// <param name="point">座標</param>
        private void DrawLeftSideDragging(IShapeDraw graphics, IxtadorPoint point)
        {
            IxtadorPoint lowerLeft = null;
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint upperLeft = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;
            IxtadorPoint sideCenter = null;
            try
            {
                if (_vertexPoints != null)
                {
                    lowerLeft = _vertexPoints[ROK.A(86127)].Clone();
                    lowerRight = _vertexPoints[ROK.A(86131)].Clone();
                    upperRight = _vertexPoints[ROK.A(86135)].Clone();
                    upperLeft = _vertexPoints[ROK.A(86139)].Clone();
                    mouse = point.Clone();
                    loc = CenterLocation(_text);
                    angle = GetAngle(lowerLeft, lowerRight, upperRight);
                    // sideCenter, derived from the two left-edge corners, becomes the origin of
                    // the rotated frame. Only X offsets from it are used afterwards.
                    sideCenter = new IxtadorPoint((lowerLeft.X + upperLeft.X) / ROK.esw(86143), (lowerLeft.Y + upperLeft.Y) / ROK.esw(86147));
                    // lowerRight is transformed as well because it marks the fixed right edge.
                    // upperRight is not listed and is drawn as stored.
                    CoordinateTransform(-sideCenter.X, -sideCenter.Y, -angle, lowerLeft, upperLeft, mouse, lowerRight, loc);

                    // Only the pointer's X changes the width; its Y is ignored, so ScaleY keeps
                    // the value cloned at drag start. Example: with lowerLeft.X = 0, lowerRight.X
                    // = 10 and mouse.X = 2, ScaleX = (0 + 2 - 10) / (0 - 10) = 0.8, times the
                    // starting scale.
                    _previewText.ScaleX = (lowerLeft.X + mouse.X - lowerRight.X) / (lowerLeft.X - lowerRight.X) * _startScaleX;

                    // Both left-edge corners shift by the pointer's X offset from the edge's
                    // origin.
                    lowerLeft.X += mouse.X;
                    upperLeft.X += mouse.X;
                    // Rescales loc's offset from the fixed right edge. With the numbers above and
                    // loc.X = 0: (0 - 10) * (2 - 10) / (2 - 2 - 10) + 10 = 2.
                    loc.X = ((loc.X - lowerRight.X) * (lowerLeft.X - lowerRight.X) / (lowerLeft.X - mouse.X - lowerRight.X)) + lowerRight.X;

                    InverseCoordinateTransform(sideCenter.X, sideCenter.Y, angle, lowerLeft, upperLeft, mouse, lowerRight, loc);

                    loc.Transform(_text.InverseTransformationMatrix);
                    _previewText.SetLocation(loc);
                    graphics.DrawShapes(_previewText);

                    graphics.EnableDashMode();
                    // The frame uses the moved left edge, the transformed lowerRight and the
                    // stored upperRight.
                    DrawDragFrame(graphics, lowerLeft, lowerRight, upperRight, upperLeft);
                    graphics.DisableDashMode();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, graphics, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle, sideCenter });
                throw;
            }
        }

        /// <summary>
        /// 上辺ハンドルドラッグ中の図形と枠を描画します
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        /// <param name="point">座標</param>
        private void DrawTopSideDragging(IShapeDraw graphics, IxtadorPoint point)
        {
            IxtadorPoint lowerLeft = null;
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint upperLeft = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;
            IxtadorPoint sideCenter = null;
            try
            {
                if (_vertexPoints != null)
                {
                    lowerLeft = _vertexPoints[ROK.A(86247)].Clone();
                    lowerRight = _vertexPoints[ROK.A(86251)].Clone();
                    upperRight = _vertexPoints[ROK.A(86255)].Clone();
                    upperLeft = _vertexPoints[ROK.A(86259)].Clone();
                    mouse = point.Clone();
                    loc = CenterLocation(_text);
                    angle = GetAngle(lowerLeft, lowerRight, upperRight);
                    // The origin is sideCenter, derived from the top-edge corners. lowerRight is
                    // carried through as the reference for the fixed bottom edge.
                    sideCenter = new IxtadorPoint((upperRight.X + upperLeft.X) / ROK.esw(86263), (upperRight.Y + upperLeft.Y) / ROK.esw(86267));
                    CoordinateTransform(-sideCenter.X, -sideCenter.Y, -angle, upperRight, upperLeft, mouse, lowerRight, loc);

                    // Only the pointer's Y matters. With upperRight.Y = 0, lowerRight.Y = -5 and
                    // mouse.Y = 1, ScaleY = (0 + 1 + 5) / (0 + 5) = 1.2, times the starting scale.
                    // ScaleX is left alone.
                    _previewText.ScaleY = (upperRight.Y + mouse.Y - lowerRight.Y) / (upperRight.Y - lowerRight.Y) * _startScaleY;

                    // Both top corners move by the pointer's Y offset from the edge.
                    upperRight.Y += mouse.Y;
                    upperLeft.Y += mouse.Y;
                    // loc's height above the fixed bottom edge grows by the same ratio. loc.Y = 0
                    // becomes (0 + 5) * (1 + 5) / (1 - 1 + 5) - 5 = 1.
                    loc.Y = ((loc.Y - lowerRight.Y) * (upperRight.Y - lowerRight.Y) / (upperRight.Y - mouse.Y - lowerRight.Y)) + lowerRight.Y;

                    InverseCoordinateTransform(sideCenter.X, sideCenter.Y, angle, upperRight, upperLeft, mouse, lowerRight, loc);

                    loc.Transform(_text.InverseTransformationMatrix);
                    _previewText.SetLocation(loc);
                    graphics.DrawShapes(_previewText);

                    graphics.EnableDashMode();
                    DrawDragFrame(graphics, lowerLeft, lowerRight, upperRight, upperLeft);
                    graphics.DisableDashMode();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, graphics, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle, sideCenter });
                throw;
            }
        }

        /// <summary>
        /// 右辺ハンドルドラッグ中の図形と枠を描画します
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        /// <param name="point">座標</param>
        private void DrawRightSideDragging(IShapeDraw graphics, IxtadorPoint point)
        {
            IxtadorPoint lowerLeft = null;
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint upperLeft = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;
            IxtadorPoint sideCenter = null;
            try
            {
                if (_vertexPoints != null)
                {
                    lowerLeft = _vertexPoints[ROK.A(86367)].Clone();
                    lowerRight = _vertexPoints[ROK.A(86371)].Clone();
                    upperRight = _vertexPoints[ROK.A(86375)].Clone();
                    upperLeft = _vertexPoints[ROK.A(86379)].Clone();
                    mouse = point.Clone();
                    loc = CenterLocation(_text);
                    angle = GetAngle(lowerLeft, lowerRight, upperRight);
                    // The origin is sideCenter, derived from the right-edge corners. lowerLeft is
                    // carried through as the fixed left edge.
                    sideCenter = new IxtadorPoint((lowerRight.X + upperRight.X) / ROK.esw(86383), (lowerRight.Y + upperRight.Y) / ROK.esw(86387));
                    CoordinateTransform(-sideCenter.X, -sideCenter.Y, -angle, lowerRight, upperRight, mouse, lowerLeft, loc);

                    // Example: lowerRight.X = 0, lowerLeft.X = -10 and mouse.X = 3 give (0 + 3 +
                    // 10) / (0 + 10) = 1.3. A pointer beyond the fixed edge makes the ratio
                    // negative.
                    _previewText.ScaleX = (lowerRight.X + mouse.X - lowerLeft.X) / (lowerRight.X - lowerLeft.X) * _startScaleX;

                    // Both right-edge corners move by the pointer's X offset.
                    lowerRight.X += mouse.X;
                    upperRight.X += mouse.X;
                    // loc.X keeps its proportional place between the fixed left edge and the moved
                    // right edge. loc.X = 0 becomes (0 + 10) * (3 + 10) / (3 - 3 + 10) - 10 = 3.
                    loc.X = ((loc.X - lowerLeft.X) * (lowerRight.X - lowerLeft.X) / (lowerRight.X - mouse.X - lowerLeft.X)) + lowerLeft.X;

                    InverseCoordinateTransform(sideCenter.X, sideCenter.Y, angle, lowerRight, upperRight, mouse, lowerLeft, loc);

                    loc.Transform(_text.InverseTransformationMatrix);
                    _previewText.SetLocation(loc);
                    graphics.DrawShapes(_previewText);

                    graphics.EnableDashMode();
                    DrawDragFrame(graphics, lowerLeft, lowerRight, upperRight, upperLeft);
                    graphics.DisableDashMode();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, graphics, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle, sideCenter });
                throw;
            }
        }

        /// <summary>
        /// 下辺ハンドルドラッグ中の図形と枠を描画します
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        /// <param name="point">座標</param>
        private void DrawBottomSideDragging(IShapeDraw graphics, IxtadorPoint point)
        {
            IxtadorPoint lowerLeft = null;
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint upperLeft = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;
            IxtadorPoint sideCenter = null;
            try
            {
                if (_vertexPoints != null)
                {
                    lowerLeft = _vertexPoints[ROK.A(86487)].Clone();
                    lowerRight = _vertexPoints[ROK.A(86491)].Clone();
                    upperRight = _vertexPoints[ROK.A(86495)].Clone();
                    upperLeft = _vertexPoints[ROK.A(86499)].Clone();
                    mouse = point.Clone();
                    loc = CenterLocation(_text);
                    angle = GetAngle(lowerLeft, lowerRight, upperRight);
                    // The origin is sideCenter, derived from the bottom-edge corners. upperRight
                    // is the reference for the fixed top edge.
                    sideCenter = new IxtadorPoint((lowerLeft.X + lowerRight.X) / ROK.esw(86503), (lowerLeft.Y + lowerRight.Y) / ROK.esw(86507));
                    CoordinateTransform(-sideCenter.X, -sideCenter.Y, -angle, lowerLeft, lowerRight, mouse, upperRight, loc);

                    // Example: lowerLeft.Y = 0, upperRight.Y = 5 and pointer Y = -1 give (0 - 1 -
                    // 5) / (0 - 5) = 1.2, so dragging the bottom edge away from the top enlarges
                    // ScaleY.
                    _previewText.ScaleY = (lowerLeft.Y + mouse.Y - upperRight.Y) / (lowerLeft.Y - upperRight.Y) * _startScaleY;

                    // Both bottom corners move by the pointer's Y offset.
                    lowerLeft.Y += mouse.Y;
                    lowerRight.Y += mouse.Y;
                    // loc's depth below the fixed top edge scales by the same ratio. loc.Y = 0
                    // becomes (0 - 5) * (-1 - 5) / (-1 + 1 - 5) + 5 = -1.
                    loc.Y = ((loc.Y - upperRight.Y) * (lowerLeft.Y - upperRight.Y) / (lowerLeft.Y - mouse.Y - upperRight.Y)) + upperRight.Y;

                    InverseCoordinateTransform(sideCenter.X, sideCenter.Y, angle, lowerLeft, lowerRight, mouse, upperRight, loc);

                    loc.Transform(_text.InverseTransformationMatrix);
                    _previewText.SetLocation(loc);
                    graphics.DrawShapes(_previewText);

                    graphics.EnableDashMode();
                    DrawDragFrame(graphics, lowerLeft, lowerRight, upperRight, upperLeft);
                    graphics.DisableDashMode();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, graphics, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle, sideCenter });
                throw;
            }
        }

        /// <summary>
        /// 左下ハンドルのドラッグ結果を図形に反映します
        /// </summary>
        /// <param name="point">座標</param>
        private bool ApplyLowerLeftDrag(IxtadorPoint point)
        {
            IxtadorPoint lowerLeft = null;
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint upperLeft = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;
            try
            {
                // A release within the looked-up tolerance of _hotspotPoint, the handle's starting
                // position, returns before _text is touched. The flag returned by this method
                // becomes isMove in PointGettingAction_ActionCompleted, which then either commits
                // the change or arms a new point-getting action.
                if (point.EqualXY(_hotspotPoint, ROK.esw(85803)))
                {
                    return (ROK.A(85807) != 0);
                }

                // With no box there is nothing to scale, and this exit also leaves _text
                // unchanged.
                if (_vertexPoints == null)
                {
                    return (ROK.A(85811) != 0);
                }

                // Repeats the DrawLowerLeftDragging arithmetic step by step but writes the results
                // into _text. The committed shape therefore matches the last preview drawn for the
                // same pointer position.
                lowerLeft = _vertexPoints[ROK.A(85815)].Clone();
                lowerRight = _vertexPoints[ROK.A(85819)].Clone();
                upperRight = _vertexPoints[ROK.A(85823)].Clone();
                upperLeft = _vertexPoints[ROK.A(85827)].Clone();
                mouse = point.Clone();
                loc = CenterLocation(_text);
                angle = GetAngle(lowerLeft, lowerRight, upperRight);
                CoordinateTransform(-lowerLeft.X, -lowerLeft.Y, -angle, lowerRight, upperLeft, mouse, loc);

                if (Math.Abs(upperLeft.Y / lowerRight.X) > Math.Abs((upperLeft.Y - mouse.Y) / (lowerRight.X - mouse.X)))
                {
                    mouse.Y = -upperLeft.Y / lowerRight.X * (lowerRight.X - mouse.X) + upperLeft.Y;
                }
                else
                {
                    mouse.X = -lowerRight.X / upperLeft.Y * (upperLeft.Y - mouse.Y) + lowerRight.X;
                }

                // The ratios multiply _startScaleX and _startScaleY. StartHandleDrag,
                // AddHotspotsSelections or ToggleHotspotsSelections set these from the text before
                // a drag; if none has run, the field initialisers supply them.
                _text.ScaleX = (lowerRight.X - mouse.X) / lowerRight.X * _startScaleX;
                _text.ScaleY = (upperLeft.Y - mouse.Y) / upperLeft.Y * _startScaleY;

                lowerRight.Y += mouse.Y;
                upperLeft.X += mouse.X;
                // loc is rescaled about the fixed upperRight corner, as in the preview, before
                // going back to drawing coordinates.
                loc.X = ((loc.X - lowerRight.X) * (upperLeft.X - lowerRight.X) / (upperLeft.X - mouse.X - lowerRight.X)) + lowerRight.X;
                loc.Y = ((loc.Y - upperLeft.Y) * (lowerRight.Y - upperLeft.Y) / (lowerRight.Y - mouse.Y - upperLeft.Y)) + upperLeft.Y;


                InverseCoordinateTransform(lowerLeft.X, lowerLeft.Y, angle, lowerRight, upperLeft, mouse, loc);

                loc.Transform(_text.InverseTransformationMatrix);
                // Writes the new origin into the real shape. Together with the two scales set
                // above, this commits the resize.
                _text.SetLocation(loc);

                // Writes moved points back into _vertexPoints, so handles drawn before the next
                // refresh reflect the drag.
                _vertexPoints[ROK.A(85871)].Copy(mouse);
                _vertexPoints[ROK.A(85875)].Copy(upperLeft);
                _vertexPoints[ROK.A(85879)].Copy(lowerRight);

                // This is the flag returned after the change has been applied.
                return (ROK.A(85883) != 0);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle);
                throw;
            }
        }

        /// <summary>
        /// 右下ハンドルのドラッグ結果を図形に反映します
        /// </summary>
        /// <param name="point">座標</param>
        private bool ApplyLowerRightDrag(IxtadorPoint point)
        {
            IxtadorPoint lowerLeft = null;
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;

            try
            {
                // Same guard as ApplyLowerLeftDrag against a release exactly on _hotspotPoint.
                if (point.EqualXY(_hotspotPoint, ROK.esw(85887)))
                {
                    return (ROK.A(85891) != 0);
                }

                if (_vertexPoints == null)
                {
                    return (ROK.A(85895) != 0);
                }

                lowerLeft = _vertexPoints[ROK.A(85899)].Clone();
                lowerRight = _vertexPoints[ROK.A(85903)].Clone();
                upperRight = _vertexPoints[ROK.A(85907)].Clone();
                mouse = point.Clone();
                loc = CenterLocation(_text);
                angle = GetAngle(lowerLeft, lowerRight, upperRight);
                // lowerRight is the origin. The diagonal snap below keeps the width and height
                // ratios equal, as in DrawLowerRightDragging.
                CoordinateTransform(-lowerRight.X, -lowerRight.Y, -angle, lowerLeft, upperRight, mouse, loc);

                if (Math.Abs((upperRight.Y - lowerLeft.Y) / (upperRight.X - lowerLeft.X)) > Math.Abs((mouse.Y - upperRight.Y) / (mouse.X - lowerLeft.X)))
                {
                    mouse.Y = -(upperRight.Y - lowerLeft.Y) / (upperRight.X - lowerLeft.X) * (mouse.X - lowerLeft.X) + upperRight.Y;
                }
                else
                {
                    mouse.X = -(upperRight.X - lowerLeft.X) / (upperRight.Y - lowerLeft.Y) * (mouse.Y - upperRight.Y) + lowerLeft.X;
                }

                // The committed scales come from the snapped pointer and the same saved starting
                // scales that the preview used.
                _text.ScaleX = (mouse.X - lowerLeft.X) / (upperRight.X - lowerLeft.X) * _startScaleX;
                _text.ScaleY = (mouse.Y - upperRight.Y) / (lowerLeft.Y - upperRight.Y) * _startScaleY;

                lowerLeft.Y += mouse.Y;
                upperRight.X += mouse.X;
                loc.X = ((loc.X - lowerLeft.X) * (upperRight.X - lowerLeft.X) / (upperRight.X - mouse.X - lowerLeft.X)) + lowerLeft.X;
                loc.Y = ((loc.Y - upperRight.Y) * (lowerLeft.Y - upperRight.Y) / (lowerLeft.Y - mouse.Y - upperRight.Y)) + upperRight.Y;


                // The points listed here return to drawing coordinates. loc is among them and
                // becomes the text's new location.
                InverseCoordinateTransform(lowerRight.X, lowerRight.Y, angle, lowerLeft, loc, upperRight);

                loc.Transform(_text.InverseTransformationMatrix);
                _vertexPoints[ROK.A(85947)].Copy(lowerLeft);
                // SetLocation receives loc after the inverse text matrix, which completes the
                // resize of _text.
                _text.SetLocation(loc);
                _vertexPoints[ROK.A(85951)].Copy(upperRight);
                _vertexPoints[ROK.A(85955)].Copy(lowerLeft);

                return (ROK.A(85959) != 0);
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, point, lowerLeft, lowerRight, upperRight, mouse, loc, angle);
                throw;
            }
        }

        /// <summary>
        /// 右上ハンドルのドラッグ結果を図形に反映します
        /// </summary>
        /// <param name="point">座標</param>
        private bool ApplyUpperRightDrag(IxtadorPoint point)
        {
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint upperLeft = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;

            try
            {
                // Returns early on a release at the starting handle position, or when there is no
                // box, in the same way as the other Apply methods.
                if (point.EqualXY(_hotspotPoint, ROK.esw(85963)))
                {
                    return (ROK.A(85967) != 0);
                }
                if (_vertexPoints == null)
                {
                    return (ROK.A(85971) != 0);
                }

                // lowerLeft is declared inside the try block because here it only feeds GetAngle
                // and is never transformed.
                IxtadorPoint lowerLeft = _vertexPoints[ROK.A(85975)].Clone();
                lowerRight = _vertexPoints[ROK.A(85979)].Clone();
                upperRight = _vertexPoints[ROK.A(85983)].Clone();
                upperLeft = _vertexPoints[ROK.A(85987)].Clone();
                mouse = point.Clone();
                loc = CenterLocation(_text);
                angle = GetAngle(lowerLeft, lowerRight, upperRight);
                // The raw pointer position is written into _vertexPoints before
                // CoordinateTransform rewrites mouse, so that entry holds a point in drawing
                // coordinates.
                _vertexPoints[ROK.A(85991)].Copy(mouse);
                CoordinateTransform(-upperRight.X, -upperRight.Y, -angle, lowerRight, upperLeft, mouse, loc);

                // The same diagonal test as in DrawUpperRightDragging, measured toward the fixed
                // lowerLeft corner.
                if (Math.Abs((upperLeft.Y - lowerRight.Y) / (lowerRight.X - upperLeft.X)) > Math.Abs((mouse.Y - lowerRight.Y) / (mouse.X - upperLeft.X)))
                {
                    mouse.Y = (upperLeft.Y - lowerRight.Y) / (lowerRight.X - upperLeft.X) * (mouse.X - upperLeft.X) + lowerRight.Y;
                }
                else
                {
                    mouse.X = (lowerRight.X - upperLeft.X) / (upperLeft.Y - lowerRight.Y) * (mouse.Y - lowerRight.Y) + upperLeft.X;
                }


                // With w = 10, h = 5 and a snapped pointer at (-2, -1), both ratios are 0.8,
                // multiplied by the starting scales.
                _text.ScaleX = (mouse.X - upperLeft.X) / (lowerRight.X - upperLeft.X) * _startScaleX;
                _text.ScaleY = (mouse.Y - lowerRight.Y) / (upperLeft.Y - lowerRight.Y) * _startScaleY;


                upperLeft.Y += mouse.Y;
                lowerRight.X += mouse.X;
                loc.X = ((loc.X - upperLeft.X) * (lowerRight.X - upperLeft.X) / (lowerRight.X - mouse.X - upperLeft.X)) + upperLeft.X;
                loc.Y = ((loc.Y - lowerRight.Y) * (upperLeft.Y - lowerRight.Y) / (upperLeft.Y - mouse.Y - lowerRight.Y)) + lowerRight.Y;


                InverseCoordinateTransform(upperRight.X, upperRight.Y, angle, lowerRight, upperLeft, loc);

                loc.Transform(_text.InverseTransformationMatrix);
                _vertexPoints[ROK.A(86031)].Copy(upperLeft);
                _vertexPoints[ROK.A(86035)].Copy(lowerRight);
                // The location is set after the corner write-backs and the inverse text matrix.
                _text.SetLocation(loc);

                return (ROK.A(86039) != 0);
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, point, lowerRight, upperRight, upperLeft, mouse, loc, angle);
                throw;
            }
        }

        /// <summary>
        /// 左上ハンドルのドラッグ結果を図形に反映します
        /// </summary>
        /// <param name="point">座標</param>
        private bool ApplyUpperLeftDrag(IxtadorPoint point)
        {
            IxtadorPoint lowerLeft = null;
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint upperLeft = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;
            try
            {
                // Same early exits as the other Apply methods: a release on the starting handle
                // position, or no box.
                if (point.EqualXY(_hotspotPoint, ROK.esw(86043)))
                {
                    return (ROK.A(86047) != 0);
                }
                if (_vertexPoints == null)
                {
                    return (ROK.A(86051) != 0);
                }

                lowerLeft = _vertexPoints[ROK.A(86055)].Clone();
                lowerRight = _vertexPoints[ROK.A(86059)].Clone();
                upperRight = _vertexPoints[ROK.A(86063)].Clone();
                upperLeft = _vertexPoints[ROK.A(86067)].Clone();
                mouse = point.Clone();
                loc = CenterLocation(_text);
                angle = GetAngle(lowerLeft, lowerRight, upperRight);
                // upperLeft is the origin. The snap keeps the pointer on the diagonal through the
                // fixed lowerRight corner.
                CoordinateTransform(-upperLeft.X, -upperLeft.Y, -angle, lowerLeft, upperRight, mouse, loc);

                if (Math.Abs((upperRight.Y - lowerLeft.Y) / (upperRight.X - lowerLeft.X)) > Math.Abs((mouse.Y - lowerLeft.Y) / (mouse.X - upperRight.X)))
                {
                    mouse.Y = -(upperRight.Y - lowerLeft.Y) / (upperRight.X - lowerLeft.X) * (mouse.X - upperRight.X) + lowerLeft.Y;
                }
                else
                {
                    mouse.X = -(upperRight.X - lowerLeft.X) / (upperRight.Y - lowerLeft.Y) * (mouse.Y - lowerLeft.Y) + upperRight.X;
                }


                // The width ratio is (mouse.X - w) / (-w) and the height ratio is (mouse.Y + h) /
                // h, each multiplied by the scale saved at drag start.
                _text.ScaleX = (mouse.X - upperRight.X) / (lowerLeft.X - upperRight.X) * _startScaleX;
                _text.ScaleY = (mouse.Y - lowerLeft.Y) / (upperRight.Y - lowerLeft.Y) * _startScaleY;


                upperRight.Y += mouse.Y;
                lowerLeft.X += mouse.X;
                loc.X = ((loc.X - upperRight.X) * (lowerLeft.X - upperRight.X) / (lowerLeft.X - mouse.X - upperRight.X)) + upperRight.X;
                loc.Y = ((loc.Y - lowerLeft.Y) * (upperRight.Y - lowerLeft.Y) / (upperRight.Y - mouse.Y - lowerLeft.Y)) + lowerLeft.Y;


                InverseCoordinateTransform(upperLeft.X, upperLeft.Y, angle, lowerLeft, upperRight, mouse, loc);

                loc.Transform(_text.InverseTransformationMatrix);
                _vertexPoints[ROK.A(86111)].Copy(lowerLeft);
                _vertexPoints[ROK.A(86115)].Copy(upperRight);
                _vertexPoints[ROK.A(86119)].Copy(lowerLeft);
                // Commits the new origin to _text once the corner values have been written to
                // _vertexPoints.
                _text.SetLocation(loc);

                return (ROK.A(86123) != 0);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle);
                throw;
            }
        }

        /// <summary>
        /// 下辺ハンドルのドラッグ結果を図形に反映します
        /// </summary>
        /// <param name="point">座標</param>
        private bool ApplyBottomSideDrag(IxtadorPoint point)
        {
            IxtadorPoint lowerLeft = null;
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint upperLeft = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;
            IxtadorPoint sideCenter = null;

            try
            {
                // Edge drags use the same guards as corner drags before any geometry is computed.
                if (point.EqualXY(_hotspotPoint, ROK.esw(86607)))
                {
                    return (ROK.A(86611) != 0);
                }
                if (_vertexPoints == null)
                {
                    return (ROK.A(86615) != 0);
                }

                lowerLeft = _vertexPoints[ROK.A(86619)].Clone();
                lowerRight = _vertexPoints[ROK.A(86623)].Clone();
                upperRight = _vertexPoints[ROK.A(86627)].Clone();
                upperLeft = _vertexPoints[ROK.A(86631)].Clone();
                mouse = point.Clone();
                loc = CenterLocation(_text);
                angle = GetAngle(lowerLeft, lowerRight, upperRight);
                sideCenter = new IxtadorPoint((lowerLeft.X + lowerRight.X) / ROK.esw(86635), (lowerLeft.Y + lowerRight.Y) / ROK.esw(86639));
                // Only the Y axis is edited in this method. X values go through the transforms,
                // but neither ScaleX nor loc.X is recomputed.
                CoordinateTransform(-sideCenter.X, -sideCenter.Y, -angle, lowerLeft, lowerRight, upperLeft, mouse, upperRight, loc);

                // The same ratio as in DrawBottomSideDragging, now written to _text.
                _text.ScaleY = (lowerLeft.Y + mouse.Y - upperRight.Y) / (lowerLeft.Y - upperRight.Y) * _startScaleY;

                lowerLeft.Y += mouse.Y;
                lowerRight.Y += mouse.Y;
                // Keeps loc in proportion between the fixed top edge and the moved bottom edge.
                loc.Y = ((loc.Y - upperRight.Y) * (lowerLeft.Y - upperRight.Y) / (lowerLeft.Y - mouse.Y - upperRight.Y)) + upperRight.Y;


                InverseCoordinateTransform(sideCenter.X, sideCenter.Y, angle, lowerLeft, lowerRight, mouse, upperRight, loc);

                loc.Transform(_text.InverseTransformationMatrix);
                _text.SetLocation(loc);


                // lowerLeft and lowerRight are written back to _vertexPoints; the top corners are
                // not touched.
                _vertexPoints[ROK.A(86695)].Copy(lowerLeft);
                _vertexPoints[ROK.A(86699)].Copy(lowerRight);

                return (ROK.A(86703) != 0);
            }
            catch (Exception ex)
            {
                QPK.H(ex, this, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle, sideCenter);
                throw;
            }
        }

        /// <summary>
        /// 右辺ハンドルのドラッグ結果を図形に反映します
        /// </summary>
        /// <param name="point">座標</param>
        private bool ApplyRightSideDrag(IxtadorPoint point)
        {
            IxtadorPoint lowerLeft = null;
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;
            IxtadorPoint sideCenter = null;

            try
            {
                // Guards against a release on the starting handle position or a missing box.
                if (point.EqualXY(_hotspotPoint, ROK.esw(86707)))
                {
                    return (ROK.A(86711) != 0);
                }
                if (_vertexPoints == null)
                {
                    return (ROK.A(86715) != 0);
                }

                lowerLeft = _vertexPoints[ROK.A(86719)].Clone();
                lowerRight = _vertexPoints[ROK.A(86723)].Clone();
                upperRight = _vertexPoints[ROK.A(86727)].Clone();
                mouse = point.Clone();
                loc = CenterLocation(_text);
                angle = GetAngle(lowerLeft, lowerRight, upperRight);
                // sideCenter, derived from the right-edge corners, is the origin; lowerLeft marks
                // the fixed left edge.
                sideCenter = new IxtadorPoint((lowerRight.X + upperRight.X) / ROK.esw(86731), (lowerRight.Y + upperRight.Y) / ROK.esw(86735));
                CoordinateTransform(-sideCenter.X, -sideCenter.Y, -angle, lowerRight, upperRight, mouse, lowerLeft, loc);

                // Only ScaleX changes, based on the pointer's X offset from the right edge.
                _text.ScaleX = (lowerRight.X + mouse.X - lowerLeft.X) / (lowerRight.X - lowerLeft.X) * _startScaleX;

                lowerRight.X += mouse.X;
                upperRight.X += mouse.X;
                // loc.X is rescaled about the fixed left edge.
                loc.X = ((loc.X - lowerLeft.X) * (lowerRight.X - lowerLeft.X) / (lowerRight.X - mouse.X - lowerLeft.X)) + lowerLeft.X;

                InverseCoordinateTransform(sideCenter.X, sideCenter.Y, angle, lowerRight, upperRight, mouse, loc);

                loc.Transform(_text.InverseTransformationMatrix);
                _text.SetLocation(loc);

                // lowerRight and upperRight are written back; the left edge does not move.
                _vertexPoints[ROK.A(86783)].Copy(lowerRight);
                _vertexPoints[ROK.A(86787)].Copy(upperRight);

                return (ROK.A(86791) != 0);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, point, lowerLeft, lowerRight, upperRight, mouse, loc, angle, sideCenter);
                throw;
            }
        }

        /// <summary>
        /// 上辺ハンドルのドラッグ結果を図形に反映します
        /// </summary>
        /// <param name="point">座標</param>
        private bool ApplyTopSideDrag(IxtadorPoint point)
        {
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint upperLeft = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;
            IxtadorPoint sideCenter = null;

            try
            {
                // The usual guards: a release on the starting handle position, or no box.
                if (point.EqualXY(_hotspotPoint, ROK.esw(86795)))
                {
                    return (ROK.A(86799) != 0);
                }
                if (_vertexPoints == null)
                {
                    return (ROK.A(86803) != 0);
                }

                IxtadorPoint lowerLeft = _vertexPoints[ROK.A(86807)].Clone();
                lowerRight = _vertexPoints[ROK.A(86811)].Clone();
                upperRight = _vertexPoints[ROK.A(86815)].Clone();
                upperLeft = _vertexPoints[ROK.A(86819)].Clone();
                mouse = point.Clone();
                loc = CenterLocation(_text);
                angle = GetAngle(lowerLeft, lowerRight, upperRight);
                sideCenter = new IxtadorPoint((upperRight.X + upperLeft.X) / ROK.esw(86823), (upperRight.Y + upperLeft.Y) / ROK.esw(86827));
                // sideCenter, derived from the top-edge corners, is the origin; lowerRight marks
                // the fixed bottom edge.
                CoordinateTransform(-sideCenter.X, -sideCenter.Y, -angle, upperRight, upperLeft, mouse, lowerRight, loc);

                // With the top edge at Y = 0 and the bottom at -5, a pointer 1 unit up gives
                // ScaleY = 6 / 5 = 1.2, times the starting value.
                _text.ScaleY = (upperRight.Y + mouse.Y - lowerRight.Y) / (upperRight.Y - lowerRight.Y) * _startScaleY;

                upperRight.Y += mouse.Y;
                upperLeft.Y += mouse.Y;
                // loc.Y keeps its proportional height above the fixed bottom edge.
                loc.Y = ((loc.Y - lowerRight.Y) * (upperRight.Y - lowerRight.Y) / (upperRight.Y - mouse.Y - lowerRight.Y)) + lowerRight.Y;

                InverseCoordinateTransform(sideCenter.X, sideCenter.Y, angle, upperRight, upperLeft, mouse, loc);

                loc.Transform(_text.InverseTransformationMatrix);
                _text.SetLocation(loc);

                // upperRight and upperLeft are written back to _vertexPoints.
                _vertexPoints[ROK.A(86875)].Copy(upperRight);
                _vertexPoints[ROK.A(86879)].Copy(upperLeft);

                return (ROK.A(86883) != 0);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, point, lowerRight, upperRight, upperLeft, mouse, loc, angle, sideCenter);
                throw;
            }
        }

        /// <summary>
        /// 左辺ハンドルのドラッグ結果を図形に反映します
        /// </summary>
        /// <param name="point">座標</param>
        private bool ApplyLeftSideDrag(IxtadorPoint point)
        {
            IxtadorPoint lowerLeft = null;
            IxtadorPoint lowerRight = null;
            IxtadorPoint upperRight = null;
            IxtadorPoint upperLeft = null;
            IxtadorPoint mouse = null;
            IxtadorPoint loc = null;
            float angle = 0.0f;
            IxtadorPoint sideCenter = null;

            try
            {
                // The usual guards: a release on the starting handle position, or no box.
                if (point.EqualXY(_hotspotPoint, ROK.esw(86887)))
                {
                    return (ROK.A(86891) != 0);
                }
                if (_vertexPoints == null)
                {
                    return (ROK.A(86895) != 0);
                }

                lowerLeft = _vertexPoints[ROK.A(86899)].Clone();
                lowerRight = _vertexPoints[ROK.A(86903)].Clone();
                upperRight = _vertexPoints[ROK.A(86907)].Clone();
                upperLeft = _vertexPoints[ROK.A(86911)].Clone();
                mouse = point.Clone();
                loc = CenterLocation(_text);
                angle = GetAngle(lowerLeft, lowerRight, upperRight);
                sideCenter = new IxtadorPoint((lowerLeft.X + upperLeft.X) / ROK.esw(86915), (lowerLeft.Y + upperLeft.Y) / ROK.esw(86919));
                // sideCenter, derived from the left-edge corners, is the origin; lowerRight marks
                // the fixed right edge.
                CoordinateTransform(-sideCenter.X, -sideCenter.Y, -angle, lowerLeft, upperLeft, mouse, lowerRight, loc);

                // Only ScaleX changes. A pointer 2 units right of the left edge of a box 10 wide
                // gives (2 - 10) / (-10) = 0.8, times the starting scale.
                _text.ScaleX = (lowerLeft.X + mouse.X - lowerRight.X) / (lowerLeft.X - lowerRight.X) * _startScaleX;

                lowerLeft.X += mouse.X;
                upperLeft.X += mouse.X;
                // loc.X keeps its proportional place measured from the fixed right edge.
                loc.X = ((loc.X - lowerRight.X) * (lowerLeft.X - lowerRight.X) / (lowerLeft.X - mouse.X - lowerRight.X)) + lowerRight.X;

                InverseCoordinateTransform(sideCenter.X, sideCenter.Y, angle, lowerLeft, upperLeft, mouse, lowerRight, loc);

                loc.Transform(_text.InverseTransformationMatrix);
                _text.SetLocation(loc);

                // lowerLeft and upperLeft are written back to _vertexPoints.
                _vertexPoints[ROK.A(86971)].Copy(lowerLeft);
                _vertexPoints[ROK.A(86975)].Copy(upperLeft);

                return (ROK.A(86979) != 0);
            }
            catch (Exception ex)
            {
                QPK.H(ex, this, point, lowerLeft, lowerRight, upperRight, upperLeft, mouse, loc, angle, sideCenter);
                throw;
            }
        }

        /// <summary>
        /// 2点を通る直線の傾きを計算します
        /// </summary>
        /// <param name="point1">座標</param>
        /// <param name="point2">座標</param>
        /// <param name="point3">座標</param>
        private static float GetAngle(IxtadorPoint point1, IxtadorPoint point2, IxtadorPoint point3)
        {
            float num = 0.0f;
            try
            {
                // When both components of point2 minus point1 equal the looked-up values, the
                // angle is taken from the edge point2 to point3 instead, minus a constant read
                // through ROK.esx.
                if (point2.Y - point1.Y == ROK.esw(86983) && point2.X - point1.X == ROK.esw(86987))
                {
                    num = (float)(Math.Atan2(point3.Y - point2.Y, point3.X - point2.X) - ROK.esx(86991));
                }
                else
                {
                    // The normal case is Math.Atan2 of the bottom edge, in radians. lowerLeft (0,
                    // 0) to lowerRight (3, 3) gives about 0.785. Callers pass the negated value to
                    // CoordinateTransform and the value itself to InverseCoordinateTransform.
                    num = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);
                }
                return num;
            }
            catch (Exception ex)
            {
                QPK.E(ex, point1, point2, point3, num);
                throw;
            }
        }

        /// <summary>
        /// 座標を移動して回転した状態にします(座標変換)
        /// </summary>
        private static void CoordinateTransform(float dx, float dy, float angle, params Ixtador.Framework.Shapes.IxtadorPoint[] points)
        {
            // Each point is shifted first and rotated second. Callers pass the negated anchor
            // corner and the negated box angle. With angle 0 and anchor (5, 5), a point at (15,
            // 10) becomes (10, 5).
            int i = 0;
            try
            {
                //複数の座標を配列で一片に処理出来ます
                for (i = ROK.A(86999); i < points.Length; i += ROK.A(87003))
                {
                    // Points are changed in place, which is why callers clone from _vertexPoints
                    // before calling.
                    points[i].Move(dx, dy);
                    points[i].Rotate(angle);
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, dx, dy, angle, points, i);
                throw;
            }
        }

        /// <summary>
        /// 座標を回転して移動した状態にします(逆座標変換)
        /// </summary>
        private static void InverseCoordinateTransform(float dx, float dy, float angle, params Ixtador.Framework.Shapes.IxtadorPoint[] points)
        {
            // Performs the two steps in reverse order, rotating then shifting, so calling it with
            // the anchor and the angle undoes CoordinateTransform. With angle 0 and anchor (5, 5),
            // (10, 5) returns to (15, 10).
            int i = 0;
            try
            {
                //複数の座標を配列で一片に処理出来ます
                for (i = ROK.A(87007); i < points.Length; i += ROK.A(87011))
                {
                    points[i].Rotate(angle);
                    points[i].Move(dx, dy);
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, dx, dy, angle, points, i);
                throw;
            }
        }

        /// <summary>
        /// テキストのローカル原点を描画座標系で取得します
        /// </summary>
        private static IxtadorPoint CenterLocation(IxtadorText text)
        {
            Matrix matrix = null;
            try
            {
                // TextUtil.GetTransformMatrix maps the text's local coordinates into drawing
                // coordinates. Pushing a newly constructed point through it gives the canvas
                // position that the summary calls the local origin.
                matrix = TextUtil.GetTransformMatrix(text);
                Ixtador.Framework.Shapes.IxtadorPoint temp = new Ixtador.Framework.Shapes.IxtadorPoint();
                temp.Transform(matrix);
                // The System.Drawing Matrix wraps an unmanaged GDI+ object, so it is disposed once
                // the point has been transformed.
                matrix.Dispose();
                return temp;
            }
            catch (Exception ex)
            {
                QPK.D(ex, text, matrix);
                throw;
            }
        }

        /// <summary>
        /// 構成文字の点のドラッグ量だけ図形を移動します
        /// </summary>
        /// <param name="point">座標</param>
        private bool MoveByCharacterPoint(IxtadorPoint point)
        {
            float dx = 0.0f;
            float dy = 0.0f;
            try
            {
                // The offset runs from _dragStartPoint, the character point clicked in
                // StartCharacterPointDrag, to the acquired point. Starting at (3, 4) and releasing
                // at (8, 2) moves the text by (5, -2).
                dx = point.X - _dragStartPoint.X;
                dy = point.Y - _dragStartPoint.Y;


                // The move happens only when the delta differs from the looked-up values on either
                // axis. The returned flag tells PointGettingAction_ActionCompleted whether to
                // commit the drag or to wait for another point.
                if (dx != ROK.esw(87015) || dy != ROK.esw(87019))
                {
                    _text.Move(dx, dy);
                    return (ROK.A(87023) != 0);
                }
                return (ROK.A(87027) != 0);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, point, dx, dy);
                throw;
            }
        }

        #endregion


        /// <summary>
        /// 拡大縮小開始の判定など
        /// </summary>
        private void StartHandleDrag(CanvasMouseEventArgs mouseEventArgs, Ixtador.Framework.Shapes.IxtadorPoint[] vertexPoints)
        {
            EditState result = default(EditState);
            Ixtador.Framework.Shapes.IxtadorPoint acquiredPoint = null;
            Ixtador.Framework.Shapes.IxtadorPoint hotspotPoint = null;
            try
            {
                // MouseDown calls this after OnHotspots reports a hit and _vertexPoints has been
                // rebuilt.
                if (vertexPoints != null)
                {
                    // HitTestHandles reports which handle was hit through result and where the
                    // drag starts through acquiredPoint. The returned point is what the Apply
                    // methods later compare a release against.
                    hotspotPoint = HitTestHandles(mouseEventArgs.X, mouseEventArgs.Y, vertexPoints, out result, out acquiredPoint);
                    // A state equal to the looked-up value means no handle matched, and then
                    // nothing below runs.
                    if ((int)result != ROK.A(87031))
                    {
                        // _hotspotPoint lets each Apply method recognise a release at the starting
                        // position.
                        _hotspotPoint = hotspotPoint;
                        _editState = result;
                        // A new PointGettingAction is created for each drag. Its ActionCompleted
                        // event leads to PointGettingAction_ActionCompleted, which removes it from
                        // the receiver.
                        _pointGettingAction = base.IActionReceiver.CreatePointGettingAction();
                        _pointGettingAction.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.PointGettingAction_ActionCompleted);
                        // A fresh preview and the starting scales are captured together, because
                        // the Draw and Apply methods compute ratios against the box as it is now
                        // and multiply by these scales.
                        _previewText = (IxtadorText)_text.Clone();
                        _startScaleX = _previewText.ScaleX;
                        _startScaleY = _previewText.ScaleY;
                        // The action is pushed onto the receiver before Initialize, the same order
                        // used for each nested action in this class.
                        base.IActionReceiver.PushAction(_pointGettingAction);
                        _pointGettingAction.Initialize(base.IActionReceiver);
                        // Seeding AcquiredPoint with the handle's position means the first Draw
                        // shows the box at its current size rather than jumping to the raw click
                        // point.
                        _pointGettingAction.AcquiredPoint.Copy(acquiredPoint);
                        // Moves the canvas cursor onto the handle, so the pointer and the dragged
                        // handle start together.
                        base.IActionReceiver.SetCursorPosition(acquiredPoint.X, acquiredPoint.Y);
                        mouseEventArgs.Handled = (ROK.A(87035) != 0);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, mouseEventArgs, vertexPoints, result, acquiredPoint, hotspotPoint);
                throw;
            }
        }



        private void PointGettingAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            bool isMove = false;
            IxtadorShape oldData = null;
            ActionToken token = null;
            EditState editState = default(EditState);
            ICommand cmd = null;
            try
            {
                // The finished action is removed from the receiver first, whether the drag
                // completed or was terminated.
                base.IActionReceiver.RemoveAction(_pointGettingAction);
                isMove = (ROK.A(87039) != 0);
                // A clone taken before any Apply method runs; it serves as the "before" state of
                // the undo command.
                oldData = _text.Clone();
                // If the action was terminated, nothing is applied, no token is issued and
                // _editState is left unchanged.
                if (!e.TerminationOccurred)
                {
                    // The undo token is opened before the shape changes. It is either filled and
                    // returned, or disposed when nothing moved.
                    token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, EMJ.UndoRedoToken_CustomTextEditingAction_TextPropertyChange);
                    editState = _editState;
                    // Dispatches to the Apply method for the state chosen when the drag started.
                    // Any other state leaves isMove at its looked-up initial value.
                    switch (editState)
                    {
                        case EditState.LowerLeftDragging:
                            isMove = ApplyLowerLeftDrag(_pointGettingAction.AcquiredPoint);
                            break;
                        case EditState.UpperLeftDragging:
                            isMove = ApplyUpperLeftDrag(_pointGettingAction.AcquiredPoint);
                            break;
                        case EditState.UpperRightDragging:
                            isMove = ApplyUpperRightDrag(_pointGettingAction.AcquiredPoint);
                            break;
                        case EditState.LowerRightDragging:
                            isMove = ApplyLowerRightDrag(_pointGettingAction.AcquiredPoint);
                            break;
                        case EditState.LeftSideDragging:
                            isMove = ApplyLeftSideDrag(_pointGettingAction.AcquiredPoint);
                            break;
                        case EditState.TopSideDragging:
                            isMove = ApplyTopSideDrag(_pointGettingAction.AcquiredPoint);
                            break;
                        case EditState.RightSideDragging:
                            isMove = ApplyRightSideDrag(_pointGettingAction.AcquiredPoint);
                            break;
                        case EditState.BottomSideDragging:
                            isMove = ApplyBottomSideDrag(_pointGettingAction.AcquiredPoint);
                            break;
                        case EditState.CharacterPointDragging:
                            isMove = MoveByCharacterPoint(_pointGettingAction.AcquiredPoint);
                            break;
                        default:
                            break;
                    }
                    // When nothing changed, the token is dropped and a new PointGettingAction is
                    // pushed, so the same drag state keeps waiting for a point instead of ending.
                    if (!isMove)
                    {
                        base.IActionReceiver.UndoRedoStack.DisposeToken(token);
                        _pointGettingAction = base.IActionReceiver.CreatePointGettingAction();
                        _pointGettingAction.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.PointGettingAction_ActionCompleted);
                        base.IActionReceiver.PushAction(_pointGettingAction);
                        _pointGettingAction.Initialize(base.IActionReceiver);
                    }
                    else
                    {
                        // After a change, the state is reset through a looked-up value, the view
                        // is repainted, and completion and the property change are reported before
                        // the command enters the token.
                        _editState = (EditState)ROK.A(87043);
                        base.IActionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(87047));
                        base.PerformActionCompleted(new ActionResultEventArgs(ROK.A(87051) != 0, ROK.A(87055) != 0));
                        base.IActionReceiver.ShapePropertyChanged(_text);
                        // The command pairs the earlier clone with the edited _text, so undo
                        // restores the scales and location from before the drag.
                        cmd = CreateShapePropertyChangedCmd(oldData, _text);
                        token.AddCommand(cmd);
                        base.IActionReceiver.UndoRedoStack.ReturnToken(token);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, sender, e, isMove, oldData, token, editState, cmd);
                throw;
            }
        }

        /// <summary>
        /// 各構成文字の座標を取得することで角度を逆算できるようにする
        /// </summary>
        private void _各構成文字の座標を取得する()
        {
            CursorPosition[] cursorPositionData = null;
            CursorPosition startCursor = default(CursorPosition);
            System.Drawing.Drawing2D.Matrix transform = null;
            int i = 0;
            CursorPosition cursor = default(CursorPosition);
            CursorPosition lastCursor = default(CursorPosition);
            CursorPosition endCursor = default(CursorPosition);
            List<Ixtador.Framework.Shapes.IxtadorPoint>.Enumerator enumerator = default(List<Ixtador.Framework.Shapes.IxtadorPoint>.Enumerator);
            try
            {
                // Cursor positions are in the text's local coordinates; they are converted into
                // drawing coordinates at the end of the method.
                cursorPositionData = _text.GetCursorPositionData();
                // The list is rebuilt on each call. With no cursor positions it stays empty, and
                // DrawCharacterFrame, StartCharacterPointDrag and OnCharacterPoints find no
                // points.
                _characterPoints = new List<Ixtador.Framework.Shapes.IxtadorPoint>();
                startCursor = default(CursorPosition);

                for (i = ROK.A(87279); i < cursorPositionData.Length; i += ROK.A(87299))
                {
                    cursor = cursorPositionData[i];
                    // At each line start, the previous line is closed by adding two points: one
                    // whose X is derived from that line's first and last cursor X, at the first
                    // cursor's baseline, and one at the last cursor. The new line's start point is
                    // then added.
                    if (cursor.StartOfNewLine)
                    {
                        // The cursor at index 0 has no previous line to close.
                        if (i != 0)
                        {
                            // The cursor just before the new line is the last one of the previous
                            // line.
                            lastCursor = cursorPositionData[i - ROK.A(87283)];
                            _characterPoints.Add(new IxtadorPoint((startCursor.StartX + lastCursor.StartX) / ROK.esw(87287), startCursor.BaselineY));
                            _characterPoints.Add(new IxtadorPoint(lastCursor.StartX, lastCursor.BaselineY));
                        }
                        // startCursor tracks the first cursor of the current line; it is used when
                        // that line is closed.
                        startCursor = cursor;
                        _characterPoints.Add(new IxtadorPoint(cursor.StartX, cursor.BaselineY));
                    }
                    else if (i == cursorPositionData.Length - ROK.A(87291))
                    {
                        //最終文字のみ格納する
                        endCursor = cursorPositionData[i];
                        // The final line is closed with the same two points, taken from
                        // startCursor and the last cursor. If the last cursor itself starts a new
                        // line, the first branch handles it instead and adds only its start point.
                        _characterPoints.Add(new IxtadorPoint((startCursor.StartX + endCursor.StartX) / ROK.esw(87295), startCursor.BaselineY));
                        _characterPoints.Add(new IxtadorPoint(endCursor.StartX, endCursor.BaselineY));
                    }
                }

                //ローカル座標をグローバル座標に合わせる
                transform = TextUtil.GetTransformMatrix(_text);
                // Each stored point is transformed in place by the text matrix; the enumerator is
                // disposed in the finally block.
                enumerator = _characterPoints.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        enumerator.Current.Transform(transform);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                // Disposes the GDI+ matrix once the points are converted.
                transform.Dispose();
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, cursorPositionData, startCursor, transform, i, cursor, lastCursor, endCursor, enumerator);
                throw;
            }
        }

        /// <summary>
        /// 各構成文字の座標を取得したものでの矩形座標の位置計算
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint[] _ローカル座標系の構成文字の表示位置を取得する(IxtadorText text)
        {
            // Builds the four box corners from CbnLowerLeft and CbnUpperRight in local
            // coordinates, then converts them to drawing coordinates. The two constructed corners
            // each combine one coordinate from each stored corner.
            Ixtador.Framework.Shapes.IxtadorPoint[] vertexPoint = null;
            try
            {
                // If either stored corner is missing, the method returns null, and the callers
                // then skip box drawing, handle hit tests and handle drags.
                if (text.CbnLowerLeft != null && text.CbnUpperRight != null)
                {
                    vertexPoint = new Ixtador.Framework.Shapes.IxtadorPoint[ROK.A(87059)];
                    //マトリックスを取得
                    var matrix = TextUtil.GetTransformMatrix(text);
                    //頂点座標を作成
                    vertexPoint[ROK.A(87063)] = text.CbnLowerLeft.ToIxtadorPoint();
                    // This corner takes CbnUpperRight's X and CbnLowerLeft's Y; the next
                    // constructed corner swaps the two.
                    vertexPoint[ROK.A(87067)] = new IxtadorPoint(text.CbnUpperRight.X, text.CbnLowerLeft.Y);
                    vertexPoint[ROK.A(87071)] = text.CbnUpperRight.ToIxtadorPoint();
                    vertexPoint[ROK.A(87075)] = new IxtadorPoint(text.CbnLowerLeft.X, text.CbnUpperRight.Y);
                    //描画座標系へ変換
                    PointUtil.TransformPoints(matrix, vertexPoint);
                    // The matrix is disposed after the conversion. A new array is built on each
                    // call, so callers may keep or change it without affecting one another.
                    matrix.Dispose();
                    return vertexPoint;
                }

                return null;
            }
            catch (Exception ex)
            {
                QPK.D(ex, text, vertexPoint);
                throw;
            }
        }

        /// <summary>
        /// ドラッグ中の枠を描画します
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        /// <param name="point1">座標</param>
        /// <param name="point2">座標</param>
        /// <param name="point3">座標</param>
        /// <param name="point4">座標</param>
        private static void DrawDragFrame(IShapeDraw graphics, Ixtador.Framework.Shapes.IxtadorPoint point1, Ixtador.Framework.Shapes.IxtadorPoint point2, Ixtador.Framework.Shapes.IxtadorPoint point3, Ixtador.Framework.Shapes.IxtadorPoint point4)
        {
            try
            {
                // Produces the same four-segment outline as DrawRectangle. Callers substitute the
                // snapped pointer for the dragged corner and switch dash mode on and off around
                // the call.
                graphics.DrawLine(point1, point2);
                graphics.DrawLine(point2, point3);
                graphics.DrawLine(point3, point4);
                graphics.DrawLine(point4, point1);
            }
            catch (Exception ex)
            {
                QPK.C(ex, graphics, point1, point2, point3, point4);
                throw;
            }
        }

        /// <summary>
        /// 移動中図形描画
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        private void DrawMovingText(IShapeDraw graphics)
        {
            float moveX = 0.0f;
            float moveY = 0.0f;
            try
            {
                // The preview is reset to _text's location on each frame before the offset is
                // applied. The offset from _moveStartPoint is therefore not added on top of the
                // previous frame's move.
                _previewText.SetLocation(_text.Location.ToIxtadorPoint());
                // _cursorPoint is updated by MouseMove. Pressing at (10, 10) and moving to (13, 8)
                // draws the text shifted by (3, -2).
                moveX = _cursorPoint.X - _moveStartPoint.X;
                moveY = _cursorPoint.Y - _moveStartPoint.Y;
                _previewText.Move(moveX, moveY);
                graphics.DrawShapes(_previewText);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, graphics, moveX, moveY);
                throw;
            }
        }

        /// <summary>
        /// 構成文字の点ドラッグ中の図形描画
        /// </summary>
        /// <param name="graphics">描画用オブジェクト</param>
        private void DrawCharacterPointMoving(IShapeDraw graphics)
        {
            float moveX = 0.0f;
            float moveY = 0.0f;
            try
            {
                // Uses the same reset-then-offset pattern as DrawMovingText, but the offset runs
                // from _dragStartPoint to the point-getting action's current point. This matches
                // what MoveByCharacterPoint will apply.
                _previewText.SetLocation(_text.Location.ToIxtadorPoint());
                moveX = _pointGettingAction.AcquiredPoint.X - _dragStartPoint.X;
                moveY = _pointGettingAction.AcquiredPoint.Y - _dragStartPoint.Y;
                _previewText.Move(moveX, moveY);
                graphics.DrawShapes(_previewText);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, graphics, moveX, moveY);
                throw;
            }
        }

        private void AdjustTextBoxMenu_Click(object sender, EventArgs e)
        {
            try
            {
                // Sets _editState through a looked-up value before starting the nested action;
                // Draw, KeyDown and Terminate branch on that state.
                _editState = (EditState)ROK.A(87079);
                _textBoxEditingAction = new Ixtador.Forms.Cad.Edit.TextBoxEditingAction();
                _textBoxEditingAction.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.TextBoxEditingAction_ActionCompleted);
                // The TextBoxEditingAction receives _text itself, not a clone, so its edits land
                // on the shape directly.
                _textBoxEditingAction.EditingText = _text;
                // The action is pushed and then initialised; TextBoxEditingAction_ActionCompleted
                // removes it again.
                base.IActionReceiver.PushAction(_textBoxEditingAction);
                _textBoxEditingAction.Initialize(base.IActionReceiver);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }
        /// <summary>
        /// シリアル番号の説明を表示
        /// </summary>
        private void SerialNumberDescriptionMenu_Click(object sender, EventArgs e)
        {
            int variableId = 0;
            ScanMaster.Data.Project.ScanProject project = null;
            int i = 0;
            SerialNumberVariableSettings variable = null;
            List<SerialItemData> serialItems = null;
            FlowDocument fd = null;
            string xaml = null;
            try
            {
                // The extender is cast to PropertyExtender, so an extender of another type makes
                // this line throw.
                variableId = _GetVariableID((PropertyExtender)_text.Extender);

                // Ids not above the looked-up bound skip the search entirely, and nothing is
                // shown.
                if (variableId > ROK.A(87083))
                {
                    project = _host.ScanProject;
                    if (project != null)
                    {
                        // Scans the project's variables for the first VariableId that matches.
                        // Each entry is cast to SerialNumberVariableSettings, so an entry of
                        // another type throws InvalidCastException.
                        for (i = ROK.A(87087); i < project.VariableList.Count; i += ROK.A(87095))
                        {
                            variable = (SerialNumberVariableSettings)project.VariableList[i];
                            if (variable.VariableId == variableId)
                            {
                                // SerializationItemList is cast to List<SerialItemData>, the type
                                // GetDocumentFromSerialitems accepts.
                                serialItems = (List<SerialItemData>)variable.SerializationItemList;
                                fd = GetDocumentFromSerialitems(serialItems);
                                if (fd != null)
                                {
                                    // XamlWriter.Save serialises the built FlowDocument into a
                                    // XAML string, which the view then loads into its rich text
                                    // box.
                                    xaml = XamlWriter.Save(fd);
                                    if (xaml != null || xaml.Length > ROK.A(87091))
                                    {
                                        SerialNumberDescriptionDisplayView display = new SerialNumberDescriptionDisplayView();
                                        display.UpdateRichTextBox(xaml);
                                        // The description view is modal, and the method returns
                                        // after the first matching variable has been shown.
                                        display.ShowDialog();
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.H(ex, this, sender, e, variableId, project, i, variable, serialItems, fd, xaml);
                throw;
            }
        }

        private FlowDocument GetDocumentFromSerialitems(List<SerialItemData> serialItems)
        {
            FlowDocument result = null;
            string newLineString = null;
            string lastLine = null;
            List<SerialItemData>.Enumerator enumerator = default(List<SerialItemData>.Enumerator);
            SerialItemData sitem = null;
            try
            {
                // Builds one FlowDocument by appending the blocks parsed from each item's
                // Description, a separator after each item, and a closing piece at the end. Both
                // extra pieces are strings obtained from QOK.
                result = new FlowDocument();
                newLineString = QOK.A(190992);
                lastLine = QOK.A(211535);
                enumerator = serialItems.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        sitem = enumerator.Current;
                        // Each of the five known item types contributes its own Description. An
                        // item of any other type adds only the separator.
                        if (sitem is TextSerialItemData)
                        {
                            AddBlocksFromXaml(result, ((TextSerialItemData)sitem).Description);
                        }
                        else if (sitem is NewLineSerialItemData)
                        {
                            AddBlocksFromXaml(result, ((NewLineSerialItemData)sitem).Description);
                        }
                        else if (sitem is NumberSerialItemData)
                        {
                            AddBlocksFromXaml(result, ((NumberSerialItemData)sitem).Description);
                        }
                        else if (sitem is DateSerialItemData)
                        {
                            AddBlocksFromXaml(result, ((DateSerialItemData)sitem).Description);
                        }
                        else if (sitem is TimeSerialItemData)
                        {
                            AddBlocksFromXaml(result, ((TimeSerialItemData)sitem).Description);
                        }
                        // The separator follows every item, including the last one, and comes
                        // before lastLine.
                        AddBlocksFromXaml(result, newLineString);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                // An empty item list yields a document that holds only the blocks parsed from
                // lastLine.
                AddBlocksFromXaml(result, lastLine);
                return result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, serialItems, result, newLineString, lastLine, enumerator, sitem);
                throw;
            }
        }

        private void AddBlocksFromXaml(FlowDocument fd, string xaml)
        {
            FlowDocument temp = null;
            try
            {
                // A null string is skipped, and the length is compared with a looked-up bound
                // before parsing.
                if (xaml != null && xaml.Length > ROK.A(87099))
                {
                    // The XAML must parse to a FlowDocument root. Another root type makes the cast
                    // throw, and malformed XAML throws from XamlReader.Load; both are rethrown.
                    temp = (FlowDocument)System.Windows.Markup.XamlReader.Load(System.Xml.XmlReader.Create(new System.IO.StringReader(xaml)));
                    // ToList copies the parsed blocks into a separate list before AddRange adds
                    // them to fd.
                    fd.Blocks.AddRange(System.Linq.Enumerable.ToList<Block>(temp.Blocks));
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, fd, xaml, temp);
                throw;
            }
        }
        private void TextBoxEditingAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            try
            {
                // The nested action is removed first. Completion is reported only when it ended
                // without termination.
                base.IActionReceiver.RemoveAction(_textBoxEditingAction);
                if (!e.TerminationOccurred)
                {
                    base.PerformActionCompleted();
                }

                // Text-box editing may have changed the text, so the box corners and character
                // points are rebuilt before repainting.
                _vertexPoints = _ローカル座標系の構成文字の表示位置を取得する(_text);
                _各構成文字の座標を取得する();
                base.IActionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(87103));

                // The state is reset through a looked-up value after the refresh and repaint.
                _editState = (EditState)ROK.A(87107);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// ハンドル描画
        /// </summary>
        private void DrawHandles(IShapeDraw graphics, Ixtador.Framework.Shapes.IxtadorPoint[] vertexPoints)
        {
            Ixtador.Framework.Shapes.IxtadorPoint lowerLeft = null;
            Ixtador.Framework.Shapes.IxtadorPoint lowerRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint upperRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint upperLeft = null;
            int num = 0;
            float num2 = 0.0f;
            try
            {
                if (vertexPoints != null)
                {
                    // The corners are read without cloning; this method never changes them.
                    lowerLeft = vertexPoints[ROK.A(87111)];
                    lowerRight = vertexPoints[ROK.A(87115)];
                    upperRight = vertexPoints[ROK.A(87119)];
                    upperLeft = vertexPoints[ROK.A(87123)];
                    // The colour comes from the environment. The handle size is the environment's
                    // pixel size converted into drawing units with DistanceToReal.
                    num = base.IActionReceiver.Environment.EditableHotspotColor;
                    num2 = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);
                    // Four corner handles are drawn first, then four edge handles positioned from
                    // each pair of adjacent corners. HitTestHandles tests each corner and the
                    // PointUtil.MidPoint of adjacent corners.
                    graphics.DrawEditableHotspot(lowerLeft, num2, num);
                    graphics.DrawEditableHotspot(lowerRight, num2, num);
                    graphics.DrawEditableHotspot(upperRight, num2, num);
                    graphics.DrawEditableHotspot(upperLeft, num2, num);
                    graphics.DrawEditableHotspot((lowerLeft.X + lowerRight.X) / ROK.esw(87127), (lowerLeft.Y + lowerRight.Y) / ROK.esw(87131), num2, num);
                    graphics.DrawEditableHotspot((lowerRight.X + upperRight.X) / ROK.esw(87135), (lowerRight.Y + upperRight.Y) / ROK.esw(87139), num2, num);
                    graphics.DrawEditableHotspot((upperRight.X + upperLeft.X) / ROK.esw(87143), (upperRight.Y + upperLeft.Y) / ROK.esw(87147), num2, num);
                    graphics.DrawEditableHotspot((upperLeft.X + lowerLeft.X) / ROK.esw(87151), (upperLeft.Y + lowerLeft.Y) / ROK.esw(87155), num2, num);
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, graphics, vertexPoints, lowerLeft, lowerRight, upperRight, upperLeft, num, num2);
                throw;
            }
        }

        /// <summary>
        /// 編集枠を描画
        /// </summary>
        private void DrawTextBoxFrame(IShapeDraw graphics)
        {
            int num = 0;
            try
            {
                num = base.IActionReceiver.Environment.ActionGuidesAndTextColor;
                graphics.SetDrawingColor(num);
                graphics.EnableDashMode();
                // Passes the scaled text-box width as the right edge and the negated scaled height
                // as the bottom edge. A box 20 wide and 5 high at scales 2 and 1 gives right = 40
                // and bottom = -5.
                DrawTextBoxOutline(graphics, ROK.esw(87159), ROK.esw(87163), _text.TextBoxWidth * _text.ScaleX, -_text.TextBoxHeight * _text.ScaleY);
                graphics.DisableDashMode();
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, graphics, num);
                throw;
            }
        }

        /// <summary>
        /// 構成文字枠を描画
        /// </summary>
        private void DrawCharacterFrame(IShapeDraw graphics)
        {
            int i = 0;
            Ixtador.Framework.Shapes.IxtadorPoint topRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint leftShortest = null;
            Ixtador.Framework.Shapes.IxtadorPoint rightShortest = null;
            Ixtador.Framework.Shapes.IxtadorPoint middle = null;

            try
            {
                // Dash mode is switched on for the guide lines drawn in the loop and switched off
                // after it.
                graphics.EnableDashMode();

                // Each pass takes two points from the end of _characterPoints and intersects the
                // line through them with two box edges from _vertexPoints. It draws the segment
                // between the two crossings, with character hotspots at both ends and at the
                // middle.
                for (i = ROK.A(87167); i < _characterPoints.Count - ROK.A(87199); i += ROK.A(87195))
                {
                    Ixtador.Framework.Shapes.IxtadorPoint bottom = _characterPoints[_characterPoints.Count - ROK.A(87171)];
                    topRight = _characterPoints[_characterPoints.Count - ROK.A(87175)];
                    leftShortest = GetIntersection(bottom, topRight, _vertexPoints[ROK.A(87179)], _vertexPoints[ROK.A(87183)]);
                    rightShortest = GetIntersection(bottom, topRight, _vertexPoints[ROK.A(87187)], _vertexPoints[ROK.A(87191)]);
                    // GetIntersection can return null; in that case the pass draws nothing.
                    if (leftShortest != null && rightShortest != null)
                    {
                        graphics.DrawLine(leftShortest, rightShortest);
                        DrawCharacterHotspot(graphics, leftShortest);
                        DrawCharacterHotspot(graphics, rightShortest);
                        middle = PointUtil.MidPoint(leftShortest, rightShortest);
                        if (middle != null)
                        {
                            DrawCharacterHotspot(graphics, middle);
                        }
                    }
                }
                graphics.DisableDashMode();
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, graphics, i, topRight, leftShortest, rightShortest, middle);
                throw;
            }
        }

        private void DrawCharacterHotspot(IShapeDraw graphics, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            int nonEditableHotspotColor = 0;
            float distance = 0f;
            float hotspotSize = 0f;
            try
            {
                // Draws a smaller non-editable hotspot, sized as the environment's pixel size
                // minus a looked-up amount, converted with DistanceToReal.
                nonEditableHotspotColor = base.IActionReceiver.Environment.NonEditableHotspotColor;
                distance = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize - ROK.esw(87203));
                hotspotSize = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);
                graphics.DrawEditableHotspot(point, distance, nonEditableHotspotColor);
                // When _cursorPoint, the last mouse position, is over the point, the hotspot is
                // redrawn at full size with a circle around it. MouseMove invalidates the view, so
                // this highlight follows the pointer.
                if (base.OnHotspot(_cursorPoint.X, _cursorPoint.Y, point))
                {
                    graphics.DrawEditableHotspot(point, hotspotSize, nonEditableHotspotColor);
                    graphics.DrawCircle(point.X, point.Y, hotspotSize);
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, graphics, point, nonEditableHotspotColor, distance, hotspotSize);
                throw;
            }
        }

        /// <summary>
        /// 2点を通る直線と2点を通る直線の交点を求めます
        /// </summary>
        private static Ixtador.Framework.Shapes.IxtadorPoint GetIntersection(Ixtador.Framework.Shapes.IxtadorPoint linePoint1, Ixtador.Framework.Shapes.IxtadorPoint linePoint2, Ixtador.Framework.Shapes.IxtadorPoint point1, Ixtador.Framework.Shapes.IxtadorPoint point2)
        {
            try
            {
                // Builds the line through linePoint1 and linePoint2 and asks it for the
                // intersection with point1-point2. Callers treat a null result as no crossing.
                var line1 = new Ixtador.Framework.DataStructures.LineEquation(linePoint1, linePoint2);
                return line1.Intersection(point1, point2);
            }
            catch (Exception ex)
            {
                QPK.E(ex, linePoint1, linePoint2, point1, point2);
                throw;
            }
        }

        /// <summary>
        /// 文字列を囲む枠を描く
        /// </summary>
        private void DrawTextBoxOutline(Ixtador.Forms.Cad.IShapeDraw graphics, float left, float top, float right, float bottom)
        {
            Ixtador.Framework.Shapes.IxtadorPoint upperLeft = null;
            Ixtador.Framework.Shapes.IxtadorPoint upperRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint lowerRight = null;
            Ixtador.Framework.Shapes.IxtadorPoint lowerLeft = null;
            System.Drawing.Drawing2D.Matrix matrix = null;
            try
            {
                // Each corner is built from the given edges, rotated by TextAngle, shifted by the
                // text's location, and then passed through TransformationMatrix. The outline
                // therefore follows both the text's own angle and its shape transform.
                upperLeft = new Ixtador.Framework.Shapes.IxtadorPoint(left, top);
                upperRight = new Ixtador.Framework.Shapes.IxtadorPoint(right, top);
                lowerRight = new Ixtador.Framework.Shapes.IxtadorPoint(right, bottom);
                lowerLeft = new Ixtador.Framework.Shapes.IxtadorPoint(left, bottom);
                upperLeft.Rotate(_text.TextAngle);
                upperLeft.Move(_text.Location.X, _text.Location.Y);
                upperRight.Rotate(_text.TextAngle);
                upperRight.Move(_text.Location.X, _text.Location.Y);
                lowerRight.Rotate(_text.TextAngle);
                lowerRight.Move(_text.Location.X, _text.Location.Y);
                lowerLeft.Rotate(_text.TextAngle);
                lowerLeft.Move(_text.Location.X, _text.Location.Y);
                matrix = _text.TransformationMatrix;
                upperLeft.Transform(matrix);
                upperRight.Transform(matrix);
                lowerRight.Transform(matrix);
                lowerLeft.Transform(matrix);
                // The corners go to DrawPolyline in the order upper-left, upper-right,
                // lower-right, lower-left; the first argument is a looked-up flag.
                graphics.DrawPolyline(ROK.A(87207) != 0, new Ixtador.Framework.Shapes.IxtadorPoint[] { upperLeft, upperRight, lowerRight, lowerLeft });
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, graphics, left, top, right, bottom, upperLeft, upperRight, lowerRight, lowerLeft, matrix });
                throw;
            }
        }

        /// <summary>
        /// 構成文字の点が押されていたらドラッグを開始します
        /// </summary>
        private bool StartCharacterPointDrag(CanvasMouseEventArgs mouseEventArgs)
        {
            List<Ixtador.Framework.Shapes.IxtadorPoint>.Enumerator enumerator = default(List<Ixtador.Framework.Shapes.IxtadorPoint>.Enumerator);
            Ixtador.Framework.Shapes.IxtadorPoint boxPosition = null;
            bool result = false;
            try
            {
                // Tests each character point in list order. The first one under the mouse starts
                // the drag, and the remaining points are not tested.
                enumerator = _characterPoints.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        boxPosition = enumerator.Current;
                        if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, boxPosition))
                        {
                            // The clicked character point, cloned, is the reference from which
                            // MoveByCharacterPoint and DrawCharacterPointMoving measure the
                            // offset.
                            _dragStartPoint = boxPosition.Clone();
                            _editState = (EditState)ROK.A(87303);
                            // The action is created through _actionReceiver, the receiver stored
                            // in Initialize, then pushed and initialised through
                            // base.IActionReceiver.
                            _pointGettingAction = _actionReceiver.CreatePointGettingAction();
                            _pointGettingAction.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.PointGettingAction_ActionCompleted);
                            _previewText = (Ixtador.Framework.Shapes.IxtadorText)_text.Clone();
                            base.IActionReceiver.PushAction(_pointGettingAction);
                            _pointGettingAction.Initialize(base.IActionReceiver);
                            // AcquiredPoint starts on the character point and the cursor is moved
                            // there, so the drag begins with a zero offset.
                            _pointGettingAction.AcquiredPoint.Copy(boxPosition);
                            base.IActionReceiver.SetCursorPosition(boxPosition.X, boxPosition.Y);
                            mouseEventArgs.Handled = (ROK.A(87307) != 0);
                            result = (ROK.A(87311) != 0);
                            return result;
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                // No character point is under the mouse, so MouseDown goes on to test the text
                // body.
                return (ROK.A(87315) != 0);
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, mouseEventArgs, enumerator, boxPosition, result);
                throw;
            }
        }

        /// <summary>
        /// 構成文字の点のヒットテスト
        /// </summary>
        private bool OnCharacterPoints(float x, float y)
        {
            List<Ixtador.Framework.Shapes.IxtadorPoint>.Enumerator enumerator = default(List<Ixtador.Framework.Shapes.IxtadorPoint>.Enumerator);
            Ixtador.Framework.Shapes.IxtadorPoint boxPosition = null;
            bool result = false;
            try
            {
                // Performs the same scan as StartCharacterPointDrag but changes nothing. MouseMove
                // uses it to withhold the move cursor when the pointer is over a character point.
                enumerator = _characterPoints.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        boxPosition = enumerator.Current;
                        if (base.OnHotspot(x, y, boxPosition))
                        {
                            result = (ROK.A(87319) != 0);
                            return result;
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                return (ROK.A(87323) != 0);
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, x, y, enumerator, boxPosition, result);
                throw;
            }
        }

        /// <summary>
        /// ハンドルのヒットテストを行い、押されたハンドルと座標を取得します
        /// </summary>
        private IxtadorPoint HitTestHandles(float x, float y, IxtadorPoint[] vertexPoints, out EditState state, out IxtadorPoint acquiredPoint)
        {
            IxtadorPoint result = null;
            int num = 0;
            IxtadorPoint temp = null;
            state = default(EditState);
            acquiredPoint = null;
            try
            {
                result = null;
                acquiredPoint = null;
                // The miss state is set first through a looked-up value. Callers compare the
                // reported state with a looked-up value to detect a miss.
                state = (EditState)ROK.A(87327);
                // For each vertex, the corner is tested before the edge running to the next
                // vertex, wrapping to the first vertex through the modulo. The first hit ends the
                // loop, so a corner wins over an overlapping edge handle.
                for (num = ROK.A(87331); num < vertexPoints.Length; num += ROK.A(87467))
                {
                    if (base.OnHotspot(x, y, vertexPoints[num]))
                    {
                        // The cases are vertex indices 0 to 3, so only the first four vertices can
                        // set a hit state. A hit on any other index falls to default and still
                        // ends the loop.
                        switch (num)
                        {
                            case 0:
                                state = (EditState)ROK.A(87335);
                                // Clone2D gives the caller points it can change without touching
                                // the vertex array.
                                acquiredPoint = vertexPoints[ROK.A(87339)].Clone2D();
                                result = vertexPoints[ROK.A(87343)].Clone2D();
                                break;
                            case 1:
                                state = (EditState)ROK.A(87347);
                                acquiredPoint = vertexPoints[ROK.A(87351)].Clone2D();
                                result = vertexPoints[ROK.A(87355)].Clone2D();
                                break;
                            case 2:
                                state = (EditState)ROK.A(87359);
                                acquiredPoint = vertexPoints[ROK.A(87363)].Clone2D();
                                result = vertexPoints[ROK.A(87367)].Clone2D();
                                break;
                            case 3:
                                state = (EditState)ROK.A(87371);
                                acquiredPoint = vertexPoints[ROK.A(87375)].Clone2D();
                                result = vertexPoints[ROK.A(87379)].Clone2D();
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                    // The edge handle sits at PointUtil.MidPoint of this vertex and the next one;
                    // with four corners, index 3 pairs with index 0.
                    temp = PointUtil.MidPoint(vertexPoints[num], vertexPoints[(num + ROK.A(87383)) % vertexPoints.Length]);
                    if (base.OnHotspot(x, y, temp))
                    {
                        switch (num)
                        {
                            case 0:
                                state = (EditState)ROK.A(87387);
                                // acquiredPoint and result are computed separately, so the caller
                                // receives two independent point objects for the same edge
                                // position.
                                acquiredPoint = PointUtil.MidPoint(vertexPoints[ROK.A(87391)], vertexPoints[ROK.A(87395)]);
                                result = PointUtil.MidPoint(vertexPoints[ROK.A(87399)], vertexPoints[ROK.A(87403)]);
                                break;
                            case 1:
                                state = (EditState)ROK.A(87407);
                                acquiredPoint = PointUtil.MidPoint(vertexPoints[ROK.A(87411)], vertexPoints[ROK.A(87415)]);
                                result = PointUtil.MidPoint(vertexPoints[ROK.A(87419)], vertexPoints[ROK.A(87423)]);
                                break;
                            case 2:
                                state = (EditState)ROK.A(87427);
                                acquiredPoint = PointUtil.MidPoint(vertexPoints[ROK.A(87431)], vertexPoints[ROK.A(87435)]);
                                result = PointUtil.MidPoint(vertexPoints[ROK.A(87439)], vertexPoints[ROK.A(87443)]);
                                break;
                            case 3:
                                state = (EditState)ROK.A(87447);
                                acquiredPoint = PointUtil.MidPoint(vertexPoints[ROK.A(87451)], vertexPoints[ROK.A(87455)]);
                                result = PointUtil.MidPoint(vertexPoints[ROK.A(87459)], vertexPoints[ROK.A(87463)]);
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, x, y, vertexPoints, state, acquiredPoint, result, num, temp);
                throw;
            }
        }
        /// <summary>
        /// 図形ヒット判定
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            bool result = false;
            Ixtador.Framework.Shapes.IxtadorPoint[] vertexPoint = null;
            EditState adjustState = default(EditState);
            Ixtador.Framework.Shapes.IxtadorPoint acquiredPoint = null, hotspotPoint = null;
            try
            {
                // Multi-selection entry point: a click on a handle registers that handle's
                // EditState value as the hotspot ID.
                result = (ROK.A(87471) != 0);
                vertexPoint = _ローカル座標系の構成文字の表示位置を取得する(_text);
                // A shape that is not editable skips the hit test and returns the initial
                // looked-up result.
                if (base.IsShapeEditable(_text))
                {
                    if (vertexPoint != null)
                    {
                        hotspotPoint = HitTestHandles(mouseEventArgs.X, mouseEventArgs.Y, vertexPoint, out adjustState, out acquiredPoint);
                        if ((int)adjustState != ROK.A(87475))
                        {
                            //ハンドルが押されていなかったら
                            if (base.SelectedHotspots.Count == 0)
                            {
                                //ハンドルIDを押したやつに合わせて保存する
                                base.AddHotspot((int)adjustState);
                                // With nothing selected yet, the hit handle becomes the selection,
                                // and its position becomes _hotspotPoint for the Apply methods.
                                _hotspotPoint = hotspotPoint;
                                result = (ROK.A(87479) != 0);
                            }
                            else if (base.SelectedHotspots.Count == ROK.A(87483))
                            {
                                //前回ハンドルが押された時と離したときのIDが一緒なら
                                if (base.SelectedHotspots[ROK.A(87487)].HotspotId == (int)adjustState)
                                {
                                    // When the selection count equals the looked-up value, the
                                    // result changes only if the same handle ID is hit again.
                                    result = (ROK.A(87491) != 0);
                                    _hotspotPoint = hotspotPoint;
                                }
                            }
                        }
                    }
                }
                if (result)
                {
                    // A successful hit refreshes the preview and the starting scales, which
                    // DrawMultipleEditing and MoveSelectedHotspots rely on.
                    _previewText = (Ixtador.Framework.Shapes.IxtadorText)_text.Clone();
                    _startScaleX = _previewText.ScaleX;
                    _startScaleY = _previewText.ScaleY;
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, mouseEventArgs, result, vertexPoint, adjustState, acquiredPoint, hotspotPoint);
                throw;
            }
        }

        /// <summary>
        /// 図形描画処理
        /// </summary>
        public override void DrawMovingShapes(Ixtador.Forms.Cad.IShapeDraw graphics, float dx, float dy)
        {
            try
            {
                if (base.IsShapeEditable(_text))
                {
                    graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
                    // Each call clones _text afresh and moves the clone by the full offset, so the
                    // preview never accumulates offsets across frames. Text that is not editable
                    // draws nothing here.
                    _previewText = (Ixtador.Framework.Shapes.IxtadorText)_text.Clone();
                    _previewText.Move(dx, dy);
                    graphics.DrawShapes(_previewText);
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, graphics, dx, dy);
                throw;
            }
        }

        /// <summary>
        /// ハンドル描画処理
        /// </summary>
        public override void DrawMultipleEditing(Ixtador.Forms.Cad.IShapeDraw graphics, float dx, float dy)
        {
            Ixtador.Framework.Shapes.IxtadorPoint[] vertexPoint = null;
            Ixtador.Framework.Shapes.IxtadorPoint temp = null;
            EditState hotspotID = default(EditState);
            int num2 = 0;
            try
            {
                graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
                // The local box locates the selected handle. The Draw methods called below still
                // read the corners from _vertexPoints.
                vertexPoint = _ローカル座標系の構成文字の表示位置を取得する(_text);
                temp = new Ixtador.Framework.Shapes.IxtadorPoint();
                if (vertexPoint != null)
                {
                    // Requires at least a looked-up number of corners before indexing into the
                    // array.
                    if (vertexPoint.Length >= ROK.A(87495))
                    {
                        hotspotID = (EditState)ROK.A(87499);
                        // When a hotspot is selected, the first selected ID is cast back to
                        // EditState and the preview is recloned from _text. Otherwise the
                        // looked-up default ID is used.
                        if (base.SelectedHotspots.Count > ROK.A(87503))
                        {
                            num2 = ROK.A(87507);
                            hotspotID = (EditState)base.SelectedHotspots[num2].HotspotId;
                            _previewText = (Ixtador.Framework.Shapes.IxtadorText)_text.Clone();
                        }
                        if (hotspotID == EditState.LowerLeftDragging)
                        {
                            // The handle's current position plus (dx, dy) stands in for the
                            // pointer. An offset of (3, 0) previews the text as if the lower-left
                            // handle had been dragged 3 units along X.
                            temp.Copy(vertexPoint[ROK.A(87511)]);
                            temp.X += dx;
                            temp.Y += dy;
                            DrawLowerLeftDragging(graphics, temp);
                        }
                        else if ((int)hotspotID == ROK.A(87515))
                        {
                            temp.Copy(vertexPoint[ROK.A(87519)]);
                            temp.X += dx;
                            temp.Y += dy;
                            DrawLowerRightDragging(graphics, temp);
                        }
                        else if ((int)hotspotID == ROK.A(87523))
                        {
                            temp.Copy(vertexPoint[ROK.A(87527)]);
                            temp.X += dx;
                            temp.Y += dy;
                            DrawUpperRightDragging(graphics, temp);
                        }
                        else if ((int)hotspotID == ROK.A(87531))
                        {
                            temp.Copy(vertexPoint[ROK.A(87535)]);
                            temp.X += dx;
                            temp.Y += dy;
                            DrawUpperLeftDragging(graphics, temp);
                        }
                        else if ((int)hotspotID == ROK.A(87539))
                        {
                            temp.Copy(PointUtil.MidPoint(vertexPoint[ROK.A(87543)], vertexPoint[ROK.A(87547)]));
                            temp.X += dx;
                            temp.Y += dy;
                            DrawBottomSideDragging(graphics, temp);
                        }
                        else if ((int)hotspotID == ROK.A(87551))
                        {
                            temp.Copy(PointUtil.MidPoint(vertexPoint[ROK.A(87555)], vertexPoint[ROK.A(87559)]));
                            temp.X += dx;
                            temp.Y += dy;
                            DrawRightSideDragging(graphics, temp);
                        }
                        else if ((int)hotspotID == ROK.A(87563))
                        {
                            temp.Copy(PointUtil.MidPoint(vertexPoint[ROK.A(87567)], vertexPoint[ROK.A(87571)]));
                            temp.X += dx;
                            temp.Y += dy;
                            DrawTopSideDragging(graphics, temp);
                        }
                        else if ((int)hotspotID == ROK.A(87575))
                        {
                            temp.Copy(PointUtil.MidPoint(vertexPoint[ROK.A(87579)], vertexPoint[ROK.A(87583)]));
                            temp.X += dx;
                            temp.Y += dy;
                            DrawLeftSideDragging(graphics, temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, graphics, dx, dy, vertexPoint, temp, hotspotID, num2);
                throw;
            }
        }

        /// <summary>
        /// 選択中ハンドルの描画
        /// </summary>
        public override void DrawMultipleSelectedHotspots(Ixtador.Forms.Cad.IShapeDraw graphics)
        {
            int selectedHotspotColor = 0;
            float hotspotSize = 0f;
            Ixtador.Framework.Shapes.IxtadorPoint[] vertexPoint = null;
            EditState hotspotId = default(EditState);
            int num2 = 0;
            try
            {
                // Highlights one handle, chosen by the first selected ID, in the selected-hotspot
                // colour. The handle is drawn at a corner or at PointUtil.MidPoint of two corners,
                // depending on the ID.
                selectedHotspotColor = base.IActionReceiver.Environment.EditingSelectedHotspotColor;
                hotspotSize = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);
                vertexPoint = _ローカル座標系の構成文字の表示位置を取得する(_text);
                if (vertexPoint != null)
                {
                    if (vertexPoint.Length >= ROK.A(87587))
                    {
                        hotspotId = (EditState)ROK.A(87591);
                        if (base.SelectedHotspots.Count > ROK.A(87595))
                        {
                            num2 = ROK.A(87599);
                            hotspotId = (EditState)base.SelectedHotspots[num2].HotspotId;
                        }
                        if (hotspotId == EditState.LowerLeftDragging)
                        {
                            graphics.DrawEditableHotspot(vertexPoint[ROK.A(87603)], hotspotSize, selectedHotspotColor);
                        }
                        else if ((int)hotspotId == ROK.A(87607))
                        {
                            graphics.DrawEditableHotspot(vertexPoint[ROK.A(87611)], hotspotSize, selectedHotspotColor);
                        }
                        else if ((int)hotspotId == ROK.A(87615))
                        {
                            graphics.DrawEditableHotspot(vertexPoint[ROK.A(87619)], hotspotSize, selectedHotspotColor);
                        }
                        else if ((int)hotspotId == ROK.A(87623))
                        {
                            graphics.DrawEditableHotspot(vertexPoint[ROK.A(87627)], hotspotSize, selectedHotspotColor);
                        }
                        else if ((int)hotspotId == ROK.A(87631))
                        {
                            graphics.DrawEditableHotspot(PointUtil.MidPoint(vertexPoint[ROK.A(87635)], vertexPoint[ROK.A(87639)]), hotspotSize, selectedHotspotColor);
                        }
                        else if ((int)hotspotId == ROK.A(87643))
                        {
                            graphics.DrawEditableHotspot(PointUtil.MidPoint(vertexPoint[ROK.A(87647)], vertexPoint[ROK.A(87651)]), hotspotSize, selectedHotspotColor);
                        }
                        else if ((int)hotspotId == ROK.A(87655))
                        {
                            graphics.DrawEditableHotspot(PointUtil.MidPoint(vertexPoint[ROK.A(87659)], vertexPoint[ROK.A(87663)]), hotspotSize, selectedHotspotColor);
                        }
                        else if ((int)hotspotId == ROK.A(87667))
                        {
                            graphics.DrawEditableHotspot(PointUtil.MidPoint(vertexPoint[ROK.A(87671)], vertexPoint[ROK.A(87675)]), hotspotSize, selectedHotspotColor);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, graphics, selectedHotspotColor, hotspotSize, vertexPoint, hotspotId, num2);
                throw;
            }
        }

        /// <summary>
        /// 選択中ハンドルの移動
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, System.Collections.Generic.IList<ICommand> undoCommands)
        {
            Ixtador.Framework.Shapes.IxtadorPoint[] vertexPoint = null;
            Ixtador.Framework.Shapes.IxtadorPoint temp = null;
            IxtadorShape oldData = null;
            bool ischanged = false;
            EditState hotspotID = default(EditState);
            int num2 = 0;
            ICommand cmd = null;
            try
            {
                vertexPoint = _ローカル座標系の構成文字の表示位置を取得する(_text);
                temp = new Ixtador.Framework.Shapes.IxtadorPoint();
                // A clone taken before any change, so the undo command can restore the text.
                oldData = _text.Clone();
                ischanged = (ROK.A(87679) != 0);
                if (vertexPoint != null)
                {
                    if (vertexPoint.Length >= ROK.A(87683))
                    {
                        hotspotID = (EditState)ROK.A(87687);
                        if (base.SelectedHotspots.Count > ROK.A(87691))
                        {
                            num2 = ROK.A(87695);
                            hotspotID = (EditState)base.SelectedHotspots[num2].HotspotId;
                        }
                        if (hotspotID == EditState.LowerLeftDragging)
                        {
                            // Builds the same handle-position-plus-offset point as
                            // DrawMultipleEditing, but passes it to the Apply method that edits
                            // _text.
                            temp.Copy(vertexPoint[ROK.A(87699)]);
                            temp.X += dx;
                            temp.Y += dy;
                            ischanged = ApplyLowerLeftDrag(temp);
                        }
                        else if ((int)hotspotID == ROK.A(87703))
                        {
                            temp.Copy(vertexPoint[ROK.A(87707)]);
                            temp.X += dx;
                            temp.Y += dy;
                            ischanged = ApplyLowerRightDrag(temp);
                        }
                        else if ((int)hotspotID == ROK.A(87711))
                        {
                            temp.Copy(vertexPoint[ROK.A(87715)]);
                            temp.X += dx;
                            temp.Y += dy;
                            ischanged = ApplyUpperRightDrag(temp);
                        }
                        else if ((int)hotspotID == ROK.A(87719))
                        {
                            temp.Copy(vertexPoint[ROK.A(87723)]);
                            temp.X += dx;
                            temp.Y += dy;
                            ischanged = ApplyUpperLeftDrag(temp);
                        }
                        else if ((int)hotspotID == ROK.A(87727))
                        {
                            temp.Copy(PointUtil.MidPoint(vertexPoint[ROK.A(87731)], vertexPoint[ROK.A(87735)]));
                            temp.X += dx;
                            temp.Y += dy;
                            ischanged = ApplyBottomSideDrag(temp);
                        }
                        else if ((int)hotspotID == ROK.A(87739))
                        {
                            temp.Copy(PointUtil.MidPoint(vertexPoint[ROK.A(87743)], vertexPoint[ROK.A(87747)]));
                            temp.X += dx;
                            temp.Y += dy;
                            ischanged = ApplyRightSideDrag(temp);
                        }
                        else if ((int)hotspotID == ROK.A(87751))
                        {
                            temp.Copy(PointUtil.MidPoint(vertexPoint[ROK.A(87755)], vertexPoint[ROK.A(87759)]));
                            temp.X += dx;
                            temp.Y += dy;
                            ischanged = ApplyTopSideDrag(temp);
                        }
                        else if ((int)hotspotID == ROK.A(87763))
                        {
                            temp.Copy(PointUtil.MidPoint(vertexPoint[ROK.A(87767)], vertexPoint[ROK.A(87771)]));
                            temp.X += dx;
                            temp.Y += dy;
                            ischanged = ApplyLeftSideDrag(temp);
                        }
                        // A command is added to the caller's undoCommands only when the Apply
                        // method reported a change; the caller owns the surrounding token.
                        if (ischanged)
                        {
                            cmd = CreateShapePropertyChangedCmd(oldData, _text);
                            undoCommands.Add(cmd);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, dx, dy, undoCommands, vertexPoint, temp, oldData, ischanged, hotspotID, num2, cmd });
                throw;
            }
        }

        /// <summary>
        /// 平行移動
        /// </summary>
        public override void MoveShape(float dx, float dy, System.Collections.Generic.IList<ICommand> undoCommands)
        {
            IxtadorShape oldData = null;
            ICommand cmd = null;
            try
            {
                // Text that is not editable is neither moved nor recorded.
                if (base.IsShapeEditable(_text))
                {
                    oldData = _text.Clone();
                    _text.Move(dx, dy);
                    // Each call adds one command, made from the before-clone and the moved text,
                    // to the caller's list.
                    cmd = CreateShapePropertyChangedCmd(oldData, _text);
                    undoCommands.Add(cmd);
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, dx, dy, undoCommands, oldData, cmd);
                throw;
            }
        }

        /// <summary>
        /// ハンドルのヒットテスト
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool result = false;
            int num = 0;
            Ixtador.Framework.Shapes.IxtadorPoint temp = null;
            try
            {
                // Refreshes the _vertexPoints field as a side effect, so each hit test also
                // updates the box used by Draw and the Apply methods.
                _vertexPoints = _ローカル座標系の構成文字の表示位置を取得する(_text);
                result = (ROK.A(87823) != 0);
                if (_vertexPoints != null)
                {
                    for (num = ROK.A(87827); num < _vertexPoints.Length; num += ROK.A(87843))
                    {
                        // Tests the corner first, then the edge midpoint to the next vertex with
                        // wrap-around, as HitTestHandles does. Unlike HitTestHandles, a hit on any
                        // vertex index counts here.
                        if (base.OnHotspot(x, y, _vertexPoints[num]))
                        {
                            result = (ROK.A(87831) != 0);
                            break;
                        }

                        temp = PointUtil.MidPoint(_vertexPoints[num], _vertexPoints[(num + ROK.A(87835)) % _vertexPoints.Length]);
                        if (base.OnHotspot(x, y, temp))
                        {
                            result = (ROK.A(87839) != 0);
                            break;
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, x, y, result, num, temp);
                throw;
            }
        }
        /// <summary>
        /// 図形ヒット判定
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            float num = 0f;
            try
            {
                // A hit requires the shortest distance from the text to exceed a looked-up lower
                // bound and to be no more than the selection distance. That distance is converted
                // from pixels with DistanceToReal and divided by a looked-up value.
                num = _text.ShortestDistanceFromPoint(new Ixtador.Framework.Shapes.IxtadorPoint(x, y));
                if (num > ROK.esw(87847))
                {
                    if (num <= base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.SelectionPixelDistance) / ROK.esw(87851))
                    {
                        return (ROK.A(87855) != 0);
                    }
                }
                return (ROK.A(87859) != 0);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, x, y, num);
                throw;
            }
        }
        /// <summary>
        /// 図形ヒット判定
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool result = false;
            Ixtador.Framework.Shapes.IxtadorPoint[] vertexPoint = null;
            EditState adjustState = default(EditState);
            Ixtador.Framework.Shapes.IxtadorPoint acquiredPoint = null;
            Ixtador.Framework.Shapes.IxtadorPoint hotspotPoint = null;
            try
            {
                result = (ROK.A(87863) != 0);
                vertexPoint = _ローカル座標系の構成文字の表示位置を取得する(_text);
                if (base.IsShapeEditable(_text))
                {
                    if (vertexPoint != null)
                    {
                        hotspotPoint = HitTestHandles(x, y, vertexPoint, out adjustState, out acquiredPoint);
                        if ((int)adjustState != ROK.A(87867))
                        {
                            // Toggles the hit handle's ID in the selection and records its
                            // position as _hotspotPoint.
                            base.ToggleHotspot((int)adjustState);
                            _hotspotPoint = hotspotPoint;
                            result = (ROK.A(87871) != 0);
                        }
                        // Removes entries from the end while the count exceeds a looked-up limit.
                        // The multi-edit methods only read the entry at a looked-up index.
                        while (base.SelectedHotspotCount > ROK.A(87879))
                        {
                            base.SelectedHotspots.RemoveAt(base.SelectedHotspots.Count - ROK.A(87875));
                        }
                    }
                }
                if (result)
                {
                    // As in AddHotspotsSelections, a hit refreshes the preview and the starting
                    // scales.
                    _previewText = (Ixtador.Framework.Shapes.IxtadorText)_text.Clone();
                    _startScaleX = _previewText.ScaleX;
                    _startScaleY = _previewText.ScaleY;
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, x, y, result, vertexPoint, adjustState, acquiredPoint, hotspotPoint);
                throw;
            }
        }
        /// <summary>
        /// Receives the final angle and applies the whole rotation to _text about RotationRefPoint.
        /// The change goes into a rotation undo token, with a before-clone as the undo state.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            ActionToken token = null;
            IxtadorShape oldData = null;
            ICommand cmd = null;
            try
            {
                _editState = (EditState)ROK.A(87883);
                token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, EMJ.UndoRedoAction_ShapeRotation);
                oldData = _text.Clone();
                _text.Rotate(rotationAngle, RotationRefPoint);
                base.IActionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(87887));
                base.PerformActionCompleted();
                base.IActionReceiver.ShapePropertyChanged(_text);
                cmd = CreateShapePropertyChangedCmd(oldData, _text);
                token.AddCommand(cmd);
                base.IActionReceiver.UndoRedoStack.ReturnToken(token);
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, rotationAngle, token, oldData, cmd);
                throw;
            }
        }


        /// <summary>
        /// 回転中図形描画
        /// </summary>
        public override void DrawRotation(Ixtador.Forms.Cad.IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int num = 0;
            try
            {
                num = base.IActionReceiver.Environment.EditingShapeColor;
                // _previewText keeps its rotation between frames, so only the change since the
                // previous call is applied. Angles of 10 and then 25 rotate it by 10 and then by
                // 15.
                _previewText.Rotate(rotationAngle - _lastRotationAngle, rotationRefPoint);
                graphics.SetDrawingColor(num);
                graphics.DrawShapes(_previewText);
                // Recording the angle just drawn keeps the next frame's delta correct.
                _lastRotationAngle = rotationAngle;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, graphics, rotationAngle, rotationRefPoint, num);
                throw;
            }
        }
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, System.Collections.Generic.IList<ICommand> undoCommands)
        {
            IxtadorShape oldData = null;
            ICommand cmd = null;

            try
            {
                // Requires editable text and ShapeRotatable; otherwise the caller's list receives
                // no command.
                if (base.IsShapeEditable(_text))
                {
                    if (ShapeRotatable)
                    {
                        oldData = _text.Clone();
                        _text.Rotate(rotationAngle, rotationRefPoint);
                        cmd = CreateShapePropertyChangedCmd(oldData, _text);
                        undoCommands.Add(cmd);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, rotationAngle, rotationRefPoint, undoCommands, oldData, cmd);
                throw;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize(Ixtador.Forms.Cad.IActionReceiver actReceiver)
        {
            try
            {
                // Stores the receiver used later for point-getting actions and dialogs.
                // _cursorPoint is created here because MouseMove and DrawCharacterHotspot read it.
                _actionReceiver = actReceiver;
                _cursorPoint = new Ixtador.Framework.Shapes.IxtadorPoint();
                // base.Initialize runs before the box is built. Property A must already have set
                // _text, because the next lines read it.
                base.Initialize(actReceiver);
                _vertexPoints = _ローカル座標系の構成文字の表示位置を取得する(_text);
                _editState = (EditState)ROK.A(87891);
                base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(87895));
                // Character points are computed here and again after text-box editing; Draw and
                // the hit tests use the stored list.
                _各構成文字の座標を取得する();
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, actReceiver);
                throw;
            }
        }


        /// <summary>
        /// マウスボタン押下
        /// </summary>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            Ixtador.Framework.Shapes.IxtadorText copy = null;
            ActionToken token = null;
            ScanImageVM editor = null;
            ICommand cmd = null;

            try
            {
                // A null argument throws ArgumentNullException with a looked-up message.
                if (mouseEventArgs == null) throw new ArgumentNullException(MJJ.General_MouseEventArgs);
                //図形の編集が禁止されているかを判定する
                if (base.IsShapeEditable(_text))
                {
                    // Only a button matching a looked-up value starts editing, and only on
                    // editable text.
                    if ((int)mouseEventArgs.Button == ROK.A(87899))
                    {
                        //図形の編集が始まっていない場合
                        if ((int)_editState == ROK.A(87903))
                        {
                            // In the idle state the order of tests is: rotation handle, then box
                            // handles, then character points, then the text body.
                            if (base.CanRotate(mouseEventArgs))
                            {
                                _editState = (EditState)ROK.A(87907);
                                mouseEventArgs.Handled = (ROK.A(87911) != 0);
                            }
                            //ハンドルヒットテスト
                            else if (OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
                            {
                                // OnHotspots has just refreshed _vertexPoints, and the box is
                                // rebuilt once more before StartHandleDrag.
                                _vertexPoints = _ローカル座標系の構成文字の表示位置を取得する(_text);
                                if (_vertexPoints != null)
                                {
                                    StartHandleDrag(mouseEventArgs, _vertexPoints);
                                }
                            }
                            //図形ヒットテスト
                            else if (!StartCharacterPointDrag(mouseEventArgs))
                            {
                                // A press on the text body either opens the dialog, when the click
                                // count matches a looked-up value, or prepares a move.
                                if (OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                                {
                                    //ダブルクリック動作実行
                                    if (mouseEventArgs.Clicks == ROK.A(87915))
                                    {
                                        // The dialog is created through the receiver stored in
                                        // Initialize and is given _text itself.
                                        _textEditingDialog = (ITextEditingDialog)_actionReceiver.CanvasDialogFactory.CreateDialog((CanvasDialogType)ROK.A(87919));
                                        _textEditingDialog.Initialize(_actionReceiver);
                                        // This clone, taken before the dialog sees the text, is
                                        // the "before" state of the undo command.
                                        copy = (Ixtador.Framework.Shapes.IxtadorText)_text.Clone();
                                        _textEditingDialog.SetTextShape(_text);
                                        _editState = (EditState)ROK.A(87923);
                                        // Only the looked-up dialog result commits the edit. A
                                        // token is issued, the dialog's result is applied to
                                        // _text, the view and listeners are notified, and the
                                        // serial-number states are refreshed.
                                        if ((int)_textEditingDialog.ShowFormModal() == ROK.A(87927))
                                        {
                                            _editState = (EditState)ROK.A(87931);
                                            token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, EMJ.UndoRedoToken_CustomTextEditingAction_TextPropertyChange);
                                            ((VEK)_textEditingDialog).A(_text);
                                            base.IActionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(87935));
                                            base.IActionReceiver.ShapePropertyChanged(_text);
                                            base.PerformActionCompleted();
                                            // The undo command comes from the active ScanImageVM's
                                            // canvas helper. Without such an editor, the token is
                                            // returned without a command.
                                            editor = _host.ProjectEditorVM.ActiveEditor as ScanImageVM;
                                            if (editor != null)
                                            {
                                                editor.CanvasHelper.SerialNumberServices.UpdateSerializationVariableStates();
                                                cmd = editor.CanvasHelper.CreateShapePropertyChangeCommand(copy, _text);
                                                token.AddCommand(cmd);
                                            }
                                            base.IActionReceiver.UndoRedoStack.ReturnToken(token);
                                        }
                                        else if ((int)_editState != ROK.A(87939))
                                        {
                                            // Other dialog results reset the state and report
                                            // completion, unless the state has already become a
                                            // looked-up value.
                                            _editState = (EditState)ROK.A(87943);
                                            base.PerformActionCompleted();
                                        }
                                        base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(87947));
                                    }
                                    //それ以外
                                    else if (((int)System.Windows.Forms.Control.ModifierKeys & ROK.A(87951)) == 0)
                                    {
                                        // A press without the looked-up modifier bits starts a
                                        // move. The same point seeds both _moveStartPoint and
                                        // _cursorPoint, so the first preview frame has no offset.
                                        _editState = (EditState)ROK.A(87955);
                                        _moveStartPoint = new Ixtador.Framework.Shapes.IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                        _cursorPoint = new Ixtador.Framework.Shapes.IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                        // A fresh preview for DrawMovingText.
                                        _previewText = (Ixtador.Framework.Shapes.IxtadorText)_text.Clone();
                                        mouseEventArgs.Handled = (ROK.A(87959) != 0);
                                        base.IActionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(87963));
                                    }
                                }
                            }
                        }
                        else if ((int)_editState != ROK.A(87967) && (int)_editState != ROK.A(87971) && (int)_editState != ROK.A(87975))
                        {
                            // A press in any other state is marked handled without starting
                            // anything. A press in one looked-up state switches to another state.
                            mouseEventArgs.Handled = (ROK.A(87979) != 0);
                        }
                        else if ((int)_editState == ROK.A(87983))
                        {
                            _editState = (EditState)ROK.A(87987);
                            mouseEventArgs.Handled = (ROK.A(87991) != 0);
                        }
                    }
                }
                // base.MouseDown runs for every non-null event, after this class's own handling.
                base.MouseDown(mouseEventArgs);
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, mouseEventArgs, copy, token, editor, cmd);
                throw;
            }
        }

        /// <summary>
        /// マウスボタンリリース
        /// </summary>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            float moveX = 0f;
            float moveY = 0f;
            IxtadorShape oldData = null;
            ActionToken token = null;
            ICommand cmd = null;

            try
            {
                if (mouseEventArgs == null) throw new ArgumentNullException(MJJ.General_MouseEventArgs);
                // Only the moving state reacts to a release. The state is reset before the delta
                // is checked.
                if ((int)_editState == ROK.A(87995))
                {
                    _editState = (EditState)ROK.A(87999);
                    // The delta runs from the press point to the release point: a press at (10,
                    // 10) and a release at (13, 8) move the text by (3, -2).
                    moveX = mouseEventArgs.X - _moveStartPoint.X;
                    moveY = mouseEventArgs.Y - _moveStartPoint.Y;
                    // If the delta matches the looked-up values on both axes, no token is issued
                    // and _text stays unchanged.
                    if (moveX != ROK.esw(88003) || moveY != ROK.esw(88007))
                    {
                        oldData = _text.Clone();
                        // The order is: token, move, repaint, notifications, then the command
                        // built from the before-clone, with the token returned last.
                        token = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, EMJ.UndoRedoToken_CustomTextEditingAction_TextMove);
                        _text.Move(moveX, moveY);
                        base.IActionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(88011));
                        base.PerformActionCompleted();
                        base.IActionReceiver.ShapePropertyChanged(_text);
                        cmd = CreateShapePropertyChangedCmd(oldData, _text);
                        token.AddCommand(cmd);
                        base.IActionReceiver.UndoRedoStack.ReturnToken(token);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, mouseEventArgs, moveX, moveY, oldData, token, cmd);
                throw;
            }
        }
        /// <summary>
        /// 描画ルーチンメイン
        /// </summary>
        public override void Draw(Ixtador.Forms.Cad.IShapeDraw graphics)
        {
            EditState num = default(EditState);
            try
            {
                // Every branch draws in the editing colour set here.
                graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
                num = _editState;
                // The eight handle-drag states draw only their scaled preview and return. Moving
                // and CharacterPointDragging draw the moved preview, and Rotating draws only the
                // rotation hotspots. None falls through to the full display, while TextBoxEditing,
                // DialogEditing and Waiting draw nothing.
                switch (num)
                {
                    case EditState.LowerLeftDragging:
                        // A clone is passed, so the drawing arithmetic never changes the action's
                        // acquired point.
                        DrawLowerLeftDragging(graphics, _pointGettingAction.AcquiredPoint.Clone());
                        return;
                    case EditState.UpperLeftDragging:
                        DrawUpperLeftDragging(graphics, _pointGettingAction.AcquiredPoint.Clone());
                        return;
                    case EditState.UpperRightDragging:
                        DrawUpperRightDragging(graphics, _pointGettingAction.AcquiredPoint.Clone());
                        return;
                    case EditState.LowerRightDragging:
                        DrawLowerRightDragging(graphics, _pointGettingAction.AcquiredPoint.Clone());
                        return;
                    case EditState.LeftSideDragging:
                        DrawLeftSideDragging(graphics, _pointGettingAction.AcquiredPoint.Clone());
                        return;
                    case EditState.TopSideDragging:
                        DrawTopSideDragging(graphics, _pointGettingAction.AcquiredPoint.Clone());
                        return;
                    case EditState.RightSideDragging:
                        DrawRightSideDragging(graphics, _pointGettingAction.AcquiredPoint.Clone());
                        return;
                    case EditState.BottomSideDragging:
                        DrawBottomSideDragging(graphics, _pointGettingAction.AcquiredPoint.Clone());
                        return;
                    case EditState.Moving:
                        DrawMovingText(graphics);
                        return;
                    case EditState.CharacterPointDragging:
                        DrawCharacterPointMoving(graphics);
                        return;
                    case EditState.Rotating:
                        base.DrawRotationSupportedHotspots(graphics, ROK.A(88015) != 0);
                        return;
                    case EditState.None:
                        break;
                    default:
                        return;
                }
                // The full display draws the real text, the dashed box and handles when a box
                // exists, the text-box frame, the character guides, the rotation hotspots and the
                // shape boundary.
                graphics.DrawShapes(_text);
                if (_vertexPoints != null)
                {
                    graphics.EnableDashMode();
                    DrawRectangle(graphics, _vertexPoints[ROK.A(88019)], _vertexPoints[ROK.A(88023)], _vertexPoints[ROK.A(88027)], _vertexPoints[ROK.A(88031)]);
                    graphics.DisableDashMode();
                    DrawHandles(graphics, _vertexPoints);
                }
                DrawTextBoxFrame(graphics);
                DrawCharacterFrame(graphics);
                base.DrawRotationSupportedHotspots(graphics, ROK.A(88035) != 0);
                base.DrawEditingShapeBoundary(graphics, _text);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, graphics, num);
                throw;
            }
        }

        /// <summary>
        /// マウス移動イベントの処理ルーチン
        /// </summary>
        /// <param name="mouseEventArgs">マウスの座標情報</param>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // Records the pointer position for the move preview and for the character-point
                // hover highlight.
                _cursorPoint.Copy(mouseEventArgs.X, mouseEventArgs.Y);
                // The move cursor appears in one looked-up state. It also appears in another state
                // when editing is allowed and the pointer is on the text but not on a handle or
                // character point. Note that OnHotspots also refreshes _vertexPoints here.
                if ((int)_editState == ROK.A(88039) ||
                    ((int)_editState == ROK.A(88043) &&
                    base.IActionReceiver.Environment.AllowEditing &&
                    OnShape(mouseEventArgs.X, mouseEventArgs.Y) &&
                    !OnHotspots(mouseEventArgs.X, mouseEventArgs.Y) &&
                    !OnCharacterPoints(mouseEventArgs.X, mouseEventArgs.Y)))
                {
                    base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(88047));
                }
                else
                {
                    base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(88051));
                }
                mouseEventArgs.Handled = (ROK.A(88055) != 0);
                // Repaints on every move, so previews and hover highlights follow the pointer.
                base.IActionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(88059));
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, mouseEventArgs);
                throw;
            }
        }
        /// <summary>
        /// キーが押された時の処理を実行します。
        /// </summary>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
                // One looked-up key cancels the edit; any other key goes to Nudge for the text.
                if ((int)keyEventArgs.KeyCode == ROK.A(88063))
                {
                    // In the looked-up excluded state, the cancel key does nothing.
                    if ((int)_editState != ROK.A(88067))
                    {
                        //テキストボックスが編集中の時に終了されるとテキストボックス側のキャンバス表示がへんになるのでテキストボックスも閉じる
                        if ((int)_editState == ROK.A(88071))
                        {
                            _textBoxEditingAction.Terminate();
                        }
                        else if ((int)_editState == ROK.A(88075))
                        {
                            _textEditingDialog.CloseForm();
                        }
                        else if (_editState == EditState.LowerLeftDragging ||
                            (int)_editState == ROK.A(88079) ||
                            (int)_editState == ROK.A(88083) ||
                            (int)_editState == ROK.A(88087) ||
                            (int)_editState == ROK.A(88091) ||
                            (int)_editState == ROK.A(88095) ||
                            (int)_editState == ROK.A(88099) ||
                            (int)_editState == ROK.A(88103))
                        {
                            // A running handle drag is cancelled by terminating its point-getting
                            // action.
                            _pointGettingAction.Terminate();
                        }

                        // After whatever was open is closed, the state is reset, completion is
                        // reported with a looked-up flag, and the cursor and view are refreshed.
                        _editState = (EditState)ROK.A(88107);
                        base.PerformActionCompleted(new ActionResultEventArgs(ROK.A(88111) != 0));
                        keyEventArgs.Handled = (ROK.A(88115) != 0);
                        base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(88119));
                        base.IActionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(88123));
                    }
                }
                else
                {
                    Nudge(keyEventArgs, _text);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, keyEventArgs);
                throw;
            }
        }
        /// <summary>
        /// アクションを解除して高頻度ロジックの実行を終了します。
        /// </summary>
        public override void Terminate()
        {
            try
            {
                // Closes the nested text-box action, the dialog or the point-getting action,
                // depending on the state, as KeyDown's cancel path does. It then resets the state,
                // view and cursor and reports completion.
                if ((int)_editState == ROK.A(88127))
                {
                    _textBoxEditingAction.Terminate();
                }
                else if ((int)_editState == ROK.A(88131))
                {
                    _textEditingDialog.CloseForm();
                }
                else if (_editState == EditState.LowerLeftDragging ||
                    (int)_editState == ROK.A(88135) ||
                    (int)_editState == ROK.A(88139) ||
                    (int)_editState == ROK.A(88143) ||
                    (int)_editState == ROK.A(88147) ||
                    (int)_editState == ROK.A(88151) ||
                    (int)_editState == ROK.A(88155) ||
                    (int)_editState == ROK.A(88159))
                {
                    _pointGettingAction.Terminate();
                }
                _editState = (EditState)ROK.A(88163);
                base.IActionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(88167));
                base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(88171));

                base.PerformActionCompleted(new ActionResultEventArgs(ROK.A(88175) != 0, ROK.A(88179) != 0));
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// コンテキストメニューへ項目を追加します。
        /// </summary>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            try
            {
                // Base menu items are appended unless the state equals a looked-up value. This
                // happens before the null check on menus below.
                if ((int)_editState != ROK.A(88183))
                {
                    base.AppendToContextMenu(menus);
                }

                if (menus == null) throw new ArgumentNullException(MJJ.ErrorMessage_CustomTextEditingAction_Menus);
                // The text-box and serial-number items need editable text, editing allowed by the
                // environment, and a particular looked-up state.
                if (base.IsShapeEditable(_text) && (int)_editState != ROK.A(88187))
                {

                    if (base.IActionReceiver.Environment.AllowEditing && (int)_editState == ROK.A(88191))
                    {
                        if (_adjustTextBoxMenu == null)
                        {
                            _adjustTextBoxMenu = new ContextMenuItemInfo(
                             MJJ.DynamicUiData_CustomTextEditingAction_TextEditingAdjustTextBox,
                             MJJ.DynamicUiData_CustomTextEditingAction_AdjustTextBox,
                             new EventHandler(this.AdjustTextBoxMenu_Click));
                            _adjustTextBoxMenu.Image = QMJ.AdjustTextBoxIcon;
                        }
                        menus.Add(_adjustTextBoxMenu);

                        // The serial-number item is added only when _IsSerializationSupported
                        // reports support for the text's extender.
                        if (_IsSerializationSupported((PropertyExtender)_text.Extender))
                        {
                            if (_SerialNumberDescriptionMenu == null)
                            {
                                _SerialNumberDescriptionMenu = new ContextMenuItemInfo(
                                 MJJ.Show_Serial_Number_Description,
                                 MJJ.Show_Serial_Number_Description,
                                 new EventHandler(this.SerialNumberDescriptionMenu_Click));
                                _SerialNumberDescriptionMenu.Image = QMJ.Script;
                            }
                            menus.Add(_SerialNumberDescriptionMenu);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, menus);
                throw;
            }
        }
    }
}
