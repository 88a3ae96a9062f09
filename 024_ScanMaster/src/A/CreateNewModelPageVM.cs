/*
 * View model for a wizard page where the user picks how a new 3D model is made: as a blank model,
 * by importing a file, or from an existing 3D document. Option flags, name and unit live in the
 * base class's store. Setting the name re-runs validation, which records an error text. Next leads
 * to a file-selection page only for file import. Finish with the blank option adds a model to the
 * project and opens an editor for it.
 */
using System;
using System.Linq;
using ScanMaster.Data.Image3D;
using ScanMaster.Scan3D.Util;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wizards;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

namespace A
{
    [DataTemplateView(typeof(ScanMaster.View.CreateNewModelPageView))]
    internal class CreateNewModelPageVM : WizardPageVM
    {
        private IScanProjectContext wizard;
        public CreateNewModelPageVM(IScanProjectContext wizard)
        {
            this.wizard = wizard;

            this.Title = MJJ.Scan3D_CreateNewModel;

            // Blank model is the starting choice, so Finish depends on the name check from the
            // outset.
            this.CreateBlankModel = true;

            // The project's default unit is converted to a 3D unit and used as the initial unit
            // for any model this page creates.
            this.Unit = UnitHelper3D.Get3DUnit(wizard.ScanProject.ProjectSettings.DefaultUnit);
        }

        private string modelNameError;
        public string ModelNameError {
            get => modelNameError;
            set => modelNameError = value;
        }

        public string ModelName
        {
            get => GetFromStore<string>(() => this.ModelName);
            set
            {
                SetToStore<string>(() => this.ModelName, value);
                // Validation runs after storing, so ModelNameError always reflects the most
                // recently set name.
                this.ValidateModelName(ModelName);
            }
        }

        public ThreeDCore.Unit Unit
        {
            get => GetFromStore<ThreeDCore.Unit>(() => this.Unit);
            set => SetToStore<ThreeDCore.Unit>(() => this.Unit, value);
        }

        public bool Import3DFile
        {
            get => GetFromStore<bool>(() => this.Import3DFile);
            set => SetToStore<bool>(() => this.Import3DFile, value);
        }

        public bool ImportFromExisting3Ddocument
        {
            get => GetFromStore<bool>(() => this.ImportFromExisting3Ddocument);
            set => SetToStore<bool>(() => this.ImportFromExisting3Ddocument, value);
        }

        public bool CreateBlankModel
        {
            get => GetFromStore<bool>(() => this.CreateBlankModel);
            set => SetToStore<bool>(() => this.CreateBlankModel, value);
        }

        public override WizardPageVM NextPage
        {
            get
            {
                // Each read builds a new page and a fresh Model3D carrying the current name and
                // unit; the other options return null, meaning no further page.
                if (this.Import3DFile)
                {
                    WizardPageVM m_1 = new ScanMaster.Model3DWizardPage_SelectFile(wizard)
                    {
                        Model = new Model3D
                        {
                            Name = ModelName,
                            Unit = this.Unit
                        }
                    };
                    return m_1;
                }

                return null;
            }
        }

        protected override bool CanExecuteNext
        {
            get
            {
                // Next is enabled for file import or import from an existing document; the blank
                // option alone leaves it disabled.
                if (!this.Import3DFile)
                {
                    return this.ImportFromExisting3Ddocument;
                }

                return true;
            }
        }

        protected override bool CanExecuteFinish
        {
            get
            {
                // Only the blank option checks the name error; the other choices never block
                // Finish.
                if (this.CreateBlankModel)
                {
                    return string.IsNullOrEmpty(this.ModelNameError);
                }

                return true;
            }
        }

        protected override bool CanExecuteBack
        {
            get
            {
                return true;
            }
        }

        protected override bool OnPageNavigating(WizardButtonTypes wizardButton)
        {
            Model3D m_ = default(Model3D);
            if (wizardButton == WizardButtonTypes.Finish)
            {
                if (this.CreateBlankModel)
                {
                    m_ = new Model3D
                    {
                        Name = ModelName,
                        Unit = Unit
                    };
                    this.wizard.ScanProject.Model3DList.Add(m_);
                    // The last entry of Model3DVMCollection is taken as the editor for the model
                    // just added; if that collection is empty, the active editor becomes null.
                    this.wizard.ProjectEditorVM.ActiveEditor = this.wizard.ProjectEditorVM.Model3DVMCollection.LastOrDefault();
                }
            }
            // Navigation is never cancelled, whichever button was pressed.
            return true;
        }

        private void ValidateModelName(string name)
        {
            string m_ = null;
            // If the validator rejects the name, its out message is kept and the duplicate check
            // is skipped; a valid name that matches an existing model's name gets the duplication
            // message instead.
            if (ScanMasterDesigner.Framework.UserTextInputValidator.IsValidShapeOrLayerEntityName(name, MJJ.Entity_Model, out m_))
            {
                if (this.wizard.ProjectEditorVM.ScanProject.Model3DList.Any(new Func<Model3D, bool>(delegate (Model3D m__)
                {
                    return m__.Name.IsEqual(name, true);
                }))) {
                    m_ = MJJ.ErrorMsg_ScanProjectExplorer_Model3DNameDuplicated;
                }
            }

            ModelNameError = m_;
            // The ModelNameError setter raises no notification itself, so the view is told here.
            RaisePropertyChanged<string>(() => this.ModelNameError);
        }

    }
}
