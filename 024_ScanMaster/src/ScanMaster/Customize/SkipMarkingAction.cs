/*
 * Turns the canvas selection of lines and quarter circles into a new group that carries
 * skip-marking properties. The canvas calls Initialize with its receiver. Initialize filters the
 * selection into _selectedShapes, asks about locked layers and shows the skip-marking dialog, and
 * then PerformSkipMarking builds the shape list. That list is either in selection order or in the
 * order the path optimizer returns, with polylines split into line segments.
 * CheckForNonCoLinearShapes can reject the list, and then the canvas is left unchanged. Initialize
 * finishes with OnComplete unless it throws, and Escape and Terminate also raise ActionCompleted,
 * each with different result arguments.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using A;
using ScanMaster.Data.Util;
using ScanMasterDesigner.Framework.Extensions;

namespace ScanMaster.Customize
{
    /// <summary>
    /// Skip marking action.
    /// </summary>
    public class SkipMarkingAction : Ixtador.Forms.Cad.IAction
    {
        /// <summary>
        /// Canvas receiver set by Initialize. KeyDown with Escape and Terminate dereference it, so
        /// they rely on Initialize having run first.
        /// </summary>
        Ixtador.Forms.Cad.IActionReceiver _receiver;
        /// <summary>
        /// Filtered selection that is built by GetJsonMarkedSelectedShapes and reused across calls.
        /// It feeds the locked-layer check and PerformSkipMarking, and it is the list deleted when
        /// originals are not kept.
        /// </summary>
        IList<Ixtador.Framework.Shapes.IxtadorShape> _selectedShapes;
        ApplicationHost _host;
        /// <summary>
        /// Backing delegate for ActionCompleted. It changes only through the atomic add/remove
        /// accessors and is invoked by OnComplete, KeyDown and Terminate.
        /// </summary>
        EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> _completeHandler;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="host">ScanMaster instance.</param>
        internal SkipMarkingAction(ApplicationHost host)
        {
            _host = host;
            // The list is created once here and is cleared, not replaced, on each collection pass.
            _selectedShapes = new List<Ixtador.Framework.Shapes.IxtadorShape>();
        }

        #region Initialize Helper methods
        /// <summary>
        /// Collects the selected lines and quarter circles.
        /// </summary>
        void GetJsonMarkedSelectedShapes()
        {
            // Clearing first means a second Initialize starts from the current canvas selection
            // rather than adding to the previous one.
            _selectedShapes.Clear();
            for (int m = 0; (m < _receiver.SelectedShapes.Count); m++)
            {
                Ixtador.Framework.Shapes.IxtadorShape ixtadorShape = _receiver.SelectedShapes[m];
                // The shape flag is masked and compared with a threshold. Shapes failing this test
                // are left out whatever their type.
                if ((((int)ixtadorShape.ShapeFlag & ROK.A(76119)) <= ROK.A(76123)))
                {
                    // Only lines and quarter circles are kept, and every other shape type is
                    // dropped without notice. A selection of only other types leaves the list
                    // empty, and Initialize goes straight to OnComplete.
                    if (ixtadorShape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Line)
                    {
                        _selectedShapes.Add(ixtadorShape);
                    }
                    else if (ixtadorShape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.QCircle)
                    {
                        _selectedShapes.Add(ixtadorShape);
                    }
                }
            }
        }
        
        /// <summary>
        /// Check if locked layers involved for given shapes.
        /// </summary>
        /// <param name="lockedLayers">Return list of the locked layers.</param>
        /// <returns></returns>
        Boolean IsShapesInLockedLayers(IList<Ixtador.Framework.Shapes.IxtadorLayer> lockedLayers)
        {
            bool involvedLockedLayers = false;
            Ixtador.Framework.Shapes.ShapeDocument document = _receiver.Document;
            // One searcher built over the document serves every lookup in the loop.
            Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher searcher = new Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher(document);
            foreach (Ixtador.Framework.Shapes.IxtadorShape shape in _selectedShapes)
            {
                bool isLockedLayer = false;
                // A shape the searcher can't locate gets a null index and counts as not locked.
                Ixtador.Framework.Shapes.CompositeIndex index = searcher.FindShapeIndex(shape);
                if ((index != null))
                {
                    int layerIndex = index.LayerIndex;
                    // Only the Locked bit of the layer's flags decides the result; other bits are
                    // ignored.
                    if (((document.LayerList[layerIndex].LayerFlag & Ixtador.Framework.Shapes.LayerFlags.Locked) > 0))
                    {
                        isLockedLayer = true;
                        // A layer is added once for each selected shape on it, so two shapes on
                        // the same locked layer put that layer in the list twice.
                        lockedLayers.Add(document.LayerList[layerIndex]);
                    }
                }
                // The OR keeps the result true once any shape hits a locked layer, while the loop
                // still visits every shape so the list is complete.
                involvedLockedLayers = (involvedLockedLayers | isLockedLayer);
            }
            return involvedLockedLayers;
        }

        /// <summary>
        /// Invalidate the view and call the ActionCompleted on complete.
        /// </summary>
        void OnComplete()
        {
            // The view is redrawn before listeners are told the action is done.
            _receiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.All);
            if ((_completeHandler != null))
            {
                // The true argument is passed on every normal finish of Initialize, whether or not
                // shapes were actually added.
                _completeHandler(this, new Ixtador.Forms.Cad.ActionResultEventArgs(true));
            }
        }
        
        /// <summary>
        /// Check for shapes in nested graphics.
        /// </summary>
        /// <param name="selectedShapes">selected shapes.</param>
        /// <returns></returns>
        Boolean IsShapesSelected(IList<Ixtador.Framework.Shapes.IxtadorShape> selectedShapes)
        {
            bool shapesInGraphicsGroup = false;
            foreach (Ixtador.Framework.Shapes.IxtadorShape shape in selectedShapes)
            {
            }
            return shapesInGraphicsGroup;
        }
        #endregion

        #region IAction Members

        /// <summary>
        /// Triggered when the skip marking is completed.
        /// </summary>
        public event EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> ActionCompleted
        {
            // Lock-free add: read the current delegate, build a combined one, and publish it with
            // CompareExchange only if the field still holds the value read. If another thread
            // changed it meanwhile, the loop retries with the new value, so concurrent
            // subscriptions are not lost.
            add
            {
                EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> initialHandler;
                EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> assumedHandler;
                EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> excHandler;
                initialHandler = _completeHandler;
                do
                {
                    assumedHandler = initialHandler;
                    excHandler = ((EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>)(Delegate.Combine(assumedHandler, value)));
                    // CompareExchange returns the field's value from before the call, so equality
                    // with assumedHandler means the swap took place.
                    initialHandler = System.Threading.Interlocked.CompareExchange(ref _completeHandler, excHandler, assumedHandler);
                }
                while ((initialHandler != assumedHandler));
            }
            // Same retry pattern as add, using Delegate.Remove. Removing a handler that isn't
            // subscribed leaves the delegate unchanged.
            remove
            {
                EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> initialHandler_1;
                EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> assumedHandler_1;
                EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> excHandler_1;
                initialHandler_1 = _completeHandler;
                do
                {
                    assumedHandler_1 = initialHandler_1;
                    excHandler_1 = ((EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>)(Delegate.Remove(assumedHandler_1, value)));
                    initialHandler_1 = System.Threading.Interlocked.CompareExchange(ref _completeHandler, excHandler_1, assumedHandler_1);
                }
                while ((initialHandler_1 != assumedHandler_1));
            }
        }

        /// <summary>
        /// To draw mouse graphics on screen .
        /// </summary>
        /// <param name="graphics">IShapeDraw</param>
        public void Draw(Ixtador.Forms.Cad.IShapeDraw graphics)
        {
        }

        /// <summary>
        /// To add context menu item to value editor menu.
        /// </summary>
        /// <param name="menus">New menu items will be added in this menu list.</param>
        public void AppendToContextMenu(System.Collections.Generic.IList<Ixtador.Forms.Cad.ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// To initialize the action for the receiver canvas.
        /// </summary>
        /// <param name="actReceiver">IActionReceiver</param>
        public void Initialize(Ixtador.Forms.Cad.IActionReceiver actReceiver)
        {
            // Despite its name, this flag records whether the operation may continue after the
            // locked-layer prompt.
            bool isHandlerAlreadyAvail = false;
            List<Ixtador.Framework.Shapes.IxtadorLayer> lockedLayers = null;
            MessageBoxOptions ops = 0;
            ScanMaster.CadForms.SkipMarkingVM skipVM = null;
            Nullable<bool> result = null;
            Ixtador.Framework.Shapes.IxtadorGroup group = null;
            IList<Ixtador.Framework.Shapes.IxtadorShape> skipShapes = null;
            Ixtador.Framework.UndoRedo.ActionToken token = null;
            ScanMaster.Data.Shapes.SkipMarkingProperties skipProperty = null;
            if (actReceiver == null)
            {
                throw new ArgumentNullException(QOK.A(206892));
            }
            _receiver = actReceiver;
            // Collection must follow the assignment of _receiver, because it reads the receiver's
            // selected shapes.
            GetJsonMarkedSelectedShapes();
            // With no qualifying shapes nothing is shown or changed, and only OnComplete runs.
            if ((_selectedShapes.Count > 0))
            {
                isHandlerAlreadyAvail = true;
                lockedLayers = new List<Ixtador.Framework.Shapes.IxtadorLayer>();
                // The prompt appears only when some selected shape sits on a locked layer. Any
                // answer other than Yes cancels the operation.
                if (IsShapesInLockedLayers(lockedLayers))
                {
                    String caption = Resources.PathOptimizationAction_ShapesInLockedLayers;
                    // Right-to-left UI cultures get RTL reading and right alignment for the
                    // message box; other cultures get no options.
                    ops = (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0);
                    if ((MessageBox.Show(caption, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, ops) != DialogResult.Yes))
                    {
                        isHandlerAlreadyAvail = false;
                    }
                }

                if (isHandlerAlreadyAvail)
                {
                    if (IsShapesSelected(_selectedShapes))
                    {
                        DialogResult shapeErrorRes = MessageBoxUtil.ShowWarning(Resources.ErrorMsg_SkipOperation_NotSupportedSelectedShapes, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        // The dialog factory is asked for a dialog by type, and the result is cast
                        // to the skip-marking view model. That model backs the WPF view and, after
                        // confirmation, supplies the path-optimization flag, the start position
                        // and the keep-originals choice.
                        skipVM = ((ScanMaster.CadForms.SkipMarkingVM)(_receiver.CanvasDialogFactory.CreateDialog(((Ixtador.Forms.Cad.CanvasDialogType)(ROK.A(76211))))));
                        result = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog(new ScanMaster.CadForms.SkipMarkingView(skipVM));
                        // Only a confirmed dialog goes on to build shapes. A false result falls
                        // through to OnComplete with no canvas change.
                        if (result.Value)
                        {
                            // The group is created before PerformSkipMarking runs, but it is
                            // filled and added only when that method returns a list.
                            group = ((Ixtador.Framework.Shapes.IxtadorGroup)(Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Group)));
                            skipShapes = PerformSkipMarking(skipVM.IsPathOptimizeEnabled, skipVM.StartPositionType);
                            if ((skipShapes != null))
                            {
                                // The undo token is issued before the first canvas change and
                                // returned after the last. Adding the group, deleting originals
                                // and reselecting all happen while it is held.
                                token = _receiver.UndoRedoStack.IssueNewToken(_receiver.CanvasId, Resources.SkipMarkingAction_SkipMarking);
                                // The group receives the result of CreateDeepClone rather than the
                                // list itself. With optimization off, that list holds the very
                                // shapes that may be deleted just below.
                                group.AddShapes(Ixtador.Framework.Util.ShapeUtil.CreateDeepClone(skipShapes));
                                group.SetName(QOK.A(210737));
                                skipProperty = new ScanMaster.Data.Shapes.SkipMarkingProperties();
                                group.SetSkipMarkingProperty(skipProperty);
                                _receiver.AddNewShapes(((Ixtador.Framework.Shapes.IxtadorShape)(group)));
                                // Originals are removed only when the user chose not to keep them,
                                // and by this point the group is already on the canvas.
                                if (!skipVM.KeepOriginalShapes)
                                {
                                    _receiver.DeleteShapes(_selectedShapes);
                                }

                                // The selection is replaced by the new group alone.
                                _receiver.ClearSelectedShapes();
                                _receiver.AddToSelectedShapes(((Ixtador.Framework.Shapes.IxtadorShape)(group)));
                                _receiver.UndoRedoStack.ReturnToken(token);
                            }
                        }
                    }
                }
            }

            // Runs on every path through Initialize that doesn't throw, including cancel and empty
            // selection. So listeners hear of completion once per Initialize call.
            OnComplete();
        }

        /// <summary>
        /// To process key down event.
        /// </summary>
        /// <param name="keyEventArgs">CanvasKeyEventArgs</param>
        public void KeyDown(Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs)
        {
            if ((keyEventArgs == null))
            {
                throw new ArgumentNullException(QOK.A(207260));
            }

            // Escape invalidates the view and raises ActionCompleted with default result
            // arguments, unlike OnComplete, which passes true. Other keys are ignored and left
            // unhandled.
            if ((keyEventArgs.KeyCode == System.Windows.Input.Key.Escape))
            {
                keyEventArgs.Handled = true;
                _receiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.All);
                if ((_completeHandler != null))
                {
                    _completeHandler(this, new Ixtador.Forms.Cad.ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// To process key up event.
        /// </summary>
        /// <param name="keyEventArgs">CanvasKeyEventArgs</param>
        public void KeyUp(Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// To process mouse down event.
        /// </summary>
        /// <param name="mouseEventArgs">CanvasMouseEventArgs </param>
        public void MouseDown(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            // Every mouse press is marked handled and nothing else is done with it.
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// To process mouse move event.
        /// </summary>
        /// <param name="mouseEventArgs">CanvasMouseEventArgs</param>
        public void MouseMove(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// To process mouse up event.
        /// </summary>
        /// <param name="mouseEventArgs">CanvasMouseEventArgs </param>
        public void MouseUp(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// To process mouse wheel event.
        /// </summary>
        /// <param name="mouseEventArgs">CanvasMouseEventArgs </param>
        public void MouseWheel(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// To terminate the current action.
        /// </summary>
        public void Terminate()
        {
            // Listeners are notified before the view is invalidated, the reverse of the order in
            // OnComplete.
            if ((_completeHandler != null))
            {
                _completeHandler(this, new Ixtador.Forms.Cad.ActionResultEventArgs(ROK.A(76283) != 0, ROK.A(76287) != 0));
            }

            _receiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.All);
        }

        #endregion

        #region Helper methods
        /// <summary>
        /// Check test for Endpoint distance.
        /// </summary>
        /// <param name="lineA">Line A.</param>
        /// <param name="lineB">Line B.</param>
        /// <param name="distance">tolerance factor.</param>
        /// <returns>Status.</returns>
        private static bool DistanceTest(Ixtador.Framework.Shapes.IxtadorLine lineA, Ixtador.Framework.Shapes.IxtadorLine lineB, Single distance)
        {
            // Measures from the end of lineA to the start of lineB. True means the gap is larger
            // than the tolerance, so the two lines are not joined end to start.
            Ixtador.Framework.Shapes.IxtadorPoint point = new Ixtador.Framework.Shapes.IxtadorPoint(lineA.EndPoint.X, lineA.EndPoint.Y);
            return (point.DistanceTo(lineB.StartPoint.X, lineB.StartPoint.Y) > distance);
        }

        /// <summary>
        /// Check the points whether it is co-linear or not.
        /// </summary>
        /// <param name="lineA">Line A.</param>
        /// <param name="lineB">Line B.</param>
        /// <param name="distance">tolarance factor.</param>
        /// <returns>Status.</returns>
        private static bool IsCoLinear(Ixtador.Framework.Shapes.IxtadorLine lineA, Ixtador.Framework.Shapes.IxtadorLine lineB, Single distance)
        {
            float x1, y1, x2, y2, x3, y3;
            bool result;

            x1 = lineA.StartPoint.X;
            y1 = lineA.StartPoint.Y;
            x2 = lineA.EndPoint.X;
            y2 = lineA.EndPoint.Y;
            x3 = lineB.StartPoint.X;
            y3 = lineB.StartPoint.Y;

            // Checks lineB's start against lineA first. lineB's end is checked only if that
            // passes, so both ends must lie within tolerance.
            result = IsCoLinear(x1, y1, x2, y2, x3, y3, distance);

            if (result)
            {
                x3 = lineB.EndPoint.X;
                y3 = lineB.EndPoint.Y;

                result = IsCoLinear(x1, y1, x2, y2, x3, y3, distance);
            }

            return result;
        }

        /// <summary> 
        /// To check if the points (x1, y1), (x2, y2) and (x3, y3) are co-linear. 
        /// </summary> 
        /// <param name="x1">x-coordinate of point 1</param> 
        /// <param name="y1">y-coordinate of point 1</param> 
        /// <param name="x2">x-coordinate of point 2</param> 
        /// <param name="y2">y-coordinate of point 2</param> 
        /// <param name="x3">x-coordinate of point 3</param> 
        /// <param name="y3">y-coordinate of point 3</param> 
        /// <param name="distance">tolerance for the comparison</param> 
        /// <returns>true if they are co-linear, else false.</returns> 
        private static bool IsCoLinear(float x1, float y1, float x2, float y2, float x3, float y3, float distance)
        {
            // The numerator is twice the signed area of the triangle formed by the three points,
            // and its absolute value, divided by a fixed divisor, is compared with the tolerance.
            // For (0,0), (2,0), (4,0) it is 0, so any positive tolerance passes; for (0,0), (2,0),
            // (2,2) it is 0*(0-2)+2*(2-0)+2*(0-0) = 4.
            return (Math.Abs((x1 * (y2 - y3) + x2 * (y3 - y1) + x3 * (y1 - y2)) / ROK.esw(76295)) < distance);
        }

        /// <summary>
        /// to prepare shapes for path optimization.
        /// </summary>
        /// <param name="shapes">selected shapes.</param>
        /// <returns>List.</returns>
        private List<Ixtador.Framework.Algorithms.PathOptimizerShapeDetail> PrepareShapesForPO(IList<Ixtador.Framework.Shapes.IxtadorShape> shapes)
        {
            List<Ixtador.Framework.Algorithms.PathOptimizerShapeDetail> poShapes = new List<Ixtador.Framework.Algorithms.PathOptimizerShapeDetail>();
            // One default Unit is passed to every quarter-circle endpoint query.
            Ixtador.Framework.Unit unit = new Ixtador.Framework.Unit();

            foreach (Ixtador.Framework.Shapes.IxtadorShape shape in shapes)
            {
                if ((shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Line))
                {
                    Ixtador.Framework.Shapes.IxtadorLine line = shape as Ixtador.Framework.Shapes.IxtadorLine;
                    // A line contributes its own start and end points to the optimizer input.
                    poShapes.Add(new Ixtador.Framework.Algorithms.PathOptimizerShapeDetail(shape, line.StartPoint, line.EndPoint, ROK.A(76315) != 0));
                }
                else if ((shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.QCircle))
                {
                    Ixtador.Framework.Shapes.IxtadorPoint startPoint = new Ixtador.Framework.Shapes.IxtadorPoint();
                    Ixtador.Framework.Shapes.IxtadorPoint endPoint = new Ixtador.Framework.Shapes.IxtadorPoint();
                    // A quarter circle whose start and end points can't be obtained is left out of
                    // the optimizer input, so it can't appear in an optimized result.
                    if (shape.GetQCircleStartEndPoints(unit, startPoint, endPoint))
                    {
                        poShapes.Add(new Ixtador.Framework.Algorithms.PathOptimizerShapeDetail(shape, startPoint, endPoint, ROK.A(76323) != 0));
                    }
                }
            }
            return poShapes;
        }

        /// <summary>
        /// To check whether selected lines are co-linear or not.
        /// </summary>
        /// <param name="skipShapes">Selected shapes.</param>
        /// <returns>Status.</returns>
        private bool CheckForNonCoLinearShapes(List<Ixtador.Framework.Shapes.IxtadorShape> skipShapes)
        {
            // Starts true, so a list too short to pass the count check is accepted unchanged.
            bool result = true;
            if ((skipShapes.Count > ROK.A(76331)))
            {
                // The first shape must convert to a line. If it doesn't, false is returned with no
                // message, PerformSkipMarking returns null and Initialize adds nothing.
                Ixtador.Framework.Shapes.IxtadorLine origRefLine = skipShapes[0].AsLine();
                if ((origRefLine == null))
                {
                    result = false;
                }

                if (result)
                {
                    // Each shape is compared with the one just before it, not with the first
                    // shape.
                    for (int indx = 1; (indx < skipShapes.Count); indx++)
                    {
                        Ixtador.Framework.Shapes.IxtadorLine refLine = skipShapes[indx].ToLine();
                        // The co-linearity check applies only where the previous line's end is
                        // farther than the tolerance from this line's start. Pairs joined end to
                        // start pass without it, and a shape that yields no line is skipped.
                        if ((origRefLine != null) && (refLine != null) && DistanceTest(origRefLine, refLine, ROK.esw(76347)))
                        {
                            if (!(IsCoLinear(origRefLine, refLine, ROK.esw(76351))))
                            {
                                // The first failing pair shows a single warning and stops the
                                // loop.
                                DialogResult invLinesAnsRes = MessageBoxUtil.ShowWarning(Resources.ErrorMsg_SkipOperation_NonColinearLinesFound, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                                result = false;
                                break;
                            }
                        }

                        // The reference moves on to the current shape through AsLine. If that
                        // yields null, the null check above skips the next comparison.
                        origRefLine = skipShapes[indx].AsLine();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// To Prepare the skipped shapes.
        /// </summary>
        /// <param name="isPathOptimized">The flag for path optimization.</param>
        /// <param name="referenceType">The start position mode.</param>
        /// <returns>List of ixtador shapes.</returns>
        private IList<Ixtador.Framework.Shapes.IxtadorShape> PerformSkipMarking(bool isPathOptimized, Ixtador.Framework.Shapes.ReferencePositionStyle referenceType)
        {
            List<Ixtador.Framework.Shapes.IxtadorShape> skipShapes = null;
            List<Ixtador.Framework.Algorithms.PathOptimizerShapeDetail> poShapes = null;
            Ixtador.Framework.Shapes.IxtadorRectangle bndryShape = null;
            Ixtador.Framework.Shapes.IxtadorRectangle refRectangle = null;
            Ixtador.Framework.Algorithms.SortDirection sortOrder = 0;
            Ixtador.Framework.Shapes.IxtadorPoint refPoint = null;
            IList<Ixtador.Framework.Algorithms.PathOptimizerShapeDetail> optimzedPath = null;

            skipShapes = new List<Ixtador.Framework.Shapes.IxtadorShape>();

            #region OuterWhile Loop
            // With optimization on, the output order comes from the path optimizer; with it off,
            // the selection order is kept.
            if (isPathOptimized)
            {
                poShapes = PrepareShapesForPO(_selectedShapes);
                bndryShape = new Ixtador.Framework.Shapes.IxtadorRectangle();
                refRectangle = new Ixtador.Framework.Shapes.IxtadorRectangle();
                // Boundary fills refRectangle with the bounds of the selection. If it returns
                // false, no shapes are added in this branch and the optimizer isn't called.
                if (Ixtador.Framework.Util.ShapeUtil.Boundary(_selectedShapes, refRectangle))
                {
                    sortOrder = (Ixtador.Framework.Algorithms.SortDirection)(ROK.A(76371));
                    // The start point comes from the bounding rectangle, the sort direction and
                    // the start position style chosen in the dialog. The optimizer then orders the
                    // prepared shapes starting from that point.
                    refPoint = Ixtador.Framework.Util.ShapeUtil.CalculateStartLocation(refRectangle, ROK.esw(76375), sortOrder, referenceType, bndryShape);
                    optimzedPath = Ixtador.Framework.Algorithms.PathOptimizer.FindClosestPath(poShapes, ROK.esw(76379), sortOrder, refPoint);

                    #region InnerWhile Loop
                    for (int index = 0; (index < optimzedPath.Count); index++)
                    {
                        Ixtador.Framework.Shapes.IxtadorShape poShape = optimzedPath[index].Shape;
                        // Shapes the optimizer marks as reversed are added in their reverted form
                        // rather than as prepared.
                        if (optimzedPath[index].ShapeReversed)
                        {
                            poShape = poShape.Revert();
                        }

                        #region Polyline
                        // Polylines are split into one line per pair of consecutive vertices, so
                        // vertices A, B, C yield lines A-B and B-C. A polyline with fewer than two
                        // vertices adds nothing.
                        if ((poShape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline))
                        {
                            Ixtador.Framework.Shapes.IxtadorPolyline polyline = poShape as Ixtador.Framework.Shapes.IxtadorPolyline;
                            if (polyline.Vertices.Count > 1)
                            {
                                Ixtador.Framework.Shapes.IxtadorPoint lastPoint = polyline.Vertices[0];
                                for (int jIndx = 1; (jIndx < polyline.Vertices.Count); jIndx++)
                                {
                                    Ixtador.Framework.Shapes.IxtadorPoint vertex = polyline.Vertices[jIndx];
                                    Ixtador.Framework.Shapes.IxtadorLine lSegment = ((Ixtador.Framework.Shapes.IxtadorLine)(Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Line)));
                                    lSegment.StartPoint.Copy(lastPoint);
                                    lSegment.EndPoint.Copy(vertex);
                                    skipShapes.Add(lSegment);
                                    // Carrying the vertex forward makes each segment start where
                                    // the previous one ended.
                                    lastPoint = vertex;
                                }
                            }
                        }
                        #endregion
                        else
                        {
                            skipShapes.Add(poShape);
                        }
                    }
                    #endregion
                }
            }
            else
            {
                // Without optimization the selected shapes themselves are added, in selection
                // order.
                foreach (Ixtador.Framework.Shapes.IxtadorShape shape in _selectedShapes)
                {
                    skipShapes.Add(shape);
                }
            }
            #endregion

            // A failed check turns the whole result into null, which Initialize treats as nothing
            // to add.
            if (!(CheckForNonCoLinearShapes(skipShapes)))
            {
                skipShapes = null;
            }

            return skipShapes;
        }
        #endregion
    }
}
