namespace ScanMaster.CadForms.DirectionalOptimization
{
    using Ixtador.Framework;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using Ixtador.Framework.Util;
    using Ixtador.Forms.Cad;
    using ScanMaster.Data;
    using ScanMaster.Data.Laser;
    using ScanMaster.Data.Util;
    using ScanMasterDesigner.Framework.Wpf;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// action 클래스
    /// </summary>
    internal class DirectionalOptimizationAction : IAction
    {
        /// <summary>
        /// 작업창 모드
        /// </summary>
        private enum OperationMode
        {
            /// <summary>
            /// 모드 없음
            /// </summary>
            None,

            /// <summary>
            ///컨트롤러 창 나옴
            /// </summary>
            Out
        }

        /// <summary>
        /// 이동을 발생할 도형 리스트
        /// </summary>
        private readonly IList<IxtadorShape> coreShapeList;

        /// <summary>
        /// 방향 최적화 윈도우
        /// </summary>
        private DirectionalOptimizeWindow directionalOptimizeWindow;

        /// <summary>
        /// 작업 참조
        /// </summary>
        private IActionReceiver receiver;

        /// <summary>
        /// 모드
        /// </summary>
        private OperationMode mode;

        /// <summary>
        /// 재설정시 복합 도형을 분해하는지 여부
        /// </summary>
        private bool isComplexShapeExplode;

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionalOptimizationAction"/> class.
        /// 생성함수
        /// </summary>
        public DirectionalOptimizationAction()
        {
            this.coreShapeList = new List<IxtadorShape>();
        }

        /// <summary>
        /// 액션 완료 이벤트
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// 초기화 함수
        /// </summary>
        /// <param name="actReceiver">작업받을 객체</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            bool result;

            // 액션 수신자가 널이면 발생
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            this.receiver = actReceiver;
            this.mode = OperationMode.None;

            this.FilterCoreShapeList();

            if (this.coreShapeList.Count > 0)
            {
                result = true;

                var lockedLayerList = new List<IxtadorLayer>();
                if (this.GetLockedLayerList(lockedLayerList))
                {
                    // For right-to-left UI cultures, the message box is right-aligned and uses RTL
                    // reading order.
                    var messageOption = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.ServiceNotification | MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : MessageBoxOptions.ServiceNotification;
                    // No is the default button, so pressing Enter cancels the operation instead of
                    // editing locked layers.
                    var isOk = MessageBox.Show(A.MJJ.PathOptimizationAction_ShapesInLockedLayers, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, messageOption);

                    if (isOk == DialogResult.No)
                    {
                        // Declining closes the action through OperationComplete without opening
                        // the settings window.
                        result = false;
                    }
                }

                // 잠금 항목
                if (result)
                {
                    var optimizeSettingContext = new DirectionalOptimizeVM(this.isComplexShapeExplode);
                    this.directionalOptimizeWindow = new DirectionalOptimizeWindow(optimizeSettingContext);
                    this.mode = OperationMode.None;
                    // The mode is None while the dialog is modal. It switches to Out only after
                    // the dialog is accepted.
                    var showResult = WindowHelper.ShowDialog(this.directionalOptimizeWindow);
                    if (showResult.Value)
                    {
                        this.mode = OperationMode.Out;
                        // The explode choice is stored on the instance and seeds the settings
                        // context the next time Initialize runs.
                        this.isComplexShapeExplode = optimizeSettingContext.ExplodeComplexShapes;

                        var sortDirection = optimizeSettingContext.SortDirection;
                        var shapeList = new List<PathOptimizerShapeDetail>();
                        var nonoptShapeList = new List<IxtadorShape>();

                        // 컴포짓 전처리기를 이용하여 필터
                        var compositeShapeList = new List<IxtadorShape>();

                        // 복합도형일때 분해하는 작동
                        var i = 0;

                        foreach (var shape in this.coreShapeList)
                        {
                            // The shape is cloned before parsing, so the document's originals stay
                            // untouched until FinalProcess deletes them and adds the reordered
                            // clones.
                            A.ShapeGeometryUtil.CollectPathOptimizerDetails(shape.Clone(), this.receiver.Document.Units, this.isComplexShapeExplode, shapeList, nonoptShapeList);
                            // The counter i lives outside the foreach because shapeList grows
                            // across all selected shapes. It resumes where the previous shape's
                            // entries ended, so each detail gets its bounds filled exactly once.
                            while (i < shapeList.Count)
                            {
                                // 객체의 최소 최대를 구함
                                var result2 = new IxtadorRectangle();
                                var pathOptimizerShapeDetail = shapeList[i];

                                // If no boundary can be found, LowerLeft and UpperRight keep
                                // whatever the parser set. The sort then uses those values.
                                if (ShapeUtil.Boundary(new List<IxtadorShape> { pathOptimizerShapeDetail.Shape }, result2))
                                {
                                    pathOptimizerShapeDetail.LowerLeft = result2.LowerLeftPoint;
                                    pathOptimizerShapeDetail.UpperRight = result2.UpperRightPoint;
                                }

                                i++;
                            }
                        }

                        // 도형 분해전에 마진을 구함
                        foreach (var detail in shapeList)
                        {
                            compositeShapeList.Add(detail.Shape.Clone());
                        }

                        // The margin is measured over the combined bounds of all parsed shapes
                        // along the sort axis. Width is used for horizontal directions and height
                        // for vertical ones.
                        var num = GetMaxMargin(compositeShapeList, sortDirection);
                        // The tolerance is a percentage of that extent. For example, a total width
                        // of 200 with a 5 percent tolerance gives a margin of 10. Shapes whose
                        // positions differ by less than this are treated as one band by the sort.
                        var margin = num * optimizeSettingContext.TolerancePercentage / 100.0f;

                        // 경로를 재설정함
                        DirectionalOptimizer.Sort(shapeList, margin, sortDirection, GetOriginShape);
                        // Without explode, groups stay whole in the top-level order, so their
                        // children are sorted separately inside each group.
                        if (!this.isComplexShapeExplode)
                        {
                            this.SortComplexShape(shapeList, sortDirection, optimizeSettingContext.TolerancePercentage);
                        }

                        this.FinalProcess(shapeList, nonoptShapeList, lockedLayerList);
                    }
                    else
                    {
                        this.OperationComplete();
                    }
                }
                else
                {
                    this.OperationComplete();
                }
            }
            else
            {
                // With no printable shapes selected, the action completes at once without showing
                // any window.
                this.OperationComplete();
            }
        }

        /// <summary>
        /// 그림
        /// </summary>
        /// <param name="graphics">ShapeGraphics 그래픽 객체입니다.</param>
        public void Draw(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// 컨텍스트 메뉴를 추가
        /// </summary>
        /// <param name="menus">메뉴 리스트</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// 키 다운 이벤트
        /// </summary>
        /// <param name="keyEventArgs">키 이벤트 인수</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(nameof(keyEventArgs));
            }

            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (this.mode == OperationMode.Out)
                {
                    // The window is closed only in Out mode, which is set only after the dialog
                    // has returned.
                    this.directionalOptimizeWindow.Close();
                }

                this.mode = OperationMode.None;
                keyEventArgs.Handled = true;
                this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers);

                if (this.ActionCompleted != null)
                {
                    // Escape raises completion with default arguments. Terminate and
                    // OperationComplete pass explicit flags instead.
                    this.ActionCompleted(this, new ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// 키 업 이벤트
        /// </summary>
        /// <param name="keyEventArgs">키 이벤트 인수</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// 마우스 다운 이벤트
        /// </summary>
        /// <param name="mouseEventArgs">마우스 이벤트 인수</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 마우스 무브 이벤트
        /// </summary>
        /// <param name="mouseEventArgs">마우스 이벤트 인수</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 마우스 업 이벤트
        /// </summary>
        /// <param name="mouseEventArgs">마우스 이벤트 인수</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 마우스 휠 이벤트
        /// </summary>
        /// <param name="mouseEventArgs">마우스 이벤트 인수</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 작업 정지
        /// </summary>
        public void Terminate()
        {
            if (this.mode == OperationMode.Out)
            {
                this.directionalOptimizeWindow.Close();
            }

            this.mode = OperationMode.None;

            if (this.ActionCompleted != null)
            {
                // Terminate reports completion with both flags false, unlike OperationComplete,
                // which passes true, true.
                this.ActionCompleted(this, new ActionResultEventArgs(false, false));
            }

            this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// 레이어 잠금 해제
        /// </summary>
        /// <param name="layerList">레이어리스트</param>
        private static void UnlockLayer(IList<IxtadorLayer> layerList)
        {
            foreach (var layer in layerList)
            {
                // Only the Locked bit is cleared, and all other layer flags are kept.
                layer.LayerFlag &= ~IxtadorLayerFlags.Locked;
            }
        }

        /// <summary>
        /// 레이어를 잠금하기
        /// </summary>
        /// <param name="layerList">레이어리스트</param>
        private static void LockLayer(IList<IxtadorLayer> layerList)
        {
            foreach (var layer in layerList)
            {
                // Only the Locked bit is set back, so the layer's other flags are unchanged.
                layer.LayerFlag |= IxtadorLayerFlags.Locked;
            }
        }

        /// <summary>
        /// 최대 마진 구하기
        /// </summary>
        /// <param name="shapeList">쉐입리스트</param>
        /// <param name="direction">정렬 방향</param>
        /// <returns>최대 마진</returns>
        private static float GetMaxMargin(IList<IxtadorShape> shapeList, SortDirection direction)
        {
            var marginUnit = 0.0f;
            if (shapeList.Count > 0)
            {
                var boundary = new IxtadorRectangle();
                ShapeUtil.Boundary(shapeList, boundary);

                // 바운더리 
                switch (direction)
                {
                    case SortDirection.LeftToRight:
                    case SortDirection.RightToLeft:
                        {
                            // 마진 구하기
                            marginUnit = boundary.Width;
                        }

                        break;
                    case SortDirection.BottomToTop:
                    case SortDirection.TopToBottom:
                        {
                            // 마진 구하기
                            marginUnit = boundary.Height;
                        }

                        break;
                }

                if (marginUnit <= 0)
                {
                    // A zero or negative extent, such as when every shape lies on one vertical
                    // line in a left-to-right sort, falls back to 1. This keeps the margin
                    // proportional to the tolerance instead of zero. An empty list still returns
                    // 0.
                    marginUnit = 1;
                }
            }

            return marginUnit;
        }

        /// <summary>
        /// 도형리스트 필터
        /// </summary>
        private void FilterCoreShapeList()
        {
            // 보이는 도형 체크
            this.coreShapeList.Clear();
            foreach (var shape in this.receiver.SelectedShapes)
            {
                // Any shape with the PrintOff flag set is excluded, because it is not marked.
                if ((shape.ShapeFlag & IxtadorShapeFlags.NotMarkable) <= 0)
                {
                    this.coreShapeList.Add(shape);
                }
            }
        }

        /// <summary>
        /// 잠금된 레이어 리스트 가져오기
        /// </summary>
        /// <param name="lockedLayerList">잠겨진도형이 포함된 레이어 리스트</param>
        /// <returns>true면 선택된 도형중 잠금된 도형이 있음, false는 잠금되지 않음</returns>
        public bool GetLockedLayerList(IList<IxtadorLayer> lockedLayerList)
        {
            var result = false;
            var document = this.receiver.Document;
            var searcher = new ShapeCompositeIndexSearcher(document);
            var isLockedLayer = false;
            foreach (var shape in this.coreShapeList)
            {
                isLockedLayer = false;

                // 중첩된 인덱스를 전달
                var index = searcher.FindShapeIndex(shape);
                // A shape with no index found in the document is skipped and never marks a layer
                // as locked.
                if (index != null)
                {
                    var targetIndex = index.LayerIndex;

                    // 대상 레이어가 잠겨 있는 것이라면
                    if ((document.LayerList[targetIndex].LayerFlag & IxtadorLayerFlags.Locked) > 0)
                    {
                        isLockedLayer = true;

                        // 잠긴 레이어를 추가
                        lockedLayerList.Add(document.LayerList[targetIndex]);
                    }
                }

                // The result becomes true if at least one shape sits on a locked layer. Shapes
                // whose index is not found count as unlocked.
                result |= isLockedLayer;
            }

            return result;
        }

        /// <summary>
        /// 작업완료
        /// </summary>
        private void OperationComplete()
        {
            this.mode = OperationMode.None;
            this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers);

            // 실행 완료
            if (this.ActionCompleted != null)
            {
                this.ActionCompleted(this, new ActionResultEventArgs(true, true));
            }
        }

        /// <summary>
        /// 원본 도형 반환
        /// </summary>
        /// <param name="source">대상 도형</param>
        /// <returns>원본 도형</returns>
        private IxtadorShape GetOriginShape(IxtadorShape source)
        {
            // This is passed to the sorter as a callback that maps a parsed shape back through the
            // polyline parser.
            return A.ShapeGeometryUtil.ReverseShape(source);
        }

        /// <summary>
        /// 복합도형 정렬 (다각형, 스플라인만 해당)
        /// </summary>
        /// <param name="sourceList">재정렬된 도형리스트</param>
        /// <param name="sortDirection">정렬 방향</param>
        /// <param name="tolerancePercentage">허용 오차</param>
        private void SortComplexShape(IList<PathOptimizerShapeDetail> sourceList, SortDirection sortDirection, float tolerancePercentage)
        {
            foreach (var detail in sourceList)
            {
                // Only group entries are sorted internally. All other entries keep the order set
                // by the top-level sort.
                if (detail.Shape.ShapeType == IxtadorShapeType.Group)
                {
                    // 그룹도형 일 때
                    this.SortShapeInGroup(detail, sortDirection, tolerancePercentage);
                }
            }
        }

        /// <summary>
        /// 최종 작업
        /// </summary>
        /// <param name="shapeList">재정열된 도형</param>
        /// <param name="nonOptShapeList">미 최적화 도형 리스트</param>
        /// <param name="lockedLayerList">잠금된 레이어 리스트</param>
        private void FinalProcess(IList<PathOptimizerShapeDetail> shapeList, IList<IxtadorShape> nonOptShapeList, IList<IxtadorLayer> lockedLayerList)
        {
            // When parsing yields no optimizable shapes, nothing in the document changes and
            // ActionCompleted is not raised from here.
            if (shapeList.Count > 0)
            {
                // Everything up to ReturnToken is recorded under one token, so delete, add,
                // reselect and layer flag changes undo in a single step.
                var token = this.receiver.UndoRedoStack.IssueNewToken(this.receiver.CanvasId, A.MJJ.DirectionalOptimizationAction_DirectionalOptimization);
                // Locked layers are unlocked first so the delete and add below can act on their
                // shapes. They are locked again at the end, inside the same undo token.
                UnlockLayer(lockedLayerList);
                CanvasUtil.GetLayerFromUserAndActivateAsRequired(this.receiver, this.coreShapeList);
                // All filtered originals are removed, including ones the parser put into
                // nonOptShapeList. Those come back unchanged from the clones added below.
                this.receiver.DeleteShapes(this.coreShapeList);
                var shapes = new List<IxtadorShape>();

                // 이동을 하면 원본 객체를 제거하고 복사한 대상을 추가함
                for (var i = 0; i < shapeList.Count; i++)
                {
                    var shape = shapeList[i].Shape;

                    // 리스트를 만듬
                    shapes.Add(shape);
                }

                // 이동이 발생한 도형 리스트를 대상으로 재 선택
                this.receiver.AddNewShapes(shapes);

                // 이동이 발생하지 않은 도형 리스트를 대상으로 재 선택
                this.receiver.AddNewShapes(nonOptShapeList);

                // The selection is rebuilt from the new clones, because the previously selected
                // shapes were deleted.
                this.receiver.ClearSelectedShapes();

                // 이동이 발생한 도형 리스트를 대상으로 재 선택
                this.receiver.AddToSelectedShapes(shapes);

                // 이동이 발생하지 않은 도형 리스트를 대상으로 재 선택
                this.receiver.AddToSelectedShapes(nonOptShapeList);

                // 다시그림
                this.receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                LockLayer(lockedLayerList);
                this.receiver.UndoRedoStack.ReturnToken(token);

                if (this.ActionCompleted != null)
                {
                    this.ActionCompleted(this, new ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// 그룹핑된 도형 정렬
        /// </summary>
        /// <param name="groupShape">그룹핑된 도형</param>
        /// <param name="sortDirection">정렬 방향</param>
        /// <param name="tolerancePercentage">허용 오차</param>
        private void SortShapeInGroup(PathOptimizerShapeDetail groupShape, SortDirection sortDirection, float tolerancePercentage)
        {
            var underShapeList = new List<PathOptimizerShapeDetail>();
            var underOnlyShapeList = new List<IxtadorShape>();
            var compositeShapeList = new List<IxtadorShape>();
            var group = (IxtadorGroup)groupShape.Shape;
            foreach (var shape in group.ShapeList)
            {
                // Inside a group, composite children are always exploded, whatever the top-level
                // explode setting is.
                A.ShapeGeometryUtil.CollectPathOptimizerDetails(shape.Clone(), this.receiver.Document.Units, true, underShapeList, underOnlyShapeList);
            }

            // 도형 분해전에 마진을 구함
            foreach (var detail in underShapeList)
            {
                compositeShapeList.Add(detail.Shape.Clone());
            }

            var marginUnit = GetMaxMargin(compositeShapeList, sortDirection);
            // The group's margin comes from the combined extent of its own parsed children, not
            // from the whole selection.
            var margin = marginUnit * tolerancePercentage / 100.0f;

            // 객체의 최소 최대를 구함
            foreach (var detail in underShapeList)
            {
                var boundary = new IxtadorRectangle();
                // The bounds are computed after the margin, but before the sort that reads them.
                if (ShapeUtil.Boundary(new List<IxtadorShape> { detail.Shape }, boundary))
                {
                    detail.LowerLeft = boundary.LowerLeftPoint;
                    detail.UpperRight = boundary.UpperRightPoint;
                }
            }

            // 경로를 재설정함
            DirectionalOptimizer.Sort(underShapeList, margin, sortDirection, GetOriginShape);
            // The group's children are replaced in sorted order by the parsed clones, not by the
            // original child objects.
            group.ShapeList.Clear();

            foreach (var detail in underShapeList)
            {
                group.ShapeList.Add(detail.Shape);
            }

            foreach (var shape in underOnlyShapeList)
            {
                group.ShapeList.Add(shape);
            }
        }
    }
}
