/*
 * Inserts a barcode shape on a CAD canvas in two stages: a modal dialog collects the barcode
 * settings, then a nested point-getting action captures the anchor corner. Initialize shows the
 * dialog. On confirm it stores the settings, starts the point-getting action, subscribes to its
 * completion and enters INSERT_POINT_GETTING. On cancel it resets the cursor and raises
 * ActionCompleted at once. While the corner is awaited, MouseMove keeps invalidating the action
 * layers so Draw previews a rotated outline at the acquired point. When the nested action
 * completes without termination, the handler builds the shape, adds it under an undo/redo token,
 * selects it and raises ActionCompleted; Escape routes to Terminate instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Barcode;
using System.Windows.Input;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework.Wpf;
using A;

namespace ScanMaster.Plugin.Action
{
    internal class BarcodeInsertAction : IAction
    {
        #region member data
        /// <summary>
        /// Assigned in Initialize; MouseMove, KeyDown and Terminate use it unchecked, so Initialize
        /// must run before them.
        /// </summary>
        IActionReceiver m_actionReceiever;
        //PointGettingAction action
        PointGettingAction m_pointGettingAction;
        //dialog 
        BarcodeDialogVM m_barcodeInsertDialog;
        // the project, whose settings and variables the barcode dialog reads
        IScanProjectContext m_context;

        /// <summary>
        /// NONE until the dialog is confirmed, INSERT_POINT_GETTING while the corner is awaited,
        /// FINISHED once the shape is added; only INSERT_POINT_GETTING enables the preview and the
        /// nested Terminate call.
        /// </summary>
        private enum INSERT_STATUSES { NONE, INSERT_POINT_GETTING, FINISHED }
        INSERT_STATUSES m_insertStatus;
        /// <summary>
        /// Read from the dialog after confirmation; Draw casts it by its BarcodeType, so its
        /// runtime subtype must be the one paired with that type.
        /// </summary>
        BarcodeSettings m_barcodeSettings;

        /// <summary>
        /// Invoked when the action is completed
        /// </summary>
        event EventHandler<ActionResultEventArgs> m_ActionCompleted;
        #endregion

        /// <summary>
        /// The context is kept so each Initialize can build a new dialog view model from it.
        /// </summary>
        public BarcodeInsertAction(IScanProjectContext context)
        {
            this.m_context = context;
        }

        #region IAction 멤버

        /// <summary>
        /// external notification when action is completed
        /// 
        /// 다른 객체가 action 완료시점에 알아보기 위해 intelligence event
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // The explicit accessors store handlers in the private field, which lets the class
            // test it for null and invoke it directly.
            add { m_ActionCompleted += value; }
            remove { m_ActionCompleted -= value; }
        }

        /// <summary>
        /// 뷰에 그리기위해 ActionReceiver
        /// </summary>
        /// <param name="graphics"></param>
        public void Draw(IShapeDraw graphics)
        {
            // Draws nothing before the dialog is confirmed or after the shape is added.
            if (m_insertStatus == INSERT_STATUSES.INSERT_POINT_GETTING) {
                float height;
                float width;
               
                // Each branch reads Width and Height through the settings subtype for the current
                // BarcodeType; with `as`, a mismatched subtype gives null and the property read
                // throws.
                if ((BarcodeType.DataMatrix == this.m_barcodeSettings.BarcodeType)) {
                    height = ((DataMatrixSettings)this.m_barcodeSettings as DataMatrixSettings).Height;
                    width = (this.m_barcodeSettings as DataMatrixSettings).Width;
                }
                else if ((BarcodeType.SEMI_T7_0516 == this.m_barcodeSettings.BarcodeType)) {
                    height = ((DataMatrixSettings)this.m_barcodeSettings as DataMatrixSettings).Height;
                    width = (this.m_barcodeSettings as DataMatrixSettings).Width;
                }
                else if ((BarcodeType.QRCode == this.m_barcodeSettings.BarcodeType)) {
                    height = ((BarcodeSettings)this.m_barcodeSettings as QRCodeSettings).Height;
                    width = (this.m_barcodeSettings as QRCodeSettings).Width;
                }
                else if ((BarcodeType.MicroQRCode == this.m_barcodeSettings.BarcodeType)) {
                    height = ((MicroQRCodeSettings)this.m_barcodeSettings as MicroQRCodeSettings).Height;
                    width = (this.m_barcodeSettings as MicroQRCodeSettings).Width;
                }
                else if ((BarcodeType.PDF417 == this.m_barcodeSettings.BarcodeType)) {
                    height = ((BarcodeSettings)this.m_barcodeSettings as PDF417BarcodeSetting).Height;
                    width = (this.m_barcodeSettings as PDF417BarcodeSetting).Width;
                }
                else if ((BarcodeType.MacroPDF417 == this.m_barcodeSettings.BarcodeType)) {
                    height = ((BarcodeSettings)this.m_barcodeSettings as MacroPDF417BarcodeSetting).Height;
                    width = (this.m_barcodeSettings as MacroPDF417BarcodeSetting).Width;
                }
                else {
                    // Every BarcodeType not matched above is read as LinearBarcodeSettings.
                    height = ((BarcodeSettings)this.m_barcodeSettings as LinearBarcodeSettings).Height;
                    width = (this.m_barcodeSettings as LinearBarcodeSettings).Width;
                }
                // The unrotated corners start at the acquired point; for point (10,20), width 5
                // and height 3 they are (10,20), (15,20), (15,23), (10,23).
                var pt1 = new IxtadorPoint(m_pointGettingAction.AcquiredPoint.X, m_pointGettingAction.AcquiredPoint.Y);
                var pt2 = new IxtadorPoint(m_pointGettingAction.AcquiredPoint.X + width, m_pointGettingAction.AcquiredPoint.Y);
                var pt3 = new IxtadorPoint(m_pointGettingAction.AcquiredPoint.X + width, m_pointGettingAction.AcquiredPoint.Y + height);
                var pt4 = new IxtadorPoint(m_pointGettingAction.AcquiredPoint.X, m_pointGettingAction.AcquiredPoint.Y + height);
                // pt1 is the pivot and is never moved, so the outline turns about the anchor, the
                // same point later assigned to barcode.Location with the same Angle.
                pt3.Rotate(m_barcodeInsertDialog.Angle,pt1);
                pt4.Rotate(m_barcodeInsertDialog.Angle, pt1);
                pt2.Rotate(m_barcodeInsertDialog.Angle, pt1);
                // The preview uses the environment's inserting-shape colour, not the barcode's
                // own.
                graphics.SetDrawingColor(m_actionReceiever.Environment.InsertingShapeColor);
                graphics.DrawPolyline(new[] { pt1,pt2,pt3,pt4 }, true);
            }
        }

        /// <summary>
        /// context menu를 보여주기 이전에 context menu를 수정할 수 있도록 call back 함수에 제어권을 넘김
        /// </summary>
        /// <param name="menus"></param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {

        }

        /// <summary>
        /// action 시작시 초기화
        /// </summary>
        /// <param name="actReceiver"></param>
        public void Initialize(IActionReceiver actReceiver)
        {
            try {
                this.m_actionReceiever = actReceiver;
                // Reset first so Draw stays idle while the dialog is open or after a cancel.
                this.m_insertStatus = INSERT_STATUSES.NONE;

                //dialog
                m_barcodeInsertDialog = new BarcodeDialogVM(this.m_context);
                // The dialog works in the document's current units.
                m_barcodeInsertDialog.ActiveUnit = m_actionReceiever.Document.Units;
               
                // Only a true dialog result starts point picking; any other result takes the
                // cancel branch.
                if (WindowHelper.ShowDialog(new BarcodeInsertWindow(m_barcodeInsertDialog)).Value) {
                    //barcode setting 가져오기
                    this.m_barcodeSettings = m_barcodeInsertDialog.GetBarcodeSettings();
                    //높이와 폭 수정해주기
                    BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(m_barcodeSettings);

                    //point getting action
                    m_pointGettingAction = actReceiver.CreatePointGettingAction();
                    // The tooltip text comes from MJJ.BarcodeInsertingAction_LowerLeftCorner.
                    m_pointGettingAction.Tooltip = MJJ.BarcodeInsertingAction_LowerLeftCorner;
                    // The nested action is pushed, then initialized, and only then is the
                    // completion handler attached.
                    actReceiver.PushAction(m_pointGettingAction);
                    m_pointGettingAction.Initialize(actReceiver);
                    m_pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(m_pointGettingAction_ActionCompleted);

                    // Set last, after the nested action exists, because Draw reads
                    // m_pointGettingAction.AcquiredPoint whenever this state is active.
                    this.m_insertStatus = INSERT_STATUSES.INSERT_POINT_GETTING;
                }
                else {
                    actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    if (m_ActionCompleted != null) {
                        // On cancel, completion is raised with default arguments and no shape is
                        // created.
                        m_ActionCompleted(this, new ActionResultEventArgs());
                    }

                    actReceiver.InvalidateView(InvalidateViewLevels.All);

                }
            }
            catch (Exception) {
                // The bare rethrow keeps the original stack trace; the catch adds no handling of
                // its own.
                throw;
            }
        }

        /// <summary>
        /// 
        /// Point getting action completion status check
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_pointGettingAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            // The nested action is removed on every outcome, including termination.
            m_actionReceiever.RemoveAction(m_pointGettingAction);

            // A terminated point pick adds no shape and does not raise ActionCompleted here;
            // Terminate raises it itself.
            if (!e.TerminationOccurred) {

                //new shape
                var barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
                barcode.BarcodeSettings = this.m_barcodeSettings;
                barcode.FlipHorizontally = this.m_barcodeInsertDialog.FlipHorizontally;
                barcode.FlipVertically = this.m_barcodeInsertDialog.FlipVertically;

                // The properties object comes from the new shape's extender; the dialog fills it
                // first, then individual fields are overwritten below.
                BarcodeProperties barcodeProperties = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                this.m_barcodeInsertDialog.SetBarcodeProperties(barcodeProperties);
                barcodeProperties.IsDynamic = this.m_barcodeInsertDialog.IsDynamic;
                barcodeProperties.VariableName = this.m_barcodeInsertDialog.VariableName;
                
                barcodeProperties.DotDuration = this.m_barcodeInsertDialog.HatchDotDuration;
                //시리얼
                if (barcodeProperties.IsDynamic) {
                    if (this.m_barcodeInsertDialog.IsSerializationEnabled) {
                        barcodeProperties.IsSerializationSupport = this.m_barcodeInsertDialog.IsSerializationEnabled;
                        if (this.m_barcodeInsertDialog.SelectedSerializationVariable != null) {
                            barcodeProperties.SerializationVariableId = this.m_barcodeInsertDialog.SelectedSerializationVariable.VariableId;
                        }
                        barcodeProperties.IsIgnoreNewLineInSerailizationText = this.m_barcodeInsertDialog.IsIgnoreNewLineInSerailizationText;
                    }
                }
                //시리얼 체크 
                barcodeProperties.IsSerializationSupport = this.m_barcodeInsertDialog.IsSerializationEnabled;

                // The shape is anchored at the picked point, the same pivot the preview rotated
                // about.
                barcode.Location = m_pointGettingAction.AcquiredPoint;
                barcode.Angle = this.m_barcodeInsertDialog.Angle;

                // The token is issued before the shape is added and returned after it, so the
                // addition is recorded under the
                // EMJ.UndoRedoToken_BarcodeInsertingAction_BarcodeInsert label.
                var undoredoToken = this.m_actionReceiever.UndoRedoStack.IssueNewToken(this.m_actionReceiever.CanvasId, EMJ.UndoRedoToken_BarcodeInsertingAction_BarcodeInsert);
                this.m_actionReceiever.AddNewShapes(barcode);//canvasview에 추가됨
                this.m_actionReceiever.UndoRedoStack.ReturnToken(undoredoToken);

                // FINISHED stops Draw from previewing, and the invalidation clears the outline.
                m_insertStatus = INSERT_STATUSES.FINISHED;
                this.m_actionReceiever.InvalidateView(InvalidateViewLevels.ActionLayers);

                // The previous selection is cleared so that the new barcode becomes the only
                // selected shape.
                this.m_actionReceiever.ClearSelectedShapes();//selectedshapes 초기화시킴
                this.m_actionReceiever.AddToSelectedShapes(barcode);//selectedshapes에 barcode 추가..

                if (m_ActionCompleted != null) {
                    m_ActionCompleted(this, new ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// 불필요한 element 제거
        /// </summary>
        public void Terminate()
        {
            try {
                // The nested action exists only in this state, so it is terminated only here.
                if (this.m_insertStatus == INSERT_STATUSES.INSERT_POINT_GETTING) {
                    m_pointGettingAction.Terminate();
                }

                if (m_ActionCompleted != null) {
                    // Raised with true on every call, whatever the status, including after
                    // FINISHED.
                    m_ActionCompleted(this, new ActionResultEventArgs(true));
                }

                // The selecting cursor and a full redraw are restored as on the cancel path in
                // Initialize.
                this.m_actionReceiever.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                this.m_actionReceiever.InvalidateView(InvalidateViewLevels.All);
            }
            catch {
                throw;
            }
        }

        /// <summary>
        /// key 입력시 esc 인경우 취소
        /// </summary>
        /// <param name="keyEventArgs"></param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            try {
				// Only Escape is handled; other keys are left unhandled for the receiver.
				if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape) {
                    this.Terminate();
                    keyEventArgs.Handled = true;
                }
            }
            catch {
                throw;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            
        }

        /// <summary>
        /// 마우스 클릭시 오른쪽 버튼인지 체크
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            try {
                // A right-button press is only marked handled, so no other handler acts on it;
                // other buttons pass through.
                if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right) {
                    mouseEventArgs.Handled = true;
                }
            }
            catch {
                throw;
            }
        }

        /// <summary>
        /// 캔버스 뷰 갱신 시점
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            try {
                // Every move redraws the action layers so the preview in Draw follows the
                // point-getting action's AcquiredPoint.
                this.m_actionReceiever.InvalidateView(InvalidateViewLevels.ActionLayers);
                mouseEventArgs.Handled = true;
            }
            catch {
                throw;
            }
           
        }

        /// <summary>
        /// 마우스에서 손이 떠있으면 처리 없음
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            
        }

        /// <summary>
        /// 특별한 처리안함, 다른 핸들러에게 넘김
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            
        }

        #endregion
    }

}
