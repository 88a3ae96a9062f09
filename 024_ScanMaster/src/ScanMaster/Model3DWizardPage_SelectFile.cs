/*
 * A wizard page for picking a 3D model file, previewing its size, rescaling it uniformly and
 * importing it into the scan project on Finish. Browsing runs OpenFile, which sorts the file by
 * extension, reads its bounding box using the current Model's unit, and seeds the current and new
 * sizes. The three New size setters share lastScalingValue and the isRaiseCycle guard, so editing
 * one axis rescales the other two. Size and name checks fill error strings that CanExecuteFinish
 * reads, and OnPageNavigating then hands the file and lastScalingValue to the matching importer.
 * OpenFile and OnPageNavigating both read model, so Model has to be set before the page is used.
 */
using ScanMaster.Designer.Framework;
using Microsoft.Win32;
using ScanMaster.Data.Image3D;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wizards;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System.Windows;
using ThreeDCore;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using ScanMasterDesigner.Framework.Extensions;
using A;
using Ixtador.Framework;
using System.IO;

namespace ScanMaster
{
    [DataTemplateView(typeof(ScanMaster.View.Model3DWizardSelectFileView))]
    internal class Model3DWizardPage_SelectFile: WizardPageVM
    {
        #region fields

        /// <summary>
        /// Project context used for duplicate-name checks, the model editor lookup and adding the
        /// model to the project.
        /// </summary>
        private IScanProjectContext vm;

        /// <summary>
        /// Uniform scale factor from the last size edit, passed to the importer on Finish; 1 means
        /// the file is imported at its measured size.
        /// </summary>
        private double lastScalingValue = 1;

        /// <summary>
        /// True while one New size setter is writing the other two, so those nested writes store
        /// their values without computing a new factor.
        /// </summary>
        private bool isRaiseCycle;

        /// <summary>
        /// Set only by OpenFile from the chosen extension; it controls text box enabling, the size
        /// limit check and which importer runs.
        /// </summary>
        private FileType3D fileType = FileType3D.UnknownFile;

        private Model3D model;

        #endregion fields

        #region Constructors

        public Model3DWizardPage_SelectFile(IScanProjectContext vm)
        {
            this.vm = vm;
            Title = MJJ.Select3DFilePage_SelectFile;
            this.AddToExistingDocument = false;
            // IsFilePathValid is computed from FilePath and the FilePath setter raises no
            // notification for it, so the binding is refreshed here and at the end of OpenFile.
            this.RaisePropertyChanged(() => this.IsFilePathValid);
        }
        #endregion Constructors

        #region Properties

        public double CurrentHeight
        {
            get { return GetFromStore(() => this.CurrentHeight); }
            private set {
                // Enabling depends on the measured height being above zero, so a change to it
                // re-evaluates the height box.
                if (SetToStore(() => this.CurrentHeight, value))
                    this.RaisePropertyChanged(() => this.IsHeightTextBoxEnabled);
            }
        }

        public double CurrentLength
        {
            get { return GetFromStore(() => this.CurrentLength); }
            private set {
                if (SetToStore(() => this.CurrentLength, value))
                    this.RaisePropertyChanged(() => this.IsLengthTextBoxEnabled);
            }
        }

        public double CurrentWidth
        {
            get { return GetFromStore(() => this.CurrentWidth); }
            private set {
                if (SetToStore(() => this.CurrentWidth, value))
                    this.RaisePropertyChanged(() => this.IsWidthTextBoxEnabled);
            }
        }




        public double NewHeight
        {
            get { return GetFromStore(() => this.NewHeight); }
            set
            {
                // The CurrentHeight check comes first, so with a zero height the value is never
                // stored and no division by zero happens. Example: current sizes H=10, L=20, W=5
                // and a new height of 30 give a factor of 3, so NewLength becomes 60 and NewWidth
                // becomes 15.
                if (this.CurrentHeight > 0 && SetToStore(() => this.NewHeight, value)
                  && !this.isRaiseCycle)
                {
                    this.lastScalingValue = value / this.CurrentHeight;
                    this.isRaiseCycle = true;
                    this.NewLength = this.CurrentLength * this.lastScalingValue;
                    this.NewWidth  = this.CurrentWidth  * this.lastScalingValue;
                    this.isRaiseCycle = false;
                }
                // Runs on every assignment, including the nested ones, so the error always
                // reflects the latest sizes.
                ValidateShapeSizeLimit();
            }
        }

        public double NewLength
        {
            get { return GetFromStore(() => this.NewLength); }
            set
            {
                // Same proportional rule as NewHeight, with length as the reference axis.
                if (this.CurrentLength > 0 && SetToStore(() => this.NewLength, value)
                  && !this.isRaiseCycle)
                {
                    this.lastScalingValue = value / this.CurrentLength;
                    this.isRaiseCycle = true;
                    this.NewHeight = this.CurrentHeight * this.lastScalingValue;
                    this.NewWidth  = this.CurrentWidth  * this.lastScalingValue;
                    this.isRaiseCycle = false;
                }
                ValidateShapeSizeLimit();
            }
        }

        public double NewWidth
        {
            get { return GetFromStore(() => this.NewWidth); }
            set
            {
                // Same proportional rule as NewHeight, with width as the reference axis.
                if (this.CurrentWidth > 0 && SetToStore(() => this.NewWidth, value)
                    && !this.isRaiseCycle)
                {
                    this.lastScalingValue = value / this.CurrentWidth;
                    this.isRaiseCycle = true;
                    this.NewHeight = this.CurrentHeight * this.lastScalingValue;
                    this.NewLength = this.CurrentLength * this.lastScalingValue;
                    this.isRaiseCycle = false;
                }
                ValidateShapeSizeLimit();
            }
        }

        public bool MoveToOrigin
        {
            get { return GetFromStore(() => this.MoveToOrigin); }
            set
            {
                this.SetToStore(() => this.MoveToOrigin, value);
            }
        }


        protected override bool CanExecuteFinish
        {
            get
            {
                // The file must still exist on disk and the sizes must be within the limit. The
                // model name error is ignored when the model goes into an existing document,
                // because the name field is hidden then.
                return File.Exists(this.FilePath) &&
                       string.IsNullOrEmpty(this.InValidShapeError) &&
                       (this.AddToExistingDocument?true:string.IsNullOrEmpty(this.ModelNameError));
            }
        }

        public bool IsFilePathValid
        {
            get { return File.Exists(this.FilePath); }
        }
        
        public bool IsTextBoxesEnabled
        {
            get
            {

                // STL files have fixed sizes in this page, and no file means nothing can be
                // edited.
                return IsFilePathValid ? (this.fileType != (FileType3D.Stl)) : false;
            }
        }

        public bool IsWidthTextBoxEnabled
        {
            // Matches the setter guard: an axis with zero extent cannot serve as a scaling
            // reference.
            get { return this.IsTextBoxesEnabled ? this.CurrentWidth > 0 : false; }
        }

        public bool IsHeightTextBoxEnabled
        {
            get { return this.IsTextBoxesEnabled ? this.CurrentHeight > 0 : false; }
        }

        public bool IsLengthTextBoxEnabled
        {
            get { return this.IsTextBoxesEnabled ? this.CurrentLength > 0 : false; }
        }

        protected override bool CanExecuteNext
        {
            // No later page exists, so the wizard can only finish from here.
            get { return false; }
        }

        protected override bool CanExecuteBack
        {
            // Back is only offered when the page was entered to add to an existing document.
            get { return this.AddToExistingDocument == true; }
        }

        public string FilePath
        {
            get { return GetFromStore(() => this.FilePath); }
            set { SetToStore(() => this.FilePath, value); }
        }
        public string ModelNameError
        {
            get { return GetFromStore(() => this.ModelNameError); }
            set { SetToStore(() => this.ModelNameError, value); }
        }
        public string InValidShapeError
        {
            get { return GetFromStore(() => this.InValidShapeError); }
            set { SetToStore(() => this.InValidShapeError, value); }
        }

        public string ModelName
        {
            get { return GetFromStore(() => this.ModelName); }
            set
            {
                if (SetToStore(() => this.ModelName, value)) 
                    ValidateNameEntry(this.ModelName);
            }
        }
        public Model3D Model
        {
            get { return model; }
            set
            {
                model = value;
                // Copies the model's name into ModelName, which validates it only when the value
                // actually changes. The explicit notification below refreshes the binding in
                // either case.
                ModelName = model?.Name;
                this.RaisePropertyChanged(() => this.ModelName);
            }
        }
        public bool AddToExistingDocument
        {
            get { return GetFromStore(() => this.AddToExistingDocument); }
            set
            {
                if (SetToStore(() => this.AddToExistingDocument, value))
                    this.RaisePropertyChanged(() => this.ModelVisibility);
            }
        }
        public Visibility ModelVisibility
        {
            // Hides the name input when adding to an existing document.
            get { return AddToExistingDocument? Visibility.Collapsed: Visibility.Visible; }
        }
        #endregion Properties

        #region Commands

        /// <summary>
        /// Expression-bodied, so each read creates a new command instance.
        /// </summary>
        public DelegateCommand BrowseCommand => new DelegateCommand(() =>
        {
            this.OpenFile();
        });

        #endregion


        #region private Methods

        private void OpenFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            string filter3dFile = MJJ.Open3DFilter_3DFiles;
            // The leading pipe separates this description|pattern pair from the previous entry in
            // the concatenated Filter string.
            string igesFilter = "|IGES files (*.igs;*.iges;)|*.igs;*.iges";
            string stepFilter = MJJ.Open3DFilter_StepIgesFiles;
            // The extra filter entries from resources are appended only when a new model is being
            // created.
            if (!AddToExistingDocument)
            {
                filter3dFile += ScanMasterDesignerMessage.S3mAllFiles;
                igesFilter += ScanMasterDesignerMessage.S3mAllFiles;
                stepFilter += MJJ.Open3DFilter_3DModelFiles;
            }
            openFileDialog.Filter = filter3dFile + igesFilter + stepFilter;

            var result = openFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool; a cancelled dialog returns early and leaves the
            // previous file, sizes and type unchanged.
            if (result.Value)
            {
                this.FilePath = openFileDialog.FileName;
                // The file name becomes the default model name only when the user has not typed
                // one.
                if (string.IsNullOrWhiteSpace(this.ModelName))
                    ModelName = System.IO.Path.GetFileNameWithoutExtension(this.FilePath);

                var extension = System.IO.Path.GetExtension(this.FilePath);

                // Upper-casing with the invariant culture makes the comparisons below
                // case-insensitive regardless of locale.
                extension = extension.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture);

                // Two extensions map to STL, two to IGES, and one each to STEP and the project's
                // own model format.
                if (extension.Equals("." + ROK.errp(ROK.fusyto(34290))) ||
                     extension.Equals("." + ROK.errp(ROK.fusyto(34263))))
                {
                    this.fileType = FileType3D.Stl;
                }
                else if (extension.Equals("." + ROK.errp(ROK.fusyto(34254))) ||
                          extension.Equals("." + ROK.errp(ROK.fusyto(34273))))
                {
                    this.fileType = FileType3D.Iges;
                }
                else if (extension.Equals("." + ROK.errp(ROK.fusyto(34237))))
                {
                    this.fileType = FileType3D.Step;
                }
                else if (extension.Equals("." + ROK.errp(ROK.fusyto(34315))))
                {
                    this.fileType = FileType3D.SM3DMFile;
                }
                else
                {
                    // An unrecognised extension clears the path and name and returns before any
                    // bounding box is read.
                    this.fileType = FileType3D.UnknownFile;
                    this.FilePath = null;
                    this.ModelName = null;
                    return;
                }
            }
            else
            {
                return;
            }

            BoundingBox boundingBox = new BoundingBox();
            // The project model format has no case here, so it keeps the freshly constructed box.
            switch (this.fileType)
            {
                case(FileType3D.Iges):
                    boundingBox = ThreeDCoreMain.ReadAndGetBoundingBoxForIGESFile(openFileDialog.FileName,model.Unit);
                    break;
                case FileType3D.Step:
                    boundingBox = ThreeDCoreMain.ReadAndGetBoundingBoxForSTEPFile(openFileDialog.FileName, model.Unit);
                    break;
                case FileType3D.Stl:
                    boundingBox = ThreeDCoreMain.ReadAndGetBoundingBoxForSTLFile(openFileDialog.FileName, model.Unit);
                    break;
            }
             
            // Width is the Y extent, length the X extent and height the Z extent of the box.
            this.CurrentWidth = boundingBox.MaxY - boundingBox.MinY;
            this.CurrentLength = boundingBox.MaxX - boundingBox.MinX;
            this.CurrentHeight = boundingBox.MaxZ - boundingBox.MinZ;


            // The flag is set so these three assignments copy the measured sizes without
            // recomputing the scale. lastScalingValue is reset to 1 here, so a new file
            // starts unscaled.
            this.lastScalingValue = 1;
            this.isRaiseCycle = true;
            this.NewWidth = this.CurrentWidth;
            this.NewLength = this.CurrentLength;
            this.NewHeight = this.CurrentHeight;
            this.isRaiseCycle = false;
            this.RaisePropertyChanged(() => this.IsFilePathValid);
            this.RaisePropertyChanged(() => this.IsTextBoxesEnabled);
        }
        /// <summary>
        /// Runs the general name validator first; the duplicate check runs only when the name
        /// passes, and then replaces the error with the duplicate message if any project model
        /// already has that name according to IsEqual.
        /// </summary>
        private void ValidateNameEntry(string newName)
        {
            
            if (UserTextInputValidator.IsValidShapeOrLayerEntityName(newName, MJJ.Entity_Model,out string error))
                if (this.vm.ProjectEditorVM.ScanProject.Model3DList.Any(m => m.Name.IsEqual(newName, true)))
                            error = MJJ.ErrorMsg_ScanProjectExplorer_Model3DNameDuplicated;
            this.ModelNameError = error;
            // Notification is raised explicitly in addition to SetToStore, so the view updates
            // even when the error string is unchanged.
            this.RaisePropertyChanged(() => this.ModelNameError);
        }

        /// <summary>
        ///  이미지 크기 제한
        /// </summary>
        private void ValidateShapeSizeLimit()
        {

            // Files in the project's own format are exempt from the limit. For other types, any
            // new size above 1020 sets the error: 1020 itself passes and 1020.5 fails.
            if (this.fileType != FileType3D.SM3DMFile)
            {
                if (this.NewWidth > 1020 ||
                        this.NewLength > 1020 ||
                           this.NewHeight > 1020)
                {
                    this.InValidShapeError = MJJ.ErrorMsg_InvalidShape;
                }
                else
                    this.InValidShapeError = null;
            }
            else
                this.InValidShapeError = null;
        }
        /// <summary>
        /// Acts only on Finish and returns true for every button, so navigation is never blocked
        /// from here.
        /// </summary>
        protected override bool OnPageNavigating(WizardButtonTypes wizardButton)
        {
            if (wizardButton == WizardButtonTypes.Finish)
            {
                if (!this.AddToExistingDocument)
                {
                    // A new non-native model is named and added to the project before the editor
                    // lookup below; a native-format model is added only after it is deserialized.
                    if (fileType != FileType3D.SM3DMFile)
                    {
                        this.model.Name = this.ModelName;
                        this.vm.ScanProject.Model3DList.Add(this.model);
                    }
                }
                // Shapes load only when the model's entry is a Model3DEditorVM; an S3M model, not yet in the
                // project, has none and is read and added by its own arm below. Otherwise the page
                // still navigates without importing anything.
                var db = vm.ProjectEditorVM.GetModelEditor(this.model) as AutoBuild.Model3DEditorVM;
                if (db != null || this.fileType == FileType3D.SM3DMFile)
                {
                    switch (this.fileType)
                    {
                        case FileType3D.Iges:
                            // Passes the uniform factor last set by the size editing, and the
                            // origin option, to the importer for the editor's data model.
                            var igesShapesColl = ThreeDCoreMain.OpenIGESFile(db.DataModel, this.FilePath, this.lastScalingValue, this.MoveToOrigin);
                            
                            break;

                        case FileType3D.Step:
                            var iges = ThreeDCoreMain.OpenSTEPFile(db.DataModel, this.FilePath, this.lastScalingValue, this.MoveToOrigin);

                            break;

                        case FileType3D.Stl:
                            ThreeDCoreMain.OpenSTLFile(db.DataModel, this.FilePath, this.lastScalingValue, this.MoveToOrigin);
                            break;

                        case FileType3D.SM3DMFile:
                            // The unit chosen in the wizard is saved before Deserialize and
                            // restored afterwards, so the value read from the file does not
                            // replace it.
                            var unit = this.model.Unit;

                            using (BinaryReader reader = new BinaryReader(File.OpenRead(this.FilePath)))
                            {
                                model.Deserialize(reader, this.vm.ThreeDCoreProject);
                            }
                            model.Unit = unit;
                            this.vm.ProjectEditorVM.ScanProject.Model3DList.Add(model);
                            break;
                    }
                }

            }
            return true;
        }
        #endregion
    }
}
