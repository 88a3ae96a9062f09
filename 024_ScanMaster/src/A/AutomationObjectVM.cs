/*
 * Base view model that wraps one automation object for the designer's editor; it keeps the wrapped
 * AutomationBase and passes the context to the base editor. Each member wraps its body in a
 * try/catch that hands the exception and the values involved to HandleException and then rethrows,
 * so callers still see the failure. A selection change refreshes the ribbon of the automation
 * editor group. Renaming goes through a dialog that checks the base rules plus a 32-character
 * limit. Export runs from a freshly built command, through a private relay, to an overridable
 * hook. Several virtual members return fixed defaults or do nothing here.
 */
namespace A
{
  internal abstract class AutomationObjectVM : EditorVMBase
  {
    /// <summary>
    /// Backing field for AutomationBase; the constructor fills it through the property setter, and
    /// the same setter can replace it later.
    /// </summary>
    private ScanMaster.Data.Automation.AutomationBase A;

    public AutomationObjectVM(ScanMaster.Data.Automation.AutomationBase A, IScanProjectContext B)
      : base(B)
    {
      this.AutomationBase = A;
    }

    public ScanMaster.Data.Automation.AutomationBase AutomationBase
    {
      get
      {
        try
        {
          return this.A;
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this);
          throw;
        }
      }
      set
      {
        try
        {
          this.A = value;
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this, (object) value);
          throw;
        }
      }
    }

    public override bool IsSelected
    {
      get
      {
        try
        {
          return base.IsSelected;
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this);
          throw;
        }
      }
      set
      {
        try
        {
          base.IsSelected = value;
          // Runs after the base setter so the ribbon refresh sees the new selection state; it
          // reaches the group through ScanProjectVM.
          this.ScanProjectVM.AutomationObjectEditorGroupVM.UpdateRibbonUIGroup();
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this, (object) value);
          throw;
        }
      }
    }

    public virtual ScriptEditor.Intellisense.IntellisenseDataBlock CreateAutomationScriptIntellisenseProperties()
    {
      try
      {
        // Builds intellisense entries generically from the wrapped automation object; it is
        // virtual, so a subclass can return a data block for its own automation type.
        return AutomationScriptEditorUtilities.CreateGenericAutomationScriptIntellisenseProperties((object) this.AutomationBase);
      }
      catch (System.Exception ex)
      {
        ex.HandleException((object) this);
        throw;
      }
    }

    public override ScanMasterDesigner.Framework.Wpf.Controls.Ribbon.UndoRedoHistoryVM UndoHistoryData
    {
      get
      {
        try
        {
          // No undo history is offered for automation objects; both the undo and the redo data are
          // null.
          return (ScanMasterDesigner.Framework.Wpf.Controls.Ribbon.UndoRedoHistoryVM) null;
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this);
          throw;
        }
      }
    }

    public override ScanMasterDesigner.Framework.Wpf.Controls.Ribbon.UndoRedoHistoryVM RedoHistoryData
    {
      get
      {
        try
        {
          return (ScanMasterDesigner.Framework.Wpf.Controls.Ribbon.UndoRedoHistoryVM) null;
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this);
          throw;
        }
      }
    }

    public System.Uri ImageUri
    {
      get
      {
        try
        {
          // The value lives in the base view model's store, keyed by an expression that names this
          // same property, so the getter and the setter share one slot.
          return (System.Uri) this.GetFromStore<System.Uri>((System.Linq.Expressions.Expression<System.Func<System.Uri>>) (() => this.ImageUri));
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this);
          throw;
        }
      }
      set
      {
        try
        {
          this.SetToStore<System.Uri>((System.Linq.Expressions.Expression<System.Func<System.Uri>>) (() => this.ImageUri), value);
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this, (object) value);
          throw;
        }
      }
    }

    public System.Uri SynchronizeImageUri
    {
      get
      {
        try
        {
          // Exposes the overridable AutomationSynchronizeImageUri under a fixed name; in this base
          // it is null.
          return this.AutomationSynchronizeImageUri;
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this);
          throw;
        }
      }
    }

    public virtual System.Uri AutomationSynchronizeImageUri
    {
      get
      {
        try
        {
          return (System.Uri) null;
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this);
          throw;
        }
      }
    }

    internal virtual void PriorToPrerenderParsingFileName(ScanMaster.Data.Image2D.ScanImage image)
    {
      // Empty in this base: both PriorToPrerender hooks and ExecuteSaveImageAs do nothing unless a
      // subclass overrides them.
      try
      {
      }
      catch (System.Exception ex)
      {
        ex.HandleException((object) this, (object) image);
        throw;
      }
    }

    internal virtual void PriorToPrerenderConfiguringScanImages(ScanMaster.Data.Image2D.ScanImage image)
    {
      try
      {
      }
      catch (System.Exception ex)
      {
        ex.HandleException((object) this, (object) image);
        throw;
      }
    }

    protected override void RenameEditor()
    {
      ScanMasterDesigner.Framework.Wpf.Controls.InputBoxStringDataItem boxStringDataItem = (ScanMasterDesigner.Framework.Wpf.Controls.InputBoxStringDataItem) null;
      bool? nullable = new bool?();
      try
      {
        ScanMasterDesigner.Framework.Wpf.Controls.InputBox inputBox = new ScanMasterDesigner.Framework.Wpf.Controls.InputBox();
        inputBox.Title = MJJ.ScanMaster_EnterNewName;
        boxStringDataItem = inputBox.AddInputBoxDataItem(MJJ.Entity_Name, this.Name, new System.Func<string, string>(this.NameValidationRules));
        // A false result means the dialog was cancelled; the name and the project's dirty flag
        // then stay as they were.
        nullable = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog((System.Windows.Window) inputBox);
        if (!nullable.Value)
          return;
        // The entered text is taken only after confirmation, and the input box has already checked
        // it with NameValidationRules; setting ProjectEditorDirty marks the project as having
        // unsaved edits.
        this.Name = ((ScanMasterDesigner.Framework.Wpf.Controls.InputBoxDataItem<string>) boxStringDataItem).Value;
        this.ScanProjectVM.ProjectEditorDirty = true;
      }
      catch (System.Exception ex)
      {
        ex.HandleException((object) this, (object) boxStringDataItem, (object) nullable);
        throw;
      }
    }

    public virtual bool CanExecuteRename
    {
      get
      {
        try
        {
          // Rename is allowed only when the current user's rights include the element-rename
          // feature of project management.
          return ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed((ScanMasterDesigner.Framework.UsersAndGroups.Feature) ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementRename);
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this);
          throw;
        }
      }
    }

    internal virtual bool CanExecuteCaptureImage(ScanMaster.Data.Image2D.ScanImage image)
    {
      try
      {
        // By default, capture is allowed for any image.
        return true;
      }
      catch (System.Exception ex)
      {
        ex.HandleException((object) this, (object) image);
        throw;
      }
    }

    internal virtual void ExecuteSaveImageAs()
    {
      try
      {
      }
      catch (System.Exception ex)
      {
        ex.HandleException((object) this);
        throw;
      }
    }

    public virtual bool CanExportToPreference
    {
      get
      {
        try
        {
          // By default, export is reported as unavailable.
          return false;
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this);
          throw;
        }
      }
    }

    public ScanMasterDesigner.Framework.Wpf.DelegateCommand ExportToPreferenceCommand
    {
      get
      {
        try
        {
          // A new command is built on every read; running it calls
          // ExportToPreferenceInternalCommand, which forwards to the overridable
          // OnExportToPreferenceCommand.
          return new ScanMasterDesigner.Framework.Wpf.DelegateCommand(new System.Action(this.ExportToPreferenceInternalCommand));
        }
        catch (System.Exception ex)
        {
          ex.HandleException((object) this);
          throw;
        }
      }
    }

    protected virtual void OnExportToPreferenceCommand()
    {
      try
      {
      }
      catch (System.Exception ex)
      {
        ex.HandleException((object) this);
        throw;
      }
    }

    private string NameValidationRules(string name)
    {
      string str = (string) null;
      try
      {
        // An error from the base rules takes precedence; the 32-character limit supplies a message
        // only when the base found nothing. Example: a 33-character name with no base error yields
        // the exceed-limit message, while a 32-character name returns the base result unchanged.
        str = base.NameValidationRules(name);
        if (name.Length > 32)
        {
          if (string.IsNullOrEmpty(str))
            str = MJJ.TillingAutomation_ErrorMsg_ExceedRenameLimit;
        }
        return str;
      }
      catch (System.Exception ex)
      {
        ex.HandleException((object) this, (object) name, (object) str);
        throw;
      }
    }

    private void ExportToPreferenceInternalCommand()
    {
      try
      {
        this.OnExportToPreferenceCommand();
      }
      catch (System.Exception ex)
      {
        ex.HandleException((object) this);
        throw;
      }
    }

    /// <summary>
    /// Handles a script command of the scan document the step runs; true when the step took it.
    /// A step that runs no script takes none.
    /// </summary>
    internal virtual bool HandleScriptCommand(WelveVex.ScanDevice.ScanDocument document, WelveVex.ScanDevice.Base.ScriptCommandEventArgs e)
    {
      return false;
    }
  }
}
