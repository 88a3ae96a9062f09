/*
 * Moves the shapes selected on the canvas out of the current image's document into another image
 * of the scan project. The target can be an existing layer, a new layer of an existing image, or a
 * new image created for them. All the work happens inside Initialize: it fills a MoveToImageVM
 * from the project, shows the modal MoveToImageWindow and, on OK, dispatches through
 * MoveSelectedShapes to one of three move methods. Each move method reads the selection first,
 * deletes the selected shapes from the current document through the action receiver, then adds
 * them to the target layer.
 */
namespace A;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using ScanMaster.CadForms;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

internal class MoveToImageAction : IAction
{
  /// <summary>
  /// Set by Initialize; every move and removal goes through it, so no private method works before
  /// Initialize has run.
  /// </summary>
  private IActionReceiver actionReceiver;
  /// <summary>
  /// Supplies the scan project whose image list is read for the dialog and extended by CreateImage.
  /// </summary>
  private IScanProjectContext projectHost;

  public event EventHandler<ActionResultEventArgs> ActionCompleted;

  public MoveToImageAction(IScanProjectContext host) => this.projectHost = host;

  /// <summary>
  /// Adds no context menu entries and draws nothing on the canvas.
  /// </summary>
  public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
  {
  }

  public void Draw(IShapeDraw graphics)
  {
  }

  /// <summary>
  /// Throws on a null receiver before touching any state. The image whose ShapeDocument equals the
  /// receiver's document is kept as the source and left out of the dialog's choices. Every other
  /// image contributes its name, its layer names and a suggested next layer name.
  /// </summary>
  public void Initialize(IActionReceiver actReceiver)
  {
    if (actReceiver == null)
      throw new ArgumentNullException(nameof(actReceiver));
    this.actionReceiver = actReceiver;
    MoveToImageVM viewModel = new MoveToImageVM();
    viewModel.ExistingImageRadioEnable = true;
    ScanProject scanProject = this.projectHost.ScanProject;
    ShapeDocument document = this.actionReceiver.Document;
    ScanImage scanImage = (ScanImage) null;
    Dictionary<string, List<string>> dictionary1 = new Dictionary<string, List<string>>();
    Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
    foreach (ScanImage image in scanProject.ScanImageList)
    {
      if (document.Equals((object) image.ShapeDocument))
      {
        scanImage = image;
      }
      else
      {
        string documentName = image.DocumentName;
        viewModel.ExistingImageNameList.Add(documentName);
        List<string> stringList = new List<string>();
        foreach (IxtadorLayer layer in image.ShapeDocument.LayerList)
          stringList.Add(layer.LayerName);
        // If two other images share a document name, the last one wins, as in FindSelectedImage.
        dictionary1[documentName] = stringList;
        dictionary2[documentName] = this.SuggestLayerName(image);
      }
    }
    viewModel.ImageLayerMap = dictionary1;
    // With no other images the existing-image option is disabled, and the dialog starts in
    // new-image mode below.
    if (dictionary1.Count == 0)
      viewModel.ExistingImageRadioEnable = false;
    viewModel.LayerNameSuggestionMap = dictionary2;
    string imageName = this.SuggestImageName();
    if (imageName != string.Empty)
      viewModel.EnteredImageNameValue = imageName;
    // The first other image is preselected. If it has layers, its first layer is preselected and
    // the layer name field is prefilled with that image's suggestion. OK starts enabled here but
    // disabled in new-image mode.
    if (viewModel.ExistingImageNameList.Count > 0)
    {
      viewModel.SelectedImageName = viewModel.ExistingImageNameList[0];
      viewModel.ExistingImageSelect = true;
      if (dictionary1[viewModel.SelectedImageName].Count > 0)
      {
        viewModel.ExistingLayerNameList = dictionary1[viewModel.SelectedImageName];
        viewModel.SelectedLayerName = viewModel.ExistingLayerNameList[0];
        viewModel.EnteredLayerNameValue = dictionary2[viewModel.SelectedImageName];
        viewModel.ExistingLayerSelect = true;
        viewModel.ExistingLayerSelectReadOnlyStatus = true;
        viewModel.ExistingLayerRadioEnableStatus = true;
        viewModel.CanEnableOKButton = true;
      }
      else
      {
        viewModel.ExistingLayerSelect = false;
        viewModel.CanEnableOKButton = true;
      }
    }
    else
    {
      viewModel.NewImageSelect = true;
      viewModel.CanEnableOKButton = false;
      // A new image has no layers yet, so the base name is used directly.
      viewModel.EnteredLayerNameValue = "LayerA";
    }
    // IsInitialized is set only after every field is filled and before the window is shown.
    viewModel.IsInitialized = true;
    bool? dialogResult = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog((System.Windows.Window) new MoveToImageWindow(viewModel));
    // Shapes move only when the dialog returns true. ActionCompleted is raised afterwards either
    // way, but only if there is a subscriber.
    if (dialogResult.Value)
      this.MoveSelectedShapes(viewModel, scanImage);
    if (this.ActionCompleted == null)
      return;
    this.ActionCompleted((object) this, new ActionResultEventArgs(true, true));
  }

  /// <summary>
  /// Returns LayerA followed by one more than the largest numeric suffix among layers named exactly
  /// LayerA plus digits without leading zeros. The name ordering is string order, but the loop
  /// takes the maximum, so the order does not matter. Example: LayerA2 and LayerA10 give a maximum
  /// of 10, so LayerA11. No match, or only LayerA0, leaves the maximum at 0 and gives LayerA1.
  /// </summary>
  private string SuggestLayerName(ScanImage image)
  {
    string str1 = string.Empty;
    string str2 = "LayerA";
    string pattern = "^LayerA(0|[1-9][0-9]*)$";
    Regex regex = new Regex(pattern);
    List<IxtadorLayer> layers = Enumerable.ToList<IxtadorLayer>(Enumerable.OrderBy<IxtadorLayer, string>(Enumerable.Where<IxtadorLayer>((IEnumerable<IxtadorLayer>) image.ShapeDocument.LayerList, (Func<IxtadorLayer, bool>) (c => regex.IsMatch(c.LayerName))), (Func<IxtadorLayer, string>) (s => s.LayerName)));
    int num = 0;
    if (layers != null && layers.Count > 0)
    {
      foreach (IxtadorLayer layer in layers)
      {
        // The regex guarantees the text after the prefix is only digits, so the parse cannot fail
        // on format.
        int int32 = int.Parse(layer.LayerName.Substring(str2.Length));
        if (num < int32)
          num = int32;
      }
      if (num > 0)
      {
        int num2 = num + 1;
        str1 = str2 + num2.ToString();
        return str1;
      }
    }
    str1 = str2 + "1";
    return str1;
  }

  /// <summary>
  /// Same scheme as SuggestLayerName, applied to the names of all project images, the current one
  /// included. ImageA3 and ImageA7 give ImageA8; none gives ImageA1.
  /// </summary>
  private string SuggestImageName()
  {
    string str1 = string.Empty;
    string str2 = "ImageA";
    string pattern = "^ImageA(0|[1-9][0-9]*)$";
    Regex regex = new Regex(pattern);
    List<ScanImage> images = Enumerable.ToList<ScanImage>(Enumerable.OrderBy<ScanImage, string>(Enumerable.Where<ScanImage>((IEnumerable<ScanImage>) this.projectHost.ScanProject.ScanImageList, (Func<ScanImage, bool>) (c => regex.IsMatch(c.DocumentName))), (Func<ScanImage, string>) (s => s.DocumentName)));
    int val1 = 0;
    if (images != null && images.Count > 0)
    {
      foreach (ScanImage scanImage in images)
      {
        int value = int.Parse(scanImage.DocumentName.Substring(str2.Length));
        if (val1 < value)
          val1 = value;
      }
      if (val1 > 0)
      {
        int num = val1 + 1;
        str1 = str2 + num.ToString();
        return str1;
      }
    }
    str1 = str2 + "1";
    return str1;
  }

  /// <summary>
  /// The three paths are existing image plus existing layer, existing image plus new layer, or a
  /// new image. The two existing-image branches repaint the view again after moving; the new-image
  /// path relies on the repaint inside RemoveSelectedShapes.
  /// </summary>
  private void MoveSelectedShapes(MoveToImageVM viewModel, ScanImage currentImage)
  {
    if (viewModel.ExistingImageSelect)
    {
      if (viewModel.ExistingLayerSelect)
      {
        this.MoveToExistingLayer(viewModel, currentImage);
        this.actionReceiver.InvalidateView((InvalidateViewLevels) 3, true);
      }
      else
      {
        this.MoveToNewLayer(viewModel, currentImage);
        this.actionReceiver.InvalidateView((InvalidateViewLevels) 3, true);
      }
    }
    else
      this.MoveToNewImage(viewModel, currentImage);
  }

  /// <summary>
  /// Takes the selection before clearing it, so the shapes can still be deleted one by one
  /// afterwards. The view is then repainted with the forced flag.
  /// </summary>
  private void RemoveSelectedShapes(ScanImage image)
  {
    ReadOnlyCollection<IxtadorShape> selectedShapes = this.actionReceiver.SelectedShapes;
    this.actionReceiver.ClearSelectedShapes();
    foreach (IxtadorShape shape in selectedShapes)
      this.actionReceiver.DeleteShapes(shape);
    this.actionReceiver.InvalidateView((InvalidateViewLevels) 3, true);
    this.actionReceiver.InvalidateView((InvalidateViewLevels) 3, true);
  }

  /// <summary>
  /// Matches by exact, case-sensitive string equality on DocumentName and returns null when no
  /// image has the selected name.
  /// </summary>
  private ScanImage FindSelectedImage(MoveToImageVM viewModel)
  {
    ScanImage scanImage1 = (ScanImage) null;
    ScanProject scanProject = this.projectHost.ScanProject;
    foreach (ScanImage scanImage2 in scanProject.ScanImageList)
    {
      if (viewModel.SelectedImageName.Equals(scanImage2.DocumentName))
        scanImage1 = scanImage2;
    }
    return scanImage1;
  }

  /// <summary>
  /// Builds the image from the project settings and converts the laser settings of the project's
  /// laser type into properties in the current document's units. The image is registered in the
  /// project before its layers are cleared, so the only layer it ends up with is the one
  /// MoveToNewImage adds.
  /// </summary>
  private ScanImage CreateImage(string imageName)
  {
    ScanProject scanProject = this.projectHost.ScanProject;
    LaserSettings laserSetting = this.projectHost.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(scanProject.ProjectSettings.LaserType);
    ScanImage scanImage = new ScanImage(scanProject.ProjectSettings);
    scanImage.LaserProperties = LaserPropertyUtil.GetLaserProperties(laserSetting, this.actionReceiver.Document.Units);
    scanImage.DocumentName = imageName;
    scanProject.ScanImageList.Add(scanImage);
    scanImage.ShapeDocument.LayerList.Clear();
    return scanImage;
  }

  private void MoveToExistingLayer(MoveToImageVM viewModel, ScanImage currentImage)
  {
    // The selection is read before RemoveSelectedShapes clears it, and is then handed to the
    // target layer.
    IList<IxtadorShape> selectedShapes = this.actionReceiver.SelectedShapes;
    ScanImage scanImage = this.FindSelectedImage(viewModel);
    // If no image has the selected name, nothing is removed or moved.
    if (scanImage != null)
    {
      this.RemoveSelectedShapes(currentImage);
      // Only the first layer whose name equals the selected one receives the shapes.
      for (int index = 0; index < scanImage.ShapeDocument.LayerList.Count; ++index)
      {
        if (scanImage.ShapeDocument.LayerList[index].LayerName.Equals(viewModel.SelectedLayerName))
        {
          scanImage.ShapeDocument.LayerList[index].AddShapes((IEnumerable<IxtadorShape>) selectedShapes);
          break;
        }
      }
    }
  }

  private void MoveToNewLayer(MoveToImageVM viewModel, ScanImage currentImage)
  {
    IList<IxtadorShape> selectedShapes = this.actionReceiver.SelectedShapes;
    ScanImage scanImage1 = this.FindSelectedImage(viewModel);
    if (scanImage1 != null)
    {
      this.RemoveSelectedShapes(currentImage);
      // The new layer takes its name from the dialog's text field and gets the same flag value as
      // layers made by MoveToNewImage. It is filled shape by shape and appended to the end of the
      // target image's layer list.
      IxtadorLayer layer = new IxtadorLayer();
      layer.LayerName = viewModel.EnteredLayerNameValue;
      layer.LayerFlag = (IxtadorLayerFlags) 127;
      foreach (IxtadorShape shape in (IEnumerable<IxtadorShape>) selectedShapes)
        layer.AddShapes(shape);
      ScanImage scanImage2 = scanImage1;
      scanImage2.ShapeDocument.LayerList.Add(layer);
    }
  }

  private void MoveToNewImage(MoveToImageVM viewModel, ScanImage currentImage)
  {
    IList<IxtadorShape> selectedShapes = this.actionReceiver.SelectedShapes;
    // The new image is added to the project under the entered name before the shapes leave the
    // current document.
    ScanImage scanImage = this.CreateImage(viewModel.EnteredImageNameValue);
    if (scanImage != null)
    {
      this.RemoveSelectedShapes(currentImage);
      IxtadorLayer layer = new IxtadorLayer();
      layer.LayerName = viewModel.EnteredLayerNameValue;
      layer.LayerFlag = (IxtadorLayerFlags) 127;
      foreach (IxtadorShape shape in (IEnumerable<IxtadorShape>) selectedShapes)
        layer.AddShapes(shape);
      scanImage.ShapeDocument.LayerList.Add(layer);
    }
  }

  /// <summary>
  /// The canvas input handlers do nothing, so the action reacts to no keyboard or mouse input once
  /// Initialize returns.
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
  /// Does nothing; any move has already been applied by Initialize.
  /// </summary>
  public void Terminate()
  {
  }
}
