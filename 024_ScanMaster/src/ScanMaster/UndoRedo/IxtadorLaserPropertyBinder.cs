/*
 * Connects the laser property pages of one scan image to the shape document's undo/redo stack, to
 * the project's laser variables and to the material library dialogs. A caller first hands over the
 * stack with LaserPropertyChanged and then the scan image with ScanImagePropertyChanged, which
 * registers the image and its shape document as undo targets and keeps their subject ids. Each
 * edit is framed by a token: IssueNewToken opens it, and the change methods add a command built
 * from a before state and an after state. The token goes back to the stack either inside
 * LayerPropertyChanged and LaserPowerChanged or through ReturnToken. The explicit interface
 * members forward to the public ones, some under other names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.UndoRedo
{
    /// <summary>
    /// Implementation of ILaserPropertyBinder for IxtadorLaserPropertyChangedCmd.
    /// </summary>
    internal class IxtadorLaserPropertyBinder : A.ILaserPropertyBinder
    {
        /// <summary>
        /// Identifies this binder's command stream; it is drawn once per instance and passed with
        /// every token request.
        /// </summary>
        private int cmdStackUniqueId;
        private ShapeDocument myShapeDocument;
        private ScanImage myScanImage;
        /// <summary>
        /// Token of the edit in progress; it is null until IssueNewToken runs, and the change
        /// methods add their commands to whichever token was issued last.
        /// </summary>
        private ActionToken token;
        private UndoRedoStack undoRedoStack;
        private readonly IApplicationService appService;
        private readonly A.TwoDScanProjectEditorVM designSpace;
        /// <summary>
        /// Subject ids returned by RegisterTarget; shape and layer commands address the shape
        /// document by shapeDocSubjectId, and image laser property commands address the scan image
        /// by scanImageSubjectId.
        /// </summary>
        private int shapeDocSubjectId;
        private int scanImageSubjectId;
        private readonly ILaserVariableService laserVariableService;

        /// <summary>
        /// Occurs when [close commands for vector material library editor].
        /// </summary>
        public event EventHandler CloseCommandsForVectorMaterialLibraryEditor;

        /// <summary>
        /// Occurs when [close commands for image material library editor].
        /// </summary>
        public event EventHandler CloseCommandsForImageMaterialLibraryEditor;

        /// <summary>
        /// Only the stream id is drawn here; the undo stack and scan image are not set yet and
        /// arrive later through LaserPropertyChanged and ScanImagePropertyChanged.
        /// </summary>
        public IxtadorLaserPropertyBinder(IApplicationService applicationService, A.TwoDScanProjectEditorVM designSpace, ILaserVariableService laserVariableService)
        {
            appService = applicationService;
            this.designSpace = designSpace;
            cmdStackUniqueId = IdFactory.GetUniqueId();
            this.laserVariableService = laserVariableService;
        }


        private ProjectSettings ProjectSettings => designSpace.ScanProject.ProjectSettings;

        /// <summary>
        /// Sets the scan image and registers it and its shape document with the undo stack.
        /// </summary>
        /// <param name="scanImage">The scan image.</param>
        public void ScanImagePropertyChanged(ScanImage scanImage)
        {
            // Requires LaserPropertyChanged to have set undoRedoStack first, since both
            // registrations go through it. Calling again with another image registers new targets
            // and replaces the stored ids.
            myScanImage = scanImage;
            myShapeDocument = scanImage.ShapeDocument;
            shapeDocSubjectId = undoRedoStack.RegisterTarget(scanImage.ShapeDocument);
            scanImageSubjectId = undoRedoStack.RegisterTarget(scanImage);
        }

        /// <summary>
        /// Sets the undo stack.
        /// </summary>
        /// <param name="undoStack">The undo stack.</param>
        public void LaserPropertyChanged(UndoRedoStack undoStack)
        {
            undoRedoStack = undoStack;
        }

        private void OnCloseCommandsForVectorMaterialLibraryEditor()
        {
            // The sender is null here, unlike the image-editor event, which passes this binder.
            CloseCommandsForVectorMaterialLibraryEditor?.Invoke(null, new EventArgs());
        }

        /// <summary>
        /// Gets the shape document.
        /// </summary>
        public ShapeDocument ShapeDocument
        {
            get { return myShapeDocument; }
        }

        public LaserProperties TransferLaserProperties
        {
            get => myScanImage.LaserProperties;
            // Assignment writes straight to the scan image and adds no command to the undo token.
            set => myScanImage.LaserProperties = value;
        }

        public bool ShowModulationAsFrequency => designSpace.ScanProject.ProjectSettings.ShowModulationAsFrequency;

        /// <summary>
        /// Looked up from the application service on each read, using the laser type currently set
        /// in the project settings.
        /// </summary>
        public LaserSettings LaserSettings => appService.GetLaserSettingOfLaserType(designSpace.ScanProject.ProjectSettings.LaserType);

        public LaserProperties IxtadorLaserProperties => myScanImage.LaserProperties;

        public Unit CurrentUnit => designSpace.ScanProject.ProjectSettings.DefaultUnit;

        public PropertyPageTwoDViewModel PropertyPageTwoDViewModel()
        {
            if (designSpace.ScanImageVMCollection.Count >= 10)
                return designSpace.ScanImageVMCollection[4].PropertyPage;
            return null;
        }

        /// <summary>
        /// Only raises the vector material library close event; the settings themselves are read
        /// fresh through LaserSettings.
        /// </summary>
        public void LaserSettingChanged()
        {
            // Raises the event that closes the vector material library editor commands.
            OnCloseCommandsForVectorMaterialLibraryEditor();
        }

        public void ShapePropertyChanged(IxtadorShape shapeCopy, IxtadorShape shape, ShapeCompositeIndexSearcher searcher)
        {
            ICommand cmd = null;
            // The searcher locates the live shape, and its shape and layer indices go into
            // whichever command is built below.
            var shapeCompositeIndex = searcher.FindShapeIndex(shape);

            // Text and hatch commands take the live shape and the copy together. Image and drill
            // commands are built from the copy alone and then given the live shape as their after
            // state. Any other type uses the generic shape command.
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.SimpleText:
                {
                    cmd = new PathTextPropertyChangeCmd(shapeDocSubjectId, (IxtadorPathText) shape,
                        (IxtadorPathText) shapeCopy, shapeCompositeIndex.ShapeIndex, shapeCompositeIndex.LayerIndex);
                    break;
                }
                case IxtadorShapeType.Image:
                {
                    var c = new ImageWithoutRasterPropertyChangeCmd(shapeDocSubjectId, (IxtadorImage) shapeCopy,
                        shapeCompositeIndex.ShapeIndex, shapeCompositeIndex.LayerIndex);
                    c.UpdateCommandAfterImageChanged((IxtadorImage) shape);
                    cmd = c;
                    break;
                }
                case DrillShape.DrillShapeType:
                {
                    var c = new DrillShapeWithoutDrillPointsChangeCmd(shapeDocSubjectId, (DrillShape) shapeCopy,
                        shapeCompositeIndex.ShapeIndex, shapeCompositeIndex.LayerIndex);
                    c.InitAfterState((DrillShape) shape);
                    cmd = c;
                    break;
                }
                case IxtadorShapeType.Hatch:
                {
                    cmd = new HatchPropertyChangeCmd(shapeDocSubjectId, (IxtadorHatch) shape, (IxtadorHatch) shapeCopy,
                        shapeCompositeIndex.ShapeIndex, shapeCompositeIndex.LayerIndex);
                    break;
                }
                default:
                {
                    cmd = new ShapePropertyChangeCmd(shapeDocSubjectId, shape, shapeCopy, shapeCompositeIndex.ShapeIndex,
                        shapeCompositeIndex.LayerIndex);
                    break;
                }
            }

            // The token is not returned here, so the caller ends the edit with ReturnToken.
            if (cmd != null)
            {
                token.AddCommand(cmd);
            }
        }


        /// <summary>
        /// Updates the laser properties and command issue.
        /// </summary>
        /// <param name="tempLayer">The temp layer.</param>
        /// <param name="actualLayer">The actual layer.</param>
        public void LayerPropertyChanged(IxtadorLayer tempLayer, IxtadorLayer actualLayer)
        {
            // Index of the real layer in the document's layer list, found before the command is
            // built; tempLayer holds the state before the edit, since the interface passes
            // layerBefore here.
            var index = ShapeDocument.LayerList.IndexOf(actualLayer);
            var cmd = new LayerPropertyChangeCmd(shapeDocSubjectId, actualLayer, tempLayer,
                index);
            token.AddCommand(cmd);
            // Unlike ShapePropertyChanged, this method returns the token itself, so one layer
            // change closes the edit opened by IssueNewToken.
            undoRedoStack.ReturnToken(token);
        }
        /// <summary>
        /// Updates the scan image vector property and command issue.
        /// </summary>
        public void LaserPowerChanged(LaserProperties tempLaserProperties)
        {
            // tempLaserProperties is the state before the change, and the scan image's current
            // properties are the state after; the interface routes ImageLaserPropertiesChanged
            // here.
            var changedLaserPropertiesCommand =
                new ScanImageLaserPropertyChangedCmd(scanImageSubjectId, tempLaserProperties, myScanImage.LaserProperties);

            token.AddCommand(changedLaserPropertiesCommand);
            undoRedoStack.ReturnToken(token);
        }

        /// <summary>
        /// Only variables flagged Active are listed, and the Where is evaluated again each time the
        /// sequence is enumerated.
        /// </summary>
        public IEnumerable<LaserVariable> LaserVariables => designSpace.ScanProject.LaserVariables.Values.Where(mat => mat.Active);


        /// <summary>
        /// Issues a token.
        /// </summary>
        /// <param name="cmdDescription"></param>
        public void IssueNewToken(string cmdDescription)
        {
            // Replaces any token held before and uses the id drawn in the constructor, so every
            // token of this binder carries the same id.
            token = undoRedoStack.IssueNewToken(cmdStackUniqueId, cmdDescription);
        }

        /// <summary>
        /// Returns the issued token back to the stack.
        /// </summary>
        public void ReturnToken()
        {
            undoRedoStack.ReturnToken(token);
        }

        /// <summary>
        /// Opens the laser variable editor with the project's laser variables, the given one
        /// chosen; a variable added there is made of the given laser properties.
        /// </summary>
        /// <param name="transferData">The transfer data.</param>
        /// <param name="group">The group.</param>
        /// <param name="message">The message.</param>
        public void UpdatePropertyPageUi(Unit transferData, LaserProperties group, string message)
        {
            // The editor view model receives this binder itself, along with the given properties
            // and message.
            var view = new PropertyViewer.View.LaserPropertyExplorer.LaserVariableEditorWindow
                { DataContext = new PropertyViewer.ViewModel.LaserPropertyExplorer.LaserVariableEditorVM(this, group, message) };
            WindowHelper.ShowDialog(view);
        }

        /// <summary>
        /// Checks whether the laser variable name is already taken.
        /// </summary>
        /// <param name="profileShortcut"></param>
        /// <returns>True if the name is used by a variable that is not a laser variable and False otherwise.</returns>
        public bool CanAddLaserVariable(LaserProfile profileShortcut)
        {
            // Returns true, after showing an error, only when the profile name is among the design
            // space's variable names but is not a key of the project's laser variables. A name
            // that already belongs to a laser variable returns false, and so does an unused name.
            // CanBind negates this result.
            if (designSpace.VariableNames.Contains(profileShortcut.ProfileName, false))
            {
                if (!designSpace.ScanProject.LaserVariables.ContainsKey(profileShortcut.ProfileName))
                {
                    MessageBoxUtil.ShowError(A.MJJ.LaserPropertyBinderService_CanAddLaserVariable, MessageBoxButtons.OK);
                    return true;
                }
            }

            return false;
        }

        public LaserVariable AddLaserVariable(LaserProfile profileShortcut)
        {
            LaserVariable laserVariable = null;

            // A null or empty profile name adds nothing and returns null.
            if (!string.IsNullOrEmpty(profileShortcut.ProfileName))
            {
                bool addNewVariable;

                if (designSpace.ScanProject.LaserVariables.ContainsKey(profileShortcut.ProfileName))
                {
                    // The name is already used by a laser variable. Yes renames the profile and
                    // adds a new variable, while No or Cancel keeps the name and returns the
                    // existing variable.
                    var dr = MessageBoxUtil.ShowQuestion(
                        A.MJJ.LaserPropertyBinderService_LaserVariableWithSameName,
                        MessageBoxButtons.YesNoCancel);

                    if (dr == DialogResult.Yes)
                    {
                        var variables = designSpace.VariableNames;
                        // The predicate passed here treats a candidate name as taken when it
                        // equals one of the variable names and equals none of the laser variable
                        // keys. The generated name replaces ProfileName on the profile object
                        // itself.
                        profileShortcut.ProfileName = UserTextInputValidator.GenerateUniqueVariableName(
                            profileShortcut.ProfileName, name =>
                                variables.Any(x => ScanMasterDesigner.Framework.Extensions.StringExtensions.IsEqual(name, x, false)) &
                                !designSpace.ScanProject.LaserVariables.Keys.Any(
                                    y => ScanMasterDesigner.Framework.Extensions.StringExtensions.IsEqual(name, y, false)
                                )
                        );

                        addNewVariable = true;
                    }
                    else
                    {
                        addNewVariable = false;
                    }
                }
                else
                {
                    addNewVariable = true;
                }

                if (addNewVariable)
                {
                    laserVariable = new LaserVariable(profileShortcut.LaserProperties, profileShortcut.Color);
                    // The variable's own properties carry its name, which is also the dictionary
                    // key it is added under.
                    laserVariable.LaserProperties.VariableName = profileShortcut.ProfileName;
                    designSpace.ScanProject.LaserVariables.Add(profileShortcut.ProfileName, laserVariable);
                }
                else
                {
                    laserVariable = designSpace.ScanProject.LaserVariables[profileShortcut.ProfileName];
                }
            }

            return laserVariable;
        }


        public void SaveMaterialToLibraryEditor(LaserProperties currentSelectedMaterial)
        {
            var view = new PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary.MaterialLibrarySaveView();

            // The save dialog gets the application service, the project settings, the given
            // properties and the shape document's units, so a scan image must have been set before
            // this runs.
            var addDataVm = new MaterialLibrarySaveVM(appService, ProjectSettings, currentSelectedMaterial, myShapeDocument.Units);
            view.DataContext = addDataVm;
            var result = WindowHelper.ShowDialog(view);
        }

        public LaserProfile LoadMaterialLibraryEditor()
        {
            // Built with the document units, the project's frequency display setting and the
            // application-wide reverse mapping preference.
            var loadMaterialLibraryVM = new MaterialLibraryLoadEditorVM(appService, myShapeDocument.Units, ProjectSettings.ShowModulationAsFrequency, ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform);
            var loadMaterialLibraryEditor = new PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary.MaterialLibraryDialogEditor
                { DataContext = loadMaterialLibraryVM };
            var result = WindowHelper.ShowDialog(loadMaterialLibraryEditor);

            // A profile comes back only when the dialog result is true and the selected item is a
            // LaserProfileVM; any other outcome returns null.
            if (result.Value)
            {
                if (loadMaterialLibraryVM.SelectedItem is LaserProfileVM laserProfileVM)
                {
                    return laserProfileVM.LaserProfile;
                }
            }

            return null;
        }

        public void OnCloseCommandsForImageMaterialLibraryEditor()
        {
            CloseCommandsForImageMaterialLibraryEditor?.Invoke(this, EventArgs.Empty);
        }

        public ILaserVariableService LaserVariableService => laserVariableService;

        public PolygonScanningHeadSettings PolygonScanningHeadSupportData => ProjectSettings.PolygonScanningHeadSupportData;

        /// <summary>
        /// The explicit members below forward to the public ones. ImageLaserProperties maps to the
        /// image's properties, ImageLaserPropertiesChanged maps to LaserPowerChanged, and
        /// ImageRasterSettingsChanged raises the image-editor close event.
        /// </summary>
        bool A.ILaserPropertyBinder.ShowModulationAsFrequency => ShowModulationAsFrequency;

        LaserSettings A.ILaserPropertyBinder.LaserSettings => LaserSettings;

        Unit A.ILaserPropertyBinder.CurrentUnit => CurrentUnit;

        LaserProperties A.ILaserPropertyBinder.ImageLaserProperties
        {
            get { return IxtadorLaserProperties; }
            set { myScanImage.LaserProperties = value; }
        }

        PolygonScanningHeadSettings A.ILaserPropertyBinder.PolygonScanningHeadSupportData => PolygonScanningHeadSupportData;

        void A.ILaserPropertyBinder.LaserSettingChanged() => LaserSettingChanged();

        void A.ILaserPropertyBinder.ShapePropertyChanged(IxtadorShape shapeBefore, IxtadorShape shape, ShapeCompositeIndexSearcher searcher) => ShapePropertyChanged(shapeBefore, shape, searcher);

        void A.ILaserPropertyBinder.LayerPropertyChanged(IxtadorLayer layerBefore, IxtadorLayer layer) => LayerPropertyChanged(layerBefore, layer);

        void A.ILaserPropertyBinder.ImageLaserPropertiesChanged(LaserProperties previousProperties) => LaserPowerChanged(previousProperties);

        IEnumerable<LaserVariable> A.ILaserPropertyBinder.LaserVariables => LaserVariables;

        void A.ILaserPropertyBinder.IssueNewToken(string commandDescription) => IssueNewToken(commandDescription);

        void A.ILaserPropertyBinder.ReturnToken() => ReturnToken();

        LaserVariable A.ILaserPropertyBinder.AddLaserVariable(LaserProfile laserProfile) => AddLaserVariable(laserProfile);

        /// <summary>
        /// Negated because CanAddLaserVariable returns true when the name is blocked.
        /// </summary>
        bool A.ILaserPropertyBinder.CanBind(LaserProfile laserProfile) => !CanAddLaserVariable(laserProfile);

        void A.ILaserPropertyBinder.SaveMaterialToLibraryEditor(LaserProperties laserProperties) => SaveMaterialToLibraryEditor(laserProperties);

        LaserProfile A.ILaserPropertyBinder.LoadMaterialLibraryEditor() => LoadMaterialLibraryEditor();

        void A.ILaserPropertyBinder.UpdatePropertyPageUi(Unit unit, LaserProperties laserProperties, string message) => UpdatePropertyPageUi(unit, laserProperties, message);

        void A.ILaserPropertyBinder.ImageRasterSettingsChanged() => OnCloseCommandsForImageMaterialLibraryEditor();

        ILaserVariableService A.ILaserPropertyBinder.LaserVariableService => LaserVariableService;
    }
}
