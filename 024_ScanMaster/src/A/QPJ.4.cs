namespace A
{
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using ScanMaster.Data.Automation;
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
    internal partial class QPJ
    {
        /// <summary>
        /// A new empty image, named as a new project names its first one ("Image (n)").
        /// </summary>
        public void DF()
        {
            int number = ScanProject.ScanImageList.Count + 1;
            while (ScanProject.ScanImageList.Any(image => image.DocumentName == string.Format(CultureInfo.InvariantCulture, "Image ({0})", number)))
            {
                number++;
            }
            ScanImage scanImage = new ScanImage(ScanProject.ProjectSettings);
            scanImage.LaserProperties = LaserPropertyUtil.GetLaserProperties(LaserSettings, ScanProject.ProjectSettings.DefaultUnit);
            scanImage.DocumentName = string.Format(CultureInfo.InvariantCulture, "Image ({0})", number);
            ScanProject.ScanImageList.Add(scanImage);
            ScanImageVM imageVM = new ScanImageVM(scanImage, this);
            ScanImageVMCollection.Add(imageVM);
            ActiveEditor = imageVM;
            ProjectEditorDirty = true;
        }

        /// <summary>
        /// A new 3D model: the wizard editor on its first page, where the user names a blank model.
        /// </summary>
        public void EF()
        {
            OpenModelWizard(new CreateNewModelPageVM(this));
        }

        /// <summary>
        /// A 3D model read from a file: the same wizard with the file import chosen, whose next page
        /// selects the file.
        /// </summary>
        public void FF()
        {
            CreateNewModelPageVM page = new CreateNewModelPageVM(this);
            page.CreateBlankModel = false;
            page.Import3DFile = true;
            OpenModelWizard(page);
        }

        /// <summary>
        /// A drawing file the user chooses is read into a new image.
        /// </summary>
        public void GF()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    ImportNewDrawingData(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// A new empty script.
        /// </summary>
        public void HF()
        {
            AddScript("Script", string.Empty);
        }

        /// <summary>
        /// A script file the user chooses becomes a new script under the file's name.
        /// </summary>
        public void IF()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    AddScript(Path.GetFileNameWithoutExtension(dialog.FileName), File.ReadAllText(dialog.FileName));
                }
            }
        }

        /// <summary>
        /// A new automation object of the kind (tiling, tray marking, database connectivity, DLL), under
        /// a variable name no other variable of the project has; its editor is made by the editors'
        /// list as the object joins the project.
        /// </summary>
        public void AddAutomationObject(AutomationObjectType automationObjectType)
        {
            AutomationBase automation = AutomationBase.CreateAutomationObject(automationObjectType, ScanProject);
            automation.VariableName = UserTextInputValidator.GenerateUniqueVariableName(automationObjectType.ToString(), name => !VariableNames.Contains(name) && !ScanProject.AutomationObjects.Any(item => item.VariableName == name));
            ScanProject.AutomationObjects.Add(automation);
            ActiveEditor = AutomationObjectEditorVMCollection.Last();
            ProjectEditorDirty = true;
        }

        /// <summary>
        /// The project tree's delete: the active editor is deleted from the project.
        /// </summary>
        public void WE()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.LC();
            }
        }

        private void AddScript(string baseName, string script)
        {
            string name = UserTextInputValidator.GenerateUniqueVariableName(baseName, item => !ScanProject.UserScripts.Any(chunk => chunk.Name == item));
            ScanProject.UserScripts.Add(new ScriptChunk(name, script));
            ActiveEditor = ScriptEditorVMCollection.Last();
            ProjectEditorDirty = true;
        }

        /// <summary>
        /// A new engraving of the active 3D model (else the first): the wizard editor on the
        /// sectioning page, whose next step adds the engraving process.
        /// </summary>
        public void AddEngravingProcess()
        {
            ScanMaster.AutoBuild.JSJ model = (ActiveEditor as ScanMaster.AutoBuild.JSJ) ?? Model3DVMCollection.FirstOrDefault();
            if (model != null)
            {
                PSJ page = new PSJ(this);
                page.AssociatedModel3DVM = model;
                OpenModelWizard(page);
            }
        }

        /// <summary>
        /// A new surface marking process on the active 3D model (else the first), under a name no
        /// other marking process has; its editor is made by the marking processes' list.
        /// </summary>
        public void AddSurfaceMarkingProcess()
        {
            ScanMaster.AutoBuild.JSJ model = (ActiveEditor as ScanMaster.AutoBuild.JSJ) ?? Model3DVMCollection.FirstOrDefault();
            if (model != null)
            {
                SurfaceMarkingProcess process = new SurfaceMarkingProcess();
                process.Name = UserTextInputValidator.GenerateUniqueVariableName(MJJ.DefaultUniqueName_SurfaceMarking, name => !ScanProject.MarkingProcessList.Any(item => item.Name == name));
                process.IdModel3D = model.Model3D.Id;
                ScanProject.MarkingProcessList.Add(process);
                ActiveEditor = MarkingProcessVMCollection.Last();
                ProjectEditorDirty = true;
            }
        }

        /// <summary>
        /// The first of the application's hardware profiles that the project does not use yet
        /// joins the project's hardware; its node is made by the hardware list.
        /// </summary>
        public void AddHardwareProfile()
        {
            foreach (HardwareProfile profile in TwoDScanProjectService.ApplicationService.AvailableHardware)
            {
                HardwareProfileIdentity identity = new HardwareProfileIdentity { Name = profile.Name, HardwareType = profile.HardwareType };
                if (!ScanProject.Hardware.Any(item => item.IsEqual(identity)))
                {
                    ScanProject.Hardware.Add(identity);
                    ActiveEditor = HardwareProfileIdentityVMCollection.Last();
                    ProjectEditorDirty = true;
                    return;
                }
            }
        }

        private void OpenModelWizard(WizardPageVM page)
        {
            BQJ wizardEditor = new BQJ(page.Title, page, this);
            WizardEditorVMCollection.Add(wizardEditor);
            ActiveEditor = wizardEditor;
        }
    }
}
