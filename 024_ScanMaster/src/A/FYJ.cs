/*
 * Runs an interactive cutter compensation edit on the canvas selection: each selected shape is
 * cloned into backupShapes, the compensation dialog writes width, direction and extension style
 * onto those clones, and the offset outlines computed from them are drawn as a preview. Initialize
 * must run first; it also computes offsets for every document shape that already carries the
 * compensation property and keeps them in existingCompensatedShapes for drawing. Dialog events
 * route through UpdatePreview, which copies dialog values onto the clones and rebuilds
 * previewShapes and the masked shapes. Accepting a value either wraps plain shapes in new
 * CutterCompensatedShape objects or updates existing ones inside an undo token; Escape, Terminate,
 * dialog termination or closing end the action without touching the document. Most methods pass
 * the exception and their locals to a QPK helper and rethrow.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms.Cad;
using ScanMaster.CadForms;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework.Extensions;

#endregion

namespace A
{
  internal partial class FYJ : IAction
  {
    #region Event

    /// <summary>
    /// Raised when the action ends: with (false, false) from Initialize on an empty selection, with
    /// true after a value is entered, and with other argument sets on the cancel paths.
    /// </summary>
    public event EventHandler<ActionResultEventArgs> ActionCompleted;

    #endregion

    #region Private data

    /// <summary>
    /// Running is the first member, so actionState reads Running by default even before Initialize;
    /// Draw then depends on its selectedShapes null check.
    /// </summary>
    private enum ActionState
    {
      Running,
      Completed,
    }

    private IActionReceiver actionReceiver;
    /// <summary>
    /// Maps each selected shape to its working clone; dialog edits go only to the clone, so
    /// document shapes stay as they were until OnValueEntered.
    /// </summary>
    private Dictionary<IxtadorShape, IxtadorShape> backupShapes;
    private CutterCompensationVM cutterCompensationVM;
    private List<IxtadorShape> selectedShapes;
    private List<IxtadorShape> previewShapes;
    /// <summary>
    /// Outlines drawn for reference: offsets computed in Initialize for document shapes that
    /// already hold the compensation property, plus any selected CutterCompensatedShape itself.
    /// </summary>
    private List<IxtadorShape> existingCompensatedShapes;
    private ActionState actionState;
    /// <summary>
    /// Copied from the dialog; when true, selected shapes that yield more than one preview shape
    /// are masked and Draw skips the dashed outlines.
    /// </summary>
    private bool showCompensatedOutputOnly;
    private IScanProjectContext documentUI;
    /// <summary>
    /// Laser beam width from the project settings after unit scaling; used as the dialog default
    /// and as the width of every newly registered compensation property.
    /// </summary>
    private float defaultCutterCompensationWidth;
    /// <summary>
    /// While true, OnPreviewRequested ignores requests, so dialog values can be assigned in a batch
    /// without recomputing the preview for each one.
    /// </summary>
    private bool suppressPreview;

    #endregion

    #region IAction overrides

    /// <summary>
    /// Initialize this action.
    /// </summary>
    public void Initialize(IActionReceiver actReceiver)
    {
      List<IxtadorShape> generatedShapes = null;
      bool supportCutterCompensation = false;
      try
      {
        actionReceiver = actReceiver;
        // Must run before BackupShapes, whose EnsureCutterCompensationProperty calls register new
        // properties with this width.
        CalculateDefaultWidth();

        // Find all shapes with cutter compensation properties.
        foreach (IxtadorLayer ixtadorLayer in actReceiver.Document.LayerList)
        {
          foreach (IxtadorShape ixtadorShape in ixtadorLayer.ShapeList)
          {
            if (IsCutterCompensationPropertyRegistered(ixtadorShape))
            {
              // The shape's own stored values drive the offsets; the outlines are only kept for
              // drawing and are not added to the document.
              var ccwi = ixtadorShape.Extender.GetProperty<CutterCompensationProperties>(QOK.A(158314));

              float width = ccwi.Width;
              CutterCompensationDirection direction = ccwi.Direction;
              CutterCompensationExtensionStyle extensionStyle = ccwi.ExtensionStyle;

              generatedShapes = new List<IxtadorShape>();
              GenerateCutterCompensation(ixtadorShape, width, direction, extensionStyle, generatedShapes);

              existingCompensatedShapes.AddRange(generatedShapes);
            }
          }
        }

        // An empty selection ends the action at once in the else branch; the dialog, the lists and
        // the ShowAllActionDialogs subscription are created only when something is selected.
        if (actionReceiver.SelectedShapes.Count > 0)
        {
          actionReceiver.ShowAllActionDialogs += OnShowAllActionDialogs;

          selectedShapes = new List<IxtadorShape>();
          previewShapes = new List<IxtadorShape>();
          backupShapes = new Dictionary<IxtadorShape, IxtadorShape>();

          foreach (IxtadorShape shape in actionReceiver.SelectedShapes)
          {
            // A selected CutterCompensatedShape is drawn as existing output and also kept in
            // selectedShapes for editing.
            if (shape is CutterCompensatedShape)
            {
              existingCompensatedShapes.Add(shape);
            }
            selectedShapes.Add(shape);
          }

          // Backups must exist before the dialog is filled, because UpdateDialogValues reads the
          // clones through GetBackupShapes and GeneratePreviewShapes indexes backupShapes by each
          // selected shape.
          BackupShapes(selectedShapes);

          cutterCompensationVM = (CutterCompensationVM)actionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.CutterCompensation);
          cutterCompensationVM.PreviewRequested += OnPreviewRequested;
          cutterCompensationVM.Terminated += OnTerminated;
          cutterCompensationVM.ValueEntered += OnValueEntered;
          cutterCompensationVM.UIUpdateRequested += OnUIUpdateRequested;
          cutterCompensationVM.UseDefaultsRequested += OnUseDefaultsRequested;
          cutterCompensationVM.Closed += OnClosed;

          // Requires cutterCompensationVM, so it follows CreateDialog; it sets the default width
          // and the limits, and UpdateDialogValues then replaces width, direction and style with
          // the values the selection shares.
          InitializeDialogValues();

          supportCutterCompensation = UpdateDialogValues(selectedShapes);

          if ((showCompensatedOutputOnly == true) && (supportCutterCompensation == true))
          {
            actionReceiver.AddToMaskedShapes(selectedShapes);
          }

          actionState = ActionState.Running;
          cutterCompensationVM.ShowWindow();
          actionReceiver.InvalidateView(InvalidateViewLevels.All);
        }
        else
        {
          actionReceiver.InvalidateView(InvalidateViewLevels.All);
          // Nothing selected: completes with both flags false and no dialog shown.
          if (ActionCompleted != null)
          {
            ActionCompleted(this, new ActionResultEventArgs(false, false));
          }
        }
      }
      catch (Exception ex)
      {
        QPK.A(ex, new object[] { this, actReceiver, generatedShapes, supportCutterCompensation });
        throw;
      }
    }

    /// <summary>
    /// Adds no menu items; the list is left as given.
    /// </summary>
    public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, (object)this, menus);
        throw;
      }
    }

    public void Draw(IShapeDraw graphics)
    {
      try
      {
        // Drawing order: dashed selection, existing outlines, dashed originals of selected
        // compensated shapes, and the preview outlines last.
        if (actionState == ActionState.Running)
        {
          if (selectedShapes != null)
          {
            // Selected shapes are drawn dashed unless the selection supports compensation and the
            // dialog asks for compensated output only.
            if ((cutterCompensationVM.SupportCutterCompensation == false) ||
                (showCompensatedOutputOnly == false))
            {
              // Draw in dotted.
              graphics.SetDrawingColor(actionReceiver.Environment.EditingShapeColor);
              graphics.EnableDashMode();
              graphics.DrawShapes(selectedShapes);
              graphics.DisableDashMode();
            }

            // Use regular pen for drawing selected shape.
            graphics.SetDrawingColor(actionReceiver.Environment.ActionGuidesAndTextColor);

            // Existing outlines are drawn in both display modes, in the guide and text color.
            foreach (IxtadorShape ixtadorShape in existingCompensatedShapes)
            {
              graphics.DrawShapes(ixtadorShape);
            }

            if (showCompensatedOutputOnly != true)
            {
              // Draw shape path in dotted.
              graphics.SetDrawingColor(actionReceiver.Environment.EditingShapeColor);
              graphics.EnableDashMode();
              // Only selected CutterCompensatedShape items have an OriginalShape to show; other
              // selected shapes are skipped here.
              foreach (object obj in selectedShapes)
              {
                CutterCompensatedShape generateShape = obj as CutterCompensatedShape;

                if (generateShape != null)
                {
                  graphics.DrawShapes(generateShape.OriginalShape);
                }
              }
              graphics.DisableDashMode();
            }

            // Draw the selected hotspots.
            graphics.SetDrawingColor(actionReceiver.Environment.EditingSelectedHotspotColor);
            graphics.DrawShapes(previewShapes);
          }
        }
      }
      catch (Exception ex)
      {
        QPK.D(ex, (object)this, graphics);
        throw;
      }
    }

    public void KeyDown(CanvasKeyEventArgs keyEventArgs)
    {
      try
      {
        // Escape ends the action only while Running; setting Completed before CloseWindow means
        // OnClosed, which checks for Running, will not raise ActionCompleted a second time if
        // closing the window leads to it.
        if ((keyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape) && // Escape key pressed.
            (actionState == ActionState.Running))
        {
          actionState = ActionState.Completed;
          cutterCompensationVM.CloseWindow();
          actionReceiver.ClearMaskedShapes();
          actionReceiver.InvalidateView(InvalidateViewLevels.All);
          if (ActionCompleted != null)
          {
            ActionCompleted(this, new ActionResultEventArgs());
          }
        }
      }
      catch (Exception ex)
      {
        QPK.D(ex, (object)this, keyEventArgs);
        throw;
      }
    }

    public void KeyUp(CanvasKeyEventArgs keyEventArgs)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, (object)this, keyEventArgs);
        throw;
      }
    }

    public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
    {
      try
      {
        // The event is handled so the hotspots will not show on shapes.
        mouseEventArgs.Handled = true;
      }
      catch (Exception ex)
      {
        QPK.D(ex, (object)this, mouseEventArgs);
        throw;
      }
    }

    public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
    {
      try
      {
        // The event is handled so the hotspots will not show on shapes.
        mouseEventArgs.Handled = true;
      }
      catch (Exception ex)
      {
        QPK.D(ex, (object)this, mouseEventArgs);
        throw;
      }
    }

    public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
    {
      try
      {
        // The event is handled so the hotspots will not show on shapes.
        mouseEventArgs.Handled = true;
      }
      catch (Exception ex)
      {
        QPK.D(ex, (object)this, mouseEventArgs);
        throw;
      }
    }

    public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, (object)this, mouseEventArgs);
        throw;
      }
    }

    /// <summary>
    /// Ends the action without checking the state, unlike KeyDown and OnClosed, and reports with
    /// default result arguments.
    /// </summary>
    public void Terminate()
    {
      try
      {
        actionState = ActionState.Completed;
        cutterCompensationVM.CloseWindow();
        actionReceiver.ClearMaskedShapes();
        actionReceiver.InvalidateView(InvalidateViewLevels.All);

        if (ActionCompleted != null)
        {
          ActionCompleted(this, new ActionResultEventArgs());
        }
      }
      catch (Exception ex)
      {
        QPK.A(ex, (object)this);
        throw;
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public FYJ(IScanProjectContext documentUI)
    {
      this.documentUI = documentUI;
      // Created here rather than in Initialize because Initialize fills it before its selection
      // check; the other lists exist only once a selection is found.
      existingCompensatedShapes = new List<IxtadorShape>();
    }

    #endregion

    #region Private functions

    /// <summary>
    /// For a CutterCompensatedShape the backup is a clone of its OriginalShape carrying the shape's
    /// current width, direction and extension style, so the dialog starts from the applied values;
    /// any other shape is cloned as is and gets the property only when its type supports it.
    /// Dictionary.Add throws on a repeated key, so each shape may appear once.
    /// </summary>
    private void BackupShapes(List<IxtadorShape> shapes)
    {
      CutterCompensatedShape ccs = null;
      try
      {
        // Set up the copied shapes.
        foreach (IxtadorShape selectedShape in shapes)
        {
          // Backup Shape.
          if (selectedShape.ShapeType == CutterCompensatedShape.CutterCompensatedShapeType)
          {
            ccs = (CutterCompensatedShape)selectedShape;
            // If the original shape's type is unsupported, both following calls leave the clone
            // without the property and it produces no preview.
            backupShapes.Add(selectedShape, ccs.OriginalShape.Clone());
            EnsureCutterCompensationProperty(backupShapes[selectedShape]);
            ApplyCutterCompensation(backupShapes[selectedShape],
              ccs.CutterCompensationInfo.Width,
              ccs.CutterCompensationInfo.Direction,
              ccs.CutterCompensationInfo.ExtensionStyle);
          }
          else
          {
            backupShapes.Add(selectedShape, selectedShape.Clone());

            // Check if property can be registered.
            if (FYJ.IsCutterCompensationSupported(selectedShape) == true)
            {
              EnsureCutterCompensationProperty(backupShapes[selectedShape]);
            }
          }
        }
      }
      catch (Exception ex)
      {
        QPK.B(ex, (object)this, shapes, ccs);
        throw;
      }
    }

    private void GeneratePreviewShapes(List<IxtadorShape> shapes, List<IxtadorShape> results)
    {
      try
      {
        // The List overload only forwards to the IList overload.
        GeneratePreviewShapes((IList<IxtadorShape>)shapes, results);
      }
      catch (Exception ex)
      {
        QPK.B(ex, (object)this, shapes, results);
        throw;
      }
    }

    /// <summary>
    /// For each selected key the backup is looked up; if it holds a registered property its offsets
    /// are computed from those values and appended to results. Masking is rebuilt on every call:
    /// cleared, then refilled only in compensated-output-only mode.
    /// </summary>
    private void GeneratePreviewShapes(IList<IxtadorShape> shapes, List<IxtadorShape> results)
    {
      List<IxtadorShape> maskedShapes = null;
      List<IxtadorShape> generatedShapes = null;
      try
      {
        maskedShapes = new List<IxtadorShape>();
        foreach (IxtadorShape key in shapes)
        {
          IxtadorShape ixtadorShape = backupShapes[key];

          if (FYJ.HasCutterCompensation(ixtadorShape) == true)
          {
            CutterCompensationProperties ccp = ixtadorShape.Extender.GetProperty<CutterCompensationProperties>(QOK.A(158314));
            float width = ccp.Width;
            CutterCompensationDirection direction = ccp.Direction;
            CutterCompensationExtensionStyle extensionStyle = ccp.ExtensionStyle;
            generatedShapes = new List<IxtadorShape>();
            // Add the outline shape.
            GenerateCutterCompensation(ixtadorShape, width, direction, extensionStyle, generatedShapes);
            results.AddRange(generatedShapes);
            // A key is masked only when its compensation yields more than one shape; with one
            // shape or none, the original stays visible even in compensated-only mode.
            if (generatedShapes.Count > 1)
            {
              maskedShapes.Add(key);
            }
          }
        }
        actionReceiver.ClearMaskedShapes();
        if (showCompensatedOutputOnly == true)
        {
          actionReceiver.AddToMaskedShapes(maskedShapes);
        }
      }
      catch (Exception ex)
      {
        QPK.C(ex, (object)this, shapes, results, maskedShapes, generatedShapes);
        throw;
      }
    }

    /// <summary>
    /// Appends offset outlines for shape to results. A width of zero or less appends a plain clone
    /// when the type is supported, so width 0 on a line gives the unchanged line. Lines, polylines
    /// and non-circular elliptical arcs go through CutterCompensationSupportiveFunctions; groups
    /// and arrays recurse into each child; any other type adds nothing.
    /// </summary>
    private void GenerateCutterCompensation(IxtadorShape shape, float width, CutterCompensationDirection direction, CutterCompensationExtensionStyle extensionStyle, List<IxtadorShape> results)
    {
      bool flag = false;
      List<IxtadorShape> list = null;
      try
      {
        if ((double)width > 0.0)
        {
          // Check if the scan device can directly support this shape.
          switch (shape.ShapeType)
          {
            case IxtadorShapeType.Line:
            case IxtadorShapeType.Polyline:
              flag = true;
              break;
            case IxtadorShapeType.EllipticalArc:
              // A circle or circular arc is offset by changing its major length. Outer 2 with
              // length 10 gives 12. Inner 2 gives 8. An inner width of 10 or more is skipped,
              // because a length of zero or less would turn the arc inside out.
              if (shape.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle ||
                  shape.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
              {
                IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape.Clone();
                if (direction == CutterCompensationDirection.Outer)
                {
                  ellipticalArc.MajorLength += width;
                  results.Add(ellipticalArc);
                }
                // Add extra check to ensure that it will not change the direction.
                else if ((double)width < (double)ellipticalArc.MajorLength)
                {
                  ellipticalArc.MajorLength -= width;
                  results.Add(ellipticalArc);
                }
              }
              else
              {
                flag = true;
              }
              break;
            case IxtadorShapeType.Group:
            case IxtadorShapeType.RectangularArray:
            case IxtadorShapeType.PolarArray:
              // Process group.
              foreach (IxtadorShape childShape in FYJ.GetChildShapes(shape))
              {
                // Each child collects into its own list, so the results.Clear on the library path
                // of the recursive call only affects that child's list and not outlines already
                // gathered from earlier children.
                List<IxtadorShape> generateCutterCompensation = new List<IxtadorShape>();
                GenerateCutterCompensation(childShape, width, direction, extensionStyle, generateCutterCompensation);
                results.AddRange(generateCutterCompensation);
              }
              break;
          }

          if (flag == true)
          {
            results.Clear();
            list = CutterCompensationSupportiveFunctions.GenerateCutterCompensation(shape, width, direction, extensionStyle);
            // A null return from the library adds nothing.
            if (list != null)
            {
              results.AddRange(list);
            }
          }
        }
        else
        {
          if (FYJ.IsCutterCompensationSupported(shape) == true)
          {
            results.Add(shape.Clone());
          }
        }
      }
      catch (Exception ex)
      {
        QPK.A(ex, new object[] { this, shape, width, direction, extensionStyle, results, flag, list });
        throw;
      }
    }

    /// <summary>
    /// Seeds width, direction and style with the default width, Outer and ExtendToPerpendicular,
    /// then GetCommonCutterCompensation assigns all three from the selection. Returns whether any
    /// selected shape yields compensation values.
    /// </summary>
    private bool UpdateDialogValues(List<IxtadorShape> shapes)
    {
      float? width = null;
      CutterCompensationDirection? direction = null;
      CutterCompensationExtensionStyle? extensionStyle = null;
      bool supportCutterCompensation = false;
      try
      {
        width = this.defaultCutterCompensationWidth;
        direction = new CutterCompensationDirection?(CutterCompensationDirection.Outer);
        extensionStyle = new CutterCompensationExtensionStyle?(CutterCompensationExtensionStyle.ExtendToPerpendicular);
        // Suppression stays on through the dialog assignments and the preview rebuild, so the
        // preview is computed only once here.
        this.suppressPreview = true;
        supportCutterCompensation = GetCommonCutterCompensation(shapes, ref width, ref direction, ref extensionStyle);
        cutterCompensationVM.SupportCutterCompensation = supportCutterCompensation;
        cutterCompensationVM.CutterCompensationWidth = width;
        cutterCompensationVM.Direction = direction;
        cutterCompensationVM.ExtensionStyle = extensionStyle;
        // Find all shapes with cutter compensation properties.
        previewShapes.Clear();
        GeneratePreviewShapes(shapes, previewShapes);
        suppressPreview = false;
        return supportCutterCompensation;
      }
      catch (Exception ex)
      {
        QPK.F(ex, (object)this, shapes, width, direction, extensionStyle, supportCutterCompensation);
        throw;
      }
    }

    private bool GetCommonCutterCompensation(List<IxtadorShape> shapes, ref float? width, ref CutterCompensationDirection? direction, ref CutterCompensationExtensionStyle? extensionStyle)
    {
      List<IxtadorShape> list = null;
      try
      {
        // Compares the backup clones rather than the selected shapes, so a selected
        // CutterCompensatedShape is judged by the values copied onto its original's clone.
        list = GetBackupShapes(shapes);
        return GetCommonCutterCompensation((IList<IxtadorShape>)list, ref width, ref direction, ref extensionStyle);
      }
      catch (Exception ex)
      {
        QPK.F(ex, (object)this, shapes, width, direction, extensionStyle, list);
        throw;
      }
    }

    /// <summary>
    /// Takes the first shape that yields values as reference and compares every later one against
    /// it; each field that differs anywhere becomes null. Example: widths 2, 2, 3, all Outer, gives
    /// width null and direction Outer. If no shape yields values, index reaches Count, the second
    /// loop is skipped, and width 0, Outer and ExtendToPerpendicular come back with false. An empty
    /// list returns true with those same values.
    /// </summary>
    private bool GetCommonCutterCompensation(IList<IxtadorShape> shapes, ref float? width, ref CutterCompensationDirection? direction, ref CutterCompensationExtensionStyle? extensionStyle)
    {
      bool cutterCompensationSupportedByShape = true;
      float? width1 = new float?((float)0);
      float? width2 = new float?((float)0);
      CutterCompensationDirection? direction1 = new CutterCompensationDirection?(CutterCompensationDirection.Outer);
      CutterCompensationDirection? direction2 = new CutterCompensationDirection?(CutterCompensationDirection.Outer);
      CutterCompensationExtensionStyle? extensionStyle1 = new CutterCompensationExtensionStyle?(CutterCompensationExtensionStyle.ExtendToPerpendicular);
      CutterCompensationExtensionStyle? extensionStyle2 = new CutterCompensationExtensionStyle?(CutterCompensationExtensionStyle.ExtendToPerpendicular);
      bool widthDiffers = false;
      bool directionDiffers = false;
      bool extensionStyleDiffers = false;
      int num = 0;
      int index = 0;
      try
      {
        if (shapes.Count > 0)
        {
          cutterCompensationSupportedByShape = false;
          index = 0;
          // Empty body: the condition itself calls GetCutterCompensation, which fills width1,
          // direction1 and extensionStyle1 from the first shape that yields values.
          for (; (index < shapes.Count) && (GetCutterCompensation(shapes[index], ref width1, ref direction1, ref extensionStyle1) == false); index += 1)
          {
          }
          if (index < shapes.Count)
          {
            cutterCompensationSupportedByShape = true;
          }
          // Comparison starts just after the reference shape, so shapes before it, which yielded
          // nothing, are never compared.
          num = index + 1;
          for (; num < shapes.Count; num += 1)
          {
            if (GetCutterCompensation(shapes[num], ref width2, ref direction2, ref extensionStyle2) == true)
            {
              if (width2 != width1)
              {
                widthDiffers = true;
              }
              if (direction2 != direction1)
              {
                directionDiffers = true;
              }
              if (extensionStyle2 != extensionStyle1)
              {
                extensionStyleDiffers = true;
              }
              // Once all three fields differ, later shapes cannot change the outcome, so the scan
              // stops.
              if ((widthDiffers == true) && (directionDiffers == true) && (extensionStyleDiffers == true))
              {
                break;
              }
            }
          }
        }
        if (widthDiffers == false)
        {
          width = width1;
        }
        else
        {
          width = new float?();
        }
        if (directionDiffers == false)
        {
          direction = direction1;
        }
        else
        {
          direction = new CutterCompensationDirection?();
        }
        if (extensionStyleDiffers == false)
        {
          extensionStyle = extensionStyle1;
        }
        else
        {
          extensionStyle = new CutterCompensationExtensionStyle?();
        }
        return cutterCompensationSupportedByShape;
      }
      catch (Exception ex)
      {
        object[] objArray = new object[17]
        {
          (object) this,
          (object) shapes,
          (object) width,
          (object) direction,
          (object) extensionStyle,
          (object) cutterCompensationSupportedByShape,
          (object) width1,
          (object) width2,
          (object) direction1,
          (object) direction2,
          (object) extensionStyle1,
          (object) extensionStyle2,
          (object) widthDiffers,
          (object) directionDiffers,
          (object) extensionStyleDiffers,
          (object) num,
          (object) index
        };
        QPK.A(ex, objArray);
        throw;
      }
    }

    /// <summary>
    /// A supported type reads its property, registering it first with the default width when
    /// missing, so this read can add a property to the shape. A CutterCompensatedShape reads its
    /// CutterCompensationInfo. Any other shape returns false and leaves the ref values as they
    /// were.
    /// </summary>
    private bool GetCutterCompensation(IxtadorShape shape, ref float? width, ref CutterCompensationDirection? direction, ref CutterCompensationExtensionStyle? extensionStyle)
    {
      bool dataExtracted = false;
      CutterCompensationProperties ccp = null;
      CutterCompensationProperties compensationInfo = null;
      try
      {
        dataExtracted = false;
        if (FYJ.IsCutterCompensationSupported(shape) == true)
        {
          this.EnsureCutterCompensationProperty(shape);
          ccp = shape.Extender.GetProperty<CutterCompensationProperties>(QOK.A(158314));
          width = new float?(ccp.Width);
          direction = new CutterCompensationDirection?(ccp.Direction);
          extensionStyle = new CutterCompensationExtensionStyle?(ccp.ExtensionStyle);
          dataExtracted = true;
        }
        else if (shape.ShapeType == CutterCompensatedShape.CutterCompensatedShapeType)
        {
          compensationInfo = ((CutterCompensatedShape)shape).CutterCompensationInfo;
          width = new float?(compensationInfo.Width);
          direction = new CutterCompensationDirection?(compensationInfo.Direction);
          extensionStyle = new CutterCompensationExtensionStyle?(compensationInfo.ExtensionStyle);
          dataExtracted = true;
        }
        return dataExtracted;
      }
      catch (Exception ex)
      {
        QPK.G(ex, (object)this, shape, width, direction, extensionStyle, dataExtracted, ccp, compensationInfo);
        throw;
      }
    }

    private void SetCutterCompensation(IList<IxtadorShape> shapes, float? width, CutterCompensationDirection? direction, CutterCompensationExtensionStyle? extensionStyle)
    {
      try
      {
        // Applies the same values to each shape; unsupported types are skipped by the single-shape
        // overload.
        foreach (IxtadorShape ixtadorShape in shapes)
        {
          SetCutterCompensation(ixtadorShape, width, direction, extensionStyle);
        }
      }
      catch (Exception ex)
      {
        QPK.C(ex, (object)this, shapes, width, direction, extensionStyle);
        throw;
      }
    }

    /// <summary>
    /// Null arguments keep the shape's current value, so a field shared by no common value stays
    /// per shape. Example: width null and direction Inner leaves every supported shape with its own
    /// width but turns it Inner.
    /// </summary>
    private void SetCutterCompensation(IxtadorShape shape, float? width, CutterCompensationDirection? direction, CutterCompensationExtensionStyle? extensionStyle)
    {
      CutterCompensationProperties ccp = null;
      try
      {
        if (FYJ.IsCutterCompensationSupported(shape) == true)
        {
          this.EnsureCutterCompensationProperty(shape);
          ccp = shape.Extender.GetProperty<CutterCompensationProperties>(QOK.A(158314));
          ccp.Width = (float)(width.HasValue ? width.Value : (double)ccp.Width);
          ccp.Direction = direction.HasValue ? direction.Value : ccp.Direction;
          ccp.ExtensionStyle = extensionStyle.HasValue ? extensionStyle.Value : ccp.ExtensionStyle;
        }
      }
      catch (Exception ex)
      {
        QPK.F(ex, (object)this, shape, width, direction, extensionStyle, ccp);
        throw;
      }
    }

    /// <summary>
    /// Unlike SetCutterCompensation, all three values are written unconditionally; returns false
    /// only for unsupported types.
    /// </summary>
    private bool ApplyCutterCompensation(IxtadorShape shape, float width, CutterCompensationDirection direction, CutterCompensationExtensionStyle extensionStyle)
    {
      bool dataUpdated = false;
      try
      {
        dataUpdated = false;
        if (FYJ.IsCutterCompensationSupported(shape) == true)
        {
          if (this.EnsureCutterCompensationProperty(shape))
          {
            CutterCompensationProperties compensationProperties = shape.Extender.GetProperty<CutterCompensationProperties>(QOK.A(158314));
            compensationProperties.Width = width;
            compensationProperties.Direction = direction;
            compensationProperties.ExtensionStyle = extensionStyle;

            dataUpdated = true;
          }
        }
        return dataUpdated;
      }
      catch (Exception ex)
      {
        QPK.F(ex, (object)this, shape, width, direction, extensionStyle, dataUpdated);
        throw;
      }
    }

    /// <summary>
    /// Dialog values go onto the backups, previewShapes is rebuilt from them, and only the action
    /// layers are redrawn.
    /// </summary>
    private void UpdatePreview()
    {
      float? CCWidth = null;
      CutterCompensationDirection? direction = null;
      CutterCompensationExtensionStyle? extensionStyle = null;
      List<IxtadorShape> list = null;
      try
      {
        // Read here as well as in OnUIUpdateRequested, so GeneratePreviewShapes masks according to
        // the dialog's current mode.
        this.showCompensatedOutputOnly = cutterCompensationVM.ShowCutterCompensatedOutputOnly;
        CCWidth = cutterCompensationVM.CutterCompensationWidth;
        direction = cutterCompensationVM.Direction;
        extensionStyle = cutterCompensationVM.ExtensionStyle;
        list = GetBackupShapes(selectedShapes);
        SetCutterCompensation(list, CCWidth, direction, extensionStyle);

        // Find all shapes with cutter compensation properties.
        previewShapes.Clear();
        GeneratePreviewShapes(selectedShapes, previewShapes);
        actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers, false);
      }
      catch (Exception ex)
      {
        QPK.C(ex, (object)this, CCWidth, direction, extensionStyle, list);
        throw;
      }
    }

    /// <summary>
    /// Only Line, Polyline and EllipticalArc return true; groups, arrays and CutterCompensatedShape
    /// return false.
    /// </summary>
    private static bool IsCutterCompensationSupported(IxtadorShape shape)
    {
      bool flag = false;
      try
      {
        flag = false;
        if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
        {
          flag = true;
        }
        else if (shape.ShapeType == IxtadorShapeType.Line)
        {
          flag = true;
        }
        else if (shape.ShapeType == IxtadorShapeType.Polyline)
        {
          flag = true;
        }
        return flag;
      }
      catch (Exception ex)
      {
        QPK.D(ex, (object)shape, flag);
        throw;
      }
    }

    /// <summary>
    /// True only when the type is supported and the property is also registered.
    /// </summary>
    private static bool HasCutterCompensation(IxtadorShape shape)
    {
      bool flag = false;
      try
      {
        flag = false;
        if (FYJ.IsCutterCompensationSupported(shape) == true)
        {
          flag = IsCutterCompensationPropertyRegistered(shape);
        }
        return flag;
      }
      catch (Exception ex)
      {
        QPK.D(ex, (object)shape, flag);
        throw;
      }
    }

    /// <summary>
    /// A shape with no Extender counts as not registered.
    /// </summary>
    private static bool IsCutterCompensationPropertyRegistered(IxtadorShape shape)
    {
      bool propSupported = false;
      try
      {
        propSupported = false;
        if (shape.Extender != null)
        {
          if (shape.Extender.IsPropertyRegistered(QOK.A(158314)))
          {
            propSupported = true;
          }
        }
        return propSupported;
      }
      catch (Exception ex)
      {
        QPK.D(ex, (object)shape, propSupported);
        throw;
      }
    }

    /// <summary>
    /// Creates the Extender when missing and registers a property with the default width, leaving
    /// an existing property as it is. Returns true for every supported type whether or not it was
    /// registered before, and false otherwise.
    /// </summary>
    private bool EnsureCutterCompensationProperty(IxtadorShape shape)
    {
      bool supportProperty = false;
      CutterCompensationProperties ccp_wd_struct = null;
      try
      {
        supportProperty = false;
        if (FYJ.IsCutterCompensationSupported(shape) == true)
        {
          if (shape.Extender == null)
          {
            shape.Extender = new PropertyExtender();
          }
          if (shape.Extender.IsPropertyRegistered(QOK.A(158314)) == false)
          {
            ccp_wd_struct = new CutterCompensationProperties();
            ccp_wd_struct.Width = (float)this.defaultCutterCompensationWidth;
            shape.Extender.RegisterProperty(QOK.A(158314), ccp_wd_struct);
          }
          supportProperty = true;
        }
        return supportProperty;
      }
      catch (Exception ex)
      {
        QPK.E(ex, (object)this, shape, supportProperty, ccp_wd_struct);
        throw;
      }
    }

    /// <summary>
    /// Locates the shape's layer and index in the document and pairs the edited shape with its
    /// pre-edit clone; returns null when the shape is not found.
    /// </summary>
    private ICommand CreatePropertyChangeCommand(IxtadorShape backupShape, IxtadorShape shape)
    {
      CompositeIndex compositeIndex = null;
      try
      {
        // Find the composite index of the selected shape.
        compositeIndex = new ShapeCompositeIndexSearcher(actionReceiver.Document).FindShapeIndex(shape);

        if (compositeIndex != null)
        {
          return new ShapePropertyChangeCmd(
            actionReceiver.UndoRedoTargetDocumentId,
            shape,
            backupShape,
            compositeIndex.ShapeIndex,
            compositeIndex.LayerIndex);
        }
        else
        {
          return null;
        }
      }
      catch (Exception ex)
      {
        QPK.E(ex, (object)this, backupShape, shape, compositeIndex);
        throw;
      }
    }

    /// <summary>
    /// A group gives its ShapeList and an array its BasicShapeList; any other type gives an empty
    /// list.
    /// </summary>
    private static List<IxtadorShape> GetChildShapes(IxtadorShape shape)
    {
      List<IxtadorShape> list = null;
      IxtadorGroup ixtadorGroup = null;
      IList<IxtadorShape> basicShapeList = null;
      try
      {
        list = new List<IxtadorShape>();
        if (shape.ShapeType == IxtadorShapeType.Group)
        {
          ixtadorGroup = shape as IxtadorGroup;
          list.AddRange(ixtadorGroup.ShapeList);
        }
        else if (shape.ShapeType == IxtadorShapeType.RectangularArray || shape.ShapeType == IxtadorShapeType.PolarArray)
        {
          basicShapeList = shape.ShapeType == IxtadorShapeType.RectangularArray ? ((IxtadorRectangularArray)shape).BasicShapeList : ((IxtadorPolarArray)shape).BasicShapeList;
          list.AddRange(basicShapeList);
        }
        return list;
      }
      catch (Exception ex)
      {
        QPK.E(ex, (object)shape, list, ixtadorGroup, basicShapeList);
        throw;
      }
    }

    /// <summary>
    /// Returns the backups in the same order as shapes; a shape that was never backed up makes the
    /// dictionary indexer throw KeyNotFoundException.
    /// </summary>
    private List<IxtadorShape> GetBackupShapes(List<IxtadorShape> shapes)
    {
      List<IxtadorShape> list = null;
      try
      {
        list = new List<IxtadorShape>();
        foreach (IxtadorShape key in shapes)
        {
          list.Add(backupShapes[key]);
        }
        return list;
      }
      catch (Exception ex)
      {
        QPK.B(ex, (object)this, shapes, list);
        throw;
      }
    }

    /// <summary>
    /// The beam width is used as is, except when the default unit is Inch: pixel page units divide
    /// by 1000, so 2 becomes 0.002, and millimeter page units scale by 0.03937, so 0.5 becomes
    /// about 0.0197. Other page units keep the raw width.
    /// </summary>
    private void CalculateDefaultWidth()
    {
      Ixtador.Framework.Unit pageUnits = default(Ixtador.Framework.Unit);
      float exactCCWidth = 0f;
      Unit documentUnits = default(Unit);
      try
      {
        this.defaultCutterCompensationWidth = (float)0;

        pageUnits = this.documentUI.CurrentDocumentUnits;

        exactCCWidth = this.documentUI.ScanProject.ProjectSettings.LaserBeamWidth;

        defaultCutterCompensationWidth = exactCCWidth;

        if (pageUnits.UnitType == UnitType.Pixel)
        {
          // Convert to Default project settings value.
          documentUnits = this.documentUI.ScanProject.ProjectSettings.DefaultUnit;

          this.defaultCutterCompensationWidth = documentUnits.UnitType == UnitType.Inch ? exactCCWidth / 1000f : exactCCWidth;
        }
        else if (pageUnits.UnitType == UnitType.Millimeter)
        {
          // Convert to Default project settings value.
          documentUnits = this.documentUI.ScanProject.ProjectSettings.DefaultUnit;

          this.defaultCutterCompensationWidth = documentUnits.UnitType == UnitType.Inch ? exactCCWidth * 0.03937f : exactCCWidth;
        }
      }
      catch (Exception ex)
      {
        QPK.E(ex, (object)this, pageUnits, exactCCWidth, documentUnits);
        throw;
      }
    }

    /// <summary>
    /// Repeats the width computation of CalculateDefaultWidth, then fills the dialog width and its
    /// range: the maximum is 32767 inches converted to page units, the minimum 0.
    /// </summary>
    private void InitializeDialogValues()
    {
      Ixtador.Framework.Unit pageUnits = default(Ixtador.Framework.Unit);
      float exactCCWidth = 0f;
      Unit documentUnits = default(Unit);
      try
      {
        this.defaultCutterCompensationWidth = (float)0;

        pageUnits = this.documentUI.CurrentDocumentUnits;
        exactCCWidth = this.documentUI.ScanProject.ProjectSettings.LaserBeamWidth;

        defaultCutterCompensationWidth = exactCCWidth;

        if (pageUnits.UnitType == UnitType.Pixel)
        {
          // Convert to Default project settings value.
          documentUnits = this.documentUI.ScanProject.ProjectSettings.DefaultUnit;

          this.defaultCutterCompensationWidth = documentUnits.UnitType == UnitType.Inch ? exactCCWidth / 1000f : exactCCWidth;
        }
        else if (pageUnits.UnitType == UnitType.Millimeter)
        {
          // Convert to Default project settings value.
          documentUnits = this.documentUI.ScanProject.ProjectSettings.DefaultUnit;

          this.defaultCutterCompensationWidth = documentUnits.UnitType == UnitType.Inch ? exactCCWidth * 0.03937f : exactCCWidth;
        }

        cutterCompensationVM.CutterCompensationWidth = this.defaultCutterCompensationWidth;
        cutterCompensationVM.MaximumCutterCompensationWidth = Unit.ConvertToUnits(new Unit(UnitType.Inch), pageUnits, 32767f);
        cutterCompensationVM.MinimumCutterCompensationWidth = 0.0f;
      }
      catch (Exception ex)
      {
        QPK.E(ex, (object)this, pageUnits, exactCCWidth, documentUnits);
        throw;
      }
    }

    /// <summary>
    /// Applies the dialog result to the document. For each backup holding the property, an existing
    /// CutterCompensatedShape is updated in place with an undo command, while a plain shape is
    /// replaced by a new CutterCompensatedShape wrapping a clone of it. Shapes whose compensation
    /// yields no output are left untouched.
    /// </summary>
    private void OnValueEntered(object sender, EventArgs e)
    {
      bool processRequired = false;
      List<IxtadorShape> shapesToBeDeleted = null;
      List<IxtadorShape> shapesToBeAdded = null;
      List<IxtadorShape> shapesPropertyChanged = null;
      List<ICommand> commands = null;
      ActionToken token = null;
      try
      {
        // State and window are settled first, so the Running check in OnClosed will not raise
        // ActionCompleted a second time if closing the window leads to it.
        this.actionState = ActionState.Completed;
        this.cutterCompensationVM.CloseWindow();

        processRequired = false;

        shapesToBeDeleted = new List<IxtadorShape>();
        shapesToBeAdded = new List<IxtadorShape>();
        shapesPropertyChanged = new List<IxtadorShape>();
        commands = new List<ICommand>();

        foreach (IxtadorShape key in backupShapes.Keys)
        {
          // Backups without the property, such as groups and arrays, are skipped and their shapes
          // stay in the document unchanged.
          if (IsCutterCompensationPropertyRegistered(backupShapes[key]) == true)
          {
            CutterCompensationProperties ccp = backupShapes[key].Extender.GetProperty<CutterCompensationProperties>(QOK.A(158314));
            // Check if tag data has changed before making changes on the shape.
            if (key.ShapeType == CutterCompensatedShape.CutterCompensatedShapeType)
            {
              CutterCompensatedShape ccs = (CutterCompensatedShape)key;
              // The pre-edit clone must be taken before ApplyProperties changes ccs in place,
              // otherwise the command would hold the new values on both sides.
              IxtadorShape backupShape = ccs.Clone();
              if (FYJ.ApplyProperties(ccs, ccp))
              {
                processRequired = true;
                ICommand command = this.CreatePropertyChangeCommand(backupShape, ccs);
                commands.Add(command);
                shapesPropertyChanged.Add(ccs);
              }
            }
            else
            {
              // Add new one laser wd shape into current cutter compensation properties by default.
              CutterCompensatedShape cutterShape = (CutterCompensatedShape)ShapeFactory.CreateShape(CutterCompensatedShape.CutterCompensatedShapeType);
              // The new shape wraps a clone, so the original can be deleted from the document
              // below; laser properties are copied over when the original has any.
              cutterShape.OriginalShape = key.Clone();

              LaserProperties lp = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(key);

              if (lp != null)
              {
                LaserPropertiesUtilityFunctions.SetShapeLaserProperties(cutterShape, lp.Clone());
              }

              // Check if it is necessary to alter this shape.
              if (FYJ.ApplyProperties(cutterShape, ccp))
              {
                // Only shapes whose compensation yields output are swapped; a width too large for
                // an inner arc leaves the original in place.
                processRequired = true;
                shapesToBeAdded.Add(cutterShape);
                shapesToBeDeleted.Add(key);
              }
            }
          }
        }
        // Get the shapes before entering modification.
        // Delete the whole shape list to be replaced.
        // Add the new shape list to the document.
        if (processRequired == true)
        {
          // Create the editing token.
          token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, MJJ.CutterCompensationAction_ChangeCutterCompensationValues);

          // Activate the target layer.
          CanvasUtil.GetLayerFromUserAndActivateAsRequired(actionReceiver, shapesToBeDeleted);

          // All document changes happen between IssueNewToken and ReturnToken; property-change
          // commands for edited compensated shapes are added to the token explicitly.
          actionReceiver.DeleteShapes(shapesToBeDeleted);
          actionReceiver.AddNewShapes(shapesToBeAdded);
          actionReceiver.ClearSelectedShapes();
          actionReceiver.ClearMaskedShapes();

          if (shapesPropertyChanged.Count > 0)
          {
            actionReceiver.ShapePropertyChanged(shapesPropertyChanged);
          }

          if (commands.Count > 0)
          {
            token.AddCommand(commands);
          }

          // Commit the changes.
          actionReceiver.UndoRedoStack.ReturnToken(token);
        }
        else
        {
          actionReceiver.ClearSelectedShapes();
          actionReceiver.ClearMaskedShapes();
          // Nothing could be changed: selection and masks are cleared and a warning is shown, yet
          // ActionCompleted below still reports true.
          MessageBoxUtil.ShowWarning(MJJ.ErrorMsg_CutterCompensationAction_CannotApplyCC);
        }
        // Close action
        actionReceiver.InvalidateView(InvalidateViewLevels.All);

        if (ActionCompleted != null)
        {
          ActionCompleted(this, new ActionResultEventArgs(true));
        }
      }
      catch (Exception ex)
      {
        object[] objArray = new object[9]
        {
          (object) this,
          (object) sender,
          (object) e,
          (object) processRequired,
          (object) shapesToBeDeleted,
          (object) shapesToBeAdded,
          (object) shapesPropertyChanged,
          (object) commands,
          (object) token
        };
        QPK.A(ex, objArray);
        throw;
      }
    }

    /// <summary>
    /// Tries the new values on a clone first, so shape is changed only when the result is
    /// non-empty; returns whether it was changed.
    /// </summary>
    private static bool ApplyProperties(CutterCompensatedShape shape, CutterCompensationProperties properties)
    {
      bool supportProperty = false;
      CutterCompensatedShape ixtadorShape = null;
      try
      {
        supportProperty = false;

        ixtadorShape = (CutterCompensatedShape)shape.Clone();
        // Resulted data is invalidated after copying the values, so the count checked next comes
        // from the new width, direction and style.
        ixtadorShape.CutterCompensationInfo.Copy(properties);
        ixtadorShape.InvalidateResultedData();

        if (ixtadorShape.ResultedCutterShapeList.Count > 0)
        {
          supportProperty = true;
          // Only copy and change shape cutter compensation data when it has
          // the incremented resulted cutter shape list.
          shape.Copy(ixtadorShape);
        }
        return supportProperty;
      }
      catch (Exception ex)
      {
        QPK.E(ex, (object)shape, properties, supportProperty, ixtadorShape);
        throw;
      }
    }

    /// <summary>
    /// Dialog termination runs the same teardown as Terminate but reports false.
    /// </summary>
    private void OnTerminated(object sender, EventArgs e)
    {
      try
      {
        actionState = ActionState.Completed;
        cutterCompensationVM.CloseWindow();
        actionReceiver.ClearMaskedShapes();
        actionReceiver.InvalidateView(InvalidateViewLevels.All);

        if (ActionCompleted != null)
        {
          ActionCompleted(this, new ActionResultEventArgs(false));
        }
      }
      catch (Exception ex)
      {
        QPK.B(ex, (object)this, sender, e);
        throw;
      }
    }

    private void OnPreviewRequested(object sender, EventArgs e)
    {
      try
      {
        // Skipped while UpdateDialogValues or OnUseDefaultsRequested is assigning dialog values.
        if (this.suppressPreview == false)
        {
          UpdatePreview();
        }
      }
      catch (Exception ex)
      {
        QPK.B(ex, (object)this, sender, e);
        throw;
      }
    }

    private void OnUIUpdateRequested(object sender, EventArgs e)
    {
      try
      {
        // The mode is taken from the dialog before the preview rebuild so masking follows the new
        // setting.
        this.showCompensatedOutputOnly = cutterCompensationVM.ShowCutterCompensatedOutputOnly;

        // To update the drawing lines.
        UpdatePreview();

        actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers, false);
      }
      catch (Exception ex)
      {
        QPK.B(ex, (object)this, sender, e);
        throw;
      }
    }

    private void OnUseDefaultsRequested(object sender, EventArgs e)
    {
      try
      {
        // Only the width is reset; direction and style keep their dialog values. Any preview
        // request raised by the assignment is ignored, and the explicit UpdatePreview call gives a
        // single recompute.
        this.suppressPreview = true;
        {
          cutterCompensationVM.CutterCompensationWidth = this.defaultCutterCompensationWidth;

          UpdatePreview();
        }
        this.suppressPreview = false;
      }
      catch (Exception ex)
      {
        QPK.B(ex, (object)this, sender, e);
        throw;
      }
    }

    private void OnShowAllActionDialogs(object sender, ActionDialogEventArgs e)
    {
      try
      {
        if (this.cutterCompensationVM != null)
        {
          // Show and hide requests apply only while Running; after completion the window stays
          // closed.
          if (this.actionState == ActionState.Running)
          {
            if (e.ShowDialog)
            {
              this.cutterCompensationVM.ShowWindow();
            }
            else
            {
              this.cutterCompensationVM.HideWindow();
            }
          }
        }
      }
      catch (Exception ex)
      {
        QPK.B(ex, (object)this, sender, (object)e);
        throw;
      }
    }

    private void OnClosed(object sender, EventArgs e)
    {
      try
      {
        // Closing the window while Running ends the action with no document change; if another
        // path already completed it, nothing happens.
        if (this.actionState == ActionState.Running)
        {
          actionState = ActionState.Completed;
          actionReceiver.ClearMaskedShapes();
          actionReceiver.InvalidateView(InvalidateViewLevels.All);

          if (ActionCompleted != null)
          {
            ActionCompleted(this, new ActionResultEventArgs(false));
          }
        }
      }
      catch (Exception ex)
      {
        QPK.B(ex, (object)this, sender, e);
        throw;
      }
    }
    #endregion
  }
}
