using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.CadForms;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.App.Canvas.Actions
{
    /// <summary>
    /// Canvas action that does all its work in Initialize: it gathers closed outlines from the
    /// selection, asks for a model and height, extrudes, and then completes itself at once.
    /// </summary>
    class ExtrudeAction : IAction
    {
        #region fields
        IActionReceiver _actReceiver;
        IScanProjectContext _scanOperationViewModelToUpdate;
        #endregion
        #region constructors
        public ExtrudeAction(IScanProjectContext scanOperationViewModelToUpdate)
        {
            _scanOperationViewModelToUpdate = scanOperationViewModelToUpdate;
        }
        #endregion
        #region Implementation of IAction

        /// <summary>
        /// Occurs when the action is completed.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Appends to context menu.
        /// </summary>
        /// <param name="menus">The menus.</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            
        }

        /// <summary>
        /// Draws the specified graphics.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        public void Draw(IShapeDraw graphics)
        {
            
        }

        /// <summary>
        /// Initializes the specified act receiver.
        /// </summary>
        /// <param name="actReceiver">The act receiver.</param>
        /// <exception cref="System.ArgumentNullException">actReceiver</exception>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            _actReceiver = actReceiver;

            if (_actReceiver.SelectedShapes.Count > 0)
            {
                var hasNonSupportedShape = false;
                // The selection is deep-cloned because the text, barcode and z handling below
                // change shapes in place; the canvas shapes stay untouched.
                var clonedShapes = Ixtador.Framework.Util.ShapeUtil.CreateDeepClone(_actReceiver.SelectedShapes);
                var allClosedPolylines = new List<PianoPolylines>();
                PianoPolylines pane = null;
                foreach (var shape in clonedShapes)
                {
                    if (shape.ShapeType == ShapeType.IxtadorPolyline)
                    {
                        pane = new PianoPolylines();
                        // Each polyline becomes its own group, so a selection of N polylines gives
                        // N extruded units.
                        pane.ExtrudeAsSingleUnit = false;
                        _PrepareExtrudeGroup(shape, pane, ref hasNonSupportedShape);
                        allClosedPolylines.Add(pane);
                    }
                    else
                    {
                        // The z value is worked out before branching, but only the barcode and
                        // exploded paths use it; text finds its own z.
                        var z = _GetZ(shape);

                        if ((shape.ShapeType == ShapeType.IxtadorPathText) || (shape.ShapeType == ShapeType.IxtadorText))
                        {
                            _PrepareExtrudeText(shape, allClosedPolylines, ref hasNonSupportedShape);
                        }
                        else if (_CanSaveHumanReadableText(shape))
                        {
                            _PrepareExtrudeBarcode((IxtadorBarcode)shape, z, allClosedPolylines);
                        }
                        else
                        {
                            //explode the shape to polylines
                            var explodeRet = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Freehand, true, z);
                            // An explode that yields nothing marks the shape as unsupported rather
                            // than failing silently.
                            if (explodeRet.ResultShapes.Count > 0)
                            {
                                foreach (var retShape in explodeRet.ResultShapes)
                                {
                                    if (retShape.ShapeType == ShapeType.IxtadorPolyline)
                                    {
                                        pane = new PianoPolylines();
                                        pane.ExtrudeAsSingleUnit = false;
                                        _PrepareExtrudeGroup(retShape, pane, ref hasNonSupportedShape);
                                        allClosedPolylines.Add(pane);
                                    }
                                    else
                                    {
                                        hasNonSupportedShape = true;
                                    }
                                }
                            }
                            else
                            {
                                hasNonSupportedShape = true;
                            }
                        }
                    }
                    
                }

                // The dialog opens only when at least one group was built; groups whose outlines
                // were all rejected still count here.
                if (allClosedPolylines.Count > 0)
                {
                    // Unsupported shapes give a warning, but the supported ones are still
                    // extruded.
                    if (hasNonSupportedShape)
                    {
                        MessageBoxUtil.ShowWarning(MJJ.ErrorMsg_ExtrudeAction_NotSupportedShapesFound);
                    }
                    var extrudeVM = (ExtrudeVM)_actReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.EXTRUDE);
                    extrudeVM.WE(_scanOperationViewModelToUpdate);
                    var res = WindowHelper.ShowDialog(new ExtrudeView(extrudeVM));

                    //user confirms to continue - update the 3D Editor 
                    if (res.Value == true)
                    {
                        // A confirmed dialog with no model chosen does nothing.
                        if(extrudeVM.SelectedModel != null)
                        {
                            var height = extrudeVM.ExtrudeHeight;
                            // First throws when no editor matches the selected model id, so the
                            // null check below never catches a missing match.
                            var activeEditor = _scanOperationViewModelToUpdate.ProjectEditorVM.Model3DVMCollection.First(x => x.Model3D.Id == extrudeVM.SelectedModel.Id);
                            if (activeEditor != null)
                            {
                                activeEditor.WE(allClosedPolylines, height);
                                _scanOperationViewModelToUpdate.ProjectEditorVM.ActiveEditor = activeEditor;
                            }
                        }
                    }
                }
                else
                {
                    var dResult = MessageBoxUtil.ShowWarning(MJJ.ErrorMsg_ExtrudeAction_AllSupportedShapesFound);
                }
            }

            // The cursor reset, ActionCompleted and redraw run on every path, including an empty
            // selection and a cancelled dialog.
            _actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);

            //Action completed.
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs());
            }
            _actReceiver.InvalidateView(InvalidateViewLevels.ShapeSelect);
        }

        /// <summary>
        /// Keys the down.
        /// </summary>
        /// <param name="keyEventArgs">The <see cref="CanvasKeyEventArgs" /> instance containing the event data.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // Escape only ends the action; nothing built in Initialize needs undoing.
            if (keyEventArgs.KeyCode == System.Windows.Input.Key.Escape)
            {
                _actReceiver.InvalidateView(InvalidateViewLevels.ShapeSelect);
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// Keys the up.
        /// </summary>
        /// <param name="keyEventArgs">The <see cref="CanvasKeyEventArgs" /> instance containing the event data.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            
        }

        /// <summary>
        /// Mouses the down.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // The mouse events are left unhandled so the canvas keeps its normal behaviour while
            // this action is active.
            mouseEventArgs.Handled = false;
        }

        /// <summary>
        /// Mouses the move.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            mouseEventArgs.Handled = false;
        }

        /// <summary>
        /// Mouses the up.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            mouseEventArgs.Handled = false;
        }

        /// <summary>
        /// Mouses the wheel.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            
        }

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        public void Terminate()
        {
            _actReceiver.InvalidateView(InvalidateViewLevels.ShapeSelect);
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs());
            }
        }

        #endregion

        #region helper methods
        /// <summary>
        /// Prepares the extrude text.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="shapes">The shapes.</param>
        /// <param name="nonSupportedShapeFound">set to <c>true</c> when a non supported shape is found.</param>
        private static void _PrepareExtrudeText(IxtadorShape shape, IList<PianoPolylines> shapes, ref bool nonSupportedShapeFound)
        {
            TextRenderResult result = null;

            // Text z defaults to 0 when the shape carries no external-height property; unlike
            // _GetZ, there is no size-based fallback.
            var z = 0f;
            if (shape.ShapeType == ShapeType.IxtadorText)
            {
                var text = (IxtadorText)shape;
                // Plain text takes its z from its location, while path text reads it from the
                // external-height property.
                z = text.Location.Z;
                result = TextUtil.GetAllTextData(text);
            }
            else if (shape.ShapeType == ShapeType.IxtadorPathText)
            {
                var text = (IxtadorPathText)shape;
                if (text.Extender != null && text.Extender.IsPropertyRegistered(ShapeExtPropKeys.ExtPropKeyExternalHeight))
                {
                    z = text.Extender.GetProperty<float>(ShapeExtPropKeys.ExtPropKeyExternalHeight);
                }
                result = TextUtil.GetAllTextData(text);
            }

            if (result != null)
            {
                foreach (var charShapes in result.CharacterData)
                {
                    // Each character becomes one group, so its outer outline and its holes stay
                    // together when extruded.
                    var char3DVM = new PianoPolylines();
                    char3DVM.ExtrudeAsSingleUnit = false;
                    foreach (var charShape in charShapes)
                    {
                        // Every vertex of a character outline is flattened to the text's z so the
                        // whole character sits on one plane before extrusion.
                        _SetZValue(charShape, z);
                        _PrepareExtrudeGroup(charShape, char3DVM, ref nonSupportedShapeFound);
                    }
                    shapes.Add(char3DVM);
                }//next i 
            }
        }//end method

        /// <summary>
        /// Sets the shape z value.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="z">The z.</param>
        private static void _SetZValue(IxtadorShape shape, float z)
        {
            // Only polylines get a z; other shapes pass through unchanged and are rejected later
            // by _PrepareExtrudeGroup.
            if (shape.ShapeType == ShapeType.IxtadorPolyline)
            {
                var pts = (IxtadorPolyline)shape;
                for (var i = 0; i < pts.Vertices.Count; i += 1)
                {
                    pts.Vertices[i].Z = z;
                }
            }
        }//end method

        /// <summary>
        /// Prepares the extrude group.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="group">The group.</param>
        /// <param name="nonSupportedShapeFound">set to <c>true</c> when the shape is not a closed polyline.</param>
        private static void _PrepareExtrudeGroup(IxtadorShape shape, PianoPolylines group, ref bool nonSupportedShapeFound)
        {
            if (shape.ShapeType == ShapeType.IxtadorPolyline)
            {
                var polyline = (IxtadorPolyline)shape;
                // A polyline is accepted only if it has three or more vertices and is closed;
                // anything else just raises the flag and is left out of the group.
                if (polyline.Vertices.Count > 2)
                {
                    if (polyline.Closed)
                    {
                        group.SomeMethod(polyline);
                        return;
                    }
                }
                nonSupportedShapeFound = true;
            }
            else
            {
                nonSupportedShapeFound = true;
            }
        }//end method

        /// <summary>
        /// Gets the Z.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns>System.Single.</returns>
        private static float _GetZ(IxtadorShape shape)
        {
            // The external-height property is used first; if it is missing or 0, a value is taken
            // from the shape's size.
            var z = 0f;
            if (shape.Extender != null)
            {
                if (shape.Extender.IsPropertyRegistered(ShapeExtPropKeys.ExtPropKeyExternalHeight))
                {
                    z = shape.Extender.GetProperty<float>(ShapeExtPropKeys.ExtPropKeyExternalHeight);
                }
            }
            if (z == 0)
            {
                var rect = new IxtadorRectangle();
                if (shape.Boundary(rect))
                {
                    // One tenth of the bounding box diagonal. For example, a 30 x 40 box has
                    // diagonal 50, giving z = 5.
                    z = (float)Math.Sqrt(rect.Width * rect.Width + rect.Height * rect.Height) * 0.1f;
                    // A zero-size boundary falls back to 2. If Boundary fails, z stays 0.
                    z = (z == 0) ? 2 : z;
                }
            }
            return z;
        }

        /// <summary>
        /// Determines whether this instance [can save human readable text] the specified shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns><c>true</c> if this instance [can save human readable text] the specified shape; otherwise, <c>false</c>.</returns>
        private bool _CanSaveHumanReadableText(IxtadorShape shape)
        {
            // Only barcodes whose settings are LinearBarcodeSettings showing human readable text
            // qualify; other settings types do not.
            var flag = false;
            if (shape.ShapeType == ShapeType.IxtadorBarcode)
            {
                var barcodeSetting = ((IxtadorBarcode)shape).BarcodeSettings as LinearBarcodeSettings;
                if (barcodeSetting != null)
                {
                    if (barcodeSetting.HumanReadableTextData != null)
                    {
                        if (barcodeSetting.HumanReadableTextData.ShowHumanReadableText)
                        {
                            flag = true;
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Prepares the extrude barcode.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="z">The z.</param>
        /// <param name="shapes">The shapes.</param>
        private void _PrepareExtrudeBarcode(IxtadorBarcode shape, float z, IList<PianoPolylines> shapes)
        {
            //We have to explode the barcode without human readble text and insert the human readable text at the correct position 
            var linearSettings = (LinearBarcodeSettings)shape.BarcodeSettings;
            // The original orders are saved so they can be restored at the end, since the shape's
            // settings are changed in place below.
            var markingOrder = linearSettings.MarkingOrder;
            var humanReadableTextMarkingOrder = linearSettings.HumanReadableTextData.HumanReadableTextMarkingOrder;
            var allClosedPolyShapesCount = 0;
            var bNonSupportedShapeFound = false;

            //read settings
            if ((markingOrder != MarkingOrder.First) || (humanReadableTextMarkingOrder != MarkingOrder.First))
            {
                
                //set to MarkingOrder.First to have the text at the end
                linearSettings.MarkingOrder = MarkingOrder.First;
                linearSettings.HumanReadableTextData.HumanReadableTextMarkingOrder = MarkingOrder.First;
               
                //explode all the shapes including text
                var explodeRet = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Freehand, true, z);

                //hide the human readable text
                linearSettings.HumanReadableTextData.ShowHumanReadableText = false;

                //explode barcode only shapes
                var barcodeOnlyExplodeRet = ShapeExploder.ExplodeShapes(shape, ExplodeOption.Freehand, true, z);

                //restore the human readable text shapes
                linearSettings.HumanReadableTextData.ShowHumanReadableText = true;

                if(barcodeOnlyExplodeRet!= null)
                {
                    if (barcodeOnlyExplodeRet.ResultShapes != null)
                    {
                        allClosedPolyShapesCount = barcodeOnlyExplodeRet.ResultShapes.Count;
                    }
                }
                
                // The branch checks the saved original order, not the value forced to First above.
                if (humanReadableTextMarkingOrder != MarkingOrder.First)
                {
                    if ((explodeRet != null) && (barcodeOnlyExplodeRet != null))
                    {
                        if ((explodeRet.ResultShapes != null) && (barcodeOnlyExplodeRet != null) && (barcodeOnlyExplodeRet.ResultShapes != null))
                        {
                            //got the human readable text shapes
                            var humanReadableTextShapes = new List<IxtadorShape>();
                            // Shapes from the bar count to the end of the full result are taken as
                            // the human readable text. For example, with 20 bar shapes and 32 in
                            // total, indexes 20 to 31 are text.
                            for (var i = barcodeOnlyExplodeRet.ResultShapes.Count; i < explodeRet.ResultShapes.Count; i += 1)
                            {
                                humanReadableTextShapes.Add(explodeRet.ResultShapes[i]);
                            }//next i

                            //split to each character
                            var split = _SeqClosedPolylines(humanReadableTextShapes);

                            //now generate into 3D
                            foreach (var item in split)
                            {
                                var char3DVM = new PianoPolylines();
                                char3DVM.ExtrudeAsSingleUnit = false;
                                foreach (var item2 in item)
                                {
                                    _PrepareExtrudeGroup(item2, char3DVM, ref bNonSupportedShapeFound);
                                }
                                shapes.Add(char3DVM);
                            }
                        } 
                    }
                }//end if

                //now find all the closed polylines for barcode
                if (markingOrder != MarkingOrder.First)
                {
                    // Bar outlines are indexed from the full explode, which relies on the bars
                    // coming first in both explode results.
                    if (allClosedPolyShapesCount > 0)
                    {   
                        for (var i = 0; i < allClosedPolyShapesCount; i++)
                        {
                            var shapeLocal = explodeRet.ResultShapes[i];
                            if (shapeLocal.ShapeType == ShapeType.IxtadorPolyline)
                            {
                                var char3DVM = new PianoPolylines();
                                char3DVM.ExtrudeAsSingleUnit = false;

                                var barNonSupported = false;
                                _PrepareExtrudeGroup(shapeLocal, char3DVM, ref barNonSupported);

                                //a closed polylines ?
                                if (barNonSupported == false)
                                {
                                    shapes.Add(char3DVM);
                                }
                                else
                                {
                                    //keep it for the warning
                                    bNonSupportedShapeFound = true;
                                }
                            }
                            else
                            {
                                // A non-polyline bar sets the flag so the warning is shown.
                                bNonSupportedShapeFound = true;
                            }
                            
                        }//end for i
                    }
                }
    
                //not supported shape found?
                if ((bNonSupportedShapeFound == true) || (markingOrder == MarkingOrder.First) || (humanReadableTextMarkingOrder == MarkingOrder.First))
                {
                    var dResult = MessageBoxUtil.ShowWarning(MJJ.ErrorMsg_ExtrudeAction_NotSupportedShapesFound);
                }
                //restore the values
                linearSettings.MarkingOrder = markingOrder;
                linearSettings.HumanReadableTextData.HumanReadableTextMarkingOrder = humanReadableTextMarkingOrder;
            }
        }//end method

        /// <summary>
        /// Sequences the closed polylines.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <returns>System.Collections.Generic.List&lt;System.Collections.Generic.List&lt;Ixtador.Framework.Shapes.IxtadorShape&gt;&gt;.</returns>
        private List<List<IxtadorShape>> _SeqClosedPolylines(List<IxtadorShape> shapes)
        {
            // Shapes are grouped in sequence: each polyline takes the polylines after it for as
            // long as they lie inside it, then scanning resumes after the group. Every shape is
            // cast to IxtadorPolyline, and that cast throws for any other shape.
            var closedPolylinesList = new List<List<IxtadorShape>>();
            for (var i = 0; i < shapes.Count; i += 1)
            {
                var els = new List<IxtadorShape>();
                var poly1 = (IxtadorPolyline)shapes[i];
                els.Add(poly1);
                for (var j = i + 1; j < shapes.Count; j += 1)
                {
                    var poly2 = (IxtadorPolyline)shapes[j];
                    if (_IsPolylineInsidePolyline(poly1,poly2))
                    {
                        els.Add(poly2);
                    }
                    else
                    {
                        break;
                    }
                }
                //got something
                if (els.Count > 0)
                {
                    closedPolylinesList.Add(els);
                    i += (els.Count - 1);
                }
            }//next i
            return closedPolylinesList;
        }//end method

        /// <summary>
        /// Determines whether [is polyline inside polyline] [the specified poly outside].
        /// </summary>
        /// <param name="polyOutside">The poly outside.</param>
        /// <param name="polyInside">The poly inside.</param>
        /// <returns><c>true</c> if [is polyline inside polyline] [the specified poly outside]; otherwise, <c>false</c>.</returns>
        private bool _IsPolylineInsidePolyline(IxtadorPolyline polyOutside, IxtadorPolyline polyInside)
        {
            var inside = false;
            // One vertex on or inside the outer outline counts the whole polyline as inside; the
            // rest is not checked.
            for (var vx = 0; vx < polyInside.Vertices.Count; vx++ )
            {
                var pt = polyInside.Vertices[vx];
                if (polyOutside.WhereThePointIs(pt) != PointRelation.Outside)
                {
                    inside = true;
                    break;
                }
            }
            return inside;
        }//end method

        #endregion
    }
}
