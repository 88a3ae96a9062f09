/*
 * Lets the user choose an image file and adds it to the canvas as an image shape, either at the
 * coordinate origin with a size taken from its resolution, or inside a rectangle the user marks
 * with two picked points. Initialize shows the file dialog, checks the file and loads it through
 * ImageUtils into a MagickImage. It then either inserts the shape at once or pushes a
 * PointGettingAction and sets currentStep to FirstDiag. PointGettingAction_ActionCompleted moves
 * FirstDiag to Diag and, on the second point, sizes the shape, derives its DPI, attaches laser
 * properties and adds it under an undo token. Draw and GetCurrentPosition share ixtadorPoint and
 * pointGettingAction to preview the rectangle, and the insert, error and termination paths all
 * raise ActionCompleted.
 */
namespace ScanMaster.Act.Actions
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Drawing;
  using System.Globalization;
  using System.IO;
  using System.Reflection;
  using System.Threading;
  using System.Windows.Forms;
  using BitMiracle.LibTiff.Classic;
  using ImageMagick;
  using WelveVex.ScanDevice.Base;
  using Ixtador.Framework;
  using Ixtador.Framework.Factory;
  using Ixtador.Framework.Shapes;
  using Ixtador.Framework.Native;
  using Ixtador.Framework.UndoRedo;
  using Ixtador.Forms.Cad;

  using ScanMaster;
  using ScanMaster.Data;
  using ScanMaster.Data.Image2D;
  using ScanMaster.Data.Laser;
  using ScanMaster.Data.Shapes;
  using ScanMaster.PropertyViewer;
  using ScanMasterDesigner.Framework.Extensions;
  using ScanMaster.Properties;

  /// <summary>    /// Represents 'ImageInsertingAction' class.    /// </summary>
  internal class ImageInsertingAction : IAction, IDisposable
  {
    #region Variables

    /// <summary>
    /// The point-picking sub-action currently pushed on the receiver. A new instance is created for
    /// each corner, and GetCurrentPosition reads its AcquiredPoint.
    /// </summary>
    private PointGettingAction pointGettingAction;
    /// <summary>
    /// Progress of the insertion: Start until a file is loaded, FirstDiag while the first corner is
    /// awaited, Diag while the second is awaited. Draw, Terminate and the point callback all branch
    /// on it.
    /// </summary>
    private EaglobalStep currentStep;
    /// <summary>
    /// Set by Initialize. The other members use it without null checks, so Initialize must run
    /// first.
    /// </summary>
    private IActionReceiver actReceiver;
    /// <summary>
    /// The shape built from the loaded file. Initialize creates it, and either Initialize or the
    /// second-point callback completes it and adds it to the document.
    /// </summary>
    private IxtadorImage ixtadorImage;
    /// <summary>
    /// First corner picked, cloned from the sub-action so that later picks do not change it.
    /// </summary>
    private IxtadorPoint ixtadorPoint;
    private ScanParameters scanParameters;
    /// <summary>
    /// Source of the LaserProperties that are cloned onto each inserted image.
    /// </summary>
    private ScanImage scanImage;
    private string previousDirPath;
    /// <summary>
    /// When true, Initialize inserts the image at (0,0,0) with a size taken from its DPI instead of
    /// asking for corner points.
    /// </summary>
    private bool forceInsertInToCoodinateSystemOrigin;
    /// <summary>
    /// Backing delegate for ActionCompleted, updated without locks by the event accessors.
    /// </summary>
    private EventHandler<ActionResultEventArgs> actionCompeted;
    private bool disposedValue;

    #endregion Variables

    #region Constructors and Destructors

    /// <summary>    /// Initializes a new instance of the ImageInsertingAction class.    /// </summary>
    /// <param name="forceInsertInToCoodinateSystemOrigin"></param>
    /// <param name="scanParameters"></param>
    /// <param name="scanImage"></param>
    public ImageInsertingAction(bool forceInsertInToCoodinateSystemOrigin, ScanParameters scanParameters, ScanImage scanImage)
    {
      this.forceInsertInToCoodinateSystemOrigin = forceInsertInToCoodinateSystemOrigin;
      // A new action begins at Start, and Initialize resets it to Start again.
      this.currentStep = EaglobalStep.Start;
      this.scanParameters = scanParameters;
      this.scanImage = scanImage;
    }

    #endregion Constructors and Destructors

    #region Events

    /// <summary>    /// Add or remove on process complete handler.    /// </summary>
    public event EventHandler<ActionResultEventArgs> ActionCompleted
    {
      // The handler is combined with a snapshot of the field, and the result is published only if
      // the field still holds that snapshot. If another thread changed the field in between, the
      // add is retried, so no concurrent subscription is lost.
      add
      {
        EventHandler<ActionResultEventArgs> act;
        EventHandler<ActionResultEventArgs> oldValue = this.actionCompeted;
        do
        {
          act = oldValue;
          EventHandler<ActionResultEventArgs> newVal = (EventHandler<ActionResultEventArgs>)Delegate.Combine(act, value);
          // CompareExchange returns the value it found. If that differs from act, the loop retries
          // with the newer value.
          oldValue = Interlocked.CompareExchange(ref this.actionCompeted, newVal, act);
        }
        while(oldValue != act);
      }

      // Uses the same compare-and-swap retry as add, but with Delegate.Remove. Removing a handler
      // that was never added leaves the list unchanged.
      remove
      {
        EventHandler<ActionResultEventArgs> act;
        EventHandler<ActionResultEventArgs> oldValue = this.actionCompeted;
        do
        {
          act = oldValue;
          EventHandler<ActionResultEventArgs> newVal = (EventHandler<ActionResultEventArgs>)Delegate.Remove(act, value);
          oldValue = Interlocked.CompareExchange(ref this.actionCompeted, newVal, act);
        }
        while(oldValue != act);
      }
    }

    #endregion Events

    #region Public Methods and Operators

    /// <summary>    /// Append the context menu item.    /// </summary>
    /// <param name="menus">Context Menu Item List</param>
    public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
    {
    }

    /// <summary>    /// Draw    /// </summary>
    /// <param name="graphics">Object to draw</param>
    public void Draw(IShapeDraw graphics)
    {
      // The preview rectangle is drawn only while the second corner is awaited, because
      // ixtadorPoint holds the first corner only from then on.
      if(this.currentStep == EaglobalStep.Diag)
      {
        // Uses the same point as the final insert, including any Shift adjustment, so the preview
        // matches the result.
        IxtadorPoint currentPosition = this.GetCurrentPosition();
        // Min and Max normalize the corners so that dragging in any direction works. For example,
        // points (10,40) and (30,5) give (10,5) to (30,40).
        float x1 = Math.Min(this.ixtadorPoint.X, currentPosition.X);
        float y1 = Math.Min(this.ixtadorPoint.Y, currentPosition.Y);
        float x2 = Math.Max(this.ixtadorPoint.X, currentPosition.X);
        float y2 = Math.Max(this.ixtadorPoint.Y, currentPosition.Y);
        graphics.SetDrawingColor(this.actReceiver.Environment.EditingShapeColor);
        // DrawRectangle receives two corner coordinates, not a width and height.
        graphics.DrawRectangle(x1, y1, x2, y2);
      }
    }

    /// <summary>    /// Initialize Action    /// </summary>
    /// <param name="actReceiver">Action receiver</param>
    public void Initialize(IActionReceiver actReceiver)
    {
      if(null == actReceiver)
      {
        // The exception's parameter name is built through reflection as namespace.class.method
        // rather than from the argument name.
        throw new ArgumentNullException(MethodBase.GetCurrentMethod().ReflectedType.Namespace + "." + (MethodBase.GetCurrentMethod().ReflectedType.Name + ("." + MethodBase.GetCurrentMethod().Name)));
      }

      this.actReceiver = actReceiver;
      // Right-to-left UI cultures get RtlReading on the error message boxes; other cultures get no
      // options.
      var yesButtonPressed = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading : 0;
      MyFileOpenDialog dlg = new MyFileOpenDialog(MyFileOpenType.Open, this.actReceiver.Document.Units);
      dlg.FileName = Resources.General_SelectImage;
      dlg.FilterIndex = 1;

      // canance stays true until the file passes the checks. It chooses between loading and the
      // unselected-file error, and, together with the dialog result, whether the cancel report at
      // the end runs.
      bool canance = true;
      string errMsg = string.Empty;
      // Reset so that a repeated Initialize starts from the beginning.
      this.currentStep = EaglobalStep.Start;

      var dialogResult = dlg.ShowDialog();
      if(MyDialogResult.Ok == dialogResult)
      {
        string filePath = dlg.FileName;
        // A missing file or an unlisted extension leaves canance true and an empty errMsg, so the
        // error branch below runs.
        if(IsSupportedImageFile(filePath))
        {
          // Files with a .bmp extension, in any letter case, get a header check before loading;
          // the other listed extensions are accepted as they are.
          if(string.Equals(Path.GetExtension(filePath), ".BMP", StringComparison.OrdinalIgnoreCase))
          {
            var imgData1 = File.ReadAllBytes(filePath);
            var B = (byte)'B';
            var M = (byte)'M';
            var NOT_TIF = (byte)'I';

            // The file passes only if it has more than two bytes, starts with 'B' and 'M', and its
            // third byte is not 'I'. Otherwise errMsg is filled and later appended to the error
            // text.
            if((imgData1.Length > 2) && (imgData1[0] == B) && (imgData1[1] == M) && (imgData1[2] != NOT_TIF))
            {
              canance = false;
            }
            else
            {
              errMsg = Resources.ImageInsertingAction_CannotOpenBitmapFile;
            }
          }
          else
          {
            canance = false;
          }
        }

        if(canance == false)
        {
          try
          {
            string errMesg1 = string.Empty;
            // A failed load can return null with a message in errMesg1 instead of throwing.
            MagickImage imgData = ImageUtils.CreateMagickImageData(filePath, out errMesg1);
            if(null != imgData)
            {
              this.ixtadorImage = (IxtadorImage)ShapeFactory.CreateShape(IxtadorShapeType.Image);
              this.ixtadorImage.ImageMagickImageData = imgData;

              // Create image property
              ImageProperties imageProperty = (ImageProperties)PropertyFactory.CreateProperty(ImageProperties.ImagePropertiesPropertyName);
              // The property is attached now so that the second-point callback can fetch it with
              // GetProperty.
              this.ixtadorImage.Extender.SetProperty(ImageProperties.ImageShapePropertyName, imageProperty);
              // Origin mode finishes the whole insert here, with no point picking.
              if(this.forceInsertInToCoodinateSystemOrigin)
              {
                this.ixtadorImage.Location.X = 0.0f;
                this.ixtadorImage.Location.Y = 0.0f;
                this.ixtadorImage.Location.Z = 0.0f;
                // 96 DPI is used when neither the file's density nor its default density is
                // usable.
                float dpiX = 96.0f;
                float dpiY = 96.0f;

                if(this.ixtadorImage.ImageMagickImageData != null)
                {
                  // A zero density on either axis means the file gives none, so the default
                  // density is tried instead.
                  if((this.ixtadorImage.ImageMagickImageData.Density.X != 0.0) && (this.ixtadorImage.ImageMagickImageData.Density.Y != 0.0))
                  {
                    // Density in pixels per centimetre is turned into pixels per inch by
                    // multiplying by 2.54. For example, 118.11 px/cm becomes about 300 DPI.
                    float resoRatio = (imgData.Density.Units == DensityUnit.PixelsPerCentimeter) ? 2.54f : 1.0f;
                    dpiX = (float)this.ixtadorImage.ImageMagickImageData.Density.X * resoRatio;
                    dpiY = (float)this.ixtadorImage.ImageMagickImageData.Density.Y * resoRatio;
                  }
                  else
                  {
                    // Fall back to the default resolution of the image
                    Density defaultDensity = this.ixtadorImage.ImageMagickImageData.GetDefaultDensity(DensityUnit.PixelsPerInch);
                    if(defaultDensity != null && defaultDensity.X != 0.0 && defaultDensity.Y != 0.0)
                    {
                      dpiX = (float)defaultDensity.X;
                      dpiY = (float)defaultDensity.Y;
                    }
                  }

                  // Size in inches is pixels divided by DPI; for example, 3000 px at 300 DPI gives
                  // 10. Scale below turns this into document units.
                  this.ixtadorImage.ImageWidth = this.ixtadorImage.ImageMagickImageData.Width / dpiX;
                  this.ixtadorImage.ImageHeight = this.ixtadorImage.ImageMagickImageData.Height / dpiY;
                  imageProperty.DpiHorizontal = dpiX;
                  imageProperty.DpiVertical = dpiY;

                  // Do not convert image depth polygon scanner
                  if(null != this.scanParameters.ScanProject.ProjectSettings.PolygonScanningHeadSupportData)
                  {
                    // Output depth is forced to 8 bits only when the project has polygon head
                    // support data with scanning enabled; otherwise the property keeps its own
                    // value.
                    if(this.scanParameters.ScanProject.ProjectSettings.PolygonScanningHeadSupportData.PolygonScanningEnabled)
                    {
                      imageProperty.OutputImageColorDepth = OutputImageColorDepthStyle.Depth8Bits;
                    }
                  }

                  // Stores the updated property again under the same name.
                  this.ixtadorImage.Extender.SetProperty(ImageProperties.ImageShapePropertyName, imageProperty);
                }

                var unit = this.actReceiver.Document.Units;
                float customUnitsPerInch = unit.CustomUnitsPerInch;
                this.ixtadorImage.ImageAngle = 0.0f;
                // Scales the inch-based size by the document's units per inch. For example, 10
                // inches at 25.4 units per inch gives 254.
                this.ixtadorImage.Scale(customUnitsPerInch);

                // Each image gets its own clone of the scan image's laser settings, so editing one
                // shape's values does not change the source.
                LaserProperties laserProperty = this.scanImage.LaserProperties.Clone();
                // Adjusts the cloned laser values that depend on modulation frequency for this
                // shape, the polygon head data and the document units.
                ShapePropertyUtil.UpdateModulationFrequencyRelatedLaserPoperties(this.ixtadorImage, laserProperty, this.scanParameters.ScanProject.ProjectSettings.PolygonScanningHeadSupportData, this.actReceiver.Document.Units);
                this.ixtadorImage.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, laserProperty);

                // Shapes added between IssueNewToken and ReturnToken are recorded as one undo step
                // with the given caption.
                var undoToken = this.actReceiver.UndoRedoStack.IssueNewToken(this.actReceiver.CanvasId, Resources.UndoRedoToken_ImageInsertingAction_ImageInsert);
                this.actReceiver.AddNewShapes(this.ixtadorImage);
                this.actReceiver.UndoRedoStack.ReturnToken(undoToken);
                this.actReceiver.InvalidateView(InvalidateViewLevels.ShapeAddingOrRemoving);
                this.actReceiver.AddToSelectedShapes(this.ixtadorImage);
                if(this.actionCompeted != null)
                {
                  // Raised with default event arguments once the image is in the document and
                  // selected.
                  this.actionCompeted(this, new ActionResultEventArgs());
                }
              }
              else
              {
                // Point mode: a sub-action is pushed to collect the first corner, and its
                // completion comes back to PointGettingAction_ActionCompleted.
                this.pointGettingAction = this.actReceiver.CreatePointGettingAction();
                this.pointGettingAction.Tooltip = Resources.ImageInsertingAction_FirstDiagPoint;
                this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.PointGettingAction_ActionCompleted);
                // The sub-action is pushed on the receiver before its own Initialize is called.
                this.actReceiver.PushAction(this.pointGettingAction);
                this.pointGettingAction.Initialize(this.actReceiver);
                this.currentStep = EaglobalStep.FirstDiag;
              }
            }
            else if(!string.IsNullOrEmpty(errMesg1))
            {
              // The message is shown only when the loader supplied one. A null image with no
              // message shows nothing and raises no completion event.
              MessageBox.Show(errMesg1, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, yesButtonPressed);
            }
          }
          catch(ArgumentException)
          {
            // An ArgumentException from loading or building the shape is reported as an
            // unsupported format. The cursor is reset, failure is raised with (false, false), and
            // the view is refreshed before the message box appears.
            this.actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Normal);
            if(this.actionCompeted != null)
            {
              this.actionCompeted(this, new ActionResultEventArgs(false, false));
            }

            this.actReceiver.InvalidateView(InvalidateViewLevels.ShapeAddingOrRemoving);
            DialogResult result1 = MessageBox.Show(Resources.ImageInsertingAction_UnsupportedFileFormat, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, yesButtonPressed);
          }
        }
        else
        {
          // The file failed the checks, so failure is raised. The error shown has errMsg appended,
          // which is empty unless the bitmap header check failed.
          this.actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Normal);
          if(this.actionCompeted != null)
          {
            this.actionCompeted(this, new ActionResultEventArgs(false, false));
          }

          this.actReceiver.InvalidateView(InvalidateViewLevels.ShapeAddingOrRemoving);
          DialogResult result2 = MessageBoxUtil.ShowError(Resources.ImageInsertingAction_UnselectedFile + errMsg);
        }
      }

      dlg.Dispose();
      // Reports failure when the dialog was cancelled, so nothing was inserted.
      if(canance && MyDialogResult.Ok != dialogResult)
      {
        this.actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Normal);
        if(this.actionCompeted != null)
        {
          this.actionCompeted(this, new ActionResultEventArgs(false, false));
        }

        this.actReceiver.InvalidateView(InvalidateViewLevels.ShapeAddingOrRemoving);
      }
    }

    /// <summary>    /// Process KeyDown    /// </summary>
    /// <param name="keyEventArgs">Parameter of KeyDown</param>
    public void KeyDown(CanvasKeyEventArgs keyEventArgs)
    {
      if(null == keyEventArgs)
      {
        throw new ArgumentNullException("keyEventArgs");
      }

      // Escape clears the selection and ends the action through Terminate, which raises
      // ActionCompleted with the termination flag.
      if(keyEventArgs.KeyCode == Keys.Escape)
      {
        this.actReceiver.ClearSelectedShapes();
        this.Terminate();
        keyEventArgs.Handled = true;
      }
    }

    /// <summary>    /// Process KeyUp    /// </summary>
    /// <param name="keyEventArgs">Parameter of KeyUp</param>
    public void KeyUp(CanvasKeyEventArgs keyEventArgs)
    {
    }

    /// <summary>    /// Process mouseDown    /// </summary>
    /// <param name="mouseEventArgs">Parameter of MouseDown</param>
    public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
    {
      if(mouseEventArgs == null)
      {
        throw new ArgumentNullException("mouseEventArgs");
      }

      // Right-button presses are marked handled and do nothing else here.
      if(mouseEventArgs.Button == MouseButtons.Right)
      {
        mouseEventArgs.Handled = true;
      }
    }

    /// <summary>    /// Process MouseMove    /// </summary>
    /// <param name="mouseEventArgs">Parameter of MouseMove</param>
    public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
    {
      if(mouseEventArgs == null)
      {
        throw new ArgumentNullException("mouseEventArgs");
      }

      // Every move redraws the view so that Draw can follow the cursor with the rubber-band
      // rectangle while in Diag.
      this.actReceiver.InvalidateView(InvalidateViewLevels.ShapeAddingOrRemoving);
      mouseEventArgs.Handled = true;
    }

    /// <summary>    /// Process MouseUp    /// </summary>
    /// <param name="mouseEventArgs">Parameter of MouseUp</param>
    public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
    {
    }

    /// <summary>    /// Process MouseWheel, Handled property is True.    /// </summary>
    /// <param name="mouseEventArgs">Parameter of MouseWheel</param>
    public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
    {
    }

    /// <summary>    /// Terminate ActionReceiver    /// </summary>
    public void Terminate()
    {
      IntPtr winhandle;

      // In both point steps, the pending point sub-action is terminated.
      if(this.currentStep == EaglobalStep.FirstDiag)
      {
        this.pointGettingAction.Terminate();
      }
      else if(this.currentStep == EaglobalStep.Diag)
      {
        this.pointGettingAction.Terminate();
      }
      else if(this.currentStep == EaglobalStep.AfterImageSelecting)
      {
        // It's a forcibly terminating code.
        winhandle = User32NativeMethods.FindWindow(IntPtr.Zero, ImageSelectingForm.WindowTitle);
        // If a window titled ImageSelectingForm.WindowTitle is found, it is sent WM_CLOSE; the
        // returned value is not used.
        if(IntPtr.Zero != winhandle)
        {
          IntPtr result = User32NativeMethods.SendMessage(winhandle, WindowMessage.WM_CLOSE, 0, 0);
        }
      }

      // Every step ends the same way: the normal cursor is restored, ActionCompleted is raised
      // with ActionResultEventArgs(true), and the view is refreshed.
      this.actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Normal);
      if(this.actionCompeted != null)
      {
        this.actionCompeted(this, new ActionResultEventArgs(true));
      }

      this.actReceiver.InvalidateView(InvalidateViewLevels.ShapeAddingOrRemoving);
    }

    #endregion Public Methods and Operators

    #region Methods

    /// <summary>
    /// Returns true only for an existing file whose lower-cased extension is one of the seven
    /// listed. For example, "scan.PNG" passes, while "scan.webp" or a missing path fails.
    /// </summary>
    private static bool IsSupportedImageFile(string filePath)
    {
      string extension;
      string[] extensions;

      if(File.Exists(filePath))
      {
        // Lower-cased with the current culture, then compared ordinally against the list.
        extension = Path.GetExtension(filePath).ToLower(CultureInfo.CurrentCulture);
        extensions = new string[] { ".bmp", ".tif", ".tiff", ".jpg", ".jpeg", ".png", ".gif" };
        bool found = false;
        for(int index = 0; index < extensions.Length; index++)
        {
          if(extension.Equals(extensions[index], StringComparison.Ordinal))
          {
            found = true;
            break;
          }
        }

        return found;
      }

      return false;
    }

    /// <summary>
    /// Called when each point sub-action finishes. The sub-action is removed first, and a pick that
    /// reports TerminationOccurred ends here without changing the step.
    /// </summary>
    private void PointGettingAction_ActionCompleted(object sender, ActionResultEventArgs e)
    {
      this.actReceiver.RemoveAction(this.pointGettingAction);
      if(e.TerminationOccurred)
      {
        return;
      }

      // First corner: it is saved, a new sub-action is pushed for the second corner, and the step
      // moves to Diag.
      if(this.currentStep == EaglobalStep.FirstDiag)
      {
        this.ixtadorPoint = this.pointGettingAction.AcquiredPoint.Clone();
        this.pointGettingAction = this.actReceiver.CreatePointGettingAction();
        this.pointGettingAction.Tooltip = Resources.ImageInsertingAction_NextPoint;
        this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.PointGettingAction_ActionCompleted);
        this.actReceiver.PushAction(this.pointGettingAction);
        this.pointGettingAction.Initialize(this.actReceiver);
        this.currentStep = EaglobalStep.Diag;
        return;
      }

      if(this.currentStep == EaglobalStep.Diag)
      {
        // Second pick, possibly adjusted to the image's aspect ratio while Shift is held.
        IxtadorPoint currentPosition = this.GetCurrentPosition();
        // Only a rectangle with nonzero width and height is inserted. If X or Y equals the first
        // corner, the code after this block runs instead.
        if(currentPosition.X != this.ixtadorPoint.X && currentPosition.Y != this.ixtadorPoint.Y)
        {
          float x1 = Math.Min(this.ixtadorPoint.X, currentPosition.X);
          float y1 = Math.Min(this.ixtadorPoint.Y, currentPosition.Y);
          float x2 = Math.Max(this.ixtadorPoint.X, currentPosition.X);
          float y2 = Math.Max(this.ixtadorPoint.Y, currentPosition.Y);
          // The lower Z of the two picks is used for the whole image.
          float z = Math.Min(this.ixtadorPoint.Z, currentPosition.Z);
          // Location is the minimum corner, so width and height below are always non-negative.
          this.ixtadorImage.Location.X = x1;
          this.ixtadorImage.Location.Y = y1;
          this.ixtadorImage.Location.Z = z;
          this.ixtadorImage.ImageWidth = x2 - x1;
          this.ixtadorImage.ImageHeight = y2 - y1;
          this.ixtadorImage.ImageAngle = 0.0f;

          if(this.ixtadorImage.ImageMagickImageData != null)
          {
            var unit = this.actReceiver.Document.Units;
            float customUnitsPerInch = unit.CustomUnitsPerInch;
            // DPI comes from the marked rectangle. For example, 254 units wide at 25.4 units per
            // inch is 10 inches, so a 3000-pixel-wide image gets 300 DPI.
            float widthInInch = this.ixtadorImage.ImageWidth / customUnitsPerInch;
            float heightInInch = this.ixtadorImage.ImageHeight / customUnitsPerInch;
            float dpiX = this.ixtadorImage.ImageMagickImageData.Width / widthInInch;
            float dpiY = this.ixtadorImage.ImageMagickImageData.Height / heightInInch;

            // Fetches the property attached in Initialize so that its other settings are kept.
            ImageProperties imageProperty = this.ixtadorImage.Extender.GetProperty<ImageProperties>(ImageProperties.ImageShapePropertyName);
            imageProperty.DpiHorizontal = dpiX;
            imageProperty.DpiVertical = dpiY;

            // Do not convert image depth polygon scanner
            if(null != this.scanParameters.ScanProject.ProjectSettings.PolygonScanningHeadSupportData)
            {
              if(this.scanParameters.ScanProject.ProjectSettings.PolygonScanningHeadSupportData.PolygonScanningEnabled)
              {
                imageProperty.OutputImageColorDepth = OutputImageColorDepthStyle.Depth8Bits;
              }
            }

            this.ixtadorImage.Extender.SetProperty(ImageProperties.ImageShapePropertyName, imageProperty);
          }

          // Same laser property setup and undo-wrapped add as the origin path in Initialize.
          LaserProperties laserProperty = this.scanImage.LaserProperties.Clone();
          ShapePropertyUtil.UpdateModulationFrequencyRelatedLaserPoperties(this.ixtadorImage, laserProperty, this.scanParameters.ScanProject.ProjectSettings.PolygonScanningHeadSupportData, this.actReceiver.Document.Units);
          this.ixtadorImage.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, laserProperty);

          var undoToken = this.actReceiver.UndoRedoStack.IssueNewToken(this.actReceiver.CanvasId, Resources.UndoRedoToken_ImageInsertingAction_ImageInsert);
          this.actReceiver.AddNewShapes(this.ixtadorImage);
          this.actReceiver.UndoRedoStack.ReturnToken(undoToken);
          this.actReceiver.InvalidateView(InvalidateViewLevels.ShapeAddingOrRemoving);
          this.actReceiver.AddToSelectedShapes(this.ixtadorImage);
          if(this.actionCompeted != null)
          {
            this.actionCompeted(this, new ActionResultEventArgs());
          }

          return;
        }

        // A zero-width or zero-height pick becomes the new first corner, and another second-corner
        // pick is requested while the step stays at Diag.
        this.ixtadorPoint = this.pointGettingAction.AcquiredPoint.Clone();
        this.pointGettingAction = this.actReceiver.CreatePointGettingAction();
        this.pointGettingAction.Tooltip = Resources.ImageInsertingAction_NextDiagPoint;
        this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.PointGettingAction_ActionCompleted);
        this.actReceiver.PushAction(this.pointGettingAction);
        this.pointGettingAction.Initialize(this.actReceiver);
        this.currentStep = EaglobalStep.Diag;
      }
    }

    /// <summary>
    /// Returns the current pick in 2D. With Shift held, one coordinate is moved so that the
    /// rectangle from ixtadorPoint has the image's width-to-height ratio.
    /// </summary>
    private IxtadorPoint GetCurrentPosition()
    {
      // When Shift is pressed, the rectangle keeps the aspect ratio of the image.
      IxtadorPoint gpPosition = this.pointGettingAction.AcquiredPoint.Clone2D();
      if((Control.ModifierKeys & Keys.Shift) > 0)
      {
        IxtadorPoint gpTopLeft;
        IxtadorPoint gpBotRight;
        gpTopLeft = new IxtadorPoint();
        gpBotRight = new IxtadorPoint();

        gpTopLeft.X = Math.Min(this.ixtadorPoint.X, gpPosition.X);
        gpTopLeft.Y = Math.Min(this.ixtadorPoint.Y, gpPosition.Y);
        gpBotRight.X = Math.Max(this.ixtadorPoint.X, gpPosition.X);
        gpBotRight.Y = Math.Max(this.ixtadorPoint.Y, gpPosition.Y);

        // Stays 1 when there is no image data, which leaves the ratio at 1.
        float m_FileSourceWidth = 1;
        float m_FileSourceHeight = 1;//attention divider 0.....
        if(null != this.ixtadorImage.ImageMagickImageData)
        {
          m_FileSourceWidth = (float)(this.ixtadorImage.ImageMagickImageData.Width);
          m_FileSourceHeight = (float)(this.ixtadorImage.ImageMagickImageData.Height);
        }

        // A zero pixel width snaps X to the first corner; a zero pixel height snaps Y instead.
        if(m_FileSourceWidth == 0.0)
        {
          gpPosition.X = this.ixtadorPoint.X;
        }
        else if(m_FileSourceHeight == 0.0)
        {
          gpPosition.Y = this.ixtadorPoint.Y;
        }
        else if(((m_FileSourceWidth / m_FileSourceHeight) < ((gpBotRight.X - gpTopLeft.X) / (gpBotRight.Y - gpTopLeft.Y))))
        {
          // The marked rectangle is wider than the image ratio, so Y is derived from the width.
          // For example, a 200x100 image with first corner (0,0) and cursor (100,30): 100/30 > 2,
          // so Y becomes 0 + 100*100/200 = 50.
          if(gpPosition.Y > this.ixtadorPoint.Y)
          {
            gpPosition.Y = gpTopLeft.Y + (((gpBotRight.X - gpTopLeft.X) * m_FileSourceHeight) / m_FileSourceWidth);
          }
          else
          {
            // The cursor is above the first corner, so the new Y is measured down from the bottom
            // edge, keeping the rectangle on the cursor's side.
            gpPosition.Y = gpBotRight.Y - (((gpBotRight.X - gpTopLeft.X) * m_FileSourceHeight) / m_FileSourceWidth);
          }
        }
        else
        {
          // Otherwise X is derived from the height. For example, a 200x100 image with first corner
          // (0,0) and cursor (100,80): 100/80 < 2, so X becomes 0 + 80*200/100 = 160.
          if(gpPosition.X > this.ixtadorPoint.X)
          {
            gpPosition.X = gpTopLeft.X + (((gpBotRight.Y - gpTopLeft.Y) * m_FileSourceWidth) / m_FileSourceHeight);
          }
          else
          {
            // The cursor is left of the first corner, so the new X is measured back from the right
            // edge.
            gpPosition.X = gpBotRight.X - (((gpBotRight.Y - gpTopLeft.Y) * m_FileSourceWidth) / m_FileSourceHeight);
          }
        }
      }

      return gpPosition;
    }

    /// <summary>    /// Get display DPI for system and device    /// </summary>
    /// <returns>Array of DPI</returns>
    private float[] GetDisplayDPI()
    {
      // Reads the screen DPI from a Graphics created for the desktop window handle, returning [x,
      // y].
      using(Graphics g = Graphics.FromHwnd(IntPtr.Zero))
      {
        float dpiX = g.DpiX;
        float dpiY = g.DpiY;
        return new float[] { dpiX, dpiY };
      }
    }

    #endregion Methods

    #region Destructors

    /// <summary>    /// Dispose the item.    /// </summary>
    public void Dispose()
    {
      // Dispose(bool) only sets disposedValue, so repeated calls have no further effect.
      this.Dispose(disposing: true);
      GC.SuppressFinalize(this);
    }

    #endregion Destructors

    #region Methods

    /// <summary>    /// Release resources    /// </summary>
    /// <param name="disposing">True, disposing managed resources</param>
    private void Dispose(bool disposing)
    {
      if(!this.disposedValue)
      {
        this.disposedValue = true;
      }
    }

    #endregion Methods

    #region Nested Types

    /// <summary>
    /// Insertion steps. FirstDiag and Diag drive point picking, and Terminate also checks
    /// AfterImageSelecting.
    /// </summary>
    private enum EaglobalStep
    {
      Start = 0,
      FirstDiag = 1,
      Diag = 2,
      AfterImageSelecting = 3,
    }

    #endregion Nested Types
  }
}
