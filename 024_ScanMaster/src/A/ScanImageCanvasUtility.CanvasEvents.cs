/*
 * Handles events raised by the shape canvas and its context menus in a scan image editor, and
 * keeps the shape tree, property page, laser properties panel, jump path overlay and ribbon zoom
 * in step with the canvas. The shape added, deleted, selected and document-changed handlers share
 * the isHandlingCanvasEvent field: each returns at once while it is set, and each assigns it
 * before and after its work, so panel updates that raise further canvas events are not handled
 * again. Adding shapes runs a fixed chain that settles extenders, flags, laser properties and
 * colour before the shape tree learns of the shapes. Image menu actions group their raster edits
 * under one undo token. Every method passes its exception and local state to a QPK method and
 * rethrows.
 */
using ScanMaster.Designer.Framework;
namespace A;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Windows;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster;
using ScanMaster.CadForms;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.LILO;
using ScanMaster.Data.Project;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ShapeTree;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.License;

internal sealed partial class ScanImageCanvasUtility : PropertyStoreViewModelBase, IDisposable, IShape2DPropertyPageService, IMultiSelectShapeTreeService, IMultiSelectShapeTreeSupportive
{
  /// <summary>
  /// Handles the OnIxtadorShapeCanvasMouseMove event of the control.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="evnt">The <see cref="T:System.Windows.Forms.MouseEventArgs" /> instance containing the event data.</param>
  private void OnCanvasMouseMove(object sender, System.Windows.Forms.MouseEventArgs evnt)
  {
    try
    {
      // Only raises change notifications for CanvasCursorX and CanvasCursorY, so views bound to
      // them re-read the cursor position; no coordinates are computed here.
      base.RaisePropertyChanged(() => CanvasCursorX);
      base.RaisePropertyChanged(() => CanvasCursorY);
    }
    catch (Exception ex)
    {
      // The exception is handed, with the handler's arguments, to QPK.B and then rethrown with a
      // bare throw, which keeps its original stack trace; every method below ends the same way.
      QPK.B(ex, this, sender, evnt);
      throw;
    }
  }

  /// <summary>
  /// Handles the OnIxtadorDrawingObjectsDeleted event of the control.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="evnt">The <see cref="T:Ixtador.Forms.Cad.ShapeEventArgs" /> instance containing the event data.</param>
  private void OnCanvasShapesDeleted(object sender, ShapeEventArgs evnt)
  {
    try
    {
      // Guard field shared with the added, selected and document-changed handlers: while it is
      // set, this event is ignored, so tree and panel updates that raise canvas events do not run
      // this work a second time.
      if (isHandlingCanvasEvent)
      {
        return;
      }
      // Assigned here before the updates and again after the last one, the same pattern the other
      // three guarded handlers use.
      isHandlingCanvasEvent = ROK.A(19279) != 0;
      // The deleted shapes' serialization states are updated first, then the tree removes them,
      // pasted-shape bookkeeping runs, the jump overlay is rebuilt, and the laser panel is pointed
      // at the canvas's current layer rather than at the shapes just removed.
      UpdateSerializationStates(evnt.Shapes);
      editorPanels.Shape2DTreeVM.OnDeleteShapes(evnt.Shapes);
      UpdatePastedShapeVariables(evnt);
      jumpPathOverlay.RequestRebuild();
      editorPanels.LaserPropertiesVM.SelectLayer(Canvas.CurrentLayer);
      isHandlingCanvasEvent = ROK.A(19283) != 0;
    }
    catch (Exception ex)
    {
      QPK.B(ex, this, sender, evnt);
      throw;
    }
  }

  /// <summary>
  /// Handles the OnIxtadorShapeCanvasViewportChanged event of the control.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="evnt">The <see cref="T:Ixtador.Forms.Cad.ViewportChangeEventArgs" /> instance containing the event data.</param>
  private void OnCanvasViewportChanged(object sender, ViewportChangeEventArgs evnt)
  {
    try
    {
      // A pan or zoom of the canvas only refreshes the ribbon zoom display; the viewport is not
      // changed back from here.
      UpdateRibbonZoom();
    }
    catch (Exception ex)
    {
      QPK.B(ex, this, sender, evnt);
      throw;
    }
  }

  /// <summary>
  /// Handles the OnIxtadorShapeCanvasKeyDown event of the control.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="evnt">The <see cref="T:System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
  private void OnCanvasKeyDown(object sender, System.Windows.Forms.KeyEventArgs evnt)
  {
    try
    {
    }
    catch (Exception ex)
    {
      QPK.B(ex, this, sender, evnt);
      throw;
    }
  }

  /// <summary>
  /// Handles the Ixtador shape canvas OnIxtadorShapesOnSelectionChanged event.
  /// </summary>
  /// <param name="sender">The sender.</param>
  /// <param name="evnt">The evnt.</param>
  private void OnCanvasShapesSelected(object sender, ShapeEventArgs evnt)
  {
    try
    {
      if (isHandlingCanvasEvent)
      {
        return;
      }
      isHandlingCanvasEvent = ROK.A(19287) != 0;
      // The property page, laser panel and tree selection read Canvas.SelectedShapes, the whole
      // current selection, while SetShapePropertyChange receives only evnt.Shapes, the shapes
      // named by this event. Commands are invalidated last, after every panel has seen the new
      // selection.
      UpdateShapePropertyPage();
      editorPanels.LaserPropertiesVM.SelectShapes(Canvas.SelectedShapes);
      editorPanels.Shape2DTreeVM.SetShapePropertyChange(evnt.Shapes);
      editorPanels.Shape2DTreeVM.SetSelectedShapes(Canvas.SelectedShapes);
      jumpPathOverlay.RequestRebuild();
      editorPanels.InvalidateCommands();
      isHandlingCanvasEvent = ROK.A(19291) != 0;
    }
    catch (Exception ex)
    {
      QPK.B(ex, this, sender, evnt);
      throw;
    }
  }

  /// <summary>
  /// Runs this chain for shapes added to the canvas: serialization states, pasted-shape variables,
  /// default extenders, layer flags, then laser properties and colour. The shape tree is told about
  /// the shapes only after all of these, so it sees their final colour and properties.
  /// </summary>
  private void OnCanvasShapesAdded(object sender, ShapeEventArgs evnt)
  {
    try
    {
      if (isHandlingCanvasEvent)
      {
        return;
      }
      isHandlingCanvasEvent = ROK.A(19295) != 0;
      UpdateSerializationStates(evnt.Shapes);
      UpdatePastedShapeVariables(evnt);
      SetDefaultExtenders(evnt);
      CopyLayerFlagsToShapes(evnt);
      UpdateShapeLaserProperties(evnt);
      editorPanels.Shape2DTreeVM.OnAddShapes(evnt.Shapes);
      jumpPathOverlay.RequestRebuild();
      isHandlingCanvasEvent = ROK.A(19299) != 0;
    }
    catch (Exception ex)
    {
      QPK.B(ex, this, sender, evnt);
      throw;
    }
  }

  /// <summary>
  /// Rebuilds the whole shape tree instead of applying only the event's shapes, then calls
  /// SelectImage, all inside the shared guard.
  /// </summary>
  private void OnCanvasShapeDocumentChanged(object sender, ShapeEventArgs evnt)
  {
    try
    {
      if (isHandlingCanvasEvent)
      {
        return;
      }
      isHandlingCanvasEvent = ROK.A(19303) != 0;
      editorPanels.Shape2DTreeVM.UpdateShapeTree();
      SelectImage();
      isHandlingCanvasEvent = ROK.A(19307) != 0;
    }
    catch (Exception ex)
    {
      QPK.B(ex, this, sender, evnt);
      throw;
    }
  }

  /// <summary>
  /// Shapes the canvas ixtador shape on double click.
  /// </summary>
  private void OnCanvasShapePropertyEditDialogRequested(object sender, ShapeEventArgs evnt)
  {
    try
    {
      ShowShapeEditDialog();
    }
    catch (Exception ex)
    {
      QPK.B(ex, this, sender, evnt);
      throw;
    }
  }

  /// <summary>
  /// Recalculates the LILO data and sets the lead in out extender.
  /// </summary>
  /// <param name="shape">The shape.</param>
  /// <param name="offData">The off data.</param>
  private static void RecalculateLeadInOut(IxtadorShape shape, List<ShapeOffsetHolder> offData)
  {
    // Locals are declared before the try so the catch can pass them to QPK.E even when a step
    // fails midway; the longer methods below follow the same pattern.
    LILOProperties liloProperties = default(LILOProperties);
    LILOProperties clonedProperties = default(LILOProperties);
    try
    {
      liloProperties = ShapeExtenderExtensions.GetLILOProperties(shape);
      // A shape with no LILO properties is left untouched; one with them either gets a computed
      // lead stored on its extender or has that extender property removed.
      if (liloProperties != null)
      {
        // A lead is built only when UserInputData is set and ShapeType matches one of two values
        // whose matching cast follows, with Closed true; && short-circuits, so each cast runs only
        // after its type check. An open shape, or one without user input, has the lead property
        // unregistered.
        if (liloProperties.UserInputData != null && (((int)shape.ShapeType == ROK.A(19311) && ((IxtadorPolyline)shape).Closed) || ((int)shape.ShapeType == ROK.A(19315) && ((IxtadorPath)shape).Closed)))
        {
          // The lead is built on a clone, so the user-entered properties returned by ShapeExtenderExtensions.GetLILOProperties are
          // left unchanged when CreateLeadInOut fills in the computed data.
          clonedProperties = (LILOProperties)liloProperties.Clone();
          LeadInOutUtil.CreateLeadInOut(shape, clonedProperties, offData);
          // The computed clone is stored under the same QOK.A(84401) key that the else branch
          // unregisters.
          shape.Extender.SetProperty(QOK.A(84401), clonedProperties);
        }
        else
        {
          shape.Extender.UnregisterProperty(QOK.A(84401));
        }
      }
    }
    catch (Exception ex)
    {
      QPK.E(ex, shape, offData, liloProperties, clonedProperties);
      throw;
    }
  }

  /// <summary>
  /// Updates the shape property page.
  /// </summary>
  private void UpdateShapePropertyPage()
  {
    try
    {
      // Passes the canvas's whole selection, not an event's shape list, so the page follows the
      // selection rather than the last changed shapes.
      editorPanels.PropertyPage.SetShapeList(Canvas.SelectedShapes);
    }
    catch (Exception ex)
    {
      QPK.A(ex, this);
      throw;
    }
  }

  /// <summary>
  /// Determines whether [is laser property equal variable] [the specified laser property].
  /// </summary>
  /// <param name="laserProperty">The laser property.</param>
  /// <returns>
  ///   <c>true</c> if [is laser property equal variable] [the specified laser property]; otherwise, <c>false</c>.
  /// </returns>
  private bool IsLaserPropertyEqualVariable(LaserProperties laserProperty)
  {
    try
    {
      // The first return is reached only when LaserVariables holds VariableName and that
      // variable's stored properties compare equal through AreEqualLaserProperties; otherwise the
      // second return is used. ContainsKey is checked first, so a name absent from the project
      // never reaches the indexer.
      if (projectServices.ScanProject.LaserVariables.ContainsKey(laserProperty.VariableName) && ((LaserPropertyBase)projectServices.ScanProject.LaserVariables[laserProperty.VariableName].LaserProperties).AreEqualLaserProperties((LaserPropertyBase)laserProperty))
      {
        return ROK.A(19319) != 0;
      }
      return ROK.A(19323) != 0;
    }
    catch (Exception ex)
    {
      QPK.D(ex, this, laserProperty);
      throw;
    }
  }

  /// <summary>
  /// Updates the shape laser properties.
  /// </summary>
  /// <param name="instanceArgs">The instance args.</param>
  private void UpdateShapeLaserProperties(ShapeEventArgs instanceArgs)
  {
    ShapeCompositeIndexSearcher searcher = default(ShapeCompositeIndexSearcher);
    IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
    IxtadorShape shape = default(IxtadorShape);
    LaserProperties shapeProperties = default(LaserProperties);
    LaserVariable variable = default(LaserVariable);
    Color color = default(Color);
    LaserProperties parentProperties = default(LaserProperties);
    CompositeIndex shapeIndex = default(CompositeIndex);
    IxtadorLayer layer = default(IxtadorLayer);
    LaserProperties inheritedProperties = default(LaserProperties);
    LaserProperties variableProperties = default(LaserProperties);
    LaserVariable inheritedVariable = default(LaserVariable);
    LaserProperties imageProperties = default(LaserProperties);
    try
    {
      // The searcher over the scan image's shape document maps a shape to its CompositeIndex, from
      // which the layer index is read below.
      searcher = new ShapeCompositeIndexSearcher(editorPanels.ScanImageVM.ScanImage.ShapeDocument);
      enumerator = instanceArgs.Shapes.GetEnumerator();
      try
      {
        while (enumerator.MoveNext())
        {
          shape = enumerator.Current;
          // Each shape is first reset to black; only a shape linked to a known laser variable is
          // recoloured, with that variable's R, G and B, so the variable colour's alpha is not
          // carried over.
          shape.Color = IxtadorColor.Black;
          // Two cases: the shape carries its own laser properties, or it has none and inherits
          // them from its layer or the scan image.
          if (LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape) != null)
          {
            shapeProperties = shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
            if (!string.IsNullOrEmpty(shapeProperties.VariableName))
            {
              // A shape whose own properties name a variable missing from the project keeps the
              // black colour.
              if (projectServices.ScanProject.LaserVariables.ContainsKey(shapeProperties.VariableName))
              {
                variable = projectServices.ScanProject.LaserVariables[shapeProperties.VariableName];
                color = variable.Color;
                shape.Color = IxtadorColor.FromRgb(color.R, color.G, color.B);
              }
            }
            else
            {
              // Own properties without a variable name are compared with the parent's: the layer's
              // when the layer has them registered and non-null, else the scan image's. When equal
              // they are unregistered, so the shape inherits the same values instead of holding a
              // copy.
              parentProperties = null;
              shapeIndex = searcher.FindShapeIndex(shape);
              // A shape the searcher cannot place, giving a null index, keeps its own properties
              // unchanged.
              if (shapeIndex != null)
              {
                layer = Canvas.Document.LayerList[shapeIndex.LayerIndex];
                if (layer != null && layer.Extender != null && layer.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName) && layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName) != null)
                {
                  parentProperties = layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
                }
                else
                {
                  parentProperties = editorPanels.ScanImageVM.ScanImage.LaserProperties;
                }
                if (((LaserPropertyBase)parentProperties).AreEqualLaserProperties((LaserPropertyBase)shapeProperties))
                {
                  shape.Extender.UnregisterProperty(LaserProperties.LaserPropertiesPropertyName);
                }
              }
            }
          }
          else
          {
            // Inherited properties are resolved through the searcher with the scan image's
            // properties as fallback; if they name an active project variable, properties built
            // from that variable replace them before the colour test.
            inheritedProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape, searcher, editorPanels.ScanImageVM.ScanImage.LaserProperties, editorPanels.ScanImageVM.ScanImage.ShapeDocument);
            variableProperties = GetActiveVariableProperties(inheritedProperties);
            if (variableProperties != null)
            {
              inheritedProperties = variableProperties;
            }
            // The shape is recoloured only when a variable name is set and
            // IsLaserPropertyEqualVariable takes its matching branch; the indexer that follows
            // relies on that method having found the name in LaserVariables.
            if (!string.IsNullOrEmpty(inheritedProperties.VariableName) && IsLaserPropertyEqualVariable(inheritedProperties))
            {
              inheritedVariable = projectServices.ScanProject.LaserVariables[inheritedProperties.VariableName];
              color = inheritedVariable.Color;
              shape.Color = IxtadorColor.FromRgb(color.R, color.G, color.B);
            }
          }
          // Runs after both branches, so a shape of this ShapeType whose own properties were just
          // unregistered above gets them back here. The inherited properties are cloned, so later
          // edits to the layer or image object do not reach this shape's copy.
          if ((int)shape.ShapeType == ROK.A(19327) && LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape) == null)
          {
            imageProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape, searcher, editorPanels.ScanImageVM.ScanImage.LaserProperties, editorPanels.ScanImageVM.ScanImage.ShapeDocument);
            LaserPropertiesUtilityFunctions.SetShapeLaserProperties(shape, (LaserProperties)imageProperties.Clone());
          }
        }
      }
      finally
      {
        // The explicit enumerator with Dispose in finally behaves like a foreach loop; it is kept
        // as a local so the catch can report it.
        if (enumerator != null)
        {
          enumerator.Dispose();
        }
      }
    }
    catch (Exception ex)
    {
      QPK.A(ex, new object[] { this, instanceArgs, searcher, enumerator, shape, shapeProperties, variable, color, parentProperties, shapeIndex, layer, inheritedProperties, variableProperties, inheritedVariable, imageProperties });
      throw;
    }
  }

  /// <summary>
  /// Updates for ui layers.
  /// </summary>
  /// <param name="instanceArgs">The instance args.</param>
  private static void CopyLayerFlagsToShapes(ShapeEventArgs instanceArgs)
  {
    IxtadorLayer layer = default(IxtadorLayer);
    IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
    IxtadorShape shape = default(IxtadorShape);
    try
    {
      // instanceArgs.Layer must be non-null whenever the event carries shapes, because LayerFlag
      // is read inside the loop; with no shapes the layer is never dereferenced.
      layer = instanceArgs.Layer;
      enumerator = instanceArgs.Shapes.GetEnumerator();
      try
      {
        while (enumerator.MoveNext())
        {
          shape = enumerator.Current;
          // Two layer bits are copied to each shape in turn: when the layer's flag ANDed with a
          // mask exceeds a value, a bit is ORed into the shape's flag; otherwise the shape's flag
          // is ANDed with a second mask. Shape bits outside these masks are left as they were.
          if (((int)layer.LayerFlag & ROK.A(19395)) > ROK.A(19399))
          {
            shape.ShapeFlag = (IxtadorShapeFlags)((int)shape.ShapeFlag | ROK.A(19403));
          }
          else
          {
            shape.ShapeFlag = (IxtadorShapeFlags)((int)shape.ShapeFlag & ROK.A(19407));
          }
          // Same set-or-mask step for a second pair of masks, applied after the first, so the two
          // updates build on each other's result.
          if (((int)layer.LayerFlag & ROK.A(19411)) > ROK.A(19415))
          {
            shape.ShapeFlag = (IxtadorShapeFlags)((int)shape.ShapeFlag | ROK.A(19419));
          }
          else
          {
            shape.ShapeFlag = (IxtadorShapeFlags)((int)shape.ShapeFlag & ROK.A(19423));
          }
        }
      }
      finally
      {
        if (enumerator != null)
        {
          enumerator.Dispose();
        }
      }
    }
    catch (Exception ex)
    {
      QPK.E(ex, instanceArgs, layer, enumerator, shape);
      throw;
    }
  }

  /// <summary>
  /// Returns null for null input, an empty VariableName, a name absent from the project, or an
  /// inactive variable. Only an active variable yields new LaserProperties built from it, with the
  /// scan image view model passed as the ILaserVariableService.
  /// </summary>
  private LaserProperties GetActiveVariableProperties(LaserProperties laserProperties)
  {
    LaserVariable variable = default(LaserVariable);
    try
    {
      if (laserProperties != null)
      {
        if (!string.IsNullOrEmpty(laserProperties.VariableName) && projectServices.ScanProject.LaserVariables.ContainsKey(laserProperties.VariableName))
        {
          variable = projectServices.ScanProject.LaserVariables[laserProperties.VariableName];
          if (variable.Active)
          {
            return new LaserProperties(variable, (ILaserVariableService)editorPanels.ScanImageVM);
          }
        }
      }
      return null;
    }
    catch (Exception ex)
    {
      QPK.B(ex, this, laserProperties, variable);
      throw;
    }
  }

  /// <summary>
  /// Updates for logo view.
  /// </summary>
  private void UpdateLogoView()
  {
    try
    {
      // The HideLargeVectorImageContent preference chooses one of two LogoViewOptions values for
      // the canvas environment.
      if (!projectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.HideLargeVectorImageContent)
      {
        Canvas.Environment.LogoView = (LogoViewOptions)ROK.A(19427);
      }
      else
      {
        Canvas.Environment.LogoView = (LogoViewOptions)ROK.A(19431);
      }
    }
    catch (Exception ex)
    {
      QPK.A(ex, this);
      throw;
    }
  }

  /// <summary>
  /// Recalculates the default laser property extender for each shape of the event.
  /// </summary>
  /// <param name="instanceArgs">The instance args.</param>
  private void SetDefaultExtenders(ShapeEventArgs instanceArgs)
  {
    float segmentationError = default(float);
    IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
    try
    {
      // MaximumSegmentationError is held in the project's default unit and converted once, before
      // the loop, into the shape document's units, so every shape of the event receives the same
      // converted value.
      segmentationError = Unit.ConvertToUnits(projectServices.ScanProject.ProjectSettings.DefaultUnit, editorPanels.ScanImageVM.ScanImage.ShapeDocument.Units, projectServices.ScanProject.ProjectSettings.MaximumSegmentationError);
      enumerator = instanceArgs.Shapes.GetEnumerator();
      try
      {
        while (enumerator.MoveNext())
        {
          SetDefaultExtender(enumerator.Current, segmentationError);
        }
      }
      finally
      {
        if (enumerator != null)
        {
          enumerator.Dispose();
        }
      }
    }
    catch (Exception ex)
    {
      QPK.E(ex, this, instanceArgs, segmentationError, enumerator);
      throw;
    }
  }

  /// <summary>
  /// Sets the default extenders.
  /// </summary>
  /// <param name="shape">The shape.</param>
  /// <param name="segmentationError">The segmentation error.</param>
  private static void SetDefaultExtender(IxtadorShape shape, float segmentationError)
  {
    try
    {
      LaserPropertiesUtilityFunctions.SetDefaultExtenderProperties(shape, segmentationError);
    }
    catch (Exception ex)
    {
      QPK.D(ex, shape, segmentationError);
      throw;
    }
  }

  /// <summary>
  /// Zooms the view by.
  /// </summary>
  /// <param name="zoomText">The zoom text.</param>
  internal void ZoomTo(string zoomText)
  {
    try
    {
      // Instance overload that supplies this editor's host canvas and project services to the
      // static overload.
      ZoomTo(zoomText, hostCanvas, projectServices);
    }
    catch (Exception ex)
    {
      QPK.D(ex, this, zoomText);
      throw;
    }
  }

  /// <summary>
  /// Zooms the view by.
  /// </summary>
  /// <param name="zoomText">The zoom text.</param>
  /// <param name="canvas">The canvas.</param>
  /// <param name="viewModel">The view model.</param>
  internal static void ZoomTo(string zoomText, ICanvas canvas, IScanProjectContext viewModel)
  {
    float zoom = default(float);
    bool parsed = default(bool);
    float min = default(float);
    float max = default(float);
    string format = default(string);
    try
    {
      // zoom and parsed get initial values first; for null or empty text, parsed keeps its initial
      // value, which alone then decides which branch below runs.
      zoom = ROK.esw(19435);
      parsed = ROK.A(19439) != 0;
      if (!string.IsNullOrEmpty(zoomText))
      {
        // float.TryParse here uses the current culture. If it fails and the character at a fixed
        // offset from the end matches a ROK value, a shortened substring is parsed again instead.
        parsed = float.TryParse(zoomText, out zoom);
        if (!parsed && zoomText[zoomText.Length - ROK.A(19443)] == ROK.A(19447))
        {
          parsed = float.TryParse(zoomText.Substring(ROK.A(19451), zoomText.Length - ROK.A(19455)), out zoom);
        }
      }
      if (parsed)
      {
        // Clamps into the canvas's zoom range, applying Min with max before Max with min. With min
        // 1 and max 400, an entry of 900 becomes 400 and 0.2 becomes 1; if min ever exceeded max,
        // min would win.
        min = canvas.Environment.MinimumZoomFactor;
        max = canvas.Environment.MaximumZoomFactor;
        zoom = Math.Min(zoom, max);
        zoom = Math.Max(zoom, min);
        format = GetZoomFormat(zoom);
        // Round-trips the value through a string in the format from GetZoomFormat, using the
        // invariant culture both ways so the decimal separator matches, which rounds zoom to that
        // format's precision.
        zoom = float.Parse(zoom.ToString(format, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        // The viewport keeps its origin and takes the rounded value divided by a ROK.esw constant
        // as its scale.
        canvas.UpdateViewport(canvas.ViewOriginX, canvas.ViewOriginY, zoom / ROK.esw(19459));
        UpdateRibbonZoom(viewModel, canvas);
      }
      else
      {
        // Both branches refresh the ribbon, so text that fails to parse still ends in a ribbon
        // update without touching the viewport.
        UpdateRibbonZoom(viewModel, canvas);
      }
    }
    catch (Exception ex)
    {
      QPK.G(ex, zoomText, canvas, viewModel, zoom, parsed, min, max, format);
      throw;
    }
  }

  private static string GetZoomFormat(float zoom)
  {
    try
    {
      // Chooses one of three format strings from two thresholds tested in order: a value above the
      // first gets the first format, one above only the second gets the second, and any other
      // value gets the third.
      if (zoom > ROK.esw(19463))
      {
        return QOK.A(157738);
      }
      if (zoom > ROK.esw(19467))
      {
        return QOK.A(157743);
      }
      return QOK.A(157748);
    }
    catch (Exception ex)
    {
      QPK.A(ex, zoom);
      throw;
    }
  }

  /// <summary>
  /// Gsis the shape canvas handle context menu item selected.
  /// </summary>
  /// <param name="sender">The sender.</param>
  /// <param name="evnt">The evnt.</param>
  private void OnContextMenuItemSelected(object sender, EventArgs evnt)
  {
    ContextMenuItemInfo menuItem = default(ContextMenuItemInfo);
    ScanImageEditorCommand jumpsAction = default(ScanImageEditorCommand);
    try
    {
      // sender is cast with as and dereferenced without a null check, so this handler expects a
      // ContextMenuItemInfo sender whose Tag is not null.
      menuItem = sender as ContextMenuItemInfo;
      // Cloning needs more selected shapes than a ROK value and a passing
      // FeatureManager.PopupLicense check; when the tag matches, the method returns whether or not
      // the operation started.
      if (menuItem.Tag.ToString() == ScanMasterDesignerMessage.UITagName_ScanImageEditor_CloningAction && Canvas.SelectedShapes.Count > ROK.A(19471))
      {
        if (FeatureManager.PopupLicense(FeatureMatrix.Marking.CanvasOperations.Clone))
        {
          Canvas.StartOperation((CanvasOperation)ROK.A(19475));
        }
        return;
      }
      string tagText = menuItem.Tag.ToString();
      // The jumps item is recognised by comparing the tag's text with one ScanImageEditorCommand's
      // name; ShowJumpsInsideShapes is then set from a comparison of its current value, the design
      // is refreshed and the overlay rebuilt.
      jumpsAction = (ScanImageEditorCommand)ROK.A(19479);
      if (tagText == jumpsAction.ToString())
      {
        editorPanels.ScanImageVM.ScanProjectVM.ShowJumpsInsideShapes = (editorPanels.ScanImageVM.ScanProjectVM.ShowJumpsInsideShapes ? 1 : 0) == ROK.A(19483);
        editorPanels.ScanImageVM.ScanProjectVM.RefreshDesign();
        jumpPathOverlay.RequestRebuild();
      }
      else if (menuItem.Tag is CanvasOperation && UWJ.far((CanvasOperation)menuItem.Tag))
      {
        // Other tags start a canvas operation only when UWJ.far returns true for the tag cast to
        // CanvasOperation.
        Canvas.StartOperation((CanvasOperation)menuItem.Tag);
      }
      else if (menuItem.Tag is ScanImageEditorCommand && UWJ.far((CanvasOperation)menuItem.Tag))
      {
        Canvas.StartOperation((CanvasOperation)menuItem.Tag);
      }
    }
    catch (Exception ex)
    {
      QPK.C(ex, this, sender, evnt, menuItem, jumpsAction);
      throw;
    }
  }

  private void UpdateJumpsMenuItem()
  {
    try
    {
      // Text and icon come from the resources named for the state opposite to the current
      // ShowJumpsInsideShapes value, so the item describes what selecting it would show.
      if (editorPanels.ScanImageVM.ScanProjectVM.ShowJumpsInsideShapes)
      {
        jumpsMenuItem.Text = MJJ.DynamicUIData_ScanImageEditor_MnuItemShowJumpsOutsideShapes;
        jumpsMenuItem.Image = QMJ.HideJumpsMenuButton;
      }
      else
      {
        jumpsMenuItem.Text = MJJ.DynamicUIData_ScanImageEditor_MnuItemShowJumpsInsideShapes;
        jumpsMenuItem.Image = QMJ.ShowJumpsMenuButton;
      }
    }
    catch (Exception ex)
    {
      QPK.A(ex, this);
      throw;
    }
  }

  private void OnDeleteMenuItemClick(object sender, EventArgs evnt)
  {
    try
    {
      Canvas.Delete();
    }
    catch (Exception ex)
    {
      QPK.B(ex, this, sender, evnt);
      throw;
    }
  }

  /// <summary>
  /// Fires when properties either need update or has been requested.
  /// </summary>
  /// <param name="sender">The sender.</param>
  /// <param name="evnt">The evnt.</param>
  private void OnImageMenuItemClick(object sender, EventArgs evnt)
  {
    // Every local is declared up front so the catch can report the whole state of whichever action
    // failed.
    ContextMenuItemInfo menuItem = default(ContextMenuItemInfo);
    List<IxtadorShape> changedShapes = default(List<IxtadorShape>);
    ActionToken actionToken = default(ActionToken);
    ScanImageEditorCommand imageAction = default(ScanImageEditorCommand);
    IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
    IxtadorImage image = default(IxtadorImage);
    ICommand command = default(ICommand);
    ImageContrastVM contrastViewModel = default(ImageContrastVM);
    ImageBrightnessVM brightnessViewModel = default(ImageBrightnessVM);
    ImageErrorDiffusionVM diffusionViewModel = default(ImageErrorDiffusionVM);
    ImageResolutionView resolutionView = default(ImageResolutionView);
    List<IxtadorImage> images = default(List<IxtadorImage>);
    ImageResizeViewModel resolutionViewModel = default(ImageResizeViewModel);
    ScanImageEditorCommand selectedAction = default(ScanImageEditorCommand);
    bool? dialogResult = default(bool?);
    IxtadorImage contrastImage = default(IxtadorImage);
    ICommand contrastCommand = default(ICommand);
    IxtadorImage brightnessImage = default(IxtadorImage);
    ICommand brightnessCommand = default(ICommand);
    IxtadorImage diffusionImage = default(IxtadorImage);
    ICommand diffusionCommand = default(ICommand);
    IxtadorShape shape = default(IxtadorShape);
    int? horizontalPixels = default(int?);
    int? verticalPixels = default(int?);
    float? pixels = default(float?);
    List<IxtadorImage>.Enumerator imageEnumerator = default(List<IxtadorImage>.Enumerator);
    IxtadorImage resizedImage = default(IxtadorImage);
    ICommand resizeCommand = default(ICommand);
    try
    {
      menuItem = sender as ContextMenuItemInfo;
      // Nothing happens unless ShapeSelectionChecks.E allows it for this canvas. Otherwise no undo token is issued.
      if (ShapeSelectionChecks.E(Canvas))
      {
        changedShapes = new List<IxtadorShape>();
        // One undo token covers the whole action, so every image changed by it is grouped; the
        // token is returned at the end only if some image changed, and disposed otherwise.
        actionToken = Canvas.UndoRedoStack.IssueNewToken(Canvas.CanvasId, EMJ.UndoRedoTokan_ScanImageEditor_ImagePropertyChange);
        imageAction = (ScanImageEditorCommand)menuItem.Tag;
        // The two quick actions with no dialog are applied to every selected shape, which are cast
        // to IxtadorImage. The menu is expected to offer them only for image selections.
        if ((int)imageAction == ROK.A(19487) || (int)imageAction == ROK.A(19491))
        {
          enumerator = Canvas.SelectedShapes.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              image = (IxtadorImage)enumerator.Current;
              // Each image's command is created before its raster is changed and handed to
              // AddImageCommand afterwards, together with the shared token and the changedShapes
              // list.
              command = CreateImageWithRasterChangeCommand(image);
              if ((int)imageAction == ROK.A(19495))
              {
                ImageRasterUtil.ConvertToGray(image);
              }
              else if ((int)imageAction == ROK.A(19499))
              {
                ImageRasterUtil.Negate(image);
              }
              AddImageCommand(image, actionToken, command, changedShapes);
            }
          }
          finally
          {
            if (enumerator != null)
            {
              enumerator.Dispose();
            }
          }
        }
        // The tag is matched again on its offset from a ROK base value: offsets 0, 1 and 2 open
        // the contrast, brightness and error diffusion dialogs, and any other value opens the
        // resolution dialog only when it equals one further ROK value.
        selectedAction = (ScanImageEditorCommand)menuItem.Tag;
        switch ((int)selectedAction - ROK.A(19503))
        {
          case 0:
          {
            ImageContrastView contrastView = new ImageContrastView();
            contrastViewModel = new ImageContrastVM(ROK.A(19511));
            contrastView.DataContext = contrastViewModel;
            // ShowDialog returns bool?; reading .Value throws InvalidOperationException if it is
            // null, and a false result leaves the switch with no image changed.
            dialogResult = WindowHelper.ShowDialog((Window)contrastView);
            if (!dialogResult.Value)
            {
              break;
            }
            enumerator = Canvas.SelectedShapes.GetEnumerator();
            try
            {
              while (enumerator.MoveNext())
              {
                contrastImage = (IxtadorImage)enumerator.Current;
                contrastCommand = CreateImageWithRasterChangeCommand(contrastImage);
                // The contrast value is read from the view model after the dialog closes, and the
                // same value is applied to each selected image.
                ImageRasterUtil.AdjustContrast(contrastImage, contrastViewModel.ContrastValue);
                AddImageCommand(contrastImage, actionToken, contrastCommand, changedShapes);
              }
            }
            finally
            {
              if (enumerator != null)
              {
                enumerator.Dispose();
              }
            }
            break;
          }
          case 1:
          {
            ImageBrightnessView brightnessView = new ImageBrightnessView();
            brightnessViewModel = new ImageBrightnessVM(ROK.A(19515));
            brightnessView.DataContext = brightnessViewModel;
            dialogResult = WindowHelper.ShowDialog((Window)brightnessView);
            if (!dialogResult.Value)
            {
              break;
            }
            enumerator = Canvas.SelectedShapes.GetEnumerator();
            try
            {
              while (enumerator.MoveNext())
              {
                brightnessImage = (IxtadorImage)enumerator.Current;
                brightnessCommand = CreateImageWithRasterChangeCommand(brightnessImage);
                ImageRasterUtil.AdjustBrightness(brightnessImage, brightnessViewModel.BrightnessValue);
                AddImageCommand(brightnessImage, actionToken, brightnessCommand, changedShapes);
              }
            }
            finally
            {
              if (enumerator != null)
              {
                enumerator.Dispose();
              }
            }
            break;
          }
          case 2:
          {
            ImageErrorDiffusionView diffusionView = new ImageErrorDiffusionView();
            diffusionViewModel = new ImageErrorDiffusionVM();
            diffusionView.DataContext = diffusionViewModel;
            dialogResult = WindowHelper.ShowDialog((Window)diffusionView);
            if (!dialogResult.Value)
            {
              break;
            }
            enumerator = Canvas.SelectedShapes.GetEnumerator();
            try
            {
              while (enumerator.MoveNext())
              {
                diffusionImage = (IxtadorImage)enumerator.Current;
                diffusionCommand = CreateImageWithRasterChangeCommand(diffusionImage);
                ImageRasterUtil.DiffuseToGrayLevels(diffusionImage, diffusionViewModel.DiffusionValue);
                AddImageCommand(diffusionImage, actionToken, diffusionCommand, changedShapes);
              }
            }
            finally
            {
              if (enumerator != null)
              {
                enumerator.Dispose();
              }
            }
            break;
          }
          default:
          {
            if ((int)selectedAction != ROK.A(19507))
            {
              break;
            }
            // Only shapes whose ShapeType equals one value are collected and cast to IxtadorImage;
            // the resize dialog and the loop below work only on this list.
            resolutionView = new ImageResolutionView();
            images = new List<IxtadorImage>();
            enumerator = Canvas.SelectedShapes.GetEnumerator();
            try
            {
              while (enumerator.MoveNext())
              {
                shape = enumerator.Current;
                if ((int)shape.ShapeType == ROK.A(19519))
                {
                  images.Add((IxtadorImage)shape);
                }
              }
            }
            finally
            {
              if (enumerator != null)
              {
                enumerator.Dispose();
              }
            }
            resolutionViewModel = new ImageResizeViewModel(images, Canvas.Document.Units);
            resolutionView.DataContext = resolutionViewModel;
            dialogResult = WindowHelper.ShowDialog((Window)resolutionView);
            if (dialogResult.Value)
            {
              horizontalPixels = null;
              verticalPixels = null;
              // Each optional pixel count is rounded to the nearest int; Math.Round rounds halves
              // to even, so 1023.5 becomes 1024 and 1022.5 becomes 1022.
              pixels = resolutionViewModel.HorizontalPixels;
              if (pixels.HasValue)
              {
                pixels = resolutionViewModel.HorizontalPixels;
                horizontalPixels = (int)Math.Round(pixels.Value);
              }
              pixels = resolutionViewModel.VerticalPixels;
              if (pixels.HasValue)
              {
                pixels = resolutionViewModel.VerticalPixels;
                verticalPixels = (int)Math.Round(pixels.Value);
              }
              // With neither count given, the switch is left and no image is resampled.
              if (!horizontalPixels.HasValue && !verticalPixels.HasValue)
              {
                break;
              }
              imageEnumerator = images.GetEnumerator();
              try
              {
                while (imageEnumerator.MoveNext())
                {
                  resizedImage = imageEnumerator.Current;
                  // An image is resampled only when a given count differs from its current width
                  // or height; && binds tighter than ||, so each count is compared only when
                  // present. Resample itself receives the DPI values and interpolation method, not
                  // the pixel counts.
                  if (horizontalPixels.HasValue && horizontalPixels.Value != resizedImage.ImageMagickImageData.Width || verticalPixels.HasValue && verticalPixels.Value != resizedImage.ImageMagickImageData.Height)
                  {
                    resizeCommand = CreateImageWithRasterChangeCommand(resizedImage);
                    ImageRasterUtil.Resample(resizedImage, resolutionViewModel.HorizontalDpi, resolutionViewModel.VerticalDpi, resolutionViewModel.InterpolationMethod, Canvas.Document.Units);
                    AddImageCommand(resizedImage, actionToken, resizeCommand, changedShapes);
                  }
                }
              }
              finally
              {
                imageEnumerator.Dispose();
              }
            }
            break;
          }
        }
        // Clearing the selection before selecting the changed images makes the second call a fresh
        // selection of exactly those images; the drawing is refreshed, panels are synced, the
        // token goes back to the undo stack and the project is marked dirty.
        if (changedShapes.Count > ROK.A(19523))
        {
          Canvas.SelectShapes(new List<IxtadorShape>());
          Canvas.SelectShapes(changedShapes);
          Canvas.UpdateDrawing();
          SyncPanelsWithSelection(Canvas.SelectedShapes, ROK.A(19527) != 0);
          Canvas.UndoRedoStack.ReturnToken(actionToken);
          editorPanels.ScanImageVM.ScanProjectServices.MarkProjectDirty();
        }
        else
        {
          // No image changed, whether a dialog was cancelled or no size differed, so the token
          // issued above is disposed instead of returned.
          Canvas.UndoRedoStack.DisposeToken(actionToken);
        }
      }
    }
    catch (Exception ex)
    {
      QPK.A(ex, new object[] { this, sender, evnt, menuItem, changedShapes, actionToken, imageAction, enumerator, image, command, contrastViewModel, brightnessViewModel, diffusionViewModel, resolutionView, images, resolutionViewModel, selectedAction, dialogResult, contrastImage, contrastCommand, brightnessImage, brightnessCommand, diffusionImage, diffusionCommand, shape, horizontalPixels, verticalPixels, pixels, imageEnumerator, resizedImage,
        resizeCommand });
      throw;
    }
  }
}
