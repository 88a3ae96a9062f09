using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using ScanMaster.AutoBuild;
using ScanMaster.ViewModel;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.PropertyViewer.ShapeTree;
using WelveVex.ScanDevice;

namespace A {
internal partial class ProjectTreeViewModel : PropertyStoreViewModelBase {
  private TwoDScanProjectEditorVM projectVM;
  private bool suppressParentPropertyUpdate;

  public ProjectTreeViewModel(TwoDScanProjectEditorVM projectVM) {
    this.projectVM = projectVM;
  }

  public static bool IsScriptsVisible {
    get {
      try {
        // This is a static check for the current user only. It does not depend on any project.
        return ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.ScanScript.View);
      }
      catch (Exception e) {
        // Exceptions are logged and rethrown, so callers still see the failure.
        QPK.C(e);
        throw;
      }
    }
  }

  public bool IsScriptsSelected {
    get {
      try {
        return projectVM.ScriptEditorGroupVM.IsSelected;
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public bool IsProjectSelected {
    get {
      try {
        // The value is kept in the property store, keyed by this property expression.
        return GetFromStore(() => IsProjectSelected);
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
    set {
      try {
        SetToStore(() => IsProjectSelected, value);
      }
      catch (Exception e) {
        QPK.D(e, this, value);
        throw;
      }
    }
  }

  public bool IsHardwareSelected {
    get {
      try {
        return projectVM.HardwareProfileIdentityGroupVM.IsSelected;
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public bool Is3DModelsSelected {
    get {
      try {
        return projectVM.Model3DEditorGroupVM.IsSelected;
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public bool IsAutomationObjectsSelected {
    get {
      try {
        return projectVM.AutomationObjectEditorGroupVM.IsSelected;
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public bool IsMarkingProcessesSelected {
    get {
      try {
        return projectVM.MarkingProcessEditorGroupVM.IsSelected;
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public DelegateCommand DeleteActiveEditorCommand {
    get {
      try {
        // Every read of a command property builds a new DelegateCommand. Bindings that cache the
        // command do not see later replacements.
        return new DelegateCommand(() => deleteSelectedEditor(), hasActiveEditor);
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public DelegateCommand MoveActiveEditorUpCommand {
    get {
      try {
        return new DelegateCommand(() => reorderSelectedEditorUp(), canMoveActiveEditorUp);
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public DelegateCommand MoveActiveEditorDownCommand {
    get {
      try {
        return new DelegateCommand(() => reorderSelectedEditorDown(), canMoveActiveEditorDown);
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public DelegateCommand Create2DImageCommand {
    get {
      try {
        // Licensing is consulted only when the user rule allows the action. When it does not, a
        // fixed configured value decides instead.
        return new DelegateCommand(() => createNew2DImage(), () => ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.TwoDImage.AddRemove)
          ? ScanMasterDesigner.License.FeatureManager.Allows(ScanMasterDesigner.License.FeatureMatrix.Marking.Standard.NewScanImage)
          : ROK.A(166005) != 0);
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public DelegateCommand Create3DModelCommand {
    get {
      try {
        // 3D model creation checks the same license feature as 2D image creation.
        return new DelegateCommand(() => createNew3DModel(), () => ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.ThreeDImage.AddRemove)
          ? ScanMasterDesigner.License.FeatureManager.Allows(ScanMasterDesigner.License.FeatureMatrix.Marking.Standard.NewScanImage)
          : ROK.A(166009) != 0);
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public DelegateCommand AddExistingModel3DCommand {
    get {
      try {
        // Importing uses only the user rule. No license feature is checked.
        return new DelegateCommand(() => addExisting3DModel(), () => ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.ThreeDImage.AddRemove));
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public DelegateCommand Import2DImageCommand {
    get {
      try {
        return new DelegateCommand(() => import2DImage(), () => ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.TwoDImage.AddRemove));
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public DelegateCommand CreateScriptCommand {
    get {
      try {
        return new DelegateCommand(() => createNewScript(), () => ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.ScanScript.AddRemove));
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  public DelegateCommand ImportScriptCommand {
    get {
      try {
        return new DelegateCommand(() => importScript(), () => ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.ScanScript.AddRemove));
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  /// <summary>
  /// Gets a value that, if true, indicates that the project has automatable objects (trays, tile engines, dll automators, etc).
  /// </summary>
  public bool HasAutomationObjects {
    get {
      try {
        return projectVM.AutomationObjectEditorVMCollection.Any<AutomationObjectVM>();
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  /// <summary>
  /// Gets a value that indicates that the project has 3d model objects.
  /// </summary>
  public bool HasModel3DObjects {
    get {
      try {
        return projectVM.Model3DVMCollection.Any<Model3DEditorVM>();
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  /// <summary>
  /// Gets a value that indicates that the project has marking process objects.
  /// </summary>
  public bool HasMarkingProcesses {
    get {
      try {
        return projectVM.MarkingProcessVMCollection.Any<MarkingProcessVM>();
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  /// <summary>
  /// Gets a value that, if true, indicates that the project has hardware profile identities
  /// </summary>
  public bool HasHardware {
    get {
      try {
        return projectVM.HardwareProfileIdentityVMCollection.Any<HardwareProfileItemVM>();
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  /// <summary>
  /// Gets a delegate for handling selection of project tree items.
  /// </summary>
  public Action<ProjectTreeItemSelectionInfo> ItemSelectionHandlerCommand {
    get {
      try {
        return selectedItemsEventHandler;
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  /// <summary>
  /// Gets or sets a value that indicates whether changes to selection state propagate to the parent view model of editors.
  /// </summary>
  public bool SuppressParentPropertyUpdate {
    get {
      try {
        return suppressParentPropertyUpdate;
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
    set {
      try {
        suppressParentPropertyUpdate = value;
      }
      catch (Exception e) {
        QPK.D(e, this, value);
        throw;
      }
    }
  }

  public object ProjectInitialSelectedEditor {
    get {
      try {
        return GetFromStore(() => ProjectInitialSelectedEditor);
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
    set {
      try {
        SetToStore(() => ProjectInitialSelectedEditor, value);
        // The change is raised explicitly after the store write. The IsProjectSelected setter does
        // not do this.
        RaisePropertyChanged(() => ProjectInitialSelectedEditor);
      }
      catch (Exception e) {
        QPK.D(e, this, value);
        throw;
      }
    }
  }

  /// <summary>
  /// Returns the next editor in the list of editors for the specified editor, checking all lists for the next editor
  /// vm when its end is reached (such that lists combine into one - 2d images, 3d models, scripts, etc).
  /// </summary>
  private EditorVMBase getNextEditor(EditorVMBase editor) {
    // Locals are declared before the try block so the catch can log them all, including partial
    // values at the point of failure.
    EditorVMBase next = null;
    var index = 0;
    var targetIndex = 0;
    var count = 0;
    var editorType = default(EditorKind);
    try {
      next = null;
      index = ROK.A(25227);
      targetIndex = ROK.A(25231);

      // get index in collection
      editorType = editor.EditorType;
      // Each case finds the editor's index within its own collection. When the editor is at the
      // end of its list it steps backward, otherwise it steps forward. A target at or below the
      // threshold falls through to getFirstEditorFrom, or for images to the composite image.
      switch (editorType) {
        case EditorKind.A: {
            // The image case puts the end test first and falls back to CompositeImageVM instead of
            // scanning other lists. This is unlike the other cases.
            index = projectVM.ScanImageVMCollection.IndexOf(editor as ScanImageVM);

            // if at end of collection, go to end of collection - 1, else next
            count = projectVM.ScanImageVMCollection.Count;
            // The image case and the cases below write the condition in opposite directions (>=
            // versus <). Keep this in mind when comparing them.
            targetIndex = (index >= count - ROK.A(25235)) ? index - ROK.A(25239) : index + ROK.A(25243);

            // if there is anything in collection at target index, select it and return
            // else return the composite image
            if (targetIndex > ROK.A(25247)) next = projectVM.ScanImageVMCollection[targetIndex];
            else next = projectVM.CompositeImageVM;
            break;
          }
        case EditorKind.I: {
            index = projectVM.Model3DVMCollection.IndexOf(editor as Model3DEditorVM);
            count = projectVM.Model3DVMCollection.Count;
            targetIndex = (index < count - ROK.A(25251)) ? index + ROK.A(25259) : index - ROK.A(25255);

            // if there is anything in collection at target index, select it and return
            // else find next logical vm and return that
            if (targetIndex > ROK.A(25263)) next = projectVM.Model3DVMCollection[targetIndex];
            else next = getFirstEditorFrom(ROK.A(25267));
            break;
          }
        case EditorKind.C: {
            index = projectVM.ScriptEditorVMCollection.IndexOf(editor as ScriptEditorVM);
            count = projectVM.ScriptEditorVMCollection.Count;
            targetIndex = (index < count - ROK.A(25271)) ? index + ROK.A(25279) : index - ROK.A(25275);

            // if there is anything in collection at target index, select it and return
            // else find next logical vm and return that
            if (targetIndex > ROK.A(25283)) next = projectVM.ScriptEditorVMCollection[targetIndex];
            else next = getFirstEditorFrom(ROK.A(25287));
            break;
          }
        // All four automation editor types share one collection, so they share one branch.
        case EditorKind.E:
        case EditorKind.F:
        case EditorKind.G:
        case EditorKind.H: {
            index = projectVM.AutomationObjectEditorVMCollection.IndexOf(editor as AutomationObjectVM);
            count = projectVM.AutomationObjectEditorVMCollection.Count;
            targetIndex = (index < count - ROK.A(25291)) ? index + ROK.A(25299) : index - ROK.A(25295);

            // if there is anything in collection at target index, select it and return
            // else find next logical vm and return that
            if (targetIndex > ROK.A(25303)) next = projectVM.AutomationObjectEditorVMCollection[targetIndex];
            else next = getFirstEditorFrom(ROK.A(25307));
            break;
          }
        case EditorKind.J:
        case EditorKind.K:
        case EditorKind.M: {
            index = projectVM.MarkingProcessVMCollection.IndexOf(editor as MarkingProcessVM);
            count = projectVM.MarkingProcessVMCollection.Count;
            targetIndex = (index < count - ROK.A(25311)) ? index + ROK.A(25319) : index - ROK.A(25315);

            // if there is anything in collection at target index, select it and return
            // else find next logical vm and return that
            if (targetIndex > ROK.A(25323)) next = projectVM.MarkingProcessVMCollection[targetIndex];
            else next = getFirstEditorFrom(ROK.A(25327));
            break;
          }
        case EditorKind.D: {
            index = projectVM.HardwareProfileIdentityVMCollection.IndexOf(editor as HardwareProfileItemVM);
            count = projectVM.HardwareProfileIdentityVMCollection.Count;
            targetIndex = (index < count - ROK.A(25331)) ? index + ROK.A(25339) : index - ROK.A(25335);

            // if there is anything in collection at target index, select it and return
            // else find next logical vm and return that
            if (targetIndex > ROK.A(25343)) next = projectVM.HardwareProfileIdentityVMCollection[targetIndex];
            else next = getFirstEditorFrom(ROK.A(25347));
            break;
          }
      }

      return next;
    }
    catch (Exception e) {
      QPK.D(e, this, editor, next, index, targetIndex, count, editorType);
      throw;
    }
  }

  /// <summary>
  /// Finds a view model for an item in the project tree, starting with index 0 of the given list in the tree,
  /// and ending with index 0 of the last list in the tree.
  /// </summary>
  private EditorVMBase getFirstEditorFrom(int start) {
    EditorVMBase next = null;
    var i = 0;
    try {
      next = null;
      // The loop counter is offset from start, and the switch subtracts another configured offset.
      // Together these map start onto the case numbers 0 to 4. Cases outside 0 to 4 match nothing,
      // leave next unchanged and let the loop continue.
      i = start + ROK.A(25351);
      // The list order is fixed by the case numbers: 3D models, scripts, automation objects,
      // marking processes, hardware profiles. Scan images are never searched here.
      for (; i < ROK.A(25403); i += ROK.A(25399)) {
        switch (i - ROK.A(25355)) {
          case 0: next = projectVM.Model3DVMCollection.Count > ROK.A(25359) ? projectVM.Model3DVMCollection[ROK.A(25363)] : null; break;
          case 1: next = projectVM.ScriptEditorVMCollection.Count > ROK.A(25367) ? projectVM.ScriptEditorVMCollection[ROK.A(25371)] : null; break;
          case 2: next = projectVM.AutomationObjectEditorVMCollection.Count > ROK.A(25375) ? projectVM.AutomationObjectEditorVMCollection[ROK.A(25379)] : null; break;
          case 3: next = projectVM.MarkingProcessVMCollection.Count > ROK.A(25383) ? projectVM.MarkingProcessVMCollection[ROK.A(25387)] : null; break;
          case 4: next = projectVM.HardwareProfileIdentityVMCollection.Count > ROK.A(25391) ? projectVM.HardwareProfileIdentityVMCollection[ROK.A(25395)] : null; break;
        }

        // The loop stops at the first non-empty list, so the result is that list's first element.
        if (next != null) break;
      }

      // if we still haven't found anything, just return the composite image
      if (next == null) next = projectVM.CompositeImageVM;

      return next;
    }
    catch (Exception e) {
      QPK.E(e, this, start, next, i);
      throw;
    }
  }

  /// <summary>
  /// Moves the active editor's item one position up in its project list.
  /// </summary>
  private void moveActiveEditorUp() {
    EditorVMBase xvm = null;
    ScanMaster.Data.Project.ScanProject scanProject = null;
    ScanImageVM ivm = null;
    var imageIndex = 0;
    ScriptEditorVM svm = null;
    var scriptIndex = 0;
    AutomationObjectVM avm = null;
    var automationIndex = 0;
    HardwareProfileItemVM hvm = null;
    var hardwareIndex = 0;
    try {
      // get variables
      xvm = projectVM.ActiveEditor;
      scanProject = projectVM.ScanProject;

      // image
      if (xvm is ScanImageVM) {
        ivm = xvm as ScanImageVM;
        // The index comes from the project data list, not from the view-model collection. Moving
        // the data item relies on the view-model collection following that change. Marking
        // processes and 3D models have no branch here, so for them only
        // UpdateSerializationVariableStates runs.
        imageIndex = scanProject.ScanImageList.IndexOf(ivm.ScanImage);
        // The target index is not range-checked here. canMoveActiveEditorUp, through CanActiveEditorGoUp(), is
        // what keeps it inside the list.
        projectVM.ScanProject.ScanImageList.Move(imageIndex, imageIndex - ROK.A(25407));
        projectVM.ProjectEditorDirty = ROK.A(25411) != 0;
      }

      // script
      else if (xvm is ScriptEditorVM) {
        svm = xvm as ScriptEditorVM;
        scriptIndex = scanProject.UserScripts.IndexOf((svm).ScriptChunk);
        projectVM.ScanProject.UserScripts.Move(scriptIndex, scriptIndex - ROK.A(25415));
        projectVM.ProjectEditorDirty = ROK.A(25419) != 0;
      }

      // automaton
      else if (xvm is AutomationObjectVM) {
        avm = xvm as AutomationObjectVM;
        automationIndex = scanProject.AutomationObjects.IndexOf(avm.AutomationBase);
        projectVM.ScanProject.AutomationObjects.Move(automationIndex, automationIndex - ROK.A(25423));
        projectVM.ProjectEditorDirty = ROK.A(25427) != 0;
      }

      // hardware profile
      else if (xvm is HardwareProfileItemVM) {
        hvm = xvm as HardwareProfileItemVM;
        hardwareIndex = scanProject.Hardware.IndexOf(hvm.HardwareProfileIdentity);
        projectVM.ScanProject.Hardware.Move(hardwareIndex, hardwareIndex - ROK.A(25431));
        projectVM.ProjectEditorDirty = ROK.A(25435) != 0;
      }

      // This runs after every branch, including when no branch matched.
      projectVM.UpdateSerializationVariableStates();
    }
    catch (Exception e) {
      QPK.A(e, new object[] { this, xvm, scanProject, ivm, imageIndex, svm, scriptIndex, avm, automationIndex, hvm, hardwareIndex });
      throw;
    }
  }

  /// <summary>
  /// Moves the active editor's item one position down in its project list.
  /// </summary>
  private void moveActiveEditorDown() {
    EditorVMBase xvm = null;
    ScanMaster.Data.Project.ScanProject scanProject = null;
    ScanImageVM ivm = null;
    var imageIndex = 0;
    ScriptEditorVM svm = null;
    var scriptIndex = 0;
    AutomationObjectVM avm = null;
    var automationIndex = 0;
    HardwareProfileItemVM hvm = null;
    var hardwareIndex = 0;
    try {
      // get variables
      xvm = projectVM.ActiveEditor;
      scanProject = projectVM.ScanProject;

      // image
      if (xvm is ScanImageVM) {
        ivm = xvm as ScanImageVM;
        imageIndex = projectVM.ScanProject.ScanImageList.IndexOf(ivm.ScanImage);
        // The bounds check for this target is done in canMoveActiveEditorDown, through CanActiveEditorGoDown().
        projectVM.ScanProject.ScanImageList.Move(imageIndex, imageIndex + ROK.A(25487));
        projectVM.ProjectEditorDirty = ROK.A(25491) != 0;
      }

      // script
      else if (xvm is ScriptEditorVM) {
        svm = xvm as ScriptEditorVM;
        scriptIndex = scanProject.UserScripts.IndexOf((svm).ScriptChunk);
        projectVM.ScanProject.UserScripts.Move(scriptIndex, scriptIndex + ROK.A(25495));
        projectVM.ProjectEditorDirty = ROK.A(25499) != 0;
      }

      // automaton
      else if (xvm is AutomationObjectVM) {
        avm = xvm as AutomationObjectVM;
        automationIndex = scanProject.AutomationObjects.IndexOf(avm.AutomationBase);
        projectVM.ScanProject.AutomationObjects.Move(automationIndex, automationIndex + ROK.A(25503));
        projectVM.ProjectEditorDirty = ROK.A(25507) != 0;
      }

      // hardware profile
      else if (xvm is HardwareProfileItemVM) {
        hvm = xvm as HardwareProfileItemVM;
        hardwareIndex = scanProject.Hardware.IndexOf(hvm.HardwareProfileIdentity);
        projectVM.ScanProject.Hardware.Move(hardwareIndex, hardwareIndex + ROK.A(25511));
        projectVM.ProjectEditorDirty = ROK.A(25515) != 0;
      }

      projectVM.UpdateSerializationVariableStates();
    }
    catch (Exception e) {
      QPK.A(e, new object[] { this, xvm, scanProject, ivm, imageIndex, svm, scriptIndex, avm, automationIndex, hvm, hardwareIndex });
      throw;
    }
  }

  /// <summary>
  /// Handles selection of project tree items, selecting associated project control editors if necessary
  /// </summary>
  private void handleTreeItemSelection(ProjectTreeItemSelectionInfo info) {
    TreeViewItem startItem = null;
    EditorVMBase editorVM = null;
    TreeViewItem toggleItem = null;
    EditorVMBase toggleEditorVM = null;
    var mode = default(TreeItemSelectionMode);
    TreeItemVMBase groupVM = null;
    ItemCollection items = null;
    TreeItemVMBase toggleGroupVM = null;
    ItemCollection toggleItems = null;
    try {
      // A null info is ignored. With Clear or Single mode, SelectionStartItem is not read.
      if (info != null) {
        mode = info.SelectionMode;
        switch (mode) {
          case ScanMaster.PropertyViewer.ShapeTree.TreeItemSelectionMode.Single:
            // get target item
            startItem = info.SelectionStartItem;
            // get item's data context - should be editorvm
            editorVM = startItem.DataContext as EditorVMBase;

            if (editorVM != null) {
              clearSelection();
              // A range selection clears everything first. Only for the editor type matched here
              // is multi-select turned on.
              selectEditor(editorVM, ROK.A(25567) != 0, (int)editorVM.EditorType == ROK.A(25571));
            }
            else if ((groupVM = startItem.DataContext as TreeItemVMBase) != null) {
              clearSelection();
              items = startItem.Items;
              selectGroup(groupVM, items, ROK.A(25575) != 0, ROK.A(25579) != 0);
            }

            break;
          case ScanMaster.PropertyViewer.ShapeTree.TreeItemSelectionMode.Random:
            // get target item
            toggleItem = info.SelectionStartItem;
            // get item's data context - should be editorvm
            toggleEditorVM = toggleItem.DataContext as EditorVMBase;

            if (toggleEditorVM != null) {
              // Toggle mode keeps the existing selection. Unlike SelectRange, it does not call
              // clearSelection.
              selectEditor(toggleEditorVM, ROK.A(25583) != 0, ROK.A(25587) != 0);
            }
            else if ((toggleGroupVM = toggleItem.DataContext as TreeItemVMBase) != null) {
              toggleItems = toggleItem.Items;
              selectGroup(toggleGroupVM, toggleItems, ROK.A(25591) != 0, ROK.A(25595) != 0);
            }
            break;
          case ScanMaster.PropertyViewer.ShapeTree.TreeItemSelectionMode.Continuous:
            // Clear and Single both go through selectItems. They differ only in the clearFirst
            // value.
            selectItems(info, ROK.A(25599) != 0);
            break;
          case ScanMaster.PropertyViewer.ShapeTree.TreeItemSelectionMode.ContinuousPlusRandom:
            selectItems(info, ROK.A(25603) != 0);
            break;
        }
      }
    }
    catch (Exception e) {
      QPK.A(e, new object[] { this, info, startItem, editorVM, toggleItem, toggleEditorVM, mode, groupVM, items, toggleGroupVM, toggleItems });
      throw;
    }
  }

  /// <summary>
  /// Clears selection state of project control editors and resets select-for-edit flag.
  /// </summary>
  private void clearSelection() {
    EditorVMBase editor = null;
    try {
      // clear selected state on project control editors and reset select-for-edit flags
      SuppressParentPropertyUpdate = ROK.A(25655) != 0;
      projectVM.SuspendActiveEditorSelecting = ROK.A(25659) != 0;

      // AllEditors() is used here and in isOtherEditorSelected as the full set of editors in the tree.
      // `editor` is tracked only so the catch can log the item that failed.
      foreach (var item in projectVM.AllEditors()) {
        editor = item;
        item.IsSelected = ROK.A(25663) != 0;
      }

      projectVM.CompositeImageVM.IsSelected = ROK.A(25667) != 0;
      projectVM.ScriptEditorGroupVM.IsSelected = ROK.A(25671) != 0;
      projectVM.Model3DEditorGroupVM.IsSelected = ROK.A(25675) != 0;
      projectVM.AutomationObjectEditorGroupVM.IsSelected = ROK.A(25679) != 0;
      projectVM.MarkingProcessEditorGroupVM.IsSelected = ROK.A(25683) != 0;
      projectVM.HardwareProfileIdentityGroupVM.IsSelected = ROK.A(25687) != 0;
      projectVM.VariableEditorVM.IsSelected = ROK.A(25691) != 0;
      // Both flags are set again after every group is written. The order matters: resetting them
      // earlier would let the group writes propagate.
      SuppressParentPropertyUpdate = ROK.A(25695) != 0;
      projectVM.SuspendActiveEditorSelecting = ROK.A(25699) != 0;

    }
    catch (Exception e) {
      QPK.D(e, this, editor);
      throw;
    }
  }

  /// <summary>
  /// Handles selection of project tree items within a project tree item. Selects only one item if this
  /// tree item was selected by itself (without using the SHIFT or CTRL keys).
  /// </summary>
  private void selectEditor(EditorVMBase editor, bool toggle, bool multiSelect) {
    var selecting = false;
    CompositeImageVM projectEditorVM = null;
    ScanImageVM imageItem = null;
    ScanImageVM imageVM = null;
    try {
      if (multiSelect) projectVM.MultiEditorSelectionModeEnabled = ROK.A(25703) != 0;
      // In toggle mode, selecting is derived from the editor's current IsSelected compared with a
      // configured value. In other modes it is a fixed configured value.
      selecting = toggle ? (editor.IsSelected ? 1 : 0) == ROK.A(25711) : ROK.A(25707) != 0;

      // when selecting a linked item (project or scan group)
      if ((int)editor.EditorType == ROK.A(25715)) {
        projectEditorVM = (CompositeImageVM)editor;

        // project and scan group are handled differently when being clicked, so check if this is the
        // case and just execute normal code in here if it is not
        if (calculateSelectForEditorVM(editor, selecting)) {
          // clear selected state on project control editors and reset select-for-edit flags
          SuppressParentPropertyUpdate = ROK.A(25719) != 0;
          projectVM.SuspendActiveEditorSelecting = ROK.A(25723) != 0;

          foreach (var item in projectEditorVM.ScanImageVMCollection) {
            imageItem = item;
            setEditorSelected(item, selecting);
          }

          // clear selected state on project control editors and reset select-for-edit flags
          SuppressParentPropertyUpdate = ROK.A(25727) != 0;
          projectVM.SuspendActiveEditorSelecting = ROK.A(25731) != 0;

          // calls need to happen after suspend suppression setting calls or else we get massive delays in the UI
          setEditorSelected(editor, selecting);
        }
      }

      // when selecting a scan image
      else if (editor.EditorType == EditorKind.A) {
        imageVM = (ScanImageVM)editor;

        setEditorSelected(editor, selecting);

        // When an image is deselected, the composite image is also given a configured selection
        // state. That keeps the composite consistent with its members.
        if (!selecting) setEditorSelected(imageVM.ScanProjectVM.CompositeImageVM, ROK.A(25735) != 0);
      }

      // default
      else
        setEditorSelected(editor, selecting);

      // Multi-select mode is reset on every normal exit, even when multiSelect was false and the
      // mode was never turned on here.
      projectVM.MultiEditorSelectionModeEnabled = ROK.A(25739) != 0;
    }
    catch (Exception e) {
      QPK.E(e, this, editor, toggle, multiSelect, selecting, projectEditorVM, imageItem, imageVM);
      throw;
    }
  }

  /// <summary>
  /// Handles selection of project tree items within a project tree item. Selects only one item if this
  /// tree item was selected by itself (without using the SHIFT or CTRL keys).
  /// </summary>
  private void selectGroup(TreeItemVMBase group, ItemCollection items, bool toggle, bool multiSelect) {
    var selecting = false;
    EditorVMBase editor = null;
    try {
      // Multi-select is turned on only when requested. It is always turned off at the end.
      if (multiSelect) projectVM.MultiEditorSelectionModeEnabled = ROK.A(25743) != 0;
      selecting = toggle ? (group.IsSelected ? 1 : 0) == ROK.A(25751) : ROK.A(25747) != 0;

      // clear selected state on project control editors and reset select-for-edit flags
      SuppressParentPropertyUpdate = ROK.A(25755) != 0;
      projectVM.SuspendActiveEditorSelecting = ROK.A(25759) != 0;

      // Items that are not editor view models are skipped silently.
      foreach (var item in items) {
        editor = item as EditorVMBase;
        if (editor != null) setEditorSelected(editor, selecting);
      }

      // clear selected state on project control editors and reset select-for-edit flags
      SuppressParentPropertyUpdate = ROK.A(25763) != 0;
      projectVM.SuspendActiveEditorSelecting = ROK.A(25767) != 0;

      // calls need to happen after suspend suppression setting calls or else we get massive delays in the UI
      setGroupSelected(group, selecting);

      projectVM.MultiEditorSelectionModeEnabled = ROK.A(25771) != 0;
    }
    catch (Exception e) {
      QPK.E(e, this, group, items, toggle, multiSelect, selecting, editor);
      throw;
    }
  }

  /// <summary>
  /// Set the editor view model to selected state based on whether the editor previously was selected, and the
  /// flag whether this is a range selection activity is occurring.
  /// </summary>
  private void setEditorSelected(EditorVMBase editor, bool selecting) {
    try {
      if (selecting) {
        editor.IsSelected = ROK.A(25775) != 0;
      }
      else {
        // Deselection never clears the active editor. It stays selected even when a range or
        // toggle excludes it.
        if (editor != projectVM.ActiveEditor) editor.IsSelected = ROK.A(25779) != 0;
      }
    }
    catch (Exception e) {
      QPK.B(e, this, editor, selecting);
      throw;
    }
  }

  /// <summary>
  /// Set the group view model to selected state based on whether the editor previously was selected, and the
  /// flag whether this is a range selection activity is occurring.
  /// </summary>
  private void setGroupSelected(TreeItemVMBase group, bool selecting) {
    try {
      if (selecting) {
        group.IsSelected = ROK.A(25783) != 0;
      }
      else
        group.IsSelected = ROK.A(25787) != 0;
    }
    catch (Exception e) {
      QPK.B(e, this, group, selecting);
      throw;
    }
  }

  /// <summary>
  /// Used by some control editor view models to calculate value for IsSelectedForEdit.
  /// </summary>
  private bool calculateSelectForEditorVM(EditorVMBase editor, bool selecting) {
    var result = false;
    try {
      result = ROK.A(25791) != 0;

      if (selecting) {
        result = ROK.A(25795) != 0;
      }
      else {
        // This uses the same active-editor exemption as setEditorSelected, so the project editor's
        // image loop is skipped only when deselecting the active editor.
        if (editor != projectVM.ActiveEditor) result = ROK.A(25799) != 0;
      }

      return result;
    }
    catch (Exception e) {
      QPK.E(e, this, editor, selecting, result);
      throw;
    }
  }

  /// <summary>
  /// Handles item selection event handling logic.
  /// </summary>
  private void selectItems(ProjectTreeItemSelectionInfo info, bool clearFirst) {
    List<TreeViewItem> selectedItems = null;
    var k = 0;
    EditorVMBase xvm = null;
    TreeViewItem treeItem = null;
    CompositeImageVM projectEditorVM = null;
    ScriptEditorFolderVM scriptGroupVM = null;
    Model3DFolderVM model3dGroupVM = null;
    AutomationFolderVM automationGroupVM = null;
    MarkingProcessFolderVM markingProcessGroupVM = null;
    ScannerHardwareFolderVM hardwareProfileIdentityGroupVM = null;
    try {
      selectedItems = info.SelectedItemList;

      // if 2 or more items are in the list
      if (selectedItems.Count > ROK.A(25803)) {

        // clear scan project selection states
        if (clearFirst) clearSelection();

        projectVM.MultiEditorSelectionModeEnabled = ROK.A(25807) != 0;
        SuppressParentPropertyUpdate = ROK.A(25811) != 0;
        projectVM.SuspendActiveEditorSelecting = ROK.A(25815) != 0;

        foreach (var item in selectedItems) {
          if (item.DataContext is EditorVMBase)
            (item.DataContext as EditorVMBase).IsSelected = ROK.A(25819) != 0;
        }

        k = selectedItems.Count - ROK.A(25823);
        xvm = null;

        // This walks the selection from the last element backwards and stops at the first tree
        // item whose data context is an editor or a group. Only that item is passed to
        // selectForEdit. Items whose context is neither are skipped.
        for (; k > ROK.A(25859); k -= ROK.A(25855)) {
          treeItem = selectedItems[k];

          // if last element is an image
          if (treeItem.DataContext is EditorVMBase) {
            // The cast to CompositeImageVM succeeds only for the project editor. For that one, its scan images
            // are updated too, before it becomes the edit target.
            projectEditorVM = treeItem.DataContext as CompositeImageVM;
            if (projectEditorVM != null) {
              foreach (var item in projectEditorVM.ScanImageVMCollection) item.IsSelected = ROK.A(25827) != 0;
            }

            // The flag is changed right before selectForEdit. The suppression set above stays in
            // force for the bulk IsSelected writes but not for the chosen target.
            projectVM.SuspendActiveEditorSelecting = ROK.A(25831) != 0;
            xvm = (EditorVMBase)treeItem.DataContext;
            selectForEdit(xvm);
            break;
          }

          // if last element is a domain, set IsSelected on all vms in domain
          else if (treeItem.DataContext is TreeItemVMBase) {
            scriptGroupVM = treeItem.DataContext as ScriptEditorFolderVM;
            model3dGroupVM = treeItem.DataContext as Model3DFolderVM;
            automationGroupVM = treeItem.DataContext as AutomationFolderVM;
            markingProcessGroupVM = treeItem.DataContext as MarkingProcessFolderVM;
            hardwareProfileIdentityGroupVM = treeItem.DataContext as ScannerHardwareFolderVM;

            if (scriptGroupVM != null) {
              foreach (var item in scriptGroupVM.ScriptEditorVMCollection) item.IsSelected = ROK.A(25835) != 0;
              // LastOrDefault returns null for an empty group. selectForEdit tolerates that, so an
              // empty group selects nothing for editing.
              xvm = scriptGroupVM.ScriptEditorVMCollection.LastOrDefault();
            }
            else if (model3dGroupVM != null) {
              foreach (var item in model3dGroupVM.Model3DVMCollection) item.IsSelected = ROK.A(25839) != 0;
              xvm = model3dGroupVM.Model3DVMCollection.LastOrDefault();
            }
            else if (automationGroupVM != null) {
              foreach (var item in automationGroupVM.AutomationObjectEditorVMCollection) item.IsSelected = ROK.A(25843) != 0;
              xvm = automationGroupVM.AutomationObjectEditorVMCollection.LastOrDefault();
            }
            else if (markingProcessGroupVM != null) {
              foreach (var item in markingProcessGroupVM.MarkingProcessVMCollection) item.IsSelected = ROK.A(25847) != 0;
              xvm = markingProcessGroupVM.MarkingProcessVMCollection.LastOrDefault();
            }
            else if (hardwareProfileIdentityGroupVM != null) {
              foreach (var item in hardwareProfileIdentityGroupVM.HardwareProfileIdentityVMCollection) item.IsSelected = ROK.A(25851) != 0;
              xvm = hardwareProfileIdentityGroupVM.HardwareProfileIdentityVMCollection.LastOrDefault();
            }

            selectForEdit(xvm);
            break;
          }
        }

        // turn multi-select-mode off and reset suppression flags
        projectVM.MultiEditorSelectionModeEnabled = ROK.A(25863) != 0;
        SuppressParentPropertyUpdate = ROK.A(25867) != 0;
        projectVM.SuspendActiveEditorSelecting = ROK.A(25871) != 0;

        // Group selection states are derived from their children. They are recalculated once,
        // after all the item writes, rather than on each write.
        updateGroupSelectionStates();
      }
    }
    catch (Exception e) {
      QPK.A(e, new object[] { this, info, clearFirst, selectedItems, k, xvm, treeItem, projectEditorVM, scriptGroupVM, model3dGroupVM, automationGroupVM, markingProcessGroupVM, hardwareProfileIdentityGroupVM });
      throw;
    }
  }

  /// <summary>
  /// Sets IsSelected on the vm if it exists, with active editor selecting suspended.
  /// </summary>
  private void selectForEdit(EditorVMBase editor) {
    try {
      if (editor != null) {
        // setting select for suspended edit
        projectVM.SuspendActiveEditorSelecting = ROK.A(25963) != 0;
        // IsSelected is written twice in a row with separately configured values. The first write
        // ensures the second is a real change, so that setter's side effects run even when the
        // editor already held the final state. Merging them into one write would lose that.
        editor.IsSelected = ROK.A(25967) != 0;
        editor.IsSelected = ROK.A(25971) != 0;
      }
    }
    catch (Exception e) {
      QPK.D(e, this, editor);
      throw;
    }
  }

  /// <summary>
  /// Calculates selection state for project group item view models.
  /// </summary>
  private void updateGroupSelectionStates() {
    try {
      projectVM.CompositeImageVM.UpdateIsSelected();
      projectVM.ScriptEditorGroupVM.NotifyTreeItemChanged();
      projectVM.Model3DEditorGroupVM.NotifyTreeItemChanged();
      projectVM.AutomationObjectEditorGroupVM.NotifyTreeItemChanged();
      projectVM.MarkingProcessEditorGroupVM.NotifyTreeItemChanged();
      projectVM.HardwareProfileIdentityGroupVM.NotifyTreeItemChanged();
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  /// <summary>
  /// Determines whether any item is selected anywhere in the tree, excluding the active editor.
  /// </summary>
  private bool isOtherEditorSelected() {
    var m = false;
    EditorVMBase editor = null;
    try {
      m = ROK.A(25975) != 0;
      foreach (var item in projectVM.AllEditors()) {
        editor = item;
        if (item.IsSelected) {
          // The active editor is skipped on purpose. A lone active editor does not count as
          // "another" selection, so reordering stays possible when only that item is highlighted.
          if (item != projectVM.ActiveEditor) {
            m = ROK.A(25979) != 0;
            break;
          }
        }
      }

      return m;
    }
    catch (Exception e) {
      QPK.E(e, this, m, editor);
      throw;
    }
  }

  internal bool CanActiveEditorGoUp() {
    var p = default(EditorKind);
    try {
      if (projectVM.ActiveEditor != null) {
        p = projectVM.ActiveEditor.EditorType;
        switch (p) {
          // The first boundary test applies only to images, scripts, hardware and automation
          // objects. 3D models and marking processes fall to the default below, so they can never
          // be moved.
          case EditorKind.A: return projectVM.ScanImageVMCollection.IndexOf(projectVM.ActiveEditor as ScanImageVM) > ROK.A(25983);
          case EditorKind.C: return projectVM.ScriptEditorVMCollection.IndexOf(projectVM.ActiveEditor as ScriptEditorVM) > ROK.A(25987);
          case EditorKind.D: return projectVM.HardwareProfileIdentityVMCollection.IndexOf(projectVM.ActiveEditor as HardwareProfileItemVM) > ROK.A(25991);
          case EditorKind.E:
          case EditorKind.F:
          case EditorKind.G:
          case EditorKind.H: return projectVM.AutomationObjectEditorVMCollection.IndexOf(projectVM.ActiveEditor as AutomationObjectVM) > ROK.A(25995);
        }
      }

      return ROK.A(25999) != 0;
    }
    catch (Exception e) {
      QPK.D(e, this, p);
      throw;
    }
  }

  internal bool CanActiveEditorGoDown() {
    var p = default(EditorKind);
    try {
      if (projectVM.ActiveEditor != null) {
        p = projectVM.ActiveEditor.EditorType;
        switch (p) {
          // Each case compares the position with the collection count minus a configured value. An
          // editor that is not found returns IndexOf -1.
          case EditorKind.A: return projectVM.ScanImageVMCollection.IndexOf(projectVM.ActiveEditor as ScanImageVM) < projectVM.ScanImageVMCollection.Count - ROK.A(26003);
          case EditorKind.C: return projectVM.ScriptEditorVMCollection.IndexOf(projectVM.ActiveEditor as ScriptEditorVM) < projectVM.ScriptEditorVMCollection.Count - ROK.A(26007);
          case EditorKind.D: return projectVM.HardwareProfileIdentityVMCollection.IndexOf(projectVM.ActiveEditor as HardwareProfileItemVM) < projectVM.HardwareProfileIdentityVMCollection.Count - ROK.A(26011);
          case EditorKind.E:
          case EditorKind.F:
          case EditorKind.G:
          case EditorKind.H: return projectVM.AutomationObjectEditorVMCollection.IndexOf(projectVM.ActiveEditor as AutomationObjectVM) < projectVM.AutomationObjectEditorVMCollection.Count - ROK.A(26015);
        }
      }

      return ROK.A(26019) != 0;
    }
    catch (Exception e) {
      QPK.D(e, this, p);
      throw;
    }
  }

  internal bool CanRemoveActiveEditor() {
    var p = default(EditorKind);
    try {
      if (projectVM.ActiveEditor != null) {
        p = projectVM.ActiveEditor.EditorType;
        switch (p) {
          // Each case asks for the AddRemove permission only when its collection holds more than
          // the configured count. Otherwise it returns a fixed configured value without asking for
          // permission.
          case EditorKind.A: return (projectVM.ScanImageVMCollection.Count > ROK.A(26023)) ? ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.TwoDImage.AddRemove) : ROK.A(26027) != 0;
          case EditorKind.C: return (projectVM.ScriptEditorVMCollection.Count > ROK.A(26031)) ? ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.ScanScript.AddRemove) : ROK.A(26035) != 0;
          case EditorKind.D: return (projectVM.HardwareProfileIdentityVMCollection.Count > ROK.A(26039)) ? ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.Hardware.AddRemove) : ROK.A(26043) != 0;
          // The automation types share one collection but check different rules: Database,
          // DllViewer, Tiling and Tray.
          case EditorKind.G: return (projectVM.AutomationObjectEditorVMCollection.Count > ROK.A(26047)) ? ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.Database.AddRemove) : ROK.A(26051) != 0;
          case EditorKind.H: return (projectVM.AutomationObjectEditorVMCollection.Count > ROK.A(26055)) ? ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.DllViewer.AddRemove) : ROK.A(26059) != 0;
          case EditorKind.F: return (projectVM.AutomationObjectEditorVMCollection.Count > ROK.A(26063)) ? ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.Tiling.AddRemove) : ROK.A(26067) != 0;
          case EditorKind.E: return (projectVM.AutomationObjectEditorVMCollection.Count > ROK.A(26071)) ? ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.Tray.AddRemove) : ROK.A(26075) != 0;
          case EditorKind.I: return (projectVM.Model3DVMCollection.Count > ROK.A(26079)) ? ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.ThreeDImage.AddRemove) : ROK.A(26083) != 0;
          case EditorKind.J: return (projectVM.MarkingProcessVMCollection.Count > ROK.A(26087)) ? ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.SurfaceMarking.AddRemove) : ROK.A(26091) != 0;
          case EditorKind.K: return (projectVM.MarkingProcessVMCollection.Count > ROK.A(26095)) ? ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.Engraving.AddRemove) : ROK.A(26099) != 0;
          case EditorKind.M: return (projectVM.MarkingProcessVMCollection.Count > ROK.A(26103)) ? ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.ToolPath.AddRemove) : ROK.A(26107) != 0;
        }
      }

      return ROK.A(26111) != 0;
    }
    catch (Exception e) {
      QPK.D(e, this, p);
      throw;
    }
  }

  internal bool CanExecuteDeleteOrMoveUpOrMoveDownOperation {
    get {
      try {
        // When any group other than marking processes is selected, this returns a fixed value.
        // Otherwise the result depends only on IsMarkingProcessesSelected.
        return (IsProjectSelected || IsScriptsSelected || IsHardwareSelected || IsAutomationObjectsSelected || Is3DModelsSelected)
          ? ROK.A(26119) != 0
          : (IsMarkingProcessesSelected ? 1 : 0) == ROK.A(26115);
      }
      catch (Exception e) {
        QPK.A(e, this);
        throw;
      }
    }
  }

  internal void RaiseHasHardwareChanged() {
    try {
      // The Has* properties are calculated on each read. These raisers must be called whenever the
      // matching collection changes, or bindings show stale values.
      RaisePropertyChanged(() => HasHardware);
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  internal void RaiseHasAutomationObjectsChanged() {
    try {
      RaisePropertyChanged(() => HasAutomationObjects);
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  internal void RaiseHasMarkingProcessesChanged() {
    try {
      RaisePropertyChanged(() => HasMarkingProcesses);
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  internal void RaiseHasModel3DObjectsChanged() {
    try {
      RaisePropertyChanged(() => HasModel3DObjects);
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  /// <summary>
  /// Sets the selected state of the project.
  /// </summary>
  public void SetProjectSelected(bool isSelected) {
    try {
      IsProjectSelected = isSelected;
    }
    catch (Exception e) {
      QPK.D(e, this, isSelected);
      throw;
    }
  }

  /// <summary>
  /// Sets the initial selected editor of the project.
  /// </summary>
  public void SetInitialSelectedEditor(EditorVMBase editor) {
    try {
      // A null editor is ignored, so the previous initial selection is kept.
      if (editor != null) {
        ProjectInitialSelectedEditor = editor;
      }
    }
    catch (Exception e) {
      QPK.D(e, this, editor);
      throw;
    }
  }

  /// <summary>
  /// Clears the selection state of all editors in the tree.
  /// </summary>
  public void ClearEditorSelection() {
    try {
      clearSelection();
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  void deleteSelectedEditor() {
    try {
      // Delete forwards to the project VM's DeleteActiveEditor.
      projectVM.DeleteActiveEditor();
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  bool hasActiveEditor() {
    try {
      return projectVM.ActiveEditor != null;
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  void reorderSelectedEditorUp() {
    try {
      moveActiveEditorUp();
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  bool canMoveActiveEditorUp() {
    try {
      if (projectVM.ActiveEditor != null) {
        // Moving up is offered only when the active editor's type is not the one excluded here, a
        // group or the project is selected through CanExecuteDeleteOrMoveUpOrMoveDownOperation,
        // CanActiveEditorGoUp() reports the item can go up, and no other editor is selected. The permission check
        // runs only after all of these pass, so a failing structural test never reaches
        // UserManager.
        if ((int)projectVM.ActiveEditor.EditorType != ROK.A(26123) && CanExecuteDeleteOrMoveUpOrMoveDownOperation && CanActiveEditorGoUp() && !isOtherEditorSelected()) return ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementOrderChange);
      }
      return ROK.A(26127) != 0;
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  void reorderSelectedEditorDown() {
    try {
      moveActiveEditorDown();
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  bool canMoveActiveEditorDown() {
    try {
      if (projectVM.ActiveEditor != null) {
        // This mirrors canMoveActiveEditorUp, with CanActiveEditorGoDown() as the boundary test. Keep the two guards
        // in step, or up and down will be offered under different conditions.
        if ((int)projectVM.ActiveEditor.EditorType != ROK.A(26131) && CanExecuteDeleteOrMoveUpOrMoveDownOperation && CanActiveEditorGoDown() && !isOtherEditorSelected()) return ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementOrderChange);
      }
      return ROK.A(26135) != 0;
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  void createNew2DImage() {
    try {
      projectVM.AddNewImage();
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  void createNew3DModel() {
    try {
      projectVM.AddNewModel();
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  void addExisting3DModel() {
    try {
      projectVM.ImportModel();
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }


  void import2DImage() {
    try {
      projectVM.ImportImage();
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  private void createNewScript() {
    try {
      projectVM.AddNewScript();
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  private void importScript() {
    try {
      projectVM.ImportScript();
    }
    catch (Exception e) {
      QPK.A(e, this);
      throw;
    }
  }

  /// <summary>
  /// Handles selection of project tree items
  /// </summary>
  private void selectedItemsEventHandler(ProjectTreeItemSelectionInfo info) {
    try {
      handleTreeItemSelection(info);
    }
    catch (Exception e) {
      QPK.D(e, this, info);
      throw;
    }
  }

}
}
