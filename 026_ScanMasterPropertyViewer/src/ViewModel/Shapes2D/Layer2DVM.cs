/*
 * Presents one kernel layer as a node in a 2D shape tree and its property page. UpdateShapes wraps
 * each kernel shape in a Shape2DViewModel, then ShapeListModified builds ShapeNodes, either as a
 * flat list or split into pages of ShapeListNode containers, and sets each shape's Parent on the
 * way. Hidden and markable state live as bits in the layer's LayerFlag: the setters write the
 * layer flag, copy the bit to each shape, then notify the property page service and redraw.
 * Renaming runs through a validated input dialog and records an undo command on the parent tree's
 * undo/redo stack. Layer and Shape2DPropertyPageService must be assigned before most members are
 * used.
 */
namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.UsersAndGroups;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls;
    using ScanMasterDesigner.Framework.Wpf.TreeViewHelper;

    /// <summary>
    /// Layer2DVM 用于表示2D图形图层的视图模型
    /// 继承自PropertyStoreViewModelBase并实现IShapeNode接口
    /// 管理图层中的形状集合和属性
    /// </summary>
    public class Layer2DVM : PropertyStoreViewModelBase, IShapeNode
    {
        /// <summary>
        /// 每个分页节点中的最大形状数
        /// </summary>
        private const int MaxShapesPerNode = 5000;

        /// <summary>
        /// Both collections are created here and their setters are private, so UpdateShapes and
        /// ShapeListModified can clear and refill them without creating them first.
        /// </summary>
        public Layer2DVM()
        {
            this.Shapes = new ObservableCollection<Shape2DViewModel>();
            this.ShapeNodes = new ObservableCollection<IShapeNode>();
        }

        /// <summary>
        /// 图像URI
        /// 返回图层图标的URI路径
        /// </summary>
        public static Uri ImageUri
        {
            get
            {
                try
                {
                    // A new relative Uri is built on every read, so callers get a fresh instance
                    // each time.
                    return new Uri("layer-image-uri", UriKind.Relative);
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 图层名称
        /// 获取或设置图层名称
        /// </summary>
        public string Name
        {
            get
            {
                try
                {
                    // The name has no copy in this view model; it is read straight from the kernel
                    // layer, so Layer must be set first.
                    return this.Layer.LayerName;
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    // Notification is raised only on an actual change. Assigning the same name
                    // writes nothing and raises nothing.
                    if (this.Layer.LayerName != value)
                    {
                        // This setter records no undo step itself. OnInputRename wraps the
                        // assignment in an undo token.
                        this.Layer.LayerName = value;
                        this.RaisePropertyChanged(() => this.Name);
                    }
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 更新图层中的形状
        /// 将图层中的所有形状转换为Shape2DViewModel并添加到Shapes集合中
        /// </summary>
        public void UpdateShapes()
        {
            try
            {
                // Any earlier view models are dropped, so calling UpdateShapes again rebuilds the
                // list from the kernel instead of adding to it.
                this.Shapes.Clear();

                foreach (var item in this.Layer.ShapeList)
                {
                    // Items for which Create returns null are skipped, so Shapes.Count can be
                    // smaller than the number of shapes in the kernel layer.
                    Shape2DViewModel shape2DVM = Shape2DViewModel.Create(item, this.Shape2DPropertyPageService);

                    if (shape2DVM != null)
                    {
                        this.Shapes.Add(shape2DVM);
                    }
                }

                // The tree nodes are rebuilt right after Shapes changes, so ShapeNodes never keeps
                // view models that have just been removed.
                this.ShapeListModified();
            }
            catch (Exception exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 当图层中的形状变更时调用
        /// 重新组织形状节点结构，支持大量形状时的分页显示
        /// </summary>
        public void ShapeListModified()
        {
            try
            {
                // 防止为空，会导致2D Tree里面内容不会创建，2D绘图区域无图
                if (this.ShapeNodes != null)
                {
                    // 这种模式仅等一个层中有超过5000个时才启动排队显示，否则视为没有

                    this.ShapeNodes.Clear();

                    // Paging starts only above the limit. With exactly 5000 shapes the layer still
                    // shows them as a flat list.
                    if (this.Shapes.Count > MaxShapesPerNode)
                    {
                        // 一个层中有5000个以上的shape的情况
                        int beginIndex = 0;

                        System.Collections.Generic.List<Shape2DViewModel> listShapeVM
                                = new System.Collections.Generic.List<Shape2DViewModel>();

                        // One ShapeListNode is filled at a time. Shapes are added to listShapeVM
                        // and get this node as Parent until the page is closed.
                        ShapeListNode shapeListNode = new ShapeListNode();

                        // 分页实现
                        for (int iShape = 0; iShape < this.Shapes.Count; iShape++)
                        {
                            // A page is closed only at multiples of 5000, and only when the buffer
                            // already holds shapes. The test at index 0 finds an empty buffer and
                            // does nothing. Example with 12000 shapes: at index 5000 the page "0 -
                            // 4999" closes, at 10000 the page "5000 - 9999" closes, and the
                            // final-index branch closes "10000 - 11999".
                            if (iShape % MaxShapesPerNode == 0)
                            {
                                if (listShapeVM.Count > 0)
                                {
                                    // A new ObservableCollection copies the buffer, so clearing
                                    // listShapeVM afterwards leaves the page's ShapeList intact.
                                    shapeListNode.ShapeList = new System.Collections.ObjectModel.ObservableCollection<Shape2DViewModel>(listShapeVM);

                                    // The label uses zero-based, inclusive indexes. iShape - 1 is
                                    // the last shape that went into the page just closed.
                                    shapeListNode.ContainerName = string.Format(
                                            System.Globalization.CultureInfo.CurrentCulture, "{0} - {1}", beginIndex, iShape - 1);
                                    
                                    shapeListNode.Parent = this;

                                    this.ShapeNodes.Add(shapeListNode);

                                    // 重新清状态
                                    beginIndex = iShape;
                                    listShapeVM.Clear();
                                    // A fresh node is created for the next page. Shapes from this
                                    // index on are parented to it, not to the node just added.
                                    shapeListNode = new ShapeListNode();
                                }
                            }

                            // Important: 一定确保每一个Parent是正常的。否则看不到Property页不显示
                            var shapeVmTemp = this.Shapes[iShape];
                            // Each shape's Parent points at its page node, not at the layer, so
                            // the property page can walk up from the shape to its container.
                            shapeVmTemp.Parent = shapeListNode;

                            listShapeVM.Add(shapeVmTemp);

                            // Closes the last page when the final shape is reached; it tests
                            // against Shapes.Count, so it fires even when some layer shapes have
                            // no view model.
                            if (iShape == this.Shapes.Count - 1)
                            {
                                // The last page can hold fewer than 5000 shapes. Its end label
                                // uses iShape itself because this shape is already in the buffer.
                                shapeListNode.ShapeList = new System.Collections.ObjectModel.ObservableCollection<Shape2DViewModel>(listShapeVM);

                                shapeListNode.ContainerName = string.Format(
                                            System.Globalization.CultureInfo.CurrentCulture, "{0} - {1}", beginIndex, iShape);

                                shapeListNode.Parent = this;

                                this.ShapeNodes.Add(shapeListNode);
                            }
                        }
                    }
                    else
                    {
                        // 少于临界值，按照老的不需要分组实现
                        foreach (var item in this.Shapes)
                        {
                            // Without paging, each shape hangs directly under the layer, so Parent
                            // is the layer itself.
                            item.Parent = this;
                            this.ShapeNodes.Add(item);
                        }
                    }

                    // The collection instance is unchanged, but a change notice for the ShapeNodes
                    // property is still raised after the rebuild so bound views refresh.
                    this.RaisePropertyChanged(() => this.ShapeNodes);
                }
            }
            catch (Exception exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 定义是否属于已有一个其它行为，如正在拖动某个shape，不做在此工作时Undo/Redo执行一次
        /// 属于与其它行为合并一起，此处不需要
        /// </summary>
        public bool AddToExistingUndoRedoToken
        {
            // When true, the Hidden and Markable setters skip OnAllShapePropertyChanged. Their
            // changes are taken to belong to an undo step that is already open.
            get;
            set;
        }
        
        /// <summary>
        /// 是否需要写Undo/Redo
        /// </summary>
        public bool SuppressUndoRedo
        {
            // When true, SetLayerFlag skips the LayerPropertyChanging/LayerPropertyChanged calls,
            // and the Hidden and Markable setters skip OnAllShapePropertyChanged.
            get;
            set;
        }

        /// <summary>
        /// 所有存在Shape2D的Canvas2DService
        /// </summary>
        public IShape2DPropertyPageService Shape2DPropertyPageService
        {
            // This service is handed to each Shape2DViewModel.Create call and is called by the
            // flag setters, so it must be set before UpdateShapes or any flag change.
            get;
            set;
        }

        /// <summary>
        /// 内核中的图层对象
        /// </summary>
        public IxtadorLayer Layer
        {
            get;
            set;
        }

        /// <summary>
        /// 图层中的所有形状视图模型集合
        /// </summary>
        public ObservableCollection<Shape2DViewModel> Shapes
        {
            get;
            private set;
        }

        /// <summary>
        /// 树形视图中的形状节点集合
        /// </summary>
        public ObservableCollection<IShapeNode> ShapeNodes
        {
            get;
            private set;
        }

        /// <summary>
        /// 图层选中状态
        /// 获取或设置图层是否被选中
        /// </summary>
        public bool IsSelected
        {
            get
            {
                try
                {
                    // Selection state is kept in the base class property store, not on the kernel
                    // layer, so it is never written into the document.
                    return base.GetFromStore(() => this.IsSelected);
                }
                catch (Exception exception)
                {
                    throw;
                }
            }

            set
            {
                try
                {
                    base.SetToStore(() => this.IsSelected, value);
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 树形展开状态
        /// 获取或设置图层在树形视图中是否展开
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                try
                {
                    // Expansion state is kept in the property store in the same way as IsSelected,
                    // so it is view-only state.
                    return base.GetFromStore(() => this.IsExpanded);
                }
                catch (Exception exception)
                {
                    throw;
                }
            }

            set
            {
                try
                {
                    base.SetToStore(() => this.IsExpanded, value);
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }

        #region IShapeNode
        /// <summary>
        /// 图层中形状所在容器名
        /// </summary>
        public string ContainerName
        {
            get
            {
                try
                {
                    // A layer has no container label of its own. The getter always returns an
                    // empty string and the setter stores nothing; only ShapeListNode pages carry a
                    // label.
                    return string.Empty;
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 图层父容器
        /// </summary>
        public IShapeNode Parent
        {
            get
            {
                try
                {
                    // For a layer, Parent is read in OnInputRename and ValidateInputRename as a
                    // Shape2DTreeVM; the cast there throws if any other node type is stored.
                    return base.GetFromStore(() => this.Parent);
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore(() => this.Parent, value);
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }
        #endregion


        /// <summary>
        /// 图层是否被隐藏
        /// 只有不被隐藏，并且isMarkedable被选中才Mark
        /// </summary>
        public bool IsHidden
        {
            set
            {
                try
                {
                    // The layer flag is written first, through SetLayerFlag, so the layer change
                    // is bracketed by LayerPropertyChanging/LayerPropertyChanged before the shapes
                    // are touched.
                    this.SetLayerFlag(this.Layer.LayerFlag.SetFlag(IxtadorLayerFlags.Hidden, value));
                    // Every shape's Hidden bit is set to the same value, so a layer switch
                    // overrides any hidden state the shapes had on their own.
                    this.ShowHiddenProperty(value);

                    if (!this.SuppressUndoRedo && !this.AddToExistingUndoRedoToken)
                    {
                        this.Shape2DPropertyPageService.OnAllShapePropertyChanged();
                    }

                    // The canvas is redrawn even when the change notification above is suppressed.
                    this.Shape2DPropertyPageService.UpdateCanvas();
                }
                catch (Exception exception)
                {
                    throw;
                }
            }

            get
            {
                try
                {
                    // Tests only the Hidden bit, so other bits in LayerFlag do not affect the
                    // result.
                    return ((int)this.Layer.LayerFlag & (int)IxtadorLayerFlags.Hidden) > 0;
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 图层是否为可标记的
        /// 只有不被隐藏，并且isMarkedable被选中才Mark
        /// </summary>
        public bool IsMarkable
        {
            set
            {
                try
                {
                    // The kernel stores the inverse bit: IsMarkable = false sets NotMarkable, and
                    // IsMarkable = true clears it.
                    this.SetLayerFlag(this.Layer.LayerFlag.SetFlag(IxtadorLayerFlags.NotMarkable, value == false));
                    this.ShowMarkableProperty(value);

                    if (!this.SuppressUndoRedo && !this.AddToExistingUndoRedoToken)
                    {
                        this.Shape2DPropertyPageService.OnAllShapePropertyChanged();
                    }

                    this.Shape2DPropertyPageService.UpdateCanvas();
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
            get
            {
                try
                {
                    // Markable means the NotMarkable bit is clear. Example: after IsMarkable =
                    // false the bit is set, the masked value is nonzero, and the getter returns
                    // false.
                    return (((int)this.Layer.LayerFlag & (int)IxtadorLayerFlags.NotMarkable) == 0) ? true : false;
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 将图层的可标记状态同步到图层中的所有形状
        /// </summary>
        private void ShowMarkableProperty(bool value)
        {
            try
            {
                foreach (var shape in this.Shapes)
                {
                    // Each shape is told to join the existing undo token just for its own flag
                    // write, so the per-shape changes fold into the layer change. The flag is
                    // reset at once afterwards.
                    shape.AddToExistingUndoRedoToken = true;
                    // Uses the same inversion as the layer: false sets the shape's NotMarkable
                    // bit.
                    shape.SetShapeFlag(shape.Shape.ShapeFlag.SetFlag(IxtadorShapeFlags.NotMarkable, value == false));
                    shape.AddToExistingUndoRedoToken = false;
                }
            }
            catch (Exception exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 将图层的隐藏状态同步到图层中的所有形状
        /// </summary>
        private void ShowHiddenProperty(bool value)
        {
            try
            {
                foreach (var shape in this.Shapes)
                {
                    // Same join-and-reset pattern as ShowMarkableProperty, applied to the Hidden
                    // bit.
                    shape.AddToExistingUndoRedoToken = true;
                    shape.SetShapeFlag(shape.Shape.ShapeFlag.SetFlag(IxtadorShapeFlags.Hidden, value));
                    shape.AddToExistingUndoRedoToken = false;
                }
            }
            catch (Exception exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 是否允许设置Markable属性，受权限约束
        /// </summary>
        public bool IsMarkableEnable
        {
            get
            {
                try
                {
                    // Permission is checked against UserManager on every read, so the result
                    // follows the current user without being cached.
                    return UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.AllowChangeMarking);
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 是否允许设置ShapeHidden属性
        /// </summary>
        public bool IsHiddenEnable
        {
            get
            {
                try
                {
                    // Checked on each read against the visibility permission, the same way
                    // IsMarkableEnable is.
                    return UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.ChangeVisibility);
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 重命名命令
        /// 提供重命名图层的命令
        /// </summary>
        public DelegateCommand RenameCommand
        {
            get
            {
                try
                {
                    // A new DelegateCommand is created on every read of the property.
                    return new DelegateCommand(this.OnRenameCommand);
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 输入框重名命令
        /// 在这里形成了Undo/Redo的Token
        /// </summary>
        private void OnInputRename()
        {
            try
            {
                var inputBox = new InputBox()
                {
                    Title = LanguageResource.PropertyViewer_EnterNewName,
                };

                // The validator runs on each entered value. A non-empty string from
                // ValidateInputRename is used as the error text for the field.
                var inputName = inputBox.AddInputBoxDataItem(
                                             LanguageResource.Entity_Name,
                                             this.Name,
                                             (inValue) =>
                                             {
                                                 return this.ValidateInputRename(inValue);
                                             });

                bool? result = WindowHelper.ShowDialog(inputBox);

                // Only an accepted dialog renames the layer; cancelling leaves the name and the
                // undo stack unchanged.
                if (result.Value == true)
                {
                    // 需要挂接Undo/Redo，因为拦截了原上层调用方式
                    var shape2DTreeVM = (Shape2DTreeVM)this.Parent;
                    // A copy of the layer is taken before the new name is assigned. The undo
                    // command needs this pre-rename state, so the snapshot must come first.
                    var preLayerState = new IxtadorLayer();
                    preLayerState.Copy(this.Layer);
                    // A token is issued on the parent tree's canvas undo stack and held while the
                    // change is made. It is handed back after the command has been added.
                    var token = shape2DTreeVM.Canvas.UndoRedoStack.IssueNewToken(
                                            shape2DTreeVM.Shape2DTreeId,
                                            LanguageResource.UndoRedoToken_Layer2DVM_LayerRename);

                    this.Name = inputName.Value;

                    // The layer's position in the document's LayerList is stored with the command
                    // so undo/redo can find the layer by index.
                    var layerIndex = shape2DTreeVM.Canvas.Document.LayerList.IndexOf(this.Layer);
                    var undoRedoCmd = new LayerPropertyChangeCmd(shape2DTreeVM.UndoRedoShapeDocumentTargetId, this.Layer, preLayerState, layerIndex);
                    token.AddCommand(undoRedoCmd);

                    shape2DTreeVM.Canvas.UndoRedoStack.ReturnToken(token);
                    // The Name setter has already raised this notice if the name changed; it is
                    // raised here once more after the token is returned.
                    this.RaisePropertyChanged(() => this.Name);
                }
            }
            catch (Exception exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 当Layer的状态变化，通知所有的界面
        /// </summary>
        /// <param name="layerFlag">将要改变的Layer的Flag内容</param>
        public void SetLayerFlag(IxtadorLayerFlags layerFlag)
        {
            try
            {
                // LayerPropertyChanging is called before the flag is written and
                // LayerPropertyChanged after it, so the service sees both the old and the new
                // state. Both calls are skipped together when SuppressUndoRedo is set.
                if (!this.SuppressUndoRedo)
                {
                    this.Shape2DPropertyPageService.LayerPropertyChanging(this.Layer);
                }

                this.Layer.LayerFlag = layerFlag;
                // IsHidden and IsMarkable both read the same LayerFlag, so both notices are raised
                // whichever bit changed.
                this.RaisePropertyChanged(() => this.IsHidden);
                this.RaisePropertyChanged(() => this.IsMarkable);

                if (!this.SuppressUndoRedo)
                {
                    this.Shape2DPropertyPageService.LayerPropertyChanged(this.Layer);
                }
            }
            catch (Exception exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 重命名的命令
        /// </summary>
        private void OnRenameCommand()
        {
            try
            {
                this.OnInputRename();
            }
            catch (Exception exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 校验重命名是否合理
        /// 检查图层名称是否合法且不与现有图层重名
        /// </summary>
        /// <param name="inValue">新名称</param>
        /// <returns>校验结果信息，空字符串表示校验通过</returns>
        private string ValidateInputRename(string inValue)
        {
            try
            {
                // Starts empty. The name validator may fill it through its out parameter, and a
                // failed check returns that message unchanged.
                string result = string.Empty;

                if (UserTextInputValidator.IsValidShapeOrLayerEntityName(inValue, LanguageResource.Entity_Layer, out result))
                {
                    // The duplicate check runs only after the basic name check passes. Keeping the
                    // current name is allowed: with layers "A" and "B", renaming "A" to "B" fails,
                    // but entering "A" for "A" passes because this layer's own name equals the
                    // input.
                    if (((Shape2DTreeVM)this.Parent).Layers.Any(aLayer =>
                    aLayer.Layer.LayerName.IsEqual(inValue, false) &&
                    this.Layer.LayerName.IsEqual(inValue, false) == false))
                    {
                        // The error message is built from a localized format string with the
                        // entered name placed into it.
                        result = string.Format(
                                       System.Globalization.CultureInfo.CurrentCulture,
                                       LanguageResource.ErroMsg_LayerNameAlreadyExist,
                                       inValue);
                    }
                }
                
                return result;
            }
            catch (Exception exception)
            {
                throw;
            }
        }
    }
}
