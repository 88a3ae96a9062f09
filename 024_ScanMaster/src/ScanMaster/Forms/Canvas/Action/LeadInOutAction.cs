/*
 * Applies lead-in/lead-out (LILO) settings to closed polylines, closed paths and existing
 * lead-in/lead-out shapes on the canvas. Initialize does nearly all of the work in one pass. It
 * stores the receiver and builds the offset list, then collects closed polylines and paths from
 * every layer as guide targets and recomputes their stored LILO data. It then sorts the current
 * selection into the edit list and opens the property dialog. On OK, ShowPropertyDlgAndApply
 * updates lead-in/lead-out shapes in place and replaces each polyline or path with a new
 * lead-in/lead-out shape wrapping a clone, grouping the edit under one undo-redo token. Draw
 * paints the guides and edited shapes, Escape and Terminate close any open dialog and report
 * completion, and each public method logs and rethrows exceptions.
 */
using Ixtador.Forms.Cad;
using ScanMaster.CadForms;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.LILO;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Properties;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using Ixtador.Framework.UndoRedo;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using System;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Forms.Cad;
using System.Windows.Forms;
using ScanMasterDesigner.Framework.Extensions;

namespace ScanMaster.Forms.Canvas.Action
{
    /// <summary>
    /// The two shape lists are filled only by Initialize; m_CanvasTipDialogVM is set when the
    /// dialog is created and cleared after an OK result, so KeyDown and Terminate can close the
    /// dialog while it is open.
    /// </summary>
    class LeadInOutAction : IAction
    {

        /// <summary>
        /// Targetable shapes for LILO action
        /// </summary>
        List<IxtadorShape> m_lTargetShapes;

        /// <summary>
        /// Already taken LILO-ed Shapes for LILO action
        /// </summary>
        List<IxtadorShape> m_lLILOedShapes;


        /// <summary>
        /// Action receiver
        /// </summary>
        IActionReceiver m_ActReceiver;


        /// <summary>
        /// Property editor View Model class in UI
        /// </summary>
        LILOPropertyEditorVM m_CanvasTipDialogVM;


        /// <summary>
        /// Position of the last mouse-down event, created in Initialize and overwritten by
        /// MouseDown.
        /// </summary>
        IxtadorPoint m_point;

        /// <summary>
        /// Offset data passed to every LeadInOutUtil.CreateLeadInOut call; it starts empty and is
        /// replaced in Initialize with the list built from the receiver's document.
        /// </summary>
        IList<ShapeOffsetHolder> m_ShapeOffsetHolderList;

        /// <summary>
        /// Action completed event
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;



        /// <summary>
        /// Only creates empty lists; the receiver, the point and the real offset list arrive in
        /// Initialize, which must run before Draw, MouseDown or the dialog logic use them.
        /// </summary>
        public LeadInOutAction()
        {
            m_lTargetShapes = new List<IxtadorShape>();
            m_lLILOedShapes = new List<IxtadorShape>();
            m_ShapeOffsetHolderList = new List<ShapeOffsetHolder>();
        }


        /// <summary>
        /// Draw guide represented by lines with arrow
        /// </summary>
        /// <param name="plotter">IShapeDraw object</param>
        private void DrawGuide(IShapeDraw plotter)
        {
            try
            {
                // Every guide target, meaning closed polylines and paths from all layers plus
                // selected lead-in/lead-out shapes, gets its guide drawn through LILOUtilClass
                // with the receiver.
                foreach (IxtadorShape shape in m_lTargetShapes)
                {
                    LILOUtilClass.DrawGuide(shape, plotter, m_ActReceiver);
                }
            }
            catch (Exception ex)
            {

                // Logs with the plotter as context, then rethrows so the caller still sees the
                // original exception; the same pattern wraps the other public methods.
                OnMPSErrorLogger.LogException(ex, this, plotter);
                throw;
            }
        }

        






        /// <summary>
        /// Create LILO lines on IxtadorShape
        /// </summary>
        /// <param name="currShape">Target shape</param>
        /// <param name="lilo_data">User input LILO info</param>
        /// <param name="lilo_prop">Resulting LILO properties</param>
        /// <returns>Success(true) or Fail(false) to create LILO</returns>
        private bool CreateLILO( IxtadorShape currShape, LILOUserInputInfo lilo_data, out LILOProperties lilo_prop)
        {

            // For a lead-in/lead-out shape, both the starting properties and the geometry switch
            // to the wrapper's own properties and its OriginalShape, so the lead-ins are built on
            // the underlying outline rather than on the wrapper.
            IxtadorShape shapeForCreatingLILO = currShape;
            LILOProperties oldLiloProperties_ = LILOExtender.GetLILOInfo(currShape);
            // lilo_prop is assigned on every return, so callers receive a properties object even
            // when false comes back.
            lilo_prop = null;
            if (currShape.ShapeType == IxtadorShapeType.LeadInOutShape)
            {
                LeadInLeadOutShape liloShape_ = (LeadInLeadOutShape)currShape;
                oldLiloProperties_ = liloShape_.LeadInOutProperties;
                shapeForCreatingLILO = liloShape_.OriginalShape;
               
            }

            
            // With no earlier properties a fresh object is used; otherwise a clone, so the
            // calculation below writes to a separate object that callers copy back only on
            // success.
            if (oldLiloProperties_ == null)
            {
                lilo_prop = new LILOProperties();
            }
            else
            {
                lilo_prop = (LILOProperties)oldLiloProperties_.Clone();
            }

            // Only the user-input part is overwritten; the other contents of a cloned properties
            // object are kept.
            lilo_prop.UserInputData.Copy(lilo_data);
            // The boolean from LeadInOutUtil is the success result; the offset list built in
            // Initialize is passed along.
            return LeadInOutUtil.CreateLeadInOut(shapeForCreatingLILO, lilo_prop, m_ShapeOffsetHolderList);
            
        }

        /// <summary>
        /// Create undo-redo command when fixing a LILO info
        /// </summary>
        /// <param name="oldShape">ShapeBeforeChange</param>
        /// <param name="newShape">ShapeAfterChange</param>
        /// <returns></returns>
        private ICommand CreateUndoRedoCommand(IxtadorShape oldShape, IxtadorShape newShape)
        {
            // Finds the layer and position of the changed shape in the current document; the
            // command stores the before and after shapes together with that index.
            CompositeIndex result = new ShapeCompositeIndexSearcher (m_ActReceiver.Document).FindShapeIndex(newShape);
            if (result != null)
            {
                return new ShapePropertyChangeCmd(m_ActReceiver.UndoRedoTargetDocumentId, newShape,  oldShape, result.ShapeIndex, result.LayerIndex);
            }
            // Null when the searcher finds no index for the shape.
            return null;
        }

        /// <summary>
        /// Determin LILO info intialized value with one or more shapes
        /// </summary>
        /// <param name="lTargetList">Target shape list</param>
        /// <param name="canvasUnit">canvas unit</param>
        /// <returns></returns>
        private static LILOUserInputInfo GetUserInputInfo(IList<IxtadorShape> lTargetList, Unit canvasUnit)
        {
            // boolean1_ marks that a first shape with LILO data has been seen; boolean2_ holds the
            // result of the latest comparison against that first shape.
            bool boolean1_ = false;
            bool boolean2_ = false;
            // Unit-specific defaults are the starting point, but the first shape that carries LILO
            // data overwrites them.
            LILOUserInputInfo userInputInfo_ = GetInitUserInput(canvasUnit);
            LILOProperties property_ = null;

            foreach (IxtadorShape shape in lTargetList)
            {
                if (shape.ShapeType == IxtadorShapeType.LeadInOutShape)
                {
                    property_ = ((LeadInLeadOutShape)shape).LeadInOutProperties;
                    
                }
                else
                {                    
                    property_ = LILOExtender.GetLILOInfo(shape);
                }


                // Shapes without LILO data are skipped and do not affect the result.
                if (property_ != null)
                {
                    if (boolean1_ == false)
                    {
                        boolean1_ = true;                        
                        userInputInfo_.Copy(property_.UserInputData);
                    }
                    else
                    {
                        // Each later shape with data is compared with the first one's input, and
                        // the loop stops at the first mismatch.
                        boolean2_ = userInputInfo_.Equals(property_.UserInputData);
                        if (boolean2_ == false)
                        {
                            break;
                        }
                    }
                }
            }

            // boolean2_ is true only when at least two shapes carried LILO data and all of them
            // matched the first. Example: shapes A and B with equal input return A's values, A
            // with data alone returns null, and a mismatch in any later shape also returns null.
            if (boolean2_ == false)
            {
                userInputInfo_ = null;
            }
            return userInputInfo_;
        }

        


        /// <summary>
        /// Returns a new object on each call, so GetUserInputInfo can copy shape data into it
        /// without altering defaults held elsewhere.
        /// </summary>
        static LILOUserInputInfo GetInitUserInput( Unit canvasUnit)
        {
            LILOUserInputInfo info_ = new LILOUserInputInfo();
            LILOLineInfo info2_ = new LILOLineInfo();
            info_.LeadInOutData = info2_;
            float single1_ = 90;
            info2_.StartPointAngle = single1_;
            info2_.EndPointAngle = single1_;
            info2_.StartLILOLength = 0.200f;
            info2_.EndLILOLength = 0.200f;
            info_.ClipDistance = 0;
            info_.OverlapDistance = 0.015f;

            // For inches, lengths and distances are divided by 300 and rounded to three decimals
            // while the angles stay 90: 0.200 / 300 ≈ 0.000667 becomes 0.001, 0.015 / 300 =
            // 0.00005 rounds to 0, and the clip distance stays 0.
            if (canvasUnit == Unit.Inches)
            {
                info2_.StartLILOLength = Convert.ToSingle(Math.Round(info2_.StartLILOLength / 300, 3));
                info2_.EndLILOLength = Convert.ToSingle(Math.Round(info2_.EndLILOLength / 300, 3));
                info_.ClipDistance = Convert.ToSingle(Math.Round(info_.ClipDistance / 300, 3));
                info_.OverlapDistance = Convert.ToSingle(Math.Round(info_.OverlapDistance / 300, 3));
            }

            return info_;
        }

        /// <summary>
        /// LILO properties dialog open and apply
        /// </summary>
        /// <param name="shapeList">target shapes</param>
        private void ShowPropertyDlgAndApply(IList<IxtadorShape> shapeList)
        {
            try
            {
                // The shared input of the shapes, or null when they do not share one, seeds the
                // dialog.
                LILOUserInputInfo currLILOPropertyInfo = GetUserInputInfo(shapeList, m_ActReceiver.Document.Units);

                // The factory result is cast to LILOPropertyEditorVM and kept in the field so
                // KeyDown and Terminate can close the dialog while it is shown.
                m_CanvasTipDialogVM = (LILOPropertyEditorVM)m_ActReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.LILOProperyView);

                m_CanvasTipDialogVM.SetLILOUserInputInfo(currLILOPropertyInfo);


                
                // Blocks until the modal dialog closes; any result other than OK leaves every
                // shape unchanged.
                DialogResult dlgResult_ = m_CanvasTipDialogVM.ShowFormModal();
                if (dlgResult_ == DialogResult.OK)
                {
                    // lTargetList_ collects the new lead-in/lead-out shapes to add, lApplyList_
                    // the polylines and paths they replace, and lNewShapeList_ the
                    // lead-in/lead-out shapes changed in place.
                    List<IxtadorShape> lTargetList_ = new List<IxtadorShape>();
                    List<IxtadorShape> lNewShapeList_ = new List<IxtadorShape>();
                    List<IxtadorShape> lApplyList_ = new List<IxtadorShape>();

                    // Changes are applied only when start angle, start length and clip distance
                    // all have values; if any is empty, nothing is changed and no warning appears.
                    float? start_ = m_CanvasTipDialogVM.StartLILOAngle;
                    if (start_.HasValue == true)
                    {
                        float? start2_ = m_CanvasTipDialogVM.StartLILOLength;
                        if (start2_.HasValue == true)
                        {
                            float? start3_ = m_CanvasTipDialogVM.LILOClipDistance;
                            if (start3_.HasValue == true)
                            {
                                LILOUserInputInfo lilo_data_ = m_CanvasTipDialogVM.GetLILOUserInputInfo();
                                // boolean1_ is the overall success flag that decides between
                                // applying the changes and showing the warning.
                                bool boolean1_ = false;
                                LILOProperties lilo_prop_ = null;
                                ICommand cmd_ = null;
                                List<ICommand> cmds_ = new List<ICommand>();

                                // Shapes that are neither lead-in/lead-out shapes nor polylines or
                                // paths match no branch and are skipped.
                                foreach (IxtadorShape shape in shapeList)
                                {
                                    bool boolean2_ = false;
                                    if (shape.ShapeType == IxtadorShapeType.LeadInOutShape)
                                    {
                                        LeadInLeadOutShape liloShape_ = (LeadInLeadOutShape)shape;
                                        // The clone taken before CreateLILO holds the pre-change
                                        // state that the undo command restores.
                                        IxtadorShape oldOne_ = liloShape_.Clone();

                                        boolean2_ = CreateLILO(liloShape_, lilo_data_, out lilo_prop_);
                                        if (boolean2_ == true)
                                        {
                                            boolean1_ = true;
                                            // The computed properties are copied into the existing
                                            // shape only on success, and a command pairing the
                                            // clone with the changed shape is recorded.
                                            liloShape_.LeadInOutProperties.Copy(lilo_prop_);
                                            liloShape_.InvalidateResultedData();
                                            cmd_ = CreateUndoRedoCommand(oldOne_, liloShape_);
                                            cmds_.Add(cmd_);

                                            lNewShapeList_.Add(liloShape_);
                                        }
                                    }
                                    else if (shape is IxtadorPolyline || shape is IxtadorPath)
                                    {
                                        boolean2_ = CreateLILO(shape, lilo_data_, out lilo_prop_);
                                        if (boolean2_ == true)
                                        {
                                            boolean1_ = true;

                                            // A polyline or path is not changed in place: a new
                                            // lead-in/lead-out shape wraps a clone of it, and the
                                            // original is deleted further down.
                                            LeadInLeadOutShape liloShape_ = (LeadInLeadOutShape)ShapeFactory.CreateShape(IxtadorShapeType.LeadInOutShape);
                                            liloShape_.OriginalShape = shape.Clone();
                                            liloShape_.LeadInOutProperties.Copy(lilo_prop_);
                                            liloShape_.InvalidateResultedData();
                                            lTargetList_.Add(liloShape_);

                                            // The original goes on the delete list only when its
                                            // replacement was created.
                                            lApplyList_.Add(shape);
                                        }
                                        // Any polyline or path that fails clears the overall
                                        // success flag, even when an earlier shape succeeded; a
                                        // later success sets it again, so the outcome depends on
                                        // the order of shapes in the list.
                                        boolean1_ = boolean1_ && boolean2_;
                                    }
                                }

                                

                                // One token groups the edit under the change-LILO-properties undo
                                // entry; it is issued before the layer switch, deletion and
                                // addition, and is returned only after the commands are attached.
                                if (boolean1_ == true)
                                {
                                    // issue Undo-Redo token
                                    ActionToken token_ = m_ActReceiver.UndoRedoStack.IssueNewToken(m_ActReceiver.CanvasId, ScanMaster.Resources.Strings.LILOAction_ChangeLILOProperties);

                                    if( CanvasUtil.AreTheaseShapesBelongsToMultipleLayers(m_ActReceiver.Document, lApplyList_) == true)
                                    {
                                        // If elemetns of target list actually belogns to multiple Layers, we should switch the active ayer as required
                                        CanvasUtil.GetLayerFromUserAndActivateAsRequired(m_ActReceiver, lApplyList_);
                                    }
                                    else
                                    {
                                        // If elements of target list all belogs to a Layer, make that be active
                                        if (lApplyList_ != null)
                                        {
                                            if (lApplyList_.Count > 0)
                                            {
                                                CanvasUtil.SelectThisShapeLayer(m_ActReceiver, lApplyList_[0]);
                                            }
                                        }
                                    }


                                    // Delete original shape and add LILO shape
                                    m_ActReceiver.DeleteShapes(lApplyList_);
                                    m_ActReceiver.AddNewShapes(lTargetList_);
                                    
                                    // Selection is cleared after the swap, and only shapes changed
                                    // in place are reported through ShapePropertyChanged; the
                                    // newly added shapes are not in lNewShapeList_.
                                    m_ActReceiver.ClearSelectedShapes();
                                    m_ActReceiver.ShapePropertyChanged(lNewShapeList_);


                                    // Only in-place edits produce commands here, so when only
                                    // polylines and paths changed, the token is returned without
                                    // added commands.
                                    if (cmds_.Count > 0)
                                    {
                                        token_.AddCommand(cmds_);
                                    }
                                    m_ActReceiver.UndoRedoStack.ReturnToken(token_);
                                }
                                // Shown when the success flag ended false; in that case the token,
                                // layer, delete, add and notification steps above are all skipped.
                                if (boolean1_ == false)
                                {
                                    DialogResult dialogResult_ = MessageBoxUtil.ShowWarning(ScanMaster.Resources.Strings.ErrorMsg_LeadInOutAction_CannotApplyLILO);
                                }
                            }
                            
                        }
                    }

                    // The dialog reference is cleared after any OK result, whether or not anything
                    // was applied.
                    m_CanvasTipDialogVM = null;
                }
            }
            catch (Exception ex)
            {
                // Logged with the target shape list as context before rethrowing.
                OnMPSErrorLogger.LogException(ex, this, shapeList);
                throw;
            }
        }
        

        #region [IAction Interface]

        /// <summary>
        /// Add menu in parent context, but leadin leadout action do only call.
        /// Add lead-in-leadout menu contextmenu by the Framework side.
        /// </summary>
        /// <param name="menus"></param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // Adds no items, so the context menu is left as the caller built it.
            try
            {
            }
            catch (Exception ex)
            {
                OnMPSErrorLogger.LogException(ex, this, menus);
                throw;
            }
        }

        /// <summary>
        /// Draw method when mouse moving
        /// </summary>
        /// <param name="graphics">IShapeDraw object</param>
        public void Draw(IShapeDraw graphics)
        {
            try
            {
                // Guides for every target are drawn first, then the shapes being edited are drawn
                // over them in blue.
                DrawGuide(graphics);

                graphics.SetDrawingColor(IxtadorColor.Blue);
                graphics.DrawShapes(m_lLILOedShapes);
            }
            catch (Exception ex)
            {
                OnMPSErrorLogger.LogException(ex, this, graphics);
                throw;
            }
        }

        /// <summary>
        /// Inialize method of LILO action
        /// </summary>
        /// <param name="actReceiver"></param>
        public void Initialize(IActionReceiver actReceiver)
        {
            try
            {
                // Receiver and point are set first because the layer pass, the dialog and the
                // mouse handlers all depend on them.
                m_ActReceiver = actReceiver;
                m_point = new IxtadorPoint();

                // ScanImageShape의 paramter값 중 move와 offset에 대한 정보를 실제 값으로 환산해서 List<Shape, offsetX, offsetY>에 보관하는 함수
                m_ShapeOffsetHolderList = LeadInOutUtil.GetScanImageShapeOffsetHolderList(actReceiver.Document.GetEnumerator());

                // First pass over every layer: only closed polylines and closed paths become guide
                // targets, while open ones and all other shape types are skipped.
                foreach (IxtadorLayer perLayr in actReceiver.Document.LayerList)
                {
                    foreach (IxtadorShape perShape in perLayr.ShapeList)
                    {
                        IxtadorPolyline polyline_ = perShape as IxtadorPolyline;
                        IxtadorPath path_ = perShape as IxtadorPath;

                        if (polyline_ != null)
                        {
                            if (polyline_.Closed != true)
                            {
                                continue;
                            }
                        }
                        else if (path_ != null)
                        {
                            if (path_.Closed != true)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            continue;
                        }

                        m_lTargetShapes.Add(perShape);

                        
                        // A target that already stores LILO input has its lead-in/lead-out
                        // recalculated on a clone against the current offsets, and that clone
                        // replaces the stored extender property.
                        LILOProperties lilo_prop_ = perShape.GetLILOInfo();
                        if (lilo_prop_ != null)
                        {
                            if(lilo_prop_.UserInputData != null)
                            {
                                LILOProperties new_prop_ = (LILOProperties)lilo_prop_.Clone();
                                LeadInOutUtil.CreateLeadInOut(perShape, new_prop_, m_ShapeOffsetHolderList);
                                perShape.Extender.SetProperty(ExtenderNames.LEAD_IN_OUT, new_prop_);
                            }
                        }
                    }
                }

                // Second pass over the selection: lead-in/lead-out shapes become both guide
                // targets and edit targets, while closed polylines and paths join only the edit
                // list, since the layer pass already collects closed ones as guide targets.
                foreach (IxtadorShape perShape in m_ActReceiver.SelectedShapes)
                {
                    IxtadorPolyline polyline_ = perShape as IxtadorPolyline;
                    IxtadorPath path_ = perShape as IxtadorPath;
                    LeadInLeadOutShape liloShape_ = perShape as LeadInLeadOutShape;
                    

                    if( liloShape_ != null)
                    {
                       
                        m_lTargetShapes.Add(perShape);

                        
                        m_lLILOedShapes.Add(perShape);

                        // Geometry is rebuilt from a clone of the shape's current properties and
                        // copied back before the dialog opens, so it reflects this document's
                        // offsets.
                        LILOProperties lilo_prop_ = (LILOProperties)liloShape_.LeadInOutProperties.Clone();
                        bool bRet_ = LeadInOutUtil.CreateLeadInOut(perShape, lilo_prop_, m_ShapeOffsetHolderList);
                        liloShape_.LeadInOutProperties.Copy(lilo_prop_);
                        liloShape_.InvalidateResultedData();
                    }
                    else if (polyline_ != null)
                    {
                        if (polyline_.Closed == true)
                        {
                            m_lLILOedShapes.Add(perShape);
                        }
                    }
                    else if (path_ != null)
                    {
                        if (path_.Closed == true)
                        {
                            m_lLILOedShapes.Add(perShape);
                        }
                    }
                }

                // The dialog opens only when the selection holds something editable; otherwise no
                // shape changes.
                if (m_lLILOedShapes.Count > 0)
                {
                    ShowPropertyDlgAndApply(m_lLILOedShapes);
                }

                // The view is redrawn and completion is raised with an argument of false right
                // after the dialog, so completion is signalled before Initialize returns.
                m_ActReceiver.InvalidateView(InvalidateViewLevels.Shape, true);

                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs(false));
                }
            }
            catch (Exception ex)
            {
                // Logged with the receiver as context before rethrowing.
                OnMPSErrorLogger.LogException(ex, this, actReceiver);
                throw;
            }
        }

#region [IAction KeyEvents]

        /// <summary>
        /// When a key press, see ActionConst to indicate a target key  
        /// </summary>
        /// <param name="keyEventArgs">CanvasEventArgs object</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {

            try
            {
                // Only Escape is handled: any open dialog is closed, shapes and the action layer
                // are redrawn, and completion is raised with default arguments.
                if (keyEventArgs.KeyCode == KeyConstants.Keys_Escape)
                {
                    if (m_CanvasTipDialogVM != null)
                    {
                        m_CanvasTipDialogVM.CloseForm();
                    }

                    m_ActReceiver.InvalidateView(InvalidateViewLevels.ShapeAndAction);
                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                OnMPSErrorLogger.LogException(ex, this, keyEventArgs);
                throw;
            }

        }

        /// <summary>
        /// When key release
        /// </summary>
        /// <param name="keyEventArgs">CanvasKeyEventArgs object</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                OnMPSErrorLogger.LogException(ex, this, keyEventArgs);
                throw;
            }
        }
#endregion

#region [IAction Mouse Events]
        /// <summary>
        /// When mouse down event occurs in canvas, this method will be called. 
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // A null argument throws here, and the catch below logs and rethrows it.
                if (mouseEventArgs == null)
                {
                    throw new ArgumentNullException(ActionConstants.Argument_NULL_CANVAS_MOUSE_EVENT_ARGS);
                }

                // Stores the pointer position into the point object created by Initialize.
                m_point.X = mouseEventArgs.X;
                m_point.Y = mouseEventArgs.Y;

                // Only left clicks are marked handled; other buttons are left unhandled.
                if (mouseEventArgs.Button == MouseButtons.Left)
                {
                    mouseEventArgs.Handled = true;
                }
            }
            catch (Exception ex)
            {
                OnMPSErrorLogger.LogException(ex, this, mouseEventArgs);
                throw;
            }
        }


        /// <summary>
        /// Called when mouse moving
        /// </summary>
        /// <param name="mouseEventArgs">CanvasMouseEventArgs object</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // Nothing is done beyond rejecting a null argument.
                if (mouseEventArgs == null)
                {
                    throw new ArgumentNullException(ActionConstants.Argument_NULL_CANVAS_MOUSE_EVENT_ARGS);
                }
            }
            catch (Exception ex)
            {
                OnMPSErrorLogger.LogException(ex, this, mouseEventArgs);
                throw;
            }
        }
        
        /// <summary>
        /// Mouse up event method
        /// </summary>
        /// <param name="mouseEventArgs">CanvasMouseEventArgs Object</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // As in MouseMove, only a null argument is acted on.
                if (mouseEventArgs == null)
                {
                    throw new ArgumentNullException(ActionConstants.Argument_NULL_CANVAS_MOUSE_EVENT_ARGS);
                }
            }
            catch (Exception ex)
            {
                OnMPSErrorLogger.LogException(ex, this, mouseEventArgs);
                throw;
            }
        }


        /// <summary>
        /// This method is called when mouse wheels scrolled
        /// </summary>
        /// <param name="mouseEventArgs">CanvasMouseEventArgs object</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // do nothing
            }
            catch (Exception ex)
            {
                OnMPSErrorLogger.LogException(ex, this, mouseEventArgs);
                throw;
            }
        }


#endregion
#endregion


        /// <summary>
        /// When Terminate, 
        /// </summary>
        public void Terminate()
        {
            try
            {
                // Terminate guide dialog when lead-in-leadout action terminate.
                if(m_CanvasTipDialogVM != null)
                {
                    m_CanvasTipDialogVM.CloseForm();
                }

                // Same close, redraw and completion sequence as Escape in KeyDown.
                m_ActReceiver.InvalidateView(InvalidateViewLevels.ShapeAndAction);
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }
            }
            catch (Exception ex)
            {
                // Logged with only the action as context, since this method takes no argument.
                OnMPSErrorLogger.LogException(ex, this);
                throw;
            }

        }
    }
}
