namespace A
{
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using ScanMaster.Data.Automation;
    using ScanMaster.Data.Image2D;
    using ScanMaster.Data.Script;
    using ScanMaster.ViewModel;
    using ScanMasterDesigner.Framework;

    /// <summary>
    /// The elements the project tree's and the ribbon's commands add to the project (images, 3D
    /// models, scripts, automation objects), each becoming the active editor, and the deletion of
    /// the active editor.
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
        /// A new automation object of the kind (tiling, tray marking, database connectivity), under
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

        private void OpenModelWizard(CreateNewModelPageVM page)
        {
            BQJ wizardEditor = new BQJ(page.Title, page, this);
            WizardEditorVMCollection.Add(wizardEditor);
            ActiveEditor = wizardEditor;
        }
    }
}
