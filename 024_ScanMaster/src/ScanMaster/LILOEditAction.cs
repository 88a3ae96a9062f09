using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMaster.CadForms;
using ScanMaster.Data.LILO;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Extensions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace ScanMaster
{
    /// <summary>
    /// 定义引入引出线编辑类
    /// </summary>
    class LILOEditAction : Ixtador.Forms.Cad.Edit.ShapeEditingAction
    {
        #region Members

        /// <summary>
        /// 定义枚举
        /// </summary>
        enum EDITINGSTATUS
        {
            /// <summary>
            /// 未编辑
            /// </summary>
            NONE = 0x00000,

            /// <summary>
            /// 编辑数字
            /// </summary>
            MULTIPLE_EDITION = 0x00001,

            /// <summary>
            /// 编辑实体
            /// </summary>
            MOVING_SHAPE = 0x00002,

            /// <summary>
            /// 旋转控制点
            /// </summary>
            ROTATING = 0x00004,

            /// <summary>
            /// Waiting for hotspots selections
            /// </summary>
            WAITING_FOR_HOTSPOTS_SEL = 0x00008,

            /// <summary>
            /// 跳转点选择框
            /// </summary>
            POINT_GETTING = 0x00009,

            /// <summary>
            /// 旋转实体
            /// </summary>
            SHAPE_ROTATING = 0x0000a
        }

        //Editing status
        EDITINGSTATUS _editingstatus = EDITINGSTATUS.NONE;
        //Editing shape
        LeadInLeadOutShape _editingshape;
        //Original leadinleadout shape
        LeadInLeadOutShape _orgleadinleadoutshape;
        //Multiple editing action
        Ixtador.Forms.Cad.Edit.ShapeEditingAction _multipleediting;
        //Point getting action
        Ixtador.Forms.Cad.PointGettingAction _pointgetting;
        //Previous position of mouse
        IxtadorPoint _prevpt = new IxtadorPoint();
        //Start position of mouse
        IxtadorPoint _startpt;
        //Rotation action
        Ixtador.Forms.Cad.Edit.RotationEditingAction _rotationaction;
        //Rotation reference point
        IxtadorPoint _rotationrefpoint = new IxtadorPoint();
        //Rotation point
        IxtadorPoint _rotationpoint = new IxtadorPoint();
        //Mouse down point
        IxtadorPoint _pt = new IxtadorPoint();
        //LILO edit form
        LILOPropertyEditorVM _lilopropertiesform;
        //Change lilo properties context menu
        ContextMenuItemInfo _changeliloangle;
        //Lead-in/out operations context menu
        ContextMenuItemInfo _changelilolength;
        //Change operations context menu
        ContextMenuItemInfo _changelilooperations;
        //Remove lilo context menu
        ContextMenuItemInfo _removelilo;
        //Lead-in/out below context menu
        ContextMenuItemInfo _lilobelow;
        //Add lead-in context menu
        ContextMenuItemInfo _setdepthandabovelilo;
        //Add lead-out context menu
        ContextMenuItemInfo _setdepthandbelowlilo;

        #endregion

        /// <summary>
        /// 实例化
        /// </summary>
        public LILOEditAction()
        {
            _editingstatus = EDITINGSTATUS.NONE;
        }
        /// <summary>
        /// 获取或设置shape
        /// </summary>
        public LeadInLeadOutShape Shape
        {
            set
            {
                _editingshape = value;
            }
        }

        //base override
        /// <summary>
        /// Get rotation reference point.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                return _rotationrefpoint;
            }
        }

        /// <summary>
        /// Get rotation point.
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get
            {
                return _rotationpoint;
            }
        }

        /// <summary>
        /// Is shape rotatable?
        /// </summary>
        public override bool ShapeRotatable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Runs when the point-getting action started by a right-click on a hotspot finishes. A
        /// cancelled run only pops the child action: no hotspot moves and no undo entry is made.
        /// </summary>
        private void _pointgetting_ActionCompleted(object sender, Ixtador.Forms.Cad.ActionResultEventArgs e)
        {
            float dx = 0;
            float dy = 0;
            ActionToken act = null;
            IxtadorShape shapebefore;
            ICommand cmd = null;

            //Remind that we're going to remove pointgetting action
            base.IActionReceiver.RemoveAction(_pointgetting);
            if (false == e.TerminationOccurred)
            {
                // Only a drag begun from hotspot selection is applied here. Any other status means
                // the click was consumed elsewhere, and the acquired point is ignored.
                if (_editingstatus == EDITINGSTATUS.POINT_GETTING)
                {
                    // The status is set before the move so that a redraw fired by the calls below
                    // does not read _pointgetting as still active.
                    _editingstatus = EDITINGSTATUS.NONE;

                    //Calculate translation distances
                    dx = _pointgetting.AcquiredPoint.X - _startpt.X;
                    // The offset is measured from _startpt, the right-click position, not from the
                    // last drawn position. A click at (10,5) released at (13,9) moves the selected
                    // hotspots by (3,4).
                    dy = _pointgetting.AcquiredPoint.Y - _startpt.Y;

                    //Start nominal action undo/redo token
                    act = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, "action_MoveSelectedShapes");

                    //Store shape for nominal undo/redo command
                    shapebefore = _editingshape.Clone();

                    //Move hotspots if any
                    if (_multipleediting != null)
                    {
                        _multipleediting.MoveSelectedHotspots(dx, dy);
                    }

                    //Note: Undo/redo is tricky here.
                    //      Changes of original shape and result are made in background.
                    //      To For proper undo/redo, backup make by outer component as this commands.
                    _editingshape.InvalidateResultedData();
                    // The "before" clone must be taken before MoveSelectedHotspots changes the
                    // original shape. Taken after it, undo would restore the already moved shape.
                    cmd = base.CreateShapePropertyChangedCmd(shapebefore, _editingshape);

                    //Property changed callback for this shape
                    base.IActionReceiver.ShapePropertyChanged(_editingshape);

                    //Append nominal undo/redo command to this move action token
                    act.AddCommand(cmd);

                    //Send action token to controller
                    base.IActionReceiver.UndoRedoStack.ReturnToken(act);

                    //Invalidate overall canvas
                    base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL, false);

                    // This is called after every change in this class, so its body is the single
                    // place to add work that depends on the edited shape.
                    Recalculated_DependentOnEditingShape();

                    //Notify that multiple editing action is ended.
                    base.PerformActionCompleted();
                }
            }
        }

        /// <summary>
        /// Perceeds this action.
        /// </summary>
        /// <returns>true if canvas should be redrawn.</returns>
        private bool ProceedThisAction()
        {
            //Return value
            bool redraw = false;

            // The value stays false unless a branch below cancels an active child action or a
            // hotspot wait.
            redraw = false;

            //Send exiting message
            if (_editingstatus == EDITINGSTATUS.POINT_GETTING)
            {
                _pointgetting.Terminate();
                redraw = true;
            }
            else if (_editingstatus == EDITINGSTATUS.WAITING_FOR_HOTSPOTS_SEL)
            {
                redraw = true;
            }
            else if (_editingstatus == EDITINGSTATUS.SHAPE_ROTATING)
            {
                _rotationaction.Terminate();
                redraw = true;
            }

            //Pass exiting message to child multiple editing action
            if (_multipleediting != null)
            {
                _multipleediting.Terminate();
            }

            // When this is true, Escape in KeyDown takes the "some actions were cancelled" path.
            return redraw;
        }

        /// <summary>
        /// Recalculate dependent on editing shape.
        /// </summary>
        private void Recalculated_DependentOnEditingShape()
        {
        }

        /// <summary>
        /// Toggle hotspot selections and update editing status.
        /// </summary>
        private bool StartTranslation(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            //Return value
            bool bRedraw = false;
            //Selected hotspot count
            int count;

            // count only gathers the selection of the child editing action. With no child it stays
            // 0 and the status becomes WAITING_FOR_HOTSPOTS_SEL.
            bRedraw = false;
            count = 0;

            //Enable hotspots select with shift key
            if (_multipleediting != null)
            {
                bRedraw = _multipleediting.ToggleHotspotsSelections(mouseEventArgs.X, mouseEventArgs.Y) || bRedraw;
                count += _multipleediting.SelectedHotspotCount;
            }

            if (count > 0)
            {
                // With at least one hotspot selected, Draw shows the selection and the next
                // right-click leaves multiple edition.
                _editingstatus = EDITINGSTATUS.MULTIPLE_EDITION;
            }
            else
            {
                _editingstatus = EDITINGSTATUS.WAITING_FOR_HOTSPOTS_SEL;
            }

            return bRedraw;
        }

        /// <summary>
        /// Clear all selections.
        /// </summary>
        private void ClearSelections()
        {
            if (_multipleediting != null)
            {
                _multipleediting.ClearHotspotsSelections();
            }
        }

        /// <summary>
        /// Add selections.
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        /// <returns></returns>
        private bool AppendSelections(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            if (_multipleediting != null)
            {
                return _multipleediting.AddHotspotsSelections(mouseEventArgs);
            }

            return false;
        }

        /// <summary>
        /// Test if given point is on editing shape.
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        /// <returns></returns>
        private bool OnShape(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            if (_multipleediting != null)
            {
                return _multipleediting.OnShape(mouseEventArgs.X, mouseEventArgs.Y);
            }

            return false;
        }

        /// <summary>
        /// Test if given point is on white-blue or red hotspot?
        /// </summary>
        /// <param name="mouseEventArgs">point to be tested with</param>
        /// <returns></returns>
        private bool OnHotspots(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            if (_multipleediting != null)
            {
                return _multipleediting.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y);
            }

            return false;
        }

        /// <summary>
        /// 测试给定点是否在旋转控制点
        /// </summary>
        /// <param name="mouseEventArgs">point to be tested with</param>
        /// <returns></returns>
        bool OnRotationoHotspot(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            //Return value
            bool bRedraw = false;
            //radius to be calculated from hotspot pixel size;
            float centerradius;
            //Center point
            float centerx, centery;
            //Test threshold
            float testthreshold;

            bRedraw = false;

            //Calculate radius from hotspot pixel size
            centerradius = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);

            // The hit circle sits ROTATION_HOTSPOT_DISTANCE hotspot-widths to the right of
            // _rotationpoint, which is where DrawShape puts the arrow. Both places must use the
            // same offset or the drawn handle and the clickable area drift apart.
            centerradius = LILOActionConstants.ROTATION_HOTSPOT_DISTANCE * centerradius;

            //Calculate center of circle
            centerx = _rotationpoint.X + centerradius;
            centery = _rotationpoint.Y;

            // The hit test is a square box of half-size SelectionPixelDistance, converted to world
            // units so it keeps the same screen size at any zoom.
            testthreshold = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.SelectionPixelDistance);

            if ((new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y)).InsideThresholdBox(centerx, centery,
                testthreshold))
            {
                //Create rotation action
                _rotationaction = new Ixtador.Forms.Cad.Edit.RotationEditingAction(_rotationrefpoint.Clone(),
                    _rotationpoint.Clone());
                // A new rotation action is created on each hit. Its handlers are attached before
                // it is pushed so that a completion raised during Initialize is not missed.
                _rotationaction.PreviewRequested += new EventHandler<EventArgs>(_rotationaction_PreviewRequested);
                _rotationaction.ActionCompleted += new EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>(_rotationaction_ActionCompleted);

                //Push rotation action
                base.IActionReceiver.PushAction(_rotationaction);

                //Start predefined rotation action
                _rotationaction.Initialize(base.IActionReceiver);

                //Redraw canvas
                bRedraw = true;
            }

            return bRedraw;
        }

        private void _rotationaction_PreviewRequested(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The child is removed before the rotation is applied, so CompleteShapeRotation runs with
        /// this action back on top.
        /// </summary>
        private void _rotationaction_ActionCompleted(object sender, Ixtador.Forms.Cad.ActionResultEventArgs e)
        {
            //Remind that we're going to remove rotation action
            base.IActionReceiver.RemoveAction(_rotationaction);

            //Grasp the result of rotation and perform rotation for multiple edition action
            if (false == e.TerminationOccurred)
            {
                //Rotation will be done after calling this handler
                CompleteShapeRotation(_rotationaction.RotationAngle);
            }
        }

        /// <summary>
        /// Draw preview of rotation.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="rotationAngle"></param>
        private void DrawPreview(Ixtador.Forms.Cad.IShapeDraw graphics, float rotationAngle)
        {
            //Editable hotspot color
            int color;

            //Set drawing color with editing color
            color = base.IActionReceiver.Environment.EditingShapeColor;

            graphics.SetDrawingColor(color);

            if (_multipleediting != null)
            {
                if (_multipleediting.ShapeRotatableInMultipleEditing)
                {
                    _multipleediting.DrawRotation(graphics, rotationAngle, _rotationrefpoint);
                }
            }
        }

        /// <summary>
        /// Rotation is completed.
        /// </summary>
        /// <param name="rotationAngle"></param>
        private void CompleteShapeRotation(float rotationAngle)
        {
            ActionToken act = null;
            IxtadorShape shapebefore;
            ICommand cmd = null;

            // The status is reset before the editable check, so a locked shape also leaves the
            // rotating state without changing anything.
            _editingstatus = EDITINGSTATUS.NONE;

            //Shape editable validation
            if (base.IsShapeEditable(_editingshape))
            {
                //Start nominal action undo/redo token
                act = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, "action_ShapeRotationEditing");

                //Store shape for nominal undo/redo command
                shapebefore = _editingshape.Clone();

                //Rotate shape - rotation will be cause change of res shape
                _editingshape.Rotate(rotationAngle, _rotationrefpoint);

                //Note: Undo/redo is tricky here.
                //      Changes of original shape and result are made in background.
                //      To For proper undo/redo, backup make by outer component as this commands.
                cmd = base.CreateShapePropertyChangedCmd(shapebefore, _editingshape);

                //Append nominal undo/redo command to this rotation action token
                act.AddCommand(cmd);

                //Property changed callback for this shape
                base.IActionReceiver.ShapePropertyChanged(_editingshape);

                //Send action token to controller
                base.IActionReceiver.UndoRedoStack.ReturnToken(act);

                //Invalidate overall canvas
                base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL, false);

                //Update the status of multiple editing action.
                Recalculated_DependentOnEditingShape();

                //Action is completed
                base.PerformActionCompleted();
            }
        }

        /// <summary>
        /// This draws the rotation handle at _rotationpoint: a centre dot, an outer arc of radius
        /// outdistance, and an arrow on that arc. When bRequireSelected is set and a rotation is
        /// active, it also draws the reference point and a preview of the rotated shape.
        /// </summary>
        private void DrawShape(Ixtador.Forms.Cad.IShapeDraw graphics, bool bRequireSelected)
        {
            //Editable hotspot color
            int editablehscolor, editingselectedcolor;
            //Hotspot distance
            float hotspotdistance;
            //Drawing color
            int color;
            //Hotspot radius
            float editinghscolor;
            //Arrow size
            float arrowsize;
            //Center of circle and distance of rotation hotspot
            float centerx, centery, outdistance;

            //To let us get the variables
            editablehscolor = base.IActionReceiver.Environment.EditableHotspotColor;
            editingselectedcolor = base.IActionReceiver.Environment.EditingSelectedHotspotColor;
            // HotspotPixelSize is in screen pixels. Converting it to world units keeps the handle
            // the same on-screen size at every zoom.
            hotspotdistance = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);

            //Editing shape color
            color = base.IActionReceiver.Environment.EditingShapeColor;

            //Hotspot radius
            editinghscolor = LILOActionConstants.HOTSPOTS_RADIUS;

            //Distance of rotation hotspot
            outdistance = LILOActionConstants.ROTATION_HOTSPOT_DISTANCE * hotspotdistance;
            //Set drawing color
            graphics.SetDrawingColor(color);

            //Select color,according required status
            color = bRequireSelected ? editingselectedcolor : editablehscolor;

            //Draw hotspot showing that shape is rotatable
            //中心点
            graphics.DrawEditableHotspot(_rotationpoint.X, _rotationpoint.Y, hotspotdistance / LILOActionConstants.DIVIDING_FACTOR, color);
            //外大圈
            graphics.DrawEllipticalArc(_rotationpoint.X, _rotationpoint.Y, outdistance, LILOActionConstants.START_ANGLE, LILOActionConstants.ARC_INNER_ANGLE,
                LILOActionConstants.ARC_SIZERATIO * editinghscolor / LILOActionConstants.DIVIDING_FACTOR2, LILOActionConstants.ARC_SIZERATIO * editinghscolor / LILOActionConstants.DIVIDING_FACTOR3);

            //Place center of circle
            arrowsize = editinghscolor / LILOActionConstants.DIVIDING_FACTOR4;
            // The arrow centre uses the same offset as the hit test in OnRotationoHotspot.
            centerx = _rotationpoint.X + outdistance;
            centery = _rotationpoint.Y;
            //圆上那个点
            graphics.DrawHotspotArrow(centerx, centery,
                arrowsize,
                LILOActionConstants.HSARROW_FACTOR * hotspotdistance / LILOActionConstants.DIVIDING_FACTOR5, color);

            //箭头
            if (bRequireSelected)
            {
                if (_rotationaction != null)
                {
                    //Draw circle and draw lines around according required status.
                    editinghscolor = hotspotdistance / LILOActionConstants.INNER_DIVIDING_FACTOR;

                    //Draw rotation reference point 圆点
                    graphics.DrawEditableHotspot(_rotationrefpoint.X, _rotationrefpoint.Y, editinghscolor / LILOActionConstants.DIVIDING_FACTOR,
                        editingselectedcolor);
                    //小圆圈着重点
                    graphics.DrawCircle(_rotationrefpoint.X, _rotationrefpoint.Y, editinghscolor);

                    //小圆圈外画线
                    DrawPreview(graphics, _rotationaction.RotationAngle);
                }
            }
        }
        /// <summary>
        /// These defaults are used when the shape has no stored lead-in/lead-out settings. Start
        /// and end share one angle and one length.
        /// </summary>
        private static LILOUserInputInfo GetDefaultLILOUserInputInfo()
        {
            LILOLineInfo lineinfo;
            float angle;

            LILOUserInputInfo lilouserinputinfo = new LILOUserInputInfo();

            lilouserinputinfo.LeadInOutData = new LILOLineInfo();
            lineinfo = (LILOLineInfo)lilouserinputinfo.LeadInOutData;

            angle = LILOActionConstants.DEFAULT_LILO_ANGLE;
            lineinfo.StartPointAngle = angle;
            lineinfo.EndPointAngle = angle;

            lineinfo.StartLILOLength = LILOActionConstants.DEFAULT_LILO_LENGTH;
            lineinfo.EndLILOLength = LILOActionConstants.DEFAULT_LILO_LENGTH;

            lilouserinputinfo.ClipDistance = LILOActionConstants.DEFAULT_LILO_CLIP_DISTANCE;
            lilouserinputinfo.OverlapDistance = LILOActionConstants.DEFAULT_LILO_OVERLAP_DISTANCE;

            return lilouserinputinfo;
        }

        /// <summary>
        /// This returns true only when the last mouse-down point _pt lies within the selection
        /// distance of a closed polyline or closed path. Open shapes and other shape types always
        /// give false, which hides the add and set menu items.
        /// </summary>
        private bool IsTargetShape_ForToolTip()
        {
            bool bReturn = false;
            IxtadorPolyline polyline;
            IxtadorPath path;
            float threshold;

            bReturn = false;

            // _pt is written in MouseDown, so this test refers to the right-click that opened the
            // context menu.
            IxtadorShape shape = _editingshape.OriginalShape;
            //Convert shape to polyline
            polyline = shape as IxtadorPolyline;
            path = shape as IxtadorPath;

            //Get precise threshold
            threshold = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.SelectionPixelDistance);

            if (polyline != null)
            {
                //Test closeness
                if (polyline.Closed)
                {
                    PolylineParameter param;

                    //get nearest point
                    param = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(polyline, _pt);

                    //Check if closed enough
                    if (PolylineUtil.PointOnPolyline(polyline, param).DistanceTo(_pt) < threshold)
                    {
                        bReturn = true;
                    }
                }
            }

            if (path != null)
            {
                if (path.Closed)
                {
                    PathParameter pathParameter;
                    IxtadorPoint pointOnPath;
                    float distance;

                    pathParameter = PathUtil.FindParameterOfPointOnPath(_pt, path);
                    pointOnPath = PathUtil.FindPointOnPath(path, pathParameter);

                    distance = pointOnPath.DistanceTo(_pt);
                    if (distance < threshold)
                    {
                        bReturn = true;
                    }
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Create LILO action.
        /// </summary>
        /// <param name="org"></param>
        /// <param name="userinputdata"></param>
        /// <param name="liloproperties"></param>
        /// <returns></returns>
        private bool CreateLILOAction(LeadInLeadOutShape org, LILOUserInputInfo userinputdata, out LILOProperties liloproperties)
        {
            List<ShapeOffsetHolder> offsetholders;
            LILOProperties orgLILOProp;

            offsetholders = null;

            // Unlike GetScanImageOffsetHolders, this gathers offset holders from the whole
            // document, not only from the shape's scope.
            offsetholders = LeadInOutUtil.GetScanImageShapeOffsetHolderList(base.IActionReceiver.Document.GetEnumerator());

            orgLILOProp = org.LeadInOutProperties;

            liloproperties = null;
            if (orgLILOProp == null)
            {
                liloproperties = new LILOProperties();
            }
            else
            {
                // The existing properties are cloned so that a failed generation leaves the
                // shape's own settings unchanged.
                liloproperties = (LILOProperties)orgLILOProp.Clone();
            }

            // The user input overwrites the cloned settings. Other fields of the existing
            // properties are carried over.
            liloproperties.UserInputData.Copy(userinputdata);

            return LeadInOutUtil.CreateLeadInOut(org.OriginalShape, liloproperties, offsetholders);
        }

        private void _changeliloproperties_Clicked(object sender, EventArgs e)
        {
            LILOUserInputInfo orguserinputdata;
            LILOProperties org_lilo_props;
            float? ret;
            LeadInLeadOutShape shapebefore;
            LILOUserInputInfo userinputdata;
            LILOProperties liloproperties;
            ActionToken act = null;
            ICommand cmd = null;

            // An active hotspot drag is stopped first so that its completion handler does not
            // apply a move on top of the new settings.
            if (_editingstatus == EDITINGSTATUS.POINT_GETTING)
            {
                _pointgetting.Terminate();
            }

            _editingstatus = EDITINGSTATUS.NONE;


            orguserinputdata = GetDefaultLILOUserInputInfo();
            // A shape without LeadInOutProperties keeps the default settings.
            org_lilo_props = _editingshape.LeadInOutProperties == null ? null : (LILOProperties)_editingshape.LeadInOutProperties.Clone();
            if (org_lilo_props != null)
            {
                orguserinputdata = org_lilo_props.UserInputData;
            }

            //Create lilo properties edit dialog.
            _lilopropertiesform = (LILOPropertyEditorVM)base.IActionReceiver.CanvasDialogFactory.CreateDialog(Ixtador.Forms.Cad.CanvasDialogType.LILO_PROPERTIES_FORM);
            _lilopropertiesform.SetLILOUserInputInfo(orguserinputdata);

            //Show form and remind result
            if (_lilopropertiesform.ShowFormModal() == DialogResult.OK)
            {
                //Apply user values to shape
                ret = _lilopropertiesform.StartLILOAngle;
                // The nested checks require start angle, start length and clip distance all to
                // have values. If any is empty, the dialog result is dropped with no change and no
                // undo entry.
                if (ret.HasValue)
                {
                    ret = _lilopropertiesform.StartLILOLength;
                    if (ret.HasValue)
                    {
                        ret = _lilopropertiesform.LILOClipDistance;
                        if (ret.HasValue)
                        {
                            //Before shape
                            shapebefore = (LeadInLeadOutShape)_editingshape.Clone();

                            //Get user input lilo settings
                            userinputdata = _lilopropertiesform.GetLILOUserInputInfo();

                            //Create LILO
                            liloproperties = null;
                            // The undo token is issued only after generation succeeds, so a
                            // failure leaves nothing on the undo stack to dispose.
                            if (CreateLILOAction(_editingshape, userinputdata, out liloproperties))
                            {
                                //Start nominal action undo/redo token
                                act = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, CadFormsMessageTables.LILOEditAction_ChangeLILOProperties);

                                // Values are copied into the existing properties object rather
                                // than replacing it, so other holders of that reference see the
                                // change.
                                _editingshape.LeadInOutProperties.Copy(liloproperties);
                                // The generated lines are cached. Invalidating them makes the next
                                // use rebuild them from the new settings.
                                _editingshape.InvalidateResultedData();
                                cmd = base.CreateShapePropertyChangedCmd(shapebefore, _editingshape);

                                //Append nominal shape move command to move action token
                                act.AddCommand(cmd);

                                //Property changed callback for this shape
                                base.IActionReceiver.ShapePropertyChanged(_editingshape);

                                //Send move action token to controller
                                base.IActionReceiver.UndoRedoStack.ReturnToken(act);
                            }
                            else
                            {
                                MessageBoxUtil.ShowWarning(CadFormsMessageTables.ErrorMsg_LILOEditAction_CannotApplyLILOProperties);
                            }
                        }
                    }
                }
            }

            // These steps run even when the dialog is cancelled, so closing the dialog always ends
            // this action.
            base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL, false);
            Recalculated_DependentOnEditingShape();

            //Notify that multiple editing action is ended.
            base.PerformActionCompleted();
        }

        /// <summary>
        /// This adds a lead-in at the point on the outline nearest the right-click. The next two
        /// handlers differ only in the LeadInOutUtil call they make.
        /// </summary>
        void add_LeadIn_ContextMenu_Clicked(object sender, EventArgs e)
        {
            IxtadorShape shapebefore;
            ActionToken act = null;
            IxtadorShape tempshape;
            IxtadorPoint targetpoint;
            List<ShapeOffsetHolder> offsetholders;
            PolylineParameter param;
            LILOProperties liloprop;
            ICommand cmd = null;

            // Only the outline is cloned as the base for generation. tempshape below keeps the
            // full before state for undo.
            shapebefore = _editingshape.OriginalShape.Clone();
            if (shapebefore != null)
            {
                //Start nominal action undo/redo token
                act = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, CadFormsMessageTables.LILOEditAction_ChangeLILOProperties);

                tempshape = _editingshape.Clone();

                //Get reference shape
                liloprop = (LILOProperties)_editingshape.LeadInOutProperties.Clone();
                // With PreservePoints off, the generator places the lines anew at targetpoint
                // instead of keeping the previous points.
                liloprop.UserInputData.PreservePoints = false;

                //Carculate target point
                targetpoint = _pt.Clone();
                // Only polylines are snapped onto the outline. For paths and other shapes the raw
                // click point is passed on unchanged.
                if (shapebefore.ShapeType == IxtadorShapeType.IxtadorPolyline)
                {
                    IxtadorPolyline polyline;

                    polyline = (IxtadorPolyline)shapebefore;

                    param = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(polyline, _pt);
                    targetpoint = PolylineUtil.PointOnPolyline(polyline, param);
                }

                //Get scan image offset holders for same layer
                offsetholders = GetScanImageOffsetHolders();

                //Set LILO
                if (LeadInOutUtil.CreateLeadIn(shapebefore, liloprop, targetpoint, offsetholders))
                {
                    //Update new lilo properties
                    _editingshape.LeadInOutProperties.Copy(liloprop);

                    //Invalidate result
                    _editingshape.InvalidateResultedData();

                    //Note: Undo/redo is tricky here.
                    //      Changes of original shape and result are made in background.
                    //      To For proper undo/redo, backup make by outer component as this commands.
                    cmd = base.CreateShapePropertyChangedCmd(tempshape, _editingshape);

                    //Append nominal shape move command to move action token
                    act.AddCommand(cmd);

                    //Send move action token to controller
                    base.IActionReceiver.UndoRedoStack.ReturnToken(act);
                }
                else
                {
                    // Disposing the token drops the empty undo entry. The shape is unchanged
                    // because only the clone liloprop was passed to the generator.
                    base.IActionReceiver.UndoRedoStack.DisposeToken(act);
                    MessageBoxUtil.ShowWarning(CadFormsMessageTables.ErrorMsg_LILOEditAction_CannotApplyLILOProperties);
                }

                //Property changed callback for this shape
                base.IActionReceiver.ShapePropertyChanged(_editingshape);

                base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL, false);
                Recalculated_DependentOnEditingShape();

                //Notify that multiple editing action is ended.
                base.PerformActionCompleted();
            }
        }

        /// <summary>
        /// This has the same flow as the lead-in handler but calls CreateLeadOut. Keep both in step
        /// when changing one.
        /// </summary>
        void add_LeadOut_ContextMenu_Clicked(object sender, EventArgs e)
        {
            IxtadorShape shapebefore;
            ActionToken act = null;
            IxtadorShape tempshape;
            IxtadorPoint targetpoint;
            List<ShapeOffsetHolder> offsetholders;
            PolylineParameter param;
            LILOProperties liloprop;
            ICommand cmd = null;

            shapebefore = _editingshape.OriginalShape.Clone();
            if (shapebefore != null)
            {
                //Start nominal action undo/redo token
                act = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, CadFormsMessageTables.LILOEditAction_ChangeLILOProperties);

                tempshape = _editingshape.Clone();

                //Get reference shape
                liloprop = (LILOProperties)_editingshape.LeadInOutProperties.Clone();
                liloprop.UserInputData.PreservePoints = false;

                //Carculate target point
                targetpoint = _pt.Clone();
                if (shapebefore.ShapeType == IxtadorShapeType.IxtadorPolyline)
                {
                    IxtadorPolyline polyline;

                    polyline = (IxtadorPolyline)shapebefore;

                    param = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(polyline, _pt);
                    targetpoint = PolylineUtil.PointOnPolyline(polyline, param);
                }

                //Get scan image offset holders for same layer
                offsetholders = GetScanImageOffsetHolders();

                //Set LILO
                if (LeadInOutUtil.CreateLeadOut(shapebefore, liloprop, targetpoint, offsetholders))
                {
                    //Update new lilo properties
                    _editingshape.LeadInOutProperties.Copy(liloprop);

                    //Invalidate result
                    _editingshape.InvalidateResultedData();

                    //Note: Undo/redo is tricky here.
                    //      Changes of original shape and result are made in background.
                    //      To For proper undo/redo, backup make by outer component as this commands.
                    cmd = base.CreateShapePropertyChangedCmd(tempshape, _editingshape);

                    //Append nominal shape move command to move action token
                    act.AddCommand(cmd);

                    //Send move action token to controller
                    base.IActionReceiver.UndoRedoStack.ReturnToken(act);
                }
                else
                {
                    base.IActionReceiver.UndoRedoStack.DisposeToken(act);
                    MessageBoxUtil.ShowWarning(CadFormsMessageTables.ErrorMsg_LILOEditAction_CannotApplyLILOProperties);
                }

                //Property changed callback for this shape
                base.IActionReceiver.ShapePropertyChanged(_editingshape);

                base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL, false);
                Recalculated_DependentOnEditingShape();

                //Notify that multiple editing action is ended.
                base.PerformActionCompleted();
            }
        }

        /// <summary>
        /// This replaces the lead-in/lead-out shape with a copy of its outline, and undo restores
        /// the combined shape.
        /// </summary>
        private void remove_LILO_ContextMenu_Clicked(object sender, EventArgs e)
        {
            ActionToken act = null;
            IxtadorShape orgshape;

            if (_editingstatus == EDITINGSTATUS.POINT_GETTING)
            {
                _pointgetting.Terminate();
            }

            _editingstatus = EDITINGSTATUS.NONE;

            act = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, CadFormsMessageTables.LILOEditAction_RemoveLILOExtensions);

            //Note that result shape is auto-generated shape
            orgshape = _editingshape.OriginalShape.Clone();

            //Remove current shape and add original shape.
            base.IActionReceiver.DeleteShapes(_editingshape);
            base.IActionReceiver.AddNewShapes(orgshape);
            base.IActionReceiver.ClearSelectedShapes();
            // The token is returned after the delete and add, so one undo step reverses both. The
            // selection of orgshape happens after the token and is not part of the undo entry.
            base.IActionReceiver.UndoRedoStack.ReturnToken(act);
            base.IActionReceiver.AddToSelectedShapes(orgshape);

            //Property changed callback for this shape
            base.IActionReceiver.ShapePropertyChanged(_editingshape);

            base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL, false);
            Recalculated_DependentOnEditingShape();

            //Notify that multiple editing action is ended.
            base.PerformActionCompleted();
        }

        /// <summary>
        /// Both the "set operations" item and its parent submenu item invoke this handler. It
        /// regenerates lead-in and lead-out with true as the flag, and
        /// setToBelowDepthAndLilo_Clicked passes false.
        /// </summary>
        private void Set_LILO_ContextMenu_Clicked(object sender, EventArgs e)
        {
            IxtadorShape shapebefore;
            ActionToken act = null;
            IxtadorShape tempshape;
            IxtadorPoint targetpoint;
            List<ShapeOffsetHolder> offsetholders;
            PolylineParameter param;
            LILOProperties liloprop;
            ICommand cmd = null;

            shapebefore = _editingshape.OriginalShape.Clone();
            if (shapebefore != null)
            {
                //Start nominal action undo/redo token
                act = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, CadFormsMessageTables.LILOEditAction_ChangeLILOProperties);

                tempshape = _editingshape.Clone();

                //Get reference shape
                liloprop = (LILOProperties)_editingshape.LeadInOutProperties.Clone();
                liloprop.UserInputData.PreservePoints = false;

                //Carculate target point
                targetpoint = _pt.Clone();
                if (shapebefore.ShapeType == IxtadorShapeType.IxtadorPolyline)
                {
                    IxtadorPolyline polyline;

                    polyline = (IxtadorPolyline)shapebefore;

                    param = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(polyline, _pt);
                    targetpoint = PolylineUtil.PointOnPolyline(polyline, param);
                }

                //Get scan image offset holders for same layer
                offsetholders = GetScanImageOffsetHolders();

                //Set LILO
                if (LeadInOutUtil.CreateLeadInOut(shapebefore, liloprop, targetpoint, true, offsetholders))
                {
                    //Update new lilo properties
                    _editingshape.LeadInOutProperties.Copy(liloprop);

                    //Invalidate result
                    _editingshape.InvalidateResultedData();

                    //Note: Undo/redo is tricky here.
                    //      Changes of original shape and result are made in background.
                    //      To For proper undo/redo, backup make by outer component as this commands.
                    cmd = base.CreateShapePropertyChangedCmd(tempshape, _editingshape);

                    //Append nominal shape move command to move action token
                    act.AddCommand(cmd);

                    //Send move action token to controller
                    base.IActionReceiver.UndoRedoStack.ReturnToken(act);
                }
                else
                {
                    base.IActionReceiver.UndoRedoStack.DisposeToken(act);
                    MessageBoxUtil.ShowWarning(CadFormsMessageTables.ErrorMsg_LILOEditAction_CannotApplyLILOProperties);
                }

                //Property changed callback for this shape
                base.IActionReceiver.ShapePropertyChanged(_editingshape);

                base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL, false);
                Recalculated_DependentOnEditingShape();

                //Notify that multiple editing action is ended.
                base.PerformActionCompleted();
            }
        }

        /// <summary>
        /// This matches Set_LILO_ContextMenu_Clicked except for the false flag passed to
        /// CreateLeadInOut.
        /// </summary>
        private void setToBelowDepthAndLilo_Clicked(object sender, EventArgs e)
        {
            IxtadorShape shapebefore;
            ActionToken act = null;
            IxtadorShape tempshape;
            IxtadorPoint targetpoint;
            List<ShapeOffsetHolder> offsetholders;
            PolylineParameter param;
            LILOProperties liloprop;
            ICommand cmd = null;

            shapebefore = _editingshape.OriginalShape.Clone();
            if (shapebefore != null)
            {
                //Start nominal action undo/redo token
                act = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, CadFormsMessageTables.LILOEditAction_ChangeLILOProperties);

                tempshape = _editingshape.Clone();

                //Get reference shape
                liloprop = (LILOProperties)_editingshape.LeadInOutProperties.Clone();
                liloprop.UserInputData.PreservePoints = false;

                //Carculate target point
                targetpoint = _pt.Clone();
                if (shapebefore.ShapeType == IxtadorShapeType.IxtadorPolyline)
                {
                    IxtadorPolyline polyline;

                    polyline = (IxtadorPolyline)shapebefore;

                    param = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(polyline, _pt);
                    targetpoint = PolylineUtil.PointOnPolyline(polyline, param);
                }

                //Get scan image offset holders for same layer
                offsetholders = GetScanImageOffsetHolders();

                //Set LILO
                if (LeadInOutUtil.CreateLeadInOut(shapebefore, liloprop, targetpoint, false, offsetholders))
                {
                    //Update new lilo properties

                    _editingshape.LeadInOutProperties.Copy(liloprop);

                    //Invalidate result
                    _editingshape.InvalidateResultedData();

                    //Note: Undo/redo is tricky here.
                    //      Changes of original shape and result are made in background.
                    //      To For proper undo/redo, backup make by outer component as this commands.
                    cmd = base.CreateShapePropertyChangedCmd(tempshape, _editingshape);

                    //Append nominal shape move command to move action token
                    act.AddCommand(cmd);

                    //Send move action token to controller
                    base.IActionReceiver.UndoRedoStack.ReturnToken(act);
                }
                else
                {
                    base.IActionReceiver.UndoRedoStack.DisposeToken(act);
                    MessageBoxUtil.ShowWarning(CadFormsMessageTables.ErrorMsg_LILOEditAction_CannotApplyLILOProperties);
                }

                //Property changed callback for this shape
                base.IActionReceiver.ShapePropertyChanged(_editingshape);

                base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL, false);
                Recalculated_DependentOnEditingShape();

                //Notify that multiple editing action is ended.
                base.PerformActionCompleted();
            }
        }

        /// <summary>
        /// Offset holders are limited to the editing shape's scope. CreateLILOAction uses the whole
        /// document instead.
        /// </summary>
        private List<ShapeOffsetHolder> GetScanImageOffsetHolders()
        {
            return LeadInOutUtil.GetScanImageShapeOffsetHolderList(_editingshape.GetShapeScope());
        }

        public override bool AddHotspotsSelections(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            if (_multipleediting != null)
            {
                return _multipleediting.AddHotspotsSelections(mouseEventArgs);
            }

            return false;
        }

        public override void DrawMovingShapes(Ixtador.Forms.Cad.IShapeDraw graphics, float dx, float dy)
        {
            if (_multipleediting != null)
            {
                _multipleediting.DrawMovingShapes(graphics, dx, dy);
            }
        }

        public override void DrawMultipleEditing(Ixtador.Forms.Cad.IShapeDraw graphics, float dx, float dy)
        {
            if (_multipleediting != null)
            {
                _multipleediting.DrawMultipleEditing(graphics, dx, dy);
            }
        }

        public override void DrawMultipleSelectedHotspots(Ixtador.Forms.Cad.IShapeDraw graphics)
        {
            if (_multipleediting != null)
            {
                _multipleediting.DrawMultipleSelectedHotspots(graphics);
            }
        }

        /// <summary>
        /// This is driven by the outer multi-shape edit. It appends its undo command to the
        /// caller's list instead of issuing its own token.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            IxtadorShape shapebefore = null;
            ICommand moveSelectedShapesCmd = null;

            if (base.IsShapeEditable(_editingshape))
            {
                //Before multiple editing action
                shapebefore = (IxtadorShape)_editingshape.Clone();

                //Implement moving shape
                _multipleediting.MoveSelectedHotspots(dx, dy);

                //Note: Undo/redo is tricky here.
                //      Changes of original shape and result are made in background.
                //      To For proper undo/redo, backup make by outer component as this commands.
                _editingshape.InvalidateResultedData();
                moveSelectedShapesCmd = base.CreateShapePropertyChangedCmd(shapebefore, _editingshape);

                //Append to command list
                undoCommands.Add(moveSelectedShapesCmd);
            }
        }

        /// <summary>
        /// This moves the whole shape, outline and generated lines together, and records one undo
        /// command in the caller's list.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            IxtadorShape shapebefore = null;
            ICommand moveShapeCmd = null;

            if (base.IsShapeEditable(_editingshape))
            {
                //Before multiple editing action
                shapebefore = (IxtadorShape)_editingshape.Clone();

                //Implement moving shape
                _editingshape.Move(dx, dy);

                //Prepare undo redo command generated by the change of OriginalShape
                moveShapeCmd = base.CreateShapePropertyChangedCmd(shapebefore, _editingshape);
                undoCommands.Add(moveShapeCmd);
            }
        }

        public override bool OnHotspots(float x, float y)
        {
            if (_multipleediting != null)
            {
                return _multipleediting.OnHotspots(x, y);
            }

            return false;
        }

        public override bool OnShape(float x, float y)
        {
            if (_multipleediting != null)
            {
                return _multipleediting.OnShape(x, y);
            }

            return false;
        }

        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool retval;

            if (_multipleediting != null)
            {
                //Clear selections
                base.SelectedHotspots.Clear();

                //Toggle selections
                retval = _multipleediting.ToggleHotspotsSelections(x, y);

                //Get added hotspots
                base.SelectedHotspots.AddRange(_multipleediting.SelectedHotspots);
                return retval;
            }

            return false;
        }

        /// <summary>
        /// This is the base-class rotation path. Unlike CompleteShapeRotation it does not check
        /// that the shape is editable.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            ActionToken act = null;
            IxtadorShape shapebefore;
            ICommand cmd = null;

            //Rotation is completed
            _editingstatus = EDITINGSTATUS.NONE;

            //Start nominal action undo/redo token
            act = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, "action_ShapeRotationEditing");

            //Store shape for nominal undo/redo command
            shapebefore = _editingshape.Clone();

            //Rotate shape - rotation will be cause change of res shape
            _editingshape.Rotate(rotationAngle, RotationRefPoint);

            //Property changed callback for this shape
            base.IActionReceiver.ShapePropertyChanged(_editingshape);

            //Note: Undo/redo is tricky here.
            //      Changes of original shape and result are made in background.
            //      To For proper undo/redo, backup make by outer component as this commands.
            cmd = base.CreateShapePropertyChangedCmd(shapebefore, _editingshape);

            //Append nominal undo/redo command to this rotation action token
            act.AddCommand(cmd);

            //Send action token to controller
            base.IActionReceiver.UndoRedoStack.ReturnToken(act);

            //Invalidate overall canvas
            base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL, false);

            //Update the status of multiple editing action.
            Recalculated_DependentOnEditingShape();


            //Action is completed
            base.PerformActionCompleted();
        }

        public override void DrawRotation(Ixtador.Forms.Cad.IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            if (_multipleediting != null)
            {
                _multipleediting.DrawRotation(graphics, rotationAngle, rotationRefPoint);
            }
        }

        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            IxtadorShape shapebefore;
            ICommand cmd = null;

            if (base.IsShapeEditable(_editingshape))
            {
                //Variables
                if (ShapeRotatable)
                {
                    //Before multiple editing action
                    shapebefore = _editingshape.Clone();

                    //Rotate shape - rotation will be cause change of res shape
                    _editingshape.Rotate(rotationAngle, rotationRefPoint);

                    //Note: Undo/redo is tricky here.
                    //      Changes of original shape and result are made in background.
                    //      To For proper undo/redo, backup make by outer component as this commands.
                    cmd = base.CreateShapePropertyChangedCmd(shapebefore, _editingshape);

                    //Append to command list
                    undoCommands.Add(cmd);
                }
            }
        }

        public override void Initialize(Ixtador.Forms.Cad.IActionReceiver actReceiver)
        {
            base.Initialize(actReceiver);

            // This snapshot is taken before any edit and is drawn in Draw, so the user sees the
            // lead lines as they were when editing started.
            _orgleadinleadoutshape = (LeadInLeadOutShape)_editingshape.Clone();

            //Create multiple editing action on core original shape
            if (_editingshape.OriginalShape != null)
            {
                //Target shape must be in editable layer
                if (base.IsShapeEditable(_editingshape.OriginalShape))
                {
                    //Create action instance from data and start action.
                    _multipleediting = base.IActionReceiver.EditingActionFactory.CreateEditingAction(_editingshape.OriginalShape,
                        ShapeEditingStyle.MULTIPLE_EDITING);

                    if (_multipleediting != null)
                    {
                        _multipleediting.Initialize(actReceiver);

                        // Multiple-editing mode is enabled after Initialize so that hotspots can
                        // be selected and moved as a group.
                        _multipleediting.MultipleEditingEnabled = true;

                        _rotationrefpoint.Copy(_multipleediting.RotationPoint);
                        // The rotation handle and its pivot both start at the child's rotation
                        // point. Clicks on the handle then rotate about that point.
                        _rotationpoint.Copy(_multipleediting.RotationPoint);
                    }
                }
            }
        }

        /// <summary>
        /// drawstatus.
        /// </summary>
        /// <param name="graphics"></param>
        public override void Draw(Ixtador.Forms.Cad.IShapeDraw graphics)
        {
            //Moving range
            float dx;
            float dy;
            //Point offset
            float movx;
            float movy;

            //Set drawing color with editing color
            graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);

            //Shape is in editing status.
            graphics.DrawShapes(_editingshape);

            //add copy LILO shape
            LeadInOutShapeDrawUtil.DrawLeadInOutShape(_orgleadinleadoutshape, graphics, base.IActionReceiver);

            // In this status the shape hotspots and the selected hotspots are drawn here as well.
            if (_editingstatus == EDITINGSTATUS.MULTIPLE_EDITION)
            {
                //Set drawing color with editing color
                graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);

                //lilo shape is in editing status.
                if (_orgleadinleadoutshape.ResultedLeadInShape != null)
                {
                    if (_orgleadinleadoutshape.ResultedLeadOutShape != null)
                    {
                    }
                }

                //Draw hotspots and selected hotspots
                if (_multipleediting != null)
                {
                    _multipleediting.Draw(graphics);
                    _multipleediting.DrawMultipleSelectedHotspots(graphics);
                }
            }
            else
            {
                //Set drawing color with editing color
                graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);

                //Draw different by editing status
                if (_editingstatus == EDITINGSTATUS.POINT_GETTING)
                {
                    //Calculate moving distance for hotspots
                    dx = _pointgetting.AcquiredPoint.X - _startpt.X;
                    // While a hotspot drag is active, the preview offset comes from the point the
                    // child action has acquired so far.
                    dy = _pointgetting.AcquiredPoint.Y - _startpt.Y;

                    //Draw shapes for multiple editing.
                    if (_multipleediting != null)
                    {
                        _multipleediting.DrawMultipleEditing(graphics, dx, dy);
                        _multipleediting.DrawMultipleSelectedHotspots(graphics);
                    }
                }
                else if (_editingstatus == EDITINGSTATUS.MOVING_SHAPE)
                {
                    //Calculate translation distances
                    movx = _prevpt.X - _startpt.X;
                    // A whole-shape drag uses _prevpt, which MouseMove updates, so the preview
                    // follows the cursor until MouseUp applies the move.
                    movy = _prevpt.Y - _startpt.Y;

                    //Draw shapes for multiple editing.
                    if (_multipleediting != null)
                    {
                        _multipleediting.DrawMovingShapes(graphics, movx, movy);
                    }
                }
                else if (_editingstatus == EDITINGSTATUS.ROTATING)
                {
                    //Shape rotating is in process
                    DrawShape(graphics, true);
                }
                else if (_editingstatus == EDITINGSTATUS.SHAPE_ROTATING)
                {
                    //Nothing to do here since it's HS_Rotation.
                    if (_orgleadinleadoutshape.ResultedLeadInShape != null)
                    {
                        if (_orgleadinleadoutshape.ResultedLeadOutShape != null)
                        {
                        }
                    }
                }
                else
                {
                    //Actual editing. Draw differently depending on the editng conditions

                    //Draw hotspots if any
                    if (_multipleediting != null)
                    {
                        _multipleediting.Draw(graphics);
                    }

                    //Draw indicating shape for rotation
                    DrawRotationSupportedHotspots(graphics, false);

                    //Draw cross shape on center of bounding box
                    DrawEditingShapeBoundary(graphics, _editingshape);
                }

                // This check is inside the else branch of the MULTIPLE_EDITION test, so it never
                // matches here.
                if (_editingstatus == EDITINGSTATUS.MULTIPLE_EDITION)
                {
                    //Draw selected hotspots
                    if (_multipleediting != null)
                    {
                        _multipleediting.DrawMultipleSelectedHotspots(graphics);
                    }
                }
            }
        }

        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            //Base member call
            base.AppendToContextMenu(menus);

            //Validation
            if (menus == null)
            {
                // The base method runs before this null check, so it receives menus even when it
                // is null.
                throw new ArgumentNullException("menus");
            }

            //Shape must be in editable layer
            if (base.IsShapeEditable(_editingshape))
            {
                if (_editingstatus != EDITINGSTATUS.ROTATING)
                {
                    if (base.IActionReceiver.Environment.AllowEditing)
                    {
                        // Menu items are created once and reused on later calls. Each call adds
                        // them to the new list again.
                        if (_setdepthandabovelilo == null)
                        {
                            _setdepthandabovelilo = new ContextMenuItemInfo(CadFormsUICommon.ContextMenu_SetPlayingOffAboveAndLILO,
                                UIMessageTables.Menu_TipMsg_ContextMenu_SetPlayingOffAboveAndLILO,
                                new EventHandler(add_LeadIn_ContextMenu_Clicked));
                        }
                        if (_setdepthandbelowlilo == null)
                        {
                            _setdepthandbelowlilo = new ContextMenuItemInfo(CadFormsUICommon.ContextMenu_SetPlayingOffBelowAndLILO,
                                UIMessageTables.Menu_TipMsg_ContextMenu_SetPlayingOffBelowAndLILO,
                                new EventHandler(add_LeadOut_ContextMenu_Clicked));
                        }
                        if (_changeliloangle == null)
                        {
                            _changeliloangle = new ContextMenuItemInfo(CadFormsUICommon.ContextMenu_ChangeLILOProperties,
                                UIMessageTables.Menu_TipMsg_ContextMenu_SetLILOProperties,
                                new EventHandler(_changeliloproperties_Clicked));
                        }

                        if (_removelilo == null)
                        {
                            _removelilo = new ContextMenuItemInfo(CadFormsUICommon.ContextMenu_RemoveLILO,
                                UIMessageTables.Menu_TipMsg_ContextMenu_RemoveLILO,
                                new EventHandler(remove_LILO_ContextMenu_Clicked));
                        }

                        if (_changelilooperations == null)
                        {
                            _changelilooperations = new ContextMenuItemInfo(CadFormsUICommon.ContextMenu_SetOperations, UIMessageTables.Menu_TipMsg_ContextMenu_SetPlayingOffAboveAndLILO, new EventHandler(Set_LILO_ContextMenu_Clicked));
                        }
                        if (_changelilolength == null)
                        {
                            // The "add operations" item is a parent whose submenu is rebuilt on
                            // each call. Clearing it first keeps repeated right-clicks from
                            // stacking duplicate children.
                            _changelilolength = new ContextMenuItemInfo(CadFormsUICommon.ContextMenu_AddOperations, @"", new EventHandler(Set_LILO_ContextMenu_Clicked));
                        }
                        if (_lilobelow == null)
                        {
                            _lilobelow = new ContextMenuItemInfo(@"", UIMessageTables.Menu_TipMsg_ContextMenu_SetPlayingOffBelowAndLILO, new EventHandler(setToBelowDepthAndLilo_Clicked));
                        }

                        menus.Add(_changeliloangle);
                        menus.Add(new ContextMenuItemInfo(@"", UIMessageTables.TipMsg_CommonContextMenu_Bar));

                        // The add and set items appear only when the right-click was close to a
                        // closed outline. Change properties and remove are always offered.
                        if (IsTargetShape_ForToolTip())
                        {
                            menus.Add(_setdepthandabovelilo);
                            menus.Add(_setdepthandbelowlilo);
                            menus.Add(new ContextMenuItemInfo(@"", UIMessageTables.TipMsg_CommonContextMenu_Bar));
                            menus.Add(_changelilolength);
                            _changelilolength.SubMenuItems.Clear();
                            _changelilolength.SubMenuItems.Add(_changelilooperations);
                            _changelilolength.SubMenuItems.Add(_lilobelow);
                            menus.Add(new ContextMenuItemInfo(@"", UIMessageTables.TipMsg_CommonContextMenu_Bar));
                        }
                        // Remove is shown whenever editing is allowed, even for open outlines.
                        menus.Add(_removelilo);
                    }
                }
            }
        }

        public override void KeyDown(Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs)
        {
            //Validation
            if (keyEventArgs == null)
            {
                //Nolvalid argument
                throw new ArgumentNullException("keyEventArgs");
            }

            //Check pressed key
            switch (keyEventArgs.KeyCode)
            {
                // Escape stops any active child action. When one was cancelled, this completes
                // with the "cancelled" result and keeps the shape selection; otherwise it
                // terminates and clears the selection.
                case Keys.Escape:

                    //Update the status of multiple editing action.
                    Recalculated_DependentOnEditingShape();

                    //Pass terminate message to multiple editing action as well
                    if (ProceedThisAction())
                    {
                        //Terminated after some actions ware canceled.
                        //This means some actions had been canceled.
                        base.PerformActionCompleted(new Ixtador.Forms.Cad.ActionResultEventArgs(false, false));
                    }
                    else
                    {
                        base.PerformActionCompleted(new Ixtador.Forms.Cad.ActionResultEventArgs(false, true));

                        //Clear selections
                        base.IActionReceiver.ClearSelectedShapes();
                    }

                    //Mark this message as an end
                    keyEventArgs.Handled = true;

                    //Redraw map
                    base.IActionReceiver.InvalidateView(InvalidateViewLevels.OVERALL);

                    base.IActionReceiver.CanvasCursor = Ixtador.Forms.Cad.CanvasCursors.GetCursor(Ixtador.Forms.Cad.CanvasCursorType.NORMAL);

                    break;

                // Other keys are passed to Nudge, which may move the shape. Its result is not used
                // here.
                default:

                    //Input from user is from nodge pallet.
                    bool bRet = Nudge(keyEventArgs, _editingshape);
                    break;
            }
        }

        public override void KeyUp(Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs)
        {
        }

        public override void MouseDown(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            //Validation
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            //Store pressed point
            _pt.X = mouseEventArgs.X;
            _pt.Y = mouseEventArgs.Y;

            //If editing status is NONE, test if mouse is on the rotation hotspot and start rotation editing if it's true.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // Left-clicks only start a rotation from the idle status. A left-click in any
                // other status does nothing here.
                if (_editingstatus == EDITINGSTATUS.NONE)
                {
                    //Test if point is on rotation point and start rotation
                    if (OnRotationoHotspot(mouseEventArgs))
                    {
                        _editingstatus = EDITINGSTATUS.SHAPE_ROTATING;
                    }
                }
            }

            // A right-click while hotspots are selected clears the selection and returns to idle
            // instead of starting a new edit.
            if (mouseEventArgs.Button == MouseButtons.Right && _editingstatus == EDITINGSTATUS.MULTIPLE_EDITION)
            {
                //Leave multiple edition
                _editingstatus = EDITINGSTATUS.NONE;

                //Mark this message as an end
                mouseEventArgs.Handled = true;

                //Clear selections
                ClearSelections();

                //Invalidate overall canvas
                base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL);
            }
            else if (mouseEventArgs.Button == MouseButtons.Right)
            {
                if ((_editingstatus == EDITINGSTATUS.WAITING_FOR_HOTSPOTS_SEL) || (_editingstatus == EDITINGSTATUS.NONE))
                {
                    // Shift together with right-click toggles hotspot selection only, and never
                    // starts a move.
                    if (Control.ModifierKeys == Keys.Shift)
                    {
                        //Execute hotspot selection/deselection
                        if (StartTranslation(mouseEventArgs))
                        {
                            //nvalidate overall canvas
                            base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL);

                            //Mark this message as an end
                            mouseEventArgs.Handled = true;
                        }
                    }
                    else if (AppendSelections(mouseEventArgs))
                    {
                        // Right-clicking a hotspot starts a drag of the selected hotspots. The
                        // click position is stored as the reference point for the move.
                        _editingstatus = EDITINGSTATUS.POINT_GETTING;

                        //Create point getting action
                        _pointgetting = base.IActionReceiver.CreatePointGettingAction();

                        //Push point getting action
                        base.IActionReceiver.PushAction(_pointgetting);
                        _pointgetting.Initialize(base.IActionReceiver);

                        //Handle point getting completion
                        _pointgetting.ActionCompleted += new EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>(this._pointgetting_ActionCompleted);

                        //Mark this message as an end
                        mouseEventArgs.Handled = true;

                        //Store start position of shape move for undo/redo command
                        _startpt = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);

                        // The acquired point starts at the click, so the preview offset starts at
                        // (0,0) rather than jumping.
                        _pointgetting.AcquiredPoint.Copy(_startpt);

                        //Invalidate overall canvas
                        base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL);
                    }
                    else if (OnShape(mouseEventArgs))
                    {
                        //Execute start translation
                        _editingstatus = EDITINGSTATUS.MOVING_SHAPE;

                        //Clear selections
                        ClearSelections();

                        //Mark this message as an end
                        mouseEventArgs.Handled = true;

                        //Store start position of shape move for undo/redo command
                        _startpt = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        _prevpt.Copy(_startpt);
                    }
                }
            }

            //黑白点被点击
            if (_editingstatus != EDITINGSTATUS.NONE)
            {
                // Any active edit consumes the mouse event so that lower actions do not also react
                // to it.
                mouseEventArgs.Handled = true;
            }

            //Base member
            base.MouseDown(mouseEventArgs);

        }

        /// <summary>
        /// mouse move.
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public override void MouseMove(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                //Invalid argument
                throw new ArgumentNullException("mouseEventArgs");
            }
            if (_editingstatus == EDITINGSTATUS.MOVING_SHAPE || _editingstatus == EDITINGSTATUS.POINT_GETTING)
            {
                //偏移
                base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL);
                if (_editingstatus == EDITINGSTATUS.MOVING_SHAPE)
                {
                    _prevpt.X = mouseEventArgs.X;
                    _prevpt.Y = mouseEventArgs.Y;
                }
            }
            // The cross cursor shows over the body of the shape when idle and editing is allowed,
            // and throughout a handle rotation. A hotspot under the cursor keeps the normal
            // cursor.
            if ((base.IActionReceiver.Environment.AllowEditing && OnShape(mouseEventArgs) && !OnHotspots(mouseEventArgs) && _editingstatus == EDITINGSTATUS.NONE) || (_editingstatus == EDITINGSTATUS.SHAPE_ROTATING))
            {
                //Change editing tool for this context
                base.IActionReceiver.CanvasCursor = Ixtador.Forms.Cad.CanvasCursors.GetCursor(Ixtador.Forms.Cad.CanvasCursorType.CROSS);
            }
            else
            {
                //Change editing tool for this context
                base.IActionReceiver.CanvasCursor = Ixtador.Forms.Cad.CanvasCursors.GetCursor(Ixtador.Forms.Cad.CanvasCursorType.NORMAL);
            }
            //Mark this message as an end
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// mouse up事件.
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public override void MouseUp(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            //These variables are used to update shape and issue a undo/redo
            float dx;
            float dy;
            ActionToken act = null;
            IxtadorShape targetshape;
            ICommand editedshapecmd = null;

            //Validation
            if (mouseEventArgs == null)
            {
                //Invalid argument
                throw new ArgumentNullException("mouseEventArgs");
            }

            //If start translation, move points and calculate offset.
            //Then finish this action if valid offset was found.
            if (_editingstatus == EDITINGSTATUS.MOVING_SHAPE)
            {
                // The status returns to idle even when the drag distance is zero, so a plain click
                // ends the drag without an undo entry.
                _editingstatus = EDITINGSTATUS.NONE;

                //Calculate translation distances
                dx = mouseEventArgs.X - _startpt.X;
                dy = mouseEventArgs.Y - _startpt.Y;

                // A zero offset means no undo token is issued, so a click without movement does
                // not add an empty undo step.
                if ((dx != 0) || (dy != 0))
                {
                    //Start nominal action undo/redo token
                    act = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, "action_MoveSelectedShapes");

                    //Store shape for nominal undo/redo command
                    targetshape = _editingshape.Clone();

                    //Move whole shape
                    _editingshape.Move(dx, dy);

                    //Note: Undo/redo is tricky here.
                    //      Changes of original shape and result are made in background.
                    //      To For proper undo/redo, backup make by outer component as this commands.
                    editedshapecmd = base.CreateShapePropertyChangedCmd(targetshape, _editingshape);

                    //Property changed callback for this shape
                    base.IActionReceiver.ShapePropertyChanged(_editingshape);

                    //Invalidate overall canvas
                    base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL);

                    //Append nominal shape move command to move action token
                    act.AddCommand(editedshapecmd);

                    //Send move action token to controller
                    base.IActionReceiver.UndoRedoStack.ReturnToken(act);

                    //Invalidate overall canvas
                    base.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.OVERALL, false);

                    //Update the status of multiple editing action.
                    Recalculated_DependentOnEditingShape();

                    //Notify that multiple editing action is ended.
                    base.PerformActionCompleted();
                }
            }
        }

        public override void MouseWheel(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            //None
        }

        public override void Terminate()
        {
            // Terminate ignores the redraw result and always reports a cancelled completion that
            // clears the selection.
            ProceedThisAction();

            //Update the status of multiple editing action.
            Recalculated_DependentOnEditingShape();

            //Notify terminate
            PerformActionCompleted(new Ixtador.Forms.Cad.ActionResultEventArgs(false, true));
        }
    }
}
