namespace A
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using ScanMaster.Data.Automation;
    using ScanMaster.Data.Automation.TrayMarking;
    using ScanMaster.Data.Image2D;
    using ScanMaster.Data.Image3D.SurfaceMarking;
    using ScanMaster.Data.Script;
    using ScanMaster.ViewModel;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Hardware;
    using ScanMasterDesigner.Framework.Wizards;

    /// <summary>
    /// The elements the project tree's and the ribbon's commands add to the project (images, 3D
    /// models, scripts, automation objects, marking processes, hardware), each becoming the active
    /// editor, and the deletion of the active editor.
    /// </summary>
    internal partial class TwoDScanProjectEditorVM
    {
        /// <summary>
        /// A new empty image, named as a new project names its first one ("Image (n)").
        /// </summary>
        public void AddNewImage()
        {
            try
            {
                int number = ScanProject.ScanImageList.Count + 1;
                while (IsImageNameUsed(string.Format(CultureInfo.InvariantCulture, "Image ({0})", number)))
                {
                    number++;
                }
                ScanImage scanImage = new ScanImage(ScanProject.ProjectSettings);
                scanImage.LaserProperties = LaserPropertyUtil.GetLaserProperties(LaserSettings, ScanProject.ProjectSettings.DefaultUnit);
                scanImage.DocumentName = string.Format(CultureInfo.InvariantCulture, "Image ({0})", number);
                ScanProject.ScanImageList.Add(scanImage);
                ActiveEditor = ScanImageVMCollection[ScanImageVMCollection.Count - 1];
                ProjectEditorDirty = true;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// A new 3D model: the wizard editor on its first page, where the user names a blank model.
        /// </summary>
        public void AddNewModel()
        {
            try
            {
                OpenModelWizard(new CreateNewModelPageVM(this));
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// A 3D model read from a file: the same wizard with the file import chosen, whose next page
        /// selects the file.
        /// </summary>
        public void ImportModel()
        {
            try
            {
                CreateNewModelPageVM page = new CreateNewModelPageVM(this);
                page.CreateBlankModel = false;
                page.Import3DFile = true;
                OpenModelWizard(page);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// A drawing file the user chooses is read into a new image.
        /// </summary>
        public void ImportImage()
        {
            try
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        ImportNewDrawingData(dialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// A new empty script.
        /// </summary>
        public void AddNewScript()
        {
            try
            {
                AddScript("Script", string.Empty);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// A script file the user chooses becomes a new script under the file's name.
        /// </summary>
        public void ImportScript()
        {
            try
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        AddScript(Path.GetFileNameWithoutExtension(dialog.FileName), File.ReadAllText(dialog.FileName));
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// A new automation object of the kind (tiling, tray marking, database connectivity, DLL), under
        /// a variable name no other variable of the project has; a tiling takes the tiling
        /// preference's initial grid, a tray its cells, laid out as an edited tray's are. Its
        /// editor is made by the editors' list as the object joins the project.
        /// </summary>
        public void AddAutomationObject(AutomationObjectType automationObjectType)
        {
            try
            {
                AutomationBase automation = AutomationBase.CreateAutomationObject(automationObjectType, ScanProject);
                if (automation is ScanMaster.Data.Automation.Tiling.TilingAutomationObject)
                {
                    TilingCellDocumentBuilder.TakeInitialGrid((ScanMaster.Data.Automation.Tiling.TilingAutomationObject)automation, TwoDScanProjectService.ApplicationService.ApplicationPreference, this);
                }
                else if (automation is TrayMarkingAutomationObject)
                {
                    TrayLayout.InitializeCells(((TrayMarkingAutomationObject)automation).MarkingTray);
                    TrayLayout.Rebuild((TrayMarkingAutomationObject)automation);
                }
                automation.VariableName = UserTextInputValidator.GenerateUniqueVariableName(automationObjectType.ToString(), IsUnusedVariableName);
                ScanProject.AutomationObjects.Add(automation);
                ActiveEditor = AutomationObjectEditorVMCollection[AutomationObjectEditorVMCollection.Count - 1];
                ProjectEditorDirty = true;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, automationObjectType);
                throw;
            }
        }

        /// <summary>
        /// The project tree's delete: the active editor is deleted from the project.
        /// </summary>
        public void DeleteActiveEditor()
        {
            try
            {
                if (ActiveEditor != null)
                {
                    ActiveEditor.DeleteEditor();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void AddScript(string baseName, string script)
        {
            try
            {
                string name = UserTextInputValidator.GenerateUniqueVariableName(baseName, IsUnusedScriptName);
                ScanProject.UserScripts.Add(new ScriptChunk(name, script));
                ActiveEditor = ScriptEditorVMCollection[ScriptEditorVMCollection.Count - 1];
                ProjectEditorDirty = true;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, baseName, script);
                throw;
            }
        }

        /// <summary>
        /// A new engraving of the active 3D model (else the first): the wizard editor on the
        /// sectioning page, whose next step adds the engraving process.
        /// </summary>
        public void AddEngravingProcess()
        {
            try
            {
                ScanMaster.AutoBuild.Model3DEditorVM model = ActiveOrFirstModel3DVM();
                if (model != null)
                {
                    SectioningOptionsPageVM page = new SectioningOptionsPageVM(this);
                    page.AssociatedModel3DVM = model;
                    OpenModelWizard(page);
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// A new surface marking process on the active 3D model (else the first), under a name no
        /// other marking process has; its editor is made by the marking processes' list.
        /// </summary>
        public void AddSurfaceMarkingProcess()
        {
            try
            {
                ScanMaster.AutoBuild.Model3DEditorVM model = ActiveOrFirstModel3DVM();
                if (model != null)
                {
                    SurfaceMarkingProcess process = new SurfaceMarkingProcess();
                    process.Name = UserTextInputValidator.GenerateUniqueVariableName(MJJ.DefaultUniqueName_SurfaceMarking, IsUnusedMarkingProcessName);
                    process.IdModel3D = model.Model3D.Id;
                    ScanProject.MarkingProcessList.Add(process);
                    ActiveEditor = MarkingProcessVMCollection[MarkingProcessVMCollection.Count - 1];
                    ProjectEditorDirty = true;
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The first of the application's hardware profiles that the project does not use yet
        /// joins the project's hardware; its node is made by the hardware list.
        /// </summary>
        public void AddHardwareProfile()
        {
            try
            {
                foreach (HardwareProfile profile in TwoDScanProjectService.ApplicationService.AvailableHardware)
                {
                    HardwareProfileIdentity identity = new HardwareProfileIdentity { Name = profile.Name, HardwareType = profile.HardwareType };
                    bool used = false;
                    foreach (HardwareProfileIdentity item in ScanProject.Hardware)
                    {
                        if (item.IsEqual(identity))
                        {
                            used = true;
                            break;
                        }
                    }
                    if (!used)
                    {
                        ScanProject.Hardware.Add(identity);
                        ActiveEditor = HardwareProfileIdentityVMCollection[HardwareProfileIdentityVMCollection.Count - 1];
                        ProjectEditorDirty = true;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void OpenModelWizard(WizardPageVM page)
        {
            try
            {
                WizardEditorVM wizardEditor = new WizardEditorVM(page.Title, page, this);
                WizardEditorVMCollection.Add(wizardEditor);
                ActiveEditor = wizardEditor;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, page);
                throw;
            }
        }

        /// <summary>
        /// The active editor when it is a 3D model's, else the first 3D model's editor (null when
        /// the project has no model).
        /// </summary>
        private ScanMaster.AutoBuild.Model3DEditorVM ActiveOrFirstModel3DVM()
        {
            try
            {
                ScanMaster.AutoBuild.Model3DEditorVM model = ActiveEditor as ScanMaster.AutoBuild.Model3DEditorVM;
                if (model == null && Model3DVMCollection.Count > 0)
                {
                    model = Model3DVMCollection[0];
                }
                return model;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private bool IsImageNameUsed(string documentName)
        {
            try
            {
                foreach (ScanImage image in ScanProject.ScanImageList)
                {
                    if (image.DocumentName == documentName)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, documentName);
                throw;
            }
        }

        /// <summary>
        /// No variable and no automation object of the project has the name.
        /// </summary>
        private bool IsUnusedVariableName(string name)
        {
            try
            {
                if (VariableNames.Contains(name))
                {
                    return false;
                }
                foreach (AutomationBase item in ScanProject.AutomationObjects)
                {
                    if (item.VariableName == name)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, name);
                throw;
            }
        }

        private bool IsUnusedScriptName(string name)
        {
            try
            {
                foreach (ScriptChunk chunk in ScanProject.UserScripts)
                {
                    if (chunk.Name == name)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, name);
                throw;
            }
        }

        private bool IsUnusedMarkingProcessName(string name)
        {
            try
            {
                foreach (ScanMaster.Data.Image3D.MarkingProcess item in ScanProject.MarkingProcessList)
                {
                    if (item.Name == name)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, name);
                throw;
            }
        }
    }
}
