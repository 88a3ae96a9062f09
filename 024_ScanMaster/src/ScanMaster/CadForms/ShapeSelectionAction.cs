/*
 * Lets the user pick canvas shapes by type or by filter through a modal dialog, preview the
 * matches, and then write them into the receiver's selection. Initialize copies the current
 * selection, builds the list of shape type names present in the document, and shows the dialog.
 * Preview requests from the view model refill previewShapes, which Draw paints over the current
 * selection. On confirm the matches replace or extend the selection, and on cancel the saved copy
 * is restored. ActionCompleted is raised once Initialize finishes, whether or not the dialog was
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// Canvas action whose work happens inside Initialize while the modal dialog is open, so its
    /// keyboard and mouse handlers have nothing to do.
    /// </summary>
    internal class ShapeSelectionAction : IAction
    {
        #region Fields and Properties (5)

        /// <summary>
        /// Set in Initialize and used by every other step. Terminate and the selection helpers
        /// dereference it without a null check, so Initialize must run first.
        /// </summary>
        private IActionReceiver actionReceiver;
        /// <summary>
        /// Working set that the type-based selection reads. CollectCandidateShapes refills it, and
        /// SelectByFilter replaces the whole list object with the filter result.
        /// </summary>
        private IList<IxtadorShape> candidateShapes = new List<IxtadorShape>();
        private ShapeSelectionVM selectionViewModel;
        private ShapeSelectionFilter shapeFilter;
        /// <summary>
        /// Shapes that match the dialog's current settings. They are shown in Draw but are not
        /// selected until the dialog is confirmed.
        /// </summary>
        private List<IxtadorShape> previewShapes = new List<IxtadorShape>();

        #endregion Fields and Properties

        #region Events (1)

        /// <summary>
        /// Raised with (true, false) both at the end of Initialize and in Terminate.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        #endregion Events

        #region Methods (25)

        // Public Methods (11) 

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Paints the committed selection in red. It then switches to a 2-unit line and dark orange
        /// for the preview matches, so the preview style does not change how the selection is
        /// drawn. Nothing is drawn until Initialize has set the receiver.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            if (this.actionReceiver != null)
            {
                graphics.SetDrawingColor(IxtadorColor.Red);
                graphics.DrawShapes(this.actionReceiver.SelectedShapes);
                graphics.SetLineThickness(2f);
                graphics.SetDrawingColor(IxtadorColor.GetIxtadorColor(System.Drawing.Color.DarkOrange));
                graphics.DrawShapes(this.previewShapes);
                DrawImageBounds(graphics);
            }
        }

        /// <summary>
        /// Overlays a translucent fill (alpha 50 of 255) on each previewed image to show its
        /// rotated extent.
        /// </summary>
        private void DrawImageBounds(IShapeDraw graphics)
        {
            foreach (IxtadorShape ixtadorShape in this.previewShapes)
            {
                if (ixtadorShape.ShapeType == IxtadorShapeType.Image)
                {
                    IxtadorImage ixtadorImage = (IxtadorImage)ixtadorShape;
                    float imageAngle = ixtadorImage.ImageAngle;
                    // Works on a clone so the document's image keeps its angle. Rotating by the
                    // negative angle brings the clone to zero rotation, so Boundary returns the
                    // image's own unrotated rectangle.
                    IxtadorImage ixtadorImage2 = (IxtadorImage)ixtadorImage.Clone();
                    ixtadorImage2.Rotate(-imageAngle);
                    IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
                    ixtadorImage2.Boundary(ixtadorRectangle);
                    IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    // Builds the four corners counter-clockwise from the lower-left. For a
                    // rectangle at (0,0) of width 10 and height 4, the corners are (0,0), (10,0),
                    // (10,4), (0,4).
                    ixtadorPolyline.Vertices.Add(ixtadorRectangle.LowerLeftPoint);
                    ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X + ixtadorRectangle.Width, ixtadorRectangle.LowerLeftPoint.Y));
                    ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X + ixtadorRectangle.Width, ixtadorRectangle.LowerLeftPoint.Y + ixtadorRectangle.Height));
                    ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X, ixtadorRectangle.LowerLeftPoint.Y + ixtadorRectangle.Height));
                    // Turns the axis-aligned outline back by the image's angle so it lies over the
                    // rotated image. For an image at 30 degrees, the clone is measured at 0 and
                    // the outline is rotated back to 30.
                    ixtadorPolyline.Rotate(imageAngle);
                    graphics.SetDrawingColor(IxtadorColor.GetIxtadorColor(System.Drawing.Color.FromArgb(50, 20, 250, 250)));
                    graphics.FillPolygon(ixtadorPolyline);
                }
            }
        }

        /// <summary>
        /// Runs the whole selection session synchronously and throws ArgumentNullException when no
        /// receiver is given.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
                throw new ArgumentNullException("actReceiver");
            
            actionReceiver = actReceiver;
            // Copies the selection before anything changes it, so that Cancel can put the original
            // shapes back.
            List<IxtadorShape> list = new List<IxtadorShape>();

            foreach (IxtadorShape item in (IEnumerable<IxtadorShape>)actionReceiver.SelectedShapes)
                list.Add(item);

            shapeFilter = new ShapeSelectionFilter();
            List<string> list2 = GetAvailableShapeTypes();

            // An empty document yields no type names. In that case no dialog is shown and the
            // action simply completes.
            if (list2 != null && 0 < list2.Count)
            {
                selectionViewModel = new ShapeSelectionVM(list2);
                // Adding to the existing selection is turned on by default only when something is
                // already selected.
                if (actionReceiver.SelectedShapes != null && 0 < actionReceiver.SelectedShapes.Count)
                {
                    selectionViewModel.AddToExistingSelection = true;
                    selectionViewModel.EnableAddToExisting = true;
                    selectionViewModel.AnyExistingSelectionOnCanvas = true;
                }
                else
                {
                    selectionViewModel.AnyExistingSelectionOnCanvas = false;
                }
                // Subscribed before the window opens, so every preview request raised by the
                // dialog reaches OnPreviewRequested.
                selectionViewModel.PreviewRequested += new EventHandler(OnPreviewRequested);

                ShapeSelectionWindow window = new ShapeSelectionWindow(selectionViewModel);

                // The first preview always uses the type-based path and the view model's initial
                // settings, before the user changes anything.
                UpdatePreview();

                if (WindowHelper.ShowDialog(window).Value)
                {
                    // The dialog's mode decides the path: type-based selection first rebuilds its
                    // candidates, while filter selection searches the layer list directly.
                    if (selectionViewModel.ShapeTypeSelect)
                    {
                        CollectCandidateShapes();
                        SelectByShapeType();
                    }
                    else
                    {
                        SelectByFilter(selectionViewModel);
                    }

                    actionReceiver.InvalidateView(InvalidateViewLevels.Canvas);
                }
                else
                {
                    // On Cancel the selection is reset to the copy taken on entry, which discards
                    // nothing because previews never touch the selection.
                    actionReceiver.ClearSelectedShapes();
                    actionReceiver.AddToSelectedShapes(list);
                }
            }

            if (ActionCompleted != null)
                ActionCompleted(this, new ActionResultEventArgs(true, false));
        }

        /// <summary>
        /// Repeats the path Initialize will take on confirm, but writes only to previewShapes, so
        /// the real selection stays unchanged while the user experiments.
        /// </summary>
        private void OnPreviewRequested(object sender, EventArgs e)
        {
            if (this.selectionViewModel != null)
            {
                if (this.selectionViewModel.ShapeTypeSelect)
                {
                    CollectCandidateShapes();
                    PreviewByShapeType();
                }
                else
                {
                    PreviewByFilter(this.selectionViewModel);
                }

                if (this.actionReceiver != null)
                    this.actionReceiver.InvalidateView(InvalidateViewLevels.Canvas, true);
            }
        }

        /// <summary>
        /// Refreshes the type-based preview and asks the receiver to repaint the canvas so the new
        /// preview appears.
        /// </summary>
        private void UpdatePreview()
        {
            CollectCandidateShapes();
            PreviewByShapeType();

            if (this.actionReceiver != null)
                this.actionReceiver.InvalidateView(InvalidateViewLevels.Canvas, true);
        }

        /// <summary>
        /// Whatever shapeFilter.A returns for the document's layers becomes the new candidate list.
        /// An empty result leaves the selection as it was, even when "add to existing" is off.
        /// </summary>
        private void SelectByFilter(ShapeSelectionVM viewModel)
        {
            candidateShapes.Clear();
            candidateShapes = shapeFilter.A(viewModel, this.actionReceiver.Document.LayerList);
            if (0 < candidateShapes.Count)
            {
                // When adding, the matches are appended to the existing selection with no removal
                // of duplicates. Otherwise the selection is cleared first.
                if (viewModel.AddToExistingSelection)
                {
                    actionReceiver.AddToSelectedShapes(candidateShapes);
                    return;
                }

                actionReceiver.ClearSelectedShapes();
                actionReceiver.AddToSelectedShapes(candidateShapes);
            }
        }

        /// <summary>
        /// Replaces the preview list with the filter result. MatchingShapeCount is not updated on
        /// this path.
        /// </summary>
        private void PreviewByFilter(ShapeSelectionVM viewModel)
        {
            previewShapes.Clear();
            previewShapes = shapeFilter.A(viewModel, this.actionReceiver.Document.LayerList);
        }

        /// <summary>
        /// In "layer" mode the candidates are every shape on every layer. Any other mode restricts
        /// the candidates to the shapes already selected, which narrows that selection.
        /// </summary>
        private void CollectCandidateShapes()
        {
            candidateShapes.Clear();

            if (selectionViewModel.FilterSelectionType == "layer")
            { 
                foreach (IxtadorLayer ixtadorLayer in actionReceiver.Document.LayerList)
                {
                    foreach (IxtadorShape item in ixtadorLayer.ShapeList)
                    {
                        candidateShapes.Add(item);
                    }
                }
            }
            else
            {
                foreach (IxtadorShape item in actionReceiver.SelectedShapes)
                {
                    candidateShapes.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns only the names of shape types that occur in the document, so the dialog offers
        /// no empty choices. For example, a document holding two circles and a polyline yields
        /// "Polyline" and "Circle".
        /// </summary>
        private List<string> GetAvailableShapeTypes()
        {
            // Every known name starts as false. The document scan switches a name to true the
            // first time a matching shape is found, and later matches leave it true.
            Dictionary<string, bool> dictionary = new Dictionary<string, bool>();
            dictionary.Add("Polyline", false);
            dictionary.Add("Circle", false);
            dictionary.Add("Circle Arc", false);
            dictionary.Add("Text", false);
            dictionary.Add("Image", false);
            dictionary.Add("Open Polygon", false);
            dictionary.Add("Rotated Rectangle", false);
            dictionary.Add("Closed Polygon", false);
            dictionary.Add("File Reference", false);
            dictionary.Add("Ellipse", false);
            dictionary.Add("Block Reference", false);
            dictionary.Add("Data Matrix Barcode", false);
            dictionary.Add("Dimensions", false);
            dictionary.Add("Sketch Reference", false);
            dictionary.Add("Slot", false);
            dictionary.Add("Sphere", false);
            foreach (IxtadorLayer ixtadorLayer in actionReceiver.Document.LayerList)
            {
                foreach (IxtadorShape ixtadorShape in ixtadorLayer.ShapeList)
                {
                    string text = string.Empty;
                    IxtadorShapeType shapeType = ixtadorShape.ShapeType;
                    switch (shapeType)
                    {
                        case IxtadorShapeType.Polyline:
                            text = "Polyline";
                            break;
                        case IxtadorShapeType.Image:
                            text = "Image";
                            break;
                        // Arc shapes are split into several display names by the WBK checks,
                        // tested in order. The first check that succeeds decides the name, and
                        // "Rotated Rectangle" is the fallback.
                        case IxtadorShapeType.Arc:
                            if (WBK.A(ixtadorShape))
                            {
                                text = "Circle Arc";
                            }
                            else if (WBK.E(ixtadorShape))
                            {
                                text = "Text";
                            }
                            else if (WBK.G(ixtadorShape))
                            {
                                text = "Open Polygon";
                            }
                            else
                            {
                                text = "Rotated Rectangle";
                            }
                            break;
                        case IxtadorShapeType.Polygon:
                            text = "Closed Polygon";
                            break;
                        case IxtadorShapeType.Circle:
                            text = "Circle";
                            break;
                        case IxtadorShapeType.ScanFile:
                            text = "File Reference";
                            break;
                        case IxtadorShapeType.Ellipse:
                            text = "Ellipse";
                            break;
                        // Dimension shapes are likewise split into "Dimensions", "Slot" or the
                        // fallback "Block Reference".
                        case IxtadorShapeType.Dimension:
                            if (WBK.C(ixtadorShape))
                            {
                                text = "Dimensions";
                            }
                            else if (WBK.D(ixtadorShape))
                            {
                                text = "Slot";
                            }
                            else
                            {
                                text = "Block Reference";
                            }
                            break;
                        case IxtadorShapeType.Dmatrix:
                            text = "Data Matrix Barcode";
                            break;
                        case IxtadorShapeType.Sketch:
                            text = "Sketch Reference";
                            break;
                        case IxtadorShapeType.Sphere:
                            text = "Sphere";
                            break;
                    }
                    // Shape types with no case in the switch keep an empty name and are not
                    // counted.
                    if (!(text == string.Empty))
                    {
                        if (!dictionary[text])
                        {
                            dictionary[text] = true;
                        }
                    }
                }
            }

            List<string> list = new List<string>();
            foreach (KeyValuePair<string, bool> keyValuePair in dictionary)
            {
                if (keyValuePair.Value)
                {
                    list.Add(keyValuePair.Key);
                }
            }
            return list;
        }

        /// <summary>
        /// Commits the type-based matches. The last argument to the filter is false here, while the
        /// preview call passes true.
        /// </summary>
        private void SelectByShapeType()
        { 
            IxtadorShapeType ixtadorShapeType = GetShapeType(selectionViewModel.SelectedShape);
            IEnumerable<IxtadorShape> enumerable = shapeFilter.A(selectionViewModel, candidateShapes, ixtadorShapeType, false);

            // A null result from the filter leaves the selection untouched.
            if (enumerable != null)
            {
                List<IxtadorShape> list = new List<IxtadorShape>();

                foreach (IxtadorShape item in enumerable)
                {
                    list.Add(item);
                }

                if (selectionViewModel.AddToExistingSelection)
                {
                    List<IxtadorShape> list2 = new List<IxtadorShape>();

                    foreach (IxtadorShape item in actionReceiver.SelectedShapes)
                    {
                        list2.Add(item);
                    }

                    list2.AddRange(list);

                    // Merges the old selection and the new matches and removes duplicates by Id,
                    // keeping the first occurrence, so the existing entry wins. With {1, 2}
                    // selected and matches {2, 3}, the result is {1, 2, 3}.
                    IEnumerable<IxtadorShape> enumerable2 = from shape in list2 group shape by shape.Id into temp select temp.First();

                    List<IxtadorShape> list3 = new List<IxtadorShape>();

                    foreach (IxtadorShape item in enumerable2)
                    {
                        list3.Add(item);
                    }

                    actionReceiver.ClearSelectedShapes();
                    actionReceiver.AddToSelectedShapes(list3);
                }
                else
                {
                    actionReceiver.ClearSelectedShapes();
                    actionReceiver.AddToSelectedShapes(list);
                }
            }
        }

        /// <summary>
        /// Fills previewShapes from the current candidates and reports how many there are to the
        /// dialog through MatchingShapeCount.
        /// </summary>
        private void PreviewByShapeType()
        {
            IxtadorShapeType ixtadorShapeType = GetShapeType(selectionViewModel.SelectedShape);
            IEnumerable<IxtadorShape> source = shapeFilter.A(selectionViewModel, candidateShapes, ixtadorShapeType, true);

            // Clears the preview even when the filter returns null, so stale matches are not drawn
            // and the count drops to zero.
            previewShapes.Clear();
            if (source != null)
            {
                foreach (IxtadorShape item in source)
                {
                    previewShapes.Add(item);
                }
            }

            if (selectionViewModel != null)
            {
                if (previewShapes != null)
                {
                    selectionViewModel.MatchingShapeCount = previewShapes.Count;
                }
            }
        }

        /// <summary>
        /// Translates a dialog display name back to a shape type. A null or unknown name falls
        /// through to IxtadorShapeType.Any.
        /// </summary>
        private IxtadorShapeType GetShapeType(string shapeName)
        {
            IxtadorShapeType result = IxtadorShapeType.Any;
            string text = shapeName;

            if (text == "Circle")
            {
                result = IxtadorShapeType.Circle;
            }
            else if (text == "Circle Arc")
            {
                result = IxtadorShapeType.Arc;
            }
            else if (text == "Closed Polygon")
            {
                result = IxtadorShapeType.Polygon;
            }
            else if (text == "Data Matrix Barcode")
            {
                result = IxtadorShapeType.Dmatrix;
            }
            else if (text == "Dimensions")
            {
                result = IxtadorShapeType.Dimension;
            }
            else if (text == "Ellipse")
            {
                result = IxtadorShapeType.Ellipse;
            }
            else if (text == "Rotated Rectangle")
            {
                result = IxtadorShapeType.Composite;
            }
            else if (text == "Image")
            {
                result = IxtadorShapeType.Image;
            }
            else if (text == "Open Polygon")
            {
                result = IxtadorShapeType.Dynamic;
            }
            else if (text == "Block Reference")
            {
                result = IxtadorShapeType.Block;
            }
            else if (text == "File Reference")
            {
                result = IxtadorShapeType.ScanFile;
            }
            else if (text == "Sketch Reference")
            {
                result = IxtadorShapeType.Sketch;
            }
            else if (text == "Slot")
            {
                result = IxtadorShapeType.Slot;
            }
            else if (text == "Sphere")
            {
                result = IxtadorShapeType.Sphere;
            }
            else if (text == "Polyline")
            {
                result = IxtadorShapeType.Polyline;
            }
            else if (text == "Text")
            {
                result = IxtadorShapeType.Text;
            }
            return result;
        }

        /// <summary>
        /// Keyboard and mouse events are ignored, because all interaction goes through the modal
        /// dialog opened in Initialize.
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
        /// Raises completion again and repaints the canvas so the preview overlay is cleared. It
        /// needs the receiver from Initialize and throws NullReferenceException without it.
        /// </summary>
        public void Terminate()
        {
            if (this.ActionCompleted != null)
                this.ActionCompleted(this, new ActionResultEventArgs(true, false));

            actionReceiver.InvalidateView(InvalidateViewLevels.Canvas);
        }

        #endregion Methods
    }
}
