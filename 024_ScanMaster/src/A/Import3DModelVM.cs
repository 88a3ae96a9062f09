/*
 * Backs the view for importing an IGES, STEP or STL model into a scan project. The user picks a
 * file, its bounding box is read into the current dimensions, and the user may then enter new
 * dimensions that scale the model evenly. BrowseForFile sets FilePath, FileType and the Current
 * sizes, then seeds the New sizes. Editing any New size rescales the other two through the shared
 * Ratio, and isUpdatingDimensions keeps those follow-on writes from starting another rescale. The
 * file check, the name check, the shape check and ErrorContainer together decide IsEnableOkButton,
 * and dependent properties are re-announced through RaisePropertyChanged whenever one of their
 * inputs changes.
 */
using ScanMaster.Designer.Framework;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Globalization;
using System.IO;
using System.Windows;
using ScanMaster;
using ScanMaster.Data.Image3D;
using ScanMaster.Scan3D.Util;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Extensions;
using ThreeDCore;
using Ixtador.Forms.Wpf.Controls;
using System.Windows.Forms;
using System.ComponentModel;
namespace A;

/// <summary>
/// The store-backed properties keep their values through GetFromStore/SetToStore of the base class,
/// each identified by a property expression; the rest use the private fields below.
/// </summary>
internal class Import3DModelVM : PropertyStoreViewModelBase
{
    /// <summary>
    /// Supplies the project's default unit for a newly created Model and the Model3DList used for
    /// the duplicate-name check.
    /// </summary>
    private IScanProjectContext owner;

    /// <summary>
    /// Set while one New dimension setter writes the other two, so those nested writes store their
    /// values without computing a new Ratio or cascading again.
    /// </summary>
    private bool isUpdatingDimensions;

    private Model3D model;

    /// <summary>
    /// Factor between the last edited New dimension and its Current counterpart; reset to 1.0 after
    /// a file is browsed.
    /// </summary>
    private double ratio;

    private ErrorContainer errorContainer;

    private FileType3D fileType;

    /// <summary>
    /// Every accessor in this class follows one pattern: on an exception it passes the exception,
    /// this instance and, in setters, the incoming value to QPK, then rethrows unchanged.
    /// </summary>
    public double Ratio
    {
        get
        {
            try
            {
                return ratio;
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        private set
        {
            try
            {
                ratio = value;
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    public ErrorContainer ErrorContainer
    {
        get
        {
            try
            {
                return errorContainer;
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        set
        {
            try
            {
                errorContainer = value;
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    /// <summary>
    /// The Current dimensions are only written from the bounding box in BrowseForFile; each setter
    /// re-announces the matching enable flag, because a text box stays disabled while its current
    /// size is not above zero.
    /// </summary>
    public double CurrentHeight
    {
        get
        {
            try
            {
                return GetFromStore(() => CurrentHeight);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        private set
        {
            try
            {
                SetToStore(() => CurrentHeight, value);
                RaisePropertyChanged(() => IsHeightTextBoxEnabled);
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    public double CurrentLength
    {
        get
        {
            try
            {
                return GetFromStore(() => CurrentLength);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        private set
        {
            try
            {
                SetToStore(() => CurrentLength, value);
                RaisePropertyChanged(() => IsLengthTextBoxEnabled);
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    public double CurrentWidth
    {
        get
        {
            try
            {
                return GetFromStore(() => CurrentWidth);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        private set
        {
            try
            {
                SetToStore(() => CurrentWidth, value);
                RaisePropertyChanged(() => IsWidthTextBoxEnabled);
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    /// <summary>
    /// The limit is picked by the unit of Model, so reading it creates Model on first use and needs
    /// owner.ScanProject to be available.
    /// </summary>
    public double MaximumHeight
    {
        get
        {
            try
            {
                if (Model.Unit == Unit.Millimeter)
                {
                    return ROK.esx(44595);
                }
                return ROK.esx(44603);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }

    public double MaximumLength
    {
        get
        {
            try
            {
                if (Model.Unit == Unit.Millimeter)
                {
                    return ROK.esx(44611);
                }
                return ROK.esx(44619);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }

    public double MaximumWidth
    {
        get
        {
            try
            {
                if (Model.Unit == Unit.Millimeter)
                {
                    return ROK.esx(44627);
                }
                return ROK.esx(44635);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }

    public double NewHeight
    {
        get
        {
            try
            {
                return GetFromStore(() => NewHeight);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        // Example: with CurrentHeight 10, CurrentLength 20 and CurrentWidth 4, setting NewHeight
        // to 15 gives Ratio 1.5, NewLength 30 and NewWidth 6.
        set
        {
            try
            {
                // When the current height is zero the entered value is not stored, so no ratio is
                // ever computed from a zero size; the shape check below still runs.
                if (CurrentHeight > 0.0)
                {
                    // The rescale only happens when SetToStore returns true and this is not a
                    // nested write from another dimension setter.
                    if (SetToStore(() => NewHeight, value) && !isUpdatingDimensions)
                    {
                        Ratio = value / CurrentHeight;
                        isUpdatingDimensions = true;
                        NewLength = CurrentLength * Ratio;
                        NewWidth = CurrentWidth * Ratio;
                        isUpdatingDimensions = false;
                    }
                }
                // Runs on every assignment, including the nested ones, so InValidShapeError
                // reflects the latest of all three values.
                ValidateShape();
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    public double NewLength
    {
        get
        {
            try
            {
                return GetFromStore(() => NewLength);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        // Same scheme as NewHeight, with length as the driving dimension: Ratio is value /
        // CurrentLength and the height and width follow it.
        set
        {
            try
            {
                if (CurrentLength > 0.0)
                {
                    if (SetToStore(() => NewLength, value) && !isUpdatingDimensions)
                    {
                        Ratio = value / CurrentLength;
                        isUpdatingDimensions = true;
                        NewHeight = CurrentHeight * Ratio;
                        NewWidth = CurrentWidth * Ratio;
                        isUpdatingDimensions = false;
                    }
                }
                ValidateShape();
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    public double NewWidth
    {
        get
        {
            try
            {
                return GetFromStore(() => NewWidth);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        // Same scheme as NewHeight, with width as the driving dimension: Ratio is value /
        // CurrentWidth and the height and length follow it.
        set
        {
            try
            {
                if (CurrentWidth > 0.0)
                {
                    if (SetToStore(() => NewWidth, value) && !isUpdatingDimensions)
                    {
                        Ratio = value / CurrentWidth;
                        isUpdatingDimensions = true;
                        NewHeight = CurrentHeight * Ratio;
                        NewLength = CurrentLength * Ratio;
                        isUpdatingDimensions = false;
                    }
                }
                ValidateShape();
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    public bool MoveToOrigin
    {
        get
        {
            try
            {
                return GetFromStore(() => MoveToOrigin);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        set
        {
            try
            {
                SetToStore(() => MoveToOrigin, value);
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    /// <summary>
    /// Requires, in order, an existing file, no shape error, no name error unless adding to an
    /// existing document, and no errors in ErrorContainer; the first failing check returns false.
    /// </summary>
    public bool IsEnableOkButton
    {
        get
        {
            try
            {
                if (IsFilePathValid)
                {
                    if (string.IsNullOrEmpty(InValidShapeError))
                    {
                        if (AddToExistingDocument || string.IsNullOrEmpty(ModelNameError))
                        {
                            return ErrorContainer.HasError == false;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }

    /// <summary>
    /// File.Exists returns false for a null or empty path as well as a missing file, and it is
    /// checked again on every read, so a file removed after browsing disables OK.
    /// </summary>
    public bool IsFilePathValid
    {
        get
        {
            try
            {
                return File.Exists(FilePath);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }

    public FileType3D FileType
    {
        get
        {
            try
            {
                return fileType;
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        private set
        {
            try
            {
                fileType = value;
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    /// <summary>
    /// Only STL files with an existing path allow the dimension text boxes; IGES and STEP imports
    /// keep their read sizes.
    /// </summary>
    public bool IsTextBoxesEnabled
    {
        get
        {
            try
            {
                if (IsFilePathValid)
                {
                    return FileType == FileType3D.Stl == true;
                }
                return false;
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }

    /// <summary>
    /// Example: an STL file whose bounding box has zero extent on Y yields CurrentWidth 0, so only
    /// the width box stays disabled.
    /// </summary>
    public bool IsWidthTextBoxEnabled
    {
        get
        {
            try
            {
                if (IsTextBoxesEnabled)
                {
                    return CurrentWidth > 0.0;
                }
                return false;
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }

    public bool IsHeightTextBoxEnabled
    {
        get
        {
            try
            {
                if (IsTextBoxesEnabled)
                {
                    return CurrentHeight > 0.0;
                }
                return false;
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }

    public bool IsLengthTextBoxEnabled
    {
        get
        {
            try
            {
                if (IsTextBoxesEnabled)
                {
                    return CurrentLength > 0.0;
                }
                return false;
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }

    public string FilePath
    {
        get
        {
            try
            {
                return GetFromStore(() => FilePath);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        set
        {
            try
            {
                SetToStore(() => FilePath, value);
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    public string ModelNameError
    {
        get
        {
            try
            {
                return GetFromStore(() => ModelNameError);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        // IsEnableOkButton reads this value, so every change re-announces it.
        set
        {
            try
            {
                SetToStore(() => ModelNameError, value);
                RaisePropertyChanged(() => IsEnableOkButton);
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    public string InValidShapeError
    {
        get
        {
            try
            {
                return GetFromStore(() => InValidShapeError);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        // Written only by ValidateShape; re-announces IsEnableOkButton for the same reason as
        // ModelNameError.
        set
        {
            try
            {
                SetToStore(() => InValidShapeError, value);
                RaisePropertyChanged(() => IsEnableOkButton);
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    public string ModelName
    {
        get
        {
            try
            {
                return GetFromStore(() => ModelName);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        // Validation runs after the store is updated and reads the stored name back.
        set
        {
            try
            {
                SetToStore(() => ModelName, value);
                ValidateModelName(ModelName);
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    /// <summary>
    /// Created on first read with the current ModelName and the unit converted from the project's
    /// default unit; later changes to ModelName do not update an existing instance.
    /// </summary>
    public Model3D Model
    {
        get
        {
            try
            {
                if (model == null)
                {
                    model = new Model3D
                    {
                        Name = ModelName,
                        Unit = UnitHelper3D.Get3DUnit(owner.ScanProject.ProjectSettings.DefaultUnit)
                    };
                }
                return model;
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        // AddToExistingDocument is set before ModelName, because the ModelName setter runs
        // ValidateModelName, which checks that flag. A null model leaves ModelName null.
        set
        {
            try
            {
                model = value;
                AddToExistingDocument = ROK.A(44747) != 0;
                ModelName = model?.Name;
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    public bool AddToExistingDocument
    {
        get
        {
            try
            {
                return GetFromStore(() => AddToExistingDocument);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
        // ModelVisibility is derived from this flag, so it is re-announced here.
        private set
        {
            try
            {
                SetToStore(() => AddToExistingDocument, value);
                RaisePropertyChanged(() => ModelVisibility);
            }
            catch (Exception exception)
            {
                QPK.D(exception, this, value);
                throw;
            }
        }
    }

    public Visibility ModelVisibility
    {
        get
        {
            try
            {
                if (AddToExistingDocument)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }

    /// <summary>
    /// Each read builds a new command bound to ExecuteBrowse.
    /// </summary>
    public DelegateCommand BrowseCommand
    {
        get
        {
            try
            {
                return new DelegateCommand(ExecuteBrowse);
            }
            catch (Exception exception)
            {
                QPK.A(exception, this);
                throw;
            }
        }
    }

    /// <summary>
    /// Initial flag, file type and ratio come from ROK values. IsFilePathValid and IsEnableOkButton
    /// are announced so bindings read their starting state.
    /// </summary>
    public Import3DModelVM(IScanProjectContext owner)
    {
        this.owner = owner;
        AddToExistingDocument = ROK.A(44827) != 0;
        FileType = (FileType3D)ROK.A(44831);
        Ratio = ROK.esx(44835);
        RaisePropertyChanged(() => IsFilePathValid);
        RaisePropertyChanged(() => IsEnableOkButton);
        // Any property change of the container re-announces IsEnableOkButton, since the OK state
        // depends on its HasError.
        ErrorContainer = new ErrorContainer();
        ErrorContainer.PropertyChanged += OnErrorContainerPropertyChanged;
    }

    /// <summary>
    /// Locals are declared before the try block so the catch can pass whatever state was reached to
    /// QPK.G.
    /// </summary>
    private void BrowseForFile()
    {
        OpenFileDialog openFileDialog = null;
        string filesFilter = null;
        string separatorFilter = null;
        string stepIgesFilter = null;
        ThreeDCore.BoundingBox boundingBox = null;
        string extension = null;
        FileType3D selectedFileType = FileType3D.Iges;
        try
        {
            openFileDialog = new OpenFileDialog();
            filesFilter = MJJ.Open3DFilter_3DFiles;
            separatorFilter = "|";
            stepIgesFilter = MJJ.Open3DFilter_StepIgesFiles;
            // Extra filter entries are appended only when not adding to an existing document; the
            // three parts are joined in the order files, separator, STEP/IGES.
            if (!AddToExistingDocument)
            {
                filesFilter += ScanMasterDesignerMessage.S3mAllFiles;
                separatorFilter += ScanMasterDesignerMessage.S3mAllFiles;
                stepIgesFilter += MJJ.Open3DFilter_3DModelFiles;
            }
            openFileDialog.Filter = filesFilter + separatorFilter + stepIgesFilter;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                FilePath = openFileDialog.FileName;
                // A name the user has already typed is kept; otherwise the file name without its
                // extension becomes the model name, and that triggers the name check.
                if (string.IsNullOrWhiteSpace(ModelName))
                {
                    ModelName = Path.GetFileNameWithoutExtension(FilePath);
                }
                extension = Path.GetExtension(FilePath);
                // Normalizing makes matching ignore case and surrounding spaces, e.g. ".stp "
                // becomes ".STP". The invariant culture keeps "i" from turning into a dotted
                // capital under a Turkish culture.
                extension = extension.Trim().ToUpper(CultureInfo.InvariantCulture);
                if (extension.Equals(".IGS") || extension.Equals(".IGES"))
                {
                    FileType = FileType3D.Iges;
                }
                else if (extension.Equals(".STEP") || extension.Equals(".STP"))
                {
                    FileType = FileType3D.Step;
                }
                else if (extension.Equals(".STL"))
                {
                    FileType = FileType3D.Stl;
                }
                else
                {
                    // An unsupported extension clears the path and name and leaves before any
                    // bounding box is read. With the path cleared, IsFilePathValid turns false and
                    // OK is disabled.
                    FileType = FileType3D.UnknownFile;
                    FilePath = null;
                    ModelName = null;
                    RaisePropertyChanged(() => IsEnableOkButton);
                    return;
                }
            }
            else
            {
                // A cancelled dialog leaves every value as it was.
                return;
            }
            boundingBox = new ThreeDCore.BoundingBox();
            selectedFileType = FileType;
            switch (selectedFileType)
            {
                case FileType3D.Iges:
                    // Each reader takes the file and the model's unit; reading Model here creates
                    // it if needed. Only the three known types can reach this switch.
                    boundingBox = ThreeDCoreMain.ReadAndGetBoundingBoxForIGESFile(openFileDialog.FileName, Model.Unit);
                    break;
                case FileType3D.Step:
                    boundingBox = ThreeDCoreMain.ReadAndGetBoundingBoxForSTEPFile(openFileDialog.FileName, Model.Unit);
                    break;
                case FileType3D.Stl:
                    boundingBox = ThreeDCoreMain.ReadAndGetBoundingBoxForSTLFile(openFileDialog.FileName, Model.Unit);
                    break;
            }
            // Width comes from the Y extent, length from X and height from Z. Example: MinX -5 and
            // MaxX 45 give CurrentLength 50.
            CurrentWidth = boundingBox.MaxY - boundingBox.MinY;
            CurrentLength = boundingBox.MaxX - boundingBox.MinX;
            CurrentHeight = boundingBox.MaxZ - boundingBox.MinZ;
            // With the flag set, each New setter just stores its Current value without recomputing
            // Ratio. A dimension whose current size is zero is not stored.
            isUpdatingDimensions = true;
            Ratio = 1.0;
            NewWidth = CurrentWidth;
            NewLength = CurrentLength;
            NewHeight = CurrentHeight;
            isUpdatingDimensions = false;
            // These depend on FilePath and FileType, which do not announce themselves, so they are
            // raised once here after all values are in place.
            RaisePropertyChanged(() => IsFilePathValid);
            RaisePropertyChanged(() => IsTextBoxesEnabled);
            RaisePropertyChanged(() => IsEnableOkButton);
        }
        catch (Exception exception)
        {
            QPK.G(exception, this, openFileDialog, filesFilter, separatorFilter, stepIgesFilter, boundingBox, extension, selectedFileType);
            throw;
        }
    }

    /// <summary>
    /// Checks only apply when a new document is created; when adding to an existing one,
    /// ModelNameError keeps its old value, which IsEnableOkButton ignores in that case.
    /// </summary>
    private void ValidateModelName(string modelName)
    {
        string modelNameError = default(string);
        try
        {
            if (!AddToExistingDocument)
            {
                modelNameError = null;
                // The validator fills modelNameError when the name is invalid. The duplicate check
                // runs only on a valid name and compares it with every existing model's name
                // through IsEqual, using a flag from ROK.
                if (ScanMasterDesigner.Framework.UserTextInputValidator.IsValidShapeOrLayerEntityName(modelName, MJJ.Entity_Model, out modelNameError) && owner.ProjectEditorVM.ScanProject.Model3DList.Any(existing => existing.Name.IsEqual(modelName, ROK.A(166173) != 0)))
                {
                    modelNameError = MJJ.ErrorMsg_ScanProjectExplorer_Model3DNameDuplicated;
                }
                // A valid, unique name stores null, which clears an earlier error.
                ModelNameError = modelNameError;
            }
        }
        catch (Exception exception)
        {
            QPK.E(exception, this, modelName, null, modelNameError);
            throw;
        }
    }

    /// <summary>
    /// The shape is invalid when FileType differs from the value read from ROK and none of the
    /// three New dimensions exceeds its threshold; a single dimension above its threshold clears
    /// the error.
    /// </summary>
    private void ValidateShape()
    {
        try
        {
            InValidShapeError = ((FileType != (FileType3D)ROK.A(44799) && !(NewWidth > ROK.esx(44803)) && !(NewLength > ROK.esx(44811)) && !(NewHeight > ROK.esx(44819))) ? MJJ.ErrorMsg_InvalidShape : null);
        }
        catch (Exception exception)
        {
            QPK.A(exception, this);
            throw;
        }
    }

    /// <summary>
    /// Only IsEnableOkButton is re-announced; the sender and arguments are passed to QPK.B only on
    /// failure.
    /// </summary>
    private void OnErrorContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            RaisePropertyChanged(() => IsEnableOkButton);
        }
        catch (Exception exception)
        {
            QPK.B(exception, this, sender, e);
            throw;
        }
    }

    /// <summary>
    /// Command entry point for BrowseCommand; it adds the same QPK.A wrapping around BrowseForFile.
    /// </summary>
    private void ExecuteBrowse()
    {
        try
        {
            BrowseForFile();
        }
        catch (Exception exception)
        {
            QPK.A(exception, this);
            throw;
        }
    }
}
