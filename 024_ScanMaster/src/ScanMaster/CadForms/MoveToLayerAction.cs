/*
 * Moves the canvas's selected shapes onto another layer, either an existing one or a new one
 * created on the spot, as a single undoable step. Initialize is the only entry point with any work
 * in it. It fills a MoveToLayerVM with the document's layer names and a proposed "NEW_n" name,
 * then shows the dialog. If the dialog is accepted, it runs DoMoveToLayer, which may call
 * CreateNewLayer first. The action then signals completion straight away, since every mouse, key
 * and draw hook is empty.
 */
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.CadForms;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// 選択したシェイプを、新規（または既存）のレイヤに移送するためのアクションです。
    /// </summary>
    class MoveToLayerAction : IAction
    {
        /// <summary>
        /// Backing delegate for ActionCompleted. It is only changed through the compare-and-swap
        /// loops below.
        /// </summary>
        private EventHandler<ActionResultEventArgs> actionCompleted;
        private IActionReceiver actionReceiver;
        private A.IScanProjectContext vm;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="vm"></param>
        public MoveToLayerAction(A.IScanProjectContext vm)
        {
            this.vm = vm;
        }

        #region IAction メンバ
        /// <summary>
        /// Actionの処理が完了した時に呼ばれるイベントです。
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                EventHandler<ActionResultEventArgs> clone;
                EventHandler<ActionResultEventArgs> original;
                // Lock-free subscribe: combine into a new delegate and publish it only if the
                // field still holds the value just read; if another thread changed it in between,
                // CompareExchange returns a different value and the loop retries.
                do
                {
                    original = this.actionCompleted;
                    clone = (EventHandler<ActionResultEventArgs>)Delegate.Combine(original, value);
                } while (original != System.Threading.Interlocked.CompareExchange(ref this.actionCompleted, clone, original));
            }
            remove
            {
                EventHandler<ActionResultEventArgs> clone;
                EventHandler<ActionResultEventArgs> original;
                // Same retry loop as add, but removing the handler.
                do
                {
                    original = this.actionCompleted;
                    clone = (EventHandler<ActionResultEventArgs>)Delegate.Remove(original, value);
                } while (original != System.Threading.Interlocked.CompareExchange(ref this.actionCompleted, clone, original));
            }
        }

        /// <summary>
        /// 右クリック時に表示するコンテキストメニューに項目を追加したい場合、このメソッドを定義します。
        /// </summary>
        /// <param name="menus">コンテキストメニューの項目リストです。ここに新規で項目を追加すると、コンテキストメニューに追加した項目が表示されます。</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Actionが起動時に一度だけ呼ばれるメソッドです。
        /// </summary>
        /// <param name="actReceiver"></param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // The receiver supplies the document, selection, undo stack and view; every later step
            // dereferences it.
            if (actReceiver == null) { throw new ArgumentNullException(nameof(actReceiver)); }

            this.actionReceiver = actReceiver;

            MoveToLayerVM layerVM = new MoveToLayerVM();
            foreach (IxtadorLayer layer in this.actionReceiver.Document.LayerList)
            {
                layerVM.ExistingLayerList.Add(layer.LayerName);
            }
            // An empty document leaves SelectedLayerName unset.
            if (layerVM.ExistingLayerList.Count > 0)
            {
                layerVM.SelectedLayerName = layerVM.ExistingLayerList[0];
            }
            // The dialog opens with the existing-layer option off; DoMoveToLayer reads
            // NewLayerSelect and ExistingLayerSelect to decide which name to use.
            layerVM.ExistingLayerSelect = false;

            string newLayerName = this.GetDefaultNewLayerName();
            // GetDefaultNewLayerName returns string.Empty only if its list check fails, so
            // normally a name is pre-filled.
            if (newLayerName != string.Empty)
            {
                layerVM.EnteredTextValue = newLayerName;
            }
            layerVM.CanEnableCancelButton = false;

            bool? result = WindowHelper.ShowDialog(new MoveToLayerWindow(layerVM));
            if (result == true)
            {
                this.DoMoveToLayer(layerVM);
            }

            // Completion is raised whether the dialog was accepted or cancelled, so the action
            // ends after a single dialog.
            if (this.actionCompleted != null)
            {
                this.actionCompleted(this, new ActionResultEventArgs(false, true));
            }
        }

        /// <summary>
        /// 新しく作成するレイヤの初期レイヤ名を取得します。
        /// 採番ルールは、「NEW_」の後に数値が付くものとします。
        /// </summary>
        /// <returns></returns>
        private string GetDefaultNewLayerName()
        {
            string layerName = string.Empty;
            const string prefix = "NEW_";
            // Matches only names made of the prefix followed by one or more digits, e.g. "NEW_3"
            // but not "NEW_3a" or "new_3".
            Regex reg = new Regex(@"^" + prefix + @"\d" + @"+$");

            IEnumerable<IxtadorLayer> hits = this.actionReceiver.Document.LayerList.
                                                Where(x => reg.IsMatch(x.LayerName));
            // Ordering by length first, then by text, puts larger numbers last when there are no
            // leading zeros: "NEW_9" sorts before "NEW_10", where plain text order would put
            // "NEW_10" first.
            var list = from hit in hits
                       orderby hit.LayerName.Length, hit.LayerName
                       select hit;

            var newList = list.ToList();
            if (newList != null)
            {
                if (newList.Count > 0)
                {
                    // Takes the digits after the prefix from the last entry. For layers NEW_2 and
                    // NEW_10, "10" is parsed and the proposal is "NEW_11".
                    string num = newList[newList.Count - 1].LayerName.Substring(prefix.Length);
                    layerName = prefix + (int.Parse(num) + 1).ToString();
                }
                else
                {
                    // String concatenation with the int gives "NEW_1" when no layer matches yet.
                    layerName = prefix + 1;
                }
            }

            return layerName;
        }

        /// <summary>
        /// 指示されたレイヤを作成したり、選択したシェイプを移動したりする処理を行います。
        /// </summary>
        /// <param name="layerVM"></param>
        private void DoMoveToLayer(MoveToLayerVM layerVM)
        {
            int layerIndex = 0;
            IList<IxtadorShape> shapes = this.actionReceiver.SelectedShapes;
            // One token covers layer creation, deletions and additions, so a single undo reverts
            // the whole move.
            ActionToken actionToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, "レイヤに移動");

            string selLayerName = string.Empty;
            if (layerVM.NewLayerSelect)
            {
                IxtadorLayer layer = this.CreateNewLayer(layerVM.EnteredTextValue);
                if (layer != null)
                {
                    selLayerName = layer.LayerName;
                    this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, false);
                }
            }
            else if (layerVM.ExistingLayerSelect)
            {
                selLayerName = layerVM.SelectedLayerName;
            }

            // Nothing is moved if no option was chosen or no layer came back.
            if (selLayerName != string.Empty)
            {
                // The target is found by name, so the first layer with that name wins. If none
                // matches, layerIndex stays 0.
                for (int i = 0; i < this.actionReceiver.Document.LayerList.Count; i += 1)
                {
                    if (this.actionReceiver.Document.LayerList[i].LayerName == selLayerName)
                    {
                        layerIndex = i;
                        break;
                    }
                }

                List<IxtadorShape> baseShapes = new List<IxtadorShape>();
                // The move runs only for a target index above 0, so a target at position 0, or a
                // name not found, leaves the shapes where they are.
                if (layerIndex > 0)
                {
                    this.actionReceiver.ClearSelectedShapes();

                    foreach (IxtadorShape shape in shapes)
                    {
                        foreach (IxtadorLayer layer in this.actionReceiver.Document.LayerList)
                        {
                            // Only shapes present in some layer are moved. Each one is cloned
                            // before it is deleted, so the clone outlives the removal.
                            if (layer.ShapeList.Contains(shape))
                            {
                                baseShapes.Add(shape.Clone());
                                this.actionReceiver.DeleteShapes(shape);
                                break;
                            }
                        }
                    }

                    // IxtadorCanvasViewControl.SelectLayer()を直接呼び出して、DoShapeChangeLayerFlags()を実行しないようにすることで
                    // 複数回のUndo/REDOの必要をなくす。
                    ((ICanvas)(Canvas)this.actionReceiver).SelectLayer(this.actionReceiver.Document.LayerList[layerIndex]);
                    // The clones are added after the target layer has been selected, and are then
                    // re-selected so the moved shapes stay highlighted.
                    this.actionReceiver.AddNewShapes(baseShapes);
                    this.actionReceiver.AddToSelectedShapes(baseShapes);

                    this.actionReceiver.UndoRedoStack.ReturnToken(actionToken);
                    this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, false);
                }
            }
        }

        /// <summary>
        /// 指示された名前でレイヤを作成して返却します。
        /// </summary>
        /// <param name="layerName">作成するレイヤの名前</param>
        /// <returns>作成したレイヤ</returns>
        private IxtadorLayer CreateNewLayer(string layerName)
        {
            string newLayerName = layerName;

            IxtadorLayer newLayer = new IxtadorLayer();
            newLayer.LayerName = newLayerName;
            newLayer.LayerFlag = IxtadorLayerFlags.None;

            // Needs at least one existing layer. The new layer copies angle, flags, offsets,
            // colour and thickness from the first layer; the earlier None flag is overwritten
            // here.
            IxtadorLayer existingLayer = this.actionReceiver.Document.LayerList[0];
            newLayer.Angle = existingLayer.Angle;
            newLayer.LayerFlag = existingLayer.LayerFlag;
            newLayer.OffsetX = existingLayer.OffsetX;
            newLayer.OffsetY = existingLayer.OffsetY;
            newLayer.Color = existingLayer.Color;
            newLayer.Thickness = existingLayer.Thickness;

            // The layer is added by passing a one-layer ShapeDocument to AddNewShapes; the default
            // layer list is cleared first so only the new layer is added.
            ShapeDocument shapes = new ShapeDocument();
            shapes.LayerList.Clear();
            shapes.LayerList.Add(newLayer);
            this.actionReceiver.AddNewShapes(shapes);

            return newLayer;
        }

        /// <summary>
        /// Keyboard and mouse input are ignored, because all the work happens in Initialize.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// There is no state to release; the receiver and event subscribers stay referenced until
        /// the object is discarded.
        /// </summary>
        public void Terminate()
        {
        }

        /// <summary>
        /// The action draws nothing of its own on the canvas.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
        }
        #endregion
    }
}
